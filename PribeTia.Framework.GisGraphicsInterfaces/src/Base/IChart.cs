/*
 * Chart made of parts, linked back to its chart set through Parent.
 */
using System.Collections.Generic;

namespace PribeTia.Framework.GisGraphicsInterfaces.Base
{
    public interface IChart
    {
        IEnumerable<IChartPart> GetCharParts();
        IChartSet Parent { get; }
    }
}
