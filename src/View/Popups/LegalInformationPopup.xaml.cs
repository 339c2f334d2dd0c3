/*
 * Sizes this window to the app's current stored dimensions and binds it to the view model fetched
 * from the service locator.
 */
using System.Windows;
using LANVETEC.Common.Constant;
using LANVETEC.ViewModel;
using CommonServiceLocator;

namespace LANVETEC.View.Popups
{
    /// <summary>
    /// Interaction Logic for LegalInformationPopup.xaml
    /// </summary>
    public partial class LegalInformationPopup : Window
    {
        public LegalInformationPopup()
        {
            InitializeComponent();
            // XAML bindings in this window resolve against this instance.
            DataContext = ServiceLocator.Current.GetInstance<SplashScreenViewModel>();
            Width = UIConstants.AppCurrentWindowWidth;
            Height = UIConstants.AppCurrentWindowHeight;
        }
    }
}
