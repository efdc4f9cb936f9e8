/*
 * Sets up how a background layer is drawn and labelled for the current application state.
 * RefreshChild first sets the vector layer's transparency to 70 or 100, depending on the edit
 * mode, the active left tab and the layer key. It then picks the label field from the definition's
 * ShownLabel setting. When labels are shown, it copies the label styling from the definition
 * through LayerPaintersCommonHelper.
 */
using System.Diagnostics.CodeAnalysis;
using Midavik.Framework.BusinessObjects.Helpers;
using PribeTia.Framework.GisGraphicsInterfaces.Gis;
using PribeTia.Framework.GisGraphicsLib.Gis;
using PribeTia.Framework.LayerDataLib.XsdImpl;
using TatukGIS.NDK;

namespace PribeTia.GisPresentationFramework.LayerPainters
{
    /// <summary>
    /// BackgroundLayerTypePainter is the painter responsible for painting Background type layers.
    /// </summary>
    internal class BackgroundLayerTypePainter : BaseLayerPainter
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
            // A direct cast, so an IGisLayer that is not a GisLayer throws InvalidCastException
            // here rather than being skipped.
            GisLayer gisLay = (GisLayer)gisLayer;

            // All three conditions must hold to get 70. For example, key "__layer2" in design mode
            // with the Layers tab active gives 70, while the same key in analysis mode gives 100.
            if (ApplicationState.Instance.MapEditionMode == MapEditionMode.DesignMode
                && ApplicationState.Instance.LeftActiveTabMode == LeftActiveTabMode.Layers
                && alb.LayerKey.StartsWith("__layer"))
            {
                ((TGIS_LayerAbstract)gisLay.GetGisLayerVector()).Transparency = 70;
            }
            else
            {
                ((TGIS_LayerAbstract)gisLay.GetGisLayerVector()).Transparency = 100;
            }

            switch (alb.LabelDefinition.ShownLabel)
            {
                case ShownLabelType.None:
                    gisLay.GetGisLayerVector().Params.Labels.Field = string.Empty;
                    gisLay.GetGisLayerVector().Params.Labels.Visible = false;
                    break;
                case ShownLabelType.Code:
                    // A null or empty project code field falls back to the literal "CODE". The
                    // Name case below works the same way, with "NAME" as its fallback.
                    gisLay.GetGisLayerVector().Params.Labels.Field = (!string.IsNullOrEmpty(
                       ApplicationState.Instance.CurrentWorkingProjectInfo.ActivLayerUnitCodeField) ?
                       ApplicationState.Instance.CurrentWorkingProjectInfo.ActivLayerUnitCodeField : "CODE");

                    gisLay.GetGisLayerVector().Params.Labels.Visible = true;
                    break;
                case ShownLabelType.Name:
                    gisLay.GetGisLayerVector().Params.Labels.Field = (!string.IsNullOrEmpty(
                        ApplicationState.Instance.CurrentWorkingProjectInfo.ActivLayerUnitNameField) ?
                        ApplicationState.Instance.CurrentWorkingProjectInfo.ActivLayerUnitNameField : "NAME");
                    gisLay.GetGisLayerVector().Params.Labels.Visible = true;
                    break;
            }

            // With None, the label styling is never mapped, so the layer keeps whatever label
            // settings it last had.
            if (alb.LabelDefinition.ShownLabel == ShownLabelType.None)
            {
                return;
            }

            LayerPaintersCommonHelper.MapLabelsInfo(gisLay.GetGisLayerVector().Params.Labels, alb.LabelDefinition, "1");
            // Runs after the helper, so any Value the helper assigned does not survive this call.
            gisLay.GetGisLayerVector().Params.Labels.Value = string.Empty;
        }
        #endregion Methods
    }
}
