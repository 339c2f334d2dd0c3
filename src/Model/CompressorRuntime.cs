namespace BRIVONOR_Tablet_App.Model
{
    /// <summary>
    /// The compressor's run time read from LRT_REFRIG.
    /// </summary>
    public class CompressorRuntime
    {
        public int Hours { get; set; }
        public int Minutes { get; set; }
    }
}
