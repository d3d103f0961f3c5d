#pragma warning disable 1591

using System;
using System.Linq;

namespace ElnoTra.KDC.SDK
{
	#region Symnol Table Mappings

	/// <summary>
	/// Class for symbol mapping tables
	/// 
	/// We are supporting laser and camera modules.
	/// Table names are as below:
	///		_laserSymbologyMap	=> Laser symbol mapping table
	///		_cameraSymbologyMap	=> Camera symbol mapping table
	/// 
	/// </summary>
	internal class SymbologyMappingForDowloadedData
	{
		/// <summary>
		/// Table for laser symbol mapping
		/// </summary>
		public static Symbology[] _laserSymbologyMap =
		{
			Symbology.EAN13,
			Symbology.EAN8,
			Symbology.UPCA,
			Symbology.UPCE,
			Symbology.CODE39,
			Symbology.ITF14,
			Symbology.CODE128,
			Symbology.INTERLEAVED2OF5,
			Symbology.CODABAR,
			Symbology.GS1_128,
			Symbology.CODE93,
			Symbology.CODE35,
			Symbology.PDF417,
			Symbology.MICROPDF417,
			Symbology.BOOKLAND_EAN,

			Symbology.UNDEFINED
		};

		/// <summary>
		/// Table for camera symbol mapping
		/// </summary>
		public static Symbology[] _cameraSymbologyMap =
		{
			Symbology.CODE32,
			Symbology.TRIOPTIC,
			Symbology.KOREA_POST,
			Symbology.AUSTRALIAN_POST,
			Symbology.BRITISH_POST,
			Symbology.CANADIAN_POST,
			Symbology.EAN8,
			Symbology.UPCE,
			Symbology.GS1_128,
			Symbology.JAPANESE_POST,
			Symbology.KIX_POST,
			Symbology.PLANET_CODE,
			Symbology.OCR,
			Symbology.POSTNET,
			Symbology.CHINA_POST,
			Symbology.MICROPDF417,
			Symbology.TCIF_LINKED_CODE39,
			Symbology.POSICODE,
			Symbology.CODABAR,
			Symbology.CODE39,
			Symbology.UPCA,
			Symbology.EAN13,
			Symbology.INTERLEAVED2OF5,
			Symbology.STRAIGHT2OF5IATA,
			Symbology.MSI,
			Symbology.CODE11,
			Symbology.CODE93,
			Symbology.CODE128,
			Symbology.CODE49,
			Symbology.MATRIX2OF5,
			Symbology.PLESSY_CODE,
			Symbology.CODE16K,
			Symbology.CODABLOCK_F,
			Symbology.PDF417,
			Symbology.QR_CODE,
			Symbology.TELEPEN,
			Symbology.VERICODE,
			Symbology.DATA_MATRIX,
			Symbology.MAXICODE,
			Symbology.GS1_COMPOSITE,
			Symbology.GS1_DATABAR,
			Symbology.AZTEC_CODE,
            Symbology.NO_READ,
			Symbology.HANXIN_CODE,

            Symbology.UNDEFINED
		};

		/// <summary>
		/// Get symbology from symbol mapping table based on index and engine type
		/// </summary>
		/// <param name="index">index to look up</param>
		/// <param name="engineType">indicates which symbol mapping table to refer too</param>
		/// <returns>Symbolog at that index. If symbol not found then UNDEFINED symbol is returned</returns>
		internal static Symbology GetSymbology(int index, ScanEngineType engineType)
		{
			if (engineType == ScanEngineType.LASER)
			{
				// An index that is negative or past the end of the table maps to UNDEFINED instead
				// of throwing.
				if ((index >= 0) && index < _laserSymbologyMap.Length)
					return _laserSymbologyMap[index];
				else
					return Symbology.UNDEFINED;
			}
			else
			{
				if ((index >= 0) && (index < _cameraSymbologyMap.Length))
					return _cameraSymbologyMap[index];
				else
					return Symbology.UNDEFINED;
			}
		}
	}

	#endregion Symnol Table Mappings

	#region NFC Tag Type Mapping
	/// <summary>
	/// Class for mapping NFC tag type received from device, along with its byte to an entry in NFCTagType
	/// </summary>
	internal class NFCTagTypeMapping
	{
		/// <summary>
		/// Table for mapping
		/// </summary>
		public static NFCTagType[] _nfcTypeMap =
		{
			NFCTagType.NDEF_TYPE1,			
            NFCTagType.NDEF_TYPE2,			
            NFCTagType.RFID,			
            NFCTagType.CALYPSO,				
            NFCTagType.MIFARE_4K,			
            NFCTagType.TYPE_A,				
            NFCTagType.TYPE_B,				
            NFCTagType.FELICA,				
            NFCTagType.JEWEL,				
            NFCTagType.MIFARE_1K,			
            NFCTagType.MIFARE_UL_C,			
            NFCTagType.MIFARE_UL,			
            NFCTagType.MIFARE_DESFIRE,		
            NFCTagType.ISO15693,			
			NFCTagType.UNDEFINED
		};
	}
	#endregion NFC Tag Type Mapping

	#region Class Type

	/// <summary>
	/// Class for symbol type entry for symbol mapping
	/// </summary>
	internal sealed class SymbologyIndexPosition
	{
		/// <summary>
		/// Index of the symbol in laser engine symbol map
		/// </summary>

		public int LaserModelIndex { get; set; }
		/// <summary>
		/// Index of the symbol in camera engine symbol map
		/// </summary>
		public int CameraModelIndex { get; set; }

		/// <summary>
		/// Flag to determine whether it is enable or disable
		/// </summary>
		public bool Status { get; set; }

		/// <summary>
		/// Symbology type
		/// </summary>
		public SymbologyType SymbologyType { get; internal set; }
	}

	#endregion Class Type
}
#pragma warning restore 1591
