/*
 * Shows one document from the Resources\Documents folder under the process's working directory in
 * an embedded browser control. The constructor sizes the window from UIConstants, stores the file
 * name and picks a view model from the service locator by a text key. Window_Loaded then opens the
 * file. Navigating sends two fixed web addresses to local copies instead, and Navigated keeps the
 * back button in step with the browser history.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Navigation;
using LANVETEC.Common.Constant;
using LANVETEC.ViewModel;
using CommonServiceLocator;

namespace LANVETEC.View
{
    /// <summary>
    /// Interaction logic for PdfViewer.xaml
    /// </summary>
    public partial class PdfViewer
    {
        /// <summary>
        /// Read only in Window_Loaded, so it must be set before the window loads, as the
        /// constructor does.
        /// </summary>
        public string FileName;

        public PdfViewer(string filename, string viewmodel)
        {
            InitializeComponent();
            Width = UIConstants.AppCurrentWindowWidth;
            Height = UIConstants.AppCurrentWindowHeight;
            FileName = filename;
            SettingViewModel(viewmodel);
        }

        public void SettingViewModel(string viewmodel)
        {
            // A key matching no case, such as "Settings", leaves DataContext as it was.
            switch (viewmodel)
            {
                case "Legal":
                    DataContext = ServiceLocator.Current.GetInstance<LegalViewModel>();
                    break;
                case "Unit Information":
                    DataContext = ServiceLocator.Current.GetInstance<UnitInformationViewModel>();
                    break;
                case "SplashScreen":
                    DataContext = ServiceLocator.Current.GetInstance<SplashScreenViewModel>();
                    break;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            var currentDirectory = Directory.GetCurrentDirectory();
            currentDirectory += "\\Resources\\Documents\\" + FileName;
            dfWebViewer.Navigate("file:///" + currentDirectory);
        }

        private void Image_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Restores full opacity on three shared instances before closing; Button_Click repeats
            // the same three steps.
            ServiceLocator.Current.GetInstance<UnitInformationViewModel>().CheckForUpdateUnitOpacity = 1;
            ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1;
            ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1;
                
            this.Close();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            ServiceLocator.Current.GetInstance<UnitInformationViewModel>().CheckForUpdateUnitOpacity = 1;
            ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1;
            ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1;
            this.Close();
        }


        /// <summary>
        /// The two known policy links are cancelled and sent to local copies under the same
        /// Resources\Documents folder. Any other address is left to load as requested.
        /// </summary>
        private void dfWebViewer_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            
            var geturl = e.Uri.ToString();
            var dir = Directory.GetCurrentDirectory();
            if (geturl == "http://www.ixdalin.example/media/com/sustainability/issues/corporate_leadership/Basic_principles_of_social_responsibilities.pdf")
            {
                                 
                var principles = dir + "\\Resources\\Documents\\ixdalin_principles.pdf";
                // Cancelling stops the remote request. The new Navigate raises this event again
                // with a file URI that matches neither address, so it does not loop.
                e.Cancel = true;
                dfWebViewer.Navigate("file:///" + principles);
            }

            // No URL can equal both addresses, so at most one branch runs.
            if (geturl == "http://www.ixdalin.example/media/en/com/sustainability/download_and_order_1/basic_principles_of_social_responsibilities_en.pdf")
            {
                var responsibility = dir + "\\Resources\\Documents\\ixdalin_responsibilities.pdf";
                e.Cancel = true;
                dfWebViewer.Navigate("file:///" + responsibility);
            }
        }

        private void btnBack_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Navigated disables this button when there is no history, and a disabled button
            // raises no Click.
            dfWebViewer.GoBack();


        }

        private void dfWebViewer_Navigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            // On the first document CanGoBack is false, so the button is disabled, gray and 0.3
            // opaque.
            btnBack.IsEnabled = dfWebViewer.CanGoBack;
            btnBack.Style = dfWebViewer.CanGoBack ?
                (Style)System.Windows.Application.Current.FindResource("BlueFilledButton")
                : (Style)System.Windows.Application.Current.FindResource("GrayFilledButton");
            btnBack.Opacity = dfWebViewer.CanGoBack ? 1 : 0.3;
        }
    }
}
