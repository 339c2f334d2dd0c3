/*
 * Drives the splash screen's consent flow. At construction it loads saved consent flags, and it
 * keeps I Agree enabled only while both the terms and privacy boxes are ticked. It switches
 * between the license and legal tabs by swapping the border, colour and visibility values the view
 * binds to. ShowLegalPopUp decides whether to show the legal dialog or move on, and LicenseAgree
 * and NotUpdateApplication then close dialogs and open either the main window or the user guide.
 * Several setters copy their values into static AppDataConstants fields, which
 * ApplicationPropertiesSave writes to the properties file and GetApplicationProperties reads back
 * by position.
 */
using LANVETEC.Helpers;
using LANVETEC.Service.FileOperation;
using LANVETEC.View;
using LANVETEC.View.Popups;
using LANVETEC.View.ReusableComponents;
using LANVETEC.ViewModel;
using LANVETEC.Common.Constant;
using LANVETEC.SplashScreenWindow;
using GalaSoft.MvvmLight;
using CommonServiceLocator;
using System;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.Remoting.Messaging;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;

namespace LANVETEC.ViewModel
{
    /// <summary>
    /// NotUpdateApplication dims the splash screen through the instance the ServiceLocator returns
    /// rather than through this one, so that opacity change only reaches a view bound to the
    /// located instance.
    /// </summary>
    public class SplashScreenViewModel : BaseViewModel
    {
        #region Public Properties

        public double WindowOpacity
        {
            get { return _windowOpacity; }
            set { _windowOpacity = value; RaisePropertyChanged(); }
        }
        public double SplashScreenOpacity
        {
            get { return _splashScreenOpacity; }
            set { _splashScreenOpacity = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// Showing the cross disables I Agree, but hiding it leaves IsEnabledIAgree unchanged.
        /// Re-enabling only happens when a checkbox setter runs again with both boxes ticked.
        /// </summary>
        public bool IsCrossVisible
        {
            get { return _isCrossVisible; }
            set
            {
                _isCrossVisible = value;
                if (value == true)
                    IsEnabledIAgree = false;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Setting Visible starts a ten-second wait on the UI thread, after which
        /// NotNowPopupCollapse navigates unless isNavigatedToHome is already set. Dispatcher.Invoke
        /// returns once the async lambda reaches its await, so the setter does not block for the
        /// delay. Each Visible assignment starts another wait.
        /// </summary>
        public Visibility NotNowCommandPopup
        {
            get { return _notNowCommandPopup; }
            set
            {
                _notNowCommandPopup = value;
                RaisePropertyChanged();
                if (value == Visibility.Visible)
                {
                    Application.Current.Dispatcher.Invoke(async () =>
                    {
                        await Task.Delay(10000);
                        // Passes whatever is the main window when the wait ends. On the
                        // user-guide-shown path NotUpdateApplication casts it to the splash screen
                        // type, so the splash must still be the main window at that moment.
                        NotNowPopupCollapse(Application.Current.MainWindow);
                    });
                }

            }
        }
        public Visibility LegalInfo
        {
            get { return _legalInfo; }
            set { _legalInfo = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// The setter copies the value to the static AppDataConstants field, which
        /// ApplicationPropertiesSave writes out as IsConnectionGuideShow.
        /// </summary>
        public bool IsConnectionGuideOpen
        {
            get
            {
                return _isConnectionGuideOpen;
            }

            set
            {
                _isConnectionGuideOpen = value;
                AppDataConstants.IsConnectionGuideShowProperty = IsConnectionGuideOpen;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The static copy set here is what NotUpdateApplication reads to choose between opening
        /// the main window directly and showing the user guide.
        /// </summary>
        public bool IsUserGuideShow
        {
            get
            {
                return _isUserGuideShow;
            }

            set
            {
                _isUserGuideShow = value;
                AppDataConstants.IsUserGuideShowProperty = IsUserGuideShow;
                RaisePropertyChanged(nameof(IsUserGuideShow));
            }
        }



        /// <summary>
        /// Both checkbox setters apply the same rule. I Agree is enabled at opacity 1 only when
        /// terms and privacy are both true, and otherwise disabled at 0.3. For example, terms true
        /// with privacy false gives 0.3 and disabled, and ticking privacy then gives 1 and enabled.
        /// </summary>
        public bool IsTermsAndConditionChecked
        {
            get
            {
                return _isTermsAndConditionChecked;
            }

            set
            {
                _isTermsAndConditionChecked = value;
                RaisePropertyChanged(nameof(IsTermsAndConditionChecked));
                if (IsTermsAndConditionChecked && IsPrivacyChecked)
                {
                    OpacityIAgree = 1;
                    IsEnabledIAgree = true;
                }
                else
                {
                    OpacityIAgree = 0.3;
                    IsEnabledIAgree = false;
                }
                // This flag also decides whether ShowLegalPopUp skips the dialog and whether
                // ApplicationPropertiesSave writes anything at all.
                AppDataConstants.IsTermsAndConditionCheckedProperty = IsTermsAndConditionChecked;
            }
        }




        /// <summary>
        /// This setter mirrors the terms setter. Its static copy is not among the fields
        /// ApplicationPropertiesSave writes, so privacy consent starts false on every launch.
        /// </summary>
        public bool IsPrivacyChecked
        {
            get
            {
                return _isPrivacyChecked;
            }

            set
            {
                _isPrivacyChecked = value;
                RaisePropertyChanged(nameof(IsPrivacyChecked));
                if (IsTermsAndConditionChecked && IsPrivacyChecked)
                {
                    OpacityIAgree = 1;
                    IsEnabledIAgree = true;
                }
                else
                {
                    OpacityIAgree = 0.3;
                    IsEnabledIAgree = false;
                }
                AppDataConstants.IsPrivacyCheckedProperty = IsPrivacyChecked;
            }
        }

        public bool IsEnabledIAgree
        {
            get
            {
                return _isEnabledIAgree;
            }

            set
            {
                _isEnabledIAgree = value;
                RaisePropertyChanged();
            }
        }
        public double OpacityDecline
        {
            get { return _opacityDecline; }
            set
            {
                _opacityDecline = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// The backing value starts at 0 until the constructor sets 0.3.
        /// </summary>
        public double OpacityIAgree { get { return _opacityIAgree; } set { _opacityIAgree = value; RaisePropertyChanged(); } }
        /// <summary>
        /// The tab properties below are changed only in matching sets by LicensePage and LegalPage.
        /// The active tab gets a 1,1,1,0 border, the blue brush, Visible content and a Visible
        /// marker. The other tab gets zero thickness, black text, Collapsed content and a Hidden
        /// marker, which still takes layout space.
        /// </summary>
        public Visibility IsVisibleLicenseTab
        {
            get
            {
                return _isVisibleLicenseTab;
            }

            set
            {
                _isVisibleLicenseTab = value;
                RaisePropertyChanged();
            }
        }

        public Visibility IsVisibleLegalTab
        {
            get
            {
                return _isVisibleLegalTab;
            }

            set
            {
                _isVisibleLegalTab = value;
                RaisePropertyChanged();
            }
        }

        public SolidColorBrush LicenseForeground
        {
            get
            {
                return _licenseForeground;
            }

            set
            {
                _licenseForeground = value;
                RaisePropertyChanged();
            }
        }

        public SolidColorBrush LegalForeground
        {
            get
            {
                return _legalForeground;
            }

            set
            {
                _legalForeground = value;
                RaisePropertyChanged();
            }
        }

        //Border
        public Thickness LicenseBorderThickness
        {
            get
            {
                return _licenseBorderThickness;
            }

            set
            {
                _licenseBorderThickness = value;
                RaisePropertyChanged();
            }
        }

        public Thickness LegalBorderThickness
        {
            get
            {
                return _legalBorderThickness;
            }

            set
            {
                _legalBorderThickness = value;
                RaisePropertyChanged();
            }
        }
        public Visibility IsBorderLicense
        {
            get
            {
                return _isBorderLicense;
            }

            set
            {
                _isBorderLicense = value;
                RaisePropertyChanged();
            }
        }
        public Visibility IsBorderLegal
        {
            get
            {
                return _isBorderLegal;
            }

            set
            {
                _isBorderLegal = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Static, so this flag is shared by every instance and never reset here. Once it is true,
        /// NotNowPopupCollapse does nothing.
        /// </summary>
        public static bool isNavigatedToHome { get; set; } = false;
        #endregion

        #region Backing Properties
        public string Copyright
        {
            get
            {
                return "App Version " + AppDataConstants.APPVERSION + "|Ixdalin Thermotechnology|" + "" + '\u00A9' +" Copyright"+ "" + 2017;
            }
        }
        /// <summary>
        /// The backing members are public auto-properties. Assigning them directly skips
        /// RaisePropertyChanged, so the view only updates through the wrapper properties above.
        /// </summary>
        public bool _isCrossVisible { get; set; }
        public double _windowOpacity { get; private set; } = 1;
        public double _splashScreenOpacity { get; set; } = 1;
        //Border
        public Thickness _licenseBorderThickness { get; private set; }
        public Thickness _legalBorderThickness { get; private set; }
        public SolidColorBrush _licenseForeground { get; private set; }
        public SolidColorBrush _legalForeground { get; private set; }
        public Visibility _isVisibleLicenseTab { get; private set; }
        public Visibility _isVisibleLegalTab { get; private set; }
        public Visibility _isBorderLicense { get; private set; }
        public Visibility _isBorderLegal { get; private set; }
        public RelayCommand _licenseCommand { get; private set; }
        public RelayCommand _legalCommand { get; private set; }
        public Visibility _notNowCommandPopup { get; private set; }

        public Visibility _legalInfo { get; private set; }
        public bool _isTermsAndConditionChecked { get; private set; }
        public bool _isPrivacyChecked { get; private set; }
        public bool _isEnabledIAgree { get; private set; }
        public bool _isUserGuideShow { get; private set; }
        public bool _isConnectionGuideOpen { get; private set; }
        #endregion

        #region CommandHandling

        public RelayCommand IAgree { get; set; }
        /// <summary>
        /// Expression-bodied commands like this one create a new RelayCommand on every read, so
        /// each binding read gets its own instance.
        /// </summary>
        public RelayCommand CloseLegalPage => new RelayCommand(obj => CloseLegalPagePopup(obj));
        /// <summary>
        /// Shares its handler with ShowPdfCommand, and the binding parameter picks the document.
        /// </summary>
        public RelayCommand OSSCommand => new RelayCommand(obj => ShowPdf(obj));
        /// <summary>
        /// Expects the window to close as the parameter. It then restores the main page and
        /// breadcrumb opacities that ShowWebBrowser lowered to 0.3, resolving both view models
        /// through the ServiceLocator.
        /// </summary>
        public void CloseLegalPagePopup(object obj)
        {
            try
            {
                (obj as Window).Close();
                ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1;
                ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1;
                ServiceLocator.Current.GetInstance<ConnectionHandler>().FrameOpacity = 1;
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Passes straight through to the backing property without change notification. The
        /// constructor assigns it once.
        /// </summary>
        public RelayCommand LicenseCommand
        {
            get { return _licenseCommand; }
            set { _licenseCommand = value; }
        }
        public RelayCommand LegalCommand
        {
            get { return _legalCommand; }
            set { _legalCommand = value; }
        }
        public RelayCommand ShowWebBrowserCommand => new RelayCommand(obj => ShowWebBrowser(obj));
        public RelayCommand ClosePdfViewerCommand => new RelayCommand(obj => ClosePdfViwer(obj));
        public RelayCommand ShowPdfCommand => new RelayCommand(obj => ShowPdf(obj));
        public RelayCommand NotNowCommand { get; set; }
        /// <summary>
        /// Opens the download page with the shell's default handler, and any exception from
        /// Process.Start is caught.
        /// </summary>
        public RelayCommand CheckForUpdateCommand => new RelayCommand(obj =>
        {
            try
            {
                Process.Start("https://product-downloads.example/easystart/");
            }
            catch (Exception ex) { }
        });
        public RelayCommand DeclineCommand { get; set; }
        #endregion
        #region Constructor
        /// <summary>
        /// GetApplicationProperties is async void and not awaited. The order between its setters
        /// and the defaults assigned below therefore depends on when the file read completes.
        /// </summary>
        public SplashScreenViewModel()
        {
            var obj = Application.Current.MainWindow;
            GetApplicationProperties();
            OpacityIAgree = 0.3;
            IsEnabledIAgree = false;
            IAgree = new RelayCommand(LicenseAgree);
            NotNowCommand = new RelayCommand(NotUpdateApplication);
            DeclineCommand = new RelayCommand(DeclineApplication);
            LegalInfo = Visibility.Visible;
            // Assigning Collapsed raises the change but does not start the not-now timer, which
            // only Visible does.
            NotNowCommandPopup = Visibility.Collapsed;
            LicenseCommand = new RelayCommand(LicensePage);
            LegalCommand = new RelayCommand(LegalPage);
            LegalBorderThickness = new Thickness(0, 0, 0, 0);
            // The license tab starts selected, with the same values LicensePage sets.
            LicenseBorderThickness = new Thickness(1, 1, 1, 0);
            LegalForeground = new SolidColorBrush(Colors.Black);
            LicenseForeground = (SolidColorBrush)new BrushConverter().ConvertFrom("#005691");
            IsVisibleLegalTab = Visibility.Collapsed;
            IsVisibleLicenseTab = Visibility.Visible;
            IsBorderLicense = Visibility.Visible;
            IsBorderLegal = Visibility.Hidden;
        }
        #endregion
        #region Legal

        public double _opacityDecline { get; private set; } = 1;
        public double _opacityIAgree { get; private set; }
        #endregion
        #region Licence

        /// <summary>
        /// Selects the legal tab and ignores its parameter. It sets the exact opposite of
        /// LicensePage, so the two must be changed together to keep exactly one tab looking
        /// selected.
        /// </summary>
        private void LegalPage(object obj)
        {
            LegalBorderThickness = new Thickness(1, 1, 1, 0);
            LicenseBorderThickness = new Thickness(0, 0, 0, 0);
            LicenseForeground = new SolidColorBrush(Colors.Black);
            LegalForeground = (SolidColorBrush)new BrushConverter().ConvertFrom("#005691");
            IsVisibleLegalTab = Visibility.Visible;
            IsVisibleLicenseTab = Visibility.Collapsed;
            IsBorderLegal = Visibility.Visible;
            IsBorderLicense = Visibility.Hidden;
        }

        /// <summary>
        /// Selects the license tab and ignores its parameter. It sets the same values the
        /// constructor uses as defaults.
        /// </summary>
        private void LicensePage(object obj)
        {
            LicenseBorderThickness = new Thickness(1, 1, 1, 0);
            LegalBorderThickness = new Thickness(0, 0, 0, 0);
            LegalForeground = new SolidColorBrush(Colors.Black);
            LicenseForeground = (SolidColorBrush)new BrushConverter().ConvertFrom("#005691");
            IsVisibleLicenseTab = Visibility.Visible;
            IsVisibleLegalTab = Visibility.Collapsed;
            IsBorderLicense = Visibility.Visible;
            IsBorderLegal = Visibility.Hidden;
        }
        #endregion
        #region Functionalities
        //Legal Popup
        public void ShowLegalPopUp()
        {
            try
            {
                // A saved terms acceptance skips the legal dialog. When CheckForUpdate returns
                // true, the not-now popup and its timer start. Otherwise the splash returns to
                // full opacity and NotUpdateApplication continues with the current main window,
                // which must be the splash screen.
                if (IsTermsAndConditionChecked == true)
                {
                    if (CheckForUpdate())
                        NotNowCommandPopup = Visibility.Visible;
                    else
                    {
                        SplashScreenOpacity = 1;
                        NotUpdateApplication(Application.Current.MainWindow);
                    }

                }
                else
                {
                    // Without acceptance, the splash is dimmed and the legal popup opens modally.
                    // ShowDialog blocks until LicenseAgree or another handler closes it.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        SplashScreenOpacity = 0.3;
                        LegalInformationPopup LicencePopup = new LegalInformationPopup();
                        LicencePopup.Owner = Application.Current.MainWindow;
                        LicencePopup.ShowDialog();
                    });
                }
            }
            catch (Exception ex)
            { }
        }
        private void ShowWebBrowser(object obj)
        {
            try
            {

                // The main page and breadcrumb are dimmed for any parameter, but only the string
                // "Terms of Service" opens the browser dialog. CloseLegalPagePopup later sets both
                // opacities back to 1.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 0.3;
                    ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 0.3;
                    var privacyLink = obj as string;
                    if (privacyLink == "Terms of Service")
                    {
                        WebBrowser webBrowser = new WebBrowser("https://www.climate-products.example/termsofuse");
                        webBrowser.Owner = Application.Current.MainWindow;
                        webBrowser.ShowDialog();
                    }
                });
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Show Pdf
        /// </summary>
        /// <param name="param"></param>
        public void ShowPdf(object param)
        {
            // Runs synchronously on the UI thread. Each known key opens its PDF modally, with
            // "SplashScreen" passed as the viewer's second argument. Any other value, including
            // null, matches no case and shows nothing.
            Application.Current.Dispatcher.Invoke(() =>
            {
                var reqPdf = param as string;
                switch (reqPdf)
                {
                    case "EULA":
                        PdfViewer pdfViewerTC = new PdfViewer("Ixdalin_EasyStart_Terms_and_Conditions.pdf", "SplashScreen");
                        pdfViewerTC.Owner = Application.Current.MainWindow;
                        pdfViewerTC.ShowDialog();
                        break;
                    case "Privacy":
                        PdfViewer pdfViewerPC = new PdfViewer("Ixdalin_EasyStart_Privacy_Policy.pdf", "SplashScreen");
                        pdfViewerPC.Owner = Application.Current.MainWindow;
                        pdfViewerPC.ShowDialog();
                        break;
                    case "OSS":
                        PdfViewer pdfViewerOSS = new PdfViewer("OSS.pdf", "SplashScreen");
                        pdfViewerOSS.Owner = Application.Current.MainWindow;
                        pdfViewerOSS.ShowDialog();
                        break;
                }
            });
        }

        /// <summary>
        /// Counterpart to ShowPdf: it closes the viewer window passed as the parameter.
        /// </summary>
        private void ClosePdfViwer(object param)
        {
            try
            {
                (param as Window).Close();
            }
            catch (Exception ex)
            {
            }
        }

        private void NotUpdateApplication(object obj)
        {
            // When this is true, the user goes straight to the main window. Otherwise the user
            // guide opens as a modal dialog over the dimmed splash screen, and opens the main
            // window itself when it closes.
            if (AppDataConstants.IsUserGuideShowProperty)
            {
                // The new window is shown and made the application's main window before the splash
                // closes, so closing the splash no longer closes the main window.
                MainWindow mainwindow = new MainWindow();

                mainwindow.Show();
                Application.Current.MainWindow = mainwindow;
                ((LANVETEC.SplashScreenWindow.SplashScreen)obj).Close();
                isNavigatedToHome = true;
            }
            else
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    ServiceLocator.Current.GetInstance<SplashScreenViewModel>().SplashScreenOpacity = 0.3;
                    UserGuide userGuidePopup = new UserGuide();
                    userGuidePopup.Owner = Application.Current.MainWindow;
                    // Set before ShowDialog, which blocks until the guide closes. A not-now timer
                    // that fires while the guide is open then finds the flag set and does nothing.
                    isNavigatedToHome = true;
                    userGuidePopup.ShowDialog();
                });
            }
        }

        //Decline
        private void DeclineApplication(object obj)
        {
            // Closes whatever is the main window at the time, which on the splash path is the
            // splash screen itself.
            Application.Current.MainWindow.Close();
        }

        /// <summary>
        /// Expects the legal popup as the parameter. Closing it ends the ShowDialog call in
        /// ShowLegalPopUp once this handler returns. The save runs after navigation and is not
        /// awaited.
        /// </summary>
        private void LicenseAgree(object obj)
        {
            try
            {
                var legalPopup = obj as LegalInformationPopup;
                legalPopup.Close();
                if (CheckForUpdate())
                {
                    NotNowCommandPopup = Visibility.Visible;
                }
                else
                {
                    NotUpdateApplication(Application.Current.MainWindow);
                }
                ApplicationPropertiesSave();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// ShowLegalPopUp and LicenseAgree both branch on this result. True shows the not-now popup
        /// with its timer, and false navigates at once.
        /// </summary>
        public bool CheckForUpdate()
        {
            return false;
        }
        //Application properties Save
        private async void ApplicationPropertiesSave()
        {
            // Nothing is written unless terms were accepted. Values come from the static
            // AppDataConstants copies, not from the instance members, so they are only current if
            // the setters have run. As an async void method, callers cannot await the write or
            // observe its exceptions.
            if (IsTermsAndConditionChecked)
            {
                await FileHandlingService.SaveApplicationProperty("IsTermsAndConditionChecked=" + AppDataConstants.IsTermsAndConditionCheckedProperty.ToString() + ";IsUserGuideShow=" + AppDataConstants.IsUserGuideShowProperty.ToString() + ";IsConnectionGuideShow=" + AppDataConstants.IsConnectionGuideShowProperty.ToString() + ";LastUpdateCheckDate=" + AppDataConstants.LastUpdateCheckDateProperty);
            }
        }
        //Application properties Get
        private async void GetApplicationProperties()
        {
            // A null result leaves every flag at its default of false, so ShowLegalPopUp takes the
            // dialog branch.
            var appProperties = await FileHandlingService.GetApplicationProperty();
            if (appProperties != null)
            {
                // Fields are read by position, not by key, so this order must match the string
                // built in ApplicationPropertiesSave. For example,
                // "IsTermsAndConditionChecked=True;IsUserGuideShow=False;IsConnectionGuideShow=False"
                // gives True, False, False. Fewer than three fields, or a field without '=',
                // throws here. Values go through the property setters, so the I Agree state and
                // the AppDataConstants copies are updated too. The fourth field, the last update
                // check, is kept so that the next save writes it again.
                IsTermsAndConditionChecked = Convert.ToBoolean(appProperties.Split(';')[0].Split('=')[1]);
                IsUserGuideShow = Convert.ToBoolean(appProperties.Split(';')[1].Split('=')[1]);
                IsConnectionGuideOpen = Convert.ToBoolean(appProperties.Split(';')[2].Split('=')[1]);
                // Contains checks the whole string, but the value is always taken from the fourth
                // field, so the date must stay in fourth place when saved.
                if (appProperties.Contains("LastUpdateCheckDate"))
                {
                    AppDataConstants.LastUpdateCheckDateProperty = Convert.ToDateTime(appProperties.Split(';')[3].Split('=')[1]);
                }
            }
        }
        /// <summary>
        /// Called when the not-now timer ends. Once isNavigatedToHome is set it does nothing, so a
        /// user who has already moved on is not navigated again. Otherwise it calls
        /// NotUpdateApplication on the UI thread with the window it was given.
        /// </summary>
        private void NotNowPopupCollapse(object param, bool? isNavigated = null)
        {
            if (isNavigatedToHome) { }
            else
            {
            Application.Current.Dispatcher.Invoke(() =>
            {
                NotUpdateApplication(param);
            });
            }
        }
        #endregion

    }
}
