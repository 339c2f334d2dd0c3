using System.Windows;
using System.Windows.Controls;
using CommonServiceLocator;
using LANVETEC.ViewModel;
using System.Windows.Input;

namespace LANVETEC.View
{
    /// <summary>
    /// Interaction logic for ViewStoredSnapshot.xaml
    /// </summary>
    public partial class ViewStoredSnapshot : Page
    {
        #region Public constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public ViewStoredSnapshot()
        {
            InitializeComponent();
        }
        #endregion

        #region Private Helpers

        /// <summary>
        /// Behavior when the page is loaded
        /// </summary>
        private void OnPageLoad(object sender, RoutedEventArgs e)
        {
            SnapshotViewModel snapshotViewModel = ServiceLocator.Current.GetInstance<SnapshotViewModel>();
            // ViewStoredSnapshot runs before ResetProperties on every load, and both act on the
            // SnapshotViewModel instance from the service locator.
            snapshotViewModel.ViewStoredSnapshot();
            snapshotViewModel.ResetProperties();
        }
       
        /// <summary>
        /// Clear the edit text box
        /// </summary>
        private void UIElement_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Uses the "file" key, the same one the snapshot file page passes.
            ServiceLocator.Current.GetInstance<SnapshotViewModel>().ClearEditText("file");
        }
        #endregion
    }
}
