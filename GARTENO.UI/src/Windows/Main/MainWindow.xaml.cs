using System.ComponentModel;
using System.Windows;

namespace GARTENO.UI.Windows.Main
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private MainWindowViewModel ViewModel => DataContext as MainWindowViewModel;

        /// <summary>
        /// Closing goes through the unsaved-changes check first: the view model asks, and its
        /// ExitApplication handler closes the window again once the exit is accepted.
        /// </summary>
        private void MainWindow_Closing(object sender, CancelEventArgs e)
        {
            if (ViewModel.ExitAccepted)
                return;

            e.Cancel = true;
            ViewModel.RequestExit();
        }
    }
}
