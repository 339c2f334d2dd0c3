using System.Windows.Controls;

namespace LANVETEC.View.ReusableComponents
{
    /// <summary>
    /// Interaction logic for BreadcrumbMenu.xaml
    /// </summary>
    public partial class BreadcrumbMenu : UserControl
    {
        /// <summary>
        /// Only loads the XAML, so the five labels start with no content.
        /// </summary>
        public BreadcrumbMenu()
        {
            InitializeComponent();
        }
    }
}
