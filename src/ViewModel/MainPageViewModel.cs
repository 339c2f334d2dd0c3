/*
 * Runs the main window's header, side menu and unit-connection flow as a WPF view model whose
 * bound properties raise change notifications. Many setters cascade: setting a submenu's
 * visibility also swaps its arrow image and re-raises the style and background properties computed
 * from it, while IsSubmenuOpen and the button-visibility setters collapse or reveal their sibling
 * items. Menu, header and section clicks arrive as string command parameters at NavigateToPage or
 * SubMenuHide, which switch on those exact strings, move the IModernNavigator and push flags and
 * opacities into other view models resolved through ServiceLocator. Connection attempts go through
 * ConnectionHandler, and SetConnectionStatus turns the status it ends with into a navigation, a
 * demo-mode reset or an error strip. The constructor must assign the navigator before Initialize
 * runs, because Initialize reads it through EnableButtonAndHeader.
 */
using LANVETEC.Common.Constant;
using LANVETEC.Helpers;
using LANVETEC.Interface;
using LANVETEC.View;
using LANVETEC.View.Popups;
using LANVETEC.View.ReusableComponents;
using GalaSoft.MvvmLight;
using CommonServiceLocator;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace LANVETEC.ViewModel
{
    /// <summary>
    /// Class having properties and methods for Main page
    /// </summary>
    public class MainPageViewModel : BaseViewModel
    {
        #region Variable
        /// <summary>
        /// hamburger image
        /// </summary>
        public string _hamburgerImage { get; private set; } = "/Resources/Images/Hamburger.png";
        /// <summary>
        /// Menu command
        /// </summary>
        public RelayCommand _menuCommand { get; private set; }
        /// <summary>
        /// connect unit text
        /// </summary>
        public string _connectUnitText { get; private set; }
        /// <summary>
        /// Serial number of unit
        /// </summary>
        public string _serialNumber { get; private set; }
        /// <summary>
        /// Header font size
        /// </summary>
        public double _headerFontSize = 15;
        /// <summary>
        /// SSID Text
        /// </summary>
        public string _ssidText { get; private set; }
        /// <summary>
        /// Holds the ConnectionHandler most recently resolved from ServiceLocator by the connect,
        /// demo-mode, end-demo and disconnect paths, which then call Disconnect or StartDemoMode on
        /// it. It stays null until one of those paths runs.
        /// </summary>
        public ConnectionHandler _connectionHandlerViewModel { get; private set; }
        /// <summary>
        /// Back Button Enable
        /// </summary>
        public bool _isEnableBack { get; private set; }
        /// <summary>
        /// Back Button Opacity
        /// </summary>
        public double _backButtonOpacity { get; private set; }
        public Brush _headerForegroundColorLiveMonitor { get; private set; }
        public Brush _headerForegroundColorFaultHistory { get; private set; }
        /// <summary>
        /// Starts as a transparent brush; Initialize replaces it with the #2689db brush through
        /// Homecolour, so bindings are notified of the change.
        /// </summary>
        private Brush _homecolour = (Brush)new BrushConverter().ConvertFromString("Transparent");
        /// <summary>
        /// Parameters for the two header tabs. The Live Monitor and Fault History cases of
        /// NavigateToPage set them to exactly those two case names, so a tab that sends its
        /// parameter back to NavigateToPage lands on a matching case.
        /// </summary>
        public string _commandParameterTextFirst { get; private set; }
        public string _commandParameterTextSecond { get; private set; }
        /// <summary>
        /// Backing store for ModeName, whose setter also copies the value into
        /// ModeNameCommandParam.
        /// </summary>
        public string _modeName { get; private set; }
        /// <summary>
        /// The Live Monitor and Fault History cases swap #005691 and #000000 between these two
        /// header foregrounds, giving the active tab the #005691 brush.
        /// </summary>
        public Brush _header2TextForeground { get; private set; }
        public Brush _headerTextForeground { get; private set; }
        public Brush _monitorUnitbackground { get; private set; }
        #endregion

        #region Properties
        /// <summary>
        /// It refreshes the frame, when open connectionmanual popup
        /// </summary>
        public bool IsFrameRefreshNeed
        {
            get
            {
                return _isFrameRefreshed;
            }
            set
            {
                // NavigateToPage sets this to true at the start of every call, before its switch,
                // through the instance that ServiceLocator returns.
                _isFrameRefreshed = value;
                RaisePropertyChanged(nameof(IsFrameRefreshNeed));
            }
        }

        /// <summary>
        /// Connected or not
        /// </summary>
        public bool IsConnected
        {
            get
            {
                return _IsConnected;
            }
            set
            {
                _IsConnected = value;
                RaisePropertyChanged(nameof(IsConnected));

            }
        }

        /// <summary>
        /// Connect Unit
        /// </summary>
        public Visibility EnableConnectUnitBtn
        {
            get
            {
                return _EnableConnectUnitBtn;
            }
            set
            {
                _EnableConnectUnitBtn = value;
                RaisePropertyChanged(nameof(EnableConnectUnitBtn));
                // Showing Connect collapses both Disconnect and Demo Mode. Any other value shows
                // Disconnect, but only while Demo Mode is collapsed, so in demo mode neither
                // Connect nor Disconnect is offered. Example: Initialize sets Visible here, which
                // collapses Disconnect and then Demo Mode; the Demo Mode setter sees Collapsed and
                // does nothing more.
                if (EnableConnectUnitBtn == Visibility.Visible)
                {
                    EnableDisconnectUnitBtn = Visibility.Collapsed;
                    EnableDemoModeBtn = Visibility.Collapsed;
                }
                else if (EnableDemoModeBtn == Visibility.Collapsed)
                {
                    EnableDisconnectUnitBtn = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Disconnect unit
        /// </summary>
        public Visibility EnableDisconnectUnitBtn
        {
            get
            {
                return _EnableDisconnectUnitBtn;
            }
            set
            {
                _EnableDisconnectUnitBtn = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Demo mode
        /// </summary>
        public Visibility EnableDemoModeBtn
        {
            get
            {
                return _EnableDemoModeBtn;
            }
            set
            {
                _EnableDemoModeBtn = value;
                RaisePropertyChanged(nameof(EnableDemoModeBtn));
                // Showing Demo Mode collapses Disconnect, then Connect. Setting Connect to
                // Collapsed re-enters its setter, whose else branch finds Demo Mode visible and so
                // leaves Disconnect collapsed rather than showing it again.
                if (EnableDemoModeBtn == Visibility.Visible)
                {
                    EnableDisconnectUnitBtn = Visibility.Collapsed;
                    EnableConnectUnitBtn = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// To Enable the Monitor unit button
        /// </summary>
        public Visibility EnableMonitorUnit
        {
            get
            {
                return _EnableMonitorUnit;
            }
            set
            {
                _EnableMonitorUnit = value;
                RaisePropertyChanged(nameof(EnableMonitorUnit));
            }
        }

        /// <summary>
        /// To disable the monitor unit button
        /// </summary>
        public Visibility DisableMonitorUnit
        {
            get
            {
                return _DisableMonitorUnit;
            }
            set
            {
                _DisableMonitorUnit = value;
                RaisePropertyChanged(nameof(DisableMonitorUnit));
            }
        }

        /// <summary>
        /// hamburger image set
        /// </summary>
        public string HamburgerImage
        {
            get
            {
                return _hamburgerImage;
            }
            set
            {
                _hamburgerImage = value;
                RaisePropertyChanged(nameof(HamburgerImage));
            }
        }

        /// <summary>
        /// Name the menu
        /// </summary>
        public string ModeName
        {
            get
            {
                return _modeName;
            }
            set
            {
                _modeName = value;
                RaisePropertyChanged();
                // The same string is both the menu label and the command parameter. Its only
                // values here, "Demo Mode" and "End Demo Mode", must match case labels in
                // NavigateToPage, so each click on the mode item goes to the opposite case.
                ModeNameCommandParam = ModeName;
            }
        }

        /// <summary>
        /// Backing store for ModeNameCommandParam; ModeName's setter keeps it equal to ModeName.
        /// </summary>
        public string _modeNameCommandParam { get; private set; }

        /// <summary>
        /// Name the menu
        /// </summary>
        public string ModeNameCommandParam
        {
            get
            {
                return _modeNameCommandParam;
            }
            set
            {
                _modeNameCommandParam = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// First menu comman parameter
        /// </summary>
        public string CommandParameterTextFirst
        {
            get
            {
                return _commandParameterTextFirst;
            }
            set
            {
                _commandParameterTextFirst = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// second menu command parameter
        /// </summary>
        public string CommandParameterTextSecond
        {
            get
            {
                return _commandParameterTextSecond;
            }
            set
            {
                _commandParameterTextSecond = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Serial Number
        /// </summary>
        public string SerialNumber
        {
            get
            {
                return _serialNumber;
            }
            set
            {
                _serialNumber = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Header font size
        /// </summary>
        public double HeaderFontSize
        {
            get
            {
                return _headerFontSize;
            }
            set
            {
                _headerFontSize = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Font Colour
        /// </summary>
        public SolidColorBrush _WifiStatusFontColour { get; private set; }
        /// <summary>
        /// Wifi Status Font Colour
        /// </summary>
        public SolidColorBrush WifiStatusFontColour
        {
            get { return _WifiStatusFontColour; }
            set { _WifiStatusFontColour = value; RaisePropertyChanged(nameof(WifiStatusFontColour)); }
        }
        /// <summary>
        /// Connection text
        /// </summary>
        public string ConnectUnitText
        {
            get
            {
                return _connectUnitText;
            }
            set
            {
                _connectUnitText = value;
            }
        }

        /// <summary>
        /// Arrow image of the monitor unit menu
        /// </summary>
        public string MonitorArrowImage
        {
            // LiveMonitorSubMenu's setter writes ImageName.UpArrow here while that submenu is
            // shown and ImageName.DownArrow while it is collapsed or hidden.
            get
            {
                return _monitorArrowImage;
            }
            set
            {
                _monitorArrowImage = value;
            }
        }

        /// <summary>
        /// To changes the help menu with arrow
        /// </summary>
        public string HelpText
        {
            // HelpSubMenu's setter writes ImageName.UpArrow here while Help is shown and
            // ImageName.DownArrow otherwise.
            get
            {
                return _helpText;
            }
            set
            {
                _helpText = value;
            }
        }


        /// <summary>
        /// To changes the unit settings menu with arrow
        /// </summary>
        public string UnitHelpText
        {
            // HelpUnitSettings' setter writes ImageName.UpArrow here while the unit settings
            // section is shown and ImageName.DownArrow otherwise.
            get
            {
                return _unitHelpText;
            }
            set
            {
                _unitHelpText = value;
            }
        }

        /// <summary>
        /// Arrow image of the information menu
        /// </summary>
        public string _unitInfoText { get; private set; }
        /// <summary>
        /// Arrow image of the information menu
        /// </summary>
        public string UnitInfoText
        {
            // InformationSubMenu's setter writes the up or down arrow name here, following the
            // same rule as the other section arrows.
            get
            {
                return _unitInfoText;
            }
            set
            {
                _unitInfoText = value;
            }
        }
        /// <summary>
        /// To changes the data menu with arrow
        /// </summary>
        public string _unitDataText { get; private set; }
        /// <summary>
        /// To changes the data menu with arrow
        /// </summary>
        public string UnitDataText
        {
            // DataSubMenu's setter writes the up or down arrow name here, following the same rule
            // as the other section arrows.
            get
            {
                return _unitDataText;
            }
            set
            {
                _unitDataText = value;
            }
        }

        /// <summary>
        /// To set the strip text
        /// </summary>
        public string StripDescription
        {
            get
            {
                return _stripDescription;
            }
            set
            {
                _stripDescription = value;
                RaisePropertyChanged(nameof(StripDescription));
            }
        }

        /// <summary>
        /// To set the strip text
        /// </summary>
        public bool UpdateState
        {
            get
            {
                return _UpdateState;
            }
            set
            {
                _UpdateState = value;

                // The strip text is written through the application dispatcher, so this setter can
                // be called from a worker thread; Invoke blocks the caller until the UI thread has
                // written it. True writes the saved-settings message and false clears it.
                // ShowStrip is not changed here, so showing or hiding the strip is left to its own
                // property.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    if (UpdateState)
                    {
                        StripDescription = "New Settings of the configuration has been successfully updated to HPC devices        Click the save button to save the newly saved configuration.";
                    }
                    else
                        StripDescription = string.Empty;
                });
            }
        }

        /// <summary>
        /// Strip visibility show or hide
        /// </summary>
        public Visibility ShowStrip
        {
            get
            {
                return _showStrip;
            }
            set
            {
                _showStrip = value;
                RaisePropertyChanged();
                // Collapsing the strip also clears its text. A later show therefore starts empty
                // unless UpdateState or another writer sets StripDescription again.
                if (ShowStrip == Visibility.Collapsed)
                {
                    StripDescription = string.Empty;
                }
            }
        }

        /// <summary>
        /// Strip visibility show or hide
        /// </summary>
        public Visibility ShowErrorStrip
        {
            get
            {
                return _showErrorStrip;
            }
            set
            {
                _showErrorStrip = value;
                RaisePropertyChanged();
            }
        }

        public Cursor _clickableText { get; set; } = Cursors.Arrow;

        public Cursor ClickableText
        {
            get
            {
                return _clickableText;
            }
            set
            {
                _clickableText = value;
                RaisePropertyChanged(nameof(ClickableText));
            }
        }

        /// <summary>
        /// OpacityMainPage
        /// </summary>
        public double _opacityMainPage { get; private set; }
        #endregion

        #region public containers
        public RelayCommand _hideStripCommand { get; private set; }


        /// <summary>
        /// To hide the strip
        /// </summary>
        public RelayCommand HideStripCommand
        {
            get
            {
                return _hideStripCommand;
            }
            set
            {
                _hideStripCommand = value;
            }

        }
        /// <summary>
        /// To set opacity when mainpage navigate to popup
        /// </summary>
        public double OpacityMainPage
        {
            get
            {
                return _opacityMainPage;
            }
            set
            {
                _opacityMainPage = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Starts true, while WifiConnectt and WifiConnectionProgress start false, so bindings
        /// first see the disconnected Wi-Fi state.
        /// </summary>
        public bool _WifiDisConnect { get; private set; } = true;
        public bool WifiDisConnect
        {
            get
            {
                return _WifiDisConnect;
            }
            set
            {
                _WifiDisConnect = value;
                RaisePropertyChanged(nameof(WifiDisConnect));
            }
        }

        /// <summary>
        /// To Visible or hide the wifi connect status
        /// </summary>
        public bool _WifiConnectt { get; private set; }
        /// <summary>
        /// To Visible or hide the wifi connect status
        /// </summary>
        public bool WifiConnectt
        {
            get
            {
                return _WifiConnectt;
            }
            set
            {
                _WifiConnectt = value;
                RaisePropertyChanged(nameof(WifiConnectt));
            }
        }

        /// <summary>
        /// To show wifi connection status progress bar
        /// </summary>
        public bool _WifiConnectionProgress { get; private set; }
        /// <summary>
        /// To show wifi connection status progress bar
        /// </summary>
        public bool WifiConnectionProgress
        {
            get
            {
                return _WifiConnectionProgress;
            }
            set
            {
                _WifiConnectionProgress = value;
                RaisePropertyChanged(nameof(WifiConnectionProgress));
            }
        }

        /// <summary>
        /// NavigateToPage drops this to 0.3 while one of its message boxes or dialogs is open and
        /// sets it back to 1 afterwards. OpacityMinimum and OpacityMaximum do the same, together
        /// with ConnectionHandler's frame and breadcrumb opacity.
        /// </summary>
        public double _opacityLiveMoitor { get; private set; }
        public double OpacityLiveMoitor
        {
            get
            {
                return _opacityLiveMoitor;
            }
            set
            {
                _opacityLiveMoitor = value;
                RaisePropertyChanged();
            }
        }
        public double OpacityMainPageFull
        {
            get
            {
                return _opacityMainPageFull;
            }
            set
            {
                _opacityMainPageFull = value;
                RaisePropertyChanged();
            }
        }
        public double BackButtonOpacity
        {
            get
            {
                // Computed from IsEnableBack with no backing field: 1 when the navigator can go
                // back, 0 otherwise. IsEnableBack's setter raises its change, since there is no
                // setter here to do it.
                return IsEnableBack ? 1 : 0;
            }
        }
        public bool HomeHightlight
        {
            get
            {
                // True only when there is no back history and the side menu is closed. Example:
                // CanGoBack false and IsSubmenuOpen false gives true, and HomeImage false; opening
                // the menu flips both. IsEnableBack and IsSubmenuOpen each raise these two names.
                return !IsEnableBack && !IsSubmenuOpen;
            }
        }

        public bool HomeImage
        {
            get
            {
                return !HomeHightlight;
            }
        }

        public bool IsEnableBack
        {
            get
            {
                return _isEnableBack;
            }
            set
            {
                // Besides its own change, this raises the three properties computed from it,
                // because they are read-only and would otherwise never notify.
                _isEnableBack = value;
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(BackButtonOpacity));
                RaisePropertyChanged(nameof(HomeHightlight));
                RaisePropertyChanged(nameof(HomeImage));
            }
        }
        public Brush Homecolour
        {
            get
            {
                return _homecolour;
            }
            set
            {
                _homecolour = value;
                RaisePropertyChanged(nameof(Homecolour));
            }
        }

        public Visibility _helpSubMenuUnderLine { get; private set; }

        public Visibility HelpSubMenuUnderLine
        {
            get
            {
                return _helpSubMenuUnderLine;
            }
            set
            {
                _helpSubMenuUnderLine = value;
                RaisePropertyChanged(nameof(HelpSubMenuUnderLine));
            }
        }
        public Visibility HelpSubMenu
        {
            get
            {
                return _helpSubMenu;
            }
            set
            {
                _helpSubMenu = value;
                // Hiding Help appends a one-pixel separator to the menu that SubMenuHide captured,
                // but only when that menu holds exactly 12 items, which makes it 13. SubMenuHide
                // removes index 12 when the count is 13 before toggling Help, so the separator
                // shows only while Help is closed and is never added twice.
                if (HelpSubMenu == Visibility.Visible)
                {
                    HelpText = ImageName.UpArrow;
                }
                else
                {
                    HelpText = ImageName.DownArrow;
                    // StaticMenuItem is null until SubMenuHide has received a MenuItem, so the
                    // collapses done in Initialize and NavigateToPage before that point skip this
                    // block.
                    if (StaticMenuItem != null
                        && StaticMenuItem.Items.Count == 12)
                    {
                        // The separator is a Border with height 1 and a side border thickness of
                        // 10, wrapped in a StackPanel that becomes the menu's extra item.
                        StackPanel sp = new StackPanel();
                        Border buttonBorder = new Border();
                        buttonBorder.Background = (Brush)new BrushConverter().ConvertFromString("#C3C4C6");
                        buttonBorder.Height = 1;
                        buttonBorder.BorderThickness = new Thickness(10, 0, 10, 0);
                        sp.Children.Add(buttonBorder);
                        StaticMenuItem.Items.Add(sp);
                    }
                }
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(HelpTextForeground));
                RaisePropertyChanged(nameof(HelpTextBackground));
            }
        }
        /// <summary>
        /// The MenuItem last passed to SubMenuHide. HelpSubMenu's setter adds items to it, so it
        /// must not be changed while that setter is running.
        /// </summary>
        public System.Windows.Controls.MenuItem StaticMenuItem { get; private set; }
        public Visibility HelpUnitSettings
        {
            get
            {
                return _helpUnitSettings;
            }
            set
            {
                _helpUnitSettings = value;
                // Like the other section setters, this sets its arrow text first and then raises
                // the style and background properties computed from its visibility.
                if (HelpUnitSettings == Visibility.Visible)
                {
                    UnitHelpText = ImageName.UpArrow;
                }
                else
                {
                    UnitHelpText = ImageName.DownArrow;
                }
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(UnitSettingsBackground));
                RaisePropertyChanged(nameof(UnitSettingsTextForeground));
            }
        }
        /// <summary>
        /// Set true by the Live Monitor and Fault History cases and false by most other page cases;
        /// the Main Page, Back and demo-mode cases leave it as it is.
        /// </summary>
        public bool EnableHeaderNavigation
        {
            get
            {
                return _enableHeaderNavigation;
            }
            set
            {
                _enableHeaderNavigation = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// To show monitor unit data
        /// </summary>
        public Visibility LiveMonitorSubMenu
        {
            get
            {
                return _liveMonitorSubMenu;
            }
            set
            {
                _liveMonitorSubMenu = value;
                // Collapsed and Hidden both count as closed here and give the down arrow. After
                // the arrow is set, the derived background, foreground and text style properties
                // are raised so the entry restyles.
                if (LiveMonitorSubMenu == Visibility.Visible)
                {
                    MonitorArrowImage = ImageName.UpArrow;
                }
                else
                {
                    MonitorArrowImage = ImageName.DownArrow;
                }
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(MonitorUnitBackground));
                RaisePropertyChanged(nameof(MonitorUnitTextForeground));
                RaisePropertyChanged("EntendedMenuLabelStyleMedium");
                RaisePropertyChanged(nameof(MonitorUnitTextStyle));
            }
        }

        /// <summary>
        /// To show information data
        /// </summary>
        public Visibility InformationSubMenu
        {
            get
            {
                return _InformationSubMenu;
            }
            set
            {
                _InformationSubMenu = value;
                if (InformationSubMenu == Visibility.Visible)
                {
                    UnitInfoText = ImageName.UpArrow;
                }
                else
                {
                    UnitInfoText = ImageName.DownArrow;
                }
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(InformationTextForeground));
                RaisePropertyChanged(nameof(InformationBackground));
            }
        }

        /// <summary>
        /// To show data data
        /// </summary>
        public Visibility DataSubMenu
        {
            get
            {
                return _DataSubMenu;
            }
            set
            {
                _DataSubMenu = value;
                if (DataSubMenu == Visibility.Visible)
                {
                    UnitDataText = ImageName.UpArrow;
                }
                else
                {
                    UnitDataText = ImageName.DownArrow;
                }
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(DataSubTextForeground));
                RaisePropertyChanged(nameof(DataSubBackground));
            }
        }


        /// <summary>
        /// HeaderUnderline marks the first header tab and Header2Underline the second. Each page
        /// case that sets them leaves at most one of them Visible.
        /// </summary>
        public Visibility HeaderUnderline
        {
            get
            {
                return _headerUnderline;
            }
            set
            {
                _headerUnderline = value;
                RaisePropertyChanged(nameof(HeaderUnderline));
            }
        }

        public Visibility Header2Underline
        {
            get
            {
                return _header2Underline;
            }
            set
            {
                _header2Underline = value;
                RaisePropertyChanged(nameof(Header2Underline));
            }
        }

        public bool MenuIsEnabled
        {
            get
            {
                return _menuIsEnabled;
            }
            set
            {
                _menuIsEnabled = value;
                RaisePropertyChanged(nameof(MenuIsEnabled));
            }
        }

        public bool IsCrossButtonVisible
        {
            get
            {
                // Computed: true exactly while the side menu is closed. IsSubmenuOpen's setter
                // raises it.
                return !IsSubmenuOpen;
            }
        }
        public bool IsSubmenuOpen
        {
            get
            {
                return _isSubmenuOpen;
            }
            set
            {
                _isSubmenuOpen = value;
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(IsCrossButtonVisible));
                RaisePropertyChanged(nameof(HomeHightlight));
                RaisePropertyChanged(nameof(HomeImage));
                // Closing the side menu collapses all five sections, so reopening it starts with
                // every section folded. Each collapse runs its own setter, which resets the arrow,
                // restyles the entry and, for Help, may add the separator.
                if (!IsSubmenuOpen)
                {
                    LiveMonitorSubMenu = Visibility.Collapsed;
                    HelpSubMenu = Visibility.Collapsed;
                    InformationSubMenu = Visibility.Collapsed;
                    DataSubMenu = Visibility.Collapsed;
                    HelpUnitSettings = Visibility.Collapsed;
                }
            }
        }

        public string HeaderText
        {
            get
            {
                return _headerText;
            }
            set
            {
                _headerText = value;
                RaisePropertyChanged();
            }
        }

        public string Header2Text
        {
            get
            {
                return _header2Text;
            }
            set
            {
                _header2Text = value;
                RaisePropertyChanged();
            }
        }
        public Style MonitorUnitTextStyle
        {
            get
            {
                if (LiveMonitorSubMenu == Visibility.Visible)
                {
                    // Application.FindResource throws when a key is missing, so both style keys
                    // must exist in the application's resources.
                    return (Style)System.Windows.Application.Current.FindResource("EntendedMenuLabelStyleMedium");
                }
                else
                {
                    return (Style)System.Windows.Application.Current.FindResource("EntendedMenuLabelStyleLight"); ;
                }
            }
        }
        /// <summary>
        /// Each of the *TextForeground getters returns the Medium style while its own section is
        /// visible and the Light style otherwise. The matching section setter raises it.
        /// </summary>
        public Style MonitorUnitTextForeground
        {
            get
            {
                if (LiveMonitorSubMenu == Visibility.Visible)
                {
                    return (Style)System.Windows.Application.Current.FindResource("EntendedMenuLabelStyleMedium");
                }
                else
                {
                    return (Style)System.Windows.Application.Current.FindResource("EntendedMenuLabelStyleLight"); ;
                }
            }
        }
        public Style UnitSettingsTextForeground
        {
            get
            {
                if (HelpUnitSettings == Visibility.Visible)
                {
                    return (Style)System.Windows.Application.Current.FindResource("EntendedMenuLabelStyleMedium");
                }
                else
                {
                    return (Style)System.Windows.Application.Current.FindResource("EntendedMenuLabelStyleLight"); ;
                }
            }
        }
        public Style HelpTextForeground
        {
            get
            {
                if (HelpSubMenu == Visibility.Visible)
                {
                    return (Style)System.Windows.Application.Current.FindResource("EntendedMenuLabelStyleMedium");
                }
                else
                {
                    return (Style)System.Windows.Application.Current.FindResource("EntendedMenuLabelStyleLight"); ;
                }
            }
        }
        public Style InformationTextForeground
        {
            get
            {
                if (InformationSubMenu == Visibility.Visible)
                {
                    return (Style)System.Windows.Application.Current.FindResource("EntendedMenuLabelStyleMedium");
                }
                else
                {
                    return (Style)System.Windows.Application.Current.FindResource("EntendedMenuLabelStyleLight"); ;
                }
            }
        }
        public Style DataSubTextForeground
        {
            get
            {
                if (DataSubMenu == Visibility.Visible)
                {
                    return (Style)System.Windows.Application.Current.FindResource("EntendedMenuLabelStyleMedium");
                }
                else
                {
                    return (Style)System.Windows.Application.Current.FindResource("EntendedMenuLabelStyleLight"); ;
                }
            }
        }
        public Brush MonitorUnitBackground
        {
            get
            {
                // A new brush is parsed from the hex string on every read: #F2F2F3 while the
                // section is visible and #FFFFFF otherwise. The four background getters below
                // follow the same rule for their own section.
                if (LiveMonitorSubMenu == Visibility.Visible)
                {
                    return (Brush)new BrushConverter().ConvertFromString("#F2F2F3");
                }
                else
                {
                    return (Brush)new BrushConverter().ConvertFromString("#FFFFFF");
                }
            }
        }
        public Brush UnitSettingsBackground
        {
            get
            {
                if (HelpUnitSettings == Visibility.Visible)
                {
                    return (Brush)new BrushConverter().ConvertFromString("#F2F2F3");
                }
                else
                {
                    return (Brush)new BrushConverter().ConvertFromString("#FFFFFF");
                }
            }
        }
        public Brush HelpTextBackground
        {
            get
            {
                if (HelpSubMenu == Visibility.Visible)
                {
                    return (Brush)new BrushConverter().ConvertFromString("#F2F2F3");
                }
                else
                {
                    return (Brush)new BrushConverter().ConvertFromString("#FFFFFF");
                }
            }
        }
        public Brush InformationBackground
        {
            get
            {
                if (InformationSubMenu == Visibility.Visible)
                {
                    return (Brush)new BrushConverter().ConvertFromString("#F2F2F3");
                }
                else
                {
                    return (Brush)new BrushConverter().ConvertFromString("#FFFFFF");
                }
            }
        }
        public Brush DataSubBackground
        {
            get
            {
                if (DataSubMenu == Visibility.Visible)
                {
                    return (Brush)new BrushConverter().ConvertFromString("#F2F2F3");
                }
                else
                {
                    return (Brush)new BrushConverter().ConvertFromString("#FFFFFF");
                }
            }
        }
        #endregion

        #region Private Container
        /// <summary>
        /// default(Visibility) is Visible, so these start as Visible until Initialize collapses the
        /// two sections and hides both underlines.
        /// </summary>
        private Visibility _DataSubMenu, _header2Underline, _headerUnderline, _InformationSubMenu;
        public Visibility _showStrip { get; private set; } = Visibility.Collapsed;
        public Visibility _showErrorStrip { get; private set; } = Visibility.Collapsed;
        /// <summary>
        /// Assigned once, in the constructor. Every page change, and the CanGoBack read in
        /// EnableButtonAndHeader, goes through it.
        /// </summary>
        public IModernNavigator _navigator;
        private string _headerText, _header2Text;
        private bool _isSubmenuOpen;
        /// <summary>
        /// Both start as Visible by default; Initialize collapses them through their setters.
        /// </summary>
        private Visibility _liveMonitorSubMenu, _helpSubMenu;
        public bool _IsConnected;
        public Brush _liveMonitorSelected { get; private set; }
        /// <summary>
        /// Per-entry brushes. Initialize sets all of them to #000000, and within this class only
        /// the Demo Mode case changes one of them later, DemoModeSelected.
        /// </summary>
        private Brush _faultSelected, _configureUnitSelected, _storeDataConfigurationUnitSelected, _storeDataSnapshotSelected, _appInfoSelected, _unitInfoSelected, _legalSelected, _userGuideSelected, _contactInfoSelected, _demoModeSelected;
        public Visibility _helpUnitSettings { get; set; }
        public bool _enableHeaderNavigation { get; set; }
        /// <summary>
        /// These three button backings start as Visible by default. Initialize then sets Connect
        /// visible, and that setter collapses the other two.
        /// </summary>
        public Visibility _EnableConnectUnitBtn { get; private set; }
        public Visibility _EnableDisconnectUnitBtn { get; private set; }
        public Visibility _EnableDemoModeBtn { get; private set; }
        /// <summary>
        /// The two monitor-unit visibilities are always set as a pair here: Demo Mode shows Disable
        /// and hides Enable, while ending demo, disconnecting and leaving demo to connect do the
        /// reverse.
        /// </summary>
        public Visibility _EnableMonitorUnit { get; private set; }
        public Visibility _DisableMonitorUnit { get; private set; }
        public string _unitHelpText { get; private set; }
        public string _stripDescription { get; private set; }
        public string _helpText { get; private set; }
        public string _monitorArrowImage { get; private set; }
        public RelayCommand _subMenuCommandHelp { get; private set; }
        public bool _isFrameRefreshed { get; private set; }
        public double _opacityMainPageFull { get; private set; }
        public RelayCommand _backButtonCommand { get; private set; }
        public bool _UpdateState { get; private set; }
        public Brush _connectUnitSelected { get; private set; }
        /// <summary>
        /// Starts true. NavigateToPage sets it to false after every call.
        /// </summary>
        public bool _menuIsEnabled { get; private set; } = true;
        #endregion

        #region RelayCommand
        /// <summary>
        /// Assigned in Initialize. It receives the page name as the command parameter and passes it
        /// to NavigateToPage.
        /// </summary>
        public RelayCommand NavigationCommand { get; set; }
        /// <summary>
        /// Back Button COmmand
        /// </summary>
        public RelayCommand BackButtonCommand
        {
            get
            {
                return _backButtonCommand;
            }
            set
            {
                _backButtonCommand = value;
            }
        }
        public RelayCommand MenuCommand
        {
            get
            {
                return _menuCommand;
            }
            set
            {
                _menuCommand = value;
            }
        }

        /// <summary>
        /// Bound to SubMenuHide in Initialize. Its parameter is either the Help MenuItem itself or
        /// a section name string.
        /// </summary>
        public RelayCommand SubMenuCommandHelp
        {
            get
            {
                return _subMenuCommandHelp;
            }
            set
            {
                _subMenuCommandHelp = value;
            }
        }
        #endregion

        public Brush Header2TextForeground
        {
            get
            {
                return _header2TextForeground;
            }
            set
            {
                _header2TextForeground = value;
            }
        }

        public Brush HeaderTextForeground
        {
            get
            {
                return _headerTextForeground;
            }
            set
            {
                _headerTextForeground = value;
            }
        }

        public Brush LiveMonitorSelected
        {
            get
            {
                return _liveMonitorSelected;
            }
            set
            {
                _liveMonitorSelected = value;
                RaisePropertyChanged();
            }
        }
        public Brush FaultSelected
        {
            get
            {
                return _faultSelected;
            }
            set
            {
                _faultSelected = value;
                RaisePropertyChanged();
            }
        }
        public Brush ConfigureUnitSelected
        {
            get
            {
                return _configureUnitSelected;
            }
            set
            {
                _configureUnitSelected = value;
                RaisePropertyChanged();
            }
        }
        public Brush StoreDataConfigurationUnitSelected
        {
            get
            {
                return _storeDataConfigurationUnitSelected;
            }
            set
            {
                _storeDataConfigurationUnitSelected = value;
                RaisePropertyChanged();
            }
        }
        public Brush StoreDataSnapshotSelected
        {
            get
            {
                return _storeDataSnapshotSelected;
            }
            set
            {
                _storeDataSnapshotSelected = value;
                RaisePropertyChanged();
            }
        }
        public Brush AppInfoSelected
        {
            get
            {
                return _appInfoSelected;
            }
            set
            {
                _appInfoSelected = value;
                RaisePropertyChanged();
            }
        }
        public Brush UnitInfoSelected
        {
            get
            {
                return _unitInfoSelected;
            }
            set
            {
                _unitInfoSelected = value;
                RaisePropertyChanged();
            }
        }
        public Brush LegalSelected
        {
            get
            {
                return _legalSelected;
            }
            set
            {
                _legalSelected = value;
                RaisePropertyChanged();
            }
        }
        public Brush UserGuideSelected
        {
            get
            {
                return _userGuideSelected;
            }
            set
            {
                _userGuideSelected = value;
                RaisePropertyChanged();
            }
        }
        public Brush ContactInfoSelected
        {
            get
            {
                return _contactInfoSelected;
            }
            set
            {
                _contactInfoSelected = value;
                RaisePropertyChanged();
            }
        }
        public Brush DemoModeSelected
        {
            get
            {
                return _demoModeSelected;
            }
            set
            {
                _demoModeSelected = value;
                RaisePropertyChanged();
            }
        }
        public Brush ConnectUnitSelected
        {
            get
            {
                return _connectUnitSelected;
            }
            set
            {
                _connectUnitSelected = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Holds the last name passed to NavigateToPage. It is null when the argument was not a
        /// string, and a null name matches no case.
        /// </summary>
        public string PageName { get; private set; }
        #region Constructor
        /// <param name="navigator"></param>
        public MainPageViewModel(IModernNavigator navigator)
        {
            // Set first, so the mode entry and its command parameter both start as "Demo Mode",
            // the case that starts demo mode.
            ModeName = "Demo Mode";
            // The page starts at 0.3 opacity, while OpacityLiveMoitor and OpacityMainPageFull
            // start at 1.
            OpacityMainPage = 0.3;
            EnableMonitorUnit = Visibility.Visible;
            HeaderText = "Ixdalin EasyStart";
            // Must come before Initialize, whose call to EnableButtonAndHeader reads CanGoBack
            // from the navigator.
            _navigator = navigator;
            OpacityLiveMoitor = 1;
            OpacityMainPageFull = 1;
            SerialNumber = "Not Connected";
            WifiStatusFontColour = new SolidColorBrush(Colors.Gray);
            Initialize();
        }
        #endregion

        #region functions
        /// <summary>
        /// Initializing
        /// </summary>
        private void Initialize()
        {
            HeaderFontSize = 20;
            LiveMonitorSelected = (Brush)new BrushConverter().ConvertFromString("#000000");
            ConfigureUnitSelected = (Brush)new BrushConverter().ConvertFromString("#000000");
            AppInfoSelected = (Brush)new BrushConverter().ConvertFromString("#000000");
            UnitInfoSelected = (Brush)new BrushConverter().ConvertFromString("#000000");
            StoreDataConfigurationUnitSelected = (Brush)new BrushConverter().ConvertFromString("#000000");
            StoreDataSnapshotSelected = (Brush)new BrushConverter().ConvertFromString("#000000");
            FaultSelected = (Brush)new BrushConverter().ConvertFromString("#000000");
            ContactInfoSelected = (Brush)new BrushConverter().ConvertFromString("#000000");
            UserGuideSelected = (Brush)new BrushConverter().ConvertFromString("#000000");
            LegalSelected = (Brush)new BrushConverter().ConvertFromString("#000000");
            DemoModeSelected = (Brush)new BrushConverter().ConvertFromString("#000000");
            ConnectUnitSelected = (Brush)new BrushConverter().ConvertFromString("#000000");
            // Runs after the navigator is assigned, so IsEnableBack starts from the navigator's
            // actual history.
            EnableButtonAndHeader();
            Homecolour = (Brush)new BrushConverter().ConvertFromString("#2689db");
            Header2TextForeground = (Brush)new BrushConverter().ConvertFromString("#000000");
            HeaderTextForeground = (Brush)new BrushConverter().ConvertFromString("#005691");
            // Through its setter this collapses Disconnect and Demo Mode, so the start state
            // offers only Connect.
            EnableConnectUnitBtn = Visibility.Visible;
            // Each collapse sets its section's arrow to DownArrow. HelpSubMenu leaves the menu
            // untouched at this point because StaticMenuItem is still null.
            HelpUnitSettings = Visibility.Collapsed;
            LiveMonitorSubMenu = Visibility.Collapsed;
            InformationSubMenu = Visibility.Collapsed;
            DataSubMenu = Visibility.Collapsed;
            HelpSubMenu = Visibility.Collapsed;
            // All three commands take an object parameter. NavigateToPage and SubMenuHide switch
            // on it as a string, and SubMenuHide also accepts a MenuItem.
            NavigationCommand = new RelayCommand(NavigateToPage);
            MenuCommand = new RelayCommand(MenuShow);
            SubMenuCommandHelp = new RelayCommand(SubMenuHide);
            // Both underlines start hidden, and DisableMonitorUnit starts hidden to pair with
            // EnableMonitorUnit, which the constructor made visible.
            Header2Underline = Visibility.Hidden;
            HeaderUnderline = Visibility.Hidden;
            DisableMonitorUnit = Visibility.Hidden;
            HideStripCommand = new RelayCommand(HideStripCommandMethod);
        }

        /// <summary>
        /// To hide the strip 
        /// </summary>
        /// <param name="parameter"></param>
        private void HideStripCommandMethod(object parameter)
        {
            // Collapsing the strip also clears StripDescription through ShowStrip's setter.
            ShowStrip = Visibility.Collapsed;
            RaisePropertyChanged("UpdateStateSave");
        }
        /// <summary>
        /// to show the main menu
        /// </summary>
        /// <param name="name"></param>
        private void SubMenuHide(object name)
        {
            try
            {
                // A MenuItem parameter stands for the Help section. It is stored for HelpSubMenu's
                // setter, the separator at index 12 is removed when the count is 13, and Help
                // toggles while the other sections collapse.
                if (name is System.Windows.Controls.MenuItem)
                {
                    StaticMenuItem = (System.Windows.Controls.MenuItem)name;
                    if (StaticMenuItem.Items.Count == 13)
                    {
                        StaticMenuItem.Items.RemoveAt(12);
                    }
                    // Example: Help closed with 13 items, so the count is trimmed to 12 and Help
                    // opens. The next call finds 12 items, removes nothing, closes Help, and
                    // HelpSubMenu's setter appends the separator again, giving 13.
                    if (HelpSubMenu == Visibility.Collapsed)
                    {
                        HelpSubMenu = Visibility.Visible;
                        LiveMonitorSubMenu = Visibility.Collapsed;
                        InformationSubMenu = Visibility.Collapsed;
                        DataSubMenu = Visibility.Collapsed;
                        HelpUnitSettings = Visibility.Collapsed;
                        HelpSubMenuUnderLine = Visibility.Visible;
                    }
                    else
                    {
                        HelpSubMenu = Visibility.Collapsed;
                        HelpSubMenuUnderLine = Visibility.Collapsed;
                    }
                }
                // A MenuItem casts to null and matches no case, so it runs only the block above;
                // an unknown string matches no case and changes nothing. Each case toggles its own
                // section and, when opening it, collapses the other four, so at most one section
                // is open.
                switch (name as string)
                {
                    case "Live Monitor":
                        if (LiveMonitorSubMenu == Visibility.Collapsed)
                        {
                            LiveMonitorSubMenu = Visibility.Visible;
                            HelpSubMenu = Visibility.Collapsed;
                            InformationSubMenu = Visibility.Collapsed;
                            DataSubMenu = Visibility.Collapsed;
                            HelpUnitSettings = Visibility.Collapsed;
                        }
                        else
                        {
                            LiveMonitorSubMenu = Visibility.Collapsed;
                        }
                        break;
                    // Only the Help paths change HelpSubMenuUnderLine, showing it with Help and
                    // hiding it when Help closes.
                    case "Help":
                        if (HelpSubMenu == Visibility.Collapsed)
                        {
                            HelpSubMenu = Visibility.Visible;
                            LiveMonitorSubMenu = Visibility.Collapsed;
                            InformationSubMenu = Visibility.Collapsed;
                            DataSubMenu = Visibility.Collapsed;
                            HelpUnitSettings = Visibility.Collapsed;
                            HelpSubMenuUnderLine = Visibility.Visible;
                        }
                        else
                        {
                            HelpSubMenu = Visibility.Collapsed;
                            HelpSubMenuUnderLine = Visibility.Collapsed;
                        }
                        break;
                    case "UnitSettings":
                        if (HelpUnitSettings == Visibility.Collapsed)
                        {
                            HelpUnitSettings = Visibility.Visible;
                            LiveMonitorSubMenu = Visibility.Collapsed;
                            HelpSubMenu = Visibility.Collapsed;
                            InformationSubMenu = Visibility.Collapsed;
                            DataSubMenu = Visibility.Collapsed;
                        }
                        else
                        {
                            HelpUnitSettings = Visibility.Collapsed;
                        }
                        break;
                    case "Information":
                        if (InformationSubMenu == Visibility.Collapsed)
                        {
                            InformationSubMenu = Visibility.Visible;
                            LiveMonitorSubMenu = Visibility.Collapsed;
                            HelpSubMenu = Visibility.Collapsed;
                            DataSubMenu = Visibility.Collapsed;
                            HelpUnitSettings = Visibility.Collapsed;
                        }
                        else
                        {
                            InformationSubMenu = Visibility.Collapsed;
                        }
                        break;
                    case "Data":
                        if (DataSubMenu == Visibility.Collapsed)
                        {
                            DataSubMenu = Visibility.Visible;
                            LiveMonitorSubMenu = Visibility.Collapsed;
                            HelpSubMenu = Visibility.Collapsed;
                            InformationSubMenu = Visibility.Collapsed;
                            HelpUnitSettings = Visibility.Collapsed;
                        }
                        else
                        {
                            DataSubMenu = Visibility.Collapsed;
                        }
                        break;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Bound as the command for MenuCommand. It does nothing, so menu opening is handled by
        /// NavigateToPage with the "Hamburger" name.
        /// </summary>
        private void MenuShow(object obj)
        {
        }

        /// <summary>
        /// Back Button And Header Text While navigation
        /// </summary>

        public void EnableButtonAndHeader()
        {
            // Copies the navigator's CanGoBack into IsEnableBack, which raises BackButtonOpacity,
            // HomeHightlight and HomeImage. The page cases call this after each navigator move so
            // those properties follow the history.
            IsEnableBack = _navigator.CanGoBack;
        }


        /// <summary>
        /// Connect To Target From Connectivity Changed
        /// </summary>

        public async void ConnectToTargetFromConnectivityChanged()
        {
            // Acts only when some network is up; with none it returns without a message. It passes
            // true, so a failed connect shows the error strip but does not open the connection
            // guide.
            if (CrossConnectivity.Current.IsConnected)
            {
                await ServiceLocator.Current.GetInstance<ConnectionHandler>().ConnectToTarget();
                SetConnectionStatus(true);
            }
        }

        /// <summary>
        /// Connect To Target From Menu Tile
        /// </summary>

        public async void ConnectToTargetFromMenuTile()
        {
            // Wi-Fi is checked first: without a Wi-Fi connection type the guide opens even if
            // another network is up. With Wi-Fi listed but IsConnected false the guide opens as
            // well, so ConnectToTarget runs only when both checks pass.
            if (!CrossConnectivity.Current.ConnectionTypes.Contains(Plugin.Connectivity.Abstractions.ConnectionType.WiFi))
            {
                RedirectToConnectionGuide();
                return;
            }

            else if (CrossConnectivity.Current.IsConnected)
            {
                await ServiceLocator.Current.GetInstance<ConnectionHandler>().ConnectToTarget();
                // Uses the default false, so a failed connect both shows the error strip and opens
                // the connection guide.
                SetConnectionStatus();
            }
            else
            {
                RedirectToConnectionGuide();
            }
        }

        /// <summary>
        /// Set Connection Status
        /// </summary>

        public void SetConnectionStatus(bool isfromStartup = false)
        {
            // The status is read once ConnectToTarget's task has ended. There are three outcomes.
            // CONNECTED navigates to Main Page through the navigator alone, which keeps the history
            // and headers. DEMOMODE goes through NavigateToPage, which clears the history and
            // resets the underlines. Any other status shows the error strip and, unless the call
            // came from startup, also opens the connection guide.
            if (ConnectionHandler.Instance.ConnectStatus == ConnectionStatus.CONNECTED)
            {
                _navigator.NavigateTo("Main Page");
            }
            else if (ConnectionHandler.Instance.ConnectStatus != ConnectionStatus.DEMOMODE)
            {
                // Any status other than CONNECTED or DEMOMODE lands here, including one that is
                // still in progress when the task ends.
                ShowConnectionError();
                if (!isfromStartup)
                {
                    RedirectToConnectionGuide();
                }
            }
            else
            {
                // NavigateToPage clears the history and resets the underlines, so demo mode returns
                // to a root Main Page.
                NavigateToPage("Main Page");
            }
        }

        private void RedirectToConnectionGuide()
        {
            // Both branches move to the Connect To Unit page first. When
            // AppDataConstants.IsConnectionGuideShowProperty is true, the side menu is closed;
            // otherwise ConnectionGuidePopup opens modally over the main window, and
            // EnableButtonAndHeader runs only after it closes.
            if (@AppDataConstants.IsConnectionGuideShowProperty)
            {
                _navigator.NavigateTo("Connect To Unit");
                IsSubmenuOpen = false;
                EnableButtonAndHeader();
            }
            else
            {
                _navigator.NavigateTo("Connect To Unit");
                new ConnectionGuidePopup()
                {
                    Owner = Application.Current.MainWindow
                }.ShowDialog();
                EnableButtonAndHeader();
            }

        }
        /// <summary>
        /// To show strip error
        /// </summary>
        private static void ShowConnectionError()
        {
            // Dispatcher.Invoke runs the strip on the UI thread and blocks until it has been
            // shown, so this can be called from any thread.
            Application.Current.Dispatcher.Invoke(() =>
            {
                ErrorStrip.Show("Unable to connect. Please try again", 5000);
            });
        }

        /// <summary>
        /// To change the opacity when open the popup
        /// </summary>
        public void OpacityMinimum()
        {
            // Dims this view model's live monitor and ConnectionHandler's frame and breadcrumb to
            // 0.3 together. OpacityMaximum restores all three to 1, so calls are meant to be
            // paired around a popup.
            OpacityLiveMoitor = 0.3;
            ServiceLocator.Current.GetInstance<ConnectionHandler>().FrameOpacity = 0.3;
            ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 0.3;
        }

        /// <summary>
        /// To change opacity when close the popup
        /// </summary>
        public void OpacityMaximum()
        {
            OpacityLiveMoitor = 1;
            ServiceLocator.Current.GetInstance<ConnectionHandler>().FrameOpacity = 1;
            ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1;
        }

        /// <summary>
        /// Navigation
        /// </summary>
        /// <param name="name"></param>
        public void NavigateToPage(object name)
        {
            try
            {
                // Every call first closes the side menu, which through IsSubmenuOpen's setter also
                // folds every section. A page click therefore leaves the menu closed, and only the
                // Hamburger case reopens it.
                IsSubmenuOpen = false;
                // A non-string parameter becomes null and falls through to default, so the call
                // still runs the resets above and the finally block.
                PageName = name as string;
                DataSubMenu = Visibility.Collapsed;
                LiveMonitorSubMenu = Visibility.Collapsed;
                HelpSubMenu = Visibility.Collapsed;
                InformationSubMenu = Visibility.Collapsed;
                HelpUnitSettings = Visibility.Collapsed;
                // Set through the instance ServiceLocator returns rather than through this
                // instance.
                ServiceLocator.Current.GetInstance<MainPageViewModel>().IsFrameRefreshNeed = true;
                switch (PageName)
                {
                    #region Hamburger
                    // Reopens the menu that was just closed above, so the Hamburger parameter
                    // always leaves the menu open with every section folded.
                    case "Hamburger":
                        IsSubmenuOpen = true;
                        break;
                    #endregion

                    #region Live Monitor Unit
                    case "Live Monitor":
                        // Live Monitor, Fault History and Configure Unit Settings do nothing
                        // unless ConnectionHandler.Instance reports communication started; the
                        // resets before the switch still apply.
                        if (ConnectionHandler.Instance.IsCommunicationStarted)
                        {
                            // Makes the first header tab the active one: the tab parameters are
                            // set to the two case names, the first underline shows, the second
                            // hides, and the foregrounds swap. Fault History does the mirror
                            // image.
                            CommandParameterTextFirst = "Live Monitor";
                            CommandParameterTextSecond = "Fault History";
                            HeaderText = "Live Monitor";
                            _navigator.NavigateTo("Live Monitor");
                            Header2TextForeground = (Brush)new BrushConverter().ConvertFromString("#000000");
                            HeaderTextForeground = (Brush)new BrushConverter().ConvertFromString("#005691");

                            Header2Underline = Visibility.Hidden;
                            HeaderUnderline = Visibility.Visible;
                            ServiceLocator.Current.GetInstance<HPCDataTransfer>().DiagramPage(null);
                            EnableHeaderNavigation = true;
                            EnableButtonAndHeader();
                        }
                        break;
                    #region Back Button
                    case "Back":
                        // Moves the navigator back, then refreshes the back state. Returning onto
                        // Stored Data Configuration recomputes ShowEditButton as the forward case
                        // does: false in demo mode and true otherwise.
                        _navigator.GoBack();
                        EnableButtonAndHeader();
                        if (_navigator.CurrentPageKey == "Stored Data Configuration" && ConnectionHandler.Instance != null)
                        {
                            ServiceLocator.Current.GetInstance<ConfigureUnit>().ShowEditButton = !(ConnectionHandler.Instance.ConnectStatus == ConnectionStatus.DEMOMODE);
                        }
                        break;
                    #endregion
                    #endregion

                    #region Main Menu Bar
                    case "Main Page":
                        Header2Underline = Visibility.Hidden;
                        HeaderUnderline = Visibility.Hidden;
                        // History is cleared before navigating, so Main Page is pushed onto an
                        // empty history before EnableButtonAndHeader reads CanGoBack.
                        _navigator.ClearHistory();
                        _navigator.NavigateTo("Main Page");
                        EnableButtonAndHeader();
                        Header2Text = string.Empty;
                        break;
                    #endregion

                    #region CConnect Unit Menu
                    case "Connect To Unit":
                        // These two opacities are set to 1 even when the current page is already
                        // Connect To Unit, in which case nothing else in this case runs.
                        ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityConnectionToUnit3 = 1;
                        ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1;
                        if (_navigator.CurrentPageKey != "Connect To Unit")
                        {
                            CommandParameterTextFirst = "Connect To Unit";
                            Header2Text = string.Empty;
                            Header2Underline = Visibility.Hidden;
                            HeaderUnderline = Visibility.Hidden;
                            EnableHeaderNavigation = false;
                            // From demo mode a confirm box comes first, with the page behind
                            // dimmed to 0.3. On OK the demo is disconnected, the monitor buttons
                            // and mode name go back to the non-demo state, and a real connection
                            // is attempted; on Cancel nothing changes. Either way the opacity is
                            // restored to 1.
                            if (ConnectionHandler.Instance.ConnectStatus == ConnectionStatus.DEMOMODE)
                            {
                                ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 0.3;
                                ServiceLocator.Current.GetInstance<ConnectionHandler>().FrameOpacity = 0.3;
                                ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 0.3;

                                if (CustomMessageBox.Show("By connecting to the unit, you will end Demo Mode", "", MessageBoxButton.OKCancel, 125, 16) == MessageBoxResult.OK)
                                {
                                    _connectionHandlerViewModel = ServiceLocator.Current.GetInstance<ConnectionHandler>();
                                    _connectionHandlerViewModel.Disconnect();
                                    DisableMonitorUnit = Visibility.Hidden;
                                    EnableMonitorUnit = Visibility.Visible;
                                    ModeName = "Demo Mode";
                                    ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1;
                                    ServiceLocator.Current.GetInstance<ConnectionHandler>().FrameOpacity = 1;
                                    ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1;
                                    // ConnectToTargetFromMenuTile is async void, so it returns at
                                    // its first await and the opacity resets below run before the
                                    // connection attempt ends.
                                    ConnectToTargetFromMenuTile();
                                }
                                ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1;
                                ServiceLocator.Current.GetInstance<ConnectionHandler>().FrameOpacity = 1;
                                ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1;
                            }
                            else
                            {
                                ConnectToTargetFromMenuTile();
                            }
                        }
                        break;
                    #endregion

                    #region Fault History Menu
                    case "Fault History":
                        // Fault History first empties HPCDataTransfer's SearchedText, so each
                        // visit starts with no search text.
                        if (ConnectionHandler.Instance.IsCommunicationStarted)
                        {
                            ServiceLocator.Current.GetInstance<HPCDataTransfer>().SearchedText = string.Empty;
                            CommandParameterTextFirst = "Live Monitor";
                            CommandParameterTextSecond = "Fault History";
                            // Mirror of Live Monitor: the second tab's underline shows, the second
                            // foreground takes #005691 and the first turns #000000. The view model
                            // itself is passed to the navigator along with the page key.
                            Header2Underline = Visibility.Visible;
                            HeaderUnderline = Visibility.Hidden;
                            _navigator.NavigateTo("Fault History", this);
                            EnableButtonAndHeader();
                            HeaderTextForeground = (Brush)new BrushConverter().ConvertFromString("#000000");
                            Header2TextForeground = (Brush)new BrushConverter().ConvertFromString("#005691");
                            EnableHeaderNavigation = true;
                        }
                        break;
                    #endregion

                    #region Configure Unit Menu
                    case "Stored Data Configuration":
                        Header2Text = string.Empty;
                        Header2Underline = Visibility.Hidden;
                        HeaderUnderline = Visibility.Hidden;
                        // The null check guards only ShowEditButton, which is true unless the
                        // status is DEMOMODE. Example: CONNECTED gives true and DEMOMODE gives
                        // false. Navigation happens whether or not Instance is null.
                        if (ConnectionHandler.Instance != null)
                        {
                            ServiceLocator.Current.GetInstance<ConfigureUnit>().ShowEditButton = !(ConnectionHandler.Instance.ConnectStatus == ConnectionStatus.DEMOMODE);
                        }
                        _navigator.NavigateTo("Stored Data Configuration", this);
                        EnableHeaderNavigation = false;
                        EnableButtonAndHeader();
                        break;
                    #endregion

                    #region Stored Data Snapshot Menu
                    case "Stored Data Snapshot":
                        Header2Text = string.Empty;
                        Header2Underline = Visibility.Hidden;
                        HeaderUnderline = Visibility.Hidden;
                        // Applies the same edit-button rule to ConfigureUnit as Stored Data
                        // Configuration before navigating.
                        if (ConnectionHandler.Instance != null)
                        {
                            ServiceLocator.Current.GetInstance<ConfigureUnit>().ShowEditButton = !(ConnectionHandler.Instance.ConnectStatus == ConnectionStatus.DEMOMODE);
                        }
                        _navigator.NavigateTo("Stored Data Snapshot", this);
                        EnableHeaderNavigation = false;
                        EnableButtonAndHeader();
                        break;
                    #endregion

                    #region User Guide Menu
                    case "User Guide":
                        EnableButtonAndHeader();
                        // User Guide does not move the navigator. It dims the page, sets two
                        // UserGuideViewModel flags and shows the UserGuide window modally through
                        // the dispatcher, so the method waits here until the window closes.
                        ServiceLocator.Current.GetInstance<UserGuideViewModel>().IsUserGuideShowFromExtendedMenu = true;
                        ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 0.3;
                        ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 0.3;
                        ServiceLocator.Current.GetInstance<ConnectionHandler>().FrameOpacity = 0.3;
                        ServiceLocator.Current.GetInstance<UserGuideViewModel>().IsDonotShowVisible = false;
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            new UserGuide()
                            {
                                Owner = Application.Current.MainWindow
                            }.ShowDialog();
                        });
                        break;
                    #endregion

                    #region App Information Menu
                    case "App Information":
                        // App Information, Unit Information and Contact Information each clear the
                        // second header, turn header navigation off and hide both underlines; only
                        // Unit Information also calls ShowStrip on its view model, right after
                        // navigating.
                        Header2Text = string.Empty;
                        _navigator.NavigateTo("App Information", this);
                        EnableButtonAndHeader();
                        EnableHeaderNavigation = false;

                        Header2Underline = Visibility.Hidden;
                        HeaderUnderline = Visibility.Hidden;
                        break;
                    #endregion

                    #region Unit Information Menu
                    case "Unit Information":
                        Header2Text = string.Empty;
                        _navigator.NavigateTo("Unit Information", this);
                        ServiceLocator.Current.GetInstance<UnitInformationViewModel>().ShowStrip();
                        EnableButtonAndHeader();
                        EnableHeaderNavigation = false;
                        Header2Underline = Visibility.Hidden;
                        HeaderUnderline = Visibility.Hidden;
                        break;
                    #endregion

                    #region Contact Information Menu
                    case "Contact Information":
                        Header2Text = string.Empty;
                        _navigator.NavigateTo("Contact Information");
                        EnableButtonAndHeader();
                        EnableHeaderNavigation = false;
                        Header2Underline = Visibility.Hidden;
                        HeaderUnderline = Visibility.Hidden;
                        break;
                    #endregion

                    #region Legal Menu
                    case "Legal":
                        // Dims the page, then sets four SplashScreenViewModel values before
                        // ShowDialog, which blocks until the legal popup closes.
                        // EnableButtonAndHeader runs only after it has closed.
                        ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 0.3;
                        ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 0.3;
                        ServiceLocator.Current.GetInstance<ConnectionHandler>().FrameOpacity = 0.3;
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            LegalInformationPopup printDialog = new LegalInformationPopup();
                            printDialog.Owner = Application.Current.MainWindow;
                            ServiceLocator.Current.GetInstance<SplashScreenViewModel>().IsPrivacyChecked = true;
                            ServiceLocator.Current.GetInstance<SplashScreenViewModel>().IsCrossVisible = true;
                            ServiceLocator.Current.GetInstance<SplashScreenViewModel>().OpacityIAgree = 0.3;
                            ServiceLocator.Current.GetInstance<SplashScreenViewModel>().OpacityDecline = 0.3;
                            printDialog.ShowDialog();
                        });
                        EnableButtonAndHeader();
                        break;
                    #endregion

                    #region Configure Unit Settings Menu
                    case "Configure Unit Settings":
                        if (ConnectionHandler.Instance.IsCommunicationStarted)
                        {
                            // Navigates first and then calls SaveButtonEnabled on ConfigureUnit,
                            // so the call happens after the page change.
                            _navigator.NavigateTo("Configure Unit Settings");
                            ServiceLocator.Current.GetInstance<ConfigureUnit>().SaveButtonEnabled();
                            EnableHeaderNavigation = false;
                            EnableButtonAndHeader();
                            Header2Underline = Visibility.Hidden;
                            HeaderUnderline = Visibility.Hidden;
                        }
                        break;
                    #endregion

                    #region Disconnect From Unit
                    case "Disconnect From Unit":
                        ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 0.3;
                        ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 0.3;
                        ServiceLocator.Current.GetInstance<ConnectionHandler>().FrameOpacity = 0.3;
                        // Only Yes disconnects; No and Cancel fall through. In every case the
                        // dimming is undone before EnableButtonAndHeader runs.
                        if (CustomMessageBox.Show("Are you sure you would like to disconnect from the unit?", "", MessageBoxButton.YesNoCancel, 150, 16) == MessageBoxResult.Yes)
                        {
                            DisconnectFromUnit();
                        }
                        ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1;
                        ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1;
                        ServiceLocator.Current.GetInstance<ConnectionHandler>().FrameOpacity = 1;

                        EnableButtonAndHeader();
                        break;
                    #endregion

                    #region Demo Mode
                    case "Demo Mode":
                        _connectionHandlerViewModel = ServiceLocator.Current.GetInstance<ConnectionHandler>();
                        // Without a live CONNECTED status, demo starts straight away. With one,
                        // the CancelContinue box asks first, and only OK disconnects and then
                        // starts demo. Both paths end on a Main Page with no history and ModeName
                        // set to "End Demo Mode", so the next click on the mode entry takes the
                        // End Demo Mode case.
                        if (ConnectionHandler.Instance.ConnectStatus != ConnectionStatus.CONNECTED)
                        {
                            _connectionHandlerViewModel.StartDemoMode();
                            HeaderText = "";
                            Header2Text = "";
                            _navigator.ClearHistory();
                            _navigator.NavigateTo("Main Page");
                            // Through its setter this collapses both Connect and Disconnect, so
                            // only the Demo Mode button shows.
                            EnableDemoModeBtn = Visibility.Visible;
                            EnableButtonAndHeader();
                            ModeName = "End Demo Mode";
                            // The two demo paths set different brushes here: #005691 when starting
                            // without a connection, #525f6B after disconnecting first.
                            DemoModeSelected = (Brush)new BrushConverter().ConvertFromString("#005691");
                            Header2Underline = Visibility.Hidden;
                            HeaderUnderline = Visibility.Hidden;
                            DisableMonitorUnit = Visibility.Visible;
                            EnableMonitorUnit = Visibility.Hidden;
                        }
                        else
                        {
                            ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 0.3;
                            ServiceLocator.Current.GetInstance<ConnectionHandler>().FrameOpacity = 0.3;
                            ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 0.3;

                            if (CustomMessageBox.Show("By continuing to Demo Mode, you will be disconnected from the unit", "", 150, 16, "CancelContinue") == MessageBoxResult.OK)
                            {
                                _connectionHandlerViewModel.Disconnect();
                                _connectionHandlerViewModel.StartDemoMode();
                                EnableDemoModeBtn = Visibility.Visible;
                                HeaderText = "";
                                Header2Text = "";
                                _navigator.ClearHistory();
                                _navigator.NavigateTo("Main Page");
                                DemoModeSelected = (Brush)new BrushConverter().ConvertFromString("#525f6B");
                                EnableButtonAndHeader();
                                ModeName = "End Demo Mode";
                                Header2Underline = Visibility.Hidden;
                                HeaderUnderline = Visibility.Hidden;
                                DisableMonitorUnit = Visibility.Visible;
                                EnableMonitorUnit = Visibility.Hidden;
                            }
                            ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1;
                            ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1;
                            ServiceLocator.Current.GetInstance<ConnectionHandler>().FrameOpacity = 1;
                        }
                        break;
                    #endregion

                    #region End Demo Mode
                    case "End Demo Mode":
                        ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 0.3;
                        ServiceLocator.Current.GetInstance<ConnectionHandler>().FrameOpacity = 0.3;
                        ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 0.3;
                        // Only Yes ends demo: it disconnects and restores ModeName and the monitor
                        // buttons, without navigating or changing the connect and disconnect
                        // button visibilities in this case.
                        if (CustomMessageBox.Show("Do you want to end Demo Mode?", "", MessageBoxButton.YesNoCancel, 125, 16) == MessageBoxResult.Yes)
                        {
                            _connectionHandlerViewModel = ServiceLocator.Current.GetInstance<ConnectionHandler>();
                            _connectionHandlerViewModel.Disconnect();
                            ModeName = "Demo Mode";
                            DisableMonitorUnit = Visibility.Hidden;
                            EnableMonitorUnit = Visibility.Visible;
                        }
                        ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1;
                        ServiceLocator.Current.GetInstance<ConnectionHandler>().FrameOpacity = 1;
                        ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1;
                        break;
                    #endregion

                    default:
                        break;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs after every case, including one that throws into the empty catch above.
                MenuIsEnabled = false;

            }
        }

        /// <summary>
        /// Disconnect form unit
        /// </summary>
        public void DisconnectFromUnit()
        {
            // Resolves ConnectionHandler again and keeps it in _connectionHandlerViewModel before
            // disconnecting, then swaps the monitor buttons back: DisableMonitorUnit hidden and
            // EnableMonitorUnit visible. The connect and disconnect button visibilities are not
            // changed here.
            _connectionHandlerViewModel = ServiceLocator.Current.GetInstance<ConnectionHandler>();
            _connectionHandlerViewModel.Disconnect();
            DisableMonitorUnit = Visibility.Hidden;
            EnableMonitorUnit = Visibility.Visible;
        }
        #endregion
    }
}
