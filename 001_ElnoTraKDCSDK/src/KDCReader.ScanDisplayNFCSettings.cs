/*
 * Exposes the scanner's barcode, HID keyboard, display, alert, NFC and magnetic-stripe settings as
 * one method each, and most of them build a KDCCommand and hand it to ExecCommand. Getters convert
 * the reply's RawResult with KDCConverter.ToInt32 and fall back to a fixed default when the result
 * is null or its Status is false. Setters put the value into Param: lengths, positions, times and
 * delays as hexadecimal text, and flags, enum values, bitmap indexes and display coordinates as
 * decimal text. The delimiter and attach settings are never sent to the device; they are stored in
 * the shared _kdcSyncOptions. The NFC methods also use IsNFCSupported, the shared receive buffer
 * and the device state, and ParseNFCData splits an incoming NFC packet held in _wedgedData into
 * UID and payload fields.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.IO.Ports;
using System.Threading;
using System.Management;
using System.Text.RegularExpressions;
using System.Linq;
using System.Collections.Concurrent;
// Class to handle all the operations supported by KDC SDK. The following operations are provided by this class
//     - Connect/ Disconnect to the intelligent scanner (through USB or Bluetooth Serial Port Profile)
//     - Api to set and get the setting of the scanner
//     - Data Capture mechanism by which scan data or any other information is sent from the scanner to the base device
namespace ElnoTra.KDC.SDK
{
    public partial class KDCReader : IKDCReader
    {
        /// <summary>
        /// Reads the three partial-data settings with three round trips in a fixed order: start
        /// position, then length, then action. Each request is sent only when the one before it
        /// returned a non-null result with Status true and a non-null RawResult. The returned
        /// options are filled only when all three succeed, so a single failure returns the object
        /// exactly as its constructor left it, never a mix of device values and defaults.
        /// </summary>
        public KDCPartialDataOptions GetBarcodePartialDataOption()
        {
            var partialDataOptions = new KDCPartialDataOptions();
            var startingPositionResult = ExecCommand(new KDCCommand { Command = CMD.GET_PARTIAL_DATA_START_POSITION });
            if (startingPositionResult != null && startingPositionResult.Status && startingPositionResult.RawResult != null)
            {
                var dataLengthResult = ExecCommand(new KDCCommand { Command = CMD.GET_PARTIAL_DATA_LENGTH });
                if (dataLengthResult != null && dataLengthResult.Status && dataLengthResult.RawResult != null)
                {
                    var dataActionResult = ExecCommand(new KDCCommand { Command = CMD.GET_PARTIAL_DATA_ACTION });
                    if (dataActionResult != null && dataActionResult.Status && dataActionResult.RawResult != null)
                    {
                        // The values are converted only here, after every reply has been checked.
                        // The action number is cast straight to PartialDataAction, so a number
                        // with no matching member is kept as that raw number.
                        partialDataOptions.StartingPosition = KDCConverter.ToInt32(startingPositionResult.RawResult);
                        partialDataOptions.Length = KDCConverter.ToInt32(dataLengthResult.RawResult);
                        partialDataOptions.DataAction = (PartialDataAction)KDCConverter.ToInt32(dataActionResult.RawResult);
                    }
                }
            }
            return partialDataOptions;
        }

        /// <summary>
        /// Enables or disables the Enter key function of the scanner
        /// When enabled, the scanner can send an Enter key to the base device whenever SF is sent
        /// An appropriate setting for Line feed flags in the Kdc Options has to be chosen.
        /// For more information about the SF key and the Line feed flags, please refer to the user guid that ships along with the manul
        /// </summary>
        /// <param name="enableEnterKey">Flag to turn ON or OFF the enter key functionality</param>
        public void EnableEnterKeyFunction(Boolean enableEnterKey)
        {
            // The flag goes out as decimal text, "1" for true and "0" for false. The reply is
            // discarded, so a failed or missing response is not reported to the caller.
            ExecCommand(new KDCCommand { Command = CMD.SET_ENTERKEY_FUNCTION_FSTATUS, Param = Convert.ToString(enableEnterKey ? 1 : 0) });
        }

        /// <summary>
        /// Get the current setting of the Enter key function for the selected device. 
        /// </summary>
        /// <returns>Returns true, if the Enter key function is currently enabled</returns>
        public Boolean IsEnterKeyFunctionEnabled()
        {
            // Starts as false, so a null result or a reply with Status false reads as disabled. On
            // a successful reply only a raw value of exactly 1 counts as enabled; 0, 2 or any
            // other number gives false.
            var status = false;
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.GET_ENTERKEY_FUNCTION_STATUS });
            if (cmdResult != null && cmdResult.Status)
            {
                status = KDCConverter.ToInt32(cmdResult.RawResult) == 1;
            }
            return status;
        }

        /// <summary>
        /// Private counterpart of IsHandshakeEnabled. It sends "1" or "0" and ignores the reply.
        /// </summary>
        private void EnableHandshake(Boolean handshakeModeON)
        {
            ExecCommand(new KDCCommand { Command = CMD.SET_HANDSHAKE_MODE, Param = Convert.ToString(handshakeModeON ? 1 : 0) });
        }

        private Boolean IsHandshakeEnabled()
        {
            // Decodes like the other flag getters: false on a null or failed result, true only for
            // a raw value of 1.
            var status = false;
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.GET_HANDSHAKE_MODE });
            if (cmdResult != null && cmdResult.Status)
            {
                status = KDCConverter.ToInt32(cmdResult.RawResult) == 1;
            }
            return status;
        }

        /// <summary>
        /// If the partial data length is set to a value greater than zero, the scanner will ignore this value
        ///     for any barcode symbology with variable length
        /// </summary>
        /// <returns>The partial data length that is currently set</returns>
        public Int32 GetPartialDataLength()
        {
            // Zero is both the fallback when no successful reply arrives and a value the device
            // itself may report, so the return value alone does not separate the two cases.
            var partialDataLen = 0;
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.GET_PARTIAL_DATA_LENGTH });
            if (cmdResult != null && cmdResult.Status)
            {
                partialDataLen = KDCConverter.ToInt32(cmdResult.RawResult);
            }
            return partialDataLen;
        }

        /// <summary>
        /// If the partial data length is set to a value greater than zero, the scanner will ignore this value
        ///     for any barcode symbology with variable length
        /// </summary>
        /// <param name="length">The number of characters or digits that need to captured for the partial date option</param>
        /// <returns>True, if the device was successfully updated with this setting</returns>
        public Boolean SetPartialDataLength(Int32 length)
        {
            // The length goes out as uppercase hexadecimal text, so 20 is sent as "14" and 255 as
            // "FF". The result is false when ExecCommand returns null, and otherwise it is the
            // reply's Status.
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.SET_PARTIAL_DATA_LENGTH, Param = length.ToString("X") });
            return cmdResult != null ? cmdResult.Status : false;
        }

        /// <summary>
        /// Get the current setting of the Erase Post Data flag that will be used to decide the action taken on partial data
        /// </summary>
        /// <returns>The PartialDataAction setting that is currently set</returns>
        public PartialDataAction GetPartialDataAction()
        {
            // ERASE is returned for a null or failed reply. A successful reply is cast to
            // PartialDataAction without checking that the number names a member.
            var action = PartialDataAction.ERASE;
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.GET_PARTIAL_DATA_ACTION });
            if (cmdResult != null && cmdResult.Status)
            {
                action = (PartialDataAction)KDCConverter.ToInt32(cmdResult.RawResult);
            }
            return action;
        }

        /// <summary>
        /// Set the action taken on partial data
        /// </summary>
        /// <returns>True, if the device was successfully updated with this setting</returns>
        public Boolean SetPartialDataAction(PartialDataAction actionFlag)
        {
            // Unlike the length and position setters, the action goes out as its decimal enum
            // value, not as hexadecimal.
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.SET_PARTIAL_DATA_ACTION, Param = Convert.ToString((Int32)actionFlag) });
            return cmdResult != null ? cmdResult.Status : false;
        }

        /// <summary>
        /// Get the current setting for the starting position of the partial data that will be sent to the base device
        /// </summary>
        /// <returns>The starting position of partial data setting that is currently set</returns>
        public Int32 GetPartialDataStartPosition()
        {
            // Zero on a null or failed reply; otherwise the raw value converted by
            // KDCConverter.ToInt32.
            var startingPos = 0;
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.GET_PARTIAL_DATA_START_POSITION });
            if (cmdResult != null && cmdResult.Status)
            {
                startingPos = KDCConverter.ToInt32(cmdResult.RawResult);
            }
            return startingPos;
        }

        /// <summary>
        /// Specify the starting position for the partial data 
        /// </summary>
        /// <param name="position">The starting position of the partial data that will be sent to the base device</param>
        /// <returns>True, if the device was successfully updated with this setting</returns>
        public Boolean SetPartialDataStartPosition(Int32 position)
        {
            // Hexadecimal like SetPartialDataLength, so position 10 is sent as "A" and position 16
            // as "10".
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.SET_PARTIAL_DATA_START_POSITION, Param = position.ToString("X") });
            return cmdResult != null ? cmdResult.Status : false;
        }

        /// <summary>
        /// Enable extended keypad to send more that 256 ASCII characters
        /// By default, the max number of characters that can be sent over via the keypad is 256
        /// If extended keypad is enabled, this restriction is removed and more characters can be sent
        /// </summary>
        /// <param name="enable">True, to enable extended keypad and  false otherwise</param>
        /// <returns>True, if the device was successfully updated with this setting</returns>
        public Boolean EnableExtendKeypad(Boolean enable)
        {
            // Returns the command's Status, or false when ExecCommand gives back no result.
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.ENABLE_EXTEND_KEYPAD, Param = Convert.ToString(enable ? 1 : 0) });
            return cmdResult != null ? cmdResult.Status : false;
        }

        /// <summary>
        /// Get the extended keypad current setting
        /// </summary>
        /// <returns>True, if extended keypad is enabled and false otherwise</returns>
        public Boolean IsExtendKeypadEnabled()
        {
            // Only a successful reply whose raw value is 1 reports the extended keypad as enabled.
            var status = false;
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.IS_EXTEND_KEYPAD_ENABLED });
            if (cmdResult != null && cmdResult.Status)
            {
                status = KDCConverter.ToInt32(cmdResult.RawResult) == 1;
            }
            return status;
        }

        /// <summary>
        /// Enables or disables the Age Verification function of the scanner
        /// </summary>
        /// <param name="enableAgeVerify">Flag to turn ON or OFF the Age Verification feature</param>
        public void EnableAgeVerify(Boolean enableAgeVerify)
        {
            // Fire-and-forget like EnableEnterKeyFunction: "1" or "0" is sent and the outcome is
            // not returned.
            ExecCommand(new KDCCommand { Command = CMD.SET_AGE_VERIFY, Param = Convert.ToString(enableAgeVerify ? 1 : 0) });
        }

        /// <summary>
        /// Get the current setting of the Age Verification flag for the selected device. 
        /// </summary>
        /// <returns>Returns true, if the Age Verification function is currently enabled</returns>
        public Boolean IsAgeVerifyEnabled()
        {
            // Defaults to false for a null or failed reply; true only for a raw value of 1.
            var status = false;
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.GET_AGE_VERIFY });
            if (cmdResult != null && cmdResult.Status)
            {
                status = KDCConverter.ToInt32(cmdResult.RawResult) == 1;
            }
            return status;
        }

        /// <summary>
        /// Get the character for the given Data Delimiter setting.
        /// </summary>
        /// <param name="dataDelimiter">DataDelimiter enum</param>
        /// <returns>Data Delimiter character, e.g: ASCII 9(TAB)</returns>
        public String GetDataDelimiter(DataDelimiter dataDelimiter)
        {
            // Local mapping only; no command is sent. Each of the four listed members maps to a
            // one-character string, and any value without a case falls through to string.Empty.
            var delimiter = string.Empty;

            switch (dataDelimiter)
            {
                case DataDelimiter.TAB:
                    delimiter = "\t";
                    break;
                case DataDelimiter.SPACE:
                    delimiter = " ";
                    break;
                case DataDelimiter.COMMA:
                    delimiter = ",";
                    break;
                case DataDelimiter.SEMICOLON:
                    delimiter = ";";
                    break;
            }

            return delimiter;
        }

        /// <summary>
        /// Get the character for the given Record Delimiter setting.
        /// </summary>
        /// <param name="recordDelimiter">RecordDelimiter enum</param>
        /// <returns>Record Delimiter character, e.g: ASCII 9(TAB)</returns>
        public String GetRecordDelimiter(RecordDelimiter recordDelimiter)
        {
            // Local mapping for record endings. CRnLF is the only case that yields two characters,
            // "\r\n", and a value without a case returns string.Empty.
            var delimiter = string.Empty;

            switch (recordDelimiter)
            {
                case RecordDelimiter.LF:
                    delimiter = "\n";
                    break;
                case RecordDelimiter.CR:
                    delimiter = "\r";
                    break;
                case RecordDelimiter.TAB:
                    delimiter = "\t";
                    break;
                case RecordDelimiter.CRnLF:
                    delimiter = "\r\n";
                    break;
            }

            return delimiter;
        }

        /// <summary>
        /// This method and the attach and delimiter methods below change only the _kdcSyncOptions
        /// object held by this reader. Nothing reaches the scanner, so the new values matter only
        /// where that object is read later.
        /// </summary>
        public void EnableAttachType(Boolean enable)
        {
            _kdcSyncOptions.attachType = enable;
        }

        public void EnableAttachSerialNumber(Boolean enable)
        {
            _kdcSyncOptions.attachSerialNumber = enable;
        }

        public void EnableAttachTimestamp(Boolean enable)
        {
            _kdcSyncOptions.attachTimestamp = enable;
        }

        public void EnableAttachLocation(Boolean enable)
        {
            _kdcSyncOptions.attachLocation = enable;
        }

        public void SetDataDelimiter(DataDelimiter dataDelimiter)
        {
            _kdcSyncOptions.dataDelimiter = dataDelimiter;
        }

        /// <summary>
        /// This parameterless overload returns the stored enum setting. Pass it to
        /// GetDataDelimiter(DataDelimiter) to get the actual character.
        /// </summary>
        public DataDelimiter GetDataDelimiter()
        {
            return _kdcSyncOptions.dataDelimiter;
        }

        public void SetRecordDelimiter(RecordDelimiter recordDelimiter)
        {
            _kdcSyncOptions.recordDelimiter = recordDelimiter;
        }

        /// <summary>
        /// Returns the stored enum. GetRecordDelimiter(RecordDelimiter) turns it into the character
        /// sequence.
        /// </summary>
        public RecordDelimiter GetRecordDelimiter()
        {
            return _kdcSyncOptions.recordDelimiter;
        }

        /// <summary>
        /// Falls back to BLACK_WHITE when the reply is null or failed; otherwise it casts the raw
        /// value to PixelDepth.
        /// </summary>
        private PixelDepth GetImagePixelDepth()
        {
            var depth = PixelDepth.BLACK_WHITE;
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.GET_IMAGE_PIXEL_DEPTH });
            if (cmdResult != null && cmdResult.Status)
            {
                depth = (PixelDepth)KDCConverter.ToInt32(cmdResult.RawResult);
            }
            return depth;
        }

        private void SetImagePixelDepth(PixelDepth depth)
        {
            // The depth goes out as its decimal enum value and the reply is dropped.
            ExecCommand(new KDCCommand { Command = CMD.SET_IMAGE_PIXEL_DEPTH, Param = Convert.ToString((Int32)depth) });
        }

        private ImagerFormat GetImageFormat()
        {
            // JPEG is the fallback for a null or failed reply.
            var format = ImagerFormat.JPEG;
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.GET_IMAGE_FORMAT });
            if (cmdResult != null && cmdResult.Status)
            {
                format = (ImagerFormat)KDCConverter.ToInt32(cmdResult.RawResult);
            }
            return format;
        }

        private void SetImageFormat(ImagerFormat imageFormat)
        {
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.SET_IMAGE_FORMAT, Param = Convert.ToString((Int32)imageFormat) });
        }

        public void EnableImageCapture(Boolean enableImageCapture)
        {
            // Sends "1" or "0". The result is stored in a local but never examined, so the caller
            // learns nothing about success.
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.SET_IMAGE_CAPTURE_SETTING, Param = Convert.ToString(enableImageCapture ? 1 : 0) });
        }

        public Boolean IsImageCaptureEnabled()
        {
            // Enabled only for a successful reply with raw value 1.
            var status = false;
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.GET_IMAGE_CAPTURE_SETTING });
            if (cmdResult != null && cmdResult.Status)
            {
                status = KDCConverter.ToInt32(cmdResult.RawResult) == 1;
            }
            return status;
        }

        public void EnableScanCentering(Boolean enableScanCentering)
        {
            // Sends "1" or "0"; the reply is not checked.
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.SET_SCAN_CENTERING_SETTING, Param = Convert.ToString(enableScanCentering ? 1 : 0) });
        }

        public Boolean IsScanCenteringEnabled()
        {
            var status = false;
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.GET_SCAN_CENTERING_SETTING });
            if (cmdResult != null && cmdResult.Status)
            {
                status = KDCConverter.ToInt32(cmdResult.RawResult) == 1;
            }
            return status;
        }

        /// <summary>
        /// Sends the snapshot command with no parameter. Any image data that comes back is not
        /// handled in this method.
        /// </summary>
        private void CaptureImage()
        {
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.SET_IMAGE_SNAP_SHIP });
        }

        public HIDKeyboard GetHIDKeyboardLayout()
        {
            // ENGLISH is returned when the reply is null or failed; otherwise the raw number is
            // cast to HIDKeyboard.
            var layout = HIDKeyboard.ENGLISH;
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.GET_HID_KEYBOARD_LAYOUT });
            if (cmdResult != null && cmdResult.Status)
            {
                layout = (HIDKeyboard)KDCConverter.ToInt32(cmdResult.RawResult);
            }
            return layout;
        }

        public void SetHIDKeyboardLayout(HIDKeyboard layout)
        {
            // The layout goes out as its decimal enum value.
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.SET_HID_KEYBOARD_LAYOUT, Param = Convert.ToString((Int32)layout) });
        }

        public Int32 GetHIDAutoLockTime()
        {
            // Zero is the fallback here as well as a possible device value.
            var autoLockTime = 0;
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.GET_HID_AUTO_LOCK_TIME });
            if (cmdResult != null && cmdResult.Status)
            {
                autoLockTime = KDCConverter.ToInt32(cmdResult.RawResult);
            }
            return autoLockTime;
        }

        public void SetHIDAutoLockTime(Int32 time)
        {
            // The time goes out as hexadecimal, so 30 is sent as "1E". GetHIDAutoLockTime reads
            // the reply through KDCConverter.ToInt32.
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.SET_HID_AUTO_LOCK_TIME, Param = time.ToString("X") });
        }

        public HIDControlCharacter GetHIDControlCharacter()
        {
            // DISABLE is the fallback for a null or failed reply.
            var mode = HIDControlCharacter.DISABLE;
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.GET_HID_CONTROL_CHARATER_MODE });
            if (cmdResult != null && cmdResult.Status)
            {
                mode = (HIDControlCharacter)KDCConverter.ToInt32(cmdResult.RawResult);
            }
            return mode;
        }

        public void SetHIDControlCharacter(HIDControlCharacter controlCharacter)
        {
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.SET_HID_CONTROL_CHARATER_MODE, Param = Convert.ToString((Int32)controlCharacter) });
        }

        public Int32 GetHIDInitialDelay()
        {
            var HIDInitialDelay = 0;
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.GET_HID_INITIAL_DELAY });
            if (cmdResult != null && cmdResult.Status)
            {
                HIDInitialDelay = KDCConverter.ToInt32(cmdResult.RawResult);
            }
            return HIDInitialDelay;
        }

        public void SetHIDInitialDelay(Int32 HIDInitialDelay)
        {
            // Hexadecimal again: a delay of 100 is sent as "64".
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.SET_HID_INITIAL_DELAY, Param = HIDInitialDelay.ToString("X") });
        }

        public Int32 GetHIDInterCharacterDelay()
        {
            var HIDInterCharDelay = 0;
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.GET_HID_INTER_CHARATER_DELAY });
            if (cmdResult != null && cmdResult.Status)
            {
                HIDInterCharDelay = KDCConverter.ToInt32(cmdResult.RawResult);
            }
            return HIDInterCharDelay;
        }

        public void SetHIDInterCharacterDelay(Int32 HIDInterCharDelay)
        {
            // Hexadecimal: an inter-character delay of 12 goes out as "C".
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.SET_HID_INTER_CHARATER_DELAY, Param = HIDInterCharDelay.ToString("X") });
        }

        /// <summary>
        /// Unlike the other getters, this one reads the text Result rather than RawResult and
        /// returns its first character. When Status is false it throws NotSupportedException
        /// instead of returning a default.
        /// </summary>
        private Char GetHIDReplacementCharOfControlChar()
        {
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.GET_HID_REPLACEMENT_CHAR_OF_CONTROL_CHAR });
            if (cmdResult.Status)
                return cmdResult.Result.ToCharArray()[0];
            else
                throw new System.NotSupportedException();
        }

        private void SetHIDReplacementCharOfControlChar(Char HIDReplacementCharOfControlChar)
        {
            // Convert.ToString on a Char gives a one-character string, so the character itself is
            // sent, not its numeric code.
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.SET_HID_REPLACEMENT_CHAR_OF_CONTROL_CHAR, Param = Convert.ToString(HIDReplacementCharOfControlChar) });
        }

        public void SetSecurityLevel(SecurityLevel level)
        {
            // The level goes out as its decimal enum value; the reply is ignored.
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.SET_SECURITY_LEVEL, Param = Convert.ToString((Int32)level) });
        }

        public SecurityLevel GetSecurityLevel()
        {
            // SecurityLevel.ONE is returned when the reply is null or failed.
            var level = SecurityLevel.ONE;
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.GET_SECURITY_LEVEL });
            if (cmdResult != null && cmdResult.Status)
            {
                level = (SecurityLevel)KDCConverter.ToInt32(cmdResult.RawResult);
            }
            return level;
        }

        public Int32 GetMinimumBarcodeLength()
        {
            var minimumBarcodeLength = 0;
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.GET_MINIMUM_BARCODE_LENGTH });
            if (cmdResult != null && cmdResult.Status)
            {
                minimumBarcodeLength = KDCConverter.ToInt32(cmdResult.RawResult);
            }
            return minimumBarcodeLength;
        }

        public void SetMinimumBarcodeLength(Int32 minimumBarcodeLength)
        {
            // Hexadecimal: a minimum length of 12 is sent as "C".
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.SET_MINIMUM_BARCODE_LENGTH, Param = minimumBarcodeLength.ToString("X") });
        }

        public Int32 GetScanTimeout()
        {
            var scanTimeout = 0;
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.GET_SCAN_TIMEOUT });
            if (cmdResult != null && cmdResult.Status)
            {
                scanTimeout = KDCConverter.ToInt32(cmdResult.RawResult);
            }
            return scanTimeout;
        }

        public void SetScanTimeout(Int32 scanTimeout)
        {
            // The timeout goes out as hexadecimal text, so 50 becomes "32".
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.SET_SCAN_TIMEOUT, Param = scanTimeout.ToString("X") });
        }

        public RereadDelay GetAutoTriggerRereadDelay()
        {
            // MEDIUM is the fallback for a null or failed reply.
            var delay = RereadDelay.MEDIUM;
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.GET_AUTO_TRIGGER_REREAD_DELAY });
            if (cmdResult != null && cmdResult.Status)
            {
                delay = (RereadDelay)KDCConverter.ToInt32(cmdResult.RawResult);
            }
            return delay;
        }

        public void SetAutoTriggerRereadDelay(RereadDelay delay)
        {
            // The delay goes out as its decimal enum value.
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.SET_AUTO_TRIGGER_REREAD_DELAY, Param = Convert.ToString((Int32)delay) });
        }

        public Boolean IsAutoTriggerEnabled()
        {
            var status = false;
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.GET_AUTO_TRIGGER_MODE });
            if (cmdResult != null && cmdResult.Status)
            {
                status = KDCConverter.ToInt32(cmdResult.RawResult) == 1;
            }
            return status;
        }

        /// <summary>
        /// Sends "1" or "0" for the auto-trigger mode and ignores the reply.
        /// </summary>
        public void EnableAutoTrigger(Boolean autoTriggerON)
        {
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.SET_AUTO_TRIGGER_MODE, Param = Convert.ToString(autoTriggerON ? 1 : 0) });
        }

        public void EnablePartialDisplayMenuEntry(Boolean partialDisplayMenuEntry)
        {
            // The mapping runs the other way from the other Enable methods: true sends "0" and
            // false sends "1".
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.SET_PARTIAL_DISPLAY_MENU_ENTRY_STATUS, Param = Convert.ToString(partialDisplayMenuEntry ? 0 : 1) });
        }

        public void SetDisplayPosition(Int32 row, Int32 column)
        {
            // Row and column are joined as decimal text with a semicolon, so row 2 and column 15
            // produce "2;15".
            var sb = new StringBuilder();
            sb.Append(Convert.ToString(row));
            sb.Append(";");
            sb.Append(Convert.ToString(column));

            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.SET_DISPLAY_POSITION, Param = sb.ToString() });
        }

        public void ClearDisplay()
        {
            // Sends the clear command with no parameter and ignores the reply.
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.SET_DISPLAY_CLEAR });
        }

        public Boolean DisplayBitmap(Int32 bitmapIndex)
        {
            // The index goes out in decimal, not hexadecimal, so index 12 is sent as "12". Returns
            // Status, or false for a null result.
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.SET_DISPLAY_BITMAP, Param = Convert.ToString(bitmapIndex) });
            return cmdResult != null ? cmdResult.Status : false;
        }

        public Boolean DisplayBitmapWithClearScreen(Int32 bitmapIndex)
        {
            // Same parameter and return handling as DisplayBitmap, but sends
            // SET_DISPLAY_BITMAP_AFTER_CLEAR instead.
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.SET_DISPLAY_BITMAP_AFTER_CLEAR, Param = Convert.ToString(bitmapIndex) });
            return cmdResult != null ? cmdResult.Status : false;
        }

        public void SetDisplayMessageFontSize(FontSize fontSize)
        {
            // The font size goes out as its decimal enum value.
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.SET_DISPLAY_MESSAGE_FONT_SIZE, Param = Convert.ToString((Int32)fontSize) });
        }

        public void SetDisplayMessageDuration(Int32 messageDisplayDuration)
        {
            // The duration goes out as hexadecimal, so 5 stays "5" and 30 becomes "1E".
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.SET_DISPLAY_MESSAGE_DURATION, Param = messageDisplayDuration.ToString("X") });
        }

        public void SetDisplayMessage(String messageToDisplay)
        {
            // RETURN_CHAR is appended after the text, so the device receives the message followed
            // by that character. A null message sends RETURN_CHAR alone, because string
            // concatenation treats null as empty.
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.SET_DISPLAY_MESSAGE, Param = messageToDisplay + RETURN_CHAR });
        }

        public void EnableMessageTextAttribute(Boolean textAttribute)
        {
            // Uses the same SET_MESSAGE_TEXT_ATTRIBUTE command as SetMessageTextAttribute; true
            // here sends the same "1" that REVERSE_TEXT sends there.
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.SET_MESSAGE_TEXT_ATTRIBUTE, Param = Convert.ToString(textAttribute ? 1 : 0) });
        }

        public Boolean SetMessageTextAttribute(MessageTextAttribute messageTextAttribute)
        {
            // Only REVERSE_TEXT maps to "1"; every other MessageTextAttribute value sends "0".
            // Returns Status, or false for a null result.
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.SET_MESSAGE_TEXT_ATTRIBUTE, Param = Convert.ToString(messageTextAttribute == MessageTextAttribute.REVERSE_TEXT ? 1 : 0) });
            return cmdResult != null ? cmdResult.Status : false;
        }

        public void SetLEDState(LEDState ledState)
        {
            // The LED state goes out as its decimal enum value.
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.SET_LED_STATE, Param = Convert.ToString((Int32)ledState) });
        }

        public void SetCustomBeepTone(Int32 onTime, Int32 offTime, Int32 repeat)
        {
            var cmd = new KDCCommand();
            cmd.Command = CMD.SET_CUSTOM_BEEP_TONE;
            // The three timings are hexadecimal and joined by '#', so onTime 10, offTime 20 and
            // repeat 3 become "A#14#3".
            cmd.Param = onTime.ToString("X") + "#" + offTime.ToString("X") + "#" + repeat.ToString("X");
            // Gives ExecCommand the long-command pause count through WaitTime instead of the
            // command's default wait.
            cmd.WaitTime = MAX_NUMBER_OF_PAUSES_FOR_LONG_COMMAND;
            var cmdResult = ExecCommand(cmd);
        }

        /// <summary>
        /// Builds the same parameter format and wait time as SetCustomBeepTone, but returns the
        /// command's Status, or false when the result is null.
        /// </summary>
        public Boolean SetCustomVibration(Int32 onTime, Int32 offTime, Int32 repeat)
        {
            var cmd = new KDCCommand();
            cmd.Command = CMD.SET_CUSTOM_VIBRATION;
            cmd.Param = onTime.ToString("X") + "#" + offTime.ToString("X") + "#" + repeat.ToString("X");
            cmd.WaitTime = MAX_NUMBER_OF_PAUSES_FOR_LONG_COMMAND;
            var cmdResult = ExecCommand(cmd);
            return cmdResult != null ? cmdResult.Status : false;
        }

        public Boolean SetSuccessAlertBeep()
        {
            // Takes no parameter. Returns Status, or false when no result comes back.
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.SET_SUCCESS_ALERT_BEEP });
            return cmdResult != null ? cmdResult.Status : false;
        }

        public Boolean SetFailureAlertBeep()
        {
            // Same handling as SetSuccessAlertBeep, with the failure alert command.
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.SET_FAILURE_ALERT_BEEP });
            return cmdResult != null ? cmdResult.Status : false;
        }

        public Boolean IsNFCModuleAttached()
        {
            var status = false;
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.IS_NFC_ATTACHED });
            if (cmdResult != null && cmdResult.Status)
            {
                // Needs three things: a non-null reply with Status true, the fifth byte of the
                // shared _rxBuffer equal to 0x40, and a raw value of 1. The buffer check reads
                // whatever ExecCommand left in _rxBuffer, so it relies on nothing overwriting the
                // buffer between the command and this line.
                status = (_rxBuffer[4] == 0x40 && (KDCConverter.ToInt32(cmdResult.RawResult) == 1));
            }
            return status;
        }

        // For K300REM only
        //
        // NDEF_MESSAGE option should be set before the scanner is attached to the bluetooth pc 
        // for PC Keyin mode
        public void SetNFCDataFormat(NFCDataFormat nfcDataFormat)
        {
            // Sends the format as its decimal enum value and ignores the reply.
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.SET_NFC_DATA_FORMAT, Param = Convert.ToString((Int32)nfcDataFormat) });
        }

        // Only valid for Quavilor, WinCE, Newton and Generic Profile.
        // PC Keyin does not support this functionality.
        public NFCDataFormat GetNFCDataFormat()
        {
            // NDEF_PAYLOAD is the fallback for a null or failed reply.
            var nfcDataFormat = NFCDataFormat.NDEF_PAYLOAD;
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.GET_NFC_DATA_FORMAT });
            if (cmdResult != null && cmdResult.Status)
            {
                nfcDataFormat = (NFCDataFormat)KDCConverter.ToInt32(cmdResult.RawResult);
            }
            return nfcDataFormat;
        }

        // Apple does not support Extended Format. Windows 8 doesn't support Extended format.
        public Boolean EnableNFCExtendedFormat(Boolean enable)
        {
            // Returns Status, or false when ExecCommand returns null.
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.SET_NFC_EXTENDED_FORMAT, Param = Convert.ToString(enable ? 1 : 0) });
            return cmdResult != null ? cmdResult.Status : false;
        }

        public Boolean IsNFCExtendedFormatEnabled()
        {
            var isEnable = false;
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.GET_NFC_EXTENDED_FORMAT });
            if (cmdResult != null && cmdResult.Status)
            {
                // Enabled only when the raw value equals 1.
                isEnable = (KDCConverter.ToInt32(cmdResult.RawResult) == 1);
            }
            return isEnable;
        }

        public void EnableNFCModulePower(Boolean powerFlag)
        {
            // Returns without sending anything when IsNFCSupported is false; the caller cannot
            // tell this from a sent command.
            if (!IsNFCSupported()) return;
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.SET_NFC_POWER_STATE, Param = Convert.ToString(powerFlag ? 1 : 0) });
        }

        /// <summary>
        /// Sends the same command as EnableNFCModulePower but reports the outcome. It returns false
        /// when NFC is not supported, when ExecCommand returns null, or when Status is false.
        /// </summary>
        public Boolean EnableNFCPower(Boolean enable)
        {
            var isEnableNFCPower = false;
            if (IsNFCSupported())
            {
                var cmdResult = ExecCommand(new KDCCommand { Command = CMD.SET_NFC_POWER_STATE, Param = Convert.ToString(enable ? 1 : 0) });
                if (cmdResult != null)
                {
                    isEnableNFCPower = cmdResult.Status;
                }
            }
            return isEnableNFCPower;
        }

        /// <summary>
        /// Probes support by asking for the NFC power state and treats an ACK response as support,
        /// whatever the Status or returned value. Whenever IsNFCSupported is true, it then writes
        /// the wake-up bytes and resets the receive state, even if the probe returned null. None of
        /// this runs when IsNFCSupported is false.
        /// </summary>
        public Boolean IsNFCCommandSupported()
        {
            var isNFCSupported = false;
            if (IsNFCSupported())
            {
                var cmdResult = ExecCommand(new KDCCommand { Command = CMD.GET_NFC_POWER_STATE });
                if (cmdResult != null)
                {
                    isNFCSupported = (cmdResult.Response == CommandResponse.ACK);
                }
                // Send a dummy wake up command to the scanner to reset Nfc Power status
                var wakeUpCmd = new Byte[2];
                // A new Byte array is zero-filled, so the scanner receives two zero bytes. The
                // false flag and MAX_NUMBER_OF_PAUSES_FOR_WAKEUP_COMMAND are handed to
                // WriteCommandToDevice unchanged.
                WriteCommandToDevice(wakeUpCmd, false, MAX_NUMBER_OF_PAUSES_FOR_WAKEUP_COMMAND);

                // The pause comes before the reset, so bytes that arrive during the 100 ms land
                // first and are then abandoned when _rxBufferPtr goes back to 0. Setting
                // IDLE_STATE lets the next command start from that state.
                Thread.Sleep(100);
                _rxBufferPtr = 0;
                ChangeDeviceState(States.IDLE_STATE);
            }
            return isNFCSupported;
        }
        public Boolean IsNFCPowerEnabled()
        {
            var isEnable = false;
            if (IsNFCSupported())
            {
                // Returns false when NFC is unsupported, when the reply is null or failed, or when
                // the raw value is anything but 1.
                var cmdResult = ExecCommand(new KDCCommand { Command = CMD.GET_NFC_POWER_STATE });
                if (cmdResult != null && cmdResult.Status)
                {
                    isEnable = (KDCConverter.ToInt32(cmdResult.RawResult) == 1);
                }
            }
            return isEnable;
        }

        // Only valid for Quavilor, WinCE, Newton and Generic Profile.
        // PC Keyin does not support this functionality.
        public Boolean IsNFCUIDOnlyEnabled()
        {
            var isSet = false;
            // Returns true only for a successful reply with raw value 1.
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.GET_NFC_UID_ONLY_ENABLE });
            if (cmdResult != null && cmdResult.Status)
            {
                isSet = (KDCConverter.ToInt32(cmdResult.RawResult) == 1);
            }
            return isSet;
        }

        // Only valid for Quavilor, WinCE, Newton and Generic Profile.
        // PC Keyin does not support this functionality.
        public void EnableNFCUIDOnly()
        {
            // Enabling and disabling use two separate commands, and neither takes a parameter.
            // Both replies are ignored.
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.SET_NFC_UID_ONLY_ENABLE });
        }

        // Only valid for Quavilor, WinCE, Newton and Generic Profile.
        // PC Keyin does not support this functionality.
        public void DisableNFCUIDOnly()
        {
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.SET_NFC_UID_ONLY_DISABLE });
        }

        /// <summary>
        /// Sends data prefixed by one character whose code is len, so len 5 adds the character with
        /// code 5. This happens only when len is at least 1 and below RECORD_PAGE_SIZE; otherwise
        /// nothing is sent and an error trace event records the time, the length and the data. The
        /// prefix comes from the len argument, not from data.Length.
        /// </summary>
        private void WriteDataToNFCTag(String data, Int32 len)
        {
            var cmd = new StringBuilder();
            if (len > 0 && len < RECORD_PAGE_SIZE)
            {
                cmd.Append((char)len);
                cmd.Append(data);
                var cmdResult = ExecCommand(new KDCCommand { Command = CMD.SET_NFC_DATA_INTO_TAG, Param = cmd.ToString() });
            }
            else
                Trace.TraceEvent(TraceEventType.Error, 1, "{0:d} {0:T} : Invalid data length: {1} :{2} ", DateTime.Now, len, data);
        }

        /// <summary>
        /// Wraps the message in the layout sent by WriteBinaryDataToNFCTag: NDEF_FORMAT_INDICATOR,
        /// a length byte, the message, then NDEF_TLV_TERMINATOR. A 5-byte message gives totalBytes
        /// 2 + 5 + 1 = 8: index 0 holds the indicator, index 1 the value 5, indexes 2 to 6 the
        /// message and index 7 the terminator. A null or empty array returns false before anything
        /// is built.
        /// </summary>
        public Boolean WriteNDEFDataToNFCTag(Byte[] nfcNDEFData)
        {
            if (nfcNDEFData == null || nfcNDEFData.Length < 1) return false;

            Int32 totalBytes = 2 + nfcNDEFData.Length + 1;   // one more byte for terminator, 0xFE
            Byte[] bytes = new Byte[totalBytes];
            bytes[0] = NDEF_FORMAT_INDICATOR; // the Start Byte (1 byte)
            bytes[1] = (Byte)nfcNDEFData.Length; // the NDEF Message length
            Buffer.BlockCopy(nfcNDEFData, 0, bytes, 2, nfcNDEFData.Length); // the NDEF Message
            bytes[totalBytes - 1] = NDEF_TLV_TERMINATOR; // the Terminator Byte (1 byte)

            return WriteBinaryDataToNFCTag(bytes, totalBytes);
        }

        public Boolean WriteBinaryDataToNFCTag(Byte[] nfcData, Int32 nfcDataLength)
        {
            if (nfcData == null || nfcDataLength < 1) return false;

            // The length comes first as hexadecimal, then '#', then the bytes decoded as UTF-8
            // text. An 8-byte array gets the prefix "8#", and a 26-byte array gets "1A#".
            var param = nfcDataLength.ToString("X") + "#" + Encoding.UTF8.GetString(nfcData);

            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.SET_NFC_DATA_INTO_TAG, Param = param });
            // Returns Status, or false when ExecCommand returns null.
            return (cmdResult != null) ? cmdResult.Status : false;
        }

        /// <summary>
        /// Splits the NFC packet in _wedgedData.rawData into separate fields of _wedgedData, and
        /// returns at once for packets not flagged as NFC. When a UHF module is attached and the
        /// tag is RFID, the whole raw data becomes the payload. Otherwise the first byte gives the
        /// UID length, the UID follows, and bytes from index 16 onward are the payload. Any
        /// exception is caught and dropped, so fields assigned before the failure stay set.
        /// </summary>
        private void ParseNFCData()
        {
            try
            {
                if (!this._incomingData.IsNFCPacket) return;

                if (this._deviceStateInfo.UHFAttached && _wedgedData.nfcTag == NFCTagType.RFID)
                {
                    // The copy gives nfcRawData its own array, so later writes to rawData do not
                    // reach it. nfcNDEFMessage gets the same hex text as nfcData.
                    _wedgedData.nfcRawData = new Byte[_wedgedData.rawData.Length];
                    Buffer.BlockCopy(_wedgedData.rawData, 0, _wedgedData.nfcRawData, 0, _wedgedData.rawData.Length);
                    _wedgedData.nfcData = KDCConverter.ToHexString(_wedgedData.nfcRawData, "X2");
                    _wedgedData.nfcNDEFMessage = _wedgedData.nfcData;
                }
                else
                {
                    // rawData[0] is the UID byte count. With rawData starting 4, AA, BB, CC, DD,
                    // the UID is AA BB CC DD. A count larger than the bytes that follow makes
                    // BlockCopy throw, and the empty catch absorbs it.
                    var bnfcUID = new Byte[_wedgedData.rawData[0]];
                    Buffer.BlockCopy(_wedgedData.rawData, 1, bnfcUID, 0, _wedgedData.rawData[0]);
                    _wedgedData.nfcUID = KDCConverter.ToHexString(bnfcUID, "X2");
                    // The reverse runs after nfcUID is formatted, so nfcUID keeps the received
                    // order and only nfcUIDReversed uses the flipped order, DD CC BB AA in the
                    // example above.
                    Array.Reverse(bnfcUID);
                    _wedgedData.nfcUIDReversed = KDCConverter.ToHexString(bnfcUID, "X2");
                    // Only packets longer than 16 bytes carry a payload here. A 24-byte packet
                    // gives an 8-byte nfcRawData copied from indexes 16 to 23. At 16 bytes or
                    // fewer, nfcRawData, nfcData and nfcNDEFMessage keep their earlier values.
                    if (_wedgedData.rawData.Length > 16)
                    {
                        _wedgedData.nfcRawData = new Byte[_wedgedData.rawData.Length - 16];
                        Buffer.BlockCopy(_wedgedData.rawData, 16, _wedgedData.nfcRawData, 0, _wedgedData.rawData.Length - 16);
                        _wedgedData.nfcData = KDCConverter.ToHexString(_wedgedData.nfcRawData, "X2");
                        _wedgedData.nfcNDEFMessage = _wedgedData.nfcData;
                    }
                }
            }
            catch
            {
            }
        }

        public Boolean IsMSRErrorBeepEnabled()
        {
            // Returns true only when a successful reply carries the raw value 1.
            var status = false;
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.GET_MSR_ERROR_BEEP });
            if (cmdResult != null && cmdResult.Status)
            {
                status = KDCConverter.ToInt32(cmdResult.RawResult) == 1;
            }
            return status;
        }

        public void EnableMSRErrorBeep(Boolean enableMSRBeep)
        {
            // Sends "1" or "0" and ignores the reply.
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.SET_MSR_ERROR_BEEP, Param = Convert.ToString(enableMSRBeep ? 1 : 0) });
        }

        public Boolean IsMSRStartEndSentinelAttached()
        {
            // Returns true only for a successful reply with raw value 1.
            var status = false;
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.GET_MSR_ATTACH_START_END_SENTINEL });
            if (cmdResult != null && cmdResult.Status)
            {
                status = KDCConverter.ToInt32(cmdResult.RawResult) == 1;
            }
            return status;
        }

        public void EnableMSRStartEndSentinelAttach(Boolean enable)
        {
            // Sends "1" or "0"; the reply is not checked.
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.SET_MSR_ATTACH_START_END_SENTINEL, Param = Convert.ToString(enable ? 1 : 0) });
        }

        public MSRDataType GetMSRDataType()
        {
            // PAYLOAD is the fallback for a null or failed reply.
            var type = MSRDataType.PAYLOAD;
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.GET_MSR_DATA_TYPE });
            if (cmdResult != null && cmdResult.Status)
            {
                type = (MSRDataType)KDCConverter.ToInt32(cmdResult.RawResult);
            }
            return type;
        }

        public void SetMSRDataType(MSRDataType type)
        {
            // The type goes out as its decimal enum value.
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.SET_MSR_DATA_TYPE, Param = Convert.ToString((Int32)type) });
        }

        public MSRDataEncryption GetMSRDataEncryption()
        {
            // NONE is returned when the reply is null or failed.
            var encryption = MSRDataEncryption.NONE;
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.GET_MSR_DATA_ENCRYPT_MODE });
            if (cmdResult != null && cmdResult.Status)
            {
                encryption = (MSRDataEncryption)KDCConverter.ToInt32(cmdResult.RawResult);
            }
            return encryption;
        }

        public void SetMSRDataEncryption(MSRDataEncryption encryption)
        {
            // The encryption mode goes out as its decimal enum value.
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.SET_MSR_DATA_ENCRYPT_MODE, Param = Convert.ToString((Int32)encryption) });
        }

        public MSRTrackSeparator GetMSRTrackSeparator()
        {
            // NONE is the fallback; a successful reply is cast to MSRTrackSeparator.
            var separator = MSRTrackSeparator.NONE;
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.GET_MSR_TRACK_SEPARATOR });
            if (cmdResult != null && cmdResult.Status)
            {
                separator = (MSRTrackSeparator)KDCConverter.ToInt32(cmdResult.RawResult);
            }
            return separator;
        }

        public void SetMSRTrackSeparator(MSRTrackSeparator separator)
        {
            // The separator goes out as its decimal enum value and the reply is ignored.
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.SET_MSR_TRACK_SEPARATOR, Param = Convert.ToString((Int32)separator) });
        }

        public MSRCardType GetMSRCardType()
        {
            // ISO is returned for a null or failed reply; otherwise the raw number is cast to
            // MSRCardType.
            var cardType = MSRCardType.ISO;
            var cmdResult = ExecCommand(new KDCCommand { Command = CMD.GET_MSR_CARD_TYPE });
            if (cmdResult != null && cmdResult.Status)
            {
                cardType = (MSRCardType)KDCConverter.ToInt32(cmdResult.RawResult);
            }
            return cardType;
        }

    }
}
