/*
 * Converts a WGS84 longitude and latitude given in degrees into coordinates of a TatukGIS
 * coordinate system that is built once from WKT text or an EPSG code. Each angle is turned into
 * radians and wrapped before FromWGS projects it.
 */
using System;
using PribeTia.Framework.DataManagerLib.Common;
using PribeTia.Framework.DataManagerLib.DataViewer;
using TatukGIS.NDK;

namespace PribeTia.Plugins.CordinatesConverters
{
    public sealed class CoordinateConverter : ICoordinateConverter
    {
        private readonly TGIS_CSCoordinateSystem _cs;

        public CoordinateConverter(string _wkt)
        {
            _cs = TGIS_CSFactory.ByWKT(_wkt);
        }

        public CoordinateConverter(int _epsg)
        {
            _cs = TGIS_CSFactory.ByEPSG(_epsg);
        }

        ICoordinateInfo ICoordinateConverter.ConvertToMap(ICoordinateInfo coordinateInfo)
        {
            var wgsPoint = new TGIS_Point();
            // Degrees become radians here, since the point handed to FromWGS holds radians.
            wgsPoint.X = CoordinateHelper.Margins(Math.PI * coordinateInfo.Longitude / 180.0);
            wgsPoint.Y = CoordinateHelper.Margins(Math.PI * coordinateInfo.Latitude / 180.0);
            var tpoint = _cs.FromWGS(wgsPoint);
            return new CoordinateInfo(tpoint.Y, tpoint.X);
        }
    }

    internal static class CoordinateHelper
    {
        /// <summary>
        /// A value outside [-π, π] is shifted by one full turn; for example, 200° ≈ 3.49 rad
        /// becomes about -2.79 rad, which is -160°.
        /// </summary>
        public static double Margins(double src)
        {
            if (src < -Math.PI)
            {
                return src + 2 * Math.PI;
            }
            if (src > Math.PI)
            {
                return src - 2 * Math.PI;
            }
            return src;
        }
    }
}
