/*
 * Polls a heat-pump controller over ConnectionHandler and turns its reply frames into bindable
 * state for the live monitor: relay and blower states, eight temperatures, active-fault flags,
 * running timers, model, serial number, version, date and time. It also drives the Diagram, Graph
 * and Data tabs, the fault log with its search filter, and the live and fault snapshot views. Page
 * commands set a poll flag (MonitorTimer, MonitorForDataGraphTimer or DateAndTimeTimer) and send
 * one request at once. StartTimer then creates a thread-pool timer whose callback repeats the
 * request until the flag is cleared, at which point the timer disposes itself. Replies come back
 * through ProcessResponse, which runs its decoding on the UI thread, or through
 * ProcessSnapshotResponse, which builds plots, tables and saved snapshot files. Most code reaches
 * shared state through the static Instance, so the flags and collections act as one shared object
 * across pages.
 */
using LANVETEC.Common.Constant;
using LANVETEC.Helpers;
using LANVETEC.Interface;
using LANVETEC.Model;
using LANVETEC.Service;
using LANVETEC.View;
using LANVETEC.View.Popups;
using CommonServiceLocator;
using OxyPlot;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Media;
using Timer = System.Threading.Timer;

namespace LANVETEC.ViewModel
{
    /// <summary>
    /// Derives from BaseViewModel, which supplies RaisePropertyChanged for the bindable setters.
    /// Many methods read and write through the static Instance rather than this. After Reset has
    /// replaced Instance, calls on an older object therefore act on the new one.
    /// </summary>
    public class HPCDataTransfer : BaseViewModel
    {
        #region Constants

        public const string TAG = "HPCDataTranser: ";

        #endregion

        #region Enumerations
        /// <summary>
        /// Result of GetModelFromModelNumber. NONE is returned only when the model number is null
        /// or shorter than 27 bytes. The other four values come from whether two characters of the
        /// model number differ from 'X'.
        /// </summary>
        public enum HPCModel
        {
            NONE,
            BASE,
            BASE_HRP,
            BASE_HEATER,
            BASE_HRP_HEATER
        }
        #endregion

        /// <summary>
        /// Receives the number parsed in the SearchedText setter. Only the success flag from
        /// TryParse decides which filter is applied; the parsed value itself is not read anywhere
        /// else in this class.
        /// </summary>
        private int Convalue = 0;
        /// <summary>
        /// Set from bytes 14 and 15 of a BUNCH_FAST_MONITOR payload. BlowerStatus reads it, and any
        /// nonzero value counts as running.
        /// </summary>
        int blowerRPM;
        /// <summary>
        /// Set from the raw MODEL_NUM payload. It chooses the heater and HRP availability flags and
        /// the diagram background image.
        /// </summary>
        HPCModel hpcModel;

        bool _IsSerialNumberReceived = false;

        /// <summary>
        /// Starts at 1 and is set to 0 only when the user confirms leaving test mode in
        /// OFFCommandOperation.
        /// </summary>
        public int Tempflag = 1;

        Semaphore semaphore = new Semaphore(1, 1);

        object configCodeListLock = new object();

        private readonly IModernNavigator _navInstance;

        /// <summary>
        /// Filled from the SYS_TIME reply. Its IsAm flag chooses the AM or PM suffix of
        /// SytemDateAndTime, and its Time becomes SystemTime.
        /// </summary>
        public TimeConvert HPCSystemTime;

        /// <summary>
        /// Read from byte 0 of a DOWNSTAGING_SW payload. While it is true and the mode is valid,
        /// OperationMode shows the "FL" heating or cooling text instead of the mode description.
        /// </summary>
        public bool IsLatchingMode;

        /// <summary>
        /// Scratch values overwritten by every SetHPCtimer call before they are passed into the new
        /// HPCTimer. After a batch of timers they hold the text of the last timer built.
        /// </summary>
        public string NameTimer;

        public string DescriptionTimer;

        /// <summary>
        /// Current thermostat-block entry, looked up in OperationModeData by byte 30 of the
        /// fast-monitor payload. The constructor starts it at the N_HEAT_CLEAR entry. G, O, Y1, Y2,
        /// W1, W2, D_Hum and the mode checks all read it.
        /// </summary>
        private LANVETEC.Model.OperationMode operationMode;

        /// <summary>
        /// Relay flags decoded from BUNCH_FAST_MONITOR. Assign them through the Lp, Hrp, Cs1 and
        /// Cs2 properties, so that the derived status strings are re-raised as well.
        /// </summary>
        bool _Lp;

        bool _Hrp;

        bool _Cs1;

        bool _Cs2;

        bool _reversingValveOn;

        bool _reversingValveOff;

        bool testMode;

        string SnapshotFaultName;

        /// <summary>
        /// Single timer shared by diagram polling (every 1 s) and graph/data polling (every 28 s).
        /// StartTimer disposes the previous one before creating a new one, so only one of the two
        /// polls runs at a time.
        /// </summary>
        Timer liveMonitorTimer;

        /// <summary>
        /// Kept apart from liveMonitorTimer so date and time polling (every 63 s) can run beside a
        /// monitor poll. Its callback disposes it once DateAndTimeTimer turns false.
        /// </summary>
        Timer dateAndTimeTimer;

        Thickness _diagramBorderThickness;

        /// <summary>
        /// The underscore-named public properties with private setters are backing stores for the
        /// bindable properties further down. Only the bindable setters raise change notifications,
        /// so assign through those to update the view.
        /// </summary>
        public RelayCommand _listViewCheckBoxCommand { get; private set; }

        public RelayCommand _backCommand { get; private set; }

        public RelayCommand _dataCommand { get; private set; }

        public RelayCommand _graphCommand { get; private set; }

        public Thickness _graphBorderThickness { get; private set; }

        public TimeSpan SystemTime24hrFormat { get; private set; }

        public Thickness _dataBorderThickness { get; private set; }


        public SolidColorBrush _diagramForeground { get; private set; }

        public SolidColorBrush _graphForeground { get; private set; }

        public SolidColorBrush _dataForeground { get; private set; }

        public SolidColorBrush _underLineColorDaigram { get; private set; }

        public SolidColorBrush _underLineColorGraph { get; private set; }

        public SolidColorBrush _underLineColorData { get; private set; }

        public Visibility _isVisibleDiagramTab { get; private set; }

        public Visibility _isVisibleGraphTab { get; private set; }

        public Visibility _isVisibleDataTab { get; private set; }

        public Visibility _isBorderDiagram { get; private set; }

        public Visibility _isBorderGraph { get; private set; }

        public Visibility _isBorderData { get; private set; }

        public RelayCommand _oFFCommand { get; private set; }

        public Visibility _isVisibleBoxOff { get; private set; }

        public Visibility _isVisibleBoxOn { get; private set; }

        public ObservableCollection<SensorModel> _sensorList { get; private set; }

        public RelayCommand _ZoomIn { get; private set; }

        /// <summary>
        /// Defaults to true, so the SensorListAdd call in Initialize starts all eight sensors
        /// checked.
        /// </summary>
        public bool _isChecked { get; private set; } = true;

        public RelayCommand _viewStoredSnapShotCommand { get; private set; }

        /// <summary>
        /// Nothing in this class assigns _viewStoredSnapShotCommand. Each get therefore builds a
        /// new RelayCommand bound to ShowStoredSnapShot.
        /// </summary>
        public RelayCommand ViewStoredSnapShotCommand
        {
            get
            {
                    return _viewStoredSnapShotCommand ?? (new RelayCommand(ShowStoredSnapShot));
                
            }
        }
        /// <summary>
        /// Selects the Diagram tab first, which also starts diagram polling through
        /// TriggerCommandsOnPageLoad when it is not already running. It then sets the main page
        /// headers, turns header navigation off and navigates to the stored-snapshot view, passing
        /// this object as the parameter.
        /// </summary>
        private void ShowStoredSnapShot(object obj)
        {
            DiagramPage(null);
            ServiceLocator.Current.GetInstance<MainPageViewModel>().CommandParameterTextFirst = "Stored Data Snapshot";
            ServiceLocator.Current.GetInstance<MainPageViewModel>().HeaderText = "Stored Data Snapshot";
            ServiceLocator.Current.GetInstance<MainPageViewModel>().Header2Text = "";
            ServiceLocator.Current.GetInstance<MainPageViewModel>().EnableButtonAndHeader();
            ServiceLocator.Current.GetInstance<MainPageViewModel>().EnableHeaderNavigation = false;
            _navInstance.NavigateTo("ViewStoredSnapshotLiveMonitor", this);
            // HeaderText is written both before and after NavigateTo. The second write is the
            // value that remains if navigation changes the header.
            ServiceLocator.Current.GetInstance<MainPageViewModel>().HeaderText = "Stored Data Snapshot";
        }
        public string SearchTestValue
        {
            get => _searchTestValue; 
            set
            {
                _searchTestValue = value;
                RaisePropertyChanged();
            }
        }

        public string _searchTestValue { get; set; }

        public bool _isEnableOff { get; private set; }

        public bool _isEnableOn { get; private set; }

        public RelayCommand __checkBoxSelectAllCommand { get; private set; }

        /// <summary>
        /// Builds a new command on every get. SaveSnapshot only acts when the command parameter's
        /// text equals "savesnapshot", ignoring case.
        /// </summary>
        public RelayCommand SaveSnapshotCommand
        {
            get
            {

                return new RelayCommand((obj) =>
                {
                    SaveSnapshot(obj);
                });
            }
        }

        public RelayCommand GraphCommand { get => _graphCommand; set => _graphCommand = value; }

        public RelayCommand DataCommand { get => _dataCommand; set => _dataCommand = value; }

        /// <summary>
        /// DiagramCommand is stored in the property named _backCommand; Initialize wires it to
        /// DiagramPage.
        /// </summary>
        public RelayCommand DiagramCommand { get => _backCommand; set => _backCommand = value; }

        /// <summary>
        /// _oFFCommand is never assigned here, so each get returns a new command for
        /// OFFCommandOperation. The parameter "OFFLabel" asks to enter test mode; any other value
        /// asks to leave it.
        /// </summary>
        public RelayCommand OFFONCommand
        {
            get
            {
                return _oFFCommand ??
                       new RelayCommand(OFFCommandOperation);
            }
        }
        /// <summary>
        /// Bound to each sensor checkbox. It recomputes the select-all state from the whole list.
        /// </summary>
        public RelayCommand ListViewCheckBoxCommand
        {
            get
            {
                return _listViewCheckBoxCommand ??
                       new RelayCommand(ListViewCheckBoxChecked);
            }
        }

        #region Properties        

        public RelayCommand _falutSnapShotCommand { get; private set; }

        public RelayCommand FaultSnapShotCommand { get => _falutSnapShotCommand; set => _falutSnapShotCommand = value; }

        public RelayCommand ZoomIn { get => _ZoomIn; set => _ZoomIn = value; }

        public RelayCommand CheckBoxSelectAllCommand { get => __checkBoxSelectAllCommand; set => __checkBoxSelectAllCommand = value; }

        /// <summary>
        /// One flag per plot series, in SensorList order: EWT, LWT, RAT, DAT, DWT, DRT, FZE, FZC.
        /// UpdateGraphMethod writes it by list index and CreatePlot reads it. Adding a ninth sensor
        /// needs a ninth slot, or the write throws and is swallowed.
        /// </summary>
        public bool[] enablePlotSeries = new bool[] { true, true, true, true, true, true, true, true };

        public DateTime FaultTimeStamp { get; private set; }

        /// <summary>
        /// Overwritten by every InterpretFault call. After SetFaultLog it holds the timestamp of
        /// the newest fault flagged for a snapshot, or, when none is flagged, that of the last
        /// record parsed. The FAULT_SNAPSHOT reply encodes this value into LiveData.
        /// </summary>
        public DateTime SnapshotTimeStamp { get; private set; }

        public RelayCommand _graphUpdateCommand { get; private set; }

        public RelayCommand GraphUpdateCommand { get => _graphUpdateCommand; set => _graphUpdateCommand = value; }

        public string _searchTest { get; private set; }
        public Visibility IsVisibleBoxOff
        {
            get => _isVisibleBoxOff;
            set
            {
                _isVisibleBoxOff = value;
                RaisePropertyChanged();
            }
        } 

        public Visibility IsVisibleBoxOn
        {
            get => _isVisibleBoxOn;
            set
            {
                _isVisibleBoxOn = value;
                RaisePropertyChanged();
            }
        }
        public bool IsEnableOff
        {
            get => _isEnableOff;
            set
            {
                _isEnableOff = value;
                RaisePropertyChanged();
            }
        }
        public bool IsEnableOn
        {
            get => _isEnableOn;
            set
            {
                _isEnableOn = value;
                RaisePropertyChanged();
            }
        }

        public RelayCommand _GenenricCommandSave { get; private set; }

        public RelayCommand GenenricCommandSave { get => _GenenricCommandSave; set => _GenenricCommandSave = value; }

        /// <summary>
        /// Text from the last PCB_NUM reply.
        /// </summary>
        public string PCBNumber { get; set; }

        /// <summary>
        /// Sets the static Instance before anything else, so Initialize and every later Instance
        /// access work on this new object. It creates FaultLog and StripTimer and wires commands
        /// and default tab styling. It then seeds operationMode with the N_HEAT_CLEAR entry. Any
        /// exception is swallowed, which leaves the object only partly initialised.
        /// </summary>
        public HPCDataTransfer(IModernNavigator navigator)
        {
            _navInstance = navigator;
            try
            {
                Instance = this;
                Instance.FaultLog = new ObservableCollection<Fault>();
                Instance.StripTimer = new System.Timers.Timer();
                Initialize();
                // When the dictionary has no N_HEAT_CLEAR key, TryGetValue leaves operationMode
                // null until the first SetTBBlock call assigns an entry.
                OperationModeData.Instance.OperationModes.TryGetValue((byte)OperationModeStatus.N_HEAT_CLEAR, out operationMode);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// File and folder names of the last fault snapshot saved successfully, copied in by
        /// SetFileDetails for display.
        /// </summary>
        private string _FileName; 
        
        private string _FolderName;

        private string _SnapshotTime;

        public string _faultName { get; private set; }

        public string FolderName
        {
            get
            {
                return _FolderName;
            }
            set
            {
                _FolderName = value;
                RaisePropertyChanged(nameof(FolderName));
            }
        }

        public string FileName
        {
            get
            {
                return _FileName;
            }
            set
            {
                _FileName = value;
                RaisePropertyChanged(nameof(FileName));
            }
        }

        /// <summary>
        /// Set in ViewSnapshot: from the selected fault's timestamp on the Fault History page, and
        /// from the selected file's modification date anywhere else.
        /// </summary>
        public string SnapshotTime
        {
            get
            {
                return _SnapshotTime;
            }
            set
            {
                _SnapshotTime = value;
                RaisePropertyChanged(nameof(SnapshotTime));
            }
        }

        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                _isChecked = value;
                RaisePropertyChanged();
            }
        }

        public string FaultName
        {
            get
            {
                return _faultName;
            }
            set
            {
                _faultName = value;
                RaisePropertyChanged(nameof(FaultName));
            }
        }

        /// <summary>
        /// Dimming for the live monitor area. It is 1 normally, 0.3 while the test-mode
        /// confirmation is shown, and 0.1 behind the zoom and fault-snapshot windows.
        /// </summary>
        public Brush _opacityLiveMoitorBackground { get; private set; }
        public double _opacityLiveMoitor { get; private set; }

        public Brush OpacityLiveMoitorBackground
        {
            get => _opacityLiveMoitorBackground;
            set
            {
                _opacityLiveMoitorBackground = value;
                RaisePropertyChanged();
            }
        }

        public double OpacityLiveMoitor
        {
            get => _opacityLiveMoitor;
            set
            {
                _opacityLiveMoitor = value;
                RaisePropertyChanged();
            }
        }



        public Visibility IsBorderDiagram
        {
            get => _isBorderDiagram;
            set
            {
                _isBorderDiagram = value;
                RaisePropertyChanged();
            }
        }

        public Visibility IsBorderGraph
        {
            get => _isBorderGraph;
            set
            {
                _isBorderGraph = value;
                RaisePropertyChanged();
            }
        }

        public Visibility IsBorderData
        {
            get => _isBorderData;
            set
            {
                _isBorderData = value;
                RaisePropertyChanged();
            }
        }

        public Visibility IsVisibleDiagramTab
        {
            get => _isVisibleDiagramTab;
            set
            {
                _isVisibleDiagramTab = value;
                RaisePropertyChanged();
            }
        }

        public Visibility IsVisibleGraphTab
        {
            get => _isVisibleGraphTab;
            set
            {
                _isVisibleGraphTab = value;
                RaisePropertyChanged();
            }
        }

        public Visibility IsVisibleDataTab
        {
            get => _isVisibleDataTab;
            set
            {
                _isVisibleDataTab = value;
                RaisePropertyChanged();
            }
        }

        public SolidColorBrush UnderLineColorDaigram
        {
            get => _underLineColorDaigram;
            set
            {
                _underLineColorDaigram = value;
                RaisePropertyChanged();
            }
        }

        public SolidColorBrush UnderLineColorGraph
        {
            get => _underLineColorGraph;
            set
            {
                _underLineColorGraph = value;
                RaisePropertyChanged();
            }
        }

        public SolidColorBrush UnderLineColorData
        {
            get => _underLineColorData;
            set
            {
                _underLineColorData = value;
                RaisePropertyChanged();
            }
        }

        public SolidColorBrush DiagramForeground
        {
            get => _diagramForeground;
            set
            {
                _diagramForeground = value;
                RaisePropertyChanged();
            }
        }

        public SolidColorBrush GraphForeground
        {
            get => _graphForeground;
            set
            {
                _graphForeground = value;
                RaisePropertyChanged();
            }
        }

        public SolidColorBrush DataForeground
        {
            get => _dataForeground;
            set
            {
                _dataForeground = value;
                RaisePropertyChanged();
            }
        }

        public Thickness DiagramBorderThickness
        {
            get => _diagramBorderThickness;
            set
            {
                _diagramBorderThickness = value;
                RaisePropertyChanged();
            }
        }

        public Thickness GraphBorderThickness
        {
            get => _graphBorderThickness; 
            set
            {
                _graphBorderThickness = value;
                RaisePropertyChanged();
            }
        }

        public Thickness DataBorderThickness
        {
            get => _dataBorderThickness;
            set
            {
                _dataBorderThickness = value;
                RaisePropertyChanged();
            }
        }

        public string _SaveDescription { get; private set; }

        /// <summary>
        /// Also copies the text to MainPageViewModel.StripDescription, so the message strip shows
        /// whatever is assigned here. Assigning an empty string clears the strip text too.
        /// </summary>
        public string SaveDescription
        {
            get => _SaveDescription;
            set
            {
                _SaveDescription = value;
                RaisePropertyChanged(nameof(SaveDescription));
                ServiceLocator.Current.GetInstance<MainPageViewModel>().StripDescription = SaveDescription;
            }
        }

        public bool _UpdateStateSaveUnit { get; private set; }

        /// <summary>
        /// Shows or hides the main page message strip. The work is posted through Dispatcher.Invoke
        /// because StripTimer's Elapsed handler sets this property from a thread-pool thread.
        /// Invoke blocks that thread until the UI thread has run the lambda, and runs inline when
        /// already on the UI thread. Setting false also clears SaveDescription.
        /// </summary>
        public bool UpdateStateSaveUnit
        {
            get => _UpdateStateSaveUnit;
            set
            {
                _UpdateStateSaveUnit = value;
                RaisePropertyChanged(nameof(UpdateStateSaveUnit));
                Application.Current.Dispatcher.Invoke(() =>
                {
                    if (UpdateStateSaveUnit)
                    {
                        ServiceLocator.Current.GetInstance<MainPageViewModel>().ShowStrip = Visibility.Visible;
                    }
                    else
                    {
                        ServiceLocator.Current.GetInstance<MainPageViewModel>().ShowStrip = Visibility.Collapsed;
                        SaveDescription = string.Empty;
                    }
                });
            }
        }



        /// <summary>
        /// Starts empty. The SerialNumber setter ignores empty strings, so once a serial is set it
        /// cannot be cleared through the property. The save calls read this field directly.
        /// </summary>
        private string serialNumber = string.Empty;

        public bool D_Hum
        {
            get { return operationMode.D_Hum; }
        }

        public bool Lp
        {
            get { return _Lp; }
            set
            {
                _Lp = value;
                RaisePropertyChanged(nameof(Lp));
                RaisePropertyChanged(nameof(LoopPumpStatus));
            }
        }

        public bool Hrp
        {
            get { return _Hrp; }
            set
            {
                _Hrp = value;
                RaisePropertyChanged(nameof(Hrp));
                RaisePropertyChanged(nameof(HeatRecoveryPumpStatus));
            }
        }

        public bool Cs1
        {
            get { return _Cs1; }
            set
            {
                _Cs1 = value;
                RaisePropertyChanged(nameof(Cs1));
                RaisePropertyChanged(nameof(CompressorStageStatus));
                RaisePropertyChanged(nameof(IsCompressorWorking));
            }
        }

        public bool Cs2
        {
            get { return _Cs2; }
            set
            {
                _Cs2 = value;
                RaisePropertyChanged(nameof(Cs2));
                RaisePropertyChanged(nameof(CompressorStageStatus));
                RaisePropertyChanged(nameof(IsCompressorWorking));
            }
        }
        public bool IsTestModeActive;
        public bool IsCompressorWorking { get { if (Cs1 == false && Cs2 == false) { return false; } else { return true; } } }

        public bool ReversingValve { get; private set; }

        public bool Aux1 { get; private set; }

        public bool Aux2 { get; private set; }

        public string ModelNumber { get; private set; }

        /// <summary>
        /// Worked example: when IsLatchingMode is true, the mode is valid and OperationModeData
        /// reports heating, the text is "Operation Mode: Heating FL". When latching is off, or the
        /// mode is invalid, it is "Operation Mode: " followed by the entry's Description.
        /// </summary>
        public string OperationMode
        {
            get
            {
                if (IsLatchingMode && !IsInvalidMode())
                {
                    if (IsHeatingMode())
                    {
                        return "Operation Mode: Heating FL";
                    }
                    else if (IsCoolingMode())
                    {
                        return "Operation Mode: Cooling FL";
                    }
                    else
                    {
                        return "Operation Mode: " + operationMode.Description;
                    }
                }
                return "Operation Mode: " + operationMode.Description;
            }
        }

        /// <summary>
        /// With blowerRPM at 1200 this returns "On RPM 1200"; with 0 it returns "Off".
        /// </summary>
        public string BlowerStatus
        {
            get
            {
                if (blowerRPM != 0)
                {
                    return "On RPM " + blowerRPM.ToString();
                }
                else
                {
                    return "Off";
                }
            }
        }

        public string LoopPumpStatus
        {
            get
            {
                if (Lp == false) { return "OFF"; }
                else return "ON";
            }
        }

        /// <summary>
        /// Stage 2 wins: when both Cs1 and Cs2 are true the text is "Stage 2". "Stage 1" appears
        /// only when Cs1 is set and Cs2 is not.
        /// </summary>
        public string CompressorStageStatus
        {
            get
            {
                if (Cs2 == true) { return "Stage 2"; }
                else if (Cs1 == true)
                {
                    return "Stage 1";
                }
                else { return "OFF"; }
            }
        }

        public string HeatRecoveryPumpStatus
        {
            get
            {
                if (Hrp == false) { return "OFF"; }
                else return "ON";
            }
        }

        /// <summary>
        /// Poll flags read through Instance by the timer callbacks. MonitorTimer drives the 1 s
        /// diagram poll, MonitorForDataGraphTimer the 28 s snapshot poll, and DateAndTimeTimer the
        /// 63 s date/time poll. Clearing one makes its Retrieve method return false on the next
        /// tick, and the callback then disposes its timer.
        /// </summary>
        public bool MonitorTimer
        {
            get;
            set;
        }

        public bool MonitorForDataGraphTimer
        {
            get;
            set;
        }

        public bool DateAndTimeTimer
        {
            get;
            set;
        }

        public DateTime SystemDate { get; private set; }

        public TimeSpan SystemTime { get; private set; }

        /// <summary>
        /// Built in the SYS_TIME case from SystemDate, which is the last SYS_DATE reply.
        /// RetriveSystemDateAndTime sends the date request before the time request so that the date
        /// is normally current when the time arrives.
        /// </summary>
        public string SytemDateAndTime { get; private set; }

        public string VersionNumber { get; private set; }

        public static HPCDataTransfer Instance { get; set; }

        public Fault SelectedDataFault { get; set; }

        /// <summary>
        /// Set to true whenever ProcessSnapshotResponse receives a non-null frame.
        /// </summary>
        public bool LiveDataIsProcessingData { get; set; } = false;

        /// <summary>
        /// Six date/time bytes followed by the raw snapshot payload. SaveSnapshot and the
        /// FAULT_SNAPSHOT case write it to a file, and ViewSnapshot splits it back at byte 6.
        /// </summary>
        public byte[] LiveData { get; set; }

        public DateTime LiveDataEndtimestamp { get; set; }

        private ObservableCollection<LiveMonitorData> _dataTable;

        /// <summary>
        /// While no table has been set, the getter hands out a new empty collection on each read
        /// and the field stays null.
        /// </summary>
        public ObservableCollection<LiveMonitorData> DataTableValue
        {
            get
            {
                if (_dataTable == null)
                {
                    return new ObservableCollection<LiveMonitorData>();
                }
                else
                {
                    return _dataTable;
                }
            }
            set
            {
                _dataTable = value;
                RaisePropertyChanged(nameof(DataTableValue));
            }
        }

        public ObservableCollection<LiveMonitorData> _dataTableValueViewSnapshot { get; private set; }

        public ObservableCollection<LiveMonitorData> DataTableValueViewSnapshot
        {
            get => _dataTableValueViewSnapshot;
            set
            {
                _dataTableValueViewSnapshot = value;
                RaisePropertyChanged();
            }
        }

        private LiveMonitorData _headerData;

        /// <summary>
        /// Created lazily, so bindings never see null. UpdateDataTable can still assign null when
        /// it receives an empty table, and the next read then replaces that null with a blank row.
        /// </summary>
        public LiveMonitorData HeaderData
        {
            get
            {
                if (_headerData == null)
                {
                    _headerData = new LiveMonitorData();
                }
                return _headerData;
            }
            set
            {
                _headerData = value;
                RaisePropertyChanged(nameof(HeaderData));
            }
        }

        private LiveMonitorData _headerDataViewSnapshot;

        public LiveMonitorData HeaderDataViewSnapshot
        {
            get => _headerDataViewSnapshot;
            set
            {
                _headerDataViewSnapshot = value;
                RaisePropertyChanged(nameof(HeaderDataViewSnapshot));
            }
        }

        public OxyPlot.PlotModel model;

        public OxyPlot.PlotModel modelForFaultSnapshot;

        /// <summary>
        /// Raw payload of the last SNAPSHOT reply. UpdateGraphMethod replots from it when series
        /// are toggled, without sending a new request.
        /// </summary>
        public byte[] PlotRawData;

        /// <summary>
        /// One row per table line and at least 13 columns each. Row 0 is the header and column 0 is
        /// the row label, as UpdateDataTable reads them.
        /// </summary>
        string[][] dataStrings;

        public ObservableCollection<SensorModel> _sensorListViewSnapShot { get; private set; }

        /// <summary>
        /// Like PlotModel, the getter returns a fresh empty PlotModel while nothing is set, without
        /// storing it.
        /// </summary>
        public OxyPlot.PlotModel PlotModelForFaultSnapshot
        {
            get
            {
                if (modelForFaultSnapshot == null)
                {
                    return new OxyPlot.PlotModel();
                }
                else
                {
                    return modelForFaultSnapshot;
                }
            }
            set
            {
                modelForFaultSnapshot = value;
                RaisePropertyChanged(nameof(PlotModelForFaultSnapshot));
            }
        }

        public OxyPlot.PlotModel PlotModel
        {
            get
            {
                if (model == null)
                {
                    return new OxyPlot.PlotModel();
                }
                else
                {
                    return model;
                }
            }
            set
            {
                model = value;
                RaisePropertyChanged(nameof(PlotModel));
            }
        }

        public string[][] DataStrings
        {
            get => dataStrings;
            set
            {
                dataStrings = value;
                RaisePropertyChanged(nameof(DataStrings));
            }
        }

        public string[][] _dataStringsViewSnapShot { get; private set; }

        public string[][] DataStringsViewSnapShot
        {
            get => _dataStringsViewSnapShot;
            set
            {
                _dataStringsViewSnapShot = value;
                RaisePropertyChanged();
            }
        }

        public ObservableCollection<Fault> _faultLog { get; private set; }
        /// <summary>
        /// Unfiltered fault list used by the search. SetFaultLog makes it the same collection
        /// object as FaultLog. A non-empty search then gives FaultLog a new filtered collection and
        /// leaves this one intact, while an empty search points FaultLog back at it.
        /// </summary>
        public ObservableCollection<Fault> SearchFaultList
        {
            get
            {
                return _searchFaultList;
            }
            set
            {
                _searchFaultList = value;
                RaisePropertyChanged(nameof(SearchFaultList));
            }
        }

        private ObservableCollection<Fault> _searchFaultList;

        /// <summary>
        /// Filters the fault log on every change. Text is first matched, ignoring case, against
        /// display name or timestamp. If up to its first three characters parse as an integer, the
        /// result is replaced by a match on IDString instead. For example, "12" and "123abc" match
        /// fault IDs, while "low" and "E12" match names or timestamps. Exceptions, such as a null
        /// SearchFaultList, are swallowed, and FaultLog keeps its previous value.
        /// </summary>
        public string SearchedText {
            get { return _searchedText; }
            set
            {
                _searchedText = value;
                RaisePropertyChanged(nameof(SearchedText));

                if (string.IsNullOrEmpty(SearchedText)) { FaultLog = SearchFaultList; }
                else
                {
                    try
                    {
                        FaultLog = new ObservableCollection<Fault>(SearchFaultList.Where(i => i.DisplayName.ToLower().Contains(SearchedText.ToLower()) || i.Timestamp.ToLower().Contains(SearchedText.ToLower())));
                        // Caps the parse window at three characters. "4567" is tested as "456",
                        // and "ab1" fails to parse, so it keeps the name and timestamp filter.
                        int length = SearchedText.Length;
                        if (length > 3)
                        {
                            length = 3;
                        }
                        bool result = Int32.TryParse(SearchedText.Substring(0, length), out Convalue);
                        if (result == true)
                        {
                            FaultLog = new ObservableCollection<Fault>(SearchFaultList.Where(i => i.IDString.ToLower().Contains(SearchedText.ToLower())));
                        }
                    }
                    catch(Exception e) { }
                }
                RaisePropertyChanged(nameof(FaultLog));
            }
        }
        private string _searchedText;
        public ObservableCollection<Fault> FaultLog
        {
            get
            {
                return _faultLog;
            }
            set
            {
                _faultLog = value;

                RaisePropertyChanged(nameof(FaultLog));
            }
        }

       public ObservableCollection<SensorModel> SensorList
        {
            get
            {
                return _sensorList;
            }
            set
            {
                _sensorList = value;

                RaisePropertyChanged(nameof(SensorList));
            }
        }

        public string FaultSnapshotTimestamp { get; private set; }

        public bool RunTimers { get; set; }

        /// <summary>
        /// Thermostat input states from the current operation-mode entry. SetTBBlock raises change
        /// notifications for all of them after it swaps the entry.
        /// </summary>
        public bool G
        {
            get { return operationMode.G; }
        }

        public bool O
        {
            get { return operationMode.O; }
        }

        public bool Y1
        {
            get { return operationMode.Y1; }
        }

        public bool Y2
        {
            get { return operationMode.Y2; }
        }

        public bool W1
        {
            get { return operationMode.W1; }
        }

        public bool W2
        {
            get { return operationMode.W2; }
        }

        /// <summary>
        /// Set only from the MODEL_NUM reply. Both stay false until a model number arrives.
        /// </summary>
        public bool IsHRPCircuitAvailable { get; private set; } = false;

        public bool IsHeaterAvailable { get; private set; } = false;

        /// <summary>
        /// Set in the SERIAL_NUM case from whether SerialNumber is empty after the reply was
        /// applied.
        /// </summary>
        public bool IsSerialNumberReceived
        {
            get { return _IsSerialNumberReceived; }
            set
            {
                _IsSerialNumberReceived = value;
            }
        }


        /// <summary>
        /// False whenever the mode is invalid. Otherwise it is true for Y1, or for W1 or W2 with O
        /// off. For example, W2 on with O off gives true, and W1 on with O on and Y1 off gives
        /// false.
        /// </summary>
        public bool BlowerHeat
        {
            get
            {
                if (CheckInvalidStatus())
                {
                    return false;
                }
                return (O == false && (W1 == true || W2 == true)) || Y1 == true;
            }
        }

        /// <summary>
        /// True only for G alone: G set with O, Y1 and W1 all clear. W2 and Y2 are not consulted.
        /// </summary>
        public bool BlowerFan
        {
            get
            {
                if (CheckInvalidStatus())
                {
                    return false;
                }
                return (G == true && O == false && Y1 == false && W1 == false);
            }
        }

        /// <summary>
        /// Follows O alone once the mode is valid.
        /// </summary>
        public bool BlowerCool
        {
            get
            {
                if (CheckInvalidStatus())
                {
                    return false;
                }
                return O == true;
            }
        }

        /// <summary>
        /// IsInvalidMode, IsHeatingMode, IsCoolingMode and CheckInvalidStatus all pass the current
        /// entry's status string to OperationModeData and differ only in which question they ask.
        /// </summary>
        private bool IsInvalidMode()
        {
            return OperationModeData.Instance.IsInvalid(operationMode.GetInvalidStatusString());
        }

        private bool IsHeatingMode()
        {
            return OperationModeData.Instance.IsHeating(operationMode.GetInvalidStatusString());
        }

        private bool IsCoolingMode()
        {
            return OperationModeData.Instance.IsCooling(operationMode.GetInvalidStatusString());
        }

        /// <summary>
        /// Follows W1 or W2 directly, without the invalid-mode check the Blower properties apply.
        /// </summary>
        public bool HeaterOn
        {
            get { return W1 || W2; }
        }

        public bool HeaterOff
        {
            get { return !HeaterOn; }
        }

        public bool ReversingValveOn
        {
            get
            {
                return _reversingValveOn;
            }
            set
            {
                _reversingValveOn = value;
                RaisePropertyChanged(nameof(ReversingValveOn));
            }
        }

        public bool ReversingValveOff
        {
            get
            {
                return _reversingValveOff;
            }
            set
            {
                _reversingValveOff = value;
                RaisePropertyChanged(nameof(ReversingValveOff));
            }
        }

        public bool TestMode
        {
            get
            {
                return testMode;
            }
            set
            {
                testMode = value;
                RaisePropertyChanged(nameof(TestMode));
            }
        }

        /// <summary>
        /// An empty value is ignored without notification, while null is stored. For example, if
        /// SerialNumber is "ABC" and a SERIAL_NUM reply decodes to empty, "ABC" remains and
        /// IsSerialNumberReceived stays true. Each accepted value also refreshes
        /// ConnectionHandler's connection details.
        /// </summary>
        public string SerialNumber
        {
            get
            {
                return serialNumber;
            }
            set
            {
                if (value == string.Empty)
                {
                    return;
                }
                serialNumber = value;
                RaisePropertyChanged(nameof(SerialNumber));
                ConnectionHandler.Instance.UpdateConnectionDetails();
            }
        }

        /// <summary>
        /// Replaced in the MODEL_NUM case with the image constant matching the detected model.
        /// </summary>
        public string BackgroundImage { get; private set; } = Monitor.BACKGROUND_IMAGE_NONE;

        public string DATSensorStatus { get; } = string.Empty;

        public string DWTSensorStatus { get; } = string.Empty;

        public string RATSensorStatus { get; } = string.Empty;

        public string DRTSensorStatus { get; } = string.Empty;

        public string LWTSensorStatus { get; } = string.Empty;

        public string FZCSensorStatus { get; } = string.Empty;

        public string FZESensorStatus { get; } = string.Empty;

        public string EWTSensorStatus { get; } = string.Empty;

        /// <summary>
        /// Each value is the decoded temperature text followed by the unit text from
        /// ApplicationDataVM.Instance.Temperature, set in the BUNCH_TEMPERATURE case.
        /// </summary>
        public string DATSensorValue { get; private set; } = string.Empty;

        public string DWTSensorValue { get; private set; } = string.Empty;

        public string RATSensorValue { get; private set; } = string.Empty;

        public string DRTSensorValue { get; private set; } = string.Empty;

        public string LWTSensorValue { get; private set; } = string.Empty;

        public string FZCSensorValue { get; private set; } = string.Empty;

        public string FZESensorValue { get; private set; } = string.Empty;

        public string EWTSensorValue { get; private set; } = string.Empty;

        #endregion

        /// <summary>
        /// Active HPC timers shown in the view. InterpretTimers adds, updates or removes entries by
        /// TimerName, and ProcessResponse clears the list whenever test mode switches on or off.
        /// </summary>
        public ObservableCollection<HPCTimer> Timers { get; set; } = new ObservableCollection<HPCTimer>();
        #region RelayCommands
        private void ListViewCheckBoxChecked(object obj)
        {

            // IsChecked becomes true only when every sensor is checked. An empty list also gives
            // true, because All is true for no elements.
            IsChecked = SensorList.All(x => x.IsChecked);

        }

        /// <summary>
        /// Dims the monitor, the main page and the breadcrumb while the confirmation shows, and
        /// restores opacity on every branch. Confirming entry sends a TEST_MODE_SW write of 0x01,
        /// and confirming exit sends 0x00. The unit's own report in BUNCH_FAST_MONITOR byte 0 then
        /// drives the buttons through IsTestModeActive. A null parameter throws at ToString before
        /// anything is dimmed.
        /// </summary>
        private void OFFCommandOperation(object param)
        {


            string mode = param.ToString();
            OpacityLiveMoitor = 0.3;

            ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 0.3;
            ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 0.3;

            if (mode == "OFFLabel")
            {
                MessageBoxResult result = CustomMessageBox.Show("Test Mode Confirmation", "Tap continue to enter the test mode. All timers will be set to 10 seconds.", MessageBoxButton.OKCancel, 200, 20);

                if (result == MessageBoxResult.OK)
                {
                    IsVisibleBoxOff = Visibility.Visible;
                    IsVisibleBoxOn = Visibility.Collapsed;

                    // Set through Instance. When this object is not the current Instance, its own
                    // TestMode is left unchanged.
                    Instance.TestMode = true;
                    ECPFrameService testMode = ECPFrameService.GenerateWriteMessage(HPCConfigCode.TEST_MODE_SW, new byte[] { 0x01 }, 500, 1);
                    // The acknowledgement of this write reaches the TEST_MODE_SW case in
                    // ProcessResponse. That case requests a fresh fast-monitor frame, which
                    // carries the unit's real test-mode state.
                    ConnectionHandler.Instance.SendMessage(testMode);


                    OpacityLiveMoitor = 1;
                    ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1;
                    ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1;

                }
                else
                {
                    IsVisibleBoxOff = Visibility.Visible;
                    IsVisibleBoxOn = Visibility.Collapsed;

                    // Cancelling entry leaves the unit untouched and only resets the local flag
                    // and buttons.
                    Instance.TestMode = false;
                    OpacityLiveMoitor = 1;

                    ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1;
                    ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1;
                }

            }
            else
            {
                MessageBoxResult result = CustomMessageBox.Show("Test Mode Confirmation", "Do you want to exit from Test mode?", MessageBoxButton.OKCancel, 150, 20);

                if (result == MessageBoxResult.OK)
                {
                    IsVisibleBoxOff = Visibility.Collapsed;
                    IsVisibleBoxOn = Visibility.Visible;
                    Tempflag = 0;

                    Instance.TestMode = false;
                    ECPFrameService testMode = ECPFrameService.GenerateWriteMessage(HPCConfigCode.TEST_MODE_SW, new byte[] { 0x00 }, 500, 1);
                    ConnectionHandler.Instance.SendMessage(testMode);

                    OpacityLiveMoitor = 1;
                    ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1;
                    ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1;
                }
                else
                {
                    OpacityLiveMoitor = 1;
                    ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1;
                    ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1;
                    // Cancelling exit keeps test mode on locally and leaves only the Off button
                    // enabled, the same state ProcessResponse sets when it sees test mode start.
                    Instance.TestMode = true;

                    IsVisibleBoxOff = Visibility.Collapsed;
                    IsVisibleBoxOn = Visibility.Visible;
                    IsEnableOn = false;
                    IsEnableOff = true;
                }
            }




        }

        /// <summary>
        /// Saves the last live snapshot, from LiveData, under the name "CurrentSnapshot", using the
        /// demo save path when the connection is in demo mode. LiveData is filled only by a
        /// SNAPSHOT reply, so the Graph or Data tab must have received one first. A null
        /// FileDetails shows nothing. Success and failure both show a strip message that StripTimer
        /// hides after 5 s.
        /// </summary>
        private async void SaveSnapshot(object param)
        {

            // Compared in lower case, so "SaveSnapshot" and "SAVESNAPSHOT" both trigger a save;
            // any other parameter does nothing.
            if (param.ToString().ToLower() == "savesnapshot")
            {
                FileDetails snapshotfiledetails = new FileDetails();
                if (ConnectionHandler.Instance.ConnectStatus == ConnectionStatus.DEMOMODE)
                {
                    snapshotfiledetails = await Service.FileOperation.FileHandlingService.SaveDemoSnapshot(Instance.serialNumber, Instance.LiveData, "CurrentSnapshot");
                }
                else
                {
                    snapshotfiledetails = await Service.FileOperation.FileHandlingService.SaveSnapshot(Instance.serialNumber, Instance.LiveData, "CurrentSnapshot");
                }

                if (snapshotfiledetails != null && snapshotfiledetails.FileSaveSuccess)
                {
                    SaveDescription =  snapshotfiledetails.FileName + " is saved successfully.Path: Unit Data Management>Stored Data Snapshot>" + snapshotfiledetails.FolderName;
                    UpdateStateSaveUnit = true;
                    StripTimer.Interval = 5000.0;
                    StripTimer.Enabled = true;
                    // Removing the handler before adding it keeps exactly one subscription across
                    // repeated saves. Delegate equality matches the same method on the same
                    // object, so the -= with a new delegate removes the earlier one.
                    StripTimer.Elapsed -= new ElapsedEventHandler(Time_Elapsed_SendToUnit);
                    StripTimer.Elapsed += new ElapsedEventHandler(Time_Elapsed_SendToUnit);
                }
                else if(snapshotfiledetails != null && !snapshotfiledetails.FileSaveSuccess)
                {
                    SaveDescription = "Unable to store live snapshot!Please try again";
                    UpdateStateSaveUnit = true;
                    StripTimer.Interval = 5000.0;
                    StripTimer.Enabled = true;
                    StripTimer.Elapsed -= new ElapsedEventHandler(Time_Elapsed_SendToUnit);
                    StripTimer.Elapsed += new ElapsedEventHandler(Time_Elapsed_SendToUnit);
                 }
            }
        }
        private System.Timers.Timer StripTimer;
        /// <summary>
        /// Runs on a thread-pool thread when the 5 s strip interval ends. Stopping the timer
        /// prevents it, since AutoReset is on by default, from firing again every 5 s.
        /// </summary>
        private void Time_Elapsed_SendToUnit(object sender, ElapsedEventArgs e)
        {

            UpdateStateSaveUnit = false;
            StripTimer.Stop();
        }

        private void UpdateStateCollapseSaveUnit()
        {
            UpdateStateSaveUnit = false;
            RaisePropertyChanged(nameof(UpdateStateSaveUnit));
        }

        /// <summary>
        /// Diagram page update command
        /// </summary>
        public void LiveDiagramUpdate(object Password)
        {
            // Clearing both flags first makes StartTimer, reached through SendDiagramRequest, pick
            // the 1 s diagram branch. It also stops the graph poll, which would otherwise keep
            // running.
            Instance.MonitorTimer = false;
            Instance.MonitorForDataGraphTimer = false;
            SendDiagramRequest();
        }

        /// <summary>
        /// Graph page update command
        /// </summary>
        public void LiveGraphUpdate(object Password)
        {
            // Clearing MonitorTimer makes StartTimer choose the 28 s graph branch instead of the
            // diagram branch.
            Instance.MonitorTimer = false;
            Instance.MonitorForDataGraphTimer = false;
            SendGraphDataRequest();
        }

        /// <summary>
        /// Data page update command
        /// </summary>
        public void LiveDataUpdate(object Password)
        {
            // The Data tab uses the same SNAPSHOT request as the Graph tab; the reply fills both
            // the plot and the table.
            Instance.MonitorTimer = false;
            Instance.MonitorForDataGraphTimer = false;
            SendGraphDataRequest();
        }

        /// <summary>
        /// Replots from the cached PlotRawData with the current checkbox states, without sending a
        /// request. DataStrings and the table are not rebuilt. If no SNAPSHOT has arrived,
        /// PlotRawData is null and any exception from CreatePlot is swallowed.
        /// </summary>
        private void UpdateGraphMethod(object obj)
        {
            try
            {
                foreach (var sensor in SensorList)
                {
                    if (sensor.IsChecked)
                    {
                        enablePlotSeries[SensorList.IndexOf(sensor)] = true;
                    }
                    else
                    {
                        enablePlotSeries[SensorList.IndexOf(sensor)] = false;
                    }
                }
                CreatePlotService plotService = new CreatePlotService();

                OxyPlotModel plotModel = new OxyPlotModel();
                // Combines the last SYS_DATE and SYS_TIME replies into the reference time that
                // CreatePlot uses for the plot.
                DateTime systemDateTime = HPCConverterService.GetDateTime(SystemDate, SystemTime24hrFormat);
                plotModel = plotService.CreatePlot(PlotRawData, enablePlotSeries, systemDateTime);
                PlotModel = plotModel.PlotModel;
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Replaces the whole collection rather than clearing it, so bindings receive a new list.
        /// The order of the eight entries must match enablePlotSeries and the temperature order
        /// decoded in BUNCH_TEMPERATURE.
        /// </summary>
        private void SensorListAdd(bool ischecked)
        {
            SensorList = new ObservableCollection<SensorModel>();

            SensorList.Add(new SensorModel { SensorShort = "EWT -", Sensor = "Entering Water Temp.", IsChecked = ischecked, SensorImage = "/Resources/Images/ewt_brown.png" });

            SensorList.Add(new SensorModel { SensorShort = "LWT -", Sensor = "Leaving Water Temp.", IsChecked = ischecked, SensorImage = "/Resources/Images/lwt_red.png" });

            SensorList.Add(new SensorModel { SensorShort = "RAT -", Sensor = "Return Air Temp.", IsChecked = ischecked, SensorImage = "/Resources/Images/rat_darkyellow.png" });

            SensorList.Add(new SensorModel { SensorShort = "DAT -", Sensor = "Discharge Air Temp.", IsChecked = ischecked, SensorImage = "/Resources/Images/dat_green.png" });

            SensorList.Add(new SensorModel { SensorShort = "DWT -", Sensor = "Domestic Water Temp.", IsChecked = ischecked, SensorImage = "/Resources/Images/dwt_blue.png" });

            SensorList.Add(new SensorModel { SensorShort = "DRT -", Sensor = "Discharge Refrig. Temp.", IsChecked = ischecked, SensorImage = "/Resources/Images/drt_orange.png" });

            SensorList.Add(new SensorModel { SensorShort = "FZE -", Sensor = "Freeze Evap. Temp.", IsChecked = ischecked, SensorImage = "/Resources/Images/fze_gray.png" });

            SensorList.Add(new SensorModel { SensorShort = "FZC -", Sensor = "Freeze Coaxial Temp.", IsChecked = ischecked, SensorImage = "/Resources/Images/fzc_black.png" });

        }

        /// <summary>
        /// Check and Uncheck Graph Bar chart
        /// </summary>
        private void CheckedAndUncheck(object checkedValue)
        {
            // Reads IsChecked rather than its argument, and both branches end up equal to
            // SensorListAdd(IsChecked). Every sensor is rebuilt checked or unchecked together.
            if (IsChecked)
            {
                SensorListAdd(IsChecked);
            }
            else
            {
                SensorListAdd(false);
            }
        }

        /// <summary>
        /// Returns true if operation mode is not Valid else returns false
        /// </summary>
        private bool CheckInvalidStatus()
        {
            // Same test as IsInvalidMode. BlowerHeat, BlowerFan and BlowerCool use it to report
            // false for every invalid mode.
            return OperationModeData.Instance.IsInvalid(operationMode.GetInvalidStatusString());
        }

        public void DiagramPage(object obj)
        {
            // Starts diagram polling only when MonitorTimer is not already set, so reselecting the
            // tab does not restart a running poll.
            TriggerCommandsOnPageLoad();
            DiagramForeground = (SolidColorBrush)new BrushConverter().ConvertFrom("#004768");
            GraphForeground = (SolidColorBrush)new BrushConverter().ConvertFrom("#000101");
            DataForeground = (SolidColorBrush)new BrushConverter().ConvertFrom("#000101");
            UnderLineColorDaigram = (SolidColorBrush)new BrushConverter().ConvertFrom("#005691");
            UnderLineColorGraph = (SolidColorBrush)new BrushConverter().ConvertFrom("#00ffffff");
            UnderLineColorData = (SolidColorBrush)new BrushConverter().ConvertFrom("#00ffffff");
            IsVisibleDiagramTab = Visibility.Visible;
            IsVisibleGraphTab = Visibility.Collapsed;
            IsVisibleDataTab = Visibility.Collapsed;
            IsBorderDiagram = Visibility.Visible;
            IsBorderGraph = Visibility.Hidden;
            IsBorderData = Visibility.Hidden;
            // The breadcrumb keys "0", "1" and "2" are used for the Diagram, Graph and Data tabs
            // respectively.
            _navInstance.GetBreadcrumbMenu("0");

        }

        /// <summary>
        /// Restyles the tabs for the graph view inside the fault snapshot window. It starts no poll
        /// and leaves the breadcrumb, DiagramForeground and UnderLineColorDaigram as they were.
        /// </summary>
        public void FaultSnapShotShow()
        {
            GraphForeground = (SolidColorBrush)new BrushConverter().ConvertFrom("#004768");
            DataForeground = new SolidColorBrush(Colors.Black);
            UnderLineColorGraph = (SolidColorBrush)new BrushConverter().ConvertFrom("#005691");
            UnderLineColorData = (SolidColorBrush)new BrushConverter().ConvertFrom("#00ffffff");

            IsVisibleDiagramTab = Visibility.Collapsed;
            IsVisibleGraphTab = Visibility.Visible;
            IsVisibleDataTab = Visibility.Collapsed;
            IsBorderDiagram = Visibility.Hidden;
            IsBorderGraph = Visibility.Visible;
            IsBorderData = Visibility.Hidden;
        }

        public void GraphPage(object obj)
        {
            // Sends a SNAPSHOT request at once and starts the 28 s poll before the tab styling
            // changes.
            LiveGraphUpdate(null);
            DiagramForeground = new SolidColorBrush(Colors.Black);
            GraphForeground = (SolidColorBrush)new BrushConverter().ConvertFrom("#004768");
            DataForeground = new SolidColorBrush(Colors.Black);
            UnderLineColorDaigram = (SolidColorBrush)new BrushConverter().ConvertFrom("#00ffffff");
            UnderLineColorGraph = (SolidColorBrush)new BrushConverter().ConvertFrom("#005691");
            UnderLineColorData = (SolidColorBrush)new BrushConverter().ConvertFrom("#00ffffff");
            IsVisibleDiagramTab = Visibility.Collapsed;
            IsVisibleGraphTab = Visibility.Visible;
            IsVisibleDataTab = Visibility.Collapsed;
            IsBorderDiagram = Visibility.Hidden;
            IsBorderGraph = Visibility.Visible;
            IsBorderData = Visibility.Hidden;
            _navInstance.GetBreadcrumbMenu("1");
        }

        public void DataPage(object obj)
        {
            // The Data tab uses the same snapshot poll as the Graph tab.
            LiveDataUpdate(null);
            DiagramForeground = new SolidColorBrush(Colors.Black);
            GraphForeground = new SolidColorBrush(Colors.Black);
            DataForeground = (SolidColorBrush)new BrushConverter().ConvertFrom("#004768");
            UnderLineColorDaigram = (SolidColorBrush)new BrushConverter().ConvertFrom("#00ffffff");
            UnderLineColorGraph = (SolidColorBrush)new BrushConverter().ConvertFrom("#00ffffff");
            UnderLineColorData = (SolidColorBrush)new BrushConverter().ConvertFrom("#005691");
            IsVisibleDiagramTab = Visibility.Collapsed;
            IsVisibleGraphTab = Visibility.Collapsed;
            IsVisibleDataTab = Visibility.Visible;
            IsBorderDiagram = Visibility.Hidden;
            IsBorderGraph = Visibility.Hidden;
            IsBorderData = Visibility.Visible;
            _navInstance.GetBreadcrumbMenu("2");
        }

        /// <summary>
        /// Only sends the request. The reply is handled in ProcessSnapshotResponse
        /// (FAULT_SNAPSHOT), which saves the data and opens the viewer. obj must be a string or
        /// null, or the cast throws.
        /// </summary>
        private void ViewSnapShot(object obj)
        {
            ConnectionHandler.Instance.SendRequest(HPCConfigCode.FAULT_SNAPSHOT, 1000, 3);
            // FaultName is only for display. The saved file takes its name from SnapshotFaultName,
            // which SetFaultLog sets.
            FaultName = (string)obj;
        }

        /// <summary>
        /// Marshals to the UI thread because it is reached from the asynchronous snapshot response.
        /// ShowDialog blocks until the window closes, so Invoke does not return until then. Before
        /// showing, it resets all sensor checkboxes to checked, which replaces the SensorList
        /// shared with the live graph.
        /// </summary>
        private void ShowFaultSnapshot()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                OpacityLiveMoitor = 0.1;
                FaultSnapShot wnd = new FaultSnapShot();
                SensorListAdd(true);
                wnd.Owner = Application.Current.MainWindow;
                ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 0.3;
                ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 0.3;
                FaultSnapShotShow();
                wnd.ShowDialog();

            });
        }

        /// <summary>
        /// Hides the save strip; through UpdateStateSaveUnit this also clears the strip text.
        /// </summary>
        private void GenenricCommandHandlingSave(object obj)
        {
            UpdateStateSaveUnit = false;
            RaisePropertyChanged(nameof(UpdateStateSaveUnit));
        }

        private void ZoomInDiagram(object obj)
        {
            // Opens the zoom window modally over the main window and dims the monitor, main page
            // and breadcrumb first. This method does not restore the opacity.
            Application.Current.Dispatcher.Invoke(() =>
                    {
                        OpacityLiveMoitor = 0.1;
                        ZoomInWindow wnd = new ZoomInWindow();
                        wnd.Owner = Application.Current.MainWindow;
                        ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 0.3;
                        ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 0.3;
                        wnd.ShowDialog();

                    });
        }
        #endregion

        #region Methods
        /// <summary>
        /// Guards against restarting a diagram poll that is already running. If only the graph poll
        /// is running, this switches over to the diagram poll.
        /// </summary>
        public void TriggerCommandsOnPageLoad()
        {
            if (!Instance.MonitorTimer)
            {
                LiveDiagramUpdate(null);
            }
        }

        /// <summary>
        /// Clearing both flags stops polling lazily. The next tick of the running timer finds its
        /// Retrieve method returning false and disposes the timer. The date/time poll is not
        /// affected.
        /// </summary>
        public void UnloadCommandsOnPageClosing()
        {
            Instance.MonitorTimer = false;
            Instance.MonitorForDataGraphTimer = false;
        }

        /// <summary>
        /// Sends the first request at once; the timer's first tick follows 28 s later. Exceptions
        /// from the request are swallowed, and the timer is started anyway.
        /// </summary>
        public void SendGraphDataRequest()
        {
            try
            {
                Instance.MonitorForDataGraphTimer = true;
                Instance.RetrieveMonitorDataForGraph();
            }
            catch (Exception)
            {

            }
            Instance.StartTimer();

        }

        /// <summary>
        /// Same pattern as SendGraphDataRequest, with the 1 s diagram timer: one immediate request,
        /// then periodic ones.
        /// </summary>
        private void SendDiagramRequest()
        {
            try
            {
                Instance.MonitorTimer = true;
                Instance.RetrieveMonitorData();
            }
            catch (Exception)
            {

            }
            Instance.StartTimer();

        }

        public void UpdateDataTable()
        {
            ObservableCollection<LiveMonitorData> dataStringList = new ObservableCollection<LiveMonitorData>();
            // Every row must have at least 13 columns, or indexing throws. A null DataStrings also
            // throws; when called from ProcessSnapshotResponse, its catch absorbs either error.
            for (int iterator = 0; iterator < DataStrings.Length; iterator++)
            {
                dataStringList.Add(new LiveMonitorData()
                {
                    Empty = DataStrings[iterator][0],
                    Timestamp1 = DataStrings[iterator][1],
                    Timestamp2 = DataStrings[iterator][2],
                    Timestamp3 = DataStrings[iterator][3],
                    Timestamp4 = DataStrings[iterator][4],
                    Timestamp5 = DataStrings[iterator][5],
                    Timestamp6 = DataStrings[iterator][6],
                    Timestamp7 = DataStrings[iterator][7],
                    Timestamp8 = DataStrings[iterator][8],
                    Timestamp9 = DataStrings[iterator][9],
                    Timestamp10 = DataStrings[iterator][10],
                    Timestamp11 = DataStrings[iterator][11],
                    Timestamp12 = DataStrings[iterator][12],
                });
            }

            // Row 0 becomes the column header and the rest become table rows. For example, nine
            // rows give HeaderData plus eight data rows. An empty DataStrings gives an empty table
            // and a null HeaderData, which the getter then replaces with a blank row.
            DataTableValue = new ObservableCollection<LiveMonitorData>(dataStringList.Skip(1));
            HeaderData = dataStringList.FirstOrDefault();

        }

        /// <summary>
        /// Mirrors UpdateDataTable for the snapshot viewer. HeaderDataViewSnapshot has no lazy
        /// default, so an empty table leaves it null.
        /// </summary>
        public void UpdateDataTableViewSnapshot()
        {
            ObservableCollection<LiveMonitorData> dataStringList = new ObservableCollection<LiveMonitorData>();
            for (int iterator = 0; iterator < DataStringsViewSnapShot.Length; iterator++)
            {
                dataStringList.Add(new LiveMonitorData()
                {
                    Empty = DataStringsViewSnapShot[iterator][0],
                    Timestamp1 = DataStringsViewSnapShot[iterator][1],
                    Timestamp2 = DataStringsViewSnapShot[iterator][2],
                    Timestamp3 = DataStringsViewSnapShot[iterator][3],
                    Timestamp4 = DataStringsViewSnapShot[iterator][4],
                    Timestamp5 = DataStringsViewSnapShot[iterator][5],
                    Timestamp6 = DataStringsViewSnapShot[iterator][6],
                    Timestamp7 = DataStringsViewSnapShot[iterator][7],
                    Timestamp8 = DataStringsViewSnapShot[iterator][8],
                    Timestamp9 = DataStringsViewSnapShot[iterator][9],
                    Timestamp10 = DataStringsViewSnapShot[iterator][10],
                    Timestamp11 = DataStringsViewSnapShot[iterator][11],
                    Timestamp12 = DataStringsViewSnapShot[iterator][12],
                });
            }

            DataTableValueViewSnapshot = new ObservableCollection<LiveMonitorData>(dataStringList.Skip(1));
            HeaderDataViewSnapshot = dataStringList.FirstOrDefault();

        }

        /// <summary>
        /// Handles snapshot replies. SNAPSHOT rebuilds the live plot and table and refreshes
        /// LiveData for SaveSnapshot. FAULT_SNAPSHOT stamps the payload with the fault time, saves
        /// it under the fault's name and, after a successful save, opens the viewer. Null frames
        /// and other config codes are ignored. The awaits sit inside the try, so save errors,
        /// including a null FileDetails, are swallowed.
        /// </summary>
        public async void ProcessSnapshotResponse(ECPFrameService response)
        {
            OxyPlotModel plotModel = new OxyPlotModel();
            try
            {
                if (response != null)
                {
                    LiveDataIsProcessingData = true;
                    switch (response.ConfigCode)
                    {
                        case HPCConfigCode.SNAPSHOT:
                            CreatePlotService plotService = new CreatePlotService();
                            DateTime systemDateTime = HPCConverterService.GetDateTime(SystemDate, SystemTime24hrFormat);
                            PlotRawData = response.GetPayload();
                            // Uses the current checkbox flags, so unchecked series stay hidden
                            // after each 28 s refresh.
                            plotModel = plotService.CreatePlot(PlotRawData, enablePlotSeries, systemDateTime);
                            PlotModel = plotModel.PlotModel;
                            DataStrings = plotModel.DataStrings;
                            UpdateDataTable();

                            // ViewSnapshot later takes exactly six leading bytes as the time, so
                            // this encoding and that split must agree in length.
                            var snapshotdatetime = HPCConverterService.GetSnapshotDateTimeBytes(systemDateTime);

                            LiveData = snapshotdatetime.Concat(PlotRawData).ToArray();

                            break;

                        case HPCConfigCode.FAULT_SNAPSHOT:
                            // SnapshotTimeStamp comes from the fault log: the newest fault flagged
                            // for a snapshot, as chosen in SetFaultLog. The fault log must
                            // therefore have been loaded before this reply arrives.
                            snapshotdatetime = HPCConverterService.GetSnapshotDateTimeBytes(SnapshotTimeStamp);

                            var snapshotPayLoad = response.GetPayload();

                            LiveData = snapshotdatetime.Concat(snapshotPayLoad).ToArray();
                            FileDetails fileDetails = new FileDetails();
                            if (ConnectionHandler.Instance.ConnectStatus == ConnectionStatus.DEMOMODE)
                            {
                                fileDetails = await Service.FileOperation.FileHandlingService.SaveDemoSnapshot(Instance.serialNumber, Instance.LiveData, SnapshotFaultName);
                            }
                            else
                            {
                                fileDetails = await Service.FileOperation.FileHandlingService.SaveSnapshot(Instance.serialNumber, Instance.LiveData, SnapshotFaultName);
                            }
                            if (fileDetails.FileSaveSuccess)
                            {
                                SetFileDetails(fileDetails);
                                ViewSnapshot(LiveData);
                            }

                            break;
                        default:
                            break;
                    }

                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Splits the saved data at byte 6 into the time header and the body. It plots the body
        /// with all eight series on, whatever the checkboxes say, fills the snapshot table and
        /// opens the modal viewer. A missing SelectedDataFault or SelectedFile throws inside the
        /// try, and no window appears. Null data does nothing.
        /// </summary>
        public void ViewSnapshot(byte[] snapshotData)
        {
            if (snapshotData != null)
            {
                OxyPlotModel plotModel = new OxyPlotModel();
                try
                {
                    byte[] snapshotTime = snapshotData.Take(6).ToArray();
                    // The current page decides where the displayed time comes from. On Fault
                    // History it is the selected fault's timestamp; elsewhere it is the selected
                    // stored file's DateModified.
                    if (_navInstance.CurrentPageKey == "Fault History")
                    {
                        SnapshotTime = SelectedDataFault.Timestamp;
                    }
                    else
                    {
                        SnapshotTime = ServiceLocator.Current.GetInstance<SnapshotViewModel>().SelectedFile.DateModified;
                    }

                    byte[] snapshotBody = snapshotData.Skip(6).ToArray();
                    var snapshottimestamp = HPCConverterService.GetSnapshotDateTime(snapshotTime);
                    CreatePlotService plotService = new CreatePlotService();
                    bool[] allSeries = new bool[] { true, true, true, true, true, true, true, true };
                    plotModel = plotService.CreatePlot(snapshotBody, allSeries, snapshottimestamp);
                    PlotModelForFaultSnapshot = plotModel.PlotModel;
                    DataStringsViewSnapShot = plotModel.DataStrings;
                    UpdateDataTableViewSnapshot();

                    ShowFaultSnapshot();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Null leaves the previous names in place.
        /// </summary>
        public void SetFileDetails(FileDetails snapshotfiledetails)
        {
            if (snapshotfiledetails != null)
            {
                FolderName = snapshotfiledetails.FolderName;
                FileName = snapshotfiledetails.FileName;
            }
        }

        /// <summary>
        /// The constructor of the new object assigns Instance itself. Timers created by the old
        /// object keep running, but their callbacks test Instance's flags, which are all false on
        /// the new object. Each old timer therefore returns false on its next tick and disposes
        /// itself.
        /// </summary>
        public static void Reset()
        {
            Instance = new HPCDataTransfer(GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.GetInstance<IModernNavigator>());
        }
        #endregion
        private void Initialize()
        {
            OpacityLiveMoitor = 1;
            IsEnableOn = true;
            // Runs while IsChecked still holds its default of true, so the sensor list starts
            // fully checked.
            SensorListAdd(IsChecked);
            FaultSnapShotCommand = new RelayCommand(ViewSnapShot);
            GenenricCommandSave = new RelayCommand(GenenricCommandHandlingSave);
            ZoomIn = new RelayCommand(ZoomInDiagram);
            CheckBoxSelectAllCommand = new RelayCommand(CheckedAndUncheck);
            GraphUpdateCommand = new RelayCommand(UpdateGraphMethod);
           
            DiagramCommand = new RelayCommand(DiagramPage);
            GraphCommand = new RelayCommand(GraphPage);
            DataCommand = new RelayCommand(DataPage);
            DiagramForeground = (SolidColorBrush)new BrushConverter().ConvertFrom("#FF0081C7");
            UnderLineColorDaigram = (SolidColorBrush)new BrushConverter().ConvertFrom("#FF004986");
            GraphForeground = new SolidColorBrush(Colors.Black);
            DataForeground = new SolidColorBrush(Colors.Black);
            IsVisibleDiagramTab = Visibility.Visible;
            IsVisibleGraphTab = Visibility.Collapsed;
            IsVisibleDataTab = Visibility.Collapsed;
            IsBorderDiagram = Visibility.Visible;
            IsBorderGraph = Visibility.Hidden;
            IsBorderData = Visibility.Hidden;
            // Initial test-mode buttons show the "off" box, matching IsTestModeActive being false
            // until a fast-monitor frame says otherwise.
            IsVisibleBoxOff = Visibility.Visible;
            IsVisibleBoxOn = Visibility.Hidden;
        }

        public static HPCDataTransfer GetInstance()
        {
            return Instance;
        }

        #region processMonitor
        /// <summary>
        /// Reads the payload on the calling thread, then decodes inside Dispatcher.Invoke, so every
        /// property change happens on the UI thread. The calling thread waits until decoding
        /// finishes. Null frames and unlisted config codes are ignored.
        /// </summary>
        public void ProcessResponse(ECPFrameService response)
        {
            if (response != null)
            {
                byte[] payload = response.GetPayload();
                Application.Current.Dispatcher.Invoke(() =>
                {
                    switch (response.ConfigCode)
                    {

                        case HPCConfigCode.BUNCH_FAST_MONITOR:
                            try
                            {
                                #region bunch-fast monitor
                                // Byte 0 is read first because test mode chooses the timer
                                // defaults below. IsTestModeActive makes the button and timer-list
                                // reset edge-triggered: it runs once per change, not on every
                                // frame.
                                TestMode = HPCConverterService.RetrieveBool(new byte[] { payload[0] });
                                if (TestMode)
                                {
                                    if (!IsTestModeActive)
                                    {
                                        IsTestModeActive = true;
                                        IsVisibleBoxOff = Visibility.Hidden;
                                        IsVisibleBoxOn = Visibility.Visible;
                                        IsEnableOn = false;
                                        IsEnableOff = true;
                                        // Clearing the list drops timers that were measured
                                        // against the other set of defaults; they reappear on the
                                        // next frame if still running.
                                        Timers.Clear();
                                    }
                                }
                                else
                                {
                                    if (IsTestModeActive)
                                    {
                                        IsTestModeActive = false;
                                        IsVisibleBoxOff = Visibility.Visible;
                                        IsVisibleBoxOn = Visibility.Hidden;
                                        IsEnableOn = true;
                                        IsEnableOff = false;
                                        Timers.Clear();
                                    }
                                }

                                // Uses payload bytes 2 to 7 and 9 for the pump, auxiliary,
                                // compressor and reversing-valve flags. The whole case needs at
                                // least 67 bytes; a shorter payload throws partway through, and
                                // the values set before that point stay.
                                Lp = HPCConverterService.RetrieveBool(new byte[] { payload[2] });
                                Hrp = HPCConverterService.RetrieveBool(new byte[] { payload[3] });
                                Aux1 = HPCConverterService.RetrieveBool(new byte[] { payload[4] });
                                Aux2 = HPCConverterService.RetrieveBool(new byte[] { payload[5] });
                                Cs1 = HPCConverterService.RetrieveBool(new byte[] { payload[6] });
                                Cs2 = HPCConverterService.RetrieveBool(new byte[] { payload[7] });
                                ReversingValve = HPCConverterService.RetrieveBool(new byte[] { payload[9] });
                                ReversingValveOn = ReversingValve;
                                ReversingValveOff = !ReversingValve;
                                blowerRPM = HPCConverterService.RetrieveInt(new byte[] { payload[14], payload[15] });
                                RaisePropertyChanged(nameof(BlowerStatus));
                                // Seven bytes, 23 to 29, form the active-fault bitmask. Their
                                // length must equal each ActiveFault identifier's length, because
                                // ContainsBit returns false when the lengths differ.
                                InterpretActiveFaults(new byte[] { payload[23], payload[24], payload[25], payload[26], payload[27], payload[28], payload[29] });
                                // Byte 30 is the key for the operation-mode entry that drives the
                                // thermostat and blower indicators.
                                SetTBBlock(new byte[] { payload[30] });

                                // Each timer reads a fixed byte pair, not in index order. In test
                                // mode the defaults drop to 10 s for the protection delays,
                                // matching the "All timers will be set to 10 seconds"
                                // confirmation. The compressor stage, high-limit and Test Mode
                                // defaults stay the same.
                                if (!IsTestModeActive)
                                {
                                    InterpretTimers("Random Start", new byte[] { payload[37], payload[38] }, 300, false);
                                    InterpretTimers("Anti-short Cycle (ASC)", new byte[] { payload[47], payload[48] }, 300, false);
                                    InterpretTimers("Low Pressure", new byte[] { payload[49], payload[50] }, 120, false);
                                    InterpretTimers("Compressor Stage 1 (CS1)", new byte[] { payload[39], payload[40] }, 3600, false);
                                    InterpretTimers("Compressor Stage 2 (CS2)", new byte[] { payload[41], payload[42] }, 3600, false);
                                    InterpretTimers("LWT High Limit", new byte[] { payload[43], payload[44] }, 60, true);
                                    InterpretTimers("EWT High Limit", new byte[] { payload[45], payload[46] }, 60, true);
                                    InterpretTimers("FZC Trip", new byte[] { payload[51], payload[52] }, 30, false);
                                    InterpretTimers("FZE Trip", new byte[] { payload[53], payload[54] }, 30, false);
                                    InterpretTimers("HRP Pump Sample", new byte[] { payload[55], payload[56] }, 90, false);
                                    InterpretTimers("Low Loop Water Protection", new byte[] { payload[57], payload[58] }, 900, true);
                                    InterpretTimers("Staging", new byte[] { payload[63], payload[64] }, 90, false);
                                    InterpretTimers("Loop Pump to Compressor Delay", new byte[] { payload[65], payload[66] }, 10, false);
                                    InterpretTimers("Test Mode", new byte[] { payload[59], payload[60] }, 1200, true);
                                }
                                else
                                {
                                    InterpretTimers("Random Start", new byte[] { payload[37], payload[38] }, 10, false);
                                    InterpretTimers("Anti-short Cycle (ASC)", new byte[] { payload[47], payload[48] }, 10, false);
                                    InterpretTimers("Low Pressure", new byte[] { payload[49], payload[50] }, 10, false);
                                    InterpretTimers("Compressor Stage 1 (CS1)", new byte[] { payload[39], payload[40] }, 3600, false);
                                    InterpretTimers("Compressor Stage 2 (CS2)", new byte[] { payload[41], payload[42] }, 3600, false);
                                    InterpretTimers("LWT High Limit", new byte[] { payload[43], payload[44] }, 60, true);
                                    InterpretTimers("EWT High Limit", new byte[] { payload[45], payload[46] }, 60, true);
                                    InterpretTimers("FZC Trip", new byte[] { payload[51], payload[52] }, 10, false);
                                    InterpretTimers("FZE Trip", new byte[] { payload[53], payload[54] }, 10, false);
                                    InterpretTimers("HRP Pump Sample", new byte[] { payload[55], payload[56] }, 10, false);
                                    InterpretTimers("Low Loop Water Protection", new byte[] { payload[57], payload[58] }, 10, true);
                                    InterpretTimers("Staging", new byte[] { payload[63], payload[64] }, 10, false);
                                    InterpretTimers("Loop Pump to Compressor Delay", new byte[] { payload[65], payload[66] }, 10, false);
                                    InterpretTimers("Test Mode", new byte[] { payload[59], payload[60] }, 1200, true);
                                }


                                // These notifications are raised by name, so the compiler does not
                                // check the strings. Renaming a property means updating this list
                                // by hand.
                                string[] properties = { "Timers", "HeaterStatus", "CompressorStatus", "Cs1"
                                                          ,"ReversingValveStatus","Hrp","HeatPumpStatus", "HeatRecoveryPumpStatus",
                                                          "LoopPumpStatus", "Lp"};
                                foreach (string property in properties)
                                {
                                    RaisePropertyChanged(property);
                                }
                                #endregion
                            }
                            catch (Exception e)
                            {

                            }
                            break;

                        // Each sensor takes four bytes, and the order within each group is
                        // reversed before decoding. EWT uses bytes 3, 2, 1, 0, LWT uses 7 to 4,
                        // and so on up to FZC at 31 to 28. This case has no try block, so a
                        // payload shorter than 32 bytes throws out of Dispatcher.Invoke to the
                        // caller.
                        case HPCConfigCode.BUNCH_TEMPERATURE:

                            EWTSensorValue = HPCConverterService.RetrieveTemperature(new byte[] { payload[3], payload[2], payload[1], payload[0] }) + ApplicationDataVM.Instance.Temperature;
                            LWTSensorValue = HPCConverterService.RetrieveTemperature(new byte[] { payload[7], payload[6], payload[5], payload[4] }) + ApplicationDataVM.Instance.Temperature;
                            RATSensorValue = HPCConverterService.RetrieveTemperature(new byte[] { payload[11], payload[10], payload[9], payload[8] }) + ApplicationDataVM.Instance.Temperature;
                            DATSensorValue = HPCConverterService.RetrieveTemperature(new byte[] { payload[15], payload[14], payload[13], payload[12] }) + ApplicationDataVM.Instance.Temperature;
                            DWTSensorValue = HPCConverterService.RetrieveTemperature(new byte[] { payload[19], payload[18], payload[17], payload[16] }) + ApplicationDataVM.Instance.Temperature;
                            DRTSensorValue = HPCConverterService.RetrieveTemperature(new byte[] { payload[23], payload[22], payload[21], payload[20] }) + ApplicationDataVM.Instance.Temperature;
                            FZESensorValue = HPCConverterService.RetrieveTemperature(new byte[] { payload[27], payload[26], payload[25], payload[24] }) + ApplicationDataVM.Instance.Temperature;
                            FZCSensorValue = HPCConverterService.RetrieveTemperature(new byte[] { payload[31], payload[30], payload[29], payload[28] }) + ApplicationDataVM.Instance.Temperature;

                            string[] sensorProperties = { "EWTSensorValue", "LWTSensorValue", "RATSensorValue", "DATSensorValue"
                            ,"DWTSensorValue","DRTSensorValue", "FZESensorValue", "FZCSensorValue"};

                            foreach (string property in sensorProperties)
                            {
                                RaisePropertyChanged(property);
                            }

                            break;

                        case HPCConfigCode.PCB_NUM:
                            PCBNumber = HPCConverterService.RetrieveString(response);
                            RaisePropertyChanged(nameof(PCBNumber));
                            break;

                        case HPCConfigCode.MODEL_NUM:
                            ModelNumber = HPCConverterService.RetrieveString(response);
                            // The model kind is read from the raw payload bytes, while ModelNumber
                            // is the decoded string of the same reply.
                            hpcModel = GetModelFromModelNumber(response.GetPayload());
                            switch (hpcModel)
                            {
                                case HPCModel.BASE_HRP_HEATER:
                                    IsHeaterAvailable = true;
                                    IsHRPCircuitAvailable = true;
                                    BackgroundImage = Monitor.BACKGROUND_IMAGE_HRP_HEATER;
                                    break;
                                case HPCModel.BASE_HRP:
                                    IsHeaterAvailable = false;
                                    IsHRPCircuitAvailable = true;
                                    BackgroundImage = Monitor.BACKGROUND_IMAGE_HRP;
                                    break;
                                case HPCModel.BASE_HEATER:
                                    IsHeaterAvailable = true;
                                    IsHRPCircuitAvailable = false;
                                    BackgroundImage = Monitor.BACKGROUND_IMAGE_HEATER;
                                    break;
                                case HPCModel.BASE:
                                    IsHeaterAvailable = false;
                                    IsHRPCircuitAvailable = false;
                                    BackgroundImage = Monitor.BACKGROUND_IMAGE_BASE;
                                    break;
                                case HPCModel.NONE:
                                    IsHeaterAvailable = false;
                                    IsHRPCircuitAvailable = false;
                                    BackgroundImage = Monitor.BACKGROUND_IMAGE_NONE;
                                    break;
                                default:
                                    break;
                            }

                            string[] modelProperties = { "ModelNumber", "IsHeaterAvailable", "IsHRPCircuitAvailable", "BackgroundImage" };
                            foreach (string property in modelProperties)
                            {
                                RaisePropertyChanged(property);
                            }
                            break;

                        // SerialNumber ignores an empty reply, so the check below looks at the
                        // serial left after the setter ran, which may be an earlier one.
                        case HPCConfigCode.SERIAL_NUM:
                            SerialNumber = HPCConverterService.RetrieveString(response);
                            if (!string.IsNullOrEmpty(SerialNumber))
                            {
                                IsSerialNumberReceived = true;
                            }
                            else
                            {
                                IsSerialNumberReceived = false;
                            }
                            break;

                        case HPCConfigCode.FAULTS_LOG:
                            SetFaultLog(payload);
                            break;

                        // Only write acknowledgements matter here. A confirmed test-mode write
                        // asks for a fresh fast-monitor frame, so the buttons and timers follow
                        // the unit's reported state.
                        case HPCConfigCode.TEST_MODE_SW:
                            if (!response.IsWriteMessage())
                            {
                                break;
                            }
                            UpdateData(HPCConfigCode.BUNCH_FAST_MONITOR);
                            break;
                        // An empty payload leaves IsLatchingMode unchanged. Otherwise byte 0 is
                        // written through Instance and OperationMode is re-raised.
                        case HPCConfigCode.DOWNSTAGING_SW:
                            if (payload.Count() > 0)
                            {

                                Instance.IsLatchingMode = HPCConverterService.RetrieveBool(new byte[] { payload[0] });
                                RaisePropertyChanged(nameof(OperationMode));
                            }
                            break;
                        case HPCConfigCode.SYS_DATE:
                            SystemDate = HPCConverterService.RetrieveDate(response);
                            RaisePropertyChanged(nameof(SystemDate));

                            break;
                        // SystemTime24hrFormat feeds the plot time, while HPCSystemTime feeds the
                        // display text. TimeSpan's "hh" prints the Hours component as two digits,
                        // without any 12-hour conversion. The clock shown, such as "02:05 PM", is
                        // therefore whatever RetrieveTime put in Time, plus the IsAm suffix.
                        case HPCConfigCode.SYS_TIME:
                            SystemTime24hrFormat = HPCConverterService.RetrieveTimein24hrFormat(response);
                            HPCSystemTime = HPCConverterService.RetrieveTime(response);
                            SystemTime = HPCSystemTime.Time;
                            if (HPCSystemTime.IsAm)
                            {
                                // The text is "Timestamp : ", then the date as
                                // month/day/four-digit year, two spaces, hours:minutes, and AM or
                                // PM.
                                SytemDateAndTime = "Timestamp : " + SystemDate.ToString("MM/dd/yyyy") + "  " + SystemTime.ToString("hh\\:mm") + " AM";

                            }
                            else
                            {
                                SytemDateAndTime = "Timestamp : " + SystemDate.ToString("MM/dd/yyyy") + "  " + SystemTime.ToString("hh\\:mm") + " PM";
                            }

                            RaisePropertyChanged(nameof(SytemDateAndTime));

                            break;
                        case HPCConfigCode.SYS_VERSION:
                            VersionNumber = HPCConverterService.RetrieveSysVersion(response);
                            RaisePropertyChanged(nameof(VersionNumber));
                            break;
                        default:
                            break;
                    }
                });
            }
        }

        /// <summary>
        /// Collects the faults whose identifier shares at least one set bit with the seven-byte
        /// mask. It resets every monitor item and then sets those named by active faults. Resetting
        /// first is what turns a cleared fault's flag back to false. A null mask returns before
        /// anything is reset.
        /// </summary>
        private void InterpretActiveFaults(byte[] v)
        {
            if (v == null)
            {
                return;
            }
            var activeFaults = new List<ActiveFault>();
            foreach (var fault in ActiveFaultData.ActiveFaults)
            {
                if (ContainsBit(fault.Identifier, v))
                {
                    activeFaults.Add(fault);
                }
            }
            // Clear each monitor item
            foreach (MonitorItem monitorItem in Enum.GetValues(typeof(MonitorItem)))
            {
                // Passing null marks each item inactive and recomputes its group warning from the
                // flags as they are during this pass.
                SetActiveFault(monitorItem, null);
            }
            // Set From fault
            foreach (var fault in activeFaults)
            {
                foreach (var monitorItem in fault.MonitorItemsAffected)
                {
                    // A fault can affect several monitor items, and several faults can set the
                    // same item; setting it twice has the same result as once.
                    SetActiveFault(monitorItem, fault);
                }
            }
        }

        /// <summary>
        /// Each flag below is set only by SetActiveFault. Its own setter already raises
        /// PropertyChanged, so the RaisePropertyChanged calls in SetActiveFault send a second
        /// notification for the same value.
        /// </summary>
        private bool _DATFault;
        public bool DATFault
        {
            get
            {
                return _DATFault;
            }
            set
            {
                _DATFault = value;
                RaisePropertyChanged(nameof(DATFault));
            }
        }

        private bool _RATFault;
        public bool RATFault
        {
            get
            {
                return _RATFault;
            }
            set
            {
                _RATFault = value;
                RaisePropertyChanged(nameof(RATFault));
            }
        }

        private bool _LWTFault;
        public bool LWTFault
        {
            get
            {
                return _LWTFault;
            }
            set
            {
                _LWTFault = value;
                RaisePropertyChanged(nameof(LWTFault));
            }
        }

        private bool _EWTFault;
        public bool EWTFault
        {
            get
            {
                return _EWTFault;
            }
            set
            {
                _EWTFault = value;
                RaisePropertyChanged(nameof(EWTFault));
            }
        }

        private bool _DRTFault;
        public bool DRTFault
        {
            get
            {
                return _DRTFault;
            }
            set
            {
                _DRTFault = value;
                RaisePropertyChanged(nameof(DRTFault));
            }
        }

        private bool _DWTFault;
        public bool DWTFault
        {
            get
            {
                return _DWTFault;
            }
            set
            {
                _DWTFault = value;
                RaisePropertyChanged(nameof(DWTFault));
            }
        }

        private bool _FZEFault;
        public bool FZEFault
        {
            get
            {
                return _FZEFault;
            }
            set
            {
                _FZEFault = value;
                RaisePropertyChanged(nameof(FZEFault));
            }
        }

        private bool _FZCFault;
        public bool FZCFault
        {
            get
            {
                return _FZCFault;
            }
            set
            {
                _FZCFault = value;
                RaisePropertyChanged(nameof(FZCFault));
            }
        }

        /// <summary>
        /// Group warnings are not stored separately from their causes; SetActiveFault recomputes
        /// each one from its member flags every time one member changes.
        /// </summary>
        private bool _CompressorWarning;
        public bool CompressorWarning
        {
            get
            {
                return _CompressorWarning;
            }
            set
            {
                _CompressorWarning = value;
                RaisePropertyChanged(nameof(CompressorWarning));
            }
        }

        private bool _ReversingValveWarning;
        public bool ReversingValveWarning
        {
            get
            {
                return _ReversingValveWarning;
            }
            set
            {
                _ReversingValveWarning = value;
                RaisePropertyChanged(nameof(ReversingValveWarning));
            }
        }

        private bool _BlowerWarning;
        public bool BlowerWarning
        {
            get
            {
                return _BlowerWarning;
            }
            set
            {
                _BlowerWarning = value;
                RaisePropertyChanged(nameof(BlowerWarning));
            }
        }

        private bool _LoopPumpWarning;
        public bool LoopPumpWarning
        {
            get
            {
                return _LoopPumpWarning;
            }
            set
            {
                _LoopPumpWarning = value;
                RaisePropertyChanged(nameof(LoopPumpWarning));
            }
        }

        private bool _CondenserCoilWarning;
        public bool CondenserCoilWarning
        {
            get
            {
                return _CondenserCoilWarning;
            }
            set
            {
                _CondenserCoilWarning = value;
                RaisePropertyChanged(nameof(CondenserCoilWarning));
            }
        }

        private bool _CommonWarning;
        public bool CommonWarning
        {
            get
            {
                return _CommonWarning;
            }
            set
            {
                _CommonWarning = value;
                RaisePropertyChanged(nameof(CommonWarning));
            }
        }

        private bool _EvaporatorCoilWarning;
        public bool EvaporatorCoilWarning
        {
            get
            {
                return _EvaporatorCoilWarning;
            }
            set
            {
                _EvaporatorCoilWarning = value;
                RaisePropertyChanged(nameof(EvaporatorCoilWarning));
            }
        }

        private bool _BelowEvaporatorCoilWarning;
        public bool BelowEvaporatorCoilWarning
        {
            get
            {
                return _BelowEvaporatorCoilWarning;
            }
            set
            {
                _BelowEvaporatorCoilWarning = value;
                RaisePropertyChanged(nameof(BelowEvaporatorCoilWarning));
            }
        }

        private bool _WaterLoopWarning;
        public bool WaterLoopWarning
        {
            get
            {
                return _WaterLoopWarning;
            }
            set
            {
                _WaterLoopWarning = value;
                RaisePropertyChanged(nameof(WaterLoopWarning));
            }
        }

        private bool _BrownoutWarning;
        public bool BrownoutWarning
        {
            get
            {
                return _BrownoutWarning;
            }
            set
            {
                _BrownoutWarning = value;
                RaisePropertyChanged(nameof(BrownoutWarning));
            }
        }

        private bool _PowerFailWarning;
        public bool PowerFailWarning
        {
            get
            {
                return _PowerFailWarning;
            }
            set
            {
                _PowerFailWarning = value;
                RaisePropertyChanged(nameof(PowerFailWarning));
            }
        }

        private bool _HPSHardLockoutFault;
        public bool HPSHardLockoutFault
        {
            get
            {
                return _HPSHardLockoutFault;
            }
            set
            {
                _HPSHardLockoutFault = value;
                RaisePropertyChanged(nameof(HPSHardLockoutFault));
            }
        }

        private bool _LPSHardLockoutFault;
        public bool LPSHardLockoutFault
        {
            get
            {
                return _LPSHardLockoutFault;
            }
            set
            {
                _LPSHardLockoutFault = value;
                RaisePropertyChanged(nameof(LPSHardLockoutFault));
            }
        }

        private bool _HPSSoftLockoutFault;
        public bool HPSSoftLockoutFault
        {
            get
            {
                return _HPSSoftLockoutFault;
            }
            set
            {
                _HPSSoftLockoutFault = value;
                RaisePropertyChanged(nameof(HPSSoftLockoutFault));
            }
        }

        private bool _LPSSoftLockoutFault;
        public bool LPSSoftLockoutFault
        {
            get
            {
                return _LPSSoftLockoutFault;
            }
            set
            {
                _LPSSoftLockoutFault = value;
                RaisePropertyChanged(nameof(LPSSoftLockoutFault));
            }
        }

        private bool _CONDHardLockoutFault;
        public bool CONDHardLockoutFault
        {
            get
            {
                return _CONDHardLockoutFault;
            }
            set
            {
                _CONDHardLockoutFault = value;
                RaisePropertyChanged(nameof(CONDHardLockoutFault));
            }
        }

        private bool _FZEHardLockoutFault;
        public bool FZEHardLockoutFault
        {
            get
            {
                return _FZEHardLockoutFault;
            }
            set
            {
                _FZEHardLockoutFault = value;
                RaisePropertyChanged(nameof(FZEHardLockoutFault));
            }
        }

        private bool _FZCHardLockoutFault;
        public bool FZCHardLockoutFault
        {
            get
            {
                return _FZCHardLockoutFault;
            }
            set
            {
                _FZCHardLockoutFault = value;
                RaisePropertyChanged(nameof(FZCHardLockoutFault));
            }
        }

        private bool _DATOpenFault;
        public bool DATOpenFault
        {
            get
            {
                return _DATOpenFault;
            }
            set
            {
                _DATOpenFault = value;
                RaisePropertyChanged(nameof(DATOpenFault));
            }
        }

        private bool _RATOpenFault;
        public bool RATOpenFault
        {
            get
            {
                return _RATOpenFault;
            }
            set
            {
                _RATOpenFault = value;
                RaisePropertyChanged(nameof(RATOpenFault));
            }
        }

        private bool _LWTOpenFault;
        public bool LWTOpenFault
        {
            get
            {
                return _LWTOpenFault;
            }
            set
            {
                _LWTOpenFault = value;
                RaisePropertyChanged(nameof(LWTOpenFault));
            }
        }

        private bool _EWTOpenFault;
        public bool EWTOpenFault
        {
            get
            {
                return _EWTOpenFault;
            }
            set
            {
                _EWTOpenFault = value;
                RaisePropertyChanged(nameof(EWTOpenFault));
            }
        }

        private bool _DWTOpenFault;
        public bool DWTOpenFault
        {
            get
            {
                return _DWTOpenFault;
            }
            set
            {
                _DWTOpenFault = value;
                RaisePropertyChanged(nameof(DWTOpenFault));
            }
        }

        private bool _DRTOpenFault;
        public bool DRTOpenFault
        {
            get
            {
                return _DRTOpenFault;
            }
            set
            {
                _DRTOpenFault = value;
                RaisePropertyChanged(nameof(DRTOpenFault));
            }
        }

        private bool _FZEOpenFault;

        public bool FZEOpenFault
        {
            get
            {
                return _FZEOpenFault;
            }
            set
            {
                _FZEOpenFault = value;
                RaisePropertyChanged(nameof(FZEOpenFault));
            }
        }

        private bool _FZCOpenFault;

        public bool FZCOpenFault
        {
            get
            {
                return _FZCOpenFault;
            }
            set
            {
                _FZCOpenFault = value;
                RaisePropertyChanged(nameof(FZCOpenFault));
            }
        }

        private bool _DATShortFault;

        public bool DATShortFault
        {
            get
            {
                return _DATShortFault;
            }
            set
            {
                _DATShortFault = value;
                RaisePropertyChanged(nameof(DATShortFault));
            }
        }

        private bool _RATShortFault;

        public bool RATShortFault
        {
            get
            {
                return _RATShortFault;
            }
            set
            {
                _RATShortFault = value;
                RaisePropertyChanged(nameof(RATShortFault));
            }
        }

        private bool _LWTShortFault;

        public bool LWTShortFault
        {
            get
            {
                return _LWTShortFault;
            }
            set
            {
                _LWTShortFault = value;
                RaisePropertyChanged(nameof(LWTShortFault));
            }
        }

        private bool _EWTShortFault;

        public bool EWTShortFault
        {
            get
            {
                return _EWTShortFault;
            }
            set
            {
                _EWTShortFault = value;
                RaisePropertyChanged(nameof(EWTShortFault));
            }
        }

        private bool _DWTShortFault;
        public bool DWTShortFault
        {
            get
            {
                return _DWTShortFault;
            }
            set
            {
                _DWTShortFault = value;
                RaisePropertyChanged(nameof(DWTShortFault));
            }
        }

        private bool _DRTShortFault;
        public bool DRTShortFault
        {
            get
            {
                return _DRTShortFault;
            }
            set
            {
                _DRTShortFault = value;
                RaisePropertyChanged(nameof(DRTShortFault));
            }
        }

        private bool _FZEShortFault;

        public bool FZEShortFault
        {
            get
            {
                return _FZEShortFault;
            }
            set
            {
                _FZEShortFault = value;
                RaisePropertyChanged(nameof(FZEShortFault));
            }
        }

        private bool _FZCShortFault;
        public bool FZCShortFault
        {
            get
            {
                return _FZCShortFault;
            }
            set
            {
                _FZCShortFault = value;
                RaisePropertyChanged(nameof(FZCShortFault));
            }
        }

        private bool _NoCoolingFault;
        public bool NoCoolingFault
        {
            get
            {
                return _NoCoolingFault;
            }
            set
            {
                _NoCoolingFault = value;
                RaisePropertyChanged(nameof(NoCoolingFault));
            }
        }

        private bool _HeatWithCoolDemandFault;
        public bool HeatWithCoolDemandFault
        {
            get
            {
                return _HeatWithCoolDemandFault;
            }
            set
            {
                _HeatWithCoolDemandFault = value;
                RaisePropertyChanged(nameof(HeatWithCoolDemandFault));
            }
        }

        private bool _NoHeatingFault;
        public bool NoHeatingFault
        {
            get
            {
                return _NoHeatingFault;
            }
            set
            {
                _NoHeatingFault = value;
                RaisePropertyChanged(nameof(NoHeatingFault));
            }
        }

        private bool _CoolWithHeatDemandFault;
        public bool CoolWithHeatDemandFault
        {
            get
            {
                return _CoolWithHeatDemandFault;
            }
            set
            {
                _CoolWithHeatDemandFault = value;
                RaisePropertyChanged(nameof(CoolWithHeatDemandFault));
            }
        }

        private bool _HighLWTFault;
        public bool HighLWTFault
        {
            get
            {
                return _HighLWTFault;
            }
            set
            {
                _HighLWTFault = value;
                RaisePropertyChanged(nameof(HighLWTFault));
            }
        }

        private bool _FZESoftLockoutFault;
        public bool FZESoftLockoutFault
        {
            get
            {
                return _FZESoftLockoutFault;
            }
            set
            {
                _FZESoftLockoutFault = value;
                RaisePropertyChanged(nameof(FZESoftLockoutFault));
            }
        }

        private bool _HighEWTFault;
        public bool HighEWTFault
        {
            get
            {
                return _HighEWTFault;
            }
            set
            {
                _HighEWTFault = value;
                RaisePropertyChanged(nameof(HighEWTFault));
            }
        }

        private bool _FZCSoftLockoutFault;
        public bool FZCSoftLockoutFault
        {
            get
            {
                return _FZCSoftLockoutFault;
            }
            set
            {
                _FZCSoftLockoutFault = value;
                RaisePropertyChanged(nameof(FZCSoftLockoutFault));
            }
        }

        private bool _WaterCoilCoolFailureFault;
        public bool WaterCoilCoolFailureFault
        {
            get
            {
                return _WaterCoilCoolFailureFault;
            }
            set
            {
                _WaterCoilCoolFailureFault = value;
                RaisePropertyChanged(nameof(WaterCoilCoolFailureFault));
            }
        }

        private bool _WaterCoilHeatFailureFault;
        public bool WaterCoilHeatFailureFault
        {
            get
            {
                return _WaterCoilHeatFailureFault;
            }
            set
            {
                _WaterCoilHeatFailureFault = value;
                RaisePropertyChanged(nameof(WaterCoilHeatFailureFault));
            }
        }

        private bool _NoWaterFlowFault;
        public bool NoWaterFlowFault
        {
            get
            {
                return _NoWaterFlowFault;
            }
            set
            {
                _NoWaterFlowFault = value;
                RaisePropertyChanged(nameof(NoWaterFlowFault));
            }
        }

        private bool _LowWaterFlowFault;
        public bool LowWaterFlowFault
        {
            get
            {
                return _LowWaterFlowFault;
            }
            set
            {
                _LowWaterFlowFault = value;
                RaisePropertyChanged(nameof(LowWaterFlowFault));
            }
        }

        private bool _AntiShortCycleFault;
        public bool AntiShortCycleFault
        {
            get
            {
                return _AntiShortCycleFault;
            }
            set
            {
                _AntiShortCycleFault = value;
                RaisePropertyChanged(nameof(AntiShortCycleFault));
            }
        }

        private bool _LowWaterLoopFault;
        public bool LowWaterLoopFault
        {
            get
            {
                return _LowWaterLoopFault;
            }
            set
            {
                _LowWaterLoopFault = value;
                RaisePropertyChanged(nameof(LowWaterLoopFault));
            }
        }

        private bool _FanMotorHardLockoutFault;
        public bool FanMotorHardLockoutFault
        {
            get
            {
                return _FanMotorHardLockoutFault;
            }
            set
            {
                _FanMotorHardLockoutFault = value;
                RaisePropertyChanged(nameof(FanMotorHardLockoutFault));
            }
        }

        private bool _FanMotorSoftLockoutFault;
        public bool FanMotorSoftLockoutFault
        {
            get
            {
                return _FanMotorSoftLockoutFault;
            }
            set
            {
                _FanMotorSoftLockoutFault = value;
                RaisePropertyChanged(nameof(FanMotorSoftLockoutFault));
            }
        }

        /// <summary>
        /// Maps one monitor bit to one flag: set when activeFault is non-null, cleared when it is
        /// null. It then recomputes that flag's group warning. Groups: per-sensor open or short
        /// (for example, FZCFault = FZCOpenFault || FZCShortFault), compressor lockouts, evaporator
        /// coil, condenser coil, loop-pump flow, blower motor, and the common warning. Example:
        /// BIT1_0 active with FZCShortFault false gives FZCOpenFault true and FZCFault true. Bits
        /// without a case are ignored.
        /// </summary>
        private void SetActiveFault(MonitorItem monitorItem, ActiveFault activeFault)
        {
            switch (monitorItem)
            {
                case MonitorItem.BIT0_0:
                    HPSSoftLockoutFault = activeFault != null;
                    CompressorWarning = LPSHardLockoutFault || HPSHardLockoutFault || AntiShortCycleFault || HPSSoftLockoutFault || LPSSoftLockoutFault;
                    RaisePropertyChanged(nameof(CompressorWarning));
                    RaisePropertyChanged(nameof(HPSSoftLockoutFault));
                    break;
                case MonitorItem.BIT0_1:
                    LPSSoftLockoutFault = activeFault != null;
                    CompressorWarning = LPSHardLockoutFault || HPSHardLockoutFault || AntiShortCycleFault || HPSSoftLockoutFault || LPSSoftLockoutFault;
                    RaisePropertyChanged(nameof(CompressorWarning));
                    RaisePropertyChanged(nameof(LPSSoftLockoutFault));
                    break;
                case MonitorItem.BIT0_2:
                    FZEHardLockoutFault = activeFault != null;
                    EvaporatorCoilWarning = FZEHardLockoutFault || CONDHardLockoutFault || FZESoftLockoutFault;
                    RaisePropertyChanged(nameof(FZEHardLockoutFault));
                    RaisePropertyChanged(nameof(EvaporatorCoilWarning));
                    break;
                case MonitorItem.BIT0_3:
                    BrownoutWarning = activeFault != null;
                    CommonWarning = WaterCoilCoolFailureFault || WaterCoilHeatFailureFault || HighLWTFault || HighEWTFault || NoCoolingFault
                                            || NoHeatingFault || HeatWithCoolDemandFault || CoolWithHeatDemandFault || BrownoutWarning
                                            || PowerFailWarning;
                    RaisePropertyChanged(nameof(BrownoutWarning));
                    break;
                case MonitorItem.BIT0_4:
                    CONDHardLockoutFault = activeFault != null;
                    EvaporatorCoilWarning = FZEHardLockoutFault || CONDHardLockoutFault || FZESoftLockoutFault;
                    RaisePropertyChanged(nameof(EvaporatorCoilWarning));
                    RaisePropertyChanged(nameof(CONDHardLockoutFault));
                    break;
                case MonitorItem.BIT0_5:
                    FZCHardLockoutFault = activeFault != null;
                    CondenserCoilWarning = LowWaterLoopFault || FZCHardLockoutFault || FZCSoftLockoutFault;
                    RaisePropertyChanged(nameof(FZCHardLockoutFault));
                    RaisePropertyChanged(nameof(CondenserCoilWarning));
                    break;
                case MonitorItem.BIT0_6:
                    LPSHardLockoutFault = activeFault != null;
                    CompressorWarning = LPSHardLockoutFault || HPSHardLockoutFault || AntiShortCycleFault;
                    RaisePropertyChanged(nameof(CompressorWarning));
                    RaisePropertyChanged(nameof(LPSHardLockoutFault));
                    break;
                case MonitorItem.BIT0_7:
                    HPSHardLockoutFault = activeFault != null;
                    CompressorWarning = LPSHardLockoutFault || HPSHardLockoutFault || AntiShortCycleFault;
                    RaisePropertyChanged(nameof(CompressorWarning));
                    RaisePropertyChanged(nameof(HPSHardLockoutFault));
                    break;
                case MonitorItem.BIT1_0:
                    FZCOpenFault = activeFault != null;
                    FZCFault = FZCOpenFault || FZCShortFault;
                    RaisePropertyChanged(nameof(FZCFault));
                    RaisePropertyChanged(nameof(FZCOpenFault));
                    break;
                case MonitorItem.BIT1_1:
                    FZCShortFault = activeFault != null;
                    FZCFault = FZCOpenFault || FZCShortFault;
                    RaisePropertyChanged(nameof(FZCFault));
                    RaisePropertyChanged(nameof(FZCShortFault));
                    break;
                case MonitorItem.BIT1_2:
                    FZEOpenFault = activeFault != null;
                    FZEFault = FZEOpenFault || FZEShortFault;
                    RaisePropertyChanged(nameof(FZEFault));
                    RaisePropertyChanged(nameof(FZEOpenFault));
                    break;
                case MonitorItem.BIT1_3:
                    FZEShortFault = activeFault != null;
                    FZEFault = FZEOpenFault || FZEShortFault;
                    RaisePropertyChanged(nameof(FZEFault));
                    RaisePropertyChanged(nameof(FZEShortFault));
                    break;
                case MonitorItem.BIT1_4:
                    DRTOpenFault = activeFault != null;
                    DRTFault = DRTOpenFault || DRTShortFault;
                    RaisePropertyChanged(nameof(DRTFault));
                    RaisePropertyChanged(nameof(DRTOpenFault));
                    break;
                case MonitorItem.BIT1_5:
                    DRTShortFault = activeFault != null;
                    DRTFault = DRTOpenFault || DRTShortFault;
                    RaisePropertyChanged(nameof(DRTFault));
                    RaisePropertyChanged(nameof(DRTShortFault));
                    break;
                case MonitorItem.BIT1_6:
                    DWTOpenFault = activeFault != null;
                    DWTFault = DWTOpenFault || DWTShortFault;
                    RaisePropertyChanged(nameof(DWTFault));
                    RaisePropertyChanged(nameof(DWTOpenFault));
                    break;
                case MonitorItem.BIT1_7:
                    DWTShortFault = activeFault != null;
                    DWTFault = DWTOpenFault || DWTShortFault;
                    RaisePropertyChanged(nameof(DWTFault));
                    RaisePropertyChanged(nameof(DWTShortFault));
                    break;
                case MonitorItem.BIT2_0:
                    DATOpenFault = activeFault != null;
                    DATFault = DATOpenFault || DATShortFault;
                    RaisePropertyChanged(nameof(DATFault));
                    RaisePropertyChanged(nameof(DATOpenFault));
                    break;
                case MonitorItem.BIT2_1:
                    DATShortFault = activeFault != null;
                    DATFault = DATOpenFault || DATShortFault;
                    RaisePropertyChanged(nameof(DATFault));
                    RaisePropertyChanged(nameof(DATShortFault));
                    break;
                case MonitorItem.BIT2_2:
                    RATOpenFault = activeFault != null;
                    RATFault = RATOpenFault || RATShortFault;
                    RaisePropertyChanged(nameof(RATFault));
                    RaisePropertyChanged(nameof(RATOpenFault));
                    break;
                case MonitorItem.BIT2_3:
                    RATShortFault = activeFault != null;
                    RATFault = RATOpenFault || RATShortFault;
                    RaisePropertyChanged(nameof(RATFault));
                    RaisePropertyChanged(nameof(RATShortFault));
                    break;
                case MonitorItem.BIT2_4:
                    LWTOpenFault = activeFault != null;
                    LWTFault = LWTOpenFault || LWTShortFault;
                    RaisePropertyChanged(nameof(LWTFault));
                    RaisePropertyChanged(nameof(LWTOpenFault));
                    break;
                case MonitorItem.BIT2_5:
                    LWTShortFault = activeFault != null;
                    LWTFault = LWTOpenFault || LWTShortFault;
                    RaisePropertyChanged(nameof(LWTFault));
                    RaisePropertyChanged(nameof(LWTShortFault));
                    break;
                case MonitorItem.BIT2_6:
                    EWTOpenFault = activeFault != null;
                    EWTFault = EWTOpenFault || EWTShortFault;
                    RaisePropertyChanged(nameof(EWTFault));
                    RaisePropertyChanged(nameof(EWTOpenFault));
                    break;
                case MonitorItem.BIT2_7:
                    EWTShortFault = activeFault != null;
                    EWTFault = EWTOpenFault || EWTShortFault;
                    RaisePropertyChanged(nameof(EWTFault));
                    RaisePropertyChanged(nameof(EWTShortFault));
                    break;
                case MonitorItem.BIT3_0:
                    LowWaterLoopFault = activeFault != null;
                    CondenserCoilWarning = LowWaterLoopFault || FZCHardLockoutFault || FZCSoftLockoutFault;
                    RaisePropertyChanged(nameof(LowWaterLoopFault));
                    RaisePropertyChanged(nameof(CondenserCoilWarning));
                    break;
                case MonitorItem.BIT3_1:
                    PowerFailWarning = activeFault != null;
                    CommonWarning = WaterCoilCoolFailureFault || WaterCoilHeatFailureFault || HighLWTFault || HighEWTFault || NoCoolingFault
                                            || NoHeatingFault || HeatWithCoolDemandFault || CoolWithHeatDemandFault || BrownoutWarning
                                            || PowerFailWarning;
                    RaisePropertyChanged(nameof(CommonWarning));
                    RaisePropertyChanged(nameof(PowerFailWarning));
                    break;
                case MonitorItem.BIT3_2:
                    AntiShortCycleFault = activeFault != null;
                    CompressorWarning = LPSHardLockoutFault || HPSHardLockoutFault || AntiShortCycleFault;
                    RaisePropertyChanged(nameof(CompressorWarning));
                    RaisePropertyChanged(nameof(AntiShortCycleFault));
                    break;
                case MonitorItem.BIT3_3:
                    LowWaterFlowFault = activeFault != null;
                    LoopPumpWarning = LowWaterFlowFault || NoWaterFlowFault;
                    RaisePropertyChanged(nameof(LoopPumpWarning));
                    RaisePropertyChanged(nameof(LowWaterFlowFault));
                    break;
                case MonitorItem.BIT3_4:
                    NoWaterFlowFault = activeFault != null;
                    LoopPumpWarning = LowWaterFlowFault || NoWaterFlowFault;
                    RaisePropertyChanged(nameof(LoopPumpWarning));
                    RaisePropertyChanged(nameof(NoWaterFlowFault));
                    break;
                case MonitorItem.BIT3_5:
                    WaterCoilCoolFailureFault = activeFault != null;
                    CommonWarning = WaterCoilCoolFailureFault || WaterCoilHeatFailureFault || HighLWTFault || HighEWTFault || NoCoolingFault
                                            || NoHeatingFault || HeatWithCoolDemandFault || CoolWithHeatDemandFault || BrownoutWarning
                                            || PowerFailWarning;
                    RaisePropertyChanged(nameof(CommonWarning));
                    RaisePropertyChanged(nameof(WaterCoilCoolFailureFault));
                    break;
                case MonitorItem.BIT3_6:
                    WaterCoilHeatFailureFault = activeFault != null;
                    CommonWarning = WaterCoilCoolFailureFault || WaterCoilHeatFailureFault || HighLWTFault || HighEWTFault || NoCoolingFault
                                            || NoHeatingFault || HeatWithCoolDemandFault || CoolWithHeatDemandFault || BrownoutWarning
                                            || PowerFailWarning;
                    RaisePropertyChanged(nameof(CommonWarning));
                    RaisePropertyChanged(nameof(WaterCoilHeatFailureFault));
                    break;
                case MonitorItem.BIT3_7:
                    HighEWTFault = activeFault != null;
                    CommonWarning = WaterCoilCoolFailureFault || WaterCoilHeatFailureFault || HighLWTFault || HighEWTFault || NoCoolingFault
                                            || NoHeatingFault || HeatWithCoolDemandFault || CoolWithHeatDemandFault || BrownoutWarning
                                            || PowerFailWarning;
                    RaisePropertyChanged(nameof(CommonWarning));
                    RaisePropertyChanged(nameof(HighEWTFault));
                    break;
                case MonitorItem.BIT4_0:
                    HighLWTFault = activeFault != null;
                    CommonWarning = WaterCoilCoolFailureFault || WaterCoilHeatFailureFault || HighLWTFault || HighEWTFault || NoCoolingFault
                                            || NoHeatingFault || HeatWithCoolDemandFault || CoolWithHeatDemandFault || BrownoutWarning
                                            || PowerFailWarning;
                    RaisePropertyChanged(nameof(CommonWarning));
                    RaisePropertyChanged(nameof(HighLWTFault));
                    break;
                case MonitorItem.BIT4_1:
                    FZCSoftLockoutFault = activeFault != null;
                    CondenserCoilWarning = LowWaterLoopFault || FZCHardLockoutFault || FZCSoftLockoutFault;
                    RaisePropertyChanged(nameof(CondenserCoilWarning));
                    RaisePropertyChanged(nameof(FZCSoftLockoutFault));
                    break;
                case MonitorItem.BIT4_2:
                    FZESoftLockoutFault = activeFault != null;
                    EvaporatorCoilWarning = FZEHardLockoutFault || CONDHardLockoutFault || FZESoftLockoutFault;
                    RaisePropertyChanged(nameof(EvaporatorCoilWarning));
                    RaisePropertyChanged(nameof(FZESoftLockoutFault));
                    break;
                case MonitorItem.BIT4_3:
                    NoCoolingFault = activeFault != null;
                    CommonWarning = WaterCoilCoolFailureFault || WaterCoilHeatFailureFault || HighLWTFault || HighEWTFault || NoCoolingFault
                                            || NoHeatingFault || HeatWithCoolDemandFault || CoolWithHeatDemandFault;
                    RaisePropertyChanged(nameof(CommonWarning));
                    RaisePropertyChanged(nameof(NoCoolingFault));
                    break;
                case MonitorItem.BIT4_4:
                    NoHeatingFault = activeFault != null;
                    CommonWarning = WaterCoilCoolFailureFault || WaterCoilHeatFailureFault || HighLWTFault || HighEWTFault || NoCoolingFault
                                            || NoHeatingFault || HeatWithCoolDemandFault || CoolWithHeatDemandFault || BrownoutWarning
                                            || PowerFailWarning;
                    RaisePropertyChanged(nameof(CommonWarning));
                    RaisePropertyChanged(nameof(NoHeatingFault));
                    break;
                case MonitorItem.BIT4_5:
                    HeatWithCoolDemandFault = activeFault != null;
                    CommonWarning = WaterCoilCoolFailureFault || WaterCoilHeatFailureFault || HighLWTFault || HighEWTFault || NoCoolingFault
                                            || NoHeatingFault || HeatWithCoolDemandFault || CoolWithHeatDemandFault || BrownoutWarning
                                            || PowerFailWarning;
                    RaisePropertyChanged(nameof(CommonWarning));
                    RaisePropertyChanged(nameof(HeatWithCoolDemandFault));
                    break;
                case MonitorItem.BIT4_6:
                    CoolWithHeatDemandFault = activeFault != null;
                    CommonWarning = WaterCoilCoolFailureFault || WaterCoilHeatFailureFault || HighLWTFault || HighEWTFault || NoCoolingFault
                                            || NoHeatingFault || HeatWithCoolDemandFault || CoolWithHeatDemandFault || BrownoutWarning
                                            || PowerFailWarning;
                    RaisePropertyChanged(nameof(CommonWarning));
                    RaisePropertyChanged(nameof(CoolWithHeatDemandFault));
                    break;
                case MonitorItem.BIT4_7:
                    FanMotorHardLockoutFault = activeFault != null;
                    BlowerWarning = FanMotorHardLockoutFault || FanMotorSoftLockoutFault;
                    RaisePropertyChanged(nameof(BlowerWarning));
                    RaisePropertyChanged(nameof(FanMotorHardLockoutFault));
                    break;
                case MonitorItem.BIT5_0:
                    FanMotorSoftLockoutFault = activeFault != null;
                    BlowerWarning = FanMotorHardLockoutFault || FanMotorSoftLockoutFault;
                    RaisePropertyChanged(nameof(BlowerWarning));
                    RaisePropertyChanged(nameof(FanMotorSoftLockoutFault));
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// True when any byte pair shares a set bit. For example, input {0x00, 0x04} against mask
        /// {0x00, 0x0C} gives 0x04 &amp; 0x0C = 0x04, so the result is true. Arrays of different
        /// length, or two empty arrays, give false.
        /// </summary>
        private static bool ContainsBit(byte[] input, byte[] bitMask)
        {
            if (input.Length != bitMask.Length)
            {
                return false;
            }
            for (int i = 0; i < input.Length; i++)
            {
                if ((input[i] & bitMask[i]) != 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Decodes the fault log as consecutive 7-byte records and sorts them newest first. It
        /// refills FaultLog in place and then reapplies the current search. The collection is
        /// cleared only after every record has parsed, so a partial final record or an unknown
        /// fault number throws into the catch and leaves the previous log shown. Runs on the UI
        /// thread because FaultLog is bound to the view.
        /// </summary>
        private void SetFaultLog(byte[] payload)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    FaultLog = FaultLog ?? new ObservableCollection<Fault>();
                    var fullFaultLogEntries = new ObservableCollection<Fault>();

                    for (int i = 0; i < payload.Length; i += 7)
                    {
                        byte[] faultDefinition = new byte[7] {
                                payload[i], //fault number
                                payload[i+1],
                                payload[i+2],
                                payload[i+3], //year
                                payload[i+4], //hour
                                payload[i+5]  ,// min
                                payload[i+6] // Sec
                            };
                        var faultLogEntry = InterpretFault(faultDefinition);
                        if (faultLogEntry != null)
                        {
                            fullFaultLogEntries.Add(faultLogEntry);
                        }
                    }

                    // Sorts by the 24-hour DateTime rather than the display string, whose 12-hour
                    // "AM/PM" text would not sort chronologically.
                    ObservableCollection<Fault> fullFaultLogEntriesListOrderByDate = new ObservableCollection<Fault>(fullFaultLogEntries.OrderByDescending(r => r.Timestampin24hr));

                    // Cleared in place, not replaced. When SearchFaultList is the same object,
                    // which SetFaultLog itself arranges, it is emptied too until it is reassigned
                    // below.
                    FaultLog.Clear();

                    bool snapshotFound = false;
                    foreach (var faultEntry in fullFaultLogEntriesListOrderByDate)
                    {
                        // Rows alternate in the order they are shown.
                        faultEntry.Odd = FaultLog.Count % 2 == 0;
                        // Row colours alternate by position in the final list: the first row gets
                        // Odd true, the second false, and so on.
                        if (faultEntry.Snapshot)
                        {
                            // Only the newest snapshot-flagged fault keeps its flag. Its name and
                            // times become the ones the FAULT_SNAPSHOT reply is saved and stamped
                            // with.
                            if (!snapshotFound)
                            {
                                snapshotFound = true;
                                SnapshotFaultName = faultEntry.DisplayName;
                                FaultSnapshotTimestamp = faultEntry.Timestamp;
                                SnapshotTimeStamp = faultEntry.Timestampin24hr;
                                FaultLog.Add(faultEntry);
                            }
                            else
                            {
                                // Zero out snapshot. We can only have 1.
                                faultEntry.Snapshot = false;
                                // Later snapshot-flagged entries are added as copies carrying
                                // Snapshot false and the same row parity.
                                Fault newFaultEntry = new Fault(faultEntry.ID, faultEntry.IDString, faultEntry.DisplayName, faultEntry.Snapshot, faultEntry.Description, faultEntry.Timestamp, faultEntry.Timestampin24hr);
                                newFaultEntry.Odd = faultEntry.Odd;
                                FaultLog.Add(newFaultEntry);
                            }
                        }
                        else
                        {
                            FaultLog.Add(faultEntry);
                        }
                    }
                    // Makes the full list the search source, then assigns SearchedText to itself
                    // so the setter re-filters FaultLog with the text the user already typed.
                    SearchFaultList = FaultLog;
                    RaisePropertyChanged(nameof(FaultLog));
                    SearchedText = SearchedText;
                }
                catch (Exception)
                {
                }
            });
        }

        /// <summary>
        /// Clears in place through Instance, so any SearchFaultList sharing the collection empties
        /// as well.
        /// </summary>
        public void ClearFaultHistoryOnpageLoad()
        {
            if (FaultLog != null)
                Instance.FaultLog.Clear();
            RaisePropertyChanged(nameof(FaultLog));
        }

        public void RaiseFaultog()
        {
            RaisePropertyChanged(nameof(FaultLog));
        }

        /// <summary>
        /// Keeps the snapshot flag only on the first flagged entry in FaultLog's current order and
        /// records that entry's display timestamp.
        /// </summary>
        void FindFaultsnapshot()
        {
            bool snapshotFound = false;
            foreach (var faultEntry in FaultLog)
            {
                if (faultEntry.Snapshot)
                {
                    if (!snapshotFound)
                    {
                        snapshotFound = true;
                        FaultSnapshotTimestamp = faultEntry.Timestamp;
                    }
                    else
                    {
                        // Zero out snapshot. We can only have 1.
                        faultEntry.Snapshot = false;
                    }
                }
            }
        }

        /// <summary>
        /// TryGetValue sets the out value to null when the key is missing, which is why the null
        /// check can fall back to the INVALID_STATUS entry. After the swap, every indicator derived
        /// from the entry is re-raised. A null or empty payload leaves the current entry.
        /// </summary>
        private void SetTBBlock(byte[] payload)
        {
            if (payload == null || payload.Length < 1)
            {
                return;
            }
            OperationModeData.Instance.OperationModes.TryGetValue(payload[0], out operationMode);
            if (operationMode == null)
            {
                OperationModeData.Instance.OperationModes.TryGetValue((byte)OperationModeStatus.INVALID_STATUS, out operationMode);
            }

            RaisePropertyChanged(nameof(G));
            RaisePropertyChanged(nameof(O));
            RaisePropertyChanged(nameof(Y1));
            RaisePropertyChanged(nameof(Y2));
            RaisePropertyChanged(nameof(W1));
            RaisePropertyChanged(nameof(W2));
            RaisePropertyChanged(nameof(D_Hum));
            RaisePropertyChanged(nameof(BlowerHeat));
            RaisePropertyChanged(nameof(BlowerCool));
            RaisePropertyChanged(nameof(BlowerFan));
            RaisePropertyChanged(nameof(OperationMode));
            RaisePropertyChanged(nameof(HeaterOn));
            RaisePropertyChanged(nameof(ReversingValveOn));
            RaisePropertyChanged(nameof(ReversingValveOff));
        }

        /// <summary>
        /// Record layout as read here: byte 0 is the fault number, 1 the day, 2 the month, 3 the
        /// year minus 2000, then hour, minute and second. For example, hour 14 and minute 7 give
        /// "02:07 PM", hour 12 gives "12:07 PM", and hour 0 gives "00:07 AM". The fault number is
        /// looked up as a hex string in FaultData; an unknown number, or an impossible date,
        /// throws.
        /// </summary>
        public Fault InterpretFault(byte[] faultDefinition)
        {
            string time = "";
            byte[] faultNumber = new byte[1];
            byte[] hour = new byte[1];
            faultNumber[0] = faultDefinition[0];
            // Built before the hour is converted below, so the 24-hour hour goes into the
            // DateTime. It is also stored in the shared property on every call.
            SnapshotTimeStamp = new DateTime(faultDefinition[3] + 2000, faultDefinition[2], faultDefinition[1], faultDefinition[4], faultDefinition[5], faultDefinition[6]);
            hour[0] = faultDefinition[4];
            if (hour[0] < 12)
            {
                time = faultDefinition[4].ToString("D2") + ":" + faultDefinition[5].ToString("D2") + " AM";
            }
            else if (hour[0] == 12)
            {
                time = faultDefinition[4].ToString("D2") + ":" + faultDefinition[5].ToString("D2") + " PM";
            }
            else if (hour[0] > 12)
            {
                hour[0] = (byte)(hour[0] - 12);
                // Writes the 12-hour value back into the caller's array, after the DateTime above
                // has already used the original.
                faultDefinition[4] = hour[0];
                time = faultDefinition[4].ToString("D2") + ":" + faultDefinition[5].ToString("D2") + " PM";
            }
            var faultID = HPCConverterService.ByteArrayToHexString(faultNumber);
            var timeStamp = faultDefinition[2].ToString("D2") + "/" + faultDefinition[1].ToString("D2") + "/" + (faultDefinition[3] + 2000).ToString()
                        + " " + time;
            var faultEntry = new FaultData().Faults[faultID];
            return new Fault(faultEntry.ID, faultEntry.IDString, faultEntry.DisplayName, faultEntry.Snapshot, faultEntry.Description, timeStamp, SnapshotTimeStamp);
        }

        /// <summary>
        /// Disposes the current monitor timer on every call, then creates at most one timer.
        /// Priority runs diagram, then graph, then date/time. For example, when RetrieveStaticData
        /// runs while MonitorTimer is set, the diagram timer is recreated and no date/time timer is
        /// created on that call.
        /// </summary>
        public void StartTimer()
        {
            if (liveMonitorTimer != null)
            {
                liveMonitorTimer.Dispose();
            }
            if (Instance.MonitorTimer)
            {
                // Both the first delay and the period are 1000 ms.
                liveMonitorTimer = new Timer(requestLiveMonitorData, null, 1000, 1000);
            }
            else if (Instance.MonitorForDataGraphTimer)
            {
                // Both the first delay and the period are 28000 ms.
                liveMonitorTimer = new Timer(requestLiveMonitorDataForGraph, null, 28000, 28000);
            }
            else if (Instance.DateAndTimeTimer)
            {
                // Both the first delay and the period are 63000 ms. This branch assigns
                // dateAndTimeTimer and does not touch liveMonitorTimer, which was only disposed
                // above.
                dateAndTimeTimer = new Timer(requestDateAndTimeData, null, 63000, 63000);
            }
        }

        /// <summary>
        /// Thread-pool callback. When both poll flags are cleared, the timer disposes itself.
        /// </summary>
        private void requestLiveMonitorData(object sender)
        {
            // A late tick leaves the field alone while a poll is wanted again: StartTimer has then
            // disposed this timer and put the new one there.
            if (!RetrieveMonitorData() && !Instance.MonitorTimer && !Instance.MonitorForDataGraphTimer)
            {
                liveMonitorTimer.Dispose();
            }
        }

        /// <summary>
        /// Same stop rule as requestLiveMonitorData: the timer disposes itself only when its
        /// request is refused and neither poll flag is set.
        /// </summary>
        private void requestLiveMonitorDataForGraph(object sender)
        {
            if (!RetrieveMonitorDataForGraph() && !Instance.MonitorTimer && !Instance.MonitorForDataGraphTimer)
            {
                liveMonitorTimer.Dispose();
            }
        }

        /// <summary>
        /// Shows only values strictly between 0 and the default. A count-down timer displays
        /// default minus raw value; for example, LWT High Limit with default 60 and raw 15 shows
        /// 45. A count-up timer shows the raw value; for example, Anti-short Cycle with raw 120
        /// shows 120. A value at 0 or at or above the default removes the entry. Entries are
        /// matched by name, so each name appears at most once.
        /// </summary>
        private void InterpretTimers(string timer, byte[] value, int timerDefaultValue, bool isTimerCountDown)
        {
            try
            {
                int t = HPCConverterService.RetrieveInt(value);
                if (isTimerCountDown)
                {
                    if (t > 0 && t < timerDefaultValue)
                    {
                        foreach (var hpcTimer in Timers)
                        {
                            if (hpcTimer.TimerName == timer)
                            {
                                // The conversion sits inside the match so an existing entry is
                                // updated in place, and the view keeps the same HPCTimer object.
                                t = timerDefaultValue - t;
                                hpcTimer.TimerValue = t.ToString();
                                return;
                            }
                        }
                        t = timerDefaultValue - t;
                        Timers.Add(SetHPCtimer(timer, t.ToString(), isTimerCountDown, timerDefaultValue));
                    }
                    else if (t <= 0 || t >= timerDefaultValue)
                    {
                        foreach (var hpcTimer in Timers)
                        {
                            if (hpcTimer.TimerName == timer)
                            {
                                // Returning straight after Remove keeps the foreach from
                                // continuing over a modified collection, which would throw.
                                Timers.Remove(hpcTimer);
                                // Runs only when an entry named "Test Mode" was in the list. It
                                // writes 0x00 to TEST_MODE_SW, dims the main page, frame and
                                // breadcrumb, and shows the elapsed popup. A raw value of 1200 or
                                // more with no existing entry sends nothing.
                                if (timer == "Test Mode" && t >= 1200)
                                {
                                     ECPFrameService testMode = ECPFrameService.GenerateWriteMessage(HPCConfigCode.TEST_MODE_SW, new byte[] { 0x00 }, 500, 1);
                                    ConnectionHandler.Instance.SendMessage(testMode);
                                    ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 0.3;
                                    ServiceLocator.Current.GetInstance<ConnectionHandler>().FrameOpacity = 0.3;
                                    ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 0.3;
                                    TimeElapsedPopUp();
                                }
                                return;
                            }
                        }
                    }
                }
                else
                {
                    if (t > 0 && t < timerDefaultValue)
                    {
                        foreach (var hpcTimer in Timers)
                        {
                            if (hpcTimer.TimerName == timer)
                            {
                                hpcTimer.TimerValue = t.ToString();
                                return;
                            }
                        }
                        Timers.Add(SetHPCtimer(timer, t.ToString(), isTimerCountDown, timerDefaultValue));
                    }
                    else if (t <= 0 || t >= timerDefaultValue)
                    {
                        foreach (var hpcTimer in Timers)
                        {
                            if (hpcTimer.TimerName == timer)
                            {
                                Timers.Remove(hpcTimer);
                                return;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Finds the last open window of type ProgressPopUp, UserGuide or LegalInformationPopup and
        /// sets its view model's WindowOpacity to 0.8 before the message shows. The restore branch
        /// runs only when CustomMessageBox returns MessageBoxResult.None. It resets the test-mode
        /// buttons and restores either the found popup's opacity or the main page, frame and
        /// breadcrumb.
        /// </summary>
        private void TimeElapsedPopUp()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                Window popup = null;
                foreach (Window window in Application.Current.Windows)
                {
                    if ((window.GetType().Name == "ProgressPopUp") || (window.GetType().Name == "UserGuide") || (window.GetType().Name == "LegalInformationPopup"))
                    {
                        switch (window.GetType().Name)
                        {
                            case "ProgressPopUp":
                                ServiceLocator.Current.GetInstance<UnitInformationViewModel>().WindowOpacity = 0.8;
                                break;

                            case "UserGuide":
                                ServiceLocator.Current.GetInstance<UserGuideViewModel>().WindowOpacity = 0.8;
                                break;

                            case "LegalInformationPopup":
                                ServiceLocator.Current.GetInstance<SplashScreenViewModel>().WindowOpacity = 0.8;
                                break;
                            default:
                                break;
                        }
                        popup = window;
                    }
                }
                MessageBoxResult result = CustomMessageBox.Show("Test mode", "Test Mode Timer Has Been Elapsed", MessageBoxButton.OK, 150, 20);

                if (result == MessageBoxResult.None)
                {
                    IsVisibleBoxOff = Visibility.Visible;
                    IsVisibleBoxOn = Visibility.Collapsed;
                    Instance.TestMode = false;

                    if (popup != null)
                    {

                        switch (popup.GetType().Name)
                        {
                            case "ProgressPopUp":
                                ServiceLocator.Current.GetInstance<UnitInformationViewModel>().WindowOpacity = 1;
                                break;

                            case "UserGuide":
                                ServiceLocator.Current.GetInstance<UserGuideViewModel>().WindowOpacity = 1;
                                break;

                            case "LegalInformationPopup":
                                ServiceLocator.Current.GetInstance<SplashScreenViewModel>().WindowOpacity = 1;
                                break;
                            default:
                                break;
                        }
                        popup.Opacity = 1;
                    }
                    else
                    {
                        ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1;
                        ServiceLocator.Current.GetInstance<ConnectionHandler>().FrameOpacity = 1;
                        ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1;

                    }

                }
            });
        }

        /// <summary>
        /// Maps a timer key to its display name and description. Any key without a case gets "No
        /// Information Available" and an empty description.
        /// </summary>
        public HPCTimer SetHPCtimer(string timer, string timerValue, bool isTimerCountDown, int timerDefaultValue)
        {
            switch (timer)
            {
                case "Anti-short Cycle (ASC)":
                    NameTimer = "Anti-short Cycle ";
                    DescriptionTimer = "Delay to protect compressor from short cycling.";
                    break;
                case "Random Start":
                    NameTimer = "Random Start ";
                    DescriptionTimer = "Delay to protect the power supply from inrush of current when starting up after a power failure.";
                    break;
                case "Loop Pump to Compressor Delay":
                    NameTimer = "Loop Pump to Compressor Delay ";
                    DescriptionTimer = "Timer to allow adequate water flow before com-pressor energizes";
                    break;
                case "Low Pressure":
                    NameTimer = "Low Pressure ";
                    DescriptionTimer = "Timer to allow low pressure fault to recover.";
                    break;
                case "FZC Trip":
                    NameTimer = "FZC Trip";
                    DescriptionTimer = "Timer to allow freeze coaxial fault to recover.";
                    break;
                case "Staging":
                    NameTimer = "Staging ";
                    DescriptionTimer = "All peripherals are enabled with sufficient delay to avoid any power surge.  ";
                    break;
                case "FZE Trip":
                    NameTimer = "FZE Trip";
                    DescriptionTimer = "Timer to allow freeze evaporator fault to recover.";
                    break;
                case "Low Loop Water Protection":
                    NameTimer = "Low Loop Water Protection";
                    DescriptionTimer = "Delay to allow the loop to warm up to envelope operational temperatures.";
                    break;
                case "Test Mode":
                    NameTimer = "Test Mode";
                    DescriptionTimer = "Timer before Test Mode expires.";
                    break;
                case "Compressor Stage 1 (CS1)":
                    NameTimer = "Compressor Stage 1 (CS1)";
                    DescriptionTimer = "Run time of stage 1 compressor.";
                    break;
                case "Compressor Stage 2 (CS2)":
                    NameTimer = "Compressor Stage 2 (CS2)";
                    DescriptionTimer = "Run time of stage 2 compressor.";
                    break;
                case "LWT High Limit":
                    NameTimer = "LWT High Limit";
                    DescriptionTimer = "Timer to set LWT High Limit fault once it has crossed its threshold limit. ";
                    break;
                case "HRP Pump Sample":
                    NameTimer = "HRP Pump Sample";
                    DescriptionTimer = "Delay between hot water sampling. ";
                    break;
                case "EWT High Limit":
                    NameTimer = "EWT High Limit";
                    DescriptionTimer = "Timer to set EWT High Limit fault once it has crossed its threshold limit. ";
                    break;
                default:
                    NameTimer = "No Information Available";
                    DescriptionTimer = "";
                    break;
            }
            return new HPCTimer(timer, timerValue, isTimerCountDown, timerDefaultValue, NameTimer, DescriptionTimer);
        }

        /// <summary>
        /// Sends the serial, model and PCB requests. The version request is sent only outside demo
        /// mode; demo mode sets a fixed version string instead. Date/time polling then starts. The
        /// return value is the current MonitorTimer flag, not whether any request succeeded.
        /// </summary>
        public bool RetrieveStaticData()
        {
            ConnectionHandler.Instance.SendRequest(HPCConfigCode.SERIAL_NUM, 1000, 3);
            ConnectionHandler.Instance.SendRequest(HPCConfigCode.MODEL_NUM, 1000, 3);
            ConnectionHandler.Instance.SendRequest(HPCConfigCode.PCB_NUM, 1000, 3);
            if (ConnectionHandler.Instance.ConnectStatus == ConnectionStatus.DEMOMODE)
            {
                Instance.VersionNumber = "X.XX_DEMO";
            }
            else
            {
                ConnectionHandler.Instance.SendRequest(HPCConfigCode.SYS_VERSION, 1000, 3);
            }
            SendDateAndTimeRequest();
            return Instance.MonitorTimer;
        }

        /// <summary>
        /// Sends the first date and time requests at once, then asks StartTimer for the 63 s poll,
        /// which it creates only when neither monitor flag is set.
        /// </summary>
        public void SendDateAndTimeRequest()
        {
            try
            {
                Instance.DateAndTimeTimer = true;
                Instance.RetriveSystemDateAndTime();
            }
            catch (Exception)
            {

            }
            Instance.StartTimer();
        }

        /// <summary>
        /// Disposes its own timer once DateAndTimeTimer has been cleared.
        /// </summary>
        private void requestDateAndTimeData(object sender)
        {
            if (!RetriveSystemDateAndTime())
            {
                dateAndTimeTimer.Dispose();
            }
        }

        public void disableDateAndTimeRequest()
        {
            Instance.DateAndTimeTimer = false;
        }

        /// <summary>
        /// While UnitInformationViewModel reports boot mode, no requests are sent but true is still
        /// returned, so the timer keeps ticking and resumes sending when boot mode ends.
        /// </summary>
        public bool RetriveSystemDateAndTime()
        {
            if (!Instance.DateAndTimeTimer)
            {
                return false;
            }
            if (!ServiceLocator.Current.GetInstance<UnitInformationViewModel>().isBootModeSet)
            {
                ConnectionHandler.Instance.SendRequest(HPCConfigCode.SYS_DATE, 1000, 3);
                ConnectionHandler.Instance.SendRequest(HPCConfigCode.SYS_TIME, 1000, 3);
            }

            return Instance.DateAndTimeTimer;
        }

        /// <summary>
        /// Requests both monitor frames on each 1 s tick. Returning the flag tells the timer
        /// callback whether to keep running.
        /// </summary>
        public bool RetrieveMonitorData()
        {
            if (!Instance.MonitorTimer)
            {
                return false;
            }

            ConnectionHandler.Instance.SendRequest(HPCConfigCode.BUNCH_FAST_MONITOR, 1000, 1);
            ConnectionHandler.Instance.SendRequest(HPCConfigCode.BUNCH_TEMPERATURE, 1000, 1);

            return Instance.MonitorTimer;
        }

        public bool RetrieveMonitorDataForGraph()
        {
            if (!Instance.MonitorForDataGraphTimer)
            {

                return false;
            }
            // One SNAPSHOT request per tick; its reply fills the plot, the data table and
            // LiveData.
            ConnectionHandler.Instance.SendRequest(HPCConfigCode.SNAPSHOT, 1000, 3);
            return Instance.MonitorForDataGraphTimer;
        }

        /// <summary>
        /// Sends one read request for the given code; the reply is decoded in ProcessResponse.
        /// </summary>
        public void UpdateData(HPCConfigCode code)
        {
            ConnectionHandler.Instance.SendRequest(code, 1000, 3);
        }

        /// <summary>
        /// Needs at least 27 bytes, and the checks are zero-based. Byte 18 not equal to 'X' marks a
        /// heater, and byte 26 not equal to 'X' marks an HRP circuit. For example, byte 18 'X' and
        /// byte 26 'H' give BASE_HRP, and both 'X' give BASE.
        /// </summary>
        public static HPCModel GetModelFromModelNumber(byte[] modelNumber)
        {
            bool hasHRP = false;
            bool hasHeater = false;
            if (modelNumber == null || modelNumber.Length < 27)
            {
                return HPCModel.NONE;
            }
            hasHeater = modelNumber[18] != Encoding.UTF8.GetBytes("X")[0];
            hasHRP = modelNumber[26] != Encoding.UTF8.GetBytes("X")[0];
            if (hasHRP && hasHeater)
            {
                return HPCModel.BASE_HRP_HEATER;
            }
            else if (hasHRP && !hasHeater)
            {
                return HPCModel.BASE_HRP;
            }
            else if (!hasHRP && hasHeater)
            {
                return HPCModel.BASE_HEATER;
            }
            else
            {
                return HPCModel.BASE;
            }
        }
        #endregion
    }
}
