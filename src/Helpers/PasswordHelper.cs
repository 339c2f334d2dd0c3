/*
 * Makes a PasswordBox's Password bindable through the attached Password property, since
 * PasswordBox.Password itself is not a dependency property. Each edit is also validated against
 * ConnectionHandler state. Setting Attach to true subscribes PasswordChanged. Each change then
 * checks for alphanumeric text, sets the error text and button states, and copies the text into
 * the attached property. IsUpdating is true during that copy, so OnPasswordPropertyChanged does
 * not write the text back into the box.
 */
using LANVETEC.ViewModel;
using CommonServiceLocator;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;

namespace LANVETEC.Helpers
{
    public static class PasswordHelper
    {
        public static readonly DependencyProperty AttachProperty =
DependencyProperty.RegisterAttached("Attach", typeof(bool), typeof(PasswordHelper), new PropertyMetadata(false, Attach));

        public static readonly DependencyProperty PasswordProperty =
           DependencyProperty.RegisterAttached("Password", typeof(string), typeof(PasswordHelper), new FrameworkPropertyMetadata(string.Empty, OnPasswordPropertyChanged));

        /// <summary>
        /// Set only around the copy in PasswordChanged, to mark changes that came from the box
        /// itself.
        /// </summary>
        private static readonly DependencyProperty IsUpdatingProperty =
            DependencyProperty.RegisterAttached("IsUpdating", typeof(bool), typeof(PasswordHelper));

        public static void SetAttach(DependencyObject dp, bool value)
        {

            dp.SetValue(AttachProperty, value);
        }

        public static bool GetAttach(DependencyObject dp)
        {
            return (bool)dp.GetValue(AttachProperty);
        }

        public static string GetPassword(DependencyObject dp)
        {
            return (string)dp.GetValue(PasswordProperty);
        }

        public static void SetPassword(DependencyObject dp, string value)
        {
            dp.SetValue(PasswordProperty, value);
        }

        private static bool GetIsUpdating(DependencyObject dp)
        {
            return (bool)dp.GetValue(IsUpdatingProperty);
        }

        private static void SetIsUpdating(DependencyObject dp, bool value)
        {
            dp.SetValue(IsUpdatingProperty, value);
        }

        private static void OnPasswordPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            PasswordBox passwordBox = sender as PasswordBox;
            // Removing the handler before writing stops the write from re-running
            // PasswordChanged's validation. Removing before adding also keeps repeated changes
            // from stacking subscriptions. The sender is expected to be a PasswordBox.
            passwordBox.PasswordChanged -= PasswordChanged;

            // A value pushed from the binding source is copied into the box; one that came from
            // the box is not written back.
            if (!(bool)GetIsUpdating(passwordBox))
            {
                passwordBox.Password = (string)e.NewValue;
            }
            passwordBox.PasswordChanged += PasswordChanged;
        }

        private static void Attach(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            PasswordBox passwordBox = sender as PasswordBox;

            if (passwordBox == null)
                return;

            // Attach going from true to false unsubscribes, and from false to true subscribes. The
            // default is false.
            if ((bool)e.OldValue)
            {
                passwordBox.PasswordChanged -= PasswordChanged;
            }

            if ((bool)e.NewValue)
            {
                passwordBox.PasswordChanged += PasswordChanged;
            }
        }

        private static void PasswordChanged(object sender, RoutedEventArgs e)
        {
            PasswordBox passwordBox = sender as PasswordBox;

            ConnectionHandler.Instance.IsEnabled = false;
            Regex regex = new Regex("^[a-zA-Z0-9]*$");

            // The pattern also matches an empty password. Empty text therefore first takes the
            // else branch and is then handled by the empty-text block below.
            if (!regex.IsMatch(passwordBox.Password))
            {
                ServiceLocator.Current.GetInstance<ConnectionHandler>().ErrorText = "Invalid characters are entered!";
                ConnectionHandler.Instance.IsEnabled = false;
            }
            else if (regex.IsMatch(passwordBox.Password))
            {
                ServiceLocator.Current.GetInstance<ConnectionHandler>().ErrorText = " ";
                ConnectionHandler.Instance.IsEnabled = true;
            
            }

            // Empty text leaves IsEnabled false, even though the branch above just set it true.
            if (passwordBox.Password == "")
            {
                ServiceLocator.Current.GetInstance<ConnectionHandler>().SubmitButtonOpacity = 0.3;
                ServiceLocator.Current.GetInstance<ConnectionHandler>().SubmitButtonHit = false;
                ConnectionHandler.Instance.IsEnabled = false;
            }
            if (passwordBox.Password != "")
            {
                ServiceLocator.Current.GetInstance<ConnectionHandler>().ConnectButtonOpacity = 1;
                ServiceLocator.Current.GetInstance<ConnectionHandler>().ConnectButton = true;
                ServiceLocator.Current.GetInstance<ConnectionHandler>().SubmitButtonOpacity = 1;
                ServiceLocator.Current.GetInstance<ConnectionHandler>().SubmitButtonHit = true;
            }
            // Pushes the box text to the binding source. IsUpdating makes
            // OnPasswordPropertyChanged skip setting the box.
            SetIsUpdating(passwordBox, true);
            SetPassword(passwordBox, passwordBox.Password);
            SetIsUpdating(passwordBox, false);
        }
    }
}
