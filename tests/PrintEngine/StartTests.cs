/*
 * Starts PrintEngine as its own process through PrintEngineProcess and checks its start-up
 * behaviour. For each known software name, a stale interface file and an earlier log line are
 * planted before start. The test then reads the Startup and KeepAlive JSON files and checks the
 * reported type, process id, readiness and licence-server entry. It also checks that the stale
 * file was removed, that the day's log was appended to rather than replaced, and that the process
 * is still alive. An unknown software name must instead end the process, log an error and create
 * no Start folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests.PrintEngine
{
    public class StartTests
    {
        /// <summary>
        /// The first value goes to Software= on the command line, the second is the Type expected
        /// in the Startup file, so "Nicelabel" in must come out as "NiceLabel".
        /// </summary>
        [Theory]
        [InlineData("PrintTagDesign", "PrintTagDesign")]
        [InlineData("Bartender", "Bartender")]
        [InlineData("Nicelabel", "NiceLabel")]
        public void Start_WritesLogStartAndKeepAlive_CleansInterface_AndKeepsRunning(string iSoftware, string iType)
        {
            using (var pe = new PrintEngineProcess(iSoftware, p =>
            {
                Directory.CreateDirectory(p.Dir("Interface/Print"));
                File.WriteAllText(p.Dir("Interface/Print/old.json"), "{}");
                // A run earlier on the same day.
                Directory.CreateDirectory(p.Dir("LogFiles"));
                File.WriteAllText(p.Dir("LogFiles/" + DateTime.Now.ToString("dd-MM-yyyy") + ".log"), "Earlier run" + Environment.NewLine);
            }))
            {
                JObject start = JObject.Parse(File.ReadAllText(pe.WaitForFile("Start", "Startup_*.json")));
                JObject keepAlive = JObject.Parse(File.ReadAllText(pe.WaitForFile("KeepAlive", "KeepAlive_*.json")));

                Assert.Equal(iType, (string)start["Type"]);
                Assert.Equal(pe.Process.Id, (int)start["ProcessID"]);
                Assert.True((bool)start["EngineIsReady2Work"]);
                Assert.Equal(pe.Process.Id, (int)keepAlive["ProcessID"]);
                Assert.NotNull((string)keepAlive["LicenseServerAlternateConnection"]);
                Assert.False(File.Exists(pe.Dir("Interface/Print/old.json")));
                Assert.StartsWith("Earlier run", pe.Log);
                Assert.Contains("Ende Bereinigung Interfaceverzeichnisse", pe.Log);
                // WaitForExit returning false means the process was still running after one
                // second.
                Assert.False(pe.Process.WaitForExit(1000));
            }
        }

        [Fact]
        public void Start_WithUnknownSoftware_LogsErrorAndEnds()
        {
            // iWaitForStart is false because no Startup file will appear; waiting for one would
            // time out after 60 s.
            using (var pe = new PrintEngineProcess("Foo", null, false))
            {
                Assert.True(pe.Process.WaitForExit(60000));
                Assert.Contains("Fehler: Software konnte nicht ermittelt werden", pe.Log);
                Assert.False(Directory.Exists(pe.Dir("Start")));
            }
        }
    }
}
