/*
 * Mutable latitude/longitude pair that records whether any value was assigned, so callers can tell
 * a real coordinate from an empty one through IsSet.
 */
using System;

namespace PribeTia.Framework.DataManagerLib.Common
{
    public class CoordinateInfo : ICoordinateInfo
    {
        private double _latitude;
        private double _longitude;
        private bool isSet = false;

        public CoordinateInfo() {
            isSet = false;
            // Unset coordinates hold positive infinity rather than 0,0.
            this._latitude = Double.PositiveInfinity;
            this._longitude = Double.PositiveInfinity;
        }

        public CoordinateInfo(double latitude, double longitude) {
            this._latitude = latitude;
            this._longitude = longitude;
            isSet = true;
        }

        #region ICoordinateInfo Members

        public double Latitude
        {
            get { return _latitude; }
            // Setting either axis alone marks the whole pair as set: after only Latitude = 10,
            // IsSet is true while Longitude is still positive infinity.
            set
            {
                this._latitude = value;
                isSet = true;
            }
        }

        public double Longitude
        {
            get { return _longitude; }
            set
            {
                this._longitude = value;
                isSet = true;
            }
        }

        public bool IsSet { get { return isSet; } }

        #endregion
    }
}
