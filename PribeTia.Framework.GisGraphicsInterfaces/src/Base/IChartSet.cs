/*
 * Group of charts with a series count and a settable shared maximum value.
 */
using System.Collections.Generic;

namespace PribeTia.Framework.GisGraphicsInterfaces.Base
{
    public interface IChartSet
    {
        IEnumerable<IChart> GetCharts();
        int SeriesCount { get; }
        double MaxValue { get; set; }
    }
}
