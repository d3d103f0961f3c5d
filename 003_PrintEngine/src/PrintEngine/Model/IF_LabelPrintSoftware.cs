namespace PrintEngine.Model
{
    /// <summary>
    /// The label software's state in the Start and KeepAlive files.
    /// </summary>
    public class IF_LabelPrintSoftware
    {
        public int OpenDocuments { get; set; }
        public string Version { get; set; }
    }
}
