/*
 * Builds the delimited output record for each scan and wraps the reader's device commands for GPS,
 * symbology and barcode-option settings. MakeRecord assembles an optional header (serial number,
 * type), a body chosen by data kind (NFC, UHF, MSR or other) and an optional footer (GPS,
 * timestamp), then stores the string in _wedgedData.record. Within this file, ParseGPSData is what
 * fills the gpsData that the footer reads: it cuts the GPS block off the scanned data and converts
 * it to signed decimal degrees. Every device setting goes through ExecCommand with a CMD code and
 * a text parameter, and a null result counts as failure. The per-symbology and per-option methods
 * are thin wrappers over SetSymbologies, IsSymbologyEnabled, SetBarcodeOptions and
 * IsBarcodeOptionEnabled, which read the full table from the device, change one entry and write
 * the whole table back.
 */
namespace ElnoTra.KDC.SDK
{
    using System;
    using System.Collections.Generic;
    using System.Management;
    using System.Text;

    public partial class KDCReader : IKDCReader
    {
        /// <summary>
        /// Reads _kdcSyncOptions, _deviceStateInfo, _incomingData and _wedgedData, and writes only
        /// _wedgedData.record. Take a barcode scan with serial, type and timestamp switched on and
        /// a data delimiter that resolves to ','. The result is serial,symbology,data,timestamp
        /// followed by the record delimiter. If any step throws, the exception is swallowed and
        /// record keeps whatever value it had before.
        /// </summary>
        private void MakeRecord()
        {
            try
            {
                StringBuilder sbRecord = new StringBuilder();
                // The delimiter is resolved once and reused for every field separator below, so
                // header, body and footer all share the same separator.
                string dataDelimiter = GetDataDelimiter(_kdcSyncOptions.dataDelimiter);

            #region header
                // Header fields each carry their own trailing delimiter, so the body can start
                // without a leading one.
                if (_kdcSyncOptions.attachSerialNumber)
                {
                    sbRecord.Append(_deviceStateInfo.SerialNumber);
                    sbRecord.Append(dataDelimiter);
                }

                if (_kdcSyncOptions.attachType)
                {
                    // The type field is the barcode symbology for barcode data and the NFC tag for
                    // every other data type, UHF and MSR included.
                    if (_wedgedData.dataType == WedgeDataType.BARCODE)
                        sbRecord.Append(_wedgedData.barcodeSymbology);
                    else
                        sbRecord.Append(_wedgedData.nfcTag);

                    sbRecord.Append(dataDelimiter);
                }
            #endregion

            #region data body
                // The NFC branch is chosen from the incoming packet flag, not from
                // _wedgedData.dataType, and it is tested before the UHF and MSR checks, so an NFC
                // packet never reaches them.
                if (_incomingData.IsNFCPacket) // for NFC 
                {
                    // UID and data are joined by a delimiter only when both are present. With only
                    // one of them, no separator is written, so an NFC body holds zero, one or two
                    // fields.
                    if (!string.IsNullOrEmpty(_wedgedData.GetNFCUIDReversed()))
                    {
                        sbRecord.Append(_wedgedData.GetNFCUIDReversed());
                        if (!string.IsNullOrEmpty(_wedgedData.GetNFCData()))
                        {
                            sbRecord.Append(dataDelimiter);
                        }
                    }

                    if (!string.IsNullOrEmpty(_wedgedData.GetNFCData()))
                    {
                        sbRecord.Append(_wedgedData.nfcData);
                    }
                }
                else if (_wedgedData.dataType == WedgeDataType.UHF) // for UHF
                {
                    List<string> uhfList = _wedgedData.uhfList;
                    List<int> uhfRssiList = _wedgedData.uhfRssiList;

                    // A null tag list leaves the body empty, so the record goes straight from
                    // header to footer.
                    if (uhfList != null)
                    {
                        // uhfRssiList is indexed in step with uhfList, so both lists are expected
                        // to be the same length. With an RSSI data type, each tag is written as
                        // RSSI then tag: two tags with RSSI -60 and -72 give -60,TAG1,-72,TAG2
                        // with ',' as delimiter. Without RSSI the same tags give TAG1,TAG2, and no
                        // delimiter follows the last entry.
                        for (int i = 0; i < uhfList.Count; i++)
                        {
                            if (_wedgedData.uhfDataType == UHFDataType.RSSI_EPC || _wedgedData.uhfDataType == UHFDataType.RSSI_PC_EPC)
                            {
                                sbRecord.Append(uhfRssiList[i]);
                                sbRecord.Append(dataDelimiter);
                            }
                            sbRecord.Append(uhfList[i]);
                            if (i + 1 < uhfList.Count)
                                sbRecord.Append(dataDelimiter);
                        }
                    }
                }
                else if (_wedgedData.dataType == WedgeDataType.MSR) // for MSR
                {
                    sbRecord.Append(_wedgedData.GetMSRData());
                }
                else // for Others
                {
                    // Every remaining data type, barcodes included, writes the value from GetData.
                    sbRecord.Append(_wedgedData.GetData());
                }
            #endregion

            #region footer
                // Footer fields carry a leading delimiter, the mirror of the header. GPS is
                // written only when the option is on and gpsData has been set. A scan without GPS
                // therefore omits both the field and its delimiter, rather than leaving an empty
                // slot.
                if (_kdcSyncOptions.attachLocation && _wedgedData.gpsData != null)
                {
                    sbRecord.Append(dataDelimiter); // for gps data
                    sbRecord.Append(_wedgedData.gpsData);
                }

                // The timestamp is appended whenever its option is on, whatever its content. Its
                // position in the record therefore shifts by one field depending on whether GPS
                // was written.
                if (_kdcSyncOptions.attachTimestamp)
                {
                    sbRecord.Append(dataDelimiter); // for timestamp
                    sbRecord.Append(_wedgedData.timeStamp);
                }

                // The record delimiter closes every successfully built record, so consecutive
                // records can be concatenated and split on it.
                sbRecord.Append(GetRecordDelimiter(_kdcSyncOptions.recordDelimiter));
            #endregion

                _wedgedData.record = sbRecord.ToString();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Sends "1" or "0" as the parameter and returns the device's status, or false when
        /// ExecCommand returns null. The other boolean GPS setters follow the same pattern.
        /// </summary>
        public bool EnableGPSModulePower(bool powerFlag)
        {
            KDCCommandResult res = ExecCommand(new KDCCommand() { Command = CMD.SET_GPS_MODULE_POWER, Param = Convert.ToString(powerFlag ? 1 : 0) });
            if (res != null) return res.Status; else return false;
        }

        public bool EnableGPSBypassDataMode(bool byPassDataFlag)
        {
            KDCCommandResult res = ExecCommand(new KDCCommand() { Command = CMD.SET_GPS_BYPASS_DATA_MODE, Param = Convert.ToString(byPassDataFlag ? 1 : 0) });
            if (res != null) return res.Status; else return false;
        }

        /// <summary>
        /// Gives true only when the command succeeds and the raw result converts to exactly 1. A
        /// failed command, a null result or any other value reads as disabled.
        /// </summary>
        private bool IsGPSBypassDataModeEnabled()
        {
            bool res = false;
            KDCCommandResult cmdRes = ExecCommand(new KDCCommand() { Command = CMD.GET_GPS_BYPASS_DATA_MODE });

            if (cmdRes != null && cmdRes.Status)
            {
                res = KDCConverter.ToInt32(cmdRes.RawResult) == 1;
            }

            return res;
        }

        /// <summary>
        /// Parameterless commands like this one report only the status of the command itself.
        /// </summary>
        public bool ResetGPSModule()
        {
            KDCCommandResult res = ExecCommand(new KDCCommand() { Command = CMD.SET_GPS_MODULE_RESET });
            if (res != null) return res.Status; else return false;
        }

        public bool GPSAcquireTest()
        {
            KDCCommandResult res = ExecCommand(new KDCCommand() { Command = CMD.SET_GPS_SIGNAL_ACQUIRING_TEST });
            if (res != null) return res.Status; else return false;
        }

        public bool EnableGPSAutoPowerOff(bool autoPowerOffFlag)
        {
            KDCCommandResult res = ExecCommand(new KDCCommand() { Command = CMD.SET_GPS_AUTO_POWER_OFF, Param = Convert.ToString(autoPowerOffFlag ? 1 : 0) });
            if (res != null) return res.Status; else return false;
        }

        /// <summary>
        /// On a failed or null result the default NORMAL is returned, so a caller cannot tell a
        /// real NORMAL from a failed read. Any number the device sends is cast to the enum as is.
        /// </summary>
        public GPSPowerMode GetGPSPowerMode()
        {
            GPSPowerMode res = GPSPowerMode.NORMAL;
            KDCCommandResult cmdRes = ExecCommand(new KDCCommand() { Command = CMD.GET_GPS_POWER_MODE });

            if (cmdRes != null && cmdRes.Status)
            {
                res = (GPSPowerMode)KDCConverter.ToInt32(cmdRes.RawResult);
            }
            return res;
        }

        public bool SetGPSPowerMode(GPSPowerMode powerMode)
        {
            // The enum's integer value is sent as decimal text, the counterpart of the cast in
            // GetGPSPowerMode.
            KDCCommandResult res = ExecCommand(new KDCCommand() { Command = CMD.SET_GPS_POWER_MODE, Param = Convert.ToString((int)powerMode) });
            if (res != null) return res.Status; else return false;
        }

        /// <summary>
        /// Returns 0 when the command fails, which looks the same as a timeout of 0.
        /// </summary>
        public int GetGPSAutoPowerOffTimeout()
        {
            int res = 0;
            KDCCommandResult cmdRes = ExecCommand(new KDCCommand() { Command = CMD.GET_GPS_AUTO_POWER_OFF_TIMEOUT });

            if (cmdRes != null && cmdRes.Status)
            {
                res = KDCConverter.ToInt32(cmdRes.RawResult);
            }

            return res;
        }

        public bool SetGPSAutoPowerOffTimeout(int timeout)
        {
            // Unlike the other setters, the timeout is sent as hexadecimal text without prefix or
            // padding: 30 becomes "1E" and 255 becomes "FF".
            KDCCommandResult res = ExecCommand(new KDCCommand() { Command = CMD.SET_GPS_AUTO_POWER_OFF_TIMEOUT, Param = timeout.ToString("X") });
            if (res != null) return res.Status; else return false;
        }

        /// <summary>
        /// The general auto power-off timeout accessors forward to the GPS ones, so both pairs of
        /// names read and write the same device setting.
        /// </summary>
        public int GetAutoPowerOffTimeout()
        {
            return GetGPSAutoPowerOffTimeout();
        }

        public bool SetAutoPowerOffTimeout(int timeout)
        {
            return SetGPSAutoPowerOffTimeout(timeout);
        }

        /// <summary>
        /// Looks for GPS_SUFFIX in _wedgedData.data. If it is found, everything from the marker
        /// onward is cut off the data and parsed, so the scanned data no longer carries the GPS
        /// text. After the first ']', the text is read as latitude,hemisphere;longitude,hemisphere;
        /// with each field ended by the next ',' or ';'. When the marker is absent, both data and
        /// gpsData stay as they were.
        /// </summary>
        private void ParseGPSData()
        {
            int gpsStrPos = -1;
            bool isSouth = false;
            bool isWest = false;
            double latitude = 0;
            double longitude = 0;

            try
            {
                gpsStrPos = _wedgedData.data.IndexOf(GPS_SUFFIX);
                if (gpsStrPos > -1)
                {
                    string northOrSouth;
                    string eastOrWest;
                    string latitudeStr;
                    string longitudeStr;

                    string gpsStr = _wedgedData.data.Substring(gpsStrPos);
                    // The truncation happens before any parsing. If parsing then throws, data has
                    // already lost its GPS tail while gpsData stays unset.
                    _wedgedData.data = _wedgedData.data.Substring(0, gpsStrPos);

                    // IndexOf returns -1 when there is no ']', and adding 1 then gives 0, so
                    // parsing starts at the beginning of the GPS text.
                    int index = gpsStr.IndexOf("]") + 1;
                    gpsStr = gpsStr.Substring(index);

                    // A missing ',' or ';' makes IndexOf return -1 and Substring throw. The catch
                    // below then ends parsing with gpsData unset.
                    index = gpsStr.IndexOf(",");
                    latitudeStr = gpsStr.Substring(0, index);

                    gpsStr = gpsStr.Substring(index + 1);
                    index = gpsStr.IndexOf(";");
                    northOrSouth = gpsStr.Substring(0, index);
                    // Any latitude letter other than N, compared case-insensitively, counts as
                    // south. For longitude only W counts as west, so an unrecognized letter there
                    // counts as east.
                    isSouth = !northOrSouth.Equals("N", StringComparison.OrdinalIgnoreCase);

                    gpsStr = gpsStr.Substring(index + 1);
                    index = gpsStr.IndexOf(",");
                    longitudeStr = gpsStr.Substring(0, index);

                    gpsStr = gpsStr.Substring(index + 1);
                    index = gpsStr.IndexOf(";");
                    eastOrWest = gpsStr.Substring(0, index);
                    isWest = eastOrWest.Equals("W", StringComparison.OrdinalIgnoreCase);

                    CalculateLocation(isSouth, isWest, latitudeStr, longitudeStr, out latitude, out longitude);

                    // en-US formatting fixes '.' as the decimal separator whatever the current
                    // culture. The single space between latitude and longitude keeps the pair from
                    // splitting on a comma data delimiter.
                    System.Globalization.CultureInfo cultureInfo = new System.Globalization.CultureInfo("en-US");
                    _wedgedData.gpsData = string.Format(cultureInfo, "{0} {1}", latitude, longitude);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Converts ddmm.mmmm values to decimal degrees: the hundreds part is degrees and the
        /// remainder is minutes, divided by 60. Example: latitude "3723.4567" gives 37 + 23.4567 /
        /// 60, about 37.3909. Longitude "12158.1234" with isWest gives -(121 + 58.1234 / 60), about
        /// -121.9687. A string that fails to parse leaves 0, which converts to 0.
        /// </summary>
        private void CalculateLocation(bool isSouth, bool isWest, string latitudeStr, string longitudeStr, out double latitude, out double longitude)
        {
            latitude = 0;
            longitude = 0;

            // InvariantCulture makes '.' the decimal point regardless of the machine's regional
            // settings, matching how the device text is written.
            double.TryParse(latitudeStr, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out latitude);
            double.TryParse(longitudeStr, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out longitude);

            // The int cast truncates toward zero, which splits off the degrees here because the
            // parsed strings carry no sign. The hemisphere sign is applied only after the
            // conversion.
            int latitudeTerm = (int)(latitude / 100);
            latitude = latitudeTerm + (latitude - (latitudeTerm * 100)) / 60;
            int longitudeTerm = (int)(longitude / 100);
            longitude = longitudeTerm + (longitude - (longitudeTerm * 100)) / 60;

            if (isSouth) latitude = -latitude;
            if (isWest) longitude = -longitude;
        }

        /// <summary>
        /// Returns the Result text, not RawResult, on success, and an empty string on failure.
        /// </summary>
        public string GetScanEngineFirmwareVersion()
        {
            string res = string.Empty;
            KDCCommandResult cmdRes = ExecCommand(new KDCCommand() { Command = CMD.GET_SCAN_ENGINE_FIRMWARE_VERSION });

            if (cmdRes != null && cmdRes.Status)
            {
                res = cmdRes.Result;
            }

            return res;
        }

        /// <summary>
        /// The option set is encoded for the current scan engine. The command result is discarded,
        /// so this setter reports neither success nor failure.
        /// </summary>
        public void SetBarcodeOption(KDCBarcodeOption barcodeOption)
        {
            KDCCommandResult res = ExecCommand(new KDCCommand() { Command = CMD.SET_BARCODE_OPTION, Param = barcodeOption.GetCommandBytesString(_deviceStateInfo.ScanEngine) });
        }

        /// <summary>
        /// Never returns null: a failed read yields a default-constructed KDCBarcodeOption,
        /// otherwise one decoded from the raw bytes for the current scan engine.
        /// </summary>
        public KDCBarcodeOption GetBarcodeOption()
        {
            KDCCommandResult res = ExecCommand(new KDCCommand() { Command = CMD.GET_BARCODE_OPTION });
            KDCBarcodeOption barcodeOption = new KDCBarcodeOption();

            if (res != null && res.Status)
            {
                barcodeOption.Initialize(res.RawResult, _deviceStateInfo.ScanEngine);
            }

            return barcodeOption;
        }

        /// <summary>
        /// Builds a symbology table from raw bytes and sends it; null bytes send nothing. The MRZ
        /// mode is fetched first through GetMRZMode and passed to Initialize along with the scan
        /// engine.
        /// </summary>
        private void SetSymbology(byte[] bytes)
        {
            KDCSymbology symbology = new KDCSymbology();

            if (bytes != null)
            {
                MRZMode mrzMode = GetMRZMode();
                symbology.Initialize(bytes, _deviceStateInfo.ScanEngine, mrzMode);
                SetSymbology(symbology);
            }
        }

        /// <summary>
        /// Encodes the table for the current scan engine and sends it. As in SetBarcodeOption, the
        /// command result is ignored.
        /// </summary>
        public void SetSymbology(KDCSymbology symbology)
        {
            KDCCommandResult res = ExecCommand(new KDCCommand() { Command = CMD.SET_SYMBOLOGY, Param = symbology.GetCommandBytesString(_deviceStateInfo.ScanEngine) });
        }

        /// <summary>
        /// Issues the symbology read and, on success, the GetMRZMode call used for decoding. On
        /// failure the default-constructed table is returned rather than null.
        /// </summary>
        public KDCSymbology GetSymbology()
        {
            KDCCommandResult res = ExecCommand(new KDCCommand() { Command = CMD.GET_SYMBOLOGY });
            KDCSymbology symbology = new KDCSymbology();

            if (res != null && res.Status)
            {
                MRZMode mrzMode = GetMRZMode();
                symbology.Initialize(res.RawResult, _deviceStateInfo.ScanEngine, mrzMode);
            }

            return symbology;
        }

        /// <summary>
        /// With isAll true, SetSymbologies builds a fresh table and does not read its third
        /// argument. The whole table is sent without first reading it from the device.
        /// </summary>
        public bool EnableAllSymbologies()
        {
            return SetSymbologies(true, true, Symbology.EAN13);
        }

        public bool DisableAllSymbologies()
        {
            return SetSymbologies(true, false, Symbology.EAN13);
        }

        /// <summary>
        /// Either builds a fresh all-on or all-off table, or does a read-modify-write: GetSymbology
        /// fetches the current table, one symbology is switched, and the full table is written
        /// back. If that read fails, the table written back is the default-constructed one with
        /// this single change. Returns false without sending anything when _deviceStateInfo is
        /// null, since encoding needs its ScanEngine.
        /// </summary>
        private bool SetSymbologies(bool isAll, bool enable, Symbology symbology)
        {
            if (_deviceStateInfo == null) return false;

            KDCSymbology allSymbologies = null;

            if (isAll)
            {
                allSymbologies = new KDCSymbology();
                if (enable)
                    allSymbologies.EnableAll();
                else
                    allSymbologies.DisableAll();
            }
            else
            {
                // Reading first means every other entry is written back with the value the device
                // reported.
                allSymbologies = GetSymbology();
                if (enable)
                    allSymbologies.Enable(symbology);
                else
                    allSymbologies.Disable(symbology);
            }

            KDCCommandResult res = ExecCommand(new KDCCommand() { Command = CMD.SET_SYMBOLOGY, Param = allSymbologies.GetCommandBytesString(_deviceStateInfo.ScanEngine) });
            if (res != null) return res.Status; else return false;
        }

        /// <summary>
        /// Reads the whole table from the device on each call. Because GetSymbology returns a
        /// default table on failure, a failed read is answered from that default state.
        /// </summary>
        private bool IsSymbologyEnabled(Symbology symbology)
        {
            KDCSymbology allSymbologies = GetSymbology();
            if (allSymbologies != null) return allSymbologies.isEnabled(symbology); else return false;
        }

        /// <summary>
        /// On the all-options path, enabling calls EnableDefault on a fresh option set while
        /// disabling calls DisableAll. EnableAllOptions therefore sends whatever EnableDefault
        /// selects. The third argument is not read on this path.
        /// </summary>
        public bool EnableAllOptions()
        {
            return SetBarcodeOptions(true, true, BarcodeOptions.EAN13_2DIGIT_ADDENDA_ON);
        }

        public bool DisableAllOptions()
        {
            return SetBarcodeOptions(true, false, BarcodeOptions.EAN13_2DIGIT_ADDENDA_ON);
        }

        /// <summary>
        /// Uses the same build-or-read-modify-write scheme as SetSymbologies, applied to the
        /// barcode option set and sent with SET_BARCODE_OPTION.
        /// </summary>
        private bool SetBarcodeOptions(bool isAll, bool enable, BarcodeOptions barcodeOption)
        {
            if (_deviceStateInfo == null) return false;

            KDCBarcodeOption allBarcodeOptions = null;

            if (isAll)
            {
                allBarcodeOptions = new KDCBarcodeOption();
                if (enable)
                    allBarcodeOptions.EnableDefault();
                else
                    allBarcodeOptions.DisableAll();
            }
            else
            {
                // On a failed read, the default option set returned here is the one modified and
                // written back.
                allBarcodeOptions = GetBarcodeOption();
                if (enable)
                    allBarcodeOptions.Enable(barcodeOption);
                else
                    allBarcodeOptions.Disable(barcodeOption);
            }

            KDCCommandResult res = ExecCommand(new KDCCommand() { Command = CMD.SET_BARCODE_OPTION, Param = allBarcodeOptions.GetCommandBytesString(_deviceStateInfo.ScanEngine) });
            if (res != null) return res.Status; else return false;
        }

        /// <summary>
        /// A failed read yields a default KDCBarcodeOption, and the answer comes from that default
        /// state.
        /// </summary>
        private bool IsBarcodeOptionEnabled(BarcodeOptions barcodeOption)
        {
            KDCBarcodeOption allBarcodeOptions = GetBarcodeOption();
            if (allBarcodeOptions != null) return allBarcodeOptions.isEnabled(barcodeOption); else return false;
        }

        /// <summary>
        /// Each per-symbology setter is a single-entry change through SetSymbologies(false, ...).
        /// Every call costs a table read, a GetMRZMode call and a full write, so changing several
        /// entries this way repeats those round trips once per entry.
        /// </summary>
        public bool EnableDisableEAN13(bool enable)
        {
            return SetSymbologies(false, enable, Symbology.EAN13);
        }

        /// <summary>
        /// Each reader fetches the full table anew, so a read right after a setter reflects what
        /// the device now reports.
        /// </summary>
        public bool IsEAN13Enabled()
        {
            return IsSymbologyEnabled(Symbology.EAN13);
        }

        public bool EnableDisableEAN8(bool enable)
        {
            return SetSymbologies(false, enable, Symbology.EAN8);
        }

        public bool IsEAN8Enabled()
        {
            return IsSymbologyEnabled(Symbology.EAN8);
        }

        public bool EnableDisableUPCA(bool enable)
        {
            return SetSymbologies(false, enable, Symbology.UPCA);
        }

        public bool IsUPCAEnabled()
        {
            return IsSymbologyEnabled(Symbology.UPCA);
        }

        public bool EnableDisableUPCE(bool enable)
        {
            return SetSymbologies(false, enable, Symbology.UPCE);
        }

        public bool IsUPCEEnabled()
        {
            return IsSymbologyEnabled(Symbology.UPCE);
        }

        public bool EnableDisableUPCE0(bool enable)
        {
            return SetSymbologies(false, enable, Symbology.UPCE0);
        }

        public bool IsUPCE0Enabled()
        {
            return IsSymbologyEnabled(Symbology.UPCE0);
        }

        public bool EnableDisableUPCE1(bool enable)
        {
            return SetSymbologies(false, enable, Symbology.UPCE1);
        }

        public bool IsUPCE1Enabled()
        {
            return IsSymbologyEnabled(Symbology.UPCE1);
        }

        public bool EnableDisableCODE39(bool enable)
        {
            return SetSymbologies(false, enable, Symbology.CODE39);
        }

        public bool IsCODE39Enabled()
        {
            return IsSymbologyEnabled(Symbology.CODE39);
        }

        public bool EnableDisableITF14(bool enable)
        {
            return SetSymbologies(false, enable, Symbology.ITF14);
        }

        public bool IsITF14Enabled()
        {
            return IsSymbologyEnabled(Symbology.ITF14);
        }

        public bool EnableDisableI2OF5(bool enable)
        {
            return SetSymbologies(false, enable, Symbology.INTERLEAVED2OF5);
        }

        public bool IsI2OF5Enabled()
        {
            return IsSymbologyEnabled(Symbology.INTERLEAVED2OF5);
        }

        public bool EnableDisableCODABAR(bool enable)
        {
            return SetSymbologies(false, enable, Symbology.CODABAR);
        }

        public bool IsCODABAREnabled()
        {
            return IsSymbologyEnabled(Symbology.CODABAR);
        }

        public bool EnableDisableCODE128(bool enable)
        {
            return SetSymbologies(false, enable, Symbology.CODE128);
        }

        public bool IsCODE128Enabled()
        {
            return IsSymbologyEnabled(Symbology.CODE128);
        }

        public bool EnableDisableGS1128(bool enable)
        {
            return SetSymbologies(false, enable, Symbology.GS1_128);
        }

        public bool IsGS1128Enabled()
        {
            return IsSymbologyEnabled(Symbology.GS1_128);
        }

        public bool EnableDisableCODE93(bool enable)
        {
            return SetSymbologies(false, enable, Symbology.CODE93);
        }

        public bool IsCODE93Enabled()
        {
            return IsSymbologyEnabled(Symbology.CODE93);
        }

        public bool EnableDisableCODE35(bool enable)
        {
            return SetSymbologies(false, enable, Symbology.CODE35);
        }

        public bool IsCODE35Enabled()
        {
            return IsSymbologyEnabled(Symbology.CODE35);
        }

        public bool EnableDisableBOOKLAND(bool enable)
        {
            return SetSymbologies(false, enable, Symbology.BOOKLAND_EAN);
        }

        public bool IsBOOKLANDEnabled()
        {
            return IsSymbologyEnabled(Symbology.BOOKLAND_EAN);
        }

        /// <summary>
        /// Addon variants go through the same single-entry path, each with its own Symbology value.
        /// </summary>
        public bool EnableDisableEAN13_ADDON(bool enable)
        {
            return SetSymbologies(false, enable, Symbology.EAN13_WITH_ADDON);
        }

        public bool IsEAN13_ADDONEnabled()
        {
            return IsSymbologyEnabled(Symbology.EAN13_WITH_ADDON);
        }

        public bool EnableDisableEAN8_ADDON(bool enable)
        {
            return SetSymbologies(false, enable, Symbology.EAN8_WITH_ADDON);
        }

        public bool IsEAN8_ADDONEnabled()
        {
            return IsSymbologyEnabled(Symbology.EAN8_WITH_ADDON);
        }

        public bool EnableDisableUPCA_ADDON(bool enable)
        {
            return SetSymbologies(false, enable, Symbology.UPCA_WITH_ADDON);
        }

        public bool IsUPCA_ADDONEnabled()
        {
            return IsSymbologyEnabled(Symbology.UPCA_WITH_ADDON);
        }

        public bool EnableDisableUPCE_ADDON(bool enable)
        {
            return SetSymbologies(false, enable, Symbology.UPCE_WITH_ADDON);
        }

        public bool IsUPCE_ADDONEnabled()
        {
            return IsSymbologyEnabled(Symbology.UPCE_WITH_ADDON);
        }

        public bool EnableDisableCODE11(bool enable)
        {
            return SetSymbologies(false, enable, Symbology.CODE11);
        }

        public bool IsCODE11Enabled()
        {
            return IsSymbologyEnabled(Symbology.CODE11);
        }

        public bool EnableDisableCODE32(bool enable)
        {
            return SetSymbologies(false, enable, Symbology.CODE32);
        }

        public bool IsCODE32Enabled()
        {
            return IsSymbologyEnabled(Symbology.CODE32);
        }

        public bool EnableDisableMATRIX2OF5(bool enable)
        {
            return SetSymbologies(false, enable, Symbology.MATRIX2OF5);
        }

        public bool IsMATRIX2OF5Enabled()
        {
            return IsSymbologyEnabled(Symbology.MATRIX2OF5);
        }

        public bool EnableDisableMSI(bool enable)
        {
            return SetSymbologies(false, enable, Symbology.MSI);
        }

        public bool IsMSIEnabled()
        {
            return IsSymbologyEnabled(Symbology.MSI);
        }

        public bool EnableDisablePLESSY(bool enable)
        {
            return SetSymbologies(false, enable, Symbology.PLESSY_CODE);
        }

        public bool IsPLESSYEnabled()
        {
            return IsSymbologyEnabled(Symbology.PLESSY_CODE);
        }

        public bool EnableDisablePOSICODE(bool enable)
        {
            return SetSymbologies(false, enable, Symbology.POSICODE);
        }

        public bool IsPOSICODEEnabled()
        {
            return IsSymbologyEnabled(Symbology.POSICODE);
        }

        public bool EnableDisableGS1OMNI(bool enable)
        {
            return SetSymbologies(false, enable, Symbology.GS1_OMNI);
        }

        public bool IsGS1OMNIEnabled()
        {
            return IsSymbologyEnabled(Symbology.GS1_OMNI);
        }

        public bool EnableDisableGS1LIMITED(bool enable)
        {
            return SetSymbologies(false, enable, Symbology.GS1_LIMITED);
        }

        public bool IsGS1LIMITEDEnabled()
        {
            return IsSymbologyEnabled(Symbology.GS1_LIMITED);
        }

        public bool EnableDisableGS1EXPANDED(bool enable)
        {
            return SetSymbologies(false, enable, Symbology.GS1_EXPANDED);
        }

        public bool IsGS1EXPANDEDEnabled()
        {
            return IsSymbologyEnabled(Symbology.GS1_EXPANDED);
        }

        public bool EnableDisableS2OF5IND(bool enable)
        {
            return SetSymbologies(false, enable, Symbology.STRAIGHT2OF5INDUSTRIAL);
        }

        public bool IsS2OF5INDEnabled()
        {
            return IsSymbologyEnabled(Symbology.STRAIGHT2OF5INDUSTRIAL);
        }

        public bool EnableDisableS2OF5IATA(bool enable)
        {
            return SetSymbologies(false, enable, Symbology.STRAIGHT2OF5IATA);
        }

        public bool IsS2OF5IATAEnabled()
        {
            return IsSymbologyEnabled(Symbology.STRAIGHT2OF5IATA);
        }

        public bool EnableDisableTLC39(bool enable)
        {
            return SetSymbologies(false, enable, Symbology.TCIF_LINKED_CODE39);
        }

        public bool IsTLC39Enabled()
        {
            return IsSymbologyEnabled(Symbology.TCIF_LINKED_CODE39);
        }

        public bool EnableDisableTELEPEN(bool enable)
        {
            return SetSymbologies(false, enable, Symbology.TELEPEN);
        }

        public bool IsTELEPENEnabled()
        {
            return IsSymbologyEnabled(Symbology.TELEPEN);
        }

        public bool EnableDisableTRIOPTIC(bool enable)
        {
            return SetSymbologies(false, enable, Symbology.TRIOPTIC);
        }

        public bool IsTRIOPTICEnabled()
        {
            return IsSymbologyEnabled(Symbology.TRIOPTIC);
        }

        /// <summary>
        /// Two-dimensional and stacked codes use the same table, command and path as the linear
        /// ones above.
        /// </summary>
        public bool EnableDisableAZTEC(bool enable)
        {
            return SetSymbologies(false, enable, Symbology.AZTEC_CODE);
        }

        public bool IsAZTECEnabled()
        {
            return IsSymbologyEnabled(Symbology.AZTEC_CODE);
        }

        public bool EnableDisableAZTECRUNES(bool enable)
        {
            return SetSymbologies(false, enable, Symbology.AZTEC_RUNES);
        }

        public bool IsAZTECRUNESEnabled()
        {
            return IsSymbologyEnabled(Symbology.AZTEC_RUNES);
        }

        public bool EnableDisableCODABLOCKF(bool enable)
        {
            return SetSymbologies(false, enable, Symbology.CODABLOCK_F);
        }

        public bool IsCODABLOCKFEnabled()
        {
            return IsSymbologyEnabled(Symbology.CODABLOCK_F);
        }

        public bool EnableDisableCODE16K(bool enable)
        {
            return SetSymbologies(false, enable, Symbology.CODE16K);
        }

        public bool IsCODE16KEnabled()
        {
            return IsSymbologyEnabled(Symbology.CODE16K);
        }

        public bool EnableDisableCODE49(bool enable)
        {
            return SetSymbologies(false, enable, Symbology.CODE49);
        }

        public bool IsCODE49Enabled()
        {
            return IsSymbologyEnabled(Symbology.CODE49);
        }

        public bool EnableDisableDATAMATRIX(bool enable)
        {
            return SetSymbologies(false, enable, Symbology.DATA_MATRIX);
        }

        public bool IsDATAMATRIXEnabled()
        {
            return IsSymbologyEnabled(Symbology.DATA_MATRIX);
        }

        public bool EnableDisableMAXICODE(bool enable)
        {
            return SetSymbologies(false, enable, Symbology.MAXICODE);
        }

        public bool IsMAXICODEEnabled()
        {
            return IsSymbologyEnabled(Symbology.MAXICODE);
        }

        public bool EnableDisableMICROPDF(bool enable)
        {
            return SetSymbologies(false, enable, Symbology.MICROPDF417);
        }

        public bool IsMICROPDFEnabled()
        {
            return IsSymbologyEnabled(Symbology.MICROPDF417);
        }

        public bool EnableDisablePDF417(bool enable)
        {
            return SetSymbologies(false, enable, Symbology.PDF417);
        }

        public bool IsPDF417Enabled()
        {
            return IsSymbologyEnabled(Symbology.PDF417);
        }

        public bool EnableDisableQRCODE(bool enable)
        {
            return SetSymbologies(false, enable, Symbology.QR_CODE);
        }

        public bool IsQRCODEEnabled()
        {
            return IsSymbologyEnabled(Symbology.QR_CODE);
        }

        public bool EnableDisableHANXIN(bool enable)
        {
            return SetSymbologies(false, enable, Symbology.HANXIN_CODE);
        }

        public bool IsHANXINEnabled()
        {
            return IsSymbologyEnabled(Symbology.HANXIN_CODE);
        }

        /// <summary>
        /// OCR entries live in the same symbology table, so they are switched with SET_SYMBOLOGY
        /// like any barcode.
        /// </summary>
        public bool EnableDisableOCR(bool enable)
        {
            return SetSymbologies(false, enable, Symbology.OCR);
        }

        public bool IsOCREnabled()
        {
            return IsSymbologyEnabled(Symbology.OCR);
        }

        public bool EnableDisableOCRA(bool enable)
        {
            return SetSymbologies(false, enable, Symbology.OCR_A);
        }

        public bool IsOCRAEnabled()
        {
            return IsSymbologyEnabled(Symbology.OCR_A);
        }

        public bool EnableDisableOCRB(bool enable)
        {
            return SetSymbologies(false, enable, Symbology.OCR_B);
        }

        public bool IsOCRBEnabled()
        {
            return IsSymbologyEnabled(Symbology.OCR_B);
        }

        public bool EnableDisableOCRUSC(bool enable)
        {
            return SetSymbologies(false, enable, Symbology.OCR_US_CURRENCY);
        }

        public bool IsOCRUSCEnabled()
        {
            return IsSymbologyEnabled(Symbology.OCR_US_CURRENCY);
        }

        public bool EnableDisableOCRMICR(bool enable)
        {
            return SetSymbologies(false, enable, Symbology.OCR_MICR_E13B);
        }

        public bool IsOCRMICREnabled()
        {
            return IsSymbologyEnabled(Symbology.OCR_MICR_E13B);
        }

        public bool EnableDisableOCRSEMI(bool enable)
        {
            return SetSymbologies(false, enable, Symbology.OCR_SEMI_FONT);
        }

        public bool IsOCRSEMIEnabled()
        {
            return IsSymbologyEnabled(Symbology.OCR_SEMI_FONT);
        }

        /// <summary>
        /// From here the setters change entries in the barcode option set instead of the symbology
        /// table, through SetBarcodeOptions(false, ...). Each costs a GET_BARCODE_OPTION read and a
        /// SET_BARCODE_OPTION write, with no MRZ lookup.
        /// </summary>
        public bool EnableDisableCODABAR_TX_STARTSTOP(bool enable)
        {
            return SetBarcodeOptions(false, enable, BarcodeOptions.CODABAR_TRANSMIT_START_STOP);
        }

        /// <summary>
        /// Option readers go through IsBarcodeOptionEnabled, which issues one GET_BARCODE_OPTION
        /// per call.
        /// </summary>
        public bool IsCODABAR_TX_STARTSTOPEnabled()
        {
            return IsBarcodeOptionEnabled(BarcodeOptions.CODABAR_TRANSMIT_START_STOP);
        }

        public bool EnableDisablePOSTNET_TX_CHECKDIGIT(bool enable)
        {
            return SetBarcodeOptions(false, enable, BarcodeOptions.POSTNET_CHECK_DIGIT_TRANSMIT);
        }

        public bool IsPOSTNET_TX_CHECKDIGITEnabled()
        {
            return IsBarcodeOptionEnabled(BarcodeOptions.POSTNET_CHECK_DIGIT_TRANSMIT);
        }

        public bool EnableDisablePLANET_TX_CHECKDIGIT(bool enable)
        {
            return SetBarcodeOptions(false, enable, BarcodeOptions.PLANETCODE_CHECK_DIGIT_TRANSMIT);
        }

        public bool IsPLANET_TX_CHECKDIGITEnabled()
        {
            return IsBarcodeOptionEnabled(BarcodeOptions.PLANETCODE_CHECK_DIGIT_TRANSMIT);
        }

        public bool EnableDisableMSI_TX_CHECKDIGIT(bool enable)
        {
            return SetBarcodeOptions(false, enable, BarcodeOptions.MSI_VERIFY_CHECK_CHARACTER_TRANSMIT);
        }

        public bool IsMSI_TX_CHECKDIGITEnabled()
        {
            return IsBarcodeOptionEnabled(BarcodeOptions.MSI_VERIFY_CHECK_CHARACTER_TRANSMIT);
        }

        /// <summary>
        /// The boolean maps straight to Enable or Disable of the named option on the set just read
        /// from the device.
        /// </summary>
        public bool EnableDisableCODE128_CONCATENATE(bool enable)
        {
            return SetBarcodeOptions(false, enable, BarcodeOptions.CODE128_ISBT_CONCATENATION_ON);
        }

        public bool IsCODE128_CONCATENATEEnabled()
        {
            return IsBarcodeOptionEnabled(BarcodeOptions.CODE128_ISBT_CONCATENATION_ON);
        }

        public bool EnableDisableCODE39_TX_STARTSTOP(bool enable)
        {
            return SetBarcodeOptions(false, enable, BarcodeOptions.CODE39_TRANSMIT_START_STOP);
        }

        public bool IsCODE39_TX_STARTSTOPEnabled()
        {
            return IsBarcodeOptionEnabled(BarcodeOptions.CODE39_TRANSMIT_START_STOP);
        }

        public bool EnableDisableCODE39_APPEND(bool enable)
        {
            return SetBarcodeOptions(false, enable, BarcodeOptions.CODE39_APPEND_ON);
        }

        public bool IsCODE39_APPENDEnabled()
        {
            return IsBarcodeOptionEnabled(BarcodeOptions.CODE39_APPEND_ON);
        }

        public bool EnableDisableCODE39_FULLASCII(bool enable)
        {
            return SetBarcodeOptions(false, enable, BarcodeOptions.CODE39_FULL_ASCII_ON);
        }

        public bool IsCODE39_FULLASCIIEnabled()
        {
            return IsBarcodeOptionEnabled(BarcodeOptions.CODE39_FULL_ASCII_ON);
        }

        public bool EnableDisableUPCA_CHECKDIGIT(bool enable)
        {
            return SetBarcodeOptions(false, enable, BarcodeOptions.UPCA_CHECK_DIGIT_VERIFY);
        }

        public bool IsUPCA_CHECKDIGITEnabled()
        {
            return IsBarcodeOptionEnabled(BarcodeOptions.UPCA_CHECK_DIGIT_VERIFY);
        }

        public bool EnableDisableUPCA_NUMBERSYS(bool enable)
        {
            return SetBarcodeOptions(false, enable, BarcodeOptions.UPCA_NUMBER_SYSTEM_ON);
        }

        public bool IsUPCA_NUMBERSYSEnabled()
        {
            return IsBarcodeOptionEnabled(BarcodeOptions.UPCA_NUMBER_SYSTEM_ON);
        }

        /// <summary>
        /// The 2-digit and 5-digit addenda are separate BarcodeOptions values, each switched by its
        /// own call and its own read-write cycle.
        /// </summary>
        public bool EnableDisableUPCA_2DIGIT_ADDENDA(bool enable)
        {
            return SetBarcodeOptions(false, enable, BarcodeOptions.UPCA_2DIGIT_ADDENDA_ON);
        }

        public bool IsUPCA_2DIGIT_ADDENDAEnabled()
        {
            return IsBarcodeOptionEnabled(BarcodeOptions.UPCA_2DIGIT_ADDENDA_ON);
        }

        public bool EnableDisableUPCA_5DIGIT_ADDENDA(bool enable)
        {
            return SetBarcodeOptions(false, enable, BarcodeOptions.UPCA_5DIGIT_ADDENDA_ON);
        }

        public bool IsUPCA_5DIGIT_ADDENDAEnabled()
        {
            return IsBarcodeOptionEnabled(BarcodeOptions.UPCA_5DIGIT_ADDENDA_ON);
        }

        public bool EnableDisableUPCA_REQ_ADDENDA(bool enable)
        {
            return SetBarcodeOptions(false, enable, BarcodeOptions.UPCA_ADDENDA_REQUIRED);
        }

        public bool IsUPCA_REQ_ADDENDAEnabled()
        {
            return IsBarcodeOptionEnabled(BarcodeOptions.UPCA_ADDENDA_REQUIRED);
        }

        public bool EnableDisableUPCA_SEP_ADDENDA(bool enable)
        {
            return SetBarcodeOptions(false, enable, BarcodeOptions.UPCA_ADDENDA_SEPARATOR_ON);
        }

        public bool IsUPCA_SEP_ADDENDAEnabled()
        {
            return IsBarcodeOptionEnabled(BarcodeOptions.UPCA_ADDENDA_SEPARATOR_ON);
        }

        public bool EnableDisableUPCA_COUPONCODE(bool enable)
        {
            return SetBarcodeOptions(false, enable, BarcodeOptions.UPCA_EXTENDED_COUPON_CODE_ON);
        }

        public bool IsUPCA_COUPONCODEEnabled()
        {
            return IsBarcodeOptionEnabled(BarcodeOptions.UPCA_EXTENDED_COUPON_CODE_ON);
        }

        /// <summary>
        /// Like the other option setters, the result depends on both device round trips, but only
        /// the status of the final write is returned.
        /// </summary>
        public bool EnableDisableUPCE_EXPAND(bool enable)
        {
            return SetBarcodeOptions(false, enable, BarcodeOptions.UPCE_EXPAND_ON);
        }

        public bool IsUPCE_EXPANDEnabled()
        {
            return IsBarcodeOptionEnabled(BarcodeOptions.UPCE_EXPAND_ON);
        }

        public bool EnableDisableUPCE_REQADDENDA(bool enable)
        {
            return SetBarcodeOptions(false, enable, BarcodeOptions.UPCE_ADDENDA_REQUIRED);
        }

        public bool IsUPCE_REQADDENDAEnabled()
        {
            return IsBarcodeOptionEnabled(BarcodeOptions.UPCE_ADDENDA_REQUIRED);
        }

        public bool EnableDisableUPCE_ADDENDASEP(bool enable)
        {
            return SetBarcodeOptions(false, enable, BarcodeOptions.UPCE_ADDENDA_SEPARATOR_ON);
        }

        public bool IsUPCE_ADDENDASEPEnabled()
        {
            return IsBarcodeOptionEnabled(BarcodeOptions.UPCE_ADDENDA_SEPARATOR_ON);
        }

        /// <summary>
        /// Returns the status of the final SET_BARCODE_OPTION write, or false when _deviceStateInfo
        /// is null or ExecCommand returns null.
        /// </summary>
        public bool EnableDisableUPCE_CHECKDIGIT(bool enable)
        {
            return SetBarcodeOptions(false, enable, BarcodeOptions.UPCE_CHECK_DIGIT_ON);
        }
    }
}
