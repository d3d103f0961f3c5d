using System.Collections.Generic;


namespace PrintEngine.Model
{
    /// <summary>
    /// The "Label" object of a command and of the preview, template preview and field list files.
    /// </summary>
    public class IF_Label
    {
        public string TemplateFile { get; set; }
        public string TemplateFileCompletePath { get; set; }
        public string PreviewFileCompletePath { get; set; }
        public string Path2Preview { get; set; }
        public string Version { get; set; }
        public string PrinterName { get; set; }
        public decimal PaperWidth { get; set; }
        public decimal LabelWidth { get; set; }
        public decimal PaperHeight { get; set; }
        public decimal LabelHeight { get; set; }
        public List<Labelfield> LabelfieldList { get; set; }

        public IF_Label()
        {

        }
    }
}
