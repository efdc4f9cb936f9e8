/*
 * Builds a range thematic layer by copying every source shape that has a value and passes one of
 * the map's rules. The copy is coloured and patterned by the first rule it passes. Each copy
 * stores the source NAME, and the value formatted as text in CODE. Afterwards, labels on the layer
 * and on each shape are set to show CODE, NAME or nothing, as the label definition asks.
 */
using System;
using System.Collections.Generic;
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
    /// Refreshes range thematic map layer.
    /// </summary>
    internal class RangeLayerTypePainter : BaseLayerPainter
    {
        /// <summary>
        /// Creates thematic layer
        /// </summary>
        protected override void RefreshChild(double zoom, AnalystLayerBase alb, IGisLayer gisLayer)
        {
            RangeLayerType thematicMap = alb as RangeLayerType;
            if (thematicMap == null)
                return;

            // Relies on the layer being the concrete GisLayer so the underlying TatukGIS vector
            // layer can be reached.
            GisLayer ourLayer = (GisLayer)gisLayer;
            TGIS_LayerVector layer = ourLayer.GetGisLayerVector();

			// Adds the CODE and NAME string fields, 50 wide, only when missing, so repeated
			// refreshes do not add them twice.
			if (layer.FindField("CODE") == -1)
				layer.AddField("CODE", TGIS_FieldType.String, 50, 0);
			if (layer.FindField("NAME") == -1)
				layer.AddField("NAME", TGIS_FieldType.String, 50, 0);

            var definitions = new List<KeyValuePair<string, bool>>();
            // Only one definition is requested, so each shape's value is in column 0.
            definitions.Add(new KeyValuePair<string, bool>(thematicMap.Definition, thematicMap.IsExpression));
            // обновление
            var sourceLayer = gisLayer.Viewer.GetLayer(thematicMap.SourceLayerKey);
            var sourceLayerVector = ((GisLayer)sourceLayer).GetGisLayerVector();
			var uToValuesCollection = GisViewFactory.Instance.Viewer.GetUnitToValuesCollection(thematicMap.SourceLayerKey, definitions);
			// Clearing before copying makes each refresh replace the earlier shapes.
			gisLayer.Clear();

			// FindFirst over the full extent, followed by FindNext, visits every shape of the
			// source layer.
			TGIS_Shape sourceShape = sourceLayerVector.FindFirst(sourceLayerVector.Extent);
			while (sourceShape != null)
			{
				if (uToValuesCollection.ContainsUnitId(GisShape.GetShapeId(sourceShape)))
				{
					// Rules are tried in order and the first one passed wins because of the break.
					// A shape that passes no rule is not copied.
					foreach (ThematicMapRuleType rule in thematicMap.Rules)
					{
						decimal value = uToValuesCollection.GetValue(GisShape.GetShapeId(sourceShape), 0);
						if (rule.IsPassed(value))
						{
								TGIS_Shape targetShape = layer.AddShape(sourceShape.CreateCopy());
								// Params are changed on the editable shape that MakeEditable
								// returns; setting the chart size to 0 shows no chart on the copy.
								targetShape = targetShape.MakeEditable();
								targetShape.Params.Chart.Size = 0;

                                targetShape.SetField("NAME", sourceShape.GetField("NAME"));
                                // Holds the value as text, e.g. 1234.5 is stored as "1,234.50".
                                // This is what the label shows in Code mode.
                                targetShape.SetField("CODE", value.ToString("N2", CultureInfo.InvariantCulture));
                                targetShape.Params.Area.Color = rule.RuleColor.GetColor();
                                // The rule's brush style is converted straight to the TatukGIS
                                // brush enum.
                                targetShape.Params.Area.Pattern = (TGIS_BrushStyle)rule.RuleBrushStyle;

							break;
						}
					}
				}

				sourceShape = sourceLayerVector.FindNext();
			}

			// отрисовка этикеток
			if (alb.LabelDefinition.ShownLabel == ShownLabelType.None)
			{
				// None mode empties the label field and hides labels, first on the layer and then
				// on every copied shape.
				ourLayer.GetGisLayerVector().Params.Labels.Field = String.Empty;
				ourLayer.GetGisLayerVector().Params.Labels.Visible = false;

				LayerPaintersCommonHelper.MapLabelsInfo(ourLayer.GetGisLayerVector().Params.Labels, alb.LabelDefinition, String.Empty);
				ourLayer.GetGisLayerVector().Params.Labels.Value = String.Empty;

				TGIS_Shape shape = ourLayer.GetGisLayerVector().FindFirst(ourLayer.GetGisLayerVector().Extent);
				while (shape != null)
				{
					LayerPaintersCommonHelper.MapLabelsInfo(shape.Params.Labels, alb.LabelDefinition, String.Empty);
					// Set after the helper call, so these two properties keep the hidden, empty
					// state whatever the helper assigned.
					shape.Params.Labels.Field = String.Empty;
					shape.Params.Labels.Visible = false;

					shape = ourLayer.GetGisLayerVector().FindNext();
				}
			}
			else
			{
				// Only Code and Name change the label field and visibility; any other ShownLabel
				// value leaves the layer's earlier settings as they were.
				switch (alb.LabelDefinition.ShownLabel)
				{
					case ShownLabelType.Code:
						ourLayer.GetGisLayerVector().Params.Labels.Field = "CODE";
						ourLayer.GetGisLayerVector().Params.Labels.Visible = true;
						break;
					case ShownLabelType.Name:
						ourLayer.GetGisLayerVector().Params.Labels.Field = "NAME";
						ourLayer.GetGisLayerVector().Params.Labels.Visible = true;
						break;
				}

                LayerPaintersCommonHelper.MapLabelsInfo(ourLayer.GetGisLayerVector().Params.Labels, alb.LabelDefinition, String.Empty);
				ourLayer.GetGisLayerVector().Params.Labels.Value = String.Empty;

				TGIS_Shape shape = ourLayer.GetGisLayerVector().FindFirst(ourLayer.GetGisLayerVector().Extent);
				while (shape != null)
				{
					// After the helper call the label value is blanked, so the text comes from the
					// field chosen below.
					LayerPaintersCommonHelper.MapLabelsInfo(shape.Params.Labels, alb.LabelDefinition, "1");
					shape.Params.Labels.Value = String.Empty;

					// Field and Visible are set after the helper call, so each shape shows the
					// CODE or NAME field whatever the helper set.
					switch (alb.LabelDefinition.ShownLabel)
					{
						case ShownLabelType.Code:
							shape.Params.Labels.Field = "CODE";
							shape.Params.Labels.Visible = true;
							break;
						case ShownLabelType.Name:
							shape.Params.Labels.Field = "NAME";
							shape.Params.Labels.Visible = true;
							break;
					}

					shape = ourLayer.GetGisLayerVector().FindNext();
				}
			}
		}
    }
}
