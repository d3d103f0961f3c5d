using System.Collections.Generic;


namespace PrintEngine.Model
{
    /// <summary>
    /// The messages of one job, written as a JSON array; HasErrors is true once an error was added.
    /// </summary>
    public class IF_ProcessResults : List<IF_ProcessResult>
    {
        public bool HasErrors
        {
            get { return this.Exists(item => item.ResultType == "Error"); }
        }
    }

    /// <summary>
    /// One message: ResultType is "Success", "Warning" or "Error".
    /// </summary>
    public class IF_ProcessResult
    {
        public string ResultType { get; set; }
        public string MessageOrigin { get; set; }
        public string Text { get; set; }
        public string Detail { get; set; }
        public string Value { get; set; }
    }
}
