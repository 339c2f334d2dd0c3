using System.Windows;
using System.Windows.Controls;
using CommonServiceLocator;
using LANVETEC.ViewModel;
using System.Windows.Input;

namespace LANVETEC.View
{
    /// <summary>
    /// Interaction logic for StoredDataSnapshotFile.xaml
    /// </summary>
    public partial class StoredDataSnapshotFile : Page
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public StoredDataSnapshotFile()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Behavior when the page is loaded
        /// </summary>
        private void OnPageLoad(object sender, RoutedEventArgs e)
        {
            // Same SnapshotViewModel type as the folder page, but only its properties are reset
            // here; no LoadData call is made.
            ServiceLocator.Current.GetInstance<SnapshotViewModel>().ResetProperties();
        }

        /// <summary>
        /// Clear the edit text box
        /// </summary>
        private void UIElement_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clears the "file" edit text, the same key the view-stored page passes.
            ServiceLocator.Current.GetInstance<SnapshotViewModel>().ClearEditText("file");
        }
    }
}
