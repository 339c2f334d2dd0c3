/*
 * Static helpers that convert between raw byte payloads and app values: big-endian integers,
 * runtimes, 32-bit floats holding temperatures, times, dates, version text and UTF-8 strings, plus
 * the reverse byte encodings of dates, times and numbers. Multi-byte values are read by turning
 * the bytes into an uppercase hex string and parsing it, so the first byte is the most
 * significant. The temperature helpers treat device values as Fahrenheit and check
 * ApplicationDataVM.Instance.IsCelsius to convert for display and back. Most readers catch every
 * exception and return a default such as 0, null, "-", TimeSpan.MinValue or DateTime.MinValue.
 */
using LANVETEC.Model;
using LANVETEC.ViewModel;
using BRIVONOR_Tablet_App.Model;
using GalaSoft.MvvmLight.Ioc;
using System;
using System.Globalization;
using System.Linq;
using System.Text;

namespace LANVETEC.Service
{
    public class HPCConverterService
    {
        private const string TAG = "HPCConverterService: ";

		/// <summary>
        /// Converts message to int
        /// </summary>
        /// <param name="value"></param>
        /// <returns>int value</returns>
        public static int RetrieveInt(byte[] value)
        {
            int result = 0;
            try {
                // One or two bytes parse as a signed 16-bit value, so {0xFF, 0xFE} gives "FFFE"
                // and then -2. Three or four bytes parse as a signed 32-bit value. Five or more
                // overflow and a null array throws; both are caught and return 0.
                if (value.Length < 3)
                {
                    result = Convert.ToInt16(ByteArrayToHexString(value), 16);
                }
                else
                {
                    result = Convert.ToInt32(ByteArrayToHexString(value), 16);
                }
            }
            catch (Exception e)
            {

            }
            return result;
        }

        /// <summary>
        /// Converts message to Compressor runtime
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static CompressorRuntime RetrieveCompressorRuntime(byte[] value)
        {
            CompressorRuntime result = new CompressorRuntime();
            try {
                // Bytes 0 and 1 form a big-endian count that is multiplied by 24, byte 2 is added
                // to it, and byte 3 becomes Minutes. {0x00, 0x02, 0x05, 0x1E} gives 2 * 24 + 5 =
                // 53 hours and 30 minutes. A payload shorter than four bytes throws and returns
                // null.
                byte[] arr = value.Take(2).ToArray();
                if (arr != null)
                {
                    int hours = Convert.ToInt16(ByteArrayToHexString(arr), 16) * 24;
                    short day = Convert.ToInt16(value[2]);
                    result.Hours = hours + day;

                    short minutes = Convert.ToInt16(value[3]);
                    result.Minutes = minutes;
                }
                return result;
            }
            catch (Exception e)
            {
                return null;
            }
        }

        /// <summary>
        /// Converts byte array into hex string
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns>string value</returns>
        public static string ByteArrayToHexString(byte[] bytes)
        {
            if (bytes == null)
                return "";
            // Each byte becomes two uppercase hex digits with no separator, so {0x0A, 0xFF} gives
            // "0AFF"; null gives an empty string.
            string result = "";
            foreach (byte b in bytes)
                result += b.ToString("X2");
            return result;
        }

        public static string ByteArrayToString(byte[] bytes)
        {
            if (bytes == null)
                return "";
            // BitConverter separates bytes with dashes, so {0x0A, 0xFF} gives "0A-FF".
            // HexStringToByteArray strips those dashes, so this output can be read back.
            return BitConverter.ToString(bytes);
        }

        /// <summary>
        /// Converts message to String
        /// </summary>
        /// <param name="message"></param>
        /// <returns>string value</returns>
        public static string RetrieveString(ECPFrameService message)
        {
            try
            {
                // Decodes the whole payload as UTF-8; any failure, including a null message,
                // returns an empty string.
                return Encoding.UTF8.GetString(message.GetPayload(), 0, message.GetPayload().Length);
            }
            catch (Exception e)
            {
                return "";
            }
        }

        /// <summary>
        /// Converts a 32-bit hex string to a floating point value
        /// </summary>
        /// <param name="Hex32Input"></param>
        /// <returns>double value</returns>
        static private double Hex32toFloat(string Hex32Input)
        {
            double floatResult;
            uint hex32Result;

            // Convert string to uint32, Use GetBytes to convert to byte[], then ToSingle from BitConverter.
            hex32Result = uint.Parse(Hex32Input, NumberStyles.AllowHexSpecifier);
            // GetBytes and ToSingle use the same byte order, so the hex digits are read directly
            // as the IEEE 754 bit pattern: "41200000" gives 10.0. More than eight hex digits or a
            // non-hex character throws, and this method has no catch.
            floatResult = (BitConverter.ToSingle(BitConverter.GetBytes(hex32Result), 0));

            return floatResult;
        }

        internal static double RetrieveTemperatureForInt(double value)
        {
            // value is taken as Fahrenheit and converted only when the app is set to show Celsius.
            if (ApplicationDataVM.Instance.IsCelsius)
            {
                return FahrenheitToCelsius(value);
            }
            return value;
        }

        internal static double RetrieveTemperature(byte[] value)
        {
            // The bytes, first one most significant, are read as a 32-bit float in Fahrenheit and
            // rounded to a whole degree before any Celsius conversion. {0x42, 0xB4, 0x00, 0x00} is
            // 90.0, which becomes 32.2 in Celsius mode.
            double output = Math.Round(Hex32toFloat(BitConverter.ToString(value).Replace("-", string.Empty)));

            if (ApplicationDataVM.Instance.IsCelsius)
            {
                return FahrenheitToCelsius(output);
            }

            return output;
        }

        internal static double SendTemperatureInFahrenheit(double value)
        {
            // Reverses RetrieveTemperatureForInt for outgoing values: a Celsius entry is turned
            // back into whole Fahrenheit degrees, so 32.2 becomes 90.
            if (ApplicationDataVM.Instance.IsCelsius)
            {
                return CelsiusToFahrenheit(value);
            }
            return value;
        }

        /// <summary>
        /// Converts message to System version and date
        /// </summary>
        /// <param name="response"></param>
        /// <returns>String value</returns>
        internal static string RetrieveSysVersion(ECPFrameService response)
        {
            string versionString = "-";
            try
            {
                byte[] messagePayload = response.GetPayload();
                // Byte 0 is printed as is and byte 1 is padded to two digits, so {3, 5} gives
                // "3.05". A short or missing payload leaves "-".
                versionString = messagePayload[0] + "." + messagePayload[1].ToString("00");

            }
            catch (Exception e)
            {
            }

            return versionString;
        }

        /// <summary>
        /// Converts message to Time 12hr format
        /// </summary>
        /// <param name="response"></param>
        /// <returns>time in 12Hr format</returns>
        public static TimeConvert RetrieveTime(ECPFrameService response)
        {
            var isAm = false;
            var value = TimeSpan.MinValue;

            try
            {
                byte[] arr = response.GetPayload();

                // Byte 0 is a 24-hour hour. Hours 0 to 11 are AM, with 0 kept as 0; 12 is PM; 13
                // and up lose 12, so 15 becomes 3 PM. Bytes 1 and 2 are minutes and seconds. On
                // failure Time stays TimeSpan.MinValue and IsAm stays false.
                if (arr[0] < 12)
                {
                    value = new TimeSpan(arr[0], arr[1], arr[2]);
                    isAm = true;
                }
                else if (arr[0] == 12)
                {
                    value = new TimeSpan(arr[0], arr[1], arr[2]);
                    isAm = false;
                }
                else if (arr[0] > 12)
                {
                    value = new TimeSpan(arr[0] - 12, arr[1], arr[2]);
                    isAm = false;
                }
            }
            catch (Exception e)
            {

            }
            return new TimeConvert() { Time = value, IsAm = isAm };
        }

        /// <summary>
        /// Converts message to Time in 24hr format
        /// </summary>
        /// <param name="response"></param>
        /// <returns>Time in 24hr format</returns>
        public static TimeSpan RetrieveTimein24hrFormat(ECPFrameService response)
        {
            try
            {
                byte[] arr = response.GetPayload();
                // Bytes are hour, minute and second as sent; any failure returns a zero TimeSpan.
                return new TimeSpan(arr[0], arr[1], arr[2]);
            }
            catch (Exception e)
            {
                return new TimeSpan(0,0,0);
            }
        }

        /// <summary>
        /// Converts message to Date
        /// </summary>
        /// <param name="response"></param>
        /// <returns>Date</returns>
        public static DateTime RetrieveDate(ECPFrameService response)
        {
            DateTime value = DateTime.MinValue;
            try
            {
                byte[] arr = response.GetPayload();
                // Bytes are day, month and a year counted from 2000. An invalid day or month, or a
                // short payload, throws and leaves DateTime.MinValue.
                value = new DateTime(arr[2] + 2000, arr[1], arr[0]);
            }
            catch (Exception e)
            {
            }
            return value;
        }

        /// <summary>
        /// Converts message to bool type
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool RetrieveBool(byte[] value)
        {
            if (value == null || value.Length == 0)
            {
                return false;
            }
            // Only the first byte is read, and any nonzero value is true.
            return BitConverter.ToBoolean(value, 0);
        }

        /// <summary>
        /// Get the byte of date
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public static byte[] GetDateBytes(DateTime dateTime)
        {
            try
            {
                int day, month, year;
                // Encodes in the order RetrieveDate decodes: day, month, two-digit year. The
                // fallback {1, 1, 0} is day 1, month 1, year offset 0.
                int.TryParse(dateTime.ToString("dd"), out day);
                int.TryParse(dateTime.ToString("MM"), out month);
                int.TryParse(dateTime.ToString("yy"), out year);

                return new byte[] { (byte)day, (byte)month, (byte)year };
            }
            catch (Exception e)
            {

            }
            return new byte[] { 0x01, 0x01, 0x00 };
        }

        /// <summary>
        /// Get date and time bytes for snapshot PDF generation
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public static byte[] GetSnapshotDateTimeBytes(DateTime dateTime)
        {
            try
            {
                int day, month, year, hour,minute,second;
                // Six bytes in the order day, month, two-digit year, 24-hour hour, minute and
                // second, the layout that GetSnapshotDateTime and GetSnapshotDateTimeString read.
                int.TryParse(dateTime.ToString("dd"), out day);
                int.TryParse(dateTime.ToString("MM"), out month);
                int.TryParse(dateTime.ToString("yy"), out year);
                int.TryParse(dateTime.ToString("HH"), out hour);
                int.TryParse(dateTime.ToString("mm"), out minute);
                int.TryParse(dateTime.ToString("ss"), out second);
                return new byte[] { (byte)day, (byte)month, (byte)year, (byte)hour, (byte)minute, (byte)second };
            }
            catch (Exception e)
            {

            }
            return new byte[] { 0x01, 0x01, 0x00,0x00,0x00,0x00 };
        }

        /// <summary>
        /// Get DateTime from Byte array
        /// </summary>
        /// <param name="datetime"></param>
        /// <returns></returns>
        public static DateTime GetSnapshotDateTime(byte[] datetime)
        {
            // There is no catch, so a short array or invalid values throw to the caller.
            return new DateTime(datetime[2] + 2000, datetime[1], datetime[0], datetime[3], datetime[4], datetime[5]);
        }

        public static string GetSnapshotDateTimeString(byte[] datetime)
        {
            if(datetime != null)
            {
                byte hours = 0;
                string am_pm = null;
                // Hours above 12 lose 12 and are PM, 12 stays PM, and 0 to 11 are AM, with 0 shown
                // as 00. The text is month/day/four-digit year, then hours:minutes with AM or PM
                // attached directly and no seconds. An array of fewer than five bytes throws.
                if (datetime[3] > 12)
                {
                    hours = (byte)(datetime[3] - 12);
                    am_pm = "PM";
                }
                else if (datetime[3] == 12)
                {
                    hours = datetime[3];
                    am_pm = "PM";
                }
                else
                {
                    hours = datetime[3];
                    am_pm = "AM";
                }
                return datetime[1].ToString("00") +"/"+ datetime[0].ToString("00") + "/" + (datetime[2] + 2000).ToString() + " " + hours.ToString("00")+":"+datetime[4].ToString("00") + am_pm;
            }
            return null;
        }

        /// <summary>
        /// Get the byte of Time
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public static byte[] GetTimeBytes(TimeSpan time)
        {
            // Only the Hours component is used, so whole days in the TimeSpan are dropped. This is
            // the layout RetrieveTimein24hrFormat reads.
            return new byte[] { (byte)time.Hours, (byte)time.Minutes, (byte)time.Seconds };
        }

        /// <summary>
        /// Get the DateTime
        /// </summary>
        /// <param name="Date"></param>
        /// <param name="time"></param>
        /// <returns></returns>
        public static DateTime GetDateTime(DateTime Date, TimeSpan time)
        {
            // Keeps the calendar date of Date and replaces its time of day with the hours, minutes
            // and seconds of time; days and milliseconds in time are ignored.
            return new DateTime(Date.Year, Date.Month, Date.Day,time.Hours,time.Minutes,time.Seconds);
        }

        public static byte[] HexStringToByteArray(string hex)
        {
            // Dashes are removed so ByteArrayToString output parses, and an odd digit count gets a
            // leading zero: "ABC" becomes "0ABC" and then {0x0A, 0xBC}. Non-hex characters or a
            // null string throw.
            hex = hex.Replace("-", string.Empty);
            if (hex.Length % 2 != 0)
            {
                hex = "0" + hex;
            }
            int NumberChars = hex.Length;
            byte[] bytes = new byte[NumberChars / 2];
            for (int i = 0; i < NumberChars; i += 2)
                bytes[i / 2] = Convert.ToByte(hex.Substring(i, 2), 16);
            return bytes;
        }

        public static double FahrenheitToCelsius(double f)
        {
            // Truncates toward zero at one decimal place rather than rounding: 0 °F gives (5/9) *
            // -32 = -17.78, times 10 is -177.8, which truncates to -177, so the result is -17.7.
            return Math.Truncate((5.0 / 9) * (f - 32) * 10.0) / 10.0;
        }

        public static double CelsiusToFahrenheit(double c)
        {
            // Rounds to a whole degree with the default to-even rule, so 32.5 °C gives 90.5 and
            // then 90.
            return Math.Round((c * 9) / 5 + 32,0);
        }

        /// <summary>
        /// To convert int string to byte array
        /// </summary>
        /// <param name="input"></param>
        /// <param name="format"></param>
        /// <returns></returns>
        public static byte[] ConvertIntStringToByteArray(string input, string format)
        {
            try
            {
                // format is a numeric format string applied to the parsed int, such as "X4": "300"
                // gives "012C" and then {0x01, 0x2C}. Non-numeric input, or a format whose output
                // is not hex, returns an empty array.
                int number = int.Parse(input);
                return HexStringToByteArray(number.ToString(format));

            }
            catch 
            {
                return new byte[0];
            }
           
        }
    }
    }
