// Stand-in for TatukGIS DK (not served): the point and extent values of the map.
namespace TatukGIS.NDK
{
    public struct TGIS_Point
    {
        public TGIS_Point(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }
    }

    public struct TGIS_Extent
    {
        public TGIS_Extent(double xMin, double yMin, double xMax, double yMax)
        {
            XMin = xMin;
            YMin = yMin;
            XMax = xMax;
            YMax = yMax;
        }

        public double XMin { get; set; }
        public double YMin { get; set; }
        public double XMax { get; set; }
        public double YMax { get; set; }
    }
}
