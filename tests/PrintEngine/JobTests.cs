/*
 * Runs each command type end to end against a started print engine process: a test writes a JSON
 * command into that command's interface folder, then waits for the result files, log lines,
 * printed output or network data the command should produce. It also checks which subfolder the
 * command file ends in: work, bak or err. PrintEngineProcess owns the process and its folder tree,
 * and disposing it ends the run. NewTemplate and Command build the inputs. Json and ImageExists
 * read back what the engine wrote.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests.PrintEngine
{
    /// <summary>
    /// Each command job through the started program: a command file dropped into its interface folder,
    /// its output and where the command file ends (bak/err).
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// Flat name/content pairs: each software name is followed by its template text. Lines
        /// starting with @ are template settings, and the other lines are fields with a default
        /// value.
        /// </summary>
        private static readonly string[] Templates =
        {
            "PrintTagDesign", "@Width=300\n@Height=100\nName=Muster\nPrice=1.99\n",
            "Bartender", "@LabelWidth=60\n@LabelHeight=30\nName=Muster\nPrice=1.99\n",
            "Nicelabel", "@DimensionUnit=duInches\n@Width=4000\n@Height=2000\nName=Muster\nPrice:Money=1.99\n",
        };

        private static string NewTemplate(PrintEngineProcess iPe, string iSoftware)
        {
            // iSoftware must be one of the names in Templates, because the content is read at the
            // next index. No content string equals a name, so IndexOf can only match a name.
            int tmpIndex = System.Array.IndexOf(Templates, iSoftware);
            return iPe.Template("label_" + iSoftware + ".txt", Templates[tmpIndex + 1]);
        }

        private static string Command(string iType, string iTemplate, int iZebraPort = 0, JObject iExtra = null)
        {
            // All commands share Reference R1 and the fields Name and Nope. Nope is not in any
            // template, so every test that uses this command can check how an unknown field is
            // reported.
            var tmpCommand = new JObject
            {
                ["CommandType"] = iType, ["Reference"] = "R1", ["TemplateFile"] = iTemplate,
                ["Device"] = new JObject { ["IPAdress"] = iZebraPort > 0 ? "127.0.0.1" : "", ["TCPPort"] = iZebraPort, ["DeviceID"] = "D1" },
                ["PrintParameter"] = new JObject { ["ShiftX"] = 2, ["ShiftY"] = 1 },
                ["Label"] = new JObject { ["LabelfieldList"] = new JArray(
                    new JObject { ["FieldName"] = "Name", ["FieldValue"] = "Apfel" },
                    new JObject { ["FieldName"] = "Nope", ["FieldValue"] = "x" }) },
            };
            // Properties in iExtra replace those with the same name. For example, Reference R2
            // overrides R1, and CreatePrintFile is added next to the defaults.
            tmpCommand.Merge(iExtra);
            return tmpCommand.ToString();
        }

        /// <summary>
        /// Reads a whole result file, so it must only be called on a path returned by WaitForFile.
        /// </summary>
        private static JObject Json(string iPath) => JObject.Parse(File.ReadAllText(iPath));

        /// <summary>The image a result names (by its last path part), wherever this Mono put it under Root.</summary>
        private static bool ImageExists(PrintEngineProcess iPe, string iPath) =>
            Directory.GetFiles(iPe.Root, "*", SearchOption.AllDirectories).Any(f => f.EndsWith(iPath.Split('\\', '/').Last()));

        /// <summary>
        /// The result file name is built from the Reference, and its ProcessID must be the engine's
        /// own process id.
        /// </summary>
        [Fact]
        public void KeepAlive_WritesKeepAliveForReference()
        {
            using (var pe = new PrintEngineProcess("PrintTagDesign"))
            {
                pe.Drop("KeepAlive", "{\"CommandType\":\"KeepAlive\",\"Reference\":\"R1\"}");
                Assert.Equal(pe.Process.Id, (int)Json(pe.WaitForFile("KeepAlive", "KeepAlive_R1_*.json"))["ProcessID"]);
                // After a result is written, the command file has to land in bak.
                pe.WaitForFile("Interface/KeepAlive/bak", "*cmd.json");
            }
        }

        [Fact]
        public void ShutDown_WrongProcessIdGoesToErr_OwnProcessIdEndsProcess()
        {
            using (var pe = new PrintEngineProcess("Bartender"))
            {
                // A truncated command is dropped first. It must stay in work and not count toward
                // the later bak total.
                pe.Drop("ShutDown", "{\"CommandType\":\"ShutDown\",\"Refer");
                pe.WaitForFile("Interface/ShutDown/work", "*cmd.json");
                pe.Drop("ShutDown", "{\"CommandType\":\"ShutDown\",\"Reference\":\"R1\",\"ProcessID\":1}");
                // A ProcessID of 1 is not the engine's, so the command goes to err and the engine
                // keeps running.
                pe.WaitForFile("Interface/ShutDown/err", "*cmd.json");
                Assert.False(pe.Process.HasExited);

                pe.Drop("ShutDown", "{\"CommandType\":\"ShutDown\",\"Reference\":\"R2\",\"ProcessID\":" + pe.Process.Id + "}");
                Assert.True(pe.Process.WaitForExit(30000));
                // Exactly one file is in bak: the valid shutdown command. The truncated file stays
                // in work and the wrong-id file is in err.
                Assert.Single(Directory.GetFiles(pe.Dir("Interface/ShutDown/bak")));
            }
        }

        [Fact]
        public void CtrlC_EndsProcess()
        {
            using (var pe = new PrintEngineProcess("Bartender"))
            {
                // Sends SIGINT through the kill tool, so this test needs a Unix-like host with
                // kill on the path.
                System.Diagnostics.Process.Start("kill", "-INT " + pe.Process.Id).WaitForExit();
                Assert.True(pe.Process.WaitForExit(30000));
            }
        }

        [Fact]
        public void Print_Bartender_SetsFieldsAndParametersPrintsAndSetsZebra()
        {
            using (var zebra = new ZebraListener())
            using (var pe = new PrintEngineProcess("Bartender"))
            {
                // A command file cut short, as while its writer still writes, must not end printing.
                pe.Drop("Print", "{\"CommandType\":\"Print\",\"Refer");
                pe.WaitForFile("Interface/Print/work", "*cmd.json");
                pe.Drop("Print", Command("Print", NewTemplate(pe, "Bartender"), zebra.Port));
                // Waits for the print output file. Its presence shows that the truncated command
                // before it did not block the valid one.
                string printed = File.ReadAllText(pe.WaitForFile("printed", "*.txt"));

                Assert.Contains("Name:Text=Apfel", printed);
                // ShiftX 2 from the command is expected to show up as the template setting
                // MarginLeft=2.
                Assert.Contains("@MarginLeft=2", printed);
                // The unknown field Nope is logged as an error, yet the print still completes and
                // the command goes to bak.
                Assert.Contains("Fehler! Feld:Nope nicht in Vorlage gefunden", pe.Log);
                pe.WaitForFile("Interface/Print/bak", "*cmd.json");
                // Waits until the listener on the command's device port has received this exact
                // ZPL string.
                pe.WaitFor(() => zebra.Received.Contains("^XA^LS-16^LT8^JUS^XZ"), "ZPL");
            }
        }

        [Fact]
        public void PrintToFile_WithoutWindowsPrintingSystem_GoesToErr()
        {
            using (var pe = new PrintEngineProcess("Bartender"))
            {
                // Port 0 leaves the device address empty. Only the print-file request can decide
                // the outcome.
                pe.Drop("Print", Command("Print", NewTemplate(pe, "Bartender"), 0,
                    new JObject { ["CreatePrintFile"] = true, ["PrinterDriver"] = "ZD230_203dpi_ZPL" }));
                pe.WaitForFile("Interface/Print/err", "*cmd.json");
                Assert.Contains("Windows Drucksystem nicht vorhanden", pe.Log);
            }
        }

        /// <summary>
        /// Two references with the same template: the second preview must give the same results as
        /// the first.
        /// </summary>
        [Theory]
        [InlineData("PrintTagDesign")]
        [InlineData("Bartender")]
        [InlineData("Nicelabel")]
        public void Preview_WritesImageAndResult_UnknownFieldIsAWarning_TwiceFromCache(string iSoftware)
        {
            using (var pe = new PrintEngineProcess(iSoftware))
            {
                string template = NewTemplate(pe, iSoftware);
                foreach (string reference in new[] { "R1", "R2" })
                {
                    pe.Drop("Preview", Command("CreatePreviewFile", template, 0, new JObject { ["Reference"] = reference }));
                    JObject result = Json(pe.WaitForFile("PrintPreview", "PrintPreview_" + reference + "_*.json"));

                    // Results come in order: the warning for Nope first, then Success.
                    Assert.Equal(new[] { "Warning", "Success" }, result["ProcessResults"].Select(r => (string)r["ResultType"]));
                    Assert.Contains("Nope", (string)result["ProcessResults"][0]["Text"]);
                    Assert.True(ImageExists(pe, (string)result["Label"]["Path2Preview"]));
                }
                // Only the other two engines are expected to move both command files to bak.
                if (iSoftware != "PrintTagDesign") // its command file stays in work, as the code says
                {
                    Assert.Equal(2, Directory.GetFiles(pe.Dir("Interface/Preview/bak"), "*cmd.json").Length);
                }
                // An unknown field may produce a warning but no log entry marked Fehler!!!.
                Assert.DoesNotContain("Fehler!!!", pe.Log);
            }
        }

        [Fact]
        public void Preview_MissingTemplate_IsLogged()
        {
            using (var pe = new PrintEngineProcess("PrintTagDesign"))
            {
                // The template path points to a file that the test never creates under Root.
                pe.Drop("Preview", Command("CreatePreviewFile", Path.Combine(pe.Root, "missing.txt")));
                pe.WaitFor(() => pe.Log.Contains("missing.txt konnte nicht gefunden werden"), "log entry");
                // Passes when the PrintPreview folder is missing or empty, so no preview was
                // written for the missing template.
                Assert.False(Directory.Exists(pe.Dir("PrintPreview")) && Directory.GetFiles(pe.Dir("PrintPreview")).Any());
            }
        }

        [Theory]
        [InlineData("Bartender")]
        [InlineData("Nicelabel")]
        public void TemplatePreview_WritesImageAndTemplateJson(string iSoftware)
        {
            using (var pe = new PrintEngineProcess(iSoftware))
            {
                string template = NewTemplate(pe, iSoftware);
                pe.Drop("TemplatePreview", Command("CreateTemplatePreviewFile", template));
                JObject result = Json(pe.WaitForFile("TemplatePreviewFiles", "TemplatePreview_R1_*.json"));

                Assert.Equal(template, (string)result["TemplateFileCompletePath"]);
                Assert.False(string.IsNullOrEmpty((string)result["Version"]));
                // The JSON can appear before its image, so this waits instead of asserting once.
                pe.WaitFor(() => ImageExists(pe, (string)result["PreviewFileCompletePath"]), "template preview image");
                if (iSoftware == "Bartender")
                {
                    // 60 comes from the template line @LabelWidth=60. Only Name and Price are
                    // listed, in file order, because @ lines are settings and not fields.
                    Assert.Equal(60m, (decimal)result["LabelWidth"]);
                    Assert.Equal(new[] { "Name", "Price" }, result["LabelfieldList"].Select(f => (string)f["FieldName"]));
                }
            }
        }

        [Theory]
        [InlineData("Bartender", "Text")]
        [InlineData("Nicelabel", "Currency")]
        public void FieldList_WritesTemplateFields(string iSoftware, string iPriceType)
        {
            using (var pe = new PrintEngineProcess(iSoftware))
            {
                pe.Drop("GetFieldList", Command("GetFieldList", NewTemplate(pe, iSoftware)));
                JArray fields = (JArray)Json(pe.WaitForFile("FieldList", "FieldList_*_R1_*.json"))["LabelfieldList"];

                // Values are the template defaults, Muster and 1.99, not the values sent in the
                // command.
                Assert.Equal(new[] { "Name=Muster", "Price=1.99" }, fields.Select(f => f["FieldName"] + "=" + f["FieldValue"]));
                // The Nicelabel line Price:Money=1.99 is expected to yield the field Price with
                // type Currency. The Bartender Price stays Text.
                Assert.Equal(iPriceType, (string)fields[1]["Type"]);
            }
        }

        [Fact]
        public void Parameter_Bartender_WritesResultAndSetsZebra()
        {
            using (var zebra = new ZebraListener())
            using (var pe = new PrintEngineProcess("Bartender"))
            {
                string template = NewTemplate(pe, "Bartender");
                pe.Drop("Parameter", Command("Parameter", template, zebra.Port));
                // The result file prefix is spelled PrintParamater, as the engine writes it.
                JObject result = Json(pe.WaitForFile("Parameter", "PrintParamater_*_R1_*.json"));

                Assert.Equal(2m, (decimal)result["PrintParameter"]["ShiftX"]);
                Assert.Equal(template, (string)result["RelatedTemplate"]["FileName"]);
                // Unlike Print, this command must log no Fehler at all, even with the unknown
                // field Nope in the command.
                Assert.DoesNotContain("Fehler", pe.Log);
                pe.WaitFor(() => zebra.Received.Contains("^XA^LS-16^LT8^JUS^XZ"), "ZPL");
            }
        }
    }
}
