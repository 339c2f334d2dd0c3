/*
 * Provides a WPF TextBox whose rules are chosen by the control's Name. Serial-number and
 * model-number boxes accept only hyphenated codes of a fixed shape. Every other box takes numeric
 * input and is checked against Min, Max and an optional step of 5. PreviewTextInput filters each
 * typed chunk, and TextChanged checks the full text; for freeze-protection or heat-recovery
 * entries it may first show a confirmation popup, then it calls Validate. Results are published
 * through the IsValid and IsSameEntry dependency properties. Each validation pass ends with
 * ValidationConfigUnitSettings("Toggle") on the ConfigureUnit view model, whose
 * Desired.TemperatureUnit flag selects Fahrenheit (false) or Celsius (true) rules.
 */
using LANVETEC.ViewModel;
using CommonServiceLocator;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LANVETEC.View.CustomControls
{
    /// <summary>
    /// Text box that keeps its own validity flags up to date as the user types, so XAML can bind to
    /// IsValid and IsSameEntry instead of parsing the text itself.
    /// </summary>
    public class NumericTextBox : TextBox
    {
        /// <summary>
        /// Inclusive lower bound used by the popup gates in TextChanged and by Validate; a value
        /// equal to Min passes.
        /// </summary>
        public double Min { get; set; }
        /// <summary>
        /// Inclusive upper bound, paired with Min in every range comparison in this class.
        /// </summary>
        public double Max { get; set; }
        /// <summary>
        /// Validate only tests whether this is greater than zero; its actual magnitude is never
        /// read.
        /// </summary>
        public int Interval { get; set; }
        /// <summary>
        /// Backed by IsValidProperty so bindings and triggers see every change; each validation
        /// path ends by writing it.
        /// </summary>
        public bool IsValid
        {
            get
            {
                return (bool)GetValue(IsValidProperty);
            }
            set
            {
                SetValue(IsValidProperty, value);
            }
        }
        public bool IsEmpty
        {
            get
            {
                return (bool)GetValue(IsEmptyProperty);
            }
            set
            {
                SetValue(IsEmptyProperty, value);
            }
        }
        /// <summary>
        /// Code in this class only ever sets this to false: on empty or out-of-range entries, or
        /// when a well-formed serial or model number differs from the unit's current one.
        /// </summary>
        public bool IsSameEntry
        {
            get
            {
                return (bool)GetValue(IsSameProperty);
            }
            set
            {
                SetValue(IsSameProperty, value);
            }
        }
        /// <summary>
        /// Registered without metadata, so all three properties start as false until a validation
        /// path writes them.
        /// </summary>
        public static readonly DependencyProperty IsValidProperty = DependencyProperty.Register("IsValid", typeof(bool), typeof(NumericTextBox));
        public static readonly DependencyProperty IsEmptyProperty = DependencyProperty.Register("IsEmpty", typeof(bool), typeof(NumericTextBox));
        public static readonly DependencyProperty IsSameProperty = DependencyProperty.Register("IsSameEntry", typeof(bool), typeof(NumericTextBox));
        /// <summary>
        /// Filled from the service locator on each TextChanged after the control is loaded; the
        /// popup branches read it for opacity and popup calls.
        /// </summary>
        ConfigureUnit _unitConfigure { get; set; }

        /// <summary>
        /// Hooks all three handlers on construction, so any instance validates itself without extra
        /// XAML wiring.
        /// </summary>
        public NumericTextBox()
        {
            TextChanged += NumericTextBox_TextChanged;
            GotFocus += NumericTextBox_GotFocus;
            PreviewTextInput += NumericTextBox_PreviewTextInput;
        }

        /// <summary>
        /// Blocks disallowed characters before they reach Text; setting e.Handled to true drops the
        /// typed chunk.
        /// </summary>
        private void NumericTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            try
            {
                // The control's Name selects the character rule: the two code boxes get their own
                // patterns, and everything else uses the temperature rule.
                switch (((NumericTextBox)sender).Name)
                {
                    case "CustomSerialNumber":
                        String pat = @"^[0-9-]+$";
                        // e.Text is only the newly typed characters, not the whole box, so this
                        // anchored pattern rejects the keystroke if any typed character is not a
                        // digit or hyphen.
                        e.Handled = !Regex.IsMatch(e.Text, pat);
                        if (e.Handled == true)
                            break;
                        // Runs on the typed chunk alone, which is almost never 26 characters long,
                        // so IsValid usually goes false here; TextChanged later re-runs the check
                        // on the full text.
                        ModelAndSerialNumberValidation(e.Text, ((NumericTextBox)sender).Name);
                        break;
                    case "customModelNumber":
                        // Model numbers also allow ASCII letters in either case, besides digits
                        // and hyphens.
                        string pat1 = @"^[a-zA-Z0-9-]+$";
                        e.Handled = !Regex.IsMatch(e.Text, pat1);
                        if (e.Handled == true)
                            break;
                        ModelAndSerialNumberValidation(e.Text, ((NumericTextBox)sender).Name);
                        break;
                    default:
                        // Numeric boxes defer to isTextAllowed, whose allowed set depends on the
                        // current temperature unit.
                        e.Handled = !isTextAllowed(e.Text);
                        break;
                }
            }

            catch (Exception ee)
            {

            }
        }

        /// <summary>
        /// Clears UpdateStateSave on the shared view model each time any of these boxes gains
        /// focus.
        /// </summary>
        private void NumericTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                ConfigureUnit.Instance.UpdateStateSave = false;
            }

            catch (Exception ee)
            {

            }
        }

        /// <summary>
        /// Runs after every text change: updates placeholder visibility, handles code boxes, may
        /// raise a range-confirmation popup, then reruns the numeric validation.
        /// </summary>
        private void NumericTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                //Freeze protection.
                if (((NumericTextBox)sender).Name == "FrezeProtectEntry")
                {
                    // Hides the Fahrenheit freeze-protection placeholder while the box has text
                    // and shows it again once the box is cleared.
                    if (((NumericTextBox)sender).Text != string.Empty)
                    {
                        ConfigureUnit.Instance.FrezeProtectEntryPlaceHolderVisibility = Visibility.Collapsed;
                    }
                    else
                    {
                        ConfigureUnit.Instance.FrezeProtectEntryPlaceHolderVisibility = Visibility.Visible;
                    }
                }

                // Same placeholder logic for the Celsius freeze-protection box, driving its own
                // visibility property.
                if (((NumericTextBox)sender).Name == "FrezeProtectEntryCelsius")
                {
                    if (((NumericTextBox)sender).Text != string.Empty)
                    {
                        ConfigureUnit.Instance.FrezeProtectEntryCelsiusPlaceHolderVisibility = Visibility.Collapsed;
                    }
                    else
                    {
                        ConfigureUnit.Instance.FrezeProtectEntryCelsiusPlaceHolderVisibility = Visibility.Visible;
                    }
                }


                // The placeholder updates above run before this gate, so they also react to text
                // set before the control is loaded; the validation below only runs once it is
                // loaded.
                if (this.IsLoaded == false)
                    return;
                _unitConfigure = ServiceLocator.Current.GetInstance<ConfigureUnit>();
                double v;
                // The TryParse result is ignored, so unparsable or empty text leaves v at 0 and is
                // then treated as the number zero in the range tests below.
                double.TryParse(((NumericTextBox)sender).Text, out v);

                // Code boxes skip the numeric checks and Validate entirely; their validity comes
                // only from the shape check on the full text.
                if (((NumericTextBox)sender).Name == "CustomSerialNumber" || ((NumericTextBox)sender).Name == "customModelNumber")
                {
                    ModelAndSerialNumberValidation(((NumericTextBox)sender).Text, ((NumericTextBox)sender).Name);
                    return;
                }

                // Fahrenheit popups fire only for in-range values. For example, with Min 0 and Max
                // 150, an entry of 130 passes here and then trips the 120 heat-recovery threshold.
                if (v >= Min && v <= Max && ServiceLocator.Current.GetInstance<ConfigureUnit>().Desired.TemperatureUnit == false)
                {

                    #region Freeze protection
                    if (((NumericTextBox)sender).Name == "FrezeProtectEntry")
                    {
                        // Compares against the unit's current freeze-protection setting as text,
                        // so re-entering the value already on the unit raises no popup.
                        if (ConfigureUnit.Instance.Current.FreezeProtection.ToString() != ((NumericTextBox)sender).Text)
                        {
                            // Dims the live monitor, breadcrumb and configure-unit views to 0.3
                            // while the popup is up; both the Yes and No paths restore them to 1.
                            ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 0.3;
                            ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 0.3;
                            _unitConfigure.OpacityConfigureUnit = 0.3;
                            // Closes the import-config windows first, if any are open, so they are
                            // not left on screen while the popup is shown.
                            CloseAllWindows();
                            var messageBoxResult = _unitConfigure.FreezProtectionPopup();
                            if (messageBoxResult == MessageBoxResult.Yes)
                            {
                                ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1;
                                ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1;
                                _unitConfigure.OpacityConfigureUnit = 1;
                                this.Visibility = System.Windows.Visibility.Visible;
                                IsValid = true;
                                // On Yes, the entry is kept and marked valid; Validate at the end
                                // of the handler still applies the range rules.
                                e.Handled = !isTextAllowed(((NumericTextBox)sender).Text);

                            }
                            if (messageBoxResult == MessageBoxResult.No)
                            {
                                ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1;
                                ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1;
                                // On No, the entry is cleared and the desired settings are marked
                                // empty and not valid, with their buttons dimmed to 0.3.
                                ConfigureUnit.Instance.Desired.ButtonsOpacity = 0.3;
                                _unitConfigure.OpacityConfigureUnit = 1;
                                ((NumericTextBox)sender).Text = string.Empty;
                                this.Visibility = System.Windows.Visibility.Visible;
                                ConfigureUnit.Instance.Desired.EntryValid = false;
                                IsValid = true;
                                ConfigureUnit.Instance.Desired.IsEntryEmpty = true;
                                e.Handled = true;
                            }
                        }
                    }
                    #endregion

                    #region Heat Recovery get out of range popup
                    if (((NumericTextBox)sender).Name == "HeatRecoveryEntry")
                    {
                        // Converts the raw text rather than v; text that fails to convert throws,
                        // and the outer catch then ends the handler without calling Validate.
                        if (Convert.ToDouble(((NumericTextBox)sender).Text) > 120)
                        {
                            ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 0.3;
                            ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 0.3;
                            _unitConfigure.OpacityConfigureUnit = 0.3;
                            CloseAllWindows();
                            var messageBoxResult = _unitConfigure.HeatRecoverySetPointPopup();
                            if (messageBoxResult == MessageBoxResult.Yes)
                            {
                                ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1;
                                ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1;
                                _unitConfigure.OpacityConfigureUnit = 1;
                                this.Visibility = System.Windows.Visibility.Visible;
                                IsValid = true;
                                e.Handled = !isTextAllowed(((NumericTextBox)sender).Text);

                            }
                            if (messageBoxResult == MessageBoxResult.No)
                            {
                                ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1;
                                ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1;
                                ConfigureUnit.Instance.Desired.ButtonsOpacity = 0.3;
                                _unitConfigure.OpacityConfigureUnit = 1;
                                ((NumericTextBox)sender).Text = string.Empty;
                                this.Visibility = System.Windows.Visibility.Visible;
                                ConfigureUnit.Instance.Desired.EntryValid = false;
                                IsValid = true;
                                ConfigureUnit.Instance.Desired.IsEntryEmpty = true;
                                e.Handled = true;
                            }
                        }
                    }
                    #endregion
                }
                // The extra v != 0 keeps empty or unparsable Celsius text, which TryParse left at
                // 0, away from the Celsius popups.
                if (v >= Min && v <= Max && v != 0 && ServiceLocator.Current.GetInstance<ConfigureUnit>().Desired.TemperatureUnit == true)
                {
                    #region Freeze protection

                    if (((NumericTextBox)sender).Name == "FrezeProtectEntryCelsius")
                    {
                        // Celsius twin of the Fahrenheit freeze-protection confirmation. It
                        // compares against the same Current.FreezeProtection value and shows the
                        // same popup.
                        if (ConfigureUnit.Instance.Current.FreezeProtection.ToString() != ((NumericTextBox)sender).Text)
                        {
                            ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 0.3;
                            ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 0.3;
                            _unitConfigure.OpacityConfigureUnit = 0.3;
                            CloseAllWindows();
                            var messageBoxResult = _unitConfigure.FreezProtectionPopup();
                            if (messageBoxResult == MessageBoxResult.Yes)
                            {
                                ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1;
                                ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1;
                                _unitConfigure.OpacityConfigureUnit = 1;
                                IsValid = true;
                                e.Handled = !isTextAllowed(((NumericTextBox)sender).Text);

                            }
                            if (messageBoxResult == MessageBoxResult.No)
                            {
                                ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1;
                                ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1;
                                ConfigureUnit.Instance.Desired.ButtonsOpacity = 0.3;
                                _unitConfigure.OpacityConfigureUnit = 1;
                                ((NumericTextBox)sender).Text = string.Empty;
                                ConfigureUnit.Instance.Desired.EntryValid = false;
                                IsValid = true;
                                ConfigureUnit.Instance.Desired.IsEntryEmpty = true;
                                e.Handled = true;
                            }
                        }
                    }
                    #endregion
                    #region Heat Recovery get out of range popup
                    // Celsius heat-recovery box, which uses its own threshold below instead of
                    // 120.
                    if (((NumericTextBox)sender).Name == "HeatRecoveryEntryCelsius")
                    {
                        // Values strictly above 48.8 ask for confirmation; an entry of exactly
                        // 48.8 does not.
                        if (Convert.ToDouble(((NumericTextBox)sender).Text) > 48.8)
                        {
                            ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 0.3;
                            ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 0.3;
                            _unitConfigure.OpacityConfigureUnit = 0.3;
                            CloseAllWindows();

                            var messageBoxResult = _unitConfigure.HeatRecoverySetPointPopup();
                            if (messageBoxResult == MessageBoxResult.Yes)
                            {
                                ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1;
                                ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1;
                                _unitConfigure.OpacityConfigureUnit = 1;
                                IsValid = true;
                                e.Handled = !isTextAllowed(((NumericTextBox)sender).Text);

                            }
                            if (messageBoxResult == MessageBoxResult.No)
                            {
                                ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1;
                                ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1;
                                ConfigureUnit.Instance.Desired.ButtonsOpacity = 0.3;
                                _unitConfigure.OpacityConfigureUnit = 1;
                                ((NumericTextBox)sender).Text = string.Empty;
                                ConfigureUnit.Instance.Desired.EntryValid = false;
                                IsValid = true;
                                ConfigureUnit.Instance.Desired.IsEntryEmpty = true;
                                e.Handled = true;
                            }
                        }
                    }
                    #endregion
                }
                // Re-checks the whole text against the current unit's character set and records
                // the result in the event arguments.
                e.Handled = !isTextAllowed(((NumericTextBox)sender).Text);
                // Every path that does not return early or throw ends in Validate, which sets
                // IsValid and IsSameEntry and triggers the settings toggle.
                Validate(((NumericTextBox)sender).Text);
            }
            catch (Exception ee)
            {
            }
        }

        /// <summary>
        /// Scans all application windows by runtime type name. For each one named
        /// ImportConfigFolder it calls the view model's CloseAllWindows, so two matches mean two
        /// calls.
        /// </summary>
        private static void CloseAllWindows()
        {
            var app = (App.Current.Windows).OfType<Window>();
            foreach (Window item in app)
            {
                if (item.GetType().Name == "ImportConfigFolder")
                {
                    ServiceLocator.Current.GetInstance<ConfigureUnit>().CloseAllWindows();
                }

            }
        }

        /// <summary>
        /// Returns true when text contains no forbidden character. In Fahrenheit only digits pass,
        /// so "12.5" and "-4" fail. In Celsius digits, hyphen and dot pass, so both succeed. An
        /// empty string always passes.
        /// </summary>
        private static bool isTextAllowed(string text)
        {
            Regex regex = null;
            //When the value is false, the temperature unit = F.
            //When the value is true, the temperature unit = C.
            if (ServiceLocator.Current.GetInstance<ConfigureUnit>().Desired.TemperatureUnit == false)
                regex = new Regex(@"[^0-9]+");

            else if (ServiceLocator.Current.GetInstance<ConfigureUnit>().Desired.TemperatureUnit == true)
                regex = new Regex(@"[^0-9-.]+");

            // The pattern matches forbidden characters, so any successful match means the text is
            // rejected.
            Match match = regex.Match(text);
            return !match.Success;
        }
        /// <summary>
        /// Reports whether any window of type T is open; when name is given, it also requires an
        /// exact match on Window.Name.
        /// </summary>
        public static bool IsWindowOpen<T>(string name = "") where T : Window
        {
            return string.IsNullOrEmpty(name)
               ? App.Current.Windows.OfType<T>().Any()
               : App.Current.Windows.OfType<T>().Any(w => w.Name.Equals(name));
        }

        /// <summary>
        /// Sets IsValid from value using Min, Max, Interval and the temperature unit, then always
        /// calls ValidationConfigUnitSettings("Toggle") from the finally block, including after
        /// early returns and caught exceptions.
        /// </summary>
        public void Validate(string value)
        {
            try
            {
                // Writes value back into Text so the box shows the exact string that was
                // validated.
                Text = value;
                // An empty entry counts as valid but never as the same entry, and returns before
                // any numeric check.
                if (value == string.Empty)
                {
                    IsValid = true;
                    IsSameEntry = false;
                    return;
                }
                ConfigureUnit.Instance.EntriesList.Select(x => x.IsValid).ToList<bool>();

                double number = 0;
                try
                {
                    if (value.Length > 0)
                        number = Convert.ToDouble(value);
                }
                catch (Exception ee)
                {
                    IsValid = false;
                    IsSameEntry = false;
                    return;
                }
                // Negative Celsius values are range-checked up front; for example, -5 with Min -10
                // passes, and -15 fails here.
                if (number < 0 && ServiceLocator.Current.GetInstance<ConfigureUnit>().Desired.TemperatureUnit == true)
                {
                    ConfigureUnit.Instance.EntriesList.Select(x => x.IsValid).ToList<bool>();
                    if (number < Min || number > Max)
                    {
                        IsValid = false;
                        IsSameEntry = false;
                        return;
                    }

                }

                // Interval only switches the step rule on, and the step is fixed at 5, so 25
                // passes and 27 fails. Values on this path must also lie within Min and Max, while
                // zero falls through to the range check below.
                if (Interval > 0 && number != 0)
                {
                    // The remainder check works on doubles, so 12.5 % 5 gives 2.5 and fails, while
                    // -10 gives zero and passes if it lies within range.
                    if (number % 5 != 0 || number < Min || number > Max)
                    {
                        IsValid = false;
                        IsSameEntry = false;
                        return;
                    }
                    else
                        IsValid = true;
                }
                else
                {
                    // Without a step rule, or for zero, only the inclusive Min–Max test applies;
                    // zero is valid only if Min ≤ 0 ≤ Max.
                    if (number < Min || number > Max)
                    {
                        IsValid = false;
                        IsSameEntry = false;
                        return;
                    }
                    else
                        IsValid = true;
                }
            }
            catch (Exception ee)
            {
            }
            finally
            {
                // Runs on every exit from Validate, so the view model re-evaluates its settings
                // after each validation attempt.
                ServiceLocator.Current.GetInstance<ConfigureUnit>().ValidationConfigUnitSettings("Toggle");
            }
        }
        /// <summary>
        /// Checks a serial or model number against its fixed shape; param selects the rule, and any
        /// other name only triggers the settings toggle.
        /// </summary>
        public void ModelAndSerialNumberValidation(string value, string param)
        {
            try
            {
                switch (param)
                {
                    case "CustomSerialNumber":
                        String pat = @"^[0-9-]+$";
                        // A valid serial is 26 digits and hyphens, with exactly three hyphens at
                        // indexes 4, 8 and 15; that gives groups of 4, 3, 6 and 10 digits, such as
                        // dddd-ddd-dddddd-dddddddddd.
                        if (value.Length == 26 && Regex.IsMatch(value, pat))
                        {
                            char[] arr = value.ToCharArray();
                            if (arr.Count(r => r == '-') == 3 && arr.GetValue(4).ToString() == "-" && arr.GetValue(8).ToString() == "-" && arr.GetValue(15).ToString() == "-")
                            {
                                IsValid = true;
                                // A well-formed serial that differs from the unit's current one
                                // clears IsSameEntry; a matching one leaves the flag as it was.
                                if (value != ConfigureUnit.Instance.Current.SerialNumber)
                                {
                                    IsSameEntry = false;
                                }
                            }
                            else
                            {
                                IsValid = false;
                            }
                        }
                        else if (value != string.Empty)
                        {
                            IsValid = false;
                        }
                        // An empty entry is treated as valid, overriding the branches above.
                        if (string.IsNullOrEmpty(value))
                        {
                            IsValid = true;
                        }
                        break;
                    case "customModelNumber":
                        string pat1 = @"^[a-zA-Z0-9-]+$";
                        // A valid model number is 40 letters, digits and hyphens, with exactly
                        // three hyphens at indexes 5, 10 and 17; that gives groups of 5, 4, 6 and
                        // 22 characters.
                        if (value.Length == 40 && Regex.IsMatch(value, pat1))
                        {
                            char[] arr = value.ToCharArray();
                            if (arr.Count(r => r == '-') == 3 && arr.GetValue(5).ToString() == "-" && arr.GetValue(10).ToString() == "-" && arr.GetValue(17).ToString() == "-")
                            {
                                IsValid = true;
                                // As with serials, only a well-formed model number that differs
                                // from the unit's current one clears IsSameEntry.
                                if (value != ConfigureUnit.Instance.Current.ModelNumber)
                                {
                                    IsSameEntry = false;
                                }
                            }
                            else
                            {
                                IsValid = false;
                            }
                        }
                        else if (value != string.Empty)
                        {
                            IsValid = false;
                        }
                        if (string.IsNullOrEmpty(value))
                        {
                            IsValid = true;
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception b)
            {
            }
            finally
            {
                // Runs after every call, including the default case and any caught exception, so
                // the view model always re-evaluates its settings.
                ServiceLocator.Current.GetInstance<ConfigureUnit>().ValidationConfigUnitSettings("Toggle");
            }
        }
    }
}
