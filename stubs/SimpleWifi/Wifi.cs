// Stand-in for SimpleWifi, which no registry here serves. The PC's Wi-Fi adapter is a device, so
// this plain adapter sees no access points unless a caller adds one with AddAccessPoint; it keeps
// only the members src/Service/WifiConnectionService.cs calls.
using System;
using System.Collections.Generic;

namespace SimpleWifi
{
    public enum WifiStatus
    {
        Disconnected,
        Connected
    }

    public class WifiStatusEventArgs : EventArgs
    {
    }

    public class Wifi
    {
        private static readonly List<AccessPoint> accessPoints = new List<AccessPoint>();
        private static Wifi current;

        public event EventHandler<WifiStatusEventArgs> ConnectionStatusChanged;

        public Wifi() { current = this; }

        public WifiStatus ConnectionStatus { get; private set; }

        /// <summary>
        /// This is always false in this stub, whereas SimpleWifi reports true when the PC has no
        /// wireless interface.
        /// </summary>
        public bool NoWifiAvailable => false;

        public static void AddAccessPoint(AccessPoint accessPoint) => accessPoints.Add(accessPoint);

        public List<AccessPoint> GetAccessPoints() => new List<AccessPoint>(accessPoints);

        public void Disconnect()
        {
            foreach (AccessPoint ap in accessPoints)
            {
                ap.IsConnected = false;
            }
            SetStatus(WifiStatus.Disconnected);
        }

        internal static void Changed()
        {
            current?.SetStatus(accessPoints.Exists(ap => ap.IsConnected) ? WifiStatus.Connected : WifiStatus.Disconnected);
        }

        private void SetStatus(WifiStatus status)
        {
            if (ConnectionStatus == status)
            {
                return;
            }
            ConnectionStatus = status;
            ConnectionStatusChanged?.Invoke(this, new WifiStatusEventArgs());
        }
    }

    public class AccessPoint
    {
        private readonly string key;

        /// <summary>A network; a null key is an open one, any other a WPA network with that key.</summary>
        public AccessPoint(string name, uint signalStrength, string key)
        {
            Name = name;
            SignalStrength = signalStrength;
            this.key = key;
        }

        public string Name { get; }
        public uint SignalStrength { get; }
        public bool IsSecure => key != null;
        public bool HasProfile { get; private set; }
        public bool IsConnected { get; internal set; }

        /// <summary>Checks only the form a WPA key must have, 8 to 63 characters.</summary>
        public bool IsValidPassword(string password)
        {
            return !IsSecure || (password != null && password.Length >= 8 && password.Length <= 63);
        }

        /// <summary>
        /// This stub connects and invokes the callback on the caller's thread before returning,
        /// whereas SimpleWifi's ConnectAsync connects on a background thread and calls back later.
        /// </summary>
        public void ConnectAsync(AuthRequest request, bool overwrite, Action<bool> onConnectComplete)
        {
            bool success = !IsSecure || request.Password == key;
            if (success && overwrite)
            {
                HasProfile = true;
            }
            IsConnected = success;
            Wifi.Changed();
            onConnectComplete?.Invoke(success);
        }

        public bool DeleteProfile()
        {
            HasProfile = false;
            return true;
        }

        public string GetProfileXML()
        {
            return HasProfile ? "<WLANProfile><name>" + Name + "</name></WLANProfile>" : string.Empty;
        }

        public override string ToString() => Name + " " + SignalStrength + "%";
    }

    public class AuthRequest
    {
        public AuthRequest(AccessPoint accessPoint) { IsPasswordRequired = accessPoint.IsSecure; }

        public bool IsPasswordRequired { get; }
        public string Password { get; set; }
    }
}
