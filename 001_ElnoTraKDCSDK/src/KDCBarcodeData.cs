using System;

namespace ElnoTra.KDC.SDK
{
	/// <summary>
	/// Class to handle barcode data
	/// </summary>
	public class KDCBarcodeData
	{
		/// <summary>
		/// Stores the Barcode data
		/// </summary>
		public string Data { get; set; }

		/// <summary>
		/// Byte equivalent of the string "Data"
		/// </summary>
		public byte[] DataInBytes { get; set; }

		/// <summary>
		/// Symbology of the barcode
		/// </summary>
		public Symbology BarcodeSymbology { get; set; }

		/// <summary>
		/// Timing of data reception
		/// </summary>
		public DateTime TimeStamp { get; set; }

		/// <summary>
		/// Mode on which data was recieved
		/// </summary>
		public KDCDataMode DataMode { get; set; }
	}
}
