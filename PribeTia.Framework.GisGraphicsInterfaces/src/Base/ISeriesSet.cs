/*
 * Series grid that lists X and Y dimensions and returns the series for a pair.
 */
using System.Collections.Generic;

namespace PribeTia.Framework.GisGraphicsInterfaces.Base
{
    public interface ISeriesSet
    {
        IEnumerable<IDim> GetDimsX();
        IEnumerable<IDim> GetTimsY();
        ISerie GetSerie(IDim dimX, IDim dimY);
    }
}
