using System;
using System.Collections.Generic;
using System.Linq;
using ElnoTra.KDC.SDK;
using Xunit;

namespace Tests.Sdk
{
    /// <summary>
    /// What the reader's jobs send to the device and make of its replies.
    /// </summary>
    public class CommandTests
    {
        [Fact]
        public void Connect_AsksTheDeviceWhatItIs_AndReportsConnected()
        {
            var reader = new KDCReader();
            var device = new FakeDevice(reader);
            // Replies are keyed by the command string the reader sends.
            device.Replies["M"] = "S1234567";
            device.Replies["IC"] = "KDC300/2B";
            device.Replies["V"] = "1.02";
            device.Replies["GnF"] = "0";
            var states = new List<int>();
            reader.ConnectionChanged += s => states.Add(s);

            reader.Connect("COM1");

            // Connect sends exactly these commands, in this order.
            Assert.Equal(new[] { "W", "M", "IC", "V", "GnF", "w1#", "IDV" }, device.Commands);
            // ConnectionChanged fires once, with 3.
            Assert.Equal(new[] { 3 }, states);
            // The model name is the IC reply up to the slash: "KDC300/2B" gives "KDC300".
            Assert.Equal("KDC300", reader.GetKDCModelName());
            Assert.Equal("S1234567", reader.SerialNumber);
            Assert.Equal("1.02", reader.FirmwareVersion);
            Assert.True(reader.IsModel2D());
        }

        [Fact]
        public void Connect_ToAPortThatDoesNotExist_ReportsFailure()
        {
            var reader = new KDCReader();
            var states = new List<int>();
            reader.ConnectionChanged += s => states.Add(s);

            // A random name ensures the port does not exist.
            reader.Connect("/dev/ttyNoSuchPort" + Guid.NewGuid().ToString("N"));

            // One change only, with 5.
            Assert.Equal(new[] { 5 }, states);
            Assert.False(reader.IsConnected());
        }

        [Theory]
        [InlineData("KDC100/B", "S00000010#")]
        [InlineData("KDC300/2B", "S00000008#00000000#")]
        public void SetSymbology_SendsTheEnableBitsOfTheEngine(string config, string expected)
        {
            var reader = new KDCReader();
            FakeDevice device = FakeDevice.Connected(reader, config);
            var symbology = new KDCSymbology();
            symbology.Enable(Symbology.CODE39);

            reader.SetSymbology(symbology);

            Assert.Equal(new[] { "W", expected }, device.Commands);
        }

        [Fact]
        public void GetSymbology_ReadsTheDeviceBits()
        {
            var reader = new KDCReader();
            FakeDevice device = FakeDevice.Connected(reader, "KDC100/B");
            device.Replies["s"] = "\x00\x00\x00\x11";

            KDCSymbology symbology = reader.GetSymbology();

            Assert.Equal(new List<Symbology> { Symbology.CODE39, Symbology.EAN13 }, symbology.GetSelectedSymbology());
        }

        [Fact]
        public void MSRTrackSelection_IsReadAndSentAsTrackBits()
        {
            var reader = new KDCReader();
            FakeDevice device = FakeDevice.Connected(reader, "KDC100/BM");
            // 0x06 has bits 1 and 2 set, read as tracks 2 and 3; enabling 1 and dropping 3 then
            // gives 0x03, sent as "GnMTS03#".
            device.Replies["GnMTG"] = "\x06";

            KDCMSRTrack tracks = reader.GetMSRTrackSelection();
            Assert.Equal(new List<MSRTracks> { MSRTracks.TRACK_02, MSRTracks.TRACK_03 }, tracks.GetSelectedTracks());
            tracks.Enable(MSRTracks.TRACK_01);
            tracks.Disable(MSRTracks.TRACK_03);
            reader.SetMSRTrackSelection(tracks);

            Assert.Equal("GnMTS03#", device.Commands[device.Commands.Count - 1]);
        }

        [Fact]
        public void SetBeeperVolume_SendsTheLevel()
        {
            var reader = new KDCReader();
            FakeDevice device = FakeDevice.Connected(reader, "KDC100/B");

            reader.SetBeeperVolume(Volume.HIGH);

            Assert.Contains("GbV1#", device.Commands);
        }

        [Theory]
        [InlineData("H0000E2003412", 0, new byte[] { 0xE2, 0x00, 0x34, 0x12 })]
        [InlineData("H0102", 0x102, null)]
        public void ReadUHFTagMemory_SendsTheAccessAndReadsTheReply(string reply, int errorCode, byte[] expected)
        {
            var reader = new KDCReader();
            FakeDevice device = FakeDevice.Connected(reader, "KDC450UHF/2BNU");
            // The reply is bound to this exact command string, so any change in how the tag id,
            // bank, offset or length is written leaves it unanswered.
            device.Replies["GRUR12340000;03;0002;0004#"] = reply;
            var status = new UHFStatus();

            byte[] data = reader.ReadUHFTagMemory(new byte[] { 0x12, 0x34 }, UHFMemoryBank.USER, 2, 4, status);

            Assert.Equal(expected, data);
            Assert.Equal(errorCode, status.GetErrorCode());
        }

        [Fact]
        public void ClearDisplay_POS_SendsAFrameAndReturnsTheDeviceResultCode()
        {
            var reader = new KDCReader();
            var device = new FakeDevice(reader);
            // The private flag is set directly, so the reader takes the POS path without asking
            // the device.
            FakeDevice.Field("_isKPOSDevice").SetValue(reader, true);
            // Wakeup is acknowledged with '@'; the command with a response frame carrying 0x0202.
            device.Answer = b => b.Length == 1 ? new byte[] { 0x40 }
                : new byte[] { 0x02, 0x53, 0x00, 0x0E, 0, 0, 0, 0, b[8], b[9], 0x02, 0x02, 0x00, 0x00 };

            int result = reader.ClearDisplay_POS();

            // Written[0] is the one-byte wakeup; [1] is the command frame.
            byte[] frame = device.Written[1];
            Assert.Equal(12, frame.Length);
            Assert.Equal(new byte[] { 0x02, 0x51, 0x00, 0x0C, 0, 0, 0, 0, 0x41, 0x02 }, frame.Take(10));
            Assert.Equal(KPOSConstants.RCODE_INVALID_PARAMETER, result);
        }

        [Fact]
        public void SetDisplayMessage_POS_KeepsEachEncodedLineInItsSlot()
        {
            var reader = new KDCReader();
            var device = new FakeDevice(reader);
            FakeDevice.Field("_isKPOSDevice").SetValue(reader, true);
            device.Answer = b => b.Length == 1 ? new byte[] { 0x40 }
                : new byte[] { 0x02, 0x53, 0x00, 0x0E, 0, 0, 0, 0, b[8], b[9], 0x00, 0x00, 0x00, 0x00 };

            // Thirteen characters of two UTF-8 bytes each: only six whole ones fit the 13-byte slot.
            int result = reader.SetDisplayMessage_POS("Größe", null, null, "ÄÄÄÄÄÄÄÄÄÄÄÄÄ", 30);

            // The payload starts after the 10-byte frame header.
            byte[] payload = device.Written[1].Skip(10).Take(58).ToArray();
            Assert.Equal(7, payload[2]);
            // The slot at offset 44 holds a length byte of 12, then six Ä of two bytes each, then
            // 0; a seventh Ä would need 14 bytes.
            Assert.Equal(new byte[] { 12 }.Concat(Enumerable.Repeat(new byte[] { 0xC3, 0x84 }, 6).SelectMany(x => x)).Concat(new byte[] { 0 }), payload.Skip(44));
            Assert.Equal(0, result);
        }
    }
}
