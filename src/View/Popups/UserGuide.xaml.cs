/*
 * Sizes this window to the app's current stored width and height when it is constructed.
 */
using LANVETEC.Common.Constant;
using System.Windows;

namespace LANVETEC.View.Popups
{
    public partial class UserGuide : Window
    {
        public UserGuide()
        {
            InitializeComponent();
            Width = UIConstants.AppCurrentWindowWidth;
            Height = UIConstants.AppCurrentWindowHeight;
        }
    }
}
