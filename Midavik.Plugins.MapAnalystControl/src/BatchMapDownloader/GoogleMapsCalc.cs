/*
 * Converts between longitude/latitude in degrees and Mercator pixel coordinates. All pixel values
 * are first computed at zoom 21, where the world is 2 * offset pixels wide. Each lower zoom halves
 * that by shifting right by 21 - z. Adjust is the shared core: it either turns degrees into a
 * pixel offset from a centre point, or turns a pixel offset back into degrees.
 */
using System;

namespace Midavik.Plugins.MapAnalystControl.BatchMapDownloader
{
    /// <summary>
    /// One mutable pair reused as both input and output. Its fields hold degrees or pixels
    /// depending on the method that fills it.
    /// </summary>
    class COORDS_PAIR
    {
        public COORDS_PAIR()
        {
            longtitude = 0;
            latitude = 0;
        }
        public double longtitude;
        public double latitude;
    }

    class GoogleMapsCalc
    {
        /// <summary>
        /// offset is 2^28, half the zoom-21 world width. radius makes 180 degrees span exactly
        /// offset pixels.
        /// </summary>
        private const double offset = 268435456;
        private const double radius = offset / Math.PI;

        /// <summary>
        /// Maps -180..180 degrees linearly onto 0..2*offset. For example, 0 gives 268435456 and 90
        /// gives 402653184.
        /// </summary>
        protected int LToX(double x)
        {
            return Convert.ToInt32(Math.Round(offset + radius * x * Math.PI / 180));
        }

        /// <summary>
        /// Mercator projection: latitude 0 gives offset, and y grows southward. The result is
        /// clamped to 0..2*offset because the log diverges near ±90 degrees.
        /// </summary>
        protected int LToY(double y)
        {
            return Convert.ToInt32(Math.Round(Math.Max(0, Math.Min(2 * offset, offset - radius *
            Math.Log((1 + Math.Sin(y * Math.PI / 180)) /
            (1 - Math.Sin(y * Math.PI / 180))) / 2))));
        }

        /// <summary>
        /// Inverse of LToX; the pixel is rounded first.
        /// </summary>
        protected double XToL(double x)
        {
            return (Math.Round(x) - offset) / radius * 180 / Math.PI;
        }

        /// <summary>
        /// Inverse Mercator: 2*atan(exp(..)) turns the pixel distance from the equator back into
        /// degrees.
        /// </summary>
        protected double YToL(double y)
        {
            return (Math.PI / 2 - 2 * Math.Atan(Math.Exp((Math.Round(y) - offset) / radius))) * 180 / Math.PI;
        }

        /// <summary>
        /// When w is true, the point and the centre are projected at zoom 21, subtracted, and
        /// shifted right by 21 - z. At z = 20 this halves the offset, and negative offsets shift
        /// arithmetically. When w is false, X and Y are pixel offsets that are rounded, scaled up
        /// by the same shift, added to the centre and converted back. A zero offset returns the
        /// centre unchanged.
        /// </summary>
        public void Adjust(ref COORDS_PAIR retPair, double X, double Y, double centerLong, double centerLat, int z, bool w)
        {
            if (w)
            {
                retPair.longtitude = (LToX(X) - LToX(centerLong)) >> (int)(21 - z);
                retPair.latitude = (LToY(Y) - LToY(centerLat)) >> (int)(21 - z);
            }
            else
            {
                if (X != 0)
                    retPair.longtitude = XToL(LToX(centerLong) + (Convert.ToInt32(X) << (int)(21 - z)));
                else
                    retPair.longtitude = centerLong;

                if (Y != 0)
                    retPair.latitude = YToL(LToY(centerLat) + (Convert.ToInt32(Y) << (int)(21 - z)));
                else
                    retPair.latitude = centerLat;
            }
        }

        public void XYToLL(ref COORDS_PAIR retPair, double X, double Y, double centerLong, double centerLat, int z)
        {
            Adjust(ref retPair, X, Y, centerLong, centerLat, z, false);
        }

        public void LLToXY(ref COORDS_PAIR retPair, double X, double Y, double centerLong, double centerLat, int z)
        {
            Adjust(ref retPair, X, Y, centerLong, centerLat, z, true);
        }

        /// <summary>
        /// Moves the point (X, Y) by the given pixel shift at zoom z.
        /// </summary>
        public void LLPixShift(ref COORDS_PAIR retPair, double X, double Y, int z, int pixShLong, int pixShLat)
        {
            Adjust(ref retPair, pixShLong, pixShLat, X, Y, z, false);
        }

        /// <summary>
        /// Gives absolute pixels rather than pixels from a centre. At z = 0, longitude 180 gives
        /// 2^29 &gt;&gt; 21 = 256.
        /// </summary>
        public void LLToXY(ref COORDS_PAIR retPair, double X, double Y, int z)
        {
            retPair.longtitude = LToX(X) >> (21 - z);
            retPair.latitude = LToY(Y) >> (21 - z);
        }

        /// <summary>
        /// (X1, Y1) is the north-west corner and (X2, Y2) the south-east. If the east longitude is
        /// smaller, 360 is added so a box across the antimeridian has a positive width: 170 to -170
        /// becomes 170 to 190. Returns false and leaves retPair untouched if the second corner is
        /// north of the first.
        /// </summary>
        public bool GetAreaPixSize(ref COORDS_PAIR retPair, double X1, double Y1, double X2, double Y2, int z)
        {
            double long1 = X1;
            double long2 = X2;
            double lat1 = Y1;
            double lat2 = Y2;
            COORDS_PAIR point1 = new COORDS_PAIR();
            COORDS_PAIR point2 = new COORDS_PAIR();

            if (long2 < long1)
               long2 = long2 + 360;
            if (lat2 > lat1)
               return false;

            LLToXY(ref point1, long1, lat1, z);
            LLToXY(ref point2, long2, lat2, z);

            retPair.longtitude = (point2.longtitude - point1.longtitude);
            retPair.latitude = (point2.latitude - point1.latitude);

            return true;
        }
    }
}
