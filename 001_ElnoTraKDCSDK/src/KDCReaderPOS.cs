/*
 * Sends the reader's point-of-sale commands and turns the replies into result codes. Every method
 * first requires `_isKPOSDevice` to be true and `_deviceState` to be outside `COMMAND_STATE`. It
 * then packs its arguments into a fixed payload, with multi-byte numbers written high byte first,
 * and passes a `KPOSRequest` holding the two-byte command code to `ExecCommand_POS`.
 * `CheckAndSetResultCode` copies the reply's status into a `KPOSResult`: command-only methods
 * return that code as an int, while getters return the `KPOSResult` with data parsed from
 * `POSOffset.DataField`. A null reply leaves a failure code, and exceptions become
 * `ERROR_CODE_RESPONSE_FAIL`.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.IO.Ports;

namespace ElnoTra.KDC.SDK
{
    public partial class KDCReader : IKDCReader
    {
        #region POS command

        /// <summary>
        /// Sends four display lines and a timeout in one 58-byte payload: two timeout bytes, then,
        /// for each line, a length byte followed by a slot of MAX_MESSAGE_LENGTH bytes. 58 equals 2
        /// + 4 × (1 + 13), so the buffer size only fits the layout when that constant is 13. A null
        /// or empty line goes out with length 0 and an all-zero slot.
        /// </summary>
        public int SetDisplayMessage_POS(string line1Message, string line2Message, string line3Message, string line4Message, short timeout)
        {
            // Stays ERROR_CODE_FAIL when ExecCommand_POS returns null, because only a non-null
            // reply overwrites it below.
            int iErr = ErrorCodes.ERROR_CODE_FAIL;

            try
            {
                // The KPOS check comes first, so a non-KPOS device reports ERROR_CODE_NOT_KPOS
                // even while a command is in progress.
                if (_isKPOSDevice == false)
                    return ErrorCodes.ERROR_CODE_NOT_KPOS;

                // A reader already in COMMAND_STATE is refused rather than waited on, so the
                // caller has to retry after the running command ends.
                if (_deviceState == States.COMMAND_STATE)
                    return ErrorCodes.ERROR_CODE_IS_DOING_BUSY;

                // A new array is zero-filled, so the unused tail of each slot after a shorter line
                // is sent as zeros.
                byte[] btSendData = new byte[58];

                int MAXMESSAGE = KPOSConstants.MAX_MESSAGE_LENGTH;

                // Empty arrays instead of null let the length byte and BlockCopy below run
                // unchanged for lines that were not given.
                byte[] btLine1Message = new byte[0];
                byte[] btLine2Message = new byte[0];
                byte[] btLine3Message = new byte[0];
                byte[] btLine4Message = new byte[0];

                if (string.IsNullOrEmpty(line1Message) == false)
                {
                    // The cap counts characters, not UTF-8 bytes, so the encoded line is also
                    // trimmed to the whole characters that fit in the 13-byte slot.
                    if (line1Message.Length > MAXMESSAGE)
                        line1Message = line1Message.Substring(0, MAXMESSAGE);
                    btLine1Message = GetBytesWithinLimit(Encoding.UTF8, line1Message, MAXMESSAGE);
                }

                if (string.IsNullOrEmpty(line2Message) == false)
                {
                    if (line2Message.Length > MAXMESSAGE)
                        line2Message = line2Message.Substring(0, MAXMESSAGE);
                    btLine2Message = GetBytesWithinLimit(Encoding.UTF8, line2Message, MAXMESSAGE);
                }

                if (string.IsNullOrEmpty(line3Message) == false)
                {
                    if (line3Message.Length > MAXMESSAGE)
                        line3Message = line3Message.Substring(0, MAXMESSAGE);
                    btLine3Message = GetBytesWithinLimit(Encoding.UTF8, line3Message, MAXMESSAGE);
                }

                if (string.IsNullOrEmpty(line4Message) == false)
                {
                    if (line4Message.Length > MAXMESSAGE)
                        line4Message = line4Message.Substring(0, MAXMESSAGE);
                    btLine4Message = GetBytesWithinLimit(Encoding.UTF8, line4Message, MAXMESSAGE);
                }
                
                // The timeout is written high byte first: 300 becomes 0x01, 0x2C.
                int nIndex = 0;
                btSendData[nIndex++] = (byte)((timeout >> 8) & 0xFF);
                btSendData[nIndex++] = (byte)(timeout & 0xFF);

                // The length byte records the encoded byte count, not the character count, and can
                // be smaller than the slot.
                btSendData[nIndex++] = (byte)(btLine1Message.Length & 0xFF);
                Buffer.BlockCopy(btLine1Message, 0, btSendData, nIndex, btLine1Message.Length);
                // The index advances by the full slot width, not the encoded length, so every line
                // sits at a fixed offset. With a 13-byte slot, the length bytes fall at indexes 2,
                // 16, 30 and 44, and the last slot ends at 58.
                nIndex += MAXMESSAGE;

                btSendData[nIndex++] = (byte)(btLine2Message.Length & 0xFF);
                Buffer.BlockCopy(btLine2Message, 0, btSendData, nIndex, btLine2Message.Length);
                nIndex += MAXMESSAGE;

                btSendData[nIndex++] = (byte)(btLine3Message.Length & 0xFF);
                Buffer.BlockCopy(btLine3Message, 0, btSendData, nIndex, btLine3Message.Length);
                nIndex += MAXMESSAGE;

                btSendData[nIndex++] = (byte)(btLine4Message.Length & 0xFF);
                Buffer.BlockCopy(btLine4Message, 0, btSendData, nIndex, btLine4Message.Length);
                nIndex += MAXMESSAGE;

                // The command code is converted to two bytes by KDCConverter and paired with the
                // payload in one request.
                KPOSResponse responseData = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((short)CommandCodes.COMMAND_CODE_DISPLAY_MESSAGE), btSendData));
                if (responseData != null)
                {
                    KPOSResult TempResult = new KPOSResult();
                    // CheckAndSetResultCode places the reply's status into a throwaway result
                    // whose code becomes the return value; zero is the success value that the
                    // getters below test for.
                    CheckAndSetResultCode(TempResult, responseData.RawResult);
                    iErr = TempResult.GetResultCode();
                }
            }
            catch (Exception e)
            {
                // Any exception from encoding, copying or the exchange is written to debug output
                // and reported as ERROR_CODE_RESPONSE_FAIL instead of propagating to the caller.
                Debug.WriteLine(e.ToString());
                iErr = ErrorCodes.ERROR_CODE_RESPONSE_FAIL;
            }

            return iErr;
        }

        /// <summary>
        /// Turns on keypad entry with a 6-byte payload: line number, maximum digits, clear flag,
        /// masking flag, then a two-byte timeout.
        /// </summary>
        public int EnableKeypad_POS(short lineNumber, short maxDigit, bool clearFlag, bool maskingFlag, short timeout)
        {
            int iErr = ErrorCodes.ERROR_CODE_FAIL;

            try
            {
                if (_isKPOSDevice == false)
                    return ErrorCodes.ERROR_CODE_NOT_KPOS;

                if (_deviceState == States.COMMAND_STATE)
                    return ErrorCodes.ERROR_CODE_IS_DOING_BUSY;

                byte[] btSendData = new byte[6];

                // Only the low byte of each short is sent, so a line number of 300 goes out as 44
                // and a maxDigit of 256 as 0.
                btSendData[0] = (byte)(lineNumber & 0xFF);
                btSendData[1] = (byte)(maxDigit & 0xFF);
                // Booleans travel as single bytes, 0x01 for true and 0x00 for false, the same
                // encoding used by every flag in this file.
                btSendData[2] = (byte)(clearFlag ? 0x01 : 0x00);
                btSendData[3] = (byte)(maskingFlag ? 0x01 : 0x00);
                // The timeout uses the same high-byte-first order as in SetDisplayMessage_POS.
                btSendData[4] = (byte)((timeout >> 8) & 0xFF);
                btSendData[5] = (byte)(timeout & 0xFF);

                KPOSResponse responseData = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((short)CommandCodes.COMMAND_CODE_ENABLE_KEYPAD), btSendData));
                if (responseData != null)
                {
                    KPOSResult TempResult = new KPOSResult();
                    CheckAndSetResultCode(TempResult, responseData.RawResult);
                    iErr = TempResult.GetResultCode();
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.ToString());
                iErr = ErrorCodes.ERROR_CODE_RESPONSE_FAIL;
            }

            return iErr;
        }

        /// <summary>
        /// Sends the keypad-event-only command code with no payload; the reply code is the only
        /// result.
        /// </summary>
        public int EnableKeypadEventOnly_POS()
        {
            int iErr = ErrorCodes.ERROR_CODE_FAIL;

            try
            {
                if (_isKPOSDevice == false)
                    return ErrorCodes.ERROR_CODE_NOT_KPOS;

                if (_deviceState == States.COMMAND_STATE)
                    return ErrorCodes.ERROR_CODE_IS_DOING_BUSY;

                KPOSResponse responseData = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((short)CommandCodes.COMMAND_CODE_ENABLE_KEYPAD_EVENT_ONLY)));
                if (responseData != null)
                {
                    KPOSResult TempResult = new KPOSResult();
                    CheckAndSetResultCode(TempResult, responseData.RawResult);
                    iErr = TempResult.GetResultCode();
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.ToString());
                iErr = ErrorCodes.ERROR_CODE_RESPONSE_FAIL;
            }

            return iErr;
        }

        /// <summary>
        /// Sends one flag byte, 0x01 when clearFlag is set and 0x00 otherwise.
        /// </summary>
        public int DisableKeypad_POS(bool clearFlag)
        {
            int iErr = ErrorCodes.ERROR_CODE_FAIL;

            try
            {
                if (_isKPOSDevice == false)
                    return ErrorCodes.ERROR_CODE_NOT_KPOS;

                if (_deviceState == States.COMMAND_STATE)
                    return ErrorCodes.ERROR_CODE_IS_DOING_BUSY;

                byte[] btSendData = new byte[1];

                btSendData[0] = (byte)(clearFlag ? 0x01 : 0x00);

                KPOSResponse responseData = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((short)CommandCodes.COMMAND_CODE_DISABLE_KEYPAD), btSendData));
                if (responseData != null)
                {
                    KPOSResult TempResult = new KPOSResult();
                    CheckAndSetResultCode(TempResult, responseData.RawResult);
                    iErr = TempResult.GetResultCode();
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.ToString());
                iErr = ErrorCodes.ERROR_CODE_RESPONSE_FAIL;
            }

            return iErr;
        }

        #region Key encryption management
        /// <summary>
        /// Loads a key under the master-and-session load command code. The payload is a one-byte
        /// length followed by the first keyDataLength bytes of keyData.
        /// </summary>
        public int LoadKICCPINEncryptionKey_POS(byte[] keyData, short keyDataLength)
        {
            int iErr = ErrorCodes.ERROR_CODE_FAIL;

            try
            {
                if (_isKPOSDevice == false)
                    return ErrorCodes.ERROR_CODE_NOT_KPOS;

                // The parameter checks run before the busy check, so bad input is reported as
                // ERROR_CODE_INVALID_PARAM even while a command is running.
                if (keyData == null || keyDataLength < 1)
                    return ErrorCodes.ERROR_CODE_INVALID_PARAM;

                // keyData may be longer than keyDataLength; only the leading keyDataLength bytes
                // are sent and the rest is ignored.
                if (keyData.Length < keyDataLength)
                    return ErrorCodes.ERROR_CODE_INVALID_PARAM;

                if (_deviceState == States.COMMAND_STATE)
                    return ErrorCodes.ERROR_CODE_IS_DOING_BUSY;

                // For example, keyDataLength 16 gives a 17-byte payload: 0x10 followed by the 16
                // key bytes.
                byte[] btSendData = new byte[1 + keyDataLength];

                btSendData[0] = (byte)(keyDataLength & 0xFF);
                Buffer.BlockCopy(keyData, 0, btSendData, 1, (int)keyDataLength);

                KPOSResponse responseData = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((short)CommandCodes.COMMAND_CODE_KEY_LOAD_MASTER_AND_SESSION), btSendData));
                if (responseData != null)
                {
                    KPOSResult TempResult = new KPOSResult();
                    CheckAndSetResultCode(TempResult, responseData.RawResult);
                    iErr = TempResult.GetResultCode();
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.ToString());
                iErr = ErrorCodes.ERROR_CODE_RESPONSE_FAIL;
            }

            return iErr;
        }

        /// <summary>
        /// Asks the device for a session key under one command code and returns it, with the result
        /// code, inside a KPOSResult. The non-KPOS and busy checks sit outside the try, so they
        /// return before anything is sent.
        /// </summary>
        public KPOSResult GetKICCSessionKeyForIPEKPublicKey_POS()
        {
            KPOSResult Ret = new KPOSResult();

            if (_isKPOSDevice == false)
            {
                Ret.SetResultCode(ErrorCodes.ERROR_CODE_NOT_KPOS);
                return Ret;
            }

            if (_deviceState == States.COMMAND_STATE)
            {
                Ret.SetResultCode(ErrorCodes.ERROR_CODE_IS_DOING_BUSY);
                return Ret;
            }

            try
            {
                KPOSResponse responseData = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((short)CommandCodes.COMMAND_CODE_KEY_GET_SCRIPT_SESSION_ENC_IPEK)));
                if (responseData != null)
                {
                    // Ret is filled directly, so a device error code reaches the caller unchanged;
                    // key parsing runs only when that code is 0.
                    CheckAndSetResultCode(Ret, responseData.RawResult);

                    if (Ret.GetResultCode() == 0)
                    {
                        // At least 16 bytes are needed before the length is read. A shorter reply
                        // that carries a success code is changed to ERROR_CODE_RESPONSE_FAIL.
                        if (responseData.RawResult.Length >= 16)
                        {
                            byte[] btSessionKeyLength = new byte[2];
                            // The bytes are placed in reverse because BitConverter follows the
                            // host byte order. On a little-endian host, the byte at
                            // POSOffset.DataField becomes the high byte and index 13 the low byte,
                            // so 0x00, 0x10 gives a 16-byte key copied from index 14 onward.
                            btSessionKeyLength[1] = responseData.RawResult[(int)POSOffset.DataField];//Little Endian
                            btSessionKeyLength[0] = responseData.RawResult[13];
                            int nSessionKeyLength = BitConverter.ToInt16(btSessionKeyLength, 0);
                            byte[] btSessionKey = new byte[nSessionKeyLength];
                            // If the reply holds fewer than 14 + length bytes, BlockCopy throws
                            // and the catch below reports ERROR_CODE_RESPONSE_FAIL, with no key
                            // attached.
                            Buffer.BlockCopy(responseData.RawResult, 14, btSessionKey, 0, nSessionKeyLength);
                            Ret.SetKICCSessionKey(btSessionKey);
                        }
                        else
                        {
                            Ret.SetResultCode(ErrorCodes.ERROR_CODE_RESPONSE_FAIL);
                        }
                    }
                }
            }
            catch
            {
                // This bare catch neither logs nor rethrows; it only maps the exception to
                // ERROR_CODE_RESPONSE_FAIL, keeping whatever else Ret already holds.
                Ret.SetResultCode(ErrorCodes.ERROR_CODE_RESPONSE_FAIL);
            }

            return Ret;
        }

        /// <summary>
        /// Validates input the same way as LoadKICCPINEncryptionKey_POS, but writes a two-byte
        /// length, high byte first. A 300-byte key gives 0x01, 0x2C and a 302-byte payload.
        /// </summary>
        public int LoadKICCIPEKPublicKey_POS(byte[] keyData, short keyDataLength)
        {
            int iErr = ErrorCodes.ERROR_CODE_FAIL;

            try
            {
                if (_isKPOSDevice == false)
                    return ErrorCodes.ERROR_CODE_NOT_KPOS;

                if (keyData == null || keyDataLength < 1)
                    return ErrorCodes.ERROR_CODE_INVALID_PARAM;

                if (keyData.Length < keyDataLength)
                    return ErrorCodes.ERROR_CODE_INVALID_PARAM;

                if (_deviceState == States.COMMAND_STATE)
                    return ErrorCodes.ERROR_CODE_IS_DOING_BUSY;

                // keyDataLength is a short already checked to be at least 1, so this payload is
                // between 3 and 32769 bytes long.
                byte[] btSendData = new byte[2 + keyDataLength];

                btSendData[0] = (byte)((keyDataLength >> 8) & 0xFF);
                btSendData[1] = (byte)(keyDataLength & 0xFF);
                Buffer.BlockCopy(keyData, 0, btSendData, 2, (int)keyDataLength);

                KPOSResponse responseData = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((short)CommandCodes.COMMAND_CODE_KEY_LOAD_IPEK_PUBLIC_KEY), btSendData));
                if (responseData != null)
                {
                    KPOSResult TempResult = new KPOSResult();
                    CheckAndSetResultCode(TempResult, responseData.RawResult);
                    iErr = TempResult.GetResultCode();
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.ToString());
                iErr = ErrorCodes.ERROR_CODE_RESPONSE_FAIL;
            }

            return iErr;
        }

        /// <summary>
        /// Parses the reply exactly as GetKICCSessionKeyForIPEKPublicKey_POS does; only the command
        /// code differs, so a change to the reply layout has to be made in both methods.
        /// </summary>
        public KPOSResult GetKICCSessionKeyForIPEK_POS()
        {
            KPOSResult Ret = new KPOSResult();

            if (_isKPOSDevice == false)
            {
                Ret.SetResultCode(ErrorCodes.ERROR_CODE_NOT_KPOS);
                return Ret;
            }

            if (_deviceState == States.COMMAND_STATE)
            {
                Ret.SetResultCode(ErrorCodes.ERROR_CODE_IS_DOING_BUSY);
                return Ret;
            }

            try
            {
                KPOSResponse responseData = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((short)CommandCodes.COMMAND_CODE_KEY_GET_SCRIPT_SESSION_ENC_IPEK_KEY)));
                if (responseData != null)
                {
                    CheckAndSetResultCode(Ret, responseData.RawResult);

                    if (Ret.GetResultCode() == 0)
                    {
                        if (responseData.RawResult.Length >= 16)
                        {
                            byte[] btSessionKeyLength = new byte[2];
                            // Same length bytes as the public-key variant: high byte at
                            // POSOffset.DataField, low byte at index 13, key from index 14.
                            btSessionKeyLength[1] = responseData.RawResult[(int)POSOffset.DataField];//Little Endian
                            btSessionKeyLength[0] = responseData.RawResult[13];
                            int nSessionKeyLength = BitConverter.ToInt16(btSessionKeyLength, 0);
                            byte[] btSessionKey = new byte[nSessionKeyLength];
                            Buffer.BlockCopy(responseData.RawResult, 14, btSessionKey, 0, nSessionKeyLength);
                            Ret.SetKICCSessionKey(btSessionKey);
                        }
                        else
                        {
                            Ret.SetResultCode(ErrorCodes.ERROR_CODE_RESPONSE_FAIL);
                        }
                    }
                }
            }
            catch
            {
                Ret.SetResultCode(ErrorCodes.ERROR_CODE_RESPONSE_FAIL);
            }

            return Ret;
        }

        /// <summary>
        /// Loads a key under the IPEK load command code, using the same two-byte length layout and
        /// checks as LoadKICCIPEKPublicKey_POS.
        /// </summary>
        public int LoadKICCIPEK_POS(byte[] keyData, short keyDataLength)
        {
            int iErr = ErrorCodes.ERROR_CODE_FAIL;

            try
            {
                if (_isKPOSDevice == false)
                    return ErrorCodes.ERROR_CODE_NOT_KPOS;

                if (keyData == null || keyDataLength < 1)
                    return ErrorCodes.ERROR_CODE_INVALID_PARAM;

                if (keyData.Length < keyDataLength)
                    return ErrorCodes.ERROR_CODE_INVALID_PARAM;

                if (_deviceState == States.COMMAND_STATE)
                    return ErrorCodes.ERROR_CODE_IS_DOING_BUSY;

                byte[] btSendData = new byte[2 + keyDataLength];

                btSendData[0] = (byte)((keyDataLength >> 8) & 0xFF);
                btSendData[1] = (byte)(keyDataLength & 0xFF);
                Buffer.BlockCopy(keyData, 0, btSendData, 2, (int)keyDataLength);

                KPOSResponse responseData = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((short)CommandCodes.COMMAND_CODE_KEY_LOAD_IPEK), btSendData));
                if (responseData != null)
                {
                    KPOSResult TempResult = new KPOSResult();
                    CheckAndSetResultCode(TempResult, responseData.RawResult);
                    iErr = TempResult.GetResultCode();
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.ToString());
                iErr = ErrorCodes.ERROR_CODE_RESPONSE_FAIL;
            }

            return iErr;
        }
        #endregion // Key encryption management

        #region Firmware Download management
        /// <summary>
        /// Sends the download-start command with no payload and returns the device's result code.
        /// </summary>
        public int StartDownload_POS()
        {
            int iErr = ErrorCodes.ERROR_CODE_FAIL;

            try
            {
                if (_isKPOSDevice == false)
                    return ErrorCodes.ERROR_CODE_NOT_KPOS;

                if (_deviceState == States.COMMAND_STATE)
                    return ErrorCodes.ERROR_CODE_IS_DOING_BUSY;

                KPOSResponse responseData = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((short)CommandCodes.COMMAND_CODE_DOWNLOAD_START)));
                if (responseData != null)
                {
                    KPOSResult TempResult = new KPOSResult();
                    CheckAndSetResultCode(TempResult, responseData.RawResult);
                    iErr = TempResult.GetResultCode();
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.ToString());
                iErr = ErrorCodes.ERROR_CODE_RESPONSE_FAIL;
            }

            return iErr;
        }

        /// <summary>
        /// Sends one data block prefixed with a two-byte sequence number, high byte first; sequence
        /// 258 is sent as 0x01, 0x02. The class keeps no counter of its own, so the caller supplies
        /// and advances sequenceNumber for each block.
        /// </summary>
        public int SendDownloadData_POS(short sequenceNumber, byte[] data)
        {
            int iErr = ErrorCodes.ERROR_CODE_FAIL;

            try
            {
                if (_isKPOSDevice == false)
                    return ErrorCodes.ERROR_CODE_NOT_KPOS;

                // Null or empty data is rejected before the busy check, and no upper size limit is
                // applied here.
                if (data == null || data.Length < 1)
                    return ErrorCodes.ERROR_CODE_INVALID_PARAM;

                if (_deviceState == States.COMMAND_STATE)
                    return ErrorCodes.ERROR_CODE_IS_DOING_BUSY;

                // The payload is the block length plus two, so a 512-byte block produces a
                // 514-byte payload.
                byte[] btSendData = new byte[2 + data.Length];

                btSendData[0] = (byte)((sequenceNumber >> 8) & 0xFF);
                btSendData[1] = (byte)(sequenceNumber & 0xFF);
                Buffer.BlockCopy(data, 0, btSendData, 2, data.Length);

                KPOSResponse responseData = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((short)CommandCodes.COMMAND_CODE_DOWNLOAD_NEXT), btSendData));
                if (responseData != null)
                {
                    KPOSResult TempResult = new KPOSResult();
                    CheckAndSetResultCode(TempResult, responseData.RawResult);
                    iErr = TempResult.GetResultCode();
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.ToString());
                iErr = ErrorCodes.ERROR_CODE_RESPONSE_FAIL;
            }

            return iErr;
        }
        #endregion // Firmware Download management

        #region Verify POS
        /// <summary>
        /// Sends the ENABLE_KDC command code with no payload and returns the device's result code
        /// as the outcome of the check.
        /// </summary>
        public int CheckKDCDeviceIntegrity_POS()
        {
            int iErr = ErrorCodes.ERROR_CODE_FAIL;

            try
            {
                if (_isKPOSDevice == false)
                    return ErrorCodes.ERROR_CODE_NOT_KPOS;

                if (_deviceState == States.COMMAND_STATE)
                    return ErrorCodes.ERROR_CODE_IS_DOING_BUSY;

                KPOSResponse responseData = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((short)CommandCodes.COMMAND_CODE_ENABLE_KDC)));
                if (responseData != null)
                {
                    KPOSResult TempResult = new KPOSResult();
                    CheckAndSetResultCode(TempResult, responseData.RawResult);
                    iErr = TempResult.GetResultCode();
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.ToString());
                iErr = ErrorCodes.ERROR_CODE_RESPONSE_FAIL;
            }

            return iErr;
        }

        /// <summary>
        /// Private. Sends the terminal number in a fixed 16-byte field under the verify command
        /// code.
        /// </summary>
        int VerifyTerminal_POS(string posTerminalNumber)
        {
            int iErr = ErrorCodes.ERROR_CODE_FAIL;

            try
            {
                if (_isKPOSDevice == false)
                    return ErrorCodes.ERROR_CODE_NOT_KPOS;

                // A null or empty terminal number is rejected before anything is sent.
                if (string.IsNullOrEmpty(posTerminalNumber))
                    return ErrorCodes.ERROR_CODE_INVALID_PARAM;

                if (_deviceState == States.COMMAND_STATE)
                    return ErrorCodes.ERROR_CODE_IS_DOING_BUSY;

                byte[] btSendData = new byte[16];

                // The cap counts characters, but bytes are what gets copied. For ASCII input each
                // character is one byte, so "TERM01" fills six bytes and the other ten stay zero;
                // input longer than 16 characters is cut to its first 16.
                int nLen = posTerminalNumber.Length;
                if (nLen > 16)
                    nLen = 16;

                Buffer.BlockCopy(System.Text.Encoding.UTF8.GetBytes(posTerminalNumber), 0, btSendData, 0, nLen);

                KPOSResponse responseData = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((short)CommandCodes.COMMAND_CODE_VERIFY_KEY), btSendData));
                if (responseData != null)
                {
                    KPOSResult TempResult = new KPOSResult();
                    CheckAndSetResultCode(TempResult, responseData.RawResult);
                    iErr = TempResult.GetResultCode();
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.ToString());
                iErr = ErrorCodes.ERROR_CODE_RESPONSE_FAIL;
            }

            return iErr;
        }
        #endregion // Verify POS

        #region POS Device Control
        /// <summary>
        /// Sends the software reset command with no payload; only the reply code comes back.
        /// </summary>
        public int SoftwareReset_POS()
        {
            int iErr = ErrorCodes.ERROR_CODE_FAIL;

            try
            {
                if (_isKPOSDevice == false)
                    return ErrorCodes.ERROR_CODE_NOT_KPOS;

                if (_deviceState == States.COMMAND_STATE)
                    return ErrorCodes.ERROR_CODE_IS_DOING_BUSY;

                KPOSResponse responseData = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((short)CommandCodes.COMMAND_CODE_DOWNLOAD_SOFTWARE_RESET)));

                if (responseData != null)
                {
                    KPOSResult TempResult = new KPOSResult();
                    CheckAndSetResultCode(TempResult, responseData.RawResult);
                    iErr = TempResult.GetResultCode();
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.ToString());
                iErr = ErrorCodes.ERROR_CODE_RESPONSE_FAIL;
            }

            return iErr;
        }
        #endregion // POS Device Control

        #region POS Function Control
        /// <summary>
        /// Sends a one-byte payload fixed at zero under the MSR enable command code.
        /// </summary>
        public int EnableMSR_POS()
        {
            int iErr = ErrorCodes.ERROR_CODE_FAIL;

            try
            {
                if (_isKPOSDevice == false)
                    return ErrorCodes.ERROR_CODE_NOT_KPOS;

                if (_deviceState == States.COMMAND_STATE)
                    return ErrorCodes.ERROR_CODE_IS_DOING_BUSY;

                byte[] btSendData = new byte[1];

                btSendData[0] = 0;

                KPOSResponse responseData = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((short)CommandCodes.COMMAND_CODE_ENABLE_MSR), btSendData));
                if (responseData != null)
                {
                    KPOSResult TempResult = new KPOSResult();
                    CheckAndSetResultCode(TempResult, responseData.RawResult);
                    iErr = TempResult.GetResultCode();
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.ToString());
                iErr = ErrorCodes.ERROR_CODE_RESPONSE_FAIL;
            }

            return iErr;
        }

        /// <summary>
        /// Bare disable command with no payload.
        /// </summary>
        public int DisableMSR_POS()
        {
            int iErr = ErrorCodes.ERROR_CODE_FAIL;

            try
            {
                if (_isKPOSDevice == false)
                    return ErrorCodes.ERROR_CODE_NOT_KPOS;

                if (_deviceState == States.COMMAND_STATE)
                    return ErrorCodes.ERROR_CODE_IS_DOING_BUSY;

                KPOSResponse responseData = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((short)CommandCodes.COMMAND_CODE_DISABLE_MSR)));
                if (responseData != null)
                {
                    KPOSResult TempResult = new KPOSResult();
                    CheckAndSetResultCode(TempResult, responseData.RawResult);
                    iErr = TempResult.GetResultCode();
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.ToString());
                iErr = ErrorCodes.ERROR_CODE_RESPONSE_FAIL;
            }

            return iErr;
        }

        /// <summary>
        /// The payload is four bytes, all left at zero by the array initializer.
        /// </summary>
        public int EnableNFC_POS()
        {
            int iErr = ErrorCodes.ERROR_CODE_FAIL;

            try
            {
                if (_isKPOSDevice == false)
                    return ErrorCodes.ERROR_CODE_NOT_KPOS;

                if (_deviceState == States.COMMAND_STATE)
                    return ErrorCodes.ERROR_CODE_IS_DOING_BUSY;

                byte[] btSendData = new byte[4];

                KPOSResponse responseData = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((short)CommandCodes.COMMAND_CODE_ENABLE_NFC_M), btSendData));
                if (responseData != null)
                {
                    KPOSResult TempResult = new KPOSResult();
                    CheckAndSetResultCode(TempResult, responseData.RawResult);
                    iErr = TempResult.GetResultCode();
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.ToString());
                iErr = ErrorCodes.ERROR_CODE_RESPONSE_FAIL;
            }

            return iErr;
        }

        /// <summary>
        /// Bare NFC disable command with no payload.
        /// </summary>
        public int DisableNFC_POS()
        {
            int iErr = ErrorCodes.ERROR_CODE_FAIL;

            try
            {
                if (_isKPOSDevice == false)
                    return ErrorCodes.ERROR_CODE_NOT_KPOS;

                if (_deviceState == States.COMMAND_STATE)
                    return ErrorCodes.ERROR_CODE_IS_DOING_BUSY;

                KPOSResponse responseData = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((short)CommandCodes.COMMAND_CODE_DISABLE_NFC_M)));
                if (responseData != null)
                {
                    KPOSResult TempResult = new KPOSResult();
                    CheckAndSetResultCode(TempResult, responseData.RawResult);
                    iErr = TempResult.GetResultCode();
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.ToString());
                iErr = ErrorCodes.ERROR_CODE_RESPONSE_FAIL;
            }

            return iErr;
        }

        /// <summary>
        /// Sends only the low byte of target as a one-byte payload; DisableCardReader_POS uses the
        /// same layout with its own command code.
        /// </summary>
        public int EnableCardReader_POS(short target)
        {
            int iErr = ErrorCodes.ERROR_CODE_FAIL;

            try
            {
                if (_isKPOSDevice == false)
                    return ErrorCodes.ERROR_CODE_NOT_KPOS;

                if (_deviceState == States.COMMAND_STATE)
                    return ErrorCodes.ERROR_CODE_IS_DOING_BUSY;

                byte[] btSendData = new byte[1];

                btSendData[0] = (byte)(target & 0xFF);

                KPOSResponse responseData = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((short)CommandCodes.COMMAND_CODE_ENABLE_CARD_READER), btSendData));
                if (responseData != null)
                {
                    KPOSResult TempResult = new KPOSResult();
                    CheckAndSetResultCode(TempResult, responseData.RawResult);
                    iErr = TempResult.GetResultCode();
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.ToString());
                iErr = ErrorCodes.ERROR_CODE_RESPONSE_FAIL;
            }

            return iErr;
        }

        public int DisableCardReader_POS(short target)
        {
            int iErr = ErrorCodes.ERROR_CODE_FAIL;

            try
            {
                if (_isKPOSDevice == false)
                    return ErrorCodes.ERROR_CODE_NOT_KPOS;

                if (_deviceState == States.COMMAND_STATE)
                    return ErrorCodes.ERROR_CODE_IS_DOING_BUSY;

                byte[] btSendData = new byte[1];

                btSendData[0] = (byte)(target & 0xFF);

                KPOSResponse responseData = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((short)CommandCodes.COMMAND_CODE_DISABLE_CARD_READER), btSendData));
                if (responseData != null)
                {
                    KPOSResult TempResult = new KPOSResult();
                    CheckAndSetResultCode(TempResult, responseData.RawResult);
                    iErr = TempResult.GetResultCode();
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.ToString());
                iErr = ErrorCodes.ERROR_CODE_RESPONSE_FAIL;
            }

            return iErr;
        }

        /// <summary>
        /// Three-byte payload: the interval as two bytes, high byte first, then the low byte of
        /// level. An interval of 600 goes out as 0x02, 0x58.
        /// </summary>
        public int EnableBatteryAlarm_POS(short interval, short level)
        {
            int iErr = ErrorCodes.ERROR_CODE_FAIL;

            try
            {
                if (_isKPOSDevice == false)
                    return ErrorCodes.ERROR_CODE_NOT_KPOS;

                if (_deviceState == States.COMMAND_STATE)
                    return ErrorCodes.ERROR_CODE_IS_DOING_BUSY;

                byte[] btSendData = new byte[3];

                btSendData[0] = (byte)((interval >> 8) & 0xFF);
                btSendData[1] = (byte)(interval & 0xFF);
                btSendData[2] = (byte)(level & 0xFF);

                KPOSResponse responseData = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((short)CommandCodes.COMMAND_CODE_ENABLE_BATTERY_ALARM), btSendData));
                if (responseData != null)
                {
                    KPOSResult TempResult = new KPOSResult();
                    CheckAndSetResultCode(TempResult, responseData.RawResult);
                    iErr = TempResult.GetResultCode();
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.ToString());
                iErr = ErrorCodes.ERROR_CODE_RESPONSE_FAIL;
            }

            return iErr;
        }

        /// <summary>
        /// Bare disable command with no payload.
        /// </summary>
        public int DisableBatteryAlarm_POS()
        {
            int iErr = ErrorCodes.ERROR_CODE_FAIL;

            try
            {
                if (_isKPOSDevice == false)
                    return ErrorCodes.ERROR_CODE_NOT_KPOS;

                if (_deviceState == States.COMMAND_STATE)
                    return ErrorCodes.ERROR_CODE_IS_DOING_BUSY;

                KPOSResponse responseData = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((short)CommandCodes.COMMAND_CODE_DISABLE_BATTERY_ALARM)));
                if (responseData != null)
                {
                    KPOSResult TempResult = new KPOSResult();
                    CheckAndSetResultCode(TempResult, responseData.RawResult);
                    iErr = TempResult.GetResultCode();
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.ToString());
                iErr = ErrorCodes.ERROR_CODE_RESPONSE_FAIL;
            }

            return iErr;
        }
        #endregion // POS Function Control

        #region POS Device Setting
        /// <summary>
        /// Reads a fixed-layout status block. Each field sits at a set distance from
        /// POSOffset.DataField, so the parser walks one index forward and must follow the device's
        /// field order exactly; resizing or inserting a field shifts every field after it.
        /// </summary>
        public KPOSResult GetDeviceStatus_POS()
        {
            KPOSResult Ret = new KPOSResult();

            try
            {
                if (_isKPOSDevice == false)
                {
                    Ret.SetResultCode(ErrorCodes.ERROR_CODE_NOT_KPOS);
                    return Ret;
                }

                if (_deviceState == States.COMMAND_STATE)
                {
                    Ret.SetResultCode(ErrorCodes.ERROR_CODE_IS_DOING_BUSY);
                    return Ret;
                }

                KPOSResponse responseData = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((short)CommandCodes.COMMAND_CODE_GET_DEVICE_STATUS)));
                if (responseData != null)
                {
                    CheckAndSetResultCode(Ret, responseData.RawResult);

                    if (Ret.GetResultCode() == 0)
                    {
                        // The fields parsed below span 96 bytes from POSOffset.DataField (10 + 5 ×
                        // 12 + 3 + 2 + 14 + 1 + 6). A reply shorter than 110 bytes is reported as
                        // ERROR_CODE_RESPONSE_FAIL, with no status attached.
                        if (responseData.RawResult.Length >= 110)
                        {
                            KPOSDeviceStatus devStatus = new KPOSDeviceStatus();

                            byte[] btTemp = null;

                            int nIndex = (int)POSOffset.DataField;

                            // The serial number is 10 bytes. GetString keeps any zero padding as
                            // characters, so these strings are always the full field width.
                            btTemp = new byte[10];
                            Buffer.BlockCopy(responseData.RawResult, nIndex, btTemp, 0, btTemp.Length);
                            devStatus.SerialNumber = Encoding.UTF8.GetString(btTemp);
                            nIndex += btTemp.Length;

                            // This 12-byte array is reused for the five version fields that
                            // follow, which is sound because GetString copies the bytes into a new
                            // string each time.
                            btTemp = new byte[12];
                            Buffer.BlockCopy(responseData.RawResult, nIndex, btTemp, 0, btTemp.Length);
                            devStatus.LoaderVersion = Encoding.UTF8.GetString(btTemp);
                            nIndex += btTemp.Length;

                            Buffer.BlockCopy(responseData.RawResult, nIndex, btTemp, 0, btTemp.Length);
                            devStatus.FirmwareVersion = Encoding.UTF8.GetString(btTemp);
                            nIndex += btTemp.Length;

                            Buffer.BlockCopy(responseData.RawResult, nIndex, btTemp, 0, btTemp.Length);
                            devStatus.ApplicationVersion = Encoding.UTF8.GetString(btTemp);
                            nIndex += btTemp.Length;

                            Buffer.BlockCopy(responseData.RawResult, nIndex, btTemp, 0, btTemp.Length);
                            devStatus.StringVersion = Encoding.UTF8.GetString(btTemp);
                            nIndex += btTemp.Length;

                            Buffer.BlockCopy(responseData.RawResult, nIndex, btTemp, 0, btTemp.Length);
                            devStatus.BluetoothVersion = Encoding.UTF8.GetString(btTemp);
                            nIndex += btTemp.Length;

                            devStatus.BarcodeModuleType = responseData.RawResult[nIndex++];
                            devStatus.MSRCapability = responseData.RawResult[nIndex++];
                            devStatus.BatteryStatus = responseData.RawResult[nIndex++];
                            // A two-byte count, high byte first: bytes 0x01, 0x02 give 258.
                            devStatus.NumberOfEMVBatchData = (short)(((short)responseData.RawResult[nIndex] << 8) | responseData.RawResult[nIndex + 1]);
                            nIndex += 2;

                            byte[] btBluetoothName = new byte[14];
                            Buffer.BlockCopy(responseData.RawResult, nIndex, btBluetoothName, 0, btBluetoothName.Length);
                            devStatus.BluetoothName = Encoding.UTF8.GetString(btBluetoothName);
                            nIndex += btBluetoothName.Length;

                            // One byte holds both reader states as bits, each tested against its
                            // mask in KPOSConstants.
                            byte btCardReaderFlag = responseData.RawResult[nIndex++];
                            devStatus.MSREnabled = (btCardReaderFlag & KPOSConstants.CARD_ENABLED_MSR) > 0 ? true : false;
                            devStatus.NFCEnabled = (btCardReaderFlag & KPOSConstants.CARD_ENABLED_NFC) > 0 ? true : false;
                            // Only a byte of exactly 1 reads as true; 0, 2 or 0xFF all read as
                            // false.
                            devStatus.Track1Option = responseData.RawResult[nIndex++] == 1 ? true : false;
                            devStatus.Track2Option = responseData.RawResult[nIndex++] == 1 ? true : false;
                            devStatus.Track3Option = responseData.RawResult[nIndex++] == 1 ? true : false;
                            // MessageFormat and FallbackCondition are kept as raw bytes, with no
                            // mapping to named values.
                            devStatus.MessageFormat = responseData.RawResult[nIndex++];
                            devStatus.KeypadMenuEntryEnabled = responseData.RawResult[nIndex++] == 1 ? true : false;
                            devStatus.FallbackCondition = responseData.RawResult[nIndex++];

                            // The status is attached only after a full parse; if an exception
                            // interrupts parsing, the partly filled object is dropped.
                            Ret.SetDeviceStatus(devStatus);
                        }
                        else
                        {
                            Ret.SetResultCode(ErrorCodes.ERROR_CODE_RESPONSE_FAIL);
                        }
                    }
                }
            }
            catch
            {
                Ret.SetResultCode(ErrorCodes.ERROR_CODE_RESPONSE_FAIL);
            }

            return Ret;
        }

        /// <summary>
        /// Six bytes in the order GetBeepSound_POS reads them back: key-tone volume and beep volume
        /// (low byte of each short), then four flags as 0x01 or 0x00.
        /// </summary>
        public int SetBeepSound_POS(short keyToneVolume, short beepVolume, bool beepSoundControl, bool enableBeepOnPowerOn, bool enableBeepOnBarcodeScan, bool enableBeepOnConnection)
        {
            int iErr = ErrorCodes.ERROR_CODE_FAIL;

            try
            {
                if (_isKPOSDevice == false)
                    return ErrorCodes.ERROR_CODE_NOT_KPOS;

                if (_deviceState == States.COMMAND_STATE)
                    return ErrorCodes.ERROR_CODE_IS_DOING_BUSY;

                byte[] btSendData = new byte[6];

                btSendData[0] = (byte)(keyToneVolume & 0xFF);
                btSendData[1] = (byte)(beepVolume & 0xFF);
                btSendData[2] = (byte)(beepSoundControl ? 0x01 : 0x00);
                btSendData[3] = (byte)(enableBeepOnPowerOn ? 0x01 : 0x00);
                btSendData[4] = (byte)(enableBeepOnBarcodeScan ? 0x01 : 0x00);
                btSendData[5] = (byte)(enableBeepOnConnection ? 0x01 : 0x00);

                KPOSResponse responseData = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((short)CommandCodes.COMMAND_CODE_SET_BEEP_SOUND), btSendData));
                if (responseData != null)
                {
                    KPOSResult TempResult = new KPOSResult();
                    CheckAndSetResultCode(TempResult, responseData.RawResult);
                    iErr = TempResult.GetResultCode();
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.ToString());
                iErr = ErrorCodes.ERROR_CODE_RESPONSE_FAIL;
            }

            return iErr;
        }

        public KPOSResult GetBeepSound_POS()
        {
            KPOSResult Ret = new KPOSResult();

            try
            {
                if (_isKPOSDevice == false)
                {
                    Ret.SetResultCode(ErrorCodes.ERROR_CODE_NOT_KPOS);
                    return Ret;
                }

                if (_deviceState == States.COMMAND_STATE)
                {
                    Ret.SetResultCode(ErrorCodes.ERROR_CODE_IS_DOING_BUSY);
                    return Ret;
                }

                KPOSResponse responseData = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((short)CommandCodes.COMMAND_CODE_GET_BEEP_SOUND)));
                if (responseData != null)
                {
                    CheckAndSetResultCode(Ret, responseData.RawResult);

                    if (Ret.GetResultCode() == 0)
                    {
                        // Requires a reply of at least 20 bytes before reading six bytes from
                        // POSOffset.DataField; a shorter successful reply becomes
                        // ERROR_CODE_RESPONSE_FAIL.
                        if (responseData.RawResult.Length >= 20)
                        {
                            KPOSBeepSound beepSound = new KPOSBeepSound();
                            int nIndex = (int)POSOffset.DataField;

                            beepSound.KeyToneVolume = responseData.RawResult[nIndex++];
                            beepSound.BeepVolume = responseData.RawResult[nIndex++];
                            // As with the status flags, a flag is true only when its byte equals
                            // 1.
                            beepSound.BeepSoundFlag = responseData.RawResult[nIndex++] == 1 ? true : false;
                            beepSound.BeepOnPowerOn = responseData.RawResult[nIndex++] == 1 ? true : false;
                            beepSound.BeepOnBarcodeScan = responseData.RawResult[nIndex++] == 1 ? true : false;
                            beepSound.BeepOnConnection = responseData.RawResult[nIndex++] == 1 ? true : false;

                            Ret.SetBeepSound(beepSound);
                        }
                        else
                        {
                            Ret.SetResultCode(ErrorCodes.ERROR_CODE_RESPONSE_FAIL);
                        }
                    }
                }
            }
            catch
            {
                Ret.SetResultCode(ErrorCodes.ERROR_CODE_RESPONSE_FAIL);
            }

            return Ret;
        }

        /// <summary>
        /// Sends the name as one length byte plus a 14-byte field, 15 bytes in all.
        /// </summary>
        public int SetBluetoothName_POS(string bluetoothName)
        {
            int iErr = ErrorCodes.ERROR_CODE_FAIL;

            try
            {
                if (_isKPOSDevice == false)
                    return ErrorCodes.ERROR_CODE_NOT_KPOS;

                // A null or empty name is rejected before the busy check and before anything is
                // sent.
                if (string.IsNullOrEmpty(bluetoothName))
                    return ErrorCodes.ERROR_CODE_INVALID_PARAM;

                if (_deviceState == States.COMMAND_STATE)
                    return ErrorCodes.ERROR_CODE_IS_DOING_BUSY;

                byte[] btSendData = new byte[15];

                // Truncation counts characters, and both the length byte and the copy count below
                // use this character count.
                if (bluetoothName.Length > 14)
                    bluetoothName = bluetoothName.Substring(0, 14);

                // For ASCII input, "Reader-01" gives a length byte of 9, name bytes at indexes 1
                // to 9, and zeros after them.
                btSendData[0] = (byte)(bluetoothName.Length & 0xFF);

                byte[] btName = System.Text.Encoding.UTF8.GetBytes(bluetoothName);

                // Copies as many UTF-8 bytes as the name has characters, which matches the encoded
                // size only when every character is a single byte.
                Buffer.BlockCopy(btName, 0, btSendData, 1, bluetoothName.Length);

                KPOSResponse responseData = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((short)CommandCodes.COMMAND_CODE_SET_BLUETOOTH_NAME), btSendData));
                if (responseData != null)
                {
                    KPOSResult TempResult = new KPOSResult();
                    CheckAndSetResultCode(TempResult, responseData.RawResult);
                    iErr = TempResult.GetResultCode();
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.ToString());
                iErr = ErrorCodes.ERROR_CODE_RESPONSE_FAIL;
            }

            return iErr;
        }

        /// <summary>
        /// Reads a length-prefixed name starting at POSOffset.DataField, after checking that the
        /// reply is at least 29 bytes.
        /// </summary>
        public KPOSResult GetBluetoothName_POS()
        {
            KPOSResult Ret = new KPOSResult();

            try
            {
                if (_isKPOSDevice == false)
                {
                    Ret.SetResultCode(ErrorCodes.ERROR_CODE_NOT_KPOS);
                    return Ret;
                }

                if (_deviceState == States.COMMAND_STATE)
                {
                    Ret.SetResultCode(ErrorCodes.ERROR_CODE_IS_DOING_BUSY);
                    return Ret;
                }

                KPOSResponse responseData = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((short)CommandCodes.COMMAND_CODE_GET_BLUETOOTH_NAME)));
                if (responseData != null)
                {
                    CheckAndSetResultCode(Ret, responseData.RawResult);

                    if (Ret.GetResultCode() == 0)
                    {
                        if (responseData.RawResult.Length >= 29)
                        {
                            int nIndex = (int)POSOffset.DataField;

                            int nLen = (int)responseData.RawResult[nIndex++];
                            // A zero length leaves the name unset while the result code stays at
                            // success, so callers can receive success with no name.
                            if (nLen > 0)
                            {
                                byte[] btName = new byte[nLen];
                                // If the length byte exceeds what the reply holds, BlockCopy
                                // throws and the catch reports ERROR_CODE_RESPONSE_FAIL.
                                Buffer.BlockCopy(responseData.RawResult, nIndex, btName, 0, nLen);
                                Ret.SetBluetoothName(System.Text.Encoding.UTF8.GetString(btName));
                            }
                        }
                        else
                        {
                            Ret.SetResultCode(ErrorCodes.ERROR_CODE_RESPONSE_FAIL);
                        }
                    }
                }
            }
            catch
            {
                Ret.SetResultCode(ErrorCodes.ERROR_CODE_RESPONSE_FAIL);
            }

            return Ret;
        }

        /// <summary>
        /// Private. Sends six 0/1 bytes: three null-allow flags for tracks 1, 2 and 3, then the
        /// not-use flags in the order track 1, track 3, track 2. This matches both the parameter
        /// order and GetMSCardOptions_POS, so all three must change together.
        /// </summary>
        int SetMSCardOptions_POS(bool track1NullAllow, bool track2NullAllow, bool track3NullAllow,
            bool track1NotUse, bool track3NotUse, bool track2NotUse)
        {
            int iErr = ErrorCodes.ERROR_CODE_FAIL;

            try
            {
                if (_isKPOSDevice == false)
                    return ErrorCodes.ERROR_CODE_NOT_KPOS;

                if (_deviceState == States.COMMAND_STATE)
                    return ErrorCodes.ERROR_CODE_IS_DOING_BUSY;

                byte[] btSendData = new byte[6];


                btSendData[0] = (byte)(track1NullAllow ? 0x01 : 0x00);
                btSendData[1] = (byte)(track2NullAllow ? 0x01 : 0x00);
                btSendData[2] = (byte)(track3NullAllow ? 0x01 : 0x00);
                btSendData[3] = (byte)(track1NotUse ? 0x01 : 0x00);
                btSendData[4] = (byte)(track3NotUse ? 0x01 : 0x00);
                btSendData[5] = (byte)(track2NotUse ? 0x01 : 0x00);

                KPOSResponse responseData = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((short)CommandCodes.COMMAND_CODE_SET_MSR_OPTION), btSendData));
                if (responseData != null)
                {
                    KPOSResult TempResult = new KPOSResult();
                    CheckAndSetResultCode(TempResult, responseData.RawResult);
                    iErr = TempResult.GetResultCode();
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.ToString());
                iErr = ErrorCodes.ERROR_CODE_RESPONSE_FAIL;
            }

            return iErr;
        }

        /// <summary>
        /// Private. Reads the six magnetic-card option bytes back into a KPOSMSCardOption attached
        /// to the result.
        /// </summary>
        KPOSResult GetMSCardOptions_POS()
        {
            KPOSResult Ret = new KPOSResult();

            try
            {
                if (_isKPOSDevice == false)
                {
                    Ret.SetResultCode(ErrorCodes.ERROR_CODE_NOT_KPOS);
                    return Ret;
                }

                if (_deviceState == States.COMMAND_STATE)
                {
                    Ret.SetResultCode(ErrorCodes.ERROR_CODE_IS_DOING_BUSY);
                    return Ret;
                }

                KPOSResponse responseData = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((short)CommandCodes.COMMAND_CODE_GET_MSR_OPTION)));
                if (responseData != null)
                {
                    CheckAndSetResultCode(Ret, responseData.RawResult);

                    if (Ret.GetResultCode() == 0)
                    {
                        // Requires at least 20 bytes before reading the six option bytes; a
                        // shorter successful reply becomes ERROR_CODE_RESPONSE_FAIL.
                        if (responseData.RawResult.Length >= 20)
                        {
                            KPOSMSCardOption option = new KPOSMSCardOption();

                            int nIndex = (int)POSOffset.DataField;

                            // Follows SetMSCardOptions_POS byte for byte, including the track 1,
                            // 3, 2 order of the not-use flags; only 0x01 reads as true.
                            option.Track1NullAllow = responseData.RawResult[nIndex++] == 0x01 ? true : false;
                            option.Track2NullAllow = responseData.RawResult[nIndex++] == 0x01 ? true : false;
                            option.Track3NullAllow = responseData.RawResult[nIndex++] == 0x01 ? true : false;
                            option.Track1NotUse = responseData.RawResult[nIndex++] == 0x01 ? true : false;
                            option.Track3NotUse = responseData.RawResult[nIndex++] == 0x01 ? true : false;
                            option.Track2NotUse = responseData.RawResult[nIndex++] == 0x01 ? true : false;

                            Ret.SetMSCardOption(option);
                        }
                        else
                        {
                            Ret.SetResultCode(ErrorCodes.ERROR_CODE_RESPONSE_FAIL);
                        }
                    }
                }
            }
            catch
            {
                Ret.SetResultCode(ErrorCodes.ERROR_CODE_RESPONSE_FAIL);
            }

            return Ret;
        }

        /// <summary>
        /// Private. Passes messageFormat through unchanged as the single payload byte.
        /// </summary>
        int SetMessageFormat_POS(byte messageFormat)
        {
            int iErr = ErrorCodes.ERROR_CODE_FAIL;

            try
            {
                if (_isKPOSDevice == false)
                    return ErrorCodes.ERROR_CODE_NOT_KPOS;

                if (_deviceState == States.COMMAND_STATE)
                    return ErrorCodes.ERROR_CODE_IS_DOING_BUSY;

                byte[] btSendData = new byte[1];

                btSendData[0] = messageFormat;

                KPOSResponse responseData = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((short)CommandCodes.COMMAND_CODE_SET_MESSAGE_FORMAT), btSendData));
                if (responseData != null)
                {
                    KPOSResult TempResult = new KPOSResult();
                    CheckAndSetResultCode(TempResult, responseData.RawResult);
                    iErr = TempResult.GetResultCode();
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.ToString());
                iErr = ErrorCodes.ERROR_CODE_RESPONSE_FAIL;
            }

            return iErr;
        }

        /// <summary>
        /// Sends one byte: 0x01 to enable keypad menu entry, 0x00 to disable it.
        /// </summary>
        public int SetKeypadMenuEntry_POS(bool enableKeypad)
        {
            int iErr = ErrorCodes.ERROR_CODE_FAIL;

            try
            {
                if (_isKPOSDevice == false)
                    return ErrorCodes.ERROR_CODE_NOT_KPOS;

                if (_deviceState == States.COMMAND_STATE)
                    return ErrorCodes.ERROR_CODE_IS_DOING_BUSY;

                byte[] btSendData = new byte[1];

                btSendData[0] = (byte)(enableKeypad ? 0x01 : 0x00);

                KPOSResponse responseData = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((short)CommandCodes.COMMAND_CODE_ENABLE_KEYPAD_MENU_ENTRY), btSendData));
                if (responseData != null)
                {
                    KPOSResult TempResult = new KPOSResult();
                    CheckAndSetResultCode(TempResult, responseData.RawResult);
                    iErr = TempResult.GetResultCode();
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.ToString());
                iErr = ErrorCodes.ERROR_CODE_RESPONSE_FAIL;
            }

            return iErr;
        }

        /// <summary>
        /// Private. Passes fallbackCondition through unchanged as one byte under the EMV options
        /// command code.
        /// </summary>
        int SetEMVCardOptions_POS(byte fallbackCondition)
        {
            int iErr = ErrorCodes.ERROR_CODE_FAIL;

            try
            {
                if (_isKPOSDevice == false)
                    return ErrorCodes.ERROR_CODE_NOT_KPOS;

                if (_deviceState == States.COMMAND_STATE)
                    return ErrorCodes.ERROR_CODE_IS_DOING_BUSY;

                byte[] btSendData = new byte[1];

                btSendData[0] = fallbackCondition;

                KPOSResponse responseData = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((short)CommandCodes.COMMAND_CODE_SET_EMV_OPTIONS), btSendData));
                if (responseData != null)
                {
                    KPOSResult TempResult = new KPOSResult();
                    CheckAndSetResultCode(TempResult, responseData.RawResult);
                    iErr = TempResult.GetResultCode();
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.ToString());
                iErr = ErrorCodes.ERROR_CODE_RESPONSE_FAIL;
            }

            return iErr;
        }
        #endregion // POS Device Setting

        #endregion // POS command
    }
}
