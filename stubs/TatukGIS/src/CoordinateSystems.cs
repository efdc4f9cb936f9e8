// Stands in for TatukGIS DK (not served): coordinate systems, by EPSG code (4326, 3857) or WKT,
// through ProjNET. Any other EPSG code is kept as a system that leaves coordinates as they are.
using System;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;

namespace TatukGIS.NDK
{
    public class TGIS_CSCoordinateSystem
    {
        internal CoordinateSystem ProjNetCS;

        public string FullWKT
        {
            get { return ProjNetCS != null ? ProjNetCS.WKT : string.Empty; }
        }

        /// <summary>Projects a WGS84 point given in radians.</summary>
        public TGIS_Point FromWGS(TGIS_Point radians)
        {
            var wgs = new TGIS_CSCoordinateSystem { ProjNetCS = GeographicCoordinateSystem.WGS84 };
            return FromCS(wgs, new TGIS_Point(radians.X * 180.0 / Math.PI, radians.Y * 180.0 / Math.PI));
        }

        public TGIS_Point FromCS(TGIS_CSCoordinateSystem source, TGIS_Point point)
        {
            if (source == null || source.ProjNetCS == null || ProjNetCS == null)
            {
                return point;
            }
            var transform = new CoordinateTransformationFactory().CreateFromCoordinateSystems(source.ProjNetCS, ProjNetCS);
            var xy = transform.MathTransform.Transform(new[] { point.X, point.Y });
            return new TGIS_Point(xy[0], xy[1]);
        }

        public TGIS_Extent ExtentFromCS(TGIS_CSCoordinateSystem source, TGIS_Extent extent)
        {
            var a = FromCS(source, new TGIS_Point(extent.XMin, extent.YMin));
            var b = FromCS(source, new TGIS_Point(extent.XMax, extent.YMax));
            var c = FromCS(source, new TGIS_Point(extent.XMin, extent.YMax));
            var d = FromCS(source, new TGIS_Point(extent.XMax, extent.YMin));
            return new TGIS_Extent(Math.Min(Math.Min(a.X, b.X), Math.Min(c.X, d.X)), Math.Min(Math.Min(a.Y, b.Y), Math.Min(c.Y, d.Y)),
                Math.Max(Math.Max(a.X, b.X), Math.Max(c.X, d.X)), Math.Max(Math.Max(a.Y, b.Y), Math.Max(c.Y, d.Y)));
        }
    }

    public class TGIS_CSUnknownCoordinateSystem : TGIS_CSCoordinateSystem
    {
        public string DescriptionEx { get; set; }
        public bool ReversedCoordinates { get; set; }
    }

    public static class TGIS_CSFactory
    {
        public static TGIS_CSCoordinateSystem ByEPSG(int epsg)
        {
            switch (epsg)
            {
                case 4326:
                    return new TGIS_CSCoordinateSystem { ProjNetCS = GeographicCoordinateSystem.WGS84 };
                case 3857:
                    return new TGIS_CSCoordinateSystem { ProjNetCS = ProjectedCoordinateSystem.WebMercator };
                // Every EPSG code except 4326 and 3857 gives a system with no ProjNet definition
                // here, so FromCS hands points back unchanged; TatukGIS instead looks the code up
                // in its own coordinate system database.
                default:
                    return new TGIS_CSUnknownCoordinateSystem { DescriptionEx = "EPSG:" + epsg };
            }
        }

        public static TGIS_CSCoordinateSystem ByWKT(string wkt)
        {
            return new TGIS_CSCoordinateSystem { ProjNetCS = new CoordinateSystemFactory().CreateFromWkt(wkt) };
        }
    }
}
