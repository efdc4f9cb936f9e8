/*
 * Holds one map point with an optional numeric value, a label text and one or more integer data
 * ids, plus a separate settable point id. The two constructors differ only in how ids arrive: a
 * single id is wrapped in a one-element list, a sequence is copied into a new list. DataId exposes
 * that list without a setter.
 */
using System.Collections.Generic;

namespace PribeTia.Framework.GisGraphicsInterfaces.Base
{ 
    public class GeoPointData
    {
        private PointDouble _point;
        private double? _pointValue;
        private string _pointLabel;
        private List<int> dataId;
        /// <summary>
        /// Neither constructor assigns this, so it stays 0 until PointId is set.
        /// </summary>
        private int pointId;

        public GeoPointData(PointDouble point, double? pointValue, string pointLabel, int singleDataId)
        {
            _point = point;
            _pointValue = pointValue;
            _pointLabel = pointLabel;
            dataId = new List<int>(new[]{singleDataId});
        }
        public GeoPointData(PointDouble point, double? pointValue, string pointLabel, IEnumerable<int> dataIds)
        {
            _point = point;
            _pointValue = pointValue;
            _pointLabel = pointLabel;
            // The List constructor copies the sequence, so later changes to the source do not show
            // here; a null sequence throws ArgumentNullException.
            dataId = new List<int>(dataIds);
        }

        public PointDouble Point
        {
            get { return _point; }
            set { _point = value; }
        }

        public double? PointValue
        {
            get { return _pointValue; }
            set { _pointValue = value; }
        }

        public string PointLabel
        {
            get { return _pointLabel; }
            set { _pointLabel = value; }
        }

        public IEnumerable<int> DataId
        {
            get { return dataId; }
        }

        public int PointId
        {
            get { return pointId; }
            set { pointId = value; }
        }
    }
}
