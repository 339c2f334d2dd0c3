// Stand-in for Xam.Plugin.Connectivity, which no registry here serves. Only the members the
// program calls; the state comes from System.Net.NetworkInformation.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity.Abstractions
{
    public enum ConnectionType
    {
        WiFi,
        Desktop
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public bool IsConnected { get; set; }
    }

    public class ConnectivityTypeChangedEventArgs : EventArgs
    {
    }
}

namespace Plugin.Connectivity
{
    public class CrossConnectivity
    {
        public static CrossConnectivity Current { get; } = new CrossConnectivity();

        public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        private CrossConnectivity()
        {
            NetworkChange.NetworkAvailabilityChanged += (s, e) =>
                ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs { IsConnected = e.IsAvailable });
        }

        /// <summary>True while a Wi-Fi or Ethernet interface is up.</summary>
        public bool IsConnected => ConnectionTypes.Any();

        /// <summary>Wireless80211 interfaces that are up count as WiFi, Ethernet ones as Desktop.</summary>
        public IEnumerable<ConnectionType> ConnectionTypes
        {
            get
            {
                foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (ni.OperationalStatus != OperationalStatus.Up)
                    {
                        continue;
                    }
                    if (ni.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                    {
                        yield return ConnectionType.WiFi;
                    }
                    else if (ni.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                    {
                        yield return ConnectionType.Desktop;
                    }
                }
            }
        }
    }
}
