/*
 * Holds one log message with its category and turns it into the line LogHandler writes: a marker,
 * the current time, a category prefix and then the text.
 */
using System;

namespace PrintEngine.Model;


   public class LogEntry
{
    public LogEntryTypeEnum LogEntryTypeEnum { get; set; }

    public LogEntry(LogEntryTypeEnum iLogEntryTypeEnum, string iLogEntryText)
    {
        this.LogEntryTypeEnum = iLogEntryTypeEnum;
        this.LogEntryText = iLogEntryText;
    }
    public string LogEntryText { get; set; }
    /// <summary>
    /// The time is taken when this property is read, not when the entry is created, so reading it
    /// twice can give two different stamps.
    /// </summary>
    public string LogEntryTextWithTimeStamp
    {
        get
        {
            string tmpTimeString =  DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss"); 

            switch (this.LogEntryTypeEnum)
            {
                case LogEntryTypeEnum.system:
                    tmpTimeString = tmpTimeString + " System: ";
                    break;
                case LogEntryTypeEnum.payment:
                    tmpTimeString = tmpTimeString + " Bezahlterminal: ";
                    break;
                case LogEntryTypeEnum.print:
                    tmpTimeString = tmpTimeString + " Drucksystem: ";
                    break;
                case LogEntryTypeEnum.signalR:
                    tmpTimeString = tmpTimeString + " SignalR: ";
                    break;
                case LogEntryTypeEnum.digitalDocument:
                    tmpTimeString = tmpTimeString + " Digitales Dokument: ";
                    break;
                // printParameter falls to the default branch like unspecific, so for both the text
                // follows the time with no category prefix.
                case LogEntryTypeEnum.unspecific:
                    break;
                default:
                    break;
            }



            return "<●●●>" + tmpTimeString + this.LogEntryText;

        }
    }
}
