using System.Windows;
using System.Windows.Input;
using CommonServiceLocator;
using LANVETEC.Common.Constant;
using LANVETEC.ViewModel;

namespace LANVETEC.View.Popups
{
    /// <summary>
    /// Interaction logic for ImportConfigFolder.xaml
    /// </summary>
    public partial class ImportConfigFolder : Window
    {
        /// <summary>
        /// Sized to match the current application window.
        /// </summary>
        public ImportConfigFolder()
        {
            InitializeComponent();
            Width = UIConstants.AppCurrentWindowWidth;
            Height = UIConstants.AppCurrentWindowHeight;
        }

        /// <summary>
        /// Checks the selected row again when the dialog regains focus.
        /// </summary>
        private void Window_Activated(object sender, System.EventArgs e)
        {
            ServiceLocator.Current.GetInstance<ConfigureUnit>().ActiveCommandFolder.Execute(null);
        }
        
        /// <summary>
        /// Closing the Popup
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The main screen is dimmed while this popup is open. Setting each opacity to 1 makes
            // it fully visible again once the popup closes.
            Close();
            ServiceLocator.Current.GetInstance<ConfigureUnit>().OpacityConfigureUnit = 1;
            ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1;
            ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1;
        }
    }
}
