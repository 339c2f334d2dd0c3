/*
 * Code-behind for a page whose only runtime work is setting the update button's caption once the
 * page loads.
 */
using LANVETEC.ViewModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace LANVETEC.View
{
    /// <summary>
    /// Interaction logic for AppInformation.xaml
    /// </summary>
    public partial class AppInformation : Page
    {
        public AppInformation()
        {
            this.InitializeComponent();
        }

        private void OnPageLoad(object sender, RoutedEventArgs e)
        {            
            // Set at load time, after the XAML tree exists, so this caption replaces any Content
            // the markup gave the button.
            btnUpdate.Content = "Check For Update";
        }
    }
}
