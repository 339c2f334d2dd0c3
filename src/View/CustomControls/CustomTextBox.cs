/*
 * Checks the box's text on every text change and key release, requiring an integer between Min and
 * Max, and publishes the result through the IsValid and IsSameEntry dependency properties. After
 * each check, it asks the ConfigureUnit resolved from the service locator to re-run its settings
 * validation with "Toggle".
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommonServiceLocator;
using LANVETEC.ViewModel;

namespace LANVETEC.View.CustomControls
{
    public class CustomTextBox : TextBox
    {
        public static readonly DependencyProperty IsValidProperty =
            DependencyProperty.Register("IsValid", typeof(bool),
                typeof(NumericTextBox));

        public static readonly DependencyProperty IsSameProperty =
            DependencyProperty.Register("IsSameEntry", typeof(bool),
                typeof(NumericTextBox));

        /// <summary>
        /// Inclusive bounds that both default to 0, so until they are set only "0" passes.
        /// </summary>
        public int Min { get; set; }
        public int Max { get; set; }

        public bool IsValid
        {
            get { return (bool) GetValue(IsValidProperty); }
            set { SetValue(IsValidProperty, value); }
        }

        public bool IsSameEntry
        {
            get { return (bool) GetValue(IsSameProperty); }
            set { SetValue(IsSameProperty, value); }
        }

        public CustomTextBox()
        {
            TextChanged += CustomTextBox_TextChanged;
            KeyUp += CustomTextBox_KeyUp;
        }

        void CustomTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            Validate(((CustomTextBox)sender).Text);
        }

        void CustomTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            Validate(((CustomTextBox)sender).Text);
        }

        public void Validate(string value)
        {
            try
            {
				
				// Empty text counts as valid so a cleared box is not flagged.
				if (value == string.Empty)
                {
                    IsValid = true;
                    IsSameEntry = false;
                    return;
                }
				
				var tempListBool = ConfigureUnit.Instance.EntriesList.Select(x => x.IsValid).ToList(); 
                var newValue = 0;
                try
                {
                    if (value.Length > 0)
                    {
                        // Non-numeric or overflowing text makes int.Parse throw, and the catch
                        // below turns that into an invalid state.
                        newValue = int.Parse(value);
                    }
                    
                }
                catch (Exception)
                {
                    IsValid = false;
                    IsSameEntry = false;
                    return;
                }

                // Example: with Min 1 and Max 10, "12" fails here while "10" passes.
                if (newValue < Min || newValue > Max)
                {
                    IsValid = false;
                    IsSameEntry = false;
                    return;
                }
                // IsSameEntry keeps its previous value when the check succeeds.
                IsValid = true;
            }
            catch (Exception)
            {
            }
            finally
            {
                // Because this runs in finally, the unit-wide check happens even after the early
                // returns or a swallowed exception.
                ServiceLocator.Current.GetInstance<ConfigureUnit>()
                    .ValidationConfigUnitSettings("Toggle");
            }           
        }
    }
}
