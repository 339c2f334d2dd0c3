/*
 * Holds app-wide fixed text, folder and type names, validation patterns and version strings, plus
 * a few static properties that act as mutable state shared by every caller in the process. The
 * const members are copied into the code that uses them at compile time, so a changed value
 * reaches other assemblies only after they are rebuilt. The static readonly strings and the
 * auto-properties are read at run time instead.
 */
using System;

namespace LANVETEC.Common.Constant
{
    public static class AppDataConstants
    {
        #region PROPERTIES

        public const int YEAR = 2017;
        public const string CONTACT = "Please Call +1 (555) 010 0199";
        public const string RELEASE_DATE = "04/01/2019";
        public const string DEMO_RELEASE_DATE = "MM/DD/YYYY";
        /// <summary>
        /// The concatenated literals fold into one constant string. Paragraphs are separated by a
        /// blank line made of two consecutive newlines, so dropping one "\n" joins a heading to its
        /// paragraph.
        /// </summary>
        public const string LEGAL_NOTICE = "Personal Information" + "\n"+
                                            "\n" +
                                           "Ixdalin, Ixdalin Group only stores personal information that is necessary for registering your product for warranty, in order to perform warranty and maintenance checks and for service purposes." + "\n" +
                                           "\n" +
                                           "All data necessary for the correct operation of this product is stored only in your Ixdalin Service and Configuration Tool. When using the apps all of the data is stored within your mobile device. This data is protected by your presonal password and can be viewed and edited by you within the app at your convenience at any time.\n" +
                                           "\n" +
                                           "Ixdalin, Ixdalin Group does not have access to your personal information\n" +
                                           "\n" +
                                           "Ixdalin, Ixdalin Group can see whether your Service and Configuration Tool is online, but does not have access to your personal information. If necessary, you can authorize Ixdalin, Ixdalin Group to have temporary access to your Service and Configuration Tool controller. This temporary access can be revoked at any time by turning it Off within the app.\n" +
                                           "\n" +
                                           "Software updates"  + "\n" +
                                           "Your Ixdalin Service and Configuration Tool's software is updated automatically. All information requested by your Ixdalin Service and Configuration Tool during an update is sent encrypted, via secure server." +
                                           "\n" +
                                           "\n" +
                                           "Note:" +
                                           "\n" +
                                           "Once this product has been installed and is in use (and by installing and using the app) you are deemed to accept the above. If you object to the storage and use of your personal information as referred above, please report to us in writing. We will then delete you from our records.\n"+
                                           "More information regarding legal and privacy information can be viewed by visiting: \n" +
                                           "\n"+
                                           "http://www.climate-info.example";

        public const string ROOT_PATH = "BRIVONOR_APP";
        public const string DEVICE_CLASS = "BRIVONOR";
        /// <summary>
        /// Composite format for string.Format. It writes fixed-width fields from year down to
        /// second, joined only by literal hyphens. Timestamps made with it sort as text in time
        /// order and contain no slashes or colons.
        /// </summary>
        public const string TIMESTAMP_FORMAT_STRING = "{0:yyyy-MM-dd-HH-mm-ss}";
        /// <summary>
        /// Folder names are upper-case while the matching *_TYPE values are lower-case, so the two
        /// sets do not match each other in case-sensitive comparisons.
        /// </summary>
        public const string CONFIGURATION_FOLDER = "CONFIGURATION";
        public const string CONFIGURATION_TYPE = "configuration";
        public const string SNAPSHOT_FOLDER = "SNAPSHOT";
        public const string FAULT_SNAPSHOT_FOLDER = "FAULT";
        public const string SNAPSHOT_TYPE = "snapshot";
        public const string COPYRIGHT = "|Ixdalin Thermotechnology|© Copyright";
        /// <summary>
        /// The value is four underscores, not an empty string, so a test with string.IsNullOrEmpty
        /// does not match it.
        /// </summary>
        public const string EMPTYSTRING = "____";
        public const string FOLDER = "folder";
        public const string FILE = "file";
        public const string HPC = "Heat Pump Controller";
        public const string DEMO_HPC = "Demo Heat Pump Controller";
        /// <summary>
        /// Each *_OPENBRACKET value is its base label followed by "(" with no space. Closed with
        /// CLOSEBRACKET, HPC_OPENBRACKET + "A1" + CLOSEBRACKET gives "Heat Pump Controller(A1)".
        /// </summary>
        public const string HPC_OPENBRACKET = "Heat Pump Controller(";
        public const string CLOSEBRACKET = ")";
        public const string LIVESNAPSHOT = "Live Snapshot";
        public const string LIVESNAPSHOT_OPENBRACKET = "Live Snapshot(";
        public const string CONFIGURATION = "Configuration";
        public const string CONFIGURATION_OPENBRACKET = "Configuration(";
        /// <summary>
        /// Demo labels put "Demo__" (two underscores) in front of the normal label, so they never
        /// equal the non-demo values.
        /// </summary>
        public const string DEMO_LIVESNAPSHOT = "Demo__Live Snapshot";
        public const string DEMO_LIVESNAPSHOT_OPENBRACKET = "Demo__Live Snapshot(";
        public const string DEMO_CONFIGURATION = "Demo__Configuration";
        public const string DEMO_CONFIGURATION_OPENBRACKET = "Demo__Configuration(";
        public const string CURRENT_SNAPSHOT = "CurrentSnapshot";
        public const string FAULT_SNAPSHOT = "faultSnapshot";
        public const string IMPORT_FOLDER = "importfolders";
        public const string IMPORT_FILE = "importfiles";
        public const string IMPORT_CONFIG = "importconfig";
        public const string VIEW_CONFIG = "viewconfig";
        public const string VIEW_SNAPSHOT = "viewsnapshot";
        public const string DEMO_CREATED_DATETIME = "MM/DD/YYYY HH:MM AM/PM";
        /// <summary>
        /// The pattern is anchored at both ends with +, so the whole entry must consist of one or
        /// more allowed characters, and an empty entry fails.
        /// </summary>
        public const string ENTRY_VALIDATION = "^[A-Za-z0-9- _]+$";
        /// <summary>
        /// Inside the character class, ^ when not first, $, *, ( and ) are literals, so these
        /// symbols are matched as plain characters.
        /// </summary>
        public const string ENTRY_VALIDATIONFile = "^[A-Za-z0-9-@()#$%^&* _]+$";
        public const string AppUpdateUrl = "https://hvac-updates.example/app-download/";
         
        /// <summary>
        /// Each static auto-property holds one value for the whole process, starting at false, and
        /// every reader sees the last assignment.
        /// </summary>
        public static bool IsTermsAndConditionCheckedProperty { get; set; } = false;
        public static bool IsPrivacyCheckedProperty { get; set; } = false;
        public static bool IsUserGuideShowProperty { get; set; } = false;
        public static bool IsConnectionGuideShowProperty { get; set; } = false;
        /// <summary>
        /// Declared static readonly rather than const, so the string is read at run time and not
        /// compiled into callers.
        /// </summary>
        public static readonly string APPVERSION = "1.0.0";
        public static readonly string DEMO_APPVERSION = "DEMO_1.0.0";
        /// <summary>
        /// There is no initializer, so the value is DateTime.MinValue until something assigns it.
        /// </summary>
        public static DateTime LastUpdateCheckDateProperty {get;set;}

        #endregion
    }
}
