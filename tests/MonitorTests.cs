using System;
using System.Linq;
using System.Threading.Tasks;
using LANVETEC.Common.Constant;
using LANVETEC.Model;
using LANVETEC.Service;
using LANVETEC.ViewModel;
using OxyPlot.Series;
using Xunit;

namespace LANVETEC.Tests
{
    /// <summary>
    /// What the live monitor and the configure page read from the unit's replies.
    /// </summary>
    public class MonitorTests
    {
        [Fact]
        public void CompressorRunTimeComesFromTheLrtRefrigPayload()
        {
            // Days 0x0002 make 48 hours, plus 5 hours and 30 minutes.
            var runtime = HPCConverterService.RetrieveCompressorRuntime(new byte[] { 0x00, 0x02, 0x05, 0x1E });
            Assert.Equal(53, runtime.Hours);
            Assert.Equal(30, runtime.Minutes);

            Assert.Null(HPCConverterService.RetrieveCompressorRuntime(new byte[] { 0x00, 0x02 }));
        }

        [Fact]
        public async Task DemoUnitEntersAndLeavesTestModeAsWritten()
        {
            DemoConnectionService demo = DemoConnectionService.Instance;
            await demo.RetrySocketOpen();
            foreach (byte on in new byte[] { 1, 0 })
            {
                // As the Live Monitor's switch writes it.
                ECPFrameService ack = await DemoUnit.Exchange(demo, ECPFrameService.GenerateWriteMessage(HPCConfigCode.TEST_MODE_SW, new byte[] { on }, 500, 1));
                Assert.True(ack.IsWriteMessage() && ack.IsResponse() && ack.ConfigCode == HPCConfigCode.TEST_MODE_SW);

                ECPFrameService state = await DemoUnit.Exchange(demo, ECPFrameService.GenerateRequestMessage(HPCConfigCode.TEST_MODE_SW, 1000, 3));
                Assert.Equal(new[] { on }, state.GetPayload());
            }
        }

        [Fact]
        public void SnapshotPayloadBecomesOneSeriesPerChosenSensor()
        {
            ApplicationDataVM.Instance.IsCelsius = false;
            const int records = 12;
            byte[] payload = new byte[records * CreatePlotService.LIVEDATA_DATA_LENGTH];
            for (int k = 0; k < records; k++)
            {
                for (int sensor = 0; sensor < 8; sensor++)
                {
                    // The record holds each temperature as a little-endian float from byte 4 on.
                    byte[] value = BitConverter.GetBytes((float)(10 * sensor + k));
                    Array.Copy(value, 0, payload, k * 36 + 4 + sensor * 4, 4);
                }
            }
            bool[] chosen = { true, false, true, false, false, false, false, true };
            DateTime end = new DateTime(2026, 12, 13, 12, 0, 0);

            var model = new CreatePlotService().CreatePlot(payload, chosen, end);

            LineSeries[] series = model.PlotModel.Series.Cast<LineSeries>().ToArray();
            Assert.Equal(3, series.Length);
            // The first record is the newest point, so the series runs from the last record to the first.
            Assert.Equal(Enumerable.Range(0, records).Select(k => (double)(records - 1 - k)), series[0].Points.Select(p => p.Y));
            Assert.Equal(Enumerable.Range(0, records).Select(k => (double)(20 + records - 1 - k)), series[1].Points.Select(p => p.Y));
            Assert.Equal("81", model.DataStrings[8][1]);
            Assert.Equal("11:59:35", model.DataStrings[0][records]);

            Assert.Null(new CreatePlotService().CreatePlot(new byte[100], chosen, end));

            // A longer record still holds its temperatures.
            Assert.Equal(11, new ThermostatData(payload.Skip(36).Take(40).ToArray()).TemperatureValues[1]);
        }
    }
}
