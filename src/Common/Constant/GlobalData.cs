namespace LANVETEC.Common.Constant
{
    /// <summary>
    /// State shared across the program.
    /// </summary>
    public static class GlobalData
    {
        /// <summary>
        /// True while a firmware flash runs, so a lost network is reported as a failed flash.
        /// </summary>
        public static bool IsFlashing { get; set; }
    }
}
