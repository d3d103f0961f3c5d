namespace PrintEngine.Model
{
    /// <summary>
    /// Where a message of a result file comes from.
    /// </summary>
    public enum MessageOriginEnum
    {
        Base = 1
    }
}
