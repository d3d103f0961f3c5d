/*
 * Implements the MSR, capability and administrative settings of the reader by sending device
 * commands and turning the replies into typed values. Nearly every public method builds a
 * KDCCommand from a CMD value and an optional Param string, passes it to ExecCommand, and reads
 * the KDCCommandResult. Getters fall back to a fixed default when the reply is null or its Status
 * is false, and void setters drop the reply entirely. Enum values go out as decimal text and
 * counts or timeouts as uppercase hexadecimal text. For card data, EnableDecryptMSRData first
 * stores the key, key length and flag that ParseMSRData and DecryptMSRData later read from shared
 * fields while splitting _wedgedData into tracks.
 */
using System;
using System.Collections.Generic;

namespace ElnoTra.KDC.SDK
{
    public partial class KDCReader : IKDCReader
    {
        #region public APIs

        /// <summary>
        /// The enum's integer value is sent as decimal text, and the reply is dropped, so a
        /// rejected value goes unreported.
        /// </summary>
        public void SetMSRCardType(MSRCardType msrCardType)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.SET_MSR_CARD_TYPE,
                Param = Convert.ToString((int)msrCardType)
            });

        }

        /// <summary>
        /// Returns AES_128_BITS when the reply is missing or failed; otherwise the integer from the
        /// raw bytes is cast straight to the enum, so a value with no named member passes through
        /// unchanged.
        /// </summary>
        public AESBitLengths GetAESKeyLength()
        {
            AESBitLengths aesBitLengths = AESBitLengths.AES_128_BITS;
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.GET_AES_KEY_LENGTH
            });
            if (result != null && result.Status)
            {
                aesBitLengths = (AESBitLengths)KDCConverter.ToInt32(result.RawResult);
            }
            return aesBitLengths;
        }

        /// <summary>
        /// Changes only the device's setting; the key length used for local decryption comes from
        /// the length argument of EnableDecryptMSRData, not from here.
        /// </summary>
        public void SetAESKeyLength(AESBitLengths keyLength)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.SET_AES_KEY_LENGTH,
                Param = Convert.ToString((int)keyLength)
            });
        }

        /// <summary>
        /// Returns true only when MSR is supported, isEnable is true, and a non-empty key is
        /// available from the argument or the device. Passing false clears the flag but returns
        /// false and leaves the stored key and length as they were. On a model without MSR the flag
        /// is forced off whatever was asked.
        /// </summary>
        public bool EnableDecryptMSRData(bool isEnable, string key, AESBitLengths length)
        {
            bool isSuccess = false;
            if (IsMSRSupported())
            {
                // The flag is set before any key is found, so it stays true even if both the
                // argument and the device key turn out empty.
                _isDecryptEnabled = isEnable;
                if (isEnable)
                {
                    // An empty or null key falls back to the key stored on the device; if that
                    // read fails too, nothing below runs and the method returns false.
                    if (string.IsNullOrEmpty(key))
                    {
                        key = GetAESKey();
                    }
                    if (!string.IsNullOrEmpty(key))
                    {
                        // The length is stored together with the matching key buffer below, so
                        // DecryptMSRData always sees a key size that agrees with the buffer
                        // length.
                        _aesBitLengths = length;
                        // Calculates the key into a byte array using UTF8 Encoding
                        switch (length)
                        {
                            // 192 bits needs 24 bytes, 256 bits 32 bytes, and the default branch
                            // gives 16 bytes for AES_128_BITS or any other value.
                            case AESBitLengths.AES_192_BITS:
                                _aesKey = new byte[24];
                                break;
                            case AESBitLengths.AES_256_BITS:
                                _aesKey = new byte[32];
                                break;
                            default:
                                _aesKey = new byte[16];
                                break;
                        }

                        // The key is truncated or zero-padded to the buffer size: "abcd" with 128
                        // bits copies 4 bytes and leaves 12 zero bytes, while a 40-byte key with
                        // 256 bits keeps only its first 32 bytes.
                        int mLen = _aesKey.Length;
                        // Characters outside ASCII take more than one byte in UTF-8, so the byte
                        // count can exceed the character count.
                        byte[] keyBytes = System.Text.Encoding.UTF8.GetBytes(key);
                        if (keyBytes.Length < mLen) mLen = keyBytes.Length;
                        Buffer.BlockCopy(keyBytes, 0, _aesKey, 0, mLen);

                        isSuccess = true;
                    }
                }
            }
            else
            {
                _isDecryptEnabled = false;
            }
            return isSuccess;
        }

        /// <summary>
        /// Returns the device's reply as text, or an empty string when the read fails.
        /// </summary>
        public string GetAESKey()
        {
            string key = string.Empty;
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.GET_AES_KEY
            });
            if (result != null && result.Status)
            {
                key = result.Result;
            }
            return key;
        }

        /// <summary>
        /// Param is the key length in hexadecimal, a '#', then the key, so a 16-character key gives
        /// "10#" followed by the key. The length counts characters, not bytes, and a null key
        /// throws before anything is sent.
        /// </summary>
        public void SetAESKey(string AESKey)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.SET_AES_KEY,
                Param = AESKey.Length.ToString("X") + "#" + AESKey
            });
        }

        /// <summary>
        /// Returns null when the read fails; otherwise KDCMSRTrack is built from the reply's raw
        /// bytes.
        /// </summary>
        public KDCMSRTrack GetMSRTrackSelection()
        {
            KDCMSRTrack track = null;
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.GET_MSR_TRACK_SELECTION
            });
            if (result != null && result.Status)
            {
                track = new KDCMSRTrack(result.RawResult);
            }
            return track;
        }

        /// <summary>
        /// The bytes from GetTracks pass through Utility.HexToHexString and are then read back as
        /// UTF-8 text to form Param; a null argument throws before anything is sent.
        /// </summary>
        public void SetMSRTrackSelection(KDCMSRTrack msrTracks)
        {

            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.SET_MSR_TRACK_SELECTION,
                Param = System.Text.Encoding.UTF8.GetString(Utility.HexToHexString(msrTracks.GetTracks()))
            });

        }

        /// <summary>
        /// Sends three separate commands in a fixed order (action, length, start position), each of
        /// which repeats the MSR check itself. A null option sends nothing, and the caller is told
        /// of no step's outcome.
        /// </summary>
        public void SetMSRPartialDataOption(KDCPartialDataOptions partialDataOpt)
        {
            if (IsMSRSupported())
            {
                KDCCommandResult statusResult = new KDCCommandResult();
                if (partialDataOpt != null)
                {
                    statusResult.Status = SetPartialDataMSRAction(partialDataOpt.DataAction);
                    statusResult.Status = SetPartialDataMSRLength(partialDataOpt.Length);
                    statusResult.Status = SetPartialDataMSRStartPosition(partialDataOpt.StartingPosition);
                }

            }
        }

        /// <summary>
        /// Returns null when MSR is unsupported; otherwise three reads are issued, and any that
        /// fails leaves its own default (ERASE, -1, -1) in the object, so the result can be partly
        /// filled.
        /// </summary>
        public KDCPartialDataOptions GetMSRPartialDataOption()
        {
            KDCPartialDataOptions msrPartialDataOption = null;
            if (IsMSRSupported())
            {
                msrPartialDataOption = new KDCPartialDataOptions();
                msrPartialDataOption.DataAction = GetPartialDataMSRAction();
                msrPartialDataOption.Length = GetPartialDataMSRLength();
                msrPartialDataOption.StartingPosition = GetPartialDataMSRStartPosition();
            }

            return msrPartialDataOption;
        }

        /// <summary>
        /// ERASE is returned both on a failed read and on a model without MSR.
        /// </summary>
        public PartialDataAction GetPartialDataMSRAction()
        {
            PartialDataAction msrPartialDataAction = PartialDataAction.ERASE;
            if (IsMSRSupported())
            {
                KDCCommandResult result = ExecCommand(new KDCCommand()

                {
                    Command = CMD.GET_MSR_PARTIAL_DATA_ACTION
                });
                if (result != null && result.Status)
                {
                    msrPartialDataAction = (PartialDataAction)KDCConverter.ToInt32(result.RawResult);
                }
            }

            return msrPartialDataAction;
        }

        /// <summary>
        /// False means MSR is unsupported, no reply came back, or the device reported failure.
        /// </summary>
        public bool SetPartialDataMSRAction(PartialDataAction msrPartialDataAction)
        {
            bool state = false;
            if (IsMSRSupported())
            {
                KDCCommandResult result = ExecCommand(new KDCCommand()
                {
                    Command = CMD.SET_MSR_PARTIAL_DATA_ACTION,
                    Param = Convert.ToString((int)msrPartialDataAction)
                });
                if (result != null)
                    state = result.Status;
            }

            return state;
        }

        /// <summary>
        /// -1 marks an unknown length: MSR unsupported or the read failed.
        /// </summary>
        public int GetPartialDataMSRLength()
        {
            int msrPartialDataLength = -1;
            if (IsMSRSupported())
            {
                KDCCommandResult result = ExecCommand(new KDCCommand()
                {
                    Command = CMD.GET_MSR_PARTIAL_DATA_LENGTH
                });
                if (result != null && result.Status)
                {
                    msrPartialDataLength = KDCConverter.ToInt32(result.RawResult);
                }
            }

            return msrPartialDataLength;
        }

        /// <summary>
        /// The length goes out in hexadecimal, so 20 is sent as "14"; a negative value becomes its
        /// two's-complement form, for example -1 as "FFFFFFFF".
        /// </summary>
        public bool SetPartialDataMSRLength(int msrPartialDataLength)
        {
            bool state = false;
            if (IsMSRSupported())
            {
                KDCCommandResult result = ExecCommand(new KDCCommand()
                {
                    Command = CMD.SET_MSR_PARTIAL_DATA_LENGTH,
                    Param = msrPartialDataLength.ToString("X")
                });
                if (result != null)
                    state = result.Status;
            }

            return state;
        }

        /// <summary>
        /// -1 marks an unknown start position, as in GetPartialDataMSRLength.
        /// </summary>
        public int GetPartialDataMSRStartPosition()
        {
            int msrPartialDataStartPostion = -1;
            if (IsMSRSupported())
            {
                KDCCommandResult result = ExecCommand(new KDCCommand()
                {
                    Command = CMD.GET_MSR_PARTIAL_DATA_START_POSITION
                });
                if (result != null && result.Status)
                {
                    msrPartialDataStartPostion = KDCConverter.ToInt32(result.RawResult);
                }
            }

            return msrPartialDataStartPostion;
        }

        /// <summary>
        /// Hexadecimal like the length setter: a start position of 5 is sent as "5" and 31 as "1F".
        /// </summary>
        public bool SetPartialDataMSRStartPosition(int msrPartialDatatartPostion)
        {
            bool state = false;
            if (IsMSRSupported())
            {
                KDCCommandResult result = ExecCommand(new KDCCommand()
                {
                    Command = CMD.SET_MSR_PARTIAL_DATA_START_POSITION,
                    Param = msrPartialDatatartPostion.ToString("X")
                });
                if (result != null)
                    state = result.Status;
            }

            return state;
        }

        /// <summary>
        /// Decrypts _wedgedData.rawData with AES in ECB mode, no padding, 128-bit blocks, and the
        /// key from EnableDecryptMSRData. Returns null when there is no wedge data, no raw bytes or
        /// no key, and also when any step throws, which ParseMSRData treats as a failed decryption.
        /// </summary>
        private byte[] DecryptMSRData()
        {
            byte[] data = null;
            try
            {
                if (_wedgedData != null)
                {
                    if (_wedgedData.rawData != null)
                    {
                        if (_aesKey != null && _aesKey.Length != 0)
                        {
                            byte[] iv = null;
                            // This is the same array held in _wedgedData.rawData, so decrypting
                            // into it replaces the received bytes with plaintext.
                            byte[] msrRawData = _wedgedData.rawData;
                            System.Security.Cryptography.AesManaged aes = new System.Security.Cryptography.AesManaged();
                            aes.Padding = System.Security.Cryptography.PaddingMode.None;
                            aes.Mode = System.Security.Cryptography.CipherMode.ECB;
                            aes.BlockSize = 128;
                            // Key size follows the stored length; the key buffer was sized to
                            // match when the length was stored.
                            if (_aesBitLengths == AESBitLengths.AES_256_BITS)
                            {
                                aes.KeySize = 256;
                            }
                            else if (_aesBitLengths == AESBitLengths.AES_192_BITS)
                            {
                                aes.KeySize = 192;
                            }
                            else
                            {
                                aes.KeySize = 128;
                            }

                            // CreateDecryptor takes an IV argument, and the first 16 bytes of the
                            // key fill it; the key is at least 16 bytes long, so the copy stays in
                            // range. ECB mode does not use the IV.
                            iv = new byte[16];
                            Buffer.BlockCopy(_aesKey, 0, iv, 0, iv.Length);

                            //create memory stream to hold the encrypted data
                            System.IO.MemoryStream ms = new System.IO.MemoryStream(msrRawData);

                            // creating a cryptostream for reading from the memory stream
                            // with the cryptographic parameters for the key and iv vectors
                            System.Security.Cryptography.CryptoStream cs = new System.Security.Cryptography.CryptoStream(ms, aes.CreateDecryptor(_aesKey, iv), System.Security.Cryptography.CryptoStreamMode.Read);

                            //decrypt the data back into the same buffer
                            cs.Read(msrRawData, 0, msrRawData.Length);

                            // close both streams after done reading
                            ms.Close();
                            cs.Close();
                            // finally clear the cryptographic object
                            aes.Clear();

                            if (msrRawData != null)
                            {
                                // The plaintext is copied into a new array so the returned buffer
                                // is separate from the one inside _wedgedData.
                                data = new byte[msrRawData.Length];
                                Buffer.BlockCopy(msrRawData, 0, data, 0, msrRawData.Length);
                            }

                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            // Still null here if any check above failed or an exception was caught.
            return data;
        }

        /// <summary>
        /// Runs only for wedge data of type MSR. It first fills msrRawData and msrData from
        /// decrypted or received data, then splits the text into track 1, 2 and 3 in that order,
        /// each search working on what remains after the previous track. Any exception, including a
        /// null _wedgedData, is swallowed, leaving the fields filled so far.
        /// </summary>
        private void ParseMSRData()
        {
            try
            {
                if (_wedgedData.dataType == WedgeDataType.MSR)
                {
                    bool bDecryptionSuccess = false;
                    string data = String.Empty;
                    // Decryption is tried only when the data is marked encrypted and decryption
                    // was enabled through EnableDecryptMSRData.
                    if (_wedgedData.isEncrypted && _isDecryptEnabled)
                    {
                        byte[] bData = DecryptMSRData();
                        if (bData != null)
                        {
                            data = System.Text.Encoding.UTF8.GetString(bData);
                            // Empty decrypted text counts as a failure, so the fallback below
                            // runs.
                            if (!string.IsNullOrEmpty(data))
                            {
                                // The text is cut at the first MSR_SUFFIX, but msrRawData keeps
                                // every decrypted byte, including the suffix and anything after
                                // it.
                                int idxMSRSuffix = data.IndexOf(MSR_SUFFIX);
                                if (idxMSRSuffix > -1) data = data.Substring(0, idxMSRSuffix);
                                _wedgedData.msrRawData = bData;
                                _wedgedData.msrData = data;
                                bDecryptionSuccess = true;
                            }
                        }
                    }

                    // With no decryption, the MSR fields mirror the received fields, so encrypted
                    // data that was not decrypted is exposed in its received form.
                    if (!bDecryptionSuccess)
                    {
                        _wedgedData.msrRawData = _wedgedData.rawData;
                        _wedgedData.msrData = _wedgedData.data;
                        data = _wedgedData.data;
                    }

                    // Track splitting runs only on plaintext: data never encrypted, or encrypted
                    // and decrypted. Otherwise the track fields are not touched.
                    if (!_wedgedData.isEncrypted || (_wedgedData.isEncrypted & bDecryptionSuccess))
                    {
                        int indexFirst = 0;
                        int indexLast = 0;
                        int indexNext = 0;

                        if (!string.IsNullOrEmpty(data))
                        {
                            // A track runs from its start sentinel to the first END_SENTINEL in
                            // the remaining text, inclusive. If the sentinel sits at index 2 and
                            // the first END_SENTINEL at index 9 in a 20-character string,
                            // track1Data is Substring(2, 8) and data becomes Substring(10, 10).
                            if (data.Contains(TRACK1_START_SENTINEL.ToString()))
                            {
                                indexFirst = data.IndexOf(TRACK1_START_SENTINEL);
                                // END_SENTINEL is searched from the start of the text, not from
                                // the start sentinel. If an END_SENTINEL comes first, the length
                                // goes negative, Substring throws, and the outer catch ends
                                // parsing with the later tracks unset.
                                indexLast = data.IndexOf(END_SENTINEL);
                                indexNext = indexLast + 1;
                                _wedgedData.track1Data = data.Substring(indexFirst, indexNext - indexFirst);//track 1  
                                data = data.Substring(indexLast + 1, data.Length - indexNext);
                            }
                        }

                        if (!string.IsNullOrEmpty(data))
                        {
                            // Track 2 is searched only in the text left after track 1; when track
                            // 1 is absent, data is still the whole string.
                            if (data.Contains(TRACK2_START_SENTINEL.ToString()))
                            {
                                indexFirst = data.IndexOf(TRACK2_START_SENTINEL);
                                indexLast = data.IndexOf(END_SENTINEL);
                                indexNext = indexLast + 1;
                                _wedgedData.track2Data = data.Substring(indexFirst, indexNext - indexFirst);//track 2
                                data = data.Substring(indexLast + 1, data.Length - indexNext);
                            }
                        }

                        if (!string.IsNullOrEmpty(data))
                        {
                            // Track 3 is taken from what remains after tracks 1 and 2; a track
                            // that is absent keeps whatever value its field already had.
                            if (data.Contains(TRACK3_START_SENTINEL.ToString()))
                            {
                                indexFirst = data.IndexOf(TRACK3_START_SENTINEL);
                                indexLast = data.IndexOf(END_SENTINEL);
                                indexNext = indexLast + 1;
                                _wedgedData.track3Data = data.Substring(indexFirst, indexNext - indexFirst);//track 3
                                data = data.Substring(indexLast + 1, data.Length - indexNext);
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Each capability check returns false while _deviceStateInfo is null and otherwise
        /// forwards to the matching query on it; IsMSRSupported is the gate for the MSR methods
        /// above.
        /// </summary>
        public bool IsModel2D()
        {
            if (_deviceStateInfo == null)
            {
                return false;
            }
            return _deviceStateInfo.Is2DSupported();
        }

        public bool IsNFCSupported()
        {
            if (_deviceStateInfo == null)
            {
                return false;
            }
            return _deviceStateInfo.IsNFCSupported();
        }

        public bool IsMSRSupported()
        {
            if (_deviceStateInfo == null)
            {
                return false;
            }

            return _deviceStateInfo.IsMSRSupported();
        }

        public bool IsGPSSupported()
        {
            if (_deviceStateInfo == null)
            {
                return false;
            }

            return _deviceStateInfo.IsGPSSupported();
        }

        public bool IsUHFSupported()
        {
            if (_deviceStateInfo == null)
            {
                return false;
            }

            return _deviceStateInfo.IsUHFSupported();
        }

        public bool IsCDMASupported()
        {
            if (_deviceStateInfo == null)
            {
                return false;
            }

            return _deviceStateInfo.IsCDMASupported();
        }

        /// <summary>
        /// Same rule as the other checks, written with the test reversed.
        /// </summary>
        public bool IsWiFiSupported()
        {
            if (_deviceStateInfo != null)
            {
                return _deviceStateInfo.IsWiFiSupported();
            }
            return false;
        }

        public bool IsBarcodeSupported()
        {
            if (_deviceStateInfo == null)
            {
                return false;
            }

            return _deviceStateInfo.IsBarcodeSupported();
        }

        public bool IsPOSSupported()
        {
            if (_deviceStateInfo == null)
            {
                return false;
            }

            return _deviceStateInfo.IsPOSSupported();
        }

        public bool IsKeyPadSupported()
        {
            if (_deviceStateInfo == null)
            {
                return false;
            }

            return _deviceStateInfo.IsKeypadSupported();
        }

        public bool IsVibratorSupported()
        {
            if (_deviceStateInfo == null)
            {
                return false;
            }
            return _deviceStateInfo.IsVibratorSupported();
        }

        public bool IsFlashSupported()
        {
            if (_deviceStateInfo == null)
            {
                return false;
            }
            return _deviceStateInfo.IsFlashSupported();
        }

        public bool IsDisplaySupported()
        {
            if (_deviceStateInfo == null)
            {
                return false;
            }

            return _deviceStateInfo.IsDispSupported();
        }

        public bool IsBLESupported()
        {
            if (_deviceStateInfo == null)
            {
                return false;
            }
            return _deviceStateInfo.IsBLESupported();
        }

        public bool IsSLEDModel()
        {
            if (_deviceStateInfo == null)
            {
                return false;
            }
            return _deviceStateInfo.IsSLEDModel();
        }

        #region Admin APIs

        /// <summary>
        /// Sends the lock command and drops the reply; UnlockCommands below is its counterpart.
        /// </summary>
        public void LockCommands()
        {
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.LOCK_SW_COMMANDS
            });
        }

        public void UnlockCommands()
        {
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.UNLOCK_SW_COMMANDS
            });
        }

        /// <summary>
        /// NORMAL is the fallback when the read fails, so it can't be told apart from a device that
        /// is actually in NORMAL mode.
        /// </summary>
        public OperationMode GetKDCMode()
        {
            OperationMode mode = OperationMode.NORMAL;
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.GET_KDC_MODE
            });
            if (result != null && result.Status)
            {
                mode = (OperationMode)KDCConverter.ToInt32(result.RawResult);
            }
            return mode;
        }

        public void SetKDCMode(OperationMode mode)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.SET_KDC_MODE,
                Param = Convert.ToString((int)mode)
            });
        }

        /// <summary>
        /// Returns the device's text reply unchanged, or an empty string on failure.
        /// </summary>
        public string GetModelConfiguration()
        {
            string modelConfiguration = string.Empty;
            KDCCommandResult result = ExecCommand(new KDCCommand()
            { //GetModelConfiguration  
                Command = CMD.GET_MODEL_CONFIGURATION
            });
            if (result != null && result.Status)
            {
                modelConfiguration = result.Result;
            }
            return modelConfiguration;
        }

        /// <summary>
        /// Empty string on failure; GetKDCSerialNumber below returns the same value.
        /// </summary>
        public string GetSerialNumber()
        {
            string serialNumber = string.Empty;
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.GET_SERIAL_NUMBER
            });
            if (result != null && result.Status)
            {
                serialNumber = result.Result;
            }
            return serialNumber;
        }

        //GetKDCSerialNumber
        public string GetKDCSerialNumber()
        {
            return GetSerialNumber();
        }

        /// <summary>
        /// getNumberBarcode is raised only for the duration of this command and lowered on return;
        /// it is lowered only on a normal return, so an exception from ExecCommand leaves it
        /// raised. Unlike most getters, this one also checks RawResult for null, and it returns -1
        /// when the count is unknown.
        /// </summary>
        public int GetNumberOfStoredBarcode()
        {
            int numberOfStoredBarcode = -1;
            getNumberBarcode = true;
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.GET_NUMBER_STORED_BARCODE
            });
            if (result != null && result.Status)
            {
                if (result.RawResult != null)
                {
                    numberOfStoredBarcode = KDCConverter.ToInt32(result.RawResult);
                }
            }
            getNumberBarcode = false;
            return numberOfStoredBarcode;
        }

        /// <summary>
        /// True only when the device reports exactly AutoEraseSetting.ON; any other value or a
        /// failed read gives false.
        /// </summary>
        public bool IsAutoEraseEnabled()
        {
            bool isAutoEraseEnabled = false;
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.GET_AUTO_ERASE_SETTING
            });
            if (result != null && result.Status)
            {
                isAutoEraseEnabled = KDCConverter.ToInt32(result.RawResult) == (int)AutoEraseSetting.ON;
            }
            return isAutoEraseEnabled;
        }

        public void EnableAutoErase(bool autoEraseON)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.SET_AUTO_ERASE_SETTING,
                Param = Convert.ToString(autoEraseON ? (int)AutoEraseSetting.ON : (int)AutoEraseSetting.OFF)
            });
        }

        /// <summary>
        /// On failure the fixed value in dateRead is returned, the same value ResetSystemTime
        /// writes, so a failed read and a reset clock look alike.
        /// </summary>
        public DateTime GetTime()
        {
            DateTime dateRead = new DateTime(2000, 1, 1, 0, 0, 0);
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.GET_DATE_TIME
            });
            if (result != null && result.Status)
            {
                dateRead = KDCConverter.ToDateTime(result.RawResult);
            }
            return dateRead;
        }

        /// <summary>
        /// KDCConverter.ToString produces the text form the device expects for SET_DATE_TIME.
        /// </summary>
        public void SetTime(DateTime dateTime)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.SET_DATE_TIME,
                Param = KDCConverter.ToString(dateTime)
            });
        }

        /// <summary>
        /// Uses the host's local time (DateTime.Now), not UTC, and returns the device's status, or
        /// false with no reply.
        /// </summary>
        public bool SyncSystemTime()
        {
            DateTime date = DateTime.Now;
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.SET_DATE_TIME,
                Param = KDCConverter.ToString(date)
            });
            if (result != null)
                return result.Status;
            return false;
        }

        /// <summary>
        /// Writes the same fixed value that GetTime falls back to.
        /// </summary>
        public bool ResetSystemTime()
        {
            DateTime date = new DateTime(2000, 1, 1, 0, 0, 0);
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.SET_DATE_TIME,
                Param = KDCConverter.ToString(date)
            });
            if (result != null)
                return result.Status;
            return false;
        }

        /// <summary>
        /// Empty string on failure; GetKDCFirmwareVersion returns the same value.
        /// </summary>
        public string GetFirmwareVersion()
        {
            string firmwareVersion = string.Empty;
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.GET_FIRMWARE_VERSION
            });
            if (result != null && result.Status)
            {
                firmwareVersion = result.Result;
            }
            return firmwareVersion;
        }

        /// <summary>
        /// Separate command from GetFirmwareVersion; empty string on failure.
        /// </summary>
        public string GetFirmwareBuildVersion()
        {
            string KDCFirmwareBuildVersion = string.Empty;
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.GET_FIRMWARE_BUILD
            });
            if (result != null && result.Status)
            {
                KDCFirmwareBuildVersion = result.Result;
            }
            return KDCFirmwareBuildVersion;
        }

        public string GetKDCFirmwareVersion()
        {
            //GetKDCFirmwareVersion
            return GetFirmwareVersion();
        }

        /// <summary>
        /// 0 is returned on failure, so a failed read looks the same as a reported level of 0.
        /// </summary>
        public int GetBatteryLevel()
        {
            int batteryVoltage = 0;
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.GET_BATTERY_LEVEL
            });
            if (result != null && result.Status)
            {
                batteryVoltage = KDCConverter.ToInt32(result.RawResult);
            }
            return batteryVoltage;
        }

        public void TriggerSoftware()
        {
            SoftwareTrigger();
        }

        /// <summary>
        /// WaitTime is 1 here, unlike the longer waits used by erase and factory reset.
        /// </summary>
        public void SoftwareTrigger()
        {
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.SET_SOFTWARE_TRIGGER,
                WaitTime = 1
            });
        }

        /// <summary>
        /// Uses ExecCommandNoWaitAsync instead of ExecCommand, so no result is read or returned.
        /// </summary>
        public void SoftwareTriggerAsync()
        {
            ExecCommandNoWaitAsync(new KDCCommand()
            {
                Command = CMD.SET_SOFTWARE_TRIGGER
            }, true);
        }

        /// <summary>
        /// Uses MAX_NUMBER_OF_PAUSES_FOR_LONG_COMMAND as its wait, longer than the default used by
        /// most commands here.
        /// </summary>
        public void EraseMemory()
        {
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.SET_ERASE_MEMORY,
                WaitTime = MAX_NUMBER_OF_PAUSES_FOR_LONG_COMMAND
            });
        }

        public void EraseLastData()
        {
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.SET_ERASE_LAST_STORED_DATA
            });
        }

        /// <summary>
        /// Uses a fixed WaitTime of 4500, the largest literal wait in this class.
        /// </summary>
        public void SetFactoryDefault()
        {
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.SET_FACTORY_DEFAULT,
                WaitTime = 4500
            });
        }

        /// <summary>
        /// -1 marks an unknown amount; GetMemoryLeft returns the same value.
        /// </summary>
        public int GetAvailableMemory()
        {
            int availableMemory = -1;
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.GET_AVAILABLE_MEMORY
            });
            if (result != null && result.Status)
            {
                availableMemory = KDCConverter.ToInt32(result.RawResult);
            }
            return availableMemory;
        }

        public int GetMemoryLeft()
        {
            return GetAvailableMemory();
        }

        /// <summary>
        /// -1 marks an unknown timeout, as opposed to a reported value of 0.
        /// </summary>
        public int GetSleepTimeout()
        {
            int sleepTimeOut = -1;
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.GET_SLEEP_TIMEOUT
            });
            if (result != null && result.Status)
            {
                sleepTimeOut = KDCConverter.ToInt32(result.RawResult);
            }
            return sleepTimeOut;
        }

        /// <summary>
        /// The timeout is sent in hexadecimal, so 60 goes out as "3C".
        /// </summary>
        public void SetSleepTimeout(int sleepTimeout)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.SET_SLEEP_TIMEOUT,
                Param = sleepTimeout.ToString("X")
            });
        }

        /// <summary>
        /// Sends the same command and values as EnablePortConnectionStatusMessage.
        /// </summary>
        public void EnableDisplayConnectionStatus(bool displayConnectionStatusFlag)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.SET_DISPLAY_PORT_CONNECTION_STATUS,
                Param = Convert.ToString(displayConnectionStatusFlag ? (int)ConnectionStatusSettings.ON : (int)ConnectionStatusSettings.OFF)
            });
        }

        /// <summary>
        /// DEFAULT is returned when the read fails.
        /// </summary>
        public MemoryConfiguration GetMemoryConfiguration()
        {
            MemoryConfiguration memoryConfig = MemoryConfiguration.DEFAULT;
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.GET_MEMORY_COFIGURATION
            });
            if (result != null && result.Status)
            {
                memoryConfig = (MemoryConfiguration)KDCConverter.ToInt32(result.RawResult);
            }
            return memoryConfig;
        }

        /// <summary>
        /// False on no reply or a failed status; SetMemoryConfiguration depends on this answer.
        /// </summary>
        public bool ConfirmMemoryConfiguration()
        {
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.CONFIRM_MEMORY_CONFIGURATION_CHANGE
            });
            if (result != null)
                return result.Status;
            else
                return false;
        }

        /// <summary>
        /// The confirm command is always sent first, and the new configuration is sent only if the
        /// device accepted that confirmation; otherwise nothing is changed and the caller is not
        /// told.
        /// </summary>
        public void SetMemoryConfiguration(MemoryConfiguration memoryConfiguration)
        {
            bool isConfirmed = ConfirmMemoryConfiguration();
            if (isConfirmed)
            {
                KDCCommandResult result = ExecCommand(new KDCCommand()
                {
                    Command = CMD.SET_MEMORY_COFIGURATION,
                    Param = Convert.ToString((int)memoryConfiguration)
                });
            }
        }

        /// <summary>
        /// Waits MAX_NUMBER_OF_PAUSES_FOR_APP_COMMAND for the reply. A reply of 2 or more bytes
        /// loses its last two bytes, so 10 bytes become 8. A 1-byte reply is kept whole, and an
        /// empty list, including a reply of exactly 2 bytes, returns null.
        /// </summary>
        public byte[] GetSystemConfiguration()
        {
            List<byte> conf = new List<byte>();
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.GET_SYSTEM_COFIGURATION,
                WaitTime = MAX_NUMBER_OF_PAUSES_FOR_APP_COMMAND
            });
            if (result.RawResult != null)
            {
                conf.AddRange(result.RawResult);
                if (result.RawResult.Length >= 2)
                {
                    conf.RemoveAt(conf.Count - 1);
                    conf.RemoveAt(conf.Count - 1);
                }
            }
            return conf.Count > 0 ? conf.ToArray() : null;
        }

        /// <summary>
        /// Param carries the byte count in hexadecimal and ByteParam the bytes themselves, so 256
        /// bytes send "100"; a null array throws before sending.
        /// </summary>
        public void SetSystemConfiguration(byte[] appData)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.SET_SYSTEM_COFIGURATION,
                Param = appData.Length.ToString("X"),
                ByteParam = appData
            });
        }

        public void EnableDisplayScroll(bool scrollStatus)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.SET_DISPLAY_SCROLL,
                Param = Convert.ToString(scrollStatus ? (int)ScrollSetting.ON : (int)ScrollSetting.OFF)
            });
        }

        /// <summary>
        /// True only for ScrollSetting.ON; a failed read gives false.
        /// </summary>
        public bool IsScrollingEnabled()
        {
            bool isScrollingEnabled = false;
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.GET_DISPLAY_SCROLL_ENABLE
            });
            if (result != null && result.Status)
            {
                isScrollingEnabled = KDCConverter.ToInt32(result.RawResult) == (int)ScrollSetting.ON;
            }
            return isScrollingEnabled;
        }

        /// <summary>
        /// LOW is the fallback on a failed read, so it can't be told apart from a device actually
        /// set to LOW.
        /// </summary>
        public Volume GetBeeperVolume()
        {
            Volume beepVolume = Volume.LOW;
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.GET_BEEPER_VOLUME_SETTING
            });
            if (result != null && result.Status)
            {
                beepVolume = (Volume)KDCConverter.ToInt32(result.RawResult);
            }
            return beepVolume;
        }

        /// <summary>
        /// NONE turns the beeper off and sends no volume. Any other value turns the beeper on
        /// first, then sends the volume, and the volume command's reply is dropped.
        /// </summary>
        public void SetBeeperVolume(Volume volume)
        {
            if (volume == Volume.NONE)
                EnableBeepSound(false);
            else
            {
                EnableBeepSound(true);
                KDCCommandResult result = ExecCommand(new KDCCommand()
                {
                    Command = CMD.SET_BEEPER_VOLUME_SETTING,
                    Param = Convert.ToString((int)volume)
                });
            }
        }

        /// <summary>
        /// Sends only the volume and leaves the beeper's on/off state alone, unlike
        /// SetBeeperVolume, which also turns it on.
        /// </summary>
        public bool EnableHighBeepVolume(bool enable)
        {
            // enable false -> LOW, true->HIGH
            Volume volume = Volume.LOW;
            if (enable)
                volume = Volume.HIGH;
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.SET_BEEPER_VOLUME_SETTING,
                Param = Convert.ToString((int)volume)
            });
            if (result != null)
                return result.Status;
            else
                return false;
        }

        /// <summary>
        /// On and off are two distinct commands with no Param, not one command with a value.
        /// </summary>
        public bool EnableBeepSound(bool enable)
        {
            KDCCommandResult result = null;
            if (enable)
                result = ExecCommand(new KDCCommand()
                {
                    Command = CMD.SET_BEEPER_ON
                });
            else
                result = ExecCommand(new KDCCommand()
                {
                    Command = CMD.SET_BEEPER_OFF
                });
            if (result != null)
                return result.Status;
            else
                return false;
        }

        /// <summary>
        /// True only when the device reports OnOffStatus.ON; the beep-on-scan, vibrator and other
        /// On/Off getters below follow the same rule.
        /// </summary>
        public bool IsBeepSoundEnabled()
        {
            bool isEnabled = false;
            KDCCommandResult cmdResult = ExecCommand(new KDCCommand()
            {
                Command = CMD.GET_BEEPER_SETTING
            });
            if (cmdResult != null && cmdResult.Status)
            {
                isEnabled = KDCConverter.ToInt32(cmdResult.RawResult) == (int)OnOffStatus.ON;
            }
            return isEnabled;
        }

        public bool EnableBeepOnScan(bool enable)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.SET_BEEPER_ON_SCAN,
                Param = Convert.ToString(enable ? (int)OnOffStatus.ON : (int)OnOffStatus.OFF)
            });
            if (result != null)
                return result.Status;
            else
                return false;
        }

        public bool IsBeepOnScanEnabled()
        {
            bool isEnabled = false;
            KDCCommandResult cmdResult = ExecCommand(new KDCCommand()
            {
                Command = CMD.GET_BEEPER_ON_SCAN
            });
            if (cmdResult != null && cmdResult.Status)
            {
                isEnabled = KDCConverter.ToInt32(cmdResult.RawResult) == (int)OnOffStatus.ON;
            }
            return isEnabled;
        }

        public bool EnableVibrator(bool enable)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.SET_VIBRATOR,
                Param = Convert.ToString(enable ? (int)OnOffStatus.ON : (int)OnOffStatus.OFF)
            });
            if (result != null)
                return result.Status;
            else
                return false;
        }

        public bool IsVibratorEnabled()
        {
            bool isEnabled = false;
            KDCCommandResult cmdResult = ExecCommand(new KDCCommand()
            {
                Command = CMD.GET_VIBRATOR
            });
            if (cmdResult != null && cmdResult.Status)
            {
                isEnabled = KDCConverter.ToInt32(cmdResult.RawResult) == (int)OnOffStatus.ON;
            }
            return isEnabled;
        }

        /// <summary>
        /// Same command as EnableDisplayConnectionStatus; both map true to
        /// ConnectionStatusSettings.ON.
        /// </summary>
        public void EnablePortConnectionStatusMessage(bool connectionMessage)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.SET_DISPLAY_PORT_CONNECTION_STATUS,
                Param = Convert.ToString(connectionMessage ? (int)ConnectionStatusSettings.ON : (int)ConnectionStatusSettings.OFF)
            });
        }

        private bool IsPortConnectionStatusMessageEnabled()
        {
            throw new System.NotSupportedException();
        }
        /// <summary>
        /// Reads a status and compares it with OnOffStatus.ON; a failed read gives false.
        /// </summary>
        public bool IsiOSAuthenticationChipInstalled()
        {
            bool isEnabled = false;
            KDCCommandResult cmdResult = ExecCommand(new KDCCommand()
            {
                Command = CMD.GET_iOS_AUTHENTICATIONCHIP_STATUS
            });
            if (cmdResult != null && cmdResult.Status)
            {
                isEnabled = KDCConverter.ToInt32(cmdResult.RawResult) == (int)OnOffStatus.ON;
            }
            return isEnabled;
        }

        /// <summary>
        /// A failed read gives false, the same as a device that reports no support.
        /// </summary>
        public bool IsMfiModeSupported()
        {
            bool isEnabled = false;
            KDCCommandResult cmdResult = ExecCommand(new KDCCommand()
            {
                Command = CMD.GET_MFI_MODE_SUPPORTED_STATUS
            });
            if (cmdResult != null && cmdResult.Status)
            {
                isEnabled = KDCConverter.ToInt32(cmdResult.RawResult) == (int)OnOffStatus.ON;
            }
            return isEnabled;
        }

        public void EnableMFiMode(bool mFiEnable)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.SET_MFI_STATUS,
                Param = Convert.ToString(mFiEnable ? (int)OnOffStatus.ON : (int)OnOffStatus.OFF)
            });
        }

        /// <summary>
        /// Reads the current MFi state set by EnableMFiMode, as opposed to the support check above.
        /// </summary>
        public bool ISMFiModeEnabled()
        {
            bool isEnabled = false;
            KDCCommandResult cmdResult = ExecCommand(new KDCCommand()
            {
                Command = CMD.GET_MFI_STATUS
            });
            if (cmdResult != null && cmdResult.Status)
            {
                isEnabled = KDCConverter.ToInt32(cmdResult.RawResult) == (int)OnOffStatus.ON;
            }
            return isEnabled;
        }

        /// <summary>
        /// -1 marks an unknown size.
        /// </summary>
        public int GetCurrentDBMemorySize()
        {
            int sizeCurrentDB = -1;
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.GET_CURRENT_DB_MEMORYSIZE
            });
            if (result != null && result.Status)
            {
                sizeCurrentDB = KDCConverter.ToInt32(result.RawResult);
            }
            return sizeCurrentDB;
        }

        /// <summary>
        /// true sends LockState.ON and false sends LockState.OFF.
        /// </summary>
        public bool EnableButtonLock(bool enable)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.SET_BUTTON_LOCK,
                Param = Convert.ToString(enable ? (int)LockState.ON : (int)LockState.OFF)
            });
            if (result != null)
                return result.Status;
            else
                return false;
        }

        /// <summary>
        /// Here true sends LockState.OFF and false sends LockState.ON, the reverse of
        /// EnableButtonLock's mapping.
        /// </summary>
        public bool EnableScanButtonLock(bool enable)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.SET_SCAN_BUTTON_LOCK,
                Param = Convert.ToString(enable ? (int)LockState.OFF : (int)LockState.ON)
            });
            if (result != null)
                return result.Status;
            else
                return false;
        }

        public bool EnableKeypad(bool enable)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.ENABLE_KEYPAD,
                Param = Convert.ToString(enable ? (int)OnOffStatus.ON : (int)OnOffStatus.OFF)
            });
            if (result != null)
                return result.Status;
            else
                return false;
        }

        public bool IsKeypadEnabled()
        {
            bool isEnabled = false;
            KDCCommandResult cmdResult = ExecCommand(new KDCCommand()
            {
                Command = CMD.IS_KEYPAD_ENABLED
            });
            if (cmdResult != null && cmdResult.Status)
            {
                isEnabled = KDCConverter.ToInt32(cmdResult.RawResult) == (int)OnOffStatus.ON;
            }
            return isEnabled;
        }

        /// <summary>
        /// Sends the same command as LockDateTimeSetting with the opposite mapping, so
        /// EnableDateTimeChange(x) sends what LockDateTimeSetting(!x) sends, but returns no status.
        /// </summary>
        public void EnableDateTimeChange(bool enableTimeChange)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.SET_LOCK_DATE_TIME_STATUS,
                Param = Convert.ToString(enableTimeChange ? (int)LockState.OFF : (int)LockState.ON)
            });
        }

        /// <summary>
        /// true sends LockState.ON; returns the device status, or false with no reply.
        /// </summary>
        public bool LockDateTimeSetting(bool enable)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.SET_LOCK_DATE_TIME_STATUS,
                Param = Convert.ToString(enable ? (int)LockState.ON : (int)LockState.OFF)
            });
            if (result != null)
                return result.Status;
            else
                return false;
        }

        private bool IsDateTimeChageEnabled()
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Same command and mapping as EnableMenuBarcodeState, but the reply is dropped.
        /// </summary>
        public void EnableHHPMenuBarcodeState(bool hhMenuBarcodeState)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.SET_HHP_MENU_BARCODE_MODE,
                Param = Convert.ToString(hhMenuBarcodeState ? (int)HHPMenuBarcodeState.ON : (int)HHPMenuBarcodeState.OFF)
            });
        }

        public bool EnableMenuBarcodeState(bool enable)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.SET_HHP_MENU_BARCODE_MODE,
                Param = Convert.ToString(enable ? (int)HHPMenuBarcodeState.ON : (int)HHPMenuBarcodeState.OFF)
            });
            if (result != null)
                return result.Status;
            else
                return false;
        }

        /// <summary>
        /// True only for HHPMenuBarcodeState.ON; IsMenuBarcodeStateEnabled returns this same value.
        /// </summary>
        public bool IsHHPMenuBarcodeStateEnabled()
        {
            bool isEnabled = false;
            KDCCommandResult cmdResult = ExecCommand(new KDCCommand()
            {
                Command = CMD.GET_HHP_MENU_BARCODE_MODE
            });
            if (cmdResult != null && cmdResult.Status)
            {
                isEnabled = KDCConverter.ToInt32(cmdResult.RawResult) == (int)HHPMenuBarcodeState.ON;
            }
            return isEnabled;
        }

        public bool IsMenuBarcodeStateEnabled()
        {
            return IsHHPMenuBarcodeStateEnabled();
        }

        /// <summary>
        /// 0 is returned on failure, the same as a reported timeout of 0.
        /// </summary>
        public int GetHibernationTimeout()
        {
            int hibernationTimeout = 0;
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.GET_HIBERNATION_TIMEOUT
            });
            if (result != null && result.Status)
            {
                hibernationTimeout = KDCConverter.ToInt32(result.RawResult);
            }
            return hibernationTimeout;
        }

        /// <summary>
        /// The timeout is sent in hexadecimal, so 300 goes out as "12C".
        /// </summary>
        public bool SetHibernationTimeout(int timeout)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.SET_HIBERNATION_TIMEOUT,
                Param = timeout.ToString("X")
            });
            if (result != null)
                return result.Status;
            else
                return false;
        }

        /// <summary>
        /// A separate command from GetBatteryLevel; 0 is returned on failure.
        /// </summary>
        public int GetExtendedBatteryLevel()
        {
            int batteryLevel = 0;
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.GET_EXTENDED_BATTERY_LEVEL
            });
            if (result != null && result.Status)
            {
                batteryLevel = KDCConverter.ToInt32(result.RawResult);
            }
            return batteryLevel;
        }

        public bool IsImmediateSleepAfterScanEnabled()
        {
            bool isEnabled = false;
            KDCCommandResult cmdResult = ExecCommand(new KDCCommand()
            {
                Command = CMD.GET_IMMEDIATE_SLEEP_AFTER_SCAN
            });
            if (cmdResult != null && cmdResult.Status)
            {
                isEnabled = KDCConverter.ToInt32(cmdResult.RawResult) == (int)OnOffStatus.ON;
            }
            return isEnabled;
        }

        /// <summary>
        /// Maps true to OnOffStatus.ON; returns the device status, or false with no reply.
        /// </summary>
        public bool EnableImmediateSleepAfterScan(bool enable)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.SET_IMMEDIATE_SLEEP_AFTER_SCAN,
                Param = Convert.ToString(enable ? (int)OnOffStatus.ON : (int)OnOffStatus.OFF)
            });
            if (result != null)
                return result.Status;
            else
                return false;
        }

        public bool IsLowBatteryPowerOffEnabled()
        {
            bool isEnabled = false;
            KDCCommandResult cmdResult = ExecCommand(new KDCCommand()
            {
                Command = CMD.GET_LOW_BATTERY_POWER_OFF_ENABLE
            });
            if (cmdResult != null && cmdResult.Status)
            {
                isEnabled = KDCConverter.ToInt32(cmdResult.RawResult) == (int)OnOffStatus.ON;
            }
            return isEnabled;
        }

        /// <summary>
        /// Same mapping and return rule as the other On/Off setters.
        /// </summary>
        public bool EnableLowBatteryPowerOff(bool enable)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand()
            {
                Command = CMD.SET_LOW_BATTERY_POWER_OFF_ENABLE,
                Param = Convert.ToString(enable ? (int)OnOffStatus.ON : (int)OnOffStatus.OFF)
            });
            if (result != null)
                return result.Status;
            else
                return false;
        }

        #endregion

        #endregion
    }
}
