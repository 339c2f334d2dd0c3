/*
 * Backs the unit information screen: it shows the device's serial, model, PCB and version strings,
 * lists reference documents for a PDF viewer, and drives a firmware flash. A firmware update runs
 * in a fixed order. ListFirmware fills FileListRadio and opens the file dialog, and
 * ListViewRadioBoxChecked records the choice in ImageName. FirmwareUpdateTrigger then closes that
 * dialog through TxRxHandler, starts flashing and shows a progress dialog, and
 * FirmwareUpdateComplete closes it. While a modal window is open, opacity values on
 * MainPageViewModel and ConnectionHandler dim the rest of the page, and the close paths set them
 * back to 1.
 */
using LANVETEC.Common.Constant;
using LANVETEC.Communication;
using LANVETEC.Communication.BootLoader;
using LANVETEC.Helpers;
using LANVETEC.Model;
using LANVETEC.View;
using LANVETEC.View.Popups;
using LANVETEC.View.ReusableComponents;
using CommonServiceLocator;
using System;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Documents;
namespace LANVETEC.ViewModel
{
    public class UnitInformationViewModel : BaseViewModel
    {
        #region Private Variables
        /// <summary>
        /// The four underscore string is the placeholder shown until device values arrive, and
        /// SetHPCParameters writes it back when the device is not connected.
        /// </summary>
        private string _ModelNumber = "____";
        private string _PCBNumber = "____";
        private string _SerialNumber = "____";
        private string _VersionNumber = "____";
        /// <summary>
        /// Backing field for AvailableDocuments; after the first ItemizeHPCReferenceDocuments call
        /// it refers to the same instance as availableDocuments.
        /// </summary>
        private ObservableCollection<Document> _availableDocuments;
        /// <summary>
        /// Holds every document ever itemized; entries are only added, never removed, so the list
        /// persists across calls.
        /// </summary>
        readonly ObservableCollection<Document> availableDocuments = new ObservableCollection<Document>();
        private double _progressBarValue;
        #endregion
        /// <summary>
        /// Set by ListViewRadioBoxChecked and passed to FlashProgramm, so it must hold a listed
        /// image name before FirmwareUpdateTrigger runs.
        /// </summary>
        public string ImageName;
        #region Public Varibales
        public double _windowOpacity { get; private set; } = 1;
        #region Constructor
        /// <summary>
        /// Starts with the update button and firmware update area at half opacity; SetHPCParameters
        /// raises them to 1 once the device talks. ListViewRadioBoxCommand is not wired here,
        /// because its getter builds it on demand.
        /// </summary>
        public UnitInformationViewModel()
        {
            CheckForUpdateUnitButtonOpacity = 0.5;
            OpacityForFirmwareUpdate = 0.5;
            CheckForUpdateUnitOpacity = 1;
            CheckForUpdateUnitFileListOpacity = 1;
            FirmwareUpdateCompleteCommand = new RelayCommand(FirmwareUpdateComplete);
            FirmwareUpdateCheck = new RelayCommand(ListFirmware);
            FirmwareUpdateTriggerCommand = new RelayCommand(FirmwareUpdateTrigger);
            PdfViewerCommand = new RelayCommand(showPdf);
            GenenricCommandStrip = new RelayCommand(GenenricCommandStripHandling);
        }
        #endregion
        /// <summary>
        /// Does nothing unless the connection status is DISCONNECTED. In that case it shows the
        /// shared strip on MainPageViewModel with a fixed message.
        /// </summary>
        public void ShowStrip()
        {
            if (ConnectionHandler.Instance.ConnectStatus == ConnectionStatus.DISCONNECTED)
            {

                Application.Current.Dispatcher.Invoke(() =>
                {
                    ServiceLocator.Current.GetInstance<MainPageViewModel>().ShowStrip = Visibility.Visible;
                    ServiceLocator.Current.GetInstance<MainPageViewModel>().StripDescription = "The Application must be connected to the HPC device in order to view the HPC information";
                    // Each disconnected call replaces the timer. Elapsed is raised on a
                    // thread-pool thread, and the handler disables the timer after its first tick,
                    // so the strip hides once after about 5 seconds.
                    StripTimer?.Dispose();
                    StripTimer = new Timer();
                    StripTimer.Interval = 5000;
                    StripTimer.Enabled = true;
                    StripTimer.Elapsed += Time_ElapsedStrip;
                });

            }
        }

        /// <summary>
        /// Runs once per timer, since it disables and stops the timer that raised it, and hides the
        /// strip again.
        /// </summary>
        private void Time_ElapsedStrip(object sender, ElapsedEventArgs e)
        {
            ServiceLocator.Current.GetInstance<MainPageViewModel>().ShowStrip = Visibility.Collapsed;
            StripTimer.Enabled = false;
            StripTimer.Stop();
        }
        #region Reference Documents
        /// <summary>
        /// When nothing has been assigned yet, the getter hands out a fresh empty collection on
        /// every read rather than null, so bindings always get a list.
        /// </summary>
        public ObservableCollection<Document> AvailableDocuments
        {
            get
            {
                if (_availableDocuments is null)
                {
                    return new ObservableCollection<Document>();
                }
                return _availableDocuments;
            }
            set
            {
                _availableDocuments = value;
                RaisePropertyChanged("AvailableDocuments");
            }
        }
        #endregion
        #region UnitInformationData
        public bool _checKForUnitUpdate { get; private set; }
        public bool ChecKForUnitUpdate
        {
            get { return _checKForUnitUpdate; }
            set { _checKForUnitUpdate = value; RaisePropertyChanged(); }
        }
        public double _CheckForUpdateUnitButtonOpacity { get; private set; }
        public double CheckForUpdateUnitButtonOpacity
        {
            get { return _CheckForUpdateUnitButtonOpacity; }
            set { _CheckForUpdateUnitButtonOpacity = value; RaisePropertyChanged(); }
        }
        /// <summary>
        /// Unit Information:Opacity
        /// </summary>
        public double WindowOpacity
        {
            get
            {
                return _windowOpacity;
            }
            set
            {
                _windowOpacity = value;
                RaisePropertyChanged();
            }
        }
        public bool _UpdateStateStrip { get; private set; }
        public bool UpdateStateStrip
        {
            get { return _UpdateStateStrip; }
            set { _UpdateStateStrip = value; RaisePropertyChanged("UpdateStateStrip"); }
        }
        public RelayCommand _GenenricCommandStrip { get; private set; }
        public RelayCommand GenenricCommandStrip
        {
            get { return _GenenricCommandStrip; }
            set { _GenenricCommandStrip = value; }
        }
        public string SerialNumber
        {
            get
            {
                return _SerialNumber;
            }

            set
            {
                // Only the empty string is rejected, so a blank device value keeps the previous
                // text; null is not caught by this check and would be stored.
                if (value == String.Empty)
                {
                    return;
                }
                _SerialNumber = value;
                RaisePropertyChanged("SerialNumber");
            }
        }
        public string ModelNumber
        {
            get
            {
                return _ModelNumber;
            }

            set
            {
                if (value == String.Empty)
                {
                    return;
                }
                _ModelNumber = value;
                RaisePropertyChanged("ModelNumber");
            }
        }
        public string PCBNumber
        {
            get
            {
                return _PCBNumber;
            }

            set
            {
                if (value == String.Empty)
                {
                    return;
                }
                _PCBNumber = value;
                RaisePropertyChanged("PCBNumber");
            }
        }
        public string VersionNumber
        {
            get
            {
                return _VersionNumber;
            }

            set
            {
                if (value == String.Empty)
                {
                    return;
                }
                _VersionNumber = value;
                RaisePropertyChanged("VersionNumber");
            }
        }
        /// <summary>
        /// Raised by hand with RaisePropertyChanged in the flash methods, because this
        /// auto-property does not notify on its own.
        /// </summary>
        public bool DoneVisible { get; set; }

        #endregion
        #region RelayCommand
        public RelayCommand _listViewRadioBoxCommand { get; private set; }
        public RelayCommand ListViewRadioBoxCommand
        {
            // While the backing property is null, each read returns a new RelayCommand that wraps
            // ListViewRadioBoxChecked.
            get { return _listViewRadioBoxCommand ?? (new RelayCommand(ListViewRadioBoxChecked)); }
        }
        public RelayCommand _FirmwareUpdateCheck { get; private set; }
        public RelayCommand FirmwareUpdateCheck
        {
            get { return _FirmwareUpdateCheck; }
            set { _FirmwareUpdateCheck = value; }
        }
        public RelayCommand _FirmwareUpdateCompleteCommand { get; private set; }
        public RelayCommand FirmwareUpdateCompleteCommand
        {
            get { return _FirmwareUpdateCompleteCommand; }
            set { _FirmwareUpdateCompleteCommand = value; }
        }
        public RelayCommand ClosePdfViewerCommand
        {
            get
            {
                // Builds a new command on each read; the bound parameter is expected to be the
                // window to close.
                return new RelayCommand((object obj) =>
                {
                    ClosePdfViwer(obj);

                });
            }
        }

        /// <summary>
        /// Undoes the dimming done by showPdf, setting both the unit area and the main page back to
        /// 1, then closes the passed window. Any exception is swallowed; for example, a parameter
        /// that is not a Window makes the cast yield null, and the resulting Close failure is
        /// caught.
        /// </summary>
        void ClosePdfViwer(object param)
        {
            try
            {
                CheckForUpdateUnitOpacity = 1;
                ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1;
                ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1;
                (param as Window).Close();
            }
            catch (Exception)
            { }
        }


        public RelayCommand _pdfViewerCommand { get; private set; }
        public RelayCommand PdfViewerCommand
        {
            get { return _pdfViewerCommand; }
            set { _pdfViewerCommand = value; }
        }
        public RelayCommand _FirmwareUpdateTriggerCommand { get; private set; }
        public RelayCommand FirmwareUpdateTriggerCommand
        {
            get { return _FirmwareUpdateTriggerCommand; }
            set { _FirmwareUpdateTriggerCommand = value; }
        }
        #endregion
        #region HexFile Variables
        public bool _isButtonEnabled { get; private set; }
        public bool IsButtonEnabled
        {
            get { return _isButtonEnabled; }
            set { _isButtonEnabled = value; RaisePropertyChanged(); }
        }
        public bool _UpdateButtonHit { get; private set; }
        public bool UpdateButtonHit
        {
            get { return _UpdateButtonHit; }
            set { _UpdateButtonHit = value; RaisePropertyChanged(); }
        }
        public string _FirmwareFileName { get; private set; }
        public string FirmwareFileName
        {
            get { return _FirmwareFileName; }
            set { _FirmwareFileName = value; RaisePropertyChanged("FirmwareFileName"); }
        }
        public double _CheckForUpdateUnitOpacity { get; private set; }
        public double CheckForUpdateUnitOpacity
        {
            get { return _CheckForUpdateUnitOpacity; }
            set { _CheckForUpdateUnitOpacity = value; RaisePropertyChanged(); }
        }
        public double _OpacityForFirmwareUpdate { get; private set; }
        public double OpacityForFirmwareUpdate
        {
            get { return _OpacityForFirmwareUpdate; }
            set { _OpacityForFirmwareUpdate = value; RaisePropertyChanged(); }
        }
        public double _CheckForUpdateUnitFileListOpacity { get; private set; }
        public double CheckForUpdateUnitFileListOpacity
        {
            get { return _CheckForUpdateUnitFileListOpacity; }
            set { _CheckForUpdateUnitFileListOpacity = value; RaisePropertyChanged(); }
        }
        /// <summary>
        /// Holds a whole percentage from 0 to 100, written by the polling loop in TxRxHandler.
        /// </summary>
        public double progressBarValue
        {
            get { return _progressBarValue; }
            set { _progressBarValue = value; RaisePropertyChanged("progressBarValue"); }
        }
        /// <summary>
        /// True only while TxRxHandler is running a flash; both its error and success exits set it
        /// back to false.
        /// </summary>
        public bool isBootModeSet;
        #endregion
        #region FileList

        public ObservableCollection<FileModel> _fileList { get; private set; }
        public ObservableCollection<FileModel> FileListRadio
        {
            get { return _fileList; }
            set { _fileList = value; RaisePropertyChanged("FileListRadio"); }
        }

        /// <summary>
        /// Recreated by each disconnected ShowStrip call and disposed before replacement, so only
        /// the newest timer can hide the strip.
        /// </summary>
        public Timer StripTimer { get; private set; }

        /// <summary>
        /// Recreated for every flash by FirmwareUpdateTrigger and closed by FirmwareUpdateComplete,
        /// CloseProgresspopUp or the error path in TxRxHandler.
        /// </summary>
        private ProgressPopUp progressPopup;
        /// <summary>
        /// Created by ListFirmware and closed by TxRxHandler when flashing starts, so ListFirmware
        /// must have run first.
        /// </summary>
        private UpdateFilesWindow ImagePopUpWindow;
        #endregion
        #endregion
        #region Public Fuctions
        /// <summary>
        /// Hides the update state strip; the parameter is ignored.
        /// </summary>
        public void GenenricCommandStripHandling(object parameter)
        {
            UpdateStateStrip = false;
            RaisePropertyChanged("UpdateStateStrip");
        }

        /// <summary>
        /// Picks one of three cases. If communication has started, the four values are copied from
        /// HPCDataTransfer and the update button is enabled. If the device is not connected,
        /// everything is dimmed and reset to placeholders. If it is connected and the main page
        /// reports a connection in progress or a boot-loader connection, updating is enabled but
        /// the values show placeholders. Any other connected state leaves every value unchanged.
        /// </summary>
        public void SetHPCParameters()
        {
            MainPageViewModel mainPageViewModel = ServiceLocator.Current.GetInstance<MainPageViewModel>();
            if (ConnectionHandler.Instance.IsCommunicationStarted)
            {
                CheckForUpdateUnitButtonOpacity = 1;
                ChecKForUnitUpdate = true;
                SerialNumber = HPCDataTransfer.Instance.SerialNumber;
                ModelNumber = HPCDataTransfer.Instance.ModelNumber;
                PCBNumber = HPCDataTransfer.Instance.PCBNumber;
                VersionNumber = HPCDataTransfer.Instance.VersionNumber;
            }
            else
            {
                if (!ConnectionHandler.Instance.IsConnected)
                {
                    CheckForUpdateUnitButtonOpacity = 0.5;
                    OpacityForFirmwareUpdate = 0.5;
                    ChecKForUnitUpdate = false;
                    // The chained assignment passes the same placeholder through each setter, and
                    // each setter raises its own change notification.
                    SerialNumber = ModelNumber = PCBNumber = VersionNumber = "____";
                }
                else if (mainPageViewModel.SerialNumber == "Connection In Progress" || mainPageViewModel.SerialNumber == "Connected to Boot-loader")
                {
                    CheckForUpdateUnitButtonOpacity = 1;
                    OpacityForFirmwareUpdate = 1;
                    ChecKForUnitUpdate = true;
                    SerialNumber = ModelNumber = PCBNumber = VersionNumber = "____";
                }
            }
        }
        /// <summary>
        /// Merges the current documents from DocumentData into the persistent list and skips any
        /// already present, so repeated calls add no duplicates. Assigning the same collection
        /// again still raises AvailableDocuments so the view rebinds.
        /// </summary>
        public void ItemizeHPCReferenceDocuments()
        {
            foreach (Document document in DocumentData.Instance.Documents.Values)
            {
                if (!availableDocuments.Contains(document))
                    availableDocuments.Add(document);
            }
            AvailableDocuments = availableDocuments;
        }
        #endregion
        #region Private Functions

        /// <summary>
        /// Runs when the done state is acknowledged. It closes the progress dialog on the UI
        /// thread, lifts the dimming on the unit area, main page, frame and breadcrumb, and then
        /// calls HPCFunctions.CRPAuthenticateInAppMode.
        /// </summary>
        private void FirmwareUpdateComplete(object obj)
        {
            DoneVisible = false;
            RaisePropertyChanged("DoneVisible");
            Application.Current.Dispatcher.Invoke(() =>
            {
                // FirmwareUpdateTrigger creates a new progress popup for each flash, so this one
                // is closed.
                progressPopup.Close();
            });
            CheckForUpdateUnitOpacity = 1;
            ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1;
            ServiceLocator.Current.GetInstance<ConnectionHandler>().FrameOpacity = 1;
            ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1;
            HPCFunctions.CRPAuthenticateInAppMode();
        }

        /// <summary>
        /// Dims the page and opens a modal PdfViewer for the path passed as the command parameter;
        /// the opacities stay lowered until ClosePdfViwer sets them back.
        /// </summary>
        private void showPdf(object obj)
        {
            ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 0.3;
            ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 0.3;
            CheckForUpdateUnitOpacity = 0.2;
            Application.Current.Dispatcher.Invoke(() =>
            {
                PdfViewer pdfDoc = new PdfViewer((string)obj, "Unit Information");
                pdfDoc.Owner = Application.Current.MainWindow;
                pdfDoc.ShowDialog();
            });
        }
        /// <summary>
        /// Clears the done state and refreshes the file name before the connection check, so a
        /// disconnected call still resets the view but starts no flash.
        /// </summary>
        private void FirmwareUpdateTrigger(object obj)
        {
            DoneVisible = false;
            RaisePropertyChanged("DoneVisible");
            RaisePropertyChanged("FirmwareFileName");
            if (!ConnectionHandler.Instance.IsConnected)
            {
                return;
            }

            CheckForUpdateUnitFileListOpacity = 0.3;
            // TxRxHandler is async void and returns at its first await, so this lambda continues
            // and creates and shows the progress dialog. The polling loop then resumes through the
            // dispatcher while the modal dialog pumps messages.
            Application.Current.Dispatcher.Invoke(() =>
            {
                TxRxHandler();
                progressPopup = new ProgressPopUp();
                progressPopup.Owner = Application.Current.MainWindow;
                progressPopup.ShowDialog();
            });
        }
        /// <summary>
        /// Lets other code close the current progress dialog; it marshals to the UI thread like the
        /// other close paths.
        /// </summary>
        public void CloseProgresspopUp()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                progressPopup.Close();
            });
        }
        /// <summary>
        /// Starts a flash of ImageName and polls the bootloader until it reports SUCCESSFUL,
        /// updating progressBarValue on each pass. A nonzero ErrorCode ends the loop early with an
        /// error strip and restored opacities.
        /// </summary>
        private async void TxRxHandler()
        {

            double progressBarPercent = 0;
            progressBarValue = 0;
            Application.Current.Dispatcher.Invoke(() =>
            {
                ImagePopUpWindow.Close();
            });
            isBootModeSet = true;
            // Initialize is called before the background flash is started, so FlashProgramm begins
            // from a freshly initialized bootloader state.
            BootloaderCommuniction.Instance.Initialize();
            // The task is not awaited: flashing runs on the thread pool while this loop reads
            // CurrentState, ErrorCode and the line counters from the same singleton.
            Task.Run(() => BootloaderCommuniction.Instance.FlashProgramm(ImageName));
            GlobalData.IsFlashing = true;
            // The loop ends only on SUCCESSFUL or through the return in the error branch, and the
            // Task.Delay at the end hands control back to the dispatcher on every pass.
            while (BootloaderCommuniction.Instance.CurrentState != BootloaderCommuniction.State.SUCCESSFUL)
            {
                string errorDescription;
                if (BootloaderCommuniction.Instance.ErrorCode > 0)
                {
                    // Preset so that an exception from the lookup, which the empty catch ignores,
                    // still leaves a description to show.
                    errorDescription = "UnknownError";
                    try
                    {
                        // TryGetValue writes a default into the out variable on a miss, so the
                        // fallback text has to be assigned again.
                        if (!BootloaderError.Instance.Errors.TryGetValue(BootloaderCommuniction.Instance.ErrorCode, out errorDescription))
                        {
                            errorDescription = "UnknownError";
                        }
                    }
                    catch (Exception)
                    {
                    }
                    Application.Current.Dispatcher.Invoke(() =>
                   {
                       progressPopup.Close();
                   });
                    CheckForUpdateUnitOpacity = 1;
                    ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1;
                    // The code is printed as four uppercase hex digits; for example, 26 is shown
                    // as 0x001A.
                    ErrorStrip.Show("The following error occured while flashing:\n0x" + BootloaderCommuniction.Instance.ErrorCode.ToString("X4") + "\t" + errorDescription, 20000);
                    isBootModeSet = false;
                    GlobalData.IsFlashing = false;
                    ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1;
                    ServiceLocator.Current.GetInstance<ConnectionHandler>().FrameOpacity = 1;
                    ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1;
                    return;
                }
                progressBarPercent = (double)BootloaderCommuniction.Instance.HexCurrLineNo / (BootloaderCommuniction.Instance.HexTotalLines == 0 ? 1 : BootloaderCommuniction.Instance.HexTotalLines);
                // The cast truncates, so 333 of 1000 gives 33.3 and then 33.
                progressBarValue = (int)(progressBarPercent * 100);
                await Task.Delay(1);

            }
            // Success is the only path that shows the done state; both exits clear
            // GlobalData.IsFlashing.
            DoneVisible = true;
            GlobalData.IsFlashing = false;
            RaisePropertyChanged("DoneVisible");
            isBootModeSet = false;
        }
        /// <summary>
        /// Dims the main page, frame and breadcrumb, locks the update button at half opacity, and
        /// rebuilds the file list for the current connection status before opening the modal file
        /// dialog. When the status is CONNECTED, the list holds one unchecked entry per
        /// BootloaderImage. In DEMOMODE it holds a single demo entry. For any other status the
        /// previous list is kept.
        /// </summary>
        private void ListFirmware(object obj)
        {
            CheckForUpdateUnitFileListOpacity = 1;
            OpacityForFirmwareUpdate = 0.5;
            UpdateButtonHit = false;
            ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 0.3;
            ServiceLocator.Current.GetInstance<ConnectionHandler>().FrameOpacity = 0.3;
            ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 0.3;
            if (ConnectionHandler.Instance.ConnectStatus == ConnectionStatus.CONNECTED)
            {
                FileListRadio = new ObservableCollection<FileModel>();
                foreach (BootloaderImage image in BootloaderImage.Images)
                {
                    FileListRadio.Add(new FileModel { FileName = image.Name, IsChecked = false });
                }
            }
            else if (ConnectionHandler.Instance.ConnectStatus == ConnectionStatus.DEMOMODE)
            {
                FileListRadio = new ObservableCollection<FileModel>();
                FileListRadio.Add(new FileModel { FileName = "HPC Firmware Demo", IsChecked = false });
            }
            Application.Current.Dispatcher.Invoke(() =>
            {
                ImagePopUpWindow = new UpdateFilesWindow();
                ImagePopUpWindow.Owner = Application.Current.MainWindow;
                ImagePopUpWindow.ShowDialog();
            });

        }

        /// <summary>
        /// Keeps a single selection: every entry is unchecked, and then each entry whose name
        /// equals the parameter is checked and copied to FirmwareFileName.
        /// </summary>
        private void ListViewRadioBoxChecked(object obj)
        {
            ImageName = (string)obj;

            foreach (FileModel model in FileListRadio)
            {
                model.IsChecked = false;
            }
            foreach (var model in FileListRadio)
            {
                if (model.FileName == ImageName)
                {
                    model.IsChecked = true;
                    FirmwareFileName = model.FileName;
                    // The update button is enabled only on a real connection; in demo mode the
                    // file can be checked, but the button keeps the half opacity and false flag
                    // that ListFirmware set.
                    if (ConnectionHandler.Instance.ConnectStatus == ConnectionStatus.CONNECTED)
                    {
                        OpacityForFirmwareUpdate = 1;
                        UpdateButtonHit = true;
                    }
                }
            }
        }

        #endregion
    }
}
