namespace LANVETEC.Model
{
    using System;
    using LANVETEC.Service;

    /// <summary>
    /// Model class for holding thermostat snapshot data.
    /// </summary>
    public class ThermostatData
    {
        /// <summary>
        /// Eight 4-byte temperatures start at byte 4 and end at byte 35, which is where the 36-byte
        /// minimum below comes from.
        /// </summary>
        public const int NUMBER_OF_TEMPERATURES = 8;
        public const int NUMBER_OF_THERMOSTAT_INPUT = 7;

        /// <summary>
        /// Initializes a new instance of the ThermostatData class.
        /// </summary>
        /// <param name="input">Raw snapshot bytes.</param>
        public ThermostatData(byte[] input)
        {
            if (input.Length < 36)
            {
                throw new ArgumentException("To few data for snaphsot dot interpretation");
            }
            // Bytes 0 to 2 hold the two outputs and the demand byte. The TB flags are derived from
            // byte 2 straight away.
            Dout1 = input[0];
            Dout2 = input[1];
            Tb = input[2];
            InterpretTB(Tb);
            if (input.Length >= 36) // only parse temperatures if they exist.
            {
                for (int i = 0; i < NUMBER_OF_TEMPERATURES; i++)
                {
                    // The four bytes of each value are passed highest offset first: for i = 0 that
                    // is bytes 7, 6, 5 and 4.
                    TemperatureValues[i] = HPCConverterService.RetrieveTemperature(new byte[] { input[7 + (i * 4)], input[6 + (i * 4)], input[5 + (i * 4)], input[4 + (i * 4)] });
                }
            }
        }

        /// <summary>
        /// Gets the DOUT1 during Thermostat snapshot.
        /// </summary>
        public byte Dout1 { get; }

        /// <summary>
        /// Gets the DOUT2 during Thermostat snapshot.
        /// </summary>
        public byte Dout2 { get; }

        /// <summary>
        /// Gets byte value represetin TB (thermostat demand) during Thermostat snapshot.
        /// </summary>
        public byte Tb { get; }

        /// <summary>
        /// Gets TB(G) value.
        /// </summary>
        public string G { get; private set; }

        /// <summary>
        /// Gets TB(O) value.
        /// </summary>
        public string O { get; private set; }

        /// <summary>
        /// Gets TB(Y1) value.
        /// </summary>
        public string Y1 { get; private set; }

        /// <summary>
        /// Gets TB(Y2) value.
        /// </summary>
        public string Y2 { get; private set; }

        /// <summary>
        /// Gets TB(W1) value.
        /// </summary>
        public string W1 { get; private set; }

        /// <summary>
        /// Gets TB(W2) value.
        /// </summary>
        public string W2 { get; private set; }

        /// <summary>
        /// Gets TB(H) value.
        /// </summary>
        public string H { get; private set; }

        /// <summary>
        /// Gets TB(OS) value.
        /// </summary>
        public string OS { get; private set; }

        /// <summary>
        /// Gets Temperatures of from snapshot.
        /// </summary>
        public double[] TemperatureValues { get; } = new double[NUMBER_OF_TEMPERATURES];

        private string ConvertThermostatDemandStatusFromBoolToString(bool input)
        {
            if (input == true)
            {
                return "On";
            }

            return "Off";
        }

        /// <summary>
        /// Bits 0 to 7 map to G, O, Y1, Y2, W1, W2, H and OS in that order. For example, 0x05 sets
        /// G and Y1 to On and the rest to Off.
        /// </summary>
        private void InterpretTB(byte tbByte)
        {
            G = ConvertThermostatDemandStatusFromBoolToString((tbByte & 1) != 0);

            O = ConvertThermostatDemandStatusFromBoolToString((tbByte & 2) != 0);

            Y1 = ConvertThermostatDemandStatusFromBoolToString((tbByte & 4) != 0);

            Y2 = ConvertThermostatDemandStatusFromBoolToString((tbByte & 8) != 0);

            W1 = ConvertThermostatDemandStatusFromBoolToString((tbByte & 16) != 0);

            W2 = ConvertThermostatDemandStatusFromBoolToString((tbByte & 32) != 0);

            H = ConvertThermostatDemandStatusFromBoolToString((tbByte & 64) != 0);

            OS = ConvertThermostatDemandStatusFromBoolToString((tbByte & 128) != 0);
        }
    }
}
