/*
 * Shows a modal message box over the main window and returns the button the user clicked. Each
 * public Show overload funnels into the full Show, which builds a fresh window in the static
 * _messageBox, sets text, title size and height, picks which buttons are visible and which icon to
 * use, and then blocks in ShowDialog. The click handler writes the static _result and closes the
 * window, and Show returns that value. The static helpers all act on _messageBox, so they must run
 * after it is assigned and before ShowDialog. When the window loads, it strips the system menu
 * style so the title bar has no close button.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace LANVETEC.View.Popups
{
    /// <summary>
    /// Interaction logic for CustomMessageBox.xaml
    /// </summary>
    public partial class CustomMessageBox : Window
    {
        /// <summary>
        /// Win32 index passed to GetWindowLong and SetWindowLong to read or write the window's
        /// style bits.
        /// </summary>
        private const int GWL_STYLE = -16;
        private const int WS_SYSMENU = 0x80000; //window style for closing button
        /// <summary>
        /// The window built by the latest Show call; the static helpers below reach it through this
        /// field, and each call replaces it.
        /// </summary>
        private static CustomMessageBox _messageBox;
        /// <summary>
        /// Read after ShowDialog returns and shared by every popup. Each Show sets it to No, and a
        /// click sets it to the button's answer.
        /// </summary>
        private static MessageBoxResult _result = MessageBoxResult.No;
        #region Ctor

        /// <summary>
        /// Owner is the application's main window, so the dialog belongs to it; any exception
        /// thrown here is caught and discarded.
        /// </summary>
        public CustomMessageBox()
        {
            try
            {
                InitializeComponent();
                Owner = Application.Current.MainWindow;
            }
            catch (Exception)
            {

            }
        }
        #endregion

        #region Public Static Methods

        /// <summary>
        /// Maps each MessageBoxType to a button set and an icon; a type value outside the five
        /// named ones shows nothing and returns No.
        /// </summary>
        public static MessageBoxResult Show(string caption, string msg, MessageBoxType type, double popupheight, double titleFontSize)
        {
            switch (type)
            {
                case MessageBoxType.ConfirmationWithYesNo:
                    return Show(caption, msg, MessageBoxButton.YesNo, MessageBoxImage.Question, popupheight, titleFontSize);
                case MessageBoxType.ConfirmationWithYesNoCancel:
                    return Show(caption, msg, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, popupheight, titleFontSize);
                case MessageBoxType.Information:
                    return Show(caption, msg, MessageBoxButton.OK, MessageBoxImage.Information, popupheight, titleFontSize);
                case MessageBoxType.Error:
                    return Show(caption, msg, MessageBoxButton.OK, MessageBoxImage.Error, popupheight, titleFontSize);
                case MessageBoxType.Warning:
                    return Show(caption, msg, MessageBoxButton.OK, MessageBoxImage.Warning, popupheight, titleFontSize);
            }

            return MessageBoxResult.No;
        }

        /// <summary>
        /// Uses an empty caption and keeps the type's button and icon mapping.
        /// </summary>
        public static MessageBoxResult Show(string msg, MessageBoxType type, double popupheight, double titleFontsize)
        {
            return Show(string.Empty, msg, type, popupheight, titleFontsize);
        }

        /// <summary>
        /// Plain notice with no caption and no icon, showing only the OK-style button.
        /// </summary>
        public static MessageBoxResult Show(string msg, double popupheight, double titleFontsize)
        {
            return Show(string.Empty, msg, MessageBoxButton.OK, MessageBoxImage.None, popupheight, titleFontsize);
        }

        /// <summary>
        /// A non-null type string such as "NoOk" or "CancelContinue" is passed on to change the
        /// default OK layout.
        /// </summary>
        public static MessageBoxResult Show(string caption, string text, double popupheight, double titleFontsize, string type = null)
        {
            return Show(caption, text, MessageBoxButton.OK, MessageBoxImage.None, popupheight, titleFontsize, type);
        }

        public static MessageBoxResult Show(string caption, string text, MessageBoxButton button, double popupheight, double titleFontsize)
        {
            return Show(caption, text, button, MessageBoxImage.None, popupheight, titleFontsize);
        }

        /// <summary>
        /// This overload creates and shows the window; every other overload ends up here.
        /// </summary>
        public static MessageBoxResult Show(string caption, string text, MessageBoxButton button, MessageBoxImage image, double popupheight, double titleFontsize, string Type = null)
        {
            _messageBox = new CustomMessageBox()
            {
                txtMsg = { Text = text },
                MessageTitle = { Text = caption, FontSize = titleFontsize },
                WindowCustomPopup = { Height = popupheight }
            };

            // The standard layout is applied first, so the Type string can override it afterwards.
            SetVisibilityOfButtons(button);
            if (!string.IsNullOrEmpty(Type))
                SetVisibilityOfButtonsWithNoOk(Type);
            // MessageBoxImage.None, or any value without a case, hides the image element.
            SetImageOfMessageBox(image);

            // Blocks until a click handler closes the window. Closed any other way, it answers No.
            _result = MessageBoxResult.No;
            _messageBox.ShowDialog();

            return _result;
        }


        /// <summary>
        /// Strings other than "NoOk" and "CancelContinue" leave the layout set by
        /// SetVisibilityOfButtons unchanged.
        /// </summary>
        private static void SetVisibilityOfButtonsWithNoOk(string okNoString)
        {
            switch (okNoString)
            {
                case "NoOk":
                    _messageBox.btnCancel.Visibility = Visibility.Hidden;
                    _messageBox.btnYes.Visibility = Visibility.Hidden;
                    _messageBox.btnNo.Visibility = Visibility.Visible;
                    _messageBox.btnOk.Focus();
                    break;
                // Shows OK and Cancel, which return OK and Cancel, and hides the others.
                case "CancelContinue":
                    _messageBox.btnNoOk.Visibility = Visibility.Hidden;
                    _messageBox.btnYes.Visibility = Visibility.Hidden;
                    _messageBox.btnNo.Visibility = Visibility.Hidden;
                    _messageBox.btnOk.Visibility = Visibility.Visible;
                    _messageBox.btnCancel.Visibility = Visibility.Visible;
                    break;
            }
        }
        /// <summary>
        /// Works by hiding buttons rather than showing them, so any button not hidden here keeps
        /// the visibility it has in the XAML; focus goes to the default button.
        /// </summary>
        private static void SetVisibilityOfButtons(MessageBoxButton button)
        {
            switch (button)
            {
                case MessageBoxButton.OK:
                    // The one OK shown is btnNoOk, which returns None, the result the callers of
                    // OK-only and "NoOk" boxes act on.
                    _messageBox.btnCancel.Visibility = Visibility.Hidden;
                    _messageBox.btnNo.Visibility = Visibility.Hidden;
                    _messageBox.btnYes.Visibility = Visibility.Hidden;
                    _messageBox.btnOk.Visibility = Visibility.Hidden;
                    _messageBox.btnNoOk.Focus();
                    break;
                // OK and Cancel remain, and Cancel gets focus so that Enter does not confirm by
                // accident.
                case MessageBoxButton.OKCancel:
                    _messageBox.btnNoOk.Visibility = Visibility.Hidden;
                    _messageBox.btnNo.Visibility = Visibility.Hidden;
                    _messageBox.btnYes.Visibility = Visibility.Hidden;
                    _messageBox.btnCancel.Focus();
                    break;
                // Yes and No remain, and focus goes to No.
                case MessageBoxButton.YesNo:
                    _messageBox.btnOk.Visibility = Visibility.Hidden;
                    _messageBox.btnCancel.Visibility = Visibility.Hidden;
                    _messageBox.btnNo.Focus();
                    break;
                case MessageBoxButton.YesNoCancel:
                    _messageBox.btnOk.Visibility = Visibility.Hidden;
                    _messageBox.btnCancel.Focus();
                    break;
            }
        }

        private static void SetImageOfMessageBox(MessageBoxImage image)
        {
            switch (image)
            {
                case MessageBoxImage.Warning:
                    _messageBox.SetImage("Warning.png");
                    break;
                case MessageBoxImage.Question:
                    _messageBox.SetImage("Question.png");
                    break;
                case MessageBoxImage.Information:
                    _messageBox.SetImage("Information.png");
                    break;
                case MessageBoxImage.Error:
                    _messageBox.SetImage("Error.png");
                    break;
                default:
                    _messageBox.img.Visibility = Visibility.Hidden;
                    break;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Buttons are matched by reference; any sender that is not one of the four named buttons,
        /// btnNoOk included, gives None.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (sender == btnOk)
                _result = MessageBoxResult.OK;
            else if (sender == btnYes)
                _result = MessageBoxResult.Yes;
            else if (sender == btnNo)
                _result = MessageBoxResult.No;
            else if (sender == btnCancel)
                _result = MessageBoxResult.Cancel;
            else
                _result = MessageBoxResult.None;

            // Close ends the ShowDialog call in Show, which then reads _result.
            Close();
        }

        private void SetImage(string imageName)
        {
            // The path is relative to the application, so for example "Error.png" becomes
            // /Resources/images/Error.png.
            Uri uri = new Uri(string.Format("/Resources/images/{0}", imageName), UriKind.RelativeOrAbsolute);
            img.Source = new BitmapImage(uri);
        }
        #endregion

        /// <summary>
        /// SetLastError lets a failed call's Win32 error code be read through
        /// Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);


        #region Public enums

        /// <summary>
        /// Each value is turned into a button set and an icon by the first Show overload.
        /// </summary>
        public enum MessageBoxType
        {
            ConfirmationWithYesNo = 0,
            ConfirmationWithYesNoCancel = 1,
            Information = 2,
            Error = 3,
            Warning = 4
        }

        /// <summary>
        /// Because this enum is nested in the class, MessageBoxImage in these signatures means this
        /// enum and not the System.Windows one, and its numeric values differ from that one's.
        /// </summary>
        public enum MessageBoxImage
        {
            Warning = 0,
            Question = 1,
            Information = 2,
            Error = 3,
            None = 4
        }


        #endregion

        /// <summary>
        /// The handle exists by the time Loaded fires. The code clears bit 0x80000 in the style and
        /// writes the style back, which removes the system menu and its close button. The user must
        /// therefore answer through one of the dialog's own buttons.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            var hwnd = new WindowInteropHelper(this).Handle;
            int currentStyle = GetWindowLong(hwnd, GWL_STYLE);
            currentStyle &= ~WS_SYSMENU;
            SetWindowLong(hwnd, GWL_STYLE, currentStyle);
        }
    }
}
