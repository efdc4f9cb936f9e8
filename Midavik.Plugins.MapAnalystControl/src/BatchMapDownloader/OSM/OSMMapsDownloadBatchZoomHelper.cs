using System;
using System.Drawing;

namespace Midavik.Plugins.MapAnalystControl.BatchMapDownloader.OSM
{
    /// <summary>
    /// The number of an OpenStreetMap tile at a zoom level: X counts from the antimeridian
    /// eastwards, Y from the north.
    /// </summary>
    public class TileNumber
    {
        public int X;
        public int Y;
    }

    /// <summary>
    /// Slippy-map tile arithmetic of OpenStreetMap (256 px tiles, Web Mercator).
    /// </summary>
    public static class OSMMapsDownloadBatchZoomHelper
    {
        /// <summary>
        /// The largest zoom served by the OpenStreetMap tile server.
        /// </summary>
        public const int MaxZoom = 19;

        /// <summary>
        /// The tile holding the point, e.g. lon 0, lat 0 at zoom 1 gives tile (1, 1).
        /// </summary>
        public static TileNumber WorldToTilePos(double lon, double lat, int zoom)
        {
            double n = 1 << zoom;
            double latRad = lat * Math.PI / 180.0;
            return new TileNumber
            {
                X = (int)Math.Floor((lon + 180.0) / 360.0 * n),
                Y = (int)Math.Floor((1.0 - Math.Log(Math.Tan(latRad) + 1.0 / Math.Cos(latRad)) / Math.PI) / 2.0 * n)
            };
        }

        /// <summary>
        /// The north-west corner of the tile as longitude (X) and latitude (Y).
        /// </summary>
        public static PointF TileToWorldPos(int x, int y, int zoom)
        {
            double n = 1 << zoom;
            return new PointF((float)(x / n * 360.0 - 180.0), (float)(Math.Atan(Math.Sinh(Math.PI * (1 - 2 * y / n))) * 180.0 / Math.PI));
        }

        /// <summary>
        /// The largest zoom (0..MaxZoom) at which the longitude span fits into the viewer's width.
        /// </summary>
        public static int OptimalZoomLevel(double lonMin, double lonMax, int viewerWidthPx)
        {
            double span = lonMax - lonMin;
            if (span <= 0)
                return MaxZoom;
            int zoom = (int)Math.Floor(Math.Log(viewerWidthPx * 360.0 / (256.0 * span), 2));
            return Math.Max(0, Math.Min(MaxZoom, zoom));
        }
    }
}
