/*
 * Turns one device event frame, held in a buffer that the whole class shares, into typed values a
 * caller can read. The constructor reads the command and event codes from the frame header. It may
 * remap a manual-entry event code according to the command code, then moves the payload to the
 * start of the shared buffer and cuts the stored length down to the payload size. ParseData,
 * called afterwards on the same instance, picks one private parser by event code; each parser
 * resets the fields it owns, checks a minimum payload length and walks the payload with a running
 * index. Parsers that carry an encryption blob finish by calling ParseEncryptionData, which splits
 * that blob by its spec, and the getters then hand out the stored fields, some as raw arrays and
 * some decoded to strings.
 */
using System;
using System.Text;

namespace ElnoTra.KDC.SDK
{
    /// <summary>
    /// EventData parsing module and parsed data manage module. 
    /// </summary>
    public class KPOSData
    {
        /// <summary>
        /// Number of valid bytes in _EventData. Code outside this class must set it together with
        /// _EventData before constructing a KPOSData. The constructor then lowers it by 14, so
        /// every parser sees it as the payload length only. A second construction over the same
        /// buffer would strip another 14 bytes, so each filled frame gets one construction.
        /// </summary>
        internal static int _EventDataLength = 0;
        /// <summary>
        /// Frame buffer shared by every instance because it is static, so a new frame overwrites
        /// the source of any instance that has not parsed yet. After construction it holds the
        /// payload from index 0, which is where every Parse method starts its running index.
        /// </summary>
        internal static byte[] _EventData = new byte[4096];

        /// <summary>
        /// Raw command code from frame offsets 8 and 9; the constructor also uses it to tell a
        /// single press from a double press.
        /// </summary>
        private short _CommandCode = 0;
        /// <summary>
        /// Event code from frame offsets 10 and 11, possibly replaced by the constructor; ParseData
        /// switches on this value and GetEventCode returns it.
        /// </summary>
        private short _EventCode = 0;

        /// <summary>
        /// Barcode and track buffers stay null whenever the event carries no such data or the
        /// declared length fails its range check.
        /// </summary>
        private byte[] _BarcodeData = null;
        private byte[] _Track1Data = null;
        private byte[] _Track2Data = null;
        private byte[] _Track3Data = null;

        /// <summary>
        /// Filled only by ParseNFCCardTappedData; the UID holds 1 to 12 bytes in the order they
        /// arrived.
        /// </summary>
        private short _NFCType = 0;
        private short _NFCUIDLength = 0;
        private short _NFCDataLength = 0;
        private byte[] _NFCUID = null;
        private byte[] _NFCData = null;

        /// <summary>
        /// Set only by ParseItemSelected from the first payload byte.
        /// </summary>
        private byte _selectedItemIndex = (byte)0;

        /// <summary>
        /// First byte of an out-signal payload, cast to char. It starts at 0x01 and is put back to
        /// 0x01 at the start of each out-signal parse, so a payload that is too short reports that
        /// value.
        /// </summary>
        private char _emv_cl_outsignal_type = (char)0x01;

        /// <summary>
        /// Torn record length, read as two bytes with the first byte high; the record itself stays
        /// null unless the length is positive.
        /// </summary>
        public short EMV_CL_TornRecordLength
        {
            get;
            set;
        }

        public byte[] EMV_CL_TornRecord
        {
            get;
            set;
        }

        /// <summary>
        /// AID length comes from a single byte, so it ranges from 0 to 255; the AID stays null when
        /// the length is 0.
        /// </summary>
        private short _aidLength= 0;
        private byte[] _aid = null;

        /// <summary>
        /// UI request length and bytes; both the message-signal and the out-signal parsers fill
        /// them from a one-byte length prefix.
        /// </summary>
        public byte EMV_CL_UIRequestLength = 0;
        public byte[] EMV_CL_UIRequest = null;

        /// <summary>
        /// Outcome parameter set, prefixed by a one-byte length and read only by the out-signal
        /// parser.
        /// </summary>
        public byte EMV_CL_OutcomeParameterSetLength = 0;
        public byte[] EMV_CL_OutcomeParameterSet= null;

        /// <summary>
        /// Data record length prefix (two bytes, first byte high) and the record bytes, which are
        /// wrapped in a KPOSEMVTagList rather than kept raw.
        /// </summary>
        public short EMV_CL_DataRecordLength = 0;
        public KPOSEMVTagList EMV_CL_DataRecord = null;

        /// <summary>
        /// Discretionary data is read like the data record: a two-byte length, then bytes wrapped
        /// in a KPOSEMVTagList.
        /// </summary>
        public short EMV_CL_DiscretionaryLength = 0;
        public KPOSEMVTagList EMV_CL_Discretionary = null;

        /// <summary>
        /// DEK bytes come from ParseEMVContactlessDEK; the DET number is one unsigned payload byte
        /// widened to short.
        /// </summary>
        public byte[] EMV_CL_DEK = null;
        public short EMV_CL_DET_NUMBER = 0;

        /// <summary>
        /// Three single-byte error values, read in this order at payload offsets 0, 1 and 2 by the
        /// payWave outcome parser.
        /// </summary>
        public byte EMV_CL_PAYWAVE_L1_ERROR = 0;
        public byte EMV_CL_PAYWAVE_L2_ERROR = 0;
        public byte EMV_CL_PAYWAVE_L3_ERROR = 0;

        /// <summary>
        /// Result byte at offset 0 of a clearing-records or card-alert payload.
        /// </summary>
        private short _Transaction_Result = 0;

        /// <summary>
        /// Encryption spec byte and declared blob size. Several parsers set both, and
        /// ParseEncryptionData reads the spec to choose the blob layout.
        /// </summary>
        private short _EncryptionSpec = 0;
        private short _EncryptionDataSize = 0;

        /// <summary>
        /// Spec1 header values; each is copied from one byte of the blob's 14-byte header, so each
        /// ranges from 0 to 255.
        /// </summary>
        private short _EncryptionType = 0;
        private short _UnencryptedTrack1Length = 0;
        private short _UnencryptedTrack2Length = 0;
        private short _UnencryptedTrack3Length = 0;
        private short _UnencryptedPANLength = 0;

        private short _EncryptedTrack1Length = 0;
        private short _EncryptedTrack2Length = 0;
        private short _EncryptedTrack3Length = 0;
        private short _EncryptedPANLength = 0;

        private short _DigestType = 0;
        private short _Track1DigestLength = 0;
        private short _Track2DigestLength = 0;
        private short _Track3DigestLength = 0;
        private short _PANDigestLength = 0;

        /// <summary>
        /// Whole encryption blob and the slices ParseEncryptionData cuts from it. Under Spec1 every
        /// slice becomes an array, possibly empty; under Spec2 only _EncryptedPANBytes is filled.
        /// </summary>
        private byte[] _EncryptionData = null;
        private byte[] _EncryptedTrack1Bytes = null;
        private byte[] _EncryptedTrack2Bytes = null;
        private byte[] _EncryptedTrack3Bytes = null;
        private byte[] _EncryptedPANBytes = null;

        private byte[] _Track1DigestBytes = null;
        private byte[] _Track2DigestBytes = null;
        private byte[] _Track3DigestBytes = null;
        private byte[] _PANDigestBytes = null;

        /// <summary>
        /// 20 bytes taken from offsets 14 to 33 of a Spec1 blob; it stays null for other specs.
        /// </summary>
        private byte[] _CardDataKSN = null;

        /// <summary>
        /// One entry per 100-byte record in a Spec2 blob; it stays null when the blob reports no
        /// key data or no records.
        /// </summary>
        private KPOSCardDataEncSpec2[] _cardDataEncSpec2List = null;

        /// <summary>
        /// Auto-selection flag and application count from the card-inserted payload; the count is
        /// one byte, so there are at most 255 applications.
        /// </summary>
        private bool _IsAutoAppSelection = false;
        private short _NumberOfAIDs = 0;

        /// <summary>
        /// Two-byte result code with the first byte high, read from the failed-transaction or
        /// payWave outcome payloads.
        /// </summary>
        private short _EMVResultCode = 0;

        /// <summary>
        /// Two-byte error code with the first byte high, shared by the card-read-failed and
        /// error-occurred events.
        /// </summary>
        private short _ErrorCode = 0;

        /// <summary>
        /// The PIN block is 16 bytes whenever it is set; the entered value has a one-byte length
        /// prefix.
        /// </summary>
        private byte[] _PINBlockData = null;
        private byte[] _ValueEntered = null;

        /// <summary>
        /// KSN bytes whose count comes from the single byte just before them, so they span 0 to 255
        /// bytes.
        /// </summary>
        private byte[] _PINBlockKSN = null;

        /// <summary>
        /// Application list from the card-inserted event. The tag list is shared by several EMV
        /// events, so it reflects whichever parser ran on this instance.
        /// </summary>
        private KPOSEMVApplication[] _EMVApps = null;
        private KPOSEMVTagList _TAGList = null;

        /// <summary>
        /// Entry mode byte, set by the plain swipe and the encrypted swipe parsers only.
        /// </summary>
        private byte _POSEntryMode = 0;

        private short _FallbackType = 0;

        /// <summary>
        /// Casting a byte to char maps 0 to 255 onto U+0000 to U+00FF, so ASCII key codes come out
        /// as their characters.
        /// </summary>
        private char _Key = '\0';

        /// <summary>
        /// Raw byte from the battery-low payload, returned widened to short.
        /// </summary>
        private byte _BatteryPercentage = 0;

        /// <summary>
        /// 20 bytes at offsets 0 to 19 of an encrypted-swipe payload.
        /// </summary>
        private byte[] _DeviceSerialNumber = null;

        /// <summary>
        /// Single-account and multi-account results, each filled only by its own parser.
        /// </summary>
        private KPOSICCashRead _ICCashRead = null;
        private KPOSICCashAccount[] _ICCashAccounts = null;

        #region Public

        /// <summary>
        /// Splits the frame header in the shared static buffer. A frame shorter than 14 bytes
        /// leaves the buffer, the length and both codes untouched, so the event code stays 0. Any
        /// exception is swallowed, leaving whatever fields were already set; this means the
        /// constructor never reports failure, and ParseData is what tells a caller whether the
        /// payload was usable.
        /// </summary>
        public KPOSData()
        {
            try
            {
                if (_EventDataLength >= 14)
                {
                    // 명령과 이벤트 코드 분리
                    byte[] _bytUnit = new byte[2];
                    // One two-byte scratch array serves both reads; KDCConverter.ToShort turns
                    // each pair into the command code and then the event code.
                    System.Buffer.BlockCopy(KPOSData._EventData, 8, _bytUnit, 0, 2);
                    this._CommandCode = KDCConverter.ToShort(_bytUnit);
                    System.Buffer.BlockCopy(KPOSData._EventData, 10, _bytUnit, 0, 2);
                    this._EventCode = KDCConverter.ToShort(_bytUnit);

                    #region 명령과 이벤트 코드로 EVENT 코드 구분

                    // Manual Entry Event인 경우
                    if (this._EventCode == KPOSEventCode.EV_MANUAL_ENTRY) //_EventCode가 257, EV_MANUAL_ENTRY
                    {
                        // Single Pressed
                        if (this._CommandCode == KPOSCommandCode.HT_EVENT || this._CommandCode == KPOSCommandCode.KS_EVENT || this._CommandCode == KPOSCommandCode.PS_EVENT)
                            this._EventCode = KPOSEventCode.EV_MANUAL_SINGLE_PRESSED; //_EventCode = 513, EV_MANUAL_SINGLE_PRESSED

                        // Double Pressed
                        else if (this._CommandCode == KPOSCommandCode.DB_EVENT)
                            this._EventCode = KPOSEventCode.EV_MANUAL_DOUBLE_PRESSED; //_EventCode = 769, EV_MANUAL_DOUBLE_PRESSED
                    }
                    // BarCode Manual Event인 경우
                    else if (this._EventCode == KPOSEventCode.EV_BARCODE_MANUAL_ENTRY) //_EventCode == 258
                    {
                        // Single Pressed
                        if (this._CommandCode == KPOSCommandCode.HT_EVENT || this._CommandCode == KPOSCommandCode.KS_EVENT || this._CommandCode == KPOSCommandCode.PS_EVENT)
                            this._EventCode = KPOSEventCode.EV_BARCODE_SINGLE_PRESSED;
                        // Double Pressed
                        else if (this._CommandCode == KPOSCommandCode.DB_EVENT)
                            this._EventCode = KPOSEventCode.EV_BARCODE_DOUBLE_PRESSED;
                    }

                    #endregion 명령과 이벤트 코드로 EVENT 코드 구분

                    // 실제 데이터 분리(명령 및 이벤트 코드 제외)
                    KPOSData._EventDataLength -= 14;
                    // Example: a 20-byte frame leaves 6 payload bytes, copied from frame offsets
                    // 12 to 17; the last two frame bytes are not copied. With exactly 14 bytes the
                    // length becomes 0 and only the buffer clear runs.
                    if (KPOSData._EventDataLength > 0)
                    {
                        // The payload is staged in a separate array because the shared buffer goes
                        // to ClearBuffer before the payload is written back at index 0, which is
                        // the offset every parser reads from.
                        byte[] _bytSrc = new byte[KPOSData._EventDataLength];
                        System.Buffer.BlockCopy(KPOSData._EventData, 12, _bytSrc, 0, KPOSData._EventDataLength);
                        KPOSUtility.ClearBuffer(ref KPOSData._EventData);
                        System.Buffer.BlockCopy(_bytSrc, 0, KPOSData._EventData, 0, KPOSData._EventDataLength);
                        KPOSUtility.ClearBuffer(ref _bytSrc);
                    }
                    else
                    {
                        // No payload bytes remain, so the buffer goes to ClearBuffer and the
                        // length is left at zero.
                        KPOSUtility.ClearBuffer(ref KPOSData._EventData);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Dispatches on the event code left by the constructor and returns the chosen parser's
        /// result. A code with no case returns false without touching any field. Several codes
        /// return true without reading the payload, and several pairs of codes share one parser, so
        /// they must share one payload layout.
        /// </summary>
        internal bool ParseData()
        {
            bool result = false;

            switch (this._EventCode)
            {
                case KPOSEventCode.EV_BARCODE_SCANNED:
                    result = this.ParseBarcodeScannedData();
                    break;

                case KPOSEventCode.EV_NFC_CARD_TAPPED:
                    result = this.ParseNFCCardTappedData();
                    break;

                case KPOSEventCode.EV_MS_CARD_SWIPED:
                    result = this.ParseMSCardSwipedData();
                    break;

                // These events carry nothing this class reads, so true only means the code is
                // known. Both the raw manual codes and the single- or double-press codes the
                // constructor maps them to are accepted.
                case KPOSEventCode.EV_MANUAL_ENTRY:
                case KPOSEventCode.EV_BARCODE_MANUAL_ENTRY:
                case KPOSEventCode.EV_MANUAL_SINGLE_PRESSED:
                case KPOSEventCode.EV_BARCODE_SINGLE_PRESSED:
                case KPOSEventCode.EV_MANUAL_DOUBLE_PRESSED:
                case KPOSEventCode.EV_BARCODE_DOUBLE_PRESSED:
                case KPOSConstants.EVT_TIMEOUT_KEY_ENTRY:
                case KPOSConstants.EVT_CANCELLED_KEY_ENTRY:
                case KPOSConstants.EVT_TIMEOUT_SCREEN_DISPLAY:
                    result = true;
                    break;

                case KPOSEventCode.EV_CARD_READ_FAILED:
                    result = this.ParseCardReadFailedData();
                    break;

                case KPOSEventCode.EV_EMV_CARD_INSERTED:
                    result = this.ParseEMVCardInsertedData();
                    break;

                case KPOSEventCode.EV_EMV_TRANSACTION_REQUESTED:
                    result = this.ParseEMVTransactionRequestedData();
                    break;

                case KPOSEventCode.EV_EMV_TRANSACTION_FAILED:
                    result = this.ParseEMVTransactionFailedData();
                    break;

                case KPOSEventCode.EV_EMV_CTDATA_READ:
                    result = this.ParseEMVCTDataReadData();
                    break;

                case KPOSEventCode.EV_EMV_TRANSACTION_CONFIRMED:
                    result = this.ParseEMVTransactionConfirmedData();
                    break;

                case KPOSEventCode.EV_EMV_TRANSACTION_REVERSED:
                    result = this.ParseEMVTransactionReversedData();
                    break;

                case KPOSEventCode.EV_PIN_BLOCK_GENERATED:
                    result = this.ParsePINBlockGeneratedData();
                    break;

                case KPOSEventCode.EV_ERROR_OCCURRED:
                    result = this.ParseErrorOccurredData();
                    break;

                case KPOSEventCode.EV_VALUE_ENTERED:
                    result = this.ParseValueEnteredData();
                    break;

                case KPOSEventCode.EV_CARD_SWIPED_AND_ENCRYPTED:
                    result = this.ParseCardSwipedAndEncryptedData();
                    break;

                // The two fallback-decision events carry no payload that is read here.
                case KPOSEventCode.EV_FALLBACK_SHOULD_NOT_PERFORM:
                case KPOSEventCode.EV_FALLBACK_SHOULD_PERFORM:
                    result = true;
                    break;

                // Reads the fallback type byte; other fallback events above are accepted without a
                // read.
                case KPOSEventCode.EV_FALLBACK_TRIGGERED:
                    result = this.ParseFallbackTriggeredData();
                    break;

                case KPOSEventCode.EV_KEY_PRESSED:
                    result = this.ParseKeyPressedData();
                    break;

                case KPOSEventCode.EV_BATTERY_LOW:
                    result = this.ParseBatteryLowData();
                    break;

                case KPOSEventCode.EV_IC_CASH_READ_COMPLETE:
                    result = this.ParseICCashReadCompleteData();
                    break;

                case KPOSEventCode.EV_IC_CASH_MULTI_ACCOUNT_READ:
                    result = this.ParseICCashMultiAccountReadData();
                    break;
                #region EMV contactless
                //contactless
                case KPOSEventCode.EV_EMV_CONTACTLESS_TRANSACTION_MESSAGE_SIGNAL:
                    // Both the message-signal and the outcome-parameter events use one layout: a
                    // one-byte length followed by that many UI request bytes.
                    result = this.ParseEMVContactlessTransactionMessageSignalData();
                    break;
                case KPOSEventCode.EV_EMV_OUTCOME_PARAM:
                    result = this.ParseEMVContactlessTransactionMessageSignalData();
                    break;
                
                case KPOSEventCode.EV_EMV_CONTACTLESS_TRANSACTION_OUTSIGNAL:
                    // The transaction out-signal and the outcome-list events share the long
                    // out-signal layout, so a change to that parser affects both.
                    result = this.ParseEMVContactlessTransactionOutSignalData();
                    break;
                case KPOSEventCode.EV_EMV_TRANSACTION_OUT_COME_LIST:
                    result = this.ParseEMVContactlessTransactionOutSignalData();
                    break;

                case KPOSEventCode.EV_EMV_CONTACTLESS_CLEARING_RECORDS:
                    // Clearing records and card alert info share one layout: a result byte, then a
                    // tag list and an encryption blob.
                    result = this.ParseEMVContactlessClearingRecordsData();
                    break;
                case KPOSEventCode.EV_EMV_CARD_ALERT_INFO:
                    result = this.ParseEMVContactlessClearingRecordsData();
                    break;

                case KPOSEventCode.EV_EMV_CONTACTLESS_DEK:
                    result = this.ParseEMVContactlessDEK();
                    break;

                case KPOSEventCode.EV_EMV_CONTACTLESS_DET:
                    result = this.ParseEMVContactlessDET();
                    break;
                case KPOSEventCode.EV_EMV_CONTACTLESS_PAYWAVE_OUTCOME:
                    result= this.ParseEMVContactlessTransactionOutcomePaywave();
                    break;
                // Store-and-forward and commit-transaction events carry no payload that is read
                // here.
                case KPOSEventCode.EV_EMV_STORE_AND_FORWARD_PENDING:
                    result = true;
                    break;
                case KPOSEventCode.EV_EMV_CONTACTLESS_COMMIT_TRANSACTION:
                    result = true;
                    break;

                #endregion
                case KPOSEventCode.EV_ITEM_SELECTED:
                    result = this.ParseItemSelected();
                    break;
            }

            return result;
        }

        /// <summary>
        /// Layout: a reserved byte, a plugin byte, a two-byte size sent high byte first, then the
        /// barcode bytes from offset 4. Returns true whenever at least 4 payload bytes exist, even
        /// when the size is rejected and _BarcodeData stays null.
        /// </summary>
        private bool ParseBarcodeScannedData()
        {
            bool result = false;
            try
            {
                this._BarcodeData = null;

                // 바코드 데이터 파싱
                if (KPOSData._EventDataLength >= 4)
                {
                    int _intIndex = 0;
                    _intIndex++;        // reserved
                    _intIndex++;        // plugin usage
                    byte[] _bytUnit2 = new byte[2];
                    // The high byte arrives first; putting it at index 1 makes
                    // BitConverter.ToInt16 read it as the high byte on a little-endian host.
                    // Example: bytes 0x00 0x0A give a size of 10.
                    _bytUnit2[1] = KPOSData._EventData[_intIndex++];
                    _bytUnit2[0] = KPOSData._EventData[_intIndex++];
                    int _intSize = System.BitConverter.ToInt16(_bytUnit2, 0);
                    // The size must be positive and fit in the bytes after the 4-byte header; a
                    // 14-byte payload allows at most 10. A size with its top bit set reads as
                    // negative and is rejected.
                    if (_intSize > 0 && _intSize <= KPOSData._EventDataLength - 4)
                    {
                        this._BarcodeData = new byte[_intSize];
                        System.Buffer.BlockCopy(KPOSData._EventData, _intIndex, this._BarcodeData, 0, _intSize);
                    }

                    result = true;
                }
            }
            catch { }

            return result;
        }

        /// <summary>
        /// Layout: a type byte, a UID length byte, a UID field 12 bytes wide from offset 2, a
        /// two-byte data length at offsets 14 and 15, then the data from offset 16. A payload under
        /// 16 bytes returns false with all NFC fields reset.
        /// </summary>
        private bool ParseNFCCardTappedData()
        {
            bool result = false;
            try
            {
                this._NFCType = 0;
                this._NFCUIDLength = 0;
                this._NFCDataLength = 0;
                this._NFCUID = null;
                this._NFCData = null;

                if (KPOSData._EventDataLength >= 16)
                {
                    int _intIndex = 0;
                    this._NFCType = KPOSData._EventData[_intIndex++];
                    this._NFCUIDLength = KPOSData._EventData[_intIndex++];
                    // A UID length outside 1 to 12 leaves _NFCUID null, but the index still skips
                    // the whole 12-byte field, so later fields keep fixed offsets. Example: a
                    // 7-byte UID fills offsets 2 to 8, and offsets 9 to 13 are passed over.
                    if (this._NFCUIDLength > 0 && this._NFCUIDLength <= 12)
                    {
                        this._NFCUID = new byte[this._NFCUIDLength];
                        System.Buffer.BlockCopy(KPOSData._EventData, _intIndex, this._NFCUID, 0, this._NFCUIDLength);
                    }
                    _intIndex += 12;
                    byte[] _bytUnit2 = new byte[2];
                    _bytUnit2[1] = KPOSData._EventData[_intIndex++];
                    _bytUnit2[0] = KPOSData._EventData[_intIndex++];
                    this._NFCDataLength = System.BitConverter.ToInt16(_bytUnit2, 0);

                    // The data length is checked against the bytes after the 16-byte fixed part;
                    // with a 40-byte payload it may be at most 24.
                    if (this._NFCDataLength > 0 && this._NFCDataLength <= KPOSData._EventDataLength - 16)
                    {
                        this._NFCData = new byte[this._NFCDataLength];
                        System.Buffer.BlockCopy(KPOSData._EventData, _intIndex, this._NFCData, 0, this._NFCDataLength);
                    }

                    result = true;
                }
            }
            catch { }

            return result;
        }

        /// <summary>
        /// The selected index is the first payload byte; an empty payload keeps 0 and returns
        /// false, so a caller cannot tell index 0 from no selection without the return value.
        /// </summary>
        private bool ParseItemSelected()
        {
            bool result = false;

            try
            {
                this._selectedItemIndex = (byte)0;
                if (KPOSData._EventDataLength >= 1)
                {
                    this._selectedItemIndex = KPOSData._EventData[0];
                    result = true;
                }
            }
            catch { }

            return result;
        }

        /// <summary>
        /// Three track-length bytes at offsets 0 to 2 precede three fixed-width fields: track 1 at
        /// offset 3 (80 bytes wide), track 2 at 83 (48 bytes), track 3 at 131 (112 bytes), then the
        /// entry mode byte at 243.
        /// </summary>
        private bool ParseMSCardSwipedData()
        {
            bool result = false;
            try
            {
                this._Track1Data = null;
                this._Track2Data = null;
                this._Track3Data = null;
                this._POSEntryMode = 0;

                if (KPOSData._EventDataLength >= 4)
                {
                    int _intIndex = 0;
                    int _trk1Length = KPOSData._EventData[_intIndex++];
                    int _trk2Length = KPOSData._EventData[_intIndex++];
                    int _trk3Length = KPOSData._EventData[_intIndex++];

                    // A track is kept only when its length is 1 to 79, 1 to 40 or 1 to 107 in
                    // turn; otherwise it stays null while the index still skips the whole field.
                    if (_trk1Length > 0 && _trk1Length <= 79)
                    {
                        this._Track1Data = new byte[_trk1Length];
                        System.Buffer.BlockCopy(KPOSData._EventData, _intIndex, this._Track1Data, 0, _trk1Length);
                    }
                    _intIndex += 80;
                    if (_trk2Length > 0 && _trk2Length <= 40)
                    {
                        this._Track2Data = new byte[_trk2Length];
                        System.Buffer.BlockCopy(KPOSData._EventData, _intIndex, this._Track2Data, 0, _trk2Length);
                    }
                    _intIndex += 48;
                    if ( _trk3Length > 0 && _trk3Length <= 107)
                    {
                        this._Track3Data = new byte[_trk3Length];
                        System.Buffer.BlockCopy(KPOSData._EventData, _intIndex, this._Track3Data, 0, _trk3Length);
                    }
                    _intIndex += 112;
                    // The entry mode sits at offset 243 whatever the track lengths are, because
                    // every track field has a fixed width.
                    this._POSEntryMode = KPOSData._EventData[_intIndex++];

                    result = true;
                }
            }
            catch { }

            return result;
        }

        /// <summary>
        /// Layout: an auto-selection flag (only 0x01 counts as true), an application count, then
        /// for each application an index byte, a priority byte, a name length byte and that many
        /// name bytes. Records are packed, so each starts where the previous name ended.
        /// </summary>
        private bool ParseEMVCardInsertedData()
        {
            bool result = false;
            try
            {
                this._IsAutoAppSelection = false;
                this._NumberOfAIDs = 0;
                this._EMVApps = null;

                if (KPOSData._EventDataLength >= 2)
                {
                    int _intIndex = 0;
                    this._IsAutoAppSelection = KPOSData._EventData[_intIndex++] == 0x01 ? true : false;
                    this._NumberOfAIDs = KPOSData._EventData[_intIndex++];

                    if (this._NumberOfAIDs > 0)
                    {
                        this._EMVApps = new KPOSEMVApplication[this._NumberOfAIDs];
                        for (int _intCount = 0; _intCount < this._NumberOfAIDs; _intCount++)
                        {
                            this._EMVApps[_intCount] = new KPOSEMVApplication();
                            this._EMVApps[_intCount].SetIndex(KPOSData._EventData[_intIndex++]);
                            this._EMVApps[_intCount].SetPriority(KPOSData._EventData[_intIndex++]);
                            short _nameLength = KPOSData._EventData[_intIndex++];
                            // An empty name skips SetName and makes the record 3 bytes long.
                            // Example: two applications with names of 5 and 0 bytes put the second
                            // record at offset 2 + 3 + 5 = 10.
                            if (_nameLength > 0)
                            {
                                byte[] _bytName = new byte[_nameLength];
                                System.Buffer.BlockCopy(KPOSData._EventData, _intIndex, _bytName, 0, _nameLength);
                                this._EMVApps[_intCount].SetName(_bytName);
                                _intIndex += _nameLength;
                            }
                        }
                    }

                    result = true;
                }
            }
            catch { }

            return result;
        }

        /// <summary>
        /// Layout: a 16-byte PIN block, a KSN length byte and the KSN, a two-byte tag list size and
        /// the tag list, an encryption spec byte, then a two-byte blob size and the blob. The
        /// minimum of 22 is the total of the fixed fields when every variable part is empty.
        /// </summary>
        private bool ParseEMVTransactionRequestedData()
        {
            bool result = false;
            try
            {
                this._PINBlockData = null;
                this._PINBlockKSN = null;
                this._TAGList = null;
                this._EncryptionData = null;
                this._EncryptionSpec = 0;
                this._EncryptionDataSize = 0;

                if (KPOSData._EventDataLength >= 22)
                {
                    int _intIndex = 0;

                    int _pinBlockSize = 16;
                    this._PINBlockData = new byte[_pinBlockSize];
                    System.Buffer.BlockCopy(KPOSData._EventData, _intIndex, this._PINBlockData, 0, _pinBlockSize);
                    _intIndex += _pinBlockSize;
                    // A KSN length of 0 leaves the KSN null. Example: a 10-byte KSN spans offsets
                    // 17 to 26, so the tag list size is read from offsets 27 and 28.
                    int _ksnSize = KPOSData._EventData[_intIndex++];
                    if (_ksnSize > 0)
                    {
                        this._PINBlockKSN = new byte[_ksnSize];
                        System.Buffer.BlockCopy(KPOSData._EventData, _intIndex, this._PINBlockKSN, 0, _ksnSize);
                        _intIndex += _ksnSize;
                    }

                    byte[] _bytUnit2 = new byte[2];
                    _bytUnit2[1] = KPOSData._EventData[_intIndex++];
                    _bytUnit2[0] = KPOSData._EventData[_intIndex++];
                    int _tagListSize = System.BitConverter.ToInt16(_bytUnit2, 0);
                    if (_tagListSize > 0)
                    {
                        byte[] _bytTagList = new byte[_tagListSize];
                        System.Buffer.BlockCopy(KPOSData._EventData, _intIndex, _bytTagList, 0, _tagListSize);
                        // The tag list is built from its own array holding just those bytes, with
                        // the size passed alongside.
                        this._TAGList = new KPOSEMVTagList(_bytTagList, (short)_tagListSize);

                        _intIndex += _tagListSize;
                    }

                    this._EncryptionSpec = KPOSData._EventData[_intIndex++];
                    _bytUnit2[1] = KPOSData._EventData[_intIndex++];
                    _bytUnit2[0] = KPOSData._EventData[_intIndex++];
                    this._EncryptionDataSize = System.BitConverter.ToInt16(_bytUnit2, 0);
                    if (this._EncryptionDataSize > 0)
                    {
                        this._EncryptionData = new byte[this._EncryptionDataSize];
                        System.Buffer.BlockCopy(KPOSData._EventData, _intIndex, this._EncryptionData, 0, this._EncryptionDataSize);
                        _intIndex += this._EncryptionDataSize;
                    }
                    // Runs only after _EncryptionSpec and _EncryptionData are set, since it reads
                    // both. It also runs when the size was 0, which resets every derived
                    // encryption field.
                    ParseEncryptionData();

                    result = true;
                }
            }
            catch { }

            return result;
        }

        /// <summary>
        /// The result code is two bytes with the first byte high. Example: 0x01 0x02 gives 0x0102,
        /// which is 258. A shorter payload leaves 0 and returns false.
        /// </summary>
        private bool ParseEMVTransactionFailedData()
        {
            bool result = false;

            try
            {
                this._EMVResultCode = 0;
                if (KPOSData._EventDataLength >= 2)
                {
                    this._EMVResultCode = (short)((KPOSData._EventData[0] << 8) | KPOSData._EventData[1]);

                    result = true;
                }
            }
            catch { }

            return result;
        }

        /// <summary>
        /// The same tail as the requested-transaction layout, without the PIN block: a two-byte tag
        /// list size at offset 0, the tag list, a spec byte, a two-byte blob size and the blob. The
        /// minimum of 5 bytes covers those fields when the tag list and blob are empty.
        /// </summary>
        private bool ParseEMVCTDataReadData()
        {
            bool result = false;
            try
            {
                this._TAGList = null;
                this._EncryptionData = null;
                this._EncryptionSpec = 0;
                this._EncryptionDataSize = 0;

                if (KPOSData._EventDataLength >= 5)
                {
                    int _intIndex = 0;

                    byte[] _bytUnit2 = new byte[2];
                    _bytUnit2[1] = KPOSData._EventData[_intIndex++];
                    _bytUnit2[0] = KPOSData._EventData[_intIndex++];
                    // Example: size bytes 0x00 0x20 give 32, so the tag list spans offsets 2 to
                    // 33, the spec is at 34, the blob size at 35 and 36, and the blob starts at
                    // 37.
                    short _tagListSize = System.BitConverter.ToInt16(_bytUnit2, 0);
                    if (_tagListSize > 0)
                    {
                        byte[] _bytTagList = new byte[_tagListSize];
                        System.Buffer.BlockCopy(KPOSData._EventData, _intIndex, _bytTagList, 0, _tagListSize);
                        this._TAGList = new KPOSEMVTagList(_bytTagList, _tagListSize);

                        _intIndex += _tagListSize;
                    }

                    this._EncryptionSpec = KPOSData._EventData[_intIndex++];
                    _bytUnit2[1] = KPOSData._EventData[_intIndex++];
                    _bytUnit2[0] = KPOSData._EventData[_intIndex++];
                    this._EncryptionDataSize = System.BitConverter.ToInt16(_bytUnit2, 0);
                    if (this._EncryptionDataSize > 0)
                    {
                        this._EncryptionData = new byte[this._EncryptionDataSize];
                        System.Buffer.BlockCopy(KPOSData._EventData, _intIndex, this._EncryptionData, 0, this._EncryptionDataSize);
                        _intIndex += this._EncryptionDataSize;
                    }
                    ParseEncryptionData();

                    result = true;
                }
            }
            catch { }

            return result;
        }

        /// <summary>
        /// Same layout and 5-byte minimum as ParseEMVCTDataReadData, and it fills the same tag list
        /// and encryption fields, so a caller reads either event with the same getters.
        /// </summary>
        private bool ParseEMVTransactionConfirmedData()
        {
            bool result = false;
            try
            {
                this._TAGList = null;
                this._EncryptionData = null;
                this._EncryptionSpec = 0;
                this._EncryptionDataSize = 0;

                if (KPOSData._EventDataLength >= 5)
                {
                    int _intIndex = 0;

                    byte[] _bytUnit2 = new byte[2];
                    _bytUnit2[1] = KPOSData._EventData[_intIndex++];
                    _bytUnit2[0] = KPOSData._EventData[_intIndex++];
                    short _tagListSize = System.BitConverter.ToInt16(_bytUnit2, 0);
                    if (_tagListSize > 0)
                    {
                        byte[] _bytTagList = new byte[_tagListSize];
                        System.Buffer.BlockCopy(KPOSData._EventData, _intIndex, _bytTagList, 0, _tagListSize);
                        this._TAGList = new KPOSEMVTagList(_bytTagList, _tagListSize);

                        _intIndex += _tagListSize;
                    }

                    this._EncryptionSpec = KPOSData._EventData[_intIndex++];
                    _bytUnit2[1] = KPOSData._EventData[_intIndex++];
                    _bytUnit2[0] = KPOSData._EventData[_intIndex++];
                    this._EncryptionDataSize = System.BitConverter.ToInt16(_bytUnit2, 0);
                    if (this._EncryptionDataSize > 0)
                    {
                        this._EncryptionData = new byte[this._EncryptionDataSize];
                        System.Buffer.BlockCopy(KPOSData._EventData, _intIndex, this._EncryptionData, 0, this._EncryptionDataSize);
                        _intIndex += this._EncryptionDataSize;
                    }
                    ParseEncryptionData();

                    result = true;
                }
            }
            catch { }

            return result;
        }

        /// <summary>
        /// Same layout and 5-byte minimum as the confirmed-transaction parser; only the event code
        /// that selects it differs.
        /// </summary>
        private bool ParseEMVTransactionReversedData()
        {
            bool result = false;
            try
            {
                this._TAGList = null;
                this._EncryptionData = null;
                this._EncryptionSpec = 0;
                this._EncryptionDataSize = 0;

                if (KPOSData._EventDataLength >= 5)
                {
                    int _intIndex = 0;

                    byte[] _bytUnit2 = new byte[2];
                    _bytUnit2[1] = KPOSData._EventData[_intIndex++];
                    _bytUnit2[0] = KPOSData._EventData[_intIndex++];
                    short _tagListSize = System.BitConverter.ToInt16(_bytUnit2, 0);
                    if (_tagListSize > 0)
                    {
                        byte[] _bytTagList = new byte[_tagListSize];
                        System.Buffer.BlockCopy(KPOSData._EventData, _intIndex, _bytTagList, 0, _tagListSize);
                        this._TAGList = new KPOSEMVTagList(_bytTagList, _tagListSize);

                        _intIndex += _tagListSize;
                    }

                    this._EncryptionSpec = KPOSData._EventData[_intIndex++];
                    _bytUnit2[1] = KPOSData._EventData[_intIndex++];
                    _bytUnit2[0] = KPOSData._EventData[_intIndex++];
                    this._EncryptionDataSize = System.BitConverter.ToInt16(_bytUnit2, 0);
                    if (this._EncryptionDataSize > 0)
                    {
                        this._EncryptionData = new byte[this._EncryptionDataSize];
                        System.Buffer.BlockCopy(KPOSData._EventData, _intIndex, this._EncryptionData, 0, this._EncryptionDataSize);
                        _intIndex += this._EncryptionDataSize;
                    }
                    ParseEncryptionData();

                    result = true;
                }
            }
            catch { }

            return result;
        }

        /// <summary>
        /// Reads only the 16-byte PIN block and the length-prefixed KSN that open the
        /// requested-transaction payload. Nothing after the KSN is read, although 37 bytes are
        /// required.
        /// </summary>
        private bool ParsePINBlockGeneratedData()
        {
            bool result = false;
            try
            {
                this._PINBlockData = null;
                this._PINBlockKSN = null;

                if (KPOSData._EventDataLength >= 37)
                {
                    int _intIndex = 0;

                    int _pinBlockSize = 16;
                    this._PINBlockData = new byte[_pinBlockSize];
                    System.Buffer.BlockCopy(KPOSData._EventData, _intIndex, this._PINBlockData, 0, _pinBlockSize);
                    _intIndex += _pinBlockSize;
                    int _ksnSize = KPOSData._EventData[_intIndex++];
                    if (_ksnSize > 0)
                    {
                        this._PINBlockKSN = new byte[_ksnSize];
                        System.Buffer.BlockCopy(KPOSData._EventData, _intIndex, this._PINBlockKSN, 0, _ksnSize);
                        _intIndex += _ksnSize;
                    }

                    result = true;
                }
            }
            catch { }

            return result;
        }

        /// <summary>
        /// One length byte, then that many bytes. A length of 0 still returns true, leaving the
        /// value null, so GetValueEntered gives an empty string.
        /// </summary>
        private bool ParseValueEnteredData()
        {
            bool result = false;
            try
            {
                this._ValueEntered = null;
                if (KPOSData._EventDataLength >= 1)
                {
                    int _intIndex = 0;

                    int _valueLength = KPOSData._EventData[_intIndex++];
                    if (_valueLength > 0 && _valueLength <= 255)
                    {
                        this._ValueEntered = new byte[_valueLength];
                        System.Buffer.BlockCopy(KPOSData._EventData, _intIndex, this._ValueEntered, 0, _valueLength);
                        _intIndex += _valueLength;
                    }

                    result = true;
                }
            }
            catch { }

            return result;
        }

        /// <summary>
        /// The error code is two bytes with the first byte high; a payload under 2 bytes keeps
        /// NO_ERROR and returns false.
        /// </summary>
        private bool ParseCardReadFailedData()
        {
            bool result = false;

            try
            {
                this._ErrorCode = (short)KPOSErrorCode.NO_ERROR;
                if (KPOSData._EventDataLength >= 2)
                {
                    this._ErrorCode = (short)((KPOSData._EventData[0] << 8) | KPOSData._EventData[1]);

                    result = true;
                }
            }
            catch { }

            return result;
        }

        /// <summary>
        /// Same decoding as ParseCardReadFailedData, and it writes the same _ErrorCode field.
        /// </summary>
        private bool ParseErrorOccurredData()
        {
            bool result = false;

            try
            {
                this._ErrorCode = (short)KPOSErrorCode.NO_ERROR;
                if (KPOSData._EventDataLength >= 2)
                {
                    this._ErrorCode = (short)((KPOSData._EventData[0] << 8) | KPOSData._EventData[1]);

                    result = true;
                }
            }
            catch { }

            return result;
        }

        /// <summary>
        /// Fixed layout: a 20-byte serial at offsets 0 to 19, then 56 bytes passed over (reserved,
        /// plugin usage, plugin holder) up to offset 76. Next come the entry mode at 76, the spec
        /// at 77, a two-byte blob size at 78 and 79, and the blob from 80. The 80-byte minimum is
        /// that fixed part.
        /// </summary>
        private bool ParseCardSwipedAndEncryptedData()
        {
            bool result = false;
            try
            {
                this._DeviceSerialNumber = null;
                this._POSEntryMode = 0;
                this._EncryptionData = null;
                this._EncryptionSpec = 0;
                this._EncryptionDataSize = 0;

                if (KPOSData._EventDataLength >= 80)
                {
                    int _intIndex = 0;
                    this._DeviceSerialNumber = new byte[20];
                    System.Buffer.BlockCopy(KPOSData._EventData, _intIndex, this._DeviceSerialNumber, 0, this._DeviceSerialNumber.Length);
                    _intIndex += this._DeviceSerialNumber.Length;
                    _intIndex += 16;        // reserved
                    _intIndex += 20;        // plugin usage
                    _intIndex += 20;        // plugin holder
                    this._POSEntryMode = KPOSData._EventData[_intIndex++];
                    this._EncryptionSpec = KPOSData._EventData[_intIndex++];
                    byte[] _bytUnit2 = new byte[2];
                    _bytUnit2[1] = KPOSData._EventData[_intIndex++];
                    _bytUnit2[0] = KPOSData._EventData[_intIndex++];
                    this._EncryptionDataSize = System.BitConverter.ToInt16(_bytUnit2, 0);
                    if (this._EncryptionDataSize > 0)
                    {
                        this._EncryptionData = new byte[this._EncryptionDataSize];
                        System.Buffer.BlockCopy(KPOSData._EventData, _intIndex, this._EncryptionData, 0, this._EncryptionDataSize);
                        _intIndex += this._EncryptionDataSize;
                    }
                    ParseEncryptionData();

                    result = true;
                }

            }
            catch { }

            return result;
        }

        /// <summary>
        /// The fallback type is the first payload byte; an empty payload keeps FALLBACK_TYPE_NONE
        /// and returns false.
        /// </summary>
        private bool ParseFallbackTriggeredData()
        {
            bool result = false;

            try
            {
                this._FallbackType = (short) KPOSFallbackType.FALLBACK_TYPE_NONE;
                if (KPOSData._EventDataLength >= 1)
                {
                    this._FallbackType = KPOSData._EventData[0];

                    result = true;
                }
            }
            catch { }

            return result;
        }

        /// <summary>
        /// The key is the first payload byte as a char; an empty payload keeps '\0' and returns
        /// false.
        /// </summary>
        private bool ParseKeyPressedData()
        {
            bool result = false;
            try
            {
                this._Key = '\0';
                if (KPOSData._EventDataLength >= 1)
                {
                    this._Key = (char)KPOSData._EventData[0];

                    result = true;
                }
            }
            catch { }

            return result;
        }

        /// <summary>
        /// The battery value is the first payload byte, kept unscaled.
        /// </summary>
        private bool ParseBatteryLowData()
        {
            bool result = false;
            try
            {
                this._BatteryPercentage = 0;
                if (KPOSData._EventDataLength >= 1)
                {
                    this._BatteryPercentage = KPOSData._EventData[0];

                    result = true;
                }
            }
            catch { }

            return result;
        }

        /// <summary>
        /// Fixed-width fields with no length prefixes: issuer 3 bytes at offset 0, track 3 30 bytes
        /// at 3, card serial 16 bytes at 33, bypass PIN 2 bytes at 49, encrypted data 132 bytes at
        /// 51. Their total, 183, is the minimum length, and a shorter payload leaves _ICCashRead
        /// null.
        /// </summary>
        private bool ParseICCashReadCompleteData()
        {
            bool result = false;
            try
            {
                this._ICCashRead = null;
                if (KPOSData._EventDataLength >= 183)
                {
                    int _intIndex = 0;

                    this._ICCashRead = new KPOSICCashRead();
                    this._ICCashRead.IssuerCode = new byte[3];
                    System.Buffer.BlockCopy(KPOSData._EventData, _intIndex, this._ICCashRead.IssuerCode, 0, this._ICCashRead.IssuerCode.Length);
                    _intIndex += this._ICCashRead.IssuerCode.Length;
                    this._ICCashRead.Track3 = new byte[30];
                    System.Buffer.BlockCopy(KPOSData._EventData, _intIndex, this._ICCashRead.Track3, 0, this._ICCashRead.Track3.Length);
                    _intIndex += this._ICCashRead.Track3.Length;
                    this._ICCashRead.CardSerialNumber = new byte[16];
                    System.Buffer.BlockCopy(KPOSData._EventData, _intIndex, this._ICCashRead.CardSerialNumber, 0, this._ICCashRead.CardSerialNumber.Length);
                    _intIndex += this._ICCashRead.CardSerialNumber.Length;
                    this._ICCashRead.BypassPin = new byte[2];
                    System.Buffer.BlockCopy(KPOSData._EventData, _intIndex, this._ICCashRead.BypassPin, 0, this._ICCashRead.BypassPin.Length);
                    _intIndex += this._ICCashRead.BypassPin.Length;
                    this._ICCashRead.EncryptedData = new byte[132];
                    System.Buffer.BlockCopy(KPOSData._EventData, _intIndex, this._ICCashRead.EncryptedData, 0, this._ICCashRead.EncryptedData.Length);
                    _intIndex += this._ICCashRead.EncryptedData.Length;

                    result = true;
                }
            }
            catch { }

            return result;
        }

        /// <summary>
        /// A count byte, then packed records of an index byte, a length byte and that many info
        /// bytes. Example: two accounts with 4 and 0 info bytes take offsets 1 to 6 and 7 to 8; the
        /// second has no Info array.
        /// </summary>
        private bool ParseICCashMultiAccountReadData()
        {
            bool result = false;
            try
            {
                this._ICCashAccounts = null;
                if (KPOSData._EventDataLength >= 1)
                {
                    int _intIndex = 0;

                    int accountCount = KPOSData._EventData[_intIndex++];
                    if (accountCount > 0)
                    {
                        this._ICCashAccounts = new KPOSICCashAccount[accountCount];
                        for (int _intCount = 0; _intCount < accountCount; _intCount++)
                        {
                            this._ICCashAccounts[_intCount] = new KPOSICCashAccount();
                            this._ICCashAccounts[_intCount].Index = KPOSData._EventData[_intIndex++];
                            this._ICCashAccounts[_intCount].Length = KPOSData._EventData[_intIndex++];
                            if (this._ICCashAccounts[_intCount].Length > 0)
                            {
                                this._ICCashAccounts[_intCount].Info = new byte[this._ICCashAccounts[_intCount].Length];
                                System.Buffer.BlockCopy(KPOSData._EventData, _intIndex, this._ICCashAccounts[_intCount].Info, 0, this._ICCashAccounts[_intCount].Length);
                                _intIndex += this._ICCashAccounts[_intCount].Length;
                            }
                        }
                    }

                    result = true;
                }
            }
            catch { }

            return result;
        }

        /// <summary>
        /// Reads only the UI request length byte and that many bytes; anything after them in the
        /// payload is ignored.
        /// </summary>
        private bool ParseEMVContactlessTransactionMessageSignalData()
        {
            bool result = false;
            try
            {
                EMV_CL_UIRequestLength = 0;
                EMV_CL_UIRequest = null;

                if (KPOSData._EventDataLength >= 1)
                {
                    int _intIndex = 0;

                    EMV_CL_UIRequestLength = KPOSData._EventData[_intIndex++]; //UIRequestsize

                    if (EMV_CL_UIRequestLength > 0)
                    {
                        EMV_CL_UIRequest = new byte[EMV_CL_UIRequestLength];
                        System.Buffer.BlockCopy(KPOSData._EventData, _intIndex, EMV_CL_UIRequest, 0, EMV_CL_UIRequestLength);
                        _intIndex += EMV_CL_UIRequestLength;
                    }

                   

                    result = true;
                }
            }
            catch { }

            return result;
        }

        
        /// <summary>
        /// Layout in order: a type byte, an AID length and AID, an outcome-set length and bytes, a
        /// UI request length and bytes. Then come three sections, each with a two-byte length
        /// (first byte high): the data record, kept as a tag list; the discretionary data, also a
        /// tag list; and the raw torn record. Last are a spec byte, a two-byte blob size and the
        /// blob. Each field's position is the sum of the lengths before it, so one wrong length
        /// shifts all later fields.
        /// </summary>
        private bool ParseEMVContactlessTransactionOutSignalData()
        {
            bool result = false;
            try
            {
                // Every contactless output and encryption field is reset before the length check,
                // so a short payload returns false with all of them at their defaults.
                this._emv_cl_outsignal_type = (char)0x01;

                this._aidLength = 0;
                this._aid = null;

                EMV_CL_OutcomeParameterSetLength = 0;
                EMV_CL_OutcomeParameterSet = null;
        
                EMV_CL_UIRequestLength = 0;
                EMV_CL_UIRequest = null;
                
                EMV_CL_DataRecordLength = 0;
                EMV_CL_DataRecord = null;

                EMV_CL_DiscretionaryLength = 0;
                EMV_CL_Discretionary = null;

                EMV_CL_TornRecordLength = 0;
                EMV_CL_TornRecord = null;
                
                this._EncryptionData = null;
                this._EncryptionSpec = 0;
                this._EncryptionDataSize = 0;

                if (KPOSData._EventDataLength >= 8)
                {
                    int _intIndex = 0;

                    this._emv_cl_outsignal_type = (char)KPOSData._EventData[_intIndex++];

                    this._aidLength = KPOSData._EventData[_intIndex++];
                    if (this._aidLength > 0)
                    {
                        this._aid = new byte[this._aidLength];
                        System.Buffer.BlockCopy(KPOSData._EventData, _intIndex, this._aid, 0, this._aidLength);
                        _intIndex += this._aidLength;
                    }
                    

                    EMV_CL_OutcomeParameterSetLength = KPOSData._EventData[_intIndex++];
                    if (EMV_CL_OutcomeParameterSetLength > 0)
                    {
                        EMV_CL_OutcomeParameterSet = new byte[EMV_CL_OutcomeParameterSetLength];
                        System.Buffer.BlockCopy(KPOSData._EventData, _intIndex, EMV_CL_OutcomeParameterSet, 0, EMV_CL_OutcomeParameterSetLength);
                        _intIndex += EMV_CL_OutcomeParameterSetLength;
                    }

                    EMV_CL_UIRequestLength = KPOSData._EventData[_intIndex++]; //UIRequestsize

                    if (EMV_CL_UIRequestLength > 0)
                    {
                        EMV_CL_UIRequest = new byte[EMV_CL_UIRequestLength];
                        System.Buffer.BlockCopy(KPOSData._EventData, _intIndex, EMV_CL_UIRequest, 0, EMV_CL_UIRequestLength);
                        _intIndex += EMV_CL_UIRequestLength;
                    }

                    byte[] _bytUnit2 = new byte[2];
                    _bytUnit2[1] = KPOSData._EventData[_intIndex++];
                    _bytUnit2[0] = KPOSData._EventData[_intIndex++];
                    // Example: length bytes 0x01 0x00 give 256, so the next 256 bytes become the
                    // data record and the discretionary length is read right after them.
                    EMV_CL_DataRecordLength = System.BitConverter.ToInt16(_bytUnit2, 0);

                    if (EMV_CL_DataRecordLength > 0)
                    {
                        byte[] _bytDataRecord = new byte[EMV_CL_DataRecordLength];

                        System.Buffer.BlockCopy(KPOSData._EventData, _intIndex, _bytDataRecord, 0, EMV_CL_DataRecordLength);
                        EMV_CL_DataRecord = new KPOSEMVTagList(_bytDataRecord, EMV_CL_DataRecordLength);

                        _intIndex += EMV_CL_DataRecordLength;
                    }

                    _bytUnit2 = new byte[2];
                    _bytUnit2[1] = KPOSData._EventData[_intIndex++];
                    _bytUnit2[0] = KPOSData._EventData[_intIndex++];
                    EMV_CL_DiscretionaryLength = System.BitConverter.ToInt16(_bytUnit2, 0);

                    if (EMV_CL_DiscretionaryLength > 0)
                    {
                        byte[] _bytDiscretionary = new byte[EMV_CL_DiscretionaryLength];
                        System.Buffer.BlockCopy(KPOSData._EventData, _intIndex, _bytDiscretionary, 0, EMV_CL_DiscretionaryLength);
                        EMV_CL_Discretionary = new KPOSEMVTagList(_bytDiscretionary, EMV_CL_DiscretionaryLength);

                        _intIndex += EMV_CL_DiscretionaryLength;
                    }

                    _bytUnit2 = new byte[2];
                    _bytUnit2[1] = KPOSData._EventData[_intIndex++];
                    _bytUnit2[0] = KPOSData._EventData[_intIndex++];
                    // The torn record stays a raw array, unlike the two tag list sections before
                    // it.
                    EMV_CL_TornRecordLength = System.BitConverter.ToInt16(_bytUnit2, 0);

                    if (EMV_CL_TornRecordLength > 0)
                    {
                        EMV_CL_TornRecord = new byte[EMV_CL_TornRecordLength];
                        System.Buffer.BlockCopy(KPOSData._EventData, _intIndex, EMV_CL_TornRecord, 0, EMV_CL_TornRecordLength);

                        _intIndex += EMV_CL_TornRecordLength;
                    }
                    

                    this._EncryptionSpec = KPOSData._EventData[_intIndex++];
                    _bytUnit2 = new byte[2];
                    _bytUnit2[1] = KPOSData._EventData[_intIndex++];
                    _bytUnit2[0] = KPOSData._EventData[_intIndex++];
                    this._EncryptionDataSize = System.BitConverter.ToInt16(_bytUnit2, 0);
                    if (this._EncryptionDataSize > 0)
                    {
                        this._EncryptionData = new byte[this._EncryptionDataSize];
                        System.Buffer.BlockCopy(KPOSData._EventData, _intIndex, this._EncryptionData, 0, this._EncryptionDataSize);
                        _intIndex += this._EncryptionDataSize;
                    }
                    // Called after the spec and blob are stored, as ParseEncryptionData reads both
                    // fields.
                    ParseEncryptionData();

                    result = true;
                }
            }
            catch { }

            return result;
        }

        /// <summary>
        /// A result byte, then the same tag list and encryption blob layout as
        /// ParseEMVCTDataReadData, shifted by one byte. The 6-byte minimum is 1 + 2 + 1 + 2 with
        /// both variable parts empty.
        /// </summary>
        private bool ParseEMVContactlessClearingRecordsData()
        {
            bool result = false;
            try
            {
                this._Transaction_Result = 0;
                this._TAGList = null;
                this._EncryptionData = null;
                this._EncryptionSpec = 0;
                this._EncryptionDataSize = 0;

                if (KPOSData._EventDataLength >= 6)
                {
                    int _intIndex = 0;

                    // Result byte at offset 0; the GetTransactionResult summary lists the codes it
                    // expects.
                    this._Transaction_Result = KPOSData._EventData[_intIndex++];

                    byte[] _bytUnit2 = new byte[2];
                    _bytUnit2[1] = KPOSData._EventData[_intIndex++];
                    _bytUnit2[0] = KPOSData._EventData[_intIndex++];
                    short _tagListSize = System.BitConverter.ToInt16(_bytUnit2, 0);
                    if (_tagListSize > 0)
                    {
                        byte[] _bytTagList = new byte[_tagListSize];
                        System.Buffer.BlockCopy(KPOSData._EventData, _intIndex, _bytTagList, 0, _tagListSize);
                        this._TAGList = new KPOSEMVTagList(_bytTagList, _tagListSize);

                        _intIndex += _tagListSize;
                    }

                    this._EncryptionSpec = KPOSData._EventData[_intIndex++];
                    _bytUnit2[1] = KPOSData._EventData[_intIndex++];
                    _bytUnit2[0] = KPOSData._EventData[_intIndex++];
                    this._EncryptionDataSize = System.BitConverter.ToInt16(_bytUnit2, 0);
                    if (this._EncryptionDataSize > 0)
                    {
                        this._EncryptionData = new byte[this._EncryptionDataSize];
                        System.Buffer.BlockCopy(KPOSData._EventData, _intIndex, this._EncryptionData, 0, this._EncryptionDataSize);
                        _intIndex += this._EncryptionDataSize;
                    }
                    ParseEncryptionData();

                    result = true;
                }
            }
            catch { }

            return result;
        }

        /// <summary>
        /// A two-byte size (first byte high), then the DEK bytes. A size of 0 or less leaves the
        /// DEK null but still returns true.
        /// </summary>
        private bool ParseEMVContactlessDEK()
        {
            bool result = false;
            try
            {
                this.EMV_CL_DEK = null;

                if (KPOSData._EventDataLength >= 2)
                {
                    int _intIndex = 0;

                    byte[] _bytUnit2 = new byte[2];
                    _bytUnit2[1] = KPOSData._EventData[_intIndex++];
                    _bytUnit2[0] = KPOSData._EventData[_intIndex++];
                    short _DEKSize = System.BitConverter.ToInt16(_bytUnit2, 0);
                    if (_DEKSize > 0)
                    {
                        this.EMV_CL_DEK = new byte[_DEKSize];
                        System.Buffer.BlockCopy(KPOSData._EventData, _intIndex, this.EMV_CL_DEK, 0, _DEKSize);
                    }

                    result = true;
                }
            }
            catch { }

            return result;
        }

        /// <summary>
        /// The DET number is the first payload byte; an empty payload keeps 0 and returns false.
        /// </summary>
        private bool ParseEMVContactlessDET()
        {
            bool result = false;
            try
            {
                this.EMV_CL_DET_NUMBER = 0;

                if (KPOSData._EventDataLength >= 1)
                {
                    int _intIndex = 0;

                    this.EMV_CL_DET_NUMBER = KPOSData._EventData[_intIndex++];

                    result = true;
                }
            }
            catch { }

            return result;
        }
        /// <summary>
        /// Three single-byte error values at offsets 0 to 2, then a two-byte result code at offsets
        /// 3 and 4 with the first byte high. The 5-byte minimum is exactly those fields. Example: a
        /// code of 0x00 0x05 sets _EMVResultCode to 5.
        /// </summary>
        private bool ParseEMVContactlessTransactionOutcomePaywave()
        {
            bool result = false;
            try
            {
                this.EMV_CL_PAYWAVE_L1_ERROR = 0;
                EMV_CL_PAYWAVE_L2_ERROR = 0;
                EMV_CL_PAYWAVE_L3_ERROR = 0;

                if (KPOSData._EventDataLength >= 5)
                {
                    int _intIndex = 0;

                    this.EMV_CL_PAYWAVE_L1_ERROR = KPOSData._EventData[_intIndex++];
                    this.EMV_CL_PAYWAVE_L2_ERROR = KPOSData._EventData[_intIndex++];
                    this.EMV_CL_PAYWAVE_L3_ERROR = KPOSData._EventData[_intIndex++];
                    this._EMVResultCode = (short)((KPOSData._EventData[_intIndex] << 8) | KPOSData._EventData[_intIndex + 1]);
       
                    _intIndex += 2;
                    
                    result = true;
                }
            }
            catch { }

            return result;
        }
        /// <summary>
        /// Splits _EncryptionData according to _EncryptionSpec. Every derived field is reset first,
        /// so a null blob, an unknown spec or a blob below the spec's minimum leaves all of them at
        /// 0 or null. Exceptions are swallowed, keeping whatever was set before the failure.
        /// </summary>
        private void ParseEncryptionData()
        {
            try
            {
                this._EncryptionType = 0;
                this._UnencryptedTrack1Length = 0;
                this._UnencryptedTrack2Length = 0;
                this._UnencryptedTrack3Length = 0;
                this._UnencryptedPANLength = 0;
                this._EncryptedTrack1Length = 0;
                this._EncryptedTrack2Length = 0;
                this._EncryptedTrack3Length = 0;
                this._EncryptedPANLength = 0;
                this._DigestType = 0;
                this._Track1DigestLength = 0;
                this._Track2DigestLength = 0;
                this._Track3DigestLength = 0;
                this._PANDigestLength = 0;
                this._EncryptedTrack1Bytes = null;
                this._EncryptedTrack2Bytes = null;
                this._EncryptedTrack3Bytes = null;
                this._EncryptedPANBytes = null;
                this._Track1DigestBytes = null;
                this._Track2DigestBytes = null;
                this._Track3DigestBytes = null;
                this._PANDigestBytes = null;
                this._CardDataKSN = null;
                this._cardDataEncSpec2List = null;

                if (this._EncryptionData != null)
                {
                    if (this._EncryptionSpec == KPOSEncryptionSpec.Spec1)
                    {
                        // Spec1: a 14-byte header of one-byte values, then a 20-byte KSN at
                        // offsets 14 to 33, so 34 bytes is the minimum. Eight sections follow,
                        // packed in order: encrypted track 1, 2, 3 and PAN, then digests of track
                        // 1, 2, 3 and PAN, each sized by its header byte.
                        if (this._EncryptionData.Length >= 34)
                        {
                            int _intIndex = 0;
                            this._EncryptionType = this._EncryptionData[_intIndex++];
                            this._UnencryptedTrack1Length = this._EncryptionData[_intIndex++];
                            this._UnencryptedTrack2Length = this._EncryptionData[_intIndex++];
                            this._UnencryptedTrack3Length = this._EncryptionData[_intIndex++];
                            this._UnencryptedPANLength = this._EncryptionData[_intIndex++];
                            this._EncryptedTrack1Length = this._EncryptionData[_intIndex++];
                            this._EncryptedTrack2Length = this._EncryptionData[_intIndex++];
                            this._EncryptedTrack3Length = this._EncryptionData[_intIndex++];
                            this._EncryptedPANLength = this._EncryptionData[_intIndex++];
                            this._DigestType = this._EncryptionData[_intIndex++];
                            this._Track1DigestLength = this._EncryptionData[_intIndex++];
                            this._Track2DigestLength = this._EncryptionData[_intIndex++];
                            this._Track3DigestLength = this._EncryptionData[_intIndex++];
                            this._PANDigestLength = this._EncryptionData[_intIndex++];
                            this._CardDataKSN = new byte[20];
                            System.Buffer.BlockCopy(this._EncryptionData, _intIndex, this._CardDataKSN, 0, this._CardDataKSN.Length);
                            _intIndex += this._CardDataKSN.Length;
                            // Example: encrypted lengths 48, 32, 0 and 16 put track 1 at offsets
                            // 34 to 81, track 2 at 82 to 113, track 3 as an empty array, the PAN
                            // at 114 to 129, and the track 1 digest from 130. A zero length gives
                            // an empty array, not null.
                            this._EncryptedTrack1Bytes = new byte[this._EncryptedTrack1Length];
                            System.Buffer.BlockCopy(this._EncryptionData, _intIndex, this._EncryptedTrack1Bytes, 0, this._EncryptedTrack1Length);
                            _intIndex += this._EncryptedTrack1Length;
                            this._EncryptedTrack2Bytes = new byte[this._EncryptedTrack2Length];
                            System.Buffer.BlockCopy(this._EncryptionData, _intIndex, this._EncryptedTrack2Bytes, 0, this._EncryptedTrack2Length);
                            _intIndex += this._EncryptedTrack2Length;
                            this._EncryptedTrack3Bytes = new byte[this._EncryptedTrack3Length];
                            System.Buffer.BlockCopy(this._EncryptionData, _intIndex, this._EncryptedTrack3Bytes, 0, this._EncryptedTrack3Length);
                            _intIndex += this._EncryptedTrack3Length;
                            this._EncryptedPANBytes = new byte[this._EncryptedPANLength];
                            System.Buffer.BlockCopy(this._EncryptionData, _intIndex, this._EncryptedPANBytes, 0, this._EncryptedPANLength);
                            _intIndex += this._EncryptedPANLength;
                            this._Track1DigestBytes = new byte[this._Track1DigestLength];
                            System.Buffer.BlockCopy(this._EncryptionData, _intIndex, this._Track1DigestBytes, 0, this._Track1DigestLength);
                            _intIndex += this._Track1DigestLength;
                            this._Track2DigestBytes = new byte[this._Track2DigestLength];
                            System.Buffer.BlockCopy(this._EncryptionData, _intIndex, this._Track2DigestBytes, 0, this._Track2DigestLength);
                            _intIndex += this._Track2DigestLength;
                            this._Track3DigestBytes = new byte[this._Track3DigestLength];
                            System.Buffer.BlockCopy(this._EncryptionData, _intIndex, this._Track3DigestBytes, 0, this._Track3DigestLength);
                            _intIndex += this._Track3DigestLength;
                            this._PANDigestBytes = new byte[this._PANDigestLength];
                            System.Buffer.BlockCopy(this._EncryptionData, _intIndex, this._PANDigestBytes, 0, this._PANDigestLength);
                            _intIndex += this._PANDigestLength;
                        }
                    }
                    else if (this._EncryptionSpec == KPOSEncryptionSpec.Spec2)
                    {
                        // Spec2: 41 bytes passed over, a 32-byte encrypted PAN at offsets 41 to
                        // 72, and a two-byte key data length at 73 and 74; the 75-byte minimum
                        // covers exactly these fields.
                        if (this._EncryptionData.Length >= 75)
                        {
                            int _intIndex = 0;
                            // plugin usage(20) + plugin holder(21)
                            _intIndex += 41;
                            this._EncryptedPANBytes = new byte[32];
                            System.Buffer.BlockCopy(this._EncryptionData, _intIndex, this._EncryptedPANBytes, 0, this._EncryptedPANBytes.Length);
                            _intIndex += this._EncryptedPANBytes.Length;
                            byte[] _bytUnit2 = new byte[2];
                            _bytUnit2[1] = this._EncryptionData[_intIndex++];
                            _bytUnit2[0] = this._EncryptionData[_intIndex++];
                            int ksnDataLength = System.BitConverter.ToInt16(_bytUnit2, 0);
                            // Only a positive key data length leads to reading the record count at
                            // offset 75 and the records after it.
                            if (ksnDataLength > 0)
                            {
                                short _encryptDataCount = this._EncryptionData[_intIndex++];
                                if (_encryptDataCount > 0)
                                {
                                    byte[] _bytNextData = new byte[96];
                                    this._cardDataEncSpec2List = new KPOSCardDataEncSpec2[_encryptDataCount];
                                    // Each record has 4 bytes passed over and then 96 bytes handed
                                    // to KPOSCardDataEncSpec2.ParseData, 100 bytes in all.
                                    // Example: with a count of 2, the first record's data spans
                                    // offsets 80 to 175 and the second's 180 to 275. The same
                                    // 96-byte scratch array is refilled for every record.
                                    for (int _intCount = 0; _intCount < _encryptDataCount; _intCount++)
                                    {
                                        _intIndex += 4;
                                        System.Buffer.BlockCopy(this._EncryptionData, _intIndex, _bytNextData, 0, _bytNextData.Length);
                                        _intIndex += _bytNextData.Length;
                                        this._cardDataEncSpec2List[_intCount] = new KPOSCardDataEncSpec2();
                                        // When an entry's ParseData returns false the loop stops:
                                        // that entry stays in the list and any later slots stay
                                        // null.
                                        if (!this._cardDataEncSpec2List[_intCount].ParseData(_bytNextData))
                                            return;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch { }
        }

        private bool Parse()
        {
            bool result = false;
            try
            {

            }
            catch { }

            return result;
        }
        #endregion

        #region Getter methods
        /// <summary>
        /// Raw command code from the frame header, before any event remapping.
        /// </summary>
        internal short GetCommandCode()
        {
            return this._CommandCode;
        }

        internal short GetNFCCardType()
        {
            return this._NFCType;
        }

        /// <summary>
        /// Returns a new array with the UID bytes in reverse order, so the stored UID is unchanged.
        /// Example: 0x04 0xA1 0x7C becomes 0x7C 0xA1 0x04. A null or empty UID gives null.
        /// </summary>
        internal byte[] GetNFCUIDReversed()
        {
            if (this._NFCUID == null)
                return null;

            if (this._NFCUID.Length == 0)
                return null;

            byte[] _reversed = new byte[this._NFCUID.Length];
            System.Buffer.BlockCopy(this._NFCUID, 0, _reversed, 0, _reversed.Length);
            Array.Reverse(_reversed, 0, _reversed.Length);

            return _reversed;
        }

        /// <summary>
        /// Returns the stored array itself; it is null when the data length was rejected.
        /// </summary>
        internal byte[] GetNFCData()
        {
            return this._NFCData;
        }

        /// <summary>
        /// Returns the event code.
        /// </summary>
        /// <returns></returns>
        public short GetEventCode()
        {
            return this._EventCode;
        }

        /// <summary>
        /// Returns the barcode data bytes.
        /// </summary>
        /// <returns></returns>
        public byte[] GetBarcodeBytes()
        {
            // Returns the stored array itself, so changes a caller makes to it also change what
            // later calls return.
            return this._BarcodeData;
        }

        /// <summary>
        /// Returns the NFC UID data bytes.
        /// </summary>
        /// <returns></returns>
        public byte[] GetNFCUIDBytes()
        {
            return this._NFCUID;
        }

        /// <summary>
        /// Returns the index of selected item.
        /// </summary>
        /// <returns></returns>
        public byte GetSelectedItemIndex()
        {
            return this._selectedItemIndex;
        }

        /// <summary>
        /// Returns the string type NFC UID data.
        /// </summary>
        /// <returns></returns>
        public string GetNFCUID()
        {
            // Each byte becomes two uppercase hex digits, in stored order. Example: 0x04 0xA1
            // gives "04A1". A missing UID gives an empty string rather than null.
            string _strNFCUID = string.Empty;
            if (this._NFCUID != null)
            {
                if (this._NFCUID.Length > 0)
                {
                    byte[] _bytUID = new byte[this._NFCUID.Length];
                    System.Buffer.BlockCopy(this._NFCUID, 0, _bytUID, 0, _bytUID.Length);
                    foreach (byte _byt in _bytUID)
                        _strNFCUID += _byt.ToString("X2");
                }
            }
            return _strNFCUID;
        }

        /// <summary>
        /// Returns the string type track 1 data.
        /// </summary>
        /// <returns></returns>
        public string GetTrack1()
        {
            // Decodes a copy of the track bytes as UTF-8; a rejected or absent track gives an
            // empty string.
            string _strTrack1 = string.Empty;
            if (this._Track1Data != null)
            {
                if (this._Track1Data.Length > 0)
                {
                    byte[] _bytData = new byte[this._Track1Data.Length];
                    System.Buffer.BlockCopy(this._Track1Data, 0, _bytData, 0, _bytData.Length);
                    _strTrack1 = System.Text.Encoding.UTF8.GetString(_bytData);
                }
            }
            return _strTrack1;
        }

        /// <summary>
        /// Returns the string type track 2 data.
        /// </summary>
        /// <returns></returns>
        public string GetTrack2()
        {
            string _strTrack2 = string.Empty;
            if (this._Track2Data != null)
            {
                if (this._Track2Data.Length > 0)
                {
                    byte[] _bytData = new byte[this._Track2Data.Length];
                    System.Buffer.BlockCopy(this._Track2Data, 0, _bytData, 0, _bytData.Length);
                    _strTrack2 = System.Text.Encoding.UTF8.GetString(_bytData);
                }
            }
            return _strTrack2;
        }

        /// <summary>
        /// Returns the string type track 3 data.
        /// </summary>
        /// <returns></returns>
        public string GetTrack3()
        {
            string _strTrack3 = string.Empty;
            if (this._Track3Data != null)
            {
                if (this._Track3Data.Length > 0)
                {
                    byte[] _bytData = new byte[this._Track3Data.Length];
                    System.Buffer.BlockCopy(this._Track3Data, 0, _bytData, 0, _bytData.Length);
                    _strTrack3 = System.Text.Encoding.UTF8.GetString(_bytData);
                }
            }
            return _strTrack3;
        }

        /// <summary>
        /// Returns the POS entry mode (for KDC200DM(H) HealthCare).
        /// </summary>
        /// <returns></returns>
        public short GetPOSEntryMode()
        {
            // Set only by the plain swipe and encrypted swipe parsers; 0 after any other event.
            return this._POSEntryMode;
        }

        /// <summary>
        /// Returns the encryption format.
        /// </summary>
        /// <returns></returns>
        public short GetEncryptionSpec()
        {
            return this._EncryptionSpec;
        }

        /// <summary>
        /// Returns the size of encrypted data.
        /// </summary>
        /// <returns></returns>
        public short GetEncryptedDataSize()
        {
            // The declared size exactly as read, which may be 0 or negative when no blob was
            // stored.
            return this._EncryptionDataSize;
        }

        /// <summary>
        /// Returns the encryption format.
        /// </summary>
        /// <returns></returns>
        public short GetEncryptionType()
        {
            // Filled only from the first byte of a Spec1 blob; 0 under any other spec.
            return this._EncryptionType;
        }

        /// <summary>
        /// Returns the whole encrypted data.
        /// </summary>
        /// <returns></returns>
        public byte[] GetEncryptionData()
        {
            // The whole blob, before ParseEncryptionData splits it; null when the declared size
            // was not positive.
            return this._EncryptionData;
        }

        /// <summary>
        /// Returns the IC Cash read data.
        /// </summary>
        /// <returns></returns>
        public KPOSICCashRead GetICCashRead()
        {
            return this._ICCashRead;
        }

        /// <summary>
        /// Returns the account informations.
        /// </summary>
        /// <returns></returns>
        public KPOSICCashAccount[] GetICCashAccounts()
        {
            return this._ICCashAccounts;
        }

        /// <summary>
        /// Returns the size of un-encrypted Track1 data.
        /// </summary>
        /// <returns></returns>
        public short GetUnencryptedTrack1Length()
        {
            // Spec1 header byte 1; the other unencrypted lengths follow at bytes 2 to 4.
            return this._UnencryptedTrack1Length;
        }

        /// <summary>
        /// Returns the size of un-encrypted Track2 data.
        /// </summary>
        /// <returns></returns>
        public short GetUnencryptedTrack2Length()
        {
            return this._UnencryptedTrack2Length;
        }

        /// <summary>
        /// Returns the size of un-encrypted Track3 data.
        /// </summary>
        /// <returns></returns>
        public short GetUnencryptedTrack3Length()
        {
            return this._UnencryptedTrack3Length;
        }

        /// <summary>
        /// Returns the size of masked PAN data.
        /// </summary>
        /// <returns></returns>
        public short GetUnencryptedPANLength()
        {
            return this._UnencryptedPANLength;
        }

        /// <summary>
        /// Returns the size of Track1 encrypted data.
        /// </summary>
        /// <returns></returns>
        public short GetEncryptedTrack1Length()
        {
            // Spec1 header byte 5; it sizes the encrypted track 1 slice that starts right after
            // the 34-byte header and KSN.
            return this._EncryptedTrack1Length;
        }

        /// <summary>
        /// Returns the size of Track2 encrypted data.
        /// </summary>
        /// <returns></returns>
        public short GetEncryptedTrack2Length()
        {
            return this._EncryptedTrack2Length;
        }

        /// <summary>
        /// Returns the size of Track3 encrypted data.
        /// </summary>
        /// <returns></returns>
        public short GetEncryptedTrack3Length()
        {
            return this._EncryptedTrack3Length;
        }

        /// <summary>
        /// Returns the size of PAN encrypted data.
        /// </summary>
        /// <returns></returns>
        public short GetEncryptedPANLength()
        {
            return this._EncryptedPANLength;
        }

        /// <summary>
        /// Returns the encrypted Track1 data bytes.
        /// </summary>
        /// <returns></returns>
        public byte[] GetEncryptedTrack1Bytes()
        {
            return this._EncryptedTrack1Bytes;
        }

        /// <summary>
        /// Returns the encrypted Track2 data bytes.
        /// </summary>
        /// <returns></returns>
        public byte[] GetEncryptedTrack2Bytes()
        {
            return this._EncryptedTrack2Bytes;
        }

        /// <summary>
        /// Returns the encrypted Track3 data bytes.
        /// </summary>
        /// <returns></returns>
        public byte[] GetEncryptedTrack3Bytes()
        {
            return this._EncryptedTrack3Bytes;
        }

        /// <summary>
        /// Returns the encrypted PAN data bytes.
        /// </summary>
        /// <returns></returns>
        public byte[] GetEncryptedPANBytes()
        {
            // Under Spec1 this slice is sized by header byte 8; under Spec2 it is always 32 bytes
            // taken from offset 41.
            return this._EncryptedPANBytes;
        }

        /// <summary>
        /// Returns the digest algorithm type.
        /// </summary>
        /// <returns></returns>
        public short GetDigestType()
        {
            // Spec1 header byte 9; the four digest lengths follow at bytes 10 to 13.
            return this._DigestType;
        }

        /// <summary>
        /// Returns the size of Track1 digest data.
        /// </summary>
        /// <returns></returns>
        public short GetTrack1DigestLength()
        {
            return this._Track1DigestLength;
        }

        /// <summary>
        /// Returns the size of Track2 digest data.
        /// </summary>
        /// <returns></returns>
        public short GetTrack2DigestLength()
        {
            return this._Track2DigestLength;
        }

        /// <summary>
        /// Returns the size of Track3 digest data.
        /// </summary>
        /// <returns></returns>
        public short GetTrack3DigestLength()
        {
            return this._Track3DigestLength;
        }

        /// <summary>
        /// Returns the size of PAN digest data.
        /// </summary>
        /// <returns></returns>
        public short GetPANDigestLength()
        {
            return this._PANDigestLength;
        }

        /// <summary>
        /// Returns the digest data bytes of Track1.
        /// </summary>
        /// <returns></returns>
        public byte[] GetTrack1DigestBytes()
        {
            return this._Track1DigestBytes;
        }

        /// <summary>
        /// Returns the digest data bytes of Track2.
        /// </summary>
        /// <returns></returns>
        public byte[] GetTrack2DigestBytes()
        {
            return this._Track2DigestBytes;
        }

        /// <summary>
        /// Returns the digest data bytes of Track3.
        /// </summary>
        /// <returns></returns>
        public byte[] GetTrack3DigestBytes()
        {
            return this._Track3DigestBytes;
        }

        /// <summary>
        /// Returns the digest data bytes of PAN.
        /// </summary>
        /// <returns></returns>
        public byte[] GetPANDigestBytes()
        {
            return this._PANDigestBytes;
        }

        /// <summary>
        /// Returns the 'KSN' on the type of 'card data'.
        /// </summary>
        /// <returns></returns>
        public string GetCardDataKSN()
        {
            // Decodes the 20 KSN bytes of a Spec1 blob as UTF-8; under any other spec the result
            // is an empty string.
            string _strKSN = string.Empty;
            if (this._CardDataKSN != null)
            {
                if (this._CardDataKSN.Length > 0)
                {
                    byte[] _bytKSN = new byte[this._CardDataKSN.Length];
                    System.Buffer.BlockCopy(this._CardDataKSN, 0, _bytKSN, 0, _bytKSN.Length);
                    _strKSN = System.Text.Encoding.UTF8.GetString(_bytKSN);
                }
            }
            return _strKSN;
        }

        /// <summary>
        /// Returns the device serial number.
        /// </summary>
        /// <returns></returns>
        public string GetDeviceSerialNumber()
        {
            // Decodes the 20 serial bytes from an encrypted-swipe payload as UTF-8; empty after
            // other events.
            string _strSN = string.Empty;
            if (this._DeviceSerialNumber != null)
            {
                if (this._DeviceSerialNumber.Length > 0)
                {
                    byte[] _bytSN = new byte[this._DeviceSerialNumber.Length];
                    System.Buffer.BlockCopy(this._DeviceSerialNumber, 0, _bytSN, 0, _bytSN.Length);
                    _strSN = System.Text.Encoding.UTF8.GetString(_bytSN);
                }
            }
            return _strSN;
        }

        /// <summary>
        /// Returns whether the card has only one AID.
        /// </summary>
        /// <returns></returns>
        public bool IsAutoAppSelection()
        {
            // True only when the card-inserted payload's first byte was exactly 0x01.
            return this._IsAutoAppSelection;
        }

        /// <summary>
        /// Returns the number of EMV application AIDs the card has.
        /// </summary>
        /// <returns></returns>
        public short GetNumberOfAIDs()
        {
            // The application count byte as read, which matches the length of the list from
            // GetEMVApplicationList when it is positive.
            return this._NumberOfAIDs;
        }

        /// <summary>
        /// Returns EMV application list.
        /// </summary>
        /// <returns></returns>
        public KPOSEMVApplication[] GetEMVApplicationList()
        {
            return this._EMVApps;
        }

        /// <summary>
        /// Returns the tag list object for EMV processing.
        /// </summary>
        /// <returns></returns>
        public KPOSEMVTagList GetEMVTagList()
        {
            // Whichever EMV or clearing-records parser ran last on this instance decides this
            // list; it is null when that payload's tag list size was not positive.
            return this._TAGList;
        }

        /// <summary>
        /// Returns the result code of EMV transaction.
        /// </summary>
        /// <returns></returns>
        public short GetEMVResultCode()
        {
            // Set by the failed-transaction and payWave outcome parsers; 0 when neither ran.
            return this._EMVResultCode;
        }
        /// <summary>
        /// Returns the fallback type.
        /// </summary>
        /// <returns></returns>
        public short GetEMVFallbackType()
        {
            // The fallback type byte, or FALLBACK_TYPE_NONE when the payload was empty.
            return this._FallbackType;
        }

        /// <summary>
        /// Returns the error code.
        /// </summary>
        /// <returns></returns>
        public short GetErrorCode()
        {
            return this._ErrorCode;
        }

        /// <summary>
        /// Returns the PIN block bytes.
        /// </summary>
        /// <returns></returns>
        public byte[] GetPinBlockBytes()
        {
            // The 16-byte PIN block from the requested-transaction or PIN-block events, returned
            // as the stored array.
            return this._PINBlockData;
        }

        /// <summary>
        /// Returns the 'KSN' on the type of 'PIN block'.
        /// </summary>
        /// <returns></returns>
        public string GetPinBlockKSN()
        {
            // Decodes the PIN block KSN bytes as UTF-8; a KSN length of 0 gives an empty string.
            string _strKSN = string.Empty;
            if (this._PINBlockKSN != null)
            {
                if (this._PINBlockKSN.Length > 0)
                {
                    byte[] _bytKSN = new byte[this._PINBlockKSN.Length];
                    System.Buffer.BlockCopy(this._PINBlockKSN, 0, _bytKSN, 0, _bytKSN.Length);
                    _strKSN = System.Text.Encoding.UTF8.GetString(_bytKSN);
                }
            }
            return _strKSN;
        }

        /// <summary>
        /// Returns the value entered.
        /// </summary>
        /// <returns></returns>
        public string GetValueEntered()
        {
            // Decodes the entered bytes as UTF-8; an empty or absent value gives an empty string.
            string _strValue = string.Empty;
            if (this._ValueEntered != null)
            {
                if (this._ValueEntered.Length > 0)
                {
                    byte[] _bytValue = new byte[this._ValueEntered.Length];
                    System.Buffer.BlockCopy(this._ValueEntered, 0, _bytValue, 0, _bytValue.Length);
                    _strValue = System.Text.Encoding.UTF8.GetString(_bytValue);
                }
            }
            return _strValue;
        }

        /// <summary>
        /// Returns the value entered data bytes.
        /// </summary>
        /// <returns></returns>
        public byte[] GetValueEnteredBytes()
        {
            return this._ValueEntered;
        }

        /// <summary>
        /// Returns the pressed key information of external PinPad.
        /// </summary>
        /// <returns></returns>
        public char GetPressedKey()
        {
            return this._Key;
        }

        /// <summary>
        /// Returns the battery status. (for EV_BATTERY_LOW Event)
        /// </summary>
        /// <returns></returns>
        public short GetBatteryStatus()
        {
            // The raw battery byte widened to short, unscaled.
            return this._BatteryPercentage;
        }

        /// <summary>
        /// Returns the Transaction_Result Code of EMV Contactless transaction.
        /// (0x01 : Approved, 0x02 : Declined, 0x03 : Terminated)
        /// </summary>
        /// <returns></returns>
        public short GetTransactionResult()
        {
            return this._Transaction_Result;
        }

        /// <summary>
        /// Returns the length of AID.
        /// </summary>
        /// <returns></returns>
        public short GetAIDLength()
        {
            // The AID length byte from an out-signal payload; 0 when no AID was sent.
            return this._aidLength;
        }

        /// <summary>
        /// Returns the bytes of AID.
        /// </summary>
        /// <returns></returns>
        public byte[] GetAIDBytes()
        {
            return this._aid;
        }


        /// <summary>
        /// Out-signal type char, 0x01 unless an out-signal payload of at least 8 bytes supplied
        /// another.
        /// </summary>
        public char GetEMVCLOutSignalType()
        {
            return this._emv_cl_outsignal_type;
        }




        /// <summary>
        /// Returns the VAN Code list.
        /// </summary>
        /// <returns></returns>
        public string[] GetSpec2VANCodeList()
        {
            // Returns the VAN code of each Spec2 entry, in record order; null when no Spec2 list
            // was built.
            if (this._cardDataEncSpec2List == null || this._cardDataEncSpec2List.Length < 1)
                return null;

            string[] _strVans = new string[this._cardDataEncSpec2List.Length];
            for (int _intCount = 0; _intCount < this._cardDataEncSpec2List.Length; _intCount++)
                _strVans[_intCount] = this._cardDataEncSpec2List[_intCount].GetVANCode();
            return _strVans;
        }

        /// <summary>
        /// Returns the encrypted card data bytes.
        /// </summary>
        /// <returns></returns>
        public byte[] GetSpec2EncryptedCardData(string vanCode)
        {
            // Compares vanCode with each entry's code by ordinal string equality, so case matters.
            // The first match wins, and null is returned for a null or empty code, a missing list
            // or no match.
            if (string.IsNullOrEmpty(vanCode) || this._cardDataEncSpec2List == null || this._cardDataEncSpec2List.Length < 1)
                return null;

            for (int _intCount = 0; _intCount < this._cardDataEncSpec2List.Length; _intCount++)
            {
                if (vanCode == this._cardDataEncSpec2List[_intCount].GetVANCode())
                    return this._cardDataEncSpec2List[_intCount].GetCardData();
            }

            return null;
        }

        #endregion Getter methods
    }
}
