/*
 * Downloads an OpenStreetMap raster for the area the map shows and installs it as the project's
 * raster layer. Execute finds the viewer in the given form, converts the shown area from the
 * project's coordinates to EPSG 4326, and passes that box and a zoom level to a download dialog.
 * On OK the file in the project's temporary folder becomes an image layer with a fixed key.
 */
using System.IO;
using System.Windows.Forms;

using PribeTia.Framework.LayerDataLib;
using PribeTia.Framework.LayerDataLib.XsdImpl;

using Midavik.Framework.BusinessObjects.Actions;
using Midavik.Framework.BusinessObjects.Helpers;
using Midavik.Framework.Common.Base;
using Midavik.Framework.Gui.GuiHelper;
using Midavik.Framework.LangTransRes;

namespace Midavik.Plugins.MapAnalystControl.MapActions
{
	[UserActionInfo(UserActionPageGroupEnum.LayersImageLayerPageGroup, LangTransIds.MapActionAddOSMLayerTitle, LangTransIds.MapActionAddOSMLayerTooltip, ActionTag = new[] { UserActionTagEnum.NotRequireRasterLayer, UserActionTagEnum.OSMLayer })]
	public class MapActionAddOSMLayer : UserAction
	{
		public MapActionAddOSMLayer()
		{
		}

		public override void Execute(Form frm)
		{
		    AllLayersManager.Instance.ClearSelectionLayer();
            var vieverWnd = MidavikControlHelper.FindControlOfType(typeof(TatukGIS.NDK.WinForms.TGIS_ViewerWnd), frm) as TatukGIS.NDK.WinForms.TGIS_ViewerWnd;
            // Without a viewer window nothing else happens, though the selection is already
            // cleared.
            if (vieverWnd == null)
                return;
            var coordCSGis = TatukGIS.NDK.TGIS_CSFactory.ByEPSG(4326);
            var mapCoordProject = new MapProjection(ApplicationState.Instance.CurrentWorkingProjectInfo.MapCoordinatesConverionCode);
            TatukGIS.NDK.TGIS_Extent extent;
       
            // The active layer's extent is used when that layer exists, otherwise the visible
            // extent; either is cut to its common part with the visible extent.
            TatukGIS.NDK.TGIS_LayerAbstract layer = vieverWnd.Get(Midavik.Plugins.MapControl.MapCommonControl.ActiveLayerName);

            TatukGIS.NDK.TGIS_Extent visibleExtent;
            // The branches differ only in how the project system is built: from its EPSG code or
            // from its WKT text.
            if (mapCoordProject.IsEPSG)
            {
                if (layer != null)
                    visibleExtent = layer.Extent;
                else
                    visibleExtent = vieverWnd.VisibleExtent;
                extent = coordCSGis.ExtentFromCS(TatukGIS.NDK.TGIS_CSFactory.ByEPSG(mapCoordProject.EPSG), TatukGIS.NDK.TGIS_Utils.GisCommonExtent(visibleExtent, vieverWnd.VisibleExtent));
            }
            else
            {
                if (layer != null)
                    visibleExtent = layer.Extent;
                else
                    visibleExtent = vieverWnd.VisibleExtent;
                extent = coordCSGis.ExtentFromCS(TatukGIS.NDK.TGIS_CSFactory.ByWKT(mapCoordProject.WKT), TatukGIS.NDK.TGIS_Utils.GisCommonExtent(visibleExtent, vieverWnd.VisibleExtent));
            }
            
            var osm_record = new BatchMapDownloader.OSM.OSMMapsDownloadBatchInputRecord();

            osm_record.SetTaskName("osm");            
            // After conversion X values are longitudes and Y values latitudes, giving the right,
            // left, top and bottom edges.
            osm_record.SetLatLongRight(extent.XMax);
            osm_record.SetLatLongLeft(extent.XMin);
            osm_record.SetLatLongTop(extent.YMax);
            osm_record.SetLatLongBottom(extent.YMin);

            // The zoom level depends on the box's longitude span and the viewer's width in pixels.
            osm_record.SetZoom(BatchMapDownloader.OSM.OSMMapsDownloadBatchZoomHelper.OptimalZoomLevel(extent.XMin, extent.XMax, vieverWnd.ClientWidth));
                     
			using (BatchMapDownloader.OSM.OSMMapDownloader f = new BatchMapDownloader.OSM.OSMMapDownloader(ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpFolder + "\\", osm_record))
			{
				// On cancel no layer changes; the using block disposes the downloader either way.
				if (f.ShowDialog(frm) != DialogResult.OK)
					return;
				var imageLayer = new ImageLayerType();
				imageLayer.LayerKey = "__rasterLayer";
                imageLayer.Caption = LangTransManager.GetLangTrans(LangTransIds.RasterMap_LayerCaption);
				imageLayer.Visible = true;
				imageLayer.ZIndex = 0;
				// The image is read from osm.tif in the folder passed to the downloader.
				imageLayer.ImagePath = Path.Combine(ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpFolder, "osm.tif");
				// A raster layer already there is removed first, so the fixed key never appears twice.
				AllLayersManager.Instance.RemoveLayer("__rasterLayer");
				AllLayersManager.Instance.AddLayer(imageLayer);
			}
		}
	}
}
