using System;
using System.Collections.Generic;
using System.Text;

namespace ElnoTra.KDC.SDK
{
    public partial class KDCReader : IKDCReader
    {
        /// <summary>
        /// Sends a two-byte parameter, a match flag followed by a count, and returns the device's
        /// result code. When isDEKMatch is false the count byte is forced to zero whatever noOfDET
        /// holds. For example, (false, 5) sends 00 00, while (true, 5) sends 01 05.
        /// </summary>
        public int ProcessDEKInfo_POS(bool isDEKMatch, byte noOfDET)
        {
            // Stays ReturnCodeInternalError only when ExecCommand_POS returns null. The catch path
            // below replaces it with ReturnCodeFail for any thrown exception.
            int nReturnCode = (int)ReturnCode.ReturnCodeInternalError;

            try
            {
                // The checks run in this order, so a non-KPOS device reports NotSupportedCommand
                // even while the device is busy.
                if (!_isKPOSDevice)
                    return (int)ReturnCode.ReturnCodeNotSupportedCommand;

                // A device still in COMMAND_STATE is answered with BusyToOtherRequest without
                // sending anything. This keeps a second command off the wire while the first is
                // outstanding.
                if (_deviceState == States.COMMAND_STATE)
                    return (int)ReturnCode.ReturnCodeBusyToOtherRequest;
                
                byte[] param = new byte[2]; // 2 byte(1 byte isDEKMatch + 1 byte noOfDET)
                // The flag byte is exactly 0x01 or 0x00, never any other value.
                param[0] = (byte)(isDEKMatch == true ? 0x01 : 0x00);
                if (isDEKMatch == true)
                {
                    param[1] = noOfDET;
                }
                else
                {
                    param[1] = (byte)0x00;
                }
                // The raw reply goes through CheckAndSetResultCode into a throwaway KPOSResult
                // only to read its code back. No data is taken from this command's reply.
                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((int)CommandID.CommandIDProcessDEKInfo), param));
                if (kposResponse != null)
                {
                    KPOSResult result = new KPOSResult();
                    CheckAndSetResultCode(result, kposResponse.RawResult);
                    nReturnCode = result.GetResultCode();
                }

                return nReturnCode;
            }
            catch (Exception)
            {
            }

            // Reached only from the catch block, because every path through the try returns. Any
            // exception while building or executing the command becomes ReturnCodeFail.
            nReturnCode = (int)ReturnCode.ReturnCodeFail;
            return nReturnCode;
        }

        /// <summary>
        /// Frames det as an index byte, a two-byte big-endian length and then the DET bytes. For
        /// example, a 300-byte det at index 2 starts 02 01 2C and is followed by the 300 bytes.
        /// </summary>
        public int SendDETtoKernel_POS(Int16 detIndex, byte[] det)
        {
            int nReturnCode = (int)ReturnCode.ReturnCodeInternalError;

            try
            {
                if (!_isKPOSDevice)
                    return (int)ReturnCode.ReturnCodeNotSupportedCommand;

                if (_deviceState == States.COMMAND_STATE)
                    return (int)ReturnCode.ReturnCodeBusyToOtherRequest;

                // Only null is rejected. An empty array is allowed and sends a length of 00 00
                // with no data after it.
                if (det == null)
                    return (int)ReturnCode.ReturnCodeInvalidParameter;

                byte[] param = new byte[3 + det.Length];
                // In the default unchecked context the cast keeps only the low byte of detIndex,
                // so index 0x0102 would go out as 0x02.
                param[0] = (byte)detIndex;
                // The length field holds 16 bits, so it can state det lengths up to 65535. Larger
                // lengths keep only their low 16 bits here, while the buffer still carries every
                // byte of det.
                param[1] = (byte)((det.Length >> 8) & 0xff);
                param[2] = (byte)(det.Length & 0xff);
                // Skips the copy for an empty det. The three header bytes are still sent.
                if (det.Length > 0)
                {
                    Buffer.BlockCopy(det, 0, param, 3, det.Length); // DET
                }
                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((int)CommandID.CommandIDSendDETtoKernel), param));
                if (kposResponse != null)
                {
                    KPOSResult result = new KPOSResult();
                    CheckAndSetResultCode(result, kposResponse.RawResult);
                    nReturnCode = result.GetResultCode();
                }

                return nReturnCode;
            }
            catch (Exception)
            {
            }

            nReturnCode = (int)ReturnCode.ReturnCodeFail;
            return nReturnCode;
        }

        /// <summary>
        /// Requests the debug log and, on success, walks the data field as a fixed sequence of up
        /// to five sections: transaction test, select PPSE, select ADF, GPO and read record. Each
        /// section is a type byte; when the type matches the one expected at that position, a
        /// two-byte big-endian length and that many bytes follow. Those bytes are stored on the
        /// result through the matching setter.
        /// </summary>
        private KPOSResult GetDebugLog_POS()
        {
            KPOSResult result = new KPOSResult();

            try
            {
                if (!_isKPOSDevice)
                {
                    result.SetResultCode((short)ReturnCode.ReturnCodeNotSupportedCommand);
                    return result;
                }

                if (_deviceState == States.COMMAND_STATE)
                {
                    result.SetResultCode((short)ReturnCode.ReturnCodeBusyToOtherRequest);
                    return result;
                }

                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((int)CommandID.CommandIDGetDebugLog)));

                if (kposResponse != null)
                {
                    // Parsing runs only when the mapped code is ReturnCodeSuccess. Any other code
                    // is returned as is, with no log sections set.
                    CheckAndSetResultCode(result, kposResponse.RawResult);
                    if (result.GetResultCode() == (int)ReturnCode.ReturnCodeSuccess)
                    {
                        // A null RawResult after a success code leaves the result successful, with
                        // no sections set.
                        byte[] dataBuf = kposResponse.RawResult;
                        if (dataBuf != null)
                        {
                            // At least five bytes past the data field must be present before
                            // parsing starts. A shorter reply becomes ReturnCodeFail.
                            if (dataBuf.Length < (int)POSOffset.DataField + 5)
                            {
                                result.SetResultCode((short)ReturnCode.ReturnCodeFail);
                                return result;
                            }

                            int nDataOffset = (int)POSOffset.DataField;
                            int nDataType = 0;
                            int nDataLength = 0;

                            // The type byte is consumed even when it does not match. A missing
                            // section therefore costs exactly one byte, and parsing goes on with
                            // the next expected type at the following offset.
                            nDataType = dataBuf[nDataOffset];
                            nDataOffset++;
                            if (nDataType == (int)DebugLogDataType.DebugLogDataTypeTransactionTest)
                            {
                                // The length is built high byte first, so bytes 00 20 give 32 and
                                // the next 32 bytes are copied out. If a stated length runs past
                                // the buffer, BlockCopy throws and the catch turns the result into
                                // ReturnCodeFail. Data from setters already called stays on the
                                // result.
                                nDataLength = dataBuf[nDataOffset];
                                nDataOffset++;
                                nDataLength <<= 8;
                                nDataLength |= dataBuf[nDataOffset];
                                nDataOffset++;

                                byte[] dataTransactionTest = new byte[nDataLength];
                                Buffer.BlockCopy(dataBuf, nDataOffset, dataTransactionTest, 0, nDataLength);
                                // The transaction-test section is stored through SetTag, not
                                // through a setter named after the section.
                                result.SetTag(dataTransactionTest);
                                nDataOffset += nDataLength;
                            }

                            // Each later section repeats the same type-length-value step. Reading
                            // a type byte past the end of the buffer throws
                            // IndexOutOfRangeException, which the catch maps to ReturnCodeFail.
                            nDataType = dataBuf[nDataOffset];
                            nDataOffset++;
                            if (nDataType == (int)DebugLogDataType.DebugLogDataTypeSelectPPSE)
                            {
                                nDataLength = dataBuf[nDataOffset];
                                nDataOffset++;
                                nDataLength <<= 8;
                                nDataLength |= dataBuf[nDataOffset];
                                nDataOffset++;

                                byte[] dataSelectPPSE = new byte[nDataLength];
                                Buffer.BlockCopy(dataBuf, nDataOffset, dataSelectPPSE, 0, nDataLength);
                                result.SetSelectPPSE(dataSelectPPSE);
                                nDataOffset += nDataLength;
                            }

                            // There is no lookup by type, so sections in the reply must arrive in
                            // this exact order to be picked up.
                            nDataType = dataBuf[nDataOffset];
                            nDataOffset++;
                            if (nDataType == (int)DebugLogDataType.DebugLogDataTypeSelectADF)
                            {
                                nDataLength = dataBuf[nDataOffset];
                                nDataOffset++;
                                nDataLength <<= 8;
                                nDataLength |= dataBuf[nDataOffset];
                                nDataOffset++;

                                byte[] dataSelectADF = new byte[nDataLength];
                                Buffer.BlockCopy(dataBuf, nDataOffset, dataSelectADF, 0, nDataLength);
                                result.SetSelectADF(dataSelectADF);
                                nDataOffset += nDataLength;
                            }

                            nDataType = dataBuf[nDataOffset];
                            nDataOffset++;
                            if (nDataType == (int)DebugLogDataType.DebugLogDataTypeGPO)
                            {
                                nDataLength = dataBuf[nDataOffset];
                                nDataOffset++;
                                nDataLength <<= 8;
                                nDataLength |= dataBuf[nDataOffset];
                                nDataOffset++;

                                byte[] dataGPO = new byte[nDataLength];
                                Buffer.BlockCopy(dataBuf, nDataOffset, dataGPO, 0, nDataLength);
                                result.SetGPO(dataGPO);
                                nDataOffset += nDataLength;
                            }

                            // The read-record section is the last one read. Any bytes after it are
                            // ignored.
                            nDataType = dataBuf[nDataOffset];
                            nDataOffset++;
                            if (nDataType == (int)DebugLogDataType.DebugLogDataReadRecord)
                            {
                                nDataLength = dataBuf[nDataOffset];
                                nDataOffset++;
                                nDataLength <<= 8;
                                nDataLength |= dataBuf[nDataOffset];
                                nDataOffset++;

                                byte[] dataReadRecord = new byte[nDataLength];
                                Buffer.BlockCopy(dataBuf, nDataOffset, dataReadRecord, 0, nDataLength);
                                result.SetReadRecord(dataReadRecord);
                                nDataOffset += nDataLength;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any exception, including out-of-range reads while parsing, replaces the code
                // with ReturnCodeFail. Fields already set on result stay on it.
                result.SetResultCode((short)ReturnCode.ReturnCodeFail);
            }

            return result;
        }

        /// <summary>
        /// Sends the clear-debug-log command with no parameters and returns only the result code.
        /// </summary>
        private int ClearDebugLog_POS()
        {
            int nReturnCode = (int)ReturnCode.ReturnCodeInternalError;

            try
            {
                if (!_isKPOSDevice)
                    return (int)ReturnCode.ReturnCodeNotSupportedCommand;

                if (_deviceState == States.COMMAND_STATE)
                    return (int)ReturnCode.ReturnCodeBusyToOtherRequest;

                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((int)CommandID.CommandIDClearDebugLog)));
                if (kposResponse != null)
                {
                    KPOSResult result = new KPOSResult();
                    CheckAndSetResultCode(result, kposResponse.RawResult);
                    nReturnCode = result.GetResultCode();
                }

                return nReturnCode;
            }
            catch (Exception)
            {
            }

            nReturnCode = (int)ReturnCode.ReturnCodeFail;
            return nReturnCode;
        }
        /// <summary>
        /// Sends the single key byte, unchanged and unchecked, as the whole parameter and returns
        /// the device's result code.
        /// </summary>
        private int SendPINDataKeyValue_POS(byte key)
        {
            int nReturnCode = (int)ReturnCode.ReturnCodeInternalError;

            try
            {
                if (!_isKPOSDevice)
                    return (int)ReturnCode.ReturnCodeNotSupportedCommand;

                if (_deviceState == States.COMMAND_STATE)
                    return (int)ReturnCode.ReturnCodeBusyToOtherRequest;

                byte[] param = new byte[1]; // 1 byte(key)
                param[0] = key;

                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((int)CommandID.CommandIDSendPINDataKeyValue), param));
                if (kposResponse != null)
                {
                    KPOSResult result = new KPOSResult();
                    CheckAndSetResultCode(result, kposResponse.RawResult);
                    nReturnCode = result.GetResultCode();
                }

                return nReturnCode;
            }
            catch (Exception)
            {
            }

            nReturnCode = (int)ReturnCode.ReturnCodeFail;
            return nReturnCode;
        }

        /// <summary>
        /// The KPOSResult class is returned to the user.
        /// [ResultCode]
        /// ReturnCode.ReturnCodeSuccess
        /// ReturnCode.ReturnCodeNotSupportedCommand
        /// ReturnCode.ReturnCodeBusyToOtherRequest
        /// ReturnCode.ReturnCodeInvalidParameter
        /// ReturnCode.ReturnCodeFail
        /// [Attribute]
        /// KPOSResult.GetSupportedLocales()
        /// </summary>
        /// <returns>KPOSResult holding the locales supported by the terminal</returns>
        public KPOSResult GetSupportedLocales_POS()
        {
            // The early-exit and exception paths set their code on this object before returning
            // it. When ExecCommand_POS returns null, the object is returned without any code being
            // set here.
            KPOSResult result = new KPOSResult();

            try
            {
                if (!_isKPOSDevice)
                {
                    result.SetResultCode((short)ReturnCode.ReturnCodeNotSupportedCommand);
                    return result;
                }

                if (_deviceState == States.COMMAND_STATE)
                {
                    result.SetResultCode((short)ReturnCode.ReturnCodeBusyToOtherRequest);
                    return result;
                }

                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((int)CommandID.CommandIDGetSupportedLocales)));

                if (kposResponse != null)
                {
                    CheckAndSetResultCode(result, kposResponse.RawResult);
                    // The locale byte is read only after the mapped code is ReturnCodeSuccess.
                    if (result.GetResultCode() == (int)ReturnCode.ReturnCodeSuccess)
                    {
                        byte[] dataBuf = kposResponse.RawResult;

                        // Four bytes past the data field must be present even though only the
                        // first is read. A shorter reply becomes ReturnCodeFail, and a null
                        // RawResult throws here and is caught as ReturnCodeFail.
                        if (dataBuf.Length < (int)POSOffset.DataField + 4)
                        {
                            result.SetResultCode((short)ReturnCode.ReturnCodeFail);
                            return result;
                        }

                        // The locale byte is the first byte of the data field.
                        int nDataOffset = (int)POSOffset.DataField;
                        byte data = dataBuf[nDataOffset++];

                        // The raw byte is stored as is. No decoding into individual locales
                        // happens in this method.
                        result.SetSupportedLocales(data);
                    }
                }
            }
            catch (Exception)
            {
                // Any exception from sending or parsing ends with ReturnCodeFail on the returned
                // result.
                result.SetResultCode((short)ReturnCode.ReturnCodeFail);
            }

            return result;
        }

        /// <summary>
        /// Sets the message to be displayed by line number on the terminal along with the language font and the timeout
        /// [ResultCode]
        /// ReturnCode.ReturnCodeSuccess
        /// ReturnCode.ReturnCodeNotSupportedCommand
        /// ReturnCode.ReturnCodeBusyToOtherRequest
        /// ReturnCode.ReturnCodeInvalidParameter
        /// ReturnCode.ReturnCodeFail
        /// [Attribute]
        /// string      line1Message - Message to be displayed on line 1
        /// string      line2Message - Message to be displayed on line 2
        /// string      line3Message - Message to be displayed on line 3
        /// string      line4Message - Message to be displayed on line 4
        /// KPOSLocale  locale       - Language font to be displayed on the terminal
        /// short       timeout      - 2 byte value
        /// - 0xFFFF : No Time Out\n
        /// - 0x0001 ~ 0xFF : Time Out(1 sec. ~ 255 sec.)
        /// </summary>
        /// <param name="line1Message"> Message to be displayed on line 1</param>
        /// <param name="line2Message"> Message to be displayed on line 2</param>
        /// <param name="line3Message"> Message to be displayed on line 3</param>
        /// <param name="line4Message"> Message to be displayed on line 4</param>
        /// <param name="locale"> Language font to be displayed on the terminal</param>
        /// <param name="timeout">
        /// - 0xFFFF : No Time Out\n
        /// - 0x0001 ~ 0xFF : Time Out(1 sec. ~ 255 sec.)
        /// </param>
        /// <returns>ReturnCode</returns>
        public int SetDisplayMessage_POS(string line1Message, string line2Message, string line3Message, string line4Message, KPOSLocale locale, short timeout)
        {
            // Stays ReturnCodeInternalError only if ExecCommand_POS returns null. Exceptions, for
            // example from an unknown encoding name, end in ReturnCodeFail below.
            int nReturnCode = (int)ReturnCode.ReturnCodeInternalError;

            try
            {
                if (!_isKPOSDevice)
                    return (int)ReturnCode.ReturnCodeNotSupportedCommand;

                if (_deviceState == States.COMMAND_STATE)
                    return (int)ReturnCode.ReturnCodeBusyToOtherRequest;

                // The layout is 2 timeout bytes, 1 locale ID byte, then four slots of one length
                // byte plus 13 text bytes: 2 + 1 + 4 × 14 = 59. The writes below step by
                // MAX_MESSAGE_LENGTH per slot, so this size matches the layout only while that
                // constant is 13.
                int nParameterSize = 2 + 1 + 4 * (1 + 13); // 59 byte
                byte[] param = new byte[nParameterSize];

                int nMaxLineTextSize = KPOSConstants.MAX_MESSAGE_LENGTH;
                // Empty arrays stand for blank lines. Their length byte is sent as 0, and their
                // slot keeps the zeros of the fresh buffer.
                byte[] bLine1 = new byte[0];
                byte[] bLine2 = new byte[0];
                byte[] bLine3 = new byte[0];
                byte[] bLine4 = new byte[0];

                // A null locale falls back to English for both the ID byte and the text encoding.
                if (locale == null)
                    locale = KPOSLocale.ENGLISH;

                // The locale supplies an encoding name, and Encoding.GetEncoding resolves it for
                // each non-empty line. An unknown name throws, and the method returns
                // ReturnCodeFail.
                string encoding = locale.GetEncoding();

                if (!string.IsNullOrEmpty(line1Message))
                {
                    // Truncation counts characters, and the encoded line is then trimmed to the
                    // whole characters that fit in the 13-byte slot.
                    if (line1Message.Length > nMaxLineTextSize)
                        line1Message = line1Message.Substring(0, nMaxLineTextSize);

                    // A 20-character line is first cut to MAX_MESSAGE_LENGTH characters. If its
                    // encoding is still longer than that many bytes, whole characters are dropped
                    // from the end until it fits.
                    bLine1 = GetBytesWithinLimit(Encoding.GetEncoding(encoding), line1Message, nMaxLineTextSize);
                }

                if (!string.IsNullOrEmpty(line2Message))
                {
                    if (line2Message.Length > nMaxLineTextSize)
                        line2Message = line2Message.Substring(0, nMaxLineTextSize);

                    bLine2 = GetBytesWithinLimit(Encoding.GetEncoding(encoding), line2Message, nMaxLineTextSize);
                }

                if (!string.IsNullOrEmpty(line3Message))
                {
                    if (line3Message.Length > nMaxLineTextSize)
                        line3Message = line3Message.Substring(0, nMaxLineTextSize);

                    bLine3 = GetBytesWithinLimit(Encoding.GetEncoding(encoding), line3Message, nMaxLineTextSize);
                }

                if (!string.IsNullOrEmpty(line4Message))
                {
                    if (line4Message.Length > nMaxLineTextSize)
                        line4Message = line4Message.Substring(0, nMaxLineTextSize);

                    bLine4 = GetBytesWithinLimit(Encoding.GetEncoding(encoding), line4Message, nMaxLineTextSize);
                }

                int nIndex = 0;
                // The timeout is written high byte first, so 30 goes out as 00 1E. Passing
                // unchecked((short)0xFFFF), which is -1, gives FF FF because each shifted value is
                // masked to one byte.
                param[nIndex++] = (byte)((timeout >> 8) & 0xff);
                param[nIndex++] = (byte)(timeout & 0xff);
                param[nIndex++] = locale.GetId(); // 1 byte Language ID
                // Each slot gets the actual encoded length first, then the text copied right after
                // it. The index then jumps a full slot, leaving unused bytes as zeros. For
                // example, OK in a one-byte encoding gives 02, the two letters and eleven zero
                // bytes.
                param[nIndex++] = (byte)((bLine1.Length) & 0xff);
                Buffer.BlockCopy(bLine1, 0, param, nIndex, bLine1.Length);
                nIndex += nMaxLineTextSize;
                param[nIndex++] = (byte)((bLine2.Length) & 0xff);
                Buffer.BlockCopy(bLine2, 0, param, nIndex, bLine2.Length);
                nIndex += nMaxLineTextSize;
                param[nIndex++] = (byte)((bLine3.Length) & 0xff);
                Buffer.BlockCopy(bLine3, 0, param, nIndex, bLine3.Length);
                nIndex += nMaxLineTextSize;
                param[nIndex++] = (byte)((bLine4.Length) & 0xff);
                Buffer.BlockCopy(bLine4, 0, param, nIndex, bLine4.Length);
                nIndex += nMaxLineTextSize;

                // Only the result code is taken from the reply.
                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((int)CommandID.CommandIDSetDisplayMessage), param));
                if (kposResponse != null)
                {
                    KPOSResult result = new KPOSResult();
                    CheckAndSetResultCode(result, kposResponse.RawResult);
                    nReturnCode = result.GetResultCode();
                }

                return nReturnCode;
            }
            catch (Exception)
            {
            }

            nReturnCode = (int)ReturnCode.ReturnCodeFail;
            return nReturnCode;
        }

        // Encodes the text, dropping trailing characters until it fits in maxBytes.
        private static byte[] GetBytesWithinLimit(Encoding encoding, string text, int maxBytes)
        {
            // Every call site passes a non-null, non-empty string, so text is never null here.
            byte[] bytes = encoding.GetBytes(text);
            // Re-encodes after every cut, so the limit holds for encodings with variable-width
            // characters. With an encoding that gives two bytes per character, 13 such characters
            // (26 bytes) shrink to 6 characters (12 bytes) after seven passes. If the text
            // empties, the loop stops and returns the encoding of the empty string.
            while (bytes.Length > maxBytes && text.Length > 0)
            {
                // A trailing low surrogate preceded by a high surrogate is removed together with
                // it. This keeps a character outside the Basic Multilingual Plane from being split
                // into a lone surrogate.
                int cut = (text.Length > 1 && char.IsLowSurrogate(text[text.Length - 1]) && char.IsHighSurrogate(text[text.Length - 2])) ? 2 : 1;
                text = text.Substring(0, text.Length - cut);
                bytes = encoding.GetBytes(text);
            }
            return bytes;
        }
        
        /// <summary>
        /// Sends a keypad prompt whose four display lines are given as two-byte IDs, not text, in a
        /// 16-byte parameter. The layout is the timeout (2 bytes), the locale ID (1), four
        /// big-endian line IDs (8), then keypad type, mask flag, input line, alignment and maximum
        /// digits (1 byte each). It uses a different command ID from the text overload.
        /// </summary>
        public int SetDisplayMessageAndReadKeypad_POS(Int16 line1Id, Int16 line2Id, Int16 line3Id, Int16 line4Id, KPOSLocale locale, Int16 keypadType, bool enableMask, Int16 keyInputLineNumber, KPOSAlign keyInputAlign, Int16 maxDigit, Int16 timeout)
        {
            int nReturnCode = (int)ReturnCode.ReturnCodeInternalError;

            try
            {
                if (!_isKPOSDevice)
                    return (int)ReturnCode.ReturnCodeNotSupportedCommand;

                // Parameter checks come before the busy check, so a bad argument is reported as
                // InvalidParameter even while another command is running. Only the plain-text and
                // masked-numeric keypad types are accepted.
                if (keypadType != (int)KeypadType.KeypadTypePlainText && keypadType != (int)KeypadType.KeypadTypeMaskedNumeric)
                    return (int)ReturnCode.ReturnCodeInvalidParameter; // INVALID_PARAMETER

                // The input line must be one of the four display lines, 1 to 4.
                if (keyInputLineNumber < 1 || keyInputLineNumber > 4)
                    return (int)ReturnCode.ReturnCodeInvalidParameter; // INVALID_PARAMETER

                // maxDigit must be between 1 and 13. This keeps the value within the byte written
                // for it below.
                if (maxDigit < 1 || maxDigit > 13)
                    return (int)ReturnCode.ReturnCodeInvalidParameter; // INVALID_PARAMETER

                if (_deviceState == States.COMMAND_STATE)
                    return (int)ReturnCode.ReturnCodeBusyToOtherRequest;

                byte[] param = new byte[2 + 1 + 2 * 4 + 1 + 1 + 1 + 1 + 1]; // 16 byte

                // Only the locale's ID byte is used here; no text is encoded in this overload.
                if (locale == null)
                    locale = KPOSLocale.ENGLISH;

                int nIndex = 0;
                param[nIndex++] = (byte)((timeout >> 8) & 0xff);
                param[nIndex++] = (byte)(timeout & 0xff);
                param[nIndex++] = locale.GetId();
                // Line IDs go out high byte first, so ID 0x0105 becomes 01 05.
                param[nIndex++] = (byte)((line1Id >> 8) & 0xff);
                param[nIndex++] = (byte)(line1Id & 0xff);
                param[nIndex++] = (byte)((line2Id >> 8) & 0xff);
                param[nIndex++] = (byte)(line2Id & 0xff);
                param[nIndex++] = (byte)((line3Id >> 8) & 0xff);
                param[nIndex++] = (byte)(line3Id & 0xff);
                param[nIndex++] = (byte)((line4Id >> 8) & 0xff);
                param[nIndex++] = (byte)(line4Id & 0xff);
                param[nIndex++] = (byte)(keypadType & 0xff);
                // The mask flag is sent as 1 or 0 independently of keypadType, which is also sent.
                param[nIndex++] = (byte)(enableMask == true ? 1 : 0);
                param[nIndex++] = (byte)(keyInputLineNumber & 0xff);
                // keyInputAlign supplies its own byte through GetValue. Unlike locale, it gets no
                // default when null.
                param[nIndex++] = keyInputAlign.GetValue();
                param[nIndex++] = (byte)(maxDigit & 0xff);

                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((int)CommandID.CommandIDSetDisplayMessageAndReadKeypadId), param));
                if (kposResponse != null)
                {
                    KPOSResult result = new KPOSResult();
                    CheckAndSetResultCode(result, kposResponse.RawResult);
                    nReturnCode = result.GetResultCode();
                }

                return nReturnCode;
            }
            catch (Exception)
            {
            }

            nReturnCode = (int)ReturnCode.ReturnCodeFail;
            return nReturnCode;
        }

        /// <summary>
        /// Uses the same prompt fields and validation as the ID overload. Here the four lines are
        /// text, encoded with the locale's encoding into fixed slots, and the parameter is sent
        /// under its own command ID.
        /// </summary>
        public int SetDisplayMessageAndReadKeypad_POS(String line1Message, String line2Message, String line3Message, String line4Message, KPOSLocale locale, Int16 keypadType, bool enableMask, Int16 keyInputLineNumber, KPOSAlign keyInputAlign, Int16 maxDigit, Int16 timeout)
        {
            int nReturnCode = (int)ReturnCode.ReturnCodeInternalError;

            try
            {
                if (!_isKPOSDevice)
                    return (int)ReturnCode.ReturnCodeNotSupportedCommand;

                if (keypadType != (int)KeypadType.KeypadTypePlainText && keypadType != (int)KeypadType.KeypadTypeMaskedNumeric)
                    return (int)ReturnCode.ReturnCodeInvalidParameter; // INVALID_PARAMETER

                if (keyInputLineNumber < 1 || keyInputLineNumber > 4)
                    return (int)ReturnCode.ReturnCodeInvalidParameter; // INVALID_PARAMETER

                if (maxDigit < 1 || maxDigit > 13)
                    return (int)ReturnCode.ReturnCodeInvalidParameter; // INVALID_PARAMETER

                if (_deviceState == States.COMMAND_STATE)
                    return (int)ReturnCode.ReturnCodeBusyToOtherRequest;

                // The size is 2 timeout + 1 locale + 4 length bytes + 4 × 13 text bytes + 5 keypad
                // bytes = 64. As in SetDisplayMessage_POS, the arithmetic uses a slot width of 13
                // while the writes step by MAX_MESSAGE_LENGTH.
                int nParameterSize = 2 + 1 + 4 + 13 * 4 + 1 + 1 + 1 + 1 + 1; // 64 byte
                byte[] param = new byte[nParameterSize];

                int nMaxLineTextSize = KPOSConstants.MAX_MESSAGE_LENGTH;
                byte[] bLine1 = new byte[0];
                byte[] bLine2 = new byte[0];
                byte[] bLine3 = new byte[0];
                byte[] bLine4 = new byte[0];

                if (locale == null)
                    locale = KPOSLocale.ENGLISH;

                string encoding = locale.GetEncoding();

                // Null or empty lines keep their zero-length arrays and are sent as a 0 length
                // with a blank slot.
                if (!string.IsNullOrEmpty(line1Message))
                {
                    if (line1Message.Length > nMaxLineTextSize)
                        line1Message = line1Message.Substring(0, nMaxLineTextSize);

                    bLine1 = GetBytesWithinLimit(Encoding.GetEncoding(encoding), line1Message, nMaxLineTextSize);
                }

                if (!string.IsNullOrEmpty(line2Message))
                {
                    if (line2Message.Length > nMaxLineTextSize)
                        line2Message = line2Message.Substring(0, nMaxLineTextSize);

                    bLine2 = GetBytesWithinLimit(Encoding.GetEncoding(encoding), line2Message, nMaxLineTextSize);
                }

                if (!string.IsNullOrEmpty(line3Message))
                {
                    if (line3Message.Length > nMaxLineTextSize)
                        line3Message = line3Message.Substring(0, nMaxLineTextSize);

                    bLine3 = GetBytesWithinLimit(Encoding.GetEncoding(encoding), line3Message, nMaxLineTextSize);
                }

                if (!string.IsNullOrEmpty(line4Message))
                {
                    if (line4Message.Length > nMaxLineTextSize)
                        line4Message = line4Message.Substring(0, nMaxLineTextSize);

                    bLine4 = GetBytesWithinLimit(Encoding.GetEncoding(encoding), line4Message, nMaxLineTextSize);
                }

                int nIndex = 0;
                param[nIndex++] = (byte)((timeout >> 8) & 0xff);
                param[nIndex++] = (byte)(timeout & 0xff);
                param[nIndex++] = locale.GetId();
                // Each line is a length byte followed by its slot, in the same form as
                // SetDisplayMessage_POS.
                param[nIndex++] = (byte)((bLine1.Length) & 0xff);
                Buffer.BlockCopy(bLine1, 0, param, nIndex, bLine1.Length);
                nIndex += nMaxLineTextSize;
                param[nIndex++] = (byte)((bLine2.Length) & 0xff);
                Buffer.BlockCopy(bLine2, 0, param, nIndex, bLine2.Length);
                nIndex += nMaxLineTextSize;
                param[nIndex++] = (byte)((bLine3.Length) & 0xff);
                Buffer.BlockCopy(bLine3, 0, param, nIndex, bLine3.Length);
                nIndex += nMaxLineTextSize;
                param[nIndex++] = (byte)((bLine4.Length) & 0xff);
                Buffer.BlockCopy(bLine4, 0, param, nIndex, bLine4.Length);
                nIndex += nMaxLineTextSize;
                // The keypad fields follow the fourth slot, in the same order as in the ID
                // overload.
                param[nIndex++] = (byte)(keypadType & 0xff);
                param[nIndex++] = (byte)(enableMask == true ? 1 : 0);
                param[nIndex++] = (byte)(keyInputLineNumber & 0xff);
                param[nIndex++] = keyInputAlign.GetValue();
                param[nIndex++] = (byte)(maxDigit & 0xff);

                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((int)CommandID.CommandIDSetDisplayMessageAndReadKeypad), param));
                if (kposResponse != null)
                {
                    KPOSResult result = new KPOSResult();
                    CheckAndSetResultCode(result, kposResponse.RawResult);
                    nReturnCode = result.GetResultCode();
                }

                return nReturnCode;
            }
            catch (Exception)
            {
            }

            nReturnCode = (int)ReturnCode.ReturnCodeFail;
            return nReturnCode;
        }

        /// <summary>
        /// <para>This command provides the ability to send a message to be printed/displayed on the terminal</para>
        /// [ResultCode]
        /// ReturnCode.ReturnCodeSuccess
        /// ReturnCode.ReturnCodeNotSupportedCommand
        /// ReturnCode.ReturnCodeBusyToOtherRequest
        /// ReturnCode.ReturnCodeInvalidParameter
        /// ReturnCode.ReturnCodeFail
        /// </summary>
        /// <param name="line1Message">Message to be displayed on line 1</param>
        /// <param name="line2Message">Message to be displayed on line 2</param>
        /// <param name="line3Message">Message to be displayed on line 3</param>
        /// <param name="locale">The language font to be displayed on the terminal</param>
        /// <param name="firstItemLineNumber">First line of the items to be displayed</param>
        /// <param name="items">List of items to be displayed</param>
        /// <param name="timeout">
        /// - 0xFFFF : No Time Out
        /// - 0x0001 ~ 0xFF : Time Out(1 sec. ~ 255 sec.)
        /// </param>
        /// <returns>int</returns>
        public int SetDisplayMessageAndSelectItem_POS(String line1Message, String line2Message, String line3Message, KPOSLocale locale, Int16 firstItemLineNumber, String[] items, Int16 timeout)
        {
            int nReturnCode = (int)ReturnCode.ReturnCodeInternalError;

            try
            {
                if (!_isKPOSDevice)
                    return (int)ReturnCode.ReturnCodeNotSupportedCommand;

                // These checks run before the busy check. The first item line must be 1 to 4, and
                // at least one item is required.
                if (firstItemLineNumber < 1 || firstItemLineNumber > 4)
                    return (int)ReturnCode.ReturnCodeInvalidParameter; // INVALID_PARAMETER

                if (items == null || items.Length < 1)
                    return (int)ReturnCode.ReturnCodeInvalidParameter; // INVALID_PARAMETER

                if (_deviceState == States.COMMAND_STATE)
                    return (int)ReturnCode.ReturnCodeBusyToOtherRequest;

                // Items beyond MAX_ITEM_COUNT are dropped, so this counts the bytes of at most
                // that many 13-byte item slots.
                int nSendItemNum = 0;
                if (items.Length > KPOSConstants.MAX_ITEM_COUNT)
                    nSendItemNum = KPOSConstants.MAX_ITEM_COUNT * 13;
                else
                    nSendItemNum = items.Length * 13;

                // The size is 2 timeout + 1 locale + three header lines of 1 length byte and 13
                // text bytes + 1 first-line byte + 1 item-count byte + the item slots. Three items
                // give 2 + 1 + 42 + 2 + 39 = 86 bytes.
                int nParameterSize = 2 + 1 + 3 * (1 + 13) + 2 + nSendItemNum;
                byte[] param = new byte[nParameterSize];

                int nMaxLineTextSize = KPOSConstants.MAX_MESSAGE_LENGTH;
                byte[] bLine1 = new byte[0];
                byte[] bLine2 = new byte[0];
                byte[] bLine3 = new byte[0];

                if (locale == null)
                    locale = KPOSLocale.ENGLISH;

                string encoding = locale.GetEncoding();

                if (!string.IsNullOrEmpty(line1Message))
                {
                    if (line1Message.Length > nMaxLineTextSize)
                        line1Message = line1Message.Substring(0, nMaxLineTextSize);

                    bLine1 = GetBytesWithinLimit(Encoding.GetEncoding(encoding), line1Message, nMaxLineTextSize);
                }

                if (!string.IsNullOrEmpty(line2Message))
                {
                    if (line2Message.Length > nMaxLineTextSize)
                        line2Message = line2Message.Substring(0, nMaxLineTextSize);

                    bLine2 = GetBytesWithinLimit(Encoding.GetEncoding(encoding), line2Message, nMaxLineTextSize);
                }

                if (!string.IsNullOrEmpty(line3Message))
                {
                    if (line3Message.Length > nMaxLineTextSize)
                        line3Message = line3Message.Substring(0, nMaxLineTextSize);

                    bLine3 = GetBytesWithinLimit(Encoding.GetEncoding(encoding), line3Message, nMaxLineTextSize);
                }

                // The header layout matches SetDisplayMessage_POS, but with three lines instead of
                // four.
                int nIndex = 0;
                param[nIndex++] = (byte)((timeout >> 8) & 0xff);
                param[nIndex++] = (byte)(timeout & 0xff);
                param[nIndex++] = locale.GetId();
                param[nIndex++] = (byte)((bLine1.Length) & 0xff);
                Buffer.BlockCopy(bLine1, 0, param, nIndex, bLine1.Length);
                nIndex += nMaxLineTextSize;
                param[nIndex++] = (byte)((bLine2.Length) & 0xff);
                Buffer.BlockCopy(bLine2, 0, param, nIndex, bLine2.Length);
                nIndex += nMaxLineTextSize;
                param[nIndex++] = (byte)((bLine3.Length) & 0xff);
                Buffer.BlockCopy(bLine3, 0, param, nIndex, bLine3.Length);
                nIndex += nMaxLineTextSize;
                param[nIndex++] = (byte)(firstItemLineNumber & 0xff);
                // The count byte is the number of items actually sent, capped at MAX_ITEM_COUNT,
                // so it agrees with the slots the loop below fills.
                param[nIndex++] = (byte)((items.Length > KPOSConstants.MAX_ITEM_COUNT ? KPOSConstants.MAX_ITEM_COUNT : items.Length) & 0xff);

                // Items carry no length byte. Each one fills a fixed slot, padded with zeros when
                // its encoding is shorter, and a null or empty item sends a slot of all zeros.
                int TotalItemNumInCommand = 0;
                foreach (string item in items)
                {
                    string strItem = item;
                    // The default is a zero-filled, slot-sized array, used as is for null or empty
                    // items.
                    byte[] bItem = new byte[nMaxLineTextSize];
                    if (!string.IsNullOrEmpty(strItem))
                    {
                        if (strItem.Length > nMaxLineTextSize)
                            strItem = strItem.Substring(0, nMaxLineTextSize);

                        bItem = GetBytesWithinLimit(Encoding.GetEncoding(encoding), strItem, nMaxLineTextSize);
                    }

                    // Copies only the encoded bytes; the rest of the slot keeps the zeros of the
                    // fresh buffer, and the index still advances a whole slot.
                    Buffer.BlockCopy(bItem, 0, param, nIndex, bItem.Length);
                    nIndex += nMaxLineTextSize;
                    TotalItemNumInCommand++;

                    // Stops after MAX_ITEM_COUNT slots, so the writes stay within the buffer sized
                    // for the capped count.
                    if (TotalItemNumInCommand >= KPOSConstants.MAX_ITEM_COUNT)
                    {
                        break;
                    }
                }

                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((int)CommandID.CommandIDSetDisplayMessageAndSelectItem), param));
                if (kposResponse != null)
                {
                    KPOSResult result = new KPOSResult();
                    CheckAndSetResultCode(result, kposResponse.RawResult);
                    nReturnCode = result.GetResultCode();
                }

                return nReturnCode;
            }
            catch (Exception)
            {
            }

            nReturnCode = (int)ReturnCode.ReturnCodeFail;
            return nReturnCode;
        }

        /// <summary>
        /// Sends the clear-display command without parameters and returns only the device's result
        /// code.
        /// </summary>
        public int ClearDisplayAndCancelKeypad_POS()
        {
            int nReturnCode = (int)ReturnCode.ReturnCodeInternalError;

            try
            {
                if (!_isKPOSDevice)
                    return (int)ReturnCode.ReturnCodeNotSupportedCommand;

                if (_deviceState == States.COMMAND_STATE)
                    return (int)ReturnCode.ReturnCodeBusyToOtherRequest;

                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((int)CommandID.CommandIDClearDisplayAndCancelKeypad)));
                if (kposResponse != null)
                {
                    KPOSResult result = new KPOSResult();
                    CheckAndSetResultCode(result, kposResponse.RawResult);
                    nReturnCode = result.GetResultCode();
                }

                return nReturnCode;
            }
            catch (Exception)
            {
            }

            nReturnCode = (int)ReturnCode.ReturnCodeFail;
            return nReturnCode;
        }

        /// <summary>
        /// Sends its command ID with no parameters and returns only the result code.
        /// ClearContactConfigurationApplicationAndTerminalOnly_POS uses a separate command ID.
        /// </summary>
        private int ClearContactConfigurationAll_POS()
        {
            int nReturnCode = (int)ReturnCode.ReturnCodeInternalError;

            try
            {
                if (!_isKPOSDevice)
                    return (int)ReturnCode.ReturnCodeNotSupportedCommand;

                if (_deviceState == States.COMMAND_STATE)
                    return (int)ReturnCode.ReturnCodeBusyToOtherRequest;

                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((int)CommandID.CommandIDClearContactConfigurationAll)));
                if (kposResponse != null)
                {
                    KPOSResult result = new KPOSResult();
                    CheckAndSetResultCode(result, kposResponse.RawResult);
                    nReturnCode = result.GetResultCode();
                }

                return nReturnCode;
            }
            catch (Exception)
            {
            }

            nReturnCode = (int)ReturnCode.ReturnCodeFail;
            return nReturnCode;
        }
        /// <summary>
        /// Forwards data unchanged as the whole parameter. Only null and a length below 4 are
        /// rejected, and that check follows the busy check, so a busy device reports Busy even for
        /// bad data.
        /// </summary>
        private int StoreContactTerminalConfiguration_POS(byte[] data)
        {
            int nReturnCode = (int)ReturnCode.ReturnCodeInternalError;

            try
            {
                if (!_isKPOSDevice)
                    return (int)ReturnCode.ReturnCodeNotSupportedCommand;

                if (_deviceState == States.COMMAND_STATE)
                    return (int)ReturnCode.ReturnCodeBusyToOtherRequest;

                // The content of data is not inspected; only its presence and minimum length are
                // checked.
                if (data == null || data.Length < 4)
                    return (int)ReturnCode.ReturnCodeInvalidParameter;

                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((int)CommandID.CommandIDStoreContactTerminalConfiguration), data));
                if (kposResponse != null)
                {
                    KPOSResult result = new KPOSResult();
                    CheckAndSetResultCode(result, kposResponse.RawResult);
                    nReturnCode = result.GetResultCode();
                }

                return nReturnCode;
            }
            catch (Exception)
            {
            }

            nReturnCode = (int)ReturnCode.ReturnCodeFail;
            return nReturnCode;
        }
        /// <summary>
        /// Passes data through as is after requiring at least 7 bytes (1 + 6).
        /// </summary>
        private int StoreContactApplicationConfiguration_POS(byte[] data)
        {
            int nReturnCode = (int)ReturnCode.ReturnCodeInternalError;

            try
            {
                if (!_isKPOSDevice)
                    return (int)ReturnCode.ReturnCodeNotSupportedCommand;

                if (_deviceState == States.COMMAND_STATE)
                    return (int)ReturnCode.ReturnCodeBusyToOtherRequest;

                if (data == null || data.Length < (1 + 6))
                    return (int)ReturnCode.ReturnCodeInvalidParameter;

                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((int)CommandID.CommandIDStoreContactApplicationConfiguration), data));
                if (kposResponse != null)
                {
                    KPOSResult result = new KPOSResult();
                    CheckAndSetResultCode(result, kposResponse.RawResult);
                    nReturnCode = result.GetResultCode();
                }

                return nReturnCode;
            }
            catch (Exception)
            {
            }

            nReturnCode = (int)ReturnCode.ReturnCodeFail;
            return nReturnCode;
        }
        /// <summary>
        /// Requires at least 32 bytes and sends them untouched under the contact CAPK command ID.
        /// </summary>
        private int StoreContactEMVCAPK_POS(byte[] data)
        {
            int nReturnCode = (int)ReturnCode.ReturnCodeInternalError;

            try
            {
                if (!_isKPOSDevice)
                    return (int)ReturnCode.ReturnCodeNotSupportedCommand;

                if (_deviceState == States.COMMAND_STATE)
                    return (int)ReturnCode.ReturnCodeBusyToOtherRequest;

                if (data == null || data.Length < 32)
                    return (int)ReturnCode.ReturnCodeInvalidParameter;

                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((int)CommandID.CommandIDStoreContactEMVCAPK), data));
                if (kposResponse != null)
                {
                    KPOSResult result = new KPOSResult();
                    CheckAndSetResultCode(result, kposResponse.RawResult);
                    nReturnCode = result.GetResultCode();
                }

                return nReturnCode;
            }
            catch (Exception)
            {
            }

            nReturnCode = (int)ReturnCode.ReturnCodeFail;
            return nReturnCode;
        }
        /// <summary>
        /// Requires at least 10 bytes and forwards them unchanged.
        /// </summary>
        private int StoreContactEMVRevokedCAPK_POS(byte[] data)
        {
            int nReturnCode = (int)ReturnCode.ReturnCodeInternalError;

            try
            {
                if (!_isKPOSDevice)
                    return (int)ReturnCode.ReturnCodeNotSupportedCommand;

                if (_deviceState == States.COMMAND_STATE)
                    return (int)ReturnCode.ReturnCodeBusyToOtherRequest;

                if (data == null || data.Length < 10)
                    return (int)ReturnCode.ReturnCodeInvalidParameter;

                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((int)CommandID.CommandIDStoreContactEMVRevokedCAPK), data));
                if (kposResponse != null)
                {
                    KPOSResult result = new KPOSResult();
                    CheckAndSetResultCode(result, kposResponse.RawResult);
                    nReturnCode = result.GetResultCode();
                }

                return nReturnCode;
            }
            catch (Exception)
            {
            }

            nReturnCode = (int)ReturnCode.ReturnCodeFail;
            return nReturnCode;
        }
        /// <summary>
        /// Requires at least 11 bytes and forwards them unchanged.
        /// </summary>
        private int StoreExceptionFile_POS(byte[] data)
        {
            int nReturnCode = (int)ReturnCode.ReturnCodeInternalError;

            try
            {
                if (!_isKPOSDevice)
                    return (int)ReturnCode.ReturnCodeNotSupportedCommand;

                if (_deviceState == States.COMMAND_STATE)
                    return (int)ReturnCode.ReturnCodeBusyToOtherRequest;

                if (data == null || data.Length < 11)
                    return (int)ReturnCode.ReturnCodeInvalidParameter;

                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((int)CommandID.CommandIDStoreExceptionFile), data));
                if (kposResponse != null)
                {
                    KPOSResult result = new KPOSResult();
                    CheckAndSetResultCode(result, kposResponse.RawResult);
                    nReturnCode = result.GetResultCode();
                }

                return nReturnCode;
            }
            catch (Exception)
            {
            }

            nReturnCode = (int)ReturnCode.ReturnCodeFail;
            return nReturnCode;
        }
        /// <summary>
        /// Accepts any non-empty buffer and forwards it unchanged.
        /// </summary>
        private int StoreContactlessConfiguration_POS(byte[] data)
        {
            int nReturnCode = (int)ReturnCode.ReturnCodeInternalError;

            try
            {
                if (!_isKPOSDevice)
                    return (int)ReturnCode.ReturnCodeNotSupportedCommand;

                if (_deviceState == States.COMMAND_STATE)
                    return (int)ReturnCode.ReturnCodeBusyToOtherRequest;

                if (data == null || data.Length < 1)
                    return (int)ReturnCode.ReturnCodeInvalidParameter;

                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((int)CommandID.CommandIDStoreContactlessConfiguration), data));
                if (kposResponse != null)
                {
                    KPOSResult result = new KPOSResult();
                    CheckAndSetResultCode(result, kposResponse.RawResult);
                    nReturnCode = result.GetResultCode();
                }

                return nReturnCode;
            }
            catch (Exception)
            {
            }

            nReturnCode = (int)ReturnCode.ReturnCodeFail;
            return nReturnCode;
        }
        /// <summary>
        /// Has the same 32-byte minimum as StoreContactEMVCAPK_POS, but is sent under the
        /// contactless command ID.
        /// </summary>
        private int StoreContactlessEMVCAPK_POS(byte[] data)
        {
            int nReturnCode = (int)ReturnCode.ReturnCodeInternalError;

            try
            {
                if (!_isKPOSDevice)
                    return (int)ReturnCode.ReturnCodeNotSupportedCommand;

                if (_deviceState == States.COMMAND_STATE)
                    return (int)ReturnCode.ReturnCodeBusyToOtherRequest;

                if (data == null || data.Length < 32)
                    return (int)ReturnCode.ReturnCodeInvalidParameter;

                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((int)CommandID.CommandIDStoreContactlessEMVCAPK), data));
                if (kposResponse != null)
                {
                    KPOSResult result = new KPOSResult();
                    CheckAndSetResultCode(result, kposResponse.RawResult);
                    nReturnCode = result.GetResultCode();
                }

                return nReturnCode;
            }
            catch (Exception)
            {
            }

            nReturnCode = (int)ReturnCode.ReturnCodeFail;
            return nReturnCode;
        }
        /// <summary>
        /// StoreContactEMVRevokedCAPK_POS needs 10 bytes, but any non-empty buffer is accepted
        /// here.
        /// </summary>
        private int StoreContactlessEMVRevokedCAPK_POS(byte[] data)
        {
            int nReturnCode = (int)ReturnCode.ReturnCodeInternalError;

            try
            {
                if (!_isKPOSDevice)
                    return (int)ReturnCode.ReturnCodeNotSupportedCommand;

                if (_deviceState == States.COMMAND_STATE)
                    return (int)ReturnCode.ReturnCodeBusyToOtherRequest;

                if (data == null || data.Length < 1)
                    return (int)ReturnCode.ReturnCodeInvalidParameter;

                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((int)CommandID.CommandIDStoreContactlessEMVRevokedCAPK), data));
                if (kposResponse != null)
                {
                    KPOSResult result = new KPOSResult();
                    CheckAndSetResultCode(result, kposResponse.RawResult);
                    nReturnCode = result.GetResultCode();
                }

                return nReturnCode;
            }
            catch (Exception)
            {
            }

            nReturnCode = (int)ReturnCode.ReturnCodeFail;
            return nReturnCode;
        }
        /// <summary>
        /// Sends its command ID with no parameters and returns only the result code.
        /// </summary>
        private int ClearContactlessConfiguration_POS()
        {
            int nReturnCode = (int)ReturnCode.ReturnCodeInternalError;

            try
            {
                if (!_isKPOSDevice)
                    return (int)ReturnCode.ReturnCodeNotSupportedCommand;

                if (_deviceState == States.COMMAND_STATE)
                    return (int)ReturnCode.ReturnCodeBusyToOtherRequest;

                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((int)CommandID.CommandIDClearContactlessConfiguration)));
                if (kposResponse != null)
                {
                    KPOSResult result = new KPOSResult();
                    CheckAndSetResultCode(result, kposResponse.RawResult);
                    nReturnCode = result.GetResultCode();
                }

                return nReturnCode;
            }
            catch (Exception)
            {
            }

            nReturnCode = (int)ReturnCode.ReturnCodeFail;
            return nReturnCode;
        }
        /// <summary>
        /// Asks for a number of batch records and parses the reply as a count byte followed by that
        /// many records. Each record is a one-byte tag, a one-byte length and then the value.
        /// </summary>
        private KPOSResult GetEMVBatchData_POS(Int16 noOfEMVBatchData)
        {
            KPOSResult result = new KPOSResult();

            try
            {
                if (!_isKPOSDevice)
                {
                    result.SetResultCode((short)ReturnCode.ReturnCodeNotSupportedCommand);
                    return result;
                }

                if (_deviceState == States.COMMAND_STATE)
                {
                    result.SetResultCode((short)ReturnCode.ReturnCodeBusyToOtherRequest);
                    return result;
                }

                byte[] param = new byte[1]; // 1 byte
                // Only the low byte of the requested count is sent, so 256 becomes 0 and 300
                // becomes 44.
                param[0] = (byte)(noOfEMVBatchData & 0xff);

                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((int)CommandID.CommandIDGetEMVBatchData), param));

                if (kposResponse != null)
                {
                    // Records are parsed only when the mapped code is ReturnCodeSuccess. Any other
                    // code is returned with no list.
                    CheckAndSetResultCode(result, kposResponse.RawResult);
                    if (result.GetResultCode() == (int)ReturnCode.ReturnCodeSuccess)
                    {
                        byte[] dataBuf = kposResponse.RawResult;

                        if (dataBuf != null)
                        {
                            // Three bytes past the data field must exist, even when the count
                            // turns out to be zero. A shorter reply becomes ReturnCodeFail.
                            if (dataBuf.Length < (int)POSOffset.DataField + 3)
                            {
                                result.SetResultCode((short)ReturnCode.ReturnCodeFail);
                                return result;
                            }

                            int nDataOffset = (int)POSOffset.DataField;
                            // For example, data 02 9A 02 24 01 5F 01 09 gives two records: tag
                            // 0x9A with value 24 01, and tag 0x5F with value 09.
                            int nNumberOfRecords = dataBuf[nDataOffset++];

                            // A count of zero leaves the list unset instead of setting an empty
                            // one.
                            if (nNumberOfRecords > 0)
                            {
                                List<EMVBatchData> emvBatchData = new List<EMVBatchData>();
                                for (int i = 0; i < nNumberOfRecords; ++i)
                                {
                                    int nTag = 0;
                                    byte[] value = null;
                                    Int16 nValueSizeInByteOrder = 0;
                                    EMVBatchData emvBatchItem = null;
                                    // The tag and the length are one byte each, so a tag is 0 to
                                    // 255 and a value can be at most 255 bytes.
                                    nTag = dataBuf[nDataOffset++];
                                    nValueSizeInByteOrder = dataBuf[nDataOffset++];
                                    value = new byte[nValueSizeInByteOrder];
                                    // If a record runs past the end, the index read or BlockCopy
                                    // throws. The catch then sets ReturnCodeFail, and the partly
                                    // built list is lost because it is stored only after the loop.
                                    Buffer.BlockCopy(dataBuf, nDataOffset, value, 0, nValueSizeInByteOrder);
                                    nDataOffset += nValueSizeInByteOrder;

                                    emvBatchItem = new EMVBatchData(nTag, value, nValueSizeInByteOrder);
                                    emvBatchData.Add(emvBatchItem);
                                }
                                result.SetEMVBatchDataList(emvBatchData);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                result.SetResultCode((short)ReturnCode.ReturnCodeFail);
            }

            return result;
        }

        /// <summary>
        /// Sends its command ID with no parameters and returns only the result code.
        /// ClearContactConfigurationAll_POS uses a separate command ID.
        /// </summary>
        private int ClearContactConfigurationApplicationAndTerminalOnly_POS()
        {
            int nReturnCode = (int)ReturnCode.ReturnCodeInternalError;

            try
            {
                if (!_isKPOSDevice)
                    return (int)ReturnCode.ReturnCodeNotSupportedCommand;

                if (_deviceState == States.COMMAND_STATE)
                    return (int)ReturnCode.ReturnCodeBusyToOtherRequest;

                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((int)CommandID.CommandIDClearContactConfigurationApplicationAndTerminalOnly)));
                if (kposResponse != null)
                {
                    KPOSResult result = new KPOSResult();
                    CheckAndSetResultCode(result, kposResponse.RawResult);
                    nReturnCode = result.GetResultCode();
                }

                return nReturnCode;
            }
            catch (Exception)
            {
            }

            nReturnCode = (int)ReturnCode.ReturnCodeFail;
            return nReturnCode;
        }
        /// <summary>
        /// Reads two fixed 40-byte blocks from the data field of the reply. The first is stored
        /// through SetKernelChecksum and the second through SetConfigChecksum.
        /// </summary>
        private KPOSResult GetEMVContactChecksum_POS()
        {
            KPOSResult result = new KPOSResult();

            try
            {
                if (!_isKPOSDevice)
                {
                    result.SetResultCode((short)ReturnCode.ReturnCodeNotSupportedCommand);
                    return result;
                }

                if (_deviceState == States.COMMAND_STATE)
                {
                    result.SetResultCode((short)ReturnCode.ReturnCodeBusyToOtherRequest);
                    return result;
                }

                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((int)CommandID.CommandIDGetEMVContactChecksum)));

                if (kposResponse != null)
                {
                    // The checksums are read only when the mapped code is ReturnCodeSuccess.
                    CheckAndSetResultCode(result, kposResponse.RawResult);
                    if (result.GetResultCode() == (int)ReturnCode.ReturnCodeSuccess)
                    {
                        // Needs 82 bytes past the data field (2 × 40 + 2), and the last two of
                        // them are not read. A null RawResult also fails here instead of throwing.
                        if (kposResponse.RawResult == null || kposResponse.RawResult.Length < (int)POSOffset.DataField + 2 * 40 + 2)
                        {
                            result.SetResultCode((short)ReturnCode.ReturnCodeFail);
                            return result;
                        }

                        int nDataOffset = (int)POSOffset.DataField;
                        int nSizeOfEachChecksum = 40;
                        byte[] bufKernelsChecksum = new byte[nSizeOfEachChecksum];
                        // The first block covers data bytes 0 to 39, and the second covers bytes
                        // 40 to 79.
                        Buffer.BlockCopy(kposResponse.RawResult, nDataOffset, bufKernelsChecksum, 0, nSizeOfEachChecksum);
                        result.SetKernelChecksum(bufKernelsChecksum);
                        nDataOffset += nSizeOfEachChecksum;
                        byte[] bufConfigChecksum = new byte[nSizeOfEachChecksum];
                        Buffer.BlockCopy(kposResponse.RawResult, nDataOffset, bufConfigChecksum, 0, nSizeOfEachChecksum);
                        result.SetConfigChecksum(bufConfigChecksum);
                        nDataOffset += nSizeOfEachChecksum;
                    }
                }
            }
            catch (Exception)
            {
                result.SetResultCode((short)ReturnCode.ReturnCodeFail);
            }

            return result;
        }
        /// <summary>
        /// Sends its command ID with no parameters and returns only the result code.
        /// </summary>
        private int ClearExpiredTornLog_POS()
        {
            int nReturnCode = (int)ReturnCode.ReturnCodeInternalError;

            try
            {
                if (!_isKPOSDevice)
                    return (int)ReturnCode.ReturnCodeNotSupportedCommand;

                if (_deviceState == States.COMMAND_STATE)
                    return (int)ReturnCode.ReturnCodeBusyToOtherRequest;

                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((int)CommandID.CommandIDClearExpiredTornLog)));
                if (kposResponse != null)
                {
                    KPOSResult result = new KPOSResult();
                    CheckAndSetResultCode(result, kposResponse.RawResult);
                    nReturnCode = result.GetResultCode();
                }

                return nReturnCode;
            }
            catch (Exception)
            {
            }

            nReturnCode = (int)ReturnCode.ReturnCodeFail;
            return nReturnCode;
        }
        /// <summary>
        /// Parses a torn-log reply as one exception-handling code byte, a two-byte big-endian
        /// record length and the record, wrapped into a KPOSTornLog.
        /// </summary>
        private KPOSResult GetTornLog_POS()
        {
            KPOSResult result = new KPOSResult();

            try
            {
                if (!_isKPOSDevice)
                {
                    result.SetResultCode((short)ReturnCode.ReturnCodeNotSupportedCommand);
                    return result;
                }

                if (_deviceState == States.COMMAND_STATE)
                {
                    result.SetResultCode((short)ReturnCode.ReturnCodeBusyToOtherRequest);
                    return result;
                }

                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((int)CommandID.CommandIDGetTornLog)));

                if (kposResponse != null)
                {
                    CheckAndSetResultCode(result, kposResponse.RawResult);
                    if (result.GetResultCode() == (int)ReturnCode.ReturnCodeSuccess)
                    {
                        // At least five bytes past the data field are required. RawResult is not
                        // null-checked here, so a null one throws and ends in ReturnCodeFail.
                        if (kposResponse.RawResult.Length < (int)POSOffset.DataField + 5)
                        {
                            result.SetResultCode((short)ReturnCode.ReturnCodeFail);
                            return result;
                        }

                        int nDataOffset = (int)POSOffset.DataField;
                        Int16 ReturncodeExceptionHandling = 0;
                        int nTornRecordLength = 0;
                        byte[] tornRecord = null;
                        ReturncodeExceptionHandling = kposResponse.RawResult[nDataOffset];
                        nDataOffset++;
                        // Length bytes 00 10 give a 16-byte record. A record that runs past the
                        // reply throws in BlockCopy and fails the call.
                        nTornRecordLength = kposResponse.RawResult[nDataOffset];
                        nTornRecordLength <<= 8;
                        nDataOffset++;
                        nTornRecordLength |= kposResponse.RawResult[nDataOffset];
                        nDataOffset++;

                        tornRecord = new byte[nTornRecordLength];
                        Buffer.BlockCopy(kposResponse.RawResult, nDataOffset, tornRecord, 0, nTornRecordLength);
                        // Stores the code, the length and the record bytes together in one
                        // KPOSTornLog on the result.
                        result.SetKPOSTornLog(new KPOSTornLog(ReturncodeExceptionHandling, nTornRecordLength, tornRecord));
                    }
                }
            }
            catch (Exception)
            {
                result.SetResultCode((short)ReturnCode.ReturnCodeFail);
            }

            return result;
        }

        /// <summary>
        /// Sends its command ID with no parameters and returns only the result code.
        /// </summary>
        private int ClearAllTornLog_POS()
        {
            int nReturnCode = (int)ReturnCode.ReturnCodeInternalError;

            try
            {
                if (!_isKPOSDevice)
                    return (int)ReturnCode.ReturnCodeNotSupportedCommand;

                if (_deviceState == States.COMMAND_STATE)
                    return (int)ReturnCode.ReturnCodeBusyToOtherRequest;

                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((int)CommandID.CommandIDClearAllTornLog)));
                if (kposResponse != null)
                {
                    KPOSResult result = new KPOSResult();
                    CheckAndSetResultCode(result, kposResponse.RawResult);
                    nReturnCode = result.GetResultCode();
                }

                return nReturnCode;
            }
            catch (Exception)
            {
            }

            nReturnCode = (int)ReturnCode.ReturnCodeFail;
            return nReturnCode;
        }

        /// <summary>
        /// Uses the same two 40-byte checksum blocks and 82-byte minimum as
        /// GetEMVContactChecksum_POS, requested under a different command ID.
        /// </summary>
        private KPOSResult GetEMVContactlessPaypassChecksum_POS()
        {
            KPOSResult result = new KPOSResult();

            try
            {
                if (!_isKPOSDevice)
                {
                    result.SetResultCode((short)ReturnCode.ReturnCodeNotSupportedCommand);
                    return result;
                }

                if (_deviceState == States.COMMAND_STATE)
                {
                    result.SetResultCode((short)ReturnCode.ReturnCodeBusyToOtherRequest);
                    return result;
                }

                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray((int)CommandID.CommandIDGetEMVContactlessPaypassChecksum)));

                if (kposResponse != null)
                {
                    CheckAndSetResultCode(result, kposResponse.RawResult);
                    if (result.GetResultCode() == (int)ReturnCode.ReturnCodeSuccess)
                    {
                        // RawResult is not null-checked here, so a null reply throws and is caught
                        // as ReturnCodeFail.
                        if (kposResponse.RawResult.Length < (int)POSOffset.DataField + 2 * 40 + 2)
                        {
                            result.SetResultCode((short)ReturnCode.ReturnCodeFail);
                            return result;
                        }
                        
                        int nDataOffset = (int)POSOffset.DataField;
                        int nSizeOfEachChecksum = 40;
                        byte[] bufKernelsChecksum = new byte[nSizeOfEachChecksum];
                        // The first 40 bytes go to SetKernelChecksum and the next 40 to
                        // SetConfigChecksum, in the same order as the contact version.
                        Buffer.BlockCopy(kposResponse.RawResult, nDataOffset, bufKernelsChecksum, 0, nSizeOfEachChecksum);
                        result.SetKernelChecksum(bufKernelsChecksum);
                        nDataOffset += nSizeOfEachChecksum;
                        byte[] bufConfigChecksum = new byte[nSizeOfEachChecksum];
                        Buffer.BlockCopy(kposResponse.RawResult, nDataOffset, bufConfigChecksum, 0, nSizeOfEachChecksum);
                        result.SetConfigChecksum(bufConfigChecksum);
                        nDataOffset += nSizeOfEachChecksum;
                    }
                }
            }
            catch (Exception)
            {
                result.SetResultCode((short)ReturnCode.ReturnCodeFail);
            }

            return result;
        }
    }
}
