/*
 * Text box that rejects typed input unless it consists of letters, digits, hyphens, spaces or
 * underscores.
 */
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Input;

namespace LANVETEC.View.CustomControls
{
	public class AlphaNumericTextBox : TextBox
	{
		public AlphaNumericTextBox()
		{
			PreviewTextInput += AlphaNumericTextBox_PreviewTextInput;
		}

		void AlphaNumericTextBox_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
		{
			// Handled set to true cancels the input, and it is true only when the pattern fails to
			// match.
			e.Handled = isTextAllowed(e.Text);
		}

		private static bool isTextAllowed(string text)
		{
			var regex = new Regex("^[A-Za-z0-9- _]+$");
			regex.IsMatch(text);
			return !regex.IsMatch(text);
		}
	}
}
