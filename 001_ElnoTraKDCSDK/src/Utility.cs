using System.Diagnostics;
using System.Text;

namespace ElnoTra.KDC.SDK
{
    /// <summary>
    /// The SDK's trace source.
    /// </summary>
    internal static class KDCLogger
    {
        internal static readonly TraceSource Instance = new TraceSource("ElnoTra.KDC.SDK");
    }

    internal class Utility
    {
        /// <summary>
        /// The bytes' hex text as ASCII bytes, two upper-case digits a byte: {0x05, 0xAB} gives
        /// the bytes of "05AB".
        /// </summary>
        internal static byte[] HexToHexString(byte[] bytes)
        {
            return Encoding.ASCII.GetBytes(KDCConverter.HexByteArrayToHexString(bytes));
        }
    }

    internal class KPOSUtility : Utility
    {
        /// <summary>
        /// Zeroes the buffer in place, so the bytes do not stay in memory; null is left as it is.
        /// </summary>
        internal static void ClearBuffer(ref byte[] buffer)
        {
            if (buffer != null)
                System.Array.Clear(buffer, 0, buffer.Length);
        }
    }
}
