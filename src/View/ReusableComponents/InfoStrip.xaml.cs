/*
 * Grid strip whose data context is the main page view model, handed out as one cached instance.
 */
using LANVETEC.Common.Constant;
using LANVETEC.ViewModel;
using CommonServiceLocator;
using System.Windows;
using System.Windows.Controls;

namespace LANVETEC.View.ReusableComponents
{
    /// <summary>
    /// Interaction logic for InfoStrip.xaml
    /// </summary>
    public partial class InfoStrip : Grid
    {
        private static InfoStrip _infoStrip;

        public InfoStrip()
        {
            InitializeComponent();

            DataContext = ServiceLocator.Current.GetInstance<MainPageViewModel>();
        }

        /// <summary>
        /// The argument is ignored. The strip is created on the first call, and every later call
        /// returns that same object, so it can have only one parent element at a time.
        /// </summary>
        public static InfoStrip Show(string viewmodel)
        {
            _infoStrip = _infoStrip ?? new InfoStrip();
            return _infoStrip;
        }

    }
}
