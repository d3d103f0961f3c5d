/*
 * Defines seven fixed language locales, each pairing a one-byte id, a single-bit mask, an encoding
 * name and a display name. GetLocale turns a received bit mask back into one of these shared
 * static instances by testing the bits in a fixed order.
 */
using System.Text;

namespace ElnoTra.KDC.SDK
{
    public class KPOSLocale
    {
        private byte _id = 0;
        private short _bitMask = 0;

        // Encoding for language
        private string _encoding = string.Empty;

        private string _name = string.Empty;
        public string Name
        {
            get { return _name; }
        }

        public KPOSLocale(int id, int bitMask, string encoding, string name)
        {
            // Only the low byte of id is kept, so 257 is stored as 1. The mask keeps its low 16
            // bits, so 0xFFFF becomes -1 as a short.
            _id = (byte)(id & 0xFF);
            _bitMask = (short)(bitMask & 0xFFFF);
            _encoding = encoding;
            _name = name;
        }
        internal static KPOSLocale GetLocale(short bitMask)
        {
            // The first language whose bit is set wins, so 0x0003 yields ENGLISH and 0x0060 yields
            // JAPANESE, because JAPANESE is tested before KOREAN. A mask of 0 matches nothing and
            // returns null.
            if ((bitMask & KPOSLocale.ENGLISH.GetBitMask()) == KPOSLocale.ENGLISH.GetBitMask()) return KPOSLocale.ENGLISH;
            else if ((bitMask & KPOSLocale.FRENCH.GetBitMask()) == KPOSLocale.FRENCH.GetBitMask()) return KPOSLocale.FRENCH;
            else if ((bitMask & KPOSLocale.GERMAN.GetBitMask()) == KPOSLocale.GERMAN.GetBitMask()) return KPOSLocale.GERMAN;
            else if ((bitMask & KPOSLocale.ITALIAN.GetBitMask()) == KPOSLocale.ITALIAN.GetBitMask()) return KPOSLocale.ITALIAN;
            else if ((bitMask & KPOSLocale.SPANISH.GetBitMask()) == KPOSLocale.SPANISH.GetBitMask()) return KPOSLocale.SPANISH;
            else if ((bitMask & KPOSLocale.JAPANESE.GetBitMask()) == KPOSLocale.JAPANESE.GetBitMask()) return KPOSLocale.JAPANESE;
            else if ((bitMask & KPOSLocale.KOREAN.GetBitMask()) == KPOSLocale.KOREAN.GetBitMask()) return KPOSLocale.KOREAN;
            else return null;
        }

        internal byte GetId()
        {
            return _id;
        }

        // For encoding for language
        internal string GetEncoding()
        {
            return _encoding;
        }

        public short GetBitMask()
        {
            return _bitMask;
        }

        /// <summary>
        /// Every mask is a distinct single bit, which lets GetLocale test each language
        /// independently.
        /// </summary>
        public static KPOSLocale ENGLISH = new KPOSLocale(1, 0x0001, "UTF-8", "ENGLISH");
        public static KPOSLocale FRENCH = new KPOSLocale(2, 0x0002, "ISO-8859-3", "FRENCH");
        public static KPOSLocale GERMAN = new KPOSLocale(3, 0x0004, "ISO-8859-3", "GERMAN");
        public static KPOSLocale ITALIAN = new KPOSLocale(4, 0x0008, "ISO-8859-3", "ITALIAN");
        public static KPOSLocale SPANISH = new KPOSLocale(5, 0x0010, "ISO-8859-3", "SPANISH");
        public static KPOSLocale KOREAN = new KPOSLocale(6, 0x0020, "EUC-KR", "KOREAN");
        public static KPOSLocale JAPANESE = new KPOSLocale(7, 0x0040, "Shift_JIS", "JAPANESE");
    }
}
