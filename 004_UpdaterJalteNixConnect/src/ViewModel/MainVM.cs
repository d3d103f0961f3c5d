/*
 * A WPF view model holds the updater's state and turns it into bound texts, colours and
 * visibilities. The update status is stored as the enum's name in a string and parsed back on
 * every read, and each property derived from it (HasError, UpdateStatusText,
 * UpdateStatusTextColor, IsProcessBarVisible) switches on that parsed value. Setters raise
 * PropertyChanged for the dependent display properties rather than only for themselves, so the
 * view refreshes the derived texts. The constructor links UpdateJalteNixConnectCommand back to
 * this instance, and the command reads DownloadURL and writes UpdateStatus from its worker thread.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Updater_JalteNixConnect.ViewModel.Commands;

namespace Updater_JalteNixConnect.ViewModel
{
    public class MainVM : INotifyPropertyChanged
    {
        /// <summary>
        /// This holds the enum name, such as "UpdateFinished", and stays null until the first set,
        /// which UpdateStatus reads as undefined.
        /// </summary>
        private string _UpdateStatus;

        private bool _TableCodeIsRunning;

        private string _DownloadURL;

        private bool _Autostart;

        private string _JalteNixConnectVersion;



        /// <summary>
        /// The command is created before MainWindow is assigned; it keeps this instance and reads
        /// MainWindow only when progress is reported.
        /// </summary>
        public MainVM(MainWindow mainWindow)
        {
            UpdateJalteNixConnect = new UpdateJalteNixConnectCommand(this);
            MainWindow = mainWindow;
        }

        public UpdateJalteNixConnectCommand UpdateJalteNixConnect { get; set; }

        public MainWindow MainWindow { get; set; }

        public bool TableCodeIsRunning
        {
            get
            {
                return _TableCodeIsRunning;
            }
            set
            {
                _TableCodeIsRunning = value;
                // Only the text is announced, not TableCodeIsRunning itself: true turns the text
                // into the warning, and false makes it empty.
                NotifyPropertyChanged("TableCodeIsRunningText");
            }
        }

        public string DownloadURL
        {
            get
            {
                return _DownloadURL;
            }
            set
            {
                _DownloadURL = value;
                NotifyPropertyChanged("DownloadURL");
            }
        }

        public string TableCodeIsRunningText
        {
            get
            {
                if (TableCodeIsRunning)
                    return "TableCode darf nicht laufen! Bitte Programm schließen";
                return "";
            }
        }

        public bool Autostart
        {
            get
            {
                return _Autostart;
            }
            set
            {
                _Autostart = value;
                // Autostart drives two bound values, so a true value shows the notice text and
                // hides the update button together.
                NotifyPropertyChanged(nameof(AutostartText));
                NotifyPropertyChanged(nameof(IsUpdateButtonVisible));
            }
        }

        public string AutostartText
        {
            get
            {
                if (Autostart)
                    return "Update startet automatisch";
                return "";
            }
        }
        /// <summary>
        /// Every listed status shows the bar, while undefined and DownloadURLMissing (which is not
        /// listed) fall to Hidden, so a missing URL leaves the bar hidden.
        /// </summary>
        public Visibility IsProcessBarVisible
        {
            get
            {
                switch (UpdateStatus)
                {
                    case UpdateStatusEnum.UpdateStarted:
                        return Visibility.Visible;
                    case UpdateStatusEnum.DownloadStarted:
                        return Visibility.Visible;
                    case UpdateStatusEnum.UpdateinProcess:
                        return Visibility.Visible;
                    case UpdateStatusEnum.UpdateFinished:
                        return Visibility.Visible;
                    case UpdateStatusEnum.ErrorDownloadUpdate:
                        return Visibility.Visible;
                    case UpdateStatusEnum.ErrorCopyUpdate:
                        return Visibility.Visible;
                    case UpdateStatusEnum.undefined:
                        return Visibility.Hidden;
                    default:
                        return Visibility.Hidden;
                }
            }
        }

        public Visibility IsUpdateButtonVisible
        {
            get
            {
                if (Autostart)
                    return Visibility.Hidden;
                return Visibility.Visible;
            }
        }

        public string JalteNixConnectVersion
        {
            get
            {
                return _JalteNixConnectVersion;
            }
            // The setter raises no PropertyChanged, either for itself or for DoUpdateLabel, which
            // concatenates it; a null version gives "Update durchführen(version:)".
            set
            {
                _JalteNixConnectVersion = value;
            }
        }

        public string DoUpdateLabel
        {
            get
            {
                return "Update durchführen(version:" + JalteNixConnectVersion + ")";
            }
        }

        /// <summary>
        /// Only DownloadURLMissing, ErrorDownloadUpdate and ErrorCopyUpdate count as errors;
        /// DownloadStarted is not listed and falls to the default false, so a running download does
        /// not stop the command's later steps.
        /// </summary>
        public bool HasError
        {
            get
            {
                switch (UpdateStatus)
                {
                    case UpdateStatusEnum.DownloadURLMissing:
                        return true;
                    case UpdateStatusEnum.ErrorDownloadUpdate:
                        return true;
                    case UpdateStatusEnum.ErrorCopyUpdate:
                        return true;
                    case UpdateStatusEnum.UpdateStarted:
                        return false;
                    case UpdateStatusEnum.UpdateinProcess:
                        return false;
                    case UpdateStatusEnum.UpdateFinished:
                        return false;
                    case UpdateStatusEnum.undefined:
                        return false;
                    default:
                        return false;
                }
            }
        }

        public bool StartUpdate { get; set; }
        public UpdateStatusEnum UpdateStatus
        {
            get
            {
                UpdateStatusEnum result;
                // A null or unparsable backing string reads as undefined, so a new instance starts
                // in undefined without any explicit assignment.
                if (Enum.TryParse(_UpdateStatus, out result) == false)
                {
                    result = UpdateStatusEnum.undefined;
                }
                return result;
            }

            set
            {
                // For example, setting ErrorCopyUpdate stores "ErrorCopyUpdate" and the getter
                // parses it back. The three notifications cover the derived properties the view
                // binds to, while HasError and UpdateStatus themselves are not announced.
                _UpdateStatus = value.ToString();
                NotifyPropertyChanged("UpdateStatusText");
                NotifyPropertyChanged("UpdateStatusTextColor");
                NotifyPropertyChanged("IsProcessBarVisible");
            }
        }
        public string UpdateStatusTextColor
        {
            get
            {
                // DownloadURLMissing is not listed, so it falls to White just like undefined.
                switch (UpdateStatus)
                {
                    case UpdateStatusEnum.UpdateStarted:
                        return "Orange";
                    case UpdateStatusEnum.DownloadStarted:
                        return "Orange";
                    case UpdateStatusEnum.UpdateinProcess:
                        return "Orange";
                    case UpdateStatusEnum.UpdateFinished:
                        return "Green";
                    case UpdateStatusEnum.ErrorDownloadUpdate:
                        return "Red";
                    case UpdateStatusEnum.ErrorCopyUpdate:
                        return "Red";
                    case UpdateStatusEnum.undefined:
                        return "White";
                    default:
                        return "White";
                }
            }
        }
        public string UpdateStatusText
        {
            get
            {
                // A missing URL gets its own message here even though the colour and bar switches
                // ignore it; undefined gives an empty string, so nothing shows before the first
                // status.
                switch (UpdateStatus)
                {
                    case UpdateStatusEnum.DownloadURLMissing:
                        return "Download URL fehlt!";
                    case UpdateStatusEnum.UpdateStarted:
                        return "Update gestartet";
                    case UpdateStatusEnum.DownloadStarted:
                        return "Update wird heruntergeladen";
                    case UpdateStatusEnum.UpdateinProcess:
                        return "Update wird durchgeführt";
                    case UpdateStatusEnum.UpdateFinished:
                        return "Update abgeschlossen";
                    case UpdateStatusEnum.undefined:
                        return "";
                    case UpdateStatusEnum.ErrorCopyUpdate:
                        return "Fehler beim kopieren der Updatedatei";
                    case UpdateStatusEnum.ErrorDownloadUpdate:
                        return "Fehler beim download der Updatedatei";
                    default:
                        return "";
                }                
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The default empty name tells WPF bindings that all properties have changed; with no
        /// subscribers, nothing is raised.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName = "")
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
