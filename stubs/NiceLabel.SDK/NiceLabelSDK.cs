// Stand-in for NiceLabel's SDK (assembly NiceLabel.SDK), with only the members that 003_PrintEngine
// calls, written from those callers. No label software is needed:
// - A label is a plain text file, one entry a line (lines without '=' are skipped):
//     Name=Value         a variable Name whose default value is Value (the rest of the line)
//     Name:Type=Value    the same with its type, a VariableType name without "vt" (default Text)
//     @Setting=Value     PrinterName, DimensionUnit (a DimensionUnits name or number), and the whole
//                        numbers Width, Height, MediaWidth, MediaHeight (default 0)
// - GetLabelPreview draws the variables with System.Drawing into an image of the settings' size.
// - OpenLabel needs Initialize first (else SDKException), until Shutdown.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;

namespace NiceLabel.SDK
{
    public enum FormatPreviewSide { fpsFront }
    public enum DimensionUnits { duSelectAutomatically, duMillimeters, duInches }
    public enum VariableType { vtUnknown, vtText, vtDate, vtTime, vtReal, vtMoney, vtCounter, vtCurrentDate, vtConstant }

    public class SDKException : Exception
    {
        public SDKException(string iMessage) : base(iMessage) { }
    }

    public static class PrintEngineFactory
    {
        public static IPrintEngine PrintEngine { get; } = new Engine();
    }

    public interface IPrintEngine
    {
        void Initialize();
        ILabel OpenLabel(string iFileName);
        void Shutdown();
        IDocumentStorage GetDocumentStorage();
    }

    public interface IDocumentStorage
    {
        IDocumentCollection GetDocuments(string iFolder, bool iRecursive);
    }

    public interface IDocumentCollection : IEnumerable<IDocument> { }

    public interface IDocument
    {
        string FileName { get; }
    }

    public interface ILabel
    {
        Variables Variables { get; }
        LabelSettings LabelSettings { get; }
        PrintSettings PrintSettings { get; }
        object GetLabelPreview(ILabelPreviewSettings iSettings);
    }

    public interface IVariable
    {
        string Name { get; }
        string CurrentValue { get; }
        string DefaultValue { get; }
        VariableType VariableType { get; }
        void SetValue(string iValue);
    }

    public interface ILabelPreviewSettings
    {
        bool PreviewToFile { get; set; }
        string ImageFormat { get; set; }
        int Width { get; set; }
        int Height { get; set; }
        string Destination { get; set; }
        FormatPreviewSide FormatPreviewSide { get; set; }
    }

    public class LabelPreviewSettings : ILabelPreviewSettings
    {
        public bool PreviewToFile { get; set; }
        public string ImageFormat { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public string Destination { get; set; }
        public FormatPreviewSide FormatPreviewSide { get; set; }
    }

    public class LabelSettings
    {
        public int DimensionUnit { get; internal set; }
        public int Width { get; internal set; }
        public int Height { get; internal set; }
        public PageLayout PageLayout { get; } = new PageLayout();
    }

    public class PageLayout
    {
        public int MediaWidth { get; internal set; }
        public int MediaHeight { get; internal set; }
    }

    public class PrintSettings
    {
        public string PrinterName { get; set; }
    }

    public class Variables : IEnumerable<IVariable>
    {
        internal readonly List<IVariable> List = new List<IVariable>();

        public IVariable this[string iName] => List.FirstOrDefault(v => v.Name == iName) ?? throw new SDKException("The label has no variable " + iName);

        public IEnumerator<IVariable> GetEnumerator() => List.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    internal class Engine : IPrintEngine, IDocumentStorage
    {
        private bool _Initialized;

        public void Initialize() { _Initialized = true; }

        public void Shutdown() { _Initialized = false; }

        public ILabel OpenLabel(string iFileName)
        {
            if (!_Initialized) throw new SDKException("The print engine is not initialized");
            return new LabelDocument(iFileName);
        }

        public IDocumentStorage GetDocumentStorage() => this;

        // The files in the folder (and, if asked, its subfolders).
        public IDocumentCollection GetDocuments(string iFolder, bool iRecursive) =>
            new DocumentCollection(Directory.GetFiles(iFolder, "*", iRecursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly));
    }

    internal class DocumentCollection : List<IDocument>, IDocumentCollection
    {
        internal DocumentCollection(IEnumerable<string> iFiles) : base(iFiles.Select(f => (IDocument)new Document { FileName = f })) { }
    }

    internal class Document : IDocument
    {
        public string FileName { get; set; }
    }

    internal class Variable : IVariable
    {
        public string Name { get; set; }
        public string CurrentValue { get; set; }
        public string DefaultValue { get; set; }
        public VariableType VariableType { get; set; }

        public void SetValue(string iValue) { CurrentValue = iValue; }
    }

    internal class LabelDocument : ILabel
    {
        public Variables Variables { get; } = new Variables();
        public LabelSettings LabelSettings { get; } = new LabelSettings();
        public PrintSettings PrintSettings { get; } = new PrintSettings();

        internal LabelDocument(string iFileName)
        {
            Dictionary<string, string> tmpSettings = new Dictionary<string, string>();
            foreach (string tmpLine in File.ReadAllLines(iFileName))
            {
                int tmpPos = tmpLine.IndexOf('=');
                if (tmpPos < 0) continue;
                string[] tmpName = tmpLine.Substring(0, tmpPos).Split(':');
                string tmpValue = tmpLine.Substring(tmpPos + 1);
                if (tmpName[0].StartsWith("@")) { tmpSettings[tmpName[0].Substring(1)] = tmpValue; continue; }
                VariableType tmpType = VariableType.vtText;
                if (tmpName.Length > 1 && !Enum.TryParse("vt" + tmpName[1], true, out tmpType)) tmpType = VariableType.vtUnknown;
                Variables.List.Add(new Variable { Name = tmpName[0], VariableType = tmpType, DefaultValue = tmpValue, CurrentValue = tmpValue });
            }
            Func<string, int> tmpNumber = n => tmpSettings.ContainsKey(n) ? int.Parse(tmpSettings[n]) : 0;
            PrintSettings.PrinterName = tmpSettings.ContainsKey("PrinterName") ? tmpSettings["PrinterName"] : "";
            LabelSettings.DimensionUnit = tmpSettings.ContainsKey("DimensionUnit") ? (int)Enum.Parse(typeof(DimensionUnits), tmpSettings["DimensionUnit"]) : 0;
            LabelSettings.Width = tmpNumber("Width");
            LabelSettings.Height = tmpNumber("Height");
            LabelSettings.PageLayout.MediaWidth = tmpNumber("MediaWidth");
            LabelSettings.PageLayout.MediaHeight = tmpNumber("MediaHeight");
        }

        // An image of Width x Height pixels, white, with the variables' current values ("Name: Value",
        // one a line). With PreviewToFile it is saved to Destination in ImageFormat (an ImageFormat
        // name such as PNG) and the path is returned, else the Bitmap itself.
        public object GetLabelPreview(ILabelPreviewSettings iSettings)
        {
            // The preview only lists each variable's name and current value as black text on a
            // white image. NiceLabel renders the label's actual design instead; none of that
            // design is drawn here.
            Bitmap tmpBitmap = new Bitmap(iSettings.Width, iSettings.Height);
            using (Graphics tmpGraphics = Graphics.FromImage(tmpBitmap))
            using (Font tmpFont = new Font(FontFamily.GenericSansSerif, iSettings.Height / 20f, GraphicsUnit.Pixel))
            {
                tmpGraphics.Clear(Color.White);
                float tmpY = tmpFont.Height;
                foreach (IVariable tmpVariable in Variables)
                {
                    tmpGraphics.DrawString(tmpVariable.Name + ": " + tmpVariable.CurrentValue, tmpFont, Brushes.Black, tmpFont.Height, tmpY);
                    tmpY += tmpFont.Height;
                }
            }
            if (!iSettings.PreviewToFile) return tmpBitmap;
            using (tmpBitmap)
            using (FileStream tmpFile = File.Create(iSettings.Destination))
            {
                tmpBitmap.Save(tmpFile, (ImageFormat)typeof(ImageFormat).GetProperty(iSettings.ImageFormat, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase).GetValue(null));
            }
            return iSettings.Destination;
        }
    }
}
