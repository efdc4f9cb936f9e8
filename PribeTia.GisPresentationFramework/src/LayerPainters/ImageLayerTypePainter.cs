using System.Diagnostics.CodeAnalysis;
using PribeTia.Framework.GisGraphicsInterfaces.Gis;
using PribeTia.Framework.GisGraphicsLib.Gis;
using PribeTia.Framework.LayerDataLib.XsdImpl;

namespace PribeTia.GisPresentationFramework.LayerPainters
{
    /// <summary>
    /// ImageLayerTypePainter is the painter responsible for painting Image type layers.
    /// </summary>
    internal class ImageLayerTypePainter : BaseLayerPainter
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
            var imageLayerType = alb as ImageLayerType;
            // Definitions that are not image layers are ignored.
            if (imageLayerType == null)
            {
                return;
            }
            
            try
            {
                gisLayer = GisViewFactory.Instance.Viewer.GetLayer(imageLayerType.LayerKey);
                // An existing layer is reused, so the raster is loaded from ImagePath only the
                // first time the key is seen.
                if (gisLayer == null)
                {
                    gisLayer = GisViewFactory.Instance.Viewer.CreateTIFFLayer(
                        imageLayerType.LayerKey, imageLayerType.Caption, imageLayerType.ImagePath, imageLayerType.ZIndex);                        
                }
            }
            catch
            {
                // Failure to find or create the raster leaves the map unchanged instead of
                // propagating the error.
                return;
            }

            // Visibility and z-order are re-applied on every refresh because an existing layer may
            // have been created with older settings.
            gisLayer.Visible = imageLayerType.Visible;
            gisLayer.SetZIndex(imageLayerType.ZIndex);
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
