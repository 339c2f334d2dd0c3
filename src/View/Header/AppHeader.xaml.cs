/*
 * Code-behind for the header user control. When the first header's size changes, it gives that
 * header a hand cursor only when its text is "Live Monitor". Moving the pointer over the image
 * turns on the main page's menu.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LANVETEC.Model;
using CommonServiceLocator;
using LANVETEC.ViewModel;

namespace LANVETEC.View.Header
{
    /// <summary>
    /// Interaction logic for AppHeader.xaml
    /// </summary>
    public partial class AppHeader : UserControl
    {
        #region Public constructors

        public AppHeader()
        {
            InitializeComponent();
        }

        #endregion

        #region Private Helpers

        private void FirstHeader_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void FirstHeader_LayoutUpdated(object sender, EventArgs e)
        {
            
        }

        private void FirstHeader_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                // Puts the whole control back to the arrow cursor before the header's own cursor
                // is chosen.
                Cursor = Cursors.Arrow;
                // This is an exact, case-sensitive string match, so text such as "Live monitor"
                // falls to the arrow branch.
                if (FirstHeader.Text == "Live Monitor")
                {
                    FirstHeader.Cursor = Cursors.Hand;
                }
                else
                {
                    FirstHeader.Cursor = Cursors.Arrow;
                }
            }
            catch (Exception)
            {
            }
        }

        private void Image_MouseEnter(object sender, MouseEventArgs e)
        {
            // Only ever sets the flag to true; nothing in this control switches the menu off
            // again.
            ServiceLocator.Current.GetInstance<MainPageViewModel>().MenuIsEnabled = true;
        }

        #endregion

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            
        }
    }
}
