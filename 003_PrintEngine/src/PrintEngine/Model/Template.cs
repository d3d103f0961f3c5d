using System;


namespace PrintEngine.Model
{
    /// <summary>
    /// One template file with the document its engine opened: LabelFormat (BarTender),
    /// NiceLabelTemplate (NiceLabel) or PrintTagLabel (PrintTagDesign). LastModifiedTemplateFileTS
    /// is the file's write time when it was opened; the cache compares it with the disk.
    /// </summary>
    public class Template
    {
        public Template(TemplateTypeEnum iTemplateTypeEnum)
        {
            this.TemplateTypeEnum = iTemplateTypeEnum;
        }

        public TemplateTypeEnum TemplateTypeEnum { get; set; }
        public string FileName { get; set; }
        public Seagull.BarTender.Print.LabelFormatDocument LabelFormat { get; set; }
        public NiceLabel.SDK.ILabel NiceLabelTemplate { get; set; }
        public PrintTagLabel PrintTagLabel { get; set; }
        public DateTime OpenTemplateFileTS { get; set; }
        public DateTime LastModifiedTemplateFileTS { get; set; }
        public PrintParameter PrintParameter { get; set; }

        public IF_Template GetInterfaceStructure
        {
            get
            {
                IF_Template tmpReturn = new IF_Template();
                tmpReturn.FileName = this.FileName;
                tmpReturn.TemplateType = this.TemplateTypeEnum.ToString();
                tmpReturn.OpenTemplateFileTS = this.OpenTemplateFileTS;
                tmpReturn.LastModifiedTemplateFileTS = this.LastModifiedTemplateFileTS;
                return tmpReturn;
            }
        }
    }
}
