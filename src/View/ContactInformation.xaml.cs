using System.Windows.Controls;

namespace LANVETEC.View
{
    /// <summary>
    /// How to reach customer service.
    /// </summary>
    public partial class ContactInformation : Page
    {
        public ContactInformation()
        {
            InitializeComponent();
        }
    }
}
