/*
 * Single-method contract turning any ICoordinateInfo into map coordinates.
 */
using PribeTia.Framework.DataManagerLib.Common;

namespace PribeTia.Framework.DataManagerLib.DataViewer
{
    // just convert to lat/long
    public interface ICoordinateConverter
    {
        ICoordinateInfo ConvertToMap(ICoordinateInfo coordinateInfo);
    }
}
