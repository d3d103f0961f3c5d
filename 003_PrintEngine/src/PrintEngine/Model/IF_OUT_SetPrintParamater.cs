namespace PrintEngine.Model
{
    /// <summary>
    /// Result file of a Parameter command: the parameters applied and their template.
    /// </summary>
    public class IF_OUT_SetPrintParamater
    {
        public IF_PrintParameter PrintParameter { get; set; }
        public IF_Template RelatedTemplate { get; set; }
    }
}
