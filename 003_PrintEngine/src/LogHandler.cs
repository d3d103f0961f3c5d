/*
 * Writes the program's log to one file per day under PrintEngineRuntime.BaseDirectoryLogFiles and
 * mirrors each line to the console. The constructor fixes the day and the file path. AddLogEntry
 * later compares today's date with CurrentDayTS and moves to a new file once the day has changed,
 * so these two properties are the state shared between calls. The startup banners and
 * AddFatalError append preformatted blocks straight to CurrentLogFilePath, while AddStarLine and
 * both cleanup methods go through AddLogEntry. The cleanup methods delete old log files and empty
 * three command directories, logging each deletion.
 */
using PrintEngine.Model;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;



/// <summary>
/// The constructor reads PrintEngineRuntime.BaseDirectoryLogFiles at once, so that value has to be
/// in place before an instance is created.
/// </summary>
public class LogHandler
{
    /// <summary>
    /// Day of the file named by CurrentLogFilePath; AddLogEntry compares only its Date part with
    /// the current time to detect a new day.
    /// </summary>
    public DateTime CurrentDayTS { get; set; }

    /// <summary>
    /// Has the form &lt;log directory&gt;/&lt;dd-MM-yyyy&gt;.log; every write in this class goes to
    /// whatever path this holds at that moment.
    /// </summary>
    public string CurrentLogFilePath { get; set; }


    /// <summary>
    /// Creating the handler already writes the start line to console and file, so the log directory
    /// must exist and be writable at this point.
    /// </summary>
    public LogHandler()
    {

        try
        {
            string startEntry = "Starte Log" + Environment.NewLine;
            CurrentDayTS = DateTime.Now;

            string dayPart = CurrentDayTS.Day.ToString();
            string monthPart = CurrentDayTS.Month.ToString();
            string yearPart = CurrentDayTS.Year.ToString();


            string tmpPath = PrintEngine.Model.PrintEngineRuntime.BaseDirectoryLogFiles;
            // The file name holds the date only, so a restart on the same day appends
            // "Starte Log" to that day's log.
            string tmpFileName = CurrentDayTS.ToString("dd-MM-yyyy") + ".log";
            string tmpFilePath = tmpPath + "/" + tmpFileName;
            this.CurrentLogFilePath = tmpFilePath;

            Console.WriteLine(startEntry);
            // AppendAllText creates the file when it does not exist yet and appends otherwise.
            File.AppendAllText(CurrentLogFilePath, startEntry);


        }
        catch (Exception ex)
        {
            // Any failure here, for example a missing directory, is printed, followed by a
            // five-second pause and exit code 0, so the program does not go on without a log file.
            Console.WriteLine("Fehler:" + ex.Message);
            Thread.Sleep(5000);
            Environment.Exit(0);
            throw;
        }

    }

        /// <summary>
        /// Deletes each file in the log directory whose last write lies more than seven days back:
        /// one last written eight days ago has TotalDays near 8 and is removed, one written exactly
        /// seven days ago stays. The start entry is logged before the scan and updates the current
        /// file, so the file being written is not old enough to be removed.
        /// </summary>
        public void ReorganizeLogDirectory()
        {
            LogEntry tmpLogEntry = new LogEntry(LogEntryTypeEnum.system, "Starte Bereinigung Logdateien");
            this.AddLogEntry(tmpLogEntry);

            // Definiere das Verzeichnis, dessen Dateien du löschen willst
            string directoryPath = PrintEngine.Model.PrintEngineRuntime.BaseDirectoryLogFiles;

            // Directory.GetFiles lists only the top level and throws if the directory is missing;
            // nothing here catches that.
            foreach (var file in Directory.GetFiles(directoryPath))
            {
                // Skips a file that has disappeared between the listing and this point.
                if (File.Exists(file))
                {
                    DateTime lastUpdate = File.GetLastWriteTime(file);

                    if ((DateTime.Now - lastUpdate).TotalDays > 7)
                    {
                        File.Delete(file);
                        LogEntry tmpLogEntry1 = new LogEntry(LogEntryTypeEnum.system, "Logdatei: " + file + " wurde gelöscht");
                        this.AddLogEntry(tmpLogEntry1);
                    }
                }
            }

            tmpLogEntry = new LogEntry(LogEntryTypeEnum.system, "Ende Bereinigung Logdateien");
            this.AddLogEntry(tmpLogEntry);
        }

    /// <summary>
    /// Empties the preview, print and shutdown command directories in that order and deletes every
    /// file whatever its age, unlike the log cleanup. A missing directory makes Directory.GetFiles
    /// throw, and the directories after it are then not cleaned.
    /// </summary>
    public void ReorganizeInterfaceDirectory()
    {
        LogEntry tmpLogEntry = new LogEntry(LogEntryTypeEnum.system, "Starte Bereinigung Interfaceverzeichnisse");
        this.AddLogEntry(tmpLogEntry);

        // Definiere das Verzeichnis, dessen Dateien du löschen willst
        tmpLogEntry = new LogEntry(LogEntryTypeEnum.system, "Interface: Vorschau");
        this.AddLogEntry(tmpLogEntry);
        string directoryPath = PrintEngine.Model.PrintEngineRuntime.BaseDirectoryPreviewCommand;

        // Lösche alle Dateien im Verzeichnis
        foreach (var file in Directory.GetFiles(directoryPath))
        {
            if (File.Exists(file))
            {
                DateTime lastUpdate = File.GetLastWriteTime(file);
                TimeSpan diff = DateTime.Now - lastUpdate;

                File.Delete(file);
                LogEntry tmpLogEntry1 = new LogEntry(LogEntryTypeEnum.system, "Interfacedatei: " + file + " wurde gelöscht");
                this.AddLogEntry(tmpLogEntry1);
            }
        }
        tmpLogEntry = new LogEntry(LogEntryTypeEnum.system, "Interface: Print");
        this.AddLogEntry(tmpLogEntry);
        directoryPath = PrintEngine.Model.PrintEngineRuntime.BaseDirectoryPrintCommand;
        // Lösche alle Dateien im Verzeichnis
        foreach (var file in Directory.GetFiles(directoryPath))
        {
            if (File.Exists(file))
            {
                DateTime lastUpdate = File.GetLastWriteTime(file);
                TimeSpan diff = DateTime.Now - lastUpdate;

                File.Delete(file);
                LogEntry tmpLogEntry1 = new LogEntry(LogEntryTypeEnum.system, "Interfacedatei: " + file + " wurde gelöscht");
                this.AddLogEntry(tmpLogEntry1);
            }
        }
        tmpLogEntry = new LogEntry(LogEntryTypeEnum.system, "Interface: Shutdown");
        this.AddLogEntry(tmpLogEntry);
        // Lösche alle Dateien im Verzeichnis
        directoryPath = PrintEngine.Model.PrintEngineRuntime.BaseDirectoryShutDownCommand;
        foreach (var file in Directory.GetFiles(directoryPath))
        {
            if (File.Exists(file))
            {
                DateTime lastUpdate = File.GetLastWriteTime(file);
                TimeSpan diff = DateTime.Now - lastUpdate;

                File.Delete(file);
                LogEntry tmpLogEntry1 = new LogEntry(LogEntryTypeEnum.system, "Interfacedatei: " + file + " wurde gelöscht");
                this.AddLogEntry(tmpLogEntry1);
            }
        }
        tmpLogEntry = new LogEntry(LogEntryTypeEnum.system, "Ende Bereinigung Interfaceverzeichnisse");
        this.AddLogEntry(tmpLogEntry);
    }


    /// <summary>
    /// Builds a star banner with process ID, product version, client code and footer lines, ending
    /// in a line with the version and edition of PrintEngineRuntime.CurrentBartenderEngine, and
    /// writes it to console and log file without a timestamp. CurrentBartenderEngine must be set
    /// before the call, since its FullVersion and Edition are read. The return value is always
    /// true.
    /// </summary>
    public bool AddBartenderStartupDone()
    {
        Assembly tmpAssembly = Assembly.GetCallingAssembly();
        int procID = Process.GetCurrentProcess().Id;

        string header = "****************************************************************************************************" + Environment.NewLine;
        header = header + "****************************************************************************************************" + Environment.NewLine;
        header = header + "****************************************************************************************************" + Environment.NewLine;
        // Each text row is built with width 100, the same width as the 100-star rule rows around
        // it.
        header = header + PrintEngine.Model.Tools.PadStringWithStars("Prozess ID: " + procID.ToString(), 100) + Environment.NewLine;
        // ProductVersion comes from the version resource of the running process's main executable,
        // not from the calling assembly.
        var versionString = PrintEngine.Model.Tools.PadStringWithStars("VERSION " + Process.GetCurrentProcess().MainModule.FileVersionInfo.ProductVersion,100);
        header = header + versionString + Environment.NewLine;
        header = header + "****************************************************************************************************" + Environment.NewLine;

        var clientCodeString = PrintEngine.Model.Tools.PadStringWithStars("ClientCode: " + PrintEngine.Model.PrintEngineRuntime.ClientCode, 100);
        header = header + clientCodeString + Environment.NewLine;


        var versionFooterString1 = PrintEngine.Model.Tools.PadStringWithStars("Powered by ZENSALIO IT", 100);
        header = header + versionFooterString1 + Environment.NewLine;
        var versionFooterString2 = PrintEngine.Model.Tools.PadStringWithStars("www.zensalio-it.de", 100);
        header = header + versionFooterString2 + Environment.NewLine;




        header = header + "****************************************************************************************************" + Environment.NewLine;
        header = header + "****************************************************************************************************" + Environment.NewLine;
        header = header + "===>>> Bartender Engine(" + PrintEngineRuntime.CurrentBartenderEngine.FullVersion + " " + PrintEngineRuntime.CurrentBartenderEngine.Edition + ") ist gestartet und wartet auf Befehle...  " + Environment.NewLine;







        Console.WriteLine(header);


        // Appended directly instead of through AddLogEntry, so there is no timestamp prefix and no
        // day check; a banner written just after midnight still lands in the previous day's file.
        File.AppendAllText(CurrentLogFilePath, header);


        return true;
    }


    /// <summary>
    /// Same banner layout as AddBartenderStartupDone, except that the closing line is built from
    /// PrintEngineRuntime.CurrentNicelabelEngine turned into a string.
    /// </summary>
    public bool AddNicelabelStartupDone()
    {
        Assembly tmpAssembly = Assembly.GetCallingAssembly();
        int procID = Process.GetCurrentProcess().Id;

        string header = "****************************************************************************************************" + Environment.NewLine;
        header = header + "****************************************************************************************************" + Environment.NewLine;
        header = header + "****************************************************************************************************" + Environment.NewLine;
        header = header + PrintEngine.Model.Tools.PadStringWithStars("Prozess ID: " + procID.ToString(), 100) + Environment.NewLine;
        var versionString = PrintEngine.Model.Tools.PadStringWithStars("VERSION " + Process.GetCurrentProcess().MainModule.FileVersionInfo.ProductVersion,100);
        header = header + versionString + Environment.NewLine;
        header = header + "****************************************************************************************************" + Environment.NewLine;

        var clientCodeString = PrintEngine.Model.Tools.PadStringWithStars("ClientCode: " + PrintEngine.Model.PrintEngineRuntime.ClientCode, 100);
        header = header + clientCodeString + Environment.NewLine;


        var versionFooterString1 = PrintEngine.Model.Tools.PadStringWithStars("Powered by ZENSALIO IT", 100);
        header = header + versionFooterString1 + Environment.NewLine;
        var versionFooterString2 = PrintEngine.Model.Tools.PadStringWithStars("www.zensalio-it.de", 100);
        header = header + versionFooterString2 + Environment.NewLine;




        header = header + "****************************************************************************************************"+ Environment.NewLine;
        header = header + "****************************************************************************************************" + Environment.NewLine;
        header = header + "===>>> Nicelabel Engine(" + PrintEngineRuntime.CurrentNicelabelEngine + " " + PrintEngineRuntime.CurrentNicelabelEngine + ") ist gestartet und wartet auf Befehle...  " + Environment.NewLine;







        Console.WriteLine(header);


        File.AppendAllText(CurrentLogFilePath, header);


        return true;
    }

    /// <summary>
    /// Shorter banner with no process ID row; the product version is read once into tmpVersion and
    /// repeated in the closing line.
    /// </summary>
    public bool AddPrintTagDesignerStartupDone()
    {
        Assembly tmpAssembly = Assembly.GetCallingAssembly();
        string tmpVersion = Process.GetCurrentProcess().MainModule.FileVersionInfo.ProductVersion;

        string header = "****************************************************************************************************" + Environment.NewLine;
        header = header + "****************************************************************************************************" + Environment.NewLine;
        header = header + "****************************************************************************************************" + Environment.NewLine;
        var versionString = PrintEngine.Model.Tools.PadStringWithStars("VERSION " + Process.GetCurrentProcess().MainModule.FileVersionInfo.ProductVersion, 100);
        header = header + versionString + Environment.NewLine;

        var clientCodeString = PrintEngine.Model.Tools.PadStringWithStars("ClientCode: " + PrintEngine.Model.PrintEngineRuntime.ClientCode, 100);
        header = header + clientCodeString + Environment.NewLine;
        header = header + "****************************************************************************************************" + Environment.NewLine;

        var versionFooterString1 = PrintEngine.Model.Tools.PadStringWithStars("Powered by ZENSALIO IT", 100);
        header = header + versionFooterString1 + Environment.NewLine;
        var versionFooterString2 = PrintEngine.Model.Tools.PadStringWithStars("www.zensalio-it.de", 100);
        header = header + versionFooterString2 + Environment.NewLine;


        header = header + "****************************************************************************************************" + Environment.NewLine;
        header = header + "****************************************************************************************************" + Environment.NewLine;
        header = header + "===>>> PrintTag Designer(" + tmpVersion + " ) ist gestartet und wartet auf Befehle...  " + Environment.NewLine;







        Console.WriteLine(header);


        File.AppendAllText(CurrentLogFilePath, header);


        return true;
    }

    /// <summary>
    /// Goes through AddLogEntry, so the 120-star row carries the timestamp and the "System: "
    /// prefix, unlike the banner rows.
    /// </summary>
    public  void AddStarLine()
    {
        LogEntry tmpLogEntry = new LogEntry(LogEntryTypeEnum.system, "************************************************************************************************************************");
        this.AddLogEntry(tmpLogEntry);
    }

    /// <summary>
    /// Appends the error banner to the current log file, keeping earlier entries of that day.
    /// </summary>
    public void AddFatalError(string iErrorText)
    {
        string tmpFatalReturnMessage = "************************************************************************************************************************" + Environment.NewLine;
        tmpFatalReturnMessage = tmpFatalReturnMessage + "************************************************************************************************************************" + Environment.NewLine;
        tmpFatalReturnMessage = tmpFatalReturnMessage + "***********************************************     Fataler fehler      ************************************************" + Environment.NewLine;
        // Centres the text in a 120-character star row: for 20 characters (120 - 20) / 2 = 50, so
        // PadLeft to 70 puts 50 stars in front and PadRight adds 50 behind; for 21 characters
        // integer division gives 49 in front and 50 behind. iErrorText must not be null, since its
        // Length is read.
        int tmpCharCount = iErrorText.Length;
        int tmpPadStringCount = (120 - tmpCharCount) / 2;
        int tmpPadTotalStringCount = tmpCharCount + tmpPadStringCount;
        // A text longer than 120 characters makes the pad count negative; PadLeft and PadRight then
        // leave it as it is, without stars.
        string tmpErrotText = iErrorText.PadLeft(tmpPadTotalStringCount, '*');
        tmpErrotText = tmpErrotText.PadRight(120, '*');
        tmpFatalReturnMessage = tmpFatalReturnMessage + tmpErrotText + Environment.NewLine;
        tmpFatalReturnMessage = tmpFatalReturnMessage + "************************************************************************************************************************" + Environment.NewLine;
        tmpFatalReturnMessage = tmpFatalReturnMessage + "********************************************Bitte wenden Sie sich an Ihren Support**************************************" + Environment.NewLine;
        tmpFatalReturnMessage = tmpFatalReturnMessage + "************************************************************************************************************************" + Environment.NewLine;
        tmpFatalReturnMessage = tmpFatalReturnMessage + "**************************************************support@jaltenix.de*****************************************************" + Environment.NewLine;
        tmpFatalReturnMessage = tmpFatalReturnMessage + "************************************************************************************************************************" + Environment.NewLine;
        tmpFatalReturnMessage = tmpFatalReturnMessage + "************************************************************************************************************************" + Environment.NewLine;

        Console.WriteLine(tmpFatalReturnMessage);
        // Like the banners, this bypasses AddLogEntry, so it has no timestamp and never switches
        // to a new day's file.
        File.AppendAllText(CurrentLogFilePath, tmpFatalReturnMessage);
       

    }
    /// <summary>
    /// Formats the entry with the time of this call, prints it and then writes it to the day's
    /// file. Always returns true, even when every write attempt has failed.
    /// </summary>
    public bool AddLogEntry(LogEntry iLogEntry)
    {
        string tmpNextEntryString = iLogEntry.LogEntryTextWithTimeStamp + Environment.NewLine;
        // The text already ends in NewLine and WriteLine adds another, so the console shows an
        // empty line after each entry.
        Console.WriteLine(tmpNextEntryString);


        DateTime now = DateTime.Now;
        // Only a later calendar date triggers the switch; a clock set back keeps the current file.
        if (now.Date > CurrentDayTS.Date)
        {
            this.CurrentDayTS = now;


            string dayPart = CurrentDayTS.Day.ToString();
            string monthPart = CurrentDayTS.Month.ToString();
            string yearPart = CurrentDayTS.Year.ToString();
            string tmpPath = PrintEngine.Model.PrintEngineRuntime.BaseDirectoryLogFiles;
            string tmpFileName = CurrentDayTS.ToString("dd-MM-yyyy") + ".log";
            string tmpFilePath = tmpPath + "/" + tmpFileName;
            this.CurrentLogFilePath = tmpFilePath;

            // In this branch the file receives only the header line from WriteAllText, which
            // replaces anything that day's file already contained.
            File.WriteAllText(CurrentLogFilePath, "Starte Log - LormeLix " + DateTime.Now.ToString("dd:MM.yyyy"));

        }
        else
        {
            bool tmpWriteDone = true;
            int tmpAttempts = 0;
            // The write is retried while another writer holds the file, for about a second; a
            // file that stays locked leaves the entry only on the console.
            do
            {


                try
                {
                    File.AppendAllText(CurrentLogFilePath, tmpNextEntryString);
                    tmpWriteDone = true;
                }
                catch (Exception ex)
                {

                    // The hundredth failed attempt ends the loop; each earlier failure waits 10 ms
                    // before the next try.
                    tmpWriteDone = ++tmpAttempts >= 100;
                    Thread.Sleep(10);
                }
            } while (tmpWriteDone == false);


        }


        return true;
    }
}
