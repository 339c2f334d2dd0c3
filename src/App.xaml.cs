/*
 * Sets process-wide network and tooltip settings when constructed, then reacts to network
 * connectivity changes and runs the splash sequence at startup. When a network appears and the app
 * is not in demo mode, it dims the main view, asks the user whether to connect to the HPC unit,
 * and restores the view. When the network drops while the unit is connected, it disconnects and
 * reports the loss, with a separate flash-error dialog if a flash was in progress. All UI work
 * from the connectivity event goes through the application dispatcher, and any exception in the
 * constructor or startup is swallowed.
 */
using GalaSoft.MvvmLight.Ioc;
using System;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using CommonServiceLocator;
using LANVETEC.Common.Constant;
using LANVETEC.ViewModel;
using LANVETEC.Service;
using Plugin.Connectivity;
using LANVETEC.View.Popups;

namespace LANVETEC
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
            try
            {
                // Replaces the protocol set for outgoing ServicePointManager connections with TLS
                // 1.0, 1.1 and 1.2.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                // Overriding on the DependencyObject base applies to every element, so tooltips
                // stay open for Int32.MaxValue milliseconds instead of closing after the default
                // delay.
                ToolTipService.ShowDurationProperty.OverrideMetadata(
                typeof(DependencyObject), new FrameworkPropertyMetadata(Int32.MaxValue));

                Plugin.Connectivity.CrossConnectivity.Current.ConnectivityChanged += Current_ConnectivityChanged;
            }
            catch (Exception)
            {
            }
        }
        
        private void Current_ConnectivityChanged(object sender, Plugin.Connectivity.Abstractions.ConnectivityChangedEventArgs e)
        {
            // Only demo mode is excluded here, so the prompt also appears when the status is
            // already CONNECTED.
            if (e.IsConnected && ConnectionHandler.Instance.ConnectStatus != ConnectionStatus.DEMOMODE)
            {
                // Invoke blocks the event's thread until the modal prompt below is answered and
                // the opacity is restored.
                Application.Current.Dispatcher.Invoke(() => {
                ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityMinimum();

                if(CustomMessageBox.Show("Your system is connected with Wi-Fi. Do you want to connect to the HPC unit now?", "", MessageBoxButton.YesNo, 125,16) == MessageBoxResult.Yes)
                    {
                        ServiceLocator.Current.GetInstance<MainPageViewModel>().ConnectToTargetFromConnectivityChanged();
                    }
                   
                // Runs whichever button was chosen, so the dimming from OpacityMinimum is always
                // undone.
                ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityMaximum();
                });
            }
            else
            {
                // A lost network is handled only while the unit is connected.
                if(!e.IsConnected && ConnectionHandler.Instance.ConnectStatus == ConnectionStatus.CONNECTED)
                {
                    Application.Current.Dispatcher.Invoke(() => {
                    ServiceLocator.Current.GetInstance<MainPageViewModel>().DisconnectFromUnit();
                    // The IsFlashing flag picks the message: a plain 5000 ms error strip normally,
                    // or a modal flash-error dialog during a flash.
                    if (!GlobalData.IsFlashing)
                    {
                        View.ReusableComponents.ErrorStrip.Show("Connection with the Heat Pump was lost. Please reestablish the connection with the Heat Pump.", 5000);
                    }
                    else
                    {
                        // Cleared before the dialog is shown, so the flag does not stay set while
                        // the user reads it.
                        GlobalData.IsFlashing = false;
                        new ErrorMessageBox("Flash Error", "Flash failed due to lost connection with Heat Pump. Please reestablish the connection with the Heat Pump and flash again.", "OK").ShowDialog();
                    }
                });

                }
            }
        }
        
        private void Current_ConnectivityTypeChanged(object sender, Plugin.Connectivity.Abstractions.ConnectivityTypeChangedEventArgs e)
        {
        }

        /// <summary>
        /// Task.Delay keeps the UI thread free while the splash shows for 3000 ms; the legal popup
        /// is requested before the splash window closes.
        /// </summary>
        public async void Application_Startup(object sender, StartupEventArgs e)
        {
            try
            {
                SplashScreenWindow.SplashScreen window = new SplashScreenWindow.SplashScreen();
                window.Show();
                await System.Threading.Tasks.Task.Delay(3000);
                
                ServiceLocator.Current.GetInstance<SplashScreenViewModel>().ShowLegalPopUp();
                window.Close();

            }
            catch (System.Exception)
            {
            }
        }
    }
}
