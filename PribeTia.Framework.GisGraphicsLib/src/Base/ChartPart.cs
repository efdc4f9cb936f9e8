/*
 * A single slice of a chart, holding a numeric value and a back-reference to its chart, which
 * stays null until Chart.AddChartPart calls AssignChart.
 */
using PribeTia.Framework.GisGraphicsInterfaces.Base;

namespace PribeTia.Framework.GisGraphicsLib.Base
{
    public class ChartPart : IChartPart
    {
        private Chart _parent;
        private double _value;

        internal void AssignChart(Chart parent)
        {
            _parent = parent;
        }

        IChart IChartPart.Parent
        {
            get { return _parent; }
        }

        double IChartPart.Value
        {
            get { return _value; }
            set { _value = value; }
        }
    }
}
