/*
 * Manages a reader device on a serial port, either through its own KDCDeviceConnection or, in
 * ezVSP mode, through one KDCDeviceConnection shared over .NET Remoting on the loopback address.
 * The constructor wires the connection's DataReceived and ConnectionChanged events to
 * ConnectionDataReceived and PortConnection_ConnectionChanged; in ezVSP mode they pass through an
 * ezVSPWrapper first. Connect opens the port and runs ConfigureKDCReader, which wakes the device
 * once and caches its serial number, model and firmware. Commands go through ExecCommand: an
 * optional WakeupKDC, then WriteCommandToDevice, which writes and polls _commandResponse while the
 * data-received path fills _rxBuffer. Those fields, _deviceState and
 * _isLegacyCommandBeingProcessed are shared state, so each wakeup or write resets them before
 * sending.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Text;
using System.Threading;
using System.Management;
using System.Reflection;
using System.Collections;
using System.Net.Sockets;
using System.Net;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;

namespace ElnoTra.KDC.SDK
{
    public partial class KDCReader : IKDCReader
    {
        /// <summary>
        /// Capacity of _rxBuffer: 1024 * 1024 * 8 = 8,388,608 bytes, allocated once per reader
        /// instance.
        /// </summary>
        private const int RECEIVING_BUFFER_SIZE = 1024 * 1024 * 8;
        private const byte ACK_CHAR = 0x40;
        private const byte NACK_CHAR = 0x21;
        private const char AMP_CHAR = '&';
        private const char NOTIFY_CHAR = '\x16';
        private const char WEDGE_CHAR = '\x11';
        private const char SYNC_CHAR = '\x12';
        private const char DISCONNECT_CHAR = '\x24';
        private const char CANCEL_CHAR = '\x18';
        private const char RETURN_CHAR = '\x0D';
        private const char DATA_END_CHAR = '\x0A';
        private const String QUOTE_STRING = "\"";
        private const char PERIOD_CHAR = '\x2E';
        private const String HEX_FORMAT_STRING = "X";
        private const String POUND_STRING = "#";
        private const String ACK_REQUEST = "W";
        private const String Get_SERIAL_REQUEST = "M";
        private const char NULL_CHAR = '\x00';
        private const byte PACKET_DATA_BEGIN_CHAR = 0x03;
        /// <summary>
        /// Has the same value, 0x40, as ACK_CHAR.
        /// </summary>
        private const byte PACKET_DATA_END_CHAR = 0x40;
        private const byte NFC_PACKET_DATA_BEGIN_CHAR = 0xAA;
        private const byte UHF_PACKET_DATA_BEGIN_CHAR = 0x07;
        private const byte INVENTORY_DATA_BEGIN_CHAR = 0x05;  // inventory data format is 05 05 C0 AA 00 03 30 00;
        private const byte APP_COMMAND_BEGIN_CHAR = 0x04;
        private const byte APP_COMMNAD_END_CHAR = 0xFE;
        /// <summary>
        /// Byte widths of the packet-format fields: header 1, whole-packet length 3, barcode length
        /// 2, barcode type 1, timestamp 4 and checksum 1.
        /// </summary>
        private const int PACKET_DATA_HEADER_BYTES = 1;
        private const int PACKET_DATA_WHOLEPACKET_BYTES = 3;
        private const int PACKET_DATA_BARCODELENGTH_BYTES = 2;
        private const int PACKET_DATA_BARCODETYPE_BYTES = 1;
        private const int PACKET_DATA_TIMESTATMP_BYTES = 4;
        private const int PACKET_DATA_CHECKSUM_BYTES = 1;
        private const int PACKET_DATA_FIRSTHEADER_SIZE = 4;
        /// <summary>
        /// With the 50 ms delay below, 60 attempts add up to 60 * 50 = 3000 ms.
        /// </summary>
        private const int MAX_CONNECT_ATTEMPTS = 60;
        private const int DELAY_BETWEEN_CONNECT_ATTEMPTS = 50;  // milliseconds
        private const int INTER_CHARACTER_DELAY = 10;           // milliseconds
        private const int DELAY_FOR_RESPONSE = 100;             // milliseconds
        private const int DELAY_BEFORE_DOWNLOAD = 1000;         // milliseconds
        private const int COMMAND_RESPONSE_TIMEOUT = 100;       // milliseconds
        /// <summary>
        /// Counts 10 ms sleeps: 300 * 10 ms is about 3 s. WakeupKDC uses it as its loop limit, and
        /// ExecCommand uses it as the wait when a command's WaitTime is 0 or less.
        /// </summary>
        private const int MAX_NUMBER_OF_PAUSES_FOR_WAKEUP_COMMAND = 300; // 3 seconds
        /// <summary>
        /// 600 sleeps of 10 ms is about 6 s, and 6000 below about 60 s, when passed as a command's
        /// wait count.
        /// </summary>
        private const int MAX_NUMBER_OF_PAUSES_FOR_APP_COMMAND = 600;    // 6 seconds
        private const int MAX_NUMBER_OF_PAUSES_FOR_LONG_COMMAND = 6000;  // 60 seconds
        private const int PAGE_SIZE = 4096;  // 1 page is 4K Bytes
        private const int DATE_AND_TIME_LENGTH = 8;
        private const char TRACK1_START_SENTINEL = '%';
        private const char TRACK2_START_SENTINEL = ';';
        private const char TRACK3_START_SENTINEL = ';';
        private const char END_SENTINEL = '?';
        private const byte NDEF_FORMAT_INDICATOR = 0x03;
        private const byte NDEF_TLV_TERMINATOR = 0xFE;
        private const int IMAGER_FIRST_SYMBOL_ALL = (int)0x01FFFFFF;   // added upca, upce, upce1, ean8, ean13, code128, code39
        private const int IMAGER_SECOND_SYMBOL_ALL = (int)0x1FF9FFF;   // added Data Matrix / PDF417, Code93, QR Code, Micro QR Code, Codabar, ITF and MaxiCode
        private const int LASER_SYMBOL_ALL = (int)0xFFFFF;
        private const uint IMAGER_FIRST_OPTION_ALL = (uint)0x80400fc8;
        private const int IMAGER_SECOND_OPTON_ALL = (int)0x4411FA3;
        private const int LASER_OPTION_ALL = (int)0xFC08441;
        // E2E MSR deciphering
        private const String MSR_SUFFIX = "<M/S|R]"; 
        private const String GPS_SUFFIX = "<G|P/S]";

        private const char UHF_HEADER_MARK = 'H';
        private const int UHF_TIMEOUT_UNIT = 100;
        private const int UHF_MIN_TIMEOUT = 0;
        private const int UHF_MAX_TIMEOUT = 255;
        private const int UHF_HEADER_LENGTH = 5;
        private const int UHF_PASSWORD_LENGTH = 4;
        private const int UHF_DATA_UNIT_LENGTH = 2;
        private const int UHF_CONTROL_LENGTH = 1;
        private const int UHF_MASK_MAX_LENGTH = 32;
        private const int UHF_MESSAGE_UNIT_LENGTH = 8;

        /// <summary>
        /// The UHF_MIN_/UHF_MAX_ pairs below give lower and upper limits for UHF parameters, e.g.
        /// session 0 to 3, slot number 0 to 15, reading timeout 0 to 65535.
        /// </summary>
        private const int UHF_SELECT_PARAM_SIZE = 7;
        private const int UHF_QUERY_PARAM_SIZE = 7;
        private const int UHF_MIN_SESSION_RANGE = 0;
        private const int UHF_MAX_SESSION_RANGE = 3;
        private const int UHF_MIN_ACTION_RANGE = 0;
        private const int UHF_MAX_ACTION_RANGE = 7;
        private const int UHF_MIN_MASK_LENGTH = 0;
        private const int UHF_MAX_MASK_LENGTH = 255;
        private const int UHF_MIN_DR_RANGE = 0;
        private const int UHF_MAX_DR_RANGE = 1;
        private const int UHF_MIN_CYCLE_RANGE = 0;
        private const int UHF_MAX_CYCLE_RANGE = 3;
        private const int UHF_MIN_TREXT_RANGE = 0;
        private const int UHF_MAX_TREXT_RANGE = 1;
        private const int UHF_MIN_SEL_RANGE = 0;
        private const int UHF_MAX_SEL_RANGE = 3;
        private const int UHF_MIN_INVENTORY_FLAG_RANGE = 0;
        private const int UHF_MAX_INVENTORY_FLAG_RANGE = 1;
        private const int UHF_MIN_SLOT_NUM_RANGE = 0;
        private const int UHF_MAX_SLOT_NUM_RANGE = 15;
        private const int UHF_MIN_READING_TIMEOUT = 0;
        private const int UHF_MAX_READING_TIMEOUT = 65535;
        private const int UHF_MIN_AUTO_SESSION_CONTROL_TIMEOUT = 1;
        private const int UHF_MAX_AUTO_SESSION_CONTROL_TIMEOUT = 600;
        private const int UHF_MIN_BEEP_COUNT = 0;
        private const int UHF_MAX_BEEP_COUNT = 50;
        private const int UHF_MIN_READ_TID_LENGTH = 0;
        private const int UHF_MAX_READ_TID_LENGTH = 31;
        private const int UHF_MIN_READ_TID_ADDRESS = 0;
        private const int UHF_MAX_READ_TID_ADDRESS = 31;
        private const int UHF_MAX_WAIT_TIME_A_COMMAND = 500;
        private const int UHF_MAX_WAIT_TIME_A_MANUAL_COMMAND = 800;
        private const int UHF_MAX_WAIT_TIME_SMART_HOPPING = 1000;
        private const String UHF_PADDING_STRING = "0";

        /// <summary>
        /// 0x100 is 256 bytes and the extended size 0x1000 is 4096 bytes, the same as PAGE_SIZE and
        /// FONT_PAGE_SIZE.
        /// </summary>
        private const int RECORD_PAGE_SIZE = 0x100;
        private const int RECORD_PAGE_SIZE_EX = 0x1000;
        private const int TOTAL_BLUETOOTH_PAGE_NUMBER = 11;

        private const int FONT_PAGE_SIZE = 0x1000;

        private const int SOCIAL_DISTANCE_FINDING_RANGE_SCALE_VALUE = 10; // 0x0A

        /* Private Variables */
        private IKDCDeviceConnection _portConnection;
        /// <summary>
        /// Set once by the constructor; Dispose checks it to decide between detaching from the
        /// shared connection and disposing it.
        /// </summary>
        private volatile bool _ezVSPMode = false;
        /// <summary>
        /// The prime app hosts the remoting server and publishes its port through _serverPort;
        /// other instances connect to that port as clients.
        /// </summary>
        private volatile bool _isPrimeApp = false;
        private ezVSPWrapper _ezVSPWrapper = null;
        /// <summary>
        /// Remoting objects kept from StartTcpChannel; the channel stays registered with
        /// ChannelServices for the life of the process.
        /// </summary>
        private BinaryServerFormatterSinkProvider _serverProv = null;
        private BinaryClientFormatterSinkProvider _clientProv = null;
        private IDictionary _props = null;
        private TcpChannel _tcpChannel = null;

        /// <summary>
        /// _rxBufferPtr counts the response bytes collected so far. WakeupKDC and
        /// WriteCommandToDevice reset it to 0 before writing, and ExecCommand reads it after the
        /// wait and resets it again.
        /// </summary>
        private readonly byte[] _rxBuffer = new byte[RECEIVING_BUFFER_SIZE];
        private int _rxBufferPtr = 0;
        //for stored barcode
        private readonly byte[] _rxStoredBarcodeAt = new byte[4352];
        private int _rxStoredBarcodeAtPtr = 0;
        private int _rxStoredBarcodeAtLength = 0;
        private byte[] _rxStoredBarcode = null;
        private int _rxStoredBarcodePtr = 0;
        private bool _isStoredBarcodeAsync = false;
        //-----------------------------
        private States _deviceState = States.IDLE_STATE;
        private KDCDeviceStateInfo _deviceStateInfo;
        /// <summary>
        /// Reset to NONE before every write; the wait loops poll it for ACK or NACK to end early.
        /// </summary>
        private CommandResponse _commandResponse = CommandResponse.NONE;
        /// <summary>
        /// True only while WakeupKDC or WriteCommandToDevice is sending and waiting;
        /// ExecCommandNoWaitAsync clears it explicitly.
        /// </summary>
        private bool _isLegacyCommandBeingProcessed = false;
        
        private bool _isKPOSDevice = false;
        private bool _isWakeUpCommand = false;
        private bool _isWakeUpAckReceived = false;
        private volatile bool _isCommandBeingProcessed = false;
        private IncomingData _incomingData;

        private KDCData _wedgedData;
        private KDCSyncOptions _kdcSyncOptions = null;
        public byte[] KTSyncData = null;

        private byte[] _aesKey = null;
        private AESBitLengths _aesBitLengths;
        private bool _isDecryptEnabled = false;

        private bool isGetWiFiCertification = false;
        private int certificationLength = 0;
        private string _scanEngFwVer = string.Empty;
        private bool isInventorySync = false;

        private string _modelName = string.Empty;
        private string _serialNumber = string.Empty;
        private string _firmwareVersion = string.Empty;
        private bool getNumberBarcode = false;

        private int _posFrameLength = 0;

        /// <summary>
        /// Delegate instances are kept in fields so that UnregisterEvents removes exactly the
        /// handlers RegisterEvents added. The AtCommon pair hangs on the remote connection; the
        /// AtWrapper pair hangs on the local wrapper.
        /// </summary>
        private event DataReceivedEventHandler _dataReceivedListenerAtCommon;
        private event DataReceivedEventHandler _dataReceivedListenerAtWrapper;
        private event KDCConnectionChanged _connectionChangedListenerAtCommon;
        private event KDCConnectionChanged _connectionChangedListenerAtWrapper;
        #region ezVSP Methods
        /// <summary>
        /// Reads false and ignores writes when there is no connection; otherwise it passes straight
        /// to the connection's broadcast flag.
        /// </summary>
        public bool ezVSPBroadcast
        {
            get
            {
                bool isEnabled = false;
                if(_portConnection != null)
                    isEnabled = _portConnection.GetBroadcastFlag();

                return isEnabled;
            }

            set
            {
                if (_portConnection != null)
                    _portConnection.SetBroadcastFlag(value);
            }
        }   
        /// <summary>
        /// Static, so every reader in the process shares one value. The prime app overwrites it
        /// with the port it picked, and clients build their remoting URL from it.
        /// </summary>
        public static int ezVSPServerPort
        {
            get
            {
                return _serverPort;
            }
            set
            {
                _serverPort = value;
            }
        }
        /// <summary>
        /// Returns false when no free port could be found; exceptions from channel setup or event
        /// registration reach the caller unchanged.
        /// </summary>
        private bool INITezVSP()
        {
            bool isSucceed = false;
            try
            {
                if (StartTcpChannel())
                {
                    RegisterEvents();
                    isSucceed = true;
                }
            }
            catch (Exception)
            {
                throw;
            }
            return isSucceed;
        }
        private bool StartTcpChannel()
        {
            int port = 0;
            bool isSucceed = false;
            
            // GetAvailableTcpPort returns -1 on failure, which the port > 0 test below turns into
            // a false result without registering anything.
            port = GetAvailableTcpPort();

            if (port > 0)
            {
                try
                {
                    string name = string.Empty;

                    // ChannelServices rejects a second channel with an existing name, so client
                    // channel names carry their own port number to stay distinct, e.g.
                    // KDCReader.ezVSP.Client.50123.
                    if (_isPrimeApp)
                    {
                        _serverPort = port;
                        name = "KDCReader.ezVSP.Server";
                    }
                    else
                    {
                        name = "KDCReader.ezVSP.Client." + port.ToString();
                    }

                    _serverProv = new BinaryServerFormatterSinkProvider();
                    // The Full filter level lets the server side deserialize the object references
                    // and delegates that clients send when they subscribe to its events across the
                    // channel.
                    _serverProv.TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Full;

                    _clientProv = new BinaryClientFormatterSinkProvider();

                    _props = new Hashtable();
                    _props["port"] = port;
                    _props["name"] = name;
                    _props["bindTo"] = "127.0.0.1";

                    _tcpChannel = new TcpChannel(_props, _clientProv, _serverProv);
                    ChannelServices.RegisterChannel(_tcpChannel, false);

                    // Singleton mode makes every client's Activator.GetObject on this URI reach
                    // the same KDCDeviceConnection instance in the prime process.
                    if (_isPrimeApp)
                        System.Runtime.Remoting.RemotingConfiguration.RegisterWellKnownServiceType(typeof(KDCDeviceConnection), "KDCReader.ezVSP", System.Runtime.Remoting.WellKnownObjectMode.Singleton);

                    isSucceed = true;

                }
                catch (Exception)
                {
                    throw;
                }
            }
            return isSucceed;
        }

        /// <summary>
        /// Forms the event chain: the remote connection raises DataReceived and ConnectionChanged
        /// into the local ezVSPWrapper, whose own events call ConnectionDataReceived and
        /// PortConnection_ConnectionChanged on this reader.
        /// </summary>
        private void RegisterEvents()
        {
            try
            {
                _portConnection = (KDCDeviceConnection)Activator.GetObject(typeof(KDCDeviceConnection),
                    string.Format("tcp://127.0.0.1:{0}/KDCReader.ezVSP", _serverPort));

                _ezVSPWrapper = new ezVSPWrapper();

                _connectionChangedListenerAtCommon = new KDCConnectionChanged(_ezVSPWrapper.WrapperKDCConnectionChangedHandler);
                _connectionChangedListenerAtWrapper = new KDCConnectionChanged(this.PortConnection_ConnectionChanged);

                _portConnection.ConnectionChanged += _connectionChangedListenerAtCommon;
                _ezVSPWrapper.ConnectionChanged += _connectionChangedListenerAtWrapper;

                _dataReceivedListenerAtCommon = new DataReceivedEventHandler(_ezVSPWrapper.WrapperDataReceivedHandler);
                _dataReceivedListenerAtWrapper = new DataReceivedEventHandler(this.ConnectionDataReceived);

                _portConnection.DataReceived += _dataReceivedListenerAtCommon;
                _ezVSPWrapper.DataReceived += _dataReceivedListenerAtWrapper;

            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Detaches the stored delegates from both sides and then drops the proxy and the wrapper.
        /// After this, members that test _portConnection for null do nothing.
        /// </summary>
        private void UnregisterEvents()
        {
            try
            {
                if (_portConnection != null)
                {
                    _portConnection.ConnectionChanged -= _connectionChangedListenerAtCommon;
                    _portConnection.DataReceived -= _dataReceivedListenerAtCommon;
                    _portConnection = null;
                }

                if (_ezVSPWrapper != null)
                {
                    _ezVSPWrapper.ConnectionChanged -= _connectionChangedListenerAtWrapper;
                    _ezVSPWrapper.DataReceived -= _dataReceivedListenerAtWrapper;
                    _ezVSPWrapper = null;
                }

            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Binding to port 0 lets the OS pick a free loopback port. The listener is stopped at once
        /// so the TcpChannel can bind that port, and any failure returns -1.
        /// </summary>
        private int GetAvailableTcpPort()
        {
            try
            {
                System.Net.Sockets.TcpListener l = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
                l.Start();
                int port = ((IPEndPoint)l.LocalEndpoint).Port;
                l.Stop();
                return port;
            }
            catch
            {
                return -1;
            }
        }
        #endregion
        /*
         * Public Interface
         */
        public String Name { get; private set; }
        public IKDCDeviceConnection Connection { get { return _portConnection; } }
        /// <summary>
        /// Cached values that ConfigureKDCReader fills; Connect clears them to empty first, so they
        /// stay empty after a failed connect.
        /// </summary>
        public string ModelName { get { return _modelName; } }
        public string SerialNumber { get { return _serialNumber; } }
        public string FirmwareVersion { get { return _firmwareVersion; } }
        public event KDCDataReceived DeviceDataReceived;
        public event KDCBarcodeDataReceived BarcodeDataReceived;
        public event KDCMSRDataReceived MSRDataReceived;
        public event KDCNFCDataReceived NFCDataReceived;
        public event KDCRFIDDataReceived RFIDDataReceived;
        public event KDCKeyEventReceived KeyEventReceived;
        public event KDCConnectionChanged ConnectionChanged;

        /// <summary>
        /// ExecCommand(command) reads it to decide whether to wake the device before each command.
        /// Connect and ConfigureKDCReader set it to false while configuring and back to true
        /// afterwards.
        /// </summary>
        public bool IsWakeupRequired { get; set; }
        public bool KTSyncMode { get; set; }

        /// <summary>
        /// In ezVSP mode, only a non-prime instance whose channel and events were set up configures
        /// the device here. In direct mode it creates its own connection and subscribes to it;
        /// either way an exception leaves _kdcSyncOptions unset.
        /// </summary>
        public KDCReader(bool ezVSPMode, bool isPrimeApp)
        {
            _ezVSPMode = ezVSPMode;
            _isPrimeApp = isPrimeApp;
            try
            {
                if (ezVSPMode)
                {
                    if (INITezVSP() && !_isPrimeApp)
                    {
                        ChangeDeviceState(States.IDLE_STATE);
                        ConfigureKDCReader();

                    }
                }
                else
                {
                    _portConnection = new KDCDeviceConnection();
                    _portConnection.DataReceived += new DataReceivedEventHandler(ConnectionDataReceived);
                    _portConnection.ConnectionChanged += new KDCConnectionChanged(PortConnection_ConnectionChanged);
                }
                _kdcSyncOptions = new KDCSyncOptions();

            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Direct mode: a private connection with no remoting.
        /// </summary>
        public KDCReader()
            : this(false, false)
        {
        }
        ~KDCReader()
        {
            this.Dispose();
        }
        /// <summary>
        /// Lists every serial port name on the machine, whatever device is behind it.
        /// </summary>
        public static List<String> GetAvailableDeviceList()
        {
            List<String> deviceList = new List<string>();
            try
            {
                string[] ports = SerialPort.GetPortNames();
                foreach (string port in ports)
                    deviceList.Add(port);
            }
            catch (Exception)
            {
                throw;
            }
            return deviceList;
        }
        /// <summary>
        /// Queries WMI for working serial ports whose caption starts with displayName and returns
        /// their COM names, or null if there are none.
        /// </summary>
        public static List<String> GetUSBConnectedDeviceList(String displayName)
        {
            List<string> deviceList = default(List<string>);
            try
            {
                // Backslashes and single quotes are escaped so the name stays inside the WQL
                // string literal; a null name becomes an empty prefix that matches every caption.
                String escapedName = (displayName ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'");
                String queryString = "SELECT Caption,PNPDeviceID FROM Win32_SerialPort WHERE ConfigManagerErrorCode = 0 AND Caption LIKE '" + escapedName + "%'";

                SelectQuery selectQuery = new SelectQuery(queryString);
                ManagementObjectSearcher managementObjectSearcher = new ManagementObjectSearcher(selectQuery);

                if (managementObjectSearcher != null)
                {
                    deviceList = new List<string>();
                    foreach (ManagementObject resultObject in managementObjectSearcher.Get())
                    {
                        object rawDeviceObject = resultObject.GetPropertyValue("Caption");
                        string capturedCaption = rawDeviceObject.ToString();
                        // Keeps the text from the last "(COM" and strips the brackets, e.g. "USB
                        // Serial Device (COM5)" becomes "(COM5)" and then "COM5". A caption
                        // without "(COM" makes Substring throw, which ends the scan through the
                        // empty catch.
                        string displayPort = capturedCaption.Substring(capturedCaption.LastIndexOf("(COM")).Replace("(", string.Empty).Replace(")", string.Empty);

                        deviceList.Add(displayPort);    // It added display port.
                    }
                }
                // An empty result becomes null; after an exception the list collected up to that
                // point is returned, or null if the search never started.
                if (deviceList.Count <= 0)
                    deviceList = null;
            }
            catch (Exception)
            {
            }
            return deviceList;
        }
        /// <summary>
        /// Returns a fixed text built from string literals; the device is not queried.
        /// </summary>
        public static String GetSDKRevisionHistory()
        {
            return "================= SDK Revision History ===============\r\n"
                + "V3.05.13\r\n"
                + "- EMV Contactless support added\r\n"
                + "V3.05.12\r\n"
                + "- UHFDataType - TID added\r\n"
                + "V3.05.11\r\n"
                + "- UHF - Key Event bug fixed\r\n"
                + "V3.05.10\r\n"
                + "- UHF - GetUHFTagList API modified\r\n"
                + "V3.05.09\r\n"
                + "- UHF - new APIs implemented\r\n"
                + "V3.05.08\r\n"
                + "- UHF Power Level settings bug fixed\r\n"
                + "V3.05.07\r\n"
                + "- UHF bug fix\r\n"
                + "V3.05.06\r\n"
                + "- if KDC supports POS then HandleReceivedPOSData is called during data reception\r\n"
                + "- Added/Enabled APIs to support KTSync\r\n"
                + "V3.05.05\r\n"
                + "- UHF error code mapping implemented\r\n"
                + "- APIs such as GetExtendedBatteryLevel, CancelUHFReading, UHF key event control and UHS burst mode control are implemented \r\n"
                + "V3.05.01\r\n"
                + "- UHF feature APIs implemented\r\n"
                + "V3.03.01\r\n"
                + "- bug fix: GetAllStoredBarcode and GetNumberOfStoredBarcode\r\n"
                + "V3.03.00\r\n"
                + "- Additional APIs implemented\r\n"
                + "V3.02.00\r\n"
                + "- ezVSP and Payment Application Generator implemented\r\n"
                + "V3.00.03\r\n"
                + "- KDC500 Supported\r\n"
                + "- Fixed - GetStoredBarcodeAt API issue\r\n"
                + "V3.00.02\r\n"
                + "- Fixed - GetAllStoredBarcode API issue\r\n"
                + "V3.00.01\r\n"
                + "- Added WiFi related APIs\r\n"
                + "V3.00.00\r\n"
                + "- Initial version\r\n";

        }
        public static String GetKDCReaderVersion()
        {
            // Reports the version of the assembly that contains this class, not the device
            // firmware.
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }
        /*
         * Common Methods
         */
        /*
         * Connect()
         * 
         * This method takes in the comPort as a parameter. This is the port name 
         * such as TTYUSB0 or COM3.
         */
        public void Connect(String comPort)
        {
            // Exceptions are swallowed, so callers learn the outcome only through IsConnected and
            // the cached identity fields.
            try
            {
                // OpenConnection is tried up to three times. With no connection object the loop
                // still runs three times, and isConnected stays false.
                int attempts = 3;
                bool isConnected = false;
                int connectionStatus = 0;

                // Cleared before opening so values from an earlier device never survive a failed
                // reconnect.
                _isKPOSDevice = false;
                _modelName = string.Empty;
                _serialNumber = string.Empty;
                _firmwareVersion = string.Empty;

                while ((!isConnected) && (attempts > 0))
                {
                    if (_portConnection != null)
                        isConnected = _portConnection.OpenConnection(comPort);
                    attempts--;
                }

                if (isConnected)
                {
                    // False while configuring, because ConfigureKDCReader wakes the device once
                    // itself, and ExecCommand(command) calls made in that time then skip their own
                    // wakeup.
                    IsWakeupRequired = false;
                    ChangeDeviceState(States.IDLE_STATE);

                    // The status passed to the connection is 3 when configuration succeeds and 5
                    // when opening or configuring fails.
                    if (this.ConfigureKDCReader())
                        connectionStatus = 3;
                    else
                        connectionStatus = 5;

                    IsWakeupRequired = true;
                }
                else
                {
                    connectionStatus = 5;
                }

                if (_portConnection != null)
                    _portConnection.SetConnectionStatus(connectionStatus);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// False when there is no connection object.
        /// </summary>
        public bool IsConnected()
        {
            bool isConnected = false;
            if (_portConnection != null)
                isConnected = _portConnection.IsConnected();

            return isConnected;
        }
        /* Disconnect()
         * 
         * This method disconnects the bluetooth connection
         */
        public void Disconnect()
        {

            // Closes the port but keeps the connection object, so Connect can reopen it.
            if (_portConnection != null)
                _portConnection.CloseConnection();

        }
        /*
        * Dispose()
        * 
        * This method disposes of any object after disconnect is called
        */
        public void Dispose()
        {

            // In ezVSP mode every instance detaches its events, but only the prime app goes on to
            // dispose the shared connection; a client returns before disposing anything.
            if (_ezVSPMode)
            {
                UnregisterEvents();
                if (!_isPrimeApp)
                    return;
            }

            if (_portConnection != null)
                _portConnection.Dispose();
        }
        /* 
         * GetKDCModelName()
         * 
         * This method gets the KDC model name. Such as KDC100, KDC200, KDC300, KDC350, KDC400, KDC130 Bizcard
         */
        public String GetKDCModelName()
        {
            // Returns the same cached value as ModelName and does not query the device.
            return _modelName;
        }
        /*
         * 
         * Private Methods
         * 
         */
        /*
         * ConfigureKDCReader()
         * 
         * This method gets the serial number, device model, device configuration and device firmware
         * version
         */
        private bool ConfigureKDCReader()
        {
            // Wakes the device once, then reads the serial number, model configuration, firmware
            // version, data format and scan engine version. It returns false on any failure or
            // exception and always leaves IsWakeupRequired set to true.
            try
            {
                // Created once and reused on later reconnects; its fields are overwritten below.
                if (_deviceStateInfo == null)
                    _deviceStateInfo = new KDCDeviceStateInfo();

                if (WakeupKDC())
                {
                    IsWakeupRequired = false;

                    _deviceStateInfo.SerialNumber = this.GetSerialNumber();
                    _serialNumber = _deviceStateInfo.SerialNumber;

                    // A missing serial number, or one shorter than 3 characters, counts as a
                    // failed configuration and skips every later query.
                    if ((! String.IsNullOrEmpty(_serialNumber)) && _serialNumber.Length >= 3)
                    {
                        bool configStatus = true;

                        _deviceStateInfo.ModelConfiguration = this.GetModelConfiguration();
                        _modelName = _deviceStateInfo.GetModelName();

                        _deviceStateInfo.FirmwareVersion = this.GetFirmwareVersion();
                        _firmwareVersion = _deviceStateInfo.FirmwareVersion;

                        _deviceStateInfo.WedgedDataFormat = this.GetDataFormat();

                        // Devices without POS support are switched to PACKET data format; POS
                        // devices keep the format read above.
                        _isKPOSDevice = _deviceStateInfo.IsPOSSupported();
                        if (!_isKPOSDevice)
                        {
                            SetDataFormat(DataFormat.PACKET);
                        }

                        // The attached-module check runs only when the model reports UHF support;
                        // otherwise UHFAttached keeps its current value.
                        if (_deviceStateInfo.IsUHFSupported())
                        {
                            _deviceStateInfo.UHFAttached = this.IsUHFModuleAttached();
                        }

                        _scanEngFwVer = GetScanEngineFirmwareVersion();

                        IsWakeupRequired = true;
                        return true;
                    }
                }
            }
            catch (Exception)
            {
            }
            IsWakeupRequired = true;
            return false;
        }
        /* 
         * WakeupKDC()
         * 
         * This method sends a command to KDC to put it into command mode. The wakeup command
         * is written every 500 ms until an ACK is received or 3 seconds have passed.
         */
        public bool WakeupKDC()
        {
            // pauses starts at -1 so that the first pass gives 0 and 0 % 50 == 0, which writes the
            // wakeup at once. Writes follow at 0, 50, ... 300, seven in all over about 3 s, unless
            // an ACK arrives first.
            int pauses = -1;
            _rxBufferPtr = 0;
            KDCCommand wakeupCommand = new KDCCommand(CMD.WAKEUP);


            _isLegacyCommandBeingProcessed = true;
            _commandResponse = CommandResponse.NONE;

            ChangeDeviceState(States.COMMAND_STATE);

            while ((_commandResponse != CommandResponse.ACK) &&
                   (pauses < MAX_NUMBER_OF_PAUSES_FOR_WAKEUP_COMMAND))
            {
                pauses++;
                // Resends every 50 sleeps of 10 ms, i.e. every 500 ms.
                if (pauses % 50 == 0) // 500 ms
                    _portConnection.Write(wakeupCommand.GetCommandBytes(), true);
                Thread.Sleep(10); // 10 ms
            }

            _isLegacyCommandBeingProcessed = false;

            return (_commandResponse == CommandResponse.ACK);
        }

        /*
         * WriteCommandToDevice()
         * 
         * This method writes the command bytes to the device and waits for an ACK or NACK
         * or until the wait time has passed.
         */
        private void WriteCommandToDevice(byte[] commandBytes, bool isLegacyCommand, int waitTime = 300)
        {
            // Null or empty bytes, or a closed port, return at once without writing, waiting or
            // resetting any state.
            if ((commandBytes == null) || (commandBytes.Length < 1) || (!IsConnected()))
                return;

            // Response state is reset before the write, so that ACK, NACK or data from an earlier
            // command cannot end this wait.
            _rxBufferPtr = 0;
            _responseDataLength = 0;
            _isLegacyCommandBeingProcessed = true;
            _commandResponse = CommandResponse.NONE;

            ChangeDeviceState(States.COMMAND_STATE);

            _portConnection.Write(commandBytes, isLegacyCommand);

            // A do-while sleeps at least once. The loop exits on ACK, NACK or after waitTime + 1
            // sleeps, e.g. 301 sleeps, about 3 s, for the default 300.
            int pauses = 0;
            do
            {
                pauses++;
                Thread.Sleep(10);
            } while ((_commandResponse != CommandResponse.ACK) &&
                    (_commandResponse != CommandResponse.NACK) && //5.05 for error handling while reading UHF tag info: in case a tag cannot be read by two or more UHF reader tries 3 times
                           (pauses <= waitTime));

            _isLegacyCommandBeingProcessed = false;
        }
        /*
         * ExecCommand()
         * 
         * This methods sends a KDCCommand to the connected device. If the device is in command mode, this action
         * will not exit the device from command mode. The method returns a KDCResult containing the result
         * of the command. The method receives a KDCCommand. This is a command that is defined by the KDC 
         * command set.
         * 
         */
        private KDCCommandResult ExecCommand(KDCCommand command)
        {
            // Wakes the device only when IsWakeupRequired is true; it is false while
            // ConfigureKDCReader runs.
            return ExecCommand(command, IsWakeupRequired);
        }

        private KDCCommandResult ExecCommand(KDCCommand command, bool wakeupKDC )
        {
            // Starts as a failed result; it becomes successful only when ACK arrives and response
            // bytes were collected.
            KDCCommandResult result = new KDCCommandResult
            {
                Command = command,
                Status = false,
                Result = null
            };

            // A null or empty command returns this failed result without touching the port or the
            // device state.
            if (command != null)
            {
                if (!String.IsNullOrEmpty(command.Command))
                {
                    if (wakeupKDC)
                    {
                        WakeupKDC();
                        // Pauses 100 ms after the wakeup before the command is sent.
                        Thread.Sleep(100);
                    }

                    // A command with WaitTime of 0 or less falls back to 300 sleeps, about 3 s.
                    WriteCommandToDevice(command.GetCommandBytes(), true, (command.WaitTime > 0) ? command.WaitTime: MAX_NUMBER_OF_PAUSES_FOR_WAKEUP_COMMAND);

                    // The response is recorded even for NACK or a timeout, so callers can tell
                    // these apart from a missing result.
                    result.Response = _commandResponse;

                    if (_rxBufferPtr > 0)
                    {
                        // APP_COMMAND_STATE is set during the wait by the receive path. In that
                        // state the first byte is skipped, e.g. with _rxBufferPtr = 5 bytes 1 to 4
                        // are copied.
                        if (_deviceState == States.APP_COMMAND_STATE)
                        {
                            if (_commandResponse == CommandResponse.ACK)
                            {
                                result.Status = true;
                                result.RawResult = new byte[_rxBufferPtr - 1];
                                Buffer.BlockCopy(_rxBuffer, 1, result.RawResult, 0, _rxBufferPtr - 1);
                            }
                        }
                        else
                        {
                            // In any other state the last byte is dropped, e.g. with _rxBufferPtr
                            // = 5 bytes 0 to 3 are copied.
                            if (_commandResponse == CommandResponse.ACK)
                            {
                                result.Status = true;
                                result.RawResult = new byte[_rxBufferPtr - 1];
                                Buffer.BlockCopy(_rxBuffer, 0, result.RawResult, 0, _rxBufferPtr - 1);
                            }
                        }


                        if (result.RawResult != null)
                        {
                            // Result is the UTF-8 decoding of RawResult, so a device reply with
                            // bytes that are not valid UTF-8 comes out with replacement
                            // characters.
                            result.Result = Encoding.UTF8.GetString(result.RawResult, 0, result.RawResult.Length);
                        }
                    }

                    // Clears the buffer and returns to IDLE_STATE, so data arriving after the
                    // command is not taken for part of its response.
                    _rxBufferPtr = 0;
                    ChangeDeviceState(States.IDLE_STATE);
                }
            }
            return result;
        }
        /*
         * ExecCommandNoWait()
         * 
         * This methods sends a KDCCommand to the connected device without waiting for an ACK or NACK or RESULT.
         * It has no return data. If the device is in command mode, sending an ExecCommand will not change the mode
         * of the device.
         */
        private void ExecCommandNoWait(KDCCommand command)
        {
            // Wakes the device, waits 100 ms and writes without waiting for a reply. The device
            // state stays at COMMAND_STATE from the wakeup; this overload always writes with the
            // legacy flag false.
            WakeupKDC();
            Thread.Sleep(100);
            _portConnection.Write(command.GetCommandBytes(), false);
        }
        private void ExecCommandNoWait(KDCCommand command, bool isLegacy)
        {
            WakeupKDC();
            Thread.Sleep(100);
            _portConnection.Write(command.GetCommandBytes(), isLegacy);
        }
        /// <summary>
        /// Waits 200 ms after the wakeup, then clears the command flag, the receive buffers and the
        /// pointer, and sets IDLE_STATE directly. What arrives next is therefore handled as
        /// idle-state data, not collected as a command response.
        /// </summary>
        private void ExecCommandNoWaitAsync(KDCCommand command, bool isLegacy)
        {
            WakeupKDC();
            Thread.Sleep(200);
            _isLegacyCommandBeingProcessed = false;
            _deviceState = States.IDLE_STATE;
            KDCRxBuffer.ClearBuffer();
            _rxBufferPtr = 0;
            _portConnection.Write(command.GetCommandBytes(), isLegacy);
        }
        /// <summary>
        /// Sends with no wakeup and no wait; the device must already be in command mode for it to
        /// take the command.
        /// </summary>
        private void ExecCommandNoWaitNoWakeup(KDCCommand command, bool isLegacy)
        {
            _portConnection.Write(command.GetCommandBytes(), isLegacy);
        }
    }
} // end of namespace
