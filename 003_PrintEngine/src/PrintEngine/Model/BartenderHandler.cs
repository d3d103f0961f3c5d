/*
 * Applies one set of print parameters to the label format in CurrentBartenderLabelFormat. It
 * selects the Windows printer when that printer exists, logs each step through
 * PrintEngineRuntime.LogHandler and passes the parameters on to PrintEngineRuntime.ZebraEmulator.
 * For the BarTender software it also turns non-negative X and Y shifts into page margins in
 * millimetres.
 */
using System;


using Seagull.BarTender.Print;
using PrintEngine.Model;

namespace PrintEngine.Model
{
    public class BartenderHandler
    {
        public LabelFormatDocument CurrentBartenderLabelFormat { get; set; }


        /// <summary>
        /// The format must already be loaded, because the printer name is assigned to it with no
        /// null check; only the shift step tests for null.
        /// </summary>
        public void SetPrintParameter(PrintParameter iPrintParameter, Device iDevice)
        {

            if (!String.IsNullOrEmpty(iPrintParameter.WindowsPrinter))
            {
                if (Tools.IsPrinterExist(iPrintParameter.WindowsPrinter))
                {
                    // This writes to the format of the handler in
                    // PrintEngineRuntime.CurrentBartenderHandler, which need not be this instance;
                    // the later assignment sets this instance's own format.
                    PrintEngineRuntime.CurrentBartenderHandler.CurrentBartenderLabelFormat.PrintSetup.PrinterName = iPrintParameter.WindowsPrinter;

                    LogEntry tmpLogEntry = new LogEntry(LogEntryTypeEnum.print, "Drucker mit Bezeichnung:" + iPrintParameter.WindowsPrinter + " wurde gesetzt");
                    PrintEngineRuntime.LogHandler.AddLogEntry(tmpLogEntry);

                }
                else
                {
                    LogEntry tmpLogEntry = new LogEntry(LogEntryTypeEnum.print, "Fehler! Drucker mit Bezeichnung:" + iPrintParameter.WindowsPrinter + " exisitiert nicht");
                    PrintEngineRuntime.LogHandler.AddLogEntry(tmpLogEntry);
                }
            }

            LogEntry tmpLogEntry1 = new LogEntry(LogEntryTypeEnum.print, "Parameter werden gesetzt(Drucker:" + iDevice.PrinterNameWindows + "):" + iPrintParameter.PrintParamaterLabel);
            PrintEngineRuntime.LogHandler.AddLogEntry(tmpLogEntry1);

            // This second assignment runs only when the printer exists, so an unknown printer
            // name never ends up on this format.
            if (!String.IsNullOrEmpty(iPrintParameter.WindowsPrinter) && Tools.IsPrinterExist(iPrintParameter.WindowsPrinter))
            {
                CurrentBartenderLabelFormat.PrintSetup.PrinterName = iPrintParameter.WindowsPrinter;
            }

            // Runs on every call, whether or not the Windows printer was found.
            PrintEngineRuntime.ZebraEmulator.SetZebraParamater(iPrintParameter, iDevice);


            // When both shifts are negative the page setup stays as it is; one non-negative shift
            // is enough to reset both margins to zero first.
            if (iPrintParameter.ShiftX >= 0 || iPrintParameter.ShiftY >= 0)
            {
                switch (PrintEngineRuntime.SoftwareEnum)
                {
                    case SoftwareEnum.PrintTagDesign:
                        break;
                    case SoftwareEnum.Bartender:
                        if (CurrentBartenderLabelFormat != null)
                        {
                            CurrentBartenderLabelFormat.PageSetup.MarginLeft = 0;
                            CurrentBartenderLabelFormat.PageSetup.MarginTop = 0;
                            CurrentBartenderLabelFormat.PageSetup.Units = Seagull.BarTender.Print.Units.Millimeters;
                            CurrentBartenderLabelFormat.PageSetup.LabelSizeManual = false;

                            // Example: ShiftX 2.5 and ShiftY -1 give MarginLeft 2.5 mm and
                            // MarginTop 0, because the negative value keeps the reset from above;
                            // values are cast to float.
                            if (iPrintParameter.ShiftX >= 0) 
                            {
                                this.CurrentBartenderLabelFormat.PageSetup.MarginLeft = (float)iPrintParameter.ShiftX;
                            }
                            else if(iPrintParameter.ShiftX < 0)
                            {
                              this.CurrentBartenderLabelFormat.PageSetup.MarginLeft = 0;
                            }

                            if (iPrintParameter.ShiftY >= 0)
                            {
                                this.CurrentBartenderLabelFormat.PageSetup.MarginTop = (float)iPrintParameter.ShiftY;

                            }
                            else if (iPrintParameter.ShiftY < 0)
                            {
                                this.CurrentBartenderLabelFormat.PageSetup.MarginTop = 0;
                            }
                                       }
                        break;
                    default:
                        break;
                }
                


            }

        }
    }
}
