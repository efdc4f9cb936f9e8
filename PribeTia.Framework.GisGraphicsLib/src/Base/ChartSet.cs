/*
 * A collection of charts with a maximum value that is set from outside; its members are exposed
 * only through IChartSet.
 */
using System.Collections.Generic;
using PribeTia.Framework.GisGraphicsInterfaces.Base;

namespace PribeTia.Framework.GisGraphicsLib.Base
{
    public class ChartSet : IChartSet
    {
        private List<Chart> _charts;
        private double _maxValue;
        

        public ChartSet()
        {
            _charts = new List<Chart>();
        }


        /// <summary>
        /// Yields the charts lazily in list order, so the list is read when iteration runs, not
        /// when this method is called.
        /// </summary>
        IEnumerable<IChart> IChartSet.GetCharts()
        {
            foreach (Chart chart in _charts)
            {
                yield return chart;
            }
        }

        int IChartSet.SeriesCount
        {
            get { return _charts.Count; }
        }

        double IChartSet.MaxValue
        {
            get { return _maxValue; }
            set { _maxValue = value; }
        }
    }
}
