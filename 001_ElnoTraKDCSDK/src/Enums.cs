namespace ElnoTra.KDC.SDK
{
    #region Barcode

    /// <summary>
    /// Barcode symbologies. The numbers only tell members apart: the device's symbology bytes are
    /// mapped through the tables in KDCConstants, and the enable bits through KDCSymbology.
    /// </summary>
    public enum Symbology
    {
        /// <summary>
        /// Members are alphabetical and numbered from 0 in that order. Inserting one renumbers
        /// every later member, which is harmless only while no code stores or sends these numbers.
        /// </summary>
        UNDEFINED, AUSTRALIAN_POST, AZTEC_CODE, AZTEC_RUNES, BOOKLAND_EAN, BRITISH_POST, CANADIAN_POST,
        CHINA_POST, CODABAR, CODABLOCK_F, CODE11, CODE128, CODE16K, CODE32, CODE35, CODE39, CODE49, CODE93,
        DATA_MATRIX, EAN13, EAN13_WITH_ADDON, EAN8, EAN8_WITH_ADDON, GS1_128, GS1_COMPOSITE, GS1_DATABAR,
        GS1_EXPANDED, GS1_LIMITED, GS1_OMNI, HANXIN_CODE, INTERLEAVED2OF5, ITF14, JAPANESE_POST, KIX_POST,
        KOREA_POST, MATRIX2OF5, MAXICODE, MICROPDF417, MRZ, MSI, NO_READ, OCR, OCR_A, OCR_B, OCR_MICR_E13B,
        OCR_OFF, OCR_SEMI_FONT, OCR_US_CURRENCY, PDF417, PLANET_CODE, PLESSY_CODE, POSICODE, POSTNET,
        QR_CODE, STRAIGHT2OF5IATA, STRAIGHT2OF5INDUSTRIAL, TCIF_LINKED_CODE39, TELEPEN, TRIOPTIC, UPCA,
        UPCA_WITH_ADDON, UPCE, UPCE0, UPCE1, UPCE_WITH_ADDON, VERICODE
    }

    /// <summary>
    /// Barcode options; their bit positions are held by KDCBarcodeOption.
    /// </summary>
    public enum BarcodeOptions
    {
        /// <summary>
        /// Numbering is implicit, as in Symbology. A new option added mid-list shifts every value
        /// after it, while the bit each option stands for stays in KDCBarcodeOption.
        /// </summary>
        CODABAR_CHECK_DIGIT_VERIFY_NO_TRANSMIT, CODABAR_CHECK_DIGIT_VERIFY_TRANSMIT, CODABAR_CONCATENATION_ON,
        CODABAR_CONCATENATION_REQUIRE, CODABAR_TRANSMIT_START_STOP, CODE11_CHECK_DIGIT,
        CODE128_ISBT_CONCATENATION_ON, CODE39_APPEND_ON, CODE39_CHECK_DIGIT_VERIFY_NO_TRANSMIT,
        CODE39_CHECK_DIGIT_VERIFY_TRANSMIT, CODE39_FULL_ASCII_ON, CODE39_TRANSMIT_START_STOP,
        EAN13_2DIGIT_ADDENDA_ON, EAN13_5DIGIT_ADDENDA_ON, EAN13_ADDENDA_REQUIRED, EAN13_ADDENDA_SEPARATOR_ON,
        EAN13_CHECK_DIGIT_VERIFY, EAN13_ISBN_TRANSLATOR_ON, EAN8_2DIGIT_ADDENDA_ON, EAN8_5DIGIT_ADDENDA_ON,
        EAN8_ADDENDA_REQUIRED, EAN8_ADDENDA_SEPARATOR_ON, EAN8_VERIFY_CHECK_DIGIT,
        I2OF5_CHECK_DIGIT_VERIFY_NO_TRANSMIT, I2OF5_CHECK_DIGIT_VERIFY_TRANSMIT, LINEAR_CODE39_RETURNCHECKDIGIT,
        LINEAR_CODE39_VERIFYCHECKDIGIT, LINEAR_EAN13_RETURNCHECKDIGIT, LINEAR_EAN8_AS_EAN13,
        LINEAR_EAN8_RETURNCHECKDIGIT, LINEAR_HIGHFILTERMODE, LINEAR_I2OF5_RETURNCHECKDIGIT,
        LINEAR_I2OF5_VERIFYCHECKDIGIT, LINEAR_RETURNCHECKDIGIT, LINEAR_REVERSEDIRECTION, LINEAR_UPCA_AS_EAN13,
        LINEAR_UPCA_RETURNCHECKDIGIT, LINEAR_UPCE_AS_EAN13, LINEAR_UPCE_AS_UPCA, LINEAR_UPCE_RETURNCHECKDIGIT,
        LINEAR_VERIFYCHECKDIGIT, LINEAR_WIDESCANANGLE, MSI_128_EMULATION, MSI_RSS_EMULATION,
        MSI_VERIFY_CHECK_CHARACTER_TRANSMIT, MSI_VERSION_ON, PLANETCODE_CHECK_DIGIT_TRANSMIT,
        POSI_CODE_AB_LIMITED_A_ON, POSI_CODE_AB_LIMITED_B_ON, POSTNET_CHECK_DIGIT_TRANSMIT,
        TELEPEN_AIM_OUTPUT_AIM, UPCA_2DIGIT_ADDENDA_ON, UPCA_5DIGIT_ADDENDA_ON, UPCA_ADDENDA_REQUIRED,
        UPCA_ADDENDA_SEPARATOR_ON, UPCA_CHECK_DIGIT_VERIFY, UPCA_EXTENDED_COUPON_CODE_ON, UPCA_NUMBER_SYSTEM_ON,
        UPCE_2DIGIT_ADDENDA_ON, UPCE_5DIGIT_ADDENDA_ON, UPCE_ADDENDA_REQUIRED, UPCE_ADDENDA_SEPARATOR_ON,
        UPCE_CHECK_DIGIT_ON, UPCE_EXPAND_ON, UPCE_NUMBER_SYSTEM_ON
    }

    /// <summary>
    /// The groups that GetAvailableSymbology(SymbologyType) filters by.
    /// </summary>
    public enum SymbologyType { SYMBOLOGY_1D, SYMBOLOGY_2D, POSTAL_CODES, OCR, MRZ }

    /// <summary>
    /// KDCDeviceStateInfo reports CAMERA only when the feature list holds '2'. Any other
    /// configuration, including none, is LASER.
    /// </summary>
    public enum ScanEngineType { CAMERA, LASER }

    /// <summary>
    /// MRZ_MODE_NONE is 0, so it is also the default value of an unset field of this type.
    /// </summary>
    public enum MRZMode { MRZ_MODE_NONE, MRZ_MODE_OCR, MRZ_MODE_MRZ }

    /// <summary>
    /// Application is the mode whose records carry two extra 0xFF bytes; the default is not.
    /// </summary>
    public enum KDCDataMode { Normal, Application }

    #endregion

    #region Received data

    internal enum States
    {
        COMMAND_STATE, APP_COMMAND_STATE, GET_STORED_BARCODE_AT, GET_STORED_BARCODE_ALL, WEDGE_STATE,
        IDLE_STATE, COMMAND_SUCCESSFUL, COMMAND_FAILED, POS_EVENT_STATE
    }

    internal enum CommandResponse { NONE, ACK, NACK }

    /// <summary>
    /// UNKNOWN is 0, so a record whose type was never set reads as UNKNOWN. ParseMSRData acts only
    /// on MSR.
    /// </summary>
    public enum WedgeDataType { UNKNOWN, UHF, BARCODE, NFC, MSR, GPS, KEY_EVENT }

    /// <summary>
    /// UNDEFINED is last, at 14, not 0. A default-initialised field of this type therefore reads as
    /// NDEF_TYPE1.
    /// </summary>
    public enum NFCTagType
    {
        NDEF_TYPE1, NDEF_TYPE2, RFID, CALYPSO, MIFARE_4K, TYPE_A, TYPE_B, FELICA, JEWEL, MIFARE_1K,
        MIFARE_UL_C, MIFARE_UL, MIFARE_DESFIRE, ISO15693, UNDEFINED
    }

    /// <summary>
    /// The value is the bit number of the track in the track selection byte.
    /// </summary>
    public enum MSRTracks { TRACK_01 = 0, TRACK_02 = 1, TRACK_03 = 2 }

    public enum RecordDelimiter { LF, CR, TAB, CRnLF }

    public enum DataDelimiter { TAB, SPACE, COMMA, SEMICOLON }

    public enum AESBitLengths { AES_128_BITS, AES_192_BITS, AES_256_BITS }

    #endregion

    #region Settings (sent as the decimal number of the value)

    /// <summary>
    /// LOW and HIGH are sent as "0" and "1". NONE takes 2 by implicit numbering but is never sent:
    /// SetBeeperVolume turns the beeper off for it instead, and GetBeeperVolume yields it only if
    /// the device answers 2.
    /// </summary>
    public enum Volume { LOW = 0, HIGH = 1, NONE }

    /// <summary>
    /// Many settings enums name only their default or no member at all. Casting any device number
    /// to them is still legal, so an unnamed value passes through Get and Set unchanged and prints
    /// as its number.
    /// </summary>
    public enum AIMIDStatus { NONE }

    public enum BluetoothAutoPowerOnDelay { DISABLED }

    public enum BluetoothProfile { HID_NORMAL }

    /// <summary>
    /// Empty: only cast values exist, and default(BluetoothMode) is 0.
    /// </summary>
    public enum BluetoothMode { }

    public enum DataFormat { BARCODE_ONLY, PACKET }

    public enum DataProcess { WEDGE_ONLY }

    public enum DataTerminator { CRLF }

    public enum DisplayFormat { }

    public enum FontSize { }

    public enum LEDState { }

    public enum MessageTextAttribute { REVERSE_TEXT }

    public enum GPSPowerMode { NORMAL }

    public enum HIDControlCharacter { DISABLE }

    public enum HIDKeyboard { ENGLISH }

    public enum ImagerFormat { JPEG }

    public enum PixelDepth { BLACK_WHITE }

    public enum MSRCardType { ISO }

    public enum MSRDataEncryption { NONE }

    public enum MSRDataType { PAYLOAD }

    public enum MSRTrackSeparator { NONE }

    public enum NFCDataFormat { NDEF_PAYLOAD }

    public enum OperationMode { NORMAL }

    public enum PartialDataAction { ERASE }

    public enum RereadDelay { MEDIUM }

    public enum SecurityLevel { ONE }

    public enum WiFiAPRegion { USA }

    public enum WiFiProtocol { UDP }

    /// <summary>
    /// DEFAULT is 0; the device's 1 to 8 are read as megabytes.
    /// </summary>
    public enum MemoryConfiguration { DEFAULT = 0 }

    /// <summary>
    /// Implicit values 0 to 3 in this order, sent as decimal, so reordering changes what the device
    /// receives.
    /// </summary>
    public enum MultiLanguage { ENGLISH_ONLY, LOCAL_ONLY, BOTH_ENGLISH_FIRST, BOTH_LOCAL_FIRST }

    public enum SDFindingSecurity { SD_FINDING_SECURITY_DISABLE }

    /// <summary>
    /// The device carries ten times the value.
    /// </summary>
    public enum SDFindingRange { SD_FINDING_RANGE_DISABLE }

    /// <summary>
    /// OFF and ON are the digits "0" and "1" that the on/off commands send and compare against.
    /// Some callers invert the sense: EnableScanButtonLock(true) and EnableDateTimeChange(true)
    /// send OFF.
    /// </summary>
    internal enum OnOffStatus { OFF = 0, ON = 1 }

    internal enum LockState { OFF = 0, ON = 1 }

    internal enum HHPMenuBarcodeState { OFF = 0, ON = 1 }

    internal enum ConnectionStatusSettings { OFF = 0, ON = 1 }

    internal enum ScrollSetting { OFF = 0, ON = 1 }

    internal enum AutoEraseSetting { OFF = 0, ON = 1 }

    #endregion

    #region UHF (the app casts its radio button and combo box indexes to these)

    /// <summary>
    /// The app casts control indexes to these UHF enums, so each value must stay equal to the
    /// position of its choice in the control.
    /// </summary>
    public enum UHFDataFormat { BINARY = 0, HEX_DECIMAL = 1 }

    /// <summary>
    /// Also the first payload byte of a UHF packet.
    /// </summary>
    public enum UHFDataType { EPC = 0, PC_EPC = 1, RSSI_EPC = 2, RSSI_PC_EPC = 3 }

    public enum UHFReadTagMode { SINGLE = 0, MULTIPLE = 1, ACTIVE = 2 }

    /// <summary>
    /// 1 is the app's barcode choice.
    /// </summary>
    public enum UHFReadMode { NFC_RFID = 0 }

    /// <summary>
    /// The app's regions are 1 US, 2 KR, 3 JP and 4 EU; CN is the fallback outside them.
    /// </summary>
    public enum UHFRegion { CN = 0 }

    /// <summary>
    /// Levels 0 to 12 are the app's combo box indexes.
    /// </summary>
    public enum UHFPowerLevel { LEVEL0 = 0 }

    /// <summary>
    /// Bank numbers 0 to 3 are set explicitly, so they do not depend on member order.
    /// </summary>
    public enum UHFMemoryBank { RFU = 0, EPC = 1, TID = 2, USER = 3 }

    public enum UHFModuleType { MODULE_DETACHED }

    #endregion

    #region POS

    /// <summary>
    /// Command codes of the older POS methods, each the KPOSConstants command of its method.
    /// </summary>
    internal enum CommandCodes : short
    {
        /// <summary>
        /// The underlying type is short, so every KPOSConstants value used here must fit in a short
        /// or the enum does not compile.
        /// </summary>
        COMMAND_CODE_DISPLAY_MESSAGE = KPOSConstants.CMD_SET_DISPLAY,
        COMMAND_CODE_ENABLE_KEYPAD = KPOSConstants.CMD_ENABLE_KEYPAD,
        COMMAND_CODE_ENABLE_KEYPAD_EVENT_ONLY = KPOSConstants.CMD_ENABLE_KEYPAD_EVENT_ONLY,
        COMMAND_CODE_DISABLE_KEYPAD = KPOSConstants.CMD_DISABLE_KEYPAD,
        COMMAND_CODE_KEY_LOAD_MASTER_AND_SESSION = KPOSConstants.CMD_KICC_LOAD_PINBLOCK_ENCRYPTION_KEY,
        COMMAND_CODE_KEY_GET_SCRIPT_SESSION_ENC_IPEK = KPOSConstants.CMD_KICC_GET_SESSION_KEY_FOR_IPEK_PUBLICKEY,
        COMMAND_CODE_KEY_LOAD_IPEK_PUBLIC_KEY = KPOSConstants.CMD_KICC_LOAD_IPEK_PUBLICKEY,
        COMMAND_CODE_KEY_GET_SCRIPT_SESSION_ENC_IPEK_KEY = KPOSConstants.CMD_KICC_GET_SESSION_KEY_FOR_IPEK,
        COMMAND_CODE_KEY_LOAD_IPEK = KPOSConstants.CMD_KICC_LOAD_IPEK,
        COMMAND_CODE_DOWNLOAD_START = KPOSConstants.CMD_DOWNLOAD_START,
        COMMAND_CODE_DOWNLOAD_NEXT = KPOSConstants.CMD_DOWNLOAD_DATA,
        COMMAND_CODE_ENABLE_KDC = KPOSConstants.CMD_CHECK_KDC_INTEGRITY,
        COMMAND_CODE_VERIFY_KEY = KPOSConstants.CMD_VERIFY_POS_TERMINAL,
        COMMAND_CODE_DOWNLOAD_SOFTWARE_RESET = KPOSConstants.CMD_SOFTWARE_RESET,
        COMMAND_CODE_ENABLE_MSR = KPOSConstants.CMD_ENABLE_MSR,
        COMMAND_CODE_DISABLE_MSR = KPOSConstants.CMD_DISABLE_MSR,
        COMMAND_CODE_ENABLE_NFC_M = KPOSConstants.CMD_ENABLE_NFC,
        COMMAND_CODE_DISABLE_NFC_M = KPOSConstants.CMD_DISABLE_NFC,
        COMMAND_CODE_ENABLE_CARD_READER = KPOSConstants.CMD_ENABLE_CARD_READER,
        COMMAND_CODE_DISABLE_CARD_READER = KPOSConstants.CMD_DISABLE_CARD_READER,
        COMMAND_CODE_ENABLE_BATTERY_ALARM = KPOSConstants.CMD_ENABLE_BATTERY_ALARM,
        COMMAND_CODE_DISABLE_BATTERY_ALARM = KPOSConstants.CMD_DISABLE_BATTERY_ALARM,
        COMMAND_CODE_GET_DEVICE_STATUS = KPOSConstants.CMD_GET_DEVICE_STATUS,
        COMMAND_CODE_SET_BEEP_SOUND = KPOSConstants.CMD_SET_BEEP_SOUND,
        COMMAND_CODE_GET_BEEP_SOUND = KPOSConstants.CMD_GET_BEEP_SOUND,
        COMMAND_CODE_SET_BLUETOOTH_NAME = KPOSConstants.CMD_SET_BLUETOOTH_NAME,
        COMMAND_CODE_GET_BLUETOOTH_NAME = KPOSConstants.CMD_GET_BLUETOOTH_NAME,
        COMMAND_CODE_SET_MSR_OPTION = KPOSConstants.CMD_SET_MSCARD_OPTIONS,
        COMMAND_CODE_GET_MSR_OPTION = KPOSConstants.CMD_GET_MSCARD_OPTIONS,
        COMMAND_CODE_SET_MESSAGE_FORMAT = KPOSConstants.CMD_SET_MESSAGE_FORMAT,
        COMMAND_CODE_ENABLE_KEYPAD_MENU_ENTRY = KPOSConstants.CMD_SET_MENU_ENTRY_USING_KEYPAD,
        COMMAND_CODE_SET_EMV_OPTIONS = KPOSConstants.CMD_SET_EMV_CARD_OPTIONS
    }

    /// <summary>
    /// Command IDs of the EMV and display methods, each the KPOSConstants command of its method.
    /// </summary>
    internal enum CommandID
    {
        /// <summary>
        /// Members only alias KPOSConstants values. If two constants were equal, both names would
        /// share one value and ToString could show either.
        /// </summary>
        CommandIDProcessDEKInfo = KPOSConstants.CMD_DEK_PROCESS_INFO,
        CommandIDSendDETtoKernel = KPOSConstants.CMD_DET_DATA_TO_KERNEL,
        CommandIDGetDebugLog = KPOSConstants.CMD_GET_DEBUG_LOG,
        CommandIDClearDebugLog = KPOSConstants.CMD_CLEAR_DEBUG_LOG,
        CommandIDSendPINDataKeyValue = KPOSConstants.CMD_SEND_PIN_DATA_KEY_VALUE,
        CommandIDGetSupportedLocales = KPOSConstants.CMD_GET_SUPPORTED_LOCALES,
        CommandIDSetDisplayMessage = KPOSConstants.CMD_DISPLAY_MSG,
        CommandIDSetDisplayMessageAndReadKeypadId = KPOSConstants.CMD_DISPLAY_MSG_ID_READ_KEYPAD,
        CommandIDSetDisplayMessageAndReadKeypad = KPOSConstants.CMD_DISPLAY_MSG_READ_KEYPAD,
        CommandIDSetDisplayMessageAndSelectItem = KPOSConstants.CMD_DISPLAY_MSG_SELECT_ITEM,
        CommandIDClearDisplayAndCancelKeypad = KPOSConstants.CMD_CLEAR_DISPLAY_CANCEL_KEYPAD,
        CommandIDClearContactConfigurationAll = KPOSConstants.CMD_CONTACT_CLEAR_ALL_EMV_CONFIGURATION,
        CommandIDStoreContactTerminalConfiguration = KPOSConstants.CMD_CONTACT_SET_TERMINAL_CONFIGURATION,
        CommandIDStoreContactApplicationConfiguration = KPOSConstants.CMD_CONTACT_SET_APPLICATION_CONFIGURATION,
        CommandIDStoreContactEMVCAPK = KPOSConstants.CMD_CONTACT_SET_EMV_CAPK,
        CommandIDStoreContactEMVRevokedCAPK = KPOSConstants.CMD_CONTACT_SET_EMV_REVOKED_CAPK,
        CommandIDStoreExceptionFile = KPOSConstants.CMD_CONTACTLESS_STORE_EXCEPTION_FILE,
        CommandIDStoreContactlessConfiguration = KPOSConstants.CMD_CONTACTLESS_STORE_CONFIGURATION,
        CommandIDStoreContactlessEMVCAPK = KPOSConstants.CMD_CONTACTLESS_STORE_EMV_CAPK,
        CommandIDStoreContactlessEMVRevokedCAPK = KPOSConstants.CMD_CONTACTLESS_STORE_EMV_REVOKED_CAPK,
        CommandIDClearContactlessConfiguration = KPOSConstants.CMD_CONTACTLESS_CLEAR_CONFIGURATION,
        CommandIDGetEMVBatchData = KPOSConstants.CMD_GET_EMV_BATCH_DATA,
        CommandIDClearContactConfigurationApplicationAndTerminalOnly = KPOSConstants.CMD_CONTACT_CLEAR_ONLY_APPLICATION_AND_TERMINAL_CONFIGURATION,
        CommandIDGetEMVContactChecksum = KPOSConstants.CMD_GET_EMV_CONTACT_KERNEL_CHECKSUM,
        CommandIDClearExpiredTornLog = KPOSConstants.CMD_CLEAR_EXPIRED_TORN_LOG,
        CommandIDGetTornLog = KPOSConstants.CMD_GET_TORN_LOG,
        CommandIDClearAllTornLog = KPOSConstants.CMD_CLEAR_ALL_TORN_LOG,
        CommandIDGetEMVContactlessPaypassChecksum = KPOSConstants.CMD_GET_EMV_CONTACTLESS_PAYPASS_KERNEL_CHECKSUM
    }

    /// <summary>
    /// Method return codes, the KPOSConstants result codes of the same roles; InternalError is the
    /// "no response" code.
    /// </summary>
    internal enum ReturnCode
    {
        /// <summary>
        /// Each return code follows its KPOSConstants result code, so changing a constant changes
        /// what callers see returned.
        /// </summary>
        ReturnCodeSuccess = KPOSConstants.RCODE_SUCCESS,
        ReturnCodeInternalError = KPOSConstants.RCODE_NO_RESPONSE,
        ReturnCodeBusyToOtherRequest = KPOSConstants.RCODE_DEVICE_BUSY,
        ReturnCodeFail = KPOSConstants.RCODE_INVALID_RESPONSE,
        ReturnCodeNotSupportedCommand = KPOSConstants.RCODE_NOT_SUPPORT,
        ReturnCodeInvalidParameter = KPOSConstants.RCODE_INVALID_PARAMETER
    }

    /// <summary>
    /// A response's data starts after start 2, length 2, reserved 4, command 2 and result 2.
    /// </summary>
    internal enum POSOffset { DataField = 12 }

    /// <summary>
    /// Section types of the debug log, in the order the sections are read.
    /// </summary>
    internal enum DebugLogDataType
    {
        /// <summary>
        /// Values 0 to 4 follow the reading order of the sections, so the members must keep this
        /// order.
        /// </summary>
        DebugLogDataTypeTransactionTest, DebugLogDataTypeSelectPPSE, DebugLogDataTypeSelectADF,
        DebugLogDataTypeGPO, DebugLogDataReadRecord
    }

    /// <summary>
    /// PlainText is 0 and so the default.
    /// </summary>
    internal enum KeypadType { KeypadTypePlainText, KeypadTypeMaskedNumeric }

    /// <summary>
    /// NO_ERROR is 0, the value of an unset field.
    /// </summary>
    internal enum KPOSErrorCode { NO_ERROR = 0 }

    internal enum KPOSFallbackType { FALLBACK_TYPE_NONE = 0 }

    #endregion
}
