/*
 * Wraps one TatukGIS vector layer, together with the viewer it belongs to, behind the IGisLayer
 * interface. Shapes, labels and markers are created directly on the wrapped layer and returned as
 * GisShape, GisLabel and GisMarker objects that keep a reference back to this wrapper. Visibility,
 * caption and z-order read and write the layer's own properties. Label availability is derived
 * from whether the layer has CODE and NAME fields. Hit-testing and shape lookup work with the
 * layer's unit ids, and ZoomLayerAndFlashUnit passes such an id on to the shared selection layer.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using PribeTia.Framework.GisGraphicsInterfaces.Base;
using PribeTia.Framework.GisGraphicsInterfaces.Gis;
using PribeTia.Framework.LayerDataLib;
using PribeTia.Framework.LayerDataLib.XsdImpl;
using Midavik.Framework.BusinessObjects.Helpers;
using TatukGIS.NDK;

namespace PribeTia.GisPresentationFramework
{
    internal class GisLayer : IGisLayer 
    {
        #region Private fields

        /// <summary>
        /// The TatukGIS layer that every member reads from or writes to; shapes created through
        /// this wrapper are created on it.
        /// </summary>
        private TGIS_LayerVector _layer;
        private GisViewer _gisViewer;

        #endregion // Private fields

        #region Constructors

        public GisLayer(GisViewer gisViewer, TGIS_LayerVector layer)
        {
            _gisViewer = gisViewer;
            _layer = layer;
            // Set once at construction, so each wrapped layer starts with this label width
            // whatever its stored parameters held.
            _layer.Params.Labels.Width = 100000;
        }

        #endregion // Constructors

        #region Public methods

        /// <summary>
        /// Exposes the wrapped TatukGIS layer to other classes in this assembly, such as
        /// GisShape.CopyShapeToLayer, which creates its copies on it.
        /// </summary>
        public TGIS_LayerVector GetGisLayerVector()
        {
            return _layer;
        }

        #endregion // Public methods

        #region Implementation of IGisLayer interface

        IGisShape IGisLayer.CreateGisPolygon()
        {
            return new GisShape(this, _layer.CreateShape(TGIS_ShapeType.Polygon));
        }

        /// <summary>
        /// Copies visibility and z-order from the layer into the analyst layer. It then offers Code
        /// and Name label types, in that order, only for the fields the layer actually has.
        /// </summary>
        void IGisLayer.InitializAnalystLayerBase(AnalystLayerBase analystLayerBase)
        {
            analystLayerBase.Visible = _layer.Active;
            analystLayerBase.ZIndex = _layer.ZOrder;

            bool codeFieldDefined = (_layer.FindField("CODE") != -1);
            bool nameFieldDefined = (_layer.FindField("NAME") != -1);
            List<ShownLabelType> availableLabelTypes = new List<ShownLabelType>();

            if (codeFieldDefined)
            {
                availableLabelTypes.Add(ShownLabelType.Code);
            }

            if (nameFieldDefined)
            {
                availableLabelTypes.Add(ShownLabelType.Name);
            }

            // Pie and bar chart layers still get Code as their only label type when the layer has
            // neither field; other layer types are left with an empty array.
            if (availableLabelTypes.Count == 0 && analystLayerBase is PieChartLayerType)
            {
                availableLabelTypes.Add(ShownLabelType.Code);
            }

            if (availableLabelTypes.Count == 0 && analystLayerBase is BarChartLayerType)
            {
                availableLabelTypes.Add(ShownLabelType.Code);
            }

            analystLayerBase.LabelDefinition.AvailableLabelTypes = availableLabelTypes.ToArray();
        }

        void IGisLayer.SetZIndex(int zIndex)
        {
            // Assigns only when the index differs, so an unchanged value leaves ZOrder untouched.
            if (zIndex != this._layer.ZOrder)
            {
                this._layer.ZOrder = zIndex;
            }
        }

        IGisLabel IGisLayer.CreateLabel(
            PointDouble markerPoint,
            Color labelColor, 
            Font labelBaseFont)
        {
            return new GisLabel(
                this,
                (TGIS_ShapePoint)this._layer.CreateShape(TGIS_ShapeType.Point),
                markerPoint,
                labelColor,
                labelBaseFont);
        }

        IGisLabel IGisLayer.CreateLabel(
            PointDouble markerPoint,
            LabelDefinitionType labelDefinitionType)
        {
            return new GisLabel(
                this,
                (TGIS_ShapePoint)this._layer.CreateShape(TGIS_ShapeType.Point),
                markerPoint,
                labelDefinitionType);
        }

        IGisMarker IGisLayer.CreateMarker(
            GeoPointData geoPointData,
            GeoSerieLayerType geoSerieLayerType,
            double minValue,
            double maxValue)
        {
            return new GisMarker(
                this,
                (TGIS_ShapePoint)this._layer.CreateShape(TGIS_ShapeType.Point),
                geoPointData,
                geoSerieLayerType,
                minValue,
                maxValue);
        }

        IGisViewer IGisLayer.Viewer
        {
            get { return _gisViewer; }
        }

        bool IGisLayer.Visible
        {
            get { return this._layer.Active; }
            set { this._layer.Active = value; }
        }

        string IGisLayer.Caption
        {
            get { return this._layer.Caption; }
            set
            {
                this._layer.Caption = value;
            }
        }

        /// <summary>
        /// Plain auto-property held only by this wrapper; nothing here passes it to the TatukGIS
        /// layer.
        /// </summary>
        string IGisLayer.ImagePath { get; set; }

        /// <summary>
        /// Lazy iterator: each shape in the layer's projected extent is wrapped only as the caller
        /// enumerates. FindNext continues the search started by FindFirst until it returns null.
        /// </summary>
        IEnumerable<IGisShape> IGisLayer.GetShapes()
        {
            TGIS_Shape shape = this._layer.FindFirst(this._layer.ProjectedExtent);
            while (shape != null)
            {
                yield return new GisShape(this, shape);
                shape = this._layer.FindNext();
            }
        }

        void IGisLayer.Clear()
        {
            this._layer.Items.Clear();
        }

        /// <summary>
        /// Returns null rather than an empty wrapper when the layer has no shape with this uid.
        /// </summary>
        public IGisShape GetShape(int uid)
        {
            var tgisShape = this._layer.GetShape(uid);
            if (tgisShape == null)
            {
                return null;
            }
            return new GisShape(this, tgisShape);
        }

        bool IGisLayer.IsCodeFieldDefined
        {
            get
            {
                return (this._layer.FindField("CODE") != -1);
            }
        }

        bool IGisLayer.IsNameFieldDefined
        {
            get
            { 
                return (this._layer.FindField("NAME") != -1);
            }
        }

        /// <summary>
        /// Reports a label type only when both the CODE and NAME fields exist and labels are
        /// visible. The label field is compared case-insensitively, so "code" yields Code. Any
        /// other field, or any failed condition, yields an empty nullable.
        /// </summary>
        GisShownLabelType? IGisLayer.GisShownLabel
        {
            get
            {
                if (this._layer.FindField("NAME") != -1 &&
                    this._layer.FindField("CODE") != -1 &&
                    this._layer.Params.Labels.Visible)
                {
                    if (string.Compare(this._layer.Params.Labels.Field, "CODE", true) == 0)
                    {
                        return GisShownLabelType.Code;
                    }
                    else if (string.Compare(this._layer.Params.Labels.Field, "NAME", true) == 0)
                    {
                        return GisShownLabelType.Name;
                    }
                }

                return new GisShownLabelType?();
            }
        }

        void IGisLayer.ZoomLayerAndFlashUnit(int unitId, bool setZoom)
        {
            // Nothing happens unless the shared manager holds a layer under this key and that
            // layer is a SelectionLayerType.
            IAllLayerManager allLayerManager = PribeTia.Framework.LayerDataLib.AllLayersManager.Instance;
            AnalystLayerBase selectionLayer = allLayerManager.GetLayer("__selectionLayer");

            if (selectionLayer != null)
            {
                SelectionLayerType newSelectionLayer = selectionLayer as SelectionLayerType;
                if (newSelectionLayer != null)
                {
                    // All four selection properties are set inside this using block, with this
                    // layer's name as the source key and the unit id marked as specified;
                    // UpdateSelectionLayer runs only after the block is disposed.
                    using (new LayerPropertyChangedAutoLock())
                    {
                        newSelectionLayer.SetZoom = setZoom;
                        newSelectionLayer.SourceLayerKey = this._layer.Name;
                        newSelectionLayer.UnitIdSpecified = true;
                        newSelectionLayer.UnitId = unitId;
                    }
                    AllLayersManager.Instance.UpdateSelectionLayer(newSelectionLayer);
                }
            }
        }

        /// <summary>
        /// Finds the shape of this layer at the wanted position, returns its unit id.
        /// </summary>
        int? IGisLayer.GetUnitIdFromPosition(double searchArea, PointDouble mapPosition)
        {
            // An inactive layer never reports a hit, so hidden layers return null without
            // searching.
            if (!this._layer.Active)
            {
                return null;
            }

            // The search tolerance is divided by the viewer's zoom, so it shrinks in map units as
            // the zoom grows; for example, 5 at zoom 2 gives 2.5.
            var shape = this._layer.Locate(new TGIS_Point(mapPosition.X, mapPosition.Y), searchArea / this._layer.Viewer.Zoom);

            if (shape != null) 
            {
                return shape.Uid;
            }

            return null;
        }
        #endregion // Implementation of IGisLayer interface
    }
}
