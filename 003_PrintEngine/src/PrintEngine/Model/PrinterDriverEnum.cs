namespace PrintEngine.Model
{
    /// <summary>
    /// The members after unspecific are numbered from 1000 onward, so inserting a member there
    /// shifts the numeric values of the ones after it.
    /// </summary>
    public enum PrinterDriverEnum
    {
        ZD500_203dpi_ZPL = 1, // "Zebra ZD500R (203 dpi)" 
        ZT410_300dpi_ZPL = 2, // "Zebra ZT410R (300 dpi)" 
        OKI_1050_PS = 3,      // "Pro1050 PS"
        REINER_JetStamp1025 = 4, // "REINER jetStamp 1025"
        unspecific = 999,
        ZM400_300dpi_ZPL,
        ZM400200dpi_ZPL,
        ZD230_203dpi_ZPL,
        ZD230_300dpi_ZPL,
        Gprinter_GI_420t,
        ZQ510_203dpi_CPCL
    }
}
