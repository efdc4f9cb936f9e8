/*
 * Redraws the selection layer so that it holds a copy of the selected unit's shape. Refresh clears
 * the layer and looks up the unit in the source layer. It copies the shape with yellow and red
 * colours, then decides whether the view must move: a zoom was already requested, or the shape is
 * not fully inside the visible extent. If so, it zooms in when the view is far out and centres on
 * the shape. It then resets the request flag and flashes the copy. In every case except a failed
 * layer lookup, the layer ends up visible with its z-index and caption set.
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
    /// SelectionLayerTypePainter is the painter responsible for painting Selection type layers.
    /// </summary>
    internal class SelectionLayerTypePainter : BaseLayerPainter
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
            // If the viewer throws while looking up the layer, the whole refresh is skipped.
            try
            {
                gisLayer = GisViewFactory.Instance.Viewer.GetLayer(alb.LayerKey);
            }
            catch
            {
                return;
            }

            // The layer is cleared on every refresh, so at most one selection shape is present. If
            // the checks below fail, the layer is left empty but is still made visible.
            gisLayer.Clear();

            var selectionLayerType = alb as SelectionLayerType;
            // A selection needs a source layer key and a specified UnitId; otherwise only the
            // clearing and the final property updates happen.
            if (selectionLayerType != null 
                && !string.IsNullOrEmpty(selectionLayerType.SourceLayerKey) 
                && selectionLayerType.UnitIdSpecified)
            {
                var sourceLayer = GisViewFactory.Instance.Viewer.GetLayer(selectionLayerType.SourceLayerKey) as GisLayer;
                var sourceShape = sourceLayer != null ? sourceLayer.GetShape(selectionLayerType.UnitId) : null;

                if (sourceShape != null)
                {
                    var sourceShape1 = sourceShape as GisShape;
                    var dstLayer = gisLayer as GisLayer;
                    if (sourceShape1 != null && dstLayer != null)
                    {
                        var targerShape = sourceShape1.CopyShapeToLayer(dstLayer, sourceShape1,
                            System.Drawing.Color.Yellow, System.Drawing.Color.Red);

                        // Get total extent
                        TGIS_Shape sourceTgisShape = targerShape.GetTatukShape();
                        TGIS_LayerVector targetTgisLayer = dstLayer.GetGisLayerVector();

                        if (sourceTgisShape != null && targetTgisLayer != null)
                        {
                            using (new LayerPropertyChangedAutoLock())
                            {
                                // SetZoom stays true once set. It is also raised when the shape's
                                // projected extent is not contained in the viewer's visible
                                // extent.
                                selectionLayerType.SetZoom = selectionLayerType.SetZoom || !TGIS_Utils.GisContainExtent(targetTgisLayer.Viewer.VisibleExtent, sourceTgisShape.ProjectedExtent);
                            }
                        }

                        // Change Zoom on FullMap Extent
                        if (targetTgisLayer != null && selectionLayerType.SetZoom)
                        {
                            // mozz is the current zoom relative to the full-extent zoom. For
                            // example, at 2 times full extent, mozz is 2, so the zoom becomes 3
                            // times full extent. At 6 times or more, the zoom is kept and the view
                            // is only recentred. A ratio between 3 and 6 is lowered to 3.
                            var mozz = targetTgisLayer.Viewer.Zoom/targetTgisLayer.Viewer.FullExtentZoom();
                            if (mozz<6d)
                            {
                                targetTgisLayer.Viewer.Zoom = targetTgisLayer.Viewer.FullExtentZoom() * 3;
                                   
                            }
                          
                            targetTgisLayer.Viewer.Center = sourceShape1.GetTatukShape().Centroid();
                            using (new LayerPropertyChangedAutoLock())
                            {
                                // Resetting the flag means the next refresh moves the view only if
                                // the shape has left the visible extent again.
                                selectionLayerType.SetZoom = false;
                            }

                        }

                        // Flash target Layer
                        targerShape.GetTatukShape().Flash();
                    }
                }
            }

            // These run even when no shape was copied, so the layer is always shown after a
            // successful lookup.
            gisLayer.SetZIndex(alb.ZIndex);
            gisLayer.Caption = alb.Caption;
            gisLayer.Visible = true;
        }

        /// <summary>
        /// Refreshes the child.
        /// </summary>
        /// <param name="zoom">The zoom.</param>
        /// <param name="alb">The alb.</param>
        /// <param name="gisLayer">The gis layer.</param>
        protected override void RefreshChild(double zoom, AnalystLayerBase alb, IGisLayer gisLayer)
        {
        }
        #endregion Methods
    }
}
