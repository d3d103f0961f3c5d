/*
 * Label is the working copy of an IF_Label, and GetInterfaceStructure turns it back into one.
 * Scalar values are copied both ways, but the field list is passed by reference each time. A field
 * changed or added through the Label therefore also appears in the IF_Label it came from and in
 * every IF_Label it returned. Newtonsoft's JsonIgnore keeps GetInterfaceStructure out of the
 * Label's own JSON.
 */
using Newtonsoft.Json;
using System.Collections.Generic;


namespace PrintEngine.Model
{
    /// <summary>
    /// A label with its fields, copied from an IF_Label; LabelfieldList is never null, so callers
    /// can count and add without a check.
    /// </summary>
    public class Label
    {
        public Label()
        {
            // Starts with an empty list, so Count is 0 and Add works at once.
            this.LabelfieldList = new List<Labelfield>();
        }
        public Label(IF_Label iIF_Label)
        {
            // A null iIF_Label throws a NullReferenceException here, before anything is copied.
            this.TemplateFile = iIF_Label.TemplateFile;
            this.TemplateFileCompletePath = iIF_Label.TemplateFileCompletePath;
            this.PreviewFileCompletePath = iIF_Label.PreviewFileCompletePath;
            this.Path2Preview = iIF_Label.Path2Preview;
            this.Version = iIF_Label.Version;
            this.PrinterName = iIF_Label.PrinterName;
            this.PaperWidth = iIF_Label.PaperWidth;
            this.LabelWidth = iIF_Label.LabelWidth;
            this.PaperHeight = iIF_Label.PaperHeight;
            this.LabelHeight = iIF_Label.LabelHeight;
            // A missing list becomes a new empty one, so an IF_Label without LabelfieldList gives
            // a Label whose Count is 0. An existing list is shared, not copied.
            this.LabelfieldList = iIF_Label.LabelfieldList ?? new List<Labelfield>();
        }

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

        /// <summary>
        /// Not written when the Label itself is serialised, so its JSON holds each value once.
        /// </summary>
        [JsonIgnore]
        public IF_Label GetInterfaceStructure
        {
            get
            {
                // Each read builds a new IF_Label, so two reads give two distinct objects.
                IF_Label tmpReturn = new IF_Label();
                tmpReturn.TemplateFile = this.TemplateFile;
                tmpReturn.TemplateFileCompletePath = this.TemplateFileCompletePath;
                tmpReturn.PreviewFileCompletePath = this.PreviewFileCompletePath;
                tmpReturn.Path2Preview = this.Path2Preview;
                tmpReturn.Version = this.Version;
                tmpReturn.PrinterName = this.PrinterName;
                tmpReturn.PaperWidth = this.PaperWidth;
                tmpReturn.LabelWidth = this.LabelWidth;
                tmpReturn.PaperHeight = this.PaperHeight;
                tmpReturn.LabelHeight = this.LabelHeight;
                // The same list object as this Label's, so the result is never null and any edit
                // to it changes this Label too.
                tmpReturn.LabelfieldList = this.LabelfieldList;
                return tmpReturn;
            }
        }
    }
}
