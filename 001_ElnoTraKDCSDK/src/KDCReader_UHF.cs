/*
 * Adds UHF module commands to the partial KDCReader class. There are simple settings (burst mode,
 * key event, region, smart hopping, power level and timeout, TID read window, auto session
 * control, user read/write mode) and tag operations (inventory, select, read, write, lock, kill,
 * untraceable, select and query parameters). Each settings method checks IsUHFSupported, sends one
 * KDCCommand through ExecCommand, and returns the reply's Status or its RawResult as an integer,
 * falling back to false, -1 or a default enum value. The tag methods check
 * _deviceStateInfo.UHFAttached instead, build a ';'-separated hex parameter string, and count as
 * successful only when ParseUHFResponseHeader accepts the reply and the UHFStatus error code is 0.
 * GetUHFTagList alone skips ExecCommand and drives the port, receive buffer and device state
 * itself.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace ElnoTra.KDC.SDK
{
    public partial class KDCReader
    {
        /// <summary>
        /// Get UHF burst mode setting status
        /// </summary>
        /// <returns>UHF burst mode setting status</returns>
        public bool IsUHFBurstModeEnabled()
        {
            // Without UHF support nothing is sent and the method reports disabled, the same value
            // a failed query gives, so false cannot tell the two cases apart.
            if (!IsUHFSupported())
                return false;

            bool result = false;
            KDCCommandResult res;

            // This settings query uses ExecCommand's default wait, with no WaitTime set.
            res = ExecCommand(new KDCCommand { Command = CMD.GET_UHF_BURST_MODE });
            // A null result or a false Status leaves result at false.
            if (res != null && res.Status)
            {
                // KDCConverter.ToInt32 turns the raw reply into a number, and only exactly 1
                // counts as enabled, so 0, 2 or any other value gives false.
                result = KDCConverter.ToInt32(res.RawResult) == 1;
            }

            return result;
        }

        /// <summary>
        /// Enable UHF burst mode
        /// </summary>
        /// <param name="enable">UHF burst mode setting</param>
        /// <returns>true if success, false otherwise</returns>
        public bool EnableUHFBurstMode(bool enable)
        {
            // Returns false without sending anything when UHF is unsupported, so false can mean
            // either no UHF or a rejected command.
            if (!IsUHFSupported())
                return false;

            // The flag travels as decimal text in Param: true sends "1" and false sends "0".
            KDCCommandResult result = ExecCommand
                (new KDCCommand { Command = CMD.SET_UHF_BURST_MODE, Param = Convert.ToString(enable ? 1 : 0) });
            // A null reply from ExecCommand counts as failure; otherwise the reader's Status is
            // returned as is.
            if (result != null)
                return result.Status;
            else
                return false;
        }

        /// <summary>
        /// Get UHF key event setting status
        /// </summary>
        /// <returns>UHF key event setting status</returns>
        public bool IsUHFKeyEventEnabled()
        {
            // Follows the same pattern as IsUHFBurstModeEnabled: no UHF support gives false before
            // any command goes out.
            if (!IsUHFSupported())
                return false;

            bool result = false;
            KDCCommandResult res;

            res = ExecCommand(new KDCCommand { Command = CMD.GET_UHF_KEY_EVENT });
            // A failed or missing reply leaves result at false, which looks the same as a disabled
            // key event.
            if (res != null && res.Status)
            {
                // Only a reply whose integer value is exactly 1 yields true.
                result = KDCConverter.ToInt32(res.RawResult) == 1;
            }

            return result;
        }

        /// <summary>
        /// Enable UHF key event
        /// </summary>
        /// <param name="enable">UHF key event status</param>
        /// <returns>true if success, false otherwise</returns>
        public bool EnableUHFKeyEvent(bool enable)
        {
            // An unsupported UHF module short-circuits to false, so no SET_UHF_KEY_EVENT is sent.
            if (!IsUHFSupported())
                return false;

            // Encodes the flag as "1" or "0", the same values IsUHFKeyEventEnabled reads back.
            KDCCommandResult result = ExecCommand
                (new KDCCommand { Command = CMD.SET_UHF_KEY_EVENT, Param = Convert.ToString(enable ? 1 : 0) });

            // Returns the reader's Status, or false when ExecCommand gives no result.
            if (result != null)
                return result.Status;
            else
                return false;
        }

        /// <summary>
        /// Get UHF module on / off status
        /// </summary>
        /// <returns>true if module exists, false otherwise</returns>
        public bool IsUHFModuleAttached()
        {
            // Unsupported UHF is reported as no module attached.
            if (!IsUHFSupported())
                return false;

            KDCCommandResult res = ExecCommand(new KDCCommand { Command = CMD.IS_UHF_MODULE_ATTACHED });
            // Attachment is judged only by a successful reply that carries a non-null RawResult;
            // its content is not inspected, so any payload means attached.
            return res != null && res.Status && res.RawResult != null;
        }

        /// <summary>
        /// Get country region of UHF module
        /// </summary>
        /// <returns>UHF module country region</returns>
        public UHFRegion GetUHFRegion()
        {
            // CN is the fallback both for unsupported UHF and for a failed query, so a CN result
            // does not prove that the module reported CN.
            if (!IsUHFSupported())
                return UHFRegion.CN;

            UHFRegion region = UHFRegion.CN;
            KDCCommandResult res;

            // Region commands pass UHF_MAX_WAIT_TIME_A_COMMAND as WaitTime, unlike the flag
            // getters above, which rely on ExecCommand's default wait.
            res = ExecCommand(new KDCCommand { Command = CMD.GET_UHF_REGION, WaitTime = UHF_MAX_WAIT_TIME_A_COMMAND });
            if (res != null && res.Status)
            {
                // The reply integer is cast straight to UHFRegion with no range check, so an
                // unknown code yields an enum value that has no named member.
                region = (UHFRegion)KDCConverter.ToInt32(res.RawResult);
            }

            return region;
        }

        /// <summary>
        /// Set country region of UHF module
        /// </summary>
        /// <param name="region">UHF module country region</param>
        /// <returns>true if success, false otherwise</returns>
        public bool SetUHFRegion(UHFRegion region)
        {
            // No command is sent when UHF is unsupported.
            if (!IsUHFSupported())
                return false;

            // The region goes out as its underlying integer in decimal text, the same numbering
            // GetUHFRegion casts back from, and uses the longer UHF command wait.
            KDCCommandResult result = ExecCommand
                (new KDCCommand { Command = CMD.SET_UHF_REGION, Param = Convert.ToString((int)region), WaitTime = UHF_MAX_WAIT_TIME_A_COMMAND });
            if (result != null)
                return result.Status;
            else
                return false;
        }

        /// <summary>
        /// Execute UHF smart hopping
        /// </summary>
        /// <returns>true if success, false otherwise</returns>
        public bool ExecuteUHFSmartHopping()
        {
            // Unsupported UHF returns false without starting the hop.
            if (!IsUHFSupported())
                return false;

            // Smart hopping waits a fixed 1000 pauses of 10 ms, about 10 s, instead of the usual
            // UHF command wait.
            KDCCommandResult result = ExecCommand
                (new KDCCommand { Command = CMD.EXEC_UHF_SMART_HOPPING, WaitTime = UHF_MAX_WAIT_TIME_SMART_HOPPING });
            // A null reply within the wait counts as failure; otherwise the reader's Status says
            // whether the hop succeeded.
            if(result != null)
                return result.Status;
            else
                return false;
        }

        /// <summary>
        /// Get UHF smart hopping setting status
        /// </summary>
        /// <returns>UHF smart hopping setting status</returns>
        public bool IsUHFSmartHoppingEnabled()
        {
            // Unsupported UHF reads as smart hopping disabled.
            if (!IsUHFSupported())
                return false;

            bool result = false;
            KDCCommandResult res;

            // This enable flag is separate from ExecuteUHFSmartHopping, which runs a hop and does
            // not read or change the flag.
            res = ExecCommand(new KDCCommand { Command = CMD.GET_UHF_SMART_HOPPING_ENABLE });
            if (res != null && res.Status)
            {
                // Exactly 1 means enabled; any other parsed value, or a failed query, gives false.
                result = KDCConverter.ToInt32(res.RawResult) == 1;
            }

            return result;
        }

        /// <summary>
        /// Enable UHF smart hopping
        /// </summary>
        /// <param name="enable">UHF smart hopping status</param>
        /// <returns>true if success, false otherwise</returns>
        public bool EnableUHFSmartHopping(bool enable)
        {
            // Returns false without sending when UHF is unsupported.
            if (!IsUHFSupported())
                return false;

            // The flag is sent as "1" or "0" in decimal text.
            KDCCommandResult result = ExecCommand
                (new KDCCommand { Command = CMD.SET_UHF_SMART_HOPPING_ENABLE, Param = Convert.ToString(enable ? 1 : 0) });
            // Returns the reader's Status, or false for a null reply.
            if (result != null)
                return result.Status;
            else
                return false;
        }

        /// <summary>
        /// Cancel UHF reading action
        /// </summary>
        public void CancelUHFReading()
        {
            // The cancel goes through ExecCommandNoWaitNoWakeup rather than ExecCommand, and its
            // result is discarded, so the caller learns nothing about whether reading stopped;
            // with no UHF support nothing is sent.
            if (IsUHFSupported())
                ExecCommandNoWaitNoWakeup(new KDCCommand { Command = CMD.SET_UHF_CANCEL_READING }, true);
        }

        /// <summary>
        /// Get UHF module type
        /// </summary>
        /// <returns>List of UHFModuleType</returns>
        public UHFModuleType GetUHFModuleType()
        {
            // MODULE_DETACHED is the fallback both when UHF is unsupported and when the query
            // fails, so it does not prove the module is absent.
            UHFModuleType result = UHFModuleType.MODULE_DETACHED;
            if (IsUHFSupported())
            {
                KDCCommandResult res = ExecCommand(new KDCCommand { Command = CMD.GET_UHF_MODULE_TYPE });
                if (res != null && res.Status)
                {
                    // The reply integer is cast directly to UHFModuleType without validation.
                    result = (UHFModuleType)KDCConverter.ToInt32(res.RawResult);
                }

            }

            return result;
        }

        /// <summary>
        /// Get UHF power level
        /// </summary>
        /// <returns>Power level</returns>
        public int GetUHFPowerLevelEx()
        {
            // -1 marks unsupported UHF or a failed query; any successful reply value is returned
            // as parsed, with no range check.
            int result = -1;
            if (IsUHFSupported())
            {
                KDCCommandResult res = ExecCommand(new KDCCommand { Command = CMD.GET_UHF_POWER_LEVEL_EX });
                if (res != null && res.Status)
                {
                    // The raw reply is parsed with KDCConverter.ToInt32, the same as the other
                    // integer getters.
                    result = KDCConverter.ToInt32(res.RawResult);
                }

            }

            return result;
        }

        /// <summary>
        /// Set UHF power level
        /// </summary>
        /// <param name="powerLevel">powder level to set</param>
        /// <returns>true on sucess, false otherwise</returns>
        public bool SetUHFPowerLevelEx(int powerLevel)
        {
            // result stays false when UHF is unsupported or when ExecCommand returns null.
            bool result = false;
            if (IsUHFSupported())
            {
                // Unlike the decimal flags, the level goes out as unpadded uppercase hex, so 30
                // becomes "1E" and 5 becomes "5"; it also waits UHF_MAX_WAIT_TIME_A_COMMAND.
                KDCCommandResult res = ExecCommand(new KDCCommand { Command = CMD.SET_UHF_POWER_LEVEL_EX, Param = powerLevel.ToString("X"), WaitTime = UHF_MAX_WAIT_TIME_A_COMMAND });
                if (res != null)
                    result = res.Status;
            }

            return result;
        }

        /// <summary>
        /// Get UHF power level off time
        /// </summary>
        /// <returns>UHF power level off time. 0 is not turned off.</returns>
        public int GetUHFPowerTimeout()
        {
            // -1 means no value was obtained; a successful reply is parsed as an integer and
            // returned unchanged.
            int result = -1;
            if (IsUHFSupported())
            {
                KDCCommandResult res = ExecCommand(new KDCCommand { Command = CMD.GET_UHF_POWER_TIMEOUT });
                if (res != null && res.Status)
                {
                    // A successful reply of 0 is returned as 0, which the summary reads as "not
                    // turned off", so it stays distinct from the -1 failure value.
                    result = KDCConverter.ToInt32(res.RawResult);
                }
            }

            return result;
        }

        /// <summary>
        /// Set UHF power level off time
        /// </summary>
        /// <param name="timeOut">Time to turn off, from 0. iOS 0 is not turned off. Android has a minimum value of 5.</param>
        /// <returns>true on success, false otherwise</returns>
        public bool SetUHFPowerTimeout(int timeOut)
        {
            bool result = false;
            if (IsUHFSupported())
            {
                // timeOut is hex-encoded, so 10 goes out as "A" and 0 as "0"; no minimum or range
                // check is applied here.
                KDCCommandResult res = ExecCommand(new KDCCommand { Command = CMD.SET_UHF_POWER_TIMEOUT, Param = timeOut.ToString("X") });
                // A null reply leaves result false; otherwise the reader's Status is returned.
                if (res != null)
                    result = res.Status;
            }

            return result;
        }

        /// <summary>
        /// Get TID data byte length
        /// </summary>
        /// <returns>TID data byte length</returns>
        public int GetUHFReadTIDLength()
        {
            // -1 signals unsupported UHF or a failed query.
            int result = -1;
            if (IsUHFSupported())
            {
                KDCCommandResult res = ExecCommand(new KDCCommand { Command = CMD.GET_UHF_READ_TID_LENGTH });
                if (res != null && res.Status)
                {
                    // The reply is parsed as an integer and returned without any range check.
                    result = KDCConverter.ToInt32(res.RawResult);
                }
            }

            return result;
        }

        /// <summary>
        /// Set TID data byte length
        /// </summary>
        /// <param name="length">Tid byte length to set</param>
        /// <returns>true on success, false otherwise</returns>
        public bool SetUHFReadTIDLength(int length)
        {
            bool result = false;
            if (IsUHFSupported())
            {
                // length is sent in hex, so 12 becomes "C"; a negative number becomes its
                // eight-digit two's-complement form, such as -1 as "FFFFFFFF".
                KDCCommandResult res = ExecCommand(new KDCCommand { Command = CMD.SET_UHF_READ_TID_LENGTH, Param = length.ToString("X") });
                if (res != null)
                    result = res.Status;
            }

            return result;
        }

        /// <summary>
        /// Get TID read start address
        /// </summary>
        /// <returns>TID read start address</returns>
        public int GetUHFReadTIDAddress()
        {
            // Returns -1 when UHF is unsupported or the query fails.
            int result = -1;
            if (IsUHFSupported())
            {
                KDCCommandResult res = ExecCommand(new KDCCommand { Command = CMD.GET_UHF_READ_TID_ADDRESS });
                if (res != null && res.Status)
                {
                    // The parsed start address is returned without any range check.
                    result = KDCConverter.ToInt32(res.RawResult);
                }
            }

            return result;
        }

        /// <summary>
        /// Set UHF TID read start address
        /// </summary>
        /// <param name="address">TID read start address to set</param>
        /// <returns>true on success, false otherwise</returns>
        public bool SetUHFReadTIDAddress(int address)
        {
            bool result = false;
            if (IsUHFSupported())
            {
                // address is hex-encoded like the TID length, so 32 becomes "20".
                KDCCommandResult res = ExecCommand(new KDCCommand { Command = CMD.SET_UHF_READ_TID_ADDRESS, Param = address.ToString("X") });
                if (res != null)
                    result = res.Status;
            }

            return result;
        }

        /// <summary>
        /// Get UHF auto session control
        /// </summary>
        /// <returns>true on enabled, false otherwise</returns>
        public bool IsUHFAutoSessionControlEnabled()
        {
            // Starts false, so unsupported UHF and a failed query both read as disabled.
            bool result = false;
            if (IsUHFSupported())
            {
                KDCCommandResult res = ExecCommand(new KDCCommand { Command = CMD.GET_UHF_AUTO_SESSION_CONTROL });
                if (res != null && res.Status)
                {
                    // Only exactly 1 counts as enabled.
                    result = KDCConverter.ToInt32(res.RawResult) == 1;
                }
            }

            return result;

        }

        /// <summary>
        /// Set UHF auto session control
        /// </summary>
        /// <param name="enable">session control to set</param>
        /// <returns>true on success, false otherwise</returns>
        public bool EnableUHFAutoSessionControl(bool enable)
        {
            if (IsUHFSupported())
            {
                // The flag goes out as "1" or "0".
                KDCCommandResult res = ExecCommand
                    (new KDCCommand { Command = CMD.SET_UHF_AUTO_SESSION_CONTROL, Param = Convert.ToString(enable ? 1 : 0) });
                if (res != null)
                    return res.Status;
            }

            // Reached both when UHF is unsupported and when ExecCommand returns null.
            return false;
        }

        /// <summary>
        /// Get UHF auto session control time out value
        /// </summary>
        /// <returns>Time out value</returns>
        public int GetUHFAutoSessionControlTimeout()
        {
            // -1 marks unsupported UHF or a failed query.
            int result = -1;
            if (IsUHFSupported())
            {
                KDCCommandResult res = ExecCommand(new KDCCommand { Command = CMD.GET_UHF_AUTO_SESSION_CONTROL_TIMEOUT });
                if (res != null && res.Status)
                {
                    // The parsed reply is returned as is, with no range check.
                    result = KDCConverter.ToInt32(res.RawResult);
                }
            }

            return result;
        }

        /// <summary>
        /// Set UHF auto session control time out value
        /// </summary>
        /// <param name="timeout">time out value to set</param>
        /// <returns>true on success, false otherwise</returns>
        public bool SetUHFAutoSessionControlTimeout(int timeout)
        {
            bool result = false;
            if (IsUHFSupported())
            {
                // timeout is hex-encoded, so 60 becomes "3C"; no range check is made here.
                KDCCommandResult res = ExecCommand(new KDCCommand { Command = CMD.SET_UHF_AUTO_SESSION_CONTROL_TIMEOUT, Param = timeout.ToString("X") });
                if (res != null)
                    result = res.Status;
            }

            return result;
        }

        /// <summary>
        /// Start UHF user R/W mode
        /// </summary>
        /// <returns>true on success, false otherwise</returns>
        public bool StartUHFUserReadWriteMode()
        {
            // Returns false without sending when UHF is unsupported.
            if (!IsUHFSupported())
                return false;

            // Start and finish share SET_UHF_USER_READ_WRITE_MODE and differ only in Param: "1"
            // here and "0" in FinishUHFUserReadWriteMode.
            KDCCommandResult result = ExecCommand
                (new KDCCommand { Command = CMD.SET_UHF_USER_READ_WRITE_MODE, Param = Convert.ToString(1) });
            if (result != null)
                return result.Status;
            else
                return false;
        }

        /// <summary>
        /// Finish UHF user R/W mode
        /// </summary>
        /// <returns>true on success, false otherwise</returns>
        public bool FinishUHFUserReadWriteMode()
        {
            if (!IsUHFSupported())
                return false;

            // Sends "0" on the same command that StartUHFUserReadWriteMode uses with "1".
            KDCCommandResult result = ExecCommand
                (new KDCCommand { Command = CMD.SET_UHF_USER_READ_WRITE_MODE, Param = Convert.ToString(0) });
            // Returns the reader's Status, or false for a null reply.
            if (result != null)
                return result.Status;
            else
                return false;
        }

        /// <summary>
        /// Get UHF tag list
        /// </summary>
        /// <param name="timeout">Timeout for GetUHFTagList</param>
        /// <param name="status">status for the reply of service</param>
        /// <returns>List of UHF TAG's electronic product code if any, otherwise empty list</returns>
        public List<byte[]> GetUHFTagList(int timeout, UHFStatus status)
        {
            // epcList stays null unless a reply is parsed, so null means no module, a timeout, an
            // error reply or an early exception, while an empty list means a good reply with no
            // tags.
            bool isHexDecimal = false;
            List<byte[]> epcList = null;
            try
            {
                // Checks the cached attachment flag rather than IsUHFSupported, so nothing is sent
                // when _deviceStateInfo says no module is attached.
                if (_deviceStateInfo.UHFAttached)
                {
                    int readerTimeoutUnits = 0;
                    string timeoutForReader = string.Empty;
                    KDCCommand command = null;
                    KDCCommandResult res = null;
                    // A null status gets a local UHFStatus so parsing can go ahead, but the caller
                    // then cannot see the error code; a supplied status is preset to 256, so an
                    // earlier zero is not mistaken for this call's success.
                    if (status == null)
                        status = new UHFStatus();
                    else
                        status.SetErrorCode(256);
                    // The status's data format chooses which KDCConverter routine turns each EPC
                    // string into bytes further down.
                    isHexDecimal = status.GetUHFDataFormat() == UHFDataFormat.HEX_DECIMAL;

                    // setting read tag acknoledgement timeout into firmware
                    readerTimeoutUnits = timeout / 100;
                    // timeout is cut to 100 ms units, clamped to 0 through 255 and written as
                    // three decimal digits: 3000 gives "030", 50 gives "000", and 40000 gives 400,
                    // which is clamped to "255".
                    if (readerTimeoutUnits > 255)
                    {
                        readerTimeoutUnits = 255;
                    }
                    else if (readerTimeoutUnits < 0)
                    {
                        readerTimeoutUnits = 0;
                    }
                    timeoutForReader = readerTimeoutUnits.ToString("D3");

                    // The reader is woken here because the command bytes are written straight to
                    // the port below instead of going through ExecCommand.
                    WakeupKDC();

                    command = new KDCCommand();
                    // res is assembled by hand and filled from the receive buffer below; Status is
                    // forced to true, so success rests on ParseUHFResponseHeader and the error
                    // code alone.
                    res = new KDCCommandResult { Command = command, Status = false, Result = null };
                    res.Status = true;
                    command.Command = CMD.GET_UHF_TAG_LIST;
                    command.Param = timeoutForReader;

                    // The receive pointer, expected length and _isLegacyCommandBeingProcessed are
                    // set before the write, so the reply lands in a fresh buffer; the flag is
                    // cleared again at the end of the method.
                    _rxBufferPtr = 0;
                    _responseDataLength = 0;
                    _isLegacyCommandBeingProcessed = true;

                    // Must be NONE before the write, or a response left over from an earlier
                    // command would end the wait loop at once.
                    _commandResponse = CommandResponse.NONE;

                    // The device enters COMMAND_STATE before the bytes go out; the timeout exit
                    // and the final cleanup set IDLE_STATE again.
                    ChangeDeviceState(States.COMMAND_STATE);
                    _portConnection.Write(command.GetCommandBytes(), true);

                    int elapsedMs = 0;
                    // Frame transmission request÷to response from Reader for retransmission instruction is 8 seconds
                    while (_commandResponse == CommandResponse.NONE)
                    {
                        // Polls every 10 ms until code outside this method moves _commandResponse
                        // off NONE. elapsedMs counts sleep steps, not wall-clock time, and the
                        // limit is 8000 plus timeout, so a timeout of 3000 allows up to 11000 ms.
                        System.Threading.Thread.Sleep(10);
                        elapsedMs += 10;
                        if (elapsedMs > 8000 + timeout) { break; }
                    }

                    // On timeout the pointer is reset, the device goes idle and null is returned
                    // without parsing anything.
                    if (elapsedMs > 8000 + timeout)
                    {
                        _rxBufferPtr = 0;
                        ChangeDeviceState(States.IDLE_STATE);
                        return epcList;
                    }

                    // The final received byte is left out of the copy, so with _rxBufferPtr at 20
                    // only bytes 0 through 18 become RawResult and Result; with nothing received
                    // RawResult and Result stay unset.
                    if (_rxBufferPtr > 0)
                    {
                        res.RawResult = new byte[_rxBufferPtr - 1];
                        Buffer.BlockCopy(_rxBuffer, 0, res.RawResult, 0, _rxBufferPtr - 1);
                        res.Result = Encoding.UTF8.GetString(res.RawResult, 0, _rxBufferPtr - 1);
                    }

                    // Only a header accepted by ParseUHFResponseHeader with error code 0 leads to
                    // EPC parsing; otherwise epcList stays null.
                    if (ParseUHFResponseHeader(res, status) && status.GetErrorCode() == 0)
                    {
                        try
                        {
                            bool tagFound = false;
                            string[] tmpList = null;
                            List<string> checkedEPCList = null;
                            // Skip the 5-character header, then split the EPC entries on ';'
                            tmpList = res.Result.Substring(5).Split(';');
                            // Split never returns null or an empty array, so this branch always
                            // runs and creates the list, even when nothing follows the header.
                            if (tmpList != null && tmpList.Length > 0)
                            {
                                epcList = new List<byte[]>();
                                checkedEPCList = new List<string>();
                                for (int i = 0; i < tmpList.Length; i++)
                                {
                                    // Empty entries, such as the one after a trailing ';', are
                                    // skipped.
                                    if (!String.IsNullOrEmpty(tmpList[i]))
                                    {
                                        tagFound = false;
                                        // Duplicate EPC strings are dropped by an exact,
                                        // case-sensitive linear search of those already accepted,
                                        // so "AA;BB;AA" yields two entries; the check is quadratic
                                        // in the number of tags.
                                        for (int e = 0; e < checkedEPCList.Count; e++)
                                        {
                                            if (checkedEPCList[e] == tmpList[i])
                                            {
                                                tagFound = true;
                                                break;
                                            }
                                        }
                                        if (!tagFound)
                                        {
                                            checkedEPCList.Add(tmpList[i]);
                                            // Each new EPC is converted with the routine that
                                            // matches the data format chosen earlier, and the list
                                            // keeps the order of the reply.
                                            if (isHexDecimal)
                                                epcList.Add(KDCConverter.HexStringToHexStringByteArray(tmpList[i]));
                                            else
                                                epcList.Add(KDCConverter.HexStringToHexByteArray(tmpList[i]));
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                            // The rethrow reaches the outer empty catch, which swallows it;
                            // entries already added stay in epcList and are returned.
                            throw;
                        }
                    }
                }
            }
            catch
            { }

            // Shared cleanup after success, an error reply or an exception: if the device is still
            // in COMMAND_STATE, the pointer is reset and the device goes idle, and the legacy flag
            // is cleared either way.
            if (_deviceState == States.COMMAND_STATE)
            {
                _rxBufferPtr = 0;
                ChangeDeviceState(States.IDLE_STATE);
            }
            _isLegacyCommandBeingProcessed = false;
            return epcList;
        }

        /// <summary>
        /// Select UHF tag
        /// </summary>
        /// <param name="epc">epc data in byte</param>
        /// <param name="status">status for the reply of service</param>
        /// <returns>true on success, false otherwise</returns>
        public bool SelectUHFTag(byte[] epc, UHFStatus status)
        {
            // A null or empty EPC returns false without touching status.
            if (epc == null || epc.Length < 1)
                return false;

            try
            {
                // Like every tag operation here, this checks _deviceStateInfo.UHFAttached rather
                // than IsUHFSupported.
                if (_deviceStateInfo.UHFAttached)
                {
                    int modVal = 0;
                    int addLength = 0;
                    bool isHexDecimal = false;
                    string epcStr = string.Empty;
                    KDCCommandResult res = null;
                    // A supplied status is preset to 256, so a zero from an earlier call cannot
                    // count as success here.
                    if (status == null)
                        status = new UHFStatus();
                    else
                        status.SetErrorCode(256);
                    modVal = 4;
                    isHexDecimal = status.GetUHFDataFormat() == UHFDataFormat.HEX_DECIMAL;
                    // The EPC bytes become a hex string through the converter that matches the
                    // status's data format.
                    if (isHexDecimal)
                        epcStr = KDCConverter.HexStringByteArrayToHexString(epc);
                    else
                        epcStr = KDCConverter.HexByteArrayToHexString(epc);
                    // The EPC string is right-padded with '0' to a multiple of 4 characters: 6
                    // characters leave remainder 2, so two zeros are added to make 8, while 8
                    // characters stay unchanged.
                    addLength = epcStr.Length % modVal;
                    if (addLength != 0)
                    {
                        StringBuilder tempAppending = new StringBuilder(epcStr);
                        for (int i = addLength; i < modVal; i++)
                        {
                            tempAppending.Append("0");
                        }
                        epcStr = tempAppending.ToString();
                    }

                    // Uses UHF_MAX_WAIT_TIME_A_MANUAL_COMMAND, the wait shared by every tag
                    // command here that goes through ExecCommand.
                    res = ExecCommand(new KDCCommand { Command = CMD.SELECT_UHF_TAG, Param = epcStr, WaitTime = UHF_MAX_WAIT_TIME_A_MANUAL_COMMAND });
                    // Success needs both an accepted header and error code 0; any exception in the
                    // body falls to the catch, which returns false.
                    return (ParseUHFResponseHeader(res, status) && status.GetErrorCode() == 0);
                }
            }
            catch
            { }
            return false;
        }

        /// <summary>
        /// Read UHF tag data
        /// </summary>
        /// <param name="pwd">tag acccess password</param>
        /// <param name="bank">tag memory bank</param>
        /// <param name="start">tag start byte</param>
        /// <param name="length">data byte length</param>
        /// <param name="status">status for the reply of service</param>
        /// <returns>tag's data</returns>
        public byte[] ReadUHFTagMemory(byte[] pwd, UHFMemoryBank bank, int start, int length, UHFStatus status)
        {
            // A missing password returns null at once, and status is not reset in that case.
            if (pwd == null || pwd.Length < 1)
                return null;
            try
            {
                if (_deviceStateInfo.UHFAttached)
                {
                    byte[] result = null;
                    bool isHexDecimal = false;
                    int maxLength = 0;
                    string pwdStr = string.Empty;
                    string bankStr = string.Empty;
                    string startStr = string.Empty;
                    string lengthStr = string.Empty;
                    string param = string.Empty;
                    KDCCommandResult res = null;
                    // Same status handling as the other tag operations: null gets a local object,
                    // and a supplied one is preset to 256.
                    if (status == null)
                        status = new UHFStatus();
                    else
                        status.SetErrorCode(256);
                    // The password string must be exactly 8 characters long, as the normalization
                    // below enforces.
                    maxLength = 8;
                    isHexDecimal = status.GetUHFDataFormat() == UHFDataFormat.HEX_DECIMAL;
                    // bank, start and length are masked and zero-padded to fixed widths: bank 3
                    // gives "03", start 2 gives "0002", and length 70000 keeps only its low 16
                    // bits, 0x1170, giving "1170".
                    bankStr = string.Format("{0:X2}", (int)bank & 0xFF);
                    startStr = string.Format("{0:X4}", (start & 0xFFFF));
                    lengthStr = string.Format("{0:X4}", (length & 0xFFFF));
                    if (isHexDecimal)
                        pwdStr = KDCConverter.HexStringByteArrayToHexString(pwd);
                    else
                        pwdStr = KDCConverter.HexByteArrayToHexString(pwd);
                    // The password string is forced to exactly 8 characters: a longer string keeps
                    // its first 8, a shorter one gets trailing '0's, so "1234" becomes "12340000".
                    if (pwdStr.Length > maxLength)
                    {
                        pwdStr = pwdStr.Substring(0, maxLength);
                    }
                    else if (pwdStr.Length < maxLength)
                    {
                        StringBuilder tempAppending = new StringBuilder(pwdStr);
                        for (int i = pwdStr.Length; i < maxLength; i++)
                        {
                            tempAppending.Append("0");
                        }
                        pwdStr = tempAppending.ToString();
                    }
                    
                    // Fields go out as "password;bank;start;length", for example
                    // "00000000;03;0002;0006".
                    param = String.Format("{0};{1};{2};{3}", pwdStr, bankStr, startStr, lengthStr);

                    res = ExecCommand(new KDCCommand { Command = CMD.READ_UHF_TAG_MEMORY, Param = param, WaitTime = UHF_MAX_WAIT_TIME_A_MANUAL_COMMAND });
                    if (ParseUHFResponseHeader(res, status) && status.GetErrorCode() == 0)
                    {
                        // The reply after its 5-character header is turned back into bytes by the
                        // routine that matches the data format; it decodes RawResult rather than
                        // Result.
                        string tmpStr = Encoding.UTF8.GetString(res.RawResult).Substring(5);
                        if (isHexDecimal)
                            result = KDCConverter.HexStringToHexStringByteArray(tmpStr);
                        else
                            result = KDCConverter.HexStringToHexByteArray(tmpStr);
                    }
                    // null here means the header was rejected or the error code was non-zero; a
                    // supplied status tells which.
                    return result;
                }
            }
            catch (Exception)
            { }
            // Reached when the module is not attached or an exception was caught.
            return null;
        }

        /// <summary>
        /// Write UHF tag data
        /// </summary>
        /// <param name="pwd">tag acccess password</param>
        /// <param name="bank">tag memory bank</param>
        /// <param name="start">tag start byte</param>
        /// <param name="length">data byte length</param>
        /// <param name="data">data for writing</param>
        /// <param name="status">status for the reply of service</param>
        /// <returns>true on success, false otherwise</returns>
        public bool WriteUHFTagMemory(byte[] pwd, UHFMemoryBank bank, int start, int length, byte[] data, UHFStatus status)
        {
            // A missing password returns false before status is touched.
            if (pwd == null || pwd.Length < 1)
                return false;
            // Empty or null data also returns false before any command is built.
            if (data == null || data.Length < 1)
                return false;
            try
            {
                if (_deviceStateInfo.UHFAttached)
                {
                    int maxLength = 0;
                    int modVal = 0;
                    int addLength = 0;
                    bool isHexDecimal = false;
                    string pwdStr = string.Empty;
                    string dataStr = string.Empty;
                    string bankStr = string.Empty;
                    string startStr = string.Empty;
                    string lengthStr = string.Empty;
                    string param = string.Empty;
                    KDCCommandResult res = null;
                    if (status == null)
                        status = new UHFStatus();
                    else
                        status.SetErrorCode(256);
                    // The password width is 8 characters, and data is handled in groups of 4 hex
                    // characters, which is also the unit of length.
                    maxLength = 8;
                    modVal = 4;
                    isHexDecimal = status.GetUHFDataFormat() == UHFDataFormat.HEX_DECIMAL;
                    if (isHexDecimal)
                    {
                        pwdStr = KDCConverter.HexStringByteArrayToHexString(pwd);
                        dataStr = KDCConverter.HexStringByteArrayToHexString(data);
                    }
                    else
                    {
                        pwdStr = KDCConverter.HexByteArrayToHexString(pwd);
                        dataStr = KDCConverter.HexByteArrayToHexString(data);
                    }
                    bankStr = string.Format("{0:X2}", (int)bank & 0xFF);
                    startStr = string.Format("{0:X4}", (start & 0xFFFF));
                    // Same 8-character password normalization as ReadUHFTagMemory: truncate if
                    // longer, pad with '0' if shorter.
                    if (pwdStr.Length > maxLength)
                    {
                        pwdStr = pwdStr.Substring(0, maxLength);
                    }
                    else if (pwdStr.Length < maxLength)
                    {
                        StringBuilder tempAppending = new StringBuilder(pwdStr);
                        for (int i = pwdStr.Length; i < maxLength; i++)
                        {
                            tempAppending.Append("0");
                        }
                        pwdStr = tempAppending.ToString();
                    }
                    
                    // Data is right-padded with '0' to a multiple of 4 characters, so "ABCDEF"
                    // becomes "ABCDEF00".
                    addLength = dataStr.Length % modVal;
                    if (addLength != 0)
                    {
                        StringBuilder tempAppending = new StringBuilder(dataStr);
                        for (int i = addLength; i < modVal; i++)
                        {
                            tempAppending.Append("0");
                        }
                        dataStr = tempAppending.ToString();
                    }
                    // length counts 4-character groups, and 0 sends the whole data with length
                    // 0000. Otherwise longer data is cut to fit, so length 1 with "ABCDEF00" sends
                    // "ABCD", and a length beyond the data shrinks to match, so length 3 with 8
                    // characters becomes 2.
                    if (length != 0)
                    {
                        if (length * modVal < dataStr.Length)
                        {
                            dataStr = dataStr.Substring(0, length * modVal);
                        }
                        else if (length * modVal > dataStr.Length)
                        {
                            length = dataStr.Length / modVal;
                        }
                    }
                    // The final length goes out as 4 hex digits after keeping its low 16 bits.
                    lengthStr = string.Format("{0:X4}", (length & 0xFFFF));
                    

                    // Fields go out as "password;bank;start;length;data".
                    param = String.Format("{0};{1};{2};{3};{4}", pwdStr, bankStr, startStr, lengthStr, dataStr);
                    
                    res = ExecCommand(new KDCCommand { Command = CMD.WRITE_UHF_TAG_MEMORY, Param = param, WaitTime = UHF_MAX_WAIT_TIME_A_MANUAL_COMMAND });
                    // Returns true only for an accepted header with error code 0.
                    return (ParseUHFResponseHeader(res, status) && status.GetErrorCode() == 0);
                }
            }
            catch (Exception)
            { }
            return false;
        }

        /// <summary>
        /// Set UHF tag lock
        /// </summary>
        /// <param name="pwd">tag acccess password</param>
        /// <param name="mask">lock mask in 20 bits</param>
        /// <param name="status">status for the reply of service</param>
        /// <returns>true on success, false otherwise</returns>
        public bool SetUHFTagLock(byte[] pwd, int mask, UHFStatus status)
        {
            // A missing password returns false before status is touched.
            if (pwd == null || pwd.Length < 1)
                return false;
            try
            {
                if (_deviceStateInfo.UHFAttached)
                {
                    bool isHexDecimal = false;
                    int maxLength = 0;
                    string pwdStr = string.Empty;
                    string param = string.Empty;
                    KDCCommandResult res = null;
                    // A null status gets a local object; a supplied one is preset to 256.
                    if (status == null)
                        status = new UHFStatus();
                    else
                        status.SetErrorCode(256);
                    maxLength = 8;
                    isHexDecimal = status.GetUHFDataFormat() == UHFDataFormat.HEX_DECIMAL;
                    if (isHexDecimal)
                    {
                        pwdStr = KDCConverter.HexStringByteArrayToHexString(pwd);
                    }
                    else
                    {
                        pwdStr = KDCConverter.HexByteArrayToHexString(pwd);
                    }
                    // The password is cut or zero-padded to exactly 8 characters, as in the other
                    // tag methods.
                    if (pwdStr.Length > maxLength)
                    {
                        pwdStr = pwdStr.Substring(0, maxLength);
                    }
                    else if (pwdStr.Length < maxLength)
                    {
                        StringBuilder tempAppending = new StringBuilder(pwdStr);
                        for (int i = pwdStr.Length; i < maxLength; i++)
                        {
                            tempAppending.Append("0");
                        }
                        pwdStr = tempAppending.ToString();
                    }
                    
                    // mask keeps its low 24 bits and is written as 6 hex digits, so 0x2A0 becomes
                    // "0002A0" and the parameter reads "password;0002A0".
                    param = String.Format("{0};{1:X6}", pwdStr, (mask & 0x00FFFFFF));

                    // Uses the manual-command wait, the same as the other tag operations.
                    res = ExecCommand(new KDCCommand { Command = CMD.SET_UHF_TAG_LOCK, Param = param, WaitTime = UHF_MAX_WAIT_TIME_A_MANUAL_COMMAND });
                    return (ParseUHFResponseHeader(res, status) && status.GetErrorCode() == 0);
                }
            }
            catch (Exception)
            { }
            return false;
        }

        /// <summary>
        /// Kill Gen2 tag
        /// </summary>
        /// <param name="pwd">tag acccess password</param>
        /// <param name="status">status for the reply of service</param>
        /// <returns>true on success, false otherwise</returns>
        public bool KillUHFTag(byte[] pwd, UHFStatus status)
        {
            // A missing password returns false before anything is sent.
            if (pwd == null || pwd.Length < 1)
                return false;
            try
            {
                if (_deviceStateInfo.UHFAttached)
                {
                    bool isHexDecimal = false;
                    int maxLength = 0;
                    string pwdStr = string.Empty;
                    KDCCommandResult res = null;
                    // A supplied status is preset to 256 before the kill is attempted.
                    if (status == null)
                        status = new UHFStatus();
                    else
                        status.SetErrorCode(256);
                    maxLength = 8;
                    isHexDecimal = status.GetUHFDataFormat() == UHFDataFormat.HEX_DECIMAL;
                    if (isHexDecimal)
                    {
                        pwdStr = KDCConverter.HexStringByteArrayToHexString(pwd);
                    }
                    else
                    {
                        pwdStr = KDCConverter.HexByteArrayToHexString(pwd);
                    }
                    // The password is cut or zero-padded to exactly 8 characters.
                    if (pwdStr.Length > maxLength)
                    {
                        pwdStr = pwdStr.Substring(0, maxLength);
                    }
                    else if (pwdStr.Length < maxLength)
                    {
                        StringBuilder tempAppending = new StringBuilder(pwdStr);
                        for (int i = pwdStr.Length; i < maxLength; i++)
                        {
                            tempAppending.Append("0");
                        }
                        pwdStr = tempAppending.ToString();
                    }

                    // Only the 8-character password is sent as Param, with no other fields.
                    res = ExecCommand(new KDCCommand { Command = CMD.KILL_UHF_TAG, Param = pwdStr, WaitTime = UHF_MAX_WAIT_TIME_A_MANUAL_COMMAND });
                    // Success requires an accepted header and error code 0; exceptions fall to the
                    // catch, which returns false.
                    return (ParseUHFResponseHeader(res, status) && status.GetErrorCode() == 0);
                }
            }
            catch (Exception)
            { }
            return false;
        }

        /// <summary>
        /// Set untraceable range equipment ranges
        /// </summary>
        /// <param name="xpc">Select XPC memory</param>
        /// <param name="epc">Select EPC memory</param>
        /// <param name="tid">Select TID memory</param>
        /// <param name="user">Select User memory</param>
        /// <param name="range">Select the untraceable read range</param>
        /// <param name="pwd">tag acccess password</param>
        /// <param name="status">status for the reply of service</param>
        /// <returns>true on success, false otherwise</returns>
        public bool SetUHFUntraceable(int xpc, int epc, int tid, int user, int range, byte[] pwd, UHFStatus status)
        {
            // A missing password returns false before status is touched.
            if (pwd == null || pwd.Length < 1)
                return false;
            try
            {
                if (_deviceStateInfo.UHFAttached)
                {
                    bool isHexDecimal = false;
                    int maxLength = 0;
                    string pwdStr = string.Empty;
                    List<int> inValues = null;
                    StringBuilder strBld = null;
                    KDCCommandResult res = null;
                    if (status == null)
                        status = new UHFStatus();
                    else
                        status.SetErrorCode(256);
                    maxLength = 8;
                    isHexDecimal = status.GetUHFDataFormat() == UHFDataFormat.HEX_DECIMAL;
                    // The five selectors are each cut to their low byte and written as 2 hex
                    // digits followed by ';', and the password comes last, so 1, 0, 1, 0, 2 with
                    // password string "12345678" gives "01;00;01;00;02;12345678".
                    inValues = new List<int>();
                    inValues.Add(xpc);
                    inValues.Add(epc);
                    inValues.Add(tid);
                    inValues.Add(user);
                    inValues.Add(range);
                    strBld = new StringBuilder();
                    foreach (int value in inValues)
                    {
                        strBld.Append((value & 0xFF).ToString("X2"));
                        strBld.Append(";");
                    }
                    if (isHexDecimal)
                    {
                        pwdStr = KDCConverter.HexStringByteArrayToHexString(pwd);
                    }
                    else
                    {
                        pwdStr = KDCConverter.HexByteArrayToHexString(pwd);
                    }
                    // The password is cut or zero-padded to exactly 8 characters before being
                    // appended.
                    if (pwdStr.Length > maxLength)
                    {
                        pwdStr = pwdStr.Substring(0, maxLength);
                    }
                    else if (pwdStr.Length < maxLength)
                    {
                        StringBuilder tempAppending = new StringBuilder(pwdStr);
                        for (int i = pwdStr.Length; i < maxLength; i++)
                        {
                            tempAppending.Append("0");
                        }
                        pwdStr = tempAppending.ToString();
                    }
                    strBld.Append(pwdStr);

                    // Returns true only for an accepted header with error code 0.
                    res = ExecCommand(new KDCCommand { Command = CMD.SET_UHF_UNTRACEABLE, Param = strBld.ToString(), WaitTime = UHF_MAX_WAIT_TIME_A_MANUAL_COMMAND });
                    return (ParseUHFResponseHeader(res, status) && status.GetErrorCode() == 0);
                }
            }
            catch (Exception)
            { }
            return false;
        }

        /// <summary>
        /// Set select parameter
        /// </summary>
        /// <param name="target">target type</param>
        /// <param name="action">tag action type</param>
        /// <param name="memBank">tag memory bank</param>
        /// <param name="pointer">start pointer</param>
        /// <param name="length">data bit length</param>
        /// <param name="mask">data</param>
        /// <param name="isTruncated">truncated or not</param>
        /// <param name="status">status for the reply of service</param>
        /// <returns>true on success, false otherwise</returns>
        public bool SetUHFSelectParameter(int target, int action, UHFMemoryBank memBank, int pointer, int length, byte[] mask, bool isTruncated, UHFStatus status)
        {
            // A null or empty mask returns false before status is touched.
            if (mask == null || mask.Length < 1)
                return false;
            try
            {
                if (_deviceStateInfo.UHFAttached)
                {
                    bool isHexDecimal = false;
                    int maxLength = 0;
                    int modVal = 0;
                    int lengthLocal = 0;
                    string maskStr = string.Empty;
                    StringBuilder strBld = null;
                    KDCCommandResult res = null;
                    if (status == null)
                        status = new UHFStatus();
                    else
                        status.SetErrorCode(256);
                    isHexDecimal = status.GetUHFDataFormat() == UHFDataFormat.HEX_DECIMAL;
                    // The mask size limit depends on the data format, 64 array elements in
                    // HEX_DECIMAL and UHF_MASK_MAX_LENGTH otherwise; an oversized mask returns
                    // false, leaving a supplied status at 256.
                    maxLength = isHexDecimal ? 64 : UHF_MASK_MAX_LENGTH;
                    if (mask.Length > maxLength)
                        return false;
                    if (isHexDecimal)
                    {
                        maskStr = KDCConverter.HexStringByteArrayToHexString(mask);
                    }
                    else
                    {
                        maskStr = KDCConverter.HexByteArrayToHexString(mask);
                    }

                    strBld = new StringBuilder();
                    // A mask string of odd length gets one '0' so it fills whole bytes, so "ABC"
                    // becomes "ABC0".
                    modVal = maskStr.Length % 2;
                    if (modVal != 0)
                    {
                        strBld.Length = 0;
                        strBld.Append(maskStr);
                        for (int i = modVal; i < 2; i++)
                        {
                            strBld.Append("0");
                        }
                        maskStr = strBld.ToString();
                    }

                    // length is in bits; it is rounded up to whole bytes and then doubled into hex
                    // characters, so 12 or 16 bits both need 2 bytes and 4 characters, and 0 skips
                    // the adjustment.
                    lengthLocal = length / 8;
                    int modeLength;
                    if (length % 8 == 0)
                        modeLength = lengthLocal;
                    else
                    {
                        modeLength = lengthLocal + 1;
                        lengthLocal = modeLength;
                    }
                    lengthLocal = modeLength;
                    lengthLocal *= 2;
                    if (lengthLocal != 0)
                    {
                        // A mask shorter than the bit length needs lowers length to the mask's
                        // bits, so a 2-character mask turns length 12 into 8; a longer mask is cut
                        // to the needed characters, so "ABCDEF" with 12 bits becomes "ABCD".
                        if (lengthLocal > maskStr.Length)
                        {
                            length = maskStr.Length * 8 / 2;
                        }
                        else if (lengthLocal < maskStr.Length)
                        {
                            maskStr = maskStr.Substring(0, lengthLocal);
                        }
                    }

                    strBld.Length = 0;
                    // Fields go out as "target;action;bank;pointer;length;mask;truncate". pointer
                    // is encoded through To4ByteArray and HexByteArrayToHexString whatever the
                    // data format, and length keeps only its low byte, so 300 bits is sent as
                    // "2C".
                    strBld.Append((target & 0xFF).ToString("X2")).Append(";")
                        .Append((action & 0xFF).ToString("X2")).Append(";")
                        .Append(((int)memBank).ToString("X2")).Append(";")
                        .Append(KDCConverter.HexByteArrayToHexString(KDCConverter.To4ByteArray(pointer))).Append(";")
                        .Append((length & 0xFF).ToString("X2")).Append(";")
                        .Append(maskStr).Append(";")
                        .Append((isTruncated ? 1 : 0).ToString("X2"));
                    // Uses the manual-command wait, and success again means an accepted header and
                    // error code 0.
                    res = ExecCommand(new KDCCommand { Command = CMD.SET_UHF_SELECT_PARAM, Param = strBld.ToString(), WaitTime = UHF_MAX_WAIT_TIME_A_MANUAL_COMMAND });
                    return (ParseUHFResponseHeader(res, status) && status.GetErrorCode() == 0);
                }
            }
            catch (Exception)
            { }
            return false;
        }

        /// <summary>
        /// Get select parameter
        /// </summary>
        /// <param name="status">status for the reply of service</param>
        /// <returns>select parameter of the module</returns>
        public UHFResult GetUHFSelectParameter(UHFStatus status)
        {
            try
            {
                if (_deviceStateInfo.UHFAttached)
                {
                    bool isHexDecimal = false;
                    // result stays null unless a well-formed reply is parsed, so null covers a
                    // detached module, error replies, short replies and parse failures.
                    UHFResult result = null;
                    KDCCommandResult res = null;
                    if (status == null)
                        status = new UHFStatus();
                    else
                        status.SetErrorCode(256);
                    isHexDecimal = status.GetUHFDataFormat() == UHFDataFormat.HEX_DECIMAL;

                    res = ExecCommand(new KDCCommand { Command = CMD.GET_UHF_SELECT_PARAM, WaitTime = UHF_MAX_WAIT_TIME_A_MANUAL_COMMAND });
                    if (ParseUHFResponseHeader(res, status) && status.GetErrorCode() == 0)
                    {
                        try
                        {
                            // After the 5-character header the payload must hold at least 7
                            // ';'-separated fields; extra fields are ignored.
                            string[] tmpList = res.Result.Substring(5).Split(';');
                            if (tmpList.Length >= 7)
                            {
                                // The numeric fields are parsed as hexadecimal, the encoding
                                // SetUHFSelectParameter sends, so "0A" becomes 10.
                                int target = Convert.ToInt32(tmpList[0], 16);
                                int action = Convert.ToInt32(tmpList[1], 16);
                                UHFMemoryBank memBank = (UHFMemoryBank)Convert.ToInt32(tmpList[2], 16);
                                int pointer = Convert.ToInt32(tmpList[3], 16);
                                int length = Convert.ToInt32(tmpList[4], 16);
                                byte[] mask;
                                // The mask field is converted back with the routine matching the
                                // data format, mirroring the encoding used when setting it.
                                if (isHexDecimal)
                                {
                                    mask = KDCConverter.HexStringToHexStringByteArray(tmpList[5]);
                                }
                                else
                                {
                                    mask = KDCConverter.HexStringToHexByteArray(tmpList[5]);
                                }
                                // The truncate flag is parsed as decimal and any non-zero value
                                // counts as true, so "01" gives true and "00" gives false.
                                bool isTruncated = Convert.ToBoolean(int.Parse(tmpList[6]));
                                result = new UHFResult();
                                result.SetSelectParameter(new SelectParameter(target, action, memBank, pointer, length, mask, isTruncated));
                            }
                        }
                        catch (Exception)
                        { }
                    }
                    // A field that fails to parse is swallowed by the inner catch, which leaves
                    // result null.
                    return result;
                }
            }
            catch (Exception)
            { }
            return null;
        }

        /// <summary>
        /// Set query parameter
        /// </summary>
        /// <param name="dr">Divide Ratio</param>
        /// <param name="cycle">M values</param>
        /// <param name="tRext">Pilot Tone</param>
        /// <param name="sel">select tag</param>
        /// <param name="session">session value</param>
        /// <param name="target">A or B </param>
        /// <param name="slotNum">Q valure</param>
        /// <param name="status">status for the reply of service</param>
        /// <returns>true on success, false otherwise</returns>
        public bool SetUHFQueryParameter(int dr, int cycle, int tRext, int sel, int session, int target, int slotNum, UHFStatus status)
        {
            // There is no IsUHFSupported check here; only the attachment flag gates the command.
            try
            {
                if (_deviceStateInfo.UHFAttached)
                {
                    KDCCommandResult res = null;
                    if (status == null)
                        status = new UHFStatus();
                    else
                        status.SetErrorCode(256);
                    // The seven values are each cut to their low byte and written as 2 hex digits
                    // joined by ';', so dr 1, cycle 2, tRext 1, sel 0, session 1, target 0 and
                    // slotNum 4 give "01;02;01;00;01;00;04".
                    StringBuilder strBld = new StringBuilder();
                    strBld.Append((dr & 0xFF).ToString("X2")).Append(";")
                        .Append((cycle & 0xFF).ToString("X2")).Append(";")
                        .Append((tRext & 0xFF).ToString("X2")).Append(";")
                        .Append((sel & 0xFF).ToString("X2")).Append(";")
                        .Append((session & 0xFF).ToString("X2")).Append(";")
                        .Append((target & 0xFF).ToString("X2")).Append(";")
                        .Append((slotNum & 0xFF).ToString("X2"));

                    res = ExecCommand(new KDCCommand { Command = CMD.SET_UHF_QUERY_PARAM, Param = strBld.ToString(), WaitTime = UHF_MAX_WAIT_TIME_A_MANUAL_COMMAND });
                    // Returns true only for an accepted header with error code 0; any exception
                    // yields false.
                    return (ParseUHFResponseHeader(res, status) && status.GetErrorCode() == 0);
                }
            }
            catch (Exception)
            { }

            return false;
        }

        /// <summary>
        /// Get query parameter
        /// </summary>
        /// <param name="status">status for the reply of service</param>
        /// <returns>query parameter of the module</returns>
        public UHFResult GetUHFQueryParameter(UHFStatus status)
        {
            try
            {
                if (_deviceStateInfo.UHFAttached)
                {
                    // result stays null unless the reply is accepted and holds enough fields.
                    UHFResult result = null;
                    KDCCommandResult res = null;
                    if (status == null)
                        status = new UHFStatus();
                    else
                        status.SetErrorCode(256);

                    res = ExecCommand(new KDCCommand { Command = CMD.GET_UHF_QUERY_PARAM, WaitTime = UHF_MAX_WAIT_TIME_A_MANUAL_COMMAND });
                    if (ParseUHFResponseHeader(res, status) && status.GetErrorCode() == 0)
                    {
                        // Needs at least 7 hex fields after the 5-character header, in the order
                        // SetUHFQueryParameter writes them.
                        string[] tmpList = res.Result.Substring(5).Split(';');
                        if (tmpList.Length >= 7)
                        {
                            // There is no inner catch here, so a malformed field reaches the outer
                            // catch and the method returns null.
                            int dr = Convert.ToInt32(tmpList[0], 16);
                            int cycle = Convert.ToInt32(tmpList[1], 16);
                            int tRext = Convert.ToInt32(tmpList[2], 16);
                            int sel = Convert.ToInt32(tmpList[3], 16);
                            int session = Convert.ToInt32(tmpList[4], 16);
                            int target = Convert.ToInt32(tmpList[5], 16);
                            int slotNum = Convert.ToInt32(tmpList[6], 16);
                            result = new UHFResult();
                            result.SetQueryParameter(new QueryParameter(dr, cycle, tRext, sel, session, target, slotNum));

                        }
                    }
                    // null here means a rejected header, a non-zero error code or fewer than 7
                    // fields.
                    return result;
                }
            }
            catch (Exception)
            { }

            // Reached when the module is not attached or an exception was caught.
            return null;
        }
    }
}
