using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommonServiceLocator;
using LANVETEC.ViewModel;


namespace LANVETEC.View
{
    /// <summary>
    /// Interaction logic for StoredDataConfigurationFile.xaml
    /// </summary>
    public partial class StoredDataConfigurationFile : Page
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public StoredDataConfigurationFile()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Behavior when the page is loaded
        /// </summary>
        private void OnPageLoad(object sender, RoutedEventArgs e)
        {
            // Loaded can fire each time the page is shown again, so the ConfigureUnit state is
            // reset on every showing rather than once in the constructor.
            ServiceLocator.Current.GetInstance<ConfigureUnit>().ResetProperties();
        }

        /// <summary>
        /// Clear the edit text box
        /// </summary>
        private void UIElement_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The "file" key picks which edit text is cleared.
            ServiceLocator.Current.GetInstance<ConfigureUnit>().ClearEditText("file");
        }
    }
}
