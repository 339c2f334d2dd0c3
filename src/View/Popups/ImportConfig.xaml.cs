/*
 * Full-window import configuration popup sized to the app's current window dimensions. Clicking
 * its image or its blue button only closes it and changes no other state.
 */
using System.Windows;
using System.Windows.Input;

namespace LANVETEC.View.Popups
{
  /// <summary>
  /// Interaction logic for ImportConfig.xaml
  /// </summary>
  public partial class ImportConfig : Window
  {
    public ImportConfig()
    {
      InitializeComponent();
      Width = Common.Constant.UIConstants.AppCurrentWindowWidth;
      Height = Common.Constant.UIConstants.AppCurrentWindowHeight;
    }

    private void Image_MouseDown(object sender, MouseButtonEventArgs e)
    {
      Close();
    }

    private void BlueBtn_Click(object sender, RoutedEventArgs e)
    {
      Close();
    }
  }
}
