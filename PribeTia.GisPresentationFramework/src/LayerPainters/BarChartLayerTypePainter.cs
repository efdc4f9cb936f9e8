/*
 * Rebuilds a bar-chart overlay on the given layer from the values of a source layer's units. Each
 * data definition is one series, and all series are read together as a unit-to-values collection.
 * Bar heights are scaled against one minimum and maximum taken across every series. Each unit
 * whose values are not all zero gets one rectangle per series, centred on its shape's centroid and
 * coloured by its definition, plus an optional rotated value label. The incoming zoom argument is
 * replaced by a zoom read from the viewer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Linq;
using PribeTia.Framework.GisGraphicsInterfaces.Base;
using PribeTia.Framework.GisGraphicsInterfaces.Gis;
using PribeTia.Framework.GisGraphicsLib.Gis;
using PribeTia.Framework.LayerDataLib.XsdImpl;
using TatukGIS.NDK;

namespace PribeTia.GisPresentationFramework.LayerPainters
{
    /// <summary>
    /// BarChartLayerTypePainter is the painter responsible for painting Bar Chart type layers.
    /// </summary>
    internal class BarChartLayerTypePainter : BaseLayerPainter
    {
        #region Methods

        /// <summary>
        /// Refreshes the child.
        /// </summary>
        /// <param name="zoom">The zoom.</param>
        /// <param name="alb">The alb.</param>
        /// <param name="gisLayer">The gis layer.</param>
        protected override void RefreshChild(double zoom, AnalystLayerBase alb, IGisLayer gisLayer)
        {
            // A definition of another type returns without clearing the layer, so its previous
            // shapes remain.
            var barChartLayerType = alb as BarChartLayerType;
            if (barChartLayerType == null)
            {
                return;
            }

            // Every offset is divided by this zoom later. With HoldScale, bar size follows the
            // viewer's current zoom; otherwise it follows the fixed full-extent zoom.
            var tatukViewer = (TGIS_Viewer)((GisViewer)GisViewFactory.Instance.Viewer).GetGISViewerWnd();
            if (barChartLayerType.HoldScale)
            {
                zoom = tatukViewer.Zoom;
            }
            else
            {
                zoom = tatukViewer.FullExtentZoom();
            }

            // The layer is cleared before the empty check, so a chart with no data definitions
            // ends up as an empty layer.
            gisLayer.Clear();
            if (barChartLayerType.DataDefinitions == null || barChartLayerType.DataDefinitions.Length == 0)
            {
                return;
            }


            // Series j is data definition j. The value lookups, the colour lookup and the ordering
            // of the condition list all rely on this one-to-one index mapping.
            var targertFields = new List<int>();

            int i;
            for (i = 0; i < barChartLayerType.DataDefinitions.Count(); i++)
            {
                targertFields.Add(i);
            }

            var nSerieses = targertFields.Count;

            var gisLay = gisLayer.Viewer.GetLayer(barChartLayerType.SourceLayerKey);

            // Chart size is divided by 5 before the zoom is applied. For example, a ChartWidth of
            // 100 spans 20 units, from -10 to +10 around the centroid.
            var barCharChartWidth = barChartLayerType.ChartWidth / 5.0;
            var barCharChartHeight = barChartLayerType.ChartHeight / 5.0;

            // Seeding with the opposite extremes means the first series' real max and min always
            // replace these seeds.
            var maxVal = double.MinValue;
            var minVal = double.MaxValue;

            var conditions = new List<KeyValuePair<string, bool>>();
            foreach (var item in barChartLayerType.DataDefinitions)
            {
                conditions.Add(new KeyValuePair<string, bool>(item.Definition, item.IsExpression));
            }

            // Conditions are added in definition order, so value column t in uid2V corresponds to
            // DataDefinitions[t].
            var uid2V = GisViewFactory.Instance.Viewer.GetUnitToValuesCollection(barChartLayerType.SourceLayerKey, conditions);
            foreach (var t in targertFields)
            {
                if (t != -1)
                {
                    maxVal = Math.Max(maxVal, (double)uid2V.GetMax(t));
                    minVal = Math.Min(minVal, (double)uid2V.GetMin(t));
                }
            }

            // These lines leave maxVal no smaller than minVal. With ordinary data, where max is
            // already at least min, they change nothing.
            maxVal = Math.Max(maxVal, minVal);
            minVal = Math.Min(minVal, maxVal);
            maxVal = Math.Max(maxVal, minVal);

            foreach (var shp in gisLay.GetShapes())
            {
                if (uid2V.ContainsUnitId(shp.ShapeId))
                {
                    var xyPoint = shp.Centroid();
                    var hasValue = false;

                    // A unit whose values are all zero gets neither bars nor labels.
                    for (int j = 0; j < nSerieses; j++)
                    {
                        var absValue = uid2V.GetValue(shp.ShapeId, targertFields[j]);

                        if (absValue != 0)
                        {
                            hasValue = true;
                        }
                    }

                    if (hasValue)
                    {
                        for (int j = 0; j < nSerieses; j++)
                        {
                            var yLowerPointValue = 0.0;
                            var yUpperPointValue = uid2V.GetValue(shp.ShapeId, targertFields[j]);

                            var ysc = barCharChartHeight;

                            // Height is the value, capped at maxVal, divided by the range and
                            // drawn up from the centroid. For example, with min 0, max 50 and a
                            // height of 20, a value of 25 gives 10. When all values are equal,
                            // every bar takes the full height.
                            if (maxVal - minVal != 0)
                            {
                                ysc = Math.Min((double)uid2V.GetValue(shp.ShapeId, targertFields[j]), maxVal) / (maxVal - minVal) * barCharChartHeight - 0.0;
                            }

                            // The width is split evenly across the series. For example, with width
                            // 20 and 4 series, j=1 spans from -5 to 0 and j=3 spans from 5 to 10.
                            var lft = (j * barCharChartWidth / nSerieses) - barCharChartWidth / 2.0;
                            var rgt = ((j + 1) * barCharChartWidth / nSerieses) - barCharChartWidth / 2.0;

                            // Shape must to add from left to right
                            var barShape = gisLayer.CreateGisPolygon();
                            barShape.AddPart();
                            // The ring is closed by repeating the first point, with its corners
                            // going lower-left, upper-left, upper-right, then lower-right.
                            barShape.AddPoint(xyPoint.X + lft / zoom, xyPoint.Y + yLowerPointValue / zoom);
                            barShape.AddPoint(xyPoint.X + lft / zoom, xyPoint.Y + ysc / zoom);
                            barShape.AddPoint(xyPoint.X + rgt / zoom, xyPoint.Y + ysc / zoom);
                            barShape.AddPoint(xyPoint.X + rgt / zoom, xyPoint.Y + yLowerPointValue / zoom);
                            barShape.AddPoint(xyPoint.X + lft / zoom, xyPoint.Y + yLowerPointValue / zoom);

                            // Set Color For each shape
                            barShape.SetColor(barChartLayerType.DataDefinitions[j].DataDefColor.GetColor());

                            if (alb.ShowLabel)
                            {
                                // Create label for each bar
                                var barLabel = gisLayer.CreateLabel(
                                    new PointDouble(xyPoint.X + ((lft + rgt) / 2.0) / zoom, xyPoint.Y + (ysc + (barCharChartHeight / 10.0)) / zoom),
                                    alb.LabelDefinition);

                                // Uses invariant N2 format, so 1234.5 becomes "1,234.50". The
                                // rotation of 3π/2 radians turns the text vertical.
                                barLabel.LabelText = yUpperPointValue.ToString("N2", CultureInfo.InvariantCulture);
                                barLabel.LabelPosition = GisLabelPositions.gisLabelPositionMiddleCenter;
                                barLabel.Rotate = 3 * Math.PI / 2;
                                barLabel.Visible = alb.ShowLabel;
                            }
                        }
                    }
                }
            }
        }
        #endregion Methods
    }
}
