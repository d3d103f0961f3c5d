using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Input;

namespace Updater_JalteNixConnect.ViewModel.Commands
{
    public class UpdateJalteNixConnectCommand : ICommand
    {
        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            // The command can always run, and CanExecuteChanged is never raised here.
            return true;
        }
        public MainVM ViewModel { get; set; }

        public UpdateJalteNixConnectCommand(MainVM viewModel)
        {
            ViewModel = viewModel;
        }

        public void Execute(object parameter)
        {
            // A null or empty URL skips the worker entirely and only sets a status that HasError
            // reports as true.
            if (!string.IsNullOrEmpty(ViewModel.DownloadURL))
            {
                BackgroundWorker worker = new BackgroundWorker();
                // This must be set before RunWorkerAsync, because ReportProgress inside DoWork
                // throws InvalidOperationException when progress reporting is off.
                worker.WorkerReportsProgress = true;
                worker.DoWork += new DoWorkEventHandler(worker_DoWork);
                worker.ProgressChanged += new ProgressChangedEventHandler(worker_ProgressChanged);
                worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
                worker.RunWorkerAsync();
            }
            else
            {
                ViewModel.UpdateStatus = UpdateStatusEnum.DownloadURLMissing;
            }
        }

        /// <summary>
        /// This is an exact, case-sensitive match against Process.ProcessName, which has no file
        /// extension (for example "JalteNixConnect", not "JalteNixConnect.exe"), and it returns on
        /// the first match.
        /// </summary>
        public bool IsProcessOpen(string name)
        {
            Process[] processes = Process.GetProcesses();                  //где name - имя искомого процесса (например notepad++)
            foreach (Process clsProcess in processes)                       //перебираем список запущенных процессов
            {
                if (clsProcess.ProcessName == name)
                {
                    return true;
                }
            }
            return false;
        }
        void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            ViewModel.UpdateStatus = UpdateStatusEnum.UpdateStarted;
            (sender as BackgroundWorker).ReportProgress(25);

            int result = 0;
            string updatePath = Path.Combine(Environment.CurrentDirectory, "system", "update");

            string newExecutable = Path.Combine(updatePath, "JalteNixConnect.exe");

            string executablePath = Environment.CurrentDirectory + @"//JalteNixConnect.exe";
            // if path not exists
            if (!Directory.Exists(updatePath))
            {
                Directory.CreateDirectory(updatePath);
            }
            using (var client = new WebClient())
            {
                try
                {
                    ViewModel.UpdateStatus = UpdateStatusEnum.DownloadStarted;
                    // The synchronous download overwrites any file already at newExecutable, and
                    // any exception is mapped to ErrorDownloadUpdate so that the HasError check
                    // below is true.
                    client.DownloadFile(ViewModel.DownloadURL, newExecutable);

                    (sender as BackgroundWorker).ReportProgress(50);
                }
                catch (Exception ex)
                {
                    ViewModel.UpdateStatus = UpdateStatusEnum.ErrorDownloadUpdate;
                }

            }
            // HasError reads the status just written, so after a failed download it is
            // ErrorDownloadUpdate and the copy and restart are skipped.
            if (!ViewModel.HasError)
            {
                try
                {
                    ViewModel.UpdateStatus = UpdateStatusEnum.UpdateinProcess;
                    // With overwrite true, an existing target is replaced, and any exception from
                    // the copy becomes ErrorCopyUpdate.
                    File.Copy(newExecutable, executablePath, true);
                    (sender as BackgroundWorker).ReportProgress(75);
                }
                catch (Exception ex)
                {
                    ViewModel.UpdateStatus = UpdateStatusEnum.ErrorCopyUpdate;
                }
                if (!ViewModel.HasError)
                {
                    ViewModel.UpdateStatus = UpdateStatusEnum.UpdateFinished;
                    (sender as BackgroundWorker).ReportProgress(100);
                    // The one-second pause leaves the finished status and full bar visible before
                    // Environment.Exit ends the process, so worker_RunWorkerCompleted is not
                    // reached on success.
                    Thread.Sleep(1000);
                    Process proc = new Process();
                    proc.StartInfo.FileName = executablePath;
                    proc.Start();
                    Environment.Exit(0);
                }
            }
            // This is reached only on an error path, and result is still 0.
            e.Result = result;
        }

        void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // BackgroundWorker raises this on the synchronization context of the thread that
            // called RunWorkerAsync, which is what allows the WPF control to be set here.
            ViewModel.MainWindow.pbCalculationProgress.Value = (double)e.ProgressPercentage;
        }

        void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {                        
            // e.Error holds exceptions that DoWork did not catch, such as from creating the update
            // folder, and all of them are labelled ErrorCopyUpdate; without an error, any status
            // that HasError does not flag is replaced by UpdateFinished.
            if (e.Error != null)
            {
                ViewModel.UpdateStatus = UpdateStatusEnum.ErrorCopyUpdate;
            }
            else if (!ViewModel.HasError)
            {
                ViewModel.UpdateStatus = UpdateStatusEnum.UpdateFinished;
            }
        }
    }
}
