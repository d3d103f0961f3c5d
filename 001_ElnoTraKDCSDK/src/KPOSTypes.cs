/*
 * Plain data holders that carry values between the SDK and its callers: EMV tag lists as raw TLV
 * bytes, application entries, IC cash card reads and accounts, and internal beep, device status,
 * track option, batch and torn log records. Nothing here validates or converts. Constructors and
 * setters store what they are given, and arrays keep the caller's reference, so later changes to
 * an array show through. Public fields start at zero, false or null until they are filled.
 */
namespace ElnoTra.KDC.SDK
{
    /// <summary>
    /// EMV tags as TLV bytes with their length.
    /// </summary>
    public class KPOSEMVTagList
    {
        private byte[] _tlvs = null;
        /// <summary>
        /// Stored apart from _tlvs.Length, and nothing here checks that the two agree.
        /// </summary>
        private short _length = 0;

        /// <summary>
        /// A null array is accepted and is later returned as null by GetTLVs.
        /// </summary>
        public KPOSEMVTagList(byte[] tlvs, short length)
        {
            _tlvs = tlvs;
            _length = length;
        }

        public short GetLength()
        {
            return _length;
        }

        public byte[] GetTLVs()
        {
            return _tlvs;
        }
    }

    /// <summary>
    /// One EMV application offered for selection.
    /// </summary>
    public class KPOSEMVApplication
    {
        private byte _index = 0;
        private byte _priority = 0;
        /// <summary>
        /// The name stays null until SetName is called, and the index and priority start at zero.
        /// </summary>
        private byte[] _name = null;

        public void SetIndex(byte index) { _index = index; }

        public void SetPriority(byte priority) { _priority = priority; }

        public void SetName(byte[] name) { _name = name; }
    }

    public class KPOSICCashRead
    {
        public byte[] IssuerCode = null;
        public byte[] Track3 = null;
        public byte[] CardSerialNumber = null;
        public byte[] BypassPin = null;
        public byte[] EncryptedData = null;
    }

    public class KPOSICCashAccount
    {
        public byte Index = 0;
        /// <summary>
        /// This is a separate byte (0 to 255) and is not tied to Info.Length.
        /// </summary>
        public byte Length = 0;
        public byte[] Info = null;
    }

    internal class KPOSBeepSound
    {
        /// <summary>
        /// Volumes are single bytes, 0 to 255, and every flag starts false.
        /// </summary>
        public byte KeyToneVolume = 0;
        public byte BeepVolume = 0;
        public bool BeepSoundFlag = false;
        public bool BeepOnPowerOn = false;
        public bool BeepOnBarcodeScan = false;
        public bool BeepOnConnection = false;
    }

    internal class KPOSDeviceStatus
    {
        public string SerialNumber = null;
        public string LoaderVersion = null;
        public string FirmwareVersion = null;
        public string ApplicationVersion = null;
        public string StringVersion = null;
        public string BluetoothVersion = null;
        public byte BarcodeModuleType = 0;
        public byte MSRCapability = 0;
        public byte BatteryStatus = 0;
        /// <summary>
        /// A short, so this count can hold at most 32767.
        /// </summary>
        public short NumberOfEMVBatchData = 0;
        public string BluetoothName = null;
        public bool MSREnabled = false;
        public bool NFCEnabled = false;
        public bool Track1Option = false;
        public bool Track2Option = false;
        public bool Track3Option = false;
        public byte MessageFormat = 0;
        public bool KeypadMenuEntryEnabled = false;
        public byte FallbackCondition = 0;
    }

    internal class KPOSMSCardOption
    {
        public bool Track1NullAllow = false;
        public bool Track2NullAllow = false;
        public bool Track3NullAllow = false;
        public bool Track1NotUse = false;
        public bool Track2NotUse = false;
        public bool Track3NotUse = false;
    }

    /// <summary>
    /// One EMV batch record: tag, value and value size.
    /// </summary>
    internal class EMVBatchData
    {
        private int _tag = 0;
        private byte[] _value = null;
        private short _size = 0;

        /// <summary>
        /// The value and size are stored as given, with no check that size matches value.Length.
        /// The fields are private and are set only here.
        /// </summary>
        public EMVBatchData(int tag, byte[] value, short size)
        {
            _tag = tag;
            _value = value;
            _size = size;
        }
    }

    /// <summary>
    /// The torn log: exception-handling code, record length and record.
    /// </summary>
    internal class KPOSTornLog
    {
        private short _exceptionHandling = 0;
        private int _recordLength = 0;
        private byte[] _record = null;

        /// <summary>
        /// Same pattern as EMVBatchData: the record array and its length are stored as passed,
        /// without comparing them.
        /// </summary>
        public KPOSTornLog(short exceptionHandling, int recordLength, byte[] record)
        {
            _exceptionHandling = exceptionHandling;
            _recordLength = recordLength;
            _record = record;
        }
    }
}
