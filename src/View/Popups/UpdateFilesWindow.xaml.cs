/*
 * Shows a window at two-thirds of the app's current window size. Pressing the left button on the
 * image and clicking the blue button both close it. Each then sets the same three properties to 1,
 * two of them on the connection handler.
 */
using System.Windows;
using System.Windows.Input;
using CommonServiceLocator;
using LANVETEC.Common.Constant;
using LANVETEC.ViewModel;

namespace LANVETEC.View.Popups
{
    /// <summary>
    /// Interaction logic for UpdateFilesWindow.xaml
    /// </summary>
    public partial class UpdateFilesWindow : Window
    {

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public UpdateFilesWindow()
        {
            InitializeComponent();
            // Both axes are scaled by the same factor, so the aspect ratio is kept. For example, a
            // stored height of 900 gives 600.
            Width = UIConstants.AppCurrentWindowWidth / 1.5;
            Height = UIConstants.AppCurrentWindowHeight / 1.5;
        }
        #endregion

        #region Methods
        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Closing Popup
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Each property is fetched from the service locator on its own, and the assignments
            // run after the window has closed.
            Close();
            ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1;
            ServiceLocator.Current.GetInstance<ConnectionHandler>().FrameOpacity = 1;
            ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1;
          
        }

        /// <summary>
        /// Closing Popup
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void  BlueBtn_Click(object sender, RoutedEventArgs e)
        {
            // This mirrors the image handler exactly, so any change belongs in both.
            Close();
            ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1;
            ServiceLocator.Current.GetInstance<ConnectionHandler>().FrameOpacity = 1;
            ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1;
        }
        #endregion
    }

}
