/*
 * Backs the user guide screens. It holds a fixed list of nine guide pages, the selected page index
 * and item, and the IsUserGuideShowChecked flag persisted to the application properties file. It
 * also holds commands that close the guide, go back or return to the main page. Changing
 * UserGuideSelectedIndex sets SelectedItem from UserGuides. The show flags copy their value into
 * AppDataConstants and rewrite the whole properties string through ApplicationPropertiesSave. The
 * navigator arrives through the constructor; other view models are reached through the service
 * locator.
 */
using LANVETEC.Common.Constant;
using LANVETEC.Helpers;
using LANVETEC.Interface;
using LANVETEC.Model;
using LANVETEC.Service.FileOperation;
using GalaSoft.MvvmLight;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace LANVETEC.ViewModel
{
    public class UserGuideViewModel : BaseViewModel
    {

        public double _windowOpacity { get; private set; } = 1;
        public bool _isDonotShowVisible { get; private set; } = true;
        /// <summary>
        /// Setters that call RaisePropertyChanged(null) tell bindings that every property of this
        /// view model changed, not just this one.
        /// </summary>
        public double WindowOpacity
        {
            get { return _windowOpacity; }
            set
            {
                _windowOpacity = value;
                RaisePropertyChanged(null);
            }
        }
        public ObservableCollection<UserGuideItemModel> UserGuides { get; set; }
        public string UserGuideDescription => "Welcome to the Ixdalin EasyStart User Guide. This guide will provide a high level overview of the main functions of the app.";
        public bool IsDonotShowVisible
        {
            get { return _isDonotShowVisible; }
            set { _isDonotShowVisible = value; RaisePropertyChanged(null); }
        }
        /// <summary>
        /// Setting the index also replaces SelectedItem. The value must lie between 0 and 8 for the
        /// nine loaded pages, or ElementAt throws ArgumentOutOfRangeException.
        /// </summary>
        public int UserGuideSelectedIndex
        {
            get { return _userGuideSelectedIndex; }
            set
            {
                _userGuideSelectedIndex = value;
                // The index change is raised before SelectedItem is updated, so a listener
                // reacting to it still sees the previous item.
                RaisePropertyChanged("UserGuideSelectedIndex");
                GetSelectedItem(value);
            }
        }
        public RelayCommand UserGuideInformation { get; set; }
        /// <summary>
        /// Navigator injected by SimpleIoc, registered as IModernNavigator in
        /// ViewModelLocator.SetupNavigation.
        /// </summary>
        private readonly IModernNavigator _navigatorInstance;
        private RelayCommand _UserGuideEnd;

        public RelayCommand UserGuideEnd
        {
            get { return _UserGuideEnd; }
            set
            {
                _UserGuideEnd = value;
                RaisePropertyChanged("UserGuideEnd");
            }
        }
    
        /// <summary>
        /// Order matters: UserGuides must exist before LoadUserGuides fills it. Assigning
        /// IsUserGuideShowChecked runs its setter, so building this view model writes the
        /// properties file with the current AppDataConstants values.
        /// </summary>
        public UserGuideViewModel(IModernNavigator navigator)
        {
            _navigatorInstance = navigator;
            UserGuides = new ObservableCollection<UserGuideItemModel>();
            LoadUserGuides();
            IsUserGuideShowChecked = AppDataConstants.IsUserGuideShowProperty;
            UserGuideEnd = new RelayCommand(UserGuideEndFun);
        }
        private UserGuideItemModel _selectedItem;
        public UserGuideItemModel SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                RaisePropertyChanged("SelectedItem");
            }
        }

        /// <summary>
        /// Keeps AppDataConstants.IsUserGuideShowProperty equal to this flag and saves on every
        /// change. The save is not awaited, so the setter returns before the file is written.
        /// </summary>
        public bool IsUserGuideShowChecked
        {
            get { return _isUserGuideShowChecked; }
            set
            {
                _isUserGuideShowChecked = value;
                AppDataConstants.IsUserGuideShowProperty = IsUserGuideShowChecked;
                ApplicationPropertiesSave();
                RaisePropertyChanged(null);
                RaisePropertyChanged("IsUserGuideShowFirst");
            }
        }
        private bool _isUserGuideShow;

        /// <summary>
        /// Stores the flag that IsUserGuideShowFirst inverts. It then saves the properties using
        /// IsUserGuideShowChecked's value; the new flag itself is not written to AppDataConstants.
        /// </summary>
        public bool IsUserGuideShow
        {
            get { return _isUserGuideShow; }
            set
            {
                _isUserGuideShow = value;
                AppDataConstants.IsUserGuideShowProperty = IsUserGuideShowChecked;
                ApplicationPropertiesSave();
                RaisePropertyChanged(null);
                RaisePropertyChanged("IsUserGuideShowFirst");
            }
        }

        /// <summary>
        /// True clears IsUserGuideShow, which makes IsUserGuideShowFirst true and starts a save.
        /// Either value resets the index to 0, which reselects the first page.
        /// </summary>
        public bool IsUserGuideShowFromExtendedMenu
        {
            get { return _isUserGuideShowFromExtendedMenu; }
            set
            {
                _isUserGuideShowFromExtendedMenu = value;
                RaisePropertyChanged(null);
                if (value == true)
                {
                    IsUserGuideShow = false;
                }
                UserGuideSelectedIndex = 0;
              
            }
        }

        /// <summary>
        /// Inverse of IsUserGuideShow for binding. Setting it changes _isUserGuideShow directly, so
        /// unlike IsUserGuideShow it neither saves nor raises a change for every property.
        /// </summary>
        public bool IsUserGuideShowFirst
        {
            get
            {
                return !_isUserGuideShow;
            }
            set
            {
                _isUserGuideShow = !value;
                RaisePropertyChanged("IsUserGuideShowFirst");
            }
        }
        /// <summary>
        /// Same range rule as UserGuideSelectedIndex: ElementAt throws for an index outside the
        /// list.
        /// </summary>
        public void GetSelectedItem(int index)
        {
            SelectedItem = UserGuides.ElementAt(index);
        }
        private bool _isShowAgain;
        public bool IsShowAgain
        {
            get
            {
                return _isShowAgain;
            }
            set
            {
                _isShowAgain = value;
                RaisePropertyChanged("IsShowAgain");
            }
        }
        public int _userGuideSelectedIndex { get; private set; }
        /// <summary>
        /// Each read returns a new command. Running it sets IsUserGuideShow, which flips
        /// IsUserGuideShowFirst to false and saves the properties.
        /// </summary>
        public RelayCommand ContinueCommand
        {
            get
            {
                return new RelayCommand((obj) =>
                {
                    IsUserGuideShow = true;
                });
            }
        }
        /// <summary>
        /// Goes back by asking MainPageViewModel to navigate "Back", not through the injected
        /// navigator.
        /// </summary>
        public RelayCommand CloseCommand
        {
            get
            {
                return new RelayCommand((obj) =>
                {
                    GoToPreviousPage();
                });
            }
        }
        /// <summary>
        /// The command parameter must be the guide Window to close.
        /// </summary>
        public RelayCommand CloseUserGuidePopup
        {
            get
            {
                return new RelayCommand((obj) =>
                {
                    CloseUserGuidePopupWindow(obj);
                });
            }
        }

        private void CloseUserGuidePopupWindow(object obj)
        {
            // Any exception, for example a parameter that is not a Window, is caught and ignored.
            // Windows and opacities are then left as they were at that point.
            try
            {
                //if conditional to check the current screen(child) the application is viewing when the user accesses UserGuide
                if (Application.Current.MainWindow.GetType() != typeof(MainWindow))
                {
                    // A new MainWindow is created and shown before the guide closes, so a window
                    // stays open throughout. It then becomes Application.Current.MainWindow.
                    MainWindow main = new MainWindow();
                    main.Show();
                    ((Window)obj).Close();
                    Application.Current.MainWindow = main;
                    SplashScreenViewModel.isNavigatedToHome = true;
                }//if the control comes to the below section the current screen the user is viewing is main and  the main userguide window will be closed
                else
                {
                    ((Window)obj).Close();
                    // Returns the live monitor, breadcrumb and frame opacities to fully visible.
                    CommonServiceLocator.ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1;
                    CommonServiceLocator.ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1;
                    CommonServiceLocator.ServiceLocator.Current.GetInstance<ConnectionHandler>().FrameOpacity = 1;
                }
            }
            catch(Exception )
            {
              
            }
         
        }

        public bool _isUserGuideShowChecked { get; private set; }
        public bool _isUserGuideShowFromExtendedMenu { get; private set; }
        public void GoToPreviousPage()
        {
            CommonServiceLocator.ServiceLocator.Current.GetInstance<MainPageViewModel>().NavigateToPage("Back");
        }
        /// <summary>
        /// Clears the navigator's history, then navigates to "Main Page", the key ViewModelLocator
        /// maps to MainPage.xaml. Afterwards it re-enables the main page buttons and header and
        /// blanks both header texts.
        /// </summary>
        public void UserGuideEndFun(object name)
        {
            _navigatorInstance.ClearHistory();
            _navigatorInstance.NavigateTo("Main Page");
            CommonServiceLocator.ServiceLocator.Current.GetInstance<MainPageViewModel>().EnableButtonAndHeader();
            CommonServiceLocator.ServiceLocator.Current.GetInstance<MainPageViewModel>().HeaderText = "";
            CommonServiceLocator.ServiceLocator.Current.GetInstance<MainPageViewModel>().Header2Text = "";
        }
        /// <summary>
        /// This is async void, so callers continue before the file is written. LastUpdateCheckDate
        /// stays the fourth ';' entry, where AppHelper.GetLastUpdateCheck reads it.
        /// </summary>
        private async void ApplicationPropertiesSave()
        {
            // Builds the same four-entry string as AppHelper.SaveLastUpdateCheck, taking
            // LastUpdateCheckDate from AppDataConstants as it stands in memory.
            var saveAppProp = await FileHandlingService.SaveApplicationProperty(string.Concat("IsTermsAndConditionChecked=",
                                                                                          AppDataConstants.IsTermsAndConditionCheckedProperty.ToString(), ";IsUserGuideShow=",
                                                                                          AppDataConstants.IsUserGuideShowProperty.ToString(),
                                                                                          ";IsConnectionGuideShow=",
                                                                                          AppDataConstants.IsConnectionGuideShowProperty.ToString(),
                                                                                          ";LastUpdateCheckDate=", AppDataConstants.LastUpdateCheckDateProperty));
        }
        /// <summary>
        /// The order of these pages fixes the index each one gets, from 0 to 8. Some PageName
        /// values, such as "Live Monitor" and "Configure Unit Settings", match navigation keys in
        /// ViewModelLocator, while others, such as "Connection Guide", do not.
        /// </summary>
        private void LoadUserGuides()
        {
            UserGuides.Add(new UserGuideItemModel()
            {
                UserGuideDescription = "From the Home screen, click the “Connect to Unit” icon. This will bring you through detailed instructions which allows you to wirelessly connect the Ixdalin EasyStart app to the heat pump.",
                MainImage = @"/Resources/images/ConnectToUnit.png",
                PageName = "Connection Guide",
            });
            UserGuides.Add(new UserGuideItemModel()
            {
                UserGuideDescription = "From the Home screen, once connected to the unit, click the “Monitor Unit” icon. Within “Monitor Unit” there are two main options to choose from: “Live Monitor” or “Fault History”.",
                MainImage = @"/Resources/images/MonitorUnit.png",
                PageName = "Live Monitor",
            });
            UserGuides.Add(new UserGuideItemModel()
            {
                UserGuideDescription = "Within “Monitor Unit” there are two main options to choose from: “Live Monitor” or “Fault History”. You will be able to “Live Monitor” the heat pump’s current operation, temperature values, thermostat demand, and active system timers through a graphical interface. You will also be able to view “Fault History” which shows up to 70 of the latest faults.",
                MainImage = @"/Resources/images/live_monitor.png",
                PageName = "LiveMonitorAndFaultHistory",
            });
            // The only page that also sets a second description and image.
            UserGuides.Add(new UserGuideItemModel()
            {
                UserGuideDescription = "From the Home screen, click the “Configure Unit Settings” icon.",
                MainImage = @"/Resources/images/MonitorUnit.png",
                PageName = "Configure Unit Settings",
                UserGuideDescriptionSub = "The “Configure Unit Settings” function allows you to view the heat pump’s Factory Settings, Current Settings, and also gives you the option to apply New Settings. It is also possible to apply previously saved configuration files by clicking the “Import Stored Configuration” button.",
                SubImage = @"/Resources/images/ConfigureUnitSettings.png",
            });
            UserGuides.Add(new UserGuideItemModel()
            {
                UserGuideDescription = "From the extended menu, click “Unit Data Management”. Snapshots, of the “Live Monitor” data that are saved can be viewed here. Configuration Settings that are saved for later use can also be viewed here.",
                MainImage = @"/Resources/images/UnitDataManagement.png",
                PageName = "UnitDataManagement",

            });
            UserGuides.Add(new UserGuideItemModel()
            {
                UserGuideDescription = "From the extended menu, expand “Information” and click “App Information”. This provides in-formation on the current version of the app, when the current version of the app was released, and when you last checked for an app update. If you would like to update to a newer version of the app, you may do so by clicking the “Update Software” button on this screen.",
                MainImage = @"/Resources/images/Appinformation.png",
                PageName = "App Information",
            });
            UserGuides.Add(new UserGuideItemModel()
            {
                UserGuideDescription = "From the extended menu, expand “Information” and click “Unit Information”. This provides the model and serial number of the unit, information on the control board, and firmware can also be updated here. The installation and operation manual for the unit can be found here as well.",
                MainImage = @"/Resources/images/UnitInformation.png",
                PageName = "Unit Information",
            });
            UserGuides.Add(new UserGuideItemModel()
            {
                UserGuideDescription = "From the extended menu, click “Help”. This allows you to choose from “Demo Mode”, “Contact Information”, the “User Guide”, and “Legal” information related to the use of the app.",
                MainImage = @"/Resources/images/help_menu.png",
                PageName = "Help",
            });
            UserGuides.Add(new UserGuideItemModel()
            {
                UserGuideDescription = @"""Demo Mode""demonstrates all of the features of the app without having to be connected to the heat pump. “Demo Mode” has no direct control of the unit and is for viewing and training purposes only.",
                MainImage = @"/Resources/images/DemoModeUserGuide.png",
                PageName = "DemoMode",
            });
            // Selects the first page without going through UserGuideSelectedIndex, so
            // _userGuideSelectedIndex stays at its default of 0.
            SelectedItem = UserGuides.FirstOrDefault();
        }
    }
}
