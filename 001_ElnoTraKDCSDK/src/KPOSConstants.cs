using System;
using System.Collections.Generic;
using System.Linq;

namespace ElnoTra.KDC.SDK
{
    /// <summary>
    /// Protocol constants: frame layout sizes, header bytes, command codes, event codes, result
    /// codes and option values.
    /// </summary>
    public class KPOSConstants
    {
        /// Constant for waiting a response from a POS during invoking a command or method 
        internal const int MAX_NUMBER_OF_PAUSES_BETWEEN_BYTE_IO_WAITING_FOR_A_COMMAND_POS = 500;

        /// Size of the request start bytes
        internal const Int16 SIZE_REQ_START = 2;
        /// <summary>
        /// A request frame is start 2 + length 2 + reserved 4 + command 2 + payload + CRC 2, so it
        /// has 12 bytes of framing around the payload.
        /// </summary>
        internal const Int16 SIZE_REQ_LENGTH = 2;
        internal const Int16 SIZE_REQ_RESERVED = 4;
        internal const Int16 SIZE_REQ_COMMAND = 2;
        internal const Int16 SIZE_REQ_CRC = 2;

        /// <summary>
        /// A response frame adds a 2-byte result, so it has 14 bytes of framing around the payload.
        /// </summary>
        internal const Int16 SIZE_RES_START = 2;
        internal const Int16 SIZE_RES_LENGTH = 2;
        internal const Int16 SIZE_RES_RESERVED = 4;
        internal const Int16 SIZE_RES_COMMAND = 2;
        internal const Int16 SIZE_RES_RESULT = 2;
        internal const Int16 SIZE_RES_CRC = 2;

        /// HeaderBytes
        internal static Byte[] SEQUENCE_HEADER = new Byte[] { 0x30, (Byte)0x82, 0x01, 0x22, 0x30, 0x0d, 0x06, 0x09, 0x2a, (Byte)0x86, 0x48, (Byte)0x86, (Byte)0xf7, 0x0d, 0x01, 0x01, 0x01, 0x05, 0x00, 0x03, (Byte)0x82, 0x01, 0x0f, 0x00 };

        /// <summary>
        /// Each two-byte header is HEADER_STX followed by HEADER_REQ, HEADER_RES or HEADER_EVT.
        /// These arrays and the single-byte constants below must stay in step.
        /// </summary>
        internal static Byte[] HEADER_REQ_BYTES = new Byte[] { 0x02, 0x51 };
        internal static Byte[] HEADER_RES_BYTES = new Byte[] { 0x02, 0x53 };
        internal static Byte[] HEADER_EVT_BYTES = new Byte[] { 0x02, 0x45 };
        /// <summary>
        /// The 4 reserved bytes sent in each request; they match the SIZE_REQ_RESERVED length.
        /// </summary>
        internal static Byte[] RESERVED_BYTES = new Byte[] { (Byte)0x00, (Byte)0x00, (Byte)0x00, (Byte)0x00 };

        /// KPOS Start Character
        internal const byte HEADER_STX = 0x02;

        /// KPOS Header
        internal const byte HEADER_REQ = 0x51;
        internal const byte HEADER_RES = 0x53;
        internal const byte HEADER_EVT = 0x45;

        /// ClearDisplay Command
        internal const short CMD_CLEAR_DISPLAY = 0x4102;

        /// ReadData Command
        internal const short CMD_READ_DATA = 0x4105;
        /// CancelReadData Command
        internal const short CMD_CANCEL_READ_DATA = 0x4106;
        /// FindMyKDC Command
        internal const short CMD_FIND_MY_KDC = 0x410A;
        /// ScanBarcode Command
        internal const short CMD_SCAN_BARCODE = 0x410B;
        /// SetDisplay Command
        internal const short CMD_SET_DISPLAY = 0x410C;
        /// EnableKeypad Command
        internal const short CMD_ENABLE_KEYPAD = 0x410D;
        /// EnableKeypadEventOnly Command
        internal const short CMD_ENABLE_KEYPAD_EVENT_ONLY = 0x410E;
        /// DisableKeypad Command
        internal const short CMD_DISABLE_KEYPAD = 0x410F;

        /// KICCLoadPINBlockEncryptionKey Command
        internal const short CMD_KICC_LOAD_PINBLOCK_ENCRYPTION_KEY = 0x4201;
        /// KICCGetSessionKeyForIPEKWithPublicKey Command
        internal const short CMD_KICC_GET_SESSION_KEY_FOR_IPEK_PUBLICKEY = 0x4202;
        /// KICCLoadIPEKWithPublicKey Command
        internal const short CMD_KICC_LOAD_IPEK_PUBLICKEY = 0x4203;
        /// KICCGetSessionKeyForIPEK Command
        internal const short CMD_KICC_GET_SESSION_KEY_FOR_IPEK = 0x4204;
        /// KICCLoadIPEK Command
        internal const short CMD_KICC_LOAD_IPEK = 0x4205;

        /// DownloadStart Command
        internal const short CMD_DOWNLOAD_START = 0x4401;
        /// DownloadUploadData Command
        internal const short CMD_DOWNLOAD_DATA = 0x4402;
        /// CheckKDCIntegrity Command
        internal const short CMD_CHECK_KDC_INTEGRITY = 0x4503;
        /// VerifyPOSTerminal Command
        internal const short CMD_VERIFY_POS_TERMINAL = 0x4504;
        /// SoftwareReset Command
        internal const short CMD_SOFTWARE_RESET = 0x4507;
        /// EnableMSR Command
        internal const short CMD_ENABLE_MSR = 0x4601;
        /// DisableMSR Command
        internal const short CMD_DISABLE_MSR = 0x4602;
        /// EnableNFC Command
        internal const short CMD_ENABLE_NFC = 0x4603;
        /// DisableNFC Command
        internal const short CMD_DISABLE_NFC = 0x4604;
        /// EnableCardReader Command
        internal const short CMD_ENABLE_CARD_READER = 0x4605;
        /// DisableCardReader Command
        internal const short CMD_DISABLE_CARD_READER = 0x4606;
        /// EnableBatteryAlarm Command
        internal const short CMD_ENABLE_BATTERY_ALARM = 0x4607;
        /// DisableBatteryAlarm Command
        internal const short CMD_DISABLE_BATTERY_ALARM = 0x4608;
        /// GetDeviceStatus Command
        internal const short CMD_GET_DEVICE_STATUS = 0x4620;
        /// SetBeepSound Command
        internal const short CMD_SET_BEEP_SOUND = 0x4621;
        /// GetBeepSound Command
        internal const short CMD_GET_BEEP_SOUND = 0x4622;
        /// SetBluetoothName Command
        internal const short CMD_SET_BLUETOOTH_NAME = 0x4623;
        /// GetBluetoothName Command
        internal const short CMD_GET_BLUETOOTH_NAME = 0x4624;
        /// SetMSCardOptions Command
        internal const short CMD_SET_MSCARD_OPTIONS = 0x4625;
        /// GetMSCardOptions Command
        internal const short CMD_GET_MSCARD_OPTIONS = 0x4626;
        /// SetMessageFormat Command
        internal const short CMD_SET_MESSAGE_FORMAT = 0x4627;
        /// SetMenuEntryUsingKeypad Command
        internal const short CMD_SET_MENU_ENTRY_USING_KEYPAD = 0x4628;
        /// SetEmvCardOptions Command
        internal const short CMD_SET_EMV_CARD_OPTIONS = 0x4629;
        /// GetEmvCardOptions Command
        internal const short CMD_GET_EMV_CARD_OPTIONS = 0x462A;
        /// GetHardwareModelNumber Command
        internal const short CMD_GET_HARDWARE_MODEL_NUMBER = 0x462B;
        /// SetEncryptSeedData Command
        internal const short CMD_SET_ENCRYPT_SEED_DATA = 0x462C;
        /// SetDateTime Command
        internal const short CMD_SET_DATE_TIME = 0x462D;
        /// GetDateTime Command
        internal const short CMD_GET_DATE_TIME = 0x462E;
        /// GetKCVSKICC Command
        internal const short CMD_GET_KCVS_KICC = 0x462F;

        /// BeginRKLMode Command
        internal const short CMD_BEGIN_RKL_MODE = 0x4701;
        /// EndRKLMode Command
        internal const short CMD_END_RKL_MODE = 0x4702;
        /// GetKDCSNSign Command
        internal const short CMD_GET_KDC_SN_SIGN = 0x4703;
        /// GetKDCPKSign Command
        internal const short CMD_GET_KDC_PK_SIGN = 0x4704;
        /// HSM_CMD_RSA_LOAD_KEY_SIGN Command
        internal const short CMD_LOAD_HSM_PK_SIGN = 0x4705;
        /// GetKDCRandomNumber Command
        internal const short CMD_GET_KDC_RANDOM_NUMBER = 0x4706;
        /// LoadDUKPTKeyRSA Command
        internal const short CMD_LOAD_DUKPT_KEY_RSA = 0x4707;
        /// LoadFIXEDKeyRSA Command
        internal const short CMD_LOAD_FIXED_KEY_RSA = 0x4708;
        /// LoadDIKSerialNumber Command
        internal const short CMD_LOAD_DIK_SERIAL_NUMBER = 0x4801;
        /// SyncSafeCardKey Command
        internal const short CMD_SYNC_SAFE_CARD_KEY = 0x4802;
        /// LoadSafeCardKey Command
        internal const short CMD_LOAD_SAFE_CARD_KEY = 0x4803;

        /// ReadCard Command
        internal const short CMD_READ_CARD = 0x5003;
        /// CancelReadCard Command
        internal const short CMD_CANCEL_READ_CARD = 0x5004;
        /// EnterPIN Command
        internal const short CMD_ENTER_PIN = 0x5005;
        /// CancelEnterPIN Command
        internal const short CMD_CANCEL_ENTER_PIN = 0x5006;
        /// CaptureSignature Command
        internal const short CMD_CAPTURE_SIGNATURE = 0x5007;
        /// CancelCaptureSignature Command
        internal const short CMD_CANCEL_CAPTURE_SIGNATURE = 0x5008;
        /// SelectAppAndInitiateEMVTransaction Command
        internal const short CMD_SELECT_APP_AND_INITIATE_EMV_TRANSACTION = 0x5009;
        /// ReplyEMVTransaction Command
        internal const short CMD_REPLY_EMV_TRANSACTION = 0x500A;
        /// PayPassReadCard Command
        internal const short CMD_READ_EMV_CONTACTLESS_CARD = 0x500B;
        /// StopEMVTransaction Command
        internal const short CMD_STOP_EMV_CONTACTLESS_TRANSACTION = 0x500D;
        /// SelectEMVApplication Command
        internal const short CMD_SELECT_EMV_APPLICATION = 0x500E;
        /// InitiateEMVTransaction Command
        internal const short CMD_INITIATE_EMV_TRANSACTION = 0x500F;
        /// ReadIcCash Command
        internal const short CMD_READ_IC_CASH = 0x5011;
        /// SelectIcCashAccount Command
        internal const short CMD_SELECT_IC_CASH_ACCOUNT = 0x5012;
        /// DekProcessInfo Command
        internal const short CMD_DEK_PROCESS_INFO = 0x5050;
        /// DET_DATA_TO_KERNEL Command
        internal const short CMD_DET_DATA_TO_KERNEL = 0x5051;
        /// GetDebugLog Command
        internal const short CMD_GET_DEBUG_LOG = 0x5052;
        /// ClearDebugLog Command
        internal const short CMD_CLEAR_DEBUG_LOG = 0x5053;
        /// SendPinDataKeyValue Command
        internal const short CMD_SEND_PIN_DATA_KEY_VALUE = 0x5054;

        /// GetSupportedLocales Command
        internal const short CMD_GET_SUPPORTED_LOCALES = 0x5201;
        /// DisplayMessage Command
        internal const short CMD_DISPLAY_MSG = 0x5202;
        /// DisplayMessageIdReadKeypad Command
        internal const short CMD_DISPLAY_MSG_ID_READ_KEYPAD = 0x5203;
        /// DisplayMessageReadKeypad Command
        internal const short CMD_DISPLAY_MSG_READ_KEYPAD = 0x5204;
        /// DisplayMessageAndSelectItem Command
        internal const short CMD_DISPLAY_MSG_SELECT_ITEM = 0x5205;
        /// ClearDisplayCancelKeypad Command
        internal const short CMD_CLEAR_DISPLAY_CANCEL_KEYPAD = 0x5206;

        /// EMVContactClearAllEMVCongfiguration Command
        internal const short CMD_CONTACT_CLEAR_ALL_EMV_CONFIGURATION = 0x5101;
        /// EMVContactSetTerminalConfiguration Command
        internal const short CMD_CONTACT_SET_TERMINAL_CONFIGURATION = 0x5102;
        /// EMVContactSetApplicationConfiguration Command
        internal const short CMD_CONTACT_SET_APPLICATION_CONFIGURATION = 0x5103;
        /// EMVContactGetTerminalConfiguration Command
        internal const short CMD_CONTACT_GET_TERMINAL_CONFIGURATION = 0x5104;
        /// EMVContactGetApplicationConfiguration Command
        internal const short CMD_CONTACT_GET_APPLICATION_CONFIGURATION = 0x5105;
        /// EMVContactSetEMVCAPK Command
        internal const short CMD_CONTACT_SET_EMV_CAPK = 0x5106;
        /// EMVContactSetEMVRevokedCAPK Command
        internal const short CMD_CONTACT_SET_EMV_REVOKED_CAPK = 0x5107;

        /// EMVContactlessStoreExceptionFile Command
        internal const short CMD_CONTACTLESS_STORE_EXCEPTION_FILE = 0x5108;
        /// EMVContactlessStoreConfiguration Command
        internal const short CMD_CONTACTLESS_STORE_CONFIGURATION = 0x5109;
        /// EMVContactlessStoreEMVCAPK Command
        internal const short CMD_CONTACTLESS_STORE_EMV_CAPK = 0x510B;
        /// EMVContactlessStoreEMVRevokedCAPK Command
        internal const short CMD_CONTACTLESS_STORE_EMV_REVOKED_CAPK = 0x510C;
        /// EMVContactlessClearConfiguration Command
        internal const short CMD_CONTACTLESS_CLEAR_CONFIGURATION = 0x510D;

        /// GetEMVBatchData Command
        internal const short CMD_GET_EMV_BATCH_DATA = 0x510E;

        /// EMVContactClearOnlyApplicationAndTerminalConfiguration Command
        internal const short CMD_CONTACT_CLEAR_ONLY_APPLICATION_AND_TERMINAL_CONFIGURATION = 0x510F;

        /// GetEMVContactKernerCheckSum Command
        internal const short CMD_GET_EMV_CONTACT_KERNEL_CHECKSUM = 0x5110;

        /// CmdClearExpiredTornLog Command
        internal const short CMD_CLEAR_EXPIRED_TORN_LOG = 0x5111;
        /// CmdGetTornLog Command
        internal const short CMD_GET_TORN_LOG = 0x5112;
        /// CmdClearAllTornLog Command
        internal const short CMD_CLEAR_ALL_TORN_LOG = 0x5113;

        /// GetEMVContactlessKernerPaypassCheckSum Command
        internal const short CMD_GET_EMV_CONTACTLESS_PAYPASS_KERNEL_CHECKSUM = 0x5114;
        /// GetEMVContactlessKernerPaywaveCheckSum Command
        internal const short CMD_GET_EMV_CONTACTLESS_PAYWAVE_KERNEL_CHECKSUM = 0x5115;




        /* *
        * \brief Timeout event code
        */
        public const short EVT_TIMEOUT = 0x0101;

        /* *
        * \brief Card read timeout event code
        */
        public const short EVT_TIMEOUT_CARD_READ = 0x0201;

        /* *
        * \brief Pin entry timeout event code
        */
        public const short EVT_TIMEOUT_PIN_ENTRY = 0x0301;

        /* *
        * \brief Key entry timeout event code
        */
        public const short EVT_TIMEOUT_KEY_ENTRY = 0x0401;

        /* *
        * \brief Display time out event code
        */
        public const short EVT_TIMEOUT_SCREEN_DISPLAY = 0x0501;

        /* *
        * \brief Cancel event code
        */
        public const short EVT_CANCELLED = 0x0102;

        /* *
        * \brief Card Read Cancel event code
        */
        public const short EVT_CANCELLED_CARD_READ = 0x0202;

        /* *
        * \brief Pin Entry event code
        */
        public const short EVT_CANCELLED_PIN_ENTRY = 0x0302;

        /* *
        * \brief Key Entry event code
        */
        public const short EVT_CANCELLED_KEY_ENTRY = 0x0402;

        /* *
        * \brief Card swiped event code
        */
        public const short EVT_CARD_SWIPED = 0x0103;

        /* *
        * \brief EMV card inserted event code
        */
        public const short EVT_EMV_CARD_INSERTED = 0x0104;

        /* *
        * \brief Card read failed event code
        */
        public const short EVT_CARD_READ_FAILED = 0x0106;

        /* *
        * \brief PIN block generation event code
        */
        public const short EVT_PINBLOCK_GENERATED = 0x0107;

        /* *
        * \brief PIN block generation failed event code
        */
        public const short EVT_PINBLOCK_GENERATION_FAILED = 0x0108;

        /* *
        * \brief Barcode scanned event code
        */
        public const short EVT_BARCODE_SCANNED = 0x010B;

        /* *
        * \brief NFC card tapped event code 
        */
        public const short EVT_NFC_CARD_TAPPED = 0x010C;

        /* *
        * \brief Item selected event code
        */
        public const short EVT_ITEM_SELECTED = 0x010D;

        /* *
        * \brief Value entered event code
        */
        public const short EVT_VALUE_ENTERED = 0x010E;

        /* *
        * \brief EMV transaction requested event code
        */
        public const short EVT_EMV_TRANSACTION_REQUESTED = 0x0114;

        /* *
        * \brief EMV transaction failed event code
        */
        public const short EVT_EMV_TRANSACTION_FAILED = 0x0115;

        /* *
        * \brief Card swiped and encrypted event code
        */
        public const short EVT_CARD_SWIPED_AND_ENCRYPTED = 0x0116;

        /* *
        * \brief Card Swipe and EMV Reversal
        */
        public const short EVT_EMV_TRANSACTION_REVERSED = 0x0119;

        /* *
        * \brief Card Swipe and EMV confirm event code
        */
        public const short EVT_EMV_TRANSACTION_CONFIRMED = 0x011A;

        /* *
        * \brief EMV Contactless Paypass MSG SIGNAL
        */
        public const short EVT_EMV_PAYPASS_MSG_SIGNAL = 0x011B;

        /* *
        * \brief EMV Contactless Paypass OUT SIGNAL
        */
        public const short EVT_EMV_PAYPASS_OUT_SIGNAL = 0x011C;

        /* *
        * \brief EMV Contactless Paywave clearing records
        */
        public const short EVT_EMV_PAYWAVE_CLEARING_RECORDS = 0x011D;

        /* *
        * \brief EMV Contactless Paypass Paywave (Transaction OUT) event code
        */
        public const short EVT_EMV_CT_DATA_READ = 0x011E;


        /* *
        * \brief Notify EMV Card removed
        */
        public const short EVT_EMV_CARD_REMOVED = 0x011F;

        /* *
        * \brief IC Card swiped event code
        */
        public const short EVT_IC_CARD_SWIPED = 0x0122;

        /* *
        * \brief EMV fallback triggered event code
        */
        public const short EVT_EMV_FALLBACK_TRIGGERED = 0x0123;

        /* *
        * \brief Key pressed event code
        */
        public const short EVT_KEY_PRESSED = 0x0125;

        /* *
        * \brief Detect low battery event code
        */
        public const short EVT_BATTERY_LOW = 0x0126;

        /* *
        * \brief Read ic cash complete event code
        */
        public const short EVT_IC_CASH_READ_COMPLETED = 0x0127;

        /* *
        * \brief Read ic cash multi account event code
        */
        public const short EVT_IC_CASH_MULTI_ACCOUNT_READ = 0x0128;




        /* *
        * \brief Transaction msg
        */
        public const short EVT_EMV_CONTACTLESS_TRANSACTION_MSG = 0x0180;

        /* *
        * \brief Transaction OUT
        */
        public const short EVT_EMV_CONTACTLESS_TRANSACTION_OUT = 0x0181;

        /* *
        * \brief Transaction DEK CALL
        */
        public const short EVT_EMV_CONTACTLESS_DEK_CALL = 0x0182;

        /* *
        * \brief Transaction DET CALL
        */
        public const short EVT_EMV_CONTACTLESS_DET_CALL = 0x0183;

        /* *
        * \brief clearing records
        */
        public const short EVT_EMV_CONTACTLESS_CLEARING_RECORDS = 0x0190;

        /* *
        * \brief Paypass Paywave outcome
        */
        public const short EVT_EMV_CONTACTLESS_TRANSACTION_OUTCOME_PAYWAVE = 0x0191;

        /* *
        * \brief EVT_EM_Start_EncPin
        */
        public const short EVT_EMV_START_ENTER_PIN = 0x0192;

        /* *
        * \brief EVT_EM_End_EncPin
        */
        public const short EVT_EMV_END_ENTER_PIN = 0x0193;




        /// Success
        public const short RCODE_SUCCESS = 0x0000;

        /// Communication - No response
        public const short RCODE_NO_RESPONSE = 0x0001;

        /// Communication - No Connected POS
        public const short RCODE_NO_CONNECTED_DEVICE = 0x0002;

        /// Communication - Busy
        public const short RCODE_DEVICE_BUSY = 0x0003;

        /// Communication - Invalid Response
        public const short RCODE_INVALID_RESPONSE = 0x0004;

        /// General
        public const short RCODE_ERROR = 0x0100;
        /// CRC Error
        public const short RCODE_CRC_ERROR = 0x0101;
        /// Internal Error
        public const short RCODE_INTERNAL_ERROR = 0x0102;
        /// Not support
        public const short RCODE_NOT_SUPPORT = 0x0103;
        /// Insufficient Memory
        public const short RCODE_INSUFFICIENT_MEMORY = 0x0104;


        /// Invalid State
        public const short RCODE_INVALID_STATE = 0x0201;
        /// Invalid Parameter
        public const short RCODE_INVALID_PARAMETER = 0x0202;
        /// Device Error
        public const short RCODE_DEVICE_ERROR = 0x0203;
        /// Key Not Found
        public const short RCODE_KEY_NOT_FOUND = 0x0204;
        /// Device detected the skimmer
        public const short RCODE_PINPAD_SKIMMER_DETECTED = 0x0205;
        /// Encryption Failed
        public const short RCODE_ENCRYPTION_FAILED = 0X0206;
        /// Device detected the device is hacked ( KDC )
        public const short RCODE_COMPROMISED = 0X0207;
        /// Device detected the device is not verified ( KDC )
        public const short RCODE_NOT_VERIFIED = 0X0208;
        /// No Encrypt Seed - EncryptSeedIsCleared
        public const short RCODE_NO_ENCRYPT_SEED = 0X0209;

        /// RSA Initialize Failed
        public const short RCODE_RSA_INITIALIZE_FAILED = 0X020A;
        /// RSA Load Failed
        public const short RCODE_RSA_LOAD_FAILED = 0X020B;
        /// RSA Encryption Failed
        public const short RCODE_RSA_ENCRYPTION_FAILED = 0X020C;
        /// AES(AES128/196/256) Initialize Failed
        public const short RCODE_AES_INITIALIZE_FAILED = 0X020D;
        /// AES(DUKPT) Load Failed
        public const short RCODE_DUKPT_LOAD_FAILED = 0X020E;
        /// Digest Initialize Failed
        public const short RCODE_DIGEST_INITIALIZE_FAILED = 0X020F;
        /// Digest Process Failed
        public const short RCODE_DIGEST_PROCESS_FAILED = 0X0210;
        /// Digest Key Value Mismatched
        public const short RCODE_DIGEST_VALUE_MISMATCHED = 0X0211;
        /// Key Allocation Failed
        public const short RCODE_KEY_ALLOCATION_FAILED = 0X0212;
        /// Device detected not supported Locale
        public const short RCODE_NOT_SUPPORTED_LOCALE = 0X0213;

        /// Declined
        public const short RCODE_EMV_DECLINED = 0X0300;
        /// EMV Read Card Failed
        public const short RCODE_EMV_READ_CARD_FAILED = 0X0301;
        /// EMV Build Candidate List Failed
        public const short RCODE_EMV_BUILD_CANDIDATE_FAILED = 0X0302;
        /// Try Next Application
        public const short RCODE_EMV_TRY_NEXT_APPLICATION = 0X0303;
        /// EMV Card error
        public const short RCODE_EMV_CARD_ERROR = 0X0304;
        /// EMV Card Blocked
        public const short RCODE_EMV_CARD_BLOCKED = 0X0305;
        /// Transaction not accepted
        public const short RCODE_EMV_TRANSACTION_NOT_ACCEPTED = 0X0306;
        /// PAN Mismatched
        public const short RCODE_EMV_PAN_MISMATCHED = 0X0307;
        /// Expiry Date Mismatched
        public const short RCODE_EMV_EXPIRY_DATE_MISMATCHED = 0X0308;
        /// Transaction not valid
        public const short RCODE_EMV_TRANSACTION_NOT_VALID = 0X0309;
        /// EMV CheckSum Error
        public const short RCODE_EMV_CHECKSUM_ERROR = 0X030A;
        /// EMV Transaction reversed for DK KDC error
        public const short RCODE_EMV_TRANSACTION_REVERSAL = 0X030B;
        /// Protocol Error
        public const short RCODE_EMV_PROTOCOL_ERROR = 0X030C;
        /// Select Application Failed
        public const short RCODE_EMV_SELECT_APP_FAILED = 0X030D;
        /// Power On Fail
        public const short RCODE_EMV_POWER_ON_FAILED = 0X030E;
        /// EMV Abort Transaction
        public const short RCODE_EMV_ABORT_TRANSACTION = 0X030F;
        /// Processing error
        public const short RCODE_EMV_PROCESSING_ERROR = 0X0310;




        /// Magnetic Card - TRACK1
        public const short CARD_TYPE_MAGNETIC = 0x01;
        /// EMV Card - ICC
        public const short CARD_TYPE_EMV_CONTACT = 0x02;
        /// EMV Card - PICC
        public const short CARD_TYPE_EMV_CONTACTLESS = 0x04;

        /// <summary>
        /// Encryption type codes for card data. They are sequential values, not bit flags.
        /// </summary>
        public const short CARD_DATA_ENCRYPTION_NONE = 0x00;
        public const short CARD_DATA_ENCRYPTION_TDES = 0x01;
        public const short CARD_DATA_ENCRYPTION_AES128 = 0x02;
        public const short CARD_DATA_ENCRYPTION_AES196 = 0x03;
        public const short CARD_DATA_ENCRYPTION_AES256 = 0x04;

        /// <summary>
        /// Read data targets are single bits, so several can be combined with OR, for example MSR |
        /// NFC = 0x0005.
        /// </summary>
        public const short READ_DATA_TARGET_MSR = 0x0001;
        public const short READ_DATA_TARGET_BARCODE = 0x0002;
        public const short READ_DATA_TARGET_NFC = 0x0004;
        public const short READ_DATA_TARGET_NUMERIC_KEYPAD = 0x0008;
        public const short READ_DATA_TARGET_ALPHA_NUMERIC_KEYPAD = 0x0010;

        /// <summary>
        /// Refund is decimal 20 (0x14), unlike the hex values beside it.
        /// </summary>
        public const short EMV_TRANS_PURCHASE = 0x00;
        public const short EMV_TRANS_PURCHASE_WITH_CASHBACK = 0x09;
        public const short EMV_TRANS_REFUND = 20;

        /// <summary>
        /// Additional EMV operations are single bits and can be combined.
        /// </summary>
        public const short EMV_ADDITIONAL_OP_NONE = 0x00;
        public const short EMV_ADDITIONAL_OP_BYPASS_PIN = 0x01;
        public const short EMV_ADDITIONAL_OP_FORCED_ONLINE = 0x02;
        public const short EMV_ADDITIONAL_OP_FORCED_SUCCESS_PIN = 0x04;

        /// <summary>
        /// Reason codes reported when an EMV chip read falls back.
        /// </summary>
        public const short EMV_FALLBACK_IC_MALFUNCTION = 0x01;
        public const short EMV_FALLBACK_POWER_ON_FAIL = 0x02;
        public const short EMV_FALLBACK_BUILD_CANDIDATE_FAIL = 0x03;
        public const short EMV_FALLBACK_CHIP_DATA_READ_FAIL = 0x04;
        public const short EMV_FALLBACK_TRACK2_DATA_MISSING = 0x05;

        public const short EMV_CL_ONLINE_PIN_DISABLED = 0x00;
        public const short EMV_CL_ONLINE_PIN_ENABLED = 0x01;
        public const short EMV_CL_ONLINE_PIN_NOTUSED = 0x02;

        public const short EMV_CL_TRACK_DATA_ACTIVITY_TRACK1 = 0x01;
        public const short EMV_CL_TRACK_DATA_ACTIVITY_TRACK2 = 0x02;

        /// <summary>
        /// POS entry mode values for a magnetic stripe read and for a fallback magnetic stripe
        /// read.
        /// </summary>
        public const short POS_ENTRY_MODE_MS = 0x90;
        public const short POS_ENTRY_MODE_FALLABACK_MS = 0x80;


        /// No Title
        public const short TITLE_NONE = 0x00;
        /// '0' for Employee ID Number
        public const short TITLE_EMPLYOEE_CARD = 0x30;
        /// '1' for Cash Receipt Number
        public const short TITLE_CASH_RECEIPT_CARD = 0x31;
        /// '2' for Membership Number
        public const short TITLE_MEMBERSHIP_CARD = 0x32;
        /// '3' for Special discount Number
        public const short TITLE_DISCOUNT_CARD = 0x33;
        /// '4' for Key Entry for Pin
        public const short TITLE_ENTER_PIN = 0x34;
        /// <summary>
        /// Titles 0x35 to 0x37 continue the ASCII digit sequence '5' to '7'.
        /// </summary>
        public const short TITLE_ENTER_CARD_PHONE = 0x35;
        public const short TITLE_ENTER_PHONE = 0x36;
        public const short TITLE_ENTER_7DIGIT_ID = 0x37;


        /// None
        public const short KEYTONE_NONE = 0x00;
        /// Low Tone
        public const short KEYTONE_LOW = 0x01;
        /// Medium Tone
        public const short KEYTONE_MEDUIM = 0x02;
        /// High Tone
        public const short KEYTONE_HIGH = 0x03;

        /// kLowVolume
        public const short BEEP_VOLUME_LOW = 0x01;
        /// kHighVolume
        public const short BEEP_VOLUME_HIGH = 0x03;

        /// Track1.2
        public const short CARD_ENABLED_MSR = 0x01;
        /// NFC(Student ID)
        public const short CARD_ENABLED_NFC = 0x02;

        /// HMAC_SHA256
        public const short DIGEST_SHA256 = 0x01;

        /// Format0
        public const short PINBLOCK_FORMAT0 = 0x00;
        /// ISO Format1
        public const short PINBLOCK_FORMAT1 = 0x01;
        /// ISO Format2
        public const short PINBLOCK_FORMAT2 = 0x02;
        /// ISO Format3
        public const short PINBLOCK_FORMAT3 = 0x03;
        /// KICC Block Key
        public const short PINBLOCK_FORMAT_KICC = 0x04;

        /// Target KPOS Standard
        public const short ENCRYPTION_SPEC_NONE = 0x00;
        /// Target KDK SPEC1.0
        public const short ENCRYPTION_SPEC_1 = 0x01;
        /// Target Quick DUKPT 2.0
        public const short ENCRYPTION_SPEC_2 = 0x02;


        /// <summary>
        /// Key codes use ASCII control values: 13 is CR, 8 is backspace, and 24 is CAN.
        /// </summary>
        public const short KEYPAD_ENTER_KEY = 13;
        public const short KEYPAD_CLEAR_KEY = 8;
        public const short KEYPAD_CANCEL_KEY = 24;

        /// <summary>
        /// RKL targets are single bits and can be combined.
        /// </summary>
        public const short RKL_TARGET_CARD_ENCRYPTION = 0x0001;
        public const short RKL_TARGET_PIN_ENCRYPTION = 0x0002;


        /// <summary>
        /// Keypad type values for numeric and alphanumeric entry.
        /// </summary>
        public const short KEYPAD_TYPE_NUMERIC = 0x00;
        public const short KEYPAD_TYPE_ALPHA_NUMERIC = 0x01;

        /// <summary>
        /// Message IDs for keypad prompts, numbered in sequence from 0 (no message).
        /// </summary>
        public const short KT_MSG_NONE = 0x0000;
        public const short KT_MSG_ENTER = 0x0001;
        public const short KT_MSG_PLEASE_ENTER = 0x0002;
        public const short KT_MSG_COUPON_NO = 0x0003;
        public const short KT_MSG_EMAIL = 0x0004;
        public const short KT_MSG_GIFT_CARD_NO = 0x0005;
        public const short KT_MSG_MEMBERSHIP_NO = 0x0006;
        public const short KT_MSG_PREPAID_CARD_NO = 0x0007;
        public const short KT_MSG_TIP_AMOUNT = 0x0008;
        public const short KT_MSG_TIP_RATE = 0x0009;
        public const short KT_MSG_ZIP = 0x000A;
        public const short KT_MSG_ENTER_CARD_NO = 0x000B;
        public const short KT_MSG_ENTER_PHONE_NO = 0x000C;

        public const short KT_MSG_CARD_NO = 0x000D;
        public const short KT_MSG_PHONE_NO = 0x000E;

        /// <summary>
        /// Upper limit on message length.
        /// </summary>
        public const short MAX_MESSAGE_LENGTH = 13;

        /// <summary>
        /// Upper limit on item count.
        /// </summary>
        public const short MAX_ITEM_COUNT = 8;
    }
}
