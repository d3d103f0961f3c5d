using System;
using System.Collections.Generic;

namespace ElnoTra.KDC.SDK
{
    /// <summary>
    /// Result of a POS command: its result code and the data the command read.
    /// </summary>
    public class KPOSResult
    {
        /// <summary>
        /// Starts as "no response", the code a command keeps when no reply arrives.
        /// </summary>
        private int _resultCode = KPOSConstants.RCODE_NO_RESPONSE;

        private byte _supportedLocales = 0;
        private byte[] _kernelChecksum = null;
        private byte[] _configChecksum = null;
        private byte[] _gpo = null;
        private byte[] _readRecord = null;
        private byte[] _selectADF = null;
        private byte[] _selectPPSE = null;
        private byte[] _tag = null;
        private byte[] _hardwareModelNumber = null;
        private byte[] _kdcPublicKey = null;
        private byte[] _kdcPublicKeySignature = null;
        private byte[] _kiccSessionKey = null;
        private byte[] _rklSerialNumber = null;
        private byte[] _rklSerialNumberSignature = null;
        private byte[] _randomNumber = null;
        private KPOSBeepSound _beepSound = null;
        private string _bluetoothName = null;
        private DateTime _dateTime = DateTime.MinValue;
        private KPOSDeviceStatus _deviceStatus = null;
        private List<EMVBatchData> _emvBatchDataList = null;
        private byte _fallbackCondition = 0;
        private KPOSKCV[] _keyCheckValues = null;
        private KPOSTornLog _tornLog = null;
        private KPOSMSCardOption _msCardOption = null;

        public int GetResultCode()
        {
            return _resultCode;
        }

        public byte GetSupportedLocales()
        {
            return _supportedLocales;
        }

        internal void SetResultCode(int resultCode)
        {
            _resultCode = resultCode;
        }

        /// <summary>
        /// Reads the result code of a response frame: 2 bytes, high byte first, at offset.
        /// </summary>
        internal void SetResultCode(byte[] frame, int offset)
        {
            _resultCode = (frame[offset] << 8) | frame[offset + 1];
        }

        internal void SetSupportedLocales(byte locales) { _supportedLocales = locales; }
        internal void SetKernelChecksum(byte[] value) { _kernelChecksum = value; }
        internal void SetConfigChecksum(byte[] value) { _configChecksum = value; }
        internal void SetGPO(byte[] value) { _gpo = value; }
        internal void SetReadRecord(byte[] value) { _readRecord = value; }
        internal void SetSelectADF(byte[] value) { _selectADF = value; }
        internal void SetSelectPPSE(byte[] value) { _selectPPSE = value; }
        internal void SetTag(byte[] value) { _tag = value; }
        internal void SetHardwareModelNumber(byte[] value) { _hardwareModelNumber = value; }
        internal void SetKDCPublicKey(byte[] value) { _kdcPublicKey = value; }
        internal void SetKDCPublicKeySignature(byte[] value) { _kdcPublicKeySignature = value; }
        internal void SetKICCSessionKey(byte[] value) { _kiccSessionKey = value; }
        internal void SetRKLSerialNumber(byte[] value) { _rklSerialNumber = value; }
        internal void SetRKLSerialNumberSignature(byte[] value) { _rklSerialNumberSignature = value; }
        internal void SetRandomNumber(byte[] value) { _randomNumber = value; }
        internal void SetBeepSound(KPOSBeepSound value) { _beepSound = value; }
        internal void SetBluetoothName(string value) { _bluetoothName = value; }
        internal void SetDateTime(DateTime value) { _dateTime = value; }
        internal void SetDeviceStatus(KPOSDeviceStatus value) { _deviceStatus = value; }
        internal void SetEMVBatchDataList(List<EMVBatchData> value) { _emvBatchDataList = value; }
        internal void SetFallbackCondition(byte value) { _fallbackCondition = value; }
        internal void SetKPOSKeyCheckValue(KPOSKCV[] value) { _keyCheckValues = value; }
        internal void SetKPOSTornLog(KPOSTornLog value) { _tornLog = value; }
        internal void SetMSCardOption(KPOSMSCardOption value) { _msCardOption = value; }
    }
}
