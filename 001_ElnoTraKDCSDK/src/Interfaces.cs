using System.Collections.Generic;

namespace ElnoTra.KDC.SDK
{
    /// <summary>
    /// Marker interface with no members; KDCReader implements it.
    /// </summary>
    public interface IKDCReader
    {
    }

    /// <summary>
    /// The link to the device: a serial port here, or the shared one in ezVSP mode.
    /// </summary>
    public interface IKDCDeviceConnection
    {
        event DataReceivedEventHandler DataReceived;
        event KDCConnectionChanged ConnectionChanged;
        bool DataProcessCompleted { get; set; }
        bool OpenConnection(string comPort);
        bool IsConnected();
        void CloseConnection();
        void SetConnectionStatus(int status);
        bool Write(byte[] buffer, bool isLegacyCommand);
        bool GetBroadcastFlag();
        void SetBroadcastFlag(bool value);
        void Dispose();
    }

    public interface IKDCBarcodeOption
    {
        void EnableDefault();
        void DisableAll();
        void Enable(BarcodeOptions options);
        void Disable(BarcodeOptions options);
        bool isEnabled(BarcodeOptions options);
        List<BarcodeOptions> GetBarcodeOptions(Symbology optionsForSymbology);
        List<BarcodeOptions> GetAvailableBarcodeOptions();
        List<BarcodeOptions> GetSelectedBarcodeOptions();
    }

    public interface IKDCSymbology
    {
        void EnableAll();
        void DisableAll();
        void Enable(Symbology symbology);
        void Disable(Symbology symbology);
        bool isEnabled(Symbology symbology);
        List<Symbology> GetAvailableSymbology();
        List<Symbology> GetAvailableSymbology(SymbologyType type);
        List<Symbology> GetSelectedSymbology();
    }

    public interface IKDCMSRTrack
    {
        void EnableAll();
        void DisableAll();
        void Enable(MSRTracks track);
        void Disable(MSRTracks track);
        bool isEnabled(MSRTracks track);
        bool IsTrack1Enabled();
        bool IsTrack2Enabled();
        bool IsTrack3Enabled();
        List<MSRTracks> GetAvailableTracks();
        List<MSRTracks> GetSelectedTracks();
        /// <summary>
        /// Tracks travel as the device's track selection bytes, one bit per track at the bit number
        /// MSRTracks gives. TRACK_03, for example, is mask 0x04.
        /// </summary>
        byte[] GetTracks();
        void SetTracks(byte[] tracks);
    }

    /// <summary>
    /// KDCReader sends StartingPosition and Length as hex text, so 20 goes as "14". Its getters put
    /// -1 in them when the device read fails.
    /// </summary>
    public interface IKDCPartialDataOptions
    {
        int StartingPosition { get; set; }
        int Length { get; set; }
        PartialDataAction DataAction { get; set; }
    }
}
