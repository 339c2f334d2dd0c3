using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using LANVETEC.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using System.Windows.Threading;

namespace LANVETEC.View.Popups
{
    /// <summary>
    /// Interaction logic for ZoomInWindow.xaml
    /// </summary>
    public partial class ZoomInWindow : Window
    {
        public ZoomInWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Handles the mouse down event on the zoom icon.
        /// Closes the window and restores the full opacity of the live monitor and the breadcrumb.
        /// </summary>
        private void ZoomInIcon_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The handler keeps running after Close, so the resets below still apply.
            this.Close();
            // Both MainPageViewModel and HPCDataTransfer hold a live monitor opacity, so each is
            // reset to 1; resetting only one leaves part of the screen dimmed.
            CommonServiceLocator.ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1;
            CommonServiceLocator.ServiceLocator.Current.GetInstance<HPCDataTransfer>().OpacityLiveMoitor = 1;
            // The breadcrumb opacity is separate and is restored on its own.
            CommonServiceLocator.ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1;
        }
    }
}
