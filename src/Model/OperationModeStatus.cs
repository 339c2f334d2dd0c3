namespace LANVETEC.Model
{
    /// <summary>
    /// Operation mode codes the monitor names itself; each is a key of OperationModeData.
    /// </summary>
    public enum OperationModeStatus : byte
    {
        /// <summary>No heating and no demand (00000000), the mode before the first thermostat byte.</summary>
        N_HEAT_CLEAR = 0x00,
        /// <summary>The first row described as TextLabel.INVALIDOPERATIONMODE (00001000).</summary>
        INVALID_STATUS = 0x08
    }
}
