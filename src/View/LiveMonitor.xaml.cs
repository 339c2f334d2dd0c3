using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using LANVETEC.ViewModel;
using System.Windows.Threading;
using LANVETEC.Model;

namespace LANVETEC.View
{
    public partial class LiveMonitor : Page
    {
        public LiveMonitor()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// on page unload all update values command will unregister
        /// </summary>
        void OnPageUnloaded(object sender, RoutedEventArgs e)
        {
            HPCDataTransfer.Instance.UnloadCommandsOnPageClosing();

            // Detach the plot model so it can be reused later, since OxyPlot rejects a model that
            // is still attached to another PlotView.
            oxyPlot.Model = null;
            HPCDataTransfer.Instance.UpdateStateSaveUnit = false;
        }

        /// <summary>
        /// On page load all update values command  will register
        /// </summary>
        void OnPageLoad(object sender, RoutedEventArgs e)
        {
            // Paired with UnloadCommandsOnPageClosing in OnPageUnloaded.
            HPCDataTransfer.Instance.TriggerCommandsOnPageLoad();
        }
    }
}
