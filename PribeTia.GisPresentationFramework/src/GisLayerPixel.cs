/*
 * Adapts a TatukGIS pixel layer to IGisLayer. Visibility maps to Active, z-index to ZOrder, and
 * caption and image path map to Caption and Path on the wrapped layer. Members for shapes, labels,
 * markers and unit lookup return null, false, an empty list or do nothing, so callers of the
 * Create methods and GetUnitIdFromPosition must handle null.
 */
using PribeTia.Framework.GisGraphicsInterfaces.Base;
using PribeTia.Framework.GisGraphicsInterfaces.Gis;
using PribeTia.Framework.LayerDataLib.XsdImpl;
using TatukGIS.NDK;
using System.Collections.Generic;
using System.Drawing;

namespace PribeTia.GisPresentationFramework
{
    class GisLayerPixel : IGisLayer
    {
        //fields
        private TGIS_LayerPixel _layer;
        private GisViewer _gisViewer;

        //ctor
        public GisLayerPixel(GisViewer gisViewer, TGIS_LayerPixel layer)
        {
            _gisViewer = gisViewer;
            _layer = layer;
        }
        /// <summary>
        /// Exposes the wrapped TatukGIS layer for callers that need it directly.
        /// </summary>
        public TGIS_LayerPixel GetGisLayerPixel()
        {
            return (_layer);
        }

        IGisShape IGisLayer.CreateGisPolygon()
        {
            return null;
        }

        /// <summary>
        /// Copies Active and ZOrder into the analyst layer and assigns an empty array of label
        /// types, so no label type is offered for this layer.
        /// </summary>
        void IGisLayer.InitializAnalystLayerBase(AnalystLayerBase analystLayerBase)
        {
            analystLayerBase.Visible = _layer.Active;
            analystLayerBase.ZIndex = _layer.ZOrder;
            analystLayerBase.LabelDefinition.AvailableLabelTypes = new ShownLabelType[0];
        }

        void IGisLayer.SetZIndex(int zIndex)
        {
            // Writes ZOrder only when the value changes.
            if (zIndex != _layer.ZOrder)
            {
                _layer.ZOrder = zIndex;
            }
        }

        IGisLabel IGisLayer.CreateLabel(PointDouble markerPoint, Color labelColor, Font labelBaseFont)
        {
            return null;
        }

        IGisLabel IGisLayer.CreateLabel(PointDouble markerPoint, LabelDefinitionType labelDefinitionType)
        {
            return null;
        }

        IGisMarker IGisLayer.CreateMarker(GeoPointData geoPointData, GeoSerieLayerType geoSerieLayerType, double minValue, double maxValue)
        {
            return null;
        }

        IGisViewer IGisLayer.Viewer
        {
            get
            {
                return (_gisViewer);
            }
        }

        bool IGisLayer.Visible
        {
            get
            {
                return (_layer.Active);
            }
            set
            {
                _layer.Active = value;
            }
        }

        string IGisLayer.Caption
        {
            get
            {
                return (_layer.Caption);
            }
            set
            {
                _layer.Caption = value;
            }
        }

        string IGisLayer.ImagePath
        {
            get
            {
                return (_layer.Path);
            }
            set
            {
                _layer.Path = value;
            }
        }

        /// <summary>
        /// Returns a new empty list on each call, so enumeration yields no shapes.
        /// </summary>
        IEnumerable<IGisShape> IGisLayer.GetShapes()
        {
            return (new List<IGisShape>());
        }
        void IGisLayer.Clear()
        {
        }
        bool IGisLayer.IsCodeFieldDefined
        {
            get
            {
                return (false);
            }
        }
        bool IGisLayer.IsNameFieldDefined
        {
            get
            {
                return (false);
            }
        }
        GisShownLabelType? IGisLayer.GisShownLabel
        {
            get
            {
                return (null);
            }
        }

        void IGisLayer.ZoomLayerAndFlashUnit(int unitId, bool setZoom)
        {
        }

        /// <summary>
        /// Returns null for every position and search area.
        /// </summary>
        int? IGisLayer.GetUnitIdFromPosition(double searchArea, PointDouble mapPosition)
        {
            return (null);
        }
    }
}
