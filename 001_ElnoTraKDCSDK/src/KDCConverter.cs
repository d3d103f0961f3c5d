/*
 * Static helpers convert between raw device bytes and .NET values: packed or per-byte dates,
 * big-endian and machine-order integers, hex text and UTF-8 text. Several methods reverse or patch
 * the caller's array in place. Most swallow exceptions and return a sentinel such as
 * DateTime.MinValue, 0, null or an empty string. HexStringToHexByteArray instead throws on bad
 * input. ToInt32 reports failures through the shared trace source.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace ElnoTra.KDC.SDK
{
    /// <summary>
    /// Converts between byte arrays and DateTime, int, short and hex text
    /// </summary>
    public sealed class KDCConverter
    {
        /// <summary>
        /// Convert byte array to DateTime(YYMMDDhhmmss)
        /// </summary>
        /// <param name="value">Byte array</param>
        /// <returns>DateTime(YYMMDDhhmmss)</returns>
        public static DateTime ToDateTime(byte[] value)
        {
            try
            {
                // Only a 6-byte array of year-offset, month, day, hour, minute and second is
                // decoded; any other length falls through to DateTime.MinValue.
                if (value.Length == 6)
                {
                    //YYMMDD에서 DD가 0일 경우 Exception이 출력되기 때문에 0일 경우 1로 설정하여 나머지 Byte들 모두 출력
                    if (value[1] <= 0)
                        value[1] = 1;
                    if (value[2] <= 0)
                        value[2] = 1;

                    // The first byte is years after 2000, so 0x18 gives 2024. An out-of-range
                    // hour, minute or second makes the constructor throw, which is caught and
                    // yields MinValue. A zero month or day was already rewritten to 1 in the
                    // caller's array.
                    return new DateTime(value[0] + 2000, value[1], value[2], value[3], value[4], value[5]);
                }
            }
            catch (Exception) { }
            return DateTime.MinValue;
        }

        /// <summary>
        /// Convert byte array to DateTime(YYYYMMDD)
        /// </summary>
        /// <param name="value">Byte array</param>
        /// <returns>DateTime(YYYYMMDD)</returns>
        public static DateTime FourBytesToDateTime(byte[] value)
        {
            try
            {
                if (value.Length == 4)
                {
                    // The caller's array is reversed in place, so on a little-endian machine the
                    // four bytes are read as a big-endian word.
                    Array.Reverse(value);
                    UInt32 total = BitConverter.ToUInt32(value, 0);
                    int Sec, Min, Hour, Ampm, Day, Mon, Year;

                    // Bit layout from the low end: seconds 6 bits, minutes 6, hour 4 (12-hour),
                    // am/pm 1, day 5, month 4, years after 2000 in 6 bits.
                    Sec = (int)total & 63;
                    total >>= 6;
                    Min = (int)total & 63;
                    total >>= 6;
                    Hour = (int)total & 15;
                    total >>= 4;
                    Ampm = (int)total & 1;
                    total >>= 1;
                    Day = (int)total & 31;
                    total >>= 5;
                    Mon = (int)total & 15;
                    total >>= 4;
                    Year = (int)total & 63;

                    Year += 2000;


                    //시간으로 0일 나올 경우 0대신 1을 출력
                    if (Day <= 0)
                        Day = 1;
                    if (Mon <= 0)
                        Mon = 1;

                    // The pm bit adds 12, so hour 3 with Ampm 1 becomes 15. A decoded minute or
                    // second above 59 throws, and MinValue is returned.
                    return new DateTime(Year, Mon, Day, Ampm == 1 ? Hour + 12 : Hour, Min, Sec);
                }
            }
            catch (Exception) { }
            return DateTime.MinValue;
        }

        /// <summary>
        /// Convert DateTime to a 6-char string of raw values (YYMMDDhhmmss)
        /// </summary>
        /// <param name="value">DateTime</param>
        /// <returns>String with one raw value per char</returns>
        public static string ToString(DateTime value)
        {
            // Each char carries a raw number rather than a digit, so month 5 becomes char 5; this
            // mirrors the byte layout that ToDateTime reads.
            char[] temp = new char[6];
            try
            {
                temp[0] = (char)(value.Year - 2000);
                temp[1] = (char)(value.Month);
                temp[2] = (char)(value.Day);
                temp[3] = (char)(value.Hour);
                temp[4] = (char)(value.Minute);
                temp[5] = (char)(value.Second);
            }
            catch { }
            return new String(temp);
        }

        /// <summary>
        /// Shared by ToInt32 to report null input and conversion exceptions.
        /// </summary>
        private static TraceSource _traceSource = new TraceSource("ElnoTra.KDC.SDK");

        /// <summary>
        /// Convert byte array to int
        /// </summary>
        /// <param name="value">byte array</param>
        /// <returns>Int value</returns>
        public static int ToInt32(byte[] value)
        {
            int result = 0;
            try
            {
                if (value != null)
                {
                    // Reverses the caller's array in place before either branch, turning
                    // big-endian device order into BitConverter's order on little-endian hardware.
                    Array.Reverse(value);
                    if (value.Length == 4)
                    {
                        result = BitConverter.ToInt32(value, 0);
                    }
                    else if (value.Length == 1 && value[0] != 0x40)
                    {

                        // A single byte is treated as an ASCII digit: 0x35 gives 5. A non-digit
                        // throws FormatException, which is traced, and 0 is returned. A byte of
                        // 0x40 and lengths other than 1 or 4 also return 0.
                        result = Convert.ToInt32(((char)value[0]).ToString());
                    }
                }
                else
                {
                    _traceSource.TraceEvent(TraceEventType.Error, 1, "{0:d} {0:T} : value to convert to Int32 is null.", DateTime.Now);
                }
            }
            catch (Exception ex)
            {
                _traceSource.TraceEvent(TraceEventType.Error, 1, "{0:d} {0:T} : Exception in ToInt32 method : {1} ", DateTime.Now, ex.TargetSite);
            }
            return result;
        }

        /// <summary>
        /// Convert int to byte
        /// </summary>
        /// <param name="value">Integer</param>
        /// <returns>Byte</returns>
        public static byte[] ToBytes(int value)
        {
            byte[] result = null;
            try
            {
                // Uses machine byte order, unlike To4ByteArray, which always writes the most
                // significant byte first.
                result = BitConverter.GetBytes(value);
            }
            catch (Exception) { }
            return result;
        }

        /// <summary>
        /// Convert each character to one byte (its code value); no hex parsing
        /// </summary>
        /// <param name="value">String whose chars are all 255 or below</param>
        /// <returns>Byte array</returns>
        public static byte[] ToHexByteArray(string value)
        {
            try
            {
                int length = value.Length;
                byte[] result = new byte[length];
                for (int index = 0; index < length; index++)
                {
                    // Convert.ToByte(char) throws for codes above 255; the catch then makes the
                    // method return null.
                    result[index] = Convert.ToByte(value[index]);
                }
                return result;
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Appends each byte formatted with the given format string, so "X2" turns {0x0A, 0xFF}
        /// into "0AFF". A null array throws inside the try, and an empty string is returned.
        /// </summary>
        public static string ToHexString(byte[] bytes, string format)
        {
            try
            {
                StringBuilder result = new StringBuilder(bytes.Length * 2);
                foreach (byte temp in bytes)
                    result.Append(temp.ToString(format));
                return result.ToString();
            }
            catch { }
            return string.Empty;
        }

        /// <summary>
        /// Convert byte array to 2byte integer
        /// </summary>
        /// <param name="bytes">byte array</param>
        /// <returns>2byte integer</returns>
        public static Int16 ToShort(byte[] bytes)
        {
            // Big-endian: {0x12, 0x34} gives 0x1234. A first byte above 0x7F yields a negative
            // value, so {0xFF, 0xFE} gives -2. Fewer than two bytes throws.
            return (short)(((int)bytes[0] << 8) | ((int)bytes[1] & 0xFF));
        }

        /// <summary>
        /// Convert 2byte integer to byte array
        /// </summary>
        /// <param name="value">2byte integer</param>
        /// <returns>Byte array</returns>
        public static byte[] To2ByteArray(Int16 value)
        {
            byte[] bytes = new byte[2];
            // Inverse of ToShort: -2 becomes {0xFF, 0xFE}.
            bytes[0] = (byte)((value >> 8) & 0xFF);
            bytes[1] = (byte)(value & 0xFF);
            return bytes;
        }

        public static string HexByteArrayToHexString(byte[] hexByteArray)
        {
            string hexString = string.Empty;

            // Null or empty input returns an empty string; otherwise each byte becomes two
            // uppercase hex digits.
            if ((hexByteArray != null) && (hexByteArray.Length > 0))
            {
                foreach (byte B in hexByteArray)
                    hexString += B.ToString("X2");
            }

            return hexString;
        }

        public static byte[] HexStringToHexByteArray(string hexString)
        {
            byte[] hexByteArray = null;

            if ((!string.IsNullOrEmpty(hexString)) && ((hexString.Length % 2) == 0))
            {
                hexByteArray = new byte[hexString.Length / 2];

                for (int i = 0; i < hexString.Length;  i+=2)
                {
                    // Parses each pair of characters as base 16, so "0A1F" gives {0x0A, 0x1F}. A
                    // non-hex pair throws FormatException to the caller.
                    hexByteArray[i/2] = Convert.ToByte(hexString.Substring(i, 2), 16);
                }
            }
            else if (string.IsNullOrEmpty(hexString))
            {
                // Unlike most converters here, bad input is reported by exception: null or empty
                // throws ArgumentNullException, and odd length throws ArgumentException.
                throw new ArgumentNullException();
            }
            else
            {
                throw new ArgumentException();
            }

            return hexByteArray;
        }

        public static string HexStringByteArrayToHexString(byte[] hexStringByteArray)
        {
            string hexString = string.Empty;

            if ((hexStringByteArray != null) && (hexStringByteArray.Length > 0))
            {
                // Decodes bytes that hold hex text as characters, the inverse of
                // HexStringToHexStringByteArray.
                hexString = UTF8Encoding.UTF8.GetString(hexStringByteArray);
            }
           
            return hexString;
        }

        public static byte[] HexStringToHexStringByteArray(string hexString)
        {
            byte[] hexStringByteArray = null;

            if (!string.IsNullOrEmpty(hexString))
            {
                // Encodes the text itself, not its hex value: "0A" becomes {0x30, 0x41}. Null or
                // empty input returns null.
                hexStringByteArray = UTF8Encoding.UTF8.GetBytes(hexString);
            }
            else
            {
                hexStringByteArray = null;
            }

            return hexStringByteArray;
        }

        /// <summary>
        /// Convert 4byte integer to byte array
        /// </summary>
        /// <param name="value">4byte integer</param>
        /// <returns>Byte array</returns>
        public static byte[] To4ByteArray(int value)
        {
            byte[] bytes = new byte[4];
            // Always big-endian, independent of machine order: 0x01020304 becomes {0x01, 0x02,
            // 0x03, 0x04}.
            bytes[0] = (byte)((value >> 24) & 0xFF);
            bytes[1] = (byte)((value >> 16) & 0xFF);
            bytes[2] = (byte)((value >> 8) & 0xFF);
            bytes[3] = (byte)(value & 0xFF);
            return bytes;
        }
    }
}
