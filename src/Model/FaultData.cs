/*
 * Builds a table of fault entries keyed by two-digit hex strings and picks either a normal set or
 * a demo set at construction. The constructor checks the connection handler singleton for demo
 * mode, then fills the one dictionary from exactly one of the two populate methods. Both methods
 * add the same keys in the same order. The static Instance is created once, during type
 * initialization, so it holds whichever set matched the connection status at that moment and is
 * not rebuilt if the status changes later. Callers reach entries through the public Faults
 * dictionary, which remains open to modification.
 */
using System.Collections.Generic;

namespace LANVETEC.Model
{
    /// <summary>
    /// Each object holds its own table, and nothing here removes or replaces entries after
    /// construction.
    /// </summary>
    class FaultData
    {
        /// <summary>
        /// The dictionary uses the default case-sensitive string comparer, so a lookup needs
        /// uppercase hex with a leading zero: "0A" finds the EWT-open entry, but "0a" and "A" do
        /// not. Keys 17, 1D, 1E, 27 through 2B, and anything above 31 are never added. For those
        /// keys the indexer throws KeyNotFoundException and TryGetValue returns false.
        /// </summary>
        public Dictionary<string, Fault> Faults = new Dictionary<string, Fault>();

        /// <summary>
        /// Both branches add to the same field, so the mode check has to choose one method before
        /// any entry is added. Running both would throw on the first repeated key, because
        /// Dictionary.Add rejects a key that is already present.
        /// </summary>
        public FaultData()
        {
            // The status is read only once. Any value other than DEMOMODE selects the normal
            // table.
            if (ViewModel.ConnectionHandler.Instance.ConnectStatus == ViewModel.ConnectionStatus.DEMOMODE)
            {
                PopulateDemoFaults();
            }
            else
            {
                PopulateFaults();
            }
        }

        /// <summary>
        /// Each key is the second numeric argument written as two uppercase hex digits. Up to key
        /// 16, both numbers equal the key. From key 18 on, the first number counts up by one with
        /// no gaps while the second follows the key and skips values. As a result, the key minus
        /// the first number is 1 for 18 to 1C, 3 for 1F to 26, and 8 for 2C to 31. For example, key
        /// 2C holds 0x24.
        /// </summary>
        private void PopulateFaults()
        {
            // Key 00 is the no-fault entry and is the only entry whose fourth argument is an empty
            // string.
            Faults.Add("00", new Fault(0x00, 0x00, "None", "", false, false, false, "No Faults"));

            // Entries 01 through 06 set the first two flags true and the third false, and the
            // lockout entries 2C through 31 use the same pattern.
            Faults.Add("01", new Fault(0x01, 0x01, "HPS Hard LockOut Flt", "High Pressure Hard Lockout Fault", true, true, false,
                @"A high-pressure condition has been detected and the high-pressure switch is open.  Compressor has shutdown. High pressure is located on P2-10, 9.  Assure there is no condition that causes high-pressure switch to be open and reset HPC."));

            Faults.Add("02", new Fault(0x02, 0x02, "LPS Hard LockOut Flt", "Low Pressure Hard Lockout Fault", true, true, false,
                @"A low pressure condition has been detected, the low-pressure switch is open and the compressor will run for two minutes, if the condition remains compressor will shut down. The low-pressure switch is terminated on P2 -8, 7. Assure there is no condition that causes low-pressure switch to be open and reset HPC."));

            Faults.Add("03", new Fault(0x03, 0x03, "FZC Hard LockOut Flt", "Freeze Coaxial Hard Lockout Fault", true, true, false,
                @"The freeze temperature sensor installed in the coaxial coil has detected freeze condition. The compressor will not run. Sensor is located in the condenser section on entering refrigerant pipe and terminated on the HPC - P2 - 5, 6. Assure there is no condition that causes freezing and reset HPC."));

            Faults.Add("04", new Fault(0x04, 0x04, "Condensate Sensor Hard LockOut Flt", "Condensate Overflow Hard Lockout Fault", true, true, false,
                @"Condensate drain pan sensor has detected an overflow condition; sensor is located on the HPC - P2 - 2. Assure no water is present and reset HPC."));

            // Although 05 is named as a soft lockout, it sits among the hard lockouts and carries
            // the same three flags they do. The flags therefore do not separate hard from soft
            // lockouts.
            Faults.Add("05", new Fault(0x05, 0x05, "BrownOut Soft LockOut Flt", "Brownout Soft Lockout Fault", true, true, false,
                @"HPC power supply has experienced a brownout condition, please check Unit primary power and assure it matches unit operating range. Unit will resume normal operations once ASC delay has expired AND fault condition is removed."));

            Faults.Add("06", new Fault(0x06, 0x06, "FZE Hard LockOut Flt", "Freeze Evaporator Hard lockout fault", true, true, false,
                @"The Freeze Temperature sensor has detected a freeze condition.  If the sensor is open the compressor will not run. Sensor is located in the condenser section between the air coil and the TXV. It is terminated on the HPC - P2 - 4, 5. Assure there is no condition that causes freezing and reset HPC."));

            // In the open-sensor entries 07 through 0C, the first flag is always false. The second
            // flag is false only for the two air sensors, 07 and 08, and true for the water and
            // refrigerant sensors 09 through 0C.
            Faults.Add("07", new Fault(0x07, 0x07, "DAT Open Flt", "Discharge Air Temp. Sensor Open (DAT)", false, false, false,
                @"Discharge Air Temp. Sensor Open (DAT)"));

            Faults.Add("08", new Fault(0x08, 0x08, "RAT Open Flt", "Return Air Temp. Sensor Open (RAT)", false, false, false,
                @"Return Air Temp. Sensor Open (RAT)"));

            Faults.Add("09", new Fault(0x09, 0x09, "LWT Open Flt", "Leaving Water Temp. Sensor Open (LWT)", false, true, false,
                @"LWT sensor is not connected/open circuit. Unit will operate with warnings."));

            Faults.Add("0A", new Fault(0x0A, 0x0A, "EWT Open Flt", "Entering Water Temp. Sensor Open (EWT)", false, true, false,
                @"EWT sensor is not connected/open circuit. Unit will operate with warnings."));

            Faults.Add("0B", new Fault(0x0B, 0x0B, "DWT Open Flt", "Domestic Water Temp. Sensor Open (DWT)", false, true, false,
                @"DWT sensor is not connected/open circuit. Heat Recovery Package will not function."));

            Faults.Add("0C", new Fault(0x0C, 0x0C, "DRT Open Flt", "Discharge Refrigerant Temp. Sensor Open  (DRT)", false, true, false,
                @"DRT sensor is not connected/open circuit. Heat Recovery Package will not function."));

            // 0D and 0E are the first entries with all three flags true. The third flag is set
            // only on 0D, 0E, 1C and 1F, and 1F is the one among them whose first flag is false.
            Faults.Add("0D", new Fault(0x0D, 0x0D, "FZE Sensor Open Hw Flt", "Freeze Evaporator Coil Temp Sensor Open", true, true, true,
                @"The Freeze Temperature sensor has failed, please verify its wiring. If the sensor is open the compressor will not run. Sensor is located in the condenser section between the air coil and the TXV. It is terminated on the HPC - P2 - 4, 5."));

            Faults.Add("0E", new Fault(0x0E, 0x0E, "FZC Sensor Open Hw Flt", "Freeze Coaxial Coil Temp Sensor Open", true, true, true,
                @"The Freeze Temperature sensor installed in the coaxial coil has failed please verify its wiring.  If the sensor is open/shorted the compressor will not run. Sensor is located in the condenser section on entering refrigerant pipe and terminated on the HPC - P2 - 5, 6."));

            // The short-sensor entries 0F through 16 repeat the open-sensor flag layout: the first
            // flag is false, and the second is false only for the air sensors 0F and 10.
            Faults.Add("0F", new Fault(0x0F, 0x0F, "DAT Short Flt", "Discharge Air Temp. Sensor Short (DAT)", false, false, false,
                @"Discharge Air Temp. Sensor Short (DAT)"));

            Faults.Add("10", new Fault(0x10, 0x10, "RAT Short Flt", "Return Air Temp. Sensor Short (RAT)", false, false, false,
                @"Return Air Temp. Sensor Short (RAT)"));

            Faults.Add("11", new Fault(0x11, 0x11, "LWT Short Flt", "Leaving Water Temp. Sensor Short (LWT)", false, true, false,
                @"LWT sensor is short circuited. Unit will operate with warnings."));

            Faults.Add("12", new Fault(0x12, 0x12, "EWT Short Flt", "Entering Water Temp. Sensor Short (EWT)", false, true, false,
                @"EWT sensor is short circuited. Unit will operate with warnings."));

            Faults.Add("13", new Fault(0x13, 0x13, "DWT Short Flt", "Domestic Water Temp. Sensor Short (DWT)", false, true, false,
                @"DWT sensor is short circuited. Heat Recovery Package will not function."));

            Faults.Add("14", new Fault(0x14, 0x14, "DRT Short Flt", "Discharge Refrigerant Temp. Sensor Short (DRT)", false, true, false,
                @"DRT sensor is short circuited. Heat Recovery Package will not function."));

            Faults.Add("15", new Fault(0x15, 0x15, "FZE Short Flt", "Freeze Evaporator Temp. Sensor Short (FZE)", false, true, false,
                @"FZE sensor is short circuited. No unit operation."));

            Faults.Add("16", new Fault(0x16, 0x16, "FZC Short Flt", "Freeze Coaxial Temp. Short (FZC)", false, true, false,
                @"FZC sensor is short circuited. No unit operation."));

            // Key 17 is never added, so 0x17 appears here as the first number of key 18. A lookup
            // that treated the first number as the key would land on the wrong entry. For example,
            // 0x1B is stored under key 1C, while key 1B holds 0x1A.
            Faults.Add("18", new Fault(0x17, 0x18, "Not Cooling Fault", "Not Cooling Fault", false, false, false,
                @"Not Cooling Fault"));

            Faults.Add("19", new Fault(0x18, 0x19, "Heating with Cooling Demand", "Heating with Cooling Demand", false, true, false,
                @"Not cooling, DAT > RAT. No effect on unit operation."));

            Faults.Add("1A", new Fault(0x19, 0x1A, "Not Heating Fault", "Not Heating Fault", false, false, false,
                @"Not Heating Fault"));

            Faults.Add("1B", new Fault(0x1A, 0x1B, "Cooling with Heating Demand", "Cooling with Heating Demand", false, true, false,
                @"Not heating, DAT < RAT. No effect on unit operation."));

            // Keys 1D and 1E are skipped after this entry, so the next entry, 1F, carries first
            // number 0x1C and the offset between key and first number grows from 1 to 3.
            Faults.Add("1C", new Fault(0x1B, 0x1C, "LWT High Limit Trip", "Leaving Water Temp. High Limit Trip", true, true, true,
                @"High loop temperature detected; LWT above 120°F.  Check for proper water flow and temperature.  Reset if conditions favorable."));

            Faults.Add("1F", new Fault(0x1C, 0x1F, "EWT Low Limit", "Entering Water Temp. Low Limit Trip", false, true, true,
                @"Low loop temperature detected; Entering water temperature falls below low loop water protection set point.  Loop size and load may be a factor.  Unit will run in emergency heating mode until loop conditions favorable."));

            // Keys 20 and 21 reuse the short names of 18 and 1A. The short name is therefore not
            // unique, and only the key or the fourth argument tells these entries apart.
            Faults.Add("20", new Fault(0x1D, 0x20, "Not Cooling Fault", "Not Cooling Fault (LWT <= EWT) ", false, true, false,
                @"Not cooling, LWT <= EWT. No effect on unit operation."));

            Faults.Add("21", new Fault(0x1E, 0x21, "Not Heating Fault", "Not Heating Fault (LWT >= EWT)", false, true, false,
                @"Not heating, LWT >= EWT. No effect on unit operation."));

            // Entries 22 through 26 keep the offset of 3, so their first numbers run from 0x1F to
            // 0x23.
            Faults.Add("22", new Fault(0x1F, 0x22, "No Water Flow Detected", "No Water Flow Detected", false, true, false,
                @"No water flow is detected using EWT, LWT. No unit operation."));

            Faults.Add("23", new Fault(0x20, 0x23, "Low Water Flow Condition", "Low Water Flow Condition", false, false, false,
                @"Low Water Flow Condition"));

            // 23, 24 and 26 have all three flags false and a description that repeats their name,
            // as do 07, 08, 0F, 10, 18 and 1A.
            Faults.Add("24", new Fault(0x21, 0x24, "Anti-Short Cycle", "Anti-Short Cycle", false, false, false,
                @"Anti-Short Cycle"));

            Faults.Add("25", new Fault(0x22, 0x25, "Power Fail Detected", "Power Fail Detected", false, true, false,
                @"HPC power supply has experienced a no power supply for few milli seconds, please check Unit primary power and assure it matches unit operating range. Unit will resume normal operations once fault condition is removed."));

            Faults.Add("26", new Fault(0x23, 0x26, "Low Water Loop Protection Active (Low LWT)", "Low Water Loop Protection Active (Low LWT)", false, false, false,
                @"Low Water Loop Protection Active (Low LWT)"));

            // The keys jump from 26 to 2C while the first number continues at 0x24. Entries 2C
            // through 31 therefore hold first numbers 0x24 through 0x29.
            Faults.Add("2C", new Fault(0x24, 0x2C, "Fan Error Hard LockOut Flt", "Fan Error Hard LockOut Fault", true, true, false,
                @"Blower failure hard lockout motor was attempted to start more than 3 times.  Check for blower motor integrity, change if needed."));

            Faults.Add("2D", new Fault(0x25, 0x2D, "Fan Error Soft LockOut Flt", "Fan Error Soft LockOut Fault", true, true, false,
                @"Blower failure soft lockout fan motor did not provide feedback check connections. Unit will resume normal operations once ASC delay has expired AND fault condition is removed."));

            Faults.Add("2E", new Fault(0x26, 0x2E, "FZE Soft LockOut Flt", "Freeze Evaporator Soft Lockout Fault", true, true, false,
                @"The freeze temperature sensor installed at air coil has detected freeze condition. If the sensor is open/shorted the compressor will not run. Sensor is located in the condenser section between the air coil and the TXV. It is terminated on the HPC - P2 - 4, 5. Unit will resume normal operations once ASC delay has expired AND fault condition is removed."));

            Faults.Add("2F", new Fault(0x27, 0x2F, "FZC Soft LockOut Flt", "Freeze Coaxial Soft Lockout Fault", true, true, false,
                @"The freeze temperature sensor installed at coaxial coil has detected freeze condition. The compressor will not run. Sensor is located in the condenser section on entering refrigerant pipe and terminated on the HPC - P2 - 5, 6. Unit will resume normal operations once ASC delay has expired AND fault condition is removed. "));

            // Entries 30 and 31 are the soft forms of 01 and 02 and have the same three flags, so
            // only the key and the numbers distinguish hard from soft here.
            Faults.Add("30", new Fault(0x28, 0x30, "HPS Soft LockOut Flt", "High Pressure Soft Lockout Fault", true, true, false,
                @"A high-pressure condition has been detected and the high-pressure switch is open. Compressor has shutdown. High pressure is located on P2 - 10, 9. Unit will resume normal operations once ASC delay has expired AND fault condition is removed. "));

            Faults.Add("31", new Fault(0x29, 0x31, "LPS Soft LockOut Flt", "Low Pressure Soft Lockout Fault", true, true, false,
                @"A low-pressure condition has been detected and the low-pressure switch is open. Compressor will run for the next two minutes. If the condition remains same, then compressor will shut down. The low-pressure switch is located on P2 - 8, 7. Unit will resume normal operations once ASC delay has expired AND fault condition is removed."));
        }

        /// <summary>
        /// Matches PopulateFaults key for key, with the same numbers and flags. The fourth argument
        /// of each entry except 00 starts with "Demo_", so a demo entry can be told apart by that
        /// prefix.
        /// </summary>
        private void PopulateDemoFaults()
        {
            // This entry is identical to the normal 00 entry, so the no-fault entry looks the same
            // in both modes.
            Faults.Add("00", new Fault(0x00, 0x00, "None", "", false, false, false,
                "No Faults"));

            // When a fault is added or renumbered, both methods need the same change. Nothing here
            // checks that the two tables agree.
            Faults.Add("01", new Fault(0x01, 0x01, "HPS Hard LockOut Flt", "Demo__High Pressure Hard Lockout Fault", true, true, false,
                @"A high-pressure condition has been detected and the high-pressure switch is open.  Compressor has shutdown. High pressure is located on P2-10, 9.  Assure there is no condition that causes high-pressure switch to be open and reset HPC."));

            Faults.Add("02", new Fault(0x02, 0x02, "LPS Hard LockOut Flt", "Demo__Low Pressure Hard Lockout Fault", true, true, false,
                @"A low pressure condition has been detected, the low-pressure switch is open and the compressor will run for two minutes, if the condition remains compressor will shut down. The low-pressure switch is terminated on P2 -8, 7. Assure there is no condition that causes low-pressure switch to be open and reset HPC."));

            Faults.Add("03", new Fault(0x03, 0x03, "FZC Hard LockOut Flt", "Demo__Freeze Coaxial Hard Lockout Fault", true, true, false,
                @"The freeze temperature sensor installed in the coaxial coil has detected freeze condition. The compressor will not run. Sensor is located in the condenser section on entering refrigerant pipe and terminated on the HPC - P2 - 5, 6. Assure there is no condition that causes freezing and reset HPC."));

            Faults.Add("04", new Fault(0x04, 0x04, "Condensate Sensor Hard LockOut Flt", "Demo__Condensate Overflow Hard Lockout Fault", true, true, false,
                @"Condensate drain pan sensor has detected an overflow condition; sensor is located on the HPC - P2 - 2. Assure no water is present and reset HPC."));

            Faults.Add("05", new Fault(0x05, 0x05, "BrownOut Soft LockOut Flt", "Demo__Brownout Soft LockOut Fault", true, true, false,
                @"HPC power supply has experienced a brownout condition, please check Unit primary power and assure it matches unit operating range. Unit will resume normal operations once ASC delay has expired AND fault condition is removed."));

            Faults.Add("06", new Fault(0x06, 0x06, "FZE Hard LockOut Flt", "Demo__Freeze Evaporator Hard lockout fault", true, true, false,
                @"The Freeze Temperature sensor has detected a freeze condition.  If the sensor is open the compressor will not run. Sensor is located in the condenser section between the air coil and the TXV. It is terminated on the HPC - P2 - 4, 5. Assure there is no condition that causes freezing and reset HPC."));

            Faults.Add("07", new Fault(0x07, 0x07, "DAT Open Flt", "Demo__Discharge Air Temp. Sensor Open (DAT)", false, false, false,
                @"Discharge Air Temp. Sensor Open (DAT)"));

            Faults.Add("08", new Fault(0x08, 0x08, "RAT Open Flt", "Demo__Return Air Temp. Sensor Open (RAT)", false, false, false,
                @"Return Air Temp. Sensor Open (RAT)"));

            Faults.Add("09", new Fault(0x09, 0x09, "LWT Open Flt", "Demo__Leaving Water Temp. Sensor Open (LWT)", false, true, false,
                @"LWT sensor is not connected/open circuit. Unit will operate with warnings."));

            Faults.Add("0A", new Fault(0x0A, 0x0A, "EWT Open Flt", "Demo__Entering Water Temp. Sensor Open (EWT)", false, true, false,
                @"EWT sensor is not connected/open circuit. Unit will operate with warnings."));

            Faults.Add("0B", new Fault(0x0B, 0x0B, "DWT Open Flt", "Demo__Domestic Water Temp. Sensor Open (DWT)", false, true, false,
                @"DWT sensor is not connected/open circuit. Heat Recovery Package will not function."));

            Faults.Add("0C", new Fault(0x0C, 0x0C, "DRT Open Flt", "Demo__Discharge Refrigerant Temp. Sensor Open  (DRT)", false, true, false,
                @"DRT sensor is not connected/open circuit. Heat Recovery Package will not function."));

            Faults.Add("0D", new Fault(0x0D, 0x0D, "FZE Sensor Open Hw Flt", "Demo__Freeze Evaporator Coil Temp Sensor Open", true, true, true,
                @"The Freeze Temperature sensor has failed, please verify its wiring. If the sensor is open the compressor will not run. Sensor is located in the condenser section between the air coil and the TXV. It is terminated on the HPC - P2 - 4, 5."));

            Faults.Add("0E", new Fault(0x0E, 0x0E, "FZC Sensor Open Hw Flt", "Demo__Freeze Coaxial Coil Temp Sensor Open", true, true, true,
                @"The Freeze Temperature sensor installed in the coaxial coil has failed please verify its wiring.  If the sensor is open/shorted the compressor will not run. Sensor is located in the condenser section on entering refrigerant pipe and terminated on the HPC - P2 - 5, 6."));

            Faults.Add("0F", new Fault(0x0F, 0x0F, "DAT Short Flt", "Demo__Discharge Air Temp. Sensor Short (DAT)", false, false, false,
                @"Discharge Air Temp. Sensor Short (DAT)"));

            Faults.Add("10", new Fault(0x10, 0x10, "RAT Short Flt", "Demo__Return Air Temp. Sensor Short (RAT)", false, false, false,
                @"Return Air Temp. Sensor Short (RAT)"));

            Faults.Add("11", new Fault(0x11, 0x11, "LWT Short Flt", "Demo__Leaving Water Temp. Sensor Short (LWT)", false, true, false,
                @"LWT sensor is short circuited. Unit will operate with warnings."));

            Faults.Add("12", new Fault(0x12, 0x12, "EWT Short Flt", "Demo__Entering Water Temp. Sensor Short (EWT)", false, true, false,
                @"EWT sensor is short circuited. Unit will operate with warnings."));

            Faults.Add("13", new Fault(0x13, 0x13, "DWT Short Flt", "Demo__Domestic Water Temp. Sensor Short (DWT)", false, true, false,
                @"DWT sensor is short circuited. Heat Recovery Package will not function."));

            Faults.Add("14", new Fault(0x14, 0x14, "DRT Short Flt", "Demo__Discharge Refrigerant Temp. Sensor Short (DRT)", false, true, false,
                @"DRT sensor is short circuited. Heat Recovery Package will not function."));

            Faults.Add("15", new Fault(0x15, 0x15, "FZE Short Flt", "Demo__Freeze Evaporator Temp. Sensor Short (FZE)", false, true, false,
                @"FZE sensor is short circuited. No unit operation."));

            Faults.Add("16", new Fault(0x16, 0x16, "FZC Short Flt", "Demo_Freeze Coaxial Temp. Short (FZC)", false, true, false,
                @"FZC sensor is short circuited. No unit operation."));

            // The demo table has the same gap at key 17 as the normal one, so key 18 again carries
            // 0x17.
            Faults.Add("18", new Fault(0x17, 0x18, "Not Cooling Fault", "Demo__Not Cooling Fault", false, false, false,
                @"Not Cooling Fault"));

            Faults.Add("19", new Fault(0x18, 0x19, "Heating with Cooling Demand", "Demo__Heating with Cooling Demand", false, true, false,
                @"Not cooling, DAT > RAT. No effect on unit operation."));

            Faults.Add("1A", new Fault(0x19, 0x1A, "Not Heating Fault", "Demo__Not Heating Fault", false, false, false,
                @"Not Heating Fault"));

            Faults.Add("1B", new Fault(0x1A, 0x1B, "Cooling with Heating Demand", "Demo__Cooling with Heating Demand", false, true, false,
                @"Not heating, DAT < RAT. No effect on unit operation."));

            Faults.Add("1C", new Fault(0x1B, 0x1C, "LWT High Limit Trip", "Demo__Leaving Water Temp. High Limit Trip", true, true, true,
                @"High loop temperature detected; LWT above 120°F.  Check for proper water flow and temperature.  Reset if conditions favorable."));

            Faults.Add("1F", new Fault(0x1C, 0x1F, "EWT Low Limit", "Demo__Entering Water Temp. Low Limit Trip", false, true, true,
                @"Low loop temperature detected; Entering water temperature falls below low loop water protection set point.  Loop size and load may be a factor.  Unit will run in emergency heating mode until loop conditions favorable."));

            Faults.Add("20", new Fault(0x1D, 0x20, "Not Cooling Fault", "Demo__Not Cooling Fault (LWT <= EWT) ", false, true, false,
                @"Not cooling, LWT <= EWT. No effect on unit operation."));

            Faults.Add("21", new Fault(0x1E, 0x21, "Not Heating Fault", "Demo__Not Heating Fault (LWT >= EWT)", false, true, false,
                @"Not heating, LWT >= EWT. No effect on unit operation."));

            Faults.Add("22", new Fault(0x1F, 0x22, "No Water Flow Detected", "Demo__No Water Flow Detected", false, true, false,
                @"No water flow is detected using EWT, LWT. No unit operation."));

            Faults.Add("23", new Fault(0x20, 0x23, "Low Water Flow Condition", "Demo__Low Water Flow Condition", false, false, false,
                @"Low Water Flow Condition"));

            Faults.Add("24", new Fault(0x21, 0x24, "Anti-Short Cycle", "Demo__Anti-Short Cycle", false, false, false,
                @"Anti-Short Cycle"));

            Faults.Add("25", new Fault(0x22, 0x25, "Power Fail Detected", "Demo__Power Fail Detected", false, true, false,
                @"HPC power supply has experienced a no power supply for few milli seconds, please check Unit primary power and assure it matches unit operating range. Unit will resume normal operations once fault condition is removed."));

            Faults.Add("26", new Fault(0x23, 0x26, "Low Water Loop Protection Active (Low LWT)", "Demo_Low Water Loop Protection Active (Low LWT)", false, false, false,
                @"Low Water Loop Protection Active (Low LWT)"));

            // As in the normal table, the keys jump from 26 to 2C here and the first number
            // continues at 0x24.
            Faults.Add("2C", new Fault(0x24, 0x2C, "Fan Error Hard LockOut Flt", "Demo__Fan Error Hard LockOut Fault", true, true, false,
                @"Blower failure hard lockout motor was attempted to start more than 3 times.  Check for blower motor integrity, change if needed."));

            Faults.Add("2D", new Fault(0x25, 0x2D, "Fan Error Soft LockOut Flt", "Demo__Fan Error Soft LockOut Fault", true, true, false,
                @"Blower failure soft lockout fan motor did not provide feedback check connections. Unit will resume normal operations once ASC delay has expired AND fault condition is removed."));

            Faults.Add("2E", new Fault(0x26, 0x2E, "FZE Soft LockOut Flt", "Demo__Freeze Evaporator Soft Lockout Fault", true, true, false,
                @"The freeze temperature sensor installed at air coil has detected freeze condition. If the sensor is open/shorted the compressor will not run. Sensor is located in the condenser section between the air coil and the TXV. It is ter-minated on the HPC - P2 - 4, 5. Unit will resume normal operations once ASC delay has expired AND fault condition is removed."));

            Faults.Add("2F", new Fault(0x27, 0x2F, "FZC Soft LockOut Flt", "Demo__Freeze Coaxial Soft Lockout Fault", true, true, false,
                @"The freeze temperature sensor installed at coaxial coil has detected freeze condition. The compressor will not run. Sensor is located in the condenser section on entering refrigerant pipe and terminated on the HPC - P2 - 5, 6. Unit will resume normal operations once ASC delay has expired AND fault condition is removed. "));

            Faults.Add("30", new Fault(0x28, 0x30, "HPS Soft LockOut Flt", "Demo__High Pressure Soft Lockout Fault", true, true, false,
                @"A high-pressure condition has been detected and the high-pressure switch is open. Compressor has shutdown. High pressure is located on P2 - 10, 9. Unit will resume normal operations once ASC delay has expired AND fault condition is removed. "));

            Faults.Add("31", new Fault(0x29, 0x31, "LPS Soft LockOut Flt", "Demo__Low Pressure Soft Lockout Fault", true, true, false,
                @"A low-pressure condition has been detected and the low-pressure switch is open. Compressor will run for the next two minutes. If the condition remains same, then compressor will shut down. The low-pressure switch is located on P2 - 8, 7. Unit will resume normal operations once ASC delay has expired AND fault condition is removed."));
        }

        /// <summary>
        /// This initializer runs once, during type initialization. If reading the connection status
        /// or any Add call throws, the error surfaces as a TypeInitializationException, and
        /// FaultData cannot be used for the rest of the process.
        /// </summary>
        public static FaultData Instance { get; } = new FaultData();
    }
}
