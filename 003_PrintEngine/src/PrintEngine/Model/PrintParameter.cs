/*
 * Copies the printer name and the shifts out of an IF_PrintParameter, formats them for the log,
 * and converts them back on request.
 */
namespace PrintEngine.Model
{
    /// <summary>
    /// Print parameters copied from an IF_PrintParameter; see there for the units.
    /// </summary>
    public class PrintParameter
    {
        public PrintParameter(IF_PrintParameter iIF_PrintParameter)
        {
            // A null iIF_PrintParameter throws a NullReferenceException here.
            this.WindowsPrinter = iIF_PrintParameter.WindowsPrinter;
            this.ShiftX = iIF_PrintParameter.ShiftX;
            this.ShiftY = iIF_PrintParameter.ShiftY;
        }

        public string WindowsPrinter { get; set; }
        public decimal ShiftX { get; set; }
        public decimal ShiftY { get; set; }

        /// <summary>
        /// For the log, for example "ShiftX:2mm ShiftY:0mm".
        /// </summary>
        public string PrintParamaterLabel
        {
            get
            {
                // decimal.ToString keeps the scale and uses the current culture, so a ShiftX of
                // 2.50 gives "ShiftX:2.50mm" (with a comma in a comma culture).
                return "ShiftX:" + this.ShiftX.ToString() + "mm ShiftY:" + this.ShiftY.ToString() + "mm";
            }
        }

        public IF_PrintParameter GetInterfaceStructure
        {
            get
            {
                // A new object on each read, so changes to it leave this PrintParameter untouched.
                IF_PrintParameter tmpReturn = new IF_PrintParameter();
                tmpReturn.WindowsPrinter = this.WindowsPrinter;
                tmpReturn.ShiftX = this.ShiftX;
                tmpReturn.ShiftY = this.ShiftY;
                return tmpReturn;
            }
        }
    }
}
