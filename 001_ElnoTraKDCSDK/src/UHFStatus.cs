namespace ElnoTra.KDC.SDK
{
    /// <summary>
    /// Status of a UHF tag command: the module's error code from the reply, and the data format
    /// (binary or hex text) the caller uses for tag data.
    /// </summary>
    public class UHFStatus
    {
        private int _errorCode = 0;
        private UHFDataFormat _dataFormat = UHFDataFormat.BINARY;

        public void SetErrorCode(int errorCode) { _errorCode = errorCode; }

        public int GetErrorCode() { return _errorCode; }

        public void SetUHFDataFormat(UHFDataFormat dataFormat) { _dataFormat = dataFormat; }

        public UHFDataFormat GetUHFDataFormat() { return _dataFormat; }
    }

    /// <summary>
    /// What a UHF parameter query read back.
    /// </summary>
    public class UHFResult
    {
        private SelectParameter _selectParameter = null;
        private QueryParameter _queryParameter = null;

        public void SetSelectParameter(SelectParameter selectParameter) { _selectParameter = selectParameter; }

        public SelectParameter GetSelectParameter() { return _selectParameter; }

        public void SetQueryParameter(QueryParameter queryParameter) { _queryParameter = queryParameter; }

        public QueryParameter GetQueryParameter() { return _queryParameter; }
    }

    /// <summary>
    /// The module's Select parameter, in the order of its reply fields.
    /// </summary>
    public class SelectParameter
    {
        private int _target, _action, _pointer, _length;
        private UHFMemoryBank _memoryBank;
        private byte[] _maskData;
        private bool _truncated;

        public SelectParameter(int target, int action, UHFMemoryBank memoryBank, int pointer, int length, byte[] maskData, bool truncated)
        {
            _target = target;
            _action = action;
            _memoryBank = memoryBank;
            _pointer = pointer;
            _length = length;
            _maskData = maskData;
            _truncated = truncated;
        }

        public int GetTarget() { return _target; }
        public int GetAction() { return _action; }
        public UHFMemoryBank GetMemoryBank() { return _memoryBank; }
        public int GetPointer() { return _pointer; }
        public int GetLength() { return _length; }
        public byte[] GetMaskData() { return _maskData; }
        public bool IsTruncated() { return _truncated; }
    }

    /// <summary>
    /// The module's Query parameter, in the order of its reply fields.
    /// </summary>
    public class QueryParameter
    {
        private int _dr, _cycles, _tRext, _sel, _session, _target, _slotNum;

        public QueryParameter(int dr, int cycles, int tRext, int sel, int session, int target, int slotNum)
        {
            _dr = dr;
            _cycles = cycles;
            _tRext = tRext;
            _sel = sel;
            _session = session;
            _target = target;
            _slotNum = slotNum;
        }

        public int GetDr() { return _dr; }
        public int GetCycles() { return _cycles; }
        public int GetTRext() { return _tRext; }
        public int GetSel() { return _sel; }
        public int GetSession() { return _session; }
        public int GetTarget() { return _target; }
        public int GetSlotNum() { return _slotNum; }
    }
}
