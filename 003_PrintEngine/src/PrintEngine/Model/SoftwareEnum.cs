namespace PrintEngine.Model
{
    /// <summary>
    /// The label software named by the "Software=" start argument; the names are parsed as given
    /// (case-sensitive).
    /// </summary>
    public enum SoftwareEnum
    {
        PrintTagDesign = 1,
        Bartender = 2,
        Nicelabel = 3,
        unspecific = 999
    }
}
