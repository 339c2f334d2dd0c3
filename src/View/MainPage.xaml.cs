using System.Windows.Controls;

namespace LANVETEC.View
{
    /// <summary>
    /// The home page: the connection status and the tiles of the main jobs.
    /// </summary>
    public partial class MainPage : Page
    {
        public MainPage()
        {
            InitializeComponent();
        }
    }
}
