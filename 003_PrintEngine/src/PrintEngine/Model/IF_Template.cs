using System;


namespace PrintEngine.Model
{
    /// <summary>
    /// A template as written into the preview and parameter result files.
    /// </summary>
    public class IF_Template
    {
        public string FileName { get; set; }
        public string TemplateType { get; set; }
        public DateTime OpenTemplateFileTS { get; set; }
        public DateTime LastModifiedTemplateFileTS { get; set; }
    }
}
