/*
 * Sends configuration and query commands to a KDC reader covering the menu, display format, stored
 * barcodes, WiFi and UHF settings. Most members build a KDCCommand with a CMD code and a string
 * Param and pass it to ExecCommand. Reads accept a reply only when it is non-null with Status
 * true, parsing RawResult through KDCConverter.ToInt32 or taking Result; otherwise they return a
 * fixed default. Flags go out as "1" or "0", most integers in hex, enums in decimal, and strings
 * with a trailing carriage return. The two stored-barcode reads write to _portConnection directly
 * and poll _deviceState until another thread changes it or time runs out.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace ElnoTra.KDC.SDK
{
    public partial class KDCReader : IKDCReader
    {
        /// <summary>
        /// Only two kinds of input send anything. Null, empty or "0" clears the password. A
        /// five-character string made only of the letters U, D and S, in any case, sets it, so
        /// "udsud" goes out as "UDSUD". Any other length, or a five-character string with another
        /// letter, returns without a command. The reply is never examined, so the caller cannot
        /// tell which of these happened.
        /// </summary>
        public void SetMenuPassword(string password)
        {
            KDCCommandResult result = null;
            if (string.IsNullOrEmpty(password) || password == "0")
            {
                result = this.ExecCommand(new KDCCommand { Command = CMD.SET_MENU_PASSWORD_NONE });
            }
            else if (password.Length == 5)
            {
                // Upper-casing before the check lets lower-case letters pass, and the upper-cased
                // string is what gets sent.
                password = password.ToUpper();

                foreach (char c in password)
                {
                    // One disallowed character ends the call at once, so nothing at all is sent
                    // for that password.
                    if (c != 'U' && c != 'D' && c != 'S')
                        return;
                }

                result = this.ExecCommand(new KDCCommand { Command = CMD.SET_MENU_PASSWORD, Param = password });
            }
        }

        /// <summary>
        /// Gives true only when the reply succeeds and its raw value converts to exactly 1; a null
        /// or failed reply, or any other value such as 2, gives false.
        /// </summary>
        public bool IsAutoMenuExitEnabled()
        {
            bool autoMenuExit = false;

            KDCCommandResult commandResult = this.ExecCommand(new KDCCommand { Command = CMD.GET_AUTO_MENU_EXIT });

            if (commandResult != null && commandResult.Status == true)
            {
                autoMenuExit = KDCConverter.ToInt32(commandResult.RawResult) == 1 ? true : false;
            }
            return autoMenuExit;
        }

        /// <summary>
        /// The reply is not inspected, so a rejected or failed command is silent to the caller;
        /// every void setter in this file behaves the same way.
        /// </summary>
        public void EnableAutoMenuExit(bool autoExitMenuON)
        {
            KDCCommandResult result = this.ExecCommand(new KDCCommand
            {
                Command = CMD.SET_AUTO_MENU_EXIT,
                Param = Convert.ToString(autoExitMenuON ? 1 : 0)
            });
        }

        /// <summary>
        /// The enum is sent as its decimal number, so a member whose value is 3 goes out as "3".
        /// </summary>
        public void SetDisplayFormat(DisplayFormat displayFormat)
        {
            KDCCommandResult result = ExecCommand(new KDCCommand
            {
                Command = CMD.SET_DISPLAY_FORMAT,
                Param = Convert.ToString((int)displayFormat)
            });
        }

        /// <summary>
        /// Fetches one stored barcode synchronously. It returns null without sending when not
        /// connected. Otherwise it waits up to 10 seconds for the device state to leave
        /// GET_STORED_BARCODE_AT and returns the parsed barcode, or null on timeout.
        /// </summary>
        public KDCBarcodeData GetStoredBarcodeAt(int position)
        {
            if (!this.IsConnected())
                return null;

            this._isStoredBarcodeAsync = false;

            KDCCommand command = new KDCCommand();
            command.Command = CMD.GET_STORED_BARCODE;
            // The position is sent in uppercase hex, so position 26 becomes "1A".
            command.Param = position.ToString("X");

            // The state is switched before the write, so a reply arriving at once already finds
            // the reader in the waiting state that the loop below watches.
            this.ChangeDeviceState(States.GET_STORED_BARCODE_AT);

            // Receive counters are zeroed before the write rather than after, so they cannot be
            // reset underneath a reply that is already arriving.
            this._rxBufferPtr = 0;
            _responseDataLength = 0;
            this._portConnection.Write(command.GetCommandBytes(), true);

            // A budget of 10000 ms in 100 ms steps allows at most 100 polls. This thread only
            // sleeps here, so the loop can end early only if another thread changes _deviceState.
            int totalTime = 10000;
            while (this._deviceState == States.GET_STORED_BARCODE_AT)
            {
                Thread.Sleep(100);
                totalTime -= 100;
                if (totalTime <= 0)
                {
                    break;
                }
            }

            KDCBarcodeData barcodeData = null;

            // A positive remainder means the state left GET_STORED_BARCODE_AT in time. If the
            // state changes during the very last sleep, totalTime is already 0, so the call still
            // counts as timed out and returns null.
            if (totalTime > 0)
                barcodeData = ExtractBarcodeDataInSyncMode();

            // The return to IDLE_STATE and the pointer reset run on both the success and the
            // timeout path, so the next request starts from zeroed counters.
            ChangeDeviceState(States.IDLE_STATE);

            this._rxBufferPtr = 0;
            this._rxStoredBarcodeAtPtr = 0;
            this._rxStoredBarcodeAtLength = 0;

            return barcodeData;
        }

        /// <summary>
        /// Reads every stored barcode in one transfer, sizing the timeout from the device's memory.
        /// When inventory_mode is true the transfer still runs, but the method returns null instead
        /// of parsed data.
        /// </summary>
        public List<KDCBarcodeData> GetAllStoredBarcode(bool inventory_mode)
        {
            List<KDCBarcodeData> barcodeDataList = null;
            // This is set before the connection check, so the flag keeps its new value even when
            // the method returns null because there is no connection.
            isInventorySync = inventory_mode;

            if (!this.IsConnected())
                return null;

            //Calculate duration time to read storeddata
            int storedDataSize = 0;
            int totalMemory = 0x80000; //(0.5MB)
            int memoryLeft = 0;
            double scanWaitTime = 0.0f;

            try
            {
                memoryLeft = this.GetMemoryLeft();
                // Values from 0 to 8192 are taken as kilobytes and scaled to bytes, so 512 becomes
                // 524288; larger or negative values are kept as they are.
                if (memoryLeft >= 0 && memoryLeft <= 8 * 1024)
                    memoryLeft *= 1024;

                MemoryConfiguration memConfig = this.GetMemoryConfiguration();
                // A configuration of 1 to 8 sets the total in whole megabytes, so 2 gives 0x200000
                // (2097152 bytes); 0 or a value above 8 keeps the 0.5 MB default.
                if (memConfig != 0)
                {
                    if ((int)memConfig <= 8)
                        totalMemory = (int)memConfig * 0x100000;  //(1MB)
                }
            }
            catch
            {
                // An exception from either query falls back to zero memory left and the 0.5 MB
                // total, which makes the wait time below 20000 ms.
                memoryLeft = 0;
                totalMemory = 0x80000;  //(0.5MB)
            }

            storedDataSize = totalMemory - memoryLeft;
            // The wait time grows by 40 seconds per megabyte, so fractions of a megabyte count. For
            // example, 2 MB gives (2-1)*40000+40000 = 80000 ms.
            scanWaitTime = ((totalMemory / 1048576.0) - 1) * 40000 + 40000;   // 40000 msec = (40 sec)

            // Synchronization starts before the wake-up and finishes only after the buffers are
            // cleared. There is no return between the two calls, so every start reached here is
            // paired with a finish unless an exception escapes.
            StartSynchronization();

            //Wake-up KDC scanner
            WakeupKDC();

            // Thread.Sleep takes milliseconds, so the request is written
            // UHF_MAX_WAIT_TIME_A_COMMAND milliseconds after the wake-up.
            Thread.Sleep(UHF_MAX_WAIT_TIME_A_COMMAND);

            this._isStoredBarcodeAsync = false;

            KDCCommand command = new KDCCommand();
            command.Command = CMD.GET_STORED_BARCODE_ALL;

            this.ChangeDeviceState(States.GET_STORED_BARCODE_ALL);

            // As in GetStoredBarcodeAt, the counters are zeroed before the write so that a fast
            // reply is not reset.
            this._rxBufferPtr = 0;
            _responseDataLength = 0;            
            this._portConnection.Write(command.GetCommandBytes(), true);

            // The double is truncated to whole milliseconds and used up in 100 ms steps. The 0.5
            // MB default allows 200 polls, and 8 MB gives (8-1)*40000+40000 = 320000 ms, or 3200
            // polls.
            int totalTime = (int)scanWaitTime;
            while (this._deviceState == States.GET_STORED_BARCODE_ALL)
            {
                Thread.Sleep(100);
                totalTime -= 100;
                if (totalTime <= 0)
                {
                    break;
                }
            }

            // Parsed data is produced only when the state changed in time and inventory mode is
            // off; in every other case the list stays null.
            if (totalTime > 0 && !isInventorySync)
                barcodeDataList = ExtractBarcodeData();

            ChangeDeviceState(States.IDLE_STATE);

            this._rxBufferPtr = 0;
            // Setting _rxStoredBarcode to null releases the collected bytes, and zeroing the
            // pointers makes the next bulk read start at the beginning.
            this._rxStoredBarcode = null;
            this._rxStoredBarcodePtr = 0;

            this.FinishSynchronization();

            return barcodeDataList;
        }

        // WiFi
        public bool IsWiFiInstalled()
        {
            // The answer is the command's Status itself, not a value parsed from the reply, so a
            // device that rejects the query reads as not installed.
            KDCCommandResult result = this.ExecCommand(new KDCCommand { Command = CMD.GET_WIFI_INSTALLATION_STATUS });
            if (result != null)
                return result.Status;

            return false;
        }

        public bool IsCDMAInstalled()
        {
            // Like IsWiFiInstalled, this reports Status directly, and a null reply counts as not
            // installed.
            KDCCommandResult result = this.ExecCommand(new KDCCommand { Command = CMD.GET_CDMA_INSTALLATION_STATUS });
            if (result != null)
                return result.Status;

            return false;
        }

        public void EnableWiFiPower(bool wifiPowerOn)
        {
            KDCCommandResult result = this.ExecCommand(new KDCCommand
            {
                Command = CMD.SET_WIFI_POWER,
                Param = Convert.ToString(wifiPowerOn ? 1 : 0)
            });
        }

        /// <summary>
        /// A null or failed reply reads as power off, so a communication failure looks the same as
        /// a device with WiFi power disabled.
        /// </summary>
        public bool IsWiFiPowerEnabled()
        {
            bool wifiPower = false;

            KDCCommandResult commandResult = this.ExecCommand(new KDCCommand { Command = CMD.GET_WIFI_POWER });

            if (commandResult != null && commandResult.Status == true)
            {
                wifiPower = KDCConverter.ToInt32(commandResult.RawResult) == 1 ? true : false;
            }
            return wifiPower;
        }

        public void EnableWiFiAutoConnect(bool autoConnect)
        {
            KDCCommandResult result = this.ExecCommand(new KDCCommand
            {
                Command = CMD.SET_WIFI_AUTO_CONNECT,
                Param = Convert.ToString(autoConnect ? 1 : 0)
            });
        }

        public bool IsWiFiAutoConnectEnabled()
        {
            bool autoConnect = false;

            KDCCommandResult commandResult = this.ExecCommand(new KDCCommand { Command = CMD.GET_WIFI_AUTO_CONNECT });

            if (commandResult != null && commandResult.Status == true)
            {
                autoConnect = KDCConverter.ToInt32(commandResult.RawResult) == 1 ? true : false;
            }
            return autoConnect;
        }

        public void EnableWiFiAutoReconnect(bool autoReconnect)
        {
            KDCCommandResult result = this.ExecCommand(new KDCCommand
            {
                Command = CMD.SET_WIFI_AUTO_RE_CONNECT,
                Param = Convert.ToString(autoReconnect ? 1 : 0)
            });
        }

        public bool IsWiFiAutoReconnectEnabled()
        {
            bool autoReconnect = false;

            KDCCommandResult commandResult = this.ExecCommand(new KDCCommand { Command = CMD.GET_WIFI_AUTO_RE_CONNECT });

            if (commandResult != null && commandResult.Status == true)
            {
                autoReconnect = KDCConverter.ToInt32(commandResult.RawResult) == 1 ? true : false;
            }
            return autoReconnect;
        }


        /// <summary>
        /// Every string setter in this file appends a carriage return to the value. A null value
        /// concatenates to a lone carriage return and is sent that way.
        /// </summary>
        public void SetWiFiServerIPAddress(string serverIPAddress)
        {
            KDCCommandResult result = this.ExecCommand(new KDCCommand
            {
                Command = CMD.SET_WIFI_SERVER_IP_ADDRESS,
                Param = serverIPAddress + '\r'
            });
        }

        /// <summary>
        /// Returns the decoded Result string rather than RawResult, and null when the query fails,
        /// as do the other WiFi string getters here.
        /// </summary>
        public string GetWiFiServerIPAddress()
        {
            string ipAddress = null;

            KDCCommandResult commandResult = this.ExecCommand(new KDCCommand { Command = CMD.GET_WIFI_SERVER_IP_ADDRESS });

            if (commandResult != null && commandResult.Status == true)
            {
                ipAddress = commandResult.Result;
            }
            return ipAddress;
        }

        public void SetWiFiServerURLAddress(string serverURLAddress)
        {
            KDCCommandResult result = this.ExecCommand(new KDCCommand
            {
                Command = CMD.SET_WIFI_SERVER_URL_ADDRESS,
                Param = serverURLAddress + '\r'
            });
        }

        public string GetWiFiServerURLAddress()
        {            
            string urlAddress = null;

            KDCCommandResult commandResult = this.ExecCommand(new KDCCommand { Command = CMD.GET_WIFI_SERVER_URL_ADDRESS });

            if (commandResult != null && commandResult.Status == true)
            {
                urlAddress = commandResult.Result;
            }
            return urlAddress;
        }

        /// <summary>
        /// The port is sent in uppercase hex, so port 8080 goes out as "1F90".
        /// </summary>
        public void SetWiFiServerPortNumber(int serverPortNumber)
        {
            KDCCommandResult result = this.ExecCommand(new KDCCommand
            {
                Command = CMD.SET_WIFI_SERVER_PORT_NUMBER,
                Param = serverPortNumber.ToString("X")
            });
        }

        /// <summary>
        /// -1 is kept as the return value when the reply is null or its Status is false.
        /// </summary>
        public int GetWiFiServerPortNumber()
        {
            int portNumber = -1;

            KDCCommandResult commandResult = this.ExecCommand(new KDCCommand { Command = CMD.GET_WIFI_SERVER_PORT_NUMBER });

            if (commandResult != null && commandResult.Status == true)
            {
                portNumber = KDCConverter.ToInt32(commandResult.RawResult);
            }
            return portNumber;
        }

        public void SetWiFiProtocol(WiFiProtocol protocol)
        {
            KDCCommandResult result = this.ExecCommand(new KDCCommand
            {
                Command = CMD.SET_WIFI_PROTOCOL,
                Param = Convert.ToString((int)protocol)
            });
        }

        /// <summary>
        /// Falls back to UDP when the query fails, so a failure looks the same as a device
        /// configured for UDP.
        /// </summary>
        public WiFiProtocol GetWiFiProtocol()
        {
            WiFiProtocol protocol = WiFiProtocol.UDP;

            KDCCommandResult commandResult = this.ExecCommand(new KDCCommand { Command = CMD.GET_WIFI_PROTOCOL });

            if (commandResult != null && commandResult.Status == true)
            {
                protocol = (WiFiProtocol)KDCConverter.ToInt32(commandResult.RawResult);
            }
            return protocol;
        }

        public void EnableWiFiSSL(bool enableSSL)
        {
            KDCCommandResult result = this.ExecCommand(new KDCCommand
            {
                Command = CMD.SET_WIFI_SSL,
                Param = Convert.ToString(enableSSL ? 1 : 0)
            });
        }

        public bool IsWiFiSSLEnabled()
        {
            bool sslOn = false;
            KDCCommandResult commandResult = this.ExecCommand(new KDCCommand
            {
                Command = CMD.GET_WIFI_SSL
            });
            if (commandResult != null && commandResult.Status == true)
            {
                sslOn = KDCConverter.ToInt32(commandResult.RawResult) == 1 ? true : false;
            }
            return sslOn;
        }

        public void SetWiFiServerPage(string page)
        {
            KDCCommandResult result = this.ExecCommand(new KDCCommand
            {
                Command = CMD.SET_WIFI_SERVER_PAGE,
                Param = page + '\r'
            });
        }

        public string GetWiFiServerPage()
        {
            string serverPage = null;
            KDCCommandResult commandResult = this.ExecCommand(new KDCCommand
            {
                Command = CMD.GET_WIFI_SERVER_PAGE
            });
            if (commandResult != null && commandResult.Status == true)
            {
                serverPage = commandResult.Result;
            }
            return serverPage;
        }

        /// <summary>
        /// Param carries the byte count in uppercase hex, so a 1200-byte certificate sends "4B0",
        /// while the bytes themselves travel in ByteParam. data must not be null, because its
        /// Length is read while the command is built.
        /// </summary>
        public void SetWiFiCertification(byte[] data)
        {
            KDCCommandResult result = this.ExecCommand(new KDCCommand
            {
                Command = CMD.SET_WIFI_CERTIFICATION,
                Param = data.Length.ToString("X"),
                ByteParam = data
            });
        }

        /// <summary>
        /// Sets isGetWiFiCertification and zeroes certificationLength before the command, then
        /// clears the flag afterwards, so both apply only to this one exchange.
        /// </summary>
        public byte[] GetWiFiCertification()
        {
            byte[] cert = null;

            isGetWiFiCertification = true;
            certificationLength = 0;

            KDCCommandResult commandResult = this.ExecCommand(new KDCCommand { Command = CMD.GET_WIFI_CERTIFICATION });

            if (commandResult != null && commandResult.Status == true)
            {
                // The first two bytes of the raw reply are skipped, so a 10-byte reply yields an
                // 8-byte certificate. A reply of two bytes or fewer, or a failed one, gives null.
                if (commandResult.RawResult != null && commandResult.RawResult.Length > 2)
                {
                    cert = new byte[commandResult.RawResult.Length - 2];
                    System.Buffer.BlockCopy(commandResult.RawResult, 2, cert, 0, commandResult.RawResult.Length - 2);
                }
            }

            isGetWiFiCertification = false;
            return cert;
        }

        public void SetWiFiApSSID(string apSSID)
        {
            KDCCommandResult result = this.ExecCommand(new KDCCommand
            {
                Command = CMD.SET_WIFI_AP_SSID,
                Param = apSSID + '\r'
            });
        }

        public string GetWiFiApSSID()
        {
            string apSSID = null;
            KDCCommandResult commandResult = this.ExecCommand(new KDCCommand
            {
                Command = CMD.GET_WIFI_AP_SSID
            });
            if (commandResult != null && commandResult.Status == true)
            {
                apSSID = commandResult.Result;
            }
            return apSSID;
        }

        public void SetWiFiApPasscode(string apPasscode)
        {
            KDCCommandResult result = this.ExecCommand(new KDCCommand
            {
                Command = CMD.SET_WIFI_AP_PASSCODE,
                Param = apPasscode + '\r'
            });
        }

        public string GetWiFiApPasscode()
        {
            string passCode = null;
            KDCCommandResult commandResult = this.ExecCommand(new KDCCommand
            {
                Command = CMD.GET_WIFI_AP_PASSCODE
            });
            if (commandResult != null && commandResult.Status == true)
            {
                passCode = commandResult.Result;
            }
            return passCode;
        }

        public void EnableWiFiSendStored(bool sendStored)
        {
            KDCCommandResult result = this.ExecCommand(new KDCCommand
            {
                Command = CMD.SET_WIFI_SEND_STORED,
                Param = Convert.ToString(sendStored ? 1 : 0)
            });
        }

        public bool IsWiFiSendStoredEnabled()
        {
            bool sendStored = false;

            KDCCommandResult commandResult = this.ExecCommand(new KDCCommand { Command = CMD.GET_WIFI_SEND_STORED });

            if (commandResult != null && commandResult.Status == true)
            {
                sendStored = KDCConverter.ToInt32(commandResult.RawResult) == 1 ? true : false;
            }
            return sendStored;
        }

        public void EnableWiFiDHCP(bool dhcp)
        {
            KDCCommandResult result = this.ExecCommand(new KDCCommand
            {
                Command = CMD.SET_WIFI_DHCP,
                Param = Convert.ToString(dhcp ? 1 : 0)
            });
        }

        public bool IsWiFiDHCPEnabled()
        {
            bool dhcp = false;

            KDCCommandResult commandResult = this.ExecCommand(new KDCCommand { Command = CMD.GET_WIFI_DHCP });

            if (commandResult != null && commandResult.Status == true)
            {
                dhcp = KDCConverter.ToInt32(commandResult.RawResult) == 1 ? true : false;
            }
            return dhcp;
        }

        public void EnableWiFiRoaming(bool roaming)
        {
            KDCCommandResult result = this.ExecCommand(new KDCCommand
            {
                Command = CMD.SET_WIFI_ROAMING,
                Param = Convert.ToString(roaming ? 1 : 0)
            });
        }

        public bool IsWiFiRoamingEnabled()
        {
            bool roaming = false;

            KDCCommandResult commandResult = this.ExecCommand(new KDCCommand { Command = CMD.GET_WIFI_ROAMING });

            if (commandResult != null && commandResult.Status == true)
            {
                roaming = KDCConverter.ToInt32(commandResult.RawResult) == 1 ? true : false;
            }
            return roaming;
        }

        public string GetWiFiFirmwareVersion()
        {
            string ver = null;

            KDCCommandResult commandResult = this.ExecCommand(new KDCCommand { Command = CMD.GET_WIFI_FW_VERSION });
            if (commandResult != null && commandResult.Status == true)
            {
                ver = commandResult.Result;
            }
            return ver;
        }

        public string GetWiFiMAC()
        {
            string macAddr = null;

            KDCCommandResult commandResult = this.ExecCommand(new KDCCommand { Command = CMD.GET_WIFI_MAC });
            if (commandResult != null && commandResult.Status == true)
            {
                macAddr = commandResult.Result;
            }
            return macAddr;
        }

        /// <summary>
        /// The timeout is sent in uppercase hex, so 30 becomes "1E".
        /// </summary>
        public void SetWiFiResponseTimeout(int timeout)
        {
            KDCCommandResult result = this.ExecCommand(new KDCCommand
            {
                Command = CMD.SET_WIFI_RESPONSE_TIMEOUT,
                Param = timeout.ToString("X")
            });
        }

        /// <summary>
        /// A failed query returns 0 here, not -1 as in the port getter, so it looks the same as a
        /// device set to zero.
        /// </summary>
        public int GetWiFiResponseTimeout()
        {
            int timeout = 0;

            KDCCommandResult commandResult = this.ExecCommand(new KDCCommand { Command = CMD.GET_WIFI_RESPONSE_TIMEOUT });
            if (commandResult != null && commandResult.Status == true)
            {
                timeout = KDCConverter.ToInt32(commandResult.RawResult);
            }
            return timeout;
        }

        /// <summary>
        /// The region enum is sent as its decimal value, and GetWiFiAPRegion casts the reply back
        /// to the same enum.
        /// </summary>
        public void SetWiFiAPRegion(WiFiAPRegion apRegion)
        {
            KDCCommandResult result = this.ExecCommand(new KDCCommand
            {
                Command = CMD.SET_WIFI_AP_REGION,
                Param = Convert.ToString((int)apRegion)
            });
        }

        /// <summary>
        /// Falls back to USA when the query fails, so a failure looks the same as a device set to
        /// that region.
        /// </summary>
        public WiFiAPRegion GetWiFiAPRegion()
        {
            WiFiAPRegion apRegion = WiFiAPRegion.USA;

            KDCCommandResult commandResult = this.ExecCommand(new KDCCommand { Command = CMD.GET_WIFI_AP_REGION });

            if (commandResult != null && commandResult.Status == true)
            {
                apRegion = (WiFiAPRegion)KDCConverter.ToInt32(commandResult.RawResult);
            }
            return apRegion;
        }

        /// <summary>
        /// The address string is passed through as given, with only the carriage return added, and
        /// the device's status reply is ignored.
        /// </summary>
        public void SetWiFiStaticIPAddress(string ipAddr)
        {
            KDCCommandResult result = this.ExecCommand(new KDCCommand
            {
                Command = CMD.SET_WIFI_STATIC_IP_ADDRESS,
                Param = ipAddr + '\r'
            });
        }

        public string GetWiFiStaticIPAddress()
        {
            string ipAddress = null;

            KDCCommandResult commandResult = this.ExecCommand(new KDCCommand { Command = CMD.GET_WIFI_STATIC_IP_ADDRESS });

            if (commandResult != null && commandResult.Status == true)
            {
                ipAddress = commandResult.Result;
            }
            return ipAddress;
        }

        public void SetWiFiNetMaskAddress(string netMaskAddr)
        {
            KDCCommandResult result = this.ExecCommand(new KDCCommand
            {
                Command = CMD.SET_WIFI_NET_MASK_ADDRESS,
                Param = netMaskAddr + '\r'
            });
        }

        public string GetWiFiNetMaskAddress()
        {
            string netMask = null;

            KDCCommandResult commandResult = this.ExecCommand(new KDCCommand { Command = CMD.GET_WIFI_NET_MASK_ADDRESS });

            if (commandResult != null && commandResult.Status == true)
            {
                netMask = commandResult.Result;
            }
            return netMask;
        }

        public void SetWiFiGateway(string gateWay)
        {
            KDCCommandResult result = this.ExecCommand(new KDCCommand
            {
                Command = CMD.SET_WIFI_GATEWAY,
                Param = gateWay + '\r'
            });
        }

        public string GetWiFiGateway()
        {
            string gateway = null;

            KDCCommandResult commandResult = this.ExecCommand(new KDCCommand { Command = CMD.GET_WIFI_GATEWAY });

            if (commandResult != null && commandResult.Status == true)
            {
                gateway = commandResult.Result;
            }
            return gateway;
        }

        public void SetWiFiDNS(string dns)
        {
            KDCCommandResult result = this.ExecCommand(new KDCCommand
            {
                Command = CMD.SET_WIFI_DNS,
                Param = dns + '\r'
            });
        }

        public string GetWiFiDNS()
        {
            string dns = null;

            KDCCommandResult commandResult = this.ExecCommand(new KDCCommand { Command = CMD.GET_WIFI_DNS });

            if (commandResult != null && commandResult.Status == true)
            {
                dns = commandResult.Result;
            }
            return dns;
        }

        /// <summary>
        /// The threshold is sent in uppercase hex. A negative value goes out as 32-bit two's
        /// complement, so -70 becomes "FFFFFFBA".
        /// </summary>
        public void SetWiFiRssiThreshold(int threshold)
        {
            KDCCommandResult result = this.ExecCommand(new KDCCommand
            {
                Command = CMD.SET_WIFI_RSSI_THRESHOLD,
                Param = threshold.ToString("X")
            });
        }

        /// <summary>
        /// A failed query gives 0, which cannot be told apart from a device whose threshold really
        /// is 0.
        /// </summary>
        public int GetWiFiRssiThreshold()
        {
            int threshold = 0;

            KDCCommandResult commandResult = this.ExecCommand(new KDCCommand { Command = CMD.GET_WIFI_RSSI_THRESHOLD });

            if (commandResult != null && commandResult.Status == true)
            {
                threshold = KDCConverter.ToInt32(commandResult.RawResult);
            }
            return threshold;
        }

        // UHF
        public bool IsUHFPowerEnabled()
        {
            // Every UHF member below starts with this check and returns its default without
            // sending when UHF is unsupported, so that default looks the same as a device that
            // actually reports it.
            if (!this.IsUHFSupported())
                return false;
            bool power = false;

            KDCCommandResult commandResult = this.ExecCommand(new KDCCommand { Command = CMD.GET_UHF_POWER });

            if (commandResult != null && commandResult.Status == true)
            {
                power = KDCConverter.ToInt32(commandResult.RawResult) == 1 ? true : false;
            }
            return power;
        }

        /// <summary>
        /// Unlike the WiFi setters, UHF setters return the command's Status, and false for a null
        /// reply or when UHF is unsupported.
        /// </summary>
        public bool EnableUHFPower(bool enable)
        {
            if (!this.IsUHFSupported())
                return false;

            KDCCommandResult result = this.ExecCommand(new KDCCommand
            {
                Command = CMD.SET_UHF_POWER,
                Param = Convert.ToString(enable ? 1 : 0)
            });

            if (result != null)
                return result.Status;

            return false;
        }

        /// <summary>
        /// -1 covers both an unsupported module and a failed query, whereas a successful reply is
        /// whatever KDCConverter.ToInt32 returns for the raw bytes.
        /// </summary>
        public int GetUHFPowerOnTime()
        {
            if (!this.IsUHFSupported())
                return -1;
            int timeout = -1;

            KDCCommandResult commandResult = this.ExecCommand(new KDCCommand { Command = CMD.GET_UHF_POWER_ON_TIME });

            if (commandResult != null && commandResult.Status == true)
            {
                timeout = KDCConverter.ToInt32(commandResult.RawResult);
            }
            return timeout;
        }

        public bool SetUHFPowerOnTime(int timeout)
        {
            if (!this.IsUHFSupported())
                return false;

            // The time is sent in uppercase hex, so 300 becomes "12C"; SetUHFPowerOffTime below
            // encodes its value the same way.
            KDCCommandResult result = this.ExecCommand(new KDCCommand
            {
                Command = CMD.SET_UHF_POWER_ON_TIME,
                Param = timeout.ToString("X")
            });

            if (result != null)
                return result.Status;

            return false;
        }

        public int GetUHFPowerOffTime()
        {
            if (!this.IsUHFSupported())
                return -1;
            int timeout = -1;

            KDCCommandResult commandResult = this.ExecCommand(new KDCCommand { Command = CMD.GET_UHF_POWER_OFF_TIME });

            if (commandResult != null && commandResult.Status == true)
            {
                timeout = KDCConverter.ToInt32(commandResult.RawResult);
            }
            return timeout;
        }

        public bool SetUHFPowerOffTime(int timeout)
        {
            if (!this.IsUHFSupported())
                return false;

            KDCCommandResult result = this.ExecCommand(new KDCCommand
            {
                Command = CMD.SET_UHF_POWER_OFF_TIME,
                Param = timeout.ToString("X")
            });

            if (result != null)
                return result.Status;

            return false;
        }

        /// <summary>
        /// BINARY is returned both when UHF is unsupported and when the query fails.
        /// </summary>
        public UHFDataFormat GetUHFDataFormat()
        {
            if (!this.IsUHFSupported())
                return UHFDataFormat.BINARY;
            UHFDataFormat format = UHFDataFormat.BINARY;

            KDCCommandResult commandResult = this.ExecCommand(new KDCCommand { Command = CMD.GET_UHF_DATA_FORMAT });

            if (commandResult != null && commandResult.Status == true)
            {
                format = (UHFDataFormat)KDCConverter.ToInt32(commandResult.RawResult);
            }
            return format;
        }

        public bool SetUHFDataFormat(UHFDataFormat uhfDataFormat)
        {
            if (!this.IsUHFSupported())
                return false;

            KDCCommandResult result = this.ExecCommand(new KDCCommand
            {
                Command = CMD.SET_UHF_DATA_FORMAT,
                Param = Convert.ToString((int)uhfDataFormat)
            });

            if (result != null)
            {
                return result.Status;
            }
            return false;
        }

        public UHFPowerLevel GetUHFPowerLevel()
        {
            if (!this.IsUHFSupported())
                return UHFPowerLevel.LEVEL0;
            UHFPowerLevel level = UHFPowerLevel.LEVEL0;

            KDCCommandResult commandResult = this.ExecCommand(new KDCCommand { Command = CMD.GET_UHF_POWER_LEVEL });

            if (commandResult != null && commandResult.Status == true)
            {
                level = (UHFPowerLevel)KDCConverter.ToInt32(commandResult.RawResult);
            }
            return level;
        }

        public bool SetUHFPowerLevel(UHFPowerLevel uhfPowerLevel)
        {
            if (!this.IsUHFSupported())
                return false;

            // Convert.ToString with base 16 gives lowercase digits, so ToUpper turns a level whose
            // value is 10 from "a" into "A". This is the only command here that sets WaitTime,
            // using UHF_MAX_WAIT_TIME_A_COMMAND.
            KDCCommandResult result = this.ExecCommand(new KDCCommand
            {
                Command = CMD.SET_UHF_POWER_LEVEL,
                Param = Convert.ToString((int)uhfPowerLevel, 16).ToUpper(),
                WaitTime = UHF_MAX_WAIT_TIME_A_COMMAND
            });

            if (result != null)
                return result.Status;

            return false;
        }

        /// <summary>
        /// The operation-mode reply counts as single read only when it equals the SINGLE enum
        /// value. IsUHFMultipleReadEnabled and IsUHFActiveReadEnabled read the same setting and
        /// compare it with MULTIPLE and ACTIVE.
        /// </summary>
        public bool IsUHFSingleReadEnabled()
        {
            if (!this.IsUHFSupported())
                return false;
            bool single = false;

            KDCCommandResult commandResult = this.ExecCommand(new KDCCommand { Command = CMD.GET_UHF_OPERATION_MODE });

            if (commandResult != null && commandResult.Status == true)
            {
                single = KDCConverter.ToInt32(commandResult.RawResult) == (int)UHFReadTagMode.SINGLE ? true : false;
            }
            return single;
        }

        /// <summary>
        /// Writes the decimal value of SINGLE to the operation mode. SetUHFReadTagMode writes the
        /// same setting as 1 for MULTIPLE and 0 for anything else.
        /// </summary>
        public bool EnableUHFSingleRead()
        {
            if (!this.IsUHFSupported())
                return false;

            KDCCommandResult result = this.ExecCommand(new KDCCommand
            {
                Command = CMD.SET_UHF_OPERATION_MODE,
                Param = Convert.ToString((int)UHFReadTagMode.SINGLE)
            });
            if (result != null)
                return result.Status;

            return false;
        }

        public bool IsUHFMultipleReadEnabled()
        {
            if (!this.IsUHFSupported())
                return false;
            bool multiple = false;

            KDCCommandResult commandResult = this.ExecCommand(new KDCCommand { Command = CMD.GET_UHF_OPERATION_MODE });

            if (commandResult != null && commandResult.Status == true)
            {
                multiple = KDCConverter.ToInt32(commandResult.RawResult) == (int)UHFReadTagMode.MULTIPLE ? true : false;
            }
            return multiple;
        }

        public bool EnableUHFMultipleRead()
        {
            if (!this.IsUHFSupported())
                return false;

            KDCCommandResult result = this.ExecCommand(new KDCCommand
            {
                Command = CMD.SET_UHF_OPERATION_MODE,
                Param = Convert.ToString((int)UHFReadTagMode.MULTIPLE)
            });
            if (result != null)
                return result.Status;

            return false;
        }

        /// <summary>
        /// Takes ACTIVE from the operation-mode setting, whereas GetUHFReadTagMode takes ACTIVE
        /// from the separate active-read setting.
        /// </summary>
        private bool IsUHFActiveReadEnabled()
        {
            if (!this.IsUHFSupported())
                return false;
            bool active = false;

            KDCCommandResult commandResult = this.ExecCommand(new KDCCommand { Command = CMD.GET_UHF_OPERATION_MODE });

            if (commandResult != null && commandResult.Status == true)
            {
                active = KDCConverter.ToInt32(commandResult.RawResult) == (int)UHFReadTagMode.ACTIVE ? true : false;
            }
            return active;
        }

        private bool EnableUHFActiveRead()
        {
            if (!this.IsUHFSupported())
                return false;

            KDCCommandResult result = this.ExecCommand(new KDCCommand
            {
                Command = CMD.SET_UHF_OPERATION_MODE,
                Param = Convert.ToString((int)UHFReadTagMode.ACTIVE)
            });

            if (result != null)
                return result.Status;

            return false;
        }

        /// <summary>
        /// NFC_RFID is returned both when UHF is unsupported and when the query fails.
        /// </summary>
        public UHFReadMode GetUHFReadMode()
        {
            if (!this.IsUHFSupported())
                return UHFReadMode.NFC_RFID;
            UHFReadMode mode = UHFReadMode.NFC_RFID;

            KDCCommandResult commandResult = this.ExecCommand(new KDCCommand { Command = CMD.GET_UHF_READ_MODE });

            if (commandResult != null && commandResult.Status == true)
            {
                mode = (UHFReadMode)KDCConverter.ToInt32(commandResult.RawResult);
            }
            return mode;
        }

        public bool SetUHFReadMode(UHFReadMode uhfReadMode)
        {
            if (!this.IsUHFSupported())
                return false;

            KDCCommandResult result = this.ExecCommand(new KDCCommand
            {
                Command = CMD.SET_UHF_READ_MODE,
                Param = Convert.ToString((int)uhfReadMode),
            });

            if (result != null)
                return result.Status;

            return false;
        }

        public UHFDataType GetUHFDataType()
        {
            if (!this.IsUHFSupported())
                return UHFDataType.EPC;
            UHFDataType type = UHFDataType.EPC;

            KDCCommandResult commandResult = this.ExecCommand(new KDCCommand { Command = CMD.GET_UHF_DATA_TYPE });

            if (commandResult != null && commandResult.Status == true)
            {
                type = (UHFDataType)KDCConverter.ToInt32(commandResult.RawResult);
            }
            return type;
        }

        public bool SetUHFDataType(UHFDataType uhfDataType)
        {
            if (!this.IsUHFSupported())
                return false;

            KDCCommandResult result = this.ExecCommand(new KDCCommand
            {
                Command = CMD.SET_UHF_DATA_TYPE,
                Param = Convert.ToString((int)uhfDataType)
            });

            if (result != null)
            {
                return result.Status;
            }
            return false;
        }

        /// <summary>
        /// True only when the raw reply converts to exactly 1; an unsupported module or a failed
        /// query gives false.
        /// </summary>
        public bool IsUHFDuplicateCheckEnabled()
        {
            if (!this.IsUHFSupported())
                return false;
            bool duplicate = false;

            KDCCommandResult commandResult = this.ExecCommand(new KDCCommand { Command = CMD.GET_UHF_DUPLICATE_CHECK });

            if (commandResult != null && commandResult.Status == true)
            {
                duplicate = KDCConverter.ToInt32(commandResult.RawResult) == 1 ? true : false;
            }
            return duplicate;
        }

        public bool EnableUHFDuplicateCheck(bool uhfDuplicateCheck)
        {
            if (!this.IsUHFSupported())
                return false;

            KDCCommandResult result = this.ExecCommand(new KDCCommand
            {
                Command = CMD.SET_UHF_DUPLICATE_CHECK,
                Param = Convert.ToString(uhfDuplicateCheck ? 1 : 0)
            });
            if (result != null)
                return result.Status;

            return false;
        }

        /// <summary>
        /// Returns string.Empty rather than null when UHF is unsupported or the query fails, unlike
        /// the WiFi string getters.
        /// </summary>
        public string GetUHFId()
        {
            string result = string.Empty;

            if (this.IsUHFSupported())
            {
                KDCCommandResult commandResult = this.ExecCommand(new KDCCommand { Command = CMD.GET_UHF_MODULE_ID });

                if (commandResult != null && commandResult.Status == true)
                {
                    result = commandResult.Result;
                }
            }

            return result;

        }

        /// <summary>
        /// -1 marks both an unsupported module and a failed query.
        /// </summary>
        public int GetUHFReadingTimeout()
        {
            if (!this.IsUHFSupported())
                return -1;
            int timeout = -1;

            KDCCommandResult commandResult = this.ExecCommand(new KDCCommand { Command = CMD.GET_UHF_READ_TIMEOUT });

            if (commandResult != null && commandResult.Status == true)
            {
                timeout = KDCConverter.ToInt32(commandResult.RawResult);
            }
            return timeout;
        }

        public bool SetUHFReadingTimeout(int timeout)
        {
            if (!this.IsUHFSupported())
                return false;

            // Convert.ToString with base 16 gives lowercase hex, so a timeout of 30 goes out as
            // "1e". The power on and off times use the uppercase "X" format instead.
            KDCCommandResult result = this.ExecCommand(new KDCCommand
            {
                Command = CMD.SET_UHF_READ_TIMEOUT,
                Param = Convert.ToString(timeout, 16)
            });

            if (result != null)
                return result.Status;

            return false;
        }

        /// <summary>
        /// Combines two settings. A nonzero active-read flag yields ACTIVE and skips the second
        /// query; otherwise the operation mode is read and cast directly to UHFReadTagMode.
        /// </summary>
        public UHFReadTagMode GetUHFReadTagMode()
        {
            if (!this.IsUHFSupported())
                return UHFReadTagMode.SINGLE;
            UHFReadTagMode mode = UHFReadTagMode.SINGLE;

            KDCCommandResult commandResult = this.ExecCommand(new KDCCommand { Command = CMD.GET_UHF_ACTIVE_READ_MODE });

            if (commandResult != null && commandResult.Status == true)
            {
                mode = KDCConverter.ToInt32(commandResult.RawResult) != 0
                    ? UHFReadTagMode.ACTIVE : UHFReadTagMode.SINGLE;
            }

            // This also runs when the first query failed, and if both queries fail the result
            // stays SINGLE.
            if (mode != UHFReadTagMode.ACTIVE)
            {
                commandResult = this.ExecCommand(new KDCCommand { Command = CMD.GET_UHF_OPERATION_MODE });

                if (commandResult != null && commandResult.Status == true)
                {
                    mode = (UHFReadTagMode)KDCConverter.ToInt32(commandResult.RawResult);
                }
            }
            return mode;
        }

        /// <summary>
        /// Writes the active-read flag first, as 1 only for ACTIVE, and returns false without
        /// touching the operation mode if that write fails. For ACTIVE it returns true after the
        /// first write and leaves the operation mode as it was.
        /// </summary>
        public bool SetUHFReadTagMode(UHFReadTagMode uhfReadTagMode)
        {
            if (!this.IsUHFSupported())
                return false;

            KDCCommandResult result = this.ExecCommand(new KDCCommand
            {
                Command = CMD.SET_UHF_ACTIVE_READ_MODE,
                Param = Convert.ToString(uhfReadTagMode == UHFReadTagMode.ACTIVE ? 1 : 0)
            });

            if (result != null && result.Status == true)
            {
                if (uhfReadTagMode != UHFReadTagMode.ACTIVE)
                {
                    // For any mode other than ACTIVE the operation mode is written as 1 for
                    // MULTIPLE and 0 otherwise, and this second write's Status becomes the result;
                    // a null reply falls through to false.
                    result = this.ExecCommand(new KDCCommand
                    {
                        Command = CMD.SET_UHF_OPERATION_MODE,
                        Param = Convert.ToString(uhfReadTagMode == UHFReadTagMode.MULTIPLE ? 1 : 0)
                    });
                    if (result != null)
                        return result.Status;
                }
                else
                    return true;
            }
            return false;
        }

        public bool IsUHFStopActiveReadEnabled()
        {
            if (!this.IsUHFSupported())
                return false;
            bool stop = false;

            KDCCommandResult commandResult = this.ExecCommand(new KDCCommand { Command = CMD.GET_UHF_STOP_ACTIVE_READ_MODE });

            if (commandResult != null && commandResult.Status == true)
            {
                stop = KDCConverter.ToInt32(commandResult.RawResult) == 1 ? true : false;
            }
            return stop;
        }

        public bool EnableUHFStopActiveRead(bool enable)
        {
            if (!this.IsUHFSupported())
                return false;

            KDCCommandResult result = this.ExecCommand(new KDCCommand
            {
                Command = CMD.SET_UHF_STOP_ACTIVE_READ_MODE,
                Param = Convert.ToString(enable ? 1 : 0)
            });

            if (result != null)
                return result.Status;

            return false;
        }

        /// <summary>
        /// -1 marks both an unsupported module and a failed query.
        /// </summary>
        public int GetUHFBeepCount()
        {
            if (!this.IsUHFSupported())
                return -1;
            int beepCount = -1;

            KDCCommandResult commandResult = this.ExecCommand(new KDCCommand { Command = CMD.GET_UHF_BEEP_COUNT });

            if (commandResult != null && commandResult.Status == true)
            {
                beepCount = KDCConverter.ToInt32(commandResult.RawResult);
            }
            return beepCount;
        }

        public bool SetUHFBeepCount(int count)
        {
            if (!this.IsUHFSupported())
                return false;

            // The count is sent in lowercase hex, so 12 becomes "c".
            KDCCommandResult result = this.ExecCommand(new KDCCommand
            {
                Command = CMD.SET_UHF_BEEP_COUNT,
                Param = Convert.ToString(count, 16)
            });

            if (result != null)
                return result.Status;

            return false;
        }

        public bool IsUHFStoreDataEnabled()
        {
            if (!this.IsUHFSupported())
                return false;
            bool store = false;

            KDCCommandResult commandResult = this.ExecCommand(new KDCCommand { Command = CMD.GET_UHF_STORE_DATA });

            if (commandResult != null && commandResult.Status == true)
            {
                store = KDCConverter.ToInt32(commandResult.RawResult) == 1 ? true : false;
            }
            return store;
        }

        /// <summary>
        /// The store flag goes out as "1" or "0", and the result is the reply's Status.
        /// </summary>
        public bool EnableUHFStoreData(bool enable)
        {
            if (!this.IsUHFSupported())
                return false;

            KDCCommandResult result = this.ExecCommand(new KDCCommand
            {
                Command = CMD.SET_UHF_STORE_DATA,
                Param = Convert.ToString(enable ? 1 : 0)
            });

            if (result != null)
                return result.Status;

            return false;
        }

        public bool IsUHFChargingEnabled()
        {
            if (!this.IsUHFSupported())
                return false;

            bool charging = false;

            KDCCommandResult commandResult = this.ExecCommand(new KDCCommand { Command = CMD.GET_UHF_CHARGING_PHONE });

            if (commandResult != null && commandResult.Status == true)
            {
                charging = KDCConverter.ToInt32(commandResult.RawResult) == 1 ? true : false;
            }
            return charging;
        }

        public bool EnableUHFCharging(bool enable)
        {
            if (!this.IsUHFSupported())
                return false;

            KDCCommandResult result = this.ExecCommand(new KDCCommand
            {
                Command = CMD.SET_UHF_CHARGING_PHONE,
                Param = Convert.ToString(enable ? 1 : 0)
            });

            if (result != null)
                return result.Status;

            return false;
        }

        /// <summary>
        /// The command carries no Param. The result is the reply's Status, or false for a null
        /// reply or when UHF is unsupported.
        /// </summary>
        public bool EnableUHFBurstMode()
        {
            if (!this.IsUHFSupported())
                return false;

            KDCCommandResult result = this.ExecCommand(new KDCCommand
            {
                Command = CMD.ENABLE_UHF_BURST_MODE,
            });

            if (result != null)
                return result.Status;

            return false;
        }
    }
}
