/*
 * Full-window browser popup that opens the given URI when constructed. It keeps its back button in
 * step with the browser's history.
 */
using System.Windows;
using System.Windows.Navigation;

namespace LANVETEC.View.ReusableComponents
{
    /// <summary>
    /// Interaction logic for WebBrowser.xaml
    /// </summary>
    public partial class WebBrowser : Window
    {
        public WebBrowser(string uri)
        {
            InitializeComponent();
            Width = Common.Constant.UIConstants.AppCurrentWindowWidth;
            Height = Common.Constant.UIConstants.AppCurrentWindowHeight;
            browser.Navigate(uri);
        }

        /// <summary>
        /// After each navigation, the back button becomes enabled, blue and fully opaque when there
        /// is a page to go back to. Otherwise it becomes disabled, gray and set to 0.3 opacity.
        /// </summary>
        void wbSample_Navigated(object sender, NavigationEventArgs e)
        {
            btnBack.IsEnabled = browser.CanGoBack;
            btnBack.Style = browser.CanGoBack ? (Style) Application.Current.FindResource("BlueFilledButton") : (Style) Application.Current.FindResource("GrayFilledButton");
            btnBack.Opacity = browser.CanGoBack ? 1 : 0.3;
        }

        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            browser.GoBack();
        }
    }
}
