#if NETCF
using System.Runtime.Remoting;
#endif
using System;
using System.Management;
using System.Collections.Generic;
using System.Diagnostics;
using System.Collections;
using System.Linq;
using System.Runtime.Remoting.Contexts;
using System.Runtime.Remoting.Activation;
using System.Runtime.Remoting.Messaging;
namespace ElnoTra.KDC.SDK
{
    public class KDCSymbology : IKDCSymbology
    {
        private Dictionary<Symbology, SymbologyIndexPosition> _symbologyIndex = null;
        private MRZMode _mrzMode = MRZMode.MRZ_MODE_NONE;

        public KDCSymbology()
        {
            _symbologyIndex = new Dictionary<Symbology, SymbologyIndexPosition>();
            _symbologyIndex.Add(Symbology.CODABAR, new SymbologyIndexPosition() { LaserModelIndex = 8, CameraModelIndex = 0, SymbologyType = SymbologyType.SYMBOLOGY_1D });
            _symbologyIndex.Add(Symbology.CODE11, new SymbologyIndexPosition() { LaserModelIndex = -1, CameraModelIndex = 1, SymbologyType = SymbologyType.SYMBOLOGY_1D });
            _symbologyIndex.Add(Symbology.CODE32, new SymbologyIndexPosition() { LaserModelIndex = -1, CameraModelIndex = 2, SymbologyType = SymbologyType.SYMBOLOGY_1D });
            _symbologyIndex.Add(Symbology.CODE39, new SymbologyIndexPosition() { LaserModelIndex = 4, CameraModelIndex = 3, SymbologyType = SymbologyType.SYMBOLOGY_1D });
            _symbologyIndex.Add(Symbology.CODE93, new SymbologyIndexPosition() { LaserModelIndex = 10, CameraModelIndex = 4, SymbologyType = SymbologyType.SYMBOLOGY_1D });
            _symbologyIndex.Add(Symbology.CODE128, new SymbologyIndexPosition() { LaserModelIndex = 6, CameraModelIndex = 5, SymbologyType = SymbologyType.SYMBOLOGY_1D });
            _symbologyIndex.Add(Symbology.EAN8, new SymbologyIndexPosition() { LaserModelIndex = 1, CameraModelIndex = 6, SymbologyType = SymbologyType.SYMBOLOGY_1D });
            _symbologyIndex.Add(Symbology.EAN13, new SymbologyIndexPosition() { LaserModelIndex = 0, CameraModelIndex = 7, SymbologyType = SymbologyType.SYMBOLOGY_1D });
            _symbologyIndex.Add(Symbology.GS1_COMPOSITE, new SymbologyIndexPosition() { LaserModelIndex = -1, CameraModelIndex = 8, SymbologyType = SymbologyType.SYMBOLOGY_1D });
            _symbologyIndex.Add(Symbology.INTERLEAVED2OF5, new SymbologyIndexPosition() { LaserModelIndex = 7, CameraModelIndex = 9, SymbologyType = SymbologyType.SYMBOLOGY_1D });
            _symbologyIndex.Add(Symbology.MATRIX2OF5, new SymbologyIndexPosition() { LaserModelIndex = -1, CameraModelIndex = 10, SymbologyType = SymbologyType.SYMBOLOGY_2D });
            _symbologyIndex.Add(Symbology.MSI, new SymbologyIndexPosition() { LaserModelIndex = -1, CameraModelIndex = 11, SymbologyType = SymbologyType.SYMBOLOGY_1D });
            _symbologyIndex.Add(Symbology.PLESSY_CODE, new SymbologyIndexPosition() { LaserModelIndex = -1, CameraModelIndex = 12, SymbologyType = SymbologyType.SYMBOLOGY_1D });
            _symbologyIndex.Add(Symbology.POSICODE, new SymbologyIndexPosition() { LaserModelIndex = -1, CameraModelIndex = 13, SymbologyType = SymbologyType.SYMBOLOGY_1D });
            _symbologyIndex.Add(Symbology.GS1_OMNI, new SymbologyIndexPosition() { LaserModelIndex = 17, CameraModelIndex = 14, SymbologyType = SymbologyType.SYMBOLOGY_1D });
            _symbologyIndex.Add(Symbology.GS1_LIMITED, new SymbologyIndexPosition() { LaserModelIndex = 18, CameraModelIndex = 15, SymbologyType = SymbologyType.SYMBOLOGY_1D });
            _symbologyIndex.Add(Symbology.GS1_EXPANDED, new SymbologyIndexPosition() { LaserModelIndex = 19, CameraModelIndex = 16, SymbologyType = SymbologyType.SYMBOLOGY_1D });
            _symbologyIndex.Add(Symbology.STRAIGHT2OF5INDUSTRIAL, new SymbologyIndexPosition() { LaserModelIndex = -1, CameraModelIndex = 17, SymbologyType = SymbologyType.SYMBOLOGY_1D });
            _symbologyIndex.Add(Symbology.STRAIGHT2OF5IATA, new SymbologyIndexPosition() { LaserModelIndex = -1, CameraModelIndex = 18, SymbologyType = SymbologyType.SYMBOLOGY_1D });
            _symbologyIndex.Add(Symbology.TCIF_LINKED_CODE39, new SymbologyIndexPosition() { LaserModelIndex = -1, CameraModelIndex = 19, SymbologyType = SymbologyType.SYMBOLOGY_1D });
            _symbologyIndex.Add(Symbology.TELEPEN, new SymbologyIndexPosition() { LaserModelIndex = -1, CameraModelIndex = 20, SymbologyType = SymbologyType.SYMBOLOGY_1D });
            _symbologyIndex.Add(Symbology.TRIOPTIC, new SymbologyIndexPosition() { LaserModelIndex = -1, CameraModelIndex = 21, SymbologyType = SymbologyType.SYMBOLOGY_1D });
            _symbologyIndex.Add(Symbology.UPCA, new SymbologyIndexPosition() { LaserModelIndex = 2, CameraModelIndex = 22, SymbologyType = SymbologyType.SYMBOLOGY_1D });
            _symbologyIndex.Add(Symbology.UPCE, new SymbologyIndexPosition() { LaserModelIndex = 3, CameraModelIndex = -1, SymbologyType = SymbologyType.SYMBOLOGY_1D });
            _symbologyIndex.Add(Symbology.UPCE0, new SymbologyIndexPosition() { LaserModelIndex = -1, CameraModelIndex = 23, SymbologyType = SymbologyType.SYMBOLOGY_1D });
            _symbologyIndex.Add(Symbology.UPCE1, new SymbologyIndexPosition() { LaserModelIndex = -1, CameraModelIndex = 24, SymbologyType = SymbologyType.SYMBOLOGY_1D });
            _symbologyIndex.Add(Symbology.ITF14, new SymbologyIndexPosition() { LaserModelIndex = 5, CameraModelIndex = -1, SymbologyType = SymbologyType.SYMBOLOGY_1D });
            _symbologyIndex.Add(Symbology.GS1_128, new SymbologyIndexPosition() { LaserModelIndex = 9, CameraModelIndex = -1, SymbologyType = SymbologyType.SYMBOLOGY_1D });
            _symbologyIndex.Add(Symbology.CODE35, new SymbologyIndexPosition() { LaserModelIndex = 11, CameraModelIndex = -1, SymbologyType = SymbologyType.SYMBOLOGY_1D });
            _symbologyIndex.Add(Symbology.BOOKLAND_EAN, new SymbologyIndexPosition() { LaserModelIndex = 12, CameraModelIndex = -1, SymbologyType = SymbologyType.SYMBOLOGY_1D });
            _symbologyIndex.Add(Symbology.EAN13_WITH_ADDON, new SymbologyIndexPosition() { LaserModelIndex = 13, CameraModelIndex = -1, SymbologyType = SymbologyType.SYMBOLOGY_1D });
            _symbologyIndex.Add(Symbology.EAN8_WITH_ADDON, new SymbologyIndexPosition() { LaserModelIndex = 14, CameraModelIndex = -1, SymbologyType = SymbologyType.SYMBOLOGY_1D });
            _symbologyIndex.Add(Symbology.UPCA_WITH_ADDON, new SymbologyIndexPosition() { LaserModelIndex = 15, CameraModelIndex = -1, SymbologyType = SymbologyType.SYMBOLOGY_1D });
            _symbologyIndex.Add(Symbology.UPCE_WITH_ADDON, new SymbologyIndexPosition() { LaserModelIndex = 16, CameraModelIndex = -1, SymbologyType = SymbologyType.SYMBOLOGY_1D });
            _symbologyIndex.Add(Symbology.AZTEC_CODE, new SymbologyIndexPosition() { LaserModelIndex = -1, CameraModelIndex = 32, SymbologyType = SymbologyType.SYMBOLOGY_2D });
            _symbologyIndex.Add(Symbology.AZTEC_RUNES, new SymbologyIndexPosition() { LaserModelIndex = -1, CameraModelIndex = 33, SymbologyType = SymbologyType.SYMBOLOGY_2D });
            _symbologyIndex.Add(Symbology.CODABLOCK_F, new SymbologyIndexPosition() { LaserModelIndex = -1, CameraModelIndex = 34, SymbologyType = SymbologyType.SYMBOLOGY_2D });
            _symbologyIndex.Add(Symbology.CODE16K, new SymbologyIndexPosition() { LaserModelIndex = -1, CameraModelIndex = 35, SymbologyType = SymbologyType.SYMBOLOGY_2D });
            _symbologyIndex.Add(Symbology.CODE49, new SymbologyIndexPosition() { LaserModelIndex = -1, CameraModelIndex = 36, SymbologyType = SymbologyType.SYMBOLOGY_2D });
            _symbologyIndex.Add(Symbology.DATA_MATRIX, new SymbologyIndexPosition() { LaserModelIndex = -1, CameraModelIndex = 37, SymbologyType = SymbologyType.SYMBOLOGY_2D });
            _symbologyIndex.Add(Symbology.MAXICODE, new SymbologyIndexPosition() { LaserModelIndex = -1, CameraModelIndex = 38, SymbologyType = SymbologyType.SYMBOLOGY_2D });
            _symbologyIndex.Add(Symbology.MICROPDF417, new SymbologyIndexPosition() { LaserModelIndex = -1, CameraModelIndex = 39, SymbologyType = SymbologyType.SYMBOLOGY_2D });
            _symbologyIndex.Add(Symbology.PDF417, new SymbologyIndexPosition() { LaserModelIndex = -1, CameraModelIndex = 40, SymbologyType = SymbologyType.SYMBOLOGY_2D });
            _symbologyIndex.Add(Symbology.QR_CODE, new SymbologyIndexPosition() { LaserModelIndex = -1, CameraModelIndex = 41, SymbologyType = SymbologyType.SYMBOLOGY_2D });
            _symbologyIndex.Add(Symbology.HANXIN_CODE, new SymbologyIndexPosition() { LaserModelIndex = -1, CameraModelIndex = 42, SymbologyType = SymbologyType.SYMBOLOGY_2D });
            _symbologyIndex.Add(Symbology.POSTNET, new SymbologyIndexPosition() { LaserModelIndex = -1, CameraModelIndex = 44, SymbologyType = SymbologyType.POSTAL_CODES });
            _symbologyIndex.Add(Symbology.PLANET_CODE, new SymbologyIndexPosition() { LaserModelIndex = -1, CameraModelIndex = 45, SymbologyType = SymbologyType.POSTAL_CODES });
            _symbologyIndex.Add(Symbology.BRITISH_POST, new SymbologyIndexPosition() { LaserModelIndex = -1, CameraModelIndex = 46, SymbologyType = SymbologyType.POSTAL_CODES });
            _symbologyIndex.Add(Symbology.CANADIAN_POST, new SymbologyIndexPosition() { LaserModelIndex = -1, CameraModelIndex = 47, SymbologyType = SymbologyType.POSTAL_CODES });
            _symbologyIndex.Add(Symbology.KIX_POST, new SymbologyIndexPosition() { LaserModelIndex = -1, CameraModelIndex = 48, SymbologyType = SymbologyType.POSTAL_CODES });
            _symbologyIndex.Add(Symbology.AUSTRALIAN_POST, new SymbologyIndexPosition() { LaserModelIndex = -1, CameraModelIndex = 49, SymbologyType = SymbologyType.POSTAL_CODES });
            _symbologyIndex.Add(Symbology.JAPANESE_POST, new SymbologyIndexPosition() { LaserModelIndex = -1, CameraModelIndex = 50, SymbologyType = SymbologyType.POSTAL_CODES });
            _symbologyIndex.Add(Symbology.CHINA_POST, new SymbologyIndexPosition() { LaserModelIndex = -1, CameraModelIndex = 51, SymbologyType = SymbologyType.POSTAL_CODES });
            _symbologyIndex.Add(Symbology.KOREA_POST, new SymbologyIndexPosition() { LaserModelIndex = -1, CameraModelIndex = 52, SymbologyType = SymbologyType.POSTAL_CODES });
            _symbologyIndex.Add(Symbology.OCR_OFF, new SymbologyIndexPosition() { LaserModelIndex = -1, CameraModelIndex = 56, SymbologyType = SymbologyType.OCR });
            _symbologyIndex.Add(Symbology.OCR_A, new SymbologyIndexPosition() { LaserModelIndex = -1, CameraModelIndex = 57, SymbologyType = SymbologyType.OCR });
            _symbologyIndex.Add(Symbology.OCR_B, new SymbologyIndexPosition() { LaserModelIndex = -1, CameraModelIndex = 58, SymbologyType = SymbologyType.OCR });
            _symbologyIndex.Add(Symbology.OCR_US_CURRENCY, new SymbologyIndexPosition() { LaserModelIndex = -1, CameraModelIndex = 59, SymbologyType = SymbologyType.OCR });
            _symbologyIndex.Add(Symbology.OCR_MICR_E13B, new SymbologyIndexPosition() { LaserModelIndex = -1, CameraModelIndex = 60, SymbologyType = SymbologyType.OCR });
            _symbologyIndex.Add(Symbology.OCR_SEMI_FONT, new SymbologyIndexPosition() { LaserModelIndex = -1, CameraModelIndex = 61, SymbologyType = SymbologyType.OCR });
            _symbologyIndex.Add(Symbology.MRZ, new SymbologyIndexPosition() { LaserModelIndex = -1, CameraModelIndex = 56, SymbologyType = SymbologyType.MRZ });
        }

        /// <summary>
        /// Enables all symbology
        /// </summary>
        public void EnableAll()
        {
            foreach (KeyValuePair<Symbology, SymbologyIndexPosition> entry in _symbologyIndex)
                entry.Value.Status = true;
        }
        /// <summary>
        /// Disables all symbology
        /// </summary>
        public void DisableAll()
        {
            foreach (KeyValuePair<Symbology, SymbologyIndexPosition> entry in _symbologyIndex)
                entry.Value.Status = false;
        }
        /// <summary>
        /// Enable a symbol
        /// </summary>
        /// <param name="symbology">Symbol to be enable</param>
        public void Enable(Symbology symbology)
        {
            try
            {
                if (_symbologyIndex != null && _symbologyIndex.Count > 0)
                {

                    SymbologyIndexPosition _symIndex = null;
                    if (_symbologyIndex.TryGetValue(symbology, out _symIndex))
                        _symbologyIndex[symbology].Status = true;
                }
            }
            catch (Exception _exception)
            {
                KDCLogger.Instance.TraceEvent(TraceEventType.Error, 1, "{0:d} {0:T} : Exception in selecting symbology: {1} :{2} ", DateTime.Now, symbology.ToString(), _exception.StackTrace);
            }
        }
        /// <summary>
        /// Disable a symbology
        /// </summary>
        /// <param name="symbology">Symbol to be disable</param>
        public void Disable(Symbology symbology)
        {
            try
            {
                if (_symbologyIndex != null && _symbologyIndex.Count > 0)
                {

                    SymbologyIndexPosition _symIndex = null;
                    if (_symbologyIndex.TryGetValue(symbology, out _symIndex))
                        _symbologyIndex[symbology].Status = false;
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Check weather symbology is enabled
        /// </summary>
        /// <param name="symbology">Symbol to check</param>
        /// <returns>True is symbol is selected else False</returns>
        public bool isEnabled(Symbology symbology)
        {
            bool _returnVal = false;
            try
            {
                if (_symbologyIndex != null && _symbologyIndex.Count > 0)
                {
                    SymbologyIndexPosition _symIndex = null;
                    if (_symbologyIndex.TryGetValue(symbology, out _symIndex))
                        _returnVal = _symbologyIndex[symbology].Status;
                }
            }
            catch
            {
            }

            return _returnVal;
        }
        /// <summary>
        /// Get All available symbology
        /// </summary>
        /// <returns>If symbols are available return list of symbols else returns null</returns>
        public List<Symbology> GetAvailableSymbology()
        {
            List<Symbology> _symbologyList = null;
            try
            {
                if (_symbologyIndex != null && _symbologyIndex.Count > 0)
                {
                    _symbologyList = new List<Symbology>();
                    foreach (KeyValuePair<Symbology, SymbologyIndexPosition> entry in _symbologyIndex)
                    {
                        _symbologyList.Add(entry.Key);
                    }
                }
            }
            catch
            {
            }

            return _symbologyList;
        }
        /// <summary>
        /// Get Available symbology
        /// </summary>
        /// <param name="type">Symbology type</param>
        /// <returns>List of symbols of speciefied type</returns>
        public List<Symbology> GetAvailableSymbology(SymbologyType type)
        {
            List<Symbology> _symbologyList = null;
            try
            {
                if (_symbologyIndex != null && _symbologyIndex.Count > 0)
                {
                    _symbologyList = new List<Symbology>();
                    foreach (KeyValuePair<Symbology, SymbologyIndexPosition> entry in _symbologyIndex)
                    {
                        if (entry.Value.SymbologyType == type)
                        {
                            _symbologyList.Add(entry.Key);
                        }
                    }
                }
            }
            catch
            {
            }

            return _symbologyList;
        }
        /// <summary>
        /// Get Selected symbology
        /// </summary>
        /// <returns>List of selected symbols</returns>
        public List<Symbology> GetSelectedSymbology()
        {
            List<Symbology> _symbologyList = null;
            try
            {
                if (_symbologyIndex != null && _symbologyIndex.Count > 0)
                {
                    _symbologyList = new List<Symbology>();
                    foreach (KeyValuePair<Symbology, SymbologyIndexPosition> entry in _symbologyIndex)
                    {
                        if (entry.Value.Status)
                        {
                            _symbologyList.Add(entry.Key);
                        }
                    }
                }
            }
            catch
            {
            }

            return _symbologyList;
        }
        //Builds the enable bit mask; GetCommandBytesString formats it as hex
        private byte[] GetCommandBytes(ScanEngineType engineType)
        {
            byte[] commandByte = null;
            // Convert Camera Symbology to bytes
            if (engineType == ScanEngineType.CAMERA)
            {
                commandByte = new byte[8];
                foreach (KeyValuePair<Symbology, SymbologyIndexPosition> entry in _symbologyIndex)
                {
                    if (entry.Value.Status && entry.Value.CameraModelIndex >= 0)
                    {
                        int byteIndex = entry.Value.CameraModelIndex / 8;
                        int bitIndex = entry.Value.CameraModelIndex % 8;
                        commandByte[byteIndex] |= (byte)(1 << bitIndex);
                    }
                }
            }
            // Convert Laser Symbology to bytes
            else
            {
                commandByte = new byte[4];
                foreach (KeyValuePair<Symbology, SymbologyIndexPosition> entry in _symbologyIndex)
                {
                    if (entry.Value.Status && entry.Value.LaserModelIndex >= 0)
                    {
                        int byteIndex = entry.Value.LaserModelIndex / 8;
                        int bitIndex = entry.Value.LaserModelIndex % 8;
                        commandByte[byteIndex] |= (byte)(1 << bitIndex);
                    }
                }
            }

            return commandByte;
        }

        internal string GetCommandBytesString(ScanEngineType engineType)
        {
            string _returnString = null;
            byte[] commandByte = GetCommandBytes(engineType);
            if (commandByte.Length == 8)
            {
                _returnString = BitConverter.ToString(commandByte, 3, 1).Replace("-", string.Empty) +
                    BitConverter.ToString(commandByte, 2, 1).Replace("-", string.Empty) +
                    BitConverter.ToString(commandByte, 1, 1).Replace("-", string.Empty) +
                    BitConverter.ToString(commandByte, 0, 1).Replace("-", string.Empty) +
                    "#" +
                    BitConverter.ToString(commandByte, 7, 1).Replace("-", string.Empty) +
                    BitConverter.ToString(commandByte, 6, 1).Replace("-", string.Empty) +
                    BitConverter.ToString(commandByte, 5, 1).Replace("-", string.Empty) +
                    BitConverter.ToString(commandByte, 4, 1).Replace("-", string.Empty);

            }
            else
            {
                _returnString = BitConverter.ToString(commandByte, 3, 1).Replace("-", string.Empty) +
                    BitConverter.ToString(commandByte, 2, 1).Replace("-", string.Empty) +
                    BitConverter.ToString(commandByte, 1, 1).Replace("-", string.Empty) +
                    BitConverter.ToString(commandByte, 0, 1).Replace("-", string.Empty);
            }

            return _returnString;
        }

        //Takes the byte array from the device and converts it into a bit string
        internal void Initialize(byte[] value, ScanEngineType engineType, MRZMode mrzMode)
        {
            // clear all the status where the status true
            DisableAll();
            _mrzMode = mrzMode;
            if (engineType == ScanEngineType.CAMERA)
            {
                if (mrzMode != MRZMode.MRZ_MODE_OCR)
                {
                    _symbologyIndex.Remove(Symbology.OCR_OFF);
                    _symbologyIndex.Remove(Symbology.OCR_A);
                    _symbologyIndex.Remove(Symbology.OCR_B);
                    _symbologyIndex.Remove(Symbology.OCR_US_CURRENCY);
                    _symbologyIndex.Remove(Symbology.OCR_MICR_E13B);
                    _symbologyIndex.Remove(Symbology.OCR_SEMI_FONT);
                }
                if (mrzMode != MRZMode.MRZ_MODE_MRZ)
                {
                    _symbologyIndex.Remove(Symbology.MRZ);
                }
            }
            if (value.Length == 8)
            {
                string bitString = this._ReverseString(Convert.ToString(value[3], 2).PadLeft(8, '0')) +
                            this._ReverseString(Convert.ToString(value[2], 2).PadLeft(8, '0')) +
                            this._ReverseString(Convert.ToString(value[1], 2).PadLeft(8, '0')) +
                            this._ReverseString(Convert.ToString(value[0], 2).PadLeft(8, '0')) +
                            this._ReverseString(Convert.ToString(value[7], 2).PadLeft(8, '0')) +
                            this._ReverseString(Convert.ToString(value[6], 2).PadLeft(8, '0')) +
                            this._ReverseString(Convert.ToString(value[5], 2).PadLeft(8, '0')) +
                            this._ReverseString(Convert.ToString(value[4], 2).PadLeft(8, '0'));

                foreach (KeyValuePair<Symbology, SymbologyIndexPosition> entry in _symbologyIndex)
                {
                    if (entry.Value.CameraModelIndex >= 0 && bitString[entry.Value.CameraModelIndex] == '1')
                        entry.Value.Status = true;

                }
            }
            else
            {
                string bitString = this._ReverseString(Convert.ToString(value[3], 2).PadLeft(8, '0')) +
                            this._ReverseString(Convert.ToString(value[2], 2).PadLeft(8, '0')) +
                            this._ReverseString(Convert.ToString(value[1], 2).PadLeft(8, '0')) +
                            this._ReverseString(Convert.ToString(value[0], 2).PadLeft(8, '0'));

                foreach (KeyValuePair<Symbology, SymbologyIndexPosition> entry in _symbologyIndex)
                {
                    if (entry.Value.LaserModelIndex >= 0 && bitString[entry.Value.LaserModelIndex] == '1')
                        entry.Value.Status = true;

                }
            }
        }

        #region Equals
        public override bool Equals(object obj)
        {
            if (obj is KDCSymbology)
            {
                KDCSymbology other = obj as KDCSymbology;
                return this._symbologyIndex.Equals(other._symbologyIndex);
            }
            else
                return false;
        }
        #endregion

        #region GetHashCode
        public override int GetHashCode()
        {
            return this._symbologyIndex.GetHashCode();
        }
        private string _ReverseString(string s)
        {
            char[] charArray = s.ToCharArray();
            Array.Reverse(charArray);
            return new string(charArray);
        }
        #endregion
    }
    public class UHFConstants
    {
        public UHFConstants()
        {
        }

        public static int UHF_KILL_PWD_MASK = 0x0008 << 0x0010;
        public static int UHF_KILL_PWD_LOCK = 0x0002 << 0x0008;
        public static int UHF_KILL_PWD_PERM_MASK = 0x0004 << 0x0010;
        public static int UHF_KILL_PWD_PERM_LOCK = 0x0001 << 0x0008;

        public static int UHF_ACCESS_PWD_MASK = 0x0002 << 0x0010;
        public static int UHF_ACCESS_PWD_LOCK = 0x0002 << 0x0006;
        public static int UHF_ACCESS_PWD_PERM_MASK = 0x0001 << 0x0010;
        public static int UHF_ACCESS_PWD_PERM_LOCK = 0x0001 << 0x0006;

        public static int UHF_EPC_MEMORY_MASK = 0x0008 << 0x000c;
        public static int UHF_EPC_MEMORY_LOCK = 0x0002 << 0x0004;
        public static int UHF_EPC_MEMORY_PERM_MASK = 0x0004 << 0x000c;
        public static int UHF_EPC_MEMORY_PERM_LOCK = 0x0001 << 0x0004;

        public static int UHF_TID_MEMORY_MASK = 0x0002 << 0x000c;
        public static int UHF_TID_MEMORY_LOCK = 0x0002 << 0x0002;
        public static int UHF_TID_MEMORY_PERM_MASK = 0x0001 << 0x000c;
        public static int UHF_TID_MEMORY_PERM_LOCK = 0x0001 << 0x0002;

        public static int UHF_USER_MEMORY_MASK = 0x0008 << 0x0008;
        public static int UHF_USER_MEMORY_LOCK = 0x0001 << 0x0001;
        public static int UHF_USER_MEMORY_PERM_MASK = 0x0004 << 0x0008;
        public static int UHF_USER_MEMORY_PERM_LOCK = 0x0001 << 0x0000;

        public static int UHF_SESSION_S0 = 0x0000 << 0x0004;
        public static int UHF_SESSION_S1 = 0x0000 << 0x0004 | 0x0001 << 0x0000;
        public static int UHF_SESSION_S2 = 0x0001 << 0x0004;
        public static int UHF_SESSION_S3 = 0x0001 << 0x0004 | 0x0001 << 0x0000;

        public static int UHF_SELECTED_FLAG = 0x0001 << 0x0008;

        public static int UHF_TRUNCATE_DISABLE = 0x0000;
        public static int UHF_TRUNCATE_ENABLE = 0x0001;

        public static int UHF_DR_08 = 0x0000;
        public static int UHF_DR_64 = 0x0001;

        public static int UHF_CYCLE_M1 = 0x0000;
        public static int UHF_CYCLE_M2 = 0x0000 << 0x0004 | 0x0001 << 0x0000;
        public static int UHF_CYCLE_M4 = 0x0001 << 0x0004;
        public static int UHF_CYCLE_M8 = 0x0001 << 0x0004 | 0x0001 << 0x0000;

        public static int UHF_TREXT_NO_PILOT = 0x00;
        public static int UHF_TREXT_USE_PILOT = 0x01;

        public static int UHF_SEL_ALL = 0x00;
        public static int UHF_SEL_ALL_EX = 0x01;
        public static int UHF_SEL_NOT_SL = 0x02;
        public static int UHF_SEL_SL = UHF_SEL_NOT_SL | 0x01;

        public static int UHF_INVENTORY_A = 0x00;
        public static int UHF_INVENTORY_B = 0x01;

    }
}
