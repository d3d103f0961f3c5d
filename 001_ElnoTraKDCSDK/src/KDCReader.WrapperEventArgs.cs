/*
 * Adds to the partial KDCReader class a POS query that reads the EMV contactless payWave kernel
 * and configuration checksums from a KPOS device. It also declares a remotable wrapper that
 * re-raises connection and data callbacks as events, and the event-argument classes that carry
 * connection, error and scanned data. The checksum query checks that the device is KPOS and not
 * busy before it sends a command, then cuts two fixed-size blocks from the raw response.
 */
using System;
using System.Diagnostics;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Timers;
using System.IO.Ports;
using System.Management;
using System.Management.Instrumentation;
using System.IO.MemoryMappedFiles;
using System.Runtime.InteropServices;

namespace ElnoTra.KDC.SDK
{
    public partial class KDCReader : IKDCReader
    {
        /// <summary>
        /// Static, so every KDCReader instance writes to the same trace source.
        /// </summary>
        protected static TraceSource Trace = new TraceSource("ElnoTra.KDC.SDK");

        /// <summary>
        /// These fields are static, so all instances in the process share the port, the lengths and
        /// both 4096-byte buffers.
        /// </summary>
        private static int _serverPort = 0;
        internal static int _responseDataLength = 0;
        internal static byte[] _responseData = new byte[4096];
        
		// KPOS
        internal static int _posResponseDataLength = 0;
        internal static byte[] _posResponseData = new byte[4096];
        #region POS API
		/// <summary>
		/// Reports every outcome through the returned KPOSResult's result code instead of throwing,
		/// because any exception is caught and mapped to ERROR_CODE_RESPONSE_FAIL.
		/// </summary>
		private KPOSResult GetEMVContactlessPaywaveChecksum_POS() 
		{
			KPOSResult kposResult = new KPOSResult();
			try 
			{
				// Both guards return before anything is sent, so a non-KPOS or busy device never
				// gets the command.
				if (!_isKPOSDevice) 
				{
					kposResult.SetResultCode(ErrorCodes.ERROR_CODE_NOT_KPOS);
					return kposResult;
				}
				if (this._deviceState == States.COMMAND_STATE) 
				{
					kposResult.SetResultCode(ErrorCodes.ERROR_CODE_IS_DOING_BUSY);
					return kposResult;
				}
				KPOSResponse kposResponse = ExecCommand_POS(new KPOSRequest(KDCConverter.To2ByteArray(KPOSConstants.CMD_GET_EMV_CONTACTLESS_PAYWAVE_KERNEL_CHECKSUM)));
				if (kposResponse != null) {
					CheckAndSetResultCode(kposResult, kposResponse.RawResult);
					// Checksums are parsed only when CheckAndSetResultCode leaves a zero code.
					if (kposResult.GetResultCode() == 0) {
						// A response shorter than 94 bytes is marked RESPONSE_FAIL instead of
						// being parsed.
						if (kposResponse.RawResult.Length >= 94) {
							int offset = (int)POSOffset.DataField;
							
							// The kernel checksum comes first at the data field, and the
							// configuration checksum follows it directly, 40 bytes later.
							int KernelSize = 40;
							byte[] kernelChecksum = new byte[KernelSize];
							Buffer.BlockCopy(kposResponse.RawResult, offset, kernelChecksum, 0, KernelSize);
							kposResult.SetKernelChecksum(kernelChecksum);
							offset += KernelSize;
							
							int ConfigSize = 40;
							byte[] configChecksum = new byte[ConfigSize];
							Buffer.BlockCopy(kposResponse.RawResult, offset, configChecksum, 0, ConfigSize);
							kposResult.SetConfigChecksum(configChecksum);
							offset += ConfigSize;
						} 
						else 
						{
							kposResult.SetResultCode(ErrorCodes.ERROR_CODE_RESPONSE_FAIL);
						}
					}
				}
			} 
			catch (Exception) 
			{
				kposResult.SetResultCode(ErrorCodes.ERROR_CODE_RESPONSE_FAIL);
			}
			return kposResult;
		}
        #endregion
    }

    /// <summary>
    /// Deriving from MarshalByRefObject lets callers in another application domain hold a proxy and
    /// receive these events by reference.
    /// </summary>
    public class ezVSPWrapper : MarshalByRefObject
    {
        public event KDCConnectionChanged ConnectionChanged;
        public event DataReceivedEventHandler DataReceived;
        public void WrapperKDCConnectionChangedHandler(int status)
        {
            // The null check means a callback with no subscribers does nothing instead of
            // throwing.
            if (ConnectionChanged != null) ConnectionChanged(status);
        }

        public void WrapperDataReceivedHandler()
        {
            if (DataReceived != null) DataReceived();
        }

        /// <summary>
        /// A null lease means .NET Remoting never expires this object, so the proxy stays valid for
        /// as long as callbacks may arrive.
        /// </summary>
        public override object InitializeLifetimeService() { return null; }
    }

    /// <summary>
    /// Serializable lets instances be marshalled by value, and ComVisible exposes the class to COM
    /// clients.
    /// </summary>
    [Serializable]
    [ComVisibleAttribute(true)]
    public class DataReceivedEventArgs : EventArgs
    {
        public byte[] Data { get; set; }
    }

    /// <summary>
    /// Base for the data-kind-specific argument classes below, which add fields for barcode, MSR,
    /// NFC, RFID and key events.
    /// </summary>
    public class KDCDataReceivedEventArgs : EventArgs
    {
        public KDCData kdcData { get; set; }
        public string Data { get; set; }
        public DateTime WedgeTimeStamp { get; set; }
        public WedgeDataType DataType { get; set; }
    }

    public class KDCBarcodeDataReceivedEventArgs : KDCDataReceivedEventArgs
    {
       public  Symbology BarcodeSymbology { get; set; }
    }

    public class KDCMSRDataReceivedEventArgs : KDCDataReceivedEventArgs
    {
        public string Track1Data { get; set; }
        public string Track2Data { get; set; }
        public string Track3Data { get; set; }
    }
    public class KDCNFCDataReceivedEventArgs : KDCDataReceivedEventArgs
    {
        public NFCTagType nfcTag { get; set; }
        public string nfcUID { get; set; }
        public string nfcUIDReversed { get; set; }
        public string nfcNDEFMessage { get; set; }
    }

    public class KDCRFIDDataReceivedEventArgs : KDCDataReceivedEventArgs
    {
        public UHFDataType uhfDataType { get; set; }
        public List<string> uhfList { get; set; }
        public List<int> uhfRssiList { get; set; }
        public List<double> uhfFrequencyList { get; set; }
    }

     public class KDCKeyEventReceivedEventArgs : KDCDataReceivedEventArgs
    {
       public  string keyEventData { get; set; }
    }

    public class KDCErrorReceivedEventArgs : EventArgs
    {
        public int ErrorCode { get; set; }
    }

    public class KDCPinChangeReceivedEventArgs : EventArgs
    {
        public int PinChange { get; set; }
    }

    /// <summary>
    /// Represents the position of the bar code options in index form
    /// </summary>
    internal sealed class BarcodeOptionsIndexPosition
    {
        public int LaserModelIndex { get; set; }

        public int CameraModelIndex { get; set; }

        public bool Status { get; set; }

        public Symbology ApplidSymbology { get; set; }

		/// <summary>
		/// Unlike the other properties, only code inside this assembly can set this one.
		/// </summary>
		public SymbologyType SymbologyType { get; internal set; }
    }

}
