/*
 * Hosts the app's page frame, binds to the ConnectionHandler singleton, and on construction resets
 * the connect label and checks the connection if Wi-Fi is reported. Once loaded it navigates to
 * MainPage, and after every navigation it removes the back entry, so the frame keeps no back
 * history. It switches between an image background for MainPage and a solid colour for other
 * pages. On each resize it stores converted width and height values in UIConstants for other
 * views.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LANVETEC.ViewModel;
using System.Windows.Baml2006;
using System.Windows.Markup;
using LANVETEC.Common.Constant;
using LANVETEC.Helpers.Convertors;
using System.Windows.Navigation;
using CommonServiceLocator;

namespace LANVETEC
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private PercentageConverter converter;
        private MainPageViewModel _mainViewModel { get; set; }
        public MainWindow()
        {
            InitializeComponent();
            // The window binds to the connection handler rather than to MainPageViewModel.
            DataContext = ConnectionHandler.Instance;
            // ConnectionCheck is async void, so the constructor continues as soon as the check
            // reaches its first await.
            ConnectionCheck();
            MainFrame.NavigationService.Navigated += NavigationService_Navigated;
        }
        private void NavigationService_Navigated(object sender, NavigationEventArgs e)
        {
            MainFrame.NavigationService.RemoveBackEntry();
        }
        private async void ConnectionCheck()
        {
            // Resolved only once; later calls reuse the cached view model.
            _mainViewModel = _mainViewModel ?? ServiceLocator
                             .Current.GetInstance<MainPageViewModel>();
            _mainViewModel.ConnectUnitText = "Connect To Unit";
            if (Service.WifiConnectionService.Instance.WifiConnectionStatus)
            {
                await ConnectionHandler.Instance.CheckConnection();
            }
        }
        private void MainWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
           
            MainFrame.NavigationService.Navigate(new View.MainPage());
        }
       
        private void MainFrame_OnContentRendered(object sender, EventArgs e)
        {
            var frameSender = (Frame)sender;
            // Relies on the default ToString of the page, which returns its full type name.
            string name = frameSender?.Content.ToString();
            if (name== "LANVETEC.View.MainPage")
            {
                Background = new System.Windows.Media.ImageBrush
                {
                    ImageSource = new System.Windows.Media.Imaging.BitmapImage(
                        new Uri(BaseUriHelper.GetBaseUri(this),
                            @"/Resources/Images/bg.png"))
                };
                Cursor = Cursors.Arrow;
            }
            else
            {
                // Every page other than MainPage gets a flat light-grey brush.
                Background = (System.Windows.Media.Brush)new System.Windows.Media.BrushConverter().ConvertFrom("#F2F2F3");
            }
        }

        private void MainFrame_FragmentNavigation(object sender, FragmentNavigationEventArgs e)
        {
           
        }

        /// <summary>
        /// Window_SizeChanged : the method is used to change the proportion of the width and height
        /// as per the application window size.
        /// </summary>
        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                converter = converter ?? new PercentageConverter();
                // Passes the new size with parameter 0.7 through PercentageConverter; on any
                // exception both UIConstants values keep their previous results.
                UIConstants.AppCurrentWindowWidth = Convert.ToDouble(converter.Convert(
                    e.NewSize.Width, typeof(Window),
                    0.7, null));
                UIConstants.AppCurrentWindowHeight = Convert.ToDouble(converter.Convert(
                    e.NewSize.Height, typeof(Window),
                    0.7, null));
            }
            catch(Exception)
            {
            }
        }
    }
}
