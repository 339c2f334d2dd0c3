/*
 * WPF validation rule for a 40-character model number made of letters, digits and hyphens, with
 * exactly three hyphens at indexes 5, 10 and 17. Besides returning the result, it updates
 * ConfigureUnit's Desired entry flags. For null or valid input it also reruns
 * ValidationConfigUnitSettings("Toggle").
 */
using LANVETEC.ViewModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace LANVETEC.Helpers
{
    public class CustomModelNumberEntryValidator : ValidationRule
    {
        private const string TextEntryRegex = "^[a-zA-Z0-9-]+$";

        public double OpacityButton
        {
            get { return _opacityButton; }
            set { _opacityButton = value; }
        }
        public double _opacityButton { get; private set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // The value must be a string or null, because any other type makes this cast throw.
            var valueString = (string)value;
            // Null is accepted and flagged as empty. An empty string instead falls through to the
            // invalid path at the end.
            if (valueString == null)
            {
                OpacityButton = 0.1;
                ConfigureUnit.Instance.Desired.EntryValid = true;
                ConfigureUnit.Instance.Desired.IsEntryEmpty = true;
                CommonServiceLocator.ServiceLocator.Current.GetInstance<ConfigureUnit>().ValidationConfigUnitSettings("Toggle");
                return new ValidationResult(true, null);
            }


            if (!string.IsNullOrEmpty(valueString))
            {
                var strModelNumber = valueString.ToUpper();

                // The pattern also admits lower case. The 250 ms limit makes an overlong match
                // throw RegexMatchTimeoutException.
                if (strModelNumber.Length == 40 && Regex.IsMatch(strModelNumber, TextEntryRegex, RegexOptions.None, System.TimeSpan.FromMilliseconds(250)))
                {
                    var Chararray = strModelNumber.ToCharArray();
                    // Example layout: five characters, '-', four, '-', six, '-', twenty-two. That
                    // totals 40, with hyphens at indexes 5, 10 and 17.
                    if (Chararray.Count(r => r == ('-')) == 3 && Chararray.GetValue(5).ToString() == "-" && Chararray.GetValue(10).ToString() == "-" && Chararray.GetValue(17).ToString() == "-")
                    {
                        // A valid entry clears an earlier invalid mark, and the settings
                        // validation sets ButtonsOpacity again.
                        OpacityButton = 1;
                        ConfigureUnit.Instance.Desired.EntryValid = true;
                        CommonServiceLocator.ServiceLocator.Current.GetInstance<ConfigureUnit>().ValidationConfigUnitSettings("Toggle");
                        return new ValidationResult(true, null);
                    }
                    // Right length and characters but misplaced or extra hyphens clear EntryValid
                    // and leave ButtonsOpacity unchanged.
                    ConfigureUnit.Instance.Desired.EntryValid = false;
                    return new ValidationResult(false, "Not valid");
                }

            }
            // Empty text, a wrong length or disallowed characters reach here and dim the buttons
            // to 0.3.
            ConfigureUnit.Instance.Desired.ButtonsOpacity = 0.3;
            ConfigureUnit.Instance.Desired.EntryValid = false;
            return new ValidationResult(false, "Not valid");
        }

    }
}
