/*
 * Popup window sized to the application's current window size when constructed, and closed when
 * its image receives a mouse press.
 */
#pragma warning disable CC0021

namespace LANVETEC.PopUp
{
    using Common.Constant;
    using System.Windows;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for StoredConfigurationPopup
    /// </summary>
    public partial class StoredConfigurationPopup
    {
        public StoredConfigurationPopup()
        {
            this.InitializeComponent();

            this.Width = UIConstants.AppCurrentWindowWidth;
            this.Height = UIConstants.AppCurrentWindowHeight;
        }

        /// <summary>
        /// Closes on any mouse button, since e.ChangedButton is not checked.
        /// </summary>
        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }
    }
}
#pragma warning restore CC0021
