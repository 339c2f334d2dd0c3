/*
 * Requests the fault log every 15 seconds while the fault history page is open, with all state on
 * the static Instance. Page load clears the stored history and, if polling is off, sets the flag,
 * sends one request at once and starts the timer. Page close clears the flag, and the next tick
 * then disposes the timer.
 */
using LANVETEC.Common.Constant;
using System;
using System.Threading;

namespace LANVETEC.ViewModel
{
    public class FaultRecordHistory
    {
        public static FaultRecordHistory Instance { get; set; } = new FaultRecordHistory();
        private Timer FaultMonitorTimer;
        public bool FaultHistoryDataTimer { get; set; }

        public void UnloadCommandsOnPageClosing()
        {

            // The timer keeps running until its next tick sees this flag off, so up to 15 seconds
            // pass.
            Instance.FaultHistoryDataTimer = false;
        }
        public void TriggerCommandsOnPageLoad()
        {

            HPCDataTransfer.Instance.ClearFaultHistoryOnpageLoad();
            // Skipping when already polling keeps a page reload from starting a second timer.
            if (!Instance.FaultHistoryDataTimer)
                SendFaultHistoryDataRequest();
        }

        public void SendFaultHistoryDataRequest()
        {
            try
            {
                Instance.FaultHistoryDataTimer = true;
                Instance.RetrieveFaultHistory();
            }
            catch (Exception)
            { }
            // Runs even if the first request threw, so polling still starts.
            Instance.StartTimer();
        }

        public bool RetrieveFaultHistory()
        {
            if (!Instance.FaultHistoryDataTimer)
                return false;
            ConnectionHandler.Instance.SendRequest(HPCConfigCode.FAULTS_LOG, 1000, 3);
            return Instance.FaultHistoryDataTimer;
        }

        public void StartTimer()
        {
            // Disposing any earlier timer first keeps at most one timer alive.
            if (FaultMonitorTimer != null)
            {
                FaultMonitorTimer.Dispose();
            }
            if (Instance.FaultHistoryDataTimer)
                FaultMonitorTimer = new Timer(requestFaultHistoryData, null, 15000, 15000);
        }

        private void requestFaultHistoryData(object sender)
        {
            // A thread-pool callback must not throw, or the process ends.
            try
            {
                if (!RetrieveFaultHistory())
                {
                    FaultMonitorTimer.Dispose();
                }
            }
            catch (Exception)
            { }
        }
    }
}
