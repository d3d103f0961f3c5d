// PrintTagDesign label file, in its plainest working form (like the stand-in engines' templates):
// a text file, one entry a line, split at the first '='; lines without '=' are skipped.
//     Name=Value              a field Name with its default value Value
//     @Width=400, @Height=200 the label's size in pixels (these are the defaults)
// CreatePreview draws the label white with a black border and the fields' values in black, one
// line each from the top, in the order of the file.
using System.Drawing;
using System.IO;


namespace PrintEngine.Model
{
    /// <summary>
    /// The PrintTagDesign engine's own label, loaded from its file (format above).
    /// </summary>
    public class PrintTagLabel
    {
        public int Width { get; set; } = 400;
        public int Height { get; set; } = 200;
        public PrintTagLabelFieldList PrintTagLabelFieldList { get; set; } = new PrintTagLabelFieldList();

        public static PrintTagLabel LoadPrintTagLabelFromFile(string iFileName)
        {
            PrintTagLabel tmpReturn = new PrintTagLabel();
            foreach (string item in File.ReadAllLines(iFileName))
            {
                int tmpSeparator = item.IndexOf('=');
                if (tmpSeparator < 0)
                {
                    continue;
                }
                string tmpName = item.Substring(0, tmpSeparator);
                string tmpValue = item.Substring(tmpSeparator + 1);
                if (tmpName == "@Width")
                {
                    tmpReturn.Width = int.Parse(tmpValue);
                }
                else if (tmpName == "@Height")
                {
                    tmpReturn.Height = int.Parse(tmpValue);
                }
                else
                {
                    Labelfield tmpField = new Labelfield();
                    tmpField.FieldName = tmpName;
                    tmpField.FieldValue = tmpValue;
                    tmpField.LabelfieldTypeEnum = LabelfieldTypeEnum.Text;
                    tmpReturn.PrintTagLabelFieldList.Add(tmpField);
                }
            }
            return tmpReturn;
        }

        public Bitmap CreatePreview()
        {
            Bitmap tmpBitmap = new Bitmap(this.Width, this.Height);
            int tmpLineHeight = this.Height / System.Math.Max(1, this.PrintTagLabelFieldList.Count);

            using (Graphics tmpGraphics = Graphics.FromImage(tmpBitmap))
            using (Font tmpFont = new Font(FontFamily.GenericSansSerif, tmpLineHeight * 0.6f, GraphicsUnit.Pixel))
            {
                tmpGraphics.Clear(Color.White);
                tmpGraphics.DrawRectangle(Pens.Black, 0, 0, this.Width - 1, this.Height - 1);
                for (int i = 0; i < this.PrintTagLabelFieldList.Count; i++)
                {
                    tmpGraphics.DrawString(this.PrintTagLabelFieldList[i].FieldValue, tmpFont, Brushes.Black, 5, i * tmpLineHeight + tmpLineHeight * 0.2f);
                }
            }
            return tmpBitmap;
        }
    }
}
