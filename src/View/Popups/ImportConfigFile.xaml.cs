using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommonServiceLocator;
using LANVETEC.Common.Constant;
using LANVETEC.ViewModel;

namespace LANVETEC.View.Popups
{
    /// <summary>
    /// Interaction logic for ImportConfigFile.xaml
    /// </summary>
    public partial class ImportConfigFile : Window
    {
        public ImportConfigFile()
        {
            InitializeComponent();
            Width = UIConstants.AppCurrentWindowWidth;
            Height = UIConstants.AppCurrentWindowHeight;
        }

        /// <summary>
        /// Checks the selected row again when the dialog regains focus.
        /// </summary>
        private void Window_Activated(object sender, System.EventArgs e)
        {
            ServiceLocator.Current.GetInstance<ConfigureUnit>().ActiveCommandFile.Execute(null);
        }

        /// <summary>
        /// Runs on the Loaded event. The view model comes from the service locator rather than from
        /// this window. Stored snapshots are requested first and its properties reset afterwards.
        /// </summary>
        private void OnPageLoad(object sender, RoutedEventArgs e)
        {
            var snapShotObj = ServiceLocator.Current.GetInstance<SnapshotViewModel>();
            snapShotObj.ViewStoredSnapshot();
            snapShotObj.ResetProperties();
        }

        /// <summary>
        /// Search Logic
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SearchTextBox_MouseLeave(object sender, MouseEventArgs e)
        {
            // "Search" acts as placeholder text. It comes back whenever the pointer leaves an
            // empty box.
            TextBox filterTextbox = sender as TextBox;
            if (filterTextbox.Text == string.Empty)
            {
                filterTextbox.Text = "Search";
            }
        }

        /// <summary>
        /// Search Logic
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SearchTextBox_MouseEnter(object sender, MouseEventArgs e)
        {
            // Only text exactly equal to "Search" is cleared, so typed input survives. A user who
            // types "Search" will also see it cleared.
            TextBox filterTextbox = sender as TextBox;
            if (filterTextbox.Text == "Search")
            {
                filterTextbox.Text = string.Empty;
            }
        }

        /// <summary>
        /// Close Popup
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Closepopup();
        }

        /// <summary>
        /// Close Popup
        /// </summary>
        private void Closepopup()
        {
            Close();
        }

        /// <summary>
        /// Close Popup
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BlueBtn_Click(object sender, RoutedEventArgs e)
        {
            Closepopup();
        }
    }
}
