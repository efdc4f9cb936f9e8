/*
 * Base class for a chart that holds an ordered list of parts and a reference to its owning chart
 * set; both are exposed only through the IChart interface.
 */
using System.Collections.Generic;
using PribeTia.Framework.GisGraphicsInterfaces.Base;

namespace PribeTia.Framework.GisGraphicsLib.Base
{
    public abstract class Chart : IChart
    {
        private List<ChartPart> _chartParts;
        private IChartSet _parent;
        private PointDouble _centroid;

        public Chart(PointDouble centroid, IChartSet parent)
        {
            _chartParts = new List<ChartPart>();

            _parent = parent;
            _centroid = centroid;
        }


        IEnumerable<IChartPart> IChart.GetCharParts()
        {
            foreach (IChartPart chartPart in _chartParts)
            {
                yield return chartPart;
            }
        }

        /// <summary>
        /// Subclasses add parts here, and each part is given this chart as its parent, so
        /// IChartPart.Parent works only after this call.
        /// </summary>
        protected void AddChartPart(ChartPart chartPart)
        {
            _chartParts.Add(chartPart);
            chartPart.AssignChart(this);
        }

        IChartSet IChart.Parent 
        {
            get { return _parent; }
        }
    }
}
