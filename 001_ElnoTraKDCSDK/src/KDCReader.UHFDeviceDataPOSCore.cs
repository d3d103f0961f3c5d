using System;
using System.IO;
using System.Threading;
using System.Collections.Generic;
using System.Management;
using System.Text;
using Microsoft.Win32;
using System.Security.Cryptography;

namespace ElnoTra.KDC.SDK
{
    public partial class KDCReader : IKDCReader
    {
        #region Common

        /// <summary>
        /// Authenticate a EPC Gen2 RFID tag that currently speaking with the RFID module.
        /// The command send 16-byte random number to the tag and module receives 32-byte encrypted response from the tag.
        /// Then, KDC reader module sends the 32-byte encrypted response to the application.
        /// </summary>
        /// <param name="senRep">Sensor Representation, value range 0 ~ 255</param>
        /// <param name="incRepLen">Inclusion Representation Length, value range 1 ~ 32</param>
        /// <param name="csi">Crypto Suite Indentifier, 3~7</param>
        /// <param name="length">Message length in bits</param>
        /// <param name="message">Message for calculation.</param>
        /// <param name="status">UHF status</param>
        /// <returns>32-byte encrypted response tag</returns>
        public Byte[] AuthenticateUHFTag(int senRep, int incRepLen, int csi, int length, Byte[] message, UHFStatus status)
        {
            // An empty or null message returns null before any device traffic.
            if (null == message || message.Length < 1) return null;

            try
            {
                // Without an attached UHF module nothing is sent, and the method falls through to
                // return null.
                if (_deviceStateInfo.UHFAttached)
                {
                    int i;
                    int l;
                    bool isHexDecimal;
                    byte[] encodeResult = null;
                    String dataString;
                    var sb = new StringBuilder();

                    //set defaults
                    if (status == null) status = new UHFStatus();
                    else status.SetErrorCode(0x100);
                    // The status data format decides how message bytes become hex text on the way
                    // out, and how the reply is turned back into bytes.
                    isHexDecimal = status.GetUHFDataFormat() == UHFDataFormat.HEX_DECIMAL;

                    /* parse data */
                    if (isHexDecimal)
                    {
                        dataString = KDCConverter.HexStringByteArrayToHexString(message);
                    }
                    else
                    {
                        dataString = KDCConverter.HexByteArrayToHexString(message);
                    }

                    // parameter validation and proper parameter building
                    i = dataString.Length % 2;
                    KDCCommandResult result;

                    // An odd count of hex digits is padded with one trailing "0" so the string
                    // always holds whole bytes. For example, "ABC" becomes "ABC0".
                    if (i != 0)
                    {
                        sb.Length = 0;
                        sb.Append(dataString);
                        for (var index = i; index < 2; index++)
                        {
                            sb.Append("0");
                        }
                        dataString = sb.ToString();
                    }

                    // Bits are rounded up to whole bytes, then doubled to hex digits. For example,
                    // 20 bits gives 3 bytes and 6 hex digits.
                    i = length / 8;
                    if (length % 8 == 0) i = i;
                    else i = i + 1;
                    l = i;

                    l = l * 2;
                    if (l != 0)
                    {
                        // When the message is shorter than the bit length asks for, the length is
                        // lowered to what the data holds (hex digits × 4). When it is longer, the
                        // data is cut to the requested size. A length of 0 leaves both as they
                        // are.
                        if (l > dataString.Length)
                        {
                            length = dataString.Length * 8 / 2;
                        }
                        else if (l < dataString.Length)
                        {
                            dataString = dataString.Substring(0, l);
                        }
                    }

                    sb.Length = 0;
                    // The parameter string is semicolon-separated: three 2-digit hex bytes, the
                    // bit length as 4 hex digits masked by UHF_MAX_READING_TIMEOUT, then the data.
                    sb.Append(String.Format("{0:X2}", senRep & 0xFF)).Append(";").Append(String.Format("{0:X2}", incRepLen & 0xFF)).Append(";").Append(String.Format("{0:X2}", csi & 0xFF)).Append(";").Append(String.Format("{0:X4}", length & UHF_MAX_READING_TIMEOUT)).Append(";").Append(dataString);

                    result = ExecCommand(new KDCCommand() { Command = CMD.AUTH_UHF_TAG, Param = sb.ToString(), WaitTime = UHF_MAX_WAIT_TIME_A_MANUAL_COMMAND });
                    // The reply is decoded only if the header is an ACK and the module error code
                    // is 0; in every other case null is returned.
                    if (ParseUHFResponseHeader(result, status) && status.GetErrorCode() == 0)
                    {
                        try
                        {
                            // The first five characters are the ACK letter and the 4-digit error
                            // code, so the payload starts at index 5.
                            string epc = result.Result.Substring(5);
                            if (isHexDecimal)
                            {
                                encodeResult = KDCConverter.HexStringToHexStringByteArray(epc);
                            }
                            else
                            {
                                encodeResult = KDCConverter.HexStringToHexByteArray(epc);
                            }

                        }
                        catch (Exception)
                        {
                        }
                    }
                    return encodeResult;
                }
            }
            catch (Exception)
            {
            }
            return null;
        }
        /// <summary>
        /// A reply counts as an ACK only when its first raw byte is 'H' or 'h'. The four hex
        /// characters after it are the module error code, stored into status when one is given.
        /// </summary>
        private bool ParseUHFResponseHeader(KDCCommandResult result, UHFStatus status)
        {
            bool ret = false;
            if (result != null && result.RawResult != null)
            {
                // ACK return
                if (result.RawResult[0] == 'H' || result.RawResult[0] == 'h')
                {
                    int errorCode = Convert.ToInt32(result.Result.Substring(1, 4), 16);
                    if (status != null)
                    {
                        status.SetErrorCode(errorCode);
                    }
                    ret = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// Parse UHF tag data
        /// </summary>
        private void ParseUHFData()
        {
            try
            {
                // Only UHF packets with raw data are parsed; anything else leaves the previous
                // lists in place.
                if (!_incomingData.IsUHFPacket) return;
                if (_wedgedData.rawData == null) return;

                int i = 0;
                int rssi = 0;
                double freq = 0;
                int len;
                byte[] tag = null;
                string epc2String = string.Empty;



                if (_wedgedData.rawData.Length >= 1)
                {
                    // The first byte gives the data type. Empty raw data falls back to EPC.
                    _wedgedData.uhfDataType = (UHFDataType)_wedgedData.rawData[i];
                }
                else
                {
                    _wedgedData.uhfDataType = UHFDataType.EPC;
                }
                i += 1;

                //build a new uhf tag list
                _wedgedData.uhfList = new List<string>();
                _wedgedData.uhfRssiList = new List<int>();
                _wedgedData.uhfFrequencyList = new List<double>();

                while (i < _wedgedData.rawData.Length)
                {
                    //tag length = {0x19, 0xFF, 0x89, '1800 0000'}
                    len = _wedgedData.rawData[i] - 3;
                    i++; //= 1 (skip tag length byte)

                    // A negative tag length or a record running past the buffer ends parsing.
                    // Records already read are kept.
                    if (len < 0 || i + len + 3 > _wedgedData.rawData.Length)
                    {
                        break; // break parse data
                    }

                    // An RSSI byte of 0xFF is reported as 0.
                    rssi = _wedgedData.rawData[i] != 0xFF ? _wedgedData.rawData[i] : 0; // 0
                    _wedgedData.uhfRssiList.Add(rssi);
                    i += 1;

                    // Frequency is a big-endian 16-bit value. For example, 0xFF 0x89 gives 65417.
                    freq = (_wedgedData.rawData[i] << 8) + _wedgedData.rawData[i + 1]; // 0xFF && 0x89
                    _wedgedData.uhfFrequencyList.Add(freq);
                    i += 2;

                    tag = new byte[len];//{0x18, 0x00, 0x00, 0x00}
                    Buffer.BlockCopy(_wedgedData.rawData, i, tag, 0, len);
                    epc2String = KDCConverter.ToHexString(tag, "X2");
                    _wedgedData.uhfList.Add(!string.IsNullOrEmpty(epc2String) ? epc2String : string.Empty);

                    i += len;

                }

            }
            catch (Exception) { }
        }
        /// <summary>
        /// Parse key event data
        /// </summary>
        private void ParseKeyEvent()
        {
            try
            {
                if (_wedgedData.dataType == WedgeDataType.KEY_EVENT)
                {
                    if (_wedgedData.rawData != null)
                    {

                    }
                }
            }
            catch (Exception) { }
        }

        #endregion

        #region User Application Extend

        /// <summary>
        /// Read application data that user has written to KDCRD2D device
        /// <example>
        /// Please use "SetApplicationData" method to write data to KDCRD2D device first.
        /// <code>
        /// KDCReader objKDCReader = new KDCReader();
        /// objKDCReader.Connect("COM20");
        /// //1. SetApplicationData to KDCRD2D
        /// char[] charData = new char[1024];
        /// for (int iIndex = 0; iIndex &lt; 1024; iIndex++ ) {
        ///         charData[iIndex] = (char)(iIndex % 256);
        /// }
        /// try {
        ///         Encoding encoding = Encoding.Unicode;
        ///         byte[] byteData = encoding.GetBytes(charData);
        ///         objKDCReader.SetApplicationData(byteData);
        /// } catch (Exception ex) {
        ///         Console.WriteLine(ex.Message);
        /// }
        /// //2. read application data from KDCRD2D
        /// byteData = objKDCReader.GetApplicationData(); 
        /// //display result
        /// Console.WriteLine(KDCConverter.ToHexString(byteData, "X2"));        
        /// </code></example>
        /// <returns>NULL if failed or
        /// byte array if success</returns>
        /// </summary>
        public byte[] GetApplicationData()
        {
            KDCCommandResult result = ExecCommand(new KDCCommand() { Command = CMD.GET_APPLICATION_DATA });
            return result.RawResult;
        }
        /// <summary>
        /// Write application data to KDCRD2D device. <see cref="GetApplicationData"/>
        /// </summary>
        /// <param name="appData"></param>
        public void SetApplicationData(Byte[] appData)
        {
            // byteParam must set to a byte npt null.
            KDCCommandResult result = ExecCommand(new KDCCommand() { Command = CMD.SET_APPLICATION_DATA, Param = appData.Length.ToString("X"), ByteParam = appData });
        }

        /// <summary>
        /// Application database
        /// </summary>
        /// <returns>application database data</returns>
        public Byte[] GetApplicationDatabase()
        {
            KDCCommandResult result = ExecCommand(new KDCCommand() { Command = CMD.GET_DB_LOOKUP_DATA });
            return result.RawResult;
        }

        /// <summary>
        /// Sets data in application database, size of data cannot went beyond 8K bytes.
        /// </summary>
        /// <param name="data">database data</param>
        public void SetApplicationDatabase(Byte[] data)
        {
            // Data is padded with zeros to whole RECORD_PAGE_SIZE pages. Count/size + 1 always
            // adds one page, so an exact multiple is sent with an extra all-zero page and empty
            // data still sends one page.
            var ordCmdBytes = new List<byte>(data);
            //compute number of page
            int recordSize = RECORD_PAGE_SIZE;
            int pageNumber = ordCmdBytes.Count / recordSize + 1;
            int numberOfBytesForLastPage = ordCmdBytes.Count % recordSize;
            //fill data for last page
            for (int i = numberOfBytesForLastPage; i < recordSize; i++)
            {
                ordCmdBytes.Add(0);
            }
            //tell KDCRD2D to prepare a transation
            ExecCommandNoWait(new KDCCommand() { Command = CMD.SET_DB_LOOKUP_DATA, Param = pageNumber.ToString("X") }, true);
            Thread.Sleep(100);
            for (int i = 0; i < pageNumber; i++)
            {
                List<byte> pageCmdBytes = ordCmdBytes.GetRange(i * recordSize, recordSize);

                WriteCommandToDevice(pageCmdBytes.ToArray(), false, MAX_NUMBER_OF_PAUSES_FOR_WAKEUP_COMMAND);
            }
            // The device state is forced back to idle, since the raw page writes do not end in a
            // command reply.
            ChangeDeviceState(States.IDLE_STATE);
        }

        /// <summary>
        /// This is the same as SetApplicationDatabase, but it uses fixed 4096-byte pages and also
        /// sends the record count, as "pages#records" in hex.
        /// </summary>
        public void SetApplicationDatabaseEx(Byte[] data, int totalRecord)
        {
            var ordCmdBytes = new List<byte>(data);
            //compute number of page
            int recordPageSize = RECORD_PAGE_SIZE_EX;
            int pageNumber = ordCmdBytes.Count / recordPageSize + 1;
            int numberOfBytesForLastPage = ordCmdBytes.Count % recordPageSize;
            //fill data for last page
            for (int i = numberOfBytesForLastPage; i < recordPageSize; i++)
            {
                ordCmdBytes.Add(0);
            }
            //tell KDCRD2D to prepare a transation
            ExecCommandNoWait(new KDCCommand() { Command = CMD.SET_DB_LOOKUP_DATA, Param = String.Format("{0:X}#{1:X}", pageNumber, totalRecord) }, true);
            Thread.Sleep(100);
            for (int i = 0; i < pageNumber; i++)
            {
                List<byte> pageCmdBytes = ordCmdBytes.GetRange(i * recordPageSize, recordPageSize);

                WriteCommandToDevice(pageCmdBytes.ToArray(), false, MAX_NUMBER_OF_PAUSES_FOR_WAKEUP_COMMAND);
            }
            ChangeDeviceState(States.IDLE_STATE);
        }

        /// <summary>
        /// Erases all data in application database
        /// </summary>
        public void ClearApplicationDatabase()
        {
            KDCCommandResult result = ExecCommand(new KDCCommand() { Command = CMD.CLEAR_DB_LOOKUP_DATA, WaitTime = MAX_NUMBER_OF_PAUSES_FOR_LONG_COMMAND });
        }

        #endregion

        #region Bluetooth Methods

        /// <summary>
        /// get Bluetooth information that store in KDCRD2D device.
        /// </summary>
        /// <returns>Null if failed or<br/>
        ///          byte array data if success</returns>
        public Byte[] GetBluetoothInformation()
        {
            KDCCommandResult result = ExecCommand(new KDCCommand() { Command = CMD.GET_BLUETOOTH_INFORMATION, WaitTime = MAX_NUMBER_OF_PAUSES_FOR_APP_COMMAND });


            return result.RawResult;


        }

        /// <summary>
        ///  sands the information to KDCRD2D.
        /// </summary>
        /// <param name="data">Bluetooth information bytes to send</param>
        public void SetBluetoothInformation(Byte[] data)
        {
            var ordCmdBytes = new List<byte>(data);
            //compute number of page
            int recordSize = RECORD_PAGE_SIZE;
            // Bluetooth data is always sent as TOTAL_BLUETOOTH_PAGE_NUMBER pages. Data is
            // zero-padded to a whole page, then all-zero pages are appended up to that count.
            int pageNumber = TOTAL_BLUETOOTH_PAGE_NUMBER;
            int numberOfBytesForLastPage = ordCmdBytes.Count % recordSize;

            int realPageNumber = ordCmdBytes.Count / recordSize;

            //fill data for last page
            for (int i = numberOfBytesForLastPage; i < recordSize; i++)
            {
                ordCmdBytes.Add(0);
            }

            //add empty pages for the rest
            for (int i = realPageNumber; i < pageNumber; i++)
            {
                byte[] cmdBytes = new byte[recordSize];
                ordCmdBytes.AddRange(cmdBytes);
            }

            //tell KDCRD2D to prepare a transation
            ExecCommandNoWait(new KDCCommand() { Command = CMD.SET_BLUETOOTH_INFORMATION, Param = pageNumber.ToString("X") }, true);
            Thread.Sleep(100);

            for (int i = 0; i < pageNumber; i++)
            {
                List<byte> pageCmdBytes = ordCmdBytes.GetRange(i * recordSize, recordSize);

                WriteCommandToDevice(pageCmdBytes.ToArray(), false, MAX_NUMBER_OF_PAUSES_FOR_WAKEUP_COMMAND);
            }
        }

        /// <summary>
        /// Enables KDCRD2D device to discover other Bluetooth devices in its range,
        /// this method returns Bluetooth MAC (unique) address of devices that KDCRD2D
        /// could discover. Please use "GetBluetoothInformation" method to retrieve
        /// discovered devices.
        /// </summary>
        /// <example>
        /// <code>
        /// objKDCReader.DiscoverBluetoothInformation();
        /// byte[] byteData = objKDCReader.GetBluetoothInformation();
        /// <para></para>
        /// </code></example>
        /// <returns>
        /// null if failed or
        /// MAC address of discoverd device(if any), otherwise 6-byte null array
        /// </returns>
        public Byte[] DiscoverBluetoothInformation()
        {
            KDCCommandResult result = ExecCommand(new KDCCommand() { Command = CMD.DISCOVER_BLUETOOTH_INFORMATION, WaitTime = MAX_NUMBER_OF_PAUSES_FOR_LONG_COMMAND });

            return result.RawResult;
        }

        #endregion

        #region Bitmap Download

        /// <summary>
        /// get the bitmap by the index of the bitmap that user specifies
        /// </summary>
        /// <param name="index">index of the bitmap</param>
        /// <returns>NULL if failed or byte array data if success</returns>
        public Byte[] GetBitmapByIndex(UInt16 index)
        {
            var ordCmdBytes = new List<byte>();
            // The index and the sector number go to the device as hex text, so index 10 is sent as
            // "A".
            KDCCommandResult result = ExecCommand(new KDCCommand() { Command = CMD.GET_BITMAP_BY_ID, Param = index.ToString("X"), WaitTime = MAX_NUMBER_OF_PAUSES_FOR_APP_COMMAND });
            if (result.RawResult != null)
            {
                ordCmdBytes.AddRange(result.RawResult);
                // remove the trailing 0xFF from pkt data
                if (result.RawResult.Length >= 2)
                {
                    ordCmdBytes.RemoveAt(ordCmdBytes.Count - 1);
                    ordCmdBytes.RemoveAt(ordCmdBytes.Count - 1);
                }
            }
            return ordCmdBytes.Count > 0 ? ordCmdBytes.ToArray() : null;
        }
        /// <summary>
        /// set a bitmap by specific index
        /// </summary>
        /// <example>
        /// <code>
        /// System.Drawing.Image bitmap = new System.Drawing.Bitmap(60, 40);
        /// System.IO.MemoryStream imageStream = new System.IO.MemoryStream();
        /// bitmap.Save(imageStream, System.Drawing.Imaging.ImageFormat.Png);
        /// byte[] data = imageStream.ToArray();
        /// try {
        ///         objKDCReader.SetBitmapByIndex(data, 0);
        ///         byte[] byteData = objKDCReader.GetBitmapByIndex((UInt16) 0);
        ///         Console.WriteLine(KDCConverter.ToHexString(byteData, "X2"));
        /// } catch (Exception e) {
        ///         Console.WriteLine(e.Message);
        /// }
        /// </code>
        /// </example>
        /// <param name="data">byte data of the bitmap</param>
        /// <param name="index">the location in flash to store the bitmap</param>
        public void SetBitmapByIndex(Byte[] data, UInt16 index)
        {
            ExecCommandNoWait(new KDCCommand() { Command = CMD.SET_BITMAP_BY_ID, Param = index.ToString("X") }, true);
            Thread.Sleep(100);
            WriteCommandToDevice(data, false, MAX_NUMBER_OF_PAUSES_FOR_WAKEUP_COMMAND);
            ChangeDeviceState(States.IDLE_STATE);
        }

        #endregion

        #region Multi-language support

        /// <summary>
        /// This command asks Reader if it supports multi-lingual capability option or not.
        /// </summary>
        /// <returns>true if multi-lingual is supported, false if not</returns>
        public bool IsMultiLanguageSupported()
        {
            KDCCommandResult result = ExecCommand(new KDCCommand() { Command = CMD.IS_MULTI_LANGUAGE_SUPPORTED });
            return result != null && result.Response == CommandResponse.ACK;
        }
        /// <summary>
        /// <para>
        /// This command returns currently set language.
        /// </para>
        /// </summary>
        /// <returns><see cref="MultiLanguage.ENGLISH_ONLY"/>, if English is the only supported
        ///     language or if there is problem getting the flag.<br/>
        /// <see cref="MultiLanguage.LOCAL_ONLY"/>, if Local language is the only supported language.<br/>
        /// <see cref="MultiLanguage.BOTH_ENGLISH_FIRST"/>, if local language is the only supported
        ///    language but English is chosen as the primary language.<br/>
        /// <see cref="MultiLanguage.BOTH_LOCAL_FIRST"/>, if local language is the only supported
        /// language but local is chosen as the primary.<br/>
        /// </returns>
        public MultiLanguage GetMultiLanguage()
        {
            var result = MultiLanguage.ENGLISH_ONLY;
            KDCCommandResult ret = ExecCommand(new KDCCommand() { Command = CMD.IS_MULTI_LANGUAGE_SUPPORTED });
            if (ret != null && ret.Status)
            {
                result = (MultiLanguage)KDCConverter.ToInt32(ret.RawResult);
            }

            return result;
        }

        /// <summary>
        /// Accroding to the parameter to settings(Only MODEL2 version 38 and later supports this function)
        /// </summary>
        /// <param name="langSupported">support language</param>
        /// <returns>true if command is success or false if command is failed</returns>
        public bool SetMultiLanguage(MultiLanguage langSupported)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand() { Command = CMD.SET_MULTI_LANGUAGE, Param = ((int)langSupported).ToString("X") });
            if (result != null) return result.Status;
            return false;
        }

        /// <summary>
        /// This command will return the amount of flash available to do a font
        /// </summary>
        /// <returns>Return the amount of flash available or -1</returns>
        public int GetExternalMemorySize()
        {
            int ret = -1;
            KDCCommandResult result = ExecCommand(new KDCCommand() { Command = CMD.GET_EXTERNAL_MEMORY_SIZE });
            if (result.Response == CommandResponse.ACK)
            {
                ret = KDCConverter.ToInt32(result.RawResult);
            }
            return ret;
        }

        /// <summary>
        /// Prepares the KDC for another font download transaction
        /// </summary>
        public void BeginDownloadFontTransaction()
        {
            KDCCommandResult ret = ExecCommand(new KDCCommand() { Command = CMD.SET_DOWNLOAD_FONT_TRANSACTION });
        }
        /// <summary>
        /// Inform the KDC that a font download transaction is done.
        /// </summary>
        public void EndDownloadFontTransaction()
        {
            KDCCommandResult ret = ExecCommand(new KDCCommand() { Command = CMD.SET_DOWNLOAD_FONT_TRANSACTION });
        }
        /// <summary>
        /// Starts funciton of sending download font informatio
        /// </summary>
        /// <param name="data">font data</param>
        /// <param name="start">font start</param>
        public void DownloadFontData(byte[] data, uint start)
        {
            const int sendSize = FONT_PAGE_SIZE;
            var buff = new byte[sendSize];

            // One call sends exactly 4096 bytes. Shorter data is zero-padded and longer data is
            // cut off, so larger fonts need one call per block with its own start.
            Array.Copy(data, 0, buff, 0, Math.Min(data.Length, sendSize));

            ExecCommandNoWait(new KDCCommand() { Command = CMD.DOWNLOAD_FONT_DATA, Param = start.ToString("X") }, true);
            Thread.Sleep(100);

            WriteCommandToDevice(buff, false, MAX_NUMBER_OF_PAUSES_FOR_WAKEUP_COMMAND);

            ChangeDeviceState(States.IDLE_STATE);
        }
        /// <summary>
        /// Identifies whether there is a language package file that was downloaded in
        /// the aspect of supporting fonts or not.
        /// </summary>
        /// <returns>whether there is a language package file that was downloaded-Yes:true ,no-false</returns>
        public bool IsLanguageStringsAndFontsFound()
        {
            int nRet = 0;
            KDCCommandResult ret = ExecCommand(new KDCCommand() { Command = CMD.IS_LANGUAGE_STRINGS_AND_FONTS_FOUND });
            if (ret != null && ret.Status)
            {
                nRet = KDCConverter.ToInt32(ret.RawResult);
            }
            return (nRet > 0);
        }

        #endregion

        #region Inner Serial flash memory
        /// <summary>
        /// get flash data, number of sector must between 0 ~ 255
        /// </summary>
        /// <param name="sectorNumber">sector number</param>
        /// <returns>null if failed,or return flash data(256 bytes)</returns>
        public byte[] GetFlashDataBySectorNumber(int sectorNumber)
        {
            var ordCmdBytes = new List<byte>();
            KDCCommandResult result = ExecCommand(new KDCCommand() { Command = CMD.GET_FLASH_DATA_BY_SECTOR_NUMBER, Param = sectorNumber.ToString("X"), WaitTime = MAX_NUMBER_OF_PAUSES_FOR_APP_COMMAND });
            if (result.RawResult != null)
            {
                ordCmdBytes.AddRange(result.RawResult);
                // remove the trailing 0xFF from pkt data
                if (result.RawResult.Length >= 2)
                {
                    ordCmdBytes.RemoveAt(ordCmdBytes.Count - 1);
                    ordCmdBytes.RemoveAt(ordCmdBytes.Count - 1);
                }
            }
            return ordCmdBytes.Count > 0 ? ordCmdBytes.ToArray() : null;
        }

        /// <summary>
        /// erase flash data and then set new data
        /// </summary>
        /// <example>
        /// for example,save the data:
        /// <code>
        /// byte[] buff = new byte[256];
        /// for (int i = 0;i &lt; 256;++i)
        /// {
        ///  buff[i] = (byte)i;
        /// }
        /// objKDCReader.SetFlashDataBySectorNumber(buff, 1);
        /// </code>
        /// I saved 0,1,2,3,...255 to flash number 1, then call
        /// <code>
        /// byte[] buff = objKDCReader.GetFlashDataBySectorNumber(1);
        /// </code>
        /// will be get value of buff is 0,1,2,3..255 too
        /// </example>
        /// <param name="data">flash data(must be 256 bytes length)</param>
        /// <param name="sectorNumber">sector number</param>
        public void SetFlashDataBySectorNumber(byte[] data, int sectorNumber)
        {
            ExecCommandNoWait(new KDCCommand() { Command = CMD.SET_FLASH_DATA_BY_SECTOR_NUMBER, Param = sectorNumber.ToString("X") }, true);
            Thread.Sleep(100);
            WriteCommandToDevice(data, false, MAX_NUMBER_OF_PAUSES_FOR_WAKEUP_COMMAND);
            ChangeDeviceState(States.IDLE_STATE);
        }
        #endregion

        #region New for ESL

        /// <summary>
        /// This command does a hardware reset of the KDC.
        /// </summary>
        public void ResetKDCDevice()
        {
            var key = 123456789;
            KDCCommandResult ret = ExecCommand(new KDCCommand() { Command = CMD.RESET_KDC_DEVICE, Param = key.ToString("X") });
        }
        /// <summary>
        ///  This command check if this KDC supports RESET_KDC_DEVICE command (###). This function will only works
        /// if model1 version is 5.01, model2 version is 4.51 or latest ("01" ~ model).
        /// </summary>
        /// <returns>Returns true if supported (# = 0 ~ 9).<br/>
        /// Returns false if this command is not not supported.
        /// </returns>
        public bool IsResetKDCDeviceSupported()
        {
            KDCCommandResult ret = ExecCommand(new KDCCommand() { Command = CMD.IS_RESET_KDC_DEVICE_SUPPORTED });
            return ret.Response == CommandResponse.ACK;
        }


        #endregion

        #region USB mode

        /// <summary>
        /// This command gets KDCRD2D device's usb mode
        /// </summary>
        /// <returns> value of: 1/2/3 if supported <br/>
        ///           other value if failed.
        /// </returns>
        public int GetUSBMode()
        {
            var result = 0;
            KDCCommandResult ret = ExecCommand(new KDCCommand() { Command = CMD.GET_USB_MODE });
            if (ret != null && ret.Status)
            {
                result = KDCConverter.ToInt32(ret.RawResult);
            }

            return result;
        }
        /// <summary>
        /// Set KDCRD2D device's usb mode.
        /// </summary>
        /// <param name="usbMode"></param>
        /// <returns>true if command is supported, false if not</returns>
        public bool SetUSBMode(int usbMode)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand() { Command = CMD.SET_USB_MODE, Param = usbMode.ToString("X") });
            if (result != null) return result.Status;
            return false;
        }

        #endregion

        #region Han Xin Test

        /// <summary>
        /// Ask KDCRD2D device whether it supports Han Xin Code or not.
        /// </summary>
        /// <returns>true if Han Xin Code is supported, false if not</returns>
        public bool IsHanXinSupported()
        {
            KDCCommandResult ret = ExecCommand(new KDCCommand() { Command = CMD.IS_HAN_XIN_ENABLED });
            return ret != null && ret.Response == CommandResponse.ACK;
        }

        public void ClearLegacyCommand()
        {
            KDCCommandResult ret = ExecCommand(new KDCCommand() { Command = CMD.CLEAR_LEGACY_COMMAND, WaitTime = 10 });
        }

        #endregion

        #region SD Finding Range Control

        /// <summary>
        /// get reader range setting of sd finding mode(only for model name "KDC35xx")
        /// </summary>
        /// <returns>SD Finding range setting value, default value = <see cref="SDFindingRange.SD_FINDING_RANGE_DISABLE"/></returns>
        public SDFindingRange GetSDFindingRange()
        {
            //default value
            var result = SDFindingRange.SD_FINDING_RANGE_DISABLE;
            KDCCommandResult ret = ExecCommand(new KDCCommand() { Command = CMD.GET_SD_FINDING_RANGE });
            if (ret != null && ret.Status)
            {
                // The device reports range in units ten times the enum value, so a raw 20 maps to
                // enum value 2; SetSDFindingRange multiplies by 10 again.
                result = (SDFindingRange)(KDCConverter.ToInt32(ret.RawResult) / SOCIAL_DISTANCE_FINDING_RANGE_SCALE_VALUE);
            }

            return result;
        }

        /// <summary>
        /// Set the distance for SD Finding range operation only for "KDC35xx" series
        /// </summary>
        /// <param name="range">The distance value.<br/>
        /// A: 2m<br/>
        /// B: 5m<br/>
        /// C: OTHERS => 10m<br/>
        /// D: DISABLE<br/></param>
        /// <returns>Whether successfully changed</returns>
        public bool SetSDFindingRange(SDFindingRange range)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand() { Command = CMD.SET_SD_FINDING_RANGE, Param = ((int)range * SOCIAL_DISTANCE_FINDING_RANGE_SCALE_VALUE).ToString("X") });
            if (result != null) return result.Status;
            return false;
        }

        /// <summary>
        /// Set host alert on or off. If enabled, the host app will be notified for SD finding operation. The notification does not happen if “SD finding Store” is disabled.
        /// </summary>
        /// <param name="enable">ture on,false off</param>
        /// <returns>Whether successfully changed</returns>
        public bool EnableSDFindingHostAlert(bool enable)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand() { Command = CMD.SET_SD_FINDING_HOST_ALERT, Param = Convert.ToString(enable ? 1 : 0) });
            if (result != null) return result.Status;
            return false;
        }

        /// <summary>
        /// get host alert whether enabled.
        /// </summary>
        /// <returns>true is enabled<br/>false is disabled</returns>
        public bool IsSDFindingHostAlertEnabled()
        {
            var result = false;
            KDCCommandResult ret = ExecCommand(new KDCCommand() { Command = CMD.GET_SD_FINDING_HOST_ALERT });
            if (ret != null && ret.Status)
            {
                result = KDCConverter.ToInt32(ret.RawResult) == 1;
            }
            return result;
        }

        /// <summary>
        /// Set SD Finding Beep ON or OFF
        /// </summary>
        /// <param name="enable">true on, false off</param>
        /// <returns>Whether successfully changed</returns>
        public bool EnableSDFindingBeep(bool enable)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand() { Command = CMD.SET_SD_FINDING_BEEP, Param = Convert.ToString(enable ? 1 : 0) });
            if (result != null) return result.Status;
            return false;
        }

        /// <summary>
        /// Identifies whether the SD finding event will trigger a beep sound.
        /// </summary>
        /// <returns></returns>
        public bool IsSDFindingBeepEnabled()
        {
            var result = false;
            KDCCommandResult ret = ExecCommand(new KDCCommand() { Command = CMD.GET_SD_FINDING_BEEP });
            if (ret != null && ret.Status)
            {
                result = KDCConverter.ToInt32(ret.RawResult) == 1;
            }
            return result;
        }
        /// <summary>
        /// Identifies whether the SD finding event will trigger a vibration alert.
        /// </summary>
        /// <param name="enable">true on, false off</param>
        /// <returns>Whether successfully changed</returns>
        public bool EnableSDFindingVibrator(bool enable)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand() { Command = CMD.SET_SD_FINDING_VIBRATOR, Param = Convert.ToString(enable ? 1 : 0) });
            if (result != null) return result.Status;
            return false;
        }

        /// <summary>
        /// Identifies whether SD Finding will trigger vibration
        /// </summary>
        /// <returns></returns>
        public bool IsSDFindingVibratorEnabled()
        {
            bool result = false;
            KDCCommandResult ret = ExecCommand(new KDCCommand() { Command = CMD.GET_SD_FINDING_VIBRATOR });
            if (ret != null && ret.Status)
            {
                result = KDCConverter.ToInt32(ret.RawResult) == 1;
            }
            return result;
        }

        /// <summary>
        /// Identifies whether to save the SD finding event in the flash memory or not
        /// </summary>
        /// <param name="enable">true on , false off</param>
        /// <returns>Whether successfully changed</returns>
        public bool EnableSDFindingStore(bool enable)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand() { Command = CMD.SET_SD_FINDING_STORE, Param = Convert.ToString(enable ? 1 : 0) });
            if (result != null) return result.Status;
            return false;
        }
        /// <summary>
        /// Checks if SD Finding is stored in the flash memory
        /// </summary>
        /// <returns></returns>
        public bool IsSDFindingStoreEnabled()
        {
            var result = false;
            KDCCommandResult ret = ExecCommand(new KDCCommand() { Command = CMD.GET_SD_FINDING_STORE });
            if (ret != null && ret.Status)
            {
                result = KDCConverter.ToInt32(ret.RawResult) == 1;
            }
            return result;
        }

        /// <summary>
        /// Set the security option for SD Finding
        /// </summary>
        /// <param name="security"></param>
        /// <returns>Whether successfully changed</returns>
        public bool SetSDFindingSecurity(SDFindingSecurity security)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand() { Command = CMD.SET_SD_FINDING_SECURITY, Param = ((int)security).ToString("X") });
            if (result != null) return result.Status;
            return false;
        }

        /// <summary>
        /// Get the security option for SD Finding
        /// </summary>
        /// <returns>security value, default value = <see cref="SDFindingSecurity.SD_FINDING_SECURITY_DISABLE"/></returns>
        public SDFindingSecurity GetSDFindingSecurity()
        {
            //default value
            var result = SDFindingSecurity.SD_FINDING_SECURITY_DISABLE;
            KDCCommandResult ret = ExecCommand(new KDCCommand() { Command = CMD.GET_SD_FINDING_SECURITY });
            if (ret != null && ret.Status)
            {
                result = (SDFindingSecurity)KDCConverter.ToInt32(ret.RawResult);
            }
            return result;
        }

        /// <summary>
        /// Set SD Finding ESLID = 00FF1100. You can send the array maximum of 1024 KEYDATAs.
        /// </summary>
        /// <param name="hexKey"></param>
        /// <returns>Whether successfully changed</returns>
        public bool SetSDFindingCustomKeyData(string hexKey)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand() { Command = CMD.SET_SD_FINDING_CUSTOM_KEY_DATA, Param = hexKey });
            if (result != null) return result.Status;
            return false;
        }

        /// <summary>
        /// Get Currently used key data. The host can only obtain the first 3 keys.
        /// </summary>
        /// <returns>key data</returns>
        public string GetSDFindingCustomKeyData()
        {
            String result = null;
            KDCCommandResult ret = ExecCommand(new KDCCommand() { Command = CMD.GET_SD_FINDING_CUSTOM_KEY_DATA });
            if (ret != null && ret.Status)
            {
                result = Encoding.UTF8.GetString(ret.RawResult);
            }
            return result;
        }

        #endregion

        #region For DataSymbol with MRZ

        /// <summary>
        /// Get MRZ mode: <see cref="MRZMode"/>
        /// </summary>
        /// <returns></returns>
        public MRZMode GetMRZMode()
        {
            // MRZ support needs a 2D barcode engine. Listed models have fixed answers; any other
            // model depends on whether the scan engine firmware begins with "BD".
            if ((_deviceStateInfo == null || !(_deviceStateInfo.IsBarcodeSupported() && _deviceStateInfo.Is2DSupported())))
            {
                return MRZMode.MRZ_MODE_NONE;
            }
            switch (GetKDCModelName())
            {
                case "KDC30":
                case "KDC30i":
                    return MRZMode.MRZ_MODE_NONE;
                case "KDC300":
                case "KDC420":
                case "KDC425":
                case "KDC350C":
                case "KDC450":
                case "KDC425R2":
                case "KDC421":
                case "KDC450UHF":
                    return MRZMode.MRZ_MODE_OCR;
                default:
                    if (!string.IsNullOrEmpty(_scanEngFwVer) && _scanEngFwVer.Length >= 2 && _scanEngFwVer.Substring(0, 2).Contains("BD"))
                    {
                        return MRZMode.MRZ_MODE_MRZ;
                    }
                    break;
            }
            return MRZMode.MRZ_MODE_NONE;
        }

        #endregion

        #region KPOS Barcode Reader

        /// <summary>
        /// <para>
        /// Occurs when a complete KPOS barcode or event data is received.
        /// </para>
        /// <para>
        /// If the user runs the application is a KDC BC10, BCE20 device, the reader will throw KPOS BarCode Data Received event when a complete KPOS barcode or event data is received, the KDC BC10 and BCE20 can be used as KPOS scanner. UI thread is blocked whenever this event is fires, use another background thread to do real processs that needs to be done when a barcode is received.
        /// </para>
        /// </summary>
        public event KPOSDataReceivedListener POSDataReceived;

        /// <summary>
        /// send command to KDC Read and get the result of the command
        /// </summary>
        /// <param name="command">command with parameter</param>
        /// <returns>POSResponse(null if error occurs) if the connection is working</returns>
        private KPOSResponse ExecCommand_POS(KPOSRequest command)
        {
            KPOSResponse result = null;
            var isConnected = IsConnected();
            // While a POS command is in flight or the port is down, no bytes are sent. A synthetic
            // 14-byte response frame is returned instead, with the status byte at offset 11 set
            // one way when connected-but-busy and another way when disconnected.
            if (_isCommandBeingProcessed || !isConnected)
            {
                //retry pending or busy, please try again later!!!
                result = new KPOSResponse(command);
                result.RawResult = new byte[]{(byte)'\x02', (byte)'S', 0x00, (byte)'\x0E', 0x00, 0x00, 0x00, 0x00, 
                    (byte)'\x00', (byte)'\x00', (byte)'\x00', (byte)(isConnected ? '\x03' : '\x02'), 0x00, 0x00};
                
                // The request's two command bytes are echoed at offsets 8 and 9 so the synthetic
                // frame names the command it answers. They are copied only when at least two are
                // present.
                if(command != null && command.Command != null && command.Command.Length >= 2)
                {
                    result.RawResult[8] = command.Command[0];
                    result.RawResult[9] = command.Command[1];
                }

                return result;
            }
            try
            {
                // The busy flag is raised before the wakeup and is only cleared after the try
                // block, so a thrown exception still frees the reader for the next call.
                _isCommandBeingProcessed = true;
                // The wakeup result is not checked; the command is written even if no acknowledge
                // came back.
                bool ret = WakeupKPOS();

                WriteCommandToDevice(command.GetMessageBytes(), false, MAX_NUMBER_OF_PAUSES_FOR_WAKEUP_COMMAND);
                // A response is taken only if the receive state machine stored a complete frame of
                // at least 14 bytes during the write. A frame that fails validation yields null,
                // not a partial response.
                if (_posResponseDataLength >= 14)
                {
                    result = new KPOSResponse(command);
                    result.RawResult = new byte[_posResponseDataLength];
                    Buffer.BlockCopy(_posResponseData, 0, result.RawResult, 0, _posResponseDataLength);

                    //if the resonse is not valid, set result = null for debugging purpose
                    if (!result.IsValid()) result = null;
                }

                ChangeDeviceState(States.IDLE_STATE);
            }
            catch {}

            _isCommandBeingProcessed = false;
            return result;
        }

        /// <summary>
        /// This function is used to send wakeup command until device response ack or timeout.
        /// </summary>
        /// <returns>true if device response acknowledge or false if timeout</returns>
        public bool WakeupKPOS()
        {
            // Setting the wakeup flag and clearing the receive pointer before sending lets
            // HandleReceivedPOSData treat a 0x40 at frame start as the acknowledge.
            _isWakeUpCommand = true;
            _rxBufferPtr = 0;
            var wakeupCmd = new KDCCommand(CMD.WAKEUP);
            // The loop polls 150 times at 10 ms, about 1.5 s in total. The wakeup is resent every
            // 50 polls (about 0.5 s), so at most three wakeups go out before giving up. The ack
            // flag is cleared just before each send so only a reply to that send counts.
            for (int count = 150, i = 0; i < count; i++)
            {
                // The send interval is i % 50, so the wakeup also goes out on the first pass (i =
                // 0).
                if (i % 50 == 0)
                {
                    _isWakeUpAckReceived = false;
                    _portConnection.Write(wakeupCmd.GetCommandBytes(), false);
                }
                Thread.Sleep(10);
                if (_isWakeUpAckReceived)
                {
                    break;
                }
            }
            // The flag is cleared on every exit so that later 0x40 bytes are not taken as
            // acknowledges outside a wakeup.
            _isWakeUpCommand = false;
            return _isWakeUpAckReceived;
        }

        /// <summary>
        /// <para>Example datas:</para>
        /// <para>Response data: 02 53 00 18 00 00 00 00 03 05 12 00 08 78 56 34 12 878F</para>
        /// <para>Event data: 02 45 00 14 00 00 00 00 00 00 00 03 00 00 2E 6E</para>
        /// </summary>
        /// <param name="b">the received data</param>
        private void HandleReceivedPOSData(byte b)
        {
            // This is a byte-at-a-time receive state machine. Position 0 accepts only 0x02 as a
            // frame start, and a lone 0x40 there counts as the wakeup acknowledge only while
            // WakeupKPOS is waiting. Any other byte is dropped, and the length resets so a stale
            // length never carries into the next frame.
            if (_rxBufferPtr == 0)
            {
                if (b == 0x02)
                {
                    _rxBuffer[_rxBufferPtr++] = b;
                }
                else if (b == 0x40)
                {
                    if (_isWakeUpCommand) _isWakeUpAckReceived = true;
                }
                _posFrameLength = 0;
            }
            else if (_rxBufferPtr == 1)
            {
                // The second byte picks the frame kind: 0x53 is a command response and 0x45 is an
                // unsolicited event. Each kind gets its own device state and its own length
                // counter. Any other byte abandons the frame, so the next 0x02 can resync.
                switch (b)
                {
                    case 0x53:
                        ChangeDeviceState(States.COMMAND_STATE);
                        _rxBuffer[_rxBufferPtr++] = b;
                        _posResponseDataLength = 0;
                        break;
                    case 0x45:
                        ChangeDeviceState(States.POS_EVENT_STATE);
                        _rxBuffer[_rxBufferPtr++] = b;
                        KPOSData._EventDataLength = 0;
                        break;
                    default:
                        _rxBufferPtr = 0;
                        _posFrameLength = 0;
                        _posResponseDataLength = 0;
                        KPOSData._EventDataLength = 0;
                        break;
                }
            }
            else if (_rxBufferPtr > 1)
            {
                _rxBuffer[_rxBufferPtr++] = b;
                switch (_deviceState)
                {
                    case States.COMMAND_STATE:
                        switch (_rxBufferPtr)
                        {
                            case 3:
                                break;
                            case 4:
                                // The 16-bit frame length sits big-endian at offsets 2 and 3, so
                                // the bytes are swapped before BitConverter, which reads
                                // little-endian on the platform. For example, 00 18 gives 0x0018 =
                                // 24 bytes, the whole frame including header and checksum.
                                const int lenMsbIndex = 2;
                                //it seems bit convert endian here
                                var tempBytes = new byte[2];
                                tempBytes[1] = _rxBuffer[lenMsbIndex];
                                tempBytes[0] = _rxBuffer[lenMsbIndex + 1];
                                _posFrameLength = BitConverter.ToInt16(tempBytes, 0);
                                // A length under 14 cannot hold the fixed header, so the frame is
                                // discarded and the waiting command is marked failed instead of
                                // being left to time out.
                                if (_posFrameLength < 14)
                                {
                                    _rxBufferPtr = 0;
                                    _posFrameLength = 0;
                                    _posResponseDataLength = 0;
                                    ChangeDeviceState(States.COMMAND_FAILED);
                                }
                                break;
                            default:
                                // The frame is complete only when the bytes stored equal the
                                // declared length. It is then copied out for ExecCommand_POS, and
                                // the pointer returns to 0 before the state changes, so the next
                                // byte starts a new frame.
                                if (_posFrameLength >= 14 &&
                                    _posFrameLength == _rxBufferPtr)
                                {
                                    _posResponseDataLength = _posFrameLength;
                                    Buffer.BlockCopy(_rxBuffer, 0, _posResponseData, 0, _posResponseDataLength);
                                    _rxBufferPtr = 0;
                                    _posFrameLength = 0;
                                    ChangeDeviceState(States.COMMAND_SUCCESSFUL);
                                }
                                break;
                        }
                        break;
                    case States.POS_EVENT_STATE:
                        switch (_rxBufferPtr)
                        {
                            case 3:
                                break;
                            case 4:
                                const int lenMsbIndex = 2;
                                //it seems bit convert endian here
                                var tempBytes = new byte[2];
                                tempBytes[1] = _rxBuffer[lenMsbIndex];
                                tempBytes[0] = _rxBuffer[lenMsbIndex + 1];
                                _posFrameLength = BitConverter.ToInt16(tempBytes, 0);
                                // An event frame that is too short is dropped quietly and the
                                // reader goes back to idle; no listener sees it.
                                if (_posFrameLength < 14)
                                {
                                    _rxBufferPtr = 0;
                                    _posFrameLength = 0;
                                    KPOSData._EventDataLength = 0;
                                    ChangeDeviceState(States.IDLE_STATE);
                                }
                                break;
                            default:
                                // The event bytes are copied into KPOSData's static buffer before
                                // a KPOSData is built, because the new instance parses from that
                                // shared buffer.
                                if (_posFrameLength >= 14 &&
                                    _posFrameLength == _rxBufferPtr)
                                {
                                    KPOSData._EventDataLength = _posFrameLength;
                                    Buffer.BlockCopy(_rxBuffer, 0, KPOSData._EventData, 0, KPOSData._EventDataLength);
                                    _rxBufferPtr = 0;
                                    _posFrameLength = 0;
                                    var posData = new KPOSData();
                                    _OnDeviceDataReceived(posData);
                                    ChangeDeviceState(States.IDLE_STATE);
                                }
                                break;
                        }
                        break;
                    // Any other device state while mid-frame means the bytes cannot be placed, so
                    // every counter is cleared and the reader goes idle.
                    default:
                        _rxBufferPtr = 0;
                        _posFrameLength = 0;
                        _posResponseDataLength = 0;
                        KPOSData._EventDataLength = 0;
                        ChangeDeviceState(States.IDLE_STATE);
                        break;
                }
            }
        }
        /// <summary>
        /// Runs on the receive path once a full event frame has been copied into KPOSData's shared
        /// buffer. Handlers are raised only if ParseData succeeds, and they run synchronously, so a
        /// slow handler holds up the byte-by-byte receive loop.
        /// </summary>
        private void _OnDeviceDataReceived(KPOSData posData)
        {
            if (posData.ParseData())
            {
                KPOSDataReceivedListener handler = POSDataReceived;
                if (handler != null)
                {
                    handler(this, new POSDataReceivedEventArgs() {POSData = posData});
                }
            }
        }
        
        /// <summary>
        /// if posResult is not null, check if respMessage is not null, and then copy the result code and assign the result code to valid member states
        /// and default value of posResult is stateless
        /// </summary>
        /// <param name="posResult">POSResult instance(must be out member object), its memeber states will changed after this method;
        /// If the value is null, will ignore check differntly</param>
        /// <param name="respMessage">POSResponse raw data</param>
        private void CheckAndSetResultCode(KPOSResult posResult, byte[] respMessage)
        {
            // A null result object means there is nothing to fill. A null or short response leaves
            // the result code at its default, because the code is read from offset 10 of a frame
            // that needs at least 14 bytes.
            if (posResult == null) return;

            if (respMessage != null)
            {
                if (respMessage.Length >= 14)
                {
                    posResult.SetResultCode(respMessage, 10);
                }
            }
        }
        /// <summary>
        /// This command serves the function to clear LCD display completely.<br/>
        /// </summary>
        /// <returns>Result code, for details please see the KPOSConstants.RCODE_ values
        ///<example><code>ReadData_POS();
        ///int ret = _objKDCReader.ClearDisplay_POS();
        ///if (ret == KPOSConstants.RCODE_SUCCESS)
        ///{
        ///    Console.WriteLine("Clear LCD complete successfully.");
        ///}
        ///else
        ///{
        ///    Console.WriteLine(string.Format("Clear failed, the error code is {0}.", ret));
        ///}
        ///CancelReadData_POS();
        ///</code></example></returns>
        public int ClearDisplay_POS()
        {
            int result = ErrorCodes.ERROR_CODE_FAIL;
            try
            {
                // 259 means not a KPOS device and 3 means a command is already being processed.
                // These early returns skip the device entirely; 1 stays the result when no
                // response arrives, and 4 when an exception is caught.
                if (!_isKPOSDevice) return ErrorCodes.ERROR_CODE_NOT_KPOS;
                if (_deviceState == States.COMMAND_STATE) return ErrorCodes.ERROR_CODE_IS_DOING_BUSY;

                KPOSResponse resp = ExecCommand_POS(
                        new KPOSRequest(KDCConverter.To2ByteArray(KPOSConstants.CMD_CLEAR_DISPLAY)));
                if (resp != null)
                {
                    var kr = new KPOSResult();
                    CheckAndSetResultCode(kr, resp.RawResult);
                    result = kr.GetResultCode();
                }
            }
            catch (Exception)
            {
                result = ErrorCodes.ERROR_CODE_RESPONSE_FAIL;
            }
            return result;
        }
        /// <summary>
        /// This command serves the function to let the user read/scan a non-EAN-128 barcode,
        /// and to set options for the reading parameters.
        /// Notes: A KPOS barcode event is returned via the use of listener <see cref="KPOSDataReceivedListener"/>
        /// </summary>
        /// <param name="titleID">identification code for reading title, it is 16 bit value</param>
        /// <param name="target">reading target code, it is 8 bit value<br/>
        /// 0x00 = data saving region 1<br/>
        /// 0x01 = data saving region 2<br/>
        /// 0x02 = data saving region 3<br/>
        /// 0x03 = data saving region 4<br/>
        /// 0x04 = data saving region 5<br/>
        /// 0xFF = do not target (cannot save data)<br/></param>
        /// <param name="timeout">Time out value(sec), it is 16 bit value<br/>
        /// 0x0000 = no time out is used<br/>
        /// otherwise, will enable time out mode</param>
        /// <param name="maxDigit">maximum digit count, it is 8 bit value<br/>
        /// set the maximum digit. if 0x00 is set as maximum value, the maximum
        /// digit setting will be disregarded. <br/>
        /// 0x00 = disregard the maximum digit value<br/>
        /// a non-zero value = maximum digit value</param>
        /// <param name="enableMask">activates the masking function to block out digits<br/>
        /// false = disables masking(default value)<br/>
        /// true = enables masking</param>
        /// <returns>Result code, for details please see the KPOSConstants.RCODE_ values 
        /// </returns>
        public int ReadData_POS(short titleID, short target, short timeout, short maxDigit, bool enableMask)
        {
            int result = ErrorCodes.ERROR_CODE_FAIL;
            try
            {
                if (!_isKPOSDevice) return ErrorCodes.ERROR_CODE_NOT_KPOS;
                if (_deviceState == States.COMMAND_STATE) return ErrorCodes.ERROR_CODE_IS_DOING_BUSY;

                // Multi-byte fields go high byte first. For example, titleID 0x1234 becomes 12 34
                // and timeout 30 becomes 00 1E, followed by target, maxDigit and the mask flag as
                // single bytes.
                var bParam = new byte[7];
                bParam[0] = (byte)((titleID >> 8) & 0xFF);
                bParam[1] = (byte)(titleID & 0xFF);
                bParam[2] = (byte)(target & 0xFF);
                bParam[3] = (byte)((timeout >> 8) & 0xFF);
                bParam[4] = (byte)(timeout & 0xFF);
                bParam[5] = (byte)(maxDigit & 0xFF);
                bParam[6] = (byte)(enableMask ? 1 : 0);

                KPOSResponse resp = ExecCommand_POS(
                    new KPOSRequest(KDCConverter.To2ByteArray(KPOSConstants.CMD_READ_DATA), bParam));
                if (resp != null)
                {
                    var kr = new KPOSResult();
                    CheckAndSetResultCode(kr, resp.RawResult);
                    result = kr.GetResultCode();
                }
            }
            catch (Exception)
            {
                result = ErrorCodes.ERROR_CODE_RESPONSE_FAIL;
            }
            return result;
        }
        /// <summary>
        /// This command serves the function to cancel the data reading process of the reader. <br/>
        /// Notes: if a KPOS barcode event is occurs then the event handler will called,
        /// and will eventually cancel the read data.
        /// </summary>
        /// <returns>Result code, for details please see the KPOSConstants.RCODE_ values 
        ///<example><code>ReadData_POS();
        ///int ret = _objKDCReader.CancelReadData_POS();
        ///if (ret == KPOSConstants.RCODE_SUCCESS)
        ///{
        ///    Console.WriteLine("Cancel successfully.");
        ///}
        ///else
        ///{
        ///    Console.WriteLine(string.Format("Cancel failed, the error code is {0}.", ret));
        ///}
        ///CancelReadData_POS();
        ///</code>
        /// </example>
        /// </returns>
        public int CancelReadData_POS()
        {
            int result = ErrorCodes.ERROR_CODE_FAIL;
            try
            {
                if (!_isKPOSDevice) return ErrorCodes.ERROR_CODE_NOT_KPOS;
                if (_deviceState == States.COMMAND_STATE) return ErrorCodes.ERROR_CODE_IS_DOING_BUSY;
                
                KPOSResponse resp = ExecCommand_POS(
                    new KPOSRequest(KDCConverter.To2ByteArray(KPOSConstants.CMD_CANCEL_READ_DATA)));
                if (resp != null)
                {
                    var kr = new KPOSResult();
                    CheckAndSetResultCode(kr, resp.RawResult);
                    result = kr.GetResultCode();
                }
            }
            catch (Exception)
            {
                result = ErrorCodes.ERROR_CODE_RESPONSE_FAIL;
            }
            return result;
        }
        /// <summary>
        /// This command asks KDC POS device to "beep and vibrate" – similar to the SD Finding Mode.
        /// </summary>
        /// <param name="count">is the count (1-5) of successive beeps and vibrations.</param>
        /// <returns>Result code, for details please see the KPOSConstants.RCODE_ values
        ///<example><code>ReadData_POS();
        ///int ret = _objKDCReader.FindMyKDC_POS(2);
        ///if (ret == KPOSConstants.RCODE_SUCCESS)
        ///{
        ///    Console.WriteLine("SUCCESS.");
        ///}
        ///else
        ///{
        ///    Console.WriteLine(string.Format("Failed, the error code is {0}.", ret));
        ///}
        ///CancelReadData_POS();
        ///</code>
        /// </example>
        /// </returns>
        public int FindMyKDC_POS(short count)
        {
            int result = ErrorCodes.ERROR_CODE_FAIL;
            try
            {
                if (!_isKPOSDevice) return ErrorCodes.ERROR_CODE_NOT_KPOS;
                if (_deviceState == States.COMMAND_STATE) return ErrorCodes.ERROR_CODE_IS_DOING_BUSY;

                // The beep count is clamped to the 1..5 range the command accepts, so 0 sends 1
                // and 9 sends 5.
                if (count < 1) count = 1;
                else if (count > 5) count = 5; 

                var bParam = new byte[1];
                bParam[0] = (byte)(count & 0xFF);

                KPOSResponse resp = ExecCommand_POS(
                        new KPOSRequest(KDCConverter.To2ByteArray(KPOSConstants.CMD_FIND_MY_KDC), bParam));
                if (resp != null)
                {
                    var kr = new KPOSResult();
                    CheckAndSetResultCode(kr, resp.RawResult);
                    result = kr.GetResultCode();
                }
            }
            catch (Exception)
            {
                result = ErrorCodes.ERROR_CODE_RESPONSE_FAIL;
            }
            return result;
        }
        /// <summary>
        /// This command replicates the hardware trigger functionality of the KDC POS device.
        /// Notes: To initiate a continuous reading process(continuously scan the barcode until the data
        /// is read.), please send this command two times default. The first command will generate
        /// an ACK within 300 ms. The second command will generate an ACK when a
        /// successful reading of the barcode has been made. (This process mimics the phrase “pull the
        /// trigger ON and release the trigger”.)
        /// </summary>
        /// <returns>Result code, for details please see the KPOSConstants.RCODE_ values</returns>
        /// <example>
        /// For Demo, check out the use of this function online, please see class SoftwareTrigger.cs.
        /// </example>
        public int SoftwareTrigger_POS()
        {
            int result = ErrorCodes.ERROR_CODE_FAIL;
            try
            {
                if (!_isKPOSDevice) return ErrorCodes.ERROR_CODE_NOT_KPOS;
                if (_deviceState == States.COMMAND_STATE) return ErrorCodes.ERROR_CODE_IS_DOING_BUSY;

                KPOSResponse resp = ExecCommand_POS(
                        new KPOSRequest(KDCConverter.To2ByteArray(KPOSConstants.CMD_SCAN_BARCODE)));
                if (resp != null)
                {
                    var kr = new KPOSResult();
                    CheckAndSetResultCode(kr, resp.RawResult);
                    result = kr.GetResultCode();
                }
            }
            catch (Exception)
            {
                result = ErrorCodes.ERROR_CODE_RESPONSE_FAIL;
            }
            return result;
        }      

        #endregion
    }
}
