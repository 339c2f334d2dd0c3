/*
 * Turns a live-data byte buffer into an OxyPlot chart and a text table. CreatePlot cuts the buffer
 * into 36-byte records, builds one ThermostatData per record in reverse order, and hands them to
 * CreatePlotModel. CreatePlotModel builds new axes and eight new series through CreateSeries, and
 * dates each record backwards from the end timestamp in 25-second steps. It fills the series
 * points and a 16-row string table, then attaches only the enabled series. The fields are
 * overwritten on every call, and CreatePlotModel relies on CreatePlot having set numberOfEntries
 * first.
 */
namespace LANVETEC.Service
{
    using OxyPlot;
    using OxyPlot.Axes;
    using OxyPlot.Series;
    using System;
    using System.Linq;
    using LANVETEC.Model;
    using LANVETEC.ViewModel;

    internal class CreatePlotService
    {
        /// <summary>
        /// Record count of the last parsed buffer. CreatePlot replaces the initial 12 before
        /// CreatePlotModel uses it to size the table and the time steps.
        /// </summary>
        private int numberOfEntries = 12;
        public const int LIVEDATA_TIME_INTERVALL = 25;
        /// <summary>
        /// Bytes per record. The buffer must be a non-zero multiple of this.
        /// </summary>
        public const int LIVEDATA_DATA_LENGTH = 36;

        /// <summary>
        /// Records in plotting order. Index 0 gets the earliest timestamp, and the buffer's first
        /// record is stored at the last index, so it is plotted as the newest.
        /// </summary>
        private ThermostatData[] Dots {
            get; set;
        }
        
        /// <summary>
        /// One series per temperature value. CreateSeries replaces every element on each plot, so
        /// points from earlier calls are not carried over.
        /// </summary>
        public LineSeries[] SeriesSensor { get; set; } = new LineSeries[8];
        public PlotModel plotModel;

        public OxyPlotModel CreatePlot(byte[] data, bool[] enablePlotSeries, DateTime DataEndtimestamp)
        {
            OxyPlotModel oxyPlotModel = new OxyPlotModel();

            // Example: 72 bytes gives two records, while 0, 35 or 40 bytes returns null.
            if ((data == null) || (data.Length < LIVEDATA_DATA_LENGTH) || (data.Length % LIVEDATA_DATA_LENGTH != 0))
            {
                return null;
            }

            // Any exception here, including one from an enablePlotSeries array shorter than eight,
            // leaves oxyPlotModel as the empty instance created above, and that is what gets
            // returned.
            try
            {
                numberOfEntries = data.Length / LIVEDATA_DATA_LENGTH;
                Dots = new ThermostatData[numberOfEntries];

                for (int k = 0; k < numberOfEntries; k++)
                {
                    // Example with three records: bytes 0–35 go to Dots[2], 36–71 to Dots[1] and
                    // 72–107 to Dots[0].
                    Dots[numberOfEntries - 1 - k] = new ThermostatData(data.Skip(k * LIVEDATA_DATA_LENGTH).Take(LIVEDATA_DATA_LENGTH).ToArray());
                }

                oxyPlotModel = CreatePlotModel(Dots, SeriesSensor, enablePlotSeries, DataEndtimestamp);
            }
            catch (Exception)
            {
            }

            return oxyPlotModel;
        }

        private OxyPlotModel CreatePlotModel(ThermostatData[] dot, LineSeries[] series, bool[] enablePlot, DateTime LiveDataEndtimestamp)
        {
            OxyPlotModel outPlotModel = new OxyPlotModel();

            plotModel = new PlotModel();
            plotModel.PlotAreaBorderColor = OxyColor.FromRgb(195, 196, 198);
            plotModel.DefaultFontSize = 14;
            plotModel.TextColor = OxyColors.Gray;
            plotModel.PlotAreaBackground = OxyColors.Transparent;

            plotModel.Axes.Add(new DateTimeAxis()
            {
                TicklineColor = OxyColor.FromRgb(195, 196, 198),
                Position = AxisPosition.Bottom,
                StringFormat = "HH:mm:ss",
                StartPosition = 0,
                EndPosition = 1,
                AxisTickToLabelDistance = 5,
                AxislineColor = OxyColor.FromRgb(195, 196, 198),
                AxisDistance = 00,
                Title = "Time",
                TitleFontSize = 17,
                TitleFontWeight = OxyPlot.FontWeights.Bold,
                TitleColor = OxyColors.Black, 
                FontWeight = OxyPlot.FontWeights.Bold,
                TextColor = OxyColor.FromRgb(136,136,136),
                MajorGridlineColor = OxyColor.FromRgb(195, 196, 198),
                MajorGridlineStyle = LineStyle.Solid,
                MajorGridlineThickness = 1,
                Angle = 0
            });

            // Only the axis title follows the unit setting, read when the chart is built. Values
            // are plotted exactly as ThermostatData supplies them.
            string celOrFah = ApplicationDataVM.Instance.IsCelsius ? "Celsius" : "Fahrenheit";

            plotModel.Axes.Add(new LinearAxis() {
                TextColor = OxyColor.FromRgb(136, 136, 136),
                TicklineColor = OxyColor.FromRgb(195, 196, 198),
                MajorGridlineColor = OxyColor.FromRgb(195, 196, 198),
                MajorGridlineStyle = LineStyle.Solid,
                MajorGridlineThickness = 1,
                AxisTickToLabelDistance = 5,
                AxislineColor = OxyColor.FromRgb(195, 196, 198),
                AxisDistance = 0,
                Position = AxisPosition.Left,
                TitleFontSize = 17,
                Title = celOrFah,
                TitleColor = OxyColors.Black,
                FontWeight = OxyPlot.FontWeights.Bold,
                TitleFontWeight = OxyPlot.FontWeights.Bold,
                Angle = 0
            });

            // Replaces all eight elements of SeriesSensor, the same array passed in as series, so
            // the loops below fill the new instances.
            CreateSeries(this.SeriesSensor);

            string[][] data = new string[16][];

            for (int k = 0; k < data.Length; k++)
            {
                data[k] = new string[numberOfEntries + 1]; // 16 rows: time + 15 values, header column + one column per entry
            }

            // Row 0 holds timestamps, rows 1–8 the eight temperature values and rows 9–15 the
            // ThermostatData strings. Column 0 holds the row labels, so the corner stays empty.
            data[0][0] = string.Empty;

            data[1][0] = "EWT";
            data[2][0] = "LWT";
            data[3][0] = "RAT";
            data[4][0] = "DAT";
            data[5][0] = "DWT";
            data[6][0] = "DRT";
            data[7][0] = "FZE";
            data[8][0] = "FZC";
            data[9][0] = "G";
            data[10][0] = "O";
            data[11][0] = "Y1";
            data[12][0] = "Y2";
            data[13][0] = "W1";
            data[14][0] = "W2";
            data[15][0] = "H";


            DateTime endPt = new DateTime();

            for (int k = 0; k < numberOfEntries; k++)
            {
                // Example: with three records and an end of 12:00:00, k = 0, 1, 2 give 11:58:45,
                // 11:59:10 and 11:59:35, so the newest point sits 25 seconds before the end
                // timestamp.
                endPt = LiveDataEndtimestamp - new TimeSpan(0, 0, LIVEDATA_TIME_INTERVALL * (numberOfEntries - k));

                // The colons are escaped so they print literally instead of as the culture's time
                // separator.
                data[0][k + 1] = endPt.ToString("HH\\:mm\\:ss");

                for (int j = 0; j < 8; j++)
                {
                    // Sensor j feeds both series[j] and table row j + 1, so the chart and the
                    // table show the same value.
                    series[j].Points.Add(new DataPoint(DateTimeAxis.ToDouble(endPt), dot[k].TemperatureValues[j]));
                    data[j + 1][k + 1] = dot[k].TemperatureValues[j].ToString();
                }

                data[9][k + 1] = dot[k].G;
                data[10][k + 1] = dot[k].O;
                data[11][k + 1] = dot[k].Y1;
                data[12][k + 1] = dot[k].Y2;
                data[13][k + 1] = dot[k].W1;
                data[14][k + 1] = dot[k].W2;
                data[15][k + 1] = dot[k].H;
            }
            
            // Because plotModel is new on each call, disabled series end up absent from it.
            // enablePlot must hold at least eight entries.
            for (byte k = 0; k < 8; k++)
            {
                if (enablePlot[k])
                {
                    plotModel.Series.Add(SeriesSensor[k]);
                }
                else
                {
                    plotModel.Series.Remove(SeriesSensor[k]);
                }
            }

            outPlotModel.PlotModel = plotModel;
            outPlotModel.DataStrings = data;

            return outPlotModel;
        }

        /// <summary>
        /// Gives each of the eight indexes a fixed color, used for its line, marker fill and marker
        /// stroke, with circle markers of size 4.
        /// </summary>
        private void CreateSeries(LineSeries[] series)
        {
            series[5] = new LineSeries()
            {
                MarkerType = MarkerType.Circle,
                MarkerSize = 4,
                MarkerFill = OxyColor.FromRgb(255, 109, 45), 
                MarkerStroke = OxyColor.FromRgb(255, 109, 45), 
                Color = OxyColor.FromRgb(255, 109, 45)
            };
            series[4] = new LineSeries()
            {
                MarkerType = MarkerType.Circle,
                MarkerSize = 4,
                MarkerFill = OxyColor.FromRgb(125, 194, 237), 
                MarkerStroke = OxyColor.FromRgb(125, 194, 237), 
                Color = OxyColor.FromRgb(125, 194, 237)
            };
            series[1] = new LineSeries()
            {
                MarkerType = MarkerType.Circle,
                MarkerSize = 4,
                MarkerFill = OxyColor.FromRgb(255, 67, 67),
                MarkerStroke = OxyColor.FromRgb(255, 67, 67),
                Color = OxyColor.FromRgb(255, 67, 67)
            };
            series[2] = new LineSeries()
            {
                MarkerType = MarkerType.Circle,
                MarkerSize = 4,
                MarkerFill = OxyColor.FromRgb(179, 152, 0), 
                MarkerStroke = OxyColor.FromRgb(179, 152, 0), 
                Color = OxyColor.FromRgb(179, 152, 0) 
            };
            series[7] = new LineSeries()
            {
                MarkerType = MarkerType.Circle,
                MarkerSize = 4,
                MarkerFill = OxyColors.Black, 
                MarkerStroke = OxyColors.Black, 
                Color = OxyColors.Black
            };
            series[0] = new LineSeries()
            {
                MarkerType = MarkerType.Circle,
                MarkerSize = 4,
                MarkerFill = OxyColor.FromRgb(153, 102, 0), 
                MarkerStroke = OxyColor.FromRgb(153, 102, 0), 
                Color = OxyColor.FromRgb(153, 102, 0)
            };
            series[6] = new LineSeries()
            {
                MarkerType = MarkerType.Circle,
                MarkerSize = 4,
                MarkerFill = OxyColors.Gray, 
                MarkerStroke = OxyColors.Gray, 
                Color = OxyColors.Gray
            };
            series[3] = new LineSeries()
            {
                MarkerType = MarkerType.Circle,
                MarkerSize = 4,
                MarkerFill = OxyColor.FromRgb(39, 167, 48),
                MarkerStroke = OxyColor.FromRgb(39, 167, 48),
                Color = OxyColor.FromRgb(39, 167, 48) 
            };
        }
    }
}
