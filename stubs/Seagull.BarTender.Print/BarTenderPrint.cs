// Stand-in for BarTender's print SDK (assembly Seagull.BarTender.Print), with only the members that
// 003_PrintEngine calls, written from those callers. No label software is needed:
// - A template is a plain text file, one entry a line (lines without '=' are skipped):
//     Name=Value         a field (SubString) Name with the value Value (the rest of the line)
//     Name:Type=Value    the same with its type (default Text)
//     @Setting=Value     PrinterName, and in millimetres LabelWidth, LabelHeight (default 100 x 50),
//                        PaperWidth, PaperHeight (default the label's), MarginLeft, MarginTop
// - ExportPrintPreviewToFile draws the fields with System.Drawing into <folder>/<name>1.<ext> (page 1).
// - Print writes @PrinterName, the margins and the fields, in the template's format, to
//   <job name>.txt in the folder named by the environment variable BARTENDER_PRINT_DIR.
// - Printers are the machine's printers (PrinterSettings.InstalledPrinters). There is no licence
//   server: its address is empty and its port 0.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;

[assembly: System.Reflection.AssemblyVersion("1.0.0.0")]

namespace Seagull.BarTender.Print
{
    public enum Result { Success, Failure }
    public enum MessageSeverity { Error }
    public enum ImageType { JPEG }
    public enum ColorDepth { ColorDepth24bit }
    public enum OverwriteOptions { Overwrite }
    public enum SaveOptions { DoNotSaveChanges }
    public enum Units { Millimeters }
    public enum ImageResolution { Printer }

    public class CommandLineCompletedEventArgs : EventArgs { }

    public class Engine
    {
        // Raised by nothing here: the stand-in runs no command lines.
        public event EventHandler<CommandLineCompletedEventArgs> CommandLineCompleted;
        public Documents Documents { get; } = new Documents();
        public bool IsAlive { get; private set; }
        public string FullVersion => typeof(Engine).Assembly.GetName().Version.ToString();
        public string Edition => "Stand-in";
        public LicenseServer LicenseServer { get; } = new LicenseServer();

        public void Start() { IsAlive = true; }

        public void Stop() { IsAlive = false; }
    }

    public class LicenseServer
    {
        public Connection PreferredConnection { get; } = new Connection();
        public Connection AlternateConnection { get; } = new Connection();
    }

    public class Connection
    {
        public string Address { get; } = "";
        public int Port { get; }
    }

    public class Documents : IEnumerable<LabelFormatDocument>
    {
        private readonly List<LabelFormatDocument> _List = new List<LabelFormatDocument>();

        public int Count => _List.Count;

        public LabelFormatDocument Open(string iFileName)
        {
            LabelFormatDocument tmpDocument = new LabelFormatDocument(iFileName);
            _List.Add(tmpDocument);
            return tmpDocument;
        }

        public void Close(string iFileName, SaveOptions iSaveOptions) { _List.RemoveAll(d => d.FileName == iFileName); }

        // A copy is walked, so a document can be closed while the collection is enumerated.
        public IEnumerator<LabelFormatDocument> GetEnumerator() => _List.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class LabelFormatDocument
    {
        public string FileName { get; }
        public PrintSetup PrintSetup { get; } = new PrintSetup();
        public PageSetup PageSetup { get; } = new PageSetup();
        public SubStrings SubStrings { get; } = new SubStrings();

        internal LabelFormatDocument(string iFileName)
        {
            FileName = iFileName;
            Dictionary<string, string> tmpSettings = new Dictionary<string, string>();
            foreach (string tmpLine in File.ReadAllLines(iFileName))
            {
                int tmpPos = tmpLine.IndexOf('=');
                if (tmpPos < 0) continue;
                string[] tmpName = tmpLine.Substring(0, tmpPos).Split(':');
                string tmpValue = tmpLine.Substring(tmpPos + 1);
                if (tmpName[0].StartsWith("@")) tmpSettings[tmpName[0].Substring(1)] = tmpValue;
                else SubStrings.List.Add(new SubString(tmpName[0], tmpName.Length > 1 ? tmpName[1] : "Text", tmpValue));
            }
            Func<string, float, float> tmpNumber = (n, d) => tmpSettings.ContainsKey(n) ? float.Parse(tmpSettings[n], CultureInfo.InvariantCulture) : d;
            PrintSetup.PrinterName = tmpSettings.ContainsKey("PrinterName") ? tmpSettings["PrinterName"] : "";
            PageSetup.LabelWidth = tmpNumber("LabelWidth", 100);
            PageSetup.LabelHeight = tmpNumber("LabelHeight", 50);
            PageSetup.PaperWidth = tmpNumber("PaperWidth", PageSetup.LabelWidth);
            PageSetup.PaperHeight = tmpNumber("PaperHeight", PageSetup.LabelHeight);
            PageSetup.MarginLeft = tmpNumber("MarginLeft", 0);
            PageSetup.MarginTop = tmpNumber("MarginTop", 0);
        }

        // The image is as large as the paper at the given resolution (an installed printer's, else 200 dpi), the
        // label's frame and its fields ("Name: Value", one a line) drawn on the background colour;
        // iWithMargins shifts the label by the page setup's margins. iSecondFlag has no effect here.
        public void ExportPrintPreviewToFile(string iFolder, string iFileName, ImageType iImageType, ColorDepth iColorDepth, Resolution iResolution,
                                             Color iBackground, OverwriteOptions iOverwriteOptions, bool iWithMargins, bool iSecondFlag, out Messages oMessages)
        {
            oMessages = new Messages();
            try
            {
                int tmpDpi = iResolution.Dpi;
                if (tmpDpi == 0 && PrinterSettings.InstalledPrinters.Cast<string>().Contains(PrintSetup.PrinterName))
                    tmpDpi = new PrinterSettings { PrinterName = PrintSetup.PrinterName }.DefaultPageSettings.PrinterResolution.X;
                float tmpMm = (tmpDpi > 0 ? tmpDpi : 200) / 25.4f;
                float tmpX = iWithMargins ? PageSetup.MarginLeft * tmpMm : 0, tmpY = iWithMargins ? PageSetup.MarginTop * tmpMm : 0;
                using (Bitmap tmpBitmap = new Bitmap((int)(PageSetup.PaperWidth * tmpMm), (int)(PageSetup.PaperHeight * tmpMm), PixelFormat.Format24bppRgb))
                using (Graphics tmpGraphics = Graphics.FromImage(tmpBitmap))
                using (Font tmpFont = new Font(FontFamily.GenericSansSerif, 3 * tmpMm, GraphicsUnit.Pixel))
                {
                    tmpGraphics.Clear(iBackground);
                    tmpGraphics.DrawRectangle(Pens.Black, tmpX, tmpY, PageSetup.LabelWidth * tmpMm - 1, PageSetup.LabelHeight * tmpMm - 1);
                    foreach (SubString tmpField in SubStrings)
                    {
                        tmpGraphics.DrawString(tmpField.Name + ": " + tmpField.Value, tmpFont, Brushes.Black, tmpX + tmpMm, tmpY + tmpMm);
                        tmpY += tmpFont.Height;
                    }
                    using (FileStream tmpFile = File.Create(Path.Combine(iFolder, Path.GetFileNameWithoutExtension(iFileName) + "1" + Path.GetExtension(iFileName))))
                        tmpBitmap.Save(tmpFile, ImageFormat.Jpeg);
                }
            }
            catch (Exception ex)
            {
                oMessages.Add(ex);
            }
        }

        // The job name's last part (after '\' or '/') names the file; the wait time is not needed, the
        // file is written before Print returns.
        public Result Print(string iJobName, int iWaitForCompletionTimeout, out Messages oMessages)
        {
            oMessages = new Messages();
            try
            {
                string tmpFolder = Environment.GetEnvironmentVariable("BARTENDER_PRINT_DIR");
                if (string.IsNullOrEmpty(tmpFolder)) throw new InvalidOperationException("BARTENDER_PRINT_DIR is not set: no folder to print into");
                List<string> tmpLines = new List<string> { "@PrinterName=" + PrintSetup.PrinterName,
                    "@MarginLeft=" + PageSetup.MarginLeft.ToString(CultureInfo.InvariantCulture), "@MarginTop=" + PageSetup.MarginTop.ToString(CultureInfo.InvariantCulture) };
                tmpLines.AddRange(SubStrings.Select(s => s.Name + ":" + s.Type + "=" + s.Value));
                File.WriteAllLines(Path.Combine(tmpFolder, Path.ChangeExtension(iJobName.Split('\\', '/').Last(), ".txt")), tmpLines);
                return Result.Success;
            }
            catch (Exception ex)
            {
                oMessages.Add(ex);
                return Result.Failure;
            }
        }
    }

    public class PrintSetup
    {
        public string PrinterName { get; set; }
    }

    // Sizes and margins in millimetres, the only unit.
    public class PageSetup
    {
        public float MarginLeft { get; set; }
        public float MarginTop { get; set; }
        public Units Units { get; set; }
        public bool LabelSizeManual { get; set; }
        public float LabelWidth { get; internal set; }
        public float LabelHeight { get; internal set; }
        public float PaperWidth { get; internal set; }
        public float PaperHeight { get; internal set; }
    }

    public class SubStrings : IEnumerable<SubString>
    {
        internal readonly List<SubString> List = new List<SubString>();

        public SubString this[string iName] => List.FirstOrDefault(s => s.Name == iName) ?? throw new KeyNotFoundException("The template has no field " + iName);

        public IEnumerator<SubString> GetEnumerator() => List.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class SubString
    {
        internal SubString(string iName, string iType, string iValue) { Name = iName; Type = iType; Value = iValue; }

        public string Name { get; }
        public string Type { get; }
        public string Value { get; set; }
    }

    public class Messages : IEnumerable<Message>
    {
        private readonly List<Message> _List = new List<Message>();

        public int Count => _List.Count;
        public bool HasError => _List.Any(m => m.Severity == MessageSeverity.Error);

        internal void Add(Exception iException) { _List.Add(new Message { Text = iException.Message, ID = iException.HResult, Severity = MessageSeverity.Error }); }

        public IEnumerator<Message> GetEnumerator() => _List.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Message
    {
        public string Text { get; internal set; }
        public MessageSeverity Severity { get; internal set; }
        public int ID { get; internal set; }
    }

    public class Printers : IEnumerable<Printer>
    {
        public IEnumerator<Printer> GetEnumerator() => PrinterSettings.InstalledPrinters.Cast<string>().Select(n => new Printer { PrinterName = n }).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Printer
    {
        public string PrinterName { get; internal set; }
    }

    // Dots per inch; 0 for ImageResolution.Printer, which the export reads from the document's printer.
    public class Resolution
    {
        internal readonly int Dpi;

        public Resolution(int iDpi) { Dpi = iDpi; }

        public Resolution(ImageResolution iResolution) { }
    }
}
