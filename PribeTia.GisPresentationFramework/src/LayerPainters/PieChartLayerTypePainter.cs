/*
 * Draws a pie chart thematic layer. Each shape of the source layer gets a pie at its centroid,
 * with one coloured wedge and one value label per data definition. A first pass over the source
 * shapes finds the smallest and largest per-shape totals, so graduated charts can scale their
 * radius between them. A second pass builds the wedge polygons from sine and cosine tables, which
 * are computed once and shared. The zoom argument is replaced by a zoom read from the viewer, and
 * every radius is divided by it to get map offsets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing.Drawing2D;
using System.Globalization;

using PribeTia.Framework.GisGraphicsInterfaces.Base;
using PribeTia.Framework.GisGraphicsInterfaces.Gis;
using PribeTia.Framework.GisGraphicsLib;
using PribeTia.Framework.GisGraphicsLib.Gis;
using PribeTia.Framework.LayerDataLib;
using PribeTia.Framework.LayerDataLib.XsdImpl;
using TatukGIS.NDK;

namespace PribeTia.GisPresentationFramework.LayerPainters
{
    /// <summary>
    /// Creates Pie Chart thematic map layer
    /// </summary>
    internal class PieChartLayerTypePainter : BaseLayerPainter
    {
        /// <summary>
        /// Number of angle steps in one full turn; table index k stands for the angle 2πk/1000.
        /// </summary>
        private static readonly int _intTotalPoints;

        private static readonly double _totalPoints;

        /// <summary>
        /// Filled once in the static constructor and only read afterwards; index k holds
        /// sin(2πk/1000).
        /// </summary>
        private static double[] _sinArray;

        /// <summary>
        /// Companion to the sine table; index k holds cos(2πk/1000).
        /// </summary>
        private static double[] _cosArray;

        static PieChartLayerTypePainter()
        {
            _intTotalPoints = 1000;
            _totalPoints = _intTotalPoints;
       
            _sinArray = new double[_intTotalPoints];
            _cosArray = new double[_intTotalPoints];

            for (int index = 0; index < _intTotalPoints; index++)
            {
                _sinArray[index] = Math.Sin((index * 2.0 * Math.PI) / _totalPoints);
                _cosArray[index] = Math.Cos((index * 2.0 * Math.PI) / _totalPoints);
            }
        }

        /// <summary>
        /// Takes its argument in table steps, not radians. It rounds to the nearest step and wraps
        /// into 0..999; e.g. 1250.4 becomes 1250, then 250, which gives sin(π/2) = 1. A negative
        /// input such as -3.2 truncates to -2, and adding 1000 gives 998.
        /// </summary>
        private static double GetSinWithoutTotal(double x)
        {
            var intX = ((int)(x + 0.5)) % _intTotalPoints;
            if (intX < 0)
            {
                intX += _intTotalPoints;
            }

            return _sinArray[intX];
        }

        /// <summary>
        /// Uses the same rounding and wrapping as the sine lookup. Because callers use sine for X
        /// and cosine for Y, step 0 points along +Y and step 250 points along +X.
        /// </summary>
        private static double GetCosWithoutTotal(double x)
        {
            var intX = ((int) (x + 0.5))%_intTotalPoints;
            if (intX < 0)
            {
                intX += _intTotalPoints;
            }

            return _cosArray[intX];
        }

        /// <summary>
        /// Creates thematic layer
        /// </summary>
        protected override void RefreshChild(double zoom, AnalystLayerBase alb, IGisLayer gisLayer)
        {
            PieChartLayerType thematicMap = alb as PieChartLayerType;
            if (thematicMap == null)
                return;

            // HoldScale picks the window's current zoom; otherwise the full-extent zoom is used,
            // so pie sizes stay fixed relative to the whole map.
            if (thematicMap.HoldScale)
	            zoom = ((GisViewer)GisViewFactory.Instance.Viewer).GetGISViewerWnd().Zoom;
            else
	            zoom = ((GisViewer)GisViewFactory.Instance.Viewer).GetGISViewerWnd().FullExtentZoom();

			// The layer is cleared before the definitions check, so a map with no definitions ends
			// up as an empty layer.
			gisLayer.Clear();

			if (thematicMap.DataDefinitions == null || thematicMap.DataDefinitions.Length == 0) 
				return;

            // Indices 0..n-1, each selecting both DataDefinitions[i] and value column i of the
            // collection.
            var valuesToGet = new List<int>();

            for (var i = 0; i < thematicMap.DataDefinitions.Length; i++)
            {
                valuesToGet.Add(i);
            }

            int cntValuesToGet = valuesToGet.Count;

			// обновление размеров
			IGisLayer sourceLayer = gisLayer.Viewer.GetLayer(thematicMap.SourceLayerKey);

			double maxSize = 0;
			double minSize = double.MaxValue;
            var definitions = new List<KeyValuePair<string, bool>>();
            foreach (var def in thematicMap.DataDefinitions)
            {
                definitions.Add(new KeyValuePair<string, bool>(def.Definition, def.IsExpression));
            }
            // Value columns come back in the order of the definitions list, which is the order of
            // DataDefinitions.
            var uToValuesCollection = GisViewFactory.Instance.Viewer.GetUnitToValuesCollection(thematicMap.SourceLayerKey, definitions);

			// First pass: records the smallest and largest per-shape total over all shapes.
			foreach (IGisShape sourceShape in sourceLayer.GetShapes())
			{
				double sum = 0;
                for (int i = 0; i < cntValuesToGet; i++)
                {
                    sum += (double)(decimal)uToValuesCollection.GetValue(sourceShape.ShapeId, valuesToGet[i]);
                }

				minSize = Math.Min(minSize, sum);
				maxSize = Math.Max(maxSize, sum);
			}

			// With no shapes, min stays double.MaxValue and these lines make max equal to it, so
			// the graduated scaling below is skipped.
			maxSize = Math.Max(minSize, maxSize);
			minSize = Math.Min(minSize, maxSize);
			maxSize = Math.Max(minSize, maxSize);

			// построение фигур
			foreach (IGisShape sourceShape in sourceLayer.GetShapes())
			{
				// длина радиуса вектора соответсвует суммарной статистике по региону в пикселях
				double pieSize = thematicMap.ChartWidth / 10.0; 

				// The total for this shape decides where its radius falls between half and full
				// size. With ChartWidth 200 the base radius is 20; if min is 10, max is 50 and
				// this total is 30, the graduated radius is (0.5 + 0.5·0.5)·20 = 15.
				double unitSum = 0;
                for (int i = 0; i < cntValuesToGet; i++)
                {
                    unitSum += (double)(decimal)uToValuesCollection.GetValue(sourceShape.ShapeId, valuesToGet[i]);
                }

				//размер круга Ч в зависимости от соотношения суммарной статистики по ресшируемому региону к экстремальным значениям статистики
				if (thematicMap.Graduated && maxSize > minSize)
					pieSize = (0.5 + 0.5 * ((unitSum - minSize) / (maxSize - minSize)))*pieSize; 

				double circleSize = pieSize * 0.2;

                // Shapes with no entry in the value collection get no pie.
                if (uToValuesCollection.ContainsUnitId(sourceShape.ShapeId))
                {
                    var center = sourceShape.Centroid();

                    double totalValue = 0;
                    for (int i = 0; i < cntValuesToGet; i++)
                    {
                        totalValue += (double)(decimal)uToValuesCollection.GetValue(sourceShape.ShapeId, valuesToGet[i]);
                    }

                    bool bLabelToLeft = false;

                    // A zero total would divide by zero when angles are computed, so such shapes
                    // draw nothing.
                    if (totalValue != 0)
                        //визуализация круга
                        for (int i = 0; i < cntValuesToGet; i++)
                        {
                            bLabelToLeft = false;
                            // The sum of the earlier slices, so wedge i covers the fraction
                            // [start, start + value] / total of the turn.
                            double startValue = 0;
                            for (int j = 0; j < i; j++)
                            {
                                startValue += (double) (decimal) uToValuesCollection.GetValue(sourceShape.ShapeId, valuesToGet[j]);
                            }
                            
                            var gis = gisLayer.CreateGisPolygon();
                            gis.AddPart();

                            // Direction of the wedge's middle angle, in table steps. For values 1
                            // and 3, slice 1 has its middle at 1000·(1 + 1.5)/4 = 625 steps, or
                            // 225°, which points down and to the left.
                            double x = GetSinWithoutTotal(_totalPoints*(startValue + (double)(decimal)uToValuesCollection.GetValue(sourceShape.ShapeId, valuesToGet[i]) / 2) / totalValue);
                            double y = GetCosWithoutTotal(_totalPoints*(startValue + (double)(decimal)uToValuesCollection.GetValue(sourceShape.ShapeId, valuesToGet[i]) / 2) / totalValue);
                            var labelCenter = new PointDouble(x, y);

                            if (bLabelToLeft)
                                gis.AddPoint(labelCenter.X * circleSize / zoom + center.X, labelCenter.Y * circleSize / zoom + center.Y);
                            else
                                gis.AddPoint(center.X, center.Y);

                            // Walks one table step at a time from the wedge's start to one step
                            // past its end, so neighbouring arcs meet without gaps. With the
                            // centroid point added first, each polygon is a closed sector.
                            for (double j = _totalPoints * startValue / totalValue;
                                 j < _totalPoints * (startValue + (double)(decimal)uToValuesCollection.GetValue(sourceShape.ShapeId, valuesToGet[i])) / totalValue + 1;
                                 j++)
                            {
                                x = GetSinWithoutTotal(j);
                                y = GetCosWithoutTotal(j);
                                var gradPoint = new PointDouble(x, y);

                                if (bLabelToLeft)
                                    gis.AddPoint(gradPoint.X * pieSize / zoom + labelCenter.X * circleSize / zoom + center.X, gradPoint.Y * pieSize / zoom + labelCenter.Y * circleSize / zoom + center.Y);
                                else
                                    gis.AddPoint(gradPoint.X*pieSize/zoom + center.X, gradPoint.Y*pieSize/zoom + center.Y);
                            }

                            // Wedge i takes the colour of data definition i.
                            gis.SetColor(thematicMap.DataDefinitions[i].DataDefColor.GetColor());

                            IGisLabel label;

                            // The label sits on the middle direction at 1.1 times the radius, just
                            // outside the arc.
                            label = bLabelToLeft
                                ? gisLayer.CreateLabel(new PointDouble(labelCenter.X * (1.1 * pieSize + circleSize) / zoom + center.X, labelCenter.Y * (1.1 * pieSize + circleSize) / zoom + center.Y), thematicMap.LabelDefinition)
                                : gisLayer.CreateLabel(new PointDouble(labelCenter.X*(1.1*pieSize)/zoom + center.X, labelCenter.Y*(1.1*pieSize)/zoom + center.Y), thematicMap.LabelDefinition);

                            // The text is the slice value with two decimals in invariant culture,
                            // e.g. 1234.5 becomes "1,234.50".
                            label.LabelText = ((double)(decimal)uToValuesCollection.GetValue(sourceShape.ShapeId, valuesToGet[i])).ToString("N2", CultureInfo.InvariantCulture);

                            // This expression reduces to the middle angle in radians. Above π, the
                            // wedge is in the left half of the pie, so the label takes the
                            // middle-left position; the 225° example from above is 3.93 rad and
                            // goes left.
                            if (_totalPoints * (startValue + (double)(decimal)uToValuesCollection.GetValue(sourceShape.ShapeId, valuesToGet[i]) / 2) / totalValue * Math.PI * 2 / _totalPoints > Math.PI)
                                label.LabelPosition = GisLabelPositions.gisLabelPositionMiddleLeft;
                            else
                                label.LabelPosition = GisLabelPositions.gisLabelPositionMiddleRight;

                            label.Rotate = 0;

                            // Labels are created even when ShowLabel is off; it only sets their
                            // visibility.
                            label.Visible = thematicMap.ShowLabel;
                        }
                }
            }			
		}
	}
}
