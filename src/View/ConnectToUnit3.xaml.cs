using CommonServiceLocator;
using LANVETEC.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace LANVETEC.View
{
    /// <summary>
    /// Lists the unit's Wi-Fi networks and joins the chosen one.
    /// </summary>
    public partial class ConnectToUnit3 : Page
    {
        public ConnectToUnit3()
        {
            InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ServiceLocator.Current.GetInstance<ConnectionHandler>().scanWifi();
        }
    }
}
