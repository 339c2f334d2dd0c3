using LANVETEC.Helpers.Convertors;
using LANVETEC.View.ReusableComponents;
using LANVETEC.ViewModel;
using LANVETEC.Common.Constant;
using System;
using System.Windows;
using System.Windows.Controls;

namespace LANVETEC.SplashScreenWindow
{
    /// <summary>
    /// Interaction logic for SplashScreen.xaml
    /// </summary>
    public partial class SplashScreen : Window
    {

        private PercentageConverter converter;
        public SplashScreen()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void Window_StateChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Window_SizeChanged : the method is used to change the proportion of the width and height
        /// as per the application window size.
        /// </summary>
        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Writes the same shared UIConstants as MainWindow, so the window resized last decides
            // the values. The splash opens first, so its size applies until the main window
            // resizes.
            try
            {
                // The converter is created on the first resize and reused afterwards.
                converter = converter ?? new PercentageConverter();
                UIConstants.AppCurrentWindowWidth = Convert.ToDouble(converter.Convert(
                    e.NewSize.Width, typeof(Window),
                    0.7, null));
                UIConstants.AppCurrentWindowHeight = Convert.ToDouble(converter.Convert(
                    e.NewSize.Height, typeof(Window),
                    0.7, null));
            }
            catch (Exception)
            {
            }
        }
    }
}
