/*
 * Backs a two-tab legal screen: LicensePage and LegalPage switch a fixed set of bound properties
 * so that one tab's content shows with its header styled as active, while the other tab is
 * collapsed and plain. The remaining commands open modal document windows, either a web browser
 * window or a PDF viewer. Before opening one, they dim this page and two other view models
 * resolved through ServiceLocator. ClosePdfViewerCommand resets those opacities to 1 and closes
 * the window it receives, so it is the call that undoes the dimming after a dialog.
 */
using LANVETEC.Helpers;
using LANVETEC.View;
using LANVETEC.View.ReusableComponents;
using CommonServiceLocator;
using System;
using System.Windows;
using System.Windows.Media;


namespace LANVETEC.ViewModel
{
    public class LegalViewModel : BaseViewModel
    {
        #region properties

        #region boolean
        /// <summary>
        /// Public read, private write; this is the storage behind IsTermsAndConditionChecked. The
        /// other underscore-named properties in this class follow the same pattern.
        /// </summary>
        public bool _isTermsAndConditionChecked { get; private set; }

        /// <summary>
        /// The setter passes null instead of a property name to RaisePropertyChanged. Every setter
        /// below does the same, except those of LicenseCommand and LegalCommand, which raise
        /// nothing.
        /// </summary>
        public bool IsTermsAndConditionChecked
        {
            get { return _isTermsAndConditionChecked; }
            set
            {
                _isTermsAndConditionChecked = value;
                RaisePropertyChanged(null);
            }
        }
        #endregion

        #region visibility

        /// <summary>
        /// These tab and border visibilities are only ever set in pairs by the constructor,
        /// LicensePage and LegalPage, so exactly one tab is Visible at a time.
        /// </summary>
        public Visibility _isVisibleLicenseTab { get; private set; }

        public Visibility _isVisibleLegalTab { get; private set; }

        public Visibility _isBorderLicense { get; private set; }

        public Visibility _isBorderLegal { get; private set; }

        public Visibility IsVisibleLicenseTab
        {
            get { return _isVisibleLicenseTab; }
            set
            {
                _isVisibleLicenseTab = value;
                RaisePropertyChanged(null);
            }
        }

        public Visibility IsVisibleLegalTab
        {
            get { return _isVisibleLegalTab; }
            set
            {
                _isVisibleLegalTab = value;
                RaisePropertyChanged(null);
            }
        }


        #endregion

        #region number
        /// <summary>
        /// Starts at 1 (fully opaque); the dialog methods lower it to 0.2 and ClosePdfViwer sets it
        /// back to 1.
        /// </summary>
        public double _legalPageOpacity { get; private set; } = 1;

        #endregion

        #region string (Complex)

        public SolidColorBrush _licenseForeground { get; private set; }

        public SolidColorBrush _legalForeground { get; private set; }

        public SolidColorBrush LicenseForeground
        {
            get { return _licenseForeground; }
            set
            {
                _licenseForeground = value;
                RaisePropertyChanged(null);
            }
        }

        public SolidColorBrush LegalForeground
        {
            get { return _legalForeground; }
            set
            {
                _legalForeground = value;
                RaisePropertyChanged(null);
            }
        }

        public double LegalPageOpacity
        {
            get { return _legalPageOpacity; }
            set
            {
                _legalPageOpacity = value;
                RaisePropertyChanged(null);
            }
        }

        /// <summary>
        /// The active tab header gets Thickness(1,1,1,0), which is left, top and right with no
        /// bottom edge; the inactive header gets zero thickness.
        /// </summary>
        public Thickness _licenseBorderThickness { get; private set; }

        public Thickness _legalBorderThickness { get; private set; }

        public Thickness LicenseBorderThickness
        {
            get { return _licenseBorderThickness; }
            set
            {
                _licenseBorderThickness = value;
                RaisePropertyChanged(null);
            }
        }

        public Thickness LegalBorderThickness
        {
            get { return _legalBorderThickness; }
            set
            {
                _legalBorderThickness = value;
                RaisePropertyChanged(null);
            }
        }

        public Visibility IsBorderLicense
        {
            get { return _isBorderLicense; }
            set
            {
                _isBorderLicense = value;
                RaisePropertyChanged(null);
            }
        }

        public Visibility IsBorderLegal
        {
            get { return _isBorderLegal; }
            set
            {
                _isBorderLegal = value;
                RaisePropertyChanged(null);
            }
        }

        #endregion
        #region Relay Command

        /// <summary>
        /// These are assigned once in the constructor, unlike the three dialog commands below.
        /// </summary>
        public RelayCommand _licenseCommand { get; private set; }
        public RelayCommand _legalCommand { get; private set; }


        /// <summary>
        /// This getter builds a new RelayCommand on every read, wrapping the private method with
        /// the command parameter passed through unchanged.
        /// </summary>
        public RelayCommand ShowWebBrowserCommand
        {
            get
            {
                return new RelayCommand((obj) =>
                {
                    ShowWebBrowser(obj);
                });
            }
        }

        public RelayCommand ClosePdfViewerCommand
        {
            get
            {
                return new RelayCommand((obj) =>
                {
                    ClosePdfViwer(obj);
                });
            }
        }

        public RelayCommand ShowPdfCommand
        {
            get
            {
                return new RelayCommand((obj) =>
                {
                    showPdf(obj);
                });
            }
        }

        public RelayCommand LicenseCommand{
            get { return _licenseCommand; }
            set { _licenseCommand = value; }
        }

        public RelayCommand LegalCommand{
            get { return _legalCommand; }
            set { _legalCommand = value; }
        }

        #endregion

        #endregion

        #region constructor
        /// <summary>
        /// Starts on the Legal tab by setting the same values LegalPage sets. If either the
        /// constructor or LegalPage changes, the other must change with it to keep the initial
        /// state and the tab-click state the same.
        /// </summary>
        public LegalViewModel()
        {
            LicenseCommand = new RelayCommand(LicensePage);
            LegalCommand = new RelayCommand(LegalPage);

            LegalBorderThickness = new Thickness(1,1,1,0);
            LicenseBorderThickness = new Thickness(0, 0, 0, 0);
            LicenseForeground = new SolidColorBrush(Colors.Black);
            // The active tab's foreground comes from this hex string through BrushConverter; the
            // inactive tab gets a plain black brush.
            LegalForeground = (SolidColorBrush)new BrushConverter().ConvertFrom("#005691");
            IsVisibleLegalTab = Visibility.Visible;
            IsVisibleLicenseTab = Visibility.Collapsed;
            // Inactive borders use Hidden rather than Collapsed, so WPF keeps their layout space
            // and the tab headers do not shift when switching.
            IsBorderLegal = Visibility.Visible;
            IsBorderLicense = Visibility.Hidden;
            
        }
        #endregion

        #region methods
        /// <summary>
        /// Mirror image of LegalPage: every property that method sets to the active value is set
        /// here to the inactive one, and the reverse.
        /// </summary>
        public void LicensePage(object obj)
        {
            LicenseBorderThickness = new Thickness(1, 1, 1, 0);
            LegalBorderThickness = new Thickness(0, 0, 0, 0);
            LegalForeground = new SolidColorBrush(Colors.Black);
            LicenseForeground = (SolidColorBrush)new BrushConverter().ConvertFrom("#005691");
            IsVisibleLicenseTab = Visibility.Visible;
            IsVisibleLegalTab = Visibility.Collapsed;

            // Both border visibilities are set together so that only the License border is shown.
            IsBorderLicense = Visibility.Visible;
            IsBorderLegal = Visibility.Hidden;
        }

        public void LegalPage(object obj)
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
        /// Runs on the UI thread through Dispatcher.Invoke, which waits for the delegate to finish.
        /// Because ShowDialog blocks, the whole call returns only after the browser window closes.
        /// </summary>
        private void ShowWebBrowser(object obj)
        {
            try
            {
                Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    // The dimming (0.3 on the other two view models, 0.2 on this page) happens
                    // before the parameter is checked.
                    ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 0.3;
                    ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 0.3;
                    LegalPageOpacity = 0.2;

                    // The parameter is matched against an exact string. A non-string parameter
                    // becomes null through the "as" cast and matches nothing.
                    string param = obj as string;
                    if (param == "Terms of Service")
                    {
                        const string url = "https://play.google.com/about/play-terms.html";
                        // The main window is set as Owner so the modal window stays tied to it.
                        WebBrowser documentWindow = new WebBrowser(url) { Owner = Application.Current.MainWindow };
                        documentWindow.ShowDialog();
                    }
                }));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Dims the same three opacities as ShowWebBrowser, but does so before entering the
        /// dispatcher call rather than inside it.
        /// </summary>
        private void showPdf(object param)
        {
            ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 0.3;
            ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 0.3;
            LegalPageOpacity = 0.2;
            Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                string type = param as string;
                // "EULA" and "Privacy" each open a PdfViewer with a file name and the title
                // "Legal". Any other value, or null, matches no case and opens no window.
                switch (type)
                {
                    case "EULA":
                        {
                            var url = "Ixdalin_EasyStart_Terms_and_Conditions.pdf";
                            PdfViewer documentWindow = new PdfViewer(url,"Legal") { Owner = Application.Current.MainWindow };
                            documentWindow.ShowDialog();
                        }
                        break;

                    case "Privacy":
                        {
                            var url = "Ixdalin_EasyStart_Privacy_Policy.pdf";
                            PdfViewer documentWindow = new PdfViewer(url, "Legal") { Owner = Application.Current.MainWindow };
                            documentWindow.ShowDialog();
                        }
                        break;
                }
            }));
        }

        /// <summary>
        /// Resets this page and both resolved view models to full opacity, then closes the window
        /// passed as the command parameter. The opacities are reset first, so they are restored
        /// before the Close call.
        /// </summary>
        private void ClosePdfViwer(object param)
        {
            try
            {
                LegalPageOpacity = 1;
                ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1;
                ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1;
                (param as Window).Close();
            }
            catch (Exception)
            {
            }
        }

        #endregion
    }
}
