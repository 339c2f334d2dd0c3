/*
 * WPF validation rule for a 26-character serial number of digits and hyphens, with exactly three
 * hyphens at indexes 4, 8 and 15. Only a null value triggers ConfigureUnit's settings validation;
 * any other input just returns the result.
 */
using LANVETEC.ViewModel;
using CommonServiceLocator;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Controls;


namespace LANVETEC.Helpers
{
    internal class CustomSerialNumberEntryValidator : ValidationRule
    {
        private const string NumericEntryRegex = "^[0-9-]+$";

        public double OpacityButton
        {
            get { return _opacityButton; }
            set { _opacityButton = value; }
        }
        public double _opacityButton { get; private set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var valueString = (string)value;
            // Null counts as valid, while an empty string is rejected at the end.
            if (valueString == null)
            {
                ServiceLocator.Current.GetInstance<ConfigureUnit>().ValidationConfigUnitSettings("Toggle");
                return new ValidationResult(true, null);
            }


            if (!string.IsNullOrEmpty(valueString))
            {
                var strSerialNumber = valueString.ToUpper();

                if (strSerialNumber.Length == 26 && Regex.IsMatch(strSerialNumber, NumericEntryRegex, RegexOptions.None, System.TimeSpan.FromMilliseconds(250)))
                {
                    var Chararray = strSerialNumber.ToCharArray();
                    // Example layout: four digits, '-', three, '-', six, '-', ten, which gives 26
                    // characters.
                    if (Chararray.Count(r => r == ('-')) == 3 && Chararray.GetValue(4).ToString() == "-" && Chararray.GetValue(8).ToString() == "-" && Chararray.GetValue(15).ToString() == "-")
                    {
                        return new ValidationResult(true, null);
                    }
                    // Correct length and characters but hyphens elsewhere, or a hyphen count other
                    // than three, fail here.
                    return new ValidationResult(false, "Not valid");
                }

            }
            return new ValidationResult(false, "Not valid");
        }

    }
}
