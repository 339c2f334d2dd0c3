/*
 * Holds an empty main view model and the view model behind an app-information view. It reports
 * version, release and last-update-check values, which switch to placeholders in demo mode. Its
 * UpdateCheck command runs UpdateCustomMessageBox, which dims shared page elements and then either
 * opens the update web page and records the check time, or shows a prompt that can disconnect and
 * relabel the mode. Connection state comes from ConnectionHandler.Instance and the shared view
 * models from the service locator, so both must be set up before the command runs.
 */
using GalaSoft.MvvmLight;
using System;
using System.Windows;
using LANVETEC.Common.Constant;
using LANVETEC.View;
using CommonServiceLocator;
using LANVETEC.Helpers;
using System.Threading.Tasks;
using System.Diagnostics;
using Plugin.Connectivity;
using System.Runtime.Remoting.Contexts;
using LANVETEC.View.Popups;

namespace LANVETEC.ViewModel
{
    /// <summary>
    /// Adds no members beyond what ViewModelBase supplies.
    /// </summary>
    public class MainViewModel : ViewModelBase
    {
        public MainViewModel()
        {

        }
    }

    public class AppInformationViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing storage for the UpdateCheck wrapper, assigned in the constructor.
        /// </summary>
        public RelayCommand _UpdateCheck { get; private set; }
        public string AppVersion
        {
            get
            {
                // Demo mode reports the demo version constant instead of the regular one.
                if (ConnectionHandler.Instance.ConnectStatus == ConnectionStatus.DEMOMODE)
                {
                    return AppDataConstants.DEMO_APPVERSION;
                }
                else { return AppDataConstants.APPVERSION; }
            }

        } 

        public string ReleaseDate
        {
            get {

                // Demo mode shows a date-format placeholder in place of the release date.
                if (ConnectionHandler.Instance.ConnectStatus == ConnectionStatus.DEMOMODE)
                {
                    return "MM/DD/YYYY";
                }
                else
                {
                    return "04/01/2019";
                }

             }
        }

        
        /// <summary>
        /// Initialised by blocking on the async helper while the view model is constructed; the
        /// getter below never reads this field.
        /// </summary>
        private string _lastupdateCheckdate = AppHelper.GetLastUpdateCheck().Result;
        public string LastUpdateCheckDate
        {
            get
            {
                if (ConnectionHandler.Instance.ConnectStatus == ConnectionStatus.DEMOMODE)
                {
                    return "MM/DD/YYYY";
                }
                else
                {
                    // Each read blocks on the helper again, so the view shows whatever the helper
                    // has stored rather than the field written by the setter.
                    return AppHelper.GetLastUpdateCheck().Result;
                }

            }
            set
            {
                // Storing a value raises a change notification, which makes bindings call the
                // getter and reload the saved date.
                _lastupdateCheckdate = value;
                RaisePropertyChanged("LastUpdateCheckDate");
            }
        }
        public double _CheckForUpdateOpacity { get; private set; }

        public double CheckForUpdateOpacity
        {
            get { return _CheckForUpdateOpacity; }

            set
            {
                _CheckForUpdateOpacity = value;
                this.RaisePropertyChanged();
            }
        }
        public bool _checKForAppUpdate { get; private set; }

        public bool ChecKForAppUpdate
        {
            get { return _checKForAppUpdate; }

            set
            {
                _checKForAppUpdate = value;
                this.RaisePropertyChanged();
            }
        }
        public double _CheckForUpdateAppButtonOpacity { get; private set; }

        public double CheckForUpdateAppButtonOpacity
        {
            get { return _CheckForUpdateAppButtonOpacity; }

            set
            {
                _CheckForUpdateAppButtonOpacity = value;
                this.RaisePropertyChanged();
            }
        }

        public RelayCommand UpdateCheck { get => _UpdateCheck; set => _UpdateCheck = value; }

        public AppInformationViewModel()
        {
            // The app-update button starts half transparent, while the update-check control starts
            // fully opaque.
            CheckForUpdateAppButtonOpacity = 0.5;
            CheckForUpdateOpacity = 1;
            UpdateCheck = new RelayCommand(UpdateCustomMessageBox);
        }

        /// <summary>
        /// Declared async void, so callers cannot await it and no exception reaches them; the empty
        /// catch absorbs them. The three shared elements are dimmed to 0.3 first. The finally block
        /// restores them to 1 on every path, including the early returns and after the awaited save
        /// completes.
        /// </summary>
        public async void UpdateCustomMessageBox(object obj)
        {
            try
            {


                ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 0.3;
                ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 0.3;
                ServiceLocator.Current.GetInstance<ConnectionHandler>().FrameOpacity = 0.3;

                // A connected device blocks the update check. Answering Yes disconnects and
                // relabels the mode; either answer ends the method.
                if (ConnectionHandler.Instance.ConnectStatus == ConnectionStatus.CONNECTED)
                {
                    if (CustomMessageBox.Show(UIConstants.DeviceConnectedNotInternet, "", MessageBoxButton.YesNo, 200, 16) == MessageBoxResult.Yes)
                    {
                        ServiceLocator.Current.GetInstance<ConnectionHandler>().Disconnect();
                        ServiceLocator.Current.GetInstance<MainPageViewModel>().ModeName = "Demo Mode";
                    }
                    return;
                }

                // With no device and an internet connection, the update page opens through the
                // shell. The saved check time is then assigned through the setter so the view
                // refreshes.
                if (ConnectionHandler.Instance.ConnectStatus == ConnectionStatus.DISCONNECTED && CrossConnectivity.Current.IsConnected == true)
                {
                    Process.Start("https://hvac-tools.example/easystart/");
                    LastUpdateCheckDate = await AppHelper.SaveLastUpdateCheck();

                }


                else if (ConnectionHandler.Instance.ConnectStatus == ConnectionStatus.DISCONNECTED && CrossConnectivity.Current.IsConnected == false)
                {
                    // Without internet the update cannot go ahead, so the same
                    // disconnect-and-relabel prompt is offered before returning.
                    if (CustomMessageBox.Show(UIConstants.DeviceNotConnectedNotInternet, "", MessageBoxButton.YesNo, 150, 16) == MessageBoxResult.Yes)
                    {
                        ServiceLocator.Current.GetInstance<ConnectionHandler>().Disconnect();
                        ServiceLocator.Current.GetInstance<MainPageViewModel>().ModeName = "Demo Mode";
                    }
                        return;
                }
                else if (ConnectionHandler.Instance.ConnectStatus == ConnectionStatus.DEMOMODE)
                {
                    // In demo mode the prompt offers the same disconnect and relabel, then the
                    // method returns.
                    if (CustomMessageBox.Show(UIConstants.DemoModeNotInternet, "", MessageBoxButton.YesNo, 150, 16) == MessageBoxResult.Yes)
                    {
                        ServiceLocator.Current.GetInstance<ConnectionHandler>().Disconnect();
                        ServiceLocator.Current.GetInstance<MainPageViewModel>().ModeName = "Demo Mode";
                    }
                        return;
                }

                else if (ConnectionHandler.Instance.ConnectStatus == ConnectionStatus.DEMOMODE && CrossConnectivity.Current.IsConnected == true)
                {
                    Process.Start("https://hvac-tools.example/easystart/");
                    LastUpdateCheckDate = await AppHelper.SaveLastUpdateCheck();


                }
            }


            catch (Exception)
            {
            
                        
            }
            finally
            {
                ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1;
                ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1;
                ServiceLocator.Current.GetInstance<ConnectionHandler>().FrameOpacity = 1;
            }
          



        }
    }






}
