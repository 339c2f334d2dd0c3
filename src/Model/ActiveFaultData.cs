using System.Collections.Generic;

namespace LANVETEC.Model
{
    /// <summary>
    /// Catalogue of the faults the unit reports live, in the seven fault bytes of
    /// BUNCH_FAST_MONITOR. Each entry's identifier is its one bit, and it lights the monitor item
    /// of that bit.
    /// </summary>
    public static class ActiveFaultData
    {
        public static List<ActiveFault> ActiveFaults { get; } = new List<ActiveFault>();

        static ActiveFaultData()
        {
            CreateActiveFault(MonitorItem.BIT0_0, "HPS Soft LockOut Flt", "High Pressure Soft Lockout Fault");
            CreateActiveFault(MonitorItem.BIT0_1, "LPS Soft LockOut Flt", "Low Pressure Soft Lockout Fault");
            CreateActiveFault(MonitorItem.BIT0_2, "FZE Hard LockOut Flt", "Freeze Evaporator Hard Lockout Fault");
            CreateActiveFault(MonitorItem.BIT0_3, "BrownOut Soft LockOut Flt", "Brownout Soft Lockout Fault");
            CreateActiveFault(MonitorItem.BIT0_4, "Condensate Sensor Hard LockOut Flt", "Condensate Overflow Hard Lockout Fault");
            CreateActiveFault(MonitorItem.BIT0_5, "FZC Hard LockOut Flt", "Freeze Coaxial Hard Lockout Fault");
            CreateActiveFault(MonitorItem.BIT0_6, "LPS Hard LockOut Flt", "Low Pressure Hard Lockout Fault");
            CreateActiveFault(MonitorItem.BIT0_7, "HPS Hard LockOut Flt", "High Pressure Hard Lockout Fault");
            CreateActiveFault(MonitorItem.BIT1_0, "FZC Open Flt", "Freeze Coaxial Temp. Sensor Open (FZC)");
            CreateActiveFault(MonitorItem.BIT1_1, "FZC Short Flt", "Freeze Coaxial Temp. Sensor Short (FZC)");
            CreateActiveFault(MonitorItem.BIT1_2, "FZE Open Flt", "Freeze Evaporator Temp. Sensor Open (FZE)");
            CreateActiveFault(MonitorItem.BIT1_3, "FZE Short Flt", "Freeze Evaporator Temp. Sensor Short (FZE)");
            CreateActiveFault(MonitorItem.BIT1_4, "DRT Open Flt", "Discharge Refrigerant Temp. Sensor Open (DRT)");
            CreateActiveFault(MonitorItem.BIT1_5, "DRT Short Flt", "Discharge Refrigerant Temp. Sensor Short (DRT)");
            CreateActiveFault(MonitorItem.BIT1_6, "DWT Open Flt", "Domestic Water Temp. Sensor Open (DWT)");
            CreateActiveFault(MonitorItem.BIT1_7, "DWT Short Flt", "Domestic Water Temp. Sensor Short (DWT)");
            CreateActiveFault(MonitorItem.BIT2_0, "DAT Open Flt", "Discharge Air Temp. Sensor Open (DAT)");
            CreateActiveFault(MonitorItem.BIT2_1, "DAT Short Flt", "Discharge Air Temp. Sensor Short (DAT)");
            CreateActiveFault(MonitorItem.BIT2_2, "RAT Open Flt", "Return Air Temp. Sensor Open (RAT)");
            CreateActiveFault(MonitorItem.BIT2_3, "RAT Short Flt", "Return Air Temp. Sensor Short (RAT)");
            CreateActiveFault(MonitorItem.BIT2_4, "LWT Open Flt", "Leaving Water Temp. Sensor Open (LWT)");
            CreateActiveFault(MonitorItem.BIT2_5, "LWT Short Flt", "Leaving Water Temp. Sensor Short (LWT)");
            CreateActiveFault(MonitorItem.BIT2_6, "EWT Open Flt", "Entering Water Temp. Sensor Open (EWT)");
            CreateActiveFault(MonitorItem.BIT2_7, "EWT Short Flt", "Entering Water Temp. Sensor Short (EWT)");
            CreateActiveFault(MonitorItem.BIT3_0, "Low Water Loop Protection Active (Low LWT)", "Low Water Loop Protection Active (Low LWT)");
            CreateActiveFault(MonitorItem.BIT3_1, "Power Fail Detected", "Power Fail Detected");
            CreateActiveFault(MonitorItem.BIT3_2, "Anti-Short Cycle", "Anti-Short Cycle");
            CreateActiveFault(MonitorItem.BIT3_3, "Low Water Flow Condition", "Low Water Flow Condition");
            CreateActiveFault(MonitorItem.BIT3_4, "No Water Flow Detected", "No Water Flow Detected");
            CreateActiveFault(MonitorItem.BIT3_5, "Not Cooling Fault", "Water Coil Cooling Failure");
            CreateActiveFault(MonitorItem.BIT3_6, "Not Heating Fault", "Water Coil Heating Failure");
            CreateActiveFault(MonitorItem.BIT3_7, "EWT High Limit", "Entering Water Temp. High Limit Trip");
            CreateActiveFault(MonitorItem.BIT4_0, "LWT High Limit Trip", "Leaving Water Temp. High Limit Trip");
            CreateActiveFault(MonitorItem.BIT4_1, "FZC Soft LockOut Flt", "Freeze Coaxial Soft Lockout Fault");
            CreateActiveFault(MonitorItem.BIT4_2, "FZE Soft LockOut Flt", "Freeze Evaporator Soft Lockout Fault");
            CreateActiveFault(MonitorItem.BIT4_3, "Not Cooling Fault", "Not Cooling Fault");
            CreateActiveFault(MonitorItem.BIT4_4, "Not Heating Fault", "Not Heating Fault");
            CreateActiveFault(MonitorItem.BIT4_5, "Heating with Cooling Demand", "Heating with Cooling Demand");
            CreateActiveFault(MonitorItem.BIT4_6, "Cooling with Heating Demand", "Cooling with Heating Demand");
            CreateActiveFault(MonitorItem.BIT4_7, "Fan Error Hard LockOut Flt", "Fan Error Hard LockOut Fault");
            CreateActiveFault(MonitorItem.BIT5_0, "Fan Error Soft LockOut Flt", "Fan Error Soft LockOut Fault");
        }

        /// <summary>
        /// BITn_m is bit m of byte n, so its identifier has that one bit set.
        /// </summary>
        private static void CreateActiveFault(MonitorItem item, string title, string description)
        {
            byte[] identifier = new byte[7];
            identifier[(int)item / 8] = (byte)(1 << ((int)item % 8));
            ActiveFaults.Add(new ActiveFault { Identifier = identifier, Title = title, Description = description, MonitorItemsAffected = new[] { item } });
        }
    }
}
