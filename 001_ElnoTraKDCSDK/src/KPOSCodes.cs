namespace ElnoTra.KDC.SDK
{
    /// <summary>
    /// Return codes of the POS methods, the KPOSConstants result codes of the same roles.
    /// </summary>
    internal class ErrorCodes
    {
        internal const short ERROR_CODE_FAIL = KPOSConstants.RCODE_NO_RESPONSE;
        internal const short ERROR_CODE_IS_DOING_BUSY = KPOSConstants.RCODE_DEVICE_BUSY;
        internal const short ERROR_CODE_RESPONSE_FAIL = KPOSConstants.RCODE_INVALID_RESPONSE;
        internal const short ERROR_CODE_NOT_KPOS = KPOSConstants.RCODE_NOT_SUPPORT;
        internal const short ERROR_CODE_INVALID_PARAM = KPOSConstants.RCODE_INVALID_PARAMETER;
    }

    /// <summary>
    /// Event codes at offset 10 of an event frame; where KPOSConstants names the event, its EVT_
    /// value. A manual entry (257, 258) pressed once becomes 0x02xx, pressed twice 0x03xx.
    /// </summary>
    internal class KPOSEventCode
    {
        internal const short EV_MANUAL_ENTRY = 257;
        internal const short EV_BARCODE_MANUAL_ENTRY = 258;
        internal const short EV_MANUAL_SINGLE_PRESSED = 513;
        internal const short EV_BARCODE_SINGLE_PRESSED = 514;
        internal const short EV_MANUAL_DOUBLE_PRESSED = 769;
        internal const short EV_BARCODE_DOUBLE_PRESSED = 770;
        internal const short EV_MS_CARD_SWIPED = KPOSConstants.EVT_CARD_SWIPED;
        internal const short EV_EMV_CARD_INSERTED = KPOSConstants.EVT_EMV_CARD_INSERTED;
        internal const short EV_CARD_READ_FAILED = KPOSConstants.EVT_CARD_READ_FAILED;
        internal const short EV_PIN_BLOCK_GENERATED = KPOSConstants.EVT_PINBLOCK_GENERATED;
        internal const short EV_BARCODE_SCANNED = KPOSConstants.EVT_BARCODE_SCANNED;
        internal const short EV_NFC_CARD_TAPPED = KPOSConstants.EVT_NFC_CARD_TAPPED;
        internal const short EV_ITEM_SELECTED = KPOSConstants.EVT_ITEM_SELECTED;
        internal const short EV_VALUE_ENTERED = KPOSConstants.EVT_VALUE_ENTERED;
        internal const short EV_EMV_TRANSACTION_REQUESTED = KPOSConstants.EVT_EMV_TRANSACTION_REQUESTED;
        internal const short EV_EMV_TRANSACTION_FAILED = KPOSConstants.EVT_EMV_TRANSACTION_FAILED;
        internal const short EV_CARD_SWIPED_AND_ENCRYPTED = KPOSConstants.EVT_CARD_SWIPED_AND_ENCRYPTED;
        internal const short EV_EMV_TRANSACTION_REVERSED = KPOSConstants.EVT_EMV_TRANSACTION_REVERSED;
        internal const short EV_EMV_TRANSACTION_CONFIRMED = KPOSConstants.EVT_EMV_TRANSACTION_CONFIRMED;
        internal const short EV_EMV_CTDATA_READ = KPOSConstants.EVT_EMV_CT_DATA_READ;
        internal const short EV_FALLBACK_TRIGGERED = KPOSConstants.EVT_EMV_FALLBACK_TRIGGERED;
        internal const short EV_KEY_PRESSED = KPOSConstants.EVT_KEY_PRESSED;
        internal const short EV_BATTERY_LOW = KPOSConstants.EVT_BATTERY_LOW;
        internal const short EV_IC_CASH_READ_COMPLETE = KPOSConstants.EVT_IC_CASH_READ_COMPLETED;
        internal const short EV_IC_CASH_MULTI_ACCOUNT_READ = KPOSConstants.EVT_IC_CASH_MULTI_ACCOUNT_READ;
        internal const short EV_EMV_CONTACTLESS_TRANSACTION_MESSAGE_SIGNAL = KPOSConstants.EVT_EMV_CONTACTLESS_TRANSACTION_MSG;
        internal const short EV_EMV_CONTACTLESS_TRANSACTION_OUTSIGNAL = KPOSConstants.EVT_EMV_CONTACTLESS_TRANSACTION_OUT;
        internal const short EV_EMV_CONTACTLESS_DEK = KPOSConstants.EVT_EMV_CONTACTLESS_DEK_CALL;
        internal const short EV_EMV_CONTACTLESS_DET = KPOSConstants.EVT_EMV_CONTACTLESS_DET_CALL;
        internal const short EV_EMV_CONTACTLESS_CLEARING_RECORDS = KPOSConstants.EVT_EMV_CONTACTLESS_CLEARING_RECORDS;
        internal const short EV_EMV_CONTACTLESS_PAYWAVE_OUTCOME = KPOSConstants.EVT_EMV_CONTACTLESS_TRANSACTION_OUTCOME_PAYWAVE;
        // No KPOSConstants value names these; they take free numbers.
        internal const short EV_ERROR_OCCURRED = 0x01A0;
        internal const short EV_FALLBACK_SHOULD_PERFORM = 0x01A1;
        internal const short EV_FALLBACK_SHOULD_NOT_PERFORM = 0x01A2;
        internal const short EV_EMV_OUTCOME_PARAM = 0x01A3;
        internal const short EV_EMV_TRANSACTION_OUT_COME_LIST = 0x01A4;
        internal const short EV_EMV_CARD_ALERT_INFO = 0x01A5;
        internal const short EV_EMV_STORE_AND_FORWARD_PENDING = 0x01A6;
        internal const short EV_EMV_CONTACTLESS_COMMIT_TRANSACTION = 0x01A7;
    }

    /// <summary>
    /// Command codes at offset 8 of an event frame telling how a manual entry was pressed: the
    /// two ASCII letters of the name.
    /// </summary>
    internal class KPOSCommandCode
    {
        internal const short HT_EVENT = 0x4854;
        internal const short KS_EVENT = 0x4B53;
        internal const short PS_EVENT = 0x5053;
        internal const short DB_EVENT = 0x4442;
    }

    internal class KPOSEncryptionSpec
    {
        internal const short Spec1 = KPOSConstants.ENCRYPTION_SPEC_1;
        internal const short Spec2 = KPOSConstants.ENCRYPTION_SPEC_2;
    }
}
