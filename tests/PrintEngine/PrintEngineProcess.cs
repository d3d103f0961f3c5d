using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace Tests.PrintEngine
{
    /// <summary>
    /// PrintEngine.exe started under Mono (MONO_IOMAP=all, so its backslash paths become folders)
    /// with a fresh BaseDirectory, waited for until its Startup file is written; the runtime is
    /// static and Main never returns, so each test gets its own process. Disposing kills it and
    /// deletes the folder.
    /// </summary>
    public sealed class PrintEngineProcess : IDisposable
    {
        public string Root { get; } = Path.Combine(Path.GetTempPath(), "pe_" + Guid.NewGuid().ToString("N"));
        public string Base => Path.Combine(Root, "base");
        public Process Process { get; }
        private readonly StringBuilder _output = new StringBuilder();

        public PrintEngineProcess(string iSoftware, Action<PrintEngineProcess> iBeforeStart = null, bool iWaitForStart = true)
        {
            Directory.CreateDirectory(Base);
            iBeforeStart?.Invoke(this);
            string tmpExe = typeof(global::PrintEngine.Model.PrintEngineRuntime).Assembly.Location;
            var tmpInfo = new ProcessStartInfo("mono", $"\"{tmpExe}\" BaseDirectory={Base} ClientCode=T Software={iSoftware}")
            {
                WorkingDirectory = Root, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true,
            };
            tmpInfo.EnvironmentVariables["MONO_IOMAP"] = "all";
            tmpInfo.EnvironmentVariables["BARTENDER_PRINT_DIR"] = Directory.CreateDirectory(Dir("printed")).FullName;
            Process = Process.Start(tmpInfo);
            Process.OutputDataReceived += (s, e) => { lock (_output) _output.AppendLine(e.Data); };
            Process.ErrorDataReceived += (s, e) => { lock (_output) _output.AppendLine(e.Data); };
            Process.BeginOutputReadLine();
            Process.BeginErrorReadLine();
            try
            {
                if (iWaitForStart) WaitForFile("Start", "Startup_*.json");
            }
            catch (TimeoutException)
            {
                Dispose();
                throw;
            }
        }

        public string Output { get { lock (_output) return _output.ToString(); } }

        public string Dir(string iRelative) => Path.Combine(Base, iRelative);

        /// <summary>Writes a template file under Root/tpl (not the working folder) and returns its path.</summary>
        public string Template(string iName, string iContent)
        {
            string tmpPath = Path.Combine(Directory.CreateDirectory(Path.Combine(Root, "tpl")).FullName, iName);
            File.WriteAllText(tmpPath, iContent);
            return tmpPath;
        }

        /// <summary>Drops a command file into the interface folder at once (moved in whole).</summary>
        public void Drop(string iCommand, string iJson)
        {
            string tmpTemp = Path.Combine(Root, Guid.NewGuid().ToString("N"));
            File.WriteAllText(tmpTemp, iJson);
            File.Move(tmpTemp, Path.Combine(Directory.CreateDirectory(Dir("Interface/" + iCommand)).FullName, "cmd.json"));
        }

        public string Log => File.ReadAllText(Path.Combine(Dir("LogFiles"), DateTime.Now.ToString("dd-MM-yyyy") + ".log"));

        /// <summary>Waits (up to 60 s) for a file matching the pattern in the folder under Base.</summary>
        public string WaitForFile(string iRelative, string iPattern)
        {
            string tmpFound = null;
            WaitFor(() => Directory.Exists(Dir(iRelative)) && (tmpFound = Directory.GetFiles(Dir(iRelative), iPattern).FirstOrDefault()) != null,
                    iRelative + "/" + iPattern);
            return tmpFound;
        }

        public void WaitFor(Func<bool> iCondition, string iWhat)
        {
            for (int i = 0; i < 600 && !iCondition(); i++)
            {
                Thread.Sleep(100);
            }
            if (!iCondition())
            {
                throw new TimeoutException("Not seen: " + iWhat + Environment.NewLine + Output);
            }
        }

        public void Dispose()
        {
            try { if (!Process.HasExited) Process.Kill(); Process.WaitForExit(10000); } catch (InvalidOperationException) { }
            try { Directory.Delete(Root, true); } catch (IOException) { }
        }
    }
}
