/*
 * Shows a dialog owned by the main window at two-thirds of the app's current window size. Its
 * button closes the dialog and then sets opacity values on three view models to 1.
 */
using System.Windows;
using CommonServiceLocator;
using LANVETEC.Common.Constant;
using LANVETEC.ViewModel;

namespace LANVETEC.View.Popups
{
    /// <summary>
    /// Interaction logic for ProgressPopUp.xaml
    /// </summary>
    public partial class ProgressPopUp : Window
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ProgressPopUp()
        {
            InitializeComponent();
            // Because the window is owned, it stays above the main window and minimizes with it.
            Owner = Application.Current.MainWindow;
            // Dividing by 1.5 gives two-thirds of the stored size. For example, a width of 1200
            // becomes 800.
            Width = UIConstants.AppCurrentWindowWidth / 1.5;
            Height = UIConstants.AppCurrentWindowHeight / 1.5;
        }

        /// <summary>
        /// Method to close this popup
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BlueBtn_Click(object sender, RoutedEventArgs e)
        {
            Close();
            ServiceLocator.Current.GetInstance<UnitInformationViewModel>().CheckForUpdateUnitFileListOpacity = 1;
            ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1;
            ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1;
        }
    }
}
