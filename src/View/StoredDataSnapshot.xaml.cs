using System.Windows;
using System.Windows.Controls;
using CommonServiceLocator;
using LANVETEC.ViewModel;
using System.Windows.Input;

namespace LANVETEC.View
{
    /// <summary>
    /// Interaction logic for StoredDataSnapshot.xaml
    /// </summary>
    public partial class StoredDataSnapshot : Page
    {
        #region Public constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public StoredDataSnapshot()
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
            // Runs on every showing: the snapshot data is loaded again, then the view model's
            // properties are reset.
            snapshotViewModel.LoadData();
            snapshotViewModel.ResetProperties();
        }

        /// <summary>
        /// Clear the edit text box
        /// </summary>
        private void UIElement_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // This page passes "folder" where the snapshot file pages pass "file", so the key must
            // match the edit box shown here.
            ServiceLocator.Current.GetInstance<SnapshotViewModel>().ClearEditText("folder");
        }
        #endregion
    }
}
