namespace PrintEngine.Model
{
    /// <summary>
    /// Field types of a label; the NiceLabel variable types map onto them, anything else is
    /// unspecific.
    /// </summary>
    public enum LabelfieldTypeEnum
    {
        Unknown = 0,
        Text = 1,
        Date = 2,
        Time = 3,
        FloatingPoint = 4,
        Currency = 5,
        Counter = 6,
        CurrentDate = 7,
        unspecific = 999
    }
}
