/*
 * Builds a single point marker on a TatukGIS layer from one data point and its series settings.
 * The constructor places the point and takes the editable shape. It then sets size, colour, symbol
 * or style, and an optional label. All styling lands on that editable shape, whose uid is later
 * reported as the marker id.
 */
using PribeTia.Framework.GisGraphicsInterfaces.Base;
using PribeTia.Framework.GisGraphicsInterfaces.Gis;
using PribeTia.Framework.LayerDataLib.XsdImpl;
using PribeTia.GisPresentationFramework.LayerPainters;
using Midavik.Framework.BusinessObjects.Helpers;
using TatukGIS.NDK;

namespace PribeTia.GisPresentationFramework
{
    internal class GisMarker : IGisMarker
    {
        #region Private fields

        private GisLayer _vectorLayer;
        private TGIS_ShapePoint _shapePoint;

        #endregion // Private fields

        #region Constructors

        public GisMarker(
            GisLayer vectorLayer,
            TGIS_ShapePoint shapePoint,
            GeoPointData markerData,
            GeoSerieLayerType geoSerieLayerType,
            double minValue,
            double maxValue)
        {
            this._vectorLayer = vectorLayer;

            this._shapePoint = shapePoint;

            // The part and point are added before MakeEditable, and the stored reference is
            // replaced by the returned shape, so the styling below applies to that shape.
            this._shapePoint.AddPart();
            this._shapePoint.AddPoint(new TGIS_Point(markerData.Point.X, markerData.Point.Y));
            this._shapePoint = (TGIS_ShapePoint)this._shapePoint.MakeEditable();

            // Starts at the series minimum size; the value-based calculation below may enlarge it.
            this._shapePoint.Params.Marker.Size = -geoSerieLayerType.MarkerSizeMin;
            this._shapePoint.Params.Marker.Color = geoSerieLayerType.MarkerColor.GetColor();

            // A marker file takes precedence and is resolved from the current project's temporary
            // symbols folder. Otherwise a style is cast only for values 0 to 7, and other values
            // keep the default style.
            if (geoSerieLayerType.UseMarkerFile)
            {
                this._shapePoint.Params.Marker.Symbol =
                    TGIS_Utils.SymbolList.Prepare(System.IO.Path.Combine(
                        ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpSymbolsFolder,
                        geoSerieLayerType.MarkerFileName));
            }
            else if (geoSerieLayerType.MarkerStyle >= 0 && geoSerieLayerType.MarkerStyle <= 7)
            {
                this._shapePoint.Params.Marker.Style = (TGIS_MarkerStyle)geoSerieLayerType.MarkerStyle;
            }

            /* The size of the marker is calculated from the calculation method and attribute value */
            if (geoSerieLayerType.GroupObjects || geoSerieLayerType.CalculationMethod == GsCalculationMethodType.ByValue)
            {
                // Scaling happens only when a value is present, the max size is above the min and
                // the value range is non-empty, which also keeps the division away from zero.
                // Example: sizes 4 to 12, range 0 to 100 and value 30 give dist 2.4, truncated to
                // 2, so Size becomes -6.
                if (markerData.PointValue != null && 
                    geoSerieLayerType.MarkerSizeMax > geoSerieLayerType.MarkerSizeMin && 
                    (maxValue > minValue))
                {
                    double dist = (geoSerieLayerType.MarkerSizeMax - geoSerieLayerType.MarkerSizeMin) * 
                        (markerData.PointValue.Value - minValue) / (maxValue - minValue);

                    this._shapePoint.Params.Marker.Size = -geoSerieLayerType.MarkerSizeMin - (int)dist;
                }
            }

            // A label needs ShowLabel and a non-empty point label; when the series has no label
            // column, an empty text is mapped instead.
            if (geoSerieLayerType.ShowLabel && !string.IsNullOrEmpty(markerData.PointLabel))
            {
                LabelDefinitionType labelDefinitionType = geoSerieLayerType.LabelDefinition;
                LayerPaintersCommonHelper.MapLabelsInfo(
                    this._shapePoint.Params.Labels,
                    labelDefinitionType,
                    geoSerieLayerType.LabelColumn != null ? markerData.PointLabel : string.Empty);
            }
        }

        #endregion // Constructors

        #region Implementation of IGisMarker interface

        int IGisMarker.Id
        {
            get { return this._shapePoint.Uid; }
        }

        #endregion // Implementation of IGisMarker interface
    }
}
