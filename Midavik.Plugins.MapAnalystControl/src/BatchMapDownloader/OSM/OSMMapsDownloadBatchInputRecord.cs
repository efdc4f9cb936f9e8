/*
 * Holds one batch request: a task name, a latitude and longitude box and a zoom level, set through
 * the Set methods and read through read-only properties. Each coordinate setter clamps its input
 * into range instead of rejecting it, while the zoom setter refuses negative values. Reset returns
 * every field to its empty state.
 */
namespace Midavik.Plugins.MapAnalystControl.BatchMapDownloader.OSM
{
    public class OSMMapsDownloadBatchInputRecord
    {
        /// <summary>
        /// The manager concatenates this text straight into tile and output file names, so whatever
        /// it holds becomes part of those paths.
        /// </summary>
        private string m_szTaskName;
        public string SzTaskName { 
            get
            {
                return m_szTaskName;
            }
        }
        /// <summary>
        /// Written by SetLatLongTop and read back as DLatLongNorth; the bottom field likewise backs
        /// DLatLongSouth.
        /// </summary>
        private double m_dLatLongTop;
        public double DLatLongNorth
        {
            get
            {
                return m_dLatLongTop;
            }
        }
        private double m_dLatLongBottom;
        public double DLatLongSouth
        {
            get
            {
                return m_dLatLongBottom;
            }
        }
        private double m_dLatLongRight;
        public double DLatLongRight
        {
            get
            {
                return m_dLatLongRight;
            }
        }
        private double m_dLatLongLeft;
        public double DLatLongLeft
        {
            get
            {
                return m_dLatLongLeft;
            }
        }
        private int m_iZoom;
        public int IZoom
        {
            get
            {
                return m_iZoom;
            }
        }

        public OSMMapsDownloadBatchInputRecord()
        {
            Reset();
        }

        /// <summary>
        /// Zoom goes to -1, a value SetZoom can never store, so a record whose zoom was never set
        /// stays distinguishable from zoom 0.
        /// </summary>
        public void Reset()
        {
            m_szTaskName = "";
            m_dLatLongTop = 0;
            m_dLatLongBottom = 0;
            m_dLatLongRight = 0;
            m_dLatLongLeft = 0;
            m_iZoom = -1;
        }

        /// <summary>
        /// Accepts any string, including null, and always reports success.
        /// </summary>
        public bool SetTaskName(string szVal)
        {
            m_szTaskName = szVal;

            return true;
        }

        /// <summary>
        /// Latitudes outside ±85.0511, the latitude limit of the square Web Mercator tile grid, are
        /// clamped and the call still returns true; for example 90 is stored as 85.0511.
        /// </summary>
        public bool SetLatLongTop(double dVal)
        {
            if (dVal < -85.0511)
            {
                m_dLatLongTop = -85.0511;
                return true;
            }

            if (dVal > 85.0511)
            {
                m_dLatLongTop = 85.0511;
                return true;
            }

            m_dLatLongTop = dVal;

            return true;
        }

        /// <summary>
        /// Same clamp as SetLatLongTop; nothing here checks that bottom lies south of top.
        /// </summary>
        public bool SetLatLongBottom(double dVal)
        {
            if (dVal < -85.0511)
            {
                m_dLatLongBottom = -85.0511;
                return true;
            }

            if (dVal > 85.0511)
            {
                m_dLatLongBottom = 85.0511;
                return true;
            }
            
            m_dLatLongBottom = dVal;

            return true;
        }

        /// <summary>
        /// Longitudes are clamped to the range -180 to 180, so -200 is stored as -180, and the
        /// result is always true.
        /// </summary>
        public bool SetLatLongRight(double dVal)
        {
            if (dVal < -180)
            {
                m_dLatLongRight = -180.0;
                return true;
            }

            if (dVal > 180.0)
            {
                m_dLatLongRight = 180.0;
                return true;
            }

            m_dLatLongRight = dVal;
            return true;
        }

        /// <summary>
        /// Same clamp as SetLatLongRight; left is not compared with right.
        /// </summary>
        public bool SetLatLongLeft(double dVal)
        {
            if (dVal < -180)
            {
                m_dLatLongLeft = -180.0;
                return true;
            }

            if (dVal > 180.0)
            {
                m_dLatLongLeft = 180.0;
                return true;
            }

            m_dLatLongLeft = dVal;

            return true;
        }

        /// <summary>
        /// A negative zoom returns false and keeps the previous value (initially -1); zero and
        /// above are stored with no upper bound.
        /// </summary>
        public bool SetZoom(int iVal)
        {
            if (iVal < 0)
                return false;
            m_iZoom = iVal;
            return true;
        }
    }

}
