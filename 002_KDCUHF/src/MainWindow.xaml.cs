/*
 * Drives a WPF window for a KDCReader device: it connects over a COM port, runs inventory with
 * live digit counters, reads and writes tag memory, locks, kills and hides tags, and edits select,
 * query and reader settings. Most button handlers start a task that clears the notification, waits
 * 100 ms and dispatches the device operation back to the UI thread, because those operations read
 * controls; OpenPort and ClosePort instead run on the task and marshal their UI updates. Reader
 * events fill two InventoryTag objects, one hex and one ASCII, in step. Cached hex/ASCII pairs of
 * passwords, data and masks let the display-format toggle swap views without asking the tag again.
 * _isTagSelected, set by SelectUHFTag, gates the memory, lock, kill and untraceable operations.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using System.Diagnostics;
using System.Threading;
using ElnoTra.KDC.SDK;

namespace KDCUHF
{
    public partial class MainWindow : Window
    {
        #region Constants
        private const int MAX_PASSWORD_LENGTH = 4;

        /// <summary>
        /// Inclusive bounds that SetUntraceableTag checks the EPC length box against; a value
        /// outside 0..31 is refused before anything is sent. Keeping the length at 31 or below also
        /// keeps it under bit 5, which the packed EPC control value uses for the show/hide choice.
        /// </summary>
        private const int UNTRACE_MIN_EPC_LENGTH = 0;
        private const int UNTRACE_MAX_EPC_LENGTH = 31;

        /// <summary>
        /// Besides the clamp in GetTagList, StartInventory substitutes DEFAULT_TIMEOUT for a zero
        /// timeout when the cached read-tag mode is ACTIVE.
        /// </summary>
        private const int DEFAULT_TIMEOUT = 2000;
        private const int MAX_TIMEOUT = 10000;

        #endregion

        #region Field

        #region Action
        /// <summary>
        /// Set by a successful SelectUHFTag and cleared when GetTagList starts a scan or a
        /// selection fails; ReadMemory, WriteMemory, SetLockTag, SetKillTag and SetUntraceableTag
        /// refuse to run while it is false.
        /// </summary>
        private bool _isTagSelected; // identify whether the tag has been selected or cancelled

        /// <summary>
        /// Holds a blank entry followed by Action 0 to Action 7, so a combo index is always the
        /// action number plus one; GetSelectParameter and SetSelectParameter both depend on that
        /// offset.
        /// </summary>
        private ObservableCollection<string> _actionSelectParameter; // item list of action values
        #endregion

        #region InventoryTab

        /// <summary>
        /// StartStopWatch sleeps this long on each loop pass and, outside soft trigger mode,
        /// refreshes only the duration digits on most passes.
        /// </summary>
        private const int DURATION_UPDATE_INTERVAL_IN_MS = 50; // interval to update the duration timer in ms
        /// <summary>
        /// Should stay a multiple of DURATION_UPDATE_INTERVAL_IN_MS: the loop adds 50 per pass and
        /// tests elapsed % 1000 == 0, which is true on every 20th pass; a value that is not a
        /// multiple would match far less often and the counters would refresh rarely.
        /// </summary>
        private const int TAG_SPEED_TOTALTAG_UPDATE_INTERVAL_IN_MS = 1000; // interval to update the tag speed, and total tag in ms

        /// <summary>
        /// Receives the raw hex strings and is the only source for the counters: UpdateInventory
        /// adds time to it, and the digit displays read unique count, speed, total time and total
        /// count from this object alone.
        /// </summary>
        private InventoryTag _inventoryTagHex; // the Hex inventory tag object
        /// <summary>
        /// Fed the same tags as the hex object after HexToAscii conversion; only its tagList is
        /// used, as the grid source while the ASCII display is chosen.
        /// </summary>
        private InventoryTag _inventoryTagAscii; // the Ascii inventory tag object

        private bool _isBurstMode; // flag to query whether the application is burst mode or not
        /// <summary>
        /// Stopwatch reading at the previous duration update; each update adds the difference since
        /// then to the total time. It is reset to 0 when the loop ends, together with the stopwatch
        /// Reset, so the next run measures from zero.
        /// </summary>
        private long _lastDurationUpdateMs;
        /// <summary>
        /// Written by the key event handler and polled by the StartStopWatch loop on a thread-pool
        /// thread; the loop runs only while it is true.
        /// </summary>
        private bool _isStartReceived; // identify whether the KDC has pressed the start button or not
        private Stopwatch _stopWatch; // stop watch monitoring the inventory duration
        /// <summary>
        /// Set by StartInventory and cleared at the end of StartStopWatch; while it is true, each
        /// loop pass refreshes both the duration and the counters.
        /// </summary>
        private bool _isSoftTrigger; // to identify that software trigger is pulling or not

        #endregion

        #region SettingsTab - KDC Configuration

        /// <summary>
        /// Loaded from the reader. GetTagList uses DEFAULT_TIMEOUT instead whenever it is outside
        /// DEFAULT_TIMEOUT..MAX_TIMEOUT.
        /// </summary>
        private int _uhfReadingTimeout; // UHF reading timeout before finding any UHF tag

        /// <summary>
        /// These flags mirror the reader after GetUHFConfiguration and the check boxes after
        /// SetUHFConfiguration; all are false while disconnected.
        /// </summary>
        private bool _uhfPower; // cache UHF module power status
        private bool _uhfSmartHopping; // cache smart hopping feature enabled status
        private bool _uhfDuplicateCheck; // cache duplicated check enabled status
        private bool _uhfStopActiveRead; // cache active read feature enabled status in active read read mode
        private bool _uhfStoreRFIDData; // cache whether to store the received rfid data or not in the memory
        /// <summary>
        /// Always false after GetUHFConfiguration, which does not ask the reader for it.
        /// </summary>
        private bool _uhfChargingPhone; // cache charging phone enabled status using Rx port while scanning

        #endregion

        #region SettingsTab - Application Configuration

        /// <summary>
        /// Chooses which member of each hex/ASCII pair is bound or shown; the two display-format
        /// radio click handlers are its only writers, and UpdateInventory, GetTagList and the
        /// access operations all read it.
        /// </summary>
        private bool _isAscii; // flag to display data as ASCII or Hex

        #endregion

        #region Access Data Format
        // ascii
        private string _readWritePasswordAscii = string.Empty;
        /// <summary>
        /// Every access value is kept twice: the hex form is the source and the ASCII form is
        /// derived from it with HexToAscii whenever it changes, so a display switch can swap text
        /// boxes without converting what the user typed.
        /// </summary>
        private string _readWriteDataAscii = string.Empty;

        private string _lockPasswordAscii = string.Empty;

        private string _killPasswordAscii = string.Empty;

        private string _untracePasswordAscii = string.Empty;

        private string _selectParameterMaskAscii = string.Empty;

        // hex
        private string _readWritePasswordHex = string.Empty;
        private string _readWriteDataHex = string.Empty;

        private string _lockPasswordHex = string.Empty;

        private string _killPasswordHex = string.Empty;

        private string _untracePasswordHex = string.Empty;

        private string _selectParameterMaskHex = string.Empty;
        #endregion

        #region SettingOptions
        /// <summary>
        /// Fallback for an empty password box and the value all passwords return to when a tag is
        /// selected; SetUntraceableTag refuses to send it.
        /// </summary>
        private const string DEFAULT_PASSWORD = "00000000";

        private ObservableCollection<string> _portList; // com port item list

        /// <summary>
        /// -1 marks a value not loaded from the reader; GetUHFConfiguration sets every one back to
        /// -1 when disconnected, which leaves all matching radio buttons unchecked. OpenPort fills
        /// the read-tag mode, data type, data format and read mode on connect.
        /// </summary>
        private int _uhfDataFormat = -1; // UHF data format
        private int _uhfDataType = -1; // UHF data type
        /// <summary>
        /// Used directly as the index into the 18..30 dBm combo list, so 0 means 18 dBm and 12
        /// means 30 dBm.
        /// </summary>
        private int _uhfPowerLevel = -1; // UHF power
        private int _uhfReadMode = -1; // UHF read mode
        private int _uhfReadTagMode = -1; // UHF read tag mode
        private int _uhfRegion = -1; // UHF region
        /// <summary>
        /// -1 leaves the beep count box empty when GetUHFConfiguration refreshes the settings tab.
        /// </summary>
        private int _uhfBeepCount = -1; // UHF beep count

        /// <summary>
        /// The serial, firmware, build and Bluetooth values are read once in OpenPort and only
        /// displayed by GetKDCInfo; ClosePort clears them after a confirmed disconnect.
        /// </summary>
        private string _serialNumber = string.Empty; // KDC serial number
        private string _firmwareVersion = string.Empty; // KDC firmware version
        private string _buildVersion = string.Empty; // KDC build version
        /// <summary>
        /// Set to a fixed string in InitApp, which also writes it to the info tab; ClosePort clears
        /// the field but no later code writes it to the box again.
        /// </summary>
        private string _applicationVersion = string.Empty; // KDC application version
        private string _bluetoothMACAddress = string.Empty; // KDC bluetooth mac address
        private string _bluetoothFirmwareVersion = string.Empty; // KDC bluetooth firmware version

        /// <summary>
        /// Filled once by InitUHFConfiguration with 13 entries, 18 dBm at index 0 up to 30 dBm at
        /// index 12.
        /// </summary>
        private ObservableCollection<string> _uhfPowerLevelList; // UHF power level item list

        #endregion

        #region Embedded dll
        /// <summary>
        /// Set only when EmbeddedAssembly.Load throws: the resource is missing or both its
        /// in-memory and temp-file loads failed.
        /// </summary>
        string tempManagedDllPath = String.Empty; // path where saving the embedded dll
        /// <summary>
        /// File name passed along with the resource name to EmbeddedAssembly.Load and to the
        /// fallback loader in the constructor.
        /// </summary>
        string managedName = "KDCReader.dll";
        /// <summary>
        /// Manifest resource name looked up in the executing assembly; it must match the embedded
        /// resource's name exactly, or EmbeddedAssembly.Load throws and the constructor takes its
        /// fallback path.
        /// </summary>
        string managedResource = "KDCUHF.KDCReader.dll";
        #endregion

        #region KDCReader
        /// <summary>
        /// Filled in step with the ASCII list by GetTagList, so index i names the same tag in both;
        /// SelectUHFTag always reads this hex list with the list box index, whichever list is on
        /// screen.
        /// </summary>
        private ObservableCollection<string> _uhfTagListHex; // UHF tag list item list
        private ObservableCollection<string> _uhfTagListAscii; // UHF tag list item list
        /// <summary>
        /// Created on the first Open click with its three event handlers attached once; it stays
        /// null until then, which is why the button and tab handlers check it before doing any
        /// reader work.
        /// </summary>
        private KDCReader _kdcReader; // KDC Kodem Reader Object
        private bool _connectionInProgress; // to identify that connection/disconnection is in progress or not

        /// <summary>
        /// Read once in OpenPort and shown by GetKDCInfo, which reads the battery levels again but
        /// not this value.
        /// </summary>
        private int _memoryLeftKB; // kdc memory left (KB)

        private int _batteryLevel; // current kdc battery level with percentage value
        private int _extBatteryLevel; // current kdc external battery level with percentage value
        #endregion

        #region Selected Item For Switching
        /// <summary>
        /// Remembers the last focused top tab so repeated GotFocus events inside the same tab do
        /// not reload settings or device info.
        /// </summary>
        private SelectedTabItem _selectedTabItem; // flag the selected application tab item
        #endregion

        #endregion

        #region Window Init & De-Init
        /// <summary>
        /// Tries to make the embedded KDCReader.dll available before InitializeComponent and
        /// InitApp run; every failure is swallowed, so the window always opens and later reader
        /// calls depend on whichever loading step worked.
        /// </summary>
        public MainWindow()
        {
            try
            {
                // EmbeddedAssembly.Load returns only after Assembly.Load has read the resource
                // bytes and the result is cached by full name; a missing resource or a load
                // failure throws into the catch below.
                EmbeddedAssembly.Load(managedResource, managedName);

                // Hooked whenever Load returns, whether it loaded the assembly from memory or
                // from its temp-file copy.
                AppDomain.CurrentDomain.AssemblyResolve +=
                   new ResolveEventHandler(CurrentDomain_AssemblyResolve);
            }
            catch
            {
                // Reached when the in-memory load throws; the resolve handler is not hooked on
                // this path, the path returned by CommonUtils.LoadUnmanagedLibraryFromResource is
                // kept in tempManagedDllPath, and a failure here is ignored as well.
                try
                {
                    tempManagedDllPath = CommonUtils.LoadUnmanagedLibraryFromResource(Assembly.GetExecutingAssembly(),
                                         managedResource, managedName);
                }
                catch
                {
                }
            }

            // InitializeComponent must come first because InitApp sets properties on the controls
            // it creates.
            InitializeComponent();
            InitApp();
        }

        /// <summary>
        /// Runs on the finalizer thread: it detaches the three reader handlers and stops a running
        /// stopwatch. An exception escaping a finalizer would end the process, so the catch keeps
        /// everything inside.
        /// </summary>
        ~MainWindow()
        {
            try
            {
                if (_kdcReader != null)
                {
                    // Each -= builds a new delegate; removal still works because delegates to the
                    // same method on the same instance compare equal.
                    _kdcReader.NFCDataReceived -= new KDCNFCDataReceived(KDCReader_NFCDataReceived);
                    _kdcReader.RFIDDataReceived -= new KDCRFIDDataReceived(KDCReader_RFIDDataReceived);
                    _kdcReader.KeyEventReceived -= new KDCKeyEventReceived(KDCReader_KeyEventReceived);
                    _kdcReader = null;
                }

                if (_stopWatch != null)
                {
                    if (_stopWatch.IsRunning)
                    {
                        _stopWatch.Stop();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Answers the runtime's request for an assembly by its full display name from
        /// EmbeddedAssembly's cache; null lets the runtime's normal failure happen, and the catch
        /// keeps any exception from escaping the resolve callback.
        /// </summary>
        private System.Reflection.Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {

            try { return EmbeddedAssembly.Get(args.Name); }
            catch { return null; }
        }

        #endregion

        #region Init
        /// <summary>
        /// Sets up every tab once at startup. The order matters: _portList must exist and be bound
        /// before RefreshPortList clears and fills it, and the tab initializers create the
        /// collections later methods use. Any exception silently skips the remaining steps.
        /// </summary>
        private void InitApp()
        {
            try
            {
                // Close starts disabled; OpenPort and ClosePort flip the two buttons after a
                // connect or disconnect succeeds.
                this._btn_ComPort_Close.IsEnabled = false;
                this._applicationVersion = "v1.2.0";
                this._txt_KDCInfo_ApplicationVersion.Text = this._applicationVersion;

                // Binding once to this collection lets RefreshPortList update the list box by
                // editing the collection in place.
                this._portList = new ObservableCollection<string>();
                this._lstBox_ComPort.ItemsSource = this._portList;

                this.RefreshPortList(); // refresh serial port list

                this.IniInventoryTab(); // initialize the controls of inventory tab
                this.InitAccessTagTab(); // initialize the controls of access tag tab
                this.InitSettingsTab(); // initialize the controls of setting tab

                // The hex defaults are the source and the ASCII twins are derived from them, so
                // both views agree before any tag has been selected.
                this._readWritePasswordHex = DEFAULT_PASSWORD;
                this._lockPasswordHex = DEFAULT_PASSWORD;
                this._killPasswordHex = DEFAULT_PASSWORD;
                this._untracePasswordHex = DEFAULT_PASSWORD;
                this._readWritePasswordAscii = this.HexToAscii(this._readWritePasswordHex);
                this._lockPasswordAscii = this.HexToAscii(this._lockPasswordHex);
                this._killPasswordAscii = this.HexToAscii(this._killPasswordHex);
                this._untracePasswordAscii = this.HexToAscii(this._untracePasswordHex);

                // Presets one choice in every untraceable group, so SetUntraceableTag's check for
                // an unselected group passes until the user changes something.
                _radioBtn_UntraceableTag_XPCControl_Assert.IsChecked = true;
                _radioBtn_UntraceableTag_EPCControl_Show.IsChecked = true;
                _txt_UntraceableTag_EPC.Text = "6"; // hard coding for testing purpose on KT-45-UHF-World / KT-45-UHF / KT-45-UHF-R
                _radioBtn_UntraceableTag_TIDControl_HideNone.IsChecked = true;
                _radioBtn_UntraceableTag_UserControl_View.IsChecked = true;
                _radioBtn_UntraceableTag_RangeControl_Normal.IsChecked = true;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Creates the two tag lists, binds the hex one first, and fills the action combo with a
        /// blank entry plus Action 0 to Action 7, nine entries in all; the blank at index 0 is why
        /// GetSelectParameter adds 1 and SetSelectParameter subtracts 1.
        /// </summary>
        private void InitAccessTagTab()
        {
            try
            {
                this._uhfTagListHex = new ObservableCollection<string>();
                this._uhfTagListAscii = new ObservableCollection<string>();
                this._lstBox_SelectedTag_TagList.ItemsSource = this._uhfTagListHex;

                this._actionSelectParameter = new ObservableCollection<string>();
                this._actionSelectParameter.Add("");
                for (int i = 0; i <= 7; i++)
                {
                    this._actionSelectParameter.Add("Action " + i.ToString());
                }

                _comboBox_SelectParameter_Action.ItemsSource = this._actionSelectParameter;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Called on each access-tab focus to copy the cached values of the given sub-tab into its
        /// text boxes in the current display format. SelectTag, SelectParameter, QueryParameter and
        /// None change nothing; for the other four, text typed into their boxes is replaced by the
        /// cache each time.
        /// </summary>
        private void InitAccessTagItems(SelectedAccessTabItem selectedAccessTabItem)
        {
            try
            {
                switch (selectedAccessTabItem)
                {
                    case SelectedAccessTabItem.ReadWriteTag:
                        if (this._isAscii == true)
                        {
                            this._txt_ReadWriteTag_Data.Text = this._readWriteDataAscii;
                            this._txt_ReadWriteTag_AccessPassword.Text = this._readWritePasswordAscii;
                        }
                        else
                        {
                            this._txt_ReadWriteTag_Data.Text = this._readWriteDataHex;
                            this._txt_ReadWriteTag_AccessPassword.Text = this._readWritePasswordHex;
                        }
                        break;

                    case SelectedAccessTabItem.LockTag:
                        if (this._isAscii == true)
                        {
                            this._txt_LockTag_AccessPassword.Text = this._lockPasswordAscii;
                        }
                        else
                        {
                            this._txt_LockTag_AccessPassword.Text = this._lockPasswordHex;
                        }
                        break;

                    case SelectedAccessTabItem.KillTag:
                        if (this._isAscii == true)
                        {
                            this._txt_KillTag_KillPassword.Text = this._killPasswordAscii;
                        }
                        else
                        {
                            this._txt_KillTag_KillPassword.Text = this._killPasswordHex;
                        }
                        break;

                    case SelectedAccessTabItem.UntracebleTag:
                        if (this._isAscii == true)
                        {
                            this._txt_UntraceableTag_AccessPassword.Text = this._untracePasswordAscii;
                        }
                        else
                        {
                            this._txt_UntraceableTag_AccessPassword.Text = this._untracePasswordHex;
                        }
                        break;

                    default:
                        break;
                }


            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Creates both inventory objects before binding, since ClearInventory and every event
        /// handler dereference them; the grid starts on the hex list, matching _isAscii being false
        /// at startup.
        /// </summary>
        private void IniInventoryTab()
        {
            try
            {
                this._inventoryTagHex = new InventoryTag();
                this._inventoryTagAscii = new InventoryTag();
                this._dataGrid_Inventory.DataContext = this._inventoryTagHex.tagList; // bind the datagrid

                // ClearInventory queues its digit reset on the dispatcher, so that part runs only
                // after the constructor has returned and the window's message loop is running.
                this.ClearInventory(); // reset the inventory counters
            }
            catch (Exception ex)
            {
            }
        }

        private void InitSettingsTab()
        {
            this.InitUHFConfiguration(); // initialize the controls of uhf configuration sub tab
            this.InitApplicationConfiguration(); // initialize the controls of application configuration sub tab
        }

        /// <summary>
        /// Populates the power combo and puts starting values in the timeout and beep boxes; these
        /// stay until GetUHFConfiguration replaces them when the settings tab first gains focus.
        /// </summary>
        private void InitUHFConfiguration()
        {
            try
            {
                this._uhfPowerLevelList = new ObservableCollection<string>();
                this._comboBox_UHFConfiguration_UHFPower_Level.ItemsSource = this._uhfPowerLevelList;
                // Entry i - 18 shows i dBm, e.g. index 5 shows 23 dBm; GetUHFConfiguration and
                // SetUHFConfiguration rely on this by using the reader's power value as the index.
                for (int i = 18; i <= 30; i++)
                {
                    this._uhfPowerLevelList.Add(i.ToString() + " dBm");
                }
                this._comboBox_UHFConfiguration_UHFPower_Level.SelectedIndex = 0;

                // Only a starting text; _uhfReadingTimeout itself stays 0 until OpenPort or
                // GetUHFConfiguration reads it from the reader.
                this._txt_UHFConfiguration_UHFReadingTimeout.Text = "10000";
                this._txt_UHFConfiguration_UHFBeepCount.Text = "0";

            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Reflects _isAscii in the two radio buttons; at startup it is false, so Hex is checked.
        /// </summary>
        private void InitApplicationConfiguration()
        {
            try
            {
                this._radioBtn_ApplicationConfiguration_DisplayDataFormat_Hex.IsChecked = !this._isAscii;
                this._radioBtn_ApplicationConfiguration_DisplayDataFormat_Ascii.IsChecked = this._isAscii;
            }
            catch (Exception ex)
            {
            }
        }

        #endregion

        #region Private Methods

        #region Assistant Methods

        /// <summary>
        /// Refresh the list of available com port devices
        /// </summary>
        private void RefreshPortList()
        {
            try
            {
                List<string> listDevice = null;
                ushort[] portDev = null;

                // Cleared first, so an exception later in the method leaves an empty list rather
                // than stale ports.
                this._portList.Clear();
                // Each name is expected to be three letters followed by a number; Substring(3)
                // drops the prefix, and a name that does not parse as a ushort throws before
                // anything is added, leaving the list empty.
                listDevice = KDCReader.GetAvailableDeviceList();

                if (listDevice != null && listDevice.Count > 0)
                {
                    portDev = new ushort[listDevice.Count];
                    for (int i = 0; i < listDevice.Count; i++)
                    {
                        portDev[i] = ushort.Parse(listDevice[i].Substring(3));
                    }

                    // Sorting the numbers rather than the names orders ports as COM2, COM3, COM10,
                    // where a string sort would put COM10 before COM2.
                    Array.Sort(portDev);

                    for (int i = 0; i < portDev.Length; i++)
                    {
                        // Names are rebuilt with the COM prefix, so the list always shows COM
                        // followed by the parsed number.
                        this._portList.Add("COM" + portDev[i].ToString());
                    }
                }

            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Convert Hex to Ascii
        /// </summary>
        /// <param name="hexString">the data with hex string format to convert to ascii string</param>
        /// <returns>converted ascii string value</returns>
        private string HexToAscii(string hexString)
        {
            string str = String.Empty;

            try
            {
                if (!String.IsNullOrEmpty(hexString))
                {
                    byte charValue = 0;

                    // Reads two hex digits at a time; printable bytes 32..126 become their
                    // character and anything else becomes ^XX^ with two upper-case digits, so
                    // "410A" gives "A^0A^". Null or empty input returns an empty string, and
                    // AsciiToHex reverses this form.
                    for (int i = 0; i < hexString.Length; i += 2)
                    {
                        // An odd-length string or a non-hex digit makes Substring or
                        // Convert.ToByte throw; the empty catch then returns the characters built
                        // so far, e.g. "41Z" gives "A".
                        charValue = Convert.ToByte(hexString.Substring(i, 2), 16);
                        if ((charValue >= 32) && (charValue <= 126))
                        {
                            str = str + (char)charValue;
                        }
                        else
                        {
                            str = str + "^" + charValue.ToString("X2") + "^";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }

            return str;
        }

        /// <summary>
        /// Convert Ascii to Hex
        /// </summary>
        /// <param name="asciiString">the data with ascii string format to convert to hex string</param>
        /// <returns>converted hex string value</returns>
        private string AsciiToHex(string asciiString)
        {
            string str = String.Empty;

            try
            {
                if (!String.IsNullOrEmpty(asciiString))
                {
                    // Walks the string with a manual index: a plain character adds two upper-case
                    // hex digits of its code, and a ^ starts an escape whose next two characters
                    // are copied as they stand, with a closing ^ skipped if present. "A^0A^" gives
                    // "410A".
                    for (int i = 0; i < asciiString.Length; )
                    {
                        if (asciiString[i] == '^')
                        {
                            i = i + 1;
                            // The two escape characters are copied without checking that they are
                            // hex digits.
                            str += asciiString[i].ToString();
                            i = i + 1;
                            str += asciiString[i].ToString();
                            i = i + 1;
                            // When the string ends right after an escape, this index is past the
                            // end; the exception is swallowed and the hex built so far is
                            // returned, so "A^0A" also gives "410A".
                            if (asciiString[i] == '^')
                            {
                                i = i + 1;
                            }
                        }
                        else
                        {
                            // Casting the char keeps only its low 8 bits, so a character above
                            // U+00FF does not map back to its own code.
                            str += ((byte)asciiString[i]).ToString("X2");
                            i = i + 1;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }

            return str;
        }

        #endregion

        #region Access Tag Tab

        /// <summary>
        /// Get list of uhf tags which can be selected
        /// </summary>
        private void GetTagList()
        {
            try
            {
                int timeInMs = 0;
                UHFStatus uhfStatus = null;

                // Both lists are emptied before the connection check, so with a disconnected
                // reader the lists simply stay empty.
                this._uhfTagListHex.Clear(); // clear tag list first
                this._uhfTagListAscii.Clear(); // clear tag list first

                // _kdcReader must be non-null here; the refresh button handler checks that before
                // dispatching this method.
                if (this._kdcReader.IsConnected() == true)
                {
                    timeInMs = this._uhfReadingTimeout;
                    // Worked cases: 10000 is kept as is, while 0 (a timeout never read from the
                    // reader) and 15000 both become 2000.
                    if (timeInMs < DEFAULT_TIMEOUT || timeInMs > MAX_TIMEOUT)
                    {
                        timeInMs = DEFAULT_TIMEOUT;
                    }

                    // The status carries the reader's error code back. Everything below runs on
                    // the UI thread, since GetTagList is dispatched there, so the window does not
                    // redraw until GetUHFTagList returns; unlike the other access operations, the
                    // format set here is the cached reader format.
                    uhfStatus = new UHFStatus();
                    uhfStatus.SetUHFDataFormat((UHFDataFormat)this._uhfDataFormat); // set the data format for the device to return error code

                    // reset UI before getting tag list
                    this._lstBox_SelectedTag_TagList.ItemsSource = null; // clear the ui
                    this.SetNotification("Getting Tag List...", Brushes.DarkBlue);
                    // Any earlier selection is dropped before the scan, so access operations stay
                    // blocked until a tag from the new list is selected.
                    this._isTagSelected = false; // set false value on the flag representing whether the tag has been seleceted or not

                    // get the list of uhf tags around the KDC
                    List<byte[]> uhfTagList = this._kdcReader.GetUHFTagList(timeInMs, uhfStatus);
                    // A null or empty list is reported as not found when the status error code is
                    // 0 and as a failure with the code in four hex digits otherwise, e.g. code 16
                    // shows as 0x0010.
                    if (uhfTagList != null && uhfTagList.Count > 0)
                    {
                        string uhfTagString = string.Empty;

                        this.SetNotification("Getting Tag List... succeeded!", Brushes.DarkGreen);
                        foreach (byte[] uhfTag in uhfTagList)
                        {
                            // Each tag's bytes become a hex string through the converter matching
                            // the cached data format; the ASCII twin is derived from that string,
                            // which keeps both lists in the same order.
                            if (this._uhfDataFormat == (int)UHFDataFormat.HEX_DECIMAL)
                            {
                                uhfTagString = KDCConverter.HexStringByteArrayToHexString(uhfTag);
                            }
                            else
                            {
                                uhfTagString = KDCConverter.HexByteArrayToHexString(uhfTag);
                            }

                            this._uhfTagListHex.Add(uhfTagString);
                            this._uhfTagListAscii.Add(HexToAscii(uhfTagString));
                        }

                        // ItemsSource was set to null before the scan and is set again only on
                        // success, so after an empty or failed scan the list box shows nothing.
                        if (this._isAscii == false)
                        {
                            this._lstBox_SelectedTag_TagList.ItemsSource = this._uhfTagListHex;
                        }
                        else
                        {
                            this._lstBox_SelectedTag_TagList.ItemsSource = this._uhfTagListAscii;
                        }
                    }
                    else
                    {
                        if (uhfStatus.GetErrorCode() == 0)
                        {
                            this.SetNotification("NO Tag List found!", Brushes.Orange);
                        }
                        else
                        {
                            this.SetNotification("Getting Tag List... failed!, Error Code: 0x" + uhfStatus.GetErrorCode().ToString("X4"), Brushes.Tomato);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Select a UHF Tag
        /// </summary>
        private void SelectUHFTag()
        {
            try
            {
                if (this._kdcReader.IsConnected() == true)
                {
                    // Nothing happens without a selected row; the row index is applied to the hex
                    // list, which is valid for either display because both lists share their
                    // order.
                    if (this._lstBox_SelectedTag_TagList.ItemsSource != null && this._lstBox_SelectedTag_TagList.SelectedIndex > -1)
                    {
                        UHFStatus uhfStatus = null;
                        byte[] uhfTag = null;

                        uhfStatus = new UHFStatus();
                        uhfStatus.SetUHFDataFormat((UHFDataFormat)this._uhfDataFormat); // set the data format for the device to return error code

                        // The hex string is turned back into bytes with the converter matching the
                        // cached data format, the reverse of the one GetTagList used for the same
                        // format.
                        if (this._uhfDataFormat == (int)UHFDataFormat.HEX_DECIMAL)
                        {
                            uhfTag = KDCConverter.HexStringToHexStringByteArray(this._uhfTagListHex[this._lstBox_SelectedTag_TagList.SelectedIndex]); // convert hex decimal string to byte array
                        }
                        else
                        {
                            uhfTag = KDCConverter.HexStringToHexByteArray(this._uhfTagListHex[this._lstBox_SelectedTag_TagList.SelectedIndex]); // convert hex binary string to byte array
                        }


                        this.SetNotification("Selecting Tag...", Brushes.DarkBlue);
                        // On success the cached read data is cleared and all four passwords go
                        // back to DEFAULT_PASSWORD, since the old values belonged to the previous
                        // tag; the text boxes pick them up the next time the access tab gains
                        // focus or the display format changes.
                        if (this._kdcReader.SelectUHFTag(uhfTag, uhfStatus) == true)
                        {
                            this._isTagSelected = true; // set true value on the flag representing whether the tag has been seleceted or not
                            this.SetNotification("Selecting Tag... succeeded!", Brushes.DarkGreen);

                            // reset the cached access values for the newly selected tag
                            this._readWriteDataHex = string.Empty;
                            this._readWriteDataAscii = string.Empty;

                            this._readWritePasswordHex = DEFAULT_PASSWORD;
                            this._lockPasswordHex = DEFAULT_PASSWORD;
                            this._killPasswordHex = DEFAULT_PASSWORD;
                            this._untracePasswordHex = DEFAULT_PASSWORD;

                            this._readWritePasswordAscii = this.HexToAscii(this._readWritePasswordHex);
                            this._lockPasswordAscii = this.HexToAscii(this._lockPasswordHex);
                            this._killPasswordAscii = this.HexToAscii(this._killPasswordHex);
                            this._untracePasswordAscii = this.HexToAscii(this._untracePasswordHex);
                        }
                        else
                        {
                            // A failed select also clears the flag, so a tag selected earlier
                            // cannot be used after a failed attempt.
                            this._isTagSelected = false; // set false value on the flag representing whether the tag has been seleceted or not
                            this.SetNotification("Selecting Tag... failed!, Error Code: 0x" + uhfStatus.GetErrorCode().ToString("X4"), Brushes.Tomato);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        #region Read/Write Tag Tab
        /// <summary>
        /// Read Memory of Uhf tag
        /// </summary>
        private void ReadMemory()
        {
            try
            {
                // Runs on the UI thread and reads every input from the read/write tab controls;
                // the cached access values change only from what the tag returns.
                if (this._kdcReader.IsConnected() == true)
                {
                    int startAddressInBlock = 0;
                    int memeoryLength = 0;
                    UHFMemoryBank uhfMemoryBank = UHFMemoryBank.RFU;
                    UHFStatus uhfStatus = null;

                    byte[] accessPassword = null;
                    byte[] readData = null;
                    string accessPasswordString = string.Empty;

                    if (this._isTagSelected == true)
                    {
                        uhfStatus = new UHFStatus();
                        // The read, write, lock, kill, select, query and untraceable operations
                        // all fix the status format to HEX_DECIMAL, so the converter choices below
                        // follow that format rather than the reader's cached one.
                        uhfStatus.SetUHFDataFormat(UHFDataFormat.HEX_DECIMAL); // set the data format for the device to return error code

                        // TryParse leaves 0 on empty or non-numeric input, so a blank length fails
                        // the check below for the EPC, TID and user banks.
                        int.TryParse(this._txt_ReadWriteTag_StartAddress.Text, out startAddressInBlock);
                        int.TryParse(this._txt_ReadWriteTag_Length.Text, out memeoryLength);

                        // The password choice reads the RFU bank from block 0; the length is
                        // forced to 4 unless the box holds exactly 2, so only 2 or 4 ever reaches
                        // the reader for this bank.
                        if (this._radioBtn_ReadWriteTag_Password.IsChecked.Value == true)
                        {
                            uhfMemoryBank = UHFMemoryBank.RFU;
                            startAddressInBlock = 0;
                            if (memeoryLength != 2)
                            {
                                memeoryLength = 4;
                            }
                        }
                        else if (this._radioBtn_ReadWriteTag_EPC.IsChecked.Value == true)
                        {
                            uhfMemoryBank = UHFMemoryBank.EPC;
                        }
                        else if (this._radioBtn_ReadWriteTag_TID.IsChecked.Value == true)
                        {
                            uhfMemoryBank = UHFMemoryBank.TID;
                        }
                        else if (this._radioBtn_ReadWriteTag_User.IsChecked.Value == true)
                        {
                            uhfMemoryBank = UHFMemoryBank.USER;
                        }
                        else
                        {
                            ShowWarning("please select memory bank!");
                            return;
                        }

                        // The password bank skips the address and length check because both values
                        // were fixed above.
                        if (uhfMemoryBank == UHFMemoryBank.RFU || (startAddressInBlock >= 0 && memeoryLength > 0))
                        {
                            // An empty password box falls back to DEFAULT_PASSWORD; in ASCII
                            // display the box text is turned back into hex first, e.g. "AB"
                            // becomes "4142".
                            if (!String.IsNullOrEmpty(this._txt_ReadWriteTag_AccessPassword.Text))
                            {
                                accessPasswordString = this._isAscii == true ? AsciiToHex(this._txt_ReadWriteTag_AccessPassword.Text) : this._txt_ReadWriteTag_AccessPassword.Text;
                            }
                            else
                            {
                                accessPasswordString = DEFAULT_PASSWORD;
                            }

                            if (uhfStatus.GetUHFDataFormat() == UHFDataFormat.HEX_DECIMAL)
                            {
                                accessPassword = KDCConverter.HexStringToHexStringByteArray(accessPasswordString); // convert hex decimal string to byte array
                            }
                            else
                            {
                                accessPassword = KDCConverter.HexStringToHexByteArray(accessPasswordString); // convert hex binary string to byte array
                            }

                            this.SetNotification("Reading Memory...", Brushes.DarkBlue);
                            readData = this._kdcReader.ReadUHFTagMemory(accessPassword, uhfMemoryBank, startAddressInBlock, memeoryLength, uhfStatus);
                            // A null or empty result is split by the status error code into not
                            // found (code 0) and failure.
                            if (readData != null && readData.Length > 0)
                            {
                                this.SetNotification("Reading Memory... succeeded!", Brushes.DarkGreen);

                                if (uhfStatus.GetUHFDataFormat() == UHFDataFormat.HEX_DECIMAL)
                                {
                                    this._readWriteDataHex = KDCConverter.HexStringByteArrayToHexString(readData); // convert hex decimal byte array to string
                                }
                                else
                                {
                                    this._readWriteDataHex = KDCConverter.HexByteArrayToHexString(readData); // convert hex binary byte array to string
                                }

                                // The ASCII twin is rebuilt from the new hex string so both views
                                // stay equal.
                                this._readWriteDataAscii = this.HexToAscii(this._readWriteDataHex);

                                if (this._isAscii == true)
                                {
                                    this._txt_ReadWriteTag_Data.Text = this._readWriteDataAscii;
                                }
                                else
                                {
                                    this._txt_ReadWriteTag_Data.Text = this._readWriteDataHex;
                                }

                                // Reading the password bank also refreshes the cached passwords:
                                // characters 0..7 of the hex result become the kill password and
                                // 8..15 the access password, which the lock and untraceable tabs
                                // share. E.g. 11223344AABBCCDD gives kill 11223344 and access
                                // AABBCCDD.
                                if (uhfMemoryBank == UHFMemoryBank.RFU)
                                {
                                    if (!String.IsNullOrEmpty(this._readWriteDataHex))
                                    {
                                        // Substring(0, 8) throws on a result shorter than 8
                                        // characters; the catch then ends the method with the data
                                        // already shown but the passwords unchanged.
                                        this._killPasswordHex = this._readWriteDataHex.Substring(0, 8);
                                        this._killPasswordAscii = this.HexToAscii(this._killPasswordHex);

                                        // With 8 to 15 characters only the kill password and its
                                        // ASCII twin are updated.
                                        if (this._readWriteDataHex.Length >= 16)
                                        {
                                            this._readWritePasswordHex = this._readWriteDataHex.Substring(8, 8);
                                            this._lockPasswordHex = this._readWritePasswordHex;
                                            this._untracePasswordHex = this._readWritePasswordHex;

                                            this._readWritePasswordAscii = this.HexToAscii(this._readWritePasswordHex);
                                            this._lockPasswordAscii = this.HexToAscii(this._lockPasswordHex);
                                            this._untracePasswordAscii = this.HexToAscii(this._untracePasswordHex);

                                            if (this._isAscii == true)
                                            {
                                                this._txt_ReadWriteTag_AccessPassword.Text = this._readWritePasswordAscii;
                                            }
                                            else
                                            {
                                                this._txt_ReadWriteTag_AccessPassword.Text = this._readWritePasswordHex;
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (uhfStatus.GetErrorCode() == 0)
                                {
                                    this.SetNotification("NO Data found!", Brushes.Orange);
                                }
                                else
                                {
                                    this.SetNotification("Reading Memory... failed!, Error Code: 0x" + uhfStatus.GetErrorCode().ToString("X4"), Brushes.Tomato);
                                }
                            }
                        }
                        else
                        {
                            ShowWarning("please input start address and length!");
                        }
                    }
                    else
                    {
                        ShowWarning("please select tag first!");
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Write Memorty of Uhf tag
        /// </summary>
        private void WriteMemory()
        {
            try
            {
                if (this._kdcReader.IsConnected() == true)
                {
                    int startAddressInBlock = 0;
                    int memeoryLength = 0;
                    UHFMemoryBank uhfMemoryBank = UHFMemoryBank.RFU;
                    UHFStatus uhfStatus = null;

                    byte[] accessPassword = null;
                    byte[] writeData = null;
                    string accessPasswordString = string.Empty;

                    if (this._isTagSelected == true)
                    {
                        uhfStatus = new UHFStatus();
                        uhfStatus.SetUHFDataFormat(UHFDataFormat.HEX_DECIMAL); // set the data format for the device to return error code

                        int.TryParse(this._txt_ReadWriteTag_StartAddress.Text, out startAddressInBlock);
                        int.TryParse(this._txt_ReadWriteTag_Length.Text, out memeoryLength);

                        // The password bank always writes length 4 from block 0, whatever the
                        // boxes say, so the kill and access passwords are written together.
                        if (this._radioBtn_ReadWriteTag_Password.IsChecked.Value == true)
                        {
                            uhfMemoryBank = UHFMemoryBank.RFU;
                            startAddressInBlock = 0;
                            memeoryLength = 4;
                        }
                        else if (this._radioBtn_ReadWriteTag_EPC.IsChecked.Value == true)
                        {
                            uhfMemoryBank = UHFMemoryBank.EPC;
                        }
                        else if (this._radioBtn_ReadWriteTag_TID.IsChecked.Value == true)
                        {
                            uhfMemoryBank = UHFMemoryBank.TID;
                        }
                        else if (this._radioBtn_ReadWriteTag_User.IsChecked.Value == true)
                        {
                            uhfMemoryBank = UHFMemoryBank.USER;
                        }
                        else
                        {
                            ShowWarning("please select memory bank!");
                            return;
                        }

                        // An empty data box is refused before the address check, with the same
                        // warning used for a bad address or length.
                        if (!String.IsNullOrEmpty(this._txt_ReadWriteTag_Data.Text))
                        {
                            if (uhfMemoryBank == UHFMemoryBank.RFU || (startAddressInBlock >= 0 && memeoryLength > 0))
                            {
                                // ASCII input is turned into hex before the length check, so eight
                                // plain characters such as ABCDEFGH make the required 16 hex
                                // digits.
                                string writeDataString = this._isAscii == true ? AsciiToHex(this._txt_ReadWriteTag_Data.Text) : this._txt_ReadWriteTag_Data.Text;
                                if (uhfMemoryBank == UHFMemoryBank.RFU && writeDataString.Length != 16) // kill and access password must be written together
                                {
                                    ShowWarning("please input data with correct length!");
                                    return;
                                }

                                if (!String.IsNullOrEmpty(this._txt_ReadWriteTag_AccessPassword.Text))
                                {
                                    accessPasswordString = this._isAscii == true ? AsciiToHex(this._txt_ReadWriteTag_AccessPassword.Text) : this._txt_ReadWriteTag_AccessPassword.Text;
                                }
                                else
                                {
                                    accessPasswordString = DEFAULT_PASSWORD;
                                }

                                if (uhfStatus.GetUHFDataFormat() == UHFDataFormat.HEX_DECIMAL)
                                {
                                    accessPassword = KDCConverter.HexStringToHexStringByteArray(accessPasswordString); // convert hex decimal string to byte array
                                }
                                else
                                {
                                    accessPassword = KDCConverter.HexStringToHexByteArray(accessPasswordString); // convert hex binary string to byte array
                                }

                                if (uhfStatus.GetUHFDataFormat() == UHFDataFormat.HEX_DECIMAL)
                                {
                                    writeData = KDCConverter.HexStringToHexStringByteArray(writeDataString); // convert hex decimal string to byte array
                                }
                                else
                                {
                                    writeData = KDCConverter.HexStringToHexByteArray(writeDataString); // convert hex binary string to byte array
                                }

                                this.SetNotification("Writing Memory...", Brushes.DarkBlue);
                                // For the EPC, TID and user banks the length sent is the parsed
                                // box value; it is not compared with the size of writeData here.
                                if (this._kdcReader.WriteUHFTagMemory(accessPassword, uhfMemoryBank, startAddressInBlock, memeoryLength, writeData, uhfStatus) == true)
                                {
                                    this.SetNotification("Writing Memory... succeeded!", Brushes.DarkGreen);
                                    // After a password-bank write the caches take the written
                                    // values: characters 0..7 become the kill password and 8..15
                                    // the access password shared by lock and untraceable. These
                                    // substrings cannot throw, because the length was checked to
                                    // be 16.
                                    if (uhfMemoryBank == UHFMemoryBank.RFU)
                                    {
                                        this._killPasswordHex = writeDataString.Substring(0, 8);
                                        this._readWritePasswordHex = writeDataString.Substring(8, 8);
                                        this._lockPasswordHex = this._readWritePasswordHex;
                                        this._untracePasswordHex = this._readWritePasswordHex;

                                        this._readWritePasswordAscii = this.HexToAscii(this._readWritePasswordHex);
                                        this._lockPasswordAscii = this.HexToAscii(this._lockPasswordHex);
                                        this._killPasswordAscii = this.HexToAscii(this._killPasswordHex);
                                        this._untracePasswordAscii = this.HexToAscii(this._untracePasswordHex);
                                    }
                                }
                                else
                                {
                                    this.SetNotification("Writing Memory... failed!, Error Code: 0x" + uhfStatus.GetErrorCode().ToString("X4"), Brushes.Tomato);
                                }
                            }
                            else
                            {
                                ShowWarning("please input start address, data and data length!");
                            }
                        }
                        else
                        {
                            ShowWarning("please input start address, data and data length!");
                        }
                    }
                    else
                    {
                        ShowWarning("please select tag first!");
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        #region Lock Tag Tab
        /// <summary>
        /// Builds a lock mask from the chosen area and action and sends it with the access password
        /// to the selected tag. Each area supplies four UHFConstants values, a mask bit, a lock
        /// bit, a permanent-mask bit and a permanent-lock bit, and the action decides which of them
        /// are ORed together.
        /// </summary>
        private void SetLockTag()
        {
            try
            {
                if (this._kdcReader.IsConnected() == true)
                {
                    if (this._isTagSelected == true)
                    {
                        int lockMask = 0;
                        UHFStatus uhfStatus = null;

                        byte[] accessPassword = null;
                        string accessPasswordString = string.Empty;
                        string actionString = string.Empty;

                        int bankMaskBit = 0;
                        int bankLockBit = 0;
                        int bankPermMaskBit = 0;
                        int bankPermLockBit = 0;

                        if (this._radioBtn_LockTag_AccessPassword.IsChecked.Value == true)
                        {
                            bankMaskBit = UHFConstants.UHF_ACCESS_PWD_MASK;
                            bankLockBit = UHFConstants.UHF_ACCESS_PWD_LOCK;
                            bankPermMaskBit = UHFConstants.UHF_ACCESS_PWD_PERM_MASK;
                            bankPermLockBit = UHFConstants.UHF_ACCESS_PWD_PERM_LOCK;
                        }
                        else if (this._radioBtn_LockTag_KillPassword.IsChecked.Value == true)
                        {
                            bankMaskBit = UHFConstants.UHF_KILL_PWD_MASK;
                            bankLockBit = UHFConstants.UHF_KILL_PWD_LOCK;
                            bankPermMaskBit = UHFConstants.UHF_KILL_PWD_PERM_MASK;
                            bankPermLockBit = UHFConstants.UHF_KILL_PWD_PERM_LOCK;
                        }
                        else if (this._radioBtn_LockTag_TID.IsChecked.Value == true)
                        {
                            bankMaskBit = UHFConstants.UHF_TID_MEMORY_MASK;
                            bankLockBit = UHFConstants.UHF_TID_MEMORY_LOCK;
                            bankPermMaskBit = UHFConstants.UHF_TID_MEMORY_PERM_MASK;
                            bankPermLockBit = UHFConstants.UHF_TID_MEMORY_PERM_LOCK;
                        }
                        else if (this._radioBtn_LockTag_User.IsChecked.Value == true)
                        {
                            bankMaskBit = UHFConstants.UHF_USER_MEMORY_MASK;
                            bankLockBit = UHFConstants.UHF_USER_MEMORY_LOCK;
                            bankPermMaskBit = UHFConstants.UHF_USER_MEMORY_PERM_MASK;
                            bankPermLockBit = UHFConstants.UHF_USER_MEMORY_PERM_LOCK;
                        }
                        else if (this._radioBtn_LockTag_EPC.IsChecked.Value == true)
                        {
                            bankMaskBit = UHFConstants.UHF_EPC_MEMORY_MASK;
                            bankLockBit = UHFConstants.UHF_EPC_MEMORY_LOCK;
                            bankPermMaskBit = UHFConstants.UHF_EPC_MEMORY_PERM_MASK;
                            bankPermLockBit = UHFConstants.UHF_EPC_MEMORY_PERM_LOCK;
                        }
                        else
                        {
                            ShowWarning("please select memory bank!");
                            return;
                        }

                        // Both mask bits are always included; the lock and permanent-lock bits are
                        // added as needed: unlock sets neither, lock adds the lock bit, permanent
                        // unlock adds the permanent-lock bit, permanent lock adds both.
                        if (this._radioBtn_LockTag_UnLock.IsChecked.Value == true)
                        {
                            lockMask = bankMaskBit | bankPermMaskBit;
                        }
                        else if (this._radioBtn_LockTag_Lock.IsChecked.Value == true)
                        {
                            lockMask = bankMaskBit | bankLockBit | bankPermMaskBit;
                        }
                        else if (this._radioBtn_LockTag_PermanentUnLock.IsChecked.Value == true)
                        {
                            lockMask = bankMaskBit | bankPermMaskBit | bankPermLockBit;
                        }
                        else if (this._radioBtn_LockTag_PermanentLock.IsChecked.Value == true)
                        {
                            lockMask = bankMaskBit | bankLockBit | bankPermMaskBit | bankPermLockBit;
                        }
                        else
                        {
                            ShowWarning("please select lock feature!");
                            return;
                        }

                        // By this point one of the four lock radios is known to be checked, so the
                        // final else can only mean Unlock.
                        if (this._radioBtn_LockTag_Lock.IsChecked.Value == true)
                        {
                            actionString = "Locking ";
                        }
                        else if (this._radioBtn_LockTag_PermanentUnLock.IsChecked.Value == true)
                        {
                            actionString = "Permanent Unlocking ";
                        }
                        else if (this._radioBtn_LockTag_PermanentLock.IsChecked.Value == true)
                        {
                            actionString = "Permanent Locking ";
                        }
                        else
                        {
                            actionString = "Unlocking ";
                        }

                        uhfStatus = new UHFStatus();
                        uhfStatus.SetUHFDataFormat(UHFDataFormat.HEX_DECIMAL); // set the data format for the device to return error code

                        if (!String.IsNullOrEmpty(this._txt_LockTag_AccessPassword.Text))
                        {
                            if (this._isAscii == true)
                            {
                                accessPasswordString = AsciiToHex(this._txt_LockTag_AccessPassword.Text);
                            }
                            else
                            {
                                accessPasswordString = this._txt_LockTag_AccessPassword.Text;
                            }
                        }
                        else
                        {
                            accessPasswordString = DEFAULT_PASSWORD;
                        }

                        if (uhfStatus.GetUHFDataFormat() == UHFDataFormat.HEX_DECIMAL)
                        {
                            accessPassword = KDCConverter.HexStringToHexStringByteArray(accessPasswordString); // convert hex decimal string to byte array
                        }
                        else
                        {
                            accessPassword = KDCConverter.HexStringToHexByteArray(accessPasswordString); // convert hex binary string to byte array
                        }

                        this.SetNotification(actionString + "Tag...", Brushes.DarkBlue);
                        if (this._kdcReader.SetUHFTagLock(accessPassword, lockMask, uhfStatus) == true)
                        {
                            this.SetNotification(actionString + "Tag... succeeded!", Brushes.DarkGreen);
                        }
                        else
                        {
                            this.SetNotification(actionString + "failed, Err Code: 0x" + uhfStatus.GetErrorCode().ToString("X4"), Brushes.Tomato);
                        }
                    }
                    else
                    {
                        ShowWarning("please select tag first!");
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        #region Kill Tag Tab
        /// <summary>
        /// Sends a kill command to the selected tag with the kill box password after an OK/Cancel
        /// confirmation; a failure is reported with the status error code.
        /// </summary>
        private void SetKillTag()
        {
            try
            {
                if (this._kdcReader.IsConnected() == true)
                {
                    if (this._isTagSelected == true)
                    {
                        UHFStatus uhfStatus = null;
                        byte[] accessPassword = null;
                        string accessPasswordString = string.Empty;

                        uhfStatus = new UHFStatus();
                        uhfStatus.SetUHFDataFormat(UHFDataFormat.HEX_DECIMAL); // set the data format for the device to return error code

                        if (!String.IsNullOrEmpty(this._txt_KillTag_KillPassword.Text))
                        {
                            if (this._isAscii == true)
                            {
                                accessPasswordString = AsciiToHex(this._txt_KillTag_KillPassword.Text);
                            }
                            else
                            {
                                accessPasswordString = this._txt_KillTag_KillPassword.Text;
                            }
                        }
                        else
                        {
                            accessPasswordString = DEFAULT_PASSWORD;
                        }

                        try
                        {
                            // Anything but OK, including closing the box, returns without sending;
                            // if showing the box throws, the inner catch swallows it and the kill
                            // goes ahead.
                            if (MessageBox.Show(this, "Press OK to Kill", "Warning", MessageBoxButton.OKCancel, MessageBoxImage.Warning) != MessageBoxResult.OK)
                            {
                                return;
                            }
                        }
                        catch (Exception ex)
                        {
                        }

                        if (uhfStatus.GetUHFDataFormat() == UHFDataFormat.HEX_DECIMAL)
                        {
                            accessPassword = KDCConverter.HexStringToHexStringByteArray(accessPasswordString); // convert hex decimal string to byte array
                        }
                        else
                        {
                            accessPassword = KDCConverter.HexStringToHexByteArray(accessPasswordString); // convert hex binary string to byte array
                        }

                        this.SetNotification("Killing Tag...", Brushes.DarkBlue);
                        if (this._kdcReader.KillUHFTag(accessPassword, uhfStatus) == true)
                        {
                            this.SetNotification("Killing Tag... succeeded!", Brushes.DarkGreen);
                        }
                        else
                        {
                            this.SetNotification("Killing Tag... failed!, Error Code: 0x" + uhfStatus.GetErrorCode().ToString("X4"), Brushes.Tomato);
                        }
                    }
                    else
                    {
                        ShowWarning("please select tag first!");
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        #region Select Parameter Tab
        /// <summary>
        /// Reads the reader's select parameter into the select tab controls and caches its mask as
        /// a hex/ASCII pair.
        /// </summary>
        private void GetSelectParameter()
        {
            try
            {
                if (this._kdcReader.IsConnected() == true)
                {
                    UHFStatus uhfStatus = null;
                    UHFResult uhfResult = null;
                    SelectParameter selectParameter = null;

                    uhfStatus = new UHFStatus();
                    uhfStatus.SetUHFDataFormat(UHFDataFormat.HEX_DECIMAL); // set the data format for the device to return error code

                    this.SetNotification("Getting Select Parameter...", Brushes.DarkBlue);
                    // A null result is reported by error code, as in GetTagList; a result without
                    // a select parameter is always reported as not found.
                    uhfResult = this._kdcReader.GetUHFSelectParameter(uhfStatus);
                    if (uhfResult != null)
                    {
                        selectParameter = uhfResult.GetSelectParameter();
                        if (selectParameter != null)
                        {
                            int target = 0;
                            int action = 0;
                            int pointer = 0;
                            int length = 0;
                            UHFMemoryBank memoryBank = UHFMemoryBank.RFU;
                            byte[] maskData = null;
                            bool truncated = false;

                            this.SetNotification("Getting Select Parameter... succeeded!", Brushes.DarkGreen);

                            target = selectParameter.GetTarget();
                            action = selectParameter.GetAction();
                            pointer = selectParameter.GetPointer();
                            length = selectParameter.GetLength();
                            memoryBank = selectParameter.GetMemoryBank();
                            maskData = selectParameter.GetMaskData();
                            truncated = selectParameter.IsTruncated();

                            // Target 1..4 map to S1, S2, S3 and SL; any other value, including 0,
                            // checks S0.
                            if (target == 1)
                            {
                                this._radioBtn_SelectParameter_Target_S1.IsChecked = true;
                            }
                            else if (target == 2)
                            {
                                this._radioBtn_SelectParameter_Target_S2.IsChecked = true;
                            }
                            else if (target == 3)
                            {
                                this._radioBtn_SelectParameter_Target_S3.IsChecked = true;
                            }
                            else if (target == 4)
                            {
                                this._radioBtn_SelectParameter_Target_SL.IsChecked = true;
                            }
                            else
                            {
                                this._radioBtn_SelectParameter_Target_S0.IsChecked = true;
                            }

                            // The combo's blank first entry shifts every action by one, e.g.
                            // action 3 selects index 4, Action 3; an action of -1 would select the
                            // blank entry.
                            if (this._comboBox_SelectParameter_Action.ItemsSource != null && this._actionSelectParameter.Count > 0)
                            {
                                this._comboBox_SelectParameter_Action.SelectedIndex = action + 1;
                            }

                            // An unknown bank leaves the memory bank radios as they were.
                            if (memoryBank == UHFMemoryBank.RFU)
                            {
                                this._radioBtn_SelectParameter_MemoryBank_RFU.IsChecked = true;
                            }
                            else if (memoryBank == UHFMemoryBank.EPC)
                            {
                                this._radioBtn_SelectParameter_MemoryBank_EPC.IsChecked = true;
                            }
                            else if (memoryBank == UHFMemoryBank.TID)
                            {
                                this._radioBtn_SelectParameter_MemoryBank_TID.IsChecked = true;
                            }
                            else if (memoryBank == UHFMemoryBank.USER)
                            {
                                this._radioBtn_SelectParameter_MemoryBank_USER.IsChecked = true;
                            }

                            this._txt_SelectParameter_Start.Text = pointer.ToString();
                            this._txt_SelectParameter_Length.Text = length.ToString();

                            // The mask is cached in both forms before the text box is set, so a
                            // later display switch shows the same mask.
                            if (uhfStatus.GetUHFDataFormat() == UHFDataFormat.HEX_DECIMAL)
                            {
                                this._selectParameterMaskHex = KDCConverter.HexStringByteArrayToHexString(maskData);
                            }
                            else
                            {
                                this._selectParameterMaskHex = KDCConverter.HexByteArrayToHexString(maskData);
                            }

                            this._selectParameterMaskAscii = this.HexToAscii(this._selectParameterMaskHex);

                            if (this._isAscii == true)
                            {
                                this._txt_SelectParameter_Mask.Text = this._selectParameterMaskAscii;
                            }
                            else
                            {
                                this._txt_SelectParameter_Mask.Text = this._selectParameterMaskHex;
                            }

                            this._radioBtn_SelectParameter_Truncate_Enable.IsChecked = truncated;
                            this._radioBtn_SelectParameter_Truncate_Disable.IsChecked = !truncated;
                        }
                        else
                        {
                            this.SetNotification("NO Select Parameter found!", Brushes.Orange);
                        }
                    }
                    else
                    {
                        if (uhfStatus.GetErrorCode() == 0)
                        {
                            this.SetNotification("NO Select Parameter found!", Brushes.Orange);
                        }
                        else
                        {
                            this.SetNotification("Getting Select Parameter... failed!, Error Code: 0x" + uhfStatus.GetErrorCode().ToString("X4"), Brushes.Tomato);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Collects target, action, bank, pointer, length, mask and truncate from the select tab
        /// and sends them in one call; groups with nothing checked fall back to target 0, RFU and
        /// not truncated.
        /// </summary>
        private void SetSelectParameter()
        {
            try
            {
                if (this._kdcReader.IsConnected() == true)
                {
                    int target = 0;
                    int action = 0;
                    int pointer = 0;
                    int length = 0;
                    UHFMemoryBank memoryBank = UHFMemoryBank.RFU;
                    byte[] maskData = null;
                    bool truncated = false;
                    UHFStatus uhfStatus = null;

                    uhfStatus = new UHFStatus();
                    uhfStatus.SetUHFDataFormat(UHFDataFormat.HEX_DECIMAL); // set the data format for the device to return error code

                    if (this._radioBtn_SelectParameter_Target_S0.IsChecked.Value == true)
                    {
                        target = 0;
                    }
                    else if (this._radioBtn_SelectParameter_Target_S1.IsChecked.Value == true)
                    {
                        target = 1;
                    }
                    else if (this._radioBtn_SelectParameter_Target_S2.IsChecked.Value == true)
                    {
                        target = 2;
                    }
                    else if (this._radioBtn_SelectParameter_Target_S3.IsChecked.Value == true)
                    {
                        target = 3;
                    }
                    else if (this._radioBtn_SelectParameter_Target_SL.IsChecked.Value == true)
                    {
                        target = 4;
                    }

                    if (this._comboBox_SelectParameter_Action.ItemsSource != null && this._comboBox_SelectParameter_Action.SelectedIndex > -1)
                    {
                        // Index 0 is the blank entry, which gives -1 and is sent as action 0, the
                        // same as picking Action 0; index 4 gives action 3.
                        action = this._comboBox_SelectParameter_Action.SelectedIndex - 1;
                        if (action < 0)
                        {
                            action = 0;
                        }
                    }

                    if (this._radioBtn_SelectParameter_MemoryBank_RFU.IsChecked.Value == true)
                    {
                        memoryBank = UHFMemoryBank.RFU;
                    }
                    else if (this._radioBtn_SelectParameter_MemoryBank_EPC.IsChecked.Value == true)
                    {
                        memoryBank = UHFMemoryBank.EPC;
                    }
                    else if (this._radioBtn_SelectParameter_MemoryBank_TID.IsChecked.Value == true)
                    {
                        memoryBank = UHFMemoryBank.TID;
                    }
                    else if (this._radioBtn_SelectParameter_MemoryBank_USER.IsChecked.Value == true)
                    {
                        memoryBank = UHFMemoryBank.USER;
                    }

                    // Non-numeric pointer or length text is sent as 0.
                    int.TryParse(this._txt_SelectParameter_Start.Text, out pointer);
                    int.TryParse(this._txt_SelectParameter_Length.Text, out length);

                    // The mask comes from the mask text box, turned back into hex in ASCII display.
                    string maskString = this._isAscii == true ? AsciiToHex(this._txt_SelectParameter_Mask.Text) : this._txt_SelectParameter_Mask.Text;
                    // The cached mask pair is not updated here, so a display switch restores the
                    // last mask read from the reader rather than the one just sent.
                    if (uhfStatus.GetUHFDataFormat() == UHFDataFormat.HEX_DECIMAL)
                    {
                        maskData = KDCConverter.HexStringToHexStringByteArray(maskString);
                    }
                    else
                    {
                        maskData = KDCConverter.HexStringToHexByteArray(maskString);
                    }

                    if (this._radioBtn_SelectParameter_Truncate_Enable.IsChecked.Value == true)
                    {
                        truncated = true;
                    }
                    else if (this._radioBtn_SelectParameter_Truncate_Disable.IsChecked.Value == true)
                    {
                        truncated = false;
                    }

                    this.SetNotification("Setting Select Parameter...", Brushes.DarkBlue);
                    if (this._kdcReader.SetUHFSelectParameter(target, action, memoryBank, pointer, length, maskData, truncated, uhfStatus))
                    {
                        this.SetNotification("Setting Select Parameter... succeeded!", Brushes.DarkGreen);
                    }
                    else
                    {
                        this.SetNotification("Setting Select Parameter... failed!, Error Code: 0x" + uhfStatus.GetErrorCode().ToString("X4"), Brushes.Tomato);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        #region Query Parameter Tab
        /// <summary>
        /// Reads the reader's query parameter and checks one radio per group; every group has a
        /// default radio for values outside its listed cases, so each group always shows a choice.
        /// </summary>
        private void GetQueryParameter()
        {
            try
            {
                if (this._kdcReader.IsConnected() == true)
                {
                    UHFStatus uhfStatus = null;
                    UHFResult uhfResult = null;
                    QueryParameter queryParameter = null;

                    uhfStatus = new UHFStatus();
                    uhfStatus.SetUHFDataFormat(UHFDataFormat.HEX_DECIMAL); // set the data format for the device to return error code

                    this.SetNotification("Getting Query Parameter...", Brushes.DarkBlue);
                    uhfResult = this._kdcReader.GetUHFQueryParameter(uhfStatus);
                    if (uhfResult != null)
                    {
                        queryParameter = uhfResult.GetQueryParameter();
                        if (queryParameter != null)
                        {
                            int dr = 0;
                            int cycles = 0;
                            int trext = 0;
                            int sel = 0;
                            int session = 0;
                            int target = 0;
                            int slotNum = 0;

                            this.SetNotification("Getting Query Parameter... succeeded!", Brushes.DarkGreen);

                            dr = queryParameter.GetDr();
                            cycles = queryParameter.GetCycles();
                            trext = queryParameter.GetTRext();
                            sel = queryParameter.GetSel();
                            session = queryParameter.GetSession();
                            target = queryParameter.GetTarget();
                            slotNum = queryParameter.GetSlotNum();

                            // dr 1 shows DR 64/3 and any other value DR 8.
                            if (dr == 1)
                            {
                                this._radioBtn_QueryParameter_TRCalDivRatio_DR64div3.IsChecked = true;
                            }
                            else
                            {
                                this._radioBtn_QueryParameter_TRCalDivRatio_DR8.IsChecked = true;
                            }

                            // cycles 1, 2 and 3 map to M2, M4 and M8 and any other value to M1;
                            // SetQueryParameter uses the same numbering.
                            if (cycles == 1)
                            {
                                this._radioBtn_QueryParameter_CyclesPerSymbol_M2.IsChecked = true;
                            }
                            else if (cycles == 2)
                            {
                                this._radioBtn_QueryParameter_CyclesPerSymbol_M4.IsChecked = true;
                            }
                            else if (cycles == 3)
                            {
                                this._radioBtn_QueryParameter_CyclesPerSymbol_M8.IsChecked = true;
                            }
                            else
                            {
                                this._radioBtn_QueryParameter_CyclesPerSymbol_M1.IsChecked = true;
                            }

                            if (trext == 1)
                            {
                                this._radioBtn_QueryParameter_PilotTone_Use.IsChecked = true;
                            }
                            else
                            {
                                this._radioBtn_QueryParameter_PilotTone_No.IsChecked = true;
                            }

                            // sel 1, 2 and 3 map to All_01, SL_Approx and SL, and any other value
                            // to All_00.
                            if (sel == 1)
                            {
                                this._radioBtn_QueryParameter_ResponseTags_All_01.IsChecked = true;
                            }
                            else if (sel == 2)
                            {
                                this._radioBtn_QueryParameter_ResponseTags_SL_Approx.IsChecked = true;
                            }
                            else if (sel == 3)
                            {
                                this._radioBtn_QueryParameter_ResponseTags_SL.IsChecked = true;
                            }
                            else
                            {
                                this._radioBtn_QueryParameter_ResponseTags_All_00.IsChecked = true;
                            }

                            // session 1..3 map to S1..S3 and anything else to S0; target 1 is B
                            // and anything else A.
                            if (session == 1)
                            {
                                this._radioBtn_QueryParameter_Session_S1.IsChecked = true;
                            }
                            else if (session == 2)
                            {
                                this._radioBtn_QueryParameter_Session_S2.IsChecked = true;
                            }
                            else if (session == 3)
                            {
                                this._radioBtn_QueryParameter_Session_S3.IsChecked = true;
                            }
                            else
                            {
                                this._radioBtn_QueryParameter_Session_S0.IsChecked = true;
                            }

                            if (target == 1)
                            {
                                this._radioBtn_QueryParameter_Target_B.IsChecked = true;
                            }
                            else
                            {
                                this._radioBtn_QueryParameter_Target_A.IsChecked = true;
                            }

                            this._txt_QueryParameter_SlotNumber.Text = slotNum.ToString();
                        }
                        else
                        {
                            this.SetNotification("NO Query Parameter found!", Brushes.Orange);
                        }
                    }
                    else
                    {
                        if (uhfStatus.GetErrorCode() == 0)
                        {
                            this.SetNotification("NO Query Parameter found!", Brushes.Orange);
                        }
                        else
                        {
                            this.SetNotification("Getting Query Parameter... failed!, Error Code: 0x" + uhfStatus.GetErrorCode().ToString("X4"), Brushes.Tomato);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Sends the query parameter from the tab controls and refuses an empty slot number; each
        /// group's numbering mirrors GetQueryParameter, and a group with nothing checked is sent as
        /// 0.
        /// </summary>
        private void SetQueryParameter()
        {
            try
            {
                if (this._kdcReader.IsConnected() == true)
                {
                    int dr = 0;
                    int cycles = 0;
                    int trext = 0;
                    int sel = 0;
                    int session = 0;
                    int target = 0;
                    int slotNum = 0;
                    UHFStatus uhfStatus = null;

                    if (!String.IsNullOrEmpty(this._txt_QueryParameter_SlotNumber.Text))
                    {
                        uhfStatus = new UHFStatus();
                        uhfStatus.SetUHFDataFormat(UHFDataFormat.HEX_DECIMAL); // set the data format for the device to return error code

                        if (this._radioBtn_QueryParameter_TRCalDivRatio_DR8.IsChecked.Value == true)
                        {
                            dr = 0;
                        }
                        else if (this._radioBtn_QueryParameter_TRCalDivRatio_DR64div3.IsChecked.Value == true)
                        {
                            dr = 1;
                        }

                        if (this._radioBtn_QueryParameter_CyclesPerSymbol_M1.IsChecked.Value == true)
                        {
                            cycles = 0;
                        }
                        else if (this._radioBtn_QueryParameter_CyclesPerSymbol_M2.IsChecked.Value == true)
                        {
                            cycles = 1;
                        }
                        else if (this._radioBtn_QueryParameter_CyclesPerSymbol_M4.IsChecked.Value == true)
                        {
                            cycles = 2;
                        }
                        else if (this._radioBtn_QueryParameter_CyclesPerSymbol_M8.IsChecked.Value == true)
                        {
                            cycles = 3;
                        }

                        if (this._radioBtn_QueryParameter_PilotTone_No.IsChecked.Value == true)
                        {
                            trext = 0;
                        }
                        else if (this._radioBtn_QueryParameter_PilotTone_Use.IsChecked.Value == true)
                        {
                            trext = 1;
                        }

                        if (this._radioBtn_QueryParameter_ResponseTags_All_00.IsChecked.Value == true)
                        {
                            sel = 0;
                        }
                        else if (this._radioBtn_QueryParameter_ResponseTags_All_01.IsChecked.Value == true)
                        {
                            sel = 1;
                        }
                        else if (this._radioBtn_QueryParameter_ResponseTags_SL_Approx.IsChecked.Value == true)
                        {
                            sel = 2;
                        }
                        else if (this._radioBtn_QueryParameter_ResponseTags_SL.IsChecked.Value == true)
                        {
                            sel = 3;
                        }

                        if (this._radioBtn_QueryParameter_Session_S0.IsChecked.Value == true)
                        {
                            session = 0;
                        }
                        else if (this._radioBtn_QueryParameter_Session_S1.IsChecked.Value == true)
                        {
                            session = 1;
                        }
                        else if (this._radioBtn_QueryParameter_Session_S2.IsChecked.Value == true)
                        {
                            session = 2;
                        }
                        else if (this._radioBtn_QueryParameter_Session_S3.IsChecked.Value == true)
                        {
                            session = 3;
                        }

                        if (this._radioBtn_QueryParameter_Target_A.IsChecked.Value == true)
                        {
                            target = 0;
                        }
                        else if (this._radioBtn_QueryParameter_Target_B.IsChecked.Value == true)
                        {
                            target = 1;
                        }

                        // Non-empty but non-numeric text passes the empty check and is sent as 0,
                        // e.g. "abc".
                        int.TryParse(this._txt_QueryParameter_SlotNumber.Text, out slotNum);

                        this.SetNotification("Setting Query Parameter...", Brushes.DarkBlue);
                        if (this._kdcReader.SetUHFQueryParameter(dr, cycles, trext, sel, session, target, slotNum, uhfStatus))
                        {
                            this.SetNotification("Setting Query Parameter... succeeded!", Brushes.DarkGreen);
                        }
                        else
                        {
                            this.SetNotification("Setting Query Parameter... failed!, Error Code: 0x" + uhfStatus.GetErrorCode().ToString("X4"), Brushes.Tomato);
                        }
                    }
                    else
                    {
                        ShowWarning("please write slot number!");
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        #region Unaceable Tag Tab
        /// <summary>
        /// Collects the untraceable settings for the selected tag and sends them with a non-default
        /// access password, after checks in a fixed order: a choice in every group, a non-empty EPC
        /// length within 0..31, then the password.
        /// </summary>
        private void SetUntraceableTag()
        {
            try
            {
                if (this._kdcReader.IsConnected() == true)
                {
                    // -1 means no radio is checked in that group; the check below refuses the call
                    // if any value is still negative.
                    int xpcControl = -1;
                    int epcControl = -1;
                    int tidControl = -1;
                    int userControl = -1;
                    int rangeControl = -1;
                    int epcLength = -1;

                    string accessPasswordString = string.Empty;
                    byte[] accessPassword = null;
                    UHFStatus uhfStatus = null;

                    if (this._isTagSelected == true)
                    {
                        uhfStatus = new UHFStatus();
                        uhfStatus.SetUHFDataFormat(UHFDataFormat.HEX_DECIMAL); // set the data format for the device to return error code

                        if (!String.IsNullOrEmpty(this._txt_UntraceableTag_AccessPassword.Text))
                        {
                            if (this._isAscii == true)
                            {
                                accessPasswordString = AsciiToHex(this._txt_UntraceableTag_AccessPassword.Text);
                            }
                            else
                            {
                                accessPasswordString = this._txt_UntraceableTag_AccessPassword.Text;
                            }
                        }
                        else
                        {
                            accessPasswordString = DEFAULT_PASSWORD;
                        }

                        if (this._radioBtn_UntraceableTag_XPCControl_DeAssert.IsChecked.Value == true)
                        {
                            xpcControl = 0;
                        }
                        else if (this._radioBtn_UntraceableTag_XPCControl_Assert.IsChecked.Value == true)
                        {
                            xpcControl = 1;
                        }

                        if (this._radioBtn_UntraceableTag_EPCControl_Show.IsChecked.Value == true)
                        {
                            epcControl = 0;
                        }
                        else if (this._radioBtn_UntraceableTag_EPCControl_Hide.IsChecked.Value == true)
                        {
                            epcControl = 1;
                        }

                        if (this._radioBtn_UntraceableTag_TIDControl_HideNone.IsChecked.Value == true)
                        {
                            tidControl = 0;
                        }
                        else if (this._radioBtn_UntraceableTag_TIDControl_HideSome.IsChecked.Value == true)
                        {
                            tidControl = 1;
                        }
                        else if (this._radioBtn_UntraceableTag_TIDControl_HideAll.IsChecked.Value == true)
                        {
                            tidControl = 2;
                        }

                        if (this._radioBtn_UntraceableTag_UserControl_View.IsChecked.Value == true)
                        {
                            userControl = 0;
                        }
                        else if (this._radioBtn_UntraceableTag_UserControl_Hide.IsChecked.Value == true)
                        {
                            userControl = 1;
                        }

                        if (this._radioBtn_UntraceableTag_RangeControl_Normal.IsChecked.Value == true)
                        {
                            rangeControl = 0;
                        }
                        else if (this._radioBtn_UntraceableTag_RangeControl_Toggle.IsChecked.Value == true)
                        {
                            rangeControl = 1;
                        }
                        else if (this._radioBtn_UntraceableTag_RangeControl_Reduce.IsChecked.Value == true)
                        {
                            rangeControl = 2;
                        }

                        // The parsed value is only trusted after the empty-text check below;
                        // non-numeric text gives 0, which lies inside the allowed range.
                        int.TryParse(this._txt_UntraceableTag_EPC.Text, out epcLength);

                        if (xpcControl < 0
                            || epcControl < 0
                            || tidControl < 0
                            || userControl < 0
                            || rangeControl < 0)
                        {
                            ShowWarning("please select item first!");
                            return;
                        }

                        if (String.IsNullOrEmpty(this._txt_UntraceableTag_EPC.Text))
                        {
                            ShowWarning("please write epc length!");
                            return;
                        }

                        if (epcLength < UNTRACE_MIN_EPC_LENGTH || epcLength > UNTRACE_MAX_EPC_LENGTH)
                        {
                            ShowWarning("invalid epc Length!");
                            return;
                        }

                        // An empty password box was already replaced by DEFAULT_PASSWORD above, so
                        // this check refuses an empty box as well: an explicit non-default
                        // password is required.
                        if (String.IsNullOrEmpty(accessPasswordString) || accessPasswordString == DEFAULT_PASSWORD)
                        {
                            ShowWarning("please write access password correctly!");
                            return;
                        }

                        if (uhfStatus.GetUHFDataFormat() == UHFDataFormat.HEX_DECIMAL)
                        {
                            accessPassword = KDCConverter.HexStringToHexStringByteArray(accessPasswordString); // convert hex decimal string to byte array
                        }
                        else
                        {
                            accessPassword = KDCConverter.HexStringToHexByteArray(accessPasswordString); // convert hex binary string to byte array
                        }

                        // Packs the show/hide choice into bit 5 and the length into the low bits:
                        // Hide (1) with length 6 gives (1 << 5) & 0x20 = 32, plus 6 = 38. Lengths
                        // up to 31, the checked maximum, never reach bit 5.
                        epcControl = ((epcControl << 5) & 0x20) + (epcLength & 0xFF);

                        this.SetNotification("Setting Untraceable Tag...", Brushes.DarkBlue);
                        if (this._kdcReader.SetUHFUntraceable(xpcControl, epcControl, tidControl, userControl, rangeControl, accessPassword, uhfStatus))
                        {
                            this.SetNotification("Setting Untraceable Tag... succeeded!", Brushes.DarkGreen);
                        }
                        else
                        {
                            this.SetNotification("Setting Untraceable Tag... failed!, Error Code: 0x" + uhfStatus.GetErrorCode().ToString("X4"), Brushes.Tomato);
                        }
                    }
                    else
                    {

                        ShowWarning("please select tag first!");
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        #region Warning Message Box
        /// <summary>
        /// Shows a modal OK warning owned by this window; it touches the window, so it must run on
        /// the UI thread, which holds for the dispatched access operations that call it.
        /// </summary>
        private void ShowWarning(string message)
        {
            try
            {
                MessageBox.Show(this, message, "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        #region Inventory Tab
        /// <summary>
        /// Start watch for Continuous and Burst mode
        /// </summary>
        private void StartStopWatch()
        {
            try
            {
                long currTimeInMs = 0;
                long durationInMs = 0;
                long elapsedTimeInMs = 0;

                // Runs on a thread-pool task started by the UHF_START key event and holds that
                // thread until _isStartReceived turns false; the stopwatch is created once and
                // reused across runs.
                if (this._stopWatch == null)
                {
                    this._stopWatch = new Stopwatch();
                }

                this._stopWatch.Start();

                // Each pass sleeps 50 ms, so a UHF_STOP is noticed within about one interval.
                while (this._isStartReceived == true)
                {
                    Thread.Sleep(DURATION_UPDATE_INTERVAL_IN_MS);

                    // elapsedTimeInMs counts 50 per pass, not real time, so the full counter
                    // refresh comes on every 20th pass (1000, 2000, ...) however long the passes
                    // really take.
                    elapsedTimeInMs = elapsedTimeInMs + DURATION_UPDATE_INTERVAL_IN_MS;

                    currTimeInMs = this._stopWatch.ElapsedMilliseconds;
                    // durationInMs is the real time since the previous update, e.g. a reading of
                    // 1052 after one of 1001 gives 51; UpdateInventory adds its elapsedTime to the
                    // total on every call.
                    durationInMs = currTimeInMs - this._lastDurationUpdateMs;
                    this._lastDurationUpdateMs = currTimeInMs;
                    // In soft trigger mode a duration refresh and a full refresh are queued on
                    // every pass; otherwise only the duration is refreshed, except on the 1000 ms
                    // passes.
                    if (this._isSoftTrigger == true) // soft trigger
                    {
                        this.UpdateInventory(durationInMs, true);
                        this.UpdateInventory(durationInMs, false);
                    }
                    else if (elapsedTimeInMs % TAG_SPEED_TOTALTAG_UPDATE_INTERVAL_IN_MS == 0) // every second passed, update All
                    {
                        this.UpdateInventory(durationInMs, false);
                    }
                    else // every default update interval in ms, update Duration only
                    {
                        this.UpdateInventory(durationInMs, true);
                    }
                }

                // update the inventory last time before finishing the stop watch
                currTimeInMs = this._stopWatch.ElapsedMilliseconds;
                // After the loop a final pair of updates covers the time since the last pass and
                // shows the final counters before the stopwatch is reset.
                durationInMs = currTimeInMs - this._lastDurationUpdateMs;
                this._lastDurationUpdateMs = currTimeInMs;
                this.UpdateInventory(durationInMs, true); 
                this.UpdateInventory(durationInMs, false);
                // Zeroing the last reading together with the Reset below means the next run's
                // first difference starts from zero.
                this._lastDurationUpdateMs = 0;

                this._stopWatch.Stop();
                this._stopWatch.Reset();
            }
            catch (Exception ex)
            {
            }

            // Cleared outside the try so soft trigger mode ends even if the loop throws.
            this._isSoftTrigger = false;
        }

        /// <summary>
        /// Queues one inventory refresh on the UI thread so the stopwatch task can call it:
        /// elapsedTime is added to the hex inventory's total, then either the duration digits or
        /// the tag, speed and total digits are redrawn, and the grid is bound to the list for the
        /// current display format.
        /// </summary>
        private void UpdateInventory(long elapsedTime, bool updateDurationOnly)
        {
            try
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Detaching the DataContext before the update and attaching it again
                    // afterwards makes the grid take up the tag list anew after AddTag changes.
                    this._dataGrid_Inventory.DataContext = null; // clear the datagrid

                    this._inventoryTagHex.AddToTotalTime((int)elapsedTime); // update the totaltime
                    if (updateDurationOnly == true)
                    {
                        this.UpdateInventoryDuration(); // update duration ui
                    }
                    else
                    {
                        this.UpdateInventoryTag(); // update tag ui
                        this.UpdateInventorySpeed(); // update speed ui
                        this.UpdateInventoryTotalTag(); // update totaltag ui
                    }
                    if (this._isAscii == false)
                    {
                        this._dataGrid_Inventory.DataContext = this._inventoryTagHex.tagList; // bind the datagrid
                    }
                    else
                    {
                        this._dataGrid_Inventory.DataContext = this._inventoryTagAscii.tagList; // bind the datagrid
                    }
                }));
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Start UHF Scanning
        /// </summary>
        private void StartInventory()
        {
            try
            {
                if (this._kdcReader.IsConnected() == true)
                {
                    int timeInMs = 0;

                    timeInMs = this._uhfReadingTimeout;
                    if (this._uhfReadTagMode == (int)UHFReadTagMode.ACTIVE && timeInMs == 0)
                    {
                        timeInMs = DEFAULT_TIMEOUT;
                    }

                    // The flag is set before SoftwareTrigger so that a stopwatch loop running at
                    // that time takes the soft-trigger path; this method runs on a thread-pool
                    // task from the Start button.
                    this._isSoftTrigger = true;
                    this._kdcReader.SoftwareTrigger(); // pull out software trigger
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Stop UHF Scanning
        /// </summary>
        private void StopInventory()
        {
            try
            {
                if (this._kdcReader.IsConnected() == true)
                {
                    // Runs on a thread-pool task from the Stop button and does not touch
                    // _isStartReceived; the stopwatch loop stops only when the UHF_STOP key event
                    // clears that flag.
                    this._kdcReader.CancelUHFReading(); // cancel uhf reading
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Clear all inventory
        /// </summary>
        private void ClearInventory()
        {
            try
            {
                // Both inventories are cleared on the calling thread, while the digit reset is
                // queued on the dispatcher, so the controls are only touched on the UI thread.
                this._inventoryTagHex.ClearTag(); // clear the hex tag inventory
                this._inventoryTagAscii.ClearTag(); // clear the ascii tag inventory

                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // clear tag
                    this._txt_Inventoried_Tag_1.Text = "0";
                    // Every digit shows a grey 0, the same look the update methods give unused
                    // high digits.
                    this._txt_Inventoried_Tag_1.Foreground = Brushes.LightGray;
                    this._txt_Inventoried_Tag_2.Text = "0";
                    this._txt_Inventoried_Tag_2.Foreground = Brushes.LightGray;
                    this._txt_Inventoried_Tag_3.Text = "0";
                    this._txt_Inventoried_Tag_3.Foreground = Brushes.LightGray;
                    this._txt_Inventoried_Tag_4.Text = "0";
                    this._txt_Inventoried_Tag_4.Foreground = Brushes.LightGray;
                    this._txt_Inventoried_Tag_5.Text = "0";
                    this._txt_Inventoried_Tag_5.Foreground = Brushes.LightGray;
                    this._txt_Inventoried_Tag_6.Text = "0";
                    this._txt_Inventoried_Tag_6.Foreground = Brushes.LightGray;
                    this._txt_Inventoried_Tag_7.Text = "0";
                    this._txt_Inventoried_Tag_7.Foreground = Brushes.LightGray;
                    this._txt_Inventoried_Tag_8.Text = "0";
                    this._txt_Inventoried_Tag_8.Foreground = Brushes.LightGray;

                    // clear speed
                    this._txt_Inventoried_Speed_1.Text = "0";
                    this._txt_Inventoried_Speed_1.Foreground = Brushes.LightGray;
                    this._txt_Inventoried_Speed_2.Text = "0";
                    this._txt_Inventoried_Speed_2.Foreground = Brushes.LightGray;
                    this._txt_Inventoried_Speed_3.Text = "0";
                    this._txt_Inventoried_Speed_3.Foreground = Brushes.LightGray;
                    this._txt_Inventoried_Speed_4.Text = "0";
                    this._txt_Inventoried_Speed_4.Foreground = Brushes.LightGray;
                    this._txt_Inventoried_Speed_5.Text = "0";
                    this._txt_Inventoried_Speed_5.Foreground = Brushes.LightGray;
                    this._txt_Inventoried_Speed_6.Text = "0";
                    this._txt_Inventoried_Speed_6.Foreground = Brushes.LightGray;

                    // clear total tag
                    this._txt_Inventoried_TotalTag_1.Text = "0";
                    this._txt_Inventoried_TotalTag_1.Foreground = Brushes.LightGray;
                    this._txt_Inventoried_TotalTag_2.Text = "0";
                    this._txt_Inventoried_TotalTag_2.Foreground = Brushes.LightGray;
                    this._txt_Inventoried_TotalTag_3.Text = "0";
                    this._txt_Inventoried_TotalTag_3.Foreground = Brushes.LightGray;
                    this._txt_Inventoried_TotalTag_4.Text = "0";
                    this._txt_Inventoried_TotalTag_4.Foreground = Brushes.LightGray;
                    this._txt_Inventoried_TotalTag_5.Text = "0";
                    this._txt_Inventoried_TotalTag_5.Foreground = Brushes.LightGray;
                    this._txt_Inventoried_TotalTag_6.Text = "0";
                    this._txt_Inventoried_TotalTag_6.Foreground = Brushes.LightGray;
                    this._txt_Inventoried_TotalTag_7.Text = "0";
                    this._txt_Inventoried_TotalTag_7.Foreground = Brushes.LightGray;
                    this._txt_Inventoried_TotalTag_8.Text = "0";
                    this._txt_Inventoried_TotalTag_8.Foreground = Brushes.LightGray;

                    // clear duration
                    this._txt_Inventoried_Duration_1.Text = "0";
                    this._txt_Inventoried_Duration_1.Foreground = Brushes.LightGray;
                    this._txt_Inventoried_Duration_2.Text = "0";
                    this._txt_Inventoried_Duration_2.Foreground = Brushes.LightGray;
                    this._txt_Inventoried_Duration_3.Text = "0";
                    this._txt_Inventoried_Duration_3.Foreground = Brushes.LightGray;
                    this._txt_Inventoried_Duration_4.Text = "0";
                    this._txt_Inventoried_Duration_4.Foreground = Brushes.LightGray;
                    this._txt_Inventoried_Duration_5.Text = "0";
                    this._txt_Inventoried_Duration_5.Foreground = Brushes.LightGray;
                    this._txt_Inventoried_Duration_6.Text = "0";
                    this._txt_Inventoried_Duration_6.Foreground = Brushes.LightGray;
                    this._txt_Inventoried_Duration_7.Text = "0";
                    this._txt_Inventoried_Duration_7.Foreground = Brushes.LightGray;
                    this._txt_Inventoried_Duration_8.Text = "0";
                    this._txt_Inventoried_Duration_8.Foreground = Brushes.LightGray;
                }));
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Update tag count on Inventory Tab
        /// </summary>
        private void UpdateInventoryTag()
        {
            // Must run on the UI thread; UpdateInventory and the NFC handler call it inside
            // Dispatcher.BeginInvoke.
            try
            {
                string tagString = String.Empty;
                byte[] tag = null;

                // The boxes are blanked first; every box is rewritten below, so the blanking only
                // remains visible if an exception stops the method.
                this._txt_Inventoried_Tag_1.Text = string.Empty;
                this._txt_Inventoried_Tag_2.Text = string.Empty;
                this._txt_Inventoried_Tag_3.Text = string.Empty;
                this._txt_Inventoried_Tag_4.Text = string.Empty;
                this._txt_Inventoried_Tag_5.Text = string.Empty;
                this._txt_Inventoried_Tag_6.Text = string.Empty;
                this._txt_Inventoried_Tag_7.Text = string.Empty;
                this._txt_Inventoried_Tag_8.Text = string.Empty;

                // The count's decimal string is reversed so index 0 is the ones digit: 1234
                // becomes "4321", giving Tag_1 = 4, Tag_2 = 3, Tag_3 = 2, Tag_4 = 1 and grey zeros
                // in Tag_5..Tag_8. Reversing UTF-8 bytes works because the digits are single-byte
                // characters.
                tag = Encoding.UTF8.GetBytes(this._inventoryTagHex.GetUniqueTagCount().ToString());
                Array.Reverse(tag);
                tagString = Encoding.UTF8.GetString(tag);

                if (!string.IsNullOrEmpty(tagString))
                {
                    // Boxes are filled from the highest digit down; a count with more than 8
                    // digits shows only its lowest 8.
                    if (tagString.Length >= 8)
                    {
                        this._txt_Inventoried_Tag_8.Text = tagString.Substring(7, 1);
                        this._txt_Inventoried_Tag_8.Foreground = Brushes.DarkBlue;
                    }
                    else
                    {
                        this._txt_Inventoried_Tag_8.Text = "0";
                        this._txt_Inventoried_Tag_8.Foreground = Brushes.LightGray;
                    }

                    if (tagString.Length >= 7)
                    {
                        this._txt_Inventoried_Tag_7.Text = tagString.Substring(6, 1);
                        this._txt_Inventoried_Tag_7.Foreground = Brushes.DarkBlue;
                    }
                    else
                    {
                        this._txt_Inventoried_Tag_7.Text = "0";
                        this._txt_Inventoried_Tag_7.Foreground = Brushes.LightGray;
                    }

                    if (tagString.Length >= 6)
                    {
                        this._txt_Inventoried_Tag_6.Text = tagString.Substring(5, 1);
                        this._txt_Inventoried_Tag_6.Foreground = Brushes.DarkBlue;
                    }
                    else
                    {
                        this._txt_Inventoried_Tag_6.Text = "0";
                        this._txt_Inventoried_Tag_6.Foreground = Brushes.LightGray;
                    }

                    if (tagString.Length >= 5)
                    {
                        this._txt_Inventoried_Tag_5.Text = tagString.Substring(4, 1);
                        this._txt_Inventoried_Tag_5.Foreground = Brushes.DarkBlue;
                    }
                    else
                    {
                        this._txt_Inventoried_Tag_5.Text = "0";
                        this._txt_Inventoried_Tag_5.Foreground = Brushes.LightGray;
                    }

                    if (tagString.Length >= 4)
                    {
                        this._txt_Inventoried_Tag_4.Text = tagString.Substring(3, 1);
                        this._txt_Inventoried_Tag_4.Foreground = Brushes.DarkBlue;
                    }
                    else
                    {
                        this._txt_Inventoried_Tag_4.Text = "0";
                        this._txt_Inventoried_Tag_4.Foreground = Brushes.LightGray;
                    }

                    if (tagString.Length >= 3)
                    {
                        this._txt_Inventoried_Tag_3.Text = tagString.Substring(2, 1);
                        this._txt_Inventoried_Tag_3.Foreground = Brushes.DarkBlue;
                    }
                    else
                    {
                        this._txt_Inventoried_Tag_3.Text = "0";
                        this._txt_Inventoried_Tag_3.Foreground = Brushes.LightGray;
                    }

                    if (tagString.Length >= 2)
                    {
                        this._txt_Inventoried_Tag_2.Text = tagString.Substring(1, 1);
                        this._txt_Inventoried_Tag_2.Foreground = Brushes.DarkBlue;
                    }
                    else
                    {
                        this._txt_Inventoried_Tag_2.Text = "0";
                        this._txt_Inventoried_Tag_2.Foreground = Brushes.LightGray;
                    }

                    if (tagString.Length >= 1)
                    {
                        this._txt_Inventoried_Tag_1.Text = tagString.Substring(0, 1);
                        this._txt_Inventoried_Tag_1.Foreground = Brushes.DarkBlue;
                    }
                    else
                    {
                        this._txt_Inventoried_Tag_1.Text = "0";
                        this._txt_Inventoried_Tag_1.Foreground = Brushes.LightGray;
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Update speed(tags/sec) on Inventory Tab
        /// </summary>
        private void UpdateInventorySpeed()
        {
            // Must run on the UI thread like the other digit updaters; the speed uses six boxes
            // and keeps one decimal place.
            try
            {
                string speedString = String.Empty;
                byte[] speed = null;

                this._txt_Inventoried_Speed_1.Text = String.Empty;
                this._txt_Inventoried_Speed_2.Text = String.Empty;
                this._txt_Inventoried_Speed_3.Text = String.Empty;
                this._txt_Inventoried_Speed_4.Text = String.Empty;
                this._txt_Inventoried_Speed_5.Text = String.Empty;
                this._txt_Inventoried_Speed_6.Text = String.Empty;

                // ToString("0.0") keeps one decimal with the current culture's separator, and the
                // separator takes a box of its own: 12.5 reverses to "5.21", so Speed_1 = 5,
                // Speed_2 = the separator, Speed_3 = 2, Speed_4 = 1, and Speed_5 and Speed_6 show
                // grey zeros.
                speed = Encoding.UTF8.GetBytes(this._inventoryTagHex.GetSpeed().ToString("0.0"));
                Array.Reverse(speed);
                speedString = Encoding.UTF8.GetString(speed);

                if (!string.IsNullOrEmpty(speedString))
                {
                    // A speed needing more than six characters, 10000.0 or above, loses its
                    // highest digits.
                    if (speedString.Length >= 6)
                    {
                        this._txt_Inventoried_Speed_6.Text = speedString.Substring(5, 1);
                        this._txt_Inventoried_Speed_6.Foreground = Brushes.DarkCyan;
                    }
                    else
                    {
                        this._txt_Inventoried_Speed_6.Text = "0";
                        this._txt_Inventoried_Speed_6.Foreground = Brushes.LightGray;
                    }

                    if (speedString.Length >= 5)
                    {
                        this._txt_Inventoried_Speed_5.Text = speedString.Substring(4, 1);
                        this._txt_Inventoried_Speed_5.Foreground = Brushes.DarkCyan;
                    }
                    else
                    {
                        this._txt_Inventoried_Speed_5.Text = "0";
                        this._txt_Inventoried_Speed_5.Foreground = Brushes.LightGray;
                    }

                    if (speedString.Length >= 4)
                    {
                        this._txt_Inventoried_Speed_4.Text = speedString.Substring(3, 1);
                        this._txt_Inventoried_Speed_4.Foreground = Brushes.DarkCyan;
                    }
                    else
                    {
                        this._txt_Inventoried_Speed_4.Text = "0";
                        this._txt_Inventoried_Speed_4.Foreground = Brushes.LightGray;
                    }

                    if (speedString.Length >= 3)
                    {
                        this._txt_Inventoried_Speed_3.Text = speedString.Substring(2, 1);
                        this._txt_Inventoried_Speed_3.Foreground = Brushes.DarkCyan;
                    }
                    else
                    {
                        this._txt_Inventoried_Speed_3.Text = "0";
                        this._txt_Inventoried_Speed_3.Foreground = Brushes.LightGray;
                    }

                    if (speedString.Length >= 2)
                    {
                        this._txt_Inventoried_Speed_2.Text = speedString.Substring(1, 1);
                        this._txt_Inventoried_Speed_2.Foreground = Brushes.DarkCyan;
                    }
                    else
                    {
                        this._txt_Inventoried_Speed_2.Text = "0";
                        this._txt_Inventoried_Speed_2.Foreground = Brushes.LightGray;
                    }

                    if (speedString.Length >= 1)
                    {
                        this._txt_Inventoried_Speed_1.Text = speedString.Substring(0, 1);
                        this._txt_Inventoried_Speed_1.Foreground = Brushes.DarkCyan;
                    }
                    else
                    {
                        this._txt_Inventoried_Speed_1.Text = "0";
                        this._txt_Inventoried_Speed_1.Foreground = Brushes.LightGray;
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Update inventory duration on Inventory Tab
        /// </summary>
        private void UpdateInventoryDuration()
        {
            // Shows the hex inventory's total time over eight reversed digit boxes in the same way
            // as the tag count; GetTotalTime's value is shown as it is returned.
            try
            {
                string durationString = String.Empty;
                byte[] duration = null;

                this._txt_Inventoried_Duration_1.Text = string.Empty;
                this._txt_Inventoried_Duration_2.Text = string.Empty;
                this._txt_Inventoried_Duration_3.Text = string.Empty;
                this._txt_Inventoried_Duration_4.Text = string.Empty;
                this._txt_Inventoried_Duration_5.Text = string.Empty;
                this._txt_Inventoried_Duration_6.Text = string.Empty;
                this._txt_Inventoried_Duration_7.Text = string.Empty;
                this._txt_Inventoried_Duration_8.Text = string.Empty;

                // E.g. a total of 5230 reverses to "0325": Duration_1 = 0, Duration_2 = 3,
                // Duration_3 = 2, Duration_4 = 5, and the rest show grey zeros.
                duration = Encoding.UTF8.GetBytes(this._inventoryTagHex.GetTotalTime().ToString());
                Array.Reverse(duration);
                durationString = Encoding.UTF8.GetString(duration);

                if (!string.IsNullOrEmpty(durationString))
                {
                    if (durationString.Length >= 8)
                    {
                        this._txt_Inventoried_Duration_8.Text = durationString.Substring(7, 1);
                        this._txt_Inventoried_Duration_8.Foreground = Brushes.SteelBlue;
                    }
                    else
                    {
                        this._txt_Inventoried_Duration_8.Text = "0";
                        this._txt_Inventoried_Duration_8.Foreground = Brushes.LightGray;
                    }

                    if (durationString.Length >= 7)
                    {
                        this._txt_Inventoried_Duration_7.Text = durationString.Substring(6, 1);
                        this._txt_Inventoried_Duration_7.Foreground = Brushes.SteelBlue;
                    }
                    else
                    {
                        this._txt_Inventoried_Duration_7.Text = "0";
                        this._txt_Inventoried_Duration_7.Foreground = Brushes.LightGray;
                    }

                    if (durationString.Length >= 6)
                    {
                        this._txt_Inventoried_Duration_6.Text = durationString.Substring(5, 1);
                        this._txt_Inventoried_Duration_6.Foreground = Brushes.SteelBlue;
                    }
                    else
                    {
                        this._txt_Inventoried_Duration_6.Text = "0";
                        this._txt_Inventoried_Duration_6.Foreground = Brushes.LightGray;
                    }

                    if (durationString.Length >= 5)
                    {
                        this._txt_Inventoried_Duration_5.Text = durationString.Substring(4, 1);
                        this._txt_Inventoried_Duration_5.Foreground = Brushes.SteelBlue;
                    }
                    else
                    {
                        this._txt_Inventoried_Duration_5.Text = "0";
                        this._txt_Inventoried_Duration_5.Foreground = Brushes.LightGray;
                    }

                    if (durationString.Length >= 4)
                    {
                        this._txt_Inventoried_Duration_4.Text = durationString.Substring(3, 1);
                        this._txt_Inventoried_Duration_4.Foreground = Brushes.SteelBlue;
                    }
                    else
                    {
                        this._txt_Inventoried_Duration_4.Text = "0";
                        this._txt_Inventoried_Duration_4.Foreground = Brushes.LightGray;
                    }

                    if (durationString.Length >= 3)
                    {
                        this._txt_Inventoried_Duration_3.Text = durationString.Substring(2, 1);
                        this._txt_Inventoried_Duration_3.Foreground = Brushes.SteelBlue;
                    }
                    else
                    {
                        this._txt_Inventoried_Duration_3.Text = "0";
                        this._txt_Inventoried_Duration_3.Foreground = Brushes.LightGray;
                    }

                    if (durationString.Length >= 2)
                    {
                        this._txt_Inventoried_Duration_2.Text = durationString.Substring(1, 1);
                        this._txt_Inventoried_Duration_2.Foreground = Brushes.SteelBlue;
                    }
                    else
                    {
                        this._txt_Inventoried_Duration_2.Text = "0";
                        this._txt_Inventoried_Duration_2.Foreground = Brushes.LightGray;
                    }

                    if (durationString.Length >= 1)
                    {
                        this._txt_Inventoried_Duration_1.Text = durationString.Substring(0, 1);
                        this._txt_Inventoried_Duration_1.Foreground = Brushes.SteelBlue;
                    }
                    else
                    {
                        this._txt_Inventoried_Duration_1.Text = "0";
                        this._txt_Inventoried_Duration_1.Foreground = Brushes.LightGray;
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Update total tag on Inventory Tab
        /// </summary>
        private void UpdateInventoryTotalTag()
        {
            // Same digit scheme for GetTotalTagCount, which is separate from the unique count
            // shown by UpdateInventoryTag; digits past the eighth are not shown.
            try
            {
                string totalTagString = String.Empty;
                byte[] totalTag = null;

                this._txt_Inventoried_TotalTag_1.Text = string.Empty;
                this._txt_Inventoried_TotalTag_2.Text = string.Empty;
                this._txt_Inventoried_TotalTag_3.Text = string.Empty;
                this._txt_Inventoried_TotalTag_4.Text = string.Empty;
                this._txt_Inventoried_TotalTag_5.Text = string.Empty;
                this._txt_Inventoried_TotalTag_6.Text = string.Empty;
                this._txt_Inventoried_TotalTag_7.Text = string.Empty;
                this._txt_Inventoried_TotalTag_8.Text = string.Empty;

                // E.g. 907 becomes "709": TotalTag_1 = 7, TotalTag_2 = 0 in the active colour
                // because it is a real digit, TotalTag_3 = 9, and the padding boxes show grey
                // zeros.
                totalTag = Encoding.UTF8.GetBytes(this._inventoryTagHex.GetTotalTagCount().ToString());
                Array.Reverse(totalTag);
                totalTagString = Encoding.UTF8.GetString(totalTag);

                if (!string.IsNullOrEmpty(totalTagString))
                {
                    if (totalTagString.Length >= 8)
                    {
                        this._txt_Inventoried_TotalTag_8.Text = totalTagString.Substring(7, 1);
                        this._txt_Inventoried_TotalTag_8.Foreground = Brushes.SteelBlue;
                    }
                    else
                    {
                        this._txt_Inventoried_TotalTag_8.Text = "0";
                        this._txt_Inventoried_TotalTag_8.Foreground = Brushes.LightGray;
                    }

                    if (totalTagString.Length >= 7)
                    {
                        this._txt_Inventoried_TotalTag_7.Text = totalTagString.Substring(6, 1);
                        this._txt_Inventoried_TotalTag_7.Foreground = Brushes.SteelBlue;
                    }
                    else
                    {
                        this._txt_Inventoried_TotalTag_7.Text = "0";
                        this._txt_Inventoried_TotalTag_7.Foreground = Brushes.LightGray;
                    }

                    if (totalTagString.Length >= 6)
                    {
                        this._txt_Inventoried_TotalTag_6.Text = totalTagString.Substring(5, 1);
                        this._txt_Inventoried_TotalTag_6.Foreground = Brushes.SteelBlue;
                    }
                    else
                    {
                        this._txt_Inventoried_TotalTag_6.Text = "0";
                        this._txt_Inventoried_TotalTag_6.Foreground = Brushes.LightGray;
                    }

                    if (totalTagString.Length >= 5)
                    {
                        this._txt_Inventoried_TotalTag_5.Text = totalTagString.Substring(4, 1);
                        this._txt_Inventoried_TotalTag_5.Foreground = Brushes.SteelBlue;
                    }
                    else
                    {
                        this._txt_Inventoried_TotalTag_5.Text = "0";
                        this._txt_Inventoried_TotalTag_5.Foreground = Brushes.LightGray;
                    }

                    if (totalTagString.Length >= 4)
                    {
                        this._txt_Inventoried_TotalTag_4.Text = totalTagString.Substring(3, 1);
                        this._txt_Inventoried_TotalTag_4.Foreground = Brushes.SteelBlue;
                    }
                    else
                    {
                        this._txt_Inventoried_TotalTag_4.Text = "0";
                        this._txt_Inventoried_TotalTag_4.Foreground = Brushes.LightGray;
                    }

                    if (totalTagString.Length >= 3)
                    {
                        this._txt_Inventoried_TotalTag_3.Text = totalTagString.Substring(2, 1);
                        this._txt_Inventoried_TotalTag_3.Foreground = Brushes.SteelBlue;
                    }
                    else
                    {
                        this._txt_Inventoried_TotalTag_3.Text = "0";
                        this._txt_Inventoried_TotalTag_3.Foreground = Brushes.LightGray;
                    }

                    if (totalTagString.Length >= 2)
                    {
                        this._txt_Inventoried_TotalTag_2.Text = totalTagString.Substring(1, 1);
                        this._txt_Inventoried_TotalTag_2.Foreground = Brushes.SteelBlue;
                    }
                    else
                    {
                        this._txt_Inventoried_TotalTag_2.Text = "0";
                        this._txt_Inventoried_TotalTag_2.Foreground = Brushes.LightGray;
                    }

                    if (totalTagString.Length >= 1)
                    {

                        this._txt_Inventoried_TotalTag_1.Text = totalTagString.Substring(0, 1);
                        this._txt_Inventoried_TotalTag_1.Foreground = Brushes.SteelBlue;
                    }
                    else
                    {
                        this._txt_Inventoried_TotalTag_1.Text = "0";
                        this._txt_Inventoried_TotalTag_1.Foreground = Brushes.LightGray;
                    }
                }

            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        #region Settings Tab
        /// <summary>
        /// Refreshes the settings tab from the reader when that tab gains focus.
        /// </summary>
        private void GetSettings()
        {
            this.GetUHFConfiguration();
            this.GetApplicationConfiguration();
        }

        /// <summary>
        /// Reads every UHF setting into the cached fields when connected, or resets them to their
        /// not-loaded values when not, then pushes the cache into the settings controls, so the
        /// controls show either the reader's state or blanks.
        /// </summary>
        private void GetUHFConfiguration()
        {
            try
            {
                // _kdcReader must be non-null; _tabSettings_GotFocus checks that before calling
                // GetSettings.
                if (this._kdcReader.IsConnected() == true)
                {
                    this._uhfPowerLevel = (int)this._kdcReader.GetUHFPowerLevel();
                    this._uhfReadTagMode = (int)this._kdcReader.GetUHFReadTagMode();
                    this._uhfReadMode = (int)this._kdcReader.GetUHFReadMode();
                    this._uhfDataFormat = (int)this._kdcReader.GetUHFDataFormat();
                    this._uhfDataType = (int)this._kdcReader.GetUHFDataType();
                    this._uhfRegion = (int)this._kdcReader.GetUHFRegion();
                    this._uhfReadingTimeout = this._kdcReader.GetUHFReadingTimeout();
                    this._uhfBeepCount = this._kdcReader.GetUHFBeepCount();
                    this._uhfPower = this._kdcReader.IsUHFPowerEnabled();
                    this._uhfSmartHopping = this._kdcReader.IsUHFSmartHoppingEnabled();
                    this._uhfDuplicateCheck = this._kdcReader.IsUHFDuplicateCheckEnabled();
                    this._uhfStopActiveRead = this._kdcReader.IsUHFStopActiveReadEnabled();
                    this._uhfStoreRFIDData = this._kdcReader.IsUHFStoreDataEnabled();
                    // The charging option is not read from the reader and always shows unchecked
                    // after a refresh.
                    this._uhfChargingPhone = false;
                }
                else
                {
                    this._uhfPowerLevel = -1;
                    this._uhfReadTagMode = -1;
                    this._uhfReadMode = -1;
                    this._uhfDataFormat = -1;
                    this._uhfDataType = -1;
                    this._uhfRegion = -1;
                    this._uhfReadingTimeout = 0;
                    this._uhfBeepCount = -1;
                    this._uhfPower = false;
                    this._uhfSmartHopping = false;
                    this._uhfDuplicateCheck = false;
                    this._uhfStopActiveRead = false;
                    this._uhfStoreRFIDData = false;
                    this._uhfChargingPhone = false;
                }

                // The combo is cleared first so a not-loaded power level (-1) leaves nothing
                // selected instead of the previous choice.
                this._comboBox_UHFConfiguration_UHFPower_Level.SelectedIndex = -1;
                if (this._uhfPowerLevel > -1)
                {
                    this._comboBox_UHFConfiguration_UHFPower_Level.SelectedIndex = this._uhfPowerLevel;
                }

                // With the mode at -1 every comparison is false, so no radio in the group stays
                // checked.
                this._radioBtn_UHFConfiguration_UHFReadTagMode_SingleRead.IsChecked = (this._uhfReadTagMode == (int)UHFReadTagMode.SINGLE ? true : false);
                this._radioBtn_UHFConfiguration_UHFReadTagMode_MultipleRead.IsChecked = (this._uhfReadTagMode == (int)UHFReadTagMode.MULTIPLE ? true : false);
                this._radioBtn_UHFConfiguration_UHFReadTagMode_ActiveRead.IsChecked = (this._uhfReadTagMode == (int)UHFReadTagMode.ACTIVE ? true : false);

                // Read mode 0 checks RFID and 1 checks Barcode; any other value checks neither.
                this._radioBtn_UHFConfiguration_UHFReadMode_RFID.IsChecked = (this._uhfReadMode == 0 ? true : false);
                this._radioBtn_UHFConfiguration_UHFReadMode_Barcode.IsChecked = (this._uhfReadMode == 1 ? true : false);
                this._radioBtn_UHFConfiguration_UHFDataFormat_Binary.IsChecked = (this._uhfDataFormat == (int)UHFDataFormat.BINARY ? true : false);
                this._radioBtn_UHFConfiguration_UHFDataFormat_HexDecimal.IsChecked = (this._uhfDataFormat == (int)UHFDataFormat.HEX_DECIMAL ? true : false);

                this._radioBtn_UHFConfiguration_UHFDataType_EPC.IsChecked = (this._uhfDataType == (int)UHFDataType.EPC ? true : false);
                this._radioBtn_UHFConfiguration_UHFDataType_PCandEPC.IsChecked = (this._uhfDataType == (int)UHFDataType.PC_EPC ? true : false);
                this._radioBtn_UHFConfiguration_UHFDataType_RSSI_EPC.IsChecked = (this._uhfDataType == (int)UHFDataType.RSSI_EPC ? true : false);
                this._radioBtn_UHFConfiguration_UHFDataType_RSSI_PCandEPC.IsChecked = (this._uhfDataType == (int)UHFDataType.RSSI_PC_EPC ? true : false);

                // Regions 1..4 map to US, KR, JP and EU; SetUHFConfiguration uses the same numbers
                // and falls back to 1.
                this._radioBtn_UHFConfiguration_UHFRegion_US.IsChecked = (this._uhfRegion == 1 ? true : false);
                this._radioBtn_UHFConfiguration_UHFRegion_KR.IsChecked = (this._uhfRegion == 2 ? true : false);
                this._radioBtn_UHFConfiguration_UHFRegion_JP.IsChecked = (this._uhfRegion == 3 ? true : false);
                this._radioBtn_UHFConfiguration_UHFRegion_EU.IsChecked = (this._uhfRegion == 4 ? true : false);

                // A negative timeout is cached and shown as 0.
                if (this._uhfReadingTimeout < 0)
                {
                    this._uhfReadingTimeout = 0;
                }
                this._txt_UHFConfiguration_UHFReadingTimeout.Text = this._uhfReadingTimeout.ToString();

                // Left blank when the beep count is not loaded (-1).
                this._txt_UHFConfiguration_UHFBeepCount.Text = string.Empty;
                if (this._uhfBeepCount > -1)
                {
                    this._txt_UHFConfiguration_UHFBeepCount.Text = this._uhfBeepCount.ToString();
                }

                this._chkBox_UHFConfiguration_UHFPower_Enable.IsChecked = this._uhfPower;
                this._chkBox_UHFConfiguration_SmartHopping_Enable.IsChecked = this._uhfSmartHopping;
                this._chkBox_UHFConfiguration_DuplicateCheck_Enable.IsChecked = this._uhfDuplicateCheck;
                this._chkBox_UHFConfiguration_StopActiveRead.IsChecked = this._uhfStopActiveRead;
                this._chkBox_UHFConfiguration_StoreRFIDData.IsChecked = this._uhfStoreRFIDData;
                this._chkBox_UHFConfiguration_ChargingPhone.IsChecked = this._uhfChargingPhone;
            }
            catch (Exception ex)
            {
            }
        }

        private void GetApplicationConfiguration()
        {

        }

        /// <summary>
        /// Copies the settings controls into the cached fields, with fallbacks for any group left
        /// unchecked, and sends each value to the reader in turn; it runs on the UI thread from the
        /// Set button, and a throw part way leaves the earlier settings sent and the later ones
        /// not.
        /// </summary>
        private void SetUHFConfiguration()
        {
            try
            {
                if (this._kdcReader.IsConnected() == true)
                {
                    // No selection sends index 0, which is 18 dBm.
                    this._uhfPowerLevel = (this._comboBox_UHFConfiguration_UHFPower_Level.SelectedIndex > -1 ? this._comboBox_UHFConfiguration_UHFPower_Level.SelectedIndex : 0);
                    // Unchecked groups fall back to SINGLE, RFID (0), HEX_DECIMAL, EPC and US (1).
                    this._uhfReadTagMode = (this._radioBtn_UHFConfiguration_UHFReadTagMode_SingleRead.IsChecked.Value == true ? (int)UHFReadTagMode.SINGLE :
                                           this._radioBtn_UHFConfiguration_UHFReadTagMode_MultipleRead.IsChecked.Value == true ? (int)UHFReadTagMode.MULTIPLE :
                                           this._radioBtn_UHFConfiguration_UHFReadTagMode_ActiveRead.IsChecked.Value == true ? (int)UHFReadTagMode.ACTIVE :
                                           (int)UHFReadTagMode.SINGLE);
                    this._uhfReadMode = (this._radioBtn_UHFConfiguration_UHFReadMode_RFID.IsChecked.Value == true ? 0 :
                                        this._radioBtn_UHFConfiguration_UHFReadMode_Barcode.IsChecked.Value == true ? 1 :
                                        0);
                    this._uhfDataFormat = (this._radioBtn_UHFConfiguration_UHFDataFormat_Binary.IsChecked.Value == true ? (int)UHFDataFormat.BINARY :
                                          this._radioBtn_UHFConfiguration_UHFDataFormat_HexDecimal.IsChecked.Value == true ? (int)UHFDataFormat.HEX_DECIMAL :
                                          (int)UHFDataFormat.HEX_DECIMAL);
                    this._uhfDataType = (this._radioBtn_UHFConfiguration_UHFDataType_EPC.IsChecked.Value == true ? (int)UHFDataType.EPC :
                                        this._radioBtn_UHFConfiguration_UHFDataType_PCandEPC.IsChecked.Value == true ? (int)UHFDataType.PC_EPC :
                                        this._radioBtn_UHFConfiguration_UHFDataType_RSSI_EPC.IsChecked.Value == true ? (int)UHFDataType.RSSI_EPC :
                                        this._radioBtn_UHFConfiguration_UHFDataType_RSSI_PCandEPC.IsChecked.Value == true ? (int)UHFDataType.RSSI_PC_EPC :
                                        (int)UHFDataType.EPC);
                    this._uhfRegion = (this._radioBtn_UHFConfiguration_UHFRegion_US.IsChecked.Value == true ? 1 :
                                      this._radioBtn_UHFConfiguration_UHFRegion_KR.IsChecked.Value == true ? 2 :
                                      this._radioBtn_UHFConfiguration_UHFRegion_JP.IsChecked.Value == true ? 3 :
                                      this._radioBtn_UHFConfiguration_UHFRegion_EU.IsChecked.Value == true ? 4 :
                                      1);

                    // TryParse writes 0 into the field on failure, so an empty or non-numeric box
                    // sends 0; an empty beep count becomes 0 rather than staying -1.
                    int.TryParse(this._txt_UHFConfiguration_UHFReadingTimeout.Text, out this._uhfReadingTimeout);
                    int.TryParse(this._txt_UHFConfiguration_UHFBeepCount.Text, out this._uhfBeepCount);

                    this._uhfPower = this._chkBox_UHFConfiguration_UHFPower_Enable.IsChecked.Value;
                    this._uhfSmartHopping = this._chkBox_UHFConfiguration_SmartHopping_Enable.IsChecked.Value;
                    this._uhfDuplicateCheck = this._chkBox_UHFConfiguration_DuplicateCheck_Enable.IsChecked.Value;
                    this._uhfStopActiveRead = this._chkBox_UHFConfiguration_StopActiveRead.IsChecked.Value;
                    this._uhfStoreRFIDData = this._chkBox_UHFConfiguration_StoreRFIDData.IsChecked.Value;
                    this._uhfChargingPhone = this._chkBox_UHFConfiguration_ChargingPhone.IsChecked.Value;

                    // Each setter is a separate reader call; the cached fields already hold the
                    // new values even if one of these calls fails.
                    this._kdcReader.SetUHFPowerLevel((UHFPowerLevel)this._uhfPowerLevel);
                    this._kdcReader.SetUHFReadTagMode((UHFReadTagMode)this._uhfReadTagMode);
                    this._kdcReader.SetUHFReadMode((UHFReadMode)this._uhfReadMode);
                    this._kdcReader.SetUHFDataFormat((UHFDataFormat)this._uhfDataFormat);
                    this._kdcReader.SetUHFDataType((UHFDataType)this._uhfDataType);
                    this._kdcReader.SetUHFRegion((UHFRegion)this._uhfRegion);
                    this._kdcReader.SetUHFReadingTimeout(this._uhfReadingTimeout);
                    this._kdcReader.SetUHFBeepCount(this._uhfBeepCount);
                    this._kdcReader.EnableUHFPower(this._uhfPower);
                    this._kdcReader.EnableUHFSmartHopping(this._uhfSmartHopping);
                    this._kdcReader.EnableUHFDuplicateCheck(this._uhfDuplicateCheck);
                    this._kdcReader.EnableUHFStopActiveRead(this._uhfStopActiveRead);
                    this._kdcReader.EnableUHFStoreData(this._uhfStoreRFIDData);
                }
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        #region KDC Info Tab
        /// <summary>
        /// Shows the identity values cached by OpenPort and reads the two battery levels fresh;
        /// when disconnected every box is cleared. _kdcReader must be non-null, which the info tab
        /// handler checks, and with no try/catch here a reader exception propagates into that focus
        /// handler.
        /// </summary>
        private void GetKDCInfo()
        {
            if (this._kdcReader.IsConnected() == true)
            {
                this._txt_KDCInfo_SerialNumber.Text = this._serialNumber;
                this._txt_KDCInfo_FirmwareVersion.Text = this._firmwareVersion + " " + this._buildVersion;
                this._txt_KDCInfo_BluetoothMACAddress.Text = this._bluetoothMACAddress;
                this._txt_KDCInfo_BluetoothFirmwareVersion.Text = this._bluetoothFirmwareVersion;
                this._txt_KDCInfo_MemoryStatus.Text = this._memoryLeftKB.ToString() + " KB left";

                this._batteryLevel = this._kdcReader.GetBatteryLevel();
                this._extBatteryLevel = this._kdcReader.GetExtendedBatteryLevel();
                // E.g. levels 80 and 0 show as "KDC: 80% / Ext: 0% left".
                this._txt_KDCInfo_BatteryCapacity.Text = String.Format("KDC: {0}% / Ext: {1}% left", this._batteryLevel, this._extBatteryLevel);
            }
            else
            {
                this._txt_KDCInfo_SerialNumber.Text = string.Empty;
                this._txt_KDCInfo_FirmwareVersion.Text = string.Empty;
                this._txt_KDCInfo_BluetoothMACAddress.Text = string.Empty;
                this._txt_KDCInfo_BluetoothFirmwareVersion.Text = string.Empty;
                this._txt_KDCInfo_MemoryStatus.Text = string.Empty;
                this._txt_KDCInfo_BatteryCapacity.Text = string.Empty;
            }
        }
        #endregion

        #region Connect, Disconnect and Change Config

        /// <summary>
        /// Open
        /// </summary>
        /// <param name="comPort"> COM Port Name </param>
        private void OpenPort(string comPort)
        {
            // Runs on a thread-pool task; the flag makes a second Open or Close return at once
            // while one is running, and it is cleared after the catch so a throw does not leave it
            // set.
            if (this._connectionInProgress == true)
            {
                return;
            }

            try
            {
                bool conStatus = false;
                string message = string.Empty;
                SolidColorBrush fontColor = Brushes.Blue;

                this._connectionInProgress = true;

                // Connect runs on this task rather than the UI thread, so the queued
                // "connecting..." text can appear while the port opens.
                this.Dispatcher.BeginInvoke(new Action(() => // for better visual representation
                {
                    this._txtConnectionStatus.Text = "connecting...";
                    this._txtConnectionStatus.Foreground = fontColor;
                }));

                this._kdcReader.Connect(comPort); // connect to the COM port
                if (this._kdcReader.IsConnected() == true)
                {
                    string kdcModelName = string.Empty;
                    conStatus = true;
                    this._serialNumber = this._kdcReader.GetSerialNumber();
                    // A serial number shorter than 10 characters is taken as a device that is not
                    // a KDC, and nothing more is read from it.
                    if (!String.IsNullOrEmpty(this._serialNumber) && this._serialNumber.Length >= 10)
                    {
                        this._firmwareVersion = this._kdcReader.GetFirmwareVersion();
                        this._buildVersion = this._kdcReader.GetFirmwareBuildVersion();
                        this._bluetoothMACAddress = _kdcReader.GetBluetoothMACAddress();
                        this._bluetoothFirmwareVersion = _kdcReader.GetBluetoothFirmwareVersion();
                        this._memoryLeftKB = this._kdcReader.GetMemoryLeft();
                        this._batteryLevel = this._kdcReader.GetBatteryLevel();
                        this._extBatteryLevel = this._kdcReader.GetExtendedBatteryLevel();
                        kdcModelName = this._kdcReader.GetKDCModelName();

                        if (!String.IsNullOrEmpty(kdcModelName) && kdcModelName.Length >= 6)
                        {
                            // The label uses the first 6 characters of the model name and the
                            // serial from its fifth character on: model ABCDEFGH with serial
                            // 0123456789 shows ABCDEF[456789] connected.
                            message = kdcModelName.Substring(0, 6) + "[" + this._serialNumber.Substring(4) + "] connected";
                            fontColor = Brushes.Green;
                        }
                        else
                        {
                            message = "KDC connected";
                            fontColor = Brushes.Orange;
                        }

                        // Read mode and data type are forced to NFC_RFID and PC_EPC on every
                        // connect and burst mode is enabled, all before the cached settings are
                        // read back below, so the cache reflects these values.
                        this._kdcReader.SetUHFReadMode(UHFReadMode.NFC_RFID); // set default value as default of nfc configuration
                        this._kdcReader.SetUHFDataType(UHFDataType.PC_EPC); // set PC + EPC as default of rfid scan configuration

                        // default uhf reader configurations
                        this._isBurstMode = true; // KT-45-UHF-World, KT-45-UHF, KT-45-UHF-R default is burst mode
                        this._kdcReader.EnableUHFBurstMode(this._isBurstMode); // KT-45-UHF-World, KT-45-UHF, KT-45-UHF-R default is burst mode

                        // These five cached values are what GetTagList, StartInventory and the
                        // data handlers use until the settings tab refreshes them.
                        this._uhfReadingTimeout = this._kdcReader.GetUHFReadingTimeout();
                        this._uhfReadTagMode = (int)this._kdcReader.GetUHFReadTagMode();
                        this._uhfDataType = (int)this._kdcReader.GetUHFDataType();
                        this._uhfDataFormat = (int)this._kdcReader.GetUHFDataFormat();
                        this._uhfReadMode = (int)this._kdcReader.GetUHFReadMode();

                        if (this._isBurstMode == false)
                        {
                            this._kdcReader.EnableUHFKeyEvent(true); // only continuous mode use the key event Start and Stop
                        }
                    }
                    else
                    {
                        message = "not a KDC device";
                        fontColor = Brushes.Orange;
                    }
                }
                else
                {
                    message = "connection failed";
                    fontColor = Brushes.Red;
                }

                // message and fontColor are captured after their final values are set. conStatus
                // is true whenever the port connected, including the not-a-KDC case, so the
                // buttons flip then too.
                this.Dispatcher.BeginInvoke(new Action(() => // for better visual representation
                {
                    this._txtConnectionStatus.Text = message;
                    this._txtConnectionStatus.Foreground = fontColor;

                    if (conStatus == true)
                    {
                        this._btn_ComPort_Open.IsEnabled = false;
                        this._btn_ComPort_Close.IsEnabled = true;
                    }
                }));
            }
            catch (Exception ex)
            {
            }

            this._connectionInProgress = false;
        }

        /// <summary>
        /// Close 
        /// </summary>
        private void ClosePort()
        {
            // Runs on a thread-pool task with the same in-progress guard as OpenPort; after a
            // confirmed disconnect the identity and battery caches are cleared. The status text
            // turns red in every case, and stays empty if the reader still reports connected.
            if (this._connectionInProgress == true)
            {
                return;
            }

            try
            {
                bool status = false;
                string message = string.Empty;

                this._connectionInProgress = true;

                this.Dispatcher.BeginInvoke(new Action(() => // for better visual representation
                {
                    this._txtConnectionStatus.Text = "disconnecting...";
                    this._txtConnectionStatus.Foreground = Brushes.Blue;
                }));

                this._kdcReader.Disconnect();
                if (this._kdcReader.IsConnected() == false)
                {
                    status = true;
                    message = "disconnected";

                    this._serialNumber = String.Empty;
                    this._firmwareVersion = String.Empty;
                    this._buildVersion = String.Empty;
                    this._applicationVersion = String.Empty;
                    this._bluetoothMACAddress = String.Empty;
                    this._bluetoothFirmwareVersion = String.Empty;
                    this._memoryLeftKB = 0;
                    this._batteryLevel = 0;
                    this._extBatteryLevel = 0;
                }

                this.Dispatcher.BeginInvoke(new Action(() => // for better visual representation
                {
                    this._txtConnectionStatus.Text = message;
                    this._txtConnectionStatus.Foreground = Brushes.Red;

                    if (status == true)
                    {
                        this._btn_ComPort_Open.IsEnabled = true;
                        this._btn_ComPort_Close.IsEnabled = false;
                    }
                }));


            }
            catch (Exception ex)
            {
            }

            this._connectionInProgress = false;
        }

        #endregion

        #region Notification Message
        /// <summary>
        /// Queues the notify label update on the dispatcher so any thread can call it; updates
        /// queued at the same priority run in the order queued, so the last message sent is the one
        /// left showing.
        /// </summary>
        private void SetNotification(string message, Brush foreGroundColor)
        {
            try
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this._lblNotify.Content = message;
                    this._lblNotify.Foreground = foreGroundColor;
                }));
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        #endregion

        #region Event
        #region Event Received From KDC
        /// <summary>
        /// Event which is fired when NFC/RFID tag data has arrived to KDC
        /// At this situation, we can know what kind data is occurred by calling args.getDataType()
        /// </summary>
        /// <param name="sender">class instance which has fired event</param>
        /// <param name="args">an instance object that has information about event(KDCNFCDataReceivedEventArgs)</param>
        private void KDCReader_NFCDataReceived(object sender, KDCNFCDataReceivedEventArgs args)
        {
            try
            {
                // Handles RFID data delivered through the NFC path: it strips an RSSI prefix when
                // the data type has one, splits PC from EPC by the cached data type and format,
                // and then updates both inventories and all digit displays on the UI thread.
                if (args != null && args.DataType == WedgeDataType.NFC && args.nfcTag == NFCTagType.RFID)
                {
                    string PC = String.Empty;
                    string EPC = String.Empty;
                    string rssi = String.Empty;
                    string rfidString = String.Empty;

                    if (args.kdcData.GetNFCTagType() == NFCTagType.RFID)
                    {
                        // The RSSI prefix is expected only for the RSSI data types, matched
                        // against the cached _uhfDataType; any other type keeps the whole string
                        // and uses RSSI 0.
                        if (this._uhfDataType == (int)UHFDataType.RSSI_EPC || this._uhfDataType == (int)UHFDataType.RSSI_PC_EPC)
                        {
                            int rssiValue = 0;
                            string data = string.Empty;

                            data = args.kdcData.GetNFCData();
                            if (this._uhfDataFormat == (int)UHFDataFormat.BINARY)
                            {
                                // In binary format the first two characters are one hex byte:
                                // "3F..." gives RSSI 63 and the data starts at index 2.
                                rssiValue = Convert.ToByte(data.Substring(0, 2), 16);
                                rfidString = data.Substring(2);
                            }
                            else
                            {
                                // In hex-decimal format the RSSI comes as two characters, each
                                // given as two hex digits of its character code; each code is
                                // turned back into its character and parsed as one hex digit.
                                // "3441..." gives '4' and 'A', so (4 << 4) | 10 = 74, and the data
                                // starts at index 4.
                                rssiValue = (Convert.ToByte(Encoding.UTF8.GetString(new byte[] { Convert.ToByte(data.Substring(0, 2), 16) }), 16) & 0xF) << 4
                                          | Convert.ToByte(Encoding.UTF8.GetString(new byte[] { Convert.ToByte(data.Substring(2, 2), 16) }), 16) & 0xF;

                                rfidString = data.Substring(4);
                            }
                            rssi = rssiValue.ToString();
                        }
                        else
                        {
                            rssi = "0";
                            rfidString = args.kdcData.GetNFCData(); 
                        }
                    }
                    else
                    {
                        rssi = "0";
                        rfidString = args.kdcData.GetNFCData();
                    }

                    // For the PC+EPC types the PC is the first 4 characters in binary format and
                    // the first 8 otherwise, and the rest is the EPC; a string shorter than that
                    // throws and the event is dropped by the catch.
                    if (this._uhfDataType == (int)UHFDataType.EPC || this._uhfDataType == (int)UHFDataType.RSSI_EPC)
                    {
                        EPC = rfidString;
                    }
                    else
                    {
                        if (this._uhfDataFormat == (int)UHFDataFormat.BINARY)
                        {
                            PC = rfidString.Substring(0, 4);
                            EPC = rfidString.Substring(4);
                        }
                        else
                        {
                            PC = rfidString.Substring(0, 8);
                            EPC = rfidString.Substring(8);
                        }
                    }

                    // The captured EPC, PC and RSSI strings are added on the UI thread, with the
                    // ASCII inventory receiving HexToAscii of the same strings; the grid is
                    // detached first and bound again to the list for the current display format.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this._dataGrid_Inventory.DataContext = null;

                        this._inventoryTagHex.AddTag(EPC, PC, rssi);
                        this._inventoryTagAscii.AddTag(HexToAscii(EPC), HexToAscii(PC), rssi);
                        this.UpdateInventoryTag();
                        this.UpdateInventorySpeed();
                        this.UpdateInventoryDuration();
                        this.UpdateInventoryTotalTag();

                        if (this._isAscii == false)
                        {
                            this._dataGrid_Inventory.DataContext = this._inventoryTagHex.tagList;
                        }
                        else
                        {
                            this._dataGrid_Inventory.DataContext = this._inventoryTagAscii.tagList;
                        }
                    }));
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Event which is fired when pressed key has arrived to KDC
        /// At this situation, we can know what kind data is occurred by calling args.getDataType()
        /// </summary>
        /// <param name="sender">class instance which has fired event</param>
        /// <param name="args">an instance object that has information about event(KDCKeyEventReceivedEventArgs)</param>
        private void KDCReader_KeyEventReceived(object sender, KDCKeyEventReceivedEventArgs args)
        {
            try
            {
                if (args != null)
                {
                    if (!string.IsNullOrEmpty(args.Data))
                    {
                        // The flag is set before the task starts because StartStopWatch loops only
                        // while it is true; UHF_STOP clears it and the loop ends within about one
                        // 50 ms pass. Any other key data is ignored.
                        if (args.Data.Equals("UHF_START"))
                        {
                            this._isStartReceived = true;
                            Task.Factory.StartNew(() => this.StartStopWatch());
                        }
                        else if (args.Data.Equals("UHF_STOP"))
                        {
                            this._isStartReceived = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Event which is fired when UHF tag data has arrived to KDC
        /// At this situation, we can know what kind data is occurred by calling args.getDataType()
        /// </summary>
        /// <param name="sender">class instance which has fired event</param>
        /// <param name="args">an instance object that has information about event(KDCRFIDDataReceivedEventArgs)</param>
        private void KDCReader_RFIDDataReceived(object sender, KDCRFIDDataReceivedEventArgs args)
        {
            try
            {
                if (args != null)
                {
                    // Only UHF data with at least one entry is handled; each entry is split into
                    // PC and EPC on the event's thread, and the adds are then queued on the UI
                    // thread through a task.
                    if (args.DataType == WedgeDataType.UHF && args.uhfList != null && args.uhfList.Count > 0)
                    {
                        string[][] tag = null;
                        string[] rssi = null;

                        tag = new string[args.uhfList.Count][];
                        rssi = new string[args.uhfList.Count];

                        for (int i = 0; i < args.uhfList.Count; i++)
                        {
                            tag[i] = new string[2];

                            // uhfRssiList is indexed for every entry, so it must hold at least as
                            // many items as uhfList; the value is only passed on for the RSSI data
                            // types.
                            rssi[i] = args.uhfRssiList[i].ToString();

                            // The split uses the event's own data type but the cached
                            // _uhfDataFormat: 4 PC characters in binary format and 8 otherwise;
                            // EPC-only types get an empty PC.
                            if (args.uhfDataType == UHFDataType.EPC || args.uhfDataType == UHFDataType.RSSI_EPC)
                            {
                                tag[i][0] = string.Empty;
                                tag[i][1] = args.uhfList[i];
                            }
                            else
                            {
                                if (this._uhfDataFormat == (int)UHFDataFormat.BINARY)
                                {
                                    tag[i][0] = args.uhfList[i].Substring(0, 4);
                                    tag[i][1] = args.uhfList[i].Substring(4);
                                }
                                else
                                {
                                    tag[i][0] = args.uhfList[i].Substring(0, 8);
                                    tag[i][1] = args.uhfList[i].Substring(8);
                                }
                            }
                        }

                        // Only the inventory objects change here; the counters and grid catch up
                        // on the next UpdateInventory call from the stopwatch loop.
                        Task.Factory.StartNew(() =>
                        {
                            this.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                for (int i = 0; i < tag.Length; i++)
                                {
                                    if (args.uhfDataType == UHFDataType.RSSI_EPC || args.uhfDataType == UHFDataType.RSSI_PC_EPC)
                                    {
                                        // AddTag takes the EPC first, then the PC, then the RSSI,
                                        // so tag[i][1] is passed before tag[i][0].
                                        this._inventoryTagHex.AddTag(tag[i][1], tag[i][0], rssi[i]);
                                        this._inventoryTagAscii.AddTag(HexToAscii(tag[i][1]), HexToAscii(tag[i][0]), rssi[i]);
                                    }
                                    else
                                    {
                                        this._inventoryTagHex.AddTag(tag[i][1], tag[i][0], "0");
                                        this._inventoryTagAscii.AddTag(HexToAscii(tag[i][1]), HexToAscii(tag[i][0]), "0");
                                    }
                                }
                            }));
                        });
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        #region Event from control
        #region COM Port Tab Control
        /// <summary>
        /// action method which is fired when selected item on listbox has changed
        /// </summary>
        /// <param name="sender">class instance which has fired event</param>
        /// <param name="e">an instance object that has information about mouse event</param>
        private void _lstBox_ComPort_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// action method for button click event
        /// execute command to open port with KDC
        /// </summary>
        /// <param name="sender">class instance which has fired event</param>
        /// <param name="e">an instance object that has information about button</param>
        private void _btn_ComPort_Open_Click(object sender, RoutedEventArgs e)
        {
            // Needs a selected port; the reader is created and its three handlers attached only on
            // the first click, so later clicks reuse the same instance and handlers.
            if (this._lstBox_ComPort.ItemsSource != null && this._lstBox_ComPort.SelectedIndex > -1)
            {
                if (this._kdcReader == null)
                {
                    this._kdcReader = new KDCReader();

                    this._kdcReader.NFCDataReceived += new KDCNFCDataReceived(KDCReader_NFCDataReceived);
                    this._kdcReader.RFIDDataReceived += new KDCRFIDDataReceived(KDCReader_RFIDDataReceived);
                    this._kdcReader.KeyEventReceived += new KDCKeyEventReceived(KDCReader_KeyEventReceived);
                }

                if (this._kdcReader != null)
                {
                    string comPort = this._lstBox_ComPort.SelectedValue as string;

                    // The port name is read on the UI thread and captured, because OpenPort runs
                    // on a thread-pool task where the list box may not be read.
                    Task.Factory.StartNew(() => this.OpenPort(comPort));
                }
            }
        }

        /// <summary>
        /// action method for button click event
        /// execute command to close port with KDC
        /// </summary>
        /// <param name="sender">class instance which has fired event</param>
        /// <param name="e">an instance object that has information about button</param>
        private void _btn_ComPort_Close_Click(object sender, RoutedEventArgs e)
        {
            // ClosePort's own in-progress flag keeps it from overlapping a running OpenPort.
            if (this._kdcReader != null)
            {
                Task.Factory.StartNew(() => this.ClosePort());
            }
        }

        /// <summary>
        /// action method for button click event
        /// refresh com port list
        /// </summary>
        /// <param name="sender">class instance which has fired event</param>
        /// <param name="e">an instance object that has information about button</param>
        private void _btn_ComPort_Refresh_Click(object sender, RoutedEventArgs e)
        {
            RefreshPortList(); // refresh serial port list
        }
        #endregion

        #region Application Tab Control
        /// <summary>
        /// action method which is fired when inventory tab has got focus by mouse
        /// </summary>
        /// <param name="sender">class instance which has fired event</param>
        /// <param name="e">an instance object that has information about mouse event</param>
        private void _tabInventory_GotFocus(object sender, RoutedEventArgs e)
        {
            // GotFocus bubbles up from child controls, so this fires often; the stored tab makes
            // repeated events return early.
            if (this._selectedTabItem == SelectedTabItem.Inventory)
            {
                return;
            }

            this._selectedTabItem = SelectedTabItem.Inventory;
        }

        /// <summary>
        /// action method which is fired when access tag tab has got focus by mouse
        /// </summary>
        /// <param name="sender">class instance which has fired event</param>
        /// <param name="e">an instance object that has information about mouse event</param>
        private void _tabAccessTag_GotFocus(object sender, RoutedEventArgs e)
        {
            SelectedAccessTabItem selectedAccessTabItem = SelectedAccessTabItem.None;
            // The focused access sub-tab decides which cached values are copied into its boxes;
            // this runs on every focus event, before the same-tab early return below, so those
            // boxes are reloaded from the cache each time.
            if (this._tabAccessSelectedTag.IsFocused == true)
            {
                selectedAccessTabItem = SelectedAccessTabItem.SelectTag;
            }
            else if (this._tabAccessReadWriteTag.IsFocused == true)
            {
                selectedAccessTabItem = SelectedAccessTabItem.ReadWriteTag;
            }
            else if (this._tabAccessLockTag.IsFocused == true)
            {
                selectedAccessTabItem = SelectedAccessTabItem.LockTag;
            }
            else if (this._tabAccessKillTag.IsFocused == true)
            {
                selectedAccessTabItem = SelectedAccessTabItem.KillTag;
            }
            else if (this._tabAccessSelectParameter.IsFocused == true)
            {
                selectedAccessTabItem = SelectedAccessTabItem.SelectParameter;
            }
            else if (this._tabAccessQueryParameter.IsFocused == true)
            {
                selectedAccessTabItem = SelectedAccessTabItem.QueryParameter;
            }
            else if (this._tabAccessUntracebleTag.IsFocused == true)
            {
                selectedAccessTabItem = SelectedAccessTabItem.UntracebleTag;
            }

            if (selectedAccessTabItem != SelectedAccessTabItem.None)
            {
                this.InitAccessTagItems(selectedAccessTabItem);
            }

            if (this._selectedTabItem == SelectedTabItem.AccessTag)
            {
                return;
            }

            this._selectedTabItem = SelectedTabItem.AccessTag;
        }

        /// <summary>
        /// action method which is fired when settings tab has got focus by mouse
        /// </summary>
        /// <param name="sender">class instance which has fired event</param>
        /// <param name="e">an instance object that has information about mouse event</param>
        private void _tabSettings_GotFocus(object sender, RoutedEventArgs e)
        {
            if (this._selectedTabItem == SelectedTabItem.Settings)
            {
                return;
            }

            this._selectedTabItem = SelectedTabItem.Settings;

            // Settings are reloaded only on entering the tab, not on every focus event inside it;
            // GetUHFConfiguration itself handles a disconnected reader.
            if (this._kdcReader != null) // if kdc reader object is alive, refresh setting values
            {
                this.GetSettings();
            }
        }

        /// <summary>
        /// action method which is fired when kdc info tab has got focus by mouse
        /// </summary>
        /// <param name="sender">class instance which has fired event</param>
        /// <param name="e">an instance object that has information about mouse event</param>
        private void _tabKDCInfo_GotFocus(object sender, RoutedEventArgs e)
        {
            if (this._selectedTabItem == SelectedTabItem.KDCInfo)
            {
                return;
            }

            this._selectedTabItem = SelectedTabItem.KDCInfo;

            // Same rule for the info tab; GetKDCInfo itself handles a disconnected reader.
            if (this._kdcReader != null) // if kdc reader object is alive, refresh kdc info values
            {
                this.GetKDCInfo();
            }
        }
        #endregion

        #region Inventory Tab Control
        /// <summary>
        /// action method for button click event
        /// execute command to start UHF scanning
        /// </summary>
        /// <param name="sender">class instance which has fired event</param>
        /// <param name="e">an instance object that has information about button</param>
        private void _btnInventoryStart_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // StartInventory runs on a thread-pool task, so this catch only covers starting
                // the task; StartInventory has its own catch.
                if (this._kdcReader != null)
                {
                    Task.Factory.StartNew(() => this.StartInventory());
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// action method for button click event
        /// execute command to stop UHF scanning
        /// </summary>
        /// <param name="sender">class instance which has fired event</param>
        /// <param name="e">an instance object that has information about button</param>
        private void _btnInventoryStop_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this._kdcReader != null)
                {
                    // StopInventory runs on a thread-pool task and returns once the cancel call
                    // has been made.
                    Task.Factory.StartNew(() => this.StopInventory());
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// action method for button click event
        /// execute command to clear all inventory data
        /// </summary>
        /// <param name="sender">class instance which has fired event</param>
        /// <param name="e">an instance object that has information about button</param>
        private void _btnInventoryClear_Click(object sender, RoutedEventArgs e)
        {
            // Clears both inventories and queues the digit reset; the grid is rebound on the next
            // UpdateInventory or NFC event.
            this.ClearInventory();
        }
        #endregion

        #region Settings Tab Control
        /// <summary>
        /// action method for click event
        /// execute command to set uhf configurations
        /// </summary>
        /// <param name="sender">class instance which has fired event</param>
        /// <param name="e">an instance object that has information about mouse event</param>
        private void _btn_UHFConfiguration_Set_Click(object sender, RoutedEventArgs e)
        {
            // Runs SetUHFConfiguration directly on the UI thread, without the clear-and-wait
            // pattern or any notification.
            this.SetUHFConfiguration();
        }

        /// <summary>
        /// action method for click event
        /// execute command to change data format as hex display
        /// </summary>
        /// <param name="sender">class instance which has fired event</param>
        /// <param name="e">an instance object that has information about mouse event</param>
        private void _radioBtn_ApplicationConfiguration_DisplayDataFormat_Hex_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Switches every view to the hex twin: the grid, the tag list and six text boxes
                // are loaded from the cache, replacing anything typed into them; later digit
                // updates keep this choice because UpdateInventory checks _isAscii.
                this._isAscii = false;

                this._dataGrid_Inventory.DataContext = this._inventoryTagHex.tagList; // bind the datagrid
                this._lstBox_SelectedTag_TagList.ItemsSource = this._uhfTagListHex;
                this._txt_ReadWriteTag_AccessPassword.Text = this._readWritePasswordHex;
                this._txt_ReadWriteTag_Data.Text = this._readWriteDataHex;
                this._txt_LockTag_AccessPassword.Text = this._lockPasswordHex;
                this._txt_KillTag_KillPassword.Text = this._killPasswordHex;
                this._txt_UntraceableTag_AccessPassword.Text = this._untracePasswordHex;
                this._txt_SelectParameter_Mask.Text = this._selectParameterMaskHex;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// action method for click event
        /// execute command to change data format as ascii display
        /// </summary>
        /// <param name="sender">class instance which has fired event</param>
        /// <param name="e">an instance object that has information about mouse event</param>
        private void _radioBtn_ApplicationConfiguration_DisplayDataFormat_Ascii_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The ASCII counterpart of the hex switch, loading the ASCII twin of every cached
                // value and replacing any typed text.
                this._isAscii = true;

                this._dataGrid_Inventory.DataContext = this._inventoryTagAscii.tagList; // bind the datagrid
                this._lstBox_SelectedTag_TagList.ItemsSource = this._uhfTagListAscii;
                this._txt_ReadWriteTag_AccessPassword.Text = this._readWritePasswordAscii;
                this._txt_ReadWriteTag_Data.Text = this._readWriteDataAscii;
                this._txt_LockTag_AccessPassword.Text = this._lockPasswordAscii;
                this._txt_KillTag_KillPassword.Text = this._killPasswordAscii;
                this._txt_UntraceableTag_AccessPassword.Text = this._untracePasswordAscii;
                this._txt_SelectParameter_Mask.Text = this._selectParameterMaskAscii;
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        #region Access Tag Tab Control
        /// <summary>
        /// action method for click event
        /// execute command to refresh uhf tag list
        /// </summary>
        /// <param name="sender">class instance which has fired event</param>
        /// <param name="e">an instance object that has information about mouse event</param>
        private void _btn_SelectedTag_Refresh_Click(object sender, RoutedEventArgs e)
        {
            // Clears the label at once, then a task waits 100 ms and dispatches GetTagList to the
            // UI thread, where it reads and writes the list controls; after a non-empty scan the
            // first tag is preselected, ready for Select.
            this._lblNotify.Content = string.Empty;

            if (this._kdcReader != null)
            {
                Task.Factory.StartNew(() =>
                {
                    // This queued clear may run before or after the direct one above, but always
                    // before GetTagList's own messages, which are queued later.
                    this.SetNotification(string.Empty, Brushes.DarkBlue);
                    // The pause lets the cleared label render before the operation is queued,
                    // since that operation keeps the UI thread busy while it talks to the reader.
                    Thread.Sleep(100); // wait 0.1 sec

                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.GetTagList();
                        if (this._uhfTagListHex != null && this._uhfTagListHex.Count > 0)
                        {
                            this._lstBox_SelectedTag_TagList.SelectedIndex = 0;
                        }
                    }));
                }
                );
            }
        }

        /// <summary>
        /// action method for button click event
        /// execute command to select uhf tag which is selected from list
        /// </summary>
        /// <param name="sender">class instance which has fired event</param>
        /// <param name="e">an instance object that has information about button</param>
        private void _btn_SelectedTag_Select_Click(object sender, RoutedEventArgs e)
        {
            // Same clear, wait and dispatch pattern; SelectUHFTag must run on the UI thread
            // because it reads the list box selection.
            this._lblNotify.Content = string.Empty;

            if (this._kdcReader != null)
            {
                Task.Factory.StartNew(() =>
                {
                    this.SetNotification(string.Empty, Brushes.DarkBlue);
                    Thread.Sleep(100); // wait 0.1 sec

                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.SelectUHFTag();
                    }));
                }
                );
            }
        }

        /// <summary>
        /// action method for button click event
        /// execute command to read memory
        /// </summary>
        /// <param name="sender">class instance which has fired event</param>
        /// <param name="e">an instance object that has information about button</param>
        private void _btn_ReadWriteTag_Read_Click(object sender, RoutedEventArgs e)
        {
            // Same pattern; ReadMemory reads the bank, address, length and password from the
            // read/write tab controls on the UI thread.
            this._lblNotify.Content = string.Empty;

            if (this._kdcReader != null)
            {
                Task.Factory.StartNew(() =>
                {
                    this.SetNotification(string.Empty, Brushes.DarkBlue);
                    Thread.Sleep(100); // wait 0.1 sec

                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.ReadMemory();
                    }));
                }
                );
            }
        }

        /// <summary>
        /// action method for button click event
        /// execute command to write memory
        /// </summary>
        /// <param name="sender">class instance which has fired event</param>
        /// <param name="e">an instance object that has information about button</param>
        private void _btn_ReadWriteTag_Write_Click(object sender, RoutedEventArgs e)
        {
            // Same pattern; WriteMemory reads the data and password boxes on the UI thread and
            // updates the cached passwords after a password-bank write.
            this._lblNotify.Content = string.Empty;

            if (this._kdcReader != null)
            {
                Task.Factory.StartNew(() =>
                {
                    this.SetNotification(string.Empty, Brushes.DarkBlue);
                    Thread.Sleep(100); // wait 0.1 sec

                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.WriteMemory();
                    }));
                }
                );
            }
        }

        /// <summary>
        /// action method for button click event
        /// execute command to set lock
        /// </summary>
        /// <param name="sender">class instance which has fired event</param>
        /// <param name="e">an instance object that has information about button</param>
        private void _btn_LockTag_Lock_Click(object sender, RoutedEventArgs e)
        {
            // Same pattern; SetLockTag reads the area and action radios on the UI thread.
            this._lblNotify.Content = string.Empty;

            if (this._kdcReader != null)
            {
                Task.Factory.StartNew(() =>
                {
                    this.SetNotification(string.Empty, Brushes.DarkBlue);
                    Thread.Sleep(100); // wait 0.1 sec

                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.SetLockTag();
                    }));
                }
                );
            }
        }

        /// <summary>
        /// action method for button click event
        /// execute command to perform kill
        /// </summary>
        /// <param name="sender">class instance which has fired event</param>
        /// <param name="e">an instance object that has information about button</param>
        private void _btn_KillTag_Kill_Click(object sender, RoutedEventArgs e)
        {
            // Same pattern; SetKillTag shows its confirmation box on the UI thread before sending.
            this._lblNotify.Content = string.Empty;

            if (this._kdcReader != null)
            {
                Task.Factory.StartNew(() =>
                {
                    this.SetNotification(string.Empty, Brushes.DarkBlue);
                    Thread.Sleep(100); // wait 0.1 sec

                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.SetKillTag();
                    }));
                }
                );
            }
        }

        /// <summary>
        /// action method on click event
        /// execute command to get select parameter
        /// </summary>
        /// <param name="sender">class instance which has fired event</param>
        /// <param name="e">an instance object that has information about mouse event</param>
        private void _btn_SelectParameter_Get_Click(object sender, RoutedEventArgs e)
        {
            // Same pattern; GetSelectParameter writes the result into the select tab controls on
            // the UI thread.
            this._lblNotify.Content = string.Empty;

            if (this._kdcReader != null)
            {
                Task.Factory.StartNew(() =>
                {
                    this.SetNotification(string.Empty, Brushes.DarkBlue);
                    Thread.Sleep(100); // wait 0.1 sec

                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.GetSelectParameter();
                    }));
                }
                );
            }
        }

        /// <summary>
        /// action method on click event
        /// execute command to set select parameter
        /// </summary>
        /// <param name="sender">class instance which has fired event</param>
        /// <param name="e">an instance object that has information about mouse event</param>
        private void _btn_SelectParameter_Set_Click(object sender, RoutedEventArgs e)
        {
            // Same pattern; SetSelectParameter reads every select tab control on the UI thread.
            this._lblNotify.Content = string.Empty;

            if (this._kdcReader != null)
            {
                Task.Factory.StartNew(() =>
                {
                    this.SetNotification(string.Empty, Brushes.DarkBlue);
                    Thread.Sleep(100); // wait 0.1 sec

                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.SetSelectParameter();
                    }));
                }
                );
            }
        }

        /// <summary>
        /// action method on click event
        /// execute command to get query parameter
        /// </summary>
        /// <param name="sender">class instance which has fired event</param>
        /// <param name="e">an instance object that has information about mouse event</param>
        private void _btn_QueryParameter_Get_Click(object sender, RoutedEventArgs e)
        {
            // Same pattern; GetQueryParameter checks the query tab radios on the UI thread.
            this._lblNotify.Content = string.Empty;

            if (this._kdcReader != null)
            {
                Task.Factory.StartNew(() =>
                {
                    this.SetNotification(string.Empty, Brushes.DarkBlue);
                    Thread.Sleep(100); // wait 0.1 sec

                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.GetQueryParameter();
                    }));
                }
                );
            }
        }

        /// <summary>
        /// action method on click event
        /// execute command to set query parameter
        /// </summary>
        /// <param name="sender">class instance which has fired event</param>
        /// <param name="e">an instance object that has information about mouse event</param>
        private void _btn_QueryParameter_Set_Click(object sender, RoutedEventArgs e)
        {
            // Same pattern; SetQueryParameter reads the query tab controls on the UI thread.
            this._lblNotify.Content = string.Empty;

            if (this._kdcReader != null)
            {
                Task.Factory.StartNew(() =>
                {
                    this.SetNotification(string.Empty, Brushes.DarkBlue);
                    Thread.Sleep(100); // wait 0.1 sec

                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.SetQueryParameter();
                    }));
                }
                );
            }
        }

        /// <summary>
        /// action method for button click event
        /// execute command to set untraceable
        /// </summary>
        /// <param name="sender">class instance which has fired event</param>
        /// <param name="e">an instance object that has information about button</param>
        private void _btn_UntraceableTag_Untraceable_Click(object sender, RoutedEventArgs e)
        {
            // Same pattern; SetUntraceableTag reads the untraceable tab controls and shows its
            // warnings on the UI thread.
            this._lblNotify.Content = string.Empty;

            if (this._kdcReader != null)
            {
                Task.Factory.StartNew(() =>
                {
                    this.SetNotification(string.Empty, Brushes.DarkBlue);
                    Thread.Sleep(100); // wait 0.1 sec

                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.SetUntraceableTag();
                    }));
                }
                );
            }
        }

        /// <summary>
        /// action method on text changed event
        /// Access Password on Read Write Tab
        /// </summary>
        /// <param name="sender">class instance which has fired event</param>
        /// <param name="e">an instance object that has information about textbox</param>
        private void _txt_ReadWriteTag_AccessPassword_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        /// <summary>
        /// action method on text changed event
        /// Data on Read Write Tab
        /// </summary>
        /// <param name="sender">class instance which has fired event</param>
        /// <param name="e">an instance object that has information about textbox</param>
        private void _txt_ReadWriteTag_Data_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        /// <summary>
        /// action method on text changed event
        /// Lock Password on Lock Tab
        /// </summary>
        /// <param name="sender">class instance which has fired event</param>
        /// <param name="e">an instance object that has information about textbox</param>
        private void _txt_LockTag_AccessPassword_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        /// <summary>
        /// action method on text changed event
        /// Kill Password on Kill Tab
        /// </summary>
        /// <param name="sender">class instance which has fired event</param>
        /// <param name="e">an instance object that has information about textbox</param>
        private void _txt_KillTag_KillPassword_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        /// <summary>
        /// action method on text changed event
        /// Access Password on Untraceable Tab
        /// </summary>
        /// <param name="sender">class instance which has fired event</param>
        /// <param name="e">an instance object that has information about textbox</param>
        private void _txt_UntraceableTag_AccessPassword_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        /// <summary>
        /// action method on text changed event
        /// Mask on Select Parameter Tab
        /// </summary>
        /// <param name="sender">class instance which has fired event</param>
        /// <param name="e">an instance object that has information about textbox</param>
        private void _txt_SelectParameter_Mask_TextChanged(object sender, TextChangedEventArgs e)
        {

        }
        #endregion

        #region Window Control
        /// <summary>
        /// action method on size change event
        /// On resize of the main window
        /// </summary>
        /// <param name="sender">class instance which has fired event</param>
        /// <param name="e">an instance object that has information about window size</param>
        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {

        }
        #endregion

        #endregion
        #endregion
    }
}
