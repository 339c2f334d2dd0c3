/*
 * Holds one set of heat-pump unit configuration values for data binding: numeric settings as
 * strings, on/off settings as bools, and derived display text and captions. The numeric setters
 * store the value and then compare the matching field on ConfigureUnit.Instance.Current and
 * ConfigureUnit.Instance.Desired. When those two are equal and the new value is not null, the
 * setter marks the NumericTextBox with the matching name in ConfigureUnit.Instance.EntriesList as
 * IsSameEntry and reruns ValidationConfigUnitSettings("Toggle"). The bool setters only raise
 * PropertyChanged. CopyValues pulls every setting from another instance through these same
 * setters, so their side effects run during a copy, and then sends one batch of change
 * notifications.
 */
using LANVETEC.View.CustomControls;
using CommonServiceLocator;
using System;
using System.Linq;

namespace LANVETEC.ViewModel
{
    /// <summary>
    /// Each numeric setting keeps its text in a public underscore-named auto-property, and the
    /// property without the underscore wraps it. Code that writes the underscore member directly
    /// skips both the comparison with ConfigureUnit and the change notification.
    /// </summary>
    public class ConfigDataTransfer : BaseViewModel
    {
        #region CONSTANT
        public const string TAG = "ConfigDataTransfer: ";
        /// <summary>
        /// Backing store for ResetCompressorRuntime; it starts false, and CompressorRunTimeResetStr
        /// reads it through the property.
        /// </summary>
        private bool _ResetCompressorRuntime = false;
        #endregion

        #region SET DEFAULT VALUE OF CONFIG SETTINGS 

        /// <summary>
        /// Factory defaults. The initializers further down turn the int values into strings with
        /// ToString, so a new instance starts with text such as "400" for CFMPerTon and "375" for
        /// HTGCfmTon.
        /// </summary>
        public const int CFM_TON_DEFAULT = 400;
        public const int HTG_CFM_TON_DEFAULT = 375;
        public const int FAN_ONLY_CFM_DEFAULT = 80;
        public const int DEHUM_REDUCTION_DEFAULT = 15;
        public const bool OPERATION_MODE_DEFAULT = false;
        public const bool DOWN_STAGING_DEFAULT = false;
        public const bool HRPACKAGE_DEFAULT = true;
        public const int HRP_SP_DEFAULT = 120;
        public const int HRP_SAMPLE_RATE_DEFAULT = 3;
        public const bool SMART_EHEAT_STAGING_DEFAULT = false;
        public const int EH_NUM_DEFAULT = 0;
        public const int EH_TIMER_DEFAULT = 300;
        public const bool LWP_WATER_PROTECTION_DEFAULT = false;
        public const int LWP_SP_DEFAULT = 34;
        public const int LOCKOUT_NUM_DEFAULT = 3;
        public const bool LOCKOUT_RESET_DEFAULT = true;
        public const bool HIGH_EFFICIENCY_MODE_DEFAULT = false;
        public const bool RESET_COMPRESSOR_RUNTIME_DEFAULT = false;
        /// <summary>
        /// The serial and model defaults are empty strings. They are the starting values of
        /// _SerialNumber, _Model_Number and ModelNumber.
        /// </summary>
        public const string SERIAL_NUMBER = "";
        public const string MODEL_NUMBER = "";
        public const int FREEZE_PROTECTION_DEFAULT = 26;
        public const int LP_COMPRESSOR_DELAY_DEFAULT = 30;
        public const bool TEMPERATURE_UNIT_DEFAULT = false;
        public const bool ALARM_TYPE = false;
        #endregion

        #region PRIVATE VARIABLES

        /// <summary>
        /// These auto-properties are the backing stores for the wrapping properties of the same
        /// name. Being public, they can be read or set without any notification being raised.
        /// </summary>
        public bool _isEntryEmpty { get; set; }
        public bool _downStaging { get; set; }
        public bool _lowLoopWaterProtection { get; set; }
        public bool _temperatureUnit { get; set; }
        public bool _alarmtype { get; set; }
        public bool _highEfficiencyMode { get; set; }
        public string _freezeProtectionCelcius { get; set; }
        public string _hRPackageSetPointCelcius { get; set; }
        public string _lowLoopSetPointCelcius { get; set; }
        public string SystemTime24hrFormatStr { get; set; }
        /// <summary>
        /// Only the stored value changes on every call. The entry flag and the revalidation depend
        /// on ConfigureUnit's Current and Desired copies, not on the new value itself.
        /// </summary>
        public string EHNum { 
            get => _eHNum; 
            set {
                _eHNum = value;
                // Both sides of this comparison come from ConfigureUnit.Instance. The new value
                // takes part only through its null test, so assigning null never marks the entry
                // or triggers validation.
                if(ConfigureUnit.Instance.Current.EHNum == ConfigureUnit.Instance.Desired.EHNum && value != null)
                {
                    // The loop looks for the box by its control name and only ever sets the flag
                    // to true. A box already flagged stays flagged whatever value comes next.
                    foreach (NumericTextBox txtBox in ConfigureUnit.Instance.EntriesList)
                    {
                        if (txtBox.Name == "ElectricHeatEntry")
                            txtBox.IsSameEntry = true;
                    }
                    // The validator is fetched from the service locator, not from
                    // ConfigureUnit.Instance. It runs once for each qualifying assignment, so
                    // CopyValues can trigger it many times in a row.
                    ServiceLocator.Current.GetInstance<ConfigureUnit>().ValidationConfigUnitSettings("Toggle");
                }
            } 
        }

        /// <summary>
        /// Toggle settings store the value and raise PropertyChanged under their own name only.
        /// Derived text such as OperationModeStr is refreshed only when RaisePerpertyChangeEvent or
        /// Notify runs.
        /// </summary>
        public bool OperationMode
        {
            get => _operationMode;
            set
            {
                _operationMode = value;
                this.RaisePropertyChanged("OperationMode");
            }
        }

        public bool _operationMode { get; set; }
        public string SystemTimeStr { get; set; }
        /// <summary>
        /// Same pattern as EHNum: store the text, and if Current and Desired agree on CFMPerTon and
        /// the value is not null, flag the "CFMEntry" box and revalidate. No PropertyChanged is
        /// raised here.
        /// </summary>
        public string CFMPerTon { 
            get => _cFMPerTon;
            set
            {
                _cFMPerTon = value;
                if (ConfigureUnit.Instance.Current.CFMPerTon == ConfigureUnit.Instance.Desired.CFMPerTon && value != null)
                {
                    foreach (NumericTextBox txtBox in ConfigureUnit.Instance.EntriesList)
                    {
                        if (txtBox.Name == "CFMEntry")
                            txtBox.IsSameEntry = true;
                    }
                    ServiceLocator.Current.GetInstance<ConfigureUnit>().ValidationConfigUnitSettings("Toggle");
                }
            }
        }
        /// <summary>
        /// Follows the EHNum pattern for the heating CFM per ton value and the "HTGEntry" box.
        /// </summary>
        public string HTGCfmTon { 
            get => _hTGCfmTon;
            set
            {
                _hTGCfmTon = value;
                if (ConfigureUnit.Instance.Current.HTGCfmTon == ConfigureUnit.Instance.Desired.HTGCfmTon && value != null)
                {
                    foreach (NumericTextBox txtBox in ConfigureUnit.Instance.EntriesList)
                    {
                        if (txtBox.Name == "HTGEntry")
                            txtBox.IsSameEntry = true;
                    }
                    ServiceLocator.Current.GetInstance<ConfigureUnit>().ValidationConfigUnitSettings("Toggle");
                }
            }
        }
        /// <summary>
        /// Follows the EHNum pattern, except that the control name is matched without regard to
        /// case.
        /// </summary>
        public string FANOnlyCfm {
            get => _fANOnlyCfm;
            set
            {
                _fANOnlyCfm = value;
                if (ConfigureUnit.Instance.Current.FANOnlyCfm == ConfigureUnit.Instance.Desired.FANOnlyCfm && value != null)
                {
                    foreach (NumericTextBox txtBox in ConfigureUnit.Instance.EntriesList)
                    {
                        // Both sides are upper-cased, so "FanEntry", "fanentry" and "FANENTRY" all
                        // match.
                        if (txtBox.Name.ToUpper() == "FanEntry".ToUpper())
                            txtBox.IsSameEntry = true;
                    }
                    ServiceLocator.Current.GetInstance<ConfigureUnit>().ValidationConfigUnitSettings("Toggle");
                }
            }
        }
        /// <summary>
        /// Follows the EHNum pattern for the dehumidification reduction and the "DehumEntry" box.
        /// </summary>
        public string DehumReduction {
            get => _dehumReduction;
            set
            {
                _dehumReduction = value;
                if (ConfigureUnit.Instance.Current.DehumReduction == ConfigureUnit.Instance.Desired.DehumReduction && value != null)
                {
                    foreach (NumericTextBox txtBox in ConfigureUnit.Instance.EntriesList)
                    {
                        if (txtBox.Name == "DehumEntry")
                            txtBox.IsSameEntry = true;
                    }
                    ServiceLocator.Current.GetInstance<ConfigureUnit>().ValidationConfigUnitSettings("Toggle");
                }
            }
        }

        public bool DownStaging
        {
            get => _downStaging;
            set
            {
                _downStaging = value;
                this.RaisePropertyChanged("DownStaging");
            }
        }

        public bool HRPackage {
            get => _hRPackage;
            set
            {
                _hRPackage = value;
                this.RaisePropertyChanged("HRPackage");
            }
        }

        /// <summary>
        /// Follows the EHNum pattern for the heat recovery set point and the "HeatRecoveryEntry"
        /// box. HRPackageSetPointStr appends the unit symbol to this text.
        /// </summary>
        public string HRPackageSetPoint { 
            get => _hRPackageSetPoint;
            set
            {
                _hRPackageSetPoint = value;
                if (ConfigureUnit.Instance.Current.HRPackageSetPoint == ConfigureUnit.Instance.Desired.HRPackageSetPoint && value != null)
                {
                    foreach (NumericTextBox txtBox in ConfigureUnit.Instance.EntriesList)
                    {
                        if (txtBox.Name == "HeatRecoveryEntry")
                            txtBox.IsSameEntry = true;
                    }
                    ServiceLocator.Current.GetInstance<ConfigureUnit>().ValidationConfigUnitSettings("Toggle");
                }
            }
        }

        /// <summary>
        /// The backing store is _hSampleRate; apart from that it follows the EHNum pattern, with
        /// the "HeatRecSampleEntry" box.
        /// </summary>
        public string HRPSampleRate { 
            get => _hSampleRate;
            set
            {
                _hSampleRate = value;
                if (ConfigureUnit.Instance.Current.HRPSampleRate == ConfigureUnit.Instance.Desired.HRPSampleRate && value != null)
                {
                    foreach (NumericTextBox txtBox in ConfigureUnit.Instance.EntriesList)
                    {
                        if (txtBox.Name == "HeatRecSampleEntry")
                            txtBox.IsSameEntry = true;
                    }
                    ServiceLocator.Current.GetInstance<ConfigureUnit>().ValidationConfigUnitSettings("Toggle");
                }
            }
        }

        public bool LowLoopWaterProtection
        {
            get => _lowLoopWaterProtection;
            set
            {
                _lowLoopWaterProtection = value;
                this.RaisePropertyChanged("LowLoopWaterProtection");
            }
        }

        /// <summary>
        /// Follows the EHNum pattern for the low loop set point and the "LowLoopEntry" box.
        /// LowLoopSetPointStr reads this value.
        /// </summary>
        public string LowLoopSetPoint { 
            get => _lowLoopSetPoint;
            set
            {
                _lowLoopSetPoint = value;
                if (ConfigureUnit.Instance.Current.LowLoopSetPoint == ConfigureUnit.Instance.Desired.LowLoopSetPoint && value != null)
                {
                    foreach (NumericTextBox txtBox in ConfigureUnit.Instance.EntriesList)
                    {
                        if (txtBox.Name == "LowLoopEntry")
                            txtBox.IsSameEntry = true;
                    }
                    ServiceLocator.Current.GetInstance<ConfigureUnit>().ValidationConfigUnitSettings("Toggle");
                }
            }
        }

        /// <summary>
        /// Celsius counterpart kept apart from LowLoopSetPoint. Its test compares
        /// Current.LowLoopSetPoint with Desired.LowLoopSetPointCelcius, and a match flags the
        /// "LowLoopEntryCelsius" box.
        /// </summary>
        public string LowLoopSetPointCelcius
        {
            get=> _lowLoopSetPointCelcius;
            set
            {
                _lowLoopSetPointCelcius = value;
                if (ConfigureUnit.Instance.Current.LowLoopSetPoint == ConfigureUnit.Instance.Desired.LowLoopSetPointCelcius && value != null)
                {
                    foreach (NumericTextBox txtBox in ConfigureUnit.Instance.EntriesList)
                    {
                        if (txtBox.Name == "LowLoopEntryCelsius")
                            txtBox.IsSameEntry = true;
                    }
                    ServiceLocator.Current.GetInstance<ConfigureUnit>().ValidationConfigUnitSettings("Toggle");
                }
            }
        }

        public bool LockOutReset
        {
            get => _lockOutReset;
            set
            {
                _lockOutReset = value;
                this.RaisePropertyChanged("LockOutReset");
            }
        }

        /// <summary>
        /// Follows the EHNum pattern for the lockout count and the "NoofLockoutsEntry" box.
        /// </summary>
        public string LockOutNumber {
            get => _lockOutNumber;
            set
            {
                _lockOutNumber = value;
                if (ConfigureUnit.Instance.Current.LockOutNumber == ConfigureUnit.Instance.Desired.LockOutNumber && value != null)
                {
                    foreach (NumericTextBox txtBox in ConfigureUnit.Instance.EntriesList)
                    {
                        if (txtBox.Name == "NoofLockoutsEntry")
                            txtBox.IsSameEntry = true;
                    }
                    ServiceLocator.Current.GetInstance<ConfigureUnit>().ValidationConfigUnitSettings("Toggle");
                }
            }
        }

        /// <summary>
        /// TemperatureUnitText is computed from this flag, so its change is raised here as well.
        /// The other unit-dependent strings, such as FreezeProtectionStr, are not raised here.
        /// </summary>
        public bool TemperatureUnit
        {
            get => _temperatureUnit;
            set
            {
                _temperatureUnit = value;
                this.RaisePropertyChanged("TemperatureUnit");
                this.RaisePropertyChanged("TemperatureUnitText");
            }
        }

        /// <summary>
        /// Follows the EHNum pattern for the freeze protection value in the Fahrenheit field and
        /// the "FrezeProtectEntry" box.
        /// </summary>
        public string FreezeProtection { 
            get => _freezeProtection;
            set
            {
                _freezeProtection = value;
                if (ConfigureUnit.Instance.Current.FreezeProtection == ConfigureUnit.Instance.Desired.FreezeProtection && value != null)
                {
                    foreach (NumericTextBox txtBox in ConfigureUnit.Instance.EntriesList)
                    {
                        if (txtBox.Name == "FrezeProtectEntry")
                            txtBox.IsSameEntry = true;
                    }
                    ServiceLocator.Current.GetInstance<ConfigureUnit>().ValidationConfigUnitSettings("Toggle");
                }
            }
        }
        /// <summary>
        /// Compares Current.FreezeProtection with Desired.FreezeProtectionCelcius; a match flags
        /// the "FrezeProtectEntryCelsius" box.
        /// </summary>
        public string FreezeProtectionCelcius
        {
            get => _freezeProtectionCelcius;
            set
            {
                _freezeProtectionCelcius = value;
                if (ConfigureUnit.Instance.Current.FreezeProtection == ConfigureUnit.Instance.Desired.FreezeProtectionCelcius && value != null)
                {
                    foreach (NumericTextBox txtBox in ConfigureUnit.Instance.EntriesList)
                    {
                        if (txtBox.Name == "FrezeProtectEntryCelsius")
                            txtBox.IsSameEntry = true;
                    }
                    ServiceLocator.Current.GetInstance<ConfigureUnit>().ValidationConfigUnitSettings("Toggle");
                }
            }
        }
        /// <summary>
        /// Compares Current.HRPackageSetPoint with Desired.HRPackageSetPointCelcius; a match flags
        /// the "HeatRecoveryEntryCelsius" box.
        /// </summary>
        public string HRPackageSetPointCelcius
        {
            get => _hRPackageSetPointCelcius;
            set
            {
                _hRPackageSetPointCelcius = value;
                if (ConfigureUnit.Instance.Current.HRPackageSetPoint == ConfigureUnit.Instance.Desired.HRPackageSetPointCelcius && value != null)
                {
                    foreach (NumericTextBox txtBox in ConfigureUnit.Instance.EntriesList)
                    {
                        if (txtBox.Name == "HeatRecoveryEntryCelsius")
                            txtBox.IsSameEntry = true;
                    }
                    ServiceLocator.Current.GetInstance<ConfigureUnit>().ValidationConfigUnitSettings("Toggle");
                }
            }
        }

        /// <summary>
        /// Follows the EHNum pattern for the loop pump or valve compressor delay and the
        /// "LPCompressorDelayEntry" box.
        /// </summary>
        public string LoopCompressorDelay
        {
            get => _loopCompressorDelay;
            set
            {
                _loopCompressorDelay = value;
                if (ConfigureUnit.Instance.Current.LoopCompressorDelay == ConfigureUnit.Instance.Desired.LoopCompressorDelay && value != null)
                {
                    foreach (NumericTextBox txtBox in ConfigureUnit.Instance.EntriesList)
                    {
                        if (txtBox.Name == "LPCompressorDelayEntry")
                            txtBox.IsSameEntry = true;
                    }
                    ServiceLocator.Current.GetInstance<ConfigureUnit>().ValidationConfigUnitSettings("Toggle");
                }
            }
        }

        /// <summary>
        /// Unlike the numeric settings, this setter raises PropertyChanged before the Current and
        /// Desired comparison. Bound text therefore updates even when the entry is not flagged.
        /// </summary>
        public string SerialNumber {
            get => _SerialNumber;
            set
            {
                _SerialNumber = value;
                this.RaisePropertyChanged("SerialNumber");
                if (ConfigureUnit.Instance.Current.SerialNumber == ConfigureUnit.Instance.Desired.SerialNumber && value != null)
                {
                    foreach (NumericTextBox txtBox in ConfigureUnit.Instance.EntriesList)
                    {
                        if (txtBox.Name == "CustomSerialNumber")
                            txtBox.IsSameEntry = true;
                    }
                    ServiceLocator.Current.GetInstance<ConfigureUnit>().ValidationConfigUnitSettings("Toggle");
                    ConfigureUnit.Instance.EntriesList.Select(x => x.IsSameEntry).ToList();
                }
            }
        }

        /// <summary>
        /// The value is stored in upper case, so "abc12" is kept and read back as "ABC12". This is
        /// a different member from the plain ModelNumber auto-property, and CopyValues copies both.
        /// </summary>
        public string Model_Number {
            get => _Model_Number;
            set
            {
                // The null branch keeps null as it is, because calling ToUpper on null would
                // throw.
                if (value != null)
                {
                    _Model_Number = value.ToUpper();
                }
                else
                {
                    _Model_Number = value;
                }
                this.RaisePropertyChanged("Model_Number");
                if (ConfigureUnit.Instance.Current.Model_Number == ConfigureUnit.Instance.Desired.Model_Number && value != null)
                {
                    foreach (NumericTextBox txtBox in ConfigureUnit.Instance.EntriesList)
                    {
                        if (txtBox.Name == "customModelNumber")
                            txtBox.IsSameEntry = true;
                    }
                    ServiceLocator.Current.GetInstance<ConfigureUnit>().ValidationConfigUnitSettings("Toggle");
                    ConfigureUnit.Instance.EntriesList.Select(x => x.IsSameEntry).ToList();
                }
            }
        }

        /// <summary>
        /// Assigning this property raises no notification. A bound view sees the new value only
        /// after RaisePerpertyChangeEvent, whose list includes "HighEfficiencyMode".
        /// </summary>
        public bool HighEfficiencyMode
        {
            get => _highEfficiencyMode;
            set
            {
                _highEfficiencyMode = value;
            }
        }

        /// <summary>
        /// Like HighEfficiencyMode, this setter is silent. RaisePerpertyChangeEvent announces both
        /// "Alarmtype" and "AlarmtypeStr".
        /// </summary>
        public bool Alarmtype
        {
            get => _alarmtype;
            set
            {
                _alarmtype = value;
            }
        }

        #endregion

        #region PUBLIC VARIABLES
        /// <summary>
        /// Starting opacities: 0.3 for the general buttons and 1 for the save button. _entryValid
        /// starts true and is shared by EntryValid and IsSameEntry.
        /// </summary>
        public double _buttonsOpacity { get; set; } = 0.3;
        public bool _entryValid { get; set; } = true;
        public double _saveButtonOpacity { get; set; } = 1;
        public bool isDemo { get; set; }
        /// <summary>
        /// Plain text holder with no setter logic; it is separate from Model_Number, which
        /// upper-cases and compares.
        /// </summary>
        public string ModelNumber { get; set; } = MODEL_NUMBER;
        /// <summary>
        /// The date and both times are taken once, when the instance is built, and do not advance
        /// on their own.
        /// </summary>
        public DateTime SystemDate { get; set; } = DateTime.Now;
        public TimeSpan SystemTime { get; set; } = DateTime.Now.TimeOfDay;
        public TimeSpan SystemTime24hrFormat { get; set; } = DateTime.Now.TimeOfDay;
        /// <summary>
        /// Defaults stored as text so the text entries can bind to them. For example,
        /// FREEZE_PROTECTION_DEFAULT 26 becomes "26".
        /// </summary>
        public string _freezeProtection { get; set; } = FREEZE_PROTECTION_DEFAULT.ToString();
        public string _cFMPerTon { get; set; } = CFM_TON_DEFAULT.ToString();
        public string _dehumReduction { get; set; } = DEHUM_REDUCTION_DEFAULT.ToString();
        public string _hRPackageSetPoint { get; set; } = HRP_SP_DEFAULT.ToString();
        public string _hSampleRate { get; set; } = HRP_SAMPLE_RATE_DEFAULT.ToString();
        public String _eHNum { get; set; } = EH_NUM_DEFAULT.ToString();
        /// <summary>
        /// Kept as a nullable int rather than text, and it has no comparison or notification logic;
        /// CopyValues still copies it.
        /// </summary>
        public int? EHTimer { get; set; } = EH_TIMER_DEFAULT;
        public string _lowLoopSetPoint { get; set; } = LWP_SP_DEFAULT.ToString();
        public string _lockOutNumber { get; set; } = LOCKOUT_NUM_DEFAULT.ToString();
        public string _loopCompressorDelay { get; set; } = LP_COMPRESSOR_DELAY_DEFAULT.ToString();
        public bool _hRPackage { get; set; } = HRPACKAGE_DEFAULT;
        public bool _lockOutReset { get; set; } = LOCKOUT_RESET_DEFAULT;
        public string _hTGCfmTon { get; set; } = HTG_CFM_TON_DEFAULT.ToString();
        public string _fANOnlyCfm { get; set; } = FAN_ONLY_CFM_DEFAULT.ToString();
        private string _SerialNumber = SERIAL_NUMBER;
        private string _Model_Number = MODEL_NUMBER;
        /// <summary>
        /// The static initializer builds the first instance, and every later construction
        /// overwrites Instance through the constructor. Instance therefore refers to the most
        /// recently created object.
        /// </summary>
        public static ConfigDataTransfer Instance = new ConfigDataTransfer();

        public string ModelNumberConfigStr { get; set; } = "";
        public string SerialNumberConfigStr { get; set; } = "";
        /// <summary>
        /// Each new object makes itself the shared Instance, so building a temporary copy also
        /// replaces what other code reads from Instance.
        /// </summary>
        public ConfigDataTransfer()
        {
            Instance = this;
        }
        /// <summary>
        /// Returns "°C" when TemperatureUnit is true and "°F" otherwise. TemperatureUnit's setter
        /// raises this name too.
        /// </summary>
        public string TemperatureUnitText
        {
            get
            {
                return TemperatureUnit ? "°C" : "°F";
            }
        }
        /// <summary>
        /// Each EHNum step counts as 5. EHNum "3" yields "15", and a null EHNum converts to 0 and
        /// yields "0". Non-numeric text makes Convert.ToInt32 throw FormatException when the
        /// property is read.
        /// </summary>
        public string EHSize { get => (Convert.ToInt32(EHNum) * 5).ToString(); }

        /// <summary>
        /// These read-only strings map each bool to display text: true gives the first word and
        /// false the second. For example, OperationMode false shows "Comfort".
        /// </summary>
        public string OperationModeStr { get => OperationMode ? "Economy" : "Comfort"; }
        public string DownStagingStr { get => DownStaging ? "Latching" : "Unlatching"; }
        public string HRPackageStr { get => HRPackage ? "Enabled" : "Disabled"; }

        public string HighEfficiencyModeStr { get => HighEfficiencyMode ? "Enabled" : "Disabled"; }
        public string CompressorRunTimeResetStr { get => ResetCompressorRuntime ? "Enabled" : "Disabled"; }
        public string LowLoopWaterProtectionStr { get => LowLoopWaterProtection ? "Enabled" : "Disabled"; }
        /// <summary>
        /// True shows "On Y1" and false shows "On R"; the default LOCKOUT_RESET_DEFAULT true
        /// therefore shows "On Y1".
        /// </summary>
        public string LockOutResetStr { get => LockOutReset ? "On Y1" : "On R"; }
        public string TemperatureUnitStr { get => TemperatureUnit ? "ºC" : "ºF"; }
        /// <summary>
        /// Joins the raw value with the unit symbol. With the defaults, "120" and false become
        /// "120ºF". The Celsius fields are not used here.
        /// </summary>
        public string HRPackageSetPointStr { get => HRPackageSetPoint + TemperatureUnitStr; }
        public string LowLoopSetPointStr { get => LowLoopSetPoint + TemperatureUnitStr; }
        public string AlarmtypeStr { get => Alarmtype ? "Constant" : "Pulse"; }
        public string FreezeProtectionStr { get => (FreezeProtection + TemperatureUnitStr); }

        /// <summary>
        /// Same join with a fixed suffix. The default "26" in Fahrenheit gives "26ºF(Open Loop)".
        /// </summary>
        public string FreezeProtectiondefaultStr { get => (FreezeProtection + TemperatureUnitStr +"(Open Loop)"); }
        /// <summary>
        /// Captions are worked out on every read from ConfigureUnit.Instance.ActivateDemoModeLabel,
        /// which adds a "Demo__" prefix. None of these caption names is in
        /// RaisePerpertyChangeEvent's list.
        /// </summary>
        public string CoolingCFMperTon { get => ConfigureUnit.Instance.ActivateDemoModeLabel ? "Demo__Cooling CFM per Ton" : "Cooling CFM per Ton"; }
        public string HeatingCFMperTon { get => ConfigureUnit.Instance.ActivateDemoModeLabel ? "Demo__Heating CFM per Ton" : "Heating CFM per Ton"; }
        public string FanOnlyCFM { get => ConfigureUnit.Instance.ActivateDemoModeLabel ? "Demo__Fan Only CFM per Ton" : "Fan Only CFM per Ton"; }
        public string DehumidificationCFMreduction { get => ConfigureUnit.Instance.ActivateDemoModeLabel ? "Demo__Passive De-humidification CFM reduction" : "Passive De-humidification CFM reduction"; }
        public string ModeofOperation { get => ConfigureUnit.Instance.ActivateDemoModeLabel ? "Demo__Mode of Compressor Operation" : "Mode of Compressor Operation"; }
        public string Downstaging { get => ConfigureUnit.Instance.ActivateDemoModeLabel ? "Demo__Down-staging" : "Down-staging"; }
        public string HeatRecoveryPackage { get => ConfigureUnit.Instance.ActivateDemoModeLabel ? "Demo__Heat Recovery Package" : "Heat Recovery Package"; }
        public string HeatRecoverySetPoint { get => ConfigureUnit.Instance.ActivateDemoModeLabel ? "Demo__Heat Recovery Set Point" : "Heat Recovery Set Point"; }
        public string HeatRecoverySampleRate { get => ConfigureUnit.Instance.ActivateDemoModeLabel ? "Demo__Heat Recovery Sample Rate" : "Heat Recovery Sample Rate"; }
        public string AlarmType { get => ConfigureUnit.Instance.ActivateDemoModeLabel ? "Demo__Alarm Type" : "Alarm Type"; }
        public string ElectricHeatSize { get => ConfigureUnit.Instance.ActivateDemoModeLabel ? "Demo__Electric Heat Size" : "Electric Heat Size"; }
        public string ElectricHeatStagingTimer { get => ConfigureUnit.Instance.ActivateDemoModeLabel ? "Demo__Electric Heat Staging Timer" : "Electric Heat Staging Timer"; }
        public string LowLoopWaterProtectionLabel { get => ConfigureUnit.Instance.ActivateDemoModeLabel ? "Demo__Low Loop Water Protection (Boilerless)" : "Low Loop Water Protection (Boilerless)"; }
        public string LowLoopControlSetPoint { get => ConfigureUnit.Instance.ActivateDemoModeLabel ? "Demo__Low Loop Control Set Point" : "Low Loop Control Set Point"; }
        public string NumberofLockouts { get => ConfigureUnit.Instance.ActivateDemoModeLabel ? "Demo__Number of Lockouts" : "Number of Lockouts"; }
        public string TemperatureUnits { get => ConfigureUnit.Instance.ActivateDemoModeLabel ? "Demo__Units of Temperature" : "Units of Temperature"; }
        public string LockoutReset { get => ConfigureUnit.Instance.ActivateDemoModeLabel ? "Demo__Lockout Reset" : "Lockout Reset"; }
        public string FreezeProtectionLabel { get => ConfigureUnit.Instance.ActivateDemoModeLabel ? "Demo__Freeze Protection Strategy" : "Freeze Protection Strategy"; }
        public string LPCompressorDelay { get => ConfigureUnit.Instance.ActivateDemoModeLabel ? "Demo__Loop Pump/Valve Compressor Delay" : "Loop Pump/Valve Compressor Delay"; }
        public string HighEfficiencyModeLabel { get => ConfigureUnit.Instance.ActivateDemoModeLabel ? "Demo__High Efficiency Mode" : "High Efficiency Mode"; }
        public string CompressorRunTimeResetLabel { get => ConfigureUnit.Instance.ActivateDemoModeLabel ? "Demo__Compressor Runtime Counter Reset" : "Compressor Runtime Counter Reset"; }
        public string ModelNumberConfigLabel { get => ConfigureUnit.Instance.ActivateDemoModeLabel ? "Demo__Model Number" : "Model Number"; }
        public string SerialNumberConfigLabel { get => ConfigureUnit.Instance.ActivateDemoModeLabel ? "Demo__Serial Number" : "Serial Number"; }

        /// <summary>
        /// Raises its own name so bound buttons fade as soon as the value changes.
        /// </summary>
        public double SaveButtonOpacity
        {
            get => _saveButtonOpacity; set
            {
                _saveButtonOpacity = value;
                this.RaisePropertyChanged("SaveButtonOpacity");
            }
        }

        public double ButtonsOpacity
        {
            get => _buttonsOpacity;
            set
            {
                _buttonsOpacity = value;
                this.RaisePropertyChanged("ButtonsOpacity");
            }
        }

        /// <summary>
        /// Reads and writes the same _entryValid store as IsSameEntry.
        /// </summary>
        public bool EntryValid
        {
            get => _entryValid;
            set
            {
                _entryValid = value;
                this.RaisePropertyChanged("EntryValid");
            }
        }

        /// <summary>
        /// Shares _entryValid with EntryValid, so setting either one changes the other, but only
        /// this name is raised here. The NumericTextBox.IsSameEntry flags set by the setters above
        /// are a separate thing.
        /// </summary>
        public bool IsSameEntry
        {
            get => _entryValid;
            set
            {
                _entryValid = value;
                this.RaisePropertyChanged("IsSameEntry");
            }
        }

        public bool IsEntryEmpty
        {
            get => _isEntryEmpty;
            set
            {
                _isEntryEmpty = value;
                this.RaisePropertyChanged("IsEntryEmpty");
            }
        }

        /// <summary>
        /// Writes the private _ResetCompressorRuntime field. CompressorRunTimeResetStr depends on
        /// it but is raised only by Notify.
        /// </summary>
        public bool ResetCompressorRuntime
        {
            get => _ResetCompressorRuntime;
            set
            {
                _ResetCompressorRuntime = value;
                this.RaisePropertyChanged("ResetCompressorRuntime");
            }
        }

        /// <summary>
        /// Copies settings from configData through the public setters. Every setter's comparison,
        /// entry flagging and validation run for each field, in this order. SystemTime24hrFormat,
        /// EHSize and the Celsius fields are not assigned.
        /// </summary>
        public void CopyValues(ConfigDataTransfer configData)
        {
            this.ModelNumber = configData.ModelNumber;
            this.SerialNumber = configData.SerialNumber;
            this.Model_Number = configData.Model_Number;
            this.EHNum = configData.EHNum;
            this.SystemDate = configData.SystemDate;
            this.SystemTime = configData.SystemTime;
            this.CFMPerTon = configData.CFMPerTon;
            this.HTGCfmTon = configData.HTGCfmTon;
            this.FANOnlyCfm = configData.FANOnlyCfm;
            this.DehumReduction = configData.DehumReduction;
            this.DownStaging = configData.DownStaging;
            this.HRPackage = configData.HRPackage;
            this.HRPSampleRate = configData.HRPSampleRate;
            this.EHTimer = configData.EHTimer;
            this.LowLoopWaterProtection = configData.LowLoopWaterProtection;
            this.LockOutReset = configData.LockOutReset;
            this.LockOutNumber = configData.LockOutNumber;
            // TemperatureUnit is assigned first because the test below reads this object's new
            // unit, not the source's.
            this.TemperatureUnit = configData.TemperatureUnit;
            // The Fahrenheit freeze, heat recovery and low loop values are copied only when the
            // unit is false. With the unit true, these three keep whatever this instance held
            // before.
            if (this.TemperatureUnit == false)
            {
                this.FreezeProtection = configData.FreezeProtection;
                this.HRPackageSetPoint = configData.HRPackageSetPoint;
                this.LowLoopSetPoint = configData.LowLoopSetPoint;
            }
            this.LoopCompressorDelay = configData.LoopCompressorDelay;
            this.OperationMode = configData.OperationMode;
            this.Alarmtype = configData.Alarmtype;
            this.HighEfficiencyMode = configData.HighEfficiencyMode;
            this.ResetCompressorRuntime = configData.ResetCompressorRuntime;
            // A single batch of notifications at the end refreshes bindings for the settings whose
            // setters stay silent, such as the numeric texts, HighEfficiencyMode and Alarmtype.
            this.RaisePerpertyChangeEvent();
        }

        /// <summary>
        /// Raises PropertyChanged for each name in the list, in order, through Notify. A name added
        /// here reaches bound views only if a property with that name exists for them to re-read.
        /// </summary>
        public void RaisePerpertyChangeEvent()
        {
            var propertyList = new String[] { "ModelNumber","EHNum","SystemDate","SystemTime","SystemTime24hrFormat",
                "CFMPerTon","HTGCfmTon","FANOnlyCfm","DehumReduction","DownStaging","HRPackage","HRPackageSetPoint","HRPSampleRate","Alarmtype","AlarmtypeStr","StagingTimer",
                "LowLoopWaterProtection","LowLoopSetPoint","LockOutReset","LockOutNumber","TemperatureUnit","FreezeProtection","LoopCompressorDelay","EHSize","EHTimer","HRPackageSetPointStr","OperationMode",
                "FreezeProtectionStr","LowLoopSetPointStr","HighEfficiencyMode","ResetCompressorRuntime","FreezeProtectionCelcius","HRPackageSetPointCelcius","LowLoopSetPointCelcius"};
            foreach (var property in propertyList)
            {
                Notify(property);
            }
        }

        /// <summary>
        /// Public wrapper so other code can raise a change for any single property name, for
        /// example "EHSize" after EHNum has been set.
        /// </summary>
        public void Notify(string property)
        {
            this.RaisePropertyChanged(property);
        }
        #endregion
    }
}
