using System;
using System.Collections.Generic;
using System.Linq;

namespace ElnoTra.KDC.SDK
{
    /// <summary>
    /// KDCData is a class that holds data which can be barcode / magnetic data / NFC data
    /// KDCData also carries additional parameters such as checksum, timestamp, symbology type, datatype, etc
    /// <para />Also has methods to extract data as string or byte array
    /// </summary>
	public class KDCData
	{
		#region Constants

		private const int _BARCODE_START = 0x00;
		private const int _BARCODE_1D_END = 0x1D;
		private const int _BARCODE_2D_END = 0x3D;
		private const int _GPS_1D = 0x1E;
		private const int _GPS_2D = 0x3E;
		private const int _KEY_EVENT = 0x3F;
		private const int _NFC_START = 0x70;
		private const int _NFC_END = 0x7D;
		private const int _MSR_NON_ENCRYPTED = 0x7E;
		private const int _MSR_ENCRYPTED = 0xFE;
		private const int _BIT_MASK = 0xFF;

		#endregion Constants



		#region Circular buffer variables

		internal bool isEncrypted { get; set; }
		internal int dataAndHeaderLength { get; set; }
		internal int dataLength { get; set; }
		internal byte[] rawData { get; set; }
		internal string data { get; set; }
		internal System.DateTime timeStamp { get; set; }
		internal WedgeDataType dataType { get; set; }
		internal int checksum { get; set; }

		#endregion Circular buffer variables



		#region Other Variables

		internal Symbology barcodeSymbology { get; set; }

		internal string gpsData { get; set; }
		internal string record { get; set; }

		internal UHFDataType uhfDataType;
		internal List<string> uhfList;
		internal List<int> uhfRssiList;
		internal List<double> uhfFrequencyList;

		internal string nfcUID { get; set; }
		internal string nfcUIDReversed { get; set; }
		internal string nfcData { get; set; }
		internal byte[] nfcRawData { get; set; }
		internal string nfcNDEFMessage { get; set; }
		internal NFCTagType nfcTag { get; set; }

		internal byte[] msrRawData { get; set; }
		internal string msrData { get; set; }
		internal string track1Data { get; set; }
		internal string track2Data { get; set; }
		internal string track3Data { get; set; }

		internal bool isValid { get; set; }

		internal bool isPacket { get; set; }

		internal int packetLength { get; set; }
		#endregion Other Variables



		/// <summary>
		/// Constructor of KDCData
		/// </summary>
		public KDCData()
		{
			// A new instance stays invalid and of UNKNOWN type until its fields are filled in.
			isValid = false;
			isEncrypted = false;
			dataType = WedgeDataType.UNKNOWN;
		}


		#region Data Types Check

		internal bool IsBarcodeData(bool Is2D, int type)
		{
			// Only the low byte carries the type code, so a sign-extended byte such as -62
			// (0xFFFFFFC2) is reduced to 0xC2 before comparing.
			type &= _BIT_MASK;

			if (Is2D == true)
			{
				// With no lower bound, any masked type from 0x00 up to 0x3D counts as a 2D
				// barcode, which also covers the 1D GPS code 0x1E; callers must test GPS first if
				// that distinction matters.
				return (type <= _BARCODE_2D_END);
			}
			else
			{
				// In 1D mode barcodes run from 0x00 to 0x1D; 0x1E is the GPS code, so the ranges
				// do not overlap.
				return (type <= _BARCODE_1D_END);
			}
		}

		internal bool IsGPSData(bool Is2D, int type)
		{
			type &= _BIT_MASK;

			// The GPS code depends on the mode: 0x1E in 1D mode, 0x3E in 2D mode, each one past
			// the end of its barcode range.
			if (Is2D == true)
			{
				return (type == _GPS_2D);
			}
			else
			{
				return (type == _GPS_1D);
			}
		}

		internal bool IsNFCData(int type)
		{
			type &= _BIT_MASK;

			// The NFC codes 0x70 to 0x7D are inclusive; 0x7E just past the end is the
			// non-encrypted MSR code.
			return ((type >= _NFC_START) && (type <= _NFC_END));
		}

		internal bool IsMSRNonEncrypted(int type)
		{
			// The encrypted MSR code 0xFE is the non-encrypted code 0x7E with the top bit set.
			return ((type & _BIT_MASK) == _MSR_NON_ENCRYPTED);
		}

		internal bool IsMSREncrypted(int type)
		{
			return ((type & _BIT_MASK) == _MSR_ENCRYPTED);
		}

		internal bool IsKeyEvent(int type)
		{
			// The key event code 0x3F lies just past the 2D GPS code and outside the 2D barcode
			// range.
			return ((type & _BIT_MASK) == _KEY_EVENT);
		}

		#endregion Data Types Check



		#region Getters

		/// <summary>
		/// Get the data as byte array, represents barcode data and ALSO KEY number for recieved key events
		/// </summary>
		/// <returns>Byte array which represents barcode data</returns>
		public byte[] GetDataBytes()
		{
			// The same buffer also carries the key number for key events, so callers must check
			// the data type before reading it as a barcode.
			return rawData;
		}

		/// <summary>
		/// Get the length of the data array
		/// </summary>
		/// <returns>Length of the data array 
		/// and <see cref="GetDataBytes"/></returns>
		public int GetDataBytesLength()
		{
			// Returns the stored length rather than rawData.Length, so the two can differ, and the
			// value is not tied to whether rawData is null.
			return dataLength;
		}

		/// <summary>
		/// Get the data string
		/// </summary>
		/// <returns>Data as string</returns>
		public string GetData()
		{
			return data;
		}

		/// <summary>
		/// Get the barcode data as byte array
		/// </summary>
		/// <returns>Byte array which represents barcode data</returns>
		public byte[] GetBarcodeDataBytes()
		{
			return rawData;
		}

		/// <summary>
		/// Get the length of the barcode data array
		/// </summary>
		/// <returns>Length of the data array</returns>
		public int GetBarcodeDataBytesLength()
		{
			return dataLength;
		}

		/// <summary>
		/// Get the barcode data string
		/// </summary>
		/// <returns>Barcode data as string</returns>
		public string GetBarcodeData()
		{
			return data;
		}


		/// <summary>
		/// Get the MSR data as byte array
		/// </summary>
		/// <returns>Byte array which represents MSR data</returns>
		public byte[] GetMSRDataBytes()
		{
			return msrRawData;
		}

		/// <summary>
		/// Get the length of the MSR data array
		/// </summary>
		/// <returns>Length of the data array</returns>
		public int GetMSRDataBytesLength()
		{
			// A missing MSR buffer is reported as length 0 instead of throwing.
			if (msrRawData != null)
				return msrRawData.Length;
			else
				return 0;
		}

		/// <summary>
		/// Get the MSR data string
		/// </summary>
		/// <returns>MSR data as string</returns>
		public string GetMSRData()
		{
			return msrData;
		}

		/// <summary>
		/// Get the GPS data string
		/// </summary>
		/// <returns>GPS data as string</returns>
		public string GetGPSData()
		{
			return gpsData;
		}

		/// <summary>
		/// Get the NFC tag UID data as string
		/// </summary>
		/// <returns>NFC tag UID data as string</returns>
		public string GetNFCUID()
		{
			return nfcUID;
		}

		/// <summary>
		/// Get the NFC tag UID data, but in reversed, as string
		/// </summary>
		/// <returns>NFC tag UID data, but in reversed, as string</returns>
		public string GetNFCUIDReversed()
		{
			return nfcUIDReversed;
		}

		/// <summary>
		/// Get the NFC tag data as string
		/// </summary>
		/// <returns>NFC tag data as string</returns>
		public string GetNFCData()
		{
			return nfcData;
		}

		/// <summary>
		/// Get the NFC tag data as byte array
		/// </summary>
		/// <returns>Byte array which represents NFC tag data</returns>
		public byte[] GetNFCDataBytes()
		{
			return nfcRawData;
		}

		/// <summary>
		/// Get the length of the NFC tag data array
		/// </summary>
		/// <returns>Length of the data array</returns>
		public int GetNFCDataBytesLength()
		{
			if (nfcRawData != null)
				return nfcRawData.Length;
			else
				return 0;
		}

		/// <summary>
		/// Get the NFC tag data as Base 64 encoded string
		/// </summary>
		/// <returns>NFC tag data as Base 64 encoded string</returns>
		public string GetNFCDataBase64()
		{
			// Returns an empty string when there is no NFC data and null only if the conversion
			// throws, so callers must handle both.
			string nfcData64 = string.Empty;

			if (nfcRawData != null)
			{
				try
				{
					nfcData64 = Convert.ToBase64String(nfcRawData);
				}
				catch
				{
					nfcData64 = null;
				}
			}

			return nfcData64;
		}

		/// <summary>
		/// Get the NFC tag type
		/// <see cref="NFCTagType"/>
		/// </summary>
		/// <returns>NFC tag type</returns>
		public NFCTagType GetNFCTagType()
		{
			return nfcTag;
		}


		/// <summary>
		/// Get the timestamp for the KDCData instance
		/// </summary>
		/// <returns>Timestamp as System.DateTime</returns>
		public System.DateTime GetTimestamp()
		{
			return timeStamp;
		}

		/// <summary>
		/// Get the barcode symbology type
		/// <see cref="Symbology"/>
		/// </summary>
		/// <returns>Symbology type</returns>
		public Symbology GetBarcodeSymbology()
		{
			return barcodeSymbology;
		}

		/// <summary>
		/// Get the record attached to data
		/// </summary>
		/// <returns>Record as a string</returns>
		public string GetRecord()
		{
			return record;
		}

		/// <summary>
		/// Get the type of data received from DataType enum
		/// <see cref="WedgeDataType"/>
		/// </summary>
		/// <returns>Type of data received</returns>
		public WedgeDataType GetDataType()
		{
			return dataType;
		}

		/// <summary>
		/// Get the MSR track 1 data string
		/// </summary>
		/// <returns>MSR track 1 data as string</returns>
		public string GetTrack1Data()
		{
			return track1Data;
		}

		/// <summary>
		/// Get the MSR track 2 data string
		/// </summary>
		/// <returns>MSR track 2 data as string</returns>
		public string GetTrack2Data()
		{
			return track2Data;
		}

		/// <summary>
		/// Get the MSR track 3 data string
		/// </summary>
		/// <returns>MSR track 3 data as string</returns>
		public string GetTrack3Data()
		{
			return track3Data;
		}

		#endregion Getters
	}
}
