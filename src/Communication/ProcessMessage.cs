/*
 * Routes each reply from the unit by its config code. Snapshot replies go to HPCDataTransfer's
 * snapshot handler, the two login codes go to HPCFunctions and the two bootloader codes go to
 * BootloaderCommuniction. Any other code goes to the monitor, the configure page, both or neither,
 * depending on whether the frame is a write acknowledgement or a read. ProcessNoResponse is the
 * timeout path: only login and bootloader requests react to it, and all others are dropped.
 */
using CommonServiceLocator;
using LANVETEC.Common.Constant;
using LANVETEC.Communication.BootLoader;
using LANVETEC.Service;
using LANVETEC.ViewModel;
using System.Linq;

namespace LANVETEC.Communication
{
    /// <summary>
    /// Hands each reply of the unit to every handler that has a case for its code.
    /// </summary>
    public static class ProcessMessage
    {
        /// <summary>
        /// Read replies the monitor consumes; a read of a code that is in neither list is dropped.
        /// </summary>
        private static readonly HPCConfigCode[] MonitorReads =
        {
            HPCConfigCode.BUNCH_FAST_MONITOR, HPCConfigCode.BUNCH_TEMPERATURE, HPCConfigCode.PCB_NUM, HPCConfigCode.MODEL_NUM,
            HPCConfigCode.SERIAL_NUM, HPCConfigCode.FAULTS_LOG, HPCConfigCode.DOWNSTAGING_SW, HPCConfigCode.SYS_DATE,
            HPCConfigCode.SYS_TIME, HPCConfigCode.SYS_VERSION
        };

        private static readonly HPCConfigCode[] ConfigReads =
        {
            HPCConfigCode.MODEL_NUM, HPCConfigCode.LRT_REFRIG, HPCConfigCode.SERIAL_NUM, HPCConfigCode.SYS_DATE,
            HPCConfigCode.SYS_TIME, HPCConfigCode.BUNCH_CONFIG
        };

        public static void ProcessResponse(ECPFrameService response)
        {
            HPCConfigCode code = response.ConfigCode;
            // Chooses which test applies below: acknowledgements are matched by code alone, and
            // reads are matched against the two lists.
            bool write = response.IsWriteMessage();
            if (code == HPCConfigCode.SNAPSHOT || code == HPCConfigCode.FAULT_SNAPSHOT)
            {
                HPCDataTransfer.Instance.ProcessSnapshotResponse(response);
            }
            else if (code == HPCConfigCode.CHALLENGERESPONSE || code == HPCConfigCode.CRPASS)
            {
                HPCFunctions.ProcessResponse(response);
            }
            else if (code == HPCConfigCode.BOOTLOAD_FLAG_SET || code == HPCConfigCode.BOOTLOAD_SYSTEM_RESET)
            {
                BootloaderCommuniction.Instance.ProcessHPCResponse(response);
            }
            else
            {
                // The monitor takes the acknowledgements of test mode and downstaging, and reads.
                if (write ? code == HPCConfigCode.TEST_MODE_SW || code == HPCConfigCode.DOWNSTAGING_SW : MonitorReads.Contains(code))
                {
                    HPCDataTransfer.Instance.ProcessResponse(response);
                }
                // The configure page takes its reads and the acknowledgements of its writes.
                if (write ? code != HPCConfigCode.TEST_MODE_SW : ConfigReads.Contains(code))
                {
                    // The two tests are independent, so one reply can reach both handlers. A
                    // MODEL_NUM read or a DOWNSTAGING_SW acknowledgement goes to the monitor and
                    // then here, while a TEST_MODE_SW acknowledgement stops at the monitor.
                    ServiceLocator.Current.GetInstance<ConfigureUnit>().ProcessResponse(response);
                }
            }
        }

        public static void ProcessNoResponse(ECPFrameService request)
        {
            // Timeouts of any other request, reads included, are ignored.
            switch (request.ConfigCode)
            {
                case HPCConfigCode.BOOTLOAD_FLAG_SET:
                case HPCConfigCode.BOOTLOAD_SYSTEM_RESET:
                    BootloaderCommuniction.Instance.ProcessNoHPCResponse(request);
                    break;
                case HPCConfigCode.CHALLENGERESPONSE:
                case HPCConfigCode.CRPASS:
                    HPCFunctions.LoginFailed();
                    break;
            }
        }
    }
}
