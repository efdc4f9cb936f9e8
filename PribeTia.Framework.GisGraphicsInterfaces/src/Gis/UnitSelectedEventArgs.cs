/*
 * Event data naming a selected unit by layer key and data id; both are set only in the constructor
 * and exposed read-only.
 */
using System;

namespace PribeTia.Framework.GisGraphicsInterfaces.Gis
{
    public class UnitSelectedEventArgs : EventArgs
    {
        private string layerKey;
        private int dataId;

        public UnitSelectedEventArgs(string layerKey, int dataId)
        {
            this.layerKey = layerKey;
            this.dataId = dataId;
        }

        public string LayerKey { get { return layerKey; } }
        
        public int DataId { get { return dataId; } }
    }
}
