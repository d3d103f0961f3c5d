namespace PrintEngine.Model
{
    /// <summary>
    /// The "PrintParameter" object of a command: the Windows printer, the shift of the print in
    /// millimetres; see
    /// BartenderHandler and ZebraEmulator for how each is applied.
    /// </summary>
    public class IF_PrintParameter
    {
        public string WindowsPrinter { get; set; }
        public decimal ShiftX { get; set; }
        public decimal ShiftY { get; set; }

        public IF_PrintParameter()
        {

        }
    }
}
