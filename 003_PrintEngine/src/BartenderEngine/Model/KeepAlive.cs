/*
 * Plain data holder with no logic for one engine process: its process IDs, two license server
 * connection strings, status text, readiness flag, timestamp, base path and label software
 * settings.
 */
using PrintEngine.Model;
using System;


namespace BartenderEngine.Model
{
    public class KeepAlive
    {

        public int ProcessID { get; set; }
        public string ProcessIDLabelSoftware { get; set; }
        public string LicenseServerPreferredConnection { get; set; }
        public string LicenseServerAlternateConnection { get; set; }
        public string Status { get; set; }
        public bool EngineIsReady2Work { get; set; }
        public DateTime KeepAliveTS { get; set; }
        public string BasePath { get; set; }
        public IF_LabelPrintSoftware LabelPrintSoftware { get; set; }

    }
}
