namespace PrintEngine.Model
{
    /// <summary>
    /// Written by name as the Type of the Startup_*.json.
    /// </summary>
    public enum PrintSoftwareSystemEnum
    {
        PrintTagDesign = 1,
        Bartender = 2,
        NiceLabel = 3
    }
}
