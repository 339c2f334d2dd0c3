/*
 * Scans for, selects and joins Wi-Fi networks through the SimpleWifi library, with one Wifi object
 * and the current selection held in static fields that every instance shares. ScanWiFi stores the
 * visible access points, ordered by signal strength. scan narrows their names to networks starting
 * with "IXDALIN" for display, and GetSelectedAccessPointFromSSID picks one by name into
 * selectedAP. ConnectToWIFI chains selection, the password check and an asynchronous Connect that
 * overwrites any stored profile, and maps each outcome to a WifiValidationStatus. The private
 * console helpers take an index typed by the user against the same stored list.
 */
using LANVETEC.Constant;
using LANVETEC.Model;
using SimpleWifi;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace LANVETEC.Service
{
    /// <summary>
    /// The Wifi object, the selected access point and the auth request are static. Call order
    /// matters: ScanWiFi, then GetSelectedAccessPointFromSSID, then IsPasswordRequired, then
    /// Connect.
    /// </summary>
    public class WifiConnectionService
    {
        /// <summary>
        /// Static backing for the overwrite property, so every instance reads and writes the same
        /// value.
        /// </summary>
        private static int _overwrite = 0;
        /// <summary>
        /// Held per instance and filled by scan.
        /// </summary>
        public ObservableCollection<WifiItem> wifiItems = new ObservableCollection<WifiItem>();
        /// <summary>
        /// Set by ScanWiFi and null before the first scan, so GetSelectedAccessPointFromSSID and
        /// the console helpers need a scan first.
        /// </summary>
        public IEnumerable<AccessPoint> accessPoints;
        public static Wifi wifiObj;
        public static AccessPoint selectedAP;
        public static AuthRequest authRequest;
        private bool wifiNotAccessable;
        public static WifiConnectionService Instance { get; } = new WifiConnectionService();


        /// <summary>
        /// The null check makes every instance share one Wifi object and attaches the status
        /// handler only once.
        /// </summary>
        public WifiConnectionService()
        {
            if (wifiObj == null)
            {
                wifiObj = new Wifi();
                wifiObj.ConnectionStatusChanged += wifi_ConnectionStatusChanged;

            }
        }

        public int overwrite
        {
            get
            {
                return _overwrite;
            }
            set
            {
                _overwrite = value;
            }
        }
        public bool WifiNotAccessable
        {
            set
            {
                wifiNotAccessable = value;
            }
        }
        public bool WifiConnectionStatus
        {
            get
            {
                return wifiObj.ConnectionStatus == WifiStatus.Connected;
            }
        }
        public bool IsWiFiAccessable
        {
            get
            {
                return !wifiObj.NoWifiAvailable;
            }
        }

        public ObservableCollection<WifiItem> scan()
        {
            if (!IsWiFiAccessable)
            {
                WifiNotAccessable = true;
                // A new empty collection is returned here, not wifiItems, so the previously
                // listed networks are left as they were.
                return new ObservableCollection<WifiItem>();
            }
            // Matches are appended to wifiItems and never removed, so a network seen in an
            // earlier scan stays listed after it goes out of range.
            foreach (string ss in ScanWiFi())
            {
                WifiItem wifiItem = new WifiItem { SSID = ss };
                // Only names with the IXDALIN prefix are listed.
                if (wifiItem.SSID.StartsWith("IXDALIN"))
                {

                    // Contains goes through WifiItem's Equals, since each item built here is a new
                    // object.
                    if (!wifiItems.Contains(wifiItem))
                    {
                        wifiItems.Add(wifiItem);
                    }
                }
            }
            return wifiItems;
        }

        public string[] ScanWiFi()
        {
            // Strongest signal first. GetAccessPoints is called once per scan, but the deferred
            // sort runs again each time accessPoints is enumerated.
            accessPoints = wifiObj.GetAccessPoints().OrderByDescending(r => r.SignalStrength);
            return accessPoints.Select(r => r.Name).ToArray();
        }
        public bool GetSelectedAccessPointFromSSID(string ssid)
        {
            int index = 0;
            // index is still 0 here, so this returns false only when the last scan found no access
            // points.
            if (index > accessPoints.ToArray().Length || accessPoints.ToArray().Length == 0)
            {
                return false;
            }
            // When two access points share a name, the first match, the one with the stronger
            // signal, is selected.
            foreach (AccessPoint ap in accessPoints)
            {
                if (ap.Name == ssid)
                {
                    // index counts the passes, so the element taken from the re-sorted list is the
                    // one whose name matched.
                    selectedAP = accessPoints.ToList()[index];
                    return true;
                }
                index++;
            }
            return false;
        }

        public bool IsPasswordRequired()
        {
            // Each call stores a new AuthRequest for Connect to use. It must therefore run after
            // selectedAP is chosen and before Connect.
            authRequest = new AuthRequest(selectedAP);

            return authRequest.IsPasswordRequired;
        }
        public bool IsProfileExist()
        {
            return selectedAP.HasProfile;
        }
        public bool PasswordValidationStatus(string password)
        {
            return selectedAP.IsValidPassword(password);
        }
        public void Connect(bool overwrite)
        {

            // Returns before the connection completes. OnConnectedComplete ignores the result, so
            // the outcome is seen only through WifiConnectionStatus or SsidConnectionStatus.
            selectedAP.ConnectAsync(authRequest, overwrite, OnConnectedComplete);
        }
        public void Connect(bool overwrite, string password)
        {
            // The password goes onto the shared authRequest created by IsPasswordRequired.
            authRequest.Password = password;
            selectedAP.ConnectAsync(authRequest, overwrite, OnConnectedComplete);
        }

        private void OnConnectedComplete(bool success)
        {
        }

        private void wifi_ConnectionStatusChanged(object sender, WifiStatusEventArgs e)
        {
        }

        public void Disconnect()
        {
            wifiObj.Disconnect();
        }
        /// <summary>
        /// Prompts again until IsValidPassword accepts the typed text.
        /// </summary>
        private string PasswordPrompt(AccessPoint selectedAP)
        {
            string password = string.Empty;
            bool isValidPassword = false;

            while (!isValidPassword)
            {
                Console.Write("\r\nPlease enter the wifi password: ");
                password = Console.ReadLine();

                isValidPassword = selectedAP.IsValidPassword(password);
                if (!isValidPassword)
                {
                    Console.WriteLine("\r\nPassword is not valid for this network type.");
                }
            }
            return password;
        }

        private void DeleteProfile()
        {
            Console.Write("\r\nEnter the index of the network you wish to delete the profile: ");
            // The typed index counts into accessPoints, strongest first; int.Parse throws on text
            // that is not a number.
            int index = int.Parse(Console.ReadLine());

            if (index >= accessPoints.ToArray().Length || accessPoints.ToArray().Length == 0)
            {
                Console.Write("\r\nIndex out of bounds");
                return;
            }

            AccessPoint ap = accessPoints.ToList()[index];
            ap.DeleteProfile();

            Console.WriteLine("\r\nDeleted profile for: {0}\r\n", ap.Name);

        }

        private void ProfileXML()
        {
            Console.Write("\r\nEnter the index of the network you wish to print XML for: ");
            int index = int.Parse(Console.ReadLine());

            if (index >= accessPoints.ToArray().Length || accessPoints.ToArray().Length == 0)
            {
                Console.Write("\r\nIndex out of bounds");
                return;
            }

            AccessPoint ap = accessPoints.ToList()[index];

            Console.WriteLine("\r\n{0}\r\n", ap.GetProfileXML());
        }

        private void ShowInfo()
        {
            Console.Write("\r\nEnter the index of the network you wish to see info about: ");
            int index = int.Parse(Console.ReadLine());

            if (index >= accessPoints.ToArray().Length || accessPoints.ToArray().Length == 0)
            {
                Console.Write("\r\nIndex out of bounds");
                return;
            }

            AccessPoint ap = accessPoints.ToList()[index];

            Console.WriteLine("\r\n{0}\r\n", ap.ToString());
        }

        /// <summary>
        /// Replaces selectedAP as a side effect when the name is found.
        /// </summary>
        public bool SsidConnectionStatus(string ssid)
        {
            if (GetSelectedAccessPointFromSSID(ssid))
            {
                return selectedAP.IsConnected;
            }
            return false;
        }

        /// <summary>
        /// status stays WifiIsNotAccessable if any step throws.
        /// </summary>
        public WifiValidationStatus ConnectToWIFI(string ssid, string password)
        {
            WifiValidationStatus status = WifiValidationStatus.WifiIsNotAccessable;
            try
            {
                if (GetSelectedAccessPointFromSSID(ssid))
                {
                    if (IsPasswordRequired())
                    {
                        if (PasswordValidationStatus(password))
                        {
                            Connect(true, password);
                            // Connected here means an attempt was started with profile overwrite;
                            // its completion is not waited for.
                            status = WifiValidationStatus.Connected;
                        }
                        else
                        {
                            // When IsValidPassword rejects the password, no connect is attempted.
                            status = WifiValidationStatus.InvalidPassword;
                        }

                    }
                    else
                    {
                        Connect(true);
                        status = WifiValidationStatus.Connected;
                    }
                }
                else
                {
                    status = WifiValidationStatus.NotSsidFound;
                }
            }
            catch (Exception ee)
            {

            }
            return status;
        }

    }
}
