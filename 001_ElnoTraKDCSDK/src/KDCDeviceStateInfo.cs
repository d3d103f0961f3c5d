namespace ElnoTra.KDC.SDK
{
    /// <summary>
    /// What Connect learned about the device. ModelConfiguration is the "IC" reply, read here as
    /// the model name, then '/' and one letter per feature the model has:
    /// 2 camera (2D) scan engine, else laser; B barcode; N NFC; M MSR; G GPS; U UHF; C CDMA;
    /// W WiFi; P POS; K keypad; V vibrator; F flash; D display; L BLE; S SLED;
    /// E newer packet format (two-byte data length also on laser models).
    /// For example "KDC450UHF/2BNUKD".
    /// </summary>
    internal class KDCDeviceStateInfo
    {
        private const char FEATURE_SEPARATOR = '/';

        public string SerialNumber { get; set; }
        public string ModelConfiguration { get; set; }
        public string FirmwareVersion { get; set; }
        public DataFormat WedgedDataFormat { get; set; }
        public bool UHFAttached { get; set; }

        public ScanEngineType ScanEngine
        {
            get { return HasFeature('2') ? ScanEngineType.CAMERA : ScanEngineType.LASER; }
        }

        public string GetModelName()
        {
            string config = ModelConfiguration ?? string.Empty;
            int separator = config.IndexOf(FEATURE_SEPARATOR);
            return (separator < 0) ? config : config.Substring(0, separator);
        }

        private bool HasFeature(char feature)
        {
            string config = ModelConfiguration ?? string.Empty;
            int separator = config.IndexOf(FEATURE_SEPARATOR);
            return separator >= 0 && config.IndexOf(feature, separator + 1) > separator;
        }

        public bool IsNewKDC() { return HasFeature('E'); }

        /// <summary>
        /// Stored records use the live packets' format.
        /// </summary>
        public bool IsSamePacketFormat() { return IsNewKDC(); }

        public bool Is2DSupported() { return ScanEngine == ScanEngineType.CAMERA; }
        public bool IsBarcodeSupported() { return HasFeature('B'); }
        public bool IsNFCSupported() { return HasFeature('N'); }
        public bool IsMSRSupported() { return HasFeature('M'); }
        public bool IsGPSSupported() { return HasFeature('G'); }
        public bool IsUHFSupported() { return HasFeature('U'); }
        public bool IsCDMASupported() { return HasFeature('C'); }
        public bool IsWiFiSupported() { return HasFeature('W'); }
        public bool IsPOSSupported() { return HasFeature('P'); }
        public bool IsKeypadSupported() { return HasFeature('K'); }
        public bool IsVibratorSupported() { return HasFeature('V'); }
        public bool IsFlashSupported() { return HasFeature('F'); }
        public bool IsDispSupported() { return HasFeature('D'); }
        public bool IsBLESupported() { return HasFeature('L'); }
        public bool IsSLEDModel() { return HasFeature('S'); }
    }
}
