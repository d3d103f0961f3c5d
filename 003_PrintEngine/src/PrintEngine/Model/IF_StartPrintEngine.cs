using System;


namespace PrintEngine.Model
{
    /// <summary>
    /// Content of the Startup_*.json written when the engine has started (or failed to).
    /// </summary>
    public class IF_StartPrintEngine
    {
        public string Type { get; set; }
        public int ProcessID { get; set; }
        public string Status { get; set; }
        public bool EngineIsReady2Work { get; set; }
        public DateTime KeepAliveTS { get; set; }
        public string BasePath { get; set; }
        public IF_LabelPrintSoftware LabelPrintSoftware { get; set; }
    }
}
