/*
 * Holds a plot model together with a jagged array of strings.
 */
using OxyPlot;

namespace LANVETEC.Model
{
    public class OxyPlotModel
    {
        private PlotModel model;

        public PlotModel PlotModel
        {
            get
            {
                // With no stored model, each read returns a new empty PlotModel that is not kept,
                // so edits to it are lost.
                if(model == null)
                {
                    return new PlotModel();
                }

                return model;
            }
            set
            {
                model = value;
            }
        }

        public string[][] DataStrings { get; set; }
    }
}
