namespace LANVETEC.Constant
{
    /// <summary>
    /// Namespace is LANVETEC.Constant. WifiIsNotAccessable is 0, the default.
    /// </summary>
    public enum WifiValidationStatus
    {
        WifiIsNotAccessable,
        InvalidPassword,
        Connected,
        NotSsidFound
    }
} 
