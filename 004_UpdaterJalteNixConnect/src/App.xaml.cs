/*
 * Builds MainWindow and its MainVM, fills the view model from "Name=value" command-line arguments,
 * records whether a TableCode process is open, then binds and shows the window. With
 * Autostart=true the update command runs at once, after the window is shown.
 */
using System.Windows;
using Updater_JalteNixConnect.ViewModel;

namespace Updater_JalteNixConnect
{
    public partial class App : Application
    {
        // JalteNixConnect starts the updater in its own folder:
        // DownloadURL=<url> JalteNixConnectVersion=<version> Autostart=true
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            MainWindow window = new MainWindow();
            MainVM vm = new MainVM(window);
            foreach (string item in e.Args)
            {
                // Each Substring length equals its prefix length, so "Autostart=True" leaves
                // "True", which lowercases to "true". Arguments with no known prefix are skipped,
                // and a repeated one overwrites the earlier value.
                if (item.StartsWith("DownloadURL="))
                    vm.DownloadURL = item.Substring(12);
                else if (item.StartsWith("JalteNixConnectVersion="))
                    vm.JalteNixConnectVersion = item.Substring(23);
                else if (item.StartsWith("Autostart="))
                    vm.Autostart = item.Substring(10).ToLower() == "true";
            }
            vm.TableCodeIsRunning = vm.UpdateJalteNixConnect.IsProcessOpen("TableCode");
            window.DataContext = vm;
            window.Show();
            if (vm.Autostart)
                vm.UpdateJalteNixConnect.Execute(null);
        }
    }
}
