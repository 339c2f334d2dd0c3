using System;
using System.Linq;
using System.Threading.Tasks;
using LANVETEC.Common.Constant;
using LANVETEC.Service;
using Xunit;

namespace LANVETEC.Tests
{
    /// <summary>
    /// Settings written to the unit come back in its BUNCH_CONFIG block, as the demo unit answers.
    /// ConfigureUnit and ConfigDataTransfer hold WPF types and do not load under Mono.
    /// </summary>
    public class ConfigureTests
    {
        [Fact]
        public async Task DemoUnitReportsWrittenSettingsInBunchConfig()
        {
            DemoConnectionService demo = DemoConnectionService.Instance;
            await demo.RetrySocketOpen();
            // As UploadToUnit writes them: CFM per ton high byte first, set points as floats.
            byte[] cfmTon = { 0x01, 0x90 };
            byte[] heatRecoverySetPoint = BitConverter.GetBytes(125f);

            ECPFrameService ack = await DemoUnit.Exchange(demo, ECPFrameService.GenerateWriteMessage(HPCConfigCode.CFM_TON, cfmTon, 500, 1));
            Assert.True(ack.IsWriteMessage() && ack.IsResponse() && ack.ConfigCode == HPCConfigCode.CFM_TON);
            await DemoUnit.Exchange(demo, ECPFrameService.GenerateWriteMessage(HPCConfigCode.HRP_SP, heatRecoverySetPoint, 500, 1));

            byte[] config = (await DemoUnit.Exchange(demo, ECPFrameService.GenerateRequestMessage(HPCConfigCode.BUNCH_CONFIG, 1000, 3))).GetPayload();
            Assert.Equal(95, config.Length);
            Assert.Equal(cfmTon, config.Take(2));
            Assert.Equal(heatRecoverySetPoint, config.Skip(7).Take(4));
        }
    }
}
