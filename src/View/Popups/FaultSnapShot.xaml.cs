/*
 * Full-window fault snapshot popup sized to the app's current window dimensions and showing a
 * plot. Clicking its image closes it, then sets the opacity properties on the main page, data
 * transfer, connection and snapshot view models back to 1.
 */
using System.Windows;
using System.Windows.Input;
using LANVETEC.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using CommonServiceLocator;

namespace LANVETEC.View.Popups
{
  /// <summary>
  /// Interaction logic for FaultSnapShot.xaml
  /// </summary>
  public partial class FaultSnapShot : Window
  {
    public FaultSnapShot()
    {
      InitializeComponent();
      Width = Common.Constant.UIConstants.AppCurrentWindowWidth;
      Height = Common.Constant.UIConstants.AppCurrentWindowHeight;
    }

    private void Image_MouseDown(object sender, MouseButtonEventArgs e)
    {
      Close();
      ServiceLocator.Current.GetInstance<MainPageViewModel>().OpacityLiveMoitor = 1;
      ServiceLocator.Current.GetInstance<HPCDataTransfer>().OpacityLiveMoitor = 1;
      ServiceLocator.Current.GetInstance<ConnectionHandler>().OpacityBreadcrumb = 1;

        // The snapshot view model's stored-data and snapshot-file views are also returned to full
        // opacity.
        ServiceLocator.Current.GetInstance<SnapshotViewModel>().ViewStoredDataSnapHotOpacity = 1;
        ServiceLocator.Current.GetInstance<SnapshotViewModel>().OpacityDataSnapshotFile = 1;
    }

    /// <summary>
    /// clearing the plot model for data cleanup
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Window_Unloaded(object sender, RoutedEventArgs e)
    {
        // Detaching the model on unload drops the plot's reference to it.
        oxyPlot.Model = null;
    }
  }
}
