/*
 * Immutable event data for a moved unit: layer key, data id, new map position and an optional new
 * unit id, all set once in the constructor.
 */
using System;
using PribeTia.Framework.GisGraphicsInterfaces.Base;

namespace PribeTia.Framework.GisGraphicsInterfaces.Gis
{
    
    public class UnitMovedEventArgs : EventArgs
    {
        private string layerKey;
        private int dataId;
        /// <summary>
        /// PointDouble is a struct, so this holds its own copy of the position passed in.
        /// </summary>
        private PointDouble newPosition;
        /// <summary>
        /// Nullable, so a move can be reported without a new unit id; check HasValue before reading
        /// it.
        /// </summary>
        private int? newUnitId;

        public UnitMovedEventArgs(string layerKey, int dataId, PointDouble newPosition, int? newUnitId)
        {
            this.layerKey = layerKey;
            this.dataId = dataId;
            this.newPosition = newPosition;
            this.newUnitId = newUnitId;
        }

        public string LayerKey { get { return layerKey; } }
        public int DataId { get { return dataId; } }
        public PointDouble NewPosition { get { return newPosition; } }
        public int? NewUnitId { get { return newUnitId; } }
    }
}
