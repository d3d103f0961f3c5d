using System;
using System.Diagnostics;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Text;


namespace PrintEngine.Model
{
    /// <summary>
    /// Helpers of the runtime. The printer port functions use the Windows printing system through
    /// PowerShell's printer cmdlets; where there is none (not Windows), they log that and return
    /// false.
    /// </summary>
    public static class Tools
    {
        private static Random _Random = new Random();

        /// <summary>
        /// True when the name is one of the printers the machine's printing system lists.
        /// </summary>
        public static bool IsPrinterExist(string iPrinterName)
        {
            foreach (string item in PrinterSettings.InstalledPrinters)
            {
                if (item == iPrinterName)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Upper-case letters and digits, for example "K7Q" for 3.
        /// </summary>
        public static string RandomString(int iLength)
        {
            string tmpChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            char[] tmpReturn = new char[iLength];
            // Random is not thread-safe and the polling loops call this at the same time.
            lock (_Random)
            {
                for (int i = 0; i < iLength; i++)
                {
                    tmpReturn[i] = tmpChars[_Random.Next(tmpChars.Length)];
                }
            }
            return new string(tmpReturn);
        }

        /// <summary>
        /// Centres the text, with a space on each side, in a line of stars of the given width:
        /// "*** VERSION 1.0 ***". A longer text is returned with its spaces and no stars.
        /// </summary>
        public static string PadStringWithStars(string iText, int iWidth)
        {
            string tmpText = " " + iText + " ";
            int tmpPadStringCount = (iWidth - tmpText.Length) / 2;
            return tmpText.PadLeft(tmpText.Length + tmpPadStringCount, '*').PadRight(iWidth, '*');
        }

        /// <summary>
        /// Version of the PrintEngine assembly.
        /// </summary>
        public static string GetVersion
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }

        /// <summary>
        /// True when the Windows printing system has the driver the command names
        /// (PrinterDriverName), so that SetPrinterPort can set up the file printer.
        /// </summary>
        public static bool CheckPrinterPort(PrintEngineCommand iPrintEngineCommand)
        {
            return RunPowerShell("Get-PrinterDriver -Name " + Quote(iPrintEngineCommand.PrinterDriverName) + " | Out-Null");
        }

        /// <summary>
        /// Points the printer PrinterName4FileCreation at the local port PrinterPortName4FileCreation
        /// (a file path, so the driver writes each job into that file): the port and the printer
        /// (with driver PrinterDriverName) are added when missing.
        /// </summary>
        public static bool SetPrinterPort(PrintEngineCommand iPrintEngineCommand)
        {
            string tmpPrinter = Quote(iPrintEngineCommand.PrinterName4FileCreation);
            string tmpPort = Quote(iPrintEngineCommand.PrinterPortName4FileCreation);
            string tmpScript = "if (-not (Get-PrinterPort -Name " + tmpPort + " -ErrorAction SilentlyContinue)) { Add-PrinterPort -Name " + tmpPort + " }; " +
                               "if (Get-Printer -Name " + tmpPrinter + " -ErrorAction SilentlyContinue) { Set-Printer -Name " + tmpPrinter + " -PortName " + tmpPort + " } " +
                               "else { Add-Printer -Name " + tmpPrinter + " -DriverName " + Quote(iPrintEngineCommand.PrinterDriverName) + " -PortName " + tmpPort + " }";
            return RunPowerShell(tmpScript);
        }

        /// <summary>
        /// A PowerShell string literal: 'text' with inner single quotes doubled.
        /// </summary>
        private static string Quote(string iText)
        {
            return "'" + (iText ?? "").Replace("'", "''") + "'";
        }

        /// <summary>
        /// Runs the script in Windows PowerShell and returns whether it ended without error; a
        /// machine without it (no Windows printing system) is logged and gives false.
        /// </summary>
        private static bool RunPowerShell(string iScript)
        {
            try
            {
                string tmpEncoded = Convert.ToBase64String(Encoding.Unicode.GetBytes("$ErrorActionPreference = 'Stop'; " + iScript));
                ProcessStartInfo tmpStartInfo = new ProcessStartInfo("powershell.exe", "-NoProfile -NonInteractive -EncodedCommand " + tmpEncoded);
                tmpStartInfo.UseShellExecute = false;
                tmpStartInfo.CreateNoWindow = true;
                using (Process tmpProcess = Process.Start(tmpStartInfo))
                {
                    tmpProcess.WaitForExit();
                    if (tmpProcess.ExitCode != 0)
                    {
                        LogEntry tmpLogEntry = new LogEntry(LogEntryTypeEnum.print, "Fehler: Windows Drucksystem meldet Fehler(" + tmpProcess.ExitCode.ToString() + ") bei: " + iScript);
                        PrintEngineRuntime.LogHandler.AddLogEntry(tmpLogEntry);
                    }
                    return tmpProcess.ExitCode == 0;
                }
            }
            catch (Exception ex)
            {
                LogEntry tmpLogEntry = new LogEntry(LogEntryTypeEnum.print, "Fehler: Windows Drucksystem nicht vorhanden(PowerShell): " + ex.Message);
                PrintEngineRuntime.LogHandler.AddLogEntry(tmpLogEntry);
                return false;
            }
        }

        /// <summary>
        /// The revision of a BarTender template: its last write time, for example
        /// "2024.03.05.140211"; the template cache tells template revisions apart by the same time.
        /// </summary>
        public static string GetBartenderFileVersion(string iFileName)
        {
            return File.GetLastWriteTime(iFileName).ToString("yyyy.MM.dd.HHmmss");
        }

        /// <summary>
        /// NiceLabel gives sizes as whole thousandths of the unit: 2500 becomes 2.5.
        /// </summary>
        public static decimal ConvertInt2Decimal(int iValue)
        {
            return iValue / 1000m;
        }
    }
}
