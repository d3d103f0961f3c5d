/*
 * Code-behind of the updater's window; it only loads the XAML layout.
 */
using System.Windows;

namespace Updater_JalteNixConnect
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
