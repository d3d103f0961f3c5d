/*
 * Wraps payment-terminal commands as methods on the reader. Each method first checks that the
 * device is a KPOS terminal and that no other command is running, then builds a byte body and
 * sends it through ExecCommand_POS with a two-byte opcode. CheckAndSetResultCode turns each raw
 * response into a status code on a KPOSResult. Query methods go on to parse fixed fields, starting
 * at POSOffset.DataField, into setters on that result, while command methods return only the code
 * as an int. Multi-byte numbers in request bodies are written most significant byte first, and
 * exceptions raised inside the try blocks are reported as ERROR_CODE_RESPONSE_FAIL instead of
 * propagating.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace ElnoTra.KDC.SDK
{
    public partial class KDCReader : IKDCReader
    {
        /// <summary>
        /// Get Card Information of EMV
        /// </summary>
        /// <returns>On success KPOSResult will be set with additional card information and ERROR_NONE(0), otherwise ERROR value</returns>
        private KPOSResult GetEMVCardOptions_POS()
        {
            // The result object carries both the status code and any parsed field; every early
            // exit below returns it with only the code set.
            KPOSResult result = new KPOSResult();

            try
            {
                // Both guards run before anything is sent: a non-KPOS device is rejected first,
                // then a reader already in COMMAND_STATE. A call made while another command is
                // running therefore gets ERROR_CODE_IS_DOING_BUSY and the device is not contacted.
                if (!_isKPOSDevice)
                {
                    result.SetResultCode(ErrorCodes.ERROR_CODE_NOT_KPOS);
                    return result;
                }

                if (_deviceState == States.COMMAND_STATE)
                {
                    result.SetResultCode(ErrorCodes.ERROR_CODE_IS_DOING_BUSY);
                    return result;
                }

                // The opcode is sent as a 2-byte array built from the command code; the
                // terminal reads the command from those two bytes, not from the method name.
                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray(KPOSConstants.CMD_GET_EMV_CARD_OPTIONS)));

                // When ExecCommand_POS returns null, nothing below runs and the result goes back
                // without any code set by this method.
                if (kposResponse != null)
                {
                    // CheckAndSetResultCode derives the status from the raw frame, and fields are
                    // parsed only when it yields 0.
                    CheckAndSetResultCode(result, kposResponse.RawResult);
                    if (result.GetResultCode() == 0)
                    {
                        // The frame must be at least UHF_MAX_SLOT_NUM_RANGE bytes long before the
                        // data field is read; a shorter frame becomes ERROR_CODE_RESPONSE_FAIL
                        // even though the status code was 0.
                        if (kposResponse.RawResult.Length >= UHF_MAX_SLOT_NUM_RANGE)
                        {
                            int offset = (int)POSOffset.DataField;

                            // Only the first byte of the data field is used, and it is stored as
                            // the fallback condition value.
                            byte fallbackContition = kposResponse.RawResult[offset++];

                            result.SetFallbackCondition(fallbackContition);
                        }
                        else
                        {
                            result.SetResultCode(ErrorCodes.ERROR_CODE_RESPONSE_FAIL);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // An exception from sending or parsing, such as an index past the end of
                // RawResult, becomes ERROR_CODE_RESPONSE_FAIL.
                result.SetResultCode(ErrorCodes.ERROR_CODE_RESPONSE_FAIL);
            }

            return result;
        }

        /// <summary>
        /// Reads a 16-byte model number field starting at POSOffset.DataField and hands the caller
        /// the raw bytes through the result, with no text decoding done here.
        /// </summary>
        public KPOSResult GetHardwareModelNumber_POS()
        {
            KPOSResult result = new KPOSResult();

            try
            {
                if (!_isKPOSDevice)
                {
                    result.SetResultCode(ErrorCodes.ERROR_CODE_NOT_KPOS);
                    return result;
                }

                if (_deviceState == States.COMMAND_STATE)
                {
                    result.SetResultCode(ErrorCodes.ERROR_CODE_IS_DOING_BUSY);
                    return result;
                }

                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray(KPOSConstants.CMD_GET_HARDWARE_MODEL_NUMBER)));
                if (kposResponse != null)
                {
                    CheckAndSetResultCode(result, kposResponse.RawResult);
                    if (result.GetResultCode() == 0)
                    {
                        // A frame shorter than 30 bytes is rejected; at 30 or more, exactly 16
                        // bytes are copied from the data field, whatever the total length.
                        if (kposResponse.RawResult.Length >= 30)
                        {
                            byte[] hardwareModelNumberBytes = new byte[16];
                            // Buffer.BlockCopy throws if the data field offset plus 16 runs past
                            // the frame, and the catch below reports that as
                            // ERROR_CODE_RESPONSE_FAIL.
                            Buffer.BlockCopy(kposResponse.RawResult, (int)POSOffset.DataField, hardwareModelNumberBytes, 0, hardwareModelNumberBytes.Length);

                            result.SetHardwareModelNumber(hardwareModelNumberBytes);
                        }
                        else
                        {
                            result.SetResultCode(ErrorCodes.ERROR_CODE_RESPONSE_FAIL);
                        }
                    }
                }
            }
            catch (Exception)
            {
                result.SetResultCode(ErrorCodes.ERROR_CODE_RESPONSE_FAIL);
            }

            return result;
        }
        
        /// <summary>
        /// Sends a 16-byte seed as the command body and returns the device's status code as an int;
        /// no data comes back.
        /// </summary>
        public int SetEncryptSeedData_POS(byte[] encryptionSeed)
        {
            // Stays ERROR_CODE_FAIL when the device gives no response, since only a non-null
            // response overwrites it.
            int result = ErrorCodes.ERROR_CODE_FAIL;

            try
            {
                if (!_isKPOSDevice)
                    return ErrorCodes.ERROR_CODE_NOT_KPOS;

                // Parameter checks come before the busy check, so a bad seed is reported as
                // ERROR_CODE_INVALID_PARAM even while another command is running.
                if (encryptionSeed == null)
                    return ErrorCodes.ERROR_CODE_INVALID_PARAM;

                // The length must be exactly 16; a 15-byte or a 17-byte seed is refused without
                // contacting the device.
                if (encryptionSeed.Length != 16)
                    return ErrorCodes.ERROR_CODE_INVALID_PARAM;

                if (_deviceState == ElnoTra.KDC.SDK.States.COMMAND_STATE)
                    return ErrorCodes.ERROR_CODE_IS_DOING_BUSY;

                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray(KPOSConstants.CMD_SET_ENCRYPT_SEED_DATA), encryptionSeed));

                if (kposResponse != null)
                {
                    // A local KPOSResult is used only so CheckAndSetResultCode can decode the
                    // status; its code is then copied into the int return value.
                    KPOSResult rslt = new KPOSResult();
                    CheckAndSetResultCode(rslt, kposResponse.RawResult);

                    result = rslt.GetResultCode();
                }
            }
            catch (Exception)
            {
                result = ErrorCodes.ERROR_CODE_RESPONSE_FAIL;
            }

            return result;
        }
        
        /// <summary>
        /// Encodes a caller-supplied date and time as six single bytes in this order: year offset
        /// from 2000, month, day, hour, minute, second.
        /// </summary>
        public int SetDateTime_POS(DateTime dateTime)
        {
            int result = ErrorCodes.ERROR_CODE_FAIL;

            try
            {
                if (!_isKPOSDevice)
                    return ErrorCodes.ERROR_CODE_NOT_KPOS;

                if (_deviceState == ElnoTra.KDC.SDK.States.COMMAND_STATE)
                    return ErrorCodes.ERROR_CODE_IS_DOING_BUSY;

                // Years below 2000 are refused, because the year is sent as an offset from 2000
                // and must not go negative.
                if (dateTime.Year < 2000)
                    return ErrorCodes.ERROR_CODE_INVALID_PARAM;

                if (dateTime.Month < 1 || dateTime.Month > 12)
                    return ErrorCodes.ERROR_CODE_INVALID_PARAM;

                if (dateTime.Day < 1 || dateTime.Day > 31)
                    return ErrorCodes.ERROR_CODE_INVALID_PARAM;

                if (dateTime.Hour < 0 || dateTime.Hour > 23)
                    return ErrorCodes.ERROR_CODE_INVALID_PARAM;

                if (dateTime.Minute < 0 || dateTime.Minute > 59)
                    return ErrorCodes.ERROR_CODE_INVALID_PARAM;

                if (dateTime.Second < 0 || dateTime.Second > 59)
                    return ErrorCodes.ERROR_CODE_INVALID_PARAM;

                byte[] dateTimeStringBytes = new byte[6];
                // The year byte is the offset from 2000, so 2024 becomes 24. In the default
                // unchecked context a year past 2255 wraps: 2300 becomes 300 − 256 = 44.
                dateTimeStringBytes[0] = (byte)(dateTime.Year - 2000);
                dateTimeStringBytes[1] = (byte)(dateTime.Month);
                dateTimeStringBytes[2] = (byte)(dateTime.Day);
                dateTimeStringBytes[3] = (byte)(dateTime.Hour);
                dateTimeStringBytes[4] = (byte)(dateTime.Minute);
                dateTimeStringBytes[5] = (byte)(dateTime.Second);

                // The only outcome is the device's status code. No date is read back; reading the
                // stored value needs GetDateTime_POS.
                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray(KPOSConstants.CMD_SET_DATE_TIME), dateTimeStringBytes));

                if (kposResponse != null)
                {
                    KPOSResult rslt = new KPOSResult();
                    CheckAndSetResultCode(rslt, kposResponse.RawResult);

                    result = rslt.GetResultCode();
                }
            }
            catch (Exception)
            {
                result = ErrorCodes.ERROR_CODE_RESPONSE_FAIL;
            }

            return result;
        }
        
        /// <summary>
        /// Sends the host clock using the same CMD_SET_DATE_TIME six-byte layout as
        /// SetDateTime_POS, without that method's range checks.
        /// </summary>
        public int SyncDateTime_POS()
        {
            int result = ErrorCodes.ERROR_CODE_FAIL;

            try
            {
                if (!_isKPOSDevice)
                    return ErrorCodes.ERROR_CODE_NOT_KPOS;

                if (_deviceState == ElnoTra.KDC.SDK.States.COMMAND_STATE)
                    return ErrorCodes.ERROR_CODE_IS_DOING_BUSY;

                const int firstYear = 2000;
                // DateTime.Now is local time, not UTC, so the six bytes carry the host's local
                // wall-clock values.
                DateTime datetimeNow = DateTime.Now;

                int pos;
                // bytePositionIndex advances by one per field, so the fields land at indexes 0 to
                // 5 in the order year, month, day, hour, minute, second.
                int bytePositionIndex = 0;
                byte[] dateTimeStringBytes = new byte[6];

                pos = bytePositionIndex++;
                // Masking with 0xff keeps only the low byte of the offset; in 2031 this is 31
                // (0x1F).
                dateTimeStringBytes[pos] = (byte)((datetimeNow.Year - firstYear) & 0xff);

                pos = bytePositionIndex++;
                dateTimeStringBytes[pos] = (byte)(datetimeNow.Month & 0xff);

                pos = bytePositionIndex++;
                dateTimeStringBytes[pos] = (byte)(datetimeNow.Day & 0xff);

                pos = bytePositionIndex++;
                dateTimeStringBytes[pos] = (byte)(datetimeNow.Hour & 0xff);

                pos = bytePositionIndex++;
                dateTimeStringBytes[pos] = (byte)(datetimeNow.Minute & 0xff);

                pos = bytePositionIndex++;
                dateTimeStringBytes[pos] = (byte)(datetimeNow.Second & 0xff);

                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray(KPOSConstants.CMD_SET_DATE_TIME), dateTimeStringBytes));

                if (kposResponse != null)
                {
                    KPOSResult rslt = new KPOSResult();
                    CheckAndSetResultCode(rslt, kposResponse.RawResult);

                    result = rslt.GetResultCode();
                }
            }
            catch (Exception)
            {
                result = ErrorCodes.ERROR_CODE_RESPONSE_FAIL;
            }

            return result;
        }
        
        /// <summary>
        /// Reads six date bytes from the data field and builds a DateTime from them, replacing
        /// out-of-range fields instead of failing.
        /// </summary>
        public KPOSResult GetDateTime_POS()
        {
            KPOSResult result = new KPOSResult();

            try
            {
                if (!_isKPOSDevice)
                {
                    result.SetResultCode(ErrorCodes.ERROR_CODE_NOT_KPOS);
                    return result;
                }

                if (_deviceState == ElnoTra.KDC.SDK.States.COMMAND_STATE)
                {
                    result.SetResultCode(ErrorCodes.ERROR_CODE_IS_DOING_BUSY);
                    return result;
                }

                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray(KPOSConstants.CMD_GET_DATE_TIME)));

                if (kposResponse != null)
                {
                    CheckAndSetResultCode(result, kposResponse.RawResult);
                    if (result.GetResultCode() == 0)
                    {
                        // The frame must be at least 20 bytes long before the six date bytes are
                        // read.
                        if (kposResponse.RawResult.Length >= 20)
                        {
                            const int firstYear = 2000;
                            int offset = (int)POSOffset.DataField;

                            // The year byte is an offset from 2000, so the decoded year always
                            // lies between 2000 and 2255.
                            int year = kposResponse.RawResult[offset++] + firstYear;
                            int month = kposResponse.RawResult[offset++];
                            int day = kposResponse.RawResult[offset++];
                            int hour = kposResponse.RawResult[offset++];
                            int minute = kposResponse.RawResult[offset++];
                            int second = kposResponse.RawResult[offset++];

                            // Each out-of-range field is replaced with its smallest valid value:
                            // month 13 becomes 1, day 0 becomes 1, minute 60 becomes 0.
                            if (month < 1 || month > 12)
                                month = 1;

                            if (day < 1 || day > 31)
                                day = 1;

                            if (hour < 0 || hour > 23)
                                hour = 0;

                            if (minute < 0 || minute > 59)
                                minute = 0;

                            if (second < 0 || second > 59)
                                second = 0;

                            // Day is only checked against 1 to 31, so a day that does not exist in
                            // its month, such as 30 with month 2, makes this constructor throw;
                            // the catch turns that into ERROR_CODE_RESPONSE_FAIL.
                            DateTime convertedTime = new DateTime(year, month, day, hour, minute, second);
                            result.SetDateTime(convertedTime);
                        }
                        else
                        {
                            result.SetResultCode(ErrorCodes.ERROR_CODE_RESPONSE_FAIL);
                        }
                    }
                }
            }
            catch (Exception)
            {
                result.SetResultCode(ErrorCodes.ERROR_CODE_RESPONSE_FAIL);
            }

            return result;
        }
        
        /// <summary>
        /// Reads a counted list of key check value records, each 8 bytes long: a slot number byte,
        /// a 4-byte VAN code and a 3-byte check value.
        /// </summary>
        public KPOSResult GetKICCKCVs_POS()
        {
            KPOSResult result = new KPOSResult();

            try
            {
                if (!_isKPOSDevice)
                {
                    result.SetResultCode(ErrorCodes.ERROR_CODE_NOT_KPOS);
                    return result;
                }

                if (_deviceState == ElnoTra.KDC.SDK.States.COMMAND_STATE)
                {
                    result.SetResultCode(ErrorCodes.ERROR_CODE_IS_DOING_BUSY);
                    return result;
                }

                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray(KPOSConstants.CMD_GET_KCVS_KICC)));

                if (kposResponse != null)
                {
                    CheckAndSetResultCode(result, kposResponse.RawResult);
                    if (result.GetResultCode() == 0)
                    {
                        // The minimum length is checked only once. Each record read after it
                        // relies on the frame holding count × 8 more bytes, and running off the
                        // end throws into the catch below.
                        if (kposResponse.RawResult.Length >= UHF_MAX_SLOT_NUM_RANGE)
                        {
                            int offset = (int)POSOffset.DataField;
                            // The first data byte is the record count; with a count of 3, the
                            // records take up the next 24 bytes.
                            int kcvCount = kposResponse.RawResult[offset++];

                            // A count of zero is treated as a failed response rather than an empty
                            // list, so this method never stores an empty KCV array.
                            if (kcvCount > 0)
                            {
                                KPOSKCV[] kcvs = new KPOSKCV[kcvCount];
                                for (int i = 0; i < kcvCount; i++)
                                {
                                    kcvs[i] = new KPOSKCV();
                                    kcvs[i].SlotNumber = kposResponse.RawResult[offset++];

                                    byte[] vanCodeBytes = new byte[4];
                                    Buffer.BlockCopy(kposResponse.RawResult, offset, vanCodeBytes, 0, vanCodeBytes.Length);
                                    // The four VAN code bytes are decoded as UTF-8 text, while the
                                    // check value itself stays as raw bytes.
                                    kcvs[i].VANCode = System.Text.Encoding.UTF8.GetString(vanCodeBytes);
                                    offset += vanCodeBytes.Length;

                                    kcvs[i].KCVValue = new byte[3];
                                    Buffer.BlockCopy(kposResponse.RawResult, offset, kcvs[i].KCVValue, 0, kcvs[i].KCVValue.Length);
                                    // offset grows by each field's length, so the next pass of the
                                    // loop starts at the following record's slot byte.
                                    offset += kcvs[i].KCVValue.Length;
                                }

                                result.SetKPOSKeyCheckValue(kcvs);
                            }
                            else
                            {
                                result.SetResultCode(ErrorCodes.ERROR_CODE_RESPONSE_FAIL);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                result.SetResultCode(ErrorCodes.ERROR_CODE_RESPONSE_FAIL);
            }

            return result;
        }

        /// <summary>
        /// Sends only the low byte of target as a one-byte body; a target of 0x0102 is sent as
        /// 0x02.
        /// </summary>
        public int BeginRKLMode_POS(short target)
        {
            int result = ErrorCodes.ERROR_CODE_FAIL;

            try
            {
                if (!_isKPOSDevice)
                    return ErrorCodes.ERROR_CODE_NOT_KPOS;

                if (_deviceState == ElnoTra.KDC.SDK.States.COMMAND_STATE)
                    return ErrorCodes.ERROR_CODE_IS_DOING_BUSY;

                byte[] targetBytes = new byte[1];
                targetBytes[0] = (byte)(target & 0xff);

                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray(KPOSConstants.CMD_BEGIN_RKL_MODE), targetBytes));

                if (kposResponse != null)
                {
                    KPOSResult rslt = new KPOSResult();
                    CheckAndSetResultCode(rslt, kposResponse.RawResult);

                    result = rslt.GetResultCode();
                }
            }
            catch (Exception)
            {
                result = ErrorCodes.ERROR_CODE_RESPONSE_FAIL;
            }

            return result;
        }
        
        /// <summary>
        /// Carries no body; the outcome is only the device's status code.
        /// </summary>
        public int EndRKLMode_POS()
        {
            int result = ErrorCodes.ERROR_CODE_FAIL;

            try
            {
                if (!_isKPOSDevice)
                    return ErrorCodes.ERROR_CODE_NOT_KPOS;

                if (_deviceState == ElnoTra.KDC.SDK.States.COMMAND_STATE)
                    return ErrorCodes.ERROR_CODE_IS_DOING_BUSY;

                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray(KPOSConstants.CMD_END_RKL_MODE)));
                
                if (kposResponse != null)
                {
                    KPOSResult rslt = new KPOSResult();
                    CheckAndSetResultCode(rslt, kposResponse.RawResult);

                    result = rslt.GetResultCode();
                }
            }
            catch (Exception)
            {
                result = ErrorCodes.ERROR_CODE_RESPONSE_FAIL;
            }

            return result;
        }
        
        /// <summary>
        /// Reads a 6-byte serial number from the data field and a 512-byte signature from the fixed
        /// index 18.
        /// </summary>
        public KPOSResult GetRKLSerialNumberAndSignature_POS()
        {
            KPOSResult result = new KPOSResult();

            // These guards sit outside the try block. They only read fields and set codes, so the
            // try covers just the exchange and the parsing.
            if (!_isKPOSDevice)
            {
                result.SetResultCode(ErrorCodes.ERROR_CODE_NOT_KPOS);
                return result;
            }

            if (_deviceState == ElnoTra.KDC.SDK.States.COMMAND_STATE)
            {
                result.SetResultCode(ErrorCodes.ERROR_CODE_IS_DOING_BUSY);
                return result;
            }

            try
            {
                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray(KPOSConstants.CMD_GET_KDC_SN_SIGN)));
                
                if (kposResponse != null)
                {
                    CheckAndSetResultCode(result, kposResponse.RawResult);
                    if (result.GetResultCode() == 0)
                    {
                        // 530 is the fixed signature index 18 plus its 512 bytes, so the signature
                        // copy always fits once this check passes.
                        if (kposResponse.RawResult.Length >= 530)
                        {
                            byte[] body;
                            
                            body = new byte[6];
                            Buffer.BlockCopy(kposResponse.RawResult, (int)POSOffset.DataField, body, 0, body.Length);
                            result.SetRKLSerialNumber(body);

                            body = new byte[512];
                            // The signature index is the literal 18, not an offset computed from
                            // POSOffset.DataField, so it stays fixed even if the data field offset
                            // changes.
                            Buffer.BlockCopy(kposResponse.RawResult, 18, body, 0, body.Length);
                            result.SetRKLSerialNumberSignature(body);
                        }
                        else
                        {
                            result.SetResultCode(ErrorCodes.ERROR_CODE_RESPONSE_FAIL);
                        }
                    }
                }
            }
            catch
            {
                result.SetResultCode(ErrorCodes.ERROR_CODE_RESPONSE_FAIL);
            }

            return result;
        }

        /// <summary>
        /// Parses a length-prefixed public key followed directly by a 512-byte signature.
        /// </summary>
        public KPOSResult GetKDCPublicKeyAndSignature_POS()
        {
            KPOSResult result = new KPOSResult();

            if (!_isKPOSDevice)
            {
                result.SetResultCode(ErrorCodes.ERROR_CODE_NOT_KPOS);
                return result;
            }

            if (_deviceState == ElnoTra.KDC.SDK.States.COMMAND_STATE)
            {
                result.SetResultCode(ErrorCodes.ERROR_CODE_IS_DOING_BUSY);
                return result;
            }

            try
            {
                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray(KPOSConstants.CMD_GET_KDC_PK_SIGN)));
                
                if (kposResponse != null)
                {
                    CheckAndSetResultCode(result, kposResponse.RawResult);
                    if (result.GetResultCode() == 0)
                    {
                        // The key length read below is not part of this check. When the key plus
                        // the signature run past the frame, BlockCopy throws and the catch reports
                        // ERROR_CODE_RESPONSE_FAIL.
                        if (kposResponse.RawResult.Length >= 526)
                        {
                            int offset = (int)POSOffset.DataField;

                            byte[] publicKeyLengthBuffer = new byte[2];
                            // The two length bytes arrive most significant first. Storing them
                            // reversed lets BitConverter on a little-endian host read them
                            // correctly: 0x01 then 0x0E gives 270.
                            publicKeyLengthBuffer[1] = kposResponse.RawResult[offset++];
                            publicKeyLengthBuffer[0] = kposResponse.RawResult[offset++];
                            Int16 publicKeyLength = System.BitConverter.ToInt16(publicKeyLengthBuffer, 0);

                            byte[] body;

                            // A zero or negative length skips the key; a first byte of 0x80 or
                            // more reads as negative in Int16. In that case offset stays right
                            // after the length bytes, and the signature is read from there.
                            if (publicKeyLength > 0)
                            {
                                body = new byte[publicKeyLength];
                                Buffer.BlockCopy(kposResponse.RawResult, offset, body, 0, body.Length);
                                result.SetKDCPublicKey(body);

                                offset += publicKeyLength;
                            }

                            // The signature always follows the key directly, at whatever offset
                            // the key length left.
                            body = new byte[512];
                            Buffer.BlockCopy(kposResponse.RawResult, offset, body, 0, body.Length);
                            result.SetKDCPublicKeySignature(body);
                        }
                        else
                        {
                            result.SetResultCode(ErrorCodes.ERROR_CODE_RESPONSE_FAIL);
                        }
                    }
                }
            }
            catch
            {
                result.SetResultCode(ErrorCodes.ERROR_CODE_RESPONSE_FAIL);
            }

            return result;
        }

        /// <summary>
        /// Sends the HSM public key, minus its leading sequence header, together with a 256-byte
        /// signature. Both are passed through KPOSUtility.HexToHexString and placed behind a
        /// two-byte length.
        /// </summary>
        public int LoadHSMPublicKeyAndSignature_POS(byte[] publicKey, byte[] signature)
        {
            int result = ErrorCodes.ERROR_CODE_FAIL;

            try
            {
                if (!_isKPOSDevice)
                    return ErrorCodes.ERROR_CODE_NOT_KPOS;

                // A key shorter than SEQUENCE_HEADER gives a negative array size below, which
                // throws and is reported as ERROR_CODE_RESPONSE_FAIL.
                if (publicKey == null || signature == null ||
                    signature.Length != 256)
                    return ErrorCodes.ERROR_CODE_INVALID_PARAM;

                if (_deviceState == ElnoTra.KDC.SDK.States.COMMAND_STATE)
                    return ErrorCodes.ERROR_CODE_IS_DOING_BUSY;

                int offset = 0;

                byte[] sequence = null;
                byte[] hexBody = null;
                byte[] hexPublicKey = null;
                byte[] hexSignature = null;

                // The first SEQUENCE_HEADER.Length bytes are dropped by position only; their
                // contents are not compared with the header.
                sequence = new byte[publicKey.Length - KPOSConstants.SEQUENCE_HEADER.Length];
                Buffer.BlockCopy(publicKey, KPOSConstants.SEQUENCE_HEADER.Length, sequence, 0, sequence.Length);
                hexPublicKey = KPOSUtility.HexToHexString(sequence);
                hexSignature = KPOSUtility.HexToHexString(signature);

                // Body layout: two length bytes, the converted key, then the converted signature,
                // with no separator and no second length for the signature.
                hexBody = new byte[2 + hexPublicKey.Length + hexSignature.Length];
                // The prefix holds the full publicKey length, header included, not the converted
                // key's length; for example, a 294-byte key gives 0x01 0x26.
                hexBody[offset++] = (byte)((publicKey.Length >> 8) & 0xff);
                hexBody[offset++] = (byte)(publicKey.Length & 0xff);

                Buffer.BlockCopy(hexPublicKey, 0, hexBody, offset, hexPublicKey.Length);
                offset += hexPublicKey.Length;

                Buffer.BlockCopy(hexSignature, 0, hexBody, offset, hexSignature.Length);

                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray(KPOSConstants.CMD_LOAD_HSM_PK_SIGN), hexBody));
                
                if (kposResponse != null)
                {
                    KPOSResult rslt = new KPOSResult();
                    CheckAndSetResultCode(rslt, kposResponse.RawResult);

                    result = rslt.GetResultCode();
                }
            }
            catch (Exception)
            {
                result = ErrorCodes.ERROR_CODE_RESPONSE_FAIL;
            }

            return result;
        }

        /// <summary>
        /// Reads a 6-byte random value from the data field and requires a frame of at least 18
        /// bytes.
        /// </summary>
        public KPOSResult GetKDCRandomNumber_POS()
        {
            KPOSResult result = new KPOSResult();

            if (!_isKPOSDevice)
            {
                result.SetResultCode(ErrorCodes.ERROR_CODE_NOT_KPOS);
                return result;
            }

            if (_deviceState == ElnoTra.KDC.SDK.States.COMMAND_STATE)
            {
                result.SetResultCode(ErrorCodes.ERROR_CODE_IS_DOING_BUSY);
                return result;
            }

            try
            {
                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray(KPOSConstants.CMD_GET_KDC_RANDOM_NUMBER)));
                
                if (kposResponse != null)
                {
                    CheckAndSetResultCode(result, kposResponse.RawResult);
                    if (result.GetResultCode() == 0)
                    {
                        if (kposResponse.RawResult.Length >= 18)
                        {
                            byte[] body = new byte[6];
                            Buffer.BlockCopy(kposResponse.RawResult, (int)POSOffset.DataField, body, 0, body.Length);
                            
                            result.SetRandomNumber(body);
                        }
                        else
                        {
                            result.SetResultCode(ErrorCodes.ERROR_CODE_RESPONSE_FAIL);
                        }
                    }
                }
            }
            catch
            {
                result.SetResultCode(ErrorCodes.ERROR_CODE_RESPONSE_FAIL);
            }

            return result;
        }

        /// <summary>
        /// Body layout: a big-endian two-byte length of encryptedKey, the key bytes, then ksn with
        /// no length of its own, so ksn is whatever follows the key.
        /// </summary>
        public int LoadDUKPTKeyWithRSAkey_POS(byte[] encryptedKey, byte[] ksn)
        {
            int result = ErrorCodes.ERROR_CODE_FAIL;

            try
            {
                if (!_isKPOSDevice)
                    return ErrorCodes.ERROR_CODE_NOT_KPOS;

                if (encryptedKey == null || ksn == null)
                    return ErrorCodes.ERROR_CODE_INVALID_PARAM;

                if (_deviceState == ElnoTra.KDC.SDK.States.COMMAND_STATE)
                    return ErrorCodes.ERROR_CODE_IS_DOING_BUSY;

                int offset = 0;
                // Both arrays are copied whole; an empty array adds zero bytes but is not refused.
                byte[] body = new byte[2 + encryptedKey.Length + ksn.Length];

                // A 256-byte key gives 0x01 0x00; lengths above 65535 keep only their low 16 bits.
                body[offset++] = (byte)((encryptedKey.Length >> 8) & 0xff);
                body[offset++] = (byte)(encryptedKey.Length & 0xff);

                Buffer.BlockCopy(encryptedKey, 0, body, offset, encryptedKey.Length);
                offset += encryptedKey.Length;

                Buffer.BlockCopy(ksn, 0, body, offset, ksn.Length);

                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray(KPOSConstants.CMD_LOAD_DUKPT_KEY_RSA), body));
                
                if (kposResponse != null)
                {
                    KPOSResult rslt = new KPOSResult();
                    CheckAndSetResultCode(rslt, kposResponse.RawResult);

                    result = rslt.GetResultCode();
                }
            }
            catch (Exception)
            {
                result = ErrorCodes.ERROR_CODE_RESPONSE_FAIL;
            }

            return result;
        }
        
        /// <summary>
        /// Uses the same length-prefix layout as LoadDUKPTKeyWithRSAkey_POS but with no KSN, so the
        /// body is exactly 2 + encryptedKey.Length bytes.
        /// </summary>
        public int LoadFixedKeyWithRSAkey_POS(byte[] encryptedKey)
        {
            int result = ErrorCodes.ERROR_CODE_FAIL;

            try
            {
                if (!_isKPOSDevice)
                    return ErrorCodes.ERROR_CODE_NOT_KPOS;

                if (encryptedKey == null)
                    return ErrorCodes.ERROR_CODE_INVALID_PARAM;

                if (_deviceState == ElnoTra.KDC.SDK.States.COMMAND_STATE)
                    return ErrorCodes.ERROR_CODE_IS_DOING_BUSY;

                int offset = 0;
                byte[] body = new byte[2 + encryptedKey.Length];

                body[offset++] = (byte)((encryptedKey.Length >> 8) & 0xff);
                body[offset++] = (byte)(encryptedKey.Length & 0xff);

                Buffer.BlockCopy(encryptedKey, 0, body, offset, encryptedKey.Length);

                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray(KPOSConstants.CMD_LOAD_FIXED_KEY_RSA), body));
                
                if (kposResponse != null)
                {
                    KPOSResult rslt = new KPOSResult();
                    CheckAndSetResultCode(rslt, kposResponse.RawResult);

                    result = rslt.GetResultCode();
                }
            }
            catch (Exception)
            {
                result = ErrorCodes.ERROR_CODE_RESPONSE_FAIL;
            }

            return result;
        }

        /// <summary>
        /// Starts a card read with a 4-byte body: the target, the encryption flag and a big-endian
        /// timeout. The call returns only the device's status code.
        /// </summary>
        public int ReadCard_POS(short target, short encryptionFlag, short timeout)
        {
            int result = ErrorCodes.ERROR_CODE_FAIL;

            try
            {
                if (!_isKPOSDevice)
                    return ErrorCodes.ERROR_CODE_NOT_KPOS;

                if (_deviceState == ElnoTra.KDC.SDK.States.COMMAND_STATE)
                    return ErrorCodes.ERROR_CODE_IS_DOING_BUSY;

                byte[] body = new byte[4];

                body[0] = (byte)(target & 0xff);
                body[1] = (byte)(encryptionFlag & 0xff);
                // A timeout of 300 is sent as 0x01 0x2C; a negative short such as -1 becomes 0xFF
                // 0xFF.
                body[2] = (byte)((timeout >> 8) & 0xff);
                body[3] = (byte)(timeout & 0xff);

                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray(KPOSConstants.CMD_READ_CARD), body));
                
                if (kposResponse != null)
                {
                    KPOSResult rslt = new KPOSResult();
                    CheckAndSetResultCode(rslt, kposResponse.RawResult);

                    result = rslt.GetResultCode();
                }
            }
            catch (Exception)
            {
                result = ErrorCodes.ERROR_CODE_RESPONSE_FAIL;
            }

            return result;
        }
        
        /// <summary>
        /// Uses the same low-byte target encoding as ReadCard_POS.
        /// </summary>
        public int CancelReadCard_POS(short target)
        {
            int result = ErrorCodes.ERROR_CODE_FAIL;

            try
            {
                if (!_isKPOSDevice)
                    return ErrorCodes.ERROR_CODE_NOT_KPOS;

                if (_deviceState == ElnoTra.KDC.SDK.States.COMMAND_STATE)
                    return ErrorCodes.ERROR_CODE_IS_DOING_BUSY;

                byte[] body = new byte[1];
                body[0] = (byte)(target & 0xff);
                
                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray(KPOSConstants.CMD_CANCEL_READ_CARD), body));
                
                if (kposResponse != null)
                {
                    KPOSResult rslt = new KPOSResult();
                    CheckAndSetResultCode(rslt, kposResponse.RawResult);

                    result = rslt.GetResultCode();
                }
            }
            catch (Exception)
            {
                result = ErrorCodes.ERROR_CODE_RESPONSE_FAIL;
            }

            return result;
        }
        
        /// <summary>
        /// Body layout: PIN block format, clamped digit count, big-endian timeout, PAN length, then
        /// the PAN text. A null or empty PAN gives a 5-byte body with the length byte left at 0.
        /// </summary>
        public int EnterPIN_POS(string pan, short pinblockFormat, short maxDigit, short timeout)
        {
            int result = ErrorCodes.ERROR_CODE_FAIL;

            try
            {
                if (!_isKPOSDevice)
                    return ErrorCodes.ERROR_CODE_NOT_KPOS;

                if (_deviceState == ElnoTra.KDC.SDK.States.COMMAND_STATE)
                    return ErrorCodes.ERROR_CODE_IS_DOING_BUSY;

                byte[] body = null;

                if (!String.IsNullOrEmpty(pan))
                {
                    // A PAN longer than 21 characters is cut to its first 21, so the length byte
                    // is at most 21.
                    if (pan.Length > 21)
                        pan = pan.Substring(0, 21);                    

                    body = new byte[5 + pan.Length];
                }
                else
                {
                    body = new byte[5];
                }

                body[0] = (byte)(pinblockFormat & 0xff);

                // maxDigit is clamped into 4 to 12, so 2 is sent as 4 and 15 as 12.
                if (maxDigit < 4)
                    maxDigit = 4;
                else if (maxDigit > 12)
                    maxDigit = 12;

                body[1] = (byte)(maxDigit & 0xff);
                body[2] = (byte)((timeout >> 8) & 0xff);
                body[3] = (byte)(timeout & 0xff);

                if (!String.IsNullOrEmpty(pan))
                {
                    body[4] = (byte)(pan.Length);

                    // The body was sized by character count. A PAN with non-ASCII characters
                    // encodes to more UTF-8 bytes than that, which makes this copy throw into the
                    // catch.
                    byte[] panBytes = System.Text.Encoding.UTF8.GetBytes(pan);
                    Buffer.BlockCopy(panBytes, 0, body, 5, panBytes.Length);
                }

                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray(KPOSConstants.CMD_ENTER_PIN), body));
                
                if (kposResponse != null)
                {
                    KPOSResult rslt = new KPOSResult();
                    CheckAndSetResultCode(rslt, kposResponse.RawResult);

                    result = rslt.GetResultCode();
                }
            }
            catch (Exception)
            {
                result = ErrorCodes.ERROR_CODE_RESPONSE_FAIL;
            }

            return result;
        }
        
        /// <summary>
        /// Sends the cancel command with no body.
        /// </summary>
        public int CancelEnterPIN_POS()
        {
            int result = ErrorCodes.ERROR_CODE_FAIL;

            try
            {
                if (!_isKPOSDevice)
                    return ErrorCodes.ERROR_CODE_NOT_KPOS;

                if (_deviceState == ElnoTra.KDC.SDK.States.COMMAND_STATE)
                    return ErrorCodes.ERROR_CODE_IS_DOING_BUSY;

                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray(KPOSConstants.CMD_CANCEL_ENTER_PIN)));
                
                if (kposResponse != null)
                {
                    KPOSResult rslt = new KPOSResult();
                    CheckAndSetResultCode(rslt, kposResponse.RawResult);

                    result = rslt.GetResultCode();
                }
            }
            catch (Exception)
            {
                result = ErrorCodes.ERROR_CODE_RESPONSE_FAIL;
            }

            return result;
        }
        
        /// <summary>
        /// Sends a two-byte big-endian timeout and returns only the status code.
        /// </summary>
        private int CaptureSignature_POS(short timeout)
        {
            int result = ErrorCodes.ERROR_CODE_FAIL;

            try
            {
                if (!_isKPOSDevice)
                    return ErrorCodes.ERROR_CODE_NOT_KPOS;

                if (_deviceState == ElnoTra.KDC.SDK.States.COMMAND_STATE)
                    return ErrorCodes.ERROR_CODE_IS_DOING_BUSY;

                byte[] body = new byte[2];
                body[0] = (byte)((timeout >> 8) & 0xff);
                body[1] = (byte)(timeout & 0xff);

                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray(KPOSConstants.CMD_CAPTURE_SIGNATURE), body));
                
                if (kposResponse != null)
                {
                    KPOSResult rslt = new KPOSResult();
                    CheckAndSetResultCode(rslt, kposResponse.RawResult);

                    result = rslt.GetResultCode();
                }
            }
            catch (Exception)
            {
                result = ErrorCodes.ERROR_CODE_RESPONSE_FAIL;
            }

            return result;
        }
        
        /// <summary>
        /// Builds a 13-byte body: four single bytes (PIN format, max digits, AID index, transaction
        /// type), then amount and other amount as 4-byte big-endian values, then the additional
        /// operation byte.
        /// </summary>
        public int SelectApplicationAndInitiateEMVTransaction_POS(short pinblockFormat, short pinMaxDigit, short aidIndex, short transType, int amount, int otherAmount, short additionalOperation)
        {
            int result = ErrorCodes.ERROR_CODE_FAIL;

            try
            {
                if (!_isKPOSDevice)
                    return ErrorCodes.ERROR_CODE_NOT_KPOS;

                if (_deviceState == ElnoTra.KDC.SDK.States.COMMAND_STATE)
                    return ErrorCodes.ERROR_CODE_IS_DOING_BUSY;

                byte[] body = new byte[13];

                int pos = 0;
                body[pos++] = (byte)(pinblockFormat & 0xff);
                body[pos++] = (byte)(pinMaxDigit & 0xff);
                body[pos++] = (byte)(aidIndex & 0xff);
                body[pos++] = (byte)(transType & 0xff);

                byte[] amountBytes = new byte[4];

                // An amount of 1000 becomes 0x00 0x00 0x03 0xE8; a negative int is sent in two's
                // complement, so -1 becomes four 0xFF bytes.
                amountBytes[0] = (byte)((amount >> 24) & 0xff);
                amountBytes[1] = (byte)((amount >> 16) & 0xff);
                amountBytes[2] = (byte)((amount >> 8) & 0xff);
                amountBytes[3] = (byte)(amount & 0xff);


                Buffer.BlockCopy(amountBytes, 0, body, pos, 4);
                pos += 4;

                byte[] otherAmountBytes = new byte[4];

                otherAmountBytes[0] = (byte)((otherAmount >> 24) & 0xff);
                otherAmountBytes[1] = (byte)((otherAmount >> 16) & 0xff);
                otherAmountBytes[2] = (byte)((otherAmount >> 8) & 0xff);
                otherAmountBytes[3] = (byte)(otherAmount & 0xff);


                Buffer.BlockCopy(otherAmountBytes, 0, body, pos, 4);
                pos += 4;


                // This last write leaves pos at 13, the exact body length.
                body[pos++] = (byte)(additionalOperation & 0xff);


                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray(KPOSConstants.CMD_SELECT_APP_AND_INITIATE_EMV_TRANSACTION), body));
                

                if (kposResponse != null)
                {
                    KPOSResult rslt = new KPOSResult();
                    CheckAndSetResultCode(rslt, kposResponse.RawResult);

                    result = rslt.GetResultCode();
                }
            }
            catch (Exception)
            {
                result = ErrorCodes.ERROR_CODE_RESPONSE_FAIL;
            }

            return result;
        }
        
        /// <summary>
        /// Sends the caller's TLV list behind a two-byte big-endian length.
        /// </summary>
        public int ReplyEMVTransaction_POS(KPOSEMVTagList tagList)
        {
            int result = ErrorCodes.ERROR_CODE_FAIL;

            try
            {
                if (!_isKPOSDevice)
                    return ErrorCodes.ERROR_CODE_NOT_KPOS;

                if (tagList == null)
                    return ErrorCodes.ERROR_CODE_INVALID_PARAM;

                if (_deviceState == ElnoTra.KDC.SDK.States.COMMAND_STATE)
                    return ErrorCodes.ERROR_CODE_IS_DOING_BUSY;

                // The length comes from GetLength and the bytes come separately from GetTLVs. The
                // copy takes tlvLength bytes, so a shorter GetTLVs array makes BlockCopy throw
                // into the catch.
                short tlvLength = tagList.GetLength();

                // A zero or negative length is refused before the device is contacted.
                if (tlvLength < 1)
                    return ErrorCodes.ERROR_CODE_INVALID_PARAM;

                byte[] body = new byte[tlvLength + 2];

                body[0] = (byte)((tlvLength >> 8) & 0xff);
                body[1] = (byte)(tlvLength & 0xff);

                byte[] tlvBytes = tagList.GetTLVs();

                // If GetTLVs returns null, the body is still sent: the length prefix followed by
                // tlvLength zero bytes.
                if (tlvBytes != null)
                {
                    Buffer.BlockCopy(tlvBytes, 0, body, 2, tlvLength);
                }



                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray(KPOSConstants.CMD_REPLY_EMV_TRANSACTION), body));
                
                if (kposResponse != null)
                {
                    KPOSResult rslt = new KPOSResult();
                    CheckAndSetResultCode(rslt, kposResponse.RawResult);

                    result = rslt.GetResultCode();
                }
            }
            catch (Exception)
            {
                result = ErrorCodes.ERROR_CODE_RESPONSE_FAIL;
            }

            return result;
        }
        
        /// <summary>
        /// Uses the same command and 16-byte header as ReadCardCL_POS. Bytes 14 and 15, which hold
        /// track data activity and TLV length there, are fixed at 0, so no TLV data follows.
        /// </summary>
        public int ReadEmvCLCard_POS(short pinBlockFormat, short pinMaxDigit, short transType, int amount, int amountOther, short onlinePINSupported, short timeout)
        {
            int result = ErrorCodes.ERROR_CODE_FAIL;

            try
            {
                if (!_isKPOSDevice)
                    return ErrorCodes.ERROR_CODE_NOT_KPOS;

                if (_deviceState == ElnoTra.KDC.SDK.States.COMMAND_STATE)
                    return ErrorCodes.ERROR_CODE_IS_DOING_BUSY;

                byte[] body = new byte[16];

                int pos = 0;
                // Unlike the contact EMV commands, the timeout comes first here, followed by PIN
                // format, max digits and transaction type.
                body[pos++] = (byte)((timeout >> 8) & 0xff);
                body[pos++] = (byte)(timeout & 0xff);
                body[pos++] = (byte)(pinBlockFormat & 0xff);
                body[pos++] = (byte)(pinMaxDigit & 0xff);
                body[pos++] = (byte)(transType & 0xff);

                body[pos++] = (byte)((amount >> 24) & 0xff);
                body[pos++] = (byte)((amount >> 16) & 0xff);
                body[pos++] = (byte)((amount >> 8) & 0xff);
                body[pos++] = (byte)(amount & 0xff);

                body[pos++] = (byte)((amountOther >> 24) & 0xff);
                body[pos++] = (byte)((amountOther >> 16) & 0xff);
                body[pos++] = (byte)((amountOther >> 8) & 0xff);
                body[pos++] = (byte)(amountOther & 0xff);

                body[pos++] = (byte)(onlinePINSupported & 0xff);
                body[pos++] = (byte)(0);
                body[pos++] = (byte)(0);



                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray(KPOSConstants.CMD_READ_EMV_CONTACTLESS_CARD), body));
                
                if (kposResponse != null)
                {
                    KPOSResult rslt = new KPOSResult();
                    CheckAndSetResultCode(rslt, kposResponse.RawResult);

                    result = rslt.GetResultCode();
                }
            }
            catch (Exception)
            {
                result = ErrorCodes.ERROR_CODE_RESPONSE_FAIL;
            }

            return result;
        }

        /// <summary>
        /// Sends the same contactless read command, but also carries a track data activity byte and
        /// appended TLV data.
        /// </summary>
        private int ReadCardCL_POS(short timeout, short pinBlockFormat, short pinMaxDigit,
                                    short transType, int amount, int amountOther, short onlinePINSupported, short trackDataActivity,
                                     short tlvLength, byte[] tlvData)
        {
            int result = ErrorCodes.ERROR_CODE_FAIL;

            try
            {
                if (!_isKPOSDevice)
                    return ErrorCodes.ERROR_CODE_NOT_KPOS;

                if (_deviceState == ElnoTra.KDC.SDK.States.COMMAND_STATE)
                    return ErrorCodes.ERROR_CODE_IS_DOING_BUSY;

                // The body is sized from tlvLength, not from tlvData.Length.
                byte[] body = new byte[16 + tlvLength];

                body[0] = (byte)((timeout >> 8) & 0xff);
                body[1] = (byte)(timeout & 0xff);
                body[2] = (byte)(pinBlockFormat & 0xff);
                body[3] = (byte)(pinMaxDigit & 0xff);
                body[4] = (byte)(transType & 0xff);

                body[5] = (byte)((amount >> 24) & 0xff);
                body[6] = (byte)((amount >> 16) & 0xff);
                body[7] = (byte)((amount >> 8) & 0xff);
                body[8] = (byte)(amount & 0xff);

                body[9] = (byte)((amountOther >> 24) & 0xff);
                body[10] = (byte)((amountOther >> 16) & 0xff);
                body[11] = (byte)((amountOther >> 8) & 0xff);
                body[12] = (byte)(amountOther & 0xff);

                body[13] = (byte)(onlinePINSupported & 0xff);
                body[14] = (byte)(trackDataActivity & 0xff);

                // Only the low byte of tlvLength goes into the header, so 300 is sent as 44 (300 −
                // 256) while the body still carries all 300 bytes.
                body[15] = (byte)(tlvLength & 0xff);

                // TLV bytes are copied only when tlvLength is positive and tlvData is non-null and
                // non-empty; otherwise the tail stays zero-filled.
                if (tlvLength > 0 && tlvData != null)
                {
                    if (tlvData.Length > 0)
                    {
                        // Exactly tlvLength bytes are copied, so tlvData must hold at least that
                        // many or BlockCopy throws into the catch.
                        Buffer.BlockCopy(tlvData, 0, body, 16, tlvLength);
                    }
                }

                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray(KPOSConstants.CMD_READ_EMV_CONTACTLESS_CARD), body));
                
                if (kposResponse != null)
                {
                    KPOSResult rslt = new KPOSResult();
                    CheckAndSetResultCode(rslt, kposResponse.RawResult);

                    result = rslt.GetResultCode();
                }
            }
            catch (Exception)
            {
                result = ErrorCodes.ERROR_CODE_RESPONSE_FAIL;
            }

            return result;
        }
        
        /// <summary>
        /// Sends the stop command with no body and returns the status code.
        /// </summary>
        public int StopEmvCLTransaction_POS()
        {
            int result = ErrorCodes.ERROR_CODE_FAIL;

            try
            {
                if (!_isKPOSDevice)
                    return ErrorCodes.ERROR_CODE_NOT_KPOS;

                if (_deviceState == ElnoTra.KDC.SDK.States.COMMAND_STATE)
                    return ErrorCodes.ERROR_CODE_IS_DOING_BUSY;
                
                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray(KPOSConstants.CMD_STOP_EMV_CONTACTLESS_TRANSACTION)));
                
                if (kposResponse != null)
                {
                    KPOSResult rslt = new KPOSResult();
                    CheckAndSetResultCode(rslt, kposResponse.RawResult);

                    result = rslt.GetResultCode();
                }
            }
            catch (Exception)
            {
                result = ErrorCodes.ERROR_CODE_RESPONSE_FAIL;
            }

            return result;
        }
        
        /// <summary>
        /// Sends the low byte of aidIndex as a one-byte body.
        /// </summary>
        public int SelectEMVApplication_POS(short aidIndex)
        {
            int result = ErrorCodes.ERROR_CODE_FAIL;

            try 
            {
                if (!_isKPOSDevice)
                    return ErrorCodes.ERROR_CODE_NOT_KPOS;

                if (_deviceState == ElnoTra.KDC.SDK.States.COMMAND_STATE)
                    return ErrorCodes.ERROR_CODE_IS_DOING_BUSY;

                byte[] body = new byte[1];
                body[0] = (byte)(aidIndex & 0xff);

                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray(KPOSConstants.CMD_SELECT_EMV_APPLICATION), body));
                
                if (kposResponse != null)
                {
                    KPOSResult rslt = new KPOSResult();
                    CheckAndSetResultCode(rslt, kposResponse.RawResult);

                    result = rslt.GetResultCode();
                }
            }
            catch (Exception)
            {
                result = ErrorCodes.ERROR_CODE_RESPONSE_FAIL;
            }

            return result;
        }
        
        /// <summary>
        /// Uses the layout of SelectApplicationAndInitiateEMVTransaction_POS without the AID index,
        /// giving a 12-byte body: PIN format, max digits, transaction type, amount, other amount,
        /// additional operation.
        /// </summary>
        public int InitiateEMVTransaction_POS(short pinblockFormat, short pinMaxDigit, short transType, int amount, int otherAmount, short additionalOperation)
        {
            int result = ErrorCodes.ERROR_CODE_FAIL;

            try
            {
                if (!_isKPOSDevice)
                    return ErrorCodes.ERROR_CODE_NOT_KPOS;

                if (_deviceState == ElnoTra.KDC.SDK.States.COMMAND_STATE)
                    return ErrorCodes.ERROR_CODE_IS_DOING_BUSY;

                byte[] body = new byte[12];

                int pos = 0;
                body[pos++] = (byte)(pinblockFormat & 0xff);
                body[pos++] = (byte)(pinMaxDigit & 0xff);
                body[pos++] = (byte)(transType & 0xff);

                byte[] amountBytes = new byte[4];

                amountBytes[0] = (byte)((amount >> 24) & 0xff);
                amountBytes[1] = (byte)((amount >> 16) & 0xff);
                amountBytes[2] = (byte)((amount >> 8) & 0xff);
                amountBytes[3] = (byte)(amount & 0xff);


                Buffer.BlockCopy(amountBytes, 0, body, pos, 4);
                pos += 4;

                byte[] otherAmountBytes = new byte[4];

                otherAmountBytes[0] = (byte)((otherAmount >> 24) & 0xff);
                otherAmountBytes[1] = (byte)((otherAmount >> 16) & 0xff);
                otherAmountBytes[2] = (byte)((otherAmount >> 8) & 0xff);
                otherAmountBytes[3] = (byte)(otherAmount & 0xff);


                Buffer.BlockCopy(otherAmountBytes, 0, body, pos, 4);
                pos += 4;


                body[pos++] = (byte)(additionalOperation & 0xff);


                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray(KPOSConstants.CMD_INITIATE_EMV_TRANSACTION), body));
                
                if (kposResponse != null)
                {
                    KPOSResult rslt = new KPOSResult();
                    CheckAndSetResultCode(rslt, kposResponse.RawResult);

                    result = rslt.GetResultCode();
                }
            }
            catch (Exception)
            {
                result = ErrorCodes.ERROR_CODE_RESPONSE_FAIL;
            }

            return result;
        }
        
        /// <summary>
        /// Sends a body made of a big-endian timeout followed by a flag byte.
        /// </summary>
        private int ReadICCash_POS(short timeout, bool pinFlag)
        {
            int result = ErrorCodes.ERROR_CODE_FAIL;

            try
            {
                if (!_isKPOSDevice)
                    return ErrorCodes.ERROR_CODE_NOT_KPOS;

                if (_deviceState == ElnoTra.KDC.SDK.States.COMMAND_STATE)
                    return ErrorCodes.ERROR_CODE_IS_DOING_BUSY;

                byte[] body = new byte[3];

                body[0] = (byte)((timeout >> 8) & 0xff);
                body[1] = (byte)(timeout & 0xff);
                // The flag is inverted: pinFlag true sends 0x00 and false sends 0x01.
                body[2] = (byte)(pinFlag ? 0x00 : 0x01);

                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray(KPOSConstants.CMD_READ_IC_CASH), body));
                
                if (kposResponse != null)
                {
                    KPOSResult rslt = new KPOSResult();
                    CheckAndSetResultCode(rslt, kposResponse.RawResult);

                    result = rslt.GetResultCode();
                }
            }
            catch (Exception)
            {
                result = ErrorCodes.ERROR_CODE_RESPONSE_FAIL;
            }

            return result;
        }
        
        /// <summary>
        /// Sends the low byte of accIndex as a one-byte body.
        /// </summary>
        private int SelectICCashAccount_POS(short accIndex)
        {
            int result = ErrorCodes.ERROR_CODE_FAIL;

            try
            {
                if (!_isKPOSDevice)
                    return ErrorCodes.ERROR_CODE_NOT_KPOS;

                if (_deviceState == ElnoTra.KDC.SDK.States.COMMAND_STATE)
                    return ErrorCodes.ERROR_CODE_IS_DOING_BUSY;

                byte[] body = new byte[1];
                
                body[0] = (byte)(accIndex & 0xff);

                KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray(KPOSConstants.CMD_SELECT_IC_CASH_ACCOUNT), body));
                
                if (kposResponse != null)
                {
                    KPOSResult rslt = new KPOSResult();
                    CheckAndSetResultCode(rslt, kposResponse.RawResult);

                    result = rslt.GetResultCode();
                }
            }
            catch (Exception)
            {
                result = ErrorCodes.ERROR_CODE_RESPONSE_FAIL;
            }

            return result;
        }
    }
}
