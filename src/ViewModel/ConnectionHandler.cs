/*
 * Manages the link to a unit: it opens a real or demo socket connection, runs a background loop
 * that sends queued request frames and retries them on a timer, passes received frames to their
 * parsers, and mirrors the connection state into the main page view model and the breadcrumb and
 * Wi-Fi bindings. ConnectToTarget and StartDemoMode go through InitializeSocket. Under a one-slot
 * semaphore, InitializeSocket swaps ClientSocket, clears the frame queue, opens the socket, sets
 * ConnectStatus and starts TxRxHandler. TxRxHandler repeats ReceiveTask, MessageHandler and
 * TransmitTask every 5 ms. Those three share responseStatus, TxState, RetryCount and TxData, while
 * EcpMessageQueue is guarded by QueueLock. The Wi-Fi popup commands join a network in Connect and
 * then open the socket through WifiConnectProcess and CheckConnection.
 */
namespace LANVETEC.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading;
    using System.Timers;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Media;

    using Plugin.Connectivity;
    using CommonServiceLocator;
    using Model;
    using View;
    using View.Popups;
    using Interface;
    using Service;
    using Service.FileOperation;
    using Helpers;
    using Common.Constant;
    using Constant;
    using System.Windows.Controls;
    using Communication;
    using Communication.BootLoader;


    /// <summary>
    /// Other classes reach the shared object through the static Instance, and it also holds the
    /// bindings for the breadcrumb bar, the Wi-Fi scan list and the password popup.
    /// </summary>
    public class ConnectionHandler : BaseViewModel
    {
        //--------private variable for Task handling---------
        Task listenerSender;
        /// <summary>
        /// Page navigation service used by NavigateToPage and ResetConnectionPage.
        /// </summary>
        private readonly IModernNavigator _navigator;
        /// <summary>
        /// Checked on every pass of TxRxHandler, so setting it to true makes a running loop leave
        /// and release the semaphore.
        /// </summary>
        private bool resetConnection;
        /// <summary>
        /// The open connection, or null when none has been opened, when opening failed, or after
        /// Disconnect; ReceiveTask and WriteMessage read and write through it.
        /// </summary>
        public ISocketConnectionInterface ClientSocket;
        /// <summary>
        /// Gate for MessageHandler: a new frame is taken from a queue only while no command is
        /// waiting for its reply.
        /// </summary>
        private ResponseForCommand responseStatus;
        /// <summary>
        /// The last ECP frame taken from the queue; ReceiveTask hands it to the no-response handler
        /// once its retries run out.
        /// </summary>
        private ECPFrameService ecpMessage;
        /// <summary>
        /// The last bootloader frame taken from the queue, kept for the same no-response callback.
        /// </summary>
        private BootloaderFrameService bootMessage;

        public bool reachable = false;
        private string TAG => "ConnectionHandler: ";
        /// <summary>
        /// One holder at a time: TxRxHandler holds it for its whole run, so InitializeSocket cannot
        /// swap sockets while a loop is still sending.
        /// </summary>
        private readonly SemaphoreSlim semaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Transmit state and related variables are defined here
        /// </summary>
        private uint TxState;
        /// <summary>
        /// TxState values: FIRST_TRY sends a newly dequeued frame once, and RE_TRY resends it on
        /// the retry timer until the count reaches zero.
        /// </summary>
        private const int FIRST_TRY = 0;
        private const int RE_TRY = 1;

        /// <summary>
        /// Receive state and related variables are defined here
        /// </summary>
        private bool RxFrameValid;//To check the received message is valid or not

        /// <summary>
        /// Set by TransmitTask when the retries are used up and the last wait has passed;
        /// ReceiveTask consumes it on the next pass and reports the missing reply.
        /// </summary>
        private bool NoResponseFromDevice;

        /// <summary>
        /// Writes still allowed for the current frame, taken from the frame's RetryCount and
        /// decremented after each write.
        /// </summary>
        private uint RetryCount;
        /// <summary>
        /// Milliseconds between two writes of the same frame, taken from the frame's RetryTimeout.
        /// </summary>
        private uint TxRetryDelay;
        /// <summary>
        /// Environment.TickCount value after which the next resend, or the no-response verdict, is
        /// due.
        /// </summary>
        public long NextRetryTimeInMs = 0;

        /// <summary>
        /// Used as a FIFO of pending ECP frames; every access is inside lock(QueueLock), because
        /// SendMessage runs on callers' threads while the loop dequeues.
        /// </summary>
        private readonly LinkedList<ECPFrameService> EcpMessageQueue = new LinkedList<ECPFrameService>();
        /// <summary>
        /// Read by MessageHandler only while the ECP queue is empty, so ECP frames always go first.
        /// </summary>
        public Queue<BootloaderFrameService> BootMessageQueue = new Queue<BootloaderFrameService>();
        public double _frameOpacity { get; private set; } = 1.0;
        /// <summary>
        /// Opacity of the page frame; Disconnect sets it back to 1.0.
        /// </summary>
        public double FrameOpacity
        {
            get { return _frameOpacity; }
            set
            {
                _frameOpacity = value;
                RaisePropertyChanged();
            }
        }
        public double _opacityBreadcrumb { get; private set; } = 1.0;
        /// <summary>
        /// Opacity of the breadcrumb bar; Disconnect and the Window branch of NavigateToPage set it
        /// back to 1.0.
        /// </summary>
        public double OpacityBreadcrumb
        {
            get { return _opacityBreadcrumb; }
            set
            {
                _opacityBreadcrumb = value;
                RaisePropertyChanged();
            }
        }

        public string _breadcrumbText { get; private set; }
       
        
        public string BreadcrumbTextHome
        {


            get
            {
                return _breadcrumbText;
            }

            set
            {
                _breadcrumbText = value;
                RaisePropertyChanged();
            }
        }

        public string _breadcrumbTextHomeSecondLevel { get; private set; }
        /// <summary>
        /// The setter also notifies BreadcrumbBackVisibility so the back control is shown again.
        /// </summary>
        public string BreadcrumbTextHomeSecondLevel
        {


            get
            {
                return _breadcrumbTextHomeSecondLevel;
            }

            set
            {
                _breadcrumbTextHomeSecondLevel = value;
                RaisePropertyChanged();
                RaisePropertyChanged("BreadcrumbBackVisibility");
            }
        }

        public string _breadcrumbTextCurrentPage { get; private set; }
        /// <summary>
        /// The back control is shown only while this text is non-empty, so assigning null or ""
        /// hides it.
        /// </summary>
        public string BreadcrumbTextCurrentPage
        {
            get
            {
                return _breadcrumbTextCurrentPage;
            }

            set
            {
                _breadcrumbTextCurrentPage = value;
                RaisePropertyChanged();
                RaisePropertyChanged("BreadcrumbBackVisibility");

            }
        }

        public string _breadcrumbTextCurrentPageLevelTwo { get; private set; }
        public bool _showBreadCrumbMenuLevel { get; private set; }
        /// <summary>
        /// The setter also notifies BreadcrumbBackVisibility so bindings re-read it.
        /// </summary>
        public bool ShowBreadCrumbMenuLevel
        {
            get
            {
                return _showBreadCrumbMenuLevel;
            }

            set
            {
                _showBreadCrumbMenuLevel = value;
                RaisePropertyChanged();
                RaisePropertyChanged("BreadcrumbBackVisibility");

            }
        }

        /// <summary>
        /// Computed from BreadcrumbTextCurrentPage and raised by the three setters above, because
        /// it has no setter of its own.
        /// </summary>
        public bool BreadcrumbBackVisibility
        {
            get
            {
                return !string.IsNullOrEmpty(BreadcrumbTextCurrentPage);
            }
        }

        public string _connectionText { get; private set; }
        /// <summary>
        /// Besides showing the status text, the setter updates the main page buttons by comparing
        /// the new text.
        /// </summary>
        public string ConnectionText
        {
            get
            {
                return _connectionText;
            }

            set
            {
                _connectionText = value;
                RaisePropertyChanged();
                // "Connection In Progress" and "Connected to Boot-loader" show the disconnect
                // button. Any other text except "Not Connected", for example "Connected to " plus
                // a serial number or "Demo Mode", switches the monitor buttons and marks the main
                // page connected. "Not Connected" changes no buttons here; Disconnect restores
                // them.
                if (ConnectionText == "Connection In Progress" || ConnectionText == "Connected to Boot-loader")
                {
                    _mainViewModel.EnableConnectUnitBtn = Visibility.Collapsed;
                    _mainViewModel.EnableDisconnectUnitBtn = Visibility.Visible;
                }
                else if(ConnectionText!= "Not Connected")
                {
                    _mainViewModel.EnableConnectUnitBtn = Visibility.Collapsed;
                    _mainViewModel.DisableMonitorUnit = Visibility.Visible;
                    _mainViewModel.EnableMonitorUnit = Visibility.Hidden;

                    _mainViewModel.IsConnected = true;
                }
                RaisePropertyChanged();

            }
        }
        /// <summary>
        /// Resolved from the service locator when the type is first used, so the locator must be
        /// configured before any code touches ConnectionHandler.
        /// </summary>
        public static ConnectionHandler Instance { get; } = ServiceLocator.Current.GetInstance<ConnectionHandler>();
        private byte[] TxData { get; set; }
        private MainPageViewModel _mainViewModel { get; }
        /// <summary>
        /// Lock object for EcpMessageQueue, public so other classes can take the same lock.
        /// </summary>
        public object QueueLock { get; } = new object();
        public string _breadcrumbTextCurrentPageCommandParameter { get; private set; }

        /// <summary>
        /// The setter raises the change notification twice under the same property name.
        /// </summary>
        public string BreadcrumbTextCurrentPageCommandParameter
        {
            get
            {
                return _breadcrumbTextCurrentPageCommandParameter;
            }

            set
            {
                _breadcrumbTextCurrentPageCommandParameter = value;
                RaisePropertyChanged();
                RaisePropertyChanged("BreadcrumbTextCurrentPageCommandParameter");
            }
        }

        public System.Timers.Timer StripTimer { get; private set; }

        #region WiFi ObservableCollection for adding wifi scan results and wifi selected items for connect unit page
        /// <summary>
        /// Scan results bound to the network list on the Connect To Unit page; scanWifi replaces
        /// the collection, and ResetConnectionPage empties it.
        /// </summary>
        private ObservableCollection<WifiItem> _WifiScan { get; set; } = new ObservableCollection<WifiItem>();
        public ObservableCollection<WifiItem> WifiScan
        {
            get { return _WifiScan; }
            set
            {
                _WifiScan = value;
                RaisePropertyChanged(nameof(WifiScan));
            }
        }

        private WifiItem _SelectedWiFiItem;
        /// <summary>
        /// Picking a network enables the connect button and makes it fully opaque; both start
        /// disabled at 0.3.
        /// </summary>
        public WifiItem SelectedWiFiItem
        {
            get { return _SelectedWiFiItem; }
            set
            {
                _SelectedWiFiItem = value;
                RaisePropertyChanged(nameof(SelectedWiFiItem));
                ConnectButton = true;
                ConnectButtonOpacity = 1.0;
            }
        }

        private double _opacityConnectionToUnit3 = 0.3;
        /// <summary>
        /// Starts dimmed at 0.3; the Window branch of NavigateToPage sets it to 1 when the
        /// connection guide closes.
        /// </summary>
        public double OpacityConnectionToUnit3
        {
            get { return _opacityConnectionToUnit3; }
            set
            {
                _opacityConnectionToUnit3 = value;
                RaisePropertyChanged(nameof(OpacityConnectionToUnit3));
            }
        }

        private double _submitButtonOpacity = 0.3;
        public double SubmitButtonOpacity
        {
            get { return _submitButtonOpacity; }
            set
            {
                _submitButtonOpacity = value;
                RaisePropertyChanged(nameof(SubmitButtonOpacity));
            }

        }
        private bool _submitButtonHit = false;
        public bool SubmitButtonHit
        {
            get { return _submitButtonHit; }
            set
            {
                _submitButtonHit = value;
                RaisePropertyChanged(nameof(SubmitButtonHit));
            }
        }

        private bool _ConnectButton = false;
        public bool ConnectButton
        {
            get { return _ConnectButton; }
            set
            {
                _ConnectButton = value;
                RaisePropertyChanged(nameof(ConnectButton));
            }

        }

        private double _ConnectButtonOpacity = 0.3;
        public double ConnectButtonOpacity
        {
            get { return _ConnectButtonOpacity; }
            set
            {
                _ConnectButtonOpacity = value;
                RaisePropertyChanged(nameof(ConnectButtonOpacity));
            }

        }
        public bool _isConnectionGuideOpen { get; private set; }

        /// <summary>
        /// The setter also writes the value into the saved preferences, which
        /// ApplicationPropertiesSave later writes to file.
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
                //To save connection detail popup as preference
                AppDataConstants.IsConnectionGuideShowProperty = IsConnectionGuideOpen;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// True only when the link is connected or in demo mode, the serial number has arrived and
        /// the unit is not in its bootloader; SetBootLoaderState raises its change notification.
        /// </summary>
        public bool IsCommunicationStarted
        {
            get
            {

                if ((ConnectStatus == ConnectionStatus.CONNECTED || ConnectStatus == ConnectionStatus.DEMOMODE) 
                    && HPCDataTransfer.Instance.IsSerialNumberReceived 
                    && !_appInBootMode)
                {
                    return true;
                }

                return false;
            }
        }
        #endregion
        #region ApplicationLoad events

        private bool _isOpen;
        /// <summary>
        /// The equality check skips notifications that would not change anything; true shows the
        /// Wi-Fi password popup.
        /// </summary>
        public bool IsOpen
        {
            get
            {
                return _isOpen;
            }
            set
            {
                if (_isOpen == value)
                {
                    return;
                }

                _isOpen = value;
                RaisePropertyChanged(nameof(IsOpen));
            }
        }

        /// <summary>
        /// Set by SetBootLoaderState and cleared by UpdateConnectionDetails once a serial number is
        /// known or demo mode starts.
        /// </summary>
        private bool _appInBootMode = false;

        private bool _isEnabled;
        /// <summary>
        /// Set to false by Connect before joining a network; uses the same equality check as
        /// IsOpen.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                if (_isEnabled == value)
                {
                    return;
                }

                _isEnabled = value;
                RaisePropertyChanged(nameof(IsEnabled));
            }
        }

        private string _SSiD;
        /// <summary>
        /// Network name shown in the password popup, copied from the selected scan item by
        /// WifiConnect.
        /// </summary>
        public string SSiD
        {
            get { return _SSiD; }
            set
            {
                _SSiD = value;
                RaisePropertyChanged(nameof(SSiD));
            }
        }
        public string _errorText { get; private set; }
        public string ErrorText
        {
            get { return _errorText; }
            set
            {
                _errorText = value;
                RaisePropertyChanged(nameof(ErrorText));
            }
        }
        public string _HeaderText { get; private set; }
        /// <summary>
        /// Unlike the other setters it raises no change notification, so bindings do not see later
        /// assignments.
        /// </summary>
        public string HeaderText
        {
            get { return _HeaderText; }
            set
            {
                _HeaderText = value;
            }
        }
        public RelayCommand _NavigationCommand { get; private set; }
        /// <summary>
        /// Commands for the views; the constructor binds them to NavigateToPage, WifiConnect,
        /// Connect and CancelPopUp.
        /// </summary>
        public RelayCommand NavigationCommand { get { return _NavigationCommand; } set { _NavigationCommand = value; } }
        public RelayCommand _ConnectWifi { get; private set; }
        public RelayCommand ConnectWifi { get { return _ConnectWifi; } set { _ConnectWifi = value; } }
        public RelayCommand _Submit { get; private set; }
        public RelayCommand Submit { get { return _Submit; } set { _Submit = value; } }

        public RelayCommand _Cancel { get; private set; }
        public RelayCommand Cancel { get { return _Cancel; } set { _Cancel = value; } }
        private ConnectionStatus _connectstatus = ConnectionStatus.DISCONNECTED;
        /// <summary>
        /// UpdateConnectionDetails runs only when the value changes, but the change notification is
        /// raised on every assignment.
        /// </summary>
        public ConnectionStatus ConnectStatus
        {
            get
            {
                return _connectstatus;
            }
            set
            {

                if (_connectstatus != value)
                {
                    _connectstatus = value;
                    UpdateConnectionDetails();
                }
                RaisePropertyChanged(nameof(ConnectStatus));


            }
        }
        /// <summary>
        /// Each read while the link is connected or in demo mode also sets the main page opacity to
        /// 1.0, and TxRxHandler reads this twice on every pass.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                if (ConnectStatus == ConnectionStatus.CONNECTED || ConnectStatus == ConnectionStatus.DEMOMODE)
                {
                    _mainViewModel.OpacityMainPage = 1.0;
                    return true;
                }
                return false;
            }

        }
        #endregion

        /// <summary>
        /// The main page view model comes from the service locator instead of the constructor, so
        /// it must be registered before this class is resolved.
        /// </summary>
        public ConnectionHandler(IModernNavigator navigator)
        {
            _navigator = navigator;

            _mainViewModel = ServiceLocator.Current.GetInstance<MainPageViewModel>();
            NavigationCommand = new RelayCommand(NavigateToPage);
            ConnectWifi = new RelayCommand(WifiConnect);
            Submit = new RelayCommand(Connect);
            Cancel = new RelayCommand(CancelPopUp);
        }
        /// <summary>
        /// Joins four saved preferences into one "key=value;key=value" string for the file service;
        /// async void means the caller goes on without waiting for the write.
        /// </summary>
        private async void ApplicationPropertiesSave()
        {
            var isSaved = await FileHandlingService.SaveApplicationProperty("IsTermsAndConditionChecked=" + AppDataConstants.IsTermsAndConditionCheckedProperty
                + ";IsUserGuideShow=" + AppDataConstants.IsUserGuideShowProperty
                + ";IsConnectionGuideShow=" + AppDataConstants.IsConnectionGuideShowProperty
                + ";LastUpdateCheckDate=" + AppDataConstants.LastUpdateCheckDateProperty
                );
        }
        /// <summary>
        /// Does nothing unless IsConnected is true. Otherwise it closes the popups, stops date and
        /// time polling, closes the socket, empties the ECP queue, leaves Wi-Fi unless a demo page
        /// is showing, resets the main page and returns to it. An exception from any step ends the
        /// remaining steps without a report.
        /// </summary>
        public void Disconnect()
        {
            reachable = false;
            if (IsConnected)
            {
                try
                {
                    // Popups are matched by the name of their runtime type.
                    foreach (Window item in Application.Current.Windows)
                    {
                        switch (item.GetType().Name)
                        {
                            case "ProgressPopUp":
                                item.Close();
                                break;
                            case "UserGuide":
                                item.Close();
                                break;
                            case "LegalInformationPopup":
                                item.Close();
                                break;
                        }
                    }
                    HPCDataTransfer.Instance.disableDateAndTimeRequest();
                    SocketConnectionService.Instance.Close();
                    ConnectionHandler.Instance.ClearQueues();
                    // Demo mode never joined a network, so the Wi-Fi link is left alone on the
                    // demo pages.
                    if (ServiceLocator.Current.GetInstance<MainPageViewModel>().PageName != "Demo Mode" 
                        && ServiceLocator.Current.GetInstance<MainPageViewModel>().PageName != "End Demo Mode")
                    {
                        WifiConnectionService.Instance.Disconnect();
                    }
                    // At this point ConnectStatus still holds the old value; setting DISCONNECTED
                    // on the next line runs UpdateConnectionDetails again through the default
                    // branch.
                    ConnectionHandler.Instance.UpdateConnectionDetails();
                    ConnectStatus = ConnectionStatus.DISCONNECTED;

                    _mainViewModel.IsConnected = false;
                    _mainViewModel.EnableConnectUnitBtn = Visibility.Visible;
                    _mainViewModel.DisableMonitorUnit = Visibility.Hidden;
                    _mainViewModel.EnableMonitorUnit = Visibility.Visible;
                    _mainViewModel.SerialNumber = "Not Connected";
                    _mainViewModel.WifiStatusFontColour = new SolidColorBrush(Colors.Gray);
                    _mainViewModel.HeaderFontSize = 20;
                    _mainViewModel.ConnectUnitText = "Connect To Unit";
                    ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1.0;
                    ServiceLocator.Current.GetInstance<ConnectionHandler>().FrameOpacity = 1.0;
                    ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1.0;
                    // Cleared so that CheckConnection sees no socket and can reconnect later.
                    ClientSocket = null;
                    NavigateToPage("Main Page");
                }
                catch (Exception)
                {
                }
            }
        }

        public Task ConnectToTarget()
        {
            // Setting this before InitializeSocket makes a running TxRxHandler loop exit and
            // release the semaphore. Without it, InitializeSocket would wait on the semaphore for
            // as long as the old loop runs. The returned task ends once the socket is open or has
            // failed, so callers await it before reading ConnectStatus.
            resetConnection = true;
            return InitializeSocket(SocketConnectionService.Instance, ConnectionStatus.CONNECTED);
        }

        /// <summary>
        /// InitializeSocket is not awaited, so ConnectStatus becomes DEMOMODE at once. The
        /// background open sets it again on success or to DISCONNECTED on failure.
        /// </summary>
        public void StartDemoMode()
        {
            _mainViewModel.HeaderFontSize = 24;
            resetConnection = true;
            InitializeSocket(DemoConnectionService.Instance, ConnectionStatus.DEMOMODE);
            Instance.ConnectStatus = ConnectionStatus.DEMOMODE;

            _mainViewModel.IsConnected = true;
        }

        /// <summary>
        /// Opens the given connection as the only active one and starts the send/receive loop. The
        /// returned task ends after the open has succeeded or failed, and a null connection returns
        /// at once.
        /// </summary>
        private async Task InitializeSocket(ISocketConnectionInterface socketConnection, ConnectionStatus type)
        {
            if (socketConnection == null)
            {
                return;
            }
            // Cleared before the wait so that this connection's failure flag starts fresh for this
            // attempt.
            socketConnection.IsSocketConnectionfailed = false;
            await semaphore.WaitAsync();
           
            try
            {
                // Only switching to a different connection object stops the old loop and closes
                // the old socket; reopening the same object skips this.
                if (ClientSocket != null && !ClientSocket.Equals(socketConnection))
                {
                   
                    resetConnection = true;
                    // The semaphore is let go while waiting, so a loop that has not yet taken it
                    // can take it, see resetConnection and end.
                    while (listenerSender != null && !listenerSender.IsCompleted)
                    {                     
                        semaphore.Release();
                        await Task.Delay(100);
                        await semaphore.WaitAsync();
                    }
                    ClientSocket.Close();
                    resetConnection = false;
                }
                // Frames queued for the previous link are dropped so they are not sent over the
                // new one.
                ClearQueues();
                ClientSocket = socketConnection;
                // Cleared before the new loop starts, because a loop that sees it still true would
                // exit on its first check.
                resetConnection = false;
                // On failure the socket reference is dropped and the state goes to DISCONNECTED,
                // so no loop is started.
                if (await ClientSocket.RetrySocketOpen())
                {
                    ConnectStatus = type;
                }
                else
                {
                    ClientSocket = null;
                    ConnectStatus = ConnectionStatus.DISCONNECTED;
                    return;
                }

                // The loop is started while this method still holds the semaphore, so it first
                // waits until the finally block releases it.
                listenerSender = Task.Run(async () => await TxRxHandler());
            }
            finally
            {
                semaphore.Release();
            }
            // Runs only after a successful open, and after the semaphore release so the loop is
            // free to send what this call queues.
            if (ClientSocket != null)
            {
                Communication.HPCFunctions.CRPAuthenticateInAppMode();
            }
           
        }
        /// <summary>
        /// Starts the read of the unit's static data through the data transfer service.
        /// </summary>
        public void GetSystemDetails()
        {
            HPCDataTransfer.Instance.RetrieveStaticData();
        }
        /// <summary>
        /// Maps ConnectStatus to the status text, colours and Wi-Fi icons on the main page. For
        /// CONNECTED it shows "Connection In Progress" until the serial number is known, then
        /// "Connected to " plus that number; for example serial "X1" gives "Connected to X1". Demo
        /// mode shows "Demo Mode" in amber, and every other state shows "Not Connected" in grey.
        /// </summary>
        public void UpdateConnectionDetails()
        {
            switch (ConnectStatus)
            {
                case ConnectionStatus.CONNECTED:
                    {
                        // Re-resolves the data transfer service if its static Instance has been
                        // cleared.
                        if (HPCDataTransfer.Instance == null)
                        {
                            HPCDataTransfer.Instance = ServiceLocator.Current.GetInstance<HPCDataTransfer>();
                        }

                        string serialNumber = HPCDataTransfer.Instance.SerialNumber;

                        if (string.IsNullOrEmpty(serialNumber))
                        {
                            _mainViewModel.HeaderFontSize = 20;
                            ServiceLocator.Current.GetInstance<MainPageViewModel>().WifiDisConnect = false;
                            ServiceLocator.Current.GetInstance<MainPageViewModel>().WifiConnectt = false;
                            ServiceLocator.Current.GetInstance<MainPageViewModel>().WifiConnectionProgress = true;
                            ConnectionText = "Connection In Progress";
                            _mainViewModel.ConnectUnitText = "Disconnect From Unit";
                            _mainViewModel.SerialNumber = ConnectionText;
                            _mainViewModel.WifiStatusFontColour =  new SolidColorBrush(Colors.Gray);

                        }
                        else
                        {
                            _mainViewModel.HeaderFontSize = 20;
                            _mainViewModel.WifiDisConnect = false;
                            _mainViewModel.WifiConnectt = true;
                            ServiceLocator.Current.GetInstance<MainPageViewModel>().WifiConnectionProgress = false;
                            ConnectionText = "Connected to " + serialNumber;
                            _mainViewModel.SerialNumber = ConnectionText;
                            _mainViewModel.WifiStatusFontColour = new SolidColorBrush(Colors.Green);
                            _mainViewModel.ConnectUnitText = "Disconnect From Unit";
                            _appInBootMode = false;
                        }
                        break;
                    }
                case ConnectionStatus.DEMOMODE:
                    {
                        if (HPCDataTransfer.Instance == null)
                        {
                            HPCDataTransfer.Instance = ServiceLocator.Current.GetInstance<HPCDataTransfer>();
                        }
                        _mainViewModel.HeaderFontSize = 24;
                        ConnectionText = "Demo Mode";
                        _mainViewModel.WifiDisConnect = false;
                        _mainViewModel.WifiConnectt = false;

                        ServiceLocator.Current.GetInstance<MainPageViewModel>().WifiConnectionProgress = false;
                        _mainViewModel.SerialNumber = ConnectionText;
                        _mainViewModel.WifiStatusFontColour = (SolidColorBrush)new BrushConverter().ConvertFrom("#fdac12");
                        _appInBootMode = false;

                        break;
                    }
                default:
                    {
                        // Unlike the two branches above, this one always re-resolves the data
                        // transfer service from the locator.
                        HPCDataTransfer.Instance = ServiceLocator.Current.GetInstance<HPCDataTransfer>();
                        _mainViewModel.HeaderFontSize = 20;
                        _mainViewModel.WifiDisConnect = true;
                        _mainViewModel.WifiConnectt = false;
                        ServiceLocator.Current.GetInstance<MainPageViewModel>().WifiConnectionProgress = false;
                        ConnectionText = "Not Connected";
                        _mainViewModel.WifiStatusFontColour = new SolidColorBrush(Colors.Gray);
                        break;
                    }
            }
            RaisePropertyChanged(nameof(ConnectionText));
        }
        /// <summary>
        /// Reconnects only when there is no socket or the socket reports itself closed, demo mode
        /// is off, and the system reports a WiFi or Desktop connection type. The state must also
        /// not already be CONNECTED. Any exception sets the state to DISCONNECTED unless demo mode
        /// is active.
        /// </summary>
        public async Task CheckConnection()
        {
            try
            {
                if (ClientSocket == null || !ClientSocket.ConnectionStatus)
                {
                    if (ConnectStatus != ConnectionStatus.DEMOMODE)
                    {
                        bool isConnected = false;

                        foreach (var c in CrossConnectivity.Current.ConnectionTypes)
                            if (c == Plugin.Connectivity.Abstractions.ConnectionType.WiFi || c == Plugin.Connectivity.Abstractions.ConnectionType.Desktop)
                            {
                                isConnected = true;
                                break;
                            }
                        if (isConnected)
                        {
                            if (ConnectStatus != ConnectionStatus.DEMOMODE)
                            {
                                if (ConnectStatus != ConnectionStatus.CONNECTED)
                                {
                                    // Awaited so that the main page status is updated only after
                                    // the open has finished.
                                    await ConnectToTarget();
                                    ServiceLocator.Current.GetInstance<MainPageViewModel>().SetConnectionStatus(true);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                if (ConnectStatus != ConnectionStatus.DEMOMODE)
                {
                    ConnectStatus = ConnectionStatus.DISCONNECTED;
                }
            }
        }
        /// <summary>
        /// Only the ECP queue is emptied; bootloader frames stay queued.
        /// </summary>
        public void ClearQueues()
        {
            lock (QueueLock)
            {
                EcpMessageQueue.Clear();
            }
        }
        /// <summary>
        /// Builds a read request for the given code and queues it; timeout and retry become the
        /// frame's retry delay and write count in TransmitTask.
        /// </summary>
        public void SendRequest(HPCConfigCode code, ushort timeout, byte retry)
        {
            ECPFrameService message = ECPFrameService.GenerateRequestMessage(code, timeout, retry);
            SendMessage(message);
        }
        /// <summary>
        /// Builds a write frame carrying payload for the given code and queues it with the same
        /// retry settings.
        /// </summary>
        public void WriteCommand(HPCConfigCode code, byte[] payload, ushort timeout, byte retry)
        {
            ECPFrameService message = ECPFrameService.GenerateWriteMessage(code, payload, timeout, retry);
            SendMessage(message);
        }

        /// <summary>
        /// A frame already in the queue, as judged by Contains, is not added again.
        /// </summary>
        public void SendMessage(BootloaderFrameService frame)
        {
            if (!BootMessageQueue.Contains(frame))
            {
                BootMessageQueue.Enqueue(frame);
            }
        }
        /// <summary>
        /// Adds the frame to the end of the queue unless an equal frame is already waiting. Frames
        /// for the system time, system date, serial number and model number are always appended,
        /// even when an equal frame is queued.
        /// </summary>
        public void SendMessage(ECPFrameService message)
        {
            lock (QueueLock)
            {
                if (!EcpMessageQueue.Contains(message) ||
                    message.ConfigCode == HPCConfigCode.SYS_TIME ||
                    message.ConfigCode == HPCConfigCode.SYS_DATE ||
                    message.ConfigCode == HPCConfigCode.SERIAL_NUM ||
                    message.ConfigCode == HPCConfigCode.MODEL_NUM)
                {
                    EcpMessageQueue.AddLast(message);
                }
            }
        }
        /// <summary>
        /// If ClientSocket is null, the conditional call yields a null task and awaiting it throws;
        /// TransmitTask's catch absorbs that.
        /// </summary>
        private async Task<bool> WriteMessage(byte[] content)
        {

            return await ClientSocket?.Write(content);
        }

        /// <summary>
        /// Resets the send/receive state so a new loop starts in FIRST_TRY with no command
        /// outstanding and no pending verdicts.
        /// </summary>
        public void InitializeMembers()
        {
            TxState = 0;
            RxFrameValid = false;
            NoResponseFromDevice = false;
            RetryCount = 0;
            TxRetryDelay = 0;
            NextRetryTimeInMs = 0;
            responseStatus = ResponseForCommand.NoCommandSent;
        }
        /// <summary>
        /// Background loop that owns the semaphore for its whole life. Each pass first handles any
        /// reply to the outstanding frame, then takes the next frame if allowed, then sends or
        /// resends. It ends when the link drops or resetConnection is set, or when an exception
        /// escapes a step, and it always releases the semaphore.
        /// </summary>
        private async Task<bool> TxRxHandler()
        {
            try
            {
                await semaphore.WaitAsync();
                InitializeMembers();
                while (IsConnected && !resetConnection)
                {
                   
                    ReceiveTask();
                    // Checked again because Disconnect can run on the UI thread while this pass is
                    // under way.
                    if (IsConnected)
                    {                       
                        MessageHandler();
                        await TransmitTask();
                    }
                    // 5 ms pause that keeps the loop from spinning; it also bounds how often the
                    // socket is polled.
                    await Task.Delay(5);

                }
                
            }
            catch (Exception)
            {
                
            }
            finally
            {
                semaphore.Release();
            }
            return true;
        }
        /// <summary>
        /// Takes the next frame only when no reply is pending. It copies its bytes into TxData and
        /// loads its retry count and delay, then marks the command as waiting, which blocks further
        /// dequeues until ReceiveTask reports a reply or a timeout.
        /// </summary>
        public void MessageHandler()
        {
            try
            {
                if (responseStatus == ResponseForCommand.NoCommandSent ||
                    responseStatus == ResponseForCommand.ValidResponseReceived ||
                    responseStatus == ResponseForCommand.NoResponseReceived)
                {
                    lock (QueueLock)
                    {
                        if (EcpMessageQueue.Count > 0)
                        {
                            ecpMessage = EcpMessageQueue.First.Value;
                            // TxData is a copy, so later changes to the queued frame object do not
                            // alter what is resent.
                            TxData = new byte[ecpMessage.Content.Length];
                            Buffer.BlockCopy(ecpMessage.Content, 0, TxData, 0, ecpMessage.Content.Length);
                            EcpMessageQueue.RemoveFirst();
                            responseStatus = ResponseForCommand.WaitingForResponse;
                            TxRetryDelay = ecpMessage.RetryTimeout;
                            RetryCount = ecpMessage.RetryCount;
                        }
                        else if(BootMessageQueue.Count > 0)
                        {
                            bootMessage = BootMessageQueue.Dequeue();
                            TxData = new byte[bootMessage.Content.Length];
                            Buffer.BlockCopy(bootMessage.Content, 0, TxData, 0, bootMessage.Content.Length);
                            responseStatus = ResponseForCommand.WaitingForResponse;
                            TxRetryDelay = bootMessage.RetryTimeout;
                            RetryCount = bootMessage.RetryCount;
                        }
                    }
                }
            }
            catch (Exception)
            {
               
            }
        }

        /// <summary>
        /// Two-state sender. FIRST_TRY writes once and arms the retry deadline; RE_TRY resends each
        /// time the deadline passes and reports no response once the count is zero and the last
        /// deadline has passed. Example: count 3 and delay 500 ms give writes at about 0, 500 and
        /// 1000 ms, and the no-response verdict comes after about 1500 ms.
        /// </summary>
        private async Task<bool> TransmitTask()
        {
            try
            {
                switch (TxState)
                {
                    case FIRST_TRY:
                        {
                            // With a count of zero nothing is sent and the state stays FIRST_TRY.
                            if (RetryCount > 0)
                            {
                                //Transmit function
                                
                                if (!await WriteMessage(TxData))
                                {
                                    // Disconnect closes windows and changes bindings, so it is run
                                    // on the UI thread; the counters below still move on after a
                                    // failed write.
                                    App.Current.Dispatcher.Invoke(() => {
                                        Disconnect();
                                    });
                                }
                                RetryCount--;
                                TxState = RE_TRY;
                                NextRetryTimeInMs = Environment.TickCount + TxRetryDelay;
                            }
                            break;
                        }
                    case RE_TRY:
                        {
                            if (RetryCount > 0)
                            {
                                // Resetting the deadline before the write keeps resends spaced by
                                // TxRetryDelay, even when a write takes time.
                                if (NextRetryTimeInMs < Environment.TickCount)
                                {
                                    NextRetryTimeInMs = Environment.TickCount + TxRetryDelay;
                                    if (!await WriteMessage(TxData))
                                    {
                                        App.Current.Dispatcher.Invoke(() => {
                                            Disconnect();
                                        });
                                    }
                                    RetryCount--;
                                }
                            }
                            else
                            {
                                if (NextRetryTimeInMs < Environment.TickCount)
                                {
                                    // ReceiveTask turns this flag into a no-response callback on
                                    // the next pass; returning to FIRST_TRY lets the next frame be
                                    // sent.
                                    NoResponseFromDevice = true;
                                    TxState = FIRST_TRY;
                                }
                            }
                            break;
                        }
                }
            }
            catch (Exception)
            {
            }
            return true;
        }

        /// <summary>
        /// Called once a valid reply arrives, so TransmitTask neither resends nor later reports a
        /// timeout for that frame.
        /// </summary>
        private void StopTxRetries()
        {
            TxState = 0;
            RetryCount = 0;
        }

        /// <summary>
        /// Reads whatever the socket has buffered and parses it only while a command is waiting and
        /// more than four bytes arrived. Either outcome updates responseStatus: a valid frame marks
        /// the reply received and stops the retries, and a no-response verdict calls the handler
        /// for the frame that was sent.
        /// </summary>
        private void ReceiveTask()
        {
            try
            {
                byte[] result = null;
                result = ClientSocket.ReadSocket();
                int SourceLength = result.Length;
                
                if (result != null && result.Length > 4 && responseStatus == ResponseForCommand.WaitingForResponse)
                {
                    // The first byte selects the parser: the sync byte for ECP frames, SOH for
                    // bootloader frames. Error frames and CRC failures leave RxFrameValid false, so
                    // resends continue as if nothing had arrived.
                    if (result[0] == ECPFrameService.SYNC_SIGNAL)
                    {
                        ECPFrameService receivedFrame = null;
                        try
                        {

                            receivedFrame = new ECPFrameService(result);
                            if (!receivedFrame.IsErrorMessage())
                            {
                                ProcessMessage.ProcessResponse(receivedFrame);
                                RxFrameValid = true;
                            }

                        }
                        catch (Exception)
                        {

                        }
                    }
                    else if (result[0] == BootloaderFrameService.SOH)
                    {
                        try
                        {

                            result = BootloaderFrameService.RetrieveBootloderStream(result);
                            BootloaderFrameService receivedFrame = new BootloaderFrameService(result);
                            if (!receivedFrame.IsCRCError)
                            {
                                BootloaderCommuniction.Instance.ProcessBootloaderResponse(receivedFrame);
                                RxFrameValid = true;
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                   
                }

                // Checked even when nothing was read, so a reply parsed on this pass is acted on
                // before TransmitTask runs again.
                if (RxFrameValid)
                {
                    responseStatus = ResponseForCommand.ValidResponseReceived;
                    StopTxRetries();
                    RxFrameValid = false;
                }
                else if (NoResponseFromDevice)
                {
                    responseStatus = ResponseForCommand.NoResponseReceived;
                    NoResponseFromDevice = false;
                    RxFrameValid = false;
                    if (TxData[0] == ECPFrameService.SYNC_SIGNAL)
                    {
                     
                            ProcessMessage.ProcessNoResponse(ecpMessage);

                    }
                    else if(TxData[0] == BootloaderFrameService.SOH)
                    {                        
                        BootloaderCommuniction.Instance.ProcessBootloaderNoResponse(bootMessage);
                    }
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Replaces the whole collection; the setter notifies the list binding.
        /// </summary>
        public void scanWifi()
        {
            WifiScan = WifiConnectionService.Instance.scan();

        }

        /// <summary>
        /// Accepts either a Window or a page name. A Window comes from the connection guide
        /// closing: it opens Connect To Unit, closes the window, restores opacities and saves the
        /// preferences. A page name is trimmed and switched on; "Connect To Unit" and unknown names
        /// do nothing.
        /// </summary>
        private void NavigateToPage(object name)
        {
            if (name is Window)
            {
                _mainViewModel.HeaderText = "Connect To Unit";
                OpacityConnectionToUnit3 = 1;
                _navigator.NavigateTo("Connect To Unit");
                (name as Window).Close();
                ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityMainPageFull = 1.0;
                ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1.0;
                ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1.0;
                ApplicationPropertiesSave();
            }
            else
            {
                // A null or non-string argument makes the Trim call throw.
                string pageName = (name as string).Trim();
                switch (pageName)
                {
                    case "Main Page":
                        _mainViewModel.HeaderText = string.Empty;
                        _mainViewModel.Header2Text = string.Empty;
                        _navigator.NavigateTo("Main Page");
                        _mainViewModel.IsSubmenuOpen = false;

                        // clear the navigation history in Navigation
                        _navigator.ClearHistory();

                        // update button opacity etc about the main page
                        ServiceLocator.Current.GetInstance<MainPageViewModel>().EnableButtonAndHeader();
                        
                        break;
                    case "Live Monitor":
                        _navigator.NavigateTo("Live Monitor");
                        break;
                    case "Stored Data Configuration":
                        _mainViewModel.Header2Text = string.Empty;
                        _mainViewModel.Header2Underline = Visibility.Hidden;
                        _mainViewModel.HeaderUnderline = Visibility.Hidden;
                        // The edit button on the configuration page is hidden in demo mode.
                        if (Instance != null)
                        {
                            ServiceLocator.Current.GetInstance<ConfigureUnit>().ShowEditButton = Instance.ConnectStatus != ConnectionStatus.DEMOMODE;
                        }
						               
						_navigator.NavigateTo("Stored Data Configuration", this);
                        _mainViewModel.EnableHeaderNavigation = false;
                        _mainViewModel.EnableButtonAndHeader();
                        break;
                    case "Stored Data Snapshot":
                        _mainViewModel.Header2Text = string.Empty;
                        _mainViewModel.Header2Underline = Visibility.Hidden;
                        _mainViewModel.HeaderUnderline = Visibility.Hidden;
                        if (Instance != null)
                        {
                            ServiceLocator.Current.GetInstance<ConfigureUnit>().ShowEditButton = Instance.ConnectStatus != ConnectionStatus.DEMOMODE;
                        }
                        _navigator.NavigateTo("Stored Data Snapshot", this);

                        _mainViewModel.EnableHeaderNavigation = false;
                        _mainViewModel.EnableButtonAndHeader();
                        break;
                    case "Connect To Unit":
                        break;
                    case "Back":
                        _navigator.GoBack();
                        break;
                }
            }
        }

        /// <summary>
        /// Empties the scan list and notifies the binding before showing the connection page again.
        /// </summary>
        public void ResetConnectionPage()
        {
            _mainViewModel.HeaderText = "Connect To Unit";
            WifiScan.Clear();
            RaisePropertyChanged("WifiScan");
            _navigator.NavigateTo("ConnectToUnit3");
        }

        /// <summary>
        /// Copies the chosen network name into the popup and opens it; SelectedWiFiItem must
        /// already be set, or reading its SSID throws.
        /// </summary>
        public void WifiConnect(Object ssid)
        {
            var def = SelectedWiFiItem;
            SSiD = def.SSID;
            IsOpen = true;
        }

        /// <summary>
        /// Bound to the popup's submit button with the PasswordBox as parameter; the password is
        /// read, then cleared from the box. If Wi-Fi is down it tries to join up to three times, 3
        /// s apart, and stops early with a message on a wrong password, an unknown SSID or an
        /// unreachable network. Once joined, the access point's password rule is checked before
        /// WifiConnectProcess opens the socket.
        /// </summary>
        public async void  Connect(Object Password)
        {
		    
        
            string _passwordx = (Password as PasswordBox).Password;
            (Password as PasswordBox).Password = null;
        
            IsOpen = false;
            WifiItem selected = SelectedWiFiItem;
            string _ssid = selected.SSID;
            IsEnabled = false;
            if (!WifiConnectionService.Instance.WifiConnectionStatus)
            {
                // A join that succeeds on the last attempt gets one more pass, which opens the
                // socket.
                for (int retryCount = 0; retryCount < 3 || WifiConnectionService.Instance.WifiConnectionStatus; retryCount++)             
                {             
                    if (!WifiConnectionService.Instance.WifiConnectionStatus)
                    {
                        WifiValidationStatus wifiStatus = WifiConnectionService.Instance.ConnectToWIFI(_ssid, _passwordx);                  
                        // Each of these three statuses ends the attempts at once, so only other
                        // statuses lead to the 3 s wait and another try.
                        if (wifiStatus == WifiValidationStatus.InvalidPassword)
                        {
                            MessageBox.Show(WifiValidationStatus.InvalidPassword.ToString());
                            break;
                        }
                        else if (wifiStatus == WifiValidationStatus.NotSsidFound)
                        {
                            MessageBox.Show(WifiValidationStatus.NotSsidFound.ToString());
                            break;
                        }
                        else if (wifiStatus == WifiValidationStatus.WifiIsNotAccessable)
                        {
                            MessageBox.Show(WifiValidationStatus.WifiIsNotAccessable.ToString());
                            break;
                        }                       
                        await Task.Delay(3000);                                            
                    }
                    else
                    {
                        WifiConnectionService.Instance.GetSelectedAccessPointFromSSID(_ssid);
                        if (WifiConnectionService.Instance.IsPasswordRequired())
                        {
                            if (WifiConnectionService.Instance.PasswordValidationStatus(_passwordx))
                            {
                                WifiConnectProcess(_ssid, _passwordx);
                                break;
                            }                           
                            else
                            {
                                MessageBox.Show(WifiValidationStatus.InvalidPassword.ToString());
                                break;
                            }

                        }
                        else
                        {
                            WifiConnectProcess(_ssid, _passwordx);
                            break;
                        }
                    }
                }
                // Shown after the loop whenever the network is still not joined, including after
                // the three early exits above.
                if (!WifiConnectionService.Instance.WifiConnectionStatus)
                {                 
                    CustomMessageBox.Show("No Response From WIM!", "", MessageBoxButton.OK, 150, 16);
                    
                }                           
            }
            else
            {
                // Already on Wi-Fi: the same password check runs without a join attempt.
                WifiConnectionService.Instance.GetSelectedAccessPointFromSSID(_ssid);
                if (WifiConnectionService.Instance.IsPasswordRequired())
                {
                    if (WifiConnectionService.Instance.PasswordValidationStatus(_passwordx))
                    {
                        WifiConnectProcess(_ssid, _passwordx);
                    }                
                    else
                    {                      
                        MessageBox.Show(WifiValidationStatus.InvalidPassword.ToString());
                    }                

                }
                else
                {
                    WifiConnectProcess(_ssid, _passwordx);
                }
            }
        }
        /// <summary>
        /// Opens the socket through CheckConnection and returns to the main page if the socket
        /// reports itself connected; otherwise it shows an error box.
        /// </summary>
        private async void WifiConnectProcess(string id, string password)
        {
            await Instance.CheckConnection();

            if (SocketConnectionService.Instance.ConnectionStatus)
            {
                _mainViewModel.EnableConnectUnitBtn = Visibility.Collapsed;
                _mainViewModel.IsConnected = true;
                NavigateToPage("Main Page");
            }
            else
            {
                MessageBox.Show("Unable to open Socket");
            }
        }
        /// <summary>
        /// Clears the typed password before closing the popup so it is not kept in the box.
        /// </summary>
        public void CancelPopUp(Object Password)
        { 
            (Password as PasswordBox).Password = null;
            IsOpen = false;
        }

        /// <summary>
        /// Marks the unit as being in its bootloader. The work is marshalled to the UI thread
        /// because it changes bindings and creates a brush; freezing the brush makes it readable
        /// from other threads. The "Connected to Boot-loader" text makes the ConnectionText setter
        /// show the disconnect button.
        /// </summary>
        public void  SetBootLoaderState()
        {
            Application.Current.Dispatcher.Invoke(new Action(() => 
            {
                ConnectionText = "Connected to Boot-loader";
                _mainViewModel.SerialNumber = ConnectionText;
                _appInBootMode = true;
                RaisePropertyChanged(nameof(ConnectionText));
                _mainViewModel.HeaderFontSize = 20;
                _mainViewModel.WifiDisConnect = false;
                _mainViewModel.WifiConnectt = true;
                _mainViewModel.WifiConnectionProgress = false;
                _mainViewModel.WifiStatusFontColour = new SolidColorBrush(Colors.Green);
                _mainViewModel.WifiStatusFontColour.Freeze();
                RaisePropertyChanged(nameof(IsCommunicationStarted));


            }));
            
            
        }

    }
}
