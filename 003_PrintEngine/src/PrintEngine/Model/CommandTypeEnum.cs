namespace PrintEngine.Model
{
    /// <summary>
    /// unspecific (999) is also the result CommandTypeEnum returns for text it cannot parse.
    /// </summary>
    public enum CommandTypeEnum
    {
        Print = 1,
        Preview = 2,
        FeedBackPrint = 3,
        FeedbackShutDown =4,
        Shutdown = 5,
        unspecific = 999

    }
}
