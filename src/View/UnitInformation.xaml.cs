/*
 * Code-behind for the unit information page. Loading it tells the unit information view model to
 * set the HPC parameters and then itemize the HPC reference documents. Unloading it hides the main
 * page's strip.
 */
using System.Windows;
using System.Windows.Controls;
using LANVETEC.ViewModel;
using CommonServiceLocator;
using System.Windows.Input;

namespace LANVETEC.View
{
    /// <summary>
    /// Interaction logic for UnitInformation.xaml
    /// </summary>
    public partial class UnitInformation : Page
    {
        #region Public constructors

        /// <summary>
        /// constructor
        /// </summary>
        public UnitInformation()
        {
            InitializeComponent();
        }
        #endregion

        #region Private Helpers

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            UnitInformationViewModel unitInformationViewModel = ServiceLocator.Current.GetInstance<UnitInformationViewModel>();
            unitInformationViewModel.SetHPCParameters();
            unitInformationViewModel.ItemizeHPCReferenceDocuments();
        }
        private void Help_buton_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        private void Help_buton_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            // Collapsed removes the strip from layout rather than just making it invisible, so it
            // stops taking space once this page is left.
            ServiceLocator.Current.GetInstance<MainPageViewModel>().ShowStrip = Visibility.Collapsed;
        }

        #endregion
    }
}
