/*
 * Holds the parameters of one batch map download: a task name, an optional key, a
 * latitude/longitude box and a zoom level. The coordinate setters clamp out-of-range values
 * instead of refusing them and always return true. SetZoom is the only setter that can fail: it
 * refuses negative values and keeps the previous zoom. Reset, which the constructor calls, clears
 * the strings, zeroes the box and sets the zoom to -1.
 */
namespace Midavik.Plugins.MapAnalystControl.BatchMapDownloader
{
    public class GoogleMapsDownloadBatchInputRecord
    {
        string m_szTaskName;

        string m_szGoogleKey;

        /// <summary>
        /// Top and bottom hold latitudes in degrees (clamped to ±90), and right and left hold
        /// longitudes (clamped to ±180). No setter checks that top lies north of bottom or that
        /// left lies west of right.
        /// </summary>
        double m_dLatLongTop;
        double m_dLatLongBottom;
        double m_dLatLongRight;
        double m_dLatLongLeft;

        /// <summary>
        /// Google zoom
        /// 0 (the whole world) to 21+ (down to the area of one building)
        /// </summary>
        int m_iZoom;

        public string SzTaskName { get { return m_szTaskName; } }
        public string SzGoogleKey { get { return m_szGoogleKey; } }
        /// <summary>
        /// The top and bottom fields are exposed as North and South, while Right and Left keep
        /// their field names.
        /// </summary>
        public double DLatLongNorth { get { return m_dLatLongTop; } }
        public double DLatLongSouth { get { return m_dLatLongBottom; } }
        public double DLatLongRight { get { return m_dLatLongRight; } }
        public double DLatLongLeft { get { return m_dLatLongLeft; } }
        public int IZoom { get { return m_iZoom; } }

        public GoogleMapsDownloadBatchInputRecord()
        {
            Reset();
        }

        public void Reset()
        {
            m_szTaskName = "";

            m_szGoogleKey = "";

            m_dLatLongTop = 0;
            m_dLatLongBottom = 0;
            m_dLatLongRight = 0;
            m_dLatLongLeft = 0;

            // -1 is below anything SetZoom accepts, so a record whose zoom was never set still
            // holds a negative zoom.
            m_iZoom = -1;   // zoom
        }

        public bool SetTaskName(string szVal)
        {
            m_szTaskName = szVal;
            return true;
        }

        public bool SetGoogleKey(string szVal)
        {
            m_szGoogleKey = szVal;
            return true;
        }

        /// <summary>
        /// Clamps the value rather than rejecting it, so 95 stores 90 and -120 stores -90, and the
        /// method still returns true.
        /// </summary>
        public bool SetLatLongTop(double dVal)
        {
            if (dVal < -90)
            {
                m_dLatLongTop = -90;
                return true;
            }

            if (dVal > 90)
            {
                m_dLatLongTop = 90;
                return true;
            }

            m_dLatLongTop = dVal;
            return true;
        }

        public bool SetLatLongBottom(double dVal)
        {
            if (dVal < -90)
            {
                m_dLatLongBottom = -90;
                return true;
            }

            if (dVal > 90)
            {
                m_dLatLongBottom = 90;
                return true;
            }

            m_dLatLongBottom = dVal;
            return true;
        }

        /// <summary>
        /// Longitudes clamp to the range [-180, 180], so 200 stores 180 and -200 stores -180.
        /// </summary>
        public bool SetLatLongRight(double dVal)
        {
            if (dVal < -180)
            {
                m_dLatLongRight = -180;
                return true;
            }

            if (dVal > 180)
            {
                m_dLatLongRight = 180;
                return true;
            }

            m_dLatLongRight = dVal;
            return true;
        }

        public bool SetLatLongLeft(double dVal)
        {
            if (dVal < -180)
            {
                m_dLatLongLeft = -180;
                return true;
            }

            if (dVal > 180)
            {
                m_dLatLongLeft = 180;
                return true;
            }

            m_dLatLongLeft = dVal;
            return true;
        }

        /// <summary>
        /// A negative value returns false and leaves the stored zoom unchanged. There is no upper
        /// bound.
        /// </summary>
        public bool SetZoom(int iVal)
        {
            if (iVal < 0)
            {
                return false;
            }

            m_iZoom = iVal;
            return true;
        }

    }
}
