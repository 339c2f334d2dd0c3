/*
 * Passes the page's load and unload events to the one shared FaultRecordHistory instance: each
 * time the page is shown it calls TriggerCommandsOnPageLoad, and each time it leaves it calls
 * UnloadCommandsOnPageClosing.
 */
using LANVETEC.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace LANVETEC.View
{
    /// <summary>
    /// The unit's fault history, polled while the page is shown.
    /// </summary>
    public partial class FaultRecord : Page
    {
        public FaultRecord()
        {
            InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            FaultRecordHistory.Instance.TriggerCommandsOnPageLoad();
        }

        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            FaultRecordHistory.Instance.UnloadCommandsOnPageClosing();
        }
    }
}
