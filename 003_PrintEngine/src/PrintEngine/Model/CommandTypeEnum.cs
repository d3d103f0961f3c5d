/*
 * Command kinds parsed from command text, with 999 for unknown text.
 */
namespace PrintEngine.Model
{
    public enum CommandTypeEnum
    {
        Print = 1,
        Preview = 2,
        FeedBackPrint = 3,
        FeedbackShutDown =4,
        Shutdown = 5,
        /// <summary>
        /// Alias, so both spellings parse to value 5.
        /// </summary>
        ShutDown = Shutdown,
        KeepAlive = 6,
        CreatePreviewFile = 7,
        CreateTemplatePreviewFile = 8,
        GetFieldList = 9,
        Parameter = 10,
        unspecific = 999

    }
}
