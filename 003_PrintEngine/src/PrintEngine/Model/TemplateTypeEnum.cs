namespace PrintEngine.Model
{
    /// <summary>
    /// The kind of a Template; the engine that opens it is chosen by PrintEngineRuntime.SoftwareEnum.
    /// </summary>
    public enum TemplateTypeEnum
    {
        PrintTag = 1,
        Bartender = 2,
        Nicelabel = 3
    }
}
