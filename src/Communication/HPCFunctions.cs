using LANVETEC.Common.Constant;
using LANVETEC.Constant;
using LANVETEC.Service;
using LANVETEC.Service.Encryption;
using LANVETEC.ViewModel;
using System.Linq;
using System.Windows;

namespace LANVETEC.Communication
{
    /// <summary>
    /// The unit's challenge login: read CHALLENGERESPONSE, write it back encrypted with XXTEA under
    /// Constants.CRPasscode, then read CRPASS. A pass reads the unit's identity; a refusal or a
    /// missing reply disconnects.
    /// </summary>
    public static class HPCFunctions
    {
        public static void CRPAuthenticateInAppMode()
        {
            ConnectionHandler.Instance.SendRequest(HPCConfigCode.CHALLENGERESPONSE, 1000, 3);
        }

        public static void ProcessResponse(ECPFrameService response)
        {
            if (response.ConfigCode == HPCConfigCode.CHALLENGERESPONSE)
            {
                if (response.IsWriteMessage())
                {
                    ConnectionHandler.Instance.SendRequest(HPCConfigCode.CRPASS, 1000, 3);
                }
                else
                {
                    byte[] answer = XXTea.Encrypt(response.GetPayload(), Constants.CRPasscode);
                    ConnectionHandler.Instance.WriteCommand(HPCConfigCode.CHALLENGERESPONSE, answer, 1000, 3);
                }
            }
            else if (response.GetPayload().FirstOrDefault() == 1)
            {
                ConnectionHandler.Instance.GetSystemDetails();
            }
            else
            {
                LoginFailed();
            }
        }

        public static void LoginFailed()
        {
            Application.Current.Dispatcher.Invoke(() => ConnectionHandler.Instance.Disconnect());
        }
    }
}
