namespace Midavik.Plugins.MapAnalystControl.BatchMapDownloader
{
    /// <summary>
    /// Picks the zoom level of a Google download.
    /// </summary>
    public static class GoogleMapsDownloadBatchZoomHelper
    {
        /// <summary>
        /// The largest zoom (21 at most, the scale GoogleMapsCalc works at) at which the area
        /// fits into the viewer's pixels; 0 if it fits at none.
        /// </summary>
        public static int OptimalGoogleZoomLevel(double latMax, double latMin, double lonMax, double lonMin, int widthPx, int heightPx)
        {
            GoogleMapsCalc gmCalc = new GoogleMapsCalc();
            COORDS_PAIR size = new COORDS_PAIR();
            for (int zoom = 21; zoom > 0; zoom--)
            {
                if (gmCalc.GetAreaPixSize(ref size, lonMin, latMax, lonMax, latMin, zoom) && size.longtitude <= widthPx && size.latitude <= heightPx)
                    return zoom;
            }
            return 0;
        }
    }
}
