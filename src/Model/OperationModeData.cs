/*
 * Maps 8-bit operation-mode codes, written as binary strings, to entries that carry a description
 * and a capacity label, and answers whether a code is invalid, heating or cooling. The single
 * shared instance fills its dictionary in the constructor, and each query method parses its input
 * the same way as the table keys before looking it up. A well-formed code that is absent from the
 * table makes each query return false rather than throw. Input that is not a binary string with a
 * value of 0-255 throws from the parse. The answers rest only on the stored label strings, so
 * changing a description or capacity changes what the queries report.
 */
using LANVETEC.Common.Constant;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LANVETEC.Model
{
    class OperationModeData
    {
        /// <summary>
        /// Keyed by the byte parsed from each binary string, with one entry per distinct code. It
        /// is a public field, so outside code can add or remove entries and change what the query
        /// methods report.
        /// </summary>
        public Dictionary<byte, OperationMode> OperationModes = new Dictionary<byte, OperationMode>();
        /// <summary>
        /// Created once during type initialization, so the table is filled before any caller can
        /// reach it; if filling throws, the type fails to initialize.
        /// </summary>
        public static OperationModeData Instance { get; private set; } = new OperationModeData();

        /// <summary>
        /// Private, so Instance is the only way to obtain the table.
        /// </summary>
        OperationModeData()
        {
            PopulateOperationModeData();
        }

        /// <summary>
        /// Call order does not affect lookups, but each binary string must be distinct because
        /// Dictionary.Add throws on a repeated key. Every string here starts with 0, so codes
        /// 128-255 are never present and all three queries return false for them.
        /// </summary>
        private void PopulateOperationModeData()
        {
            // Several codes map to the same mode: "00000000" (0) and "00000010" (2) both give No
            // Demand with capacity "-".
            createOperationMode("No Demand", "-", "00000000");
            createOperationMode("Passive De-Humidification", "-", "01000000");
            createOperationMode("No Demand", "-", "00000010");
            createOperationMode("Passive De-Humidification", "-", "01000010");

            // No query method tests for capacity "V", so these codes count as neither heating nor
            // cooling.
            createOperationMode("Fan Only", "V", "00000001");
            createOperationMode("Passive De-Humidification", "V", "01000001");
            createOperationMode("Passive De-Humidification", "V", "01000011");
            createOperationMode("Ventilation Cooling", "V", "00000011");

            // C1 and C2 entries are what make IsCooling return true; "00001111" parses to 15 and
            // maps to Cooling Full Load, C2.
            createOperationMode("Cooling Part Load", "C1", "00000111");
            createOperationMode("Cooling Part Load", "C1", "00000110");
            createOperationMode("Cooling Full Load", "C2", "00001111");
            createOperationMode("Cooling Full Load", "C2", "00001110");
            createOperationMode("Cooling Part Load", "C1", "01000111");
            createOperationMode("Cooling Part Load", "C1", "01000110");
            createOperationMode("Cooling Full Load", "C2", "01001111");
            createOperationMode("Cooling Full Load", "C2", "01001110");

            // Emergency heating entries use capacity H3, which IsHeating does not accept, so these
            // codes report false there.
            createOperationMode("Emergency Heating Stage 1", "H3", "00010010");
            createOperationMode("Emergency Heating Stage 1", "H3", "01010010");
            createOperationMode("Emergency Heating Stage 2", "H3", "00110010");
            createOperationMode("Emergency Heating Stage 2", "H3", "01110010");
            createOperationMode("Emergency Heating Stage 1", "H3", "01010011");
            createOperationMode("Emergency Heating Stage 2", "H3", "00110011");
            createOperationMode("Emergency Heating Stage 1", "H3", "00010011");
            createOperationMode("Emergency Heating Stage 2", "H3", "01110011");

            // Only the H1 and H2 entries make IsHeating true; "01001101" is 64+8+4+1 = 77, which
            // maps to Heating Full Load, H2.
            createOperationMode("Heating Part Load", "H1", "00000101");
            createOperationMode("Heating Part Load", "H1", "00000100");
            createOperationMode("Heating Part Load", "H1", "01000101");
            createOperationMode("Heating Part Load", "H1", "01000100");
            createOperationMode("Heating Full Load", "H2", "00001101");
            createOperationMode("Heating Full Load", "H2", "01001101");
            createOperationMode("Heating Full Load", "H2", "00001100");
            createOperationMode("Heating Full Load", "H2", "01001100");

            createOperationMode("Emergency Heating Stage 1", "H3", "00010000");
            createOperationMode("Emergency Heating Stage 1", "H3", "01010000");
            createOperationMode("Emergency Heating Stage 2", "H3", "00110000");
            createOperationMode("Emergency Heating Stage 2", "H3", "01110000");
            createOperationMode("Emergency Heating Stage 1", "H3", "01010001");
            createOperationMode("Emergency Heating Stage 2", "H3", "00110001");
            createOperationMode("Emergency Heating Stage 1", "H3", "00010001");
            createOperationMode("Emergency Heating Stage 2", "H3", "01110001");

            // The aux heating combinations also carry H3, so IsHeating excludes them as well.
            createOperationMode("Heating, Aux Heating Stage 2", "H3", "01111101");
            createOperationMode("Heating, Aux Heating Stage 1", "H3", "01011101");
            createOperationMode("Heating, Aux Heating Stage 1", "H3", "00011101");
            createOperationMode("Heating, Aux Heating Stage 2", "H3", "00111101");
            createOperationMode("Heating, Aux Heating Stage 1", "H3", "00011100");
            createOperationMode("Heating, Aux Heating Stage 2", "H3", "00111100");
            createOperationMode("Heating, Aux Heating Stage 2", "H3", "01111100");
            createOperationMode("Heating, Aux Heating Stage 1 ", "H3", "01011100");
            // Every remaining entry gets the invalid label that IsInvalid compares against. A code
            // missing from the table is handled differently and returns false.
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "00001000");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "00001001");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "00001011");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "00010111");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "00011111");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "00011000");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "00010101");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "00011001");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "00011011");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "00100000");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "00100001");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "00100011");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "00100111");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "00101111");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "00101000");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "00100101");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "00101101");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "00101001");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "00101011");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "01001000");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "01001001");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "01001011");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "00110111");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "00111111");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "00111000");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "00110101");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "00111001");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "00111011");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "01100000");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "01100001");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "01100011");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "01100111");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "01101111");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "01101000");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "01100101");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "01101101");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "01101001");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "01101011");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "01010111");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "01011111");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "01011000");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "01010101");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "01011001");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "01011011");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "01101100");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "01111111");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "00001010");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "00010100");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "00010110");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "00011010");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "00011110");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "00100010");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "00100100");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "00100110");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "00101010");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "00101100");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "00101110");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "00110100");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "00110110");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "00111010");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "00111110");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "01001010");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "01010100");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "01010110");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "01011010");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "01011110");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "01100010");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "01100100");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "01100110");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "01101010");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "01101110");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "01110100");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "01110101");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "01110110");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "01110111");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "01111000");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "01111001");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "01111010");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "01111011");
            createOperationMode(TextLabel.INVALIDOPERATIONMODE, "-", "01111110");
        }

        /// <summary>
        /// Parses binaryId as base 2, so "00000111" becomes 7, and stores the entry under that
        /// byte. The query methods use the same parse, which is why their lookups hit these keys. A
        /// string with non-binary characters, or a value above 255, throws here during
        /// construction.
        /// </summary>
        private void createOperationMode(string description, string capacity, string binaryId)
        {
            byte id = Convert.ToByte(binaryId, 2);
            OperationMode op = new OperationMode(id, description, capacity);
            OperationModes.Add(id, op);
        }

        /// <summary>
        /// Parses the code and, if it is present, returns whether its description equals the
        /// invalid label. "00001000" (8) returns true, while an unlisted code such as "10000000"
        /// returns false.
        /// </summary>
        public bool IsInvalid(string invalidString)
        {
            byte byteId = Convert.ToByte(invalidString, 2);
            if (OperationModes.ContainsKey(byteId))
            {
                // Key presence was checked above, so the filtered pair is the same entry as
                // indexing by key, and FirstOrDefault never yields the empty default here.
                return OperationModes.Where(o => o.Key == byteId).FirstOrDefault().Value.Description == TextLabel.INVALIDOPERATIONMODE;
            }
            return false;
        }

        /// <summary>
        /// Returns true only for capacity H1 or H2; H3, V, C and "-" entries, and unknown codes,
        /// give false. For example, "00000101" (5) maps to Heating Part Load, H1, and returns true.
        /// </summary>
        public bool IsHeating(string currentmode)
        {
            byte byteId = Convert.ToByte(currentmode, 2);
            if (OperationModes.ContainsKey(byteId))
            {
                var current = OperationModes.Where(o => o.Key == byteId).FirstOrDefault();
                return current.Value.Capacity == "H1" || current.Value.Capacity == "H2";
            }
            return false;
        }

        /// <summary>
        /// Returns true only for capacity C1 or C2. "01001110" is 64+8+4+2 = 78, Cooling Full Load,
        /// C2, and returns true; "00000011" (3) is Ventilation Cooling with capacity V and returns
        /// false.
        /// </summary>
        public bool IsCooling(string currentmode)
        {
            byte byteId = Convert.ToByte(currentmode, 2);
            if (OperationModes.ContainsKey(byteId))
            {
                var current = OperationModes.Where(o => o.Key == byteId).FirstOrDefault();
                return current.Value.Capacity == "C1" || current.Value.Capacity == "C2";
            }
            return false;
        }
    }
}
