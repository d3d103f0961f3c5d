/*
 * Holds per-message flags for the SDK's inner use: whether data is a packet, NFC or UHF, its wedge
 * data type and total packet length.
 */
namespace ElnoTra.KDC.SDK
{
    /// <summary>
    /// For inner using
    /// </summary>
    internal class IncomingData
    {
        public bool IsPacket { get; set; }
        public bool IsNFCPacket { get; set; }
        public bool IsUHFPacket { get; set; }
        public WedgeDataType DataType { get; set;}
        public int TotalPacketLength { get; set; }
    }
}
