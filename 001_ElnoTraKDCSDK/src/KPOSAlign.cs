/*
 * Wraps an alignment code as one byte; the shared LEFT, CENTER and RIGHT instances hold 0, 1 and
 * 2.
 */
namespace ElnoTra.KDC.SDK
{
    public class KPOSAlign
    {
        public static KPOSAlign LEFT = new KPOSAlign(0x00);
        public static KPOSAlign CENTER = new KPOSAlign(0x01);
        public static KPOSAlign RIGHT = new KPOSAlign(0x02);

        private byte _value = 0x00;

        public KPOSAlign(int value)
        {
            // Only the low eight bits are kept, so 0x101 is stored as 0x01.
            _value = (byte)(value & 0xFF);
        }

        internal byte GetValue()
        {
            return _value;
        }
    }
}
