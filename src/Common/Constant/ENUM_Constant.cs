/*
 * Declares numeric codes for addresses, bootloader commands, control characters, flags,
 * configuration items and command response states as enums. A member without an explicit value
 * takes the previous value plus one, and an explicit value restarts the count. Inserting a member
 * therefore shifts every implicit value after it, up to the next explicit one.
 */
namespace LANVETEC.Common.Constant
{
    public enum Address
    {
        HPC = 0,
        PCB_TEST,
        EOL_TEST,
        SCT,
        MODBUS,
        BACNET,
        EMSCARD
    }

    /// <summary>
    /// The implicit members run from 1 to 8, and SIGNATURE is set to 10, so 9 has no member.
    /// </summary>
    public enum BootloaderCommand
    {
        READ_VERSION = 1,
        ERASE_FLASH,
        PROGRAM_FLASH,
        READ_CRC,
        JUMP_TO_APPLICATION,
        CHALLENGE_REQUEST,
        WRITE_CHALLENGE_RESPONSE,
        AUTHENTICATION_STATUS,
        SIGNATURE = 10
    }

    /// <summary>
    /// SOH, EOT and DLE equal the ASCII control codes of the same names.
    /// </summary>
    public enum BootloaderControlCharacter
    {
        SOH = 0x01,
        EOT = 0x04,
        DLE = 0x10
    }

    public enum ConfigurationModes
    {
        ModeOfOperation = 0,
        Downstaging,
        HeatRecoveryPackage,
        AlarmType,
        LowLoopWaterProtection,
        TemperatureUnit,
        LockoutReset,
        HighEfficiencyMode,
        ResetCompressorRuntime,
    }

    public enum Flag
    {
        WRITE = 0x01,
        PAYLOAD_NOT_COMPLETE = 0x04,
        CRC_ERR = 0x10,
        BUS_ERR = 0x20,
        CMD_ERR = 0x30,
        RESPONSE = 0x40
    }

    /// <summary>
    /// The values exceed one byte, so EnumTools.GetByteList cannot convert this enum. The high byte
    /// groups the codes into 0x01, 0x02, 0x03, 0x04, 0x06 and 0x07, with NONE at 0xFFFF.
    /// </summary>
    public enum HPCConfigCode
    {
        MODEL_NUM = 0x0101,
        SERIAL_NUM,
        PCB_NUM,
        SYS_DATE,
        SYS_TIME,
        SYS_VERSION,

        CFM_TON = 0x0201,
        FAN_REDUCTION,
        DEHUM_REDUCTION,
        OPER_MODE,
        DOWNSTAGING_SW,
        HRP_SW,
        HRP_SP,
        HRP_SAMPLE_RATE,
        SMART_STAGE_SW,
        EH_NUM,
        EH_TIMER,
        LWP_SW,
        LWP_SP,
        STK_OUT_NUM,
        TEMP_UNITS,
        LOCK_RESET_SW,
        FREEZE_PROTECT_SW,
        SYS_UNIT_RESET,
        SYS_FILTER_RESET,
        SYS_COMP_RT_RESET,
        HPC_STATE,
        TELNET_SW,
        LP_DELAY,
        DEHUM_SP,
        HUM_SP,
        /// <summary>
        /// HUM_SP is 0x0219, so the explicit 0x021C leaves 0x021A and 0x021B without a member.
        /// </summary>
        THERM_FOLLOW_SW = 0x021C,
        ALARM_TYPE_SW,
        MODBUS_SW,
        HPC_ADDRESS,
        RAH_SENSE_VALUE,
        RAH_SENSE_SW,
        COOL_PERCENT,
        HEAT_PERCENT,
        VENT_SW,
        FAN_SPEED,
        VACATION_SW,
        OUTDOOR_TEMP,
        DEHUMID_FLAG, 
        HUMID_FLAG,
        DEHUM_INVALID,
        HTG_CFM_TON,
        AHRI_CFM_FLAG,
        EFFECTIVE_CFM,
        E_HEAT_CAPACITY,
        FLOW_PROOF_TIMER,
        COM_MIN_RUN_TIME,
        UPSTAGE_TIMER,
        HTG_KWH,
        CLG_KWH,
        P4_BAUD_RATE,

        TEST_MODE_SW = 0x0301,
        FACTORY_MODE_SW,
        RELAY_LP,
        RELAY_HRP,
        RELAY_AUX1,
        RELAY_AUX2,
        RELAY_CS1,
        RELAY_CS2,
        RELAY_ALRM,
        RELAY_RV,
        RELAY_UDD,
        RELAY_HUM,
        RELAY_RHV,
        BLOWER_PWM,
        BLOWER_RPM,
        THERM_EWT,
        THERM_LWT,
        THERM_RAT,
        THERM_DAT,
        THERM_DWTS,
        THERM_DRTS,
        THERM_FZE,
        THERM_FZC,
        /// <summary>
        /// THERM_FZC is 0x0317, so 0x0318 is skipped. Likewise LRT_HUMIDIFIER is 0x032C, so 0x032D
        /// to 0x0330 are unused before LRT_LP.
        /// </summary>
        ANALOG_RH_SENSE = 0x0319,
        ANALOG_VDC_SENSE,
        ANALOG_OVERFLOW,
        TIMER_RANDOMS_START,
        TIMER_CSX,
        TIMER_CSX2Y,
        TIMER_LWT,
        TIMER_EWT,
        TIMER_ASC,
        TIMER_LPS_FLT,
        TIMER_FZC_TRIP,
        TIMER_FZE_TRIP,
        TIMER_HRP,
        TIMER_LLWP,
        TIMER_TESTMODE,
        TIMER_FACTORY_MODE,
        LRT_POWER,
        LRT_SHELF,
        LRT_BLOWER,
        LRT_HUMIDIFIER,
        LRT_LP = 0x0331,
        LRT_HRP,
        LRT_HR1,
        LRT_HR2,
        LRT_RV,
        LRT_FILTER,
        LRT_REFRIG,
        SNAPSHOT,
        ENERGY_REPORT,
        FAULTS_ACTIVE,
        FAULTS_LOG,
        DATALOGGER_ACTIVE,
        DATALOGGER_FREQ,
        TB_BLOCK,
        SAFETY_INPUT,
        STC_IO,
        STC_STATES, 
        TIMER_HRP_SAMPLE_DELAY,
        HRP_HOUR_TIMER,
        HRP_SAMPLES_LEFT,
        /// <summary>
        /// HRP_SAMPLES_LEFT is 0x0344, so this explicit value matches the implicit sequence. A
        /// member inserted just above it would also get 0x0345 and share the value.
        /// </summary>
        FAULT_SNAPSHOT = 0x0345,

        BOOTLOAD_FLAG_SET = 0x0401,
        BOOTLOAD_SYSTEM_RESET,
        CHALLENGERESPONSE,
        CRPASS,
        NONE = 0xFFFF,
        BUNCH_CONFIG = 0x0601,
        BUNCH_FAST_MONITOR = 0x0701,
        BUNCH_TEMPERATURE = 0x0702,
        BUNCH_TIMER = 0x0703,
    }

    public enum ResponseForCommand
    {
        /// <summary>
        /// NoCommandSent is 0, which is also default(ResponseForCommand).
        /// </summary>
        NoCommandSent = 0,
        WaitingForResponse,
        InvalidResponseReceived,
        ValidResponseReceived,
        NoResponseReceived
    }
}
