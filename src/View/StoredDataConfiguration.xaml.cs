/*
 * Page of stored configuration folders, driven by the shared ConfigureUnit view model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommonServiceLocator;
using LANVETEC.ViewModel;

namespace LANVETEC.View
{
    /// <summary>
    /// The folders of the units that have stored configurations.
    /// </summary>
    public partial class StoredDataConfiguration : Page
    {
        public StoredDataConfiguration()
        {
            InitializeComponent();
        }

        private void OnPageLoad(object sender, RoutedEventArgs e)
        {
            ConfigureUnit configureUnit = ServiceLocator.Current.GetInstance<ConfigureUnit>();
            // Reloads the stored data before ResetProperties runs, each time the page loads.
            configureUnit.LoadData();
            configureUnit.ResetProperties();
        }

        private void UIElement_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A left click on the bound element clears the folder edit text.
            ServiceLocator.Current.GetInstance<ConfigureUnit>().ClearEditText("folder");
        }
    }
}
