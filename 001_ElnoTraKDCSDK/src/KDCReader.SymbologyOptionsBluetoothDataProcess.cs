/*
 * Routes barcode symbology toggles to SetBarcodeOptions and IsBarcodeOptionEnabled, and turns each
 * Bluetooth, data-process and data-format setting into one KDCCommand sent through ExecCommand.
 * Getters accept a reply only when it is non-null and its Status is true; otherwise they return a
 * fixed default, so failure cannot be told apart from a real value equal to that default. Most
 * Bluetooth flag getters send the same GET_BLUETOOTH_OPTION command and each tests one bit of the
 * reply. Enum and boolean parameters are sent as decimal strings, while timeouts, positions,
 * lengths and delays are sent as hexadecimal. SetDataFormat also writes the shared
 * _deviceStateInfo cache, which GetCurrentDataFormat reads without contacting the device.
 */
using System;

namespace ElnoTra.KDC.SDK
{
    /// <summary>
    /// Represents KDC Class Interface
    /// </summary>
    public partial class KDCReader : IKDCReader
    {
        #region Barcode Symbologies

        #region UPC-E

        /// <summary>
        /// Reads the UPC-E check-digit flag through IsBarcodeOptionEnabled; every getter in the
        /// symbology regions follows this pattern, passing exactly one BarcodeOptions value.
        /// </summary>
        public bool IsUPCE_CHECKDIGITEnabled()
        {
            return IsBarcodeOptionEnabled(BarcodeOptions.UPCE_CHECK_DIGIT_ON);
        }
        /// <summary>
        /// Every symbology setter passes false as the first argument to SetBarcodeOptions, then the
        /// caller's enable flag and one BarcodeOptions value, and returns that call's bool
        /// unchanged.
        /// </summary>
        public bool EnableDisableUPCE_NUMBERSYS(bool enable)
        {
            return SetBarcodeOptions(false, enable, BarcodeOptions.UPCE_NUMBER_SYSTEM_ON);
        }
        public bool IsUPCE_NUMBERSYSEnabled()
        {
            return IsBarcodeOptionEnabled(BarcodeOptions.UPCE_NUMBER_SYSTEM_ON);
        }
        /// <summary>
        /// The 2-digit and 5-digit addenda are separate BarcodeOptions values, each toggled by its
        /// own call; enabling one here does not touch the other.
        /// </summary>
        public bool EnableDisableUPCE_2DIGIT_ADDENDA(bool enable)
        {
            return SetBarcodeOptions(false, enable, BarcodeOptions.UPCE_2DIGIT_ADDENDA_ON);
        }
        public bool IsUPCE_2DIGIT_ADDENDAEnabled()
        {
            return IsBarcodeOptionEnabled(BarcodeOptions.UPCE_2DIGIT_ADDENDA_ON);
        }
        public bool EnableDisableUPCE_5DIGIT_ADDENDA(bool enable)
        {
            return SetBarcodeOptions(false, enable, BarcodeOptions.UPCE_5DIGIT_ADDENDA_ON);
        }
        public bool IsUPCE_5DIGIT_ADDENDAEnabled()
        {
            return IsBarcodeOptionEnabled(BarcodeOptions.UPCE_5DIGIT_ADDENDA_ON);
        }

        #endregion

        #region EAN-13

        /// <summary>
        /// EAN-13 options map one-to-one onto BarcodeOptions values; the check-digit setter uses
        /// EAN13_CHECK_DIGIT_VERIFY rather than an _ON value.
        /// </summary>
        public bool EnableDisableEAN13_CHECKDIGIT(bool enable)
        {
            return SetBarcodeOptions(false, enable, BarcodeOptions.EAN13_CHECK_DIGIT_VERIFY);
        }
        public bool IsEAN13_CHECKDIGITEnabled()
        {
            return IsBarcodeOptionEnabled(BarcodeOptions.EAN13_CHECK_DIGIT_VERIFY);
        }
        public bool EnableDisableEAN13_2DIGIT_ADDENDA(bool enable)
        {
            return SetBarcodeOptions(false, enable, BarcodeOptions.EAN13_2DIGIT_ADDENDA_ON);
        }
        public bool IsEAN13_2DIGIT_ADDENDAEnabled()
        {
            return IsBarcodeOptionEnabled(BarcodeOptions.EAN13_2DIGIT_ADDENDA_ON);
        }
        public bool EnableDisableEAN13_5DIGIT_ADDENDA(bool enable)
        {
            return SetBarcodeOptions(false, enable, BarcodeOptions.EAN13_5DIGIT_ADDENDA_ON);
        }
        public bool IsEAN13_5DIGIT_ADDENDAEnabled()
        {
            return IsBarcodeOptionEnabled(BarcodeOptions.EAN13_5DIGIT_ADDENDA_ON);
        }
        /// <summary>
        /// The addenda-required option is a separate flag from the 2-digit and 5-digit addenda
        /// flags, and this method sets only that one flag.
        /// </summary>
        public bool EnableDisableEAN13_REQADDENDA(bool enable)
        {
            return SetBarcodeOptions(false, enable, BarcodeOptions.EAN13_ADDENDA_REQUIRED);
        }
        public bool IsEAN13_REQADDENDAEnabled()
        {
            return IsBarcodeOptionEnabled(BarcodeOptions.EAN13_ADDENDA_REQUIRED);
        }
        public bool EnableDisableEAN13_SEPADDENDA(bool enable)
        {
            return SetBarcodeOptions(false, enable, BarcodeOptions.EAN13_ADDENDA_SEPARATOR_ON);
        }
        public bool IsEAN13_SEPADDENDAEnabled()
        {
            return IsBarcodeOptionEnabled(BarcodeOptions.EAN13_ADDENDA_SEPARATOR_ON);
        }
        /// <summary>
        /// Toggles the ISBN translator flag with the same SetBarcodeOptions call shape as the other
        /// EAN-13 options.
        /// </summary>
        public bool EnableDisableEAN13_ISBNTRANS(bool enable)
        {
            return SetBarcodeOptions(false, enable, BarcodeOptions.EAN13_ISBN_TRANSLATOR_ON);
        }
        public bool IsEAN13_ISBNTRANSEnabled()
        {
            return IsBarcodeOptionEnabled(BarcodeOptions.EAN13_ISBN_TRANSLATOR_ON);
        }

        #endregion

        #region EAN-8

        /// <summary>
        /// EAN-8 setters and getters mirror the EAN-13 ones, with EAN8 values in place of the EAN13
        /// ones.
        /// </summary>
        public bool EnableDisableEAN8_CHECKDIGIT(bool enable)
        {
            return SetBarcodeOptions(false, enable, BarcodeOptions.EAN8_VERIFY_CHECK_DIGIT);
        }
        public bool IsEAN8_CHECKDIGITEnabled()
        {
            return IsBarcodeOptionEnabled(BarcodeOptions.EAN8_VERIFY_CHECK_DIGIT);
        }
        public bool EnableDisableEAN8_2DIGIT_ADDENDA(bool enable)
        {
            return SetBarcodeOptions(false, enable, BarcodeOptions.EAN8_2DIGIT_ADDENDA_ON);
        }
        public bool IsEAN8_2DIGIT_ADDENDAEnabled()
        {
            return IsBarcodeOptionEnabled(BarcodeOptions.EAN8_2DIGIT_ADDENDA_ON);
        }
        public bool EnableDisableEAN8_5DIGIT_ADDENDA(bool enable)
        {
            return SetBarcodeOptions(false, enable, BarcodeOptions.EAN8_5DIGIT_ADDENDA_ON);
        }
        public bool IsEAN8_5DIGIT_ADDENDAEnabled()
        {
            return IsBarcodeOptionEnabled(BarcodeOptions.EAN8_5DIGIT_ADDENDA_ON);
        }
        public bool EnableDisableEAN8_REQADDENDA(bool enable)
        {
            return SetBarcodeOptions(false, enable, BarcodeOptions.EAN8_ADDENDA_REQUIRED);
        }
        public bool IsEAN8_REQADDENDAEnabled()
        {
            return IsBarcodeOptionEnabled(BarcodeOptions.EAN8_ADDENDA_REQUIRED);
        }
        public bool EnableDisableEAN8_SEPADDENDA(bool enable)
        {
            return SetBarcodeOptions(false, enable, BarcodeOptions.EAN8_ADDENDA_SEPARATOR_ON);
        }
        public bool IsEAN8_SEPADDENDAEnabled()
        {
            return IsBarcodeOptionEnabled(BarcodeOptions.EAN8_ADDENDA_SEPARATOR_ON);
        }

        #endregion

        #region CODABAR

        /// <summary>
        /// Verify-without-transmit and verify-with-transmit are two separate BarcodeOptions values,
        /// each passed to SetBarcodeOptions alone; any interplay between them is left to
        /// SetBarcodeOptions and the device.
        /// </summary>
        public bool EnableCODABAR_DONOT_VERIFY(bool enable)
        {
            return SetBarcodeOptions(false, enable, BarcodeOptions.CODABAR_CHECK_DIGIT_VERIFY_NO_TRANSMIT);
        }
        public bool IsCODABAR_VERIFY_DONOT_TXEnabled()
        {
            return IsBarcodeOptionEnabled(BarcodeOptions.CODABAR_CHECK_DIGIT_VERIFY_NO_TRANSMIT);
        }
        public bool EnableCODABAR_VERIFY_DO_TX(bool enable)
        {
            return SetBarcodeOptions(false, enable, BarcodeOptions.CODABAR_CHECK_DIGIT_VERIFY_TRANSMIT);
        }
        public bool IsCODABAR_VERIFY_DO_TXEnabled()
        {
            return IsBarcodeOptionEnabled(BarcodeOptions.CODABAR_CHECK_DIGIT_VERIFY_TRANSMIT);
        }
        /// <summary>
        /// Concatenation-on and concatenation-required are likewise two separate flags, each set by
        /// its own call.
        /// </summary>
        public bool EnableCODABAR_CONCATENATE_ENABLE(bool enable)
        {
            return SetBarcodeOptions(false, enable, BarcodeOptions.CODABAR_CONCATENATION_ON);
        }
        public bool IsCODABAR_CONCATENATE_ENABLEEnabled()
        {
            return IsBarcodeOptionEnabled(BarcodeOptions.CODABAR_CONCATENATION_ON);
        }
        public bool EnableCODABAR_CONCATENATE_REQUIRED(bool enable)
        {
            return SetBarcodeOptions(false, enable, BarcodeOptions.CODABAR_CONCATENATION_REQUIRE);
        }
        public bool IsCODABAR_CONCATENATE_REQUIREDEnabled()
        {
            return IsBarcodeOptionEnabled(BarcodeOptions.CODABAR_CONCATENATION_REQUIRE);
        }

        #endregion

        #region CODE 39

        /// <summary>
        /// Code 39 check-digit handling uses the same pair of separate verify values as Codabar,
        /// each set independently.
        /// </summary>
        public bool EnableCODE39_VERIFY_DONOT_TX(bool enable)
        {
            return SetBarcodeOptions(false, enable, BarcodeOptions.CODE39_CHECK_DIGIT_VERIFY_NO_TRANSMIT);
        }
        public bool IsCODE39_VERIFY_DONOT_TXEnabled()
        {
            return IsBarcodeOptionEnabled(BarcodeOptions.CODE39_CHECK_DIGIT_VERIFY_NO_TRANSMIT);
        }
        public bool EnableCODE39_VERIFY_DO_TX(bool enable)
        {
            return SetBarcodeOptions(false, enable, BarcodeOptions.CODE39_CHECK_DIGIT_VERIFY_TRANSMIT);
        }
        public bool IsCODE39_VERIFY_DO_TXEnabled()
        {
            return IsBarcodeOptionEnabled(BarcodeOptions.CODE39_CHECK_DIGIT_VERIFY_TRANSMIT);
        }

        #endregion

        #region INTER 2 of 5

        /// <summary>
        /// Interleaved 2 of 5 follows the same two-flag check-digit pattern as Code 39.
        /// </summary>
        public bool EnableI2OF5_VERIFY_DONOT_TX(bool enable)
        {
            return SetBarcodeOptions(false, enable, BarcodeOptions.I2OF5_CHECK_DIGIT_VERIFY_NO_TRANSMIT);
        }
        public bool IsI2OF5_VERIFY_DONOT_TXEnabled()
        {
            return IsBarcodeOptionEnabled(BarcodeOptions.I2OF5_CHECK_DIGIT_VERIFY_NO_TRANSMIT);
        }
        public bool EnableI2OF5_VERIFY_DO_TX(bool enable)
        {
            return SetBarcodeOptions(false, enable, BarcodeOptions.I2OF5_CHECK_DIGIT_VERIFY_TRANSMIT);
        }
        public bool IsI2OF5_VERIFY_DO_TXEnabled()
        {
            return IsBarcodeOptionEnabled(BarcodeOptions.I2OF5_CHECK_DIGIT_VERIFY_TRANSMIT);
        }

        #endregion

        #region CODE 11

        /// <summary>
        /// Passes BarcodeOptions.CODE11_CHECK_DIGIT as the single flag for this setting.
        /// </summary>
        public bool EnableDisableCODE11_2_CHECKDIGIT(bool enable)
        {
            return SetBarcodeOptions(false, enable, BarcodeOptions.CODE11_CHECK_DIGIT);
        }
        public bool IsCODE11_2_CHECKDIGITEnabled()
        {
            return IsBarcodeOptionEnabled(BarcodeOptions.CODE11_CHECK_DIGIT);
        }

        #endregion

        #region TELEPEN

        /// <summary>
        /// The flag passed here is TELEPEN_AIM_OUTPUT_AIM, and the matching getter reads that same
        /// value.
        /// </summary>
        public bool EnableDisableTELEPEN_OUTPUT_ORIGINAL(bool enable)
        {
            return SetBarcodeOptions(false, enable, BarcodeOptions.TELEPEN_AIM_OUTPUT_AIM);
        }
        public bool IsTELEPEN_OUTPUT_ORIGINALEnabled()
        {
            return IsBarcodeOptionEnabled(BarcodeOptions.TELEPEN_AIM_OUTPUT_AIM);
        }

        #endregion

        #region POSTI

        /// <summary>
        /// The limited-A and limited-B values are separate flags, each set by its own call.
        /// </summary>
        public bool EnablePOSICODE_AB_LIMITEDA_MASK(bool enable)
        {
            return SetBarcodeOptions(false, enable, BarcodeOptions.POSI_CODE_AB_LIMITED_A_ON);
        }
        public bool IsPOSICODE_AB_LIMITEDA_MASKEnabled()
        {
            return IsBarcodeOptionEnabled(BarcodeOptions.POSI_CODE_AB_LIMITED_A_ON);
        }
        public bool EnablePOSICODE_AB_LIMITEDB_MASK(bool enable)
        {
            return SetBarcodeOptions(false, enable, BarcodeOptions.POSI_CODE_AB_LIMITED_B_ON);
        }
        public bool IsPOSICODE_AB_LIMITEDB_MASKEnabled()
        {
            return IsBarcodeOptionEnabled(BarcodeOptions.POSI_CODE_AB_LIMITED_B_ON);
        }

        #endregion

        #endregion

        #region Bluetooth

        /// <summary>
        /// Bit map of the GET_BLUETOOTH_OPTION reply as the getters in this region read it: 0x01
        /// toggle, 0x02 power, 0x04 power-off message, 0x08 auto connect, 0x10 auto power on, 0x20
        /// auto power off, 0x40 beep warning, 0x80 wakeup nulls. Each getter sends its own command,
        /// so reading all eight flags costs eight round trips.
        /// </summary>
        public bool IsBluetoothPowerEnabled()
        {
            bool enabled = false;
            KDCCommandResult result = ExecCommand(new KDCCommand { Command = CMD.GET_BLUETOOTH_OPTION });
            // A null result and a result with Status false are treated alike: enabled stays false,
            // so an unreachable device reads as disabled.
            if (result != null && result.Status)
            {
                // Example: a raw value of 0x0A has bits 0x02 and 0x08 set, so this returns true
                // and IsAutoConnectEnabled also returns true, while the 0x04 and 0x10 checks
                // return false.
                enabled = (KDCConverter.ToInt32(result.RawResult) & 0x02) != 0;
            }

            return enabled;
        }

        /// <summary>
        /// The enum's integer value is sent as a decimal string; the reply is assigned and then
        /// discarded, so the caller cannot see whether the device accepted it.
        /// </summary>
        public void SetBluetoothProfile(BluetoothProfile profile)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand
            {
                Command = CMD.SET_BLUETOOTH_PROFILE,
                Param = Convert.ToString((int)profile)
            });
        }

        /// <summary>
        /// HID_NORMAL is returned whenever the read fails. A successful reply is cast straight to
        /// the enum without a range check, so a number with no named member still comes back as a
        /// BluetoothProfile value.
        /// </summary>
        public BluetoothProfile GetBluetoothProfile()
        {
            BluetoothProfile profile = BluetoothProfile.HID_NORMAL;
            KDCCommandResult result = ExecCommand(new KDCCommand { Command = CMD.GET_BLUETOOTH_PROFILE });
            if (result != null && result.Status)
            {
                profile = (BluetoothProfile)KDCConverter.ToInt32(result.RawResult);
            }

            return profile;
        }

        /// <summary>
        /// Sends "1" to turn power on and "0" to turn it off; the read-back is bit 0x02 of
        /// GET_BLUETOOTH_OPTION.
        /// </summary>
        public void EnableBluetoothPower(bool BTPowerON)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand
            {
                Command = CMD.SET_BLUETOOTH_POWER,
                Param = Convert.ToString(BTPowerON ? 1 : 0)
            });
        }

        /// <summary>
        /// Reads bit 0x04 of the option byte, the flag written by EnableBluetoothPowerOffMessage.
        /// </summary>
        public bool IsPowerOffMessageEnabled()
        {
            bool enabled = false;
            KDCCommandResult result = ExecCommand(new KDCCommand { Command = CMD.GET_BLUETOOTH_OPTION });
            if (result != null && result.Status)
            {
                enabled = (KDCConverter.ToInt32(result.RawResult) & 0x04) != 0;
            }

            return enabled;
        }

        /// <summary>
        /// Sends a parameterless pairing command, and the result is not checked.
        /// </summary>
        public void SetBluetoothPairing()
        {
            KDCCommandResult result = ExecCommand(new KDCCommand
            {
                Command = CMD.SET_BLUETOOTH_PAIRING
            });
        }

        /// <summary>
        /// Writes auto-connect as "1" or "0"; IsAutoConnectEnabled reads it back as bit 0x08.
        /// </summary>
        public void EnableBluetoothAutoConnect(bool autoBTConnectON)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand
            {
                Command = CMD.SET_BLUETOOTH_AUTO_CONNECT,
                Param = Convert.ToString(autoBTConnectON ? 1 : 0)
            });
        }

        public bool IsAutoConnectEnabled()
        {
            bool enabled = false;
            KDCCommandResult result = ExecCommand(new KDCCommand { Command = CMD.GET_BLUETOOTH_OPTION });
            if (result != null && result.Status)
            {
                enabled = (KDCConverter.ToInt32(result.RawResult) & 0x08) != 0;
            }

            return enabled;
        }

        /// <summary>
        /// Sends the same command and parameter as EnableAutoReconnect, so either method produces
        /// the same result on the device.
        /// </summary>
        public void EnableBluetoothAutoReConnect(bool autoBTReConnectON)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand
                                                       {
                                                           Command = CMD.SET_BLUETOOTH_AUTO_RECONNECT,
                                                           Param = Convert.ToString(autoBTReConnectON ? 1 : 0)
                                                       });
        }
        /// <summary>
        /// Unlike the bit tests on the option byte, this command returns its own value and only
        /// exactly 1 counts as enabled; 0, 2 or any other number reads as false.
        /// </summary>
        public bool IsBluetoothAutoReConnectEnabled()
        {
            bool enabled = false;
            KDCCommandResult result = ExecCommand(new KDCCommand { Command = CMD.GET_BLUETOOTH_AUTO_RECONNECT });
            if (result != null && result.Status)
            {
                enabled = KDCConverter.ToInt32(result.RawResult) == 0x01;
            }

            return enabled;
        }

        /// <summary>
        /// Writes auto power-on; IsAutoPowerOnEnabled reads it back as bit 0x10 of the option byte.
        /// </summary>
        public void EnableBluetoothAutoPowerOn(bool autoBTPowerON)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand
            {
                Command = CMD.SET_BLUETOOTH_AUTO_POWER_ON,
                Param = Convert.ToString(autoBTPowerON ? 1 : 0)
            });
        }

        public bool IsAutoPowerOnEnabled()
        {
            bool enabled = false;
            KDCCommandResult result = ExecCommand(new KDCCommand { Command = CMD.GET_BLUETOOTH_OPTION });
            if (result != null && result.Status)
            {
                enabled = (KDCConverter.ToInt32(result.RawResult) & 0x10) != 0;
            }

            return enabled;
        }

        /// <summary>
        /// Writes auto power-off; IsBluetoothAutoPowerOffEnabled reads it back as bit 0x20.
        /// </summary>
        public void EnableBluetoothAutoPowerOff(bool autoBTPowerOff)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand
                                                       {
                                                           Command = CMD.SET_BLUETOOTH_AUTO_POWER_OFF,
                                                           Param = Convert.ToString(autoBTPowerOff ? 1 : 0)
                                                       });
        }
        public bool IsBluetoothAutoPowerOffEnabled()
        {
            bool enabled = false;
            KDCCommandResult result = ExecCommand(new KDCCommand { Command = CMD.GET_BLUETOOTH_OPTION });
            if (result != null && result.Status)
            {
                enabled = (KDCConverter.ToInt32(result.RawResult) & 0x20) != 0;
            }

            return enabled;
        }
        /// <summary>
        /// Returns 0 when the read fails, so a failed read looks the same as a stored timeout of 0.
        /// </summary>
        public int GetBluetoothAutoPowerOffTimeout()
        {
            int autoBTPowerOffTimeoutValue = 0;
            KDCCommandResult result = ExecCommand(new KDCCommand { Command = CMD.GET_BLUETOOTH_AUTO_POWER_OFF_TIMEOUT });
            if (result != null && result.Status)
            {
                autoBTPowerOffTimeoutValue = KDCConverter.ToInt32(result.RawResult);
            }

            return autoBTPowerOffTimeoutValue;
        }

        /// <summary>
        /// The timeout is sent in hexadecimal: 30 goes out as "1E" and 255 as "FF". A negative int
        /// formats as its two's-complement hex, so -1 becomes "FFFFFFFF".
        /// </summary>
        public void SetBluetoothAutoPowerOffTimeout(int autoBTPowerOffTimeoutValue)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand
                                       {
                                           Command = CMD.SET_BLUETOOTH_AUTO_POWER_OFF_TIMEOUT,
                                           Param = autoBTPowerOffTimeoutValue.ToString("X")
                                       });
        }
        /// <summary>
        /// Writes the power-off message flag, which IsPowerOffMessageEnabled reads back as bit
        /// 0x04.
        /// </summary>
        public void EnableBluetoothPowerOffMessage(bool BTpowerOffMessageON)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand
                                                       {
                                                           Command = CMD.SET_BLUETOOTH_POWER_OFF_MESSAGE,
                                                           Param =Convert.ToString(BTpowerOffMessageON ? 1 : 0)
                                                       });
        }

        /// <summary>
        /// Uses the reply's string Result rather than RawResult, and returns an empty string when
        /// the read fails.
        /// </summary>
        public string GetBluetoothMACAddress()
        {
            string macAddress = string.Empty;
            KDCCommandResult result = ExecCommand(new KDCCommand { Command = CMD.GET_BLUETOOTH_MAC_ADDRESS });
            if (result != null && result.Status)
            {
                macAddress = result.Result;
            }

            return macAddress;
        }

        /// <summary>
        /// Same pattern as the MAC address getter: the string Result on success, otherwise an empty
        /// string.
        /// </summary>
        public string GetBluetoothFirmwareVersion()
        {
            string fwVersion = string.Empty;
            KDCCommandResult result = ExecCommand(new KDCCommand { Command = CMD.GET_BLUETOOTH_FIRMWARE_VERSION });
            if (result != null && result.Status)
            {
                fwVersion = result.Result;
            }

            return fwVersion;
        }

        /// <summary>
        /// Passes the caller's string through unchanged, with no format or length check in this
        /// method.
        /// </summary>
        private void SetBluetoothMACAddress(string macAddress)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand
            {
                Command = CMD.SET_BLUETOOTH_MAC_ADDRESS,
                Param = macAddress
            });
        }

        /// <summary>
        /// The mode's integer value is sent in decimal, and the reply is ignored.
        /// </summary>
        public void SetBluetoothMode(BluetoothMode BTMode)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand
            {
                Command = CMD.SET_BLUETOOTH_MODE,
                Param = Convert.ToString((int)BTMode)
            });
        }

        /// <summary>
        /// Falls back to DISABLED when the read fails; a successful reply is cast to the enum
        /// without checking its range.
        /// </summary>
        public BluetoothAutoPowerOnDelay GetBluetoothAutoPowerOnDelay()
        {
            BluetoothAutoPowerOnDelay delay = BluetoothAutoPowerOnDelay.DISABLED;
            KDCCommandResult result = ExecCommand(new KDCCommand { Command = CMD.GET_BLUETOOTH_AUTO_POWER_ON_DELAY });
            if (result != null && result.Status)
            {
                delay = (BluetoothAutoPowerOnDelay)KDCConverter.ToInt32(result.RawResult);
            }

            return delay;
        }

        /// <summary>
        /// Unlike the getter above, this sends the enum value in hexadecimal, so a member with
        /// value 10 goes out as "A". It returns the device's Status, or false when no result comes
        /// back.
        /// </summary>
        public bool SetBluetoothAutoPowerOnDelay(BluetoothAutoPowerOnDelay delay)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand
                                                      {
                                                          Command = CMD.SET_BLUETOOTH_AUTO_POWER_ON_DELAY,
                                                          Param = ((int)delay).ToString("X")
                                                      });

            if (result != null)
                return result.Status;

            return false;
        }

        /// <summary>
        /// Sends SET_BLUETOOTH_WAKEUP_NULL_STATUS, the same command as EnableWakeupLeadingNullBytes
        /// and EnableBluetoothWakeupNull, so all three methods have the same effect on the device.
        /// </summary>
        private void EnableConfirmToSend(bool enableConfirm)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand
                                                      {
                                                          Command = CMD.SET_BLUETOOTH_WAKEUP_NULL_STATUS,
                                                          Param = Convert.ToString( enableConfirm ? 1 : 0)
                                                      });
        }

        /// <summary>
        /// Its read-back is IsWakeupNullsEnabled, which tests bit 0x80 of the option byte.
        /// </summary>
        public void EnableWakeupLeadingNullBytes(bool BTWakeupNullON)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand
            {
                Command = CMD.SET_BLUETOOTH_WAKEUP_NULL_STATUS,
                Param = Convert.ToString(BTWakeupNullON ? 1 : 0)
            });
        }

        /// <summary>
        /// Sends a parameterless command and does not check the result.
        /// </summary>
        private void ActivateBluetoothConnection()
        {
            KDCCommandResult result = ExecCommand(new KDCCommand { Command = CMD.ACTIVATE_BLUETOOTH_CONNECTION });
        }

        public void EnableAutoReconnect(bool autoReconnect)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand
            {
                Command = CMD.SET_BLUETOOTH_AUTO_RECONNECT,
                Param = Convert.ToString(autoReconnect ? 1 : 0)
            });
        }

        /// <summary>
        /// Shares its command and its exactly-1 test with IsBluetoothAutoReConnectEnabled, so the
        /// two always return the same answer for the same reply.
        /// </summary>
        public bool IsAutoReconnectEnabled()
        {
            bool enabled = false;
            KDCCommandResult result = ExecCommand(new KDCCommand { Command = CMD.GET_BLUETOOTH_AUTO_RECONNECT });
            if (result != null && result.Status)
            {
                enabled = KDCConverter.ToInt32(result.RawResult) == 0x01;
            }

            return enabled;
        }

        /// <summary>
        /// Sends the same command as EnableWakeupLeadingNullBytes; either method can be used.
        /// </summary>
        public void EnableBluetoothWakeupNull(bool BTWakeupNullON)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand
                                                       {
                                                           Command = CMD.SET_BLUETOOTH_WAKEUP_NULL_STATUS,
                                                           Param = Convert.ToString(BTWakeupNullON ? 1 : 0)
                                                       });
        }
        public bool IsWakeupNullsEnabled()
        {
            bool enabled = false;
            KDCCommandResult result = ExecCommand(new KDCCommand { Command = CMD.GET_BLUETOOTH_OPTION });
            if (result != null && result.Status)
            {
                // Bit 0x80 is the highest bit of the option byte; a raw value of 0x81 reads as
                // enabled here and in IsBluetoothToggleEnabled.
                enabled = (KDCConverter.ToInt32(result.RawResult) & 0x80) != 0;
            }

            return enabled;
        }

        public bool IsBluetoothBeepWarningEnabled()
        {
            bool enabled = false;
            KDCCommandResult result = ExecCommand(new KDCCommand { Command = CMD.GET_BLUETOOTH_OPTION });
            if (result != null && result.Status)
            {
                // Bit 0x40 holds the beep warning flag, written by EnableBluetoothBeepWarning.
                enabled = (KDCConverter.ToInt32(result.RawResult) & 0x40) != 0;
            }

            return enabled;
        }

        public void EnableBluetoothBeepWarning(bool beepWarningON)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand
                                                       {
                                                           Command = CMD.SET_BLUETOOTH_BEEP_WARNING,
                                                           Param = Convert.ToString(beepWarningON ? 1 : 0)
                                                       });
        }

        /// <summary>
        /// Returns the device's Status so the caller can detect a rejected write, or false when no
        /// result comes back; the read-back is bit 0x01.
        /// </summary>
        public bool EnableBluetoothToggle(bool enable)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand
                                                       {
                                                           Command = CMD.SET_BLUETOOTH_TOGGLE,
                                                           Param = Convert.ToString(enable ? 1 : 0)
                                                       });

            if (result != null)
                return result.Status;

            return false;
        }

        public bool IsBluetoothToggleEnabled()
        {
            bool enabled = false;
            KDCCommandResult result = ExecCommand(new KDCCommand { Command = CMD.GET_BLUETOOTH_OPTION });
            if (result != null && result.Status)
            {
                enabled = (KDCConverter.ToInt32(result.RawResult) & 0x01) != 0;
            }

            return enabled;
        }

        /// <summary>
        /// The disconnect button has its own GET command, so it is not read from the shared option
        /// byte.
        /// </summary>
        public bool EnableBluetoothDisconnectButton(bool enable)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand
                                                       {
                                                           Command = CMD.SET_BLUETOOTH_DISCONNECT_BUTTON,
                                                           Param = Convert.ToString(enable ? 1 : 0)
                                                       });

            if (result != null)
                return result.Status;

            return false;
        }

        public bool IsBluetoothDisconnectButtonEnabled()
        {
            bool enabled = false;
            KDCCommandResult result = ExecCommand(new KDCCommand { Command = CMD.GET_BLUETOOTH_DISCONNECT_BUTTON });
            if (result != null && result.Status)
            {
                // Only a raw value of exactly 1 counts as enabled.
                enabled = KDCConverter.ToInt32(result.RawResult) == 1;
            }

            return enabled;
        }

        /// <summary>
        /// BT 단말에 연결되어진 Bluetooth Name을 얻어 옵니다.
        /// </summary>
        /// <returns>Bluetooth Name</returns>
        public string GetBluetoothName()
        {
            // Starts as null rather than an empty string, so a failed read returns null here and
            // through GetConnectedDeviceName, while the other string getters in this region return
            // an empty string.
            string retName = null;
            KDCCommandResult result = ExecCommand(new KDCCommand { Command = CMD.GET_BT_NAME });
            if (result != null && result.Status)
            {
                retName = result.Result;
            }

            return retName;
        }

        /// <summary>
        /// Bluetooth Name을 설정합니다.
        /// 디바이스는 이름의 최대 길이는 14자 입니다.
        /// SDK는 일치하는 조건을 만들기 위해 '\r'을 추가 합니다.
        /// </summary>
        /// <param name="btName">Bluetooth Name</param>
        public bool SetBluetoothName(string btName)
        {
            // The three branches give different endings. null becomes just "\r". A name such as
            // "Scanner01" (9 chars) becomes "Scanner01\r" (10 chars). A 20-character name is cut
            // to its first 14 characters and gets no '\r', and a name of exactly 14 characters
            // keeps all 14 and gains '\r', making 15.
            if (btName == null)
                btName = "\r";
            else if (btName.Length > 14) // Bluetooth Name의 최대길이는 14개
                btName = btName.Substring(0, 14);
            else
                btName += "\r"; // Bluetooth Name이 NULL이 아니면 '\r'을 더한다.
            

            // The possibly altered name goes out unchanged as the parameter, and the device's
            // Status is returned, or false when no result comes back.
            KDCCommandResult result = ExecCommand(new KDCCommand
            {
                Command = CMD.SET_BT_NAME,
                Param = btName
            });

            if (result != null)
                return result.Status;

            return false;
        }
        
        /// <summary>
        /// Delegates entirely to GetBluetoothName, so it returns null on failure and sends the same
        /// GET_BT_NAME command.
        /// </summary>
        public string GetConnectedDeviceName()
        {
             return  GetBluetoothName();
        }

        /// <summary>
        /// Returns the device's Status, or false when there is no result; the read-back uses
        /// GET_BLUETOOTH_AUTO_PAIRING with an exactly-1 test.
        /// </summary>
        public bool EnableBluetoothAutoPairing(bool enable)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand
            {
                Command = CMD.SET_BLUETOOTH_AUTO_PAIRING,
                Param = Convert.ToString(enable ? 1 : 0)
            });

            if (result != null)
                return result.Status;

            return false;
        }

        public bool IsBluetoothAutoPairingEnabled()
        {
            bool enabled = false;
            KDCCommandResult result = ExecCommand(new KDCCommand { Command = CMD.GET_BLUETOOTH_AUTO_PAIRING });
            if (result != null && result.Status)
            {
                enabled = KDCConverter.ToInt32(result.RawResult) == 1;
            }

            return enabled;
        }
        /// <summary>
        /// Reads with GET_BLUETOOTH_PIN2 and returns an empty string on failure.
        /// </summary>
        public string GetBluetoothPinCode()
        {
            string pinCode = string.Empty;
            KDCCommandResult result = ExecCommand(new KDCCommand { Command = CMD.GET_BLUETOOTH_PIN2 });

            if (result != null && result.Status)
                pinCode = result.Result;

            return pinCode;
        }

        /// <summary>
        /// The PIN is passed through as given, with no length or character check in this method;
        /// the bool is the device's Status.
        /// </summary>
        public bool SetBluetoothPinCode(string pinCode)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand { Command = CMD.SET_BLUETOOTH_PIN2, Param = pinCode });
            if (result != null)
                return result.Status;

            return false;
        }

        #endregion

        #region DataProess

        /// <summary>
        /// The mode's integer value is sent in decimal, and the result is discarded.
        /// </summary>
        public void SetDataProcessMode(DataProcess mode)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand
                                                       {
                                                           Command = CMD.SET_DATA_PROCESS_MODE,
                                                           Param = Convert.ToString((int)mode)
                                                       });
        }

        /// <summary>
        /// WEDGE_ONLY is returned on a failed read; a successful reply is cast without a range
        /// check.
        /// </summary>
        public DataProcess GetDataProcessMode()
        {
            DataProcess mode = DataProcess.WEDGE_ONLY;
            KDCCommandResult result = ExecCommand(new KDCCommand { Command = CMD.GET_DATA_PROCESS_MODE });
            if (result != null && result.Status)
            {
                mode = (DataProcess)KDCConverter.ToInt32(result.RawResult);
            }

            return mode;
        }

        /// <summary>
        /// Sends a parameterless finish-synchronization command and ignores the result;
        /// StartSynchronization sends the matching start command the same way.
        /// </summary>
        public void FinishSynchronization()
        {
            KDCCommandResult result = ExecCommand(new KDCCommand
                                                       {
                                                           Command = CMD.SET_FINISH_SYNCHRONIZATION
                                                       });
        }

        public void StartSynchronization()
        {
            KDCCommandResult result = ExecCommand(new KDCCommand
                                                       {
                                                           Command = CMD.SET_START_SYNCHRONIZATION
                                                       });
        }

        /// <summary>
        /// The terminator's integer value is sent in decimal; GetDataTerminator falls back to CRLF
        /// when its read fails.
        /// </summary>
        public void SetDataTerminator(DataTerminator terminator)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand
                                                       {
                                                           Command = CMD.SET_TERMINATION_CHARACTER,
                                                           Param = Convert.ToString((int)terminator)
                                                       });
        }

        public DataTerminator GetDataTerminator()
        {
            DataTerminator terminator = DataTerminator.CRLF;
            KDCCommandResult result = ExecCommand(new KDCCommand { Command = CMD.GET_TERMINATION_CHARACTER });
            if (result != null && result.Status)
            {
                terminator = (DataTerminator)KDCConverter.ToInt32(result.RawResult);
            }

            return terminator;
        }

        /// <summary>
        /// Only a raw value of exactly 1 counts as enabled; a failed read gives false.
        /// </summary>
        public bool IsDuplicateCheckEnabled()
        {
            bool enabled = false;
            KDCCommandResult result = ExecCommand(new KDCCommand { Command = CMD.GET_DUPLICATE_CHECK });
            if (result != null && result.Status)
            {
                enabled = KDCConverter.ToInt32(result.RawResult) == 1;
            }

            return enabled;
        }

        /// <summary>
        /// Writes "1" or "0" for the duplicate check and does not report the outcome.
        /// </summary>
        public void EnableDuplicateCheck(bool duplicateCheckON)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand
                                                        {
                                                            Command = CMD.SET_DUPLICATE_CHECK,
                                                            Param = Convert.ToString(duplicateCheckON ? 1 : 0)
                                                        });
        }

        /// <summary>
        /// The position is sent in hexadecimal, so 16 goes out as "10".
        /// </summary>
        public void SetPartialDataDisplayStartPosition(int partialDisplayStartPostion)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand
                                                       {
                                                           Command = CMD.SET_DISPLAY_PARTIAL_DATA_START_POSITION,
                                                           Param = partialDisplayStartPostion.ToString("X")
                                                       });
        }

        /// <summary>
        /// Returns the constant -1 without querying the device, so callers never see the value sent
        /// by SetPartialDataDisplayStartPosition.
        /// </summary>
        public int GetPartialDataDisplayStartPosition()
        {
            return -1; // deprecated
        }

        /// <summary>
        /// The length is sent in hexadecimal, like the start position above.
        /// </summary>
        public void SetPartialDataDisplayLength(int partialDisplayDatalength)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand
                                                       {
                                                           Command = CMD.SET_DISPLAY_PARTIAL_DATA_LENGTH,
                                                           Param = partialDisplayDatalength.ToString("X")
                                                       });
        }

        /// <summary>
        /// Returns the constant -1 without querying the device, regardless of what
        /// SetPartialDataDisplayLength sent.
        /// </summary>
        public int GetPartialDataDisplayLength()
        {
            return -1; // deprecated.
        }

        /// <summary>
        /// The action enum is sent in decimal; GetPartialDisplayAction returns ERASE when its read
        /// fails.
        /// </summary>
        public void SetPartialDisplayAction(PartialDataAction partialDisplayAction)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand
                                                       {
                                                           Command = CMD.SET_DISPLAY_PARTIAL_DATA_ACTION,
                                                           Param = Convert.ToString((int)partialDisplayAction)
                                                       });
        }

        public PartialDataAction GetPartialDisplayAction()
        {
            PartialDataAction action = PartialDataAction.ERASE;
            KDCCommandResult result = ExecCommand(new KDCCommand { Command = CMD.GET_DISPLAY_PARTIAL_DATA_ACTION });
            if (result != null && result.Status)
            {
                action = (PartialDataAction)KDCConverter.ToInt32(result.RawResult);
            }

            return action;
        }

        #region DataFormating
        /// <summary>
        /// Only a raw value of exactly 1 counts as enabled; failure gives false.
        /// </summary>
        public bool IsScanIfConnectedEnabled()
        {
            bool enabled = false;
            KDCCommandResult result = ExecCommand(new KDCCommand { Command = CMD.GET_SCAN_IF_CONNECTED });
            if (result != null && result.Status)
            {
                enabled = KDCConverter.ToInt32(result.RawResult) == 1;
            }

            return enabled;
        }

        public void EnableScanIfConnected(bool scanIfConnected)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand
                                                       {
                                                           Command = CMD.SET_SCAN_IF_CONNECTED,
                                                           Param = Convert.ToString(scanIfConnected ? 1 : 0)
                                                       });
        }

        /// <summary>
        /// Queries the device each time and returns BARCODE_ONLY when the read fails, unlike
        /// GetCurrentDataFormat, which only reads the local cache.
        /// </summary>
        public DataFormat GetDataFormat()
        {
            DataFormat format = DataFormat.BARCODE_ONLY;

            KDCCommandResult result = ExecCommand(new KDCCommand { Command = CMD.GET_DATA_FORMAT });
            if (result != null && result.Status)
            {
                format = (DataFormat) KDCConverter.ToInt32(result.RawResult);
            }

            return format;
        }

        /// <summary>
        /// Sends no command. It returns the WedgedDataFormat cached in _deviceStateInfo, which
        /// SetDataFormat updates, or BARCODE_ONLY when no state object exists.
        /// </summary>
        public DataFormat GetCurrentDataFormat()
        {
            DataFormat format = DataFormat.BARCODE_ONLY;

            if (_deviceStateInfo != null)
                format = _deviceStateInfo.WedgedDataFormat;

            return format;
        }

        /// <summary>
        /// The cache is written only after the device reports success, so a rejected or failed
        /// write leaves GetCurrentDataFormat returning the previous format.
        /// </summary>
        public void SetDataFormat(DataFormat dataFormat)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand
                                                       {
                                                           Command = CMD.SET_DATA_FORMAT,
                                                           Param = Convert.ToString((int)dataFormat)
                                                       });

            if (result != null && result.Status)
            {
                if (_deviceStateInfo != null)
                    _deviceStateInfo.WedgedDataFormat = dataFormat;
            }
        }

        /// <summary>
        /// Returns the string Result, or an empty string on failure.
        /// </summary>
        public string GetDataPrefix()
        {
            string prefix = string.Empty;
            KDCCommandResult result = ExecCommand(new KDCCommand { Command = CMD.GET_PREFIX_STRING });
            if (result != null && result.Status)
            {
                prefix = result.Result;
            }

            return prefix;
        }

        /// <summary>
        /// The parameter is the prefix length in hexadecimal, then '#', then the text: "AB" becomes
        /// "2#AB" and a 12-character prefix starts with "C#". The prefix must not be null, because
        /// its Length is read to build the parameter.
        /// </summary>
        public void SetDataPrefix(string prefix)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand
                                                       {
                                                           Command = CMD.SET_PREFIX_STRING,
                                                           Param = prefix.Length.ToString("X") + "#" + prefix
                                                       });
        }

        /// <summary>
        /// Returns the string Result, or an empty string on failure.
        /// </summary>
        public string GetDataSuffix()
        {
            string suffix = string.Empty;
            KDCCommandResult result = ExecCommand(new KDCCommand { Command = CMD.GET_SUFFIX_STRING });
            if (result != null && result.Status)
            {
                suffix = result.Result;
            }

            return suffix;
        }

        /// <summary>
        /// Builds the same length-prefixed parameter as SetDataPrefix: "\r\n" goes out as "2#\r\n".
        /// A null suffix throws when its Length is read.
        /// </summary>
        public void SetDataSuffix(string suffix)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand
                                                       {
                                                           Command = CMD.SET_SUFFIX_STRING,
                                                           Param = suffix.Length.ToString("X") + "#" + suffix
                                                       });
        }

        /// <summary>
        /// The enum's integer value is sent in decimal, and the result is ignored.
        /// </summary>
        public void SetAIMIDSetting(AIMIDStatus position)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand
                                                       {
                                                           Command = CMD.SET_AIM_ID_SETTING,
                                                           Param = Convert.ToString((int)position)
                                                       });
        }
        /// <summary>
        /// Returns NONE when the read fails; a successful reply is cast without a range check.
        /// </summary>
        public AIMIDStatus GetAIMIDSetting()
        {
            AIMIDStatus position = AIMIDStatus.NONE;
            KDCCommandResult result = ExecCommand(new KDCCommand { Command = CMD.GET_AIM_ID_SETTING });

            if (result != null && result.Status)
            {
                position = (AIMIDStatus)KDCConverter.ToInt32(result.RawResult);
            }

            return position;
        }

        #endregion

        /// <summary>
        /// A null argument sends nothing. Otherwise three commands go out in a fixed order: start
        /// position, then length (both in hexadecimal), then action (in decimal). Each result
        /// overwrites the previous one and none is returned, so a failure at any step goes
        /// unreported and later steps still run.
        /// </summary>
        public void SetBarcodePartialDataOption(KDCPartialDataOptions partialDataOpt)
        {
            if(partialDataOpt != null)
            {
                KDCCommandResult result =  ExecCommand(new KDCCommand { Command = CMD.SET_PARTIAL_DATA_START_POSITION, Param = partialDataOpt.StartingPosition.ToString("X") });
                result = ExecCommand(new KDCCommand { Command = CMD.SET_PARTIAL_DATA_LENGTH, Param = partialDataOpt.Length.ToString("X") });
                result = ExecCommand(new KDCCommand { Command = CMD.SET_PARTIAL_DATA_ACTION, Param = Convert.ToString((int)partialDataOpt.DataAction) });
            }
        }

        #endregion
    }
}
