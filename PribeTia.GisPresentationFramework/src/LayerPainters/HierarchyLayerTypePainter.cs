/*
 * Refreshes a hierarchy layer by setting its transparency and switching off its labels. It does
 * this first for the layer as a whole and then for each shape found in the layer's projected
 * extent.
 */
using Midavik.Framework.BusinessObjects.Helpers;
using PribeTia.Framework.DataManagerLib.DataMediator;
using PribeTia.Framework.GisGraphicsLib;
using PribeTia.Framework.LayerDataLib;
using PribeTia.Framework.LayerDataLib.XsdImpl;
using PribeTia.Framework.GisGraphicsInterfaces.Base;
using PribeTia.Framework.GisGraphicsInterfaces.Gis;
using TatukGIS.NDK;

namespace PribeTia.GisPresentationFramework.LayerPainters
{
    internal class HierarchyLayerTypePainter : BaseLayerPainter
    {
        /// <summary>
        /// Casts the layer to GisLayer directly, so any other IGisLayer implementation throws here.
        /// </summary>
        protected override void RefreshChild(double zoom, AnalystLayerBase alb, IGisLayer gisLayer)
        {
            GisLayer gl = (GisLayer)gisLayer;
            // Transparency 70 is used only in GeoAssets edit mode with the Other tab active, and
            // only for the layer keyed after the active level. Example: with ActiveLevel 2 that
            // layer is "__layer2".
            if (ApplicationState.Instance.MapEditionMode == MapEditionMode.GeoAssets && ApplicationState.Instance.LeftActiveTabMode == LeftActiveTabMode.Other
                && string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}{1}", "__layer", ApplicationState.Instance.ActiveLevel) == alb.LayerKey)
            {
                gl.GetGisLayerVector().Transparency = 70;
            }
            else
            {
                gl.GetGisLayerVector().Transparency = 100;
            }
            gl.GetGisLayerVector().Params.Labels.Field = string.Empty;
            gl.GetGisLayerVector().Params.Labels.Visible = false;
            // With an empty value, MapLabelsInfo only sets Visible to false, so no font, colour or
            // position is applied here.
            LayerPaintersCommonHelper.MapLabelsInfo(gl.GetGisLayerVector().Params.Labels, alb.LabelDefinition, string.Empty);
            gl.GetGisLayerVector().Params.Labels.Value = string.Empty;
            // FindFirst over the projected extent, then FindNext until null, walks the shapes
            // there. Each shape has its own label parameters, which are cleared the same way.
            TGIS_Shape shape = gl.GetGisLayerVector().FindFirst(gl.GetGisLayerVector().ProjectedExtent);
            while (shape != null)
            {
                LayerPaintersCommonHelper.MapLabelsInfo(shape.Params.Labels, alb.LabelDefinition, string.Empty);
                shape.Params.Labels.Field = string.Empty;
                shape.Params.Labels.Visible = false;
                shape = gl.GetGisLayerVector().FindNext();
            }
        }
    }
}
