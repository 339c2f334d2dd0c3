/*
 * Checks WifiConnectionService scanning and connecting against access points registered on the
 * Wifi class.
 */
using System.Linq;
using LANVETEC.Constant;
using LANVETEC.Service;
using SimpleWifi;
using Xunit;

namespace LANVETEC.Tests
{
    /// <summary>
    /// Joining the unit's Wi-Fi through the stand-in adapter.
    /// </summary>
    public class WifiTests
    {
        [Fact]
        public void ScanListsTheUnitsNetworksStrongestFirstAndChecksThePassword()
        {
            // Each access point is given an SSID, a signal level and its key.
            Wifi.AddAccessPoint(new AccessPoint("Office", 95, "officekey"));
            Wifi.AddAccessPoint(new AccessPoint("IXDALIN-0001", 40, "unitkey01"));
            Wifi.AddAccessPoint(new AccessPoint("IXDALIN-0002", 80, "unitkey02"));
            WifiConnectionService service = new WifiConnectionService();

            // Office is left out, and the two IXDALIN networks come strongest first, 80 before 40.
            Assert.Equal(new[] { "IXDALIN-0002", "IXDALIN-0001" }, service.scan().Select(w => w.SSID));

            // A wrong key gives InvalidPassword, an SSID missing from the scan gives NotSsidFound,
            // and only the right key for a listed network connects.
            Assert.Equal(WifiValidationStatus.InvalidPassword, service.ConnectToWIFI("IXDALIN-0001", "short"));
            Assert.Equal(WifiValidationStatus.NotSsidFound, service.ConnectToWIFI("IXDALIN-9999", "unitkey01"));
            Assert.Equal(WifiValidationStatus.Connected, service.ConnectToWIFI("IXDALIN-0001", "unitkey01"));
        }
    }
}
