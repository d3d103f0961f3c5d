using System;

namespace ElnoTra.KDC.SDK
{
    /// <summary>
    /// Raised by a connection once received bytes are in KDCRxBuffer.
    /// </summary>
    public delegate void DataReceivedEventHandler();

    /// <summary>
    /// status: 0 closed, 3 connected, 4 lost, 5 failed.
    /// </summary>
    public delegate void KDCConnectionChanged(int status);

    /// <summary>
    /// The typed delegates below share this sender-and-args shape and differ only in their event
    /// args class.
    /// </summary>
    public delegate void KDCDataReceived(object sender, KDCDataReceivedEventArgs e);

    public delegate void KDCBarcodeDataReceived(object sender, KDCBarcodeDataReceivedEventArgs e);

    public delegate void KDCMSRDataReceived(object sender, KDCMSRDataReceivedEventArgs e);

    public delegate void KDCNFCDataReceived(object sender, KDCNFCDataReceivedEventArgs e);

    public delegate void KDCRFIDDataReceived(object sender, KDCRFIDDataReceivedEventArgs e);

    public delegate void KDCKeyEventReceived(object sender, KDCKeyEventReceivedEventArgs e);

    public delegate void KPOSDataReceivedListener(object sender, POSDataReceivedEventArgs e);

    /// <summary>
    /// POSData starts as null: the property has a public setter and no constructor fills it.
    /// </summary>
    public class POSDataReceivedEventArgs : EventArgs
    {
        public KPOSData POSData { get; set; }
    }
}
