/*
 * Shows a window sized to the app's current stored dimensions. The close image and the blue button
 * both close it and then set the same three view-model opacity properties to 1, so any change to
 * one handler belongs in the other as well.
 */
using System.Windows;
using System.Windows.Input;
using CommonServiceLocator;
using LANVETEC.Common.Constant;
using LANVETEC.ViewModel;

namespace LANVETEC.View.Popups
{
    /// <summary>
    /// Interaction logic for StoredConfigPopup.xaml
    /// </summary>
    public partial class StoredConfigPopup : Window
    {
        public StoredConfigPopup()
        {
            InitializeComponent();
            Width = UIConstants.AppCurrentWindowWidth;
            Height = UIConstants.AppCurrentWindowHeight;
        }

        /// <summary>
        /// Click Event for close
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The assignments after Close() still run, because closing the window does not leave
            // this method.
            Close();
            ServiceLocator.Current.GetInstance<ConfigureUnit>().OpacityDataConfigFile = 1;
            ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1;
            ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1;
        }

        /// <summary>
        /// Click Event for Closing the Popup
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BlueBtn_Click(object sender, RoutedEventArgs e)
        {
            // Runs the same sequence as the image handler above.
            Close();
            ServiceLocator.Current.GetInstance<ConfigureUnit>().OpacityDataConfigFile = 1;
            ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1;
            ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1;
        }
    }
}
