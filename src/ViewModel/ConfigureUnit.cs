/*
 * Edits a connected unit's configuration and manages saved configuration files. Current holds the
 * values ProcessResponse last decoded from the unit. Desired holds the user's edits, where null
 * text fields and booleans equal to Current mean no edit. Default is a fresh object used for
 * factory reset. UploadToUnit writes each setting where Desired differs from Current, then
 * requests a fresh read whose first reply shows a success strip. Folder and file commands list,
 * view, rename, delete and import saved configurations, and SaveConfig stores Current; three flag
 * setters share one one-shot StripTimer to show and hide the main page's status strip.
 */
using LANVETEC.Common.Constant;
using LANVETEC.Helpers;
using LANVETEC.Interface;
using LANVETEC.Model;
using LANVETEC.Service;
using LANVETEC.Service.FileOperation;
using LANVETEC.View.CustomControls;
using LANVETEC.View.Popups;
using BRIVONOR_Tablet_App.Model;
using GalaSoft.MvvmLight.Messaging;
using CommonServiceLocator;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace LANVETEC.ViewModel
{
    /// <summary>
    /// Folder and file selection members such as FilteredFolders, SelectedFile, ShowEditButton and
    /// ResetEdit are inherited from BaseUnitDataViewModel. Much of the code reaches its own state
    /// through the static Instance. It reaches the main page and the connection handler through
    /// ServiceLocator, and dims all three together while a dialog is open.
    /// </summary>
    public class ConfigureUnit : BaseUnitDataViewModel
    {
        /// <summary>
        /// These hold the results of the three checks behind ValidationConfigUnitSettings. Each
        /// validation recomputes and overwrites them, so they only describe the latest run.
        /// </summary>
        bool IsToggleChanged;
        bool IsValidEntry;
        bool IsSameEntry;
        public const string TAG = "ConfigureUnitVM: ";
        /// <summary>
        /// These are the import dialogs: the folder list, the file list, and the detail view opened
        /// on top of the file list. CloseAllWindows closes them after an import.
        /// </summary>
        private ImportConfigFile _importConfigFileWindow;
        private ImportConfigFolder _importConfigFolderWindow;
        private ImportConfig _importConfigWindow;
        /// <summary>
        /// The public auto-properties with leading underscores back the notifying properties of the
        /// same name. Assigning one directly skips the change notification that the wrapping
        /// property raises.
        /// </summary>
        public System.Windows.Visibility _frezeProtectEntryCelsiusPlaceHolderVisibility { get; private set; }
        public System.Windows.Visibility _frezeProtectEntryPlaceHolderVisibility { get; private set; }
        /// <summary>
        /// This is set only after the user confirms the compressor reset dialog in Delay. While it
        /// is true, every UploadToUnit adds a SYS_COMP_RT_RESET write. The unit's acknowledgement
        /// in ProcessResponse clears it, so later uploads do not send the reset again.
        /// </summary>
        public bool Can_compressor_be_reseted;
        /// <summary>
        /// This is used only to move to the stored-configuration file page after a folder is
        /// opened.
        /// </summary>
        private readonly IModernNavigator _navigator;
        public bool ActivateDemoModeLabel;
        /// <summary>
        /// Every GetValidEntries call rebuilds this list with one entry per valid text box; only
        /// its count is used.
        /// </summary>
        private List<bool> validEntries;


        public System.Windows.Visibility FrezeProtectEntryPlaceHolderVisibility
        {
            get
            {
                return _frezeProtectEntryPlaceHolderVisibility;

            }
            set
            {
                _frezeProtectEntryPlaceHolderVisibility = value;
                RaisePropertyChanged();
            }
        }
        public System.Windows.Visibility FrezeProtectEntryCelsiusPlaceHolderVisibility
        {
            get
            {
                return _frezeProtectEntryCelsiusPlaceHolderVisibility;

            }
            set
            {
                _frezeProtectEntryCelsiusPlaceHolderVisibility = value;
                RaisePropertyChanged();
            }
        }

        public bool _freezeTextIsEmpty { get; private set; } = true;
        public bool FreezeTextIsEmpty
        {
            get { return _freezeTextIsEmpty; }
            set
            {
                _freezeTextIsEmpty = value;
                RaisePropertyChanged();
            }
        }



        public ObservableCollection<NumericTextBox> _entriesList { get; private set; }

        /// <summary>
        /// These are the numeric entry controls that GetValidEntries and GetSameEntries inspect.
        /// ValidationConfigUnitSettings returns without doing anything until this is assigned.
        /// </summary>
        public ObservableCollection<NumericTextBox> EntriesList
        {
            get
            {
                return _entriesList;
            }
            set
            {
                _entriesList = value;
                RaisePropertyChanged();
            }
        }

        public ObservableCollection<CustomTextBox> _entriesListtextBox { get; private set; }

        public ObservableCollection<CustomTextBox> EntriesListTextBox
        {
            get
            {
                return _entriesListtextBox;
            }
            set
            {
                _entriesListtextBox = value;
                RaisePropertyChanged();
            }
        }

        public bool _SaveEnabled { get; set; } = true;
        /// <summary>
        /// This works in a pair with Desired.SaveButtonOpacity. SaveButtonEnabled and a finished
        /// upload set them to 1.0 and true, and a successful SaveConfig sets them to 0.3 and false.
        /// </summary>
        public bool SaveEnabled
        {
            get
            {
                return _SaveEnabled;
            }
            set
            {

                _SaveEnabled = value;
                RaisePropertyChanged("SaveEnabled");
            }
        }

        private CompressorRuntime _compressorRuntime;
        /// <summary>
        /// This stays null until an LRT_REFRIG reply arrives. Delay polls it to decide whether the
        /// reset dialog can show hours and minutes, and ResetCompressorTimeOut sets it back to
        /// null. Assigning it raises no change notification.
        /// </summary>
        public CompressorRuntime compressorRuntime { get { return _compressorRuntime; } set { _compressorRuntime = value;  } }

        /// <summary>
        /// The SYS_COMP_RT_RESET acknowledgement arms this timer for 100000 ms, which is 100 s. It
        /// keeps the System.Timers.Timer default AutoReset of true, so ResetCompressorTimeOut stops
        /// it explicitly on its first tick.
        /// </summary>
        public Timer compressorRunTimeResetTimer { get; private set; }

        public double _opacityConfigureUnit { get; private set; }
        /// <summary>
        /// This is the dimming level of this page. It is 0.3 while a confirmation or dialog is
        /// open, 0.1 under the stacked detail dialog, and 1.0 otherwise. The main page's live
        /// monitor and the breadcrumb are set to the same values at each step.
        /// </summary>
        public double OpacityConfigureUnit
        {
            get
            {
                return _opacityConfigureUnit;
            }
            set
            {
                _opacityConfigureUnit = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The data-config-file and stored-folder opacities start at 1.0 here because the
        /// constructor does not set them. The view and delete flows dim them to 0.3 around their
        /// dialogs.
        /// </summary>
        public double _opacityDataConfigFile { get; private set; } = 1.0;
        public double OpacityDataConfigFile
        {
            get
            {
                return _opacityDataConfigFile;
            }
            set
            {
                _opacityDataConfigFile = value;
                RaisePropertyChanged();
            }
        }
        public double _opacityStoredConfigFolder { get; private set; } = 1.0;

        public double OpacityStoredConfigFolder
        {
            get
            {
                return _opacityStoredConfigFolder;
            }
            set
            {
                _opacityStoredConfigFolder = value;
                RaisePropertyChanged();
            }
        }
        public double _sendToUnitOpacity { get; private set; }

        /// <summary>
        /// The constructor sets this to 1.0, and no other code in this class changes it.
        /// </summary>
        public double SendToUnitOpacity
        {
            get
            {
                return _sendToUnitOpacity;
            }
            set
            {
                _sendToUnitOpacity = value;
                RaisePropertyChanged();
            }
        }
        public bool FreezeProtectionPopupIsOpen { get; set; }

        /// <summary>
        /// Both are assigned once in the constructor and never replaced. Current is updated in
        /// place, mostly by ProcessResponse, and Default serves as the source for Factory_Default.
        /// </summary>
        public ConfigDataTransfer Default { get; }
        public ConfigDataTransfer Current { get; }
        ConfigDataTransfer _desired;
        /// <summary>
        /// Unlike Default and Current, Desired can be replaced as a whole, as SetToFactoryReset
        /// does, so its setter raises a change for bindings. Most code instead edits the existing
        /// object and then calls Notify or RaisePerpertyChangeEvent.
        /// </summary>
        public ConfigDataTransfer Desired
        {
            get { return _desired; }
            set
            {
                _desired = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// This holds the configuration last read from a file by the view or import flows. After
        /// reading, its TimeSpan time fields are filled by parsing the saved time strings.
        /// </summary>
        public ConfigDataTransfer SavedConfiguration { get; private set; }
        /// <summary>
        /// This holds pending write frames keyed by config code. AddUpdateMessage replaces an
        /// earlier frame with the same code, so one upload sends at most one frame per code.
        /// UploadToUnit empties it after sending.
        /// </summary>
        readonly Dictionary<HPCConfigCode, ECPFrameService> updateMessages = new Dictionary<HPCConfigCode, ECPFrameService>();

        /// <summary>
        /// This refers to the most recently constructed view model. The code here reaches Desired,
        /// the timers and the opacities through it as well as through this.
        /// </summary>
        public static ConfigureUnit Instance { get; set; }

        /// <summary>
        /// Each read of these command properties builds a new RelayCommand that casts its parameter
        /// to string. A non-string parameter throws InvalidCastException when the command runs,
        /// while null passes through.
        /// </summary>
        public ICommand NameSortCommand
        {
            get
            {
                return new RelayCommand(obj => NameSorting((string)obj));
            }
        }
        public ICommand DateSortCommand
        {
            get
            {
                return new RelayCommand(obj => DateSorting((string)obj));
            }
        }
        public ICommand SerialSortCommand
        {
            get
            {
                return new RelayCommand(obj => SerialSorting((string)obj));
            }
        }
        public RelayCommand _sortingCommand { get; private set; }
        public RelayCommand SortingCommand
        {
            get
            {
                return _sortingCommand;
            }
            set
            {
                _sortingCommand = value;
            }
        }
        public RelayCommand _activeCommandFile { get; private set; }
        public RelayCommand ActiveCommandFile
        {
            get
            {
                return _activeCommandFile;
            }
            set
            {
                _activeCommandFile = value;
            }
        }
        public RelayCommand _activeCommand { get; private set; }
        public RelayCommand ActiveCommandFolder
        {
            get
            {
                return _activeCommand;
            }
            set
            {
                _activeCommand = value;
            }
        }

        public RelayCommand _StoredConfigFilesCommand { get; private set; }

        public RelayCommand _GenenricCommand { get; private set; }
        public RelayCommand GenenricCommand
        {
            get
            {
                return _GenenricCommand;
            }
            set
            {
                _GenenricCommand = value;
            }
        }
        public RelayCommand _GenenricCommandSave { get; private set; }
        public RelayCommand GenenricCommandSave
        {
            get
            {
                return _GenenricCommandSave;
            }
            set
            {
                _GenenricCommandSave = value;
            }
        }
        public RelayCommand _CancelCommand { get; private set; }
        public RelayCommand CancelCommand
        {
            get
            {
                return _CancelCommand;
            }
            set
            {
                _CancelCommand = value;
            }
        }
        public RelayCommand _ConfigurationSettingsCommand { get; private set; }
        public RelayCommand ConfigurationSettingsCommand
        {
            get
            {
                return _ConfigurationSettingsCommand;
            }
            set
            {
                _ConfigurationSettingsCommand = value;
            }
        }

        /// <summary>
        /// The parameter selects the import step. "importfolders" opens the folder list,
        /// "importfiles" opens the files of the one checked folder, "viewconfig" shows the details
        /// of the one checked file, and "importconfig" copies that file into Desired.
        /// </summary>
        public ICommand ImportConfigCommand
        {
            get
            {
                return new RelayCommand(obj => ImportConfigCommandExecute((string)obj));
            }
        }
        public RelayCommand _SendToUnitCommand { get; private set; }
        public RelayCommand SendToUnitCommand
        {
            get
            {
                return _SendToUnitCommand;
            }
            set
            {
                _SendToUnitCommand = value;
            }
        }

        public RelayCommand _SaveConfigCommand { get; private set; }

        public RelayCommand SaveConfigCommand
        {
            get
            {
                return _SaveConfigCommand;
            }
            set
            {
                _SaveConfigCommand = value;
            }
        }
        /// <summary>
        /// ViewDetailsCommand, SaveCommand, CancelClose and DeleteCommand take "folder" or "file";
        /// any other parameter does nothing.
        /// </summary>
        public ICommand ViewDetailsCommand
        {
            get
            {
                return new RelayCommand(obj => ViewDetailCommandExecute((string)obj));
            }
        }
        public ICommand SaveCommand
        {
            get
            {
                return new RelayCommand(obj => SaveCommandExecute((string)obj));
            }
        }
        public ICommand CancelClose
        {
            get
            {
                return new RelayCommand(obj => CancelCommandExecute((string)obj));
            }
        }
        public ICommand DeleteCommand
        {
            get
            {
                return new RelayCommand(obj => DeleteCommandExecute((string)obj));
            }
        }


        public string _SaveDescription { get; private set; }
        /// <summary>
        /// Besides raising its own change, the setter copies the text to the main page's
        /// StripDescription, which is where the status strip displays it.
        /// </summary>
        public string SaveDescription
        {
            get { return _SaveDescription; }

            set
            {
                _SaveDescription = value;
                RaisePropertyChanged("SaveDescription");
                ServiceLocator.Current.GetInstance<MainPageViewModel>().StripDescription = SaveDescription;
            }
        }
        public bool _UpdateState { get; private set; } 
        private Timer StripTimer;
        /// <summary>
        /// Setting this to true shows the sent-to-unit message and starts a 30 s strip; setting it
        /// to false hides the strip and clears the text. The setter raises no change for
        /// UpdateState itself, so callers such as UpdateStateCollapse raise it by hand.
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
                // StripTimer's Elapsed handlers set these flags on a thread-pool thread. The strip
                // and description changes are therefore marshalled to the UI thread with a
                // synchronous Invoke.
                Application.Current.Dispatcher.Invoke(() =>
                {

                    if (UpdateState)
                    {
                        SaveDescription = "New settings have been successfully sent to your unit. Click \"Save\" to save these settings to your PC for later use. ";
                        ServiceLocator.Current.GetInstance<MainPageViewModel>().ShowStrip = Visibility.Visible;
                        // Setting Enabled to true on the one-shot timer restarts the count, so the
                        // strip stays for 30000 ms from the latest call.
                        StripTimer.Interval = 30000;
                        StripTimer.Enabled = true;
                        // Removing the handler before adding it keeps a single subscription,
                        // however often the strip is shown. Handlers added by the other strips
                        // stay attached, so one expiry runs every handler subscribed so far.
                        StripTimer.Elapsed -= Time_Elapsed_Save;
                        StripTimer.Elapsed += Time_Elapsed_Save;
                        // UpdateStateSave keeps the strip visible. Its false value, set later by
                        // Time_Elapsed_Save, clears the description and collapses the strip.
                        UpdateStateSave = true;
                    }
                    else
                    {
                        ServiceLocator.Current.GetInstance<MainPageViewModel>().ShowStrip = Visibility.Collapsed;
                        SaveDescription = string.Empty;
                    }
                });
            }
        }

        public bool _updateStateImportConfig { get; private set; }
        /// <summary>
        /// This works like UpdateState but for an imported file. Time_Elapsed_AfterImport is the
        /// handler that later sets it back to false.
        /// </summary>
        public bool UpdateStateImportConfig
        {
            get
            {
                return _updateStateImportConfig;
            }
            set
            {
                _updateStateImportConfig = value;
                Application.Current.Dispatcher.Invoke(() =>
                {

                    if (UpdateStateImportConfig)
                    {
                        // This reads SelectedFolder and SelectedFile, so both must be set when the
                        // flag becomes true. If either is null, the exception propagates out of
                        // Invoke to the caller.
                        SaveDescription = "Imported from path:Unit Data mangement > Stored  Data Configuration > " + SelectedFolder.FolderName + " > " + SelectedFile.FileName;
                        ServiceLocator.Current.GetInstance<MainPageViewModel>().ShowStrip = Visibility.Visible;
                        StripTimer.Interval = 30000;
                        StripTimer.Enabled = true;
                        StripTimer.Elapsed -= Time_Elapsed_AfterImport;
                        StripTimer.Elapsed += Time_Elapsed_AfterImport;
                        UpdateStateSave = true;
                    }
                    else
                    {
                        ServiceLocator.Current.GetInstance<MainPageViewModel>().ShowStrip = Visibility.Collapsed;
                        SaveDescription = string.Empty;
                    }
                });
            }
        }

        public bool _UpdateStateSave { get; private set; }
        /// <summary>
        /// Setting this to true only makes the strip visible and keeps whatever description was set
        /// before. Setting it to false clears the description and collapses the strip. Any
        /// exception from the dispatch is caught and ignored, and like the other flags this setter
        /// does not raise its own change.
        /// </summary>
        public bool UpdateStateSave
        {
            get
            {
                return _UpdateStateSave;
            }
            set
            {
                _UpdateStateSave = value;
                try
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {

                        if (UpdateStateSave)
                        {
                            ServiceLocator.Current.GetInstance<MainPageViewModel>().ShowStrip = Visibility.Visible;
                        }
                        else
                        {
                            SaveDescription = string.Empty;
                            ServiceLocator.Current.GetInstance<MainPageViewModel>().ShowStrip = Visibility.Collapsed;
                        }
                    });
                }
                catch (System.Exception)
                {
                }
            }
        }

        /// <summary>
        /// The order of steps matters. Instance must be assigned before the timers are created
        /// through it. Default, Current and Desired must exist before ResetUpdatedTimeChanges and
        /// ResetUpdatedParameters read Current and write Desired.
        /// </summary>
        public ConfigureUnit(IModernNavigator navigator)
        {
            _navigator = navigator;
            Instance = this;
            // At this point Instance is this object, so these timers belong to the new view model.
            Instance.StripTimer = new Timer();
            // Each strip is hidden once; Enabled = true starts the count again for the next one.
            Instance.StripTimer.AutoReset = false;
            // This timer clears the compressor reset flags some time after the unit acknowledges a
            // reset.
            Instance.compressorRunTimeResetTimer = new Timer();
            SendToUnitOpacity = 1.0;
            OpacityConfigureUnit = 1.0;
            ConfigurationSettingsCommand = new RelayCommand(new Action<object>(ExecuteConfigurationCommand));
            SendToUnitCommand = new RelayCommand(new Action<object>(SendToUnit));
            SaveConfigCommand = new RelayCommand(new Action<object>(SaveConfig));
            GenenricCommand = new RelayCommand(new Action<object>(GenenricCommandHandling));
            GenenricCommandSave = new RelayCommand(new Action<object>(GenenricCommandHandlingSave));
            CancelCommand = new RelayCommand(new Action<object>(ResetUpdatedParameters));
            // Each LoadDefaultConfig call returns a new object, so the three never refer to the
            // same instance.
            Default = LoadDefaultConfig();
            Current = LoadDefaultConfig();
            Desired = LoadDefaultConfig();
            // Desired starts with no pending edits. Its date and time are copied from Current, its
            // text fields are null, and its switches equal Current's.
            ResetUpdatedTimeChanges();
            ResetUpdatedParameters(null);
            configDateInprogress = false;
            ActiveCommandFolder = new RelayCommand(new Action<object>(WindowActivatedFolder));
            ActiveCommandFile = new RelayCommand(new Action<object>(WindowActivatedFile));

        }

        /// <summary>
        /// When the file list window is activated, this re-checks every file whose name equals
        /// SelectedFile's name and raises the view opacity. Other files keep their current
        /// IsChecked state.
        /// </summary>
        void WindowActivatedFile(object obj)
        {
            if (FilteredFiles == null) return;
            foreach (var item in FilteredFiles)
            {
                if (SelectedFile != null && SelectedFile.FileName == item.FileName)
                {
                    item.IsChecked = true;
                    ViewConfigurationFileOpacity = UIConstants.MaxOpacity;
                }
            }
        }

        /// <summary>
        /// This unchecks every folder, then checks the ones whose name equals SelectedFolder's
        /// name. With no selection, no folder stays checked.
        /// </summary>
        void WindowActivatedFolder(object obj)
        {
            if (FilteredFolders == null) return;
            foreach (var item in FilteredFolders)
            {
                item.IsChecked = false;
                if (SelectedFolder != null && SelectedFolder.FolderName == item.FolderName)
                {
                    item.IsChecked = true;
                    ViewConfigurationFolderOpacity = UIConstants.MaxOpacity;
                }
            }
        }





        /// <summary>
        /// This re-enables Save. Any exception, such as from a missing Instance or Desired, is
        /// swallowed.
        /// </summary>
        public void SaveButtonEnabled()
        {
            try
            {
                ConfigureUnit.Instance.Desired.SaveButtonOpacity = 1.0;
                SaveEnabled = true;
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// This runs on a timer thread when the import strip expires; the setter moves the work to
        /// the UI thread.
        /// </summary>
        private void Time_Elapsed_AfterImport(object sender, ElapsedEventArgs e)
        {
            UpdateStateImportConfig = false;

        }

        public object ConfigClearEntryCommand
        {
            get
            {
                return new RelayCommand(obj => ConfigClearEntryMethod(obj));
            }
        }

        /// <summary>
        /// This clears the text of the control passed in and clears the matching setting in Desired
        /// in both units, so UploadToUnit treats that setting as unedited.
        /// </summary>
        void ConfigClearEntryMethod(object obj)
        {
            try
            {
                if (obj is NumericTextBox) ((NumericTextBox)obj).Text = string.Empty;
                if (obj is TextBox) ((TextBox)obj).Text = string.Empty;

                // The name checks cast to NumericTextBox. For any other control the cast throws
                // InvalidCastException, and the catch ends the method after the text is cleared.
                // Celsius and Fahrenheit are cleared together, so a later unit switch has no value
                // to convert back.
                if ((((NumericTextBox)obj).Name == "HeatRecoveryEntryCelsius") || (((NumericTextBox)obj).Name == "HeatRecoveryEntry"))
                {
                    Desired.HRPackageSetPointCelcius = null;
                    Desired.HRPackageSetPoint = null;
                }
                if ((((NumericTextBox)obj).Name == "FrezeProtectEntryCelsius") || (((NumericTextBox)obj).Name == "FrezeProtectEntry"))
                {
                    Desired.FreezeProtectionCelcius = null;
                    Desired.FreezeProtection = null;
                }
                if ((((NumericTextBox)obj).Name == "LowLoopEntryCelsius") || (((NumericTextBox)obj).Name == "LowLoopEntry"))
                {
                    Desired.LowLoopSetPointCelcius = null;
                    Desired.LowLoopSetPoint = null;
                }
                // All six notifications are raised, whichever field was cleared.
                Desired.Notify("FreezeProtectionCelcius");
                Desired.Notify("HRPackageSetPointCelcius");
                Desired.Notify("LowLoopSetPointCelcius");
                Desired.Notify("FreezeProtection");
                Desired.Notify("HRPackageSetPoint");
                Desired.Notify("LowLoopSetPoint");
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// UploadToUnit sets this to true at its end. ProcessResponse clears it on the next read
        /// reply of any config code and then shows the sent-to-unit strip.
        /// </summary>
        public bool configDateInprogress;


        /// <summary>
        /// Every category runs inside one try block, so a failed file read or a dialog error ends
        /// the command silently. Both list views are dimmed to MinOpacity first.
        /// WindowActivatedFolder and WindowActivatedFile raise them again when a list window is
        /// activated.
        /// </summary>
        private async void ImportConfigCommandExecute(string category)
        {
			try
			{ 
                ViewConfigurationFolderOpacity = UIConstants.MinOpacity;
                ViewConfigurationFileOpacity = UIConstants.MinOpacity;
                switch (category)
                {
                    case "importfolders":
                        {
                            // LoadData is async void and is not awaited, so the folder dialog can
                            // open before the list is filled. ShowDialog pumps messages, so the
                            // list still updates while the dialog is open.
                            LoadData();
                            Application.Current.Dispatcher.Invoke(() =>
                           {
                               _importConfigFolderWindow = new ImportConfigFolder();
                               _importConfigFolderWindow.Owner = Application.Current.MainWindow;
                               OpacityConfigureUnit = 0.30;
                               ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 0.30;
                               ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 0.3;
                               _importConfigFolderWindow.ShowDialog();
                           });
                            break;
                        }
                    case "importfiles":
                        {
                            // This step requires exactly one checked folder, and the files shown
                            // are those of SelectedFolder.
                            if (FilteredFolders != null)
                                if (FilteredFolders.Where(c => c.IsChecked).Count() == 1)
                                {
                                    List<BRIVONORFile> files = await FileHandlingService.GetConfigurationFiles(SelectedFolder);
                                    if (files != null)
                                    {
                                        Files = new ObservableCollection<BRIVONORFile>(files);
                                        FilteredFiles = Files;
                                    }
                                   
                                    Application.Current.Dispatcher.Invoke(() =>
                                    {
                                        _importConfigFileWindow = new ImportConfigFile();
                                        _importConfigFileWindow.Owner = Application.Current.MainWindow;
                                        OpacityConfigureUnit = 0.30;
                                        ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 0.30;
                                        _importConfigFileWindow.ShowDialog();
                                    });
                                }
                            break;
                        }
                    case "viewconfig":
                        {
                            try
                            {
                                if (FilteredFiles != null)
                                {
                                    if (FilteredFiles.Where(c => c.IsChecked).Count() == 1)
                                    {
                                        // With exactly one file checked, SelectedFile leaves
                                        // rename mode before its saved configuration is read.
                                        SelectedFile.IsEditing = false;
                                        SelectedFile.EditFileName = string.Empty;
                                        ConfigDataTransfer Configuration = await FileHandlingService.ReadConfigurationDataFromFile(SelectedFile);
                                        TimeSpan time;

                                        SavedConfiguration = Configuration;
                                        // When TryParse fails, time stays at TimeSpan.Zero, so an
                                        // unreadable saved time shows as 00:00 instead of
                                        // throwing.
                                        TimeSpan.TryParse(SavedConfiguration.SystemTimeStr, out time);
                                        SavedConfiguration.SystemTime = time;

                                        TimeSpan.TryParse(SavedConfiguration.SystemTime24hrFormatStr, out time);
                                        SavedConfiguration.SystemTime24hrFormat = time;

                                        GetSavedConfigurationTimestamp(SavedConfiguration);

                                        Application.Current.Dispatcher.Invoke(() =>
                                        {
                                            _importConfigWindow = new ImportConfig();
                                            // The detail window is owned by the file list window,
                                            // which stays open underneath it, and the page is
                                            // dimmed further, to 0.1.
                                            _importConfigWindow.Owner = _importConfigFileWindow;
                                            OpacityConfigureUnit = 0.1;
                                            ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 0.1;
                                            ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 0.1;
                                            _importConfigWindow.ShowDialog();
                                        });
                                    }
                                }

                                break;
                            }
                            catch (Exception)
                            {
                                break;
                            }
                        }

                    case "importconfig":
                        {
                            if (FilteredFiles != null)
                                if (FilteredFiles.Where(c => c.IsChecked).Count() == 1 && SelectedFile != null)
                                {
                                    ConfigDataTransfer Configuration = await FileHandlingService.ReadConfigurationDataFromFile(SelectedFile);

                                    TimeSpan time;

                                    SavedConfiguration = Configuration;
                                    TimeSpan.TryParse(SavedConfiguration.SystemTimeStr, out time);
                                    SavedConfiguration.SystemTime = time;

                                    // The file's reset request survives only when Desired has not
                                    // already requested one. Saved true with Desired false gives
                                    // true, saved true with Desired true gives false, and saved
                                    // false gives false.
                                    if (SavedConfiguration.ResetCompressorRuntime && Desired.ResetCompressorRuntime == true)
                                    {
                                        SavedConfiguration.ResetCompressorRuntime = false;
                                    }
                                    else if (SavedConfiguration.ResetCompressorRuntime && Desired.ResetCompressorRuntime == false)
                                    {
                                        SavedConfiguration.ResetCompressorRuntime = true;
                                    }
                                    else
                                    {
                                        SavedConfiguration.ResetCompressorRuntime = false;
                                    }

                                    // The file is copied into the existing Desired object, so
                                    // bindings keep their source. When the file's TemperatureUnit
                                    // is true, which ProcessResponse treats as Celsius, the file's
                                    // FreezeProtection, HRPackageSetPoint and LowLoopSetPoint
                                    // values are copied unconverted into the Celsius fields.
                                    // UploadToUnit reads those fields in Celsius mode.
                                    Desired.CopyValues(SavedConfiguration);
                                    if (SavedConfiguration.TemperatureUnit)
                                    {
                                        Desired.FreezeProtectionCelcius = SavedConfiguration.FreezeProtection;
                                        Desired.HRPackageSetPointCelcius = SavedConfiguration.HRPackageSetPoint;
                                        Desired.LowLoopSetPointCelcius = SavedConfiguration.LowLoopSetPoint;
                                    }

                                    OpacityConfigureUnit = 1.0;
                                    ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1;
                                    ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1;
                                    // The dialogs close first, then the imported-from strip
                                    // appears for 30 s.
                                    CloseAllWindows();
                                    UpdateStateImportConfig = true;
                                }

                            break;
                        }
                }
			}
			catch (Exception)
			{
			}
        }

        /// <summary>
        /// The folder and file windows are closed without null checks, so both must have been
        /// created before this is called, or it throws NullReferenceException.
        /// </summary>
        public void CloseAllWindows()
        {
            _importConfigFileWindow.Close();
            _importConfigFolderWindow.Close();
            if (_importConfigWindow != null) _importConfigWindow.Close();
        }

        /// <summary>
        /// This opens the file list of a checked folder or the details of a checked file. Both
        /// cases need exactly one checked entry.
        /// </summary>
        private async void ViewDetailCommandExecute(string category)
        {
            switch (category)
            {
                case "folder":
                    {
                        ResetEdit("file");
                        if (FilteredFolders == null) return;
                        if (FilteredFolders != null)
                            if (FilteredFolders.Where(c => c.IsChecked).Count() == 1)
                            {
                                List<BRIVONORFile> files;
                                SelectedFolder.IsEditing = false;
                                SelectedFolder.EditFolderName = string.Empty;
                                files = await FileHandlingService.GetConfigurationFiles(SelectedFolder);
                                if (files != null)
                                {
                                    Files = new ObservableCollection<BRIVONORFile>(files);
                                    FilteredFiles = Files;
                                }
                                else
                                {
                                    // When no file list comes back, both lists are cleared before
                                    // navigating.
                                    FilteredFiles = null;
                                    FilteredFolders = null;
                                }
                                // This moves to the file page. The edit button is shown through
                                // the ConfigureUnit instance registered with ServiceLocator.
                                _navigator.NavigateTo("Stored Data Configuration File");
                                ServiceLocator.Current.GetInstance<ConfigureUnit>().ShowEditButton = true;
                            }
                        break;
                    }
                case "file":
                    {
                        try
                        {
                            if (FilteredFiles != null)
                            {
                                if (FilteredFiles.Where(c => c.IsChecked).Count() == 1)
                                {
                                    // The file leaves rename mode before it is read.
                                    // SavedConfiguration and its timestamp are then filled the
                                    // same way as in the viewconfig import step.
                                    SelectedFile.IsEditing = false;
                                    ServiceLocator.Current.GetInstance<ConfigureUnit>().ShowEditButton = true;

                                    ShowFileEditButton = false;
                                    SelectedFile.EditFileName = string.Empty;
                                    ResetEdit("file");
                                    ConfigDataTransfer Configuration = await FileHandlingService.ReadConfigurationDataFromFile(SelectedFile);
                                    TimeSpan time;
                                    SavedConfiguration = Configuration;
                                    TimeSpan.TryParse(SavedConfiguration.SystemTimeStr, out time);
                                    SavedConfiguration.SystemTime = time;
                                    TimeSpan.TryParse(SavedConfiguration.SystemTime24hrFormatStr, out time);
                                    SavedConfiguration.SystemTime24hrFormat = time;
                                    GetSavedConfigurationTimestamp(SavedConfiguration);

                                    Application.Current.Dispatcher.Invoke(() =>
                                   {

                                       OpacityDataConfigFile = 0.3;
                                       ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 0.30;
                                       ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 0.3;
                                       // This local variable hides the _importConfigWindow field,
                                       // so CloseAllWindows does not close the popup opened here.
                                       StoredConfigPopup _importConfigWindow;

                                       _importConfigWindow = new StoredConfigPopup();
                                       _importConfigWindow.Owner = Application.Current.MainWindow;

                                       _importConfigWindow.ShowDialog();
                                   });
                                }
                            }
                            break;
                        }
                        catch (Exception)
                        {
                            break;
                        }
                    }
            }
        }

        /// <summary>
        /// This renames the selected folder or file when the edited name is valid and differs from
        /// the current one, then reloads the list and resets the selection state.
        /// </summary>
        private async void SaveCommandExecute(string category)
        {
            switch (category)
            {
                case "folder":
                    {
                        if (FilteredFolders == null) return;
                        // The edited name must be non-empty and made only of characters in the
                        // class. The match has a 250 ms timeout and throws
                        // RegexMatchTimeoutException if that is exceeded. An invalid name is
                        // ignored without any message.
                        if (SelectedFolder != null && !string.IsNullOrEmpty(SelectedFolder.EditFolderName) && Regex.IsMatch(SelectedFolder.EditFolderName, "^[A-Za-z0-9-@()#$%^&* _]+$", RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250)))
                        {
                            // An unchanged name skips the rename and leaves the edit state as it
                            // is.
                            if (SelectedFolder.FolderName != SelectedFolder.EditFolderName)
                            {
                                await FileHandlingService.RenameFolder(SelectedFolder);
                                List<BRIVONORFolder> folders = await FileHandlingService.GetAllFolders(null);
                                if (folders != null)
                                {
                                    // Folder lists always pass through FilterLiveAndDemoFolders,
                                    // while file lists are used as returned.
                                    Folders = new ObservableCollection<BRIVONORFolder>(FilterLiveAndDemoFolders(folders));
                                    FilteredFolders = Folders;
                                }
                                ResetProperties();
                            }
                        }

                        break;
                    }
                case "file":
                    {
                        if (FilteredFiles != null)
                        {
                            if (SelectedFile != null && !string.IsNullOrEmpty(SelectedFile.EditFileName) && Regex.IsMatch(SelectedFile.EditFileName, "^[A-Za-z0-9-@()#$%^&* _]+$", RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250)))
                                if (SelectedFile.FileName != SelectedFile.EditFileName)
                                {
                                    await FileHandlingService.RenameFile(SelectedFile);
                                    List<BRIVONORFile> files = await FileHandlingService.GetConfigurationFiles(SelectedFolder);
                                    if (files != null)
                                    {
                                        Files = new ObservableCollection<BRIVONORFile>(files);
                                        FilteredFiles = Files;
                                    }
                                    ResetProperties();
                                }
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// This empties the rename box, so the selected folder or file must not be null.
        /// </summary>
        public void ClearEditText(string category)
        {
            switch (category)
            {
                case "folder":
                    {
                        SelectedFolder.EditFolderName = string.Empty;
                        break;
                    }
                case "file":
                    {
                        SelectedFile.EditFileName = string.Empty;
                        break;
                    }
            }
        }

        /// <summary>
        /// This abandons the rename through ResetEdit without changing the stored name.
        /// </summary>
        public void CancelCommandExecute(string category)
        {
            switch (category)
            {
                case "folder":
                    {
                        ResetEdit("folder");
                        break;
                    }
                case "file":
                    {
                        ResetEdit("file");
                        break;
                    }
            }

        }

        /// <summary>
        /// After a Yes/No confirmation, this deletes every checked folder or file, not just one,
        /// and then reloads the list.
        /// </summary>
        private async void DeleteCommandExecute(string category)
        {
            switch (category)
            {
                case "folder":
                    {
                        if (FilteredFolders == null) return;
                        if (FilteredFolders != null && FilteredFolders.Any(r => r.IsChecked))
                        {
                            OpacityStoredConfigFolder=0.3;
                            ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 0.30;
                            ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 0.3;

                            // The checked set is captured before the dialog opens, and that set is
                            // what gets deleted.
                            List<BRIVONORFolder> foldersToDelete = FilteredFolders.Where(c => c.IsChecked).ToList();
                            if (CustomMessageBox.Show("If you delete the folder(s), both the snapshot and configuration file(s) inside the folder will also be deleted.Do you want to continue?", "", MessageBoxButton.YesNo,200,16) == MessageBoxResult.Yes)
                            {
                                if (foldersToDelete != null)
                                    await FileHandlingService.DeleteListofFolders(foldersToDelete);
                                // A null reload means no folders were found, which empties both
                                // the backing list and the filtered list.
                                List<BRIVONORFolder> folders = await FileHandlingService.GetAllFolders(null);
                                if (folders != null)
                                {
                                    Folders = new ObservableCollection<BRIVONORFolder>(FilterLiveAndDemoFolders(folders));
                                    FilteredFolders = Folders;
                                }
                                else
                                {
                                    Folders = null;
                                    FilteredFolders = Folders;
                                }
                                ResetProperties();
                            }
                            // The opacities are restored whatever the answer was.
                            OpacityStoredConfigFolder = 1.0;
                            ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1;
                            ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1;
                        }
                        break;
                    }
                case "file":
                    {
                        if (FilteredFiles != null)
                        {
                            if (FilteredFiles.Any(r => r.IsChecked)) 
                            {
                                OpacityDataConfigFile = 0.3;
                                ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 0.30;
                                ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 0.3;
                                List<BRIVONORFile> filesToDelete = FilteredFiles.Where(c => c.IsChecked).ToList();
                                if (CustomMessageBox.Show("Selected file(s) is going to be deleted.Do you want to continue?", "", MessageBoxButton.YesNo,150,16) == MessageBoxResult.Yes)
                                {
                                    if (filesToDelete != null)
                                        await FileHandlingService.DeleteListofFiles(filesToDelete);
                                    List<BRIVONORFile> files = await FileHandlingService.GetConfigurationFiles(SelectedFolder);
                                    if (files != null)
                                    {
                                        Files = new ObservableCollection<BRIVONORFile>(files);
                                        FilteredFiles = Files;
                                    }
                                    else
                                    {
                                        Files = null;
                                        FilteredFiles = Files;
                                    }
                                    ResetProperties();
                                }
                                OpacityDataConfigFile = 1.0;
                                ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1;
                                ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1;

                            }
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// This clears select-all, the search texts and the button opacities after a list changes.
        /// In demo mode both edit buttons are hidden.
        /// </summary>
        public void ResetProperties()
        {
            SelectAllChecked = false;
            SelectAllFileChecked = false;
            FolderDeleteOpacity = FileViewEditOpacity = FolderViewEditOpacity = FileDeleteOpacity = BaseUnitDataViewModel.OPACITY;
            Enablebutton = Visibility.Hidden;
            FileSearchText = string.Empty;
            FolderSearchText = string.Empty;
            ShowEditButton = ConnectionHandler.Instance.ConnectStatus==ConnectionStatus.DEMOMODE?false:true;
            ShowFileEditButton = ConnectionHandler.Instance.ConnectStatus == ConnectionStatus.DEMOMODE ? false : true;
        }

        /// <summary>
        /// This is async void, so callers cannot await it, and the lists change when the folder
        /// query completes. A null result disables both select-all boxes.
        /// </summary>
        public async void LoadData()
        {
            List<BRIVONORFolder> folders = await FileHandlingService.GetAllFolders(null);
            if (folders != null)
            {
                Folders = new ObservableCollection<BRIVONORFolder>(FilterLiveAndDemoFolders(folders));
                FilteredFolders = Folders;
                SelectAllEnabledFolder = true;
                SelectAllEnabledFile = true;
            }
            else
            {
                Folders = null;
                SelectAllEnabledFolder = false;
                SelectAllEnabledFile = false;
                FilteredFolders = Folders;
            }
        }

        private ConfigDataTransfer LoadDefaultConfig()
        {
            return new ConfigDataTransfer();
        }

        /// <summary>
        /// This replaces the Desired object itself, whereas Factory_Default copies Default into the
        /// existing object.
        /// </summary>
        private void SetToFactoryReset(object obj)
        {
            Desired = LoadDefaultConfig();
        }

        /// <summary>
        /// This compares the connected unit's model number with Desired.ModelNumber. A false result
        /// makes SendToUnit ask the user before writing.
        /// </summary>
        public bool ModelMatch()
        {
            return HPCDataTransfer.Instance.ModelNumber == Desired.ModelNumber;
        }

        /// <summary>
        /// This applies a reply from the unit. Null and error frames are ignored. Read replies are
        /// decoded into Current by config code, and of the non-read replies only the
        /// SYS_COMP_RT_RESET acknowledgement is handled.
        /// </summary>
        public void ProcessResponse(ECPFrameService response)
        {
            if (response == null || response.IsErrorMessage())
                return;

            // Decoding runs synchronously on the UI thread through Invoke, so the bound objects
            // are changed there whatever thread delivered the reply.
            if (response.IsReadMessage())
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    var payload = response.GetPayload();
                    switch (response.ConfigCode)
                    {
                        case HPCConfigCode.MODEL_NUM:
                            {
                                string modelNumber = HPCConverterService.RetrieveString(response);
                                // A return inside this Invoke lambda leaves only the lambda, so
                                // the configDateInprogress check below still runs when the model
                                // number is empty.
                                if (string.IsNullOrEmpty(modelNumber))
                                    return;
                                Current.ModelNumber = modelNumber;
                                Current.Notify("ModelNumber");
                                // Desired.ModelNumber follows the unit, so ModelMatch is true
                                // after a read until something replaces it. Desired.Model_Number
                                // is left alone and keeps the user's entry.
                                Desired.ModelNumber = modelNumber;
                                Desired.Notify("ModelNumber");
                                Current.Model_Number = modelNumber;
                                Current.Notify("Model_Number");
                            }
                            break;
                        case HPCConfigCode.LRT_REFRIG:
                            {
                                // This ends the wait in Delay, which polls this field.
                                compressorRuntime = HPCConverterService.RetrieveCompressorRuntime(payload);
                            }
                            break;

                        case HPCConfigCode.SERIAL_NUM:
                            {
                                string serialNumber = HPCConverterService.RetrieveString(response);
                                if (string.IsNullOrEmpty(serialNumber))
                                    return;
                                Current.SerialNumber = serialNumber;
                                Current.Notify("SerialNumber");
                            }
                            break;
                        case HPCConfigCode.SYS_DATE:
                            {
                                Current.SystemDate = HPCConverterService.RetrieveDate(response);
                                Current.Notify("SystemDate");
                            }
                            break;
                        case HPCConfigCode.SYS_TIME:
                            {
                                // SystemTime24hrFormat keeps the unit's 24-hour time for
                                // comparisons and writes. SystemTimestamp holds the display time
                                // together with its AM/PM flag.
                                Current.SystemTime24hrFormat = HPCConverterService.RetrieveTimein24hrFormat(response);
                                SystemTimestamp = HPCConverterService.RetrieveTime(response);
                                Current.SystemTime = SystemTimestamp.Time;
                                Current.Notify("SystemTime");
                                Current.Notify("SystemTime24hrFormat");
                                if (SystemTimestamp.IsAm)
                                {
                                    // For example, a display time of 02:05 with IsAm false gives
                                    // "Timestamp : ", the date in MM/dd/yyyy form, five spaces,
                                    // then "02:05 PM". RetrieveData requests SYS_DATE before
                                    // SYS_TIME, so when replies arrive in that order the date here
                                    // is the freshly read one.
                                    SytemDateAndTime = "Timestamp : " + Current.SystemDate.ToString("MM/dd/yyyy") + "     " + Current.SystemTime.ToString(@"hh\:mm") + " AM";
                                }
                                else
                                {
                                    SytemDateAndTime = "Timestamp : " + Current.SystemDate.ToString("MM/dd/yyyy") + "     " + Current.SystemTime.ToString(@"hh\:mm") + " PM";

                                }
                                // SytemDateAndTime has a private auto setter without notification,
                                // so its change is raised here.
                                RaisePropertyChanged("SytemDateAndTime");
                                // This realigns Desired's date and time with the unit, which
                                // discards any pending time edit, and then refreshes Desired's
                                // bindings.
                                ResetUpdatedTimeChanges();
                                Desired.RaisePerpertyChangeEvent();
                            }
                            break;
                        case HPCConfigCode.BUNCH_CONFIG:
                            {
                                // BUNCH_CONFIG carries many settings at fixed payload offsets, so
                                // the payload must reach index 57. A shorter payload throws
                                // IndexOutOfRangeException out of Invoke. TemperatureUnit true
                                // marks Celsius and is passed on to ApplicationDataVM.
                                Current.TemperatureUnit = HPCConverterService.RetrieveBool(new byte[1] { payload[22] });
                                ApplicationDataVM.Instance.IsCelsius = Current.TemperatureUnit;
                                // Two-byte values are passed in payload order, such as offsets 0
                                // then 1. The four-byte temperatures below are passed in reverse
                                // order, such as 10, 9, 8, 7.
                                Current.CFMPerTon = HPCConverterService.RetrieveInt(new byte[2] { payload[0], payload[1] }).ToString();
                                Current.FANOnlyCfm = HPCConverterService.RetrieveInt(new byte[1] { payload[2] }).ToString();
                                Current.DehumReduction = HPCConverterService.RetrieveInt(new byte[1] { payload[3] }).ToString();
                                Current.OperationMode = HPCConverterService.RetrieveBool(new byte[1] { payload[4] });
                                Current.DownStaging = HPCConverterService.RetrieveBool(new byte[1] { payload[5] });
                                Current.HRPackage = HPCConverterService.RetrieveBool(new byte[1] { payload[6] });
                                Current.HRPackageSetPoint = HPCConverterService.RetrieveTemperature(new byte[4] { payload[10], payload[9], payload[8], payload[7] }).ToString();
                                Current.HRPSampleRate = HPCConverterService.RetrieveInt(new byte[1] { payload[11] }).ToString();
                                // The byte is multiplied by 5 for display, so a byte of 4 shows as
                                // "20". UploadToUnit divides by 5 when writing it back.
                                Current.EHNum = (HPCConverterService.RetrieveInt(new byte[1] { payload[13] })*5).ToString();
                                Current.EHTimer = HPCConverterService.RetrieveInt(new byte[2] { payload[14], payload[15] });
                                Current.LowLoopWaterProtection = HPCConverterService.RetrieveBool(new byte[1] { payload[16] });
                                Current.LowLoopSetPoint = HPCConverterService.RetrieveTemperature(new byte[4] { payload[20], payload[19], payload[18], payload[17] }).ToString();
                                Current.LockOutNumber = HPCConverterService.RetrieveInt(new byte[1] { payload[21] }).ToString();
                                Current.LockOutReset = HPCConverterService.RetrieveBool(new byte[1] { payload[23] });
                                // Freeze protection is a single byte converted by
                                // RetrieveTemperatureForInt, not the four-byte temperature form
                                // used for the set points.
                                Current.FreezeProtection = HPCConverterService.RetrieveTemperatureForInt(payload[24]).ToString();
                                Current.LoopCompressorDelay = HPCConverterService.RetrieveInt(new byte[2] { payload[28], payload[29] }).ToString();
                                Current.HTGCfmTon = HPCConverterService.RetrieveInt(new byte[2] { payload[55], payload[56] }).ToString();
                                Current.Alarmtype = HPCConverterService.RetrieveBool(new byte[1] { payload[33] });
                                Current.HighEfficiencyMode = HPCConverterService.RetrieveBool(new byte[1] { payload[57] });

                                // These change notifications are raised on Current after decoding.
                                // The list also includes names not assigned above, such as the Str
                                // display properties and EHSize.
                                string[] notifys = { "LowLoopSetPointStr",
                                                     "HTGCfmTon",
                                                     "HRPackageSetPointStr",
                                                     "DehumReduction",
                                                     "FANOnlyCfm",
                                                     "CFMPerTon",  "OperationMode", "OperationModeStr", "DownStaging", "DownStagingStr",
                                                     "HRPackage", "HRPackageStr", "HRPackageSetPoint", "HRPSampleRate", "Alarmtype",  "AlarmtypeStr", "SmartEHeatStagingStr",
                                                     "EHSize", "EHNum", "EHTimer",  "LowLoopWaterProtection","LowLoopWaterProtectionStr", "LowLoopSetPoint",
                                                     "LockOutNumber", "TemperatureUnit",
                                                     "TemperatureUnitStr", "LockOutReset","LockOutResetStr",
                                                     "FreezeProtection",
                                                     "FreezeProtectionStr", "LoopCompressorDelay","HighEfficiencyModeStr", "CompressorRunTimeResetStr"
                                                     };
                                foreach (string notify in notifys)
                                {
                                    Current.Notify(notify);
                                }
                                // Every configuration read discards Desired's pending edits and
                                // realigns its switches, so edits made before a refresh are lost.
                                ResetUpdatedParameters(null);
                                break;
                            }
                    }
                });
                // This runs after the synchronous Invoke, on the caller's thread. Only the first
                // read reply after an upload arrives here with the flag set.
                if (configDateInprogress)
                {
                    configDateInprogress = false;
                    // The UpdateState setter then replaces this 5000 ms interval with 30000 ms and
                    // adds Time_Elapsed_Save. As a result, Time_Elapsed_SendToUnit and
                    // Time_Elapsed_Save both run when the strip expires.
                    StripTimer.Interval = 5000;
                    StripTimer.Elapsed -= Time_Elapsed_SendToUnit;
                    StripTimer.Elapsed += Time_Elapsed_SendToUnit;
                    UpdateState = true;
                    Instance.Desired.SaveButtonOpacity = 1.0;
                    SaveEnabled = true;

                }
            }
            else
            {
                // Non-read replies are handled on the UI thread in the same way.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    var payload = response.GetPayload();
                    switch (response.ConfigCode)
                    {
                        case HPCConfigCode.SYS_COMP_RT_RESET:
                            {
                                // On the reset acknowledgement, Current shows the reset as done,
                                // and Can_compressor_be_reseted is cleared so later uploads stop
                                // sending the reset. The timer then clears the flags after 100 s.
                                Current.ResetCompressorRuntime = true;
                                Current.Notify("CompressorRunTimeResetStr");
                                Can_compressor_be_reseted = false;
                                compressorRunTimeResetTimer.Interval = 100000;
                                compressorRunTimeResetTimer.Enabled = true;
                                // Removing the handler before adding it keeps exactly one
                                // ResetCompressorTimeOut subscription across repeated
                                // acknowledgements.
                                compressorRunTimeResetTimer.Elapsed -= ResetCompressorTimeOut;
                                compressorRunTimeResetTimer.Elapsed += ResetCompressorTimeOut;
                            }
                            break;
                    }
                });
            }
        }

        private void ResetCompressorTimeOut(object sender, ElapsedEventArgs e)
        {
            // Runs on a timer thread, once per acknowledgement, and acts only while the user's
            // reset request is still set in Desired.
            compressorRunTimeResetTimer.Stop();
            if (Desired.ResetCompressorRuntime == true)
            {
                // Dropping the cached run time makes the next reset request wait for a new
                // LRT_REFRIG reply.
                compressorRuntime = null;
                Desired.ResetCompressorRuntime = !Desired.ResetCompressorRuntime;
                Desired.Notify("ResetCompressorRuntime");
                // Desired ends up false either way. Setting Current to false as well makes the
                // pair equal again, so ToggleButtonChnaged no longer counts the reset as a change.
                // These notifications are raised from the timer thread.
                Desired.ResetCompressorRuntime = Current.ResetCompressorRuntime = false;
                Desired.Notify("CompressorRunTimeResetStr");
                Current.Notify("CompressorRunTimeResetStr");

            }
        }

        /// <summary>
        /// This timer-thread handler hides the sent-to-unit strip through the dispatching setter.
        /// </summary>
        private void Time_Elapsed_SendToUnit(object sender, ElapsedEventArgs e)
        {
            UpdateState = false;
        }

        /// <summary>
        /// This hides the strip and raises UpdateState, since that property's setter does not raise
        /// it.
        /// </summary>
        private void UpdateStateCollapse()
        {
            UpdateState = false;
            RaisePropertyChanged("UpdateState");
        }
        /// <summary>
        /// This returns false only when the unit is not connected; otherwise it returns true, even
        /// if an exception stopped it part way. A null text field in Desired counts as unedited,
        /// and a boolean is written whenever it differs from Current.
        /// </summary>
        public bool UploadToUnit()
        {
            try
            {
                if (!ConnectionHandler.Instance.IsConnected)
                {
                    return false;
                }
                // Date and time have no null rule and are compared directly.
                // ResetUpdatedTimeChanges keeps them equal to Current until the user edits them.
                byte[] byteArray = null;

                if (Desired.SystemDate != Current.SystemDate)
                {
                    byteArray = HPCConverterService.GetDateBytes(Desired.SystemDate);
                    AddUpdateMessage(GenerateWriteMessage(HPCConfigCode.SYS_DATE, byteArray));
                }
                if (Desired.SystemTime24hrFormat != Current.SystemTime24hrFormat)
                {
                    byteArray = HPCConverterService.GetTimeBytes(Desired.SystemTime24hrFormat);
                    AddUpdateMessage(GenerateWriteMessage(HPCConfigCode.SYS_TIME, byteArray));
                }
                if (Desired.CFMPerTon != null && Desired.CFMPerTon != Current.CFMPerTon)
                {
                    // Two-byte fields take the low two bytes of the Int32 and send them high byte
                    // first. For example, "400" is 0x0190; on a little-endian host GetBytes gives
                    // 90 01 00 00, so the payload is 01 90. Values above 65535 lose their upper
                    // bytes.
                    byteArray = BitConverter.GetBytes(Convert.ToInt32(Desired.CFMPerTon));
                    AddUpdateMessage(GenerateWriteMessage(HPCConfigCode.CFM_TON, new byte[2] { byteArray[1], byteArray[0] }));
                }
                if (Desired.HTGCfmTon != null && Desired.HTGCfmTon != Current.HTGCfmTon)
                {
                    byteArray = BitConverter.GetBytes(Convert.ToInt32(Desired.HTGCfmTon));
                    AddUpdateMessage(GenerateWriteMessage(HPCConfigCode.HTG_CFM_TON, new byte[2] { byteArray[1], byteArray[0] }));
                }
                if (Desired.FANOnlyCfm != null && Desired.FANOnlyCfm != Current.FANOnlyCfm)
                {
                    // These settings are sent as the full four-byte Int32 from BitConverter, in
                    // host byte order.
                    AddUpdateMessage(GenerateWriteMessage(HPCConfigCode.FAN_REDUCTION, BitConverter.GetBytes(Convert.ToInt32(Desired.FANOnlyCfm))));
                }
                if (Desired.DehumReduction != null && Desired.DehumReduction != Current.DehumReduction)
                {
                    AddUpdateMessage(GenerateWriteMessage(HPCConfigCode.DEHUM_REDUCTION, BitConverter.GetBytes(Convert.ToInt32(Desired.DehumReduction))));
                }
                if (Desired.HRPSampleRate != null && Desired.HRPSampleRate != Current.HRPSampleRate)
                {
                    AddUpdateMessage(GenerateWriteMessage(HPCConfigCode.HRP_SAMPLE_RATE, BitConverter.GetBytes(Convert.ToInt32(Desired.HRPSampleRate))));
                }
                if (Desired.EHNum != null && Desired.EHNum != Current.EHNum)
                {
                    // The value is divided by 5 and cast to a byte without an overflow check. For
                    // example, "20" sends 4, "22" also sends 4, and "1300" gives 260, which wraps
                    // to 4.
                    AddUpdateMessage(GenerateWriteMessage(HPCConfigCode.EH_NUM, new byte[1] { (byte)(Convert.ToInt32(Desired.EHNum)/ 5) }));
                }
                if (Desired.EHTimer != null && Desired.EHTimer != Current.EHTimer)
                {
                    byteArray = BitConverter.GetBytes(Convert.ToInt32(Desired.EHTimer));
                    AddUpdateMessage(GenerateWriteMessage(HPCConfigCode.EH_TIMER, new byte[2] { byteArray[1], byteArray[0] }));
                }
                if (Desired.LockOutNumber != null && Desired.LockOutNumber != Current.LockOutNumber)
                {
                    AddUpdateMessage(GenerateWriteMessage(HPCConfigCode.STK_OUT_NUM, BitConverter.GetBytes(Convert.ToInt32(Desired.LockOutNumber))));
                }

                if (Desired.LoopCompressorDelay != null && Desired.LoopCompressorDelay != Current.LoopCompressorDelay)
                {
                    // LoopCompressorDelay goes through ConvertIntStringToByteArray with the "X4"
                    // format instead of BitConverter.
                    AddUpdateMessage(GenerateWriteMessage(HPCConfigCode.LP_DELAY, HPCConverterService.ConvertIntStringToByteArray(Desired.LoopCompressorDelay.ToString(), "X4")));
                }

                // Each switch is written whenever Desired differs from Current, and
                // BitConverter.GetBytes(bool) yields one byte.
                if (Current.OperationMode != Desired.OperationMode)
                {
                    AddUpdateMessage(GenerateWriteMessage(HPCConfigCode.OPER_MODE, BitConverter.GetBytes(Desired.OperationMode)));
                }
                if (Current.DownStaging != Desired.DownStaging)
                {
                    AddUpdateMessage(GenerateWriteMessage(HPCConfigCode.DOWNSTAGING_SW, BitConverter.GetBytes(Desired.DownStaging)));
                }
                if (Current.HRPackage != Desired.HRPackage)
                {
                    AddUpdateMessage(GenerateWriteMessage(HPCConfigCode.HRP_SW, BitConverter.GetBytes(Desired.HRPackage)));
                }

                if (Current.Alarmtype != Desired.Alarmtype)
                {
                    AddUpdateMessage(GenerateWriteMessage(HPCConfigCode.ALARM_TYPE_SW, BitConverter.GetBytes(Desired.Alarmtype)));
                }
                if (Current.LowLoopWaterProtection != Desired.LowLoopWaterProtection)
                {
                    AddUpdateMessage(GenerateWriteMessage(HPCConfigCode.LWP_SW, BitConverter.GetBytes(Desired.LowLoopWaterProtection)));
                }

                if (Current.TemperatureUnit != Desired.TemperatureUnit)
                {
                    AddUpdateMessage(GenerateWriteMessage(HPCConfigCode.TEMP_UNITS, BitConverter.GetBytes(Desired.TemperatureUnit)));
                }
                if (Current.LockOutReset != Desired.LockOutReset)
                {
                    AddUpdateMessage(GenerateWriteMessage(HPCConfigCode.LOCK_RESET_SW, BitConverter.GetBytes(Desired.LockOutReset)));
                }
                // Desired's TemperatureUnit, not Current's, decides which text fields hold the set
                // points. In Celsius mode the values are converted to Fahrenheit before writing,
                // so the unit receives Fahrenheit in both branches.
                if (Desired.TemperatureUnit)
                {
                    if (!string.IsNullOrEmpty(Desired.FreezeProtectionCelcius))
                    {
                        if (Desired.FreezeProtectionCelcius != null && Current.FreezeProtectionCelcius != Desired.FreezeProtectionCelcius)
                        {
                            // Math.Round uses banker's rounding, so a converted 40.5 becomes 40
                            // and 41.5 becomes 42. Freeze protection is written as a four-byte
                            // Int32, and the two set points below as four-byte floats of the
                            // rounded whole number.
                            AddUpdateMessage(GenerateWriteMessage(HPCConfigCode.FREEZE_PROTECT_SW, BitConverter.GetBytes(Convert.ToInt32(Math.Round(HPCConverterService.CelsiusToFahrenheit(Convert.ToDouble(Desired.FreezeProtectionCelcius))).ToString()))));
                        }
                    }
                    if (Desired.HRPackageSetPointCelcius != null && Desired.HRPackageSetPointCelcius != Current.HRPackageSetPointCelcius)
                    {
                        AddUpdateMessage(GenerateWriteMessage(HPCConfigCode.HRP_SP, BitConverter.GetBytes((float)Convert.ToInt32(Math.Round(HPCConverterService.CelsiusToFahrenheit(Convert.ToDouble(Desired.HRPackageSetPointCelcius))).ToString()))));
                    }

                    if (Desired.LowLoopSetPointCelcius != null && Desired.LowLoopSetPointCelcius != Current.LowLoopSetPointCelcius)
                    {
                        AddUpdateMessage(GenerateWriteMessage(HPCConfigCode.LWP_SP, BitConverter.GetBytes((float)Convert.ToInt32(Math.Round(HPCConverterService.CelsiusToFahrenheit(Convert.ToDouble(Desired.LowLoopSetPointCelcius))).ToString()))));
                    }
                }
                else
                {
                    // A Fahrenheit text converted from a Celsius edit may hold a fraction, so it
                    // is rounded to a whole degree the same way.
                    if (Desired.FreezeProtection != null && Current.FreezeProtection != Desired.FreezeProtection)
                    {
                        AddUpdateMessage(GenerateWriteMessage(HPCConfigCode.FREEZE_PROTECT_SW, BitConverter.GetBytes(Convert.ToInt32(Math.Round(Convert.ToDouble(Desired.FreezeProtection))))));
                    }

                    if (Desired.HRPackageSetPoint != null && Desired.HRPackageSetPoint != Current.HRPackageSetPoint)
                    {
                        AddUpdateMessage(GenerateWriteMessage(HPCConfigCode.HRP_SP, BitConverter.GetBytes((float)Convert.ToInt32(Math.Round(Convert.ToDouble(Desired.HRPackageSetPoint))))));
                    }

                    if (Desired.LowLoopSetPoint != null && Desired.LowLoopSetPoint != Current.LowLoopSetPoint)
                    {
                        AddUpdateMessage(GenerateWriteMessage(HPCConfigCode.LWP_SP, BitConverter.GetBytes((float)Convert.ToInt32(Math.Round(Convert.ToDouble(Desired.LowLoopSetPoint))))));
                    }
                }
                if (Current.HighEfficiencyMode != Desired.HighEfficiencyMode)
                {
                    AddUpdateMessage(GenerateWriteMessage(HPCConfigCode.AHRI_CFM_FLAG, BitConverter.GetBytes(Desired.HighEfficiencyMode)));
                }
                // The reset is sent on every upload while the flag is set, without comparing
                // against Current.
                if (ConfigureUnit.Instance.Can_compressor_be_reseted)
                {
                    AddUpdateMessage(GenerateWriteMessage(HPCConfigCode.SYS_COMP_RT_RESET, BitConverter.GetBytes(Desired.ResetCompressorRuntime)));
                }

                if ((Desired.SerialNumber != null) && (Desired.SerialNumber != Current.SerialNumber))
                {
                    // Serial and model numbers are written as UTF-8 text, and only when the user
                    // entered a value that differs from the unit's.
                    AddUpdateMessage(GenerateWriteMessage(HPCConfigCode.SERIAL_NUM, System.Text.Encoding.UTF8.GetBytes(Desired.SerialNumber)));
                }
                if ((Desired.Model_Number != null) && (Desired.Model_Number != Current.Model_Number))
                {
                    AddUpdateMessage(GenerateWriteMessage(HPCConfigCode.MODEL_NUM, System.Text.Encoding.UTF8.GetBytes(Desired.Model_Number)));
                }
                // If any text is non-numeric, Convert.ToInt32 throws FormatException before this
                // loop. In that case nothing is sent, the frames queued so far stay in
                // updateMessages until the next upload, and configDateInprogress is not set.
                foreach (ECPFrameService message in updateMessages.Values)
                {
                    ConnectionHandler.Instance.SendMessage(message);
                }
                updateMessages.Clear();
                // Reading everything back lets Current reflect what the unit accepted. The flag
                // set next makes the first reply show the success strip.
                RetrieveData();
                configDateInprogress = true;
            }
            catch (Exception)
            {
            }
            return true;
        }

        /// <summary>
        /// Every write frame is built through this wrapper, so all of them share the same trailing
        /// arguments.
        /// </summary>
        private ECPFrameService GenerateWriteMessage(HPCConfigCode code, byte[] payload)
        {
            return ECPFrameService.GenerateWriteMessage(code, payload, 500, 1);
        }

        /// <summary>
        /// Replacing by key keeps one frame per config code. Without the removal, Add would throw
        /// ArgumentException on a repeated code.
        /// </summary>
        private void AddUpdateMessage(ECPFrameService message)
        {
            if (updateMessages.ContainsKey(message.ConfigCode))
                updateMessages.Remove(message.ConfigCode);

            updateMessages.Add(message.ConfigCode, message);
        }

        /// <summary>
        /// This requests the five values that ProcessResponse decodes into Current: serial number,
        /// model number, the bundled configuration, date and time.
        /// </summary>
        public void RetrieveData()
        {
            ConnectionHandler.Instance.SendRequest(HPCConfigCode.SERIAL_NUM, 1000, 3);
            ConnectionHandler.Instance.SendRequest(HPCConfigCode.MODEL_NUM, 1000, 3);
            ConnectionHandler.Instance.SendRequest(HPCConfigCode.BUNCH_CONFIG, 1000, 3);
            ConnectionHandler.Instance.SendRequest(HPCConfigCode.SYS_DATE, 1000, 3);
            ConnectionHandler.Instance.SendRequest(HPCConfigCode.SYS_TIME, 1000, 3);
        }

        /// <summary>
        /// This compares only the hours and minutes of SystemTime and ignores seconds.
        /// </summary>
        private bool GetTimeChanges()
        {
            if (Desired.SystemTime.Minutes != Current.SystemTime.Minutes ||
                  Desired.SystemTime.Hours != Current.SystemTime.Hours)
                return true;
            return false;
        }

        /// <summary>
        /// This marks each entry's border red when invalid and light gray when valid. It reports
        /// success when at least 16 entries are valid, counting valid entries rather than requiring
        /// all of them. For example, with 17 entries and one invalid, 16 remain and the check
        /// passes; with fewer than 16 entries the result is always false.
        /// </summary>
        private bool GetValidEntries()
        {
            IsValidEntry = false;
            List<bool> entryValidity = Instance.EntriesList.Select(x => x.IsValid).ToList();
            validEntries = new List<bool>();
            for (int i = 0; i <= entryValidity.Count - 1; i++)
            {
                if (entryValidity[i])
                {
                    validEntries.Add(entryValidity[i]);
                }
            }
            foreach (NumericTextBox entry in Instance.EntriesList)
            {
                if (!entry.IsValid)
                {
                    entry.BorderBrush = Brushes.Red;
                    entry.BorderThickness = new Thickness(0, 0, 0, 1);
                }
                else
                {
                    entry.BorderBrush = Brushes.LightGray;
                    entry.BorderThickness = new Thickness(0, 0, 0, 1);
                }
            }

            IsValidEntry = validEntries.Count >= 16;
            return IsValidEntry;
        }

        /// <summary>
        /// This returns true when no entry is changed, non-empty and valid at the same time, which
        /// means the text entries hold nothing to send. An entry that changed but is empty or
        /// invalid does not count as a change.
        /// </summary>
        private bool GetSameEntries()
        {
            //Reset value
            IsSameEntry = false;
            List<bool> entrySameChecks = Instance.EntriesList.Select(x => x.IsSameEntry).ToList();
            List<bool> errorCorrection = new List<bool>();
            ObservableCollection<NumericTextBox> AllChangedEntries = new ObservableCollection<NumericTextBox>();
            ObservableCollection<NumericTextBox> AllWithSame = new ObservableCollection<NumericTextBox>();

            foreach (NumericTextBox tb in Instance.EntriesList)
            {
                if (!tb.IsSameEntry)
                {
                    AllChangedEntries.Add(tb);
                }
            }
            foreach (NumericTextBox tb in AllChangedEntries)
            {
                if (tb.Text != string.Empty && tb.IsValid)
                {
                    AllWithSame.Add(tb);
                }
            }

            if (AllWithSame.Count > 0)
            {
                IsSameEntry = false;
            }
            else
            {
                IsSameEntry = true;
            }

            return IsSameEntry;
        }

        /// <summary>
        /// This returns true if any switch, the date (day part only), or the hour or minute of the
        /// 24-hour time differs between Desired and Current; seconds are ignored. The result is
        /// also stored in IsToggleChanged.
        /// </summary>
        private bool ToggleButtonChnaged()
        {
            if (Desired.Alarmtype == Current.Alarmtype &&
                Desired.DownStaging == Current.DownStaging &&
                Desired.HRPackage == Current.HRPackage &&
                Desired.LockOutReset == Current.LockOutReset &&
                Desired.LowLoopWaterProtection == Current.LowLoopWaterProtection &&
                Desired.OperationMode == Current.OperationMode &&
                Desired.TemperatureUnit == Current.TemperatureUnit && 
                Desired.HighEfficiencyMode==Current.HighEfficiencyMode&&
                Desired.ResetCompressorRuntime==Current.ResetCompressorRuntime)
            {
                if (Desired.SystemDate.Date == Current.SystemDate.Date)
                {
                    if(Desired.TemperatureUnit == Current.TemperatureUnit)
                    {
                        if (Desired.HighEfficiencyMode == Current.HighEfficiencyMode)
                        {
                            if (Desired.ResetCompressorRuntime == Current.ResetCompressorRuntime)
                            {
                                if (Desired.SystemTime24hrFormat.Minutes == Current.SystemTime24hrFormat.Minutes)
                                {
                                    if (Desired.SystemTime24hrFormat.Hours == Current.SystemTime24hrFormat.Hours)
                                    {
                                        return IsToggleChanged = false;
                                    }

                                }

                            }

                        }

                    }
                }

            }

            return IsToggleChanged = true;
        }

        /// <summary>
        /// This sets Desired.ButtonsOpacity, which SendToUnit treats as the enable flag. The value
        /// is 0.3 when an entry check fails or nothing differs from the unit, and 1.0 otherwise.
        /// For example, flipping AlarmType with all entries valid and unedited gives IsSameEntry
        /// true and IsToggleChanged true, so sending is enabled.
        /// </summary>
        public void ValidationConfigUnitSettings(string param)
        {
            if (Instance.EntriesList == null)
            {
                return;
            }
            // The three checks run before the switch and outside the try block, for every
            // parameter. An unknown parameter leaves the opacity unchanged.
            IsSameEntry = GetSameEntries();
            IsValidEntry = GetValidEntries();
            IsToggleChanged = ToggleButtonChnaged();

            try
            {
                switch (param)
                {
                    case "Toggle":
                        {
                            GetTimeChanges();
                            if (!IsValidEntry)
                            {
                                Instance.Desired.ButtonsOpacity = 0.3;
                            }
                            else if (IsSameEntry && !IsToggleChanged)
                            {
                                Instance.Desired.ButtonsOpacity = 0.3;
                            }
                            else
                            {
                                Instance.Desired.ButtonsOpacity = 1.0;
                            }
                            break;
                        }
                    case "Time":
                        {
                            // Time and Date re-enter this method with "Toggle", so the checks run
                            // twice for them.
                            ValidationConfigUnitSettings("Toggle");
                            break;
                        }
                    case "Date":
                        {
                            ValidationConfigUnitSettings("Toggle");
                            break;
                        }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// This refills the set points for the unit that Desired has just switched to. Switching to
        /// Fahrenheit converts each non-empty Celsius text into its Fahrenheit field, and switching
        /// to Celsius does the reverse. An empty source leaves its target unchanged, and a
        /// non-numeric text throws FormatException to the caller.
        /// </summary>
        public void ValueGettingInterChanged()
        {
            if (!Desired.TemperatureUnit)
            {

                if (!string.IsNullOrEmpty(Desired.FreezeProtectionCelcius))
                {
                    Desired.FreezeProtection = (HPCConverterService.CelsiusToFahrenheit(Convert.ToDouble(Desired.FreezeProtectionCelcius))).ToString();
                }

                if (!string.IsNullOrEmpty(Desired.HRPackageSetPointCelcius))
                {
                    Desired.HRPackageSetPoint = (HPCConverterService.CelsiusToFahrenheit(Convert.ToDouble(Desired.HRPackageSetPointCelcius))).ToString();
                }

                if (!string.IsNullOrEmpty(Desired.LowLoopSetPointCelcius))
                {
                    Desired.LowLoopSetPoint = (HPCConverterService.CelsiusToFahrenheit(Convert.ToDouble(Desired.LowLoopSetPointCelcius))).ToString();
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(Desired.FreezeProtection))
                {
                    Desired.FreezeProtectionCelcius = (HPCConverterService.FahrenheitToCelsius(Convert.ToDouble(Desired.FreezeProtection))).ToString();
                }

                if (!string.IsNullOrEmpty(Desired.HRPackageSetPoint))
                {
                    Desired.HRPackageSetPointCelcius = (HPCConverterService.FahrenheitToCelsius(Convert.ToDouble(Desired.HRPackageSetPoint))).ToString();
                }

                if (!string.IsNullOrEmpty(Desired.LowLoopSetPoint))
                {
                    Desired.LowLoopSetPointCelcius = (HPCConverterService.FahrenheitToCelsius(Convert.ToDouble(Desired.LowLoopSetPoint))).ToString();
                }
            }
            Desired.Notify("FreezeProtectionCelcius");
            Desired.Notify("HRPackageSetPointCelcius");
            Desired.Notify("LowLoopSetPointCelcius");
            Desired.Notify("FreezeProtection");
            Desired.Notify("HRPackageSetPoint");
            Desired.Notify("LowLoopSetPoint");
        }

        /// <summary>
        /// This flips the Desired switch named by the parameter, notifies it and revalidates. The
        /// parameter must be a ConfigurationModes name. Enum.Parse throws ArgumentException for any
        /// other text, and a null parameter throws NullReferenceException.
        /// </summary>
        private void ExecuteConfigurationCommand(object operationMode)
        {
            ConfigurationModes mode = (ConfigurationModes)Enum.Parse(typeof(ConfigurationModes), operationMode.ToString());
            switch (mode)
            {
                case ConfigurationModes.AlarmType:
                    {
                        Desired.Alarmtype = !Desired.Alarmtype;
                        Desired.Notify("Alarmtype");
                        ValidationConfigUnitSettings("Toggle");
                        break;
                    }
                case ConfigurationModes.Downstaging:
                    {
                        Desired.DownStaging = !Desired.DownStaging;
                        Desired.Notify("DownStaging");
                        ValidationConfigUnitSettings("Toggle");
                        break;
                    }
                case ConfigurationModes.HeatRecoveryPackage:
                    {
                        Desired.HRPackage = !Desired.HRPackage;
                        Desired.Notify("HRPackage");
                        ValidationConfigUnitSettings("Toggle");
                        break;
                    }
                case ConfigurationModes.LockoutReset:
                    {
                        Desired.LockOutReset = !Desired.LockOutReset;
                        Desired.Notify("LockOutReset");
                        ValidationConfigUnitSettings("Toggle");
                        break;
                    }
                case ConfigurationModes.LowLoopWaterProtection:
                    {
                        Desired.LowLoopWaterProtection = !Desired.LowLoopWaterProtection;
                        Desired.Notify("LowLoopWaterProtection");
                        ValidationConfigUnitSettings("Toggle");

                        break;
                    }
                case ConfigurationModes.ModeOfOperation:
                    {
                        Desired.OperationMode = !Desired.OperationMode;
                        Desired.Notify("OperationMode");
                        ValidationConfigUnitSettings("Toggle");
                        break;
                    }
                case ConfigurationModes.TemperatureUnit:
                    {
                        // Validation runs here before the set points are converted to the new
                        // unit.
                        Desired.TemperatureUnit = !Desired.TemperatureUnit;
                        Desired.Notify("TemperatureUnit");
                        ValidationConfigUnitSettings("Toggle");
                        ValueGettingInterChanged();
                        break;
                    }
                case ConfigurationModes.HighEfficiencyMode:
                    {
                        Desired.HighEfficiencyMode = !Desired.HighEfficiencyMode;
                        Desired.Notify("HighEfficiencyMode");
                        ValidationConfigUnitSettings("Toggle");
                        break;
                    }
                case ConfigurationModes.ResetCompressorRuntime:
                    {
                        // This toggle can only turn the request on. It is turned off by the
                        // dialog's No answer, by ResetCompressorTimeOut or by
                        // ResetUpdatedParameters.
                        if (Desired.ResetCompressorRuntime == false)
                        {
                            Desired.ResetCompressorRuntime = !Desired.ResetCompressorRuntime;
                            Desired.Notify("ResetCompressorRuntime");
                            if (Desired.ResetCompressorRuntime == true)
                            {
                                // Requests the current run time so the confirmation can show it;
                                // the reply sets compressorRuntime. Delay runs without being
                                // awaited, so the command returns at once. A run time cached from
                                // an earlier reply is dropped, so Delay waits for this one.
                                compressorRuntime = null;
                                ConnectionHandler.Instance.SendRequest(HPCConfigCode.LRT_REFRIG, 1000, 3);
                                Delay();
                            }
                            else
                            {
                                Can_compressor_be_reseted = false;
                            }
                        }
                        break;
                    }


            }
        }

        /// <summary>
        /// This waits for the LRT_REFRIG reply, then asks the user to confirm the reset. Yes allows
        /// the next upload to send the reset, and No clears the request in both Desired and
        /// Current. The method is async void, so ExecuteConfigurationCommand returns before the
        /// dialog appears.
        /// </summary>
        async void Delay()
        {

            // This Loop is there to wait for the compressor runtime values to come.
            for (int i = 0; i < 3000; i++)
            {
                // Each pass waits at least 1 ms and usually a full system timer tick, so 3000
                // passes limit the number of checks rather than setting an exact time.
                await Task.Delay(1);
                if (compressorRuntime != null)
                {
                    break;
                }
            }
            // When Delay is started from the UI thread, each await resumes there, so the dialogs
            // and opacity changes below run on the UI thread.
            ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 0.3;
            ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 0.3;
            ConfigureUnit.Instance.OpacityConfigureUnit = 0.3;
            if (compressorRuntime != null)
            {
                // This dialog shows the reply's hours and minutes. The opacities are restored in
                // the Yes and No branches.
                MessageBoxResult result = CustomMessageBox.Show("Current Compressor Run Time: \n Hours: " + compressorRuntime.Hours + " Minutes: " + compressorRuntime.Minutes, "Do you really want to reset the compressor run time?", MessageBoxButton.YesNo, 180, 20);
                if (result == MessageBoxResult.Yes)
                {
                    Can_compressor_be_reseted = true;
                    ValidationConfigUnitSettings("Toggle");
                    ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1.0;
                    ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1.0;
                    ConfigureUnit.Instance.OpacityConfigureUnit = 1.0;
                }
                if (result == MessageBoxResult.No)
                {
                    Current.ResetCompressorRuntime = Desired.ResetCompressorRuntime = false;
                    Current.Notify("ResetCompressorRuntimeStr");
                    Desired.Notify("ResetCompressorRuntime");
                    ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1.0;
                    ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1.0;
                    ConfigureUnit.Instance.OpacityConfigureUnit = 1.0;
                }
            }
            else
            {
                // If no reply arrived during the wait, the dialog asks without showing the run
                // time, and the opacities are restored after any answer.
                MessageBoxResult result = CustomMessageBox.Show("Do you really want to reset the compressor run time?", "", MessageBoxButton.YesNo, 150, 16);
                if (result == MessageBoxResult.Yes)
                {
                    Can_compressor_be_reseted = true;
                    ValidationConfigUnitSettings("Toggle");
                }
                if (result == MessageBoxResult.No)
                {
                    Current.ResetCompressorRuntime = Desired.ResetCompressorRuntime = false;
                    Current.Notify("ResetCompressorRuntimeStr");
                    Desired.Notify("ResetCompressorRuntime");
                }
                ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1.0;
                ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1.0;
                ConfigureUnit.Instance.OpacityConfigureUnit = 1.0;
            }

        }

        /// <summary>
        /// Both warnings only return the user's choice; their callers decide what to do with it.
        /// </summary>
        public MessageBoxResult FreezProtectionPopup()
        {
            return CustomMessageBox.Show("Freeze Protection Strategy", "Do you really want to change the freeze protection value? Serious unit damage can occur if not educated when to change this value!", MessageBoxButton.YesNo, 150, 16);
        }

        public MessageBoxResult HeatRecoverySetPointPopup()
        {
            return CustomMessageBox.Show("Heat Recovery Set Point", "Warning! Scalding can occur from increasing the temperature beyond factory setting. Are you sure you want to continue?", MessageBoxButton.YesNo, 150, 16);
        }

        /// <summary>
        /// This builds SavedConfigurationTimestamp from the file's saved 24-hour time. Times from
        /// hour 12 on use SelectedFile.DateModified, so SelectedFile must be set. Earlier times
        /// combine the saved date and time as MM/dd/yyyy hh:mm followed by AM with no space, so
        /// 09:15:00 ends in 09:15AM. An unparsable time becomes 00:00, which the hh format shows as
        /// 12:00AM.
        /// </summary>
        private void GetSavedConfigurationTimestamp(ConfigDataTransfer config)
        {
            TimeSpan time;
            TimeSpan.TryParse(config.SystemTime24hrFormatStr, out time);
            TimeSpan convertedTime;
            if (time.Hours > 12)
            {
                convertedTime = new TimeSpan(time.Hours - 12, time.Minutes, time.Seconds);
                SavedConfigurationTimestamp = SelectedFile.DateModified;
            }
            else if (time.Hours == 12)
            {
                convertedTime = new TimeSpan(time.Hours, time.Minutes, time.Seconds);
                SavedConfigurationTimestamp = SelectedFile.DateModified;
            }
            else
            {
                convertedTime = new TimeSpan(time.Hours, time.Minutes, time.Seconds);
                DateTime saveddate = new DateTime(config.SystemDate.Year, config.SystemDate.Month, config.SystemDate.Day, convertedTime.Hours, convertedTime.Minutes, convertedTime.Seconds);
                SavedConfigurationTimestamp = saveddate.ToString("MM/dd/yyyy hh:mm") + "AM";
            }
        }

        /// <summary>
        /// This raises no change notification. The view and import flows set it before opening
        /// their dialogs.
        /// </summary>
        public string SavedConfigurationTimestamp { get; internal set; }
        /// <summary>
        /// This holds the last decoded SYS_TIME reply, and its IsAm flag picks AM or PM in
        /// SytemDateAndTime.
        /// </summary>
        public TimeConvert SystemTimestamp;
        public TimeSpan SystemTime24hrFormat { get; private set; }

        public string SytemDateAndTime { get; private set; }
        public ConfigDataTransfer NewSetting { get; private set; }

        /// <summary>
        /// This writes Desired to the unit after the user confirms. A ButtonsOpacity of 0.3 acts as
        /// the disabled state. The exact double comparison works because only the literals 0.3 and
        /// 1.0 are ever assigned to it here.
        /// </summary>
        public void SendToUnit(object parameter)
        {
            if (ConfigureUnit.Instance.Desired.ButtonsOpacity == 0.3)
            {
                return;
            }

            if (!ConnectionHandler.Instance.IsConnected)
            {
                // The answer to this message is not used.
                CustomMessageBox.Show("Upload","Unable to send data to an HPC unit, please check the connection.",MessageBoxButton.YesNo,150,20);
                return;
            }

            ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 0.3;
            ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 0.3;
            ConfigureUnit.Instance.OpacityConfigureUnit = 0.3;
            MessageBoxResult result = CustomMessageBox.Show("Do you really want to write the configuration to the device?", "", 125, 16,"NoOk");
            // Only a None result from this "NoOk" dialog goes ahead with the write, and No
            // restores the opacities.
            if (result == MessageBoxResult.None)
            {
                // A mismatch only adds a warning, and the write still goes ahead unless the user
                // answers No.
                if (!ConfigureUnit.Instance.ModelMatch())
                {
                    MessageBoxResult modelMessageResult = CustomMessageBox.Show("Warning: Model Mismatch", "The settings you are about to load are saved from a Heat Pump Controller with a different Model Number than the HPC you are currently connected to. \nAre you sure you want to load these configurations?", MessageBoxButton.YesNo,250,16);
                    if (modelMessageResult == MessageBoxResult.No)
                    {
                        ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1.0;
                        ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1.0;
                        ConfigureUnit.Instance.OpacityConfigureUnit = 1.0;
                        return;
                    }
                }
                // The return value is not checked here because the connection was already verified
                // above.
                ConfigureUnit.Instance.UploadToUnit();
                ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1.0;
                ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1.0;
                ConfigureUnit.Instance.OpacityConfigureUnit = 1.0;

                // This disables sending until the next validation recomputes the opacity.
                ConfigureUnit.Instance.Desired.ButtonsOpacity = 0.3;
            }
            else if (result == MessageBoxResult.No)
            {
                ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1.0;
                ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1.0;
                ConfigureUnit.Instance.OpacityConfigureUnit = 1.0;
            }
        }

        /// <summary>
        /// This saves Current, the values last read from the unit, not Desired, so unsent edits are
        /// not stored. In demo mode the data is marked as demo and goes through the demo save.
        /// Afterwards the strip shows the result for 5 s.
        /// </summary>
        public async void SaveConfig(object parameter)
        {
            ConfigureUnit.Instance.OpacityConfigureUnit = 0.3;
            ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 0.30;
            ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 0.3;
            if (CustomMessageBox.Show("Do you really want to save current configuration?", "", MessageBoxButton.YesNo,125,16) == MessageBoxResult.Yes)
            {
                OpacityConfigureUnit = 1.0;
                ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1;
                ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1;
                Current.SystemTimeStr = ConfigureUnit.Instance.Current.SystemTime.ToString();
                // The stored 24-hour time is the PC's clock at save time, while SystemTimeStr
                // comes from the unit's last read time.
                Current.SystemTime24hrFormatStr = DateTime.Now.TimeOfDay.ToString();
                FileDetails fileDetails=new FileDetails();
                if (ConnectionHandler.Instance.ConnectStatus==ConnectionStatus.DEMOMODE)
                {
                    Current.isDemo = true;
                    fileDetails = await FileHandlingService.SaveDemoConfiguration(HPCDataTransfer.Instance.SerialNumber, Current);
                }
                else
                {
                    fileDetails = await FileHandlingService.SaveConfiguration(HPCDataTransfer.Instance.SerialNumber, Current);
                }
                // After a successful save, Save stays disabled until SaveButtonEnabled or the next
                // upload turns it back on.
                if (fileDetails.FileSaveSuccess)
                {
                    SaveDescription =fileDetails.FileName+" is saved successfully.Path: Unit Data Management>Stored Data Configuration>"+fileDetails.FolderName;
                    Instance.Desired.SaveButtonOpacity = 0.3;
                    SaveEnabled = false;
                }
                else
                {
                    SaveDescription = "Unable to store configuration!Please try again";
                }
                StripTimer.Interval = 5000;
                StripTimer.Enabled = true;
                StripTimer.Elapsed -= Time_Elapsed_Save;
                StripTimer.Elapsed += Time_Elapsed_Save;
                UpdateStateSave = true;
                // UpdateStateSave's setter does not raise its own change, so it is raised here.
                RaisePropertyChanged("UpdateStateSave");
            }
            else
            {
                OpacityConfigureUnit = 1.0;
                ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1;
                ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1.0;
            }
        }

        /// <summary>
        /// This runs on a timer thread when a strip expires; the setter moves the work to the UI
        /// thread.
        /// </summary>
        private void Time_Elapsed_Save(object sender, ElapsedEventArgs e)
        {
            UpdateStateSave = false;
        }

        private void UpdateStateCollapseSave()
        {
            UpdateStateSave = false;
            RaisePropertyChanged("UpdateStateSave");
        }

        /// <summary>
        /// This dismisses the strip at once, without waiting for the timer.
        /// </summary>
        private void GenenricCommandHandlingSave(object parameter)
        {
            UpdateStateSave = false;
            RaisePropertyChanged("UpdateStateSave");
        }
        /// <summary>
        /// This handles the page buttons by name: Factory_Default, Cancel_changed_Setting and
        /// StatusUpdate. Any other name does nothing.
        /// </summary>
        private void GenenricCommandHandling(object parameter)
        {
            string param = parameter.ToString();
            switch (param)
            {
                case "Factory_Default":
                    {
                        ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 0.30;
                        ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 0.3;
                        ConfigureUnit.Instance.OpacityConfigureUnit = 0.3;
                        // Only OK from this "CancelContinue" dialog applies the defaults; Cancel
                        // restores the opacities.
                        MessageBoxResult defaultResult = CustomMessageBox.Show("Caution", "\"Restore Factory Settings\" will set the severity configuration parameters such as Heat Recovery Set Point, Low Loop Water Protection, Low Loop Control Set Point, and Freeze Protection values to their default values. Please confirm these values before sending to the unit.", 250, 20,"CancelContinue");
                        if (defaultResult == MessageBoxResult.OK)
                        {
                            // ModelNumber is kept across the reset so restored defaults do not
                            // trigger the model mismatch warning, and the unit's serial and model
                            // numbers so that neither is written. Default is a fresh
                            // ConfigDataTransfer that nothing in this class modifies.
                            var ModelNum = Desired.ModelNumber;
                            var SerialNum = Desired.SerialNumber;
                            var Model_Num = Desired.Model_Number;
                            Desired.CopyValues(Default);
                            // In demo mode, the date and time come from DemoConnectionConstants
                            // instead of from Default.
                            if (ConnectionHandler.Instance.ConnectStatus == ConnectionStatus.DEMOMODE)
                            {
                                Desired.SystemDate = DemoConnectionConstants.Date;
                                Desired.SystemTime = DemoConnectionConstants.Time;
                                Desired.SystemTime24hrFormat = DemoConnectionConstants.Time;
                            }
                            Desired.ModelNumber = ModelNum;
                            Desired.SerialNumber = SerialNum;
                            Desired.Model_Number = Model_Num;
                            Desired.RaisePerpertyChangeEvent();
                            ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1.0;
                            ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1.0;
                            ConfigureUnit.Instance.OpacityConfigureUnit = 1.0;
                        }
                        else if (defaultResult == MessageBoxResult.Cancel)
                        {
                            ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1.0;
                            ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1.0;
                            ConfigureUnit.Instance.OpacityConfigureUnit = 1.0;
                        }

                        break;
                    }
                case "Cancel_changed_Setting":
                    {
                        ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 0.3;
                        ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 0.3;
                        ConfigureUnit.Instance.OpacityConfigureUnit = 0.3;
                        MessageBoxResult cancelResult = CustomMessageBox.Show("Do you really want to cancel your changes?","", MessageBoxButton.YesNo,125,16);
                        if (cancelResult == MessageBoxResult.Yes)
                        {
                            // This drops all pending edits: the date and time go back to the
                            // unit's, text fields become null, and switches copy Current.
                            ResetUpdatedTimeChanges();
                            ResetUpdatedParameters(null);
                            Desired.RaisePerpertyChangeEvent();
                            ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1.0;
                            ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1.0;
                            ConfigureUnit.Instance.OpacityConfigureUnit = 1.0;
                        }
                        else if (cancelResult == MessageBoxResult.No)
                        {
                            ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1.0;
                            ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1.0;
                            ConfigureUnit.Instance.OpacityConfigureUnit = 1.0;

                        }

                        break;
                    }
                // This hides the sent-to-unit strip and dims the main page and the breadcrumb, but
                // it does not change this page's own opacity.
                case "StatusUpdate":
                    {
                        ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 0.3;
                        ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 0.3;
                        UpdateState = false;
                        RaisePropertyChanged("UpdateState");
                        break;
                    }

            }
        }

        /// <summary>
        /// This returns Desired to having no edits. Text settings become null, which UploadToUnit
        /// skips, and switches are copied from Current, which UploadToUnit compares against. After
        /// this, an upload with unchanged date and time queues nothing except a compressor reset
        /// while Can_compressor_be_reseted is set. Date, time and ModelNumber are not changed.
        /// </summary>
        public void ResetUpdatedParameters(object parameter)
        {
            Desired.CFMPerTon = null;
            Desired.HTGCfmTon = null;
            Desired.FANOnlyCfm = null;
            Desired.DehumReduction = null;
            Desired.OperationMode = Current.OperationMode;
            Desired.DownStaging = Current.DownStaging;
            Desired.HRPackage = Current.HRPackage;
            Desired.HRPackageSetPoint = null;
            Desired.HRPSampleRate = null;
            Desired.Alarmtype = Current.Alarmtype;
            Desired.EHNum = null;
            Desired.EHTimer = null;
            Desired.LowLoopWaterProtection = Current.LowLoopWaterProtection;
            Desired.LowLoopSetPoint = null;
            Desired.LockOutNumber = null;
            Desired.TemperatureUnit = Current.TemperatureUnit;
            Desired.LockOutReset = Current.LockOutReset;
            Desired.HighEfficiencyMode = Current.HighEfficiencyMode;
            Desired.ResetCompressorRuntime = Current.ResetCompressorRuntime;
            Desired.FreezeProtection = null;
            Desired.LoopCompressorDelay = null;
            // Serial and model numbers are also cleared, so they are written only when the user
            // types them again.
            Desired.SerialNumber = null;
            Desired.Model_Number = null;
            Desired.FreezeProtectionCelcius = null;
            Desired.HRPackageSetPointCelcius = null;
            Desired.LowLoopSetPointCelcius = null;
            Desired.RaisePerpertyChangeEvent();
        }

        /// <summary>
        /// This copies the unit's date and time into Desired without raising notifications. Callers
        /// that need the view updated call RaisePerpertyChangeEvent afterwards.
        /// </summary>
        private void ResetUpdatedTimeChanges()
        {
            Desired.SystemDate = Current.SystemDate;
            Desired.SystemTime = Current.SystemTime;
            Desired.SystemTime24hrFormat = Current.SystemTime24hrFormat;

        }
    }
}
