/*
 * Declares Wi-Fi operations: checking connection state, listing networks, connecting by SSID and
 * password, and disconnecting.
 */
namespace LANVETEC.Interface
{
    public interface IWifiConnectionInterface
    {
        bool IsConnectedToWIFI();
        bool IsConnectedToSpecificWIFI(string ssid);
        string[] GetAvailableNetwork();
        bool ConnectToWIFI(string ssid, string password);
        void Disconnect();
        string GetConnectedSSID();
    }
}
