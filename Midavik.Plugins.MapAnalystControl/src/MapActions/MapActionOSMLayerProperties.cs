/*
 * Provides the OpenStreetMap counterparts of the Google raster actions, plus a removal action, all
 * working on the single layer keyed "__rasterLayer" held by the AllLayersManager singleton. The
 * properties action edits only the auto-refresh flag. It triggers the refresh action when that
 * flag is switched on and a raster layer exists. The refresh action derives a WGS 84 extent of the
 * current view and passes it, with a zoom level, to the downloader dialog. On success it swaps in
 * a layer pointing at osm.tif in the project's template temp folder. The removal action asks for
 * confirmation, drops the layer and deletes the image files of both providers.
 */
using System.Windows.Forms;
using Midavik.Plugins.MapAnalystControl.BatchMapDownloader;
using Midavik.Plugins.MapAnalystControl.BatchMapDownloader.OSM;
using Midavik.Framework.Common.Base;
using Midavik.Framework.BusinessObjects.Helpers;
using Midavik.Framework.Gui.GuiHelper;
using Midavik.Framework.BusinessObjects.Interfaces;
using Midavik.Framework.Common.Interfaces;
using PribeTia.Framework.LayerDataLib.XsdImpl;
using PribeTia.Framework.LayerDataLib;
using Midavik.Framework.BusinessObjects.Actions;
using TatukGIS.NDK;
using TatukGIS.NDK.WinForms;
using System.IO;
using DevExpress.XtraEditors;
using Midavik.Plugins.MapControl;
using Midavik.Framework.LangTransRes;
using Midavik.Plugins.MapAnalystControl.ThematicMapCtrls;

namespace Midavik.Plugins.MapAnalystControl.MapActions
{
    [UserActionInfo(UserActionPageGroupEnum.LayersImageLayerPageGroup, LangTransIds.MapActionOSMLayerPropertiesTitle, LangTransIds.MapActionOSMLayerPropertiesTooltip, ActionTag = new[] { UserActionTagEnum.OSMLayer })]
    public class MapActionOSMLayerProperties : UserAction
    {
        public MapActionOSMLayerProperties()
        {
            
        }

        // Cancelling the dialog returns before any setting changes.
        public override void Execute(Form frm)
        {
            AllLayersManager.Instance.ClearSelectionLayer();

            using(OSMMapPropertiesForm dlg=new OSMMapPropertiesForm())
            {
                dlg.StartPosition=FormStartPosition.CenterParent;
                var dlgResult=dlg.ShowDialog(frm);
                if(dlgResult!=DialogResult.OK)
                    return;

                // Nothing happens unless the auto-refresh value actually changed; switching it off
                // only stores false and downloads nothing.
                if (dlg.AutorefreshMap != AllLayersManager.Instance.AutoRefreshRasterMap)
                {
                    AllLayersManager.Instance.AutoRefreshRasterMap = dlg.AutorefreshMap;
                    MapActionRefreshOSMLayer refreshLayerAction = new MapActionRefreshOSMLayer();
                    // The refresh runs only when the flag is now true and a raster layer is
                    // already loaded, so enabling it on a map without one just saves the setting.
                    if (AllLayersManager.Instance.AutoRefreshRasterMap==true)
                    {
                        IAllLayerManager layerManager = AllLayersManager.Instance;
                        if (layerManager.ContainsLayer("__rasterLayer"))
                        {
                            refreshLayerAction.Execute(frm);
                        }
                    }
                }

            }

        }
    }




    /// <summary>
    /// Besides the image-layer page, this action is also placed in the map popup group and is
    /// tagged as requiring a raster layer.
    /// </summary>
    [UserActionInfo(UserActionPageGroupEnum.LayersImageLayerPageGroup, LangTransIds.MapActionRefreshOSMLayerTitle, LangTransIds.MapActionRefreshOSMLayerTooltip, ActionTag = new[] { UserActionTagEnum.RequireRasterLayer, UserActionTagEnum.OSMLayer }, PopupGroup = new[] { UserActionPopupGroupEnum.MapPopupGroup })]
    public class MapActionRefreshOSMLayer : UserAction
    {

        public MapActionRefreshOSMLayer()
        {

        }

        // Follows the extent logic of the Google refresh, but it does not clamp latitudes, sets no
        // API key, and saves the result as osm.tif.
        public override void Execute(Form frm)
        {

            AllLayersManager.Instance.ClearSelectionLayer();

            // With no viewer control inside frm there is nothing to measure, so the action ends
            // silently.
            TGIS_ViewerWnd map = MidavikControlHelper.FindControlOfType(typeof(TGIS_ViewerWnd), frm) as TGIS_ViewerWnd;
            if (map == null)
                return;


            TGIS_CSCoordinateSystem wgsCoordSys = TGIS_CSFactory.ByEPSG(4326);

            MapProjection csDef = new MapProjection(ApplicationState.Instance.CurrentWorkingProjectInfo.MapCoordinatesConverionCode);
            TGIS_Extent ext;
            // Uses the active analyst layer's extent limited to the visible extent, or the visible
            // extent itself when no such layer is loaded.
            TGIS_LayerAbstract analystHelperActiveLayer = map.Get(MapCommonControl.ActiveLayerName);
            
            TGIS_Extent tmpExt;
            // An EPSG code builds the source system with ByEPSG, otherwise the WKT text is parsed
            // with ByWKT; either way the extent is reprojected into WGS 84 (EPSG 4326).
            if ( csDef.IsEPSG)
            {
                if (analystHelperActiveLayer != null)
                    tmpExt = analystHelperActiveLayer.Extent; 
                else                
                    tmpExt = map.VisibleExtent;

                ext = wgsCoordSys.ExtentFromCS
                (TGIS_CSFactory.ByEPSG(csDef.EPSG),
                 TGIS_Utils.GisCommonExtent(tmpExt, map.VisibleExtent));
            }
            else
            {
                if (analystHelperActiveLayer != null)
                    tmpExt = analystHelperActiveLayer.Extent;
                else
                    tmpExt = map.VisibleExtent;

                ext = wgsCoordSys.ExtentFromCS
                           (TGIS_CSFactory.ByWKT(csDef.WKT),
                            TGIS_Utils.GisCommonExtent(tmpExt, map.VisibleExtent));
            }

            OSMMapsDownloadBatchInputRecord input = new OSMMapsDownloadBatchInputRecord();
            input.SetTaskName("osm");
            input.SetLatLongRight(ext.XMax);
            input.SetLatLongLeft(ext.XMin);
            input.SetLatLongTop(ext.YMax);
            input.SetLatLongBottom(ext.YMin);
            // Zoom depends only on the longitude span and the viewer's pixel width; the latitude
            // bounds and the height play no part here.
            input.SetZoom(OSMMapsDownloadBatchZoomHelper.OptimalZoomLevel(ext.XMin, ext.XMax,map.ClientWidth));

            // The folder path is passed with a trailing backslash; the using block disposes the
            // downloader on both the OK and the cancel path.
            using (OSMMapDownloader osmDownloader = new OSMMapDownloader(ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpFolder + @"\"
               , input))
            {

                var dlgStat = osmDownloader.ShowDialog(frm);

                if (dlgStat != DialogResult.OK)
                    return;

                // The layer goes in visible at ZIndex 0, with the same localized raster caption
                // the Google layer uses.
                ImageLayerType osmLayer = new ImageLayerType();
                osmLayer.LayerKey = "__rasterLayer";
                osmLayer.Caption = LangTransManager.GetLangTrans(LangTransIds.RasterMap_LayerCaption);
                osmLayer.Visible = true;
                osmLayer.ZIndex = 0;
                osmLayer.ImagePath = Path.Combine(ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpFolder, "osm.tif");

                // Remove-then-add replaces whatever raster layer was there, Google or OSM, since
                // both use this key.
                AllLayersManager.Instance.RemoveLayer("__rasterLayer");
                AllLayersManager.Instance.AddLayer(osmLayer);
            }
           

        }
    }



    [UserActionInfo(UserActionPageGroupEnum.LayersImageLayerPageGroup, LangTransIds.MapActionRemoveImageLayerTitle, LangTransIds.MapActionRemoveImageLayerTooltip, ActionTag = new[] { UserActionTagEnum.RequireRasterLayer })]
    public class MapActionRemoveImageLayer : UserAction
    {

        public MapActionRemoveImageLayer()
        {

        }

        // Ends quietly when there is no viewer, no layer keyed "__rasterLayer", or that layer is
        // not an ImageLayerType.
        public override void Execute(Form frm)
        {

            AllLayersManager.Instance.ClearSelectionLayer();

            TGIS_ViewerWnd map = MidavikControlHelper.FindControlOfType(typeof(TGIS_ViewerWnd), frm) as TGIS_ViewerWnd;
            if (map == null)
                return;

            AnalystLayerBase imageAnalystLayer = ((IAllLayerManager)AllLayersManager.Instance).GetLayer("__rasterLayer");
            if (imageAnalystLayer == null)
                return;

            ImageLayerType currentImageLayer = imageAnalystLayer as ImageLayerType;
            if (currentImageLayer != null)
            {
                // The localized question receives the layer caption through string.Format; any
                // answer other than Yes cancels before anything is removed.
                string questStr = string.Format(LangTransManager.GetLangTrans(LangTransIds.Warnings_RemoveLayerQuestion), imageAnalystLayer.Caption);
                if (XtraMessageBox.Show(map, questStr, LangTransManager.GetLangTrans(LangTransIds.Warnings_Confirmation), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;

                // The layer leaves the manager before its files are deleted from the temp folder.
                AllLayersManager.Instance.RemoveLayer(imageAnalystLayer.LayerKey);

                // Files of both providers are deleted, whichever one produced the current layer:
                // the .tif image, its .tfw world file and its .tif.prj projection file. Each is
                // checked with File.Exists first, so missing ones are skipped.
                if (File.Exists(Path.Combine(ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpFolder, "google.tif")))
                    File.Delete(Path.Combine(ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpFolder, "google.tif"));
                if (File.Exists(Path.Combine(ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpFolder, "google.tfw")))
                    File.Delete(Path.Combine(ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpFolder, "google.tfw"));
                if (File.Exists(Path.Combine(ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpFolder, "google.tif.prj")))
                    File.Delete(Path.Combine(ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpFolder, "google.tif.prj"));
                if (File.Exists(Path.Combine(ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpFolder, "osm.tif")))
                    File.Delete(Path.Combine(ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpFolder, "osm.tif"));
                if (File.Exists(Path.Combine(ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpFolder, "osm.tfw")))
                    File.Delete(Path.Combine(ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpFolder, "osm.tfw"));
                if (File.Exists(Path.Combine(ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpFolder, "osm.tif.prj")))
                    File.Delete(Path.Combine(ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpFolder, "osm.tif.prj"));
            }
        }
    }


}
