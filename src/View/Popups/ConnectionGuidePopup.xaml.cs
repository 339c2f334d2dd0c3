/*
 * Full-window guide popup sized to the app's current window dimensions. Clicking its image closes
 * it, then sets the main page, live monitor and breadcrumb opacities back to 1 and clears the
 * header text on instances obtained from the service locator.
 */
using LANVETEC.ViewModel;

using CommonServiceLocator;
using System.Windows;
using System.Windows.Input;

namespace LANVETEC.View.Popups
{
    /// <summary>
    /// Interaction logic for ConnectionGuidePopup.xaml
    /// </summary>
    public partial class ConnectionGuidePopup : Window
    {
        public ConnectionGuidePopup()
        {
            InitializeComponent();
            Width = Common.Constant.UIConstants.AppCurrentWindowWidth;
            Height = Common.Constant.UIConstants.AppCurrentWindowHeight;
        }


        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The window is closed before the view-model properties are reset, all within the same
            // click handler.
            Close();
            ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityMainPageFull = 1;
            ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1;
            ServiceLocator.Current.GetInstance<MainPageViewModel>().HeaderText = "";
            ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1;

        }
    }
}
