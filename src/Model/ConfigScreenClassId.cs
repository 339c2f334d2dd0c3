/*
 * Holds string identifiers "1" to "21" for configuration screen entries, one constant per setting,
 * each value distinct from the others.
 */
namespace LANVETEC.Model
{
    public static class ConfigScreenClassId
    {
        /// <summary>
        /// These values are strings, not numbers, so compare them as text; parsing to int is needed
        /// for numeric order.
        /// </summary>
        public const string DATE_ID = "1";
        public const string TIME_ID = "2";
        public const string CFM_PER_TON_ID = "3";
        public const string HEATING_CFM_PER_ID = "4";
        public const string FAN_ONLY_CFM_ID = "5";
        public const string DEHUM_CFM_REDUCTION_ID = "6";
        public const string MODE_OPER_ID = "7";
        public const string DOWN_STAGGING_ID = "8";
        public const string HRPACKAGE_ID = "9";
        /// <summary>
        /// Under ordinal string comparison "10" sorts before "2", so sorting these IDs as strings
        /// does not follow their numeric order.
        /// </summary>
        public const string HRP_SP_ID = "10";
        public const string HEAT_RCVRY_SAMPLE_RATE_ID = "11";
        public const string ENABLE_EHEAT_STAGING_ID = "12";
        public const string ELECTRIC_HEAT_SIZE_ID = "13";
        public const string STAGING_TIMER_ID = "14";
        public const string LWP_WATER_PROTECTION_ID = "15";
        public const string LWP_CONTROL_SP_ID = "16";
        public const string NUM_OF_LOCKOUT_ID = "17";
        public const string TEMP_UNIT_ID = "18";
        public const string LOCKOUT_RESET_ID = "19";
        public const string FREEZE_PROTECTION_ID = "20";
        public const string LP_DELAY_ID = "21";
    }
}
