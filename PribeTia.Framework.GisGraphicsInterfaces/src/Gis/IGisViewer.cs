/*
 * Viewer contract over a TatukGIS map that takes a BoDataSetManager, looks up layers by name and
 * creates vector and TIFF layers. It also sets the full or visible extent, refreshes the view or
 * single layers, and raises events when a unit is selected or moved.
 */
using System;
using System.Collections.Generic;
using Midavik.Framework.BusinessObjects.Access;
using Midavik.Framework.BusinessObjects.Collections;
using TatukGIS.NDK;

namespace PribeTia.Framework.GisGraphicsInterfaces.Gis
{
    public interface IGisViewer
    {
        void AssignBoDataSetManager(BoDataSetManager boDataSetManager);
        double ViewScale { get;  }
        IUnitToValuesCollection GetUnitToValuesCollection(string sourceLayerKey, List<KeyValuePair<string, bool>> definition2expressionCollection);
        void Refresh();
        void RefreshNow();
        void RefreshLayer(string name);
        void RefreshAllLayers();
        void RefreshLayerNow(string name);
        void RefreshAllLayersNow();
        void FlashAtPoint(string name, int dataId, bool setZoom);
        /// <summary>
        /// Both events use plain EventHandler, so the signature does not tie them to
        /// UnitSelectedEventArgs or UnitMovedEventArgs, and handlers must check the type
        /// themselves.
        /// </summary>
        event EventHandler UnitSelected;
        event EventHandler UnitMoved;

        void SynchronizeLayers();
        void SetFullExtent();

        void SetVisibleExtent(TGIS_Extent extent);
        IGisLayer GetLayer(string name);
        IGisLayer CreateVectorLayer(string name, bool cachedPaint);
        IGisLayer CreateTIFFLayer(string name, string caption, string path, int zIndex);
    } 
}
