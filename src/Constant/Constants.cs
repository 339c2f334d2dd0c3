using LANVETEC.Properties;
using LANVETEC.Service;

namespace LANVETEC.Constant
{
    /// <summary>
    /// The unit's address and port and the key of its challenge login, read from the program's
    /// settings (App.config beside the program).
    /// </summary>
    public static class Constants
    {
        public static string HPC_IP => Settings.Default.HPC_IP;

        public static string HPC_PORT => Settings.Default.HPC_PORT;

        /// <summary>
        /// The 16-byte XXTEA key, kept in the settings as hex text.
        /// </summary>
        public static byte[] CRPasscode => HPCConverterService.HexStringToByteArray(Settings.Default.CRPasscode);
    }
}
