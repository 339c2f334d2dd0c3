/*
 * Groups several unrelated sets of fixed values: a helper that turns an enum's values into bytes,
 * seed values for a demo connection exposed to derived classes, string keys for pages, user-facing
 * message text, and UI colour, format and sizing values. Only EnumTools has behaviour; the other
 * classes are data that callers read. Most members are const and are copied into callers at
 * compile time. The static fields, including the static string in TextLabel, are process-wide and
 * can be reassigned at run time, so a change is seen by every later reader.
 */
using System;
using System.Collections.Generic;

namespace LANVETEC.Common.Constant
{
    public class EnumTools
    {
        #region PUBLIC METHODS

        /// <summary> 
        /// Return a list of bytes from any enum.
        /// </summary>
        /// <typeparam name="K"> Generic param is the name of the Enum type we want to retrieev a List from. </typeparam>
        /// <returns></returns>
        public static List<byte> GetByteList<K>()
        {
            // Enum.GetValues returns the values sorted by the unsigned magnitude of their
            // underlying value, so the list follows that order rather than declaration order.
            List<byte> msgList = new List<byte>();
            // K has no constraint, so if it is not an enum type GetValues throws
            // ArgumentException. Convert.ToByte throws OverflowException for any value outside 0
            // to 255, so HPCConfigCode, whose smallest member is 0x0101, fails on its first value.
            foreach (K val in System.Enum.GetValues(typeof(K)))
            { msgList.Add(System.Convert.ToByte(val)); }

            // A new list is built on every call. For BootloaderControlCharacter the result is
            // [0x01, 0x04, 0x10], and changing the returned list does not affect later calls.
            return msgList;
        }

        #endregion
    }

    /// <summary>
    /// The members are protected, except the public ones, so derived classes can read them. Field
    /// initializers run for every new object, so each instance gets its own byte arrays and
    /// strings. Date and Time are static and shared by all instances and callers.
    /// </summary>
    public class DemoConnectionConstants
    {
        #region PROPERTIES

        /// <summary>
        /// WaitTime is a ushort and RetryCount a byte, so they cannot exceed 65535 and 255. As
        /// protected const values, they are copied into derived classes when those are compiled.
        /// </summary>
        protected const ushort WaitTime = 1;
        protected const byte RetryCount = 3;
        protected const int TestmodeDuration = 20;
        protected const string PCBNum = "XXXXXXXXXX_DEMO";
        public const string DemoFirmwareVersion = "X.XX_DEMO";

        protected const int NormalTimerIntervall = 30;
        protected const int TestModeTimerIntervall = 10;
        protected const int UpdateTemperatureRange = 10;
        protected const int StatusChangeChance = 200;
        /// <summary>
        /// Together MinTemperature and MaxTemperature span -16 to 120, a difference of 136.
        /// UpdateTemperatureRange (10) and StatusChangeChance (200) are plain ints with no unit
        /// fixed here.
        /// </summary>
        protected const int MaxTemperature = 120;
        protected const int MinTemperature = -16;

        /// <summary>
        /// BlowerRPM has no initializer, so it starts at 0 in each instance.
        /// </summary>
        protected int BlowerRPM;
        /// <summary>
        /// These are public static fields, not constants. Any code can reassign them, and the
        /// change is seen by every instance and caller for the rest of the process.
        /// </summary>
        public static DateTime Date = new DateTime(2017, 1, 1);
        public static TimeSpan Time = new TimeSpan(10, 10, 00);

        /// <summary>
        /// ModelNum and SerialNum are instance fields, not const, so one object can change its own
        /// copies without affecting other instances.
        /// </summary>
        protected string ModelNum = "SM036-1VTC-FRTADC-CMGXXXXXD7HXXX4XXXXSBA";
        protected string SerialNum = "2940-040-000001-7735059881";
        /// <summary>
        /// readonly fixes only which array the field refers to; the elements of that array can
        /// still be assigned.
        /// </summary>
        protected readonly byte[] CHALLENGE = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
        /// <summary>
        /// Multi-byte values here are stored as separate bytes in the order shown. The arrays have
        /// lengths 1, 2 or 4, and each instance gets its own array objects.
        /// </summary>
        protected byte[] alarmType = new byte[] { 0x01 };
        protected byte[] cfmTon = new byte[] { 0x01, 0x2C };
        protected byte[] dehumReduction = new byte[] { 0x0F };
        protected byte[] downstagingSW = new byte[] { 0x00 };
        protected byte[] ehNum = new byte[] { 0x02 };
        protected int ehTimer = 300;
        protected byte[] ehTimerVal = new byte[] { 0x01, 0x65 };
        protected byte[] fanReduction = new byte[] { 0x32 };
        /// <summary>
        /// FirmwareVersion is a byte array, while DemoFirmwareVersion is a public const display
        /// string. They are separate values that nothing here links.
        /// </summary>
        protected byte[] FirmwareVersion = new byte[] { 0x02, 0x26 };
        protected byte[] freezeProtectSw = new byte[] { 0x1A };
        protected byte[] hrpSampleRate = new byte[] { 0x02 };
        protected byte[] hrpSP = new byte[] { 0x43, 0x0C, 0x00, 0x00 };
        protected byte[] hrpSW = new byte[] { 0x00 };
        protected byte[] htgCfmTon = new byte[] { 0x01, 0x65 };
        protected byte[] lockResetSw = new byte[] { 0x01 };
        protected byte[] lpDelay = new byte[] { 0x00, 0x2E };
        protected byte[] lwpSP = new byte[] { 0x42, 0x0C, 0x00, 0x00 };
        protected byte[] lwpsw = new byte[] { 0x00 };
        protected byte[] operMode = new byte[] { 0x00 };
        protected byte[] smartStageSW = new byte[] { 0x01 };
        protected byte[] stkOutNum = new byte[] { 0x02 };
        protected byte[] ResetCompressorRuntime = new byte[] { 0x00 };
        protected byte[] tempUnits = new byte[] { 0x00 };
        protected byte[] upstageTimer = new byte[] { 0x01, 0x2C };
        protected byte[] HighEfficiencyMode = new byte[] { 0x00 };

        #endregion
    }

    /// <summary>
    /// All 29 page keys are distinct. Some read as display text with spaces and others as single
    /// identifiers, and a member name can differ from its value: ConnectToUnitPage3 holds "Connect
    /// To Unit". Comparisons therefore depend on the value, not the member name.
    /// </summary>
    public class Pages
    {
        #region PROPERTIES
        public const string MainPage = "Main Page";
        public const string SplashScreen = "SplashScreen";
        public const string ConnectionGuide = "Connection Guide";
        public const string ConnectionWhereFind = "ConnectionWhereFind";
        public const string ShowWifiConnection = "ShowWifiConnection";
        public const string ConnectionGuideSetupInfo = "ConnectionGuideSetupInfo";
        public const string RootPage = "root";
        public const string GraphData = "Graphdata";
        public const string ConnectToUnitPage3 = "Connect To Unit";
        public const string LiveMonitor = "Live Monitor";
        public const string FaultHistory = "Fault History";
        public const string ConfigureUnitSettings = "Configure Unit Settings";
        public const string StoredDataConfiguration = "Stored Data Configuration";
        public const string StoredDataConfigurationFile = "Stored Data Configuration File";
        public const string StoredDataSnapShot = "Stored Data Snapshot";
        public const string ViewStoredSnapshotLiveMonitor = "ViewStoredSnapshotLiveMonitor";
        public const string AppInformation = "App Information";
        public const string UnitInformation = "Unit Information";
        public const string Legal = "Legal";
        public const string UserGuide = "User Guide";
        public const string ContactInfo = "Contact Information";
        public const string StoredConfigFolder = "Stored Config Folder";
        public const string StoredSnapshotFolder = "Stored Snapshot Folder";
        public const string StoredSnapshotFile = "Stored Snapshot File";
        public const string PdfView = "PdfView";
        public const string DemoMode = "DemoMode";
        public const string Help = "Help";
        public const string UnitDataManagement = "UnitDataManagement";
        public const string LiveMonitorAndFaultHistory = "LiveMonitorAndFaultHistory";
        #endregion
    }
    /// <summary>
    /// Every member is const except INVALIDOPERATIONMODE, which is a public static field that can
    /// change at run time.
    /// </summary>
    public class TextLabel
    {
        #region PROPERTIES

        public const string CONNECTION_SUCCESS = "You are now successfully connected to unit.";
        /// <summary>
        /// Unlike its neighbours, this is a mutable static string that starts as "Invalid". Any
        /// assignment changes the text for every later reader.
        /// </summary>
        public static string INVALIDOPERATIONMODE = "Invalid";
        public const string CONNECTION_LOST = "Lost connection to HPC";
        public const string CONNECTION_LOST_DESCRIPTION = "The application is unable to communicate with the HPC. The Main Menu will be displayed so a new connection can be established.";
        public const string HEATING_FL = "Heating FL";
        public const string COOLING_FL = "Cooling FL";

        //Buttons
        public const string OK = "OK";
        public const string CONTINUE = "Continue";
        public const string NO = "No";
        public const string YES = "Yes";
        public const string CANCEL = "Cancel";

        //Fixed Labels
        public const string SERIAL_NUMBER_LABEL = "Serial #: ";
        /// <summary>
        /// These labels end in ": " so a value can be appended directly; MODEL_LABEL + "X1" gives
        /// "Model #: X1".
        /// </summary>
        public const string MODEL_LABEL = "Model #: ";
        public const string OPERATION_MODE_LABEL = "Operation Mode: ";
        //Write Config
        public const string WRITE_TO_UNIT_CONFIRMATION = "Write Configuration to Unit?";
        public const string WRITE_DEFAULTS_TO_UNIT_DESCRIPTION = "Do you want to write the default configuration to the HPC unit?";
        //Write Config2
        public const string WRITE_CONFIG_TO_UNIT_DESCRIPTION = "Do you want to write the default configuration to the HPC unit?";
        //On Not Connected
        public const string NOT_CONNECTED = "No connection to HPC";
        public const string NOT_CONNECTED_DESCRIPTION = "The APP is not connected to an Heat Pump Controller (HPC). To use this feature please connect to a HPC or enter the DEMO mode.";
        //On Demo Mode
        public const string DEMOMODE = "Demo Mode";
        /// <summary>
        /// The embedded \n characters split the text into three lines when it is displayed.
        /// </summary>
        public const string DEMOMODE_START_DESCRIPTION = "You are about to enter Demo Mode. Demo Mode is intended for showcasing capabilities of the IXDALIN Thermotechnology Service and Configuration Tool.\nWhile in Demo Mode, you won't be connected to a Heat Pump Control unit. \nTo exit Demo Mode any time, please tap the Demo Mode on the bottom right corner and press OK.";
        public const string DEMOMODE_LEAVE_DESCRIPTION = "Do you want to deactivate Demo Mode?";
        //On Select Config File
        public const string SELECT_CONFIG_FILE = "Select available configuration file";
        //SENT_TO_UNIT
        public const string SENT_TO_UNIT = "Upload";
        public const string SENT_TO_UNIT_SUCCESSFUL = "User data has been sent successfully into HPC unit";
        public const string SENT_TO_UNIT_UNSUCCESSFUL = "Unable to send data to an HPC unit, please check the connection.";
        //SAVE_CONFIGURATION
        public const string SAVE_CONFIGURATION = "Save Configuration";
        //On FirmWare
        public const string SELECT_FIRMWIRE_VERSION = "Select HPC Software version for flashing";
        //Model Serial Popup
        public const string ENTER_MODEL_NUMBER = "Enter Model Number";
        public const string ENTER_SERIAL_NUMBER = "Enter Serial Number";
        //Code Behind Model Serial
        public const string ENTER_SERIAL_DESCRIPTION = "Please enter serial number";
        public const string ENTER_MODEL_DESCRIPTION = "Please enter model number";
        public const string ENTER_MODEL_NUMBER_FAILURE = "The model number is invalid, please provide a valid model number";
        public const string ENTER_MODEL_SERIAL_FAILURE = "The serial number is invalid, please provide a valid serial number";
        //On Retrieve Model & Serial
        public const string RETRIEVE_MODEL_AND_SERIAL = "Model number and Serial number input selection";
        /// <summary>
        /// Both texts open with the same sentence followed by \n, so the question or instruction
        /// starts on its own line.
        /// </summary>
        public const string RETRIEVE_MODEL_AND_SERIAL_SELECT_SCANNER = "Not able to retrieve model and serial number detail \nDo you want to scan Model and Serial number from bar code scanner?";
        public const string RETRIEVE_MODEL_AND_SERIAL_NO_SCANNER = "Not able to retrieve model and serial number detail \nPlease enter scan Model and Serial number details ";
        //On Fauilty Firmware
        public const string FAULTY_FIRMWARE = "An Error occured while communicating with HPC. ";
        public const string FAULTY_FIRMWARE_DESCRIPTION = "HPC firmware is corrupted / is faulty and needs to be updated. \nDo you want to proceed to update the HPC firmware? ";

        //Barcode Scanner
        public const string HIDE_INFO_TEXT = "Tap here to hide this information.";
        public const string BARCODE_SCANNER_SUCCESS_TITLE = "QR code scan complete.";
        /// <summary>
        /// Ends with ": " so the scanned text can be appended directly after it.
        /// </summary>
        public const string BARCODE_SCANNER_SUCCESS_MESSAGE = "The following has been copied to the clipboard: ";

        public const string BARCODE_SCANNER_ERROR_TITLE = "Error scanning QR code.";
        public const string BARCODE_SCANNER_ERROR_MESSAGE = "You may retry the QR code scanner or you may enter the password manually.";
        public const string BARCODE_SCANNER_USE_QUESTION = "Do you want to use the bar code scanner to retrieve the password?";
        public const string BARCODE_SCANNER_USE_TITLE = "Barcode Scanner ";

        public const string BARCODE_SCANNER_UNSUPPORTED = "Barcode scanner not supported";
        public const string BARCODE_SCANNER_UNSUPPORTED_DESCRIPTION = "Your device doesn't support the barcode scanner. Please enter model # and serial # manually.";
        public const string NEW_CONFIG_MESSAGE = "None or more then one device was selected. Creation of a new configuration is only possible for one device at a time.";

        //File Manager Feedback
        public const string FILE_GENERAL_ERROR_TITLE = "An error occured";
        public const string FILE_RENAME_ERROR_TITLE = "Error renaming file:";
        public const string FILE_RENAME_ERROR_MULTI_MESSAGE = "More than one file was selected. You can only rename one file at a time.";
        public const string FILE_RENAME_QUESTION_MESSAGE = "Are you sure you want to rename the selected file?";
        public const string FILE_RENAME_QUESTION_TITLE = "Confirm rename";
        public const string FILE_RENAME_ERROR_MESSAGE = "An error occured while renaming a file. Filename was either left empty or contained only invalid characters.";
        public const string FILE_RENAME_SUCESS_TITLE = "File rename success";
        public const string FILE_RENAME_SUCESS_MESSAGE = "Selected file has been renamed.";
        public const string FILE_DELETE_ERROR_TITLE = "Error deleting file";
        public const string FILE_DELETE_ERROR_MESSAGE = "No item has been selected or the operation has been canceled.";
        public const string FILE_DELETE_ZERO_ERROR_MESSAGE = "No item selected";
        public const string FILE_DELETE_QUESTION_TITLE = "Are you sure you want to delete the selected file?";
        public const string FILE_DELETE_QUESTION_MESSAGE = "";

        public const string FILE_DELETE_SUCESS = "Deletion of the file was successful";
        /// <summary>
        /// Ends with \n, so an appended file name starts on a new line.
        /// FILE_ENTER_NEW_NAME_INVALIC_CHARS starts with \n and lists the characters . / : and \.
        /// The \\ escape is one backslash, followed by a space.
        /// </summary>
        public const string FILE_ENTER_NEW_NAME = "Enter a new filename for:\n";
        public const string FILE_ENTER_NEW_NAME_INVALIC_CHARS = "\nFilenames may not contatin these characters: \n./:\\ ";

        public const string FILE_CONFIGURATION_FILES = "Configuration Files";
        public const string FILE_SNAPSHOT_FILES = "Snapshot Files";
        /// <summary>
        /// Ends with " | " so the next breadcrumb segment follows the separator.
        /// </summary>
        public const string FILE_BREADCRUMBS_START = "Stored Data Management | ";
        public const string FILE_BREADCRUMBS_ALL_FILES = "All Files";
        public const string FILE_DIRECTORY_TITLE = "Folders";
        public const string FILE_DIR_INFO_TEXT = "On this screen, you can click on a folder to open it and see saved Configurations and Snapshots inside. You can, also, create a new configuration file in a selceted folder, rename a folder or delete a folder.";
        public const string LOAD_COMPLETE = "Load complete";

        public const string FILE_BUTTON_SELECT_ALL = "Select All";
        public const string FILE_BUTTON_RENAME = "Rename";
        public const string FILE_BUTTON_DELETE = "Delete";
        public const string FILE_BUTTON_NEW_CONFIG = "New Configuration";
        /// <summary>
        /// Each sort caption carries a ▼ after a space.
        /// </summary>
        public const string FILE_BUTTON_SORT_DATE = "Date ▼";
        public const string FILE_BUTTON_SORT_NAME = "Name ▼";
        public const string FILE_BUTTON_SORT_SERIAL = "Serial ▼";


        public const string SEARCHBOX_PLACEHOLDER_TEXT = "Search";

        //Unit/Snapshot Mismatch
        public const string MODEL_MISMATCH_TITLE = "Warning: Model Mismatch";
        public const string MODEL_MISMATCH_MESSAGE = "The settings you are about to load are saved from a Heat Pump Controller with a different Model Number than the HPC you are currently connected to. \nAre you sure you want to load these configurations?";

        public const string PLEASE_WAIT_TITLE = "Please Wait";
        public const string PLEASE_WAIT_MESSAGE = "Configuration is loading";


        public const string SELECT_SNAPSHOT_FILE = "Select snapshot file";

        //Compressor
        public const string COMPRESSOR_STAGE1ON = "Stage 1";
        public const string COMPRESSOR_STAGE2ON = "Stage 2";
        public const string COMPONENT_OFF = "OFF";
        public const string COMPONENT_ON = "ON";
        public const string ON = "On";
        public const string OFF = "Off";
        public const string COOLING = "Cooling";
        public const string HEATING = "Heating";
        public const string EMERGENCY_HEATING = "Emergency Heating";
        public const string STANDBY = "Standby";
        public const string UNKNOWN = "Unknown";
        public const string FAN_ONLY = "Fan Only";
        public const string ECONOMY = "Economy";
        public const string COMFORT = "Comfort";
        public const string PULSE = "Pulse";
        public const string CONSTANT = "Constant";
        public const string LATCHING = "Latching";
        public const string UNLATCHING = "Unlatching";
        public const string DEGREE_F = "ºF";
        public const string DEGREE_C = "ºC";
        public const string ON_Y = "On Y1";
        public const string ON_R = "On R";
        //Filter
        public const string ENABLED = "Enabled";
        public const string DISABLED = "Disabled";

        //Freeze Protection
        public const string OPENLOOP = "(Open Loop)";


        //Wh Written on Snapshot
        public const string CURRENT_SNAPSHOT_TITLE = "HPC System Snapshot";
        /// <summary>
        /// Each of these short codes holds exactly its own member name as text; for example, FZE
        /// holds "FZE".
        /// </summary>
        public const string EWT = "EWT";
        public const string LWT = "LWT";
        public const string RAT = "RAT";
        public const string DAT = "DAT";
        public const string DWT = "DWT";
        public const string DRT = "DRT";
        public const string FZE = "FZE";
        public const string FZC = "FZC";
        public const string G = "G";
        public const string O = "O";
        public const string Y1 = "Y1";
        public const string Y2 = "Y2";
        public const string W1 = "W1";
        public const string W2 = "W2";
        public const string H = "H";
        public const string TEST_MODE = "Test Mode Confirmation";
        public const string TEST_MODE_DESCRIPTION = "Tap continue to enter the test mode. All timers will be set to 10 seconds.";
        public const string TEST_MODE_OFF_DESCRIPTION = "Do you want to exit from Test mode?";
        public const string NO_RESPONSE_DESCRIPTION = "No Response From WIM!";
        public const string NONE = "None";


        // Build 61645 - Text labels ------
        public const string ERROR_TITLE = "An error occurred";
        public const string SUCCESS = "Success";
        public const string CONFIRM = "Confirmation needed";
        public const string SUBMIT = "Submit";
        public const string CONFIRM_OVERWRITE = "Confirm overwrite current configruation";
        public const string CONFIGURATION_CUSTOM_NAME = "Select a custom name for this configuration.";

        /// <summary>
        /// The escaped quotes make the dialog show No inside double quotes.
        /// </summary>
        public const string CONFIRM_OVERWRITE_DESCRIPTION = "Do you want to overwrite the previous saved configuration? Select \"No\" to save into a new file.";

        public const string CONFIRM_DELETE = "Confirm delete";
        public const string CONFIRM_DELETE_DESCRIPTION = "Selected file(s) is going to be deleted.Do you want to continue?";
        public const string CONFIRM_DELETE_DESCRIPTION_FOLDER = "If you delete the folder(s), both the snapshot and configuration file(s) inside the folder will also be deleted.Do you want to continue?";
        public const string SAVE_CONFIGURATION_CONFIRMATION = "Do you really want to save current configuration?";
        public const string FILE_DELETE_QUESTION_DESCRIPTION = "Do really you want to delete the selected files?";
        public const string UNITINFORMATIONSTRIPDESCRIPTION = "The Application must be connected to the HPC device in order to view the HPC information";
        public const string MONITOR_NOT_AVAILABLE_UNCONNECTED = "To use Live Monitor, please connect to a HPC system or start Demo Mode.";
        public const string UPDATE_CONFIGURATION_DESCRIPTION = "Do you really want to write the configuration to the device?";
        public const string CONFIRM_UPDATE = "Confirm write configuration";
        public const string FILE_READ_UNSUCCESSFUL = "Unable to read from selected file.";
        public const string MISSING_FILENAME = "Invalid filename. Could not save file.";
        public const string NOT_CONNECTED_LABEL = "Not Connected";
        public const string PASSWORDERROR = "Password is incorrect";
        public const string PASSWORDERROR_TITLE = "Incorrect Password";

        public const string DISCONNECT = "Disconnect from Unit";
        public const string DISCONNECT_MESSAGE = "Are you sure you would like to disconnect from the unit?";
        public const string DISCONNECT_DEMO = "End Demo Mode";
        public const string DISCONNECT_MESSAGE_DEMO = "Do you want to end Demo Mode?";
        public const string NOAPP_UPDATE = "Information";
        public const string NOAPP_UPDATE_DESCRIPTION = "No Updates Available";

        public const string APP_UPDATE = "Confirmation";
        public const string APP_UPDATE_DESCRIPTION = "New version Of HPC App is available.Do you want to update?";
        public const string DEMOMODE_DISCONNECTMESSAGE = "By connecting to the unit, you will end Demo Mode";
        public const string CONNECTION_DISCONNECTMESSAGE = "By continuing to Demo Mode, you will be disconnected from the unit";
        public const string FREEZE_PROTECTION_STRATEGY_ALTERATION = "Freeze Protection Strategy";
        public const string RESET_COMPRESSOR_RUNTIME_WARNING = "Do you really want to reset the compressor run time?";
        public const string FREZEE_PROTECTION_RUNTIME_WARNING = "Do you really want to change the freeze protection value? Serious unit damage can occur if not educated when to change this value!";
        public const string SOCKET_OPEN_UNSUCCESSFUL = "Unable to connect. Please try again";
        public const string NEWWIFICONNECTEDTEXT = "Your system is connected with Wi-Fi. Do you want to connect to the HPC unit now?";
        public const string BOOTMODE_CONNECTED = "Connected to Boot-loader";

        public const string HPC_DISCONNECTED_TEXT = "Connection with the Heat Pump was lost. Please reestablish the connection with the Heat Pump.";

        public const string NO_RESPONSE_FROM_CRP = "No response from unit. Please contact customer service.";

        public const string FLASH_FAILURE_TEXT = "Flash failed due to lost connection with Heat Pump. Please reestablish the connection with the Heat Pump and flash again.";

        public const string FLASH_FAILURE = "Flash Error";
        public const string HEAT_RECOVERY_SETPOINT_ALTERATION = "Heat Recovery Set Point";
        public const string HEAT_RECOVERY_SETPOINT_ALTERATION_CONFIRMATION = "Warning! Scalding can occur from increasing the temperature beyond factory setting. Are you sure you want to continue?";

        #endregion
    }

    /// <summary>
    /// Declared internal, so it is visible only within this assembly. It mixes const strings with
    /// static fields that are set or changed at run time.
    /// </summary>
    internal static class UIConstants
    {
        #region PROPERTIES

        /// <summary>
        /// Two colours written as #RRGGBB hex strings.
        /// </summary>
        public const string TableRowOddColor = "#04527D";
        public const string TableRowEvenColor = "#112D44";

        /// <summary>
        /// Composite formats for string.Format. DATE_FORMAT gives two-digit month and day and a
        /// four-digit year, and TIME_FORMAT gives 24-hour time with seconds. In .NET custom
        /// formats, '/' and ':' become the current culture's date and time separators, so the
        /// output can differ by culture.
        /// </summary>
        public const string DATE_FORMAT = "{0:MM/dd/yyyy}";
        public const string TIME_FORMAT = "{0:HH:mm:ss}";

        /// <summary>
        /// These start at 0 until assigned and, being static, hold one value per process.
        /// </summary>
        public static double AppCurrentWindowHeight;
        public static double AppCurrentWindowWidth;
        public static double AppDistanceFromTopBottom;
        public static string DeviceNotConnectedNotInternet = "To check for app updates, please connect to internet.";
        /// <summary>
        /// Static field initializers run in declaration order, so DeviceNotConnectedNotInternet is
        /// already set when this concatenation runs. Declared above it, this field would append
        /// null, which string concatenation treats as empty. The result is computed once, so a
        /// later change to DeviceNotConnectedNotInternet is not reflected here.
        /// </summary>
        public static string DemoModeNotInternet = "You will be disconnected automatically from DEMO mode . " + DeviceNotConnectedNotInternet;
        /// <summary>
        /// string.Format gets no arguments and the text has no braces, so the text comes back
        /// unchanged.
        /// </summary>
        public static string DeviceConnectedNotInternet = string.Format("You cannot check for app updates because you are not connected to the internet. To check for app updates, please connect to internet. By continuing you will be automatically disconnected from the unit.");
        public static string ErrorStripType = "ErrorStrip";
        /// <summary>
        /// Together MinOpacity and MaxOpacity give a range of 0.3 to 1.
        /// </summary>
        public static double MinOpacity = 0.3;
        public static double MaxOpacity = 1;
        #endregion

    }

}
