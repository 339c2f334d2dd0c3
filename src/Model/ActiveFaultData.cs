/*
 * Builds a fixed list of live faults, each tied to one bit of the seven-byte fault field and to
 * the one monitor item of that bit. The static constructor adds every entry through
 * CreateActiveFault, which turns the item's enum value into a seven-byte mask with only its bit
 * set and stores that mask with the title. The entries cover bytes 0 to 4 fully and only bit 0 of
 * byte 5.
 */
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
        /// <summary>
        /// Filled in the order of the calls below. Not Cooling Fault and Not Heating Fault each
        /// appear twice under different bits, so a title alone does not identify an entry.
        /// </summary>
        public static List<ActiveFault> ActiveFaults { get; } = new List<ActiveFault>();

        /// <summary>
        /// Runs before the first use of ActiveFaults, so readers always see the full list.
        /// </summary>
        static ActiveFaultData()
        {
            CreateActiveFault(MonitorItem.BIT0_0, "HPS Soft LockOut Flt");
            CreateActiveFault(MonitorItem.BIT0_1, "LPS Soft LockOut Flt");
            CreateActiveFault(MonitorItem.BIT0_2, "FZE Hard LockOut Flt");
            CreateActiveFault(MonitorItem.BIT0_3, "BrownOut Soft LockOut Flt");
            CreateActiveFault(MonitorItem.BIT0_4, "Condensate Sensor Hard LockOut Flt");
            CreateActiveFault(MonitorItem.BIT0_5, "FZC Hard LockOut Flt");
            CreateActiveFault(MonitorItem.BIT0_6, "LPS Hard LockOut Flt");
            CreateActiveFault(MonitorItem.BIT0_7, "HPS Hard LockOut Flt");
            CreateActiveFault(MonitorItem.BIT1_0, "FZC Open Flt");
            CreateActiveFault(MonitorItem.BIT1_1, "FZC Short Flt");
            CreateActiveFault(MonitorItem.BIT1_2, "FZE Open Flt");
            CreateActiveFault(MonitorItem.BIT1_3, "FZE Short Flt");
            CreateActiveFault(MonitorItem.BIT1_4, "DRT Open Flt");
            CreateActiveFault(MonitorItem.BIT1_5, "DRT Short Flt");
            CreateActiveFault(MonitorItem.BIT1_6, "DWT Open Flt");
            CreateActiveFault(MonitorItem.BIT1_7, "DWT Short Flt");
            CreateActiveFault(MonitorItem.BIT2_0, "DAT Open Flt");
            CreateActiveFault(MonitorItem.BIT2_1, "DAT Short Flt");
            CreateActiveFault(MonitorItem.BIT2_2, "RAT Open Flt");
            CreateActiveFault(MonitorItem.BIT2_3, "RAT Short Flt");
            CreateActiveFault(MonitorItem.BIT2_4, "LWT Open Flt");
            CreateActiveFault(MonitorItem.BIT2_5, "LWT Short Flt");
            CreateActiveFault(MonitorItem.BIT2_6, "EWT Open Flt");
            CreateActiveFault(MonitorItem.BIT2_7, "EWT Short Flt");
            CreateActiveFault(MonitorItem.BIT3_0, "Low Water Loop Protection Active (Low LWT)");
            CreateActiveFault(MonitorItem.BIT3_1, "Power Fail Detected");
            CreateActiveFault(MonitorItem.BIT3_2, "Anti-Short Cycle");
            CreateActiveFault(MonitorItem.BIT3_3, "Low Water Flow Condition");
            CreateActiveFault(MonitorItem.BIT3_4, "No Water Flow Detected");
            CreateActiveFault(MonitorItem.BIT3_5, "Not Cooling Fault");
            CreateActiveFault(MonitorItem.BIT3_6, "Not Heating Fault");
            CreateActiveFault(MonitorItem.BIT3_7, "EWT High Limit");
            CreateActiveFault(MonitorItem.BIT4_0, "LWT High Limit Trip");
            CreateActiveFault(MonitorItem.BIT4_1, "FZC Soft LockOut Flt");
            CreateActiveFault(MonitorItem.BIT4_2, "FZE Soft LockOut Flt");
            CreateActiveFault(MonitorItem.BIT4_3, "Not Cooling Fault");
            CreateActiveFault(MonitorItem.BIT4_4, "Not Heating Fault");
            CreateActiveFault(MonitorItem.BIT4_5, "Heating with Cooling Demand");
            CreateActiveFault(MonitorItem.BIT4_6, "Cooling with Heating Demand");
            CreateActiveFault(MonitorItem.BIT4_7, "Fan Error Hard LockOut Flt");
            CreateActiveFault(MonitorItem.BIT5_0, "Fan Error Soft LockOut Flt");
        }

        /// <summary>
        /// BITn_m is bit m of byte n, so its identifier has that one bit set.
        /// </summary>
        private static void CreateActiveFault(MonitorItem item, string title)
        {
            // Seven bytes, one per fault byte, all zero except the one set below.
            byte[] identifier = new byte[7];
            // The byte index is the enum value divided by 8 and the bit is the remainder, so a
            // value of 19 gives byte 2 and mask 1 << 3 = 0x08. A value of 56 or more would index
            // past byte 6 and throw.
            identifier[(int)item / 8] = (byte)(1 << ((int)item % 8));
            // Each entry affects just its own item.
            ActiveFaults.Add(new ActiveFault { Identifier = identifier, Title = title, MonitorItemsAffected = new[] { item } });
        }
    }
}
