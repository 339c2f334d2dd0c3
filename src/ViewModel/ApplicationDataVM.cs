/*
 * Holds application-wide display data for the view: fixed texts such as version, contact, dates
 * and legal notice, plus flags for internet connection, update availability and temperature unit.
 * A shared Instance is created when the type initializes. Each construction runs
 * CheckForAppUpdate, which sets both flags to false through their fields. Only the
 * InternetConnection and UpdateAvaiable setters raise PropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Net.NetworkInformation;
using LANVETEC.Common.Constant;
using SimpleWifi;


namespace LANVETEC.ViewModel
{
    /// <summary>
    /// Class Application Data VM.
    /// </summary>
    public class ApplicationDataVM : INotifyPropertyChanged
    {
        private bool appUpdateAvailable;
        private bool internetConnection;

        /// <summary>
        /// The version is read from AppDataConstants on each get, and line breaks split the text
        /// into three lines.
        /// </summary>
        public string Copyright => $"App Version {AppDataConstants.APPVERSION}\nIxdalin Thermotechnology\n© Copyright 2017";

        public event PropertyChangedEventHandler PropertyChanged;

        public bool InternetConnection
        {
            get
            {
                return internetConnection;
            }
            set
            {
                internetConnection = value;
                // Raises PropertyChanged on every set, even when the value has not changed.
                RaisePropertyChanged("InternetConnection");
            }
        }

        public bool UpdateAvaiable
        {
            get
            {
                return appUpdateAvailable;
            }
            set
            {
                appUpdateAvailable = value;
                // The notification carries the property's own spelling "UpdateAvaiable", which
                // bindings must match.
                RaisePropertyChanged("UpdateAvaiable");
            }
        }

        public string Contact => "Please Call +1 (555) 010 0199";

        public string AppVersion => AppDataConstants.APPVERSION;

        public string ReleaseDate => "04/01/2019";

        public string UpdateCheckDate => "04/01/2019";

        public string LegalNotice => "Personal Information\n\nIxdalin, Ixdalin Group only stores personal information that is necessary for registering your product for warranty, in order to perform warranty and maintenance checks and for service purposes.\n\nAll data necessary for the correct operation of this product is stored only in your Ixdalin Service and Configuration Tool. When using the apps all of the data is stored within your mobile device. This data is protected by your presonal password and can be viewed and edited by you within the app at your convenience at any time.\n\nIxdalin, Ixdalin Group does not have access to your personal information\n\nIxdalin, Ixdalin Group can see whether your Service and Configuration Tool is online, but does not have access to your personal information. If necessary, you can authorize Ixdalin, Ixdalin Group to have temporary access to your Service and Configuration Tool controller. This temporary access can be revoked at any time by turning it Off within the app.\n\nSoftware updates\nYour Ixdalin Service and Configuration Tool's software is updated automatically. All information requested by your Ixdalin Service and Configuration Tool during an update is sent encrypted, via secure server.\n\nNote:\nOnce this product has been installed and is in use (and by installing and using the app) you are deemed to accept the above. If you object to the storage and use of your personal information as referred above, please report to us in writing. We will then delete you from our records.\nMore information regarding legal and privacy information can be viewed by visiting:\n\nhttp://www.heating-products.example";

        private bool isCelsius;
        /// <summary>
        /// The setter stores the value without raising PropertyChanged, so bindings to IsCelsius or
        /// to the derived Temperature are not refreshed when it changes.
        /// </summary>
        public bool IsCelsius
        {
            get
            {
                return isCelsius;
            }

            set
            {
                if (value != isCelsius)
                {
                    isCelsius = value;
                }

            }
        }

        /// <summary>
        /// Derived from isCelsius: false, the default, gives "F", and true gives "C".
        /// </summary>
        public string Temperature
        {
            get
            {
                if (!isCelsius)
                {
                    return "F";
                }
                else
                {
                    return "C";
                }
            }
        }

        /// <summary>
        /// A shared instance. The constructor is also public, so any other instance runs its own
        /// update check.
        /// </summary>
        public static ApplicationDataVM Instance { get; } = new ApplicationDataVM();

        public ApplicationDataVM()
        {
            CheckForAppUpdate();
        }

        /// <summary>
        /// Writes the field directly, so no PropertyChanged is raised, and InternetConnection is
        /// false after this call.
        /// </summary>
        public void CheckInternetConnection()
        {
            internetConnection = false;
        }

        /// <summary>
        /// Called from the constructor. It sets both flags to false through their fields, bypassing
        /// the notifying setters.
        /// </summary>
        public void CheckForAppUpdate()
        {
            CheckInternetConnection();
            appUpdateAvailable = false;
        }

        protected void RaisePropertyChanged(string name)
        {
            // With no subscribers, PropertyChanged is null and nothing is invoked.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }


    }
}
