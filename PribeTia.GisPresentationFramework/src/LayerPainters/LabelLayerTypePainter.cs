/*
 * Shows or hides a label layer and applies its label settings, based on the hierarchy layer it
 * labels. Refresh resolves the source definition by case-insensitive key, searching the designer
 * list in design mode and the analyst list in analysis mode. It then sets the layer's visibility
 * from the source's label setting, the source's own visibility, and, in the designer's Layers tab,
 * whether the source is the active or next level. When the layer stays visible, RefreshChild takes
 * the label field and styling from the source definition.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Midavik.Framework.BusinessObjects.Helpers;
using PribeTia.Framework.GisGraphicsInterfaces.Gis;
using PribeTia.Framework.GisGraphicsLib.Gis;
using PribeTia.Framework.LayerDataLib;
using PribeTia.Framework.LayerDataLib.XsdImpl;

namespace PribeTia.GisPresentationFramework.LayerPainters
{
    /// <summary>
    /// LabelLayerTypePainter is the painter responsible for painting Label type layers.
    /// </summary>
    internal class LabelLayerTypePainter : BaseLayerPainter
    {
        #region Methods

        /// <summary>
        /// Refreshes the layer defined by the specified definition.
        /// </summary>
        /// <param name="zoom">The zoom.</param>
        /// <param name="alb">The layer definition.</param>
        internal override void Refresh(double zoom, AnalystLayerBase alb)
        {
            IGisLayer gisLayer = null;

            AnalystLayerBase sourceLayer = null;
            var sourceHierarchyLayer = default(HierarchyLayerType);

            // If the viewer throws while looking up the layer, the refresh is abandoned and
            // nothing changes.
            try
            {
                gisLayer = GisViewFactory.Instance.Viewer.GetLayer(alb.LayerKey);
            }
            catch
            {
                return;
            }

            // Z-index and caption are applied before the visibility decision, so they are updated
            // even when the layer ends up hidden.
            gisLayer.SetZIndex(alb.ZIndex);
            gisLayer.Caption = alb.Caption;


            bool forAnalyst = false;
            bool forDesigner = false;
            bool visible = false;

            var labelLayerType = alb as LabelLayerType;
            if (labelLayerType != null)
            {
                if (ApplicationState.Instance.MapEditionMode == MapEditionMode.DesignMode)
                {
                    var layerDefs = AllLayersManager.Instance.Layers4Designer.ToList();
                    sourceLayer = layerDefs.Where(x => x.LayerKey.Equals(labelLayerType.SourceLayerKey,
                              System.StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
                    if (sourceLayer != null)
                    {
                        sourceHierarchyLayer = sourceLayer as HierarchyLayerType;

                        // The level check runs only in the Layers tab. Elsewhere both flags stay
                        // false, and visibility follows the source's own Visible flag.
                        if (sourceHierarchyLayer != null && ApplicationState.Instance.LeftActiveTabMode == LeftActiveTabMode.Layers)
                        {
                            // For example, with ActiveLevel 2, sources "__layer2" and "__layer3"
                            // are shown whatever their Visible flag is. A source such as
                            // "__layer5" is set forAnalyst and is always hidden here.
                            var activeLevel = ApplicationState.Instance.ActiveLevel;
                            var neighborLevel = activeLevel + 1;

                            if (sourceHierarchyLayer != null)
                            {
                                if (string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}{1}", "__layer", activeLevel) == sourceHierarchyLayer.LayerKey)
                                {
                                    forDesigner = true;
                                }
                                else if (string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}{1}", "__layer", neighborLevel) == sourceHierarchyLayer.LayerKey)
                                {
                                    forDesigner = true;
                                }
                                else
                                {
                                    forAnalyst = true;
                                }
                            }
                        }
                    }
                }
                else
                    if (ApplicationState.Instance.MapEditionMode == MapEditionMode.AnalisisMode)
                    {
                        // In analysis mode both flags stay false, so the source's Visible flag
                        // alone decides, as long as its labels are not None.
                        var layerDefs = AllLayersManager.Instance.Layers4Analyst.ToList();
                        sourceLayer = layerDefs.Where(x => x.LayerKey.Equals(labelLayerType.SourceLayerKey,
                                System.StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
                        if (sourceLayer != null)
                        {
                            sourceHierarchyLayer = sourceLayer as HierarchyLayerType;
                        }
                    }
            }

            if (sourceHierarchyLayer != null)
            {
                visible = sourceHierarchyLayer.Visible;
            }

            // The result is assigned to gisLayer.Visible and tested in one step. A missing or
            // non-hierarchy source, or a source whose labels are None, hides the layer and
            // returns.
            if (!(gisLayer.Visible = sourceHierarchyLayer != null
                && sourceHierarchyLayer.LabelDefinition.ShownLabel != ShownLabelType.None
                && (forDesigner || (visible && forAnalyst == false))))
            {
                return;
            }

            // The source definition is passed, not the label layer's own definition, so the label
            // field and style come from the source's LabelDefinition.
            if (sourceLayer != null)
            {
                // Need to refresh source Layer
                this.RefreshChild(zoom, sourceLayer, gisLayer);
            }
        }

        /// <summary>
        /// Refreshes the child.
        /// </summary>
        /// <param name="zoom">The zoom.</param>
        /// <param name="alb">The alb.</param>
        /// <param name="gisLayer">The gis layer.</param>
        protected override void RefreshChild(double zoom, AnalystLayerBase alb, IGisLayer gisLayer)
        {
            // Unlike the background painter, this always uses the literal "CODE" and "NAME" fields
            // and ignores the project-configured field names.
            GisLayer gisLay = (GisLayer)gisLayer;
            switch (alb.LabelDefinition.ShownLabel)
            {
                case ShownLabelType.None:
                    gisLay.GetGisLayerVector().Params.Labels.Field = string.Empty;
                    gisLay.GetGisLayerVector().Params.Labels.Visible = false;
                    break;
                case ShownLabelType.Code:
                    gisLay.GetGisLayerVector().Params.Labels.Field = "CODE";
                    gisLay.GetGisLayerVector().Params.Labels.Visible = true;
                    break;
                case ShownLabelType.Name:
                    gisLay.GetGisLayerVector().Params.Labels.Field = "NAME";
                    gisLay.GetGisLayerVector().Params.Labels.Visible = true;
                    break;
            }

            // None skips the styling, so previously mapped label settings remain on the layer.
            if (alb.LabelDefinition.ShownLabel == ShownLabelType.None)
            {
                return;
            }

            LayerPaintersCommonHelper.MapLabelsInfo(gisLay.GetGisLayerVector().Params.Labels, alb.LabelDefinition, "1");
            // Cleared after the helper runs, so any Value the helper set is discarded.
            gisLay.GetGisLayerVector().Params.Labels.Value = string.Empty;
        }
        #endregion Methods
    }
}
