using System;
using System.Collections.Generic;
using ElnoTra.KDC.SDK;
using Xunit;

namespace Tests.Sdk
{
    /// <summary>
    /// The conversion, data type and bit mask rules the reader's jobs rest on.
    /// </summary>
    public class RuleTests
    {
        [Theory]
        [InlineData(new byte[] { 0x61, 0x62, 0x97, 0x80 }, "2024-05-17 09:30:00")]
        [InlineData(new byte[] { 0x61, 0x63, 0x37, 0x80 }, "2024-05-17 15:30:00")]
        [InlineData(new byte[] { 0x00, 0x00, 0x00, 0x00 }, "2000-01-01 00:00:00")]
        [InlineData(new byte[] { 0x61, 0x62 }, "0001-01-01 00:00:00")]
        public void FourBytesToDateTime_UnpacksTheDeviceTimestamp(byte[] bytes, string expected)
        {
            Assert.Equal(DateTime.Parse(expected), KDCConverter.FourBytesToDateTime(bytes));
        }

        [Theory]
        [InlineData(new byte[] { 24, 5, 17, 9, 30, 0 }, "2024-05-17 09:30:00")]
        [InlineData(new byte[] { 24, 0, 0, 9, 30, 0 }, "2024-01-01 09:30:00")]
        [InlineData(new byte[] { 24, 5, 17, 25, 30, 0 }, "0001-01-01 00:00:00")]
        public void ToDateTime_ReadsSixBytes(byte[] bytes, string expected)
        {
            Assert.Equal(DateTime.Parse(expected), KDCConverter.ToDateTime(bytes));
        }

        [Theory]
        [InlineData(new byte[] { 0x00, 0x00, 0x01, 0x02 }, 258)]
        [InlineData(new byte[] { (byte)'7' }, 7)]
        [InlineData(new byte[] { 0x40 }, 0)]
        [InlineData(new byte[] { (byte)'x' }, 0)]
        [InlineData(new byte[] { 1, 2 }, 0)]
        public void ToInt32_ReadsABigEndianNumberOrOneDigit(byte[] bytes, int expected)
        {
            Assert.Equal(expected, KDCConverter.ToInt32(bytes));
        }

        [Fact]
        public void ShortsAndHexText_ConvertBothWays()
        {
            Assert.Equal(new byte[] { 0x51, 0x15 }, KDCConverter.To2ByteArray(0x5115));
            Assert.Equal((short)0x5115, KDCConverter.ToShort(new byte[] { 0x51, 0x15 }));
            Assert.Equal(new byte[] { 0x01, 0x02, 0x03, 0x04 }, KDCConverter.To4ByteArray(0x01020304));
            Assert.Equal(new byte[] { 0x0A, 0x1F }, KDCConverter.HexStringToHexByteArray("0A1F"));
            Assert.Equal("0A1F", KDCConverter.HexByteArrayToHexString(new byte[] { 0x0A, 0x1F }));
            Assert.Throws<ArgumentException>(() => KDCConverter.HexStringToHexByteArray("ABC"));
        }

        [Theory]
        [InlineData(false, 0x1D, WedgeDataType.BARCODE)]
        [InlineData(false, 0x1E, WedgeDataType.GPS)]
        [InlineData(true, 0x3D, WedgeDataType.BARCODE)]
        [InlineData(true, 0x3E, WedgeDataType.GPS)]
        [InlineData(true, 0x3F, WedgeDataType.KEY_EVENT)]
        [InlineData(true, 0x7D, WedgeDataType.NFC)]
        [InlineData(false, 0x7E, WedgeDataType.MSR)]
        [InlineData(false, 0xFE, WedgeDataType.MSR)]
        [InlineData(false, 0x80, WedgeDataType.UNKNOWN)]
        public void KDCData_TellsTheDataTypeByTheTypeByte(bool twoD, int type, WedgeDataType expected)
        {
            var data = new KDCData();
            WedgeDataType actual = data.IsBarcodeData(twoD, type) ? WedgeDataType.BARCODE
                : data.IsNFCData(type) ? WedgeDataType.NFC
                : data.IsMSRNonEncrypted(type) || data.IsMSREncrypted(type) ? WedgeDataType.MSR
                : data.IsGPSData(twoD, type) ? WedgeDataType.GPS
                : data.IsKeyEvent(type) ? WedgeDataType.KEY_EVENT
                : WedgeDataType.UNKNOWN;
            Assert.Equal(expected, actual);
        }

        [Theory]
        [InlineData(ScanEngineType.LASER, "00000011", "00000010", Symbology.EAN13)]
        [InlineData(ScanEngineType.CAMERA, "00000000#00000200", "00000002#00000200", Symbology.CODE11)]
        public void KDCSymbology_MapsSymbologiesToTheEnginesBits(ScanEngineType engine, string device, string expected, Symbology changed)
        {
            var symbology = new KDCSymbology();
            symbology.Initialize(KDCConverter.HexStringToHexByteArray(device.Replace("#", "")), engine, MRZMode.MRZ_MODE_NONE);
            if (symbology.isEnabled(changed)) symbology.Disable(changed); else symbology.Enable(changed);

            Assert.Equal(expected, symbology.GetCommandBytesString(engine));
        }

        [Fact]
        public void KDCSymbology_OffersOCRAndMRZOnlyInTheirCameraMode()
        {
            var symbology = new KDCSymbology();
            symbology.Initialize(new byte[8], ScanEngineType.CAMERA, MRZMode.MRZ_MODE_MRZ);

            Assert.Equal(new List<Symbology> { Symbology.MRZ }, symbology.GetAvailableSymbology(SymbologyType.MRZ));
            Assert.Empty(symbology.GetAvailableSymbology(SymbologyType.OCR));
        }

        [Theory]
        [InlineData(ScanEngineType.LASER, BarcodeOptions.CODE39_CHECK_DIGIT_VERIFY_NO_TRANSMIT, "00000080")]
        [InlineData(ScanEngineType.CAMERA, BarcodeOptions.CODABAR_TRANSMIT_START_STOP, "00000001#00000000")]
        [InlineData(ScanEngineType.LASER, BarcodeOptions.CODABAR_CHECK_DIGIT_VERIFY_TRANSMIT, "00000000")]
        public void KDCBarcodeOption_MapsOptionsToTheEnginesBits(ScanEngineType engine, BarcodeOptions option, string expected)
        {
            var options = new KDCBarcodeOption();
            options.Enable(option);
            string mask = options.GetCommandBytesString(engine);
            options.Initialize(KDCConverter.HexStringToHexByteArray(mask.Replace("#", "")), engine);

            Assert.Equal(expected, mask);
            Assert.Equal(expected != "00000000", options.isEnabled(option));
        }

        [Theory]
        [InlineData(new byte[] { 0x05 }, true, false, true)]
        [InlineData(new byte[] { 0x02, 0x02 }, false, true, false)]
        [InlineData(new byte[0], false, false, false)]
        public void KDCMSRTrack_ReadsTrackBitsFromTheLastByte(byte[] tracks, bool track1, bool track2, bool track3)
        {
            var msr = new KDCMSRTrack(tracks);

            Assert.Equal(new[] { track1, track2, track3 }, new[] { msr.IsTrack1Enabled(), msr.IsTrack2Enabled(), msr.IsTrack3Enabled() });
        }
    }
}
