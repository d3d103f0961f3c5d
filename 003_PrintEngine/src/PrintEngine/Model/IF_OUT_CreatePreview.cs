/*
 * Builds the result file of a preview. The three Add methods all go through AddResult, which
 * appends to ProcessResults, and an added error makes ProcessResults.HasErrors true. Label,
 * Template and PrintParameter stay null until the caller sets them.
 */
namespace PrintEngine.Model
{
    /// <summary>
    /// Result file of a preview: the messages, the label with the preview path, the template and
    /// the print parameters used.
    /// </summary>
    public class IF_OUT_CreatePreview
    {
        public IF_OUT_CreatePreview()
        {
            // Created up front so that AddResult can append without a null check. Setting it to
            // null later makes every Add method throw.
            this.ProcessResults = new IF_ProcessResults();
        }

        public IF_ProcessResults ProcessResults { get; set; }
        public IF_Label Label { get; set; }
        public IF_Template Template { get; set; }
        public IF_PrintParameter PrintParameter { get; set; }

        /// <summary>
        /// Warnings and errors carry an empty Value. Note that AddSuccess takes the origin first,
        /// not last.
        /// </summary>
        public void AddWarning(string iText, string iDetail, MessageOriginEnum iMessageOriginEnum)
        {
            this.AddResult("Warning", iMessageOriginEnum, iText, iDetail, "");
        }

        public void AddError(string iText, string iDetail, MessageOriginEnum iMessageOriginEnum)
        {
            this.AddResult("Error", iMessageOriginEnum, iText, iDetail, "");
        }

        public void AddSuccess(MessageOriginEnum iMessageOriginEnum, string iText, string iDetail, string iValue)
        {
            this.AddResult("Success", iMessageOriginEnum, iText, iDetail, iValue);
        }

        private void AddResult(string iResultType, MessageOriginEnum iMessageOriginEnum, string iText, string iDetail, string iValue)
        {
            IF_ProcessResult tmpResult = new IF_ProcessResult();
            tmpResult.ResultType = iResultType;
            // Writes the enum's name, so MessageOriginEnum.Base becomes "Base".
            tmpResult.MessageOrigin = iMessageOriginEnum.ToString();
            tmpResult.Text = iText;
            tmpResult.Detail = iDetail;
            tmpResult.Value = iValue;
            this.ProcessResults.Add(tmpResult);
        }
    }
}
