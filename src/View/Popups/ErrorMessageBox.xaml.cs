using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace LANVETEC.View.Popups
{
  /// <summary>
  /// Interaction logic for ErrorMessageBox.xaml
  /// </summary>
  public partial class ErrorMessageBox : Window
  {
    private const int GWL_STYLE = -16;
    private const int WS_SYSMENU = 0x80000;

    public ErrorMessageBox(string title, string description, string positiveButtonText)
    {
      try
      {
        InitializeComponent();
        MessageTitle.Text = title;
        descriptionTextBlock.Text = description;
        btnNoOk.Content = positiveButtonText;
        // Owned by the main window so it stays in front of it. Set last, as it throws while the
        // main window has not been shown.
        Owner = Application.Current.MainWindow;
      }
      catch (Exception)
      {
      }
    }

    [DllImport("user32.dll", SetLastError = true)]
    private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

    [DllImport("user32.dll")]
    private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

    private void btnNoOk_Click(object sender, RoutedEventArgs e)
    {
        Close();
    }

    /// <summary>
    /// The native window handle exists only once the window is loaded, so the style change is made
    /// here. Without the system menu, the title bar has no icon menu or close button.
    /// </summary>
    private void WindowCustomPopup_Loaded(object sender, RoutedEventArgs e)
    {
      var hwnd = new WindowInteropHelper(this).Handle;
      // Reads the current style and clears only WS_SYSMENU, so all other style bits are kept.
      SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~WS_SYSMENU);
    }
  }
}
