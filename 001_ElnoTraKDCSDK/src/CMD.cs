using System;

namespace ElnoTra.KDC.SDK
{
    internal sealed class CMD
    {
#if __MonoCS__
		public CMD()
		{
		}
#endif
        public static string LOCK_SW_COMMANDS = "ðK"+((char)0x03);
        public static string UNLOCK_SW_COMMANDS = "ðK" + ((char)0x02);
        public static string GET_BATTERY_LEVEL = "B";
        public static string GET_BLUETOOTH_OPTION = "bT0";
        public static string SET_BLUETOOTH_POWER = "bT1";
        public static string SET_BLUETOOTH_PAIRING = "bT2";
        public static string SET_BLUETOOTH_AUTO_CONNECT = "bT3";
        public static string SET_BLUETOOTH_AUTO_POWER_ON = "bT4";
        public static string SET_BLUETOOTH_AUTO_POWER_OFF = "bT5";
        public static string SET_BLUETOOTH_BEEP_WARNING = "bT6";
        public static string GET_BLUETOOTH_AUTO_POWER_OFF_TIMEOUT = "bT70";
        public static string SET_BLUETOOTH_AUTO_POWER_OFF_TIMEOUT = "bT71";
        public static string SET_BLUETOOTH_POWER_OFF_MESSAGE = "bT8";
        public static string GET_BLUETOOTH_MAC_ADDRESS = "bT9";
        public static string SET_BLUETOOTH_MODE = "bTA";
        public static string SET_BLUETOOTH_PROFILE = "bTc";
        public static string GET_BLUETOOTH_PROFILE = "bTcG";
        public static string ACTIVATE_BLUETOOTH_CONNECTION = "bTC";
        public static string SET_BLUETOOTH_MAC_ADDRESS = "bTD";
        public static string SET_BLUETOOTH_PIN = "bTE";
        public static string GET_BLUETOOTH_AUTO_POWER_ON_DELAY = "bTO0";
        public static string SET_BLUETOOTH_AUTO_POWER_ON_DELAY = "bTO1";
        public static string GET_BLUETOOTH_PIN2 = "bTp";
        public static string SET_BLUETOOTH_PIN2 = "bTP";
        public static string GET_BLUETOOTH_AUTO_RECONNECT = "bTRG";
        public static string SET_BLUETOOTH_AUTO_RECONNECT = "bTRS";
        public static string SET_CONFIRM_TO_SEND_DISABLE = "bTS0";
        public static string SET_CONFIRM_TO_SEND_ENABLE = "bTS1";
        public static string GET_BLUETOOTH_FIRMWARE_VERSION = "bTV";
        public static string SET_BLUETOOTH_WAKEUP_NULL_STATUS = "bTW";
        public static string SET_DATE_TIME = "C";
        public static string GET_DATE_TIME = "c";
        public static string SET_SOFTWARE_TRIGGER = "D";
        public static string SET_ERASE_MEMORY = "E";
        public static string SET_ERASE_LAST_STORED_DATA = "e";
        public static string SET_FACTORY_DEFAULT = "F";
        public static string SET_BUTTON_LOCK = "GB";
        public static string SET_BEEPER_OFF = "Gb0";
        public static string SET_BEEPER_ON = "Gb1";
        public static string GET_BEEPER_SETTING = "Gb2";
        public static string GET_BEEPER_VOLUME_SETTING = "Gb3";
        public static string SET_BEEPER_VOLUME_SETTING = "GbV";
        public static string SET_BEEPER_VOLUME_LOW = "GbV0";
        public static string SET_BEEPER_VOLUME_HIGH = "GbV1";
        public static string SET_DISPLAY_PORT_CONNECTION_STATUS = "GC";
        public static string SET_LOCK_DATE_TIME_STATUS = "GD";
        public static string GET_BLUETOOTH_AUTO_PAIRING = "bTMG";
        public static string SET_BLUETOOTH_AUTO_PAIRING = "bTMS";
        public static string SET_ENTERKEY_FUNCTION_FSTATUS = "GESE";
        public static string GET_ENTERKEY_FUNCTION_STATUS = "GEGE";
        public static string SET_PREFIX_STRING = "GESP";
        public static string SET_SUFFIX_STRING = "GESS";
        public static string SET_AIM_ID_SETTING = "GESA";
        public static string GET_PREFIX_STRING = "GEGP";
        public static string GET_SUFFIX_STRING = "GEGS";
        public static string GET_AIM_ID_SETTING = "GEGA";
        public static string SET_PARTIAL_DATA_START_POSITION = "GESO";
        public static string GET_PARTIAL_DATA_START_POSITION = "GEGO";
        public static string SET_PARTIAL_DATA_LENGTH = "GESL";
        public static string GET_PARTIAL_DATA_LENGTH = "GEGL";
        public static string SET_PARTIAL_DATA_ACTION = "GEST";
        public static string GET_PARTIAL_DATA_ACTION = "GEGT";
        public static string CONFIRM_MEMORY_CONFIGURATION_CHANGE = "GFCC";
        public static string GET_MEMORY_COFIGURATION = "GFCG";
        public static string SET_MEMORY_COFIGURATION = "GFCS";
        public static string GET_SYSTEM_COFIGURATION = "GFcG";
        public static string SET_SYSTEM_COFIGURATION = "GFcS";
        public static string GET_MFI_STATUS = "GfG";
        public static string SET_MFI_STATUS = "GfS";
        public static string GET_CURRENT_DB_MEMORYSIZE = "GFM";
        public static string SET_GPS_MODULE_POWER = "GG1";
        public static string SET_GPS_BYPASS_DATA_MODE = "GG2";
        public static string GET_GPS_BYPASS_DATA_MODE = "GGG2";
        public static string SET_GPS_MODULE_RESET = "GG3";
        public static string SET_GPS_SIGNAL_ACQUIRING_TEST = "GG4";
        public static string SET_GPS_AUTO_POWER_OFF = "GG5";
        public static string GET_GPS_POWER_MODE = "GG6G";
        public static string SET_GPS_POWER_MODE = "GG6S";
        public static string GET_GPS_AUTO_POWER_OFF_TIMEOUT = "GG7G";
        public static string SET_GPS_AUTO_POWER_OFF_TIMEOUT = "GG7S";
        public static string GET_HID_KEYBOARD_LAYOUT = "GHKG";
        public static string SET_HID_KEYBOARD_LAYOUT = "GHKS";
        public static string GET_HID_REPLACEMENT_CHAR_OF_CONTROL_CHAR = "GHRG";
        public static string SET_HID_REPLACEMENT_CHAR_OF_CONTROL_CHAR = "GHRS";
        public static string GET_HID_AUTO_LOCK_TIME = "GHTG";
        public static string SET_HID_AUTO_LOCK_TIME = "GHTS";
        public static string GET_iOS_AUTHENTICATIONCHIP_STATUS = "bTi";
        public static string GET_MFI_MODE_SUPPORTED_STATUS = "Gi";
        public static string GET_IMAGE_PIXEL_DEPTH = "GIDG";
        public static string SET_IMAGE_PIXEL_DEPTH = "GIDS";
        public static string GET_IMAGE_FORMAT = "GIFG";
        public static string SET_IMAGE_FORMAT = "GIFS";
        public static string SET_IMAGE_CAPTURE_SETTING = "GIMS";
        public static string GET_IMAGE_CAPTURE_SETTING = "GIMG";
        public static string SET_IMAGE_SNAP_SHIP = "GINH";
        public static string SET_SCAN_CENTERING_SETTING = "GOWS";
        public static string GET_SCAN_CENTERING_SETTING = "GOWG";
        public static string GET_KDC_MODE = "GKG";
        public static string SET_KDC_MODE = "GKS";
        public static string SET_DISPLAY_SCROLL = "GL";
        public static string SET_DISPLAY_SCROLL_DISABLE = "GL0";
        public static string SET_DISPLAY_SCROLL_ENABLE = "GL1";
        public static string GET_DISPLAY_SCROLL_ENABLE = "GL2";
        public static string SET_DISPLAY_POSITION = "GM";
        public static string SET_FAILURE_ALERT_BEEP = "GMB0";
        public static string SET_SUCCESS_ALERT_BEEP = "GMB1";
        public static string SET_CUSTOM_BEEP_TONE = "GMBC";
        public static string SET_DISPLAY_CLEAR = "GMC0";
        public static string SET_DISPLAY_BITMAP = "GMd";
        public static string SET_DISPLAY_BITMAP_AFTER_CLEAR = "GMD";
        public static string SET_DISPLAY_MESSAGE_FONT_SIZE = "GMf";
        public static string SET_LED_STATE = "GML";
        public static string SET_MESSAGE_TEXT_ATTRIBUTE = "GMR";
        public static string SET_DISPLAY_MESSAGE_DURATION = "GMS";
        public static string SET_DISPLAY_MESSAGE = "GMT";
        public static string GET_HHP_MENU_BARCODE_MODE = "GnBG";
        public static string SET_HHP_MENU_BARCODE_MODE = "GnBS";
        public static string GET_HIBERNATION_TIMEOUT = "GPHG";
        public static string SET_HIBERNATION_TIMEOUT = "GPHS";
        public static string GET_HID_CONTROL_CHARATER_MODE = "GnCG";
        public static string SET_HID_CONTROL_CHARATER_MODE = "GnCS";
        public static string GET_HID_INITIAL_DELAY = "GndBG";
        public static string SET_HID_INITIAL_DELAY = "GndBS";
        public static string GET_HID_INTER_CHARATER_DELAY = "GndCG";
        public static string SET_HID_INTER_CHARATER_DELAY = "GndCS";
        public static string GET_DUPLICATE_CHECK = "GnDG";
        public static string SET_DUPLICATE_CHECK = "GnDS";
        public static string GET_AUTO_ERASE_SETTING = "GnEG";
        public static string SET_AUTO_ERASE_SETTING = "GnES";
        public static string GET_DATA_FORMAT = "GnF";
        public static string GET_MSR_ERROR_BEEP = "GnMBG";
        public static string SET_MSR_ERROR_BEEP = "GnMBS";
        public static string GET_MSR_DATA_TYPE = "GnMDG";
        public static string SET_MSR_DATA_TYPE = "GnMDS";
        public static string GET_MSR_DATA_ENCRYPT_MODE = "GnMEG";
        public static string SET_MSR_DATA_ENCRYPT_MODE = "GnMES";
        public static string GET_AES_KEY = "GnMKG";
        public static string SET_AES_KEY = "GnMKS";
        public static string GET_AES_KEY_LENGTH = "GnMkG";
        public static string SET_AES_KEY_LENGTH = "GnMkS";
        public static string GET_MSR_PARTIAL_DATA_START_POSITION = "GnMPOG";
        public static string SET_MSR_PARTIAL_DATA_START_POSITION = "GnMPOS";
        public static string GET_MSR_PARTIAL_DATA_ACTION = "GnMPTG";
        public static string SET_MSR_PARTIAL_DATA_ACTION = "GnMPTS";
        public static string GET_MSR_PARTIAL_DATA_LENGTH = "GnMPLG";
        public static string SET_MSR_PARTIAL_DATA_LENGTH = "GnMPLS";
        public static string GET_MSR_ATTACH_START_END_SENTINEL = "GnMIG";
        public static string SET_MSR_ATTACH_START_END_SENTINEL = "GnMIS";
        public static string GET_MSR_TRACK_SEPARATOR = "GnMSG";
        public static string SET_MSR_TRACK_SEPARATOR = "GnMSS";
        public static string GET_MSR_TRACK_SELECTION = "GnMTG";
        public static string SET_MSR_TRACK_SELECTION = "GnMTS";
        public static string GET_MSR_CARD_TYPE = "GnMYG";
        public static string SET_MSR_CARD_TYPE = "GnMYS";
        public static string SET_SCAN_BUTTON_LOCK = "GNS";
        public static string GET_AVAILABLE_MEMORY = "GnS1";
        public static string GET_SLEEP_TIMEOUT = "GnTG";
        public static string SET_SLEEP_TIMEOUT = "GnTS";
        public static string SET_PARTIAL_DISPLAY_MENU_ENTRY_STATUS = "Gpm";
        public static string SET_DISPLAY_PARTIAL_DATA_START_POSITION = "Gps";
        public static string SET_DISPLAY_PARTIAL_DATA_LENGTH = "Gpl";
        public static string SET_DISPLAY_PARTIAL_DATA_ACTION = "Gpt";
        public static string GET_DISPLAY_PARTIAL_DATA_ACTION = "Gpt2";
        public static string SET_SCAN_IF_CONNECTED = "GnsS";
        public static string GET_SCAN_IF_CONNECTED = "GnsG";
        public static string IS_NFC_ATTACHED = "GRQN";
        public static string GET_NFC_DATA_FORMAT = "GRDG";
        public static string SET_NFC_DATA_FORMAT = "GRDS";
        public static string GET_NFC_POWER_STATE = "GRNG";
        public static string SET_NFC_POWER_STATE = "GRNS";
        public static string GET_NFC_UID_ONLY_ENABLE = "GRFG";
        public static string SET_NFC_UID_ONLY_DISABLE = "GRFS0";
        public static string SET_NFC_UID_ONLY_ENABLE = "GRFS1";
        public static string GET_NFC_EXTENDED_FORMAT = "GRfG";
        public static string SET_NFC_EXTENDED_FORMAT = "GRfS";
        public static string SET_NFC_DATA_INTO_TAG = "GRW";
        public static string SET_FINISH_SYNCHRONIZATION = "GS0";
        public static string SET_START_SYNCHRONIZATION = "GS1";
        public static string SET_TERMINATION_CHARACTER = "GTS";
        public static string GET_TERMINATION_CHARACTER = "GTG";
        public static string GET_AUTO_TRIGGER_REREAD_DELAY = "GtGD";
        public static string SET_AUTO_TRIGGER_REREAD_DELAY = "GtSD";
        public static string GET_AUTO_TRIGGER_MODE = "GtGM";
        public static string SET_AUTO_TRIGGER_MODE = "GtSM";
        public static string SET_MENU_PASSWORD_NONE = "GW0";
        public static string SET_MENU_PASSWORD = "GW1";
        public static string GET_AUTO_MENU_EXIT = "GX2";
        public static string SET_AUTO_MENU_EXIT = "GX";
        public static string GET_DISPLAY_FORMAT = "GY";
        public static string SET_DISPLAY_FORMAT = "GY";
        public static string SET_HANDSHAKE_MODE = "H";
        public static string GET_HANDSHAKE_MODE = "h";
        public static string SET_MINIMUM_BARCODE_LENGTH = "L";
        public static string GET_MINIMUM_BARCODE_LENGTH = "l";
        public static string GET_MODEL_CONFIGURATION = "IC";
        public static string GET_SERIAL_NUMBER = "M";
        public static string GET_NUMBER_STORED_BARCODE = "N";
        public static string SET_BARCODE_OPTION = "O";
        public static string GET_BARCODE_OPTION = "o";
        public static string GET_STORED_BARCODE_ALL = "P";
        public static string GET_STORED_BARCODE = "p";
        public static string SET_SYMBOLOGY = "S";
        public static string GET_SYMBOLOGY = "s";
        public static string SET_SCAN_TIMEOUT = "T";
        public static string GET_SCAN_TIMEOUT = "t";
        public static string SET_DATA_PROCESS_MODE = "U";
        public static string GET_DATA_PROCESS_MODE = "u";
        public static string GET_FIRMWARE_VERSION = "V";
        public static string SET_DATA_FORMAT = "w";
        public static string SET_SECURITY_LEVEL = "Z";
        public static string GET_SECURITY_LEVEL = "z";
        public static string WAKEUP = "W";
        
        public static string GET_EXTENDED_BATTERY_LEVEL = "Gx";
        public static string GET_SCAN_ENGINE_FIRMWARE_VERSION = "IDV";

        public static string GET_IMMEDIATE_SLEEP_AFTER_SCAN = "GySG";
        public static string SET_IMMEDIATE_SLEEP_AFTER_SCAN = "GySS";

        public static string GET_LOW_BATTERY_POWER_OFF_ENABLE = "GyPG";
        public static string SET_LOW_BATTERY_POWER_OFF_ENABLE = "GyPS";


        public static string SET_WIFI_POWER = "GwPS";
        public static string GET_WIFI_POWER = "GwPG";

        public static string SET_WIFI_SERVER_IP_ADDRESS = "GwSIS";
        public static string GET_WIFI_SERVER_IP_ADDRESS = "GwSIG";

        public static string SET_WIFI_SERVER_URL_ADDRESS = "GwSUS";
        public static string GET_WIFI_SERVER_URL_ADDRESS = "GwSUG";

        public static string SET_WIFI_SERVER_PORT_NUMBER = "GwSNS";
        public static string GET_WIFI_SERVER_PORT_NUMBER = "GwSNG";
        
        public static string SET_WIFI_PROTOCOL = "GwSLS";
        public static string GET_WIFI_PROTOCOL = "GwSLG";

        public static string SET_WIFI_SSL = "GwSSS";
        public static string GET_WIFI_SSL = "GwSSG";

        public static string SET_WIFI_SERVER_PAGE = "GwSPS";
        public static string GET_WIFI_SERVER_PAGE = "GwSPG";
        
        public static string SET_WIFI_AUTO_CONNECT = "GwCS";
        public static string GET_WIFI_AUTO_CONNECT = "GwCG";

        public static string SET_WIFI_AUTO_RE_CONNECT = "GwJS";
        public static string GET_WIFI_AUTO_RE_CONNECT = "GwJG";

        public static string SET_WIFI_CERTIFICATION = "GwSCS";
        public static string GET_WIFI_CERTIFICATION = "GwSCG";

        public static string GET_WIFI_INSTALLATION_STATUS = "GwQ";
        public static string GET_CDMA_INSTALLATION_STATUS = "Gwq";
        
        public static string SET_WIFI_AP_SSID = "GwASS";
        public static string GET_WIFI_AP_SSID = "GwASG";

        public static string SET_WIFI_AP_PASSCODE = "GwAPS";
        public static string GET_WIFI_AP_PASSCODE = "GwAPG";
        
        public static string SET_WIFI_SEND_STORED = "GwBS";
        public static string GET_WIFI_SEND_STORED = "GwBG";

        public static string SET_WIFI_DHCP = "GwDS";
        public static string GET_WIFI_DHCP = "GwDG";

        public static string SET_WIFI_ROAMING = "GwWS";
        public static string GET_WIFI_ROAMING = "GwWG";
        
        public static string GET_WIFI_FW_VERSION = "GwV";
        public static string GET_WIFI_MAC = "GwM";

        public static string SET_WIFI_RESPONSE_TIMEOUT = "GwTS";
        public static string GET_WIFI_RESPONSE_TIMEOUT = "GwTG";

        public static string SET_WIFI_AP_REGION = "GwNS";
        public static string GET_WIFI_AP_REGION = "GwNG";
        
        public static string SET_WIFI_STATIC_IP_ADDRESS = "GwSES";
        public static string GET_WIFI_STATIC_IP_ADDRESS = "GwSEG";
        
        public static string SET_WIFI_NET_MASK_ADDRESS = "GwSFS";
        public static string GET_WIFI_NET_MASK_ADDRESS = "GwSFG";

        public static string SET_WIFI_GATEWAY = "GwSGS";
        public static string GET_WIFI_GATEWAY = "GwSGG";

        public static string SET_WIFI_DNS = "GwSHS";
        public static string GET_WIFI_DNS = "GwSHG";

        public static string SET_WIFI_RSSI_THRESHOLD = "GwrS";
        public static string GET_WIFI_RSSI_THRESHOLD = "GwrG";

        public static string SET_CUSTOM_VIBRATION = "GMVC";

        public static string SET_BEEPER_ON_SCAN = "GbSS";
        public static string GET_BEEPER_ON_SCAN = "GbSG";

        public static string SET_VIBRATOR = "GbVS";
        public static string GET_VIBRATOR= "GbVG";

        public static string ENABLE_KEYPAD = "GkNS";
        public static string IS_KEYPAD_ENABLED = "GkNG";

        public static string SET_BLUETOOTH_TOGGLE = "bTHA";

        public static string SET_BLUETOOTH_DISCONNECT_BUTTON = "bTdS";
        public static string GET_BLUETOOTH_DISCONNECT_BUTTON = "bTdG";

        public static string ENABLE_EXTEND_KEYPAD = "GESX";
        public static string IS_EXTEND_KEYPAD_ENABLED = "GEGX";

        public static string GET_BT_NAME = "bTTG";
        public static string SET_BT_NAME = "bTTS";

        public static string GET_AGE_VERIFY = "GVAG";
        public static string SET_AGE_VERIFY = "GVAS";

        public static string SET_UHF_POWER = "GRUPS";
        public static string GET_UHF_POWER = "GRUPG";

        public static string SET_UHF_POWER_ON_TIME = "GRUOS";
        public static string GET_UHF_POWER_ON_TIME = "GRUOG";

        public static string SET_UHF_POWER_OFF_TIME = "GRUFS";
        public static string GET_UHF_POWER_OFF_TIME = "GRUFG";

        public static string SET_UHF_DATA_FORMAT = "GRUDS";
        public static string GET_UHF_DATA_FORMAT = "GRUDG";

        public static string SET_UHF_POWER_LEVEL = "GRUAS";
        public static string GET_UHF_POWER_LEVEL = "GRUAG";

        public static string SET_UHF_OPERATION_MODE = "GROS";
        public static string GET_UHF_OPERATION_MODE = "GROG";

        public static string SET_UHF_READ_MODE = "GRRS";
        public static string GET_UHF_READ_MODE = "GRRG";

        public static string SET_UHF_DATA_TYPE = "GRUMS";
        public static string GET_UHF_DATA_TYPE = "GRUMG";

        public static string GET_UHF_DUPLICATE_CHECK = "GRUdG";
        public static string SET_UHF_DUPLICATE_CHECK = "GRUdS";

        public static string GET_UHF_MODULE_ID = "GRUq";

        public static string GET_UHF_READ_TIMEOUT = "GRUtG";
        public static string SET_UHF_READ_TIMEOUT = "GRUtS";

        public static string GET_UHF_ACTIVE_READ_MODE = "GRUsG";
        public static string SET_UHF_ACTIVE_READ_MODE = "GRUsS";

        public static string GET_UHF_STOP_ACTIVE_READ_MODE = "GRUoG";
        public static string SET_UHF_STOP_ACTIVE_READ_MODE = "GRUoS";

        public static string GET_UHF_BEEP_COUNT= "GRUcG";
        public static string SET_UHF_BEEP_COUNT = "GRUcS";

        public static string GET_UHF_STORE_DATA = "GRUrG";
        public static string SET_UHF_STORE_DATA = "GRUrS";

        public static string GET_UHF_CHARGING_PHONE = "GRUpG";
        public static string SET_UHF_CHARGING_PHONE = "GRUpS";

        public static string ENABLE_UHF_BURST_MODE = "GRUf";
        public static string GET_UHF_BURST_MODE = "GRUBG";
        public static string SET_UHF_BURST_MODE = "GRUBS";

        public static string GET_UHF_KEY_EVENT = "GRUGG";
        public static string SET_UHF_KEY_EVENT = "GRUGS";

        public static string SET_UHF_CANCEL_READING = "a";

        public static string GET_UHF_MODULE_TYPE = "GRUm";

        public static string GET_UHF_POWER_LEVEL_EX = "GRUIG";
        public static string SET_UHF_POWER_LEVEL_EX = "GRUIS";

        public static string GET_UHF_POWER_TIMEOUT = "GRUzG";
        public static string SET_UHF_POWER_TIMEOUT = "GRUzS";

        public static string GET_UHF_READ_TID_LENGTH = "GRUXG";
        public static string SET_UHF_READ_TID_LENGTH = "GRUXS";

        public static string GET_UHF_READ_TID_ADDRESS = "GRUJG";
        public static string SET_UHF_READ_TID_ADDRESS = "GRUJS";

        public static string GET_UHF_AUTO_SESSION_CONTROL = "GRUkG";
        public static string SET_UHF_AUTO_SESSION_CONTROL = "GRUkS";

        public static string GET_UHF_AUTO_SESSION_CONTROL_TIMEOUT = "GRUjG";
        public static string SET_UHF_AUTO_SESSION_CONTROL_TIMEOUT = "GRUjS";

        public static string GET_UHF_TAG_LIST = "GRUK";

        public static string SELECT_UHF_TAG = "GRUT";

        public static string READ_UHF_TAG_MEMORY = "GRUR";
    
        public static string WRITE_UHF_TAG_MEMORY = "GRUW";

        public static string SET_UHF_TAG_LOCK = "GRUL";

        public static string KILL_UHF_TAG = "GRUZ";

        public static string IS_UHF_MODULE_ATTACHED = "GRUQ";

        public static string SET_UHF_USER_READ_WRITE_MODE = "GRUUS";

        public static string SET_UHF_REGION = "GRUCS";
        public static string GET_UHF_REGION = "GRUCG";

        public static string EXEC_UHF_SMART_HOPPING = "GRUH";

        public static string SET_UHF_SMART_HOPPING_ENABLE = "GRUhS";
        public static string GET_UHF_SMART_HOPPING_ENABLE = "GRUhG";

        public static string SET_UHF_UNTRACEABLE = "GRUS";

        public static string SET_UHF_SELECT_PARAM = "GRUES";
        public static string GET_UHF_SELECT_PARAM = "GRUEG";

        public static string SET_UHF_QUERY_PARAM = "GRUYS";
        public static string GET_UHF_QUERY_PARAM = "GRUYG";

        public static string AUTH_UHF_TAG = "GRUN";

        public static string GET_FIRMWARE_BUILD = "Iv";

        public static string GET_APPLICATION_DATA = "GAU";
        public static string SET_APPLICATION_DATA = "GAD";

        public static string GET_DB_LOOKUP_DATA = "GlU";
        public static string SET_DB_LOOKUP_DATA = "GlD";
        public static string CLEAR_DB_LOOKUP_DATA = "GlC";

        public static string GET_BITMAP_BY_ID = "GMbU";
        public static string SET_BITMAP_BY_ID = "GMbD";

        public static string GET_BLUETOOTH_INFORMATION = "bTNU";
        public static string SET_BLUETOOTH_INFORMATION = "bTNR";
        public static string DISCOVER_BLUETOOTH_INFORMATION = "bTNDU";
        
        public static string GET_FLASH_DATA_BY_SECTOR_NUMBER = "GFR";
        public static string SET_FLASH_DATA_BY_SECTOR_NUMBER = "GFW";
        
        public static string RESET_KDC_DEVICE = "GzS";
        public static string IS_RESET_KDC_DEVICE_SUPPORTED = "GzG";

        public static string IS_MULTI_LANGUAGE_SUPPORTED = "GnOLG";
        public static string SET_MULTI_LANGUAGE = "GnOLS";
        public static string GET_EXTERNAL_MEMORY_SIZE = "GFS";
        public static string SET_DOWNLOAD_FONT_TRANSACTION = "GnOFS";
        public static string DOWNLOAD_FONT_DATA = "GFw";
        public static string IS_LANGUAGE_STRINGS_AND_FONTS_FOUND = "GnOc";

        public static string GET_USB_MODE = "GhCG";
        public static string SET_USB_MODE = "GhCS";

        public static string SET_SD_FINDING_RANGE = "bTS1S";
        public static string GET_SD_FINDING_RANGE = "bTS1G";
        public static string SET_SD_FINDING_HOST_ALERT = "bTS2S";
        public static string GET_SD_FINDING_HOST_ALERT = "bTS2G";
        public static string SET_SD_FINDING_BEEP = "bTS3S";
        public static string GET_SD_FINDING_BEEP = "bTS3G";
        public static string SET_SD_FINDING_VIBRATOR = "bTS4S";
        public static string GET_SD_FINDING_VIBRATOR = "bTS4G";
        public static string SET_SD_FINDING_STORE = "bTS5S";
        public static string GET_SD_FINDING_STORE = "bTS5G";
        public static string SET_SD_FINDING_SECURITY = "bTS6S";
        public static string GET_SD_FINDING_SECURITY = "bTS6G";
        public static string SET_SD_FINDING_CUSTOM_KEY_DATA = "bTS7S";
        public static string GET_SD_FINDING_CUSTOM_KEY_DATA = "bTS7G";

		public static string IS_HAN_XIN_ENABLED = "IHH";
        public static string CLEAR_LEGACY_COMMAND = "#"; // If send this command to KDC device, all of pending unfinished command are cleared.
    }

}
