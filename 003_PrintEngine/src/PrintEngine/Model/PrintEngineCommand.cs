/*
 * Holds one command received by the engine and derives typed values and file paths from its string
 * fields. CommandType and PrinterDriver stay strings; the enum properties parse them on every read
 * and fall back to unspecific. The file-creation properties build a name and a path from
 * ClientCode and Device.DeviceID.
 */
using System;


namespace PrintEngine.Model
{
    public class PrintEngineCommand
    {
        public PrintEngineCommand()
        {
            
        }
    public string FileNameCommand { get; set; }
    public string CommandType { get; set; }
    public string ID { get; set; }
    public string Login { get; set; }
    public string ClientCode { get; set; }
    public IF_PrintParameter PrintParameter { get; set; }
    public int ProcessID { get; set; }
    /// <summary>
    /// Parsing is case-sensitive; null or unknown text yields unspecific, while a numeric string
    /// such as "2" parses to Preview.
    /// </summary>
    public CommandTypeEnum CommandTypeEnum
    {
        get
        {
            CommandTypeEnum tmpCommandTypeEnum;
            bool tmpConvResult = Enum.TryParse(this.CommandType, out tmpCommandTypeEnum);
            if (tmpConvResult == false)
            {
                tmpCommandTypeEnum = CommandTypeEnum.unspecific;
            }
            return tmpCommandTypeEnum;
        }
        set
        {
            // Setting Shutdown may store either spelling, since it shares value 5 with ShutDown;
            // both parse back to the same value.
            this.CommandType = value.ToString();

        }

    }


    public IF_Device Device { get; set; }
    public string Reference { get; set; }

    public string TemplateFile { get; set; }

    public string PrinterDriver { get; set; }


    public int Resolution { get; set; }

    public bool UseWindowsPrinter { get; set; }

    public PrinterDriverEnum PrinterDriverEnum
    {
        get
        {
            bool tmpConvResult = Enum.TryParse(this.PrinterDriver, out PrinterDriverEnum tmpPrinterDriverEnum);
            if (tmpConvResult == false)
            {
                tmpPrinterDriverEnum = PrinterDriverEnum.unspecific;
            }
            return tmpPrinterDriverEnum;
        }

    }
    public IF_Label Label { get; set; }


    /// <summary>
    /// Example: ClientCode "A1" and DeviceID "7" give "A1_7"; Device must not be null.
    /// </summary>
    public string PrinterName4FileCreation
    {
        get
        {

            return this.ClientCode + "_" + this.Device.DeviceID;

        }
    }
    /// <summary>
    /// Only six drivers have a Windows driver name; any other value, including unspecific, returns
    /// an empty string.
    /// </summary>
    public string PrinterDriverName
    {
        get
        {
            string driverName = "";
            switch (PrinterDriverEnum)
            {
                case PrinterDriverEnum.ZD230_203dpi_ZPL:
                    driverName = "Zebra ZD230 (203 dpi) - ZPL";
                    break;

                    case PrinterDriverEnum.ZQ510_203dpi_CPCL:
                    driverName = "Zebra ZQ510 - CPCL";
                    break;

                case PrinterDriverEnum.ZD500_203dpi_ZPL:
                    driverName = "Zebra ZD500R (203 dpi)";
                    break;

                case PrinterDriverEnum.ZT410_300dpi_ZPL:
                    driverName = "Zebra ZT410R (300 dpi)";
                    break;
                    case PrinterDriverEnum.OKI_1050_PS:
                    driverName = "Pro1050 PS";
                    break;
                    case PrinterDriverEnum.REINER_JetStamp1025:
                    driverName = "REINER jetStamp 1025";
                    break;

            }
            return driverName;   
        }
    }
    /// <summary>
    /// Reading this property creates &lt;BaseDirectoryClient&gt;\Printport\&lt;DeviceID&gt; when it
    /// is missing and returns PrintFile.prn inside it, so every command for the same device gets
    /// the same file path.
    /// </summary>
    public string PrinterPortName4FileCreation
    {
        get
        {

            string tmpDeviceID = this.Device.DeviceID;
            string directoryPath = PrintEngineRuntime.BaseDirectoryClient + "\\Printport\\" + tmpDeviceID;
            // Prüfen, ob das Verzeichnis existiert
            if (!System.IO.Directory.Exists(directoryPath))
            {
                // Falls nicht, Verzeichnis erstellen
                System.IO.Directory.CreateDirectory(directoryPath);
            }
            return directoryPath + "\\PrintFile.prn";

        }
    }
    public string PrinterName { get; set; }

    public bool CreatePrintFile {  get; set; }





}
}
