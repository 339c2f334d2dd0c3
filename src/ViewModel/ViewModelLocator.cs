/*
 * Connects the MvvmLight SimpleIoc container to CommonServiceLocator, registers the view model
 * types, and registers one configured navigation service as IModernNavigator. Its properties let
 * XAML reach each view model through the locator. SimpleIoc hands back one cached instance per
 * type, so bindings and ServiceLocator.Current.GetInstance calls in the view models share the same
 * object. The constructor must run before any such call, since it installs the locator provider.
 */
using LANVETEC.Interface;
using LANVETEC.Services;
using GalaSoft.MvvmLight.Ioc;
using CommonServiceLocator;

namespace LANVETEC.ViewModel
{
    public class ViewModelLocator
    {
        public ViewModelLocator()
        {
            // Setting the provider first makes ServiceLocator.Current resolve from
            // SimpleIoc.Default; without it, ServiceLocator.Current cannot resolve anything.
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);
            RegisteringViewModel();
            // Registration only records types, so SetupNavigation can run after UserGuideViewModel
            // is registered. That view model's IModernNavigator constructor argument is resolved
            // when it is first requested.
            SetupNavigation();

        }
        #region ViewModel

        /// <summary>
        /// Each property resolves on every read. Bindings to them get the container's shared
        /// instance, created on the first request.
        /// </summary>
        public SplashScreenViewModel SplashScreenViewModel => ServiceLocator.Current.GetInstance<SplashScreenViewModel>();
        public AppInformationViewModel AppInformationViewModel => ServiceLocator.Current.GetInstance<AppInformationViewModel>();
        public UnitInformationViewModel UnitInformationViewModel => ServiceLocator.Current.GetInstance<UnitInformationViewModel>();
        public MainPageViewModel MainViewModel => ServiceLocator.Current.GetInstance<MainPageViewModel>();
        public ApplicationDataVM ApplicationDataVM => ServiceLocator.Current.GetInstance<ApplicationDataVM>();
        public ConnectionHandler ConnectionHandler => ServiceLocator.Current.GetInstance<ConnectionHandler>();
        public HPCDataTransfer HPCDataTransfer => ServiceLocator.Current.GetInstance<HPCDataTransfer>();
        public Monitor Monitor => ServiceLocator.Current.GetInstance<Monitor>();
        public FaultRecordHistory FaultRecordHistory => ServiceLocator.Current.GetInstance<FaultRecordHistory>();
        public ConfigureUnit ConfigureUnit => ServiceLocator.Current.GetInstance<ConfigureUnit>();
        public UnitDataManagement UnitDataManagement => ServiceLocator.Current.GetInstance<UnitDataManagement>();
        /// <summary>
        /// XAML must use the property names SnapShot and Legal, while the types are
        /// SnapshotViewModel and LegalViewModel.
        /// </summary>
        public SnapshotViewModel SnapShot => ServiceLocator.Current.GetInstance<SnapshotViewModel>();
        public LegalViewModel Legal => ServiceLocator.Current.GetInstance<LegalViewModel>();
        public UserGuideViewModel UserGuideViewModel => ServiceLocator.Current.GetInstance<UserGuideViewModel>();

        /// <summary>
        /// Registers fifteen types, including BaseViewModel, which has no locator property here.
        /// </summary>
        private void RegisteringViewModel()
        {
            SimpleIoc.Default.Register<SplashScreenViewModel>();
            SimpleIoc.Default.Register<MainPageViewModel>();
            SimpleIoc.Default.Register<ApplicationDataVM>();
            SimpleIoc.Default.Register<ConnectionHandler>();
            SimpleIoc.Default.Register<HPCDataTransfer>();
            SimpleIoc.Default.Register<Monitor>();
            SimpleIoc.Default.Register<FaultRecordHistory>();
            SimpleIoc.Default.Register<ConfigureUnit>();
            SimpleIoc.Default.Register<UnitInformationViewModel>();
            SimpleIoc.Default.Register<AppInformationViewModel>();
            SimpleIoc.Default.Register<UnitDataManagement>();
            SimpleIoc.Default.Register<SnapshotViewModel>();
            SimpleIoc.Default.Register<LegalViewModel>();
            SimpleIoc.Default.Register<UserGuideViewModel>();
            SimpleIoc.Default.Register<BaseViewModel>();
        }
        #endregion

        /// <summary>
        /// Maps navigation keys to application-relative page URIs. These keys are the strings
        /// passed to NavigateTo, such as "Main Page" from UserGuideViewModel.UserGuideEndFun.
        /// </summary>
        private static void SetupNavigation()
        {
            var navigationService = new NavigationService();
            navigationService.Configure("Main Page", new System.Uri("/View/MainPage.xaml", System.UriKind.Relative));
            navigationService.Configure("AppHeader", new System.Uri("/View/Header/AppHeader.xaml", System.UriKind.Relative));
            navigationService.Configure("ConnectToUnit1", new System.Uri("/View/ConnectToUnit1.xaml", System.UriKind.Relative));
            navigationService.Configure("ConnectToUnit2", new System.Uri("/View/ConnectToUnit2.xaml", System.UriKind.Relative));
            // The key "Connect To Unit" leads to the third connection page, ConnectToUnit3.xaml,
            // not the first.
            navigationService.Configure("Connect To Unit", new System.Uri("/View/ConnectToUnit3.xaml", System.UriKind.Relative));
            navigationService.Configure("Live Monitor", new System.Uri("/View/LiveMonitor.xaml", System.UriKind.Relative));
            navigationService.Configure("Fault History", new System.Uri("/View/FaultRecord.xaml", System.UriKind.Relative));
            navigationService.Configure("Stored Data Configuration", new System.Uri("/View/StoredDataConfiguration.xaml", System.UriKind.Relative));
            navigationService.Configure("Stored Data Configuration File", new System.Uri("/View/StoredDataConfigurationFile.xaml", System.UriKind.Relative));
            navigationService.Configure("Stored Data Snapshot", new System.Uri("/View/StoredDataSnapshot.xaml", System.UriKind.Relative));
            navigationService.Configure("Stored Snapshot File", new System.Uri("/View/StoredDataSnapshotFile.xaml", System.UriKind.Relative));
            navigationService.Configure("ViewStoredSnapshotLiveMonitor", new System.Uri("/View/ViewStoredSnapshot.xaml", System.UriKind.Relative));
            navigationService.Configure("Configure Unit Settings", new System.Uri("/View/ConfigUnit.xaml", System.UriKind.Relative));
            navigationService.Configure("App Information", new System.Uri("/View/AppInformation.xaml", System.UriKind.Relative));
            navigationService.Configure("Unit Information", new System.Uri("/View/UnitInformation.xaml", System.UriKind.Relative));
            navigationService.Configure("Legal", new System.Uri("/View/LegalInformation.xaml", System.UriKind.Relative));
            navigationService.Configure("Contact Information", new System.Uri("/View/ContactInformation.xaml", System.UriKind.Relative));
            navigationService.Configure("User Guide", new System.Uri("/View/UserGuideInformation.xaml", System.UriKind.Relative));
            
            // The factory returns this one configured object, so every IModernNavigator resolved
            // from the container shares its 18 key mappings.
            SimpleIoc.Default.Register<IModernNavigator>(() => navigationService);
        }
    }
}
