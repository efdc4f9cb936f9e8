/*
 * Provides two map actions for the image-layer page group. One edits the Google map settings in a
 * dialog. The other downloads a Google raster covering the current map view and installs it as the
 * layer keyed "__rasterLayer". The properties action stores map type, labels and auto-refresh on
 * the AllLayersManager singleton, then runs the refresh action when that layer is already present.
 * The refresh action works out a WGS 84 extent and clamps its latitudes. It lets the downloader
 * dialog fetch the image into the project's template temp folder, then replaces any earlier raster
 * layer with one pointing at google.tif.
 */
using System;
using System.Windows.Forms;
using Midavik.Plugins.MapAnalystControl.BatchMapDownloader;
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
    [UserActionInfo(UserActionPageGroupEnum.LayersImageLayerPageGroup, LangTransIds.MapActionGoogleLayerPropertiesTitle, LangTransIds.MapActionGoogleLayerPropertiesTooltip, ActionTag = new[] { UserActionTagEnum.GoogleLayer })]
    public class MapActionImageLayerProperties : UserAction
    {
        public MapActionImageLayerProperties()
        {
            
        }

        // Clears the selection layer first, then shows the dialog centred on frm; cancelling
        // leaves every stored setting untouched.
        public override void Execute(Form frm)
        {
            AllLayersManager.Instance.ClearSelectionLayer();

            using(GoogleMapsPropertiesForm dlg=new GoogleMapsPropertiesForm())
            {
                dlg.StartPosition=FormStartPosition.CenterParent;
                var dlgResult=dlg.ShowDialog(frm);
                if(dlgResult!=DialogResult.OK)
                    return;

                // All three values are copied back only when at least one differs from the stored
                // one. A refresh then follows whenever the raster layer exists, whatever the new
                // auto-refresh value is.
                if(dlg.GoogleMapType!=AllLayersManager.Instance.GoogleMapType 
                   || dlg.ShowGoogleMapLabels != AllLayersManager.Instance.ShowGoogleMapLabels
                   ||dlg.AutorefreshMap!=AllLayersManager.Instance.AutoRefreshRasterMap)
                {
                    AllLayersManager.Instance.GoogleMapType = dlg.GoogleMapType;
                    AllLayersManager.Instance.ShowGoogleMapLabels = dlg.ShowGoogleMapLabels;
                    AllLayersManager.Instance.AutoRefreshRasterMap = dlg.AutorefreshMap;
                    MapActionRefreshGoogleLayer refreshLayerAction = new MapActionRefreshGoogleLayer();
                    IAllLayerManager layerManager = AllLayersManager.Instance;
                    if (layerManager.ContainsLayer("__rasterLayer"))
                    {
                        refreshLayerAction.Execute(frm);
                    }
                }

            }

        }
    }




    [UserActionInfo(UserActionPageGroupEnum.LayersImageLayerPageGroup, LangTransIds.MapActionRefreshGoogleLayerTitle, LangTransIds.MapActionRefreshGoogleeLayerTooltip, ActionTag = new[] { UserActionTagEnum.GoogleLayer })]
    public class MapActionRefreshGoogleLayer : UserAction
    {

        public MapActionRefreshGoogleLayer()
        {

        }

        // Returns early without downloading when frm holds no TGIS_ViewerWnd, or when the
        // downloader dialog is not confirmed with OK.
        public override void Execute(Form frm)
        {
            AllLayersManager.Instance.ClearSelectionLayer();

            TGIS_ViewerWnd map = MidavikControlHelper.FindControlOfType(typeof(TGIS_ViewerWnd), frm) as TGIS_ViewerWnd;
            if (map == null)
                return;


            // EPSG 4326 is the WGS 84 geographic system, so the extent handed to the downloader is
            // in longitude and latitude degrees.
            TGIS_CSCoordinateSystem wgsCoordSys = TGIS_CSFactory.ByEPSG(4326);

            // The project's conversion code is parsed into either an EPSG number or WKT text, and
            // IsEPSG picks the matching branch below.
            MapProjection csDef = new MapProjection(ApplicationState.Instance.CurrentWorkingProjectInfo.MapCoordinatesConverionCode);
            TGIS_Extent ext;
            // The area to fetch is the active analyst layer's extent cut to the visible extent.
            // With no active layer, the common extent of the visible extent with itself is just
            // the visible extent.
            TGIS_LayerAbstract analystHelperActiveLayer = map.Get(MapCommonControl.ActiveLayerName);
            
            TGIS_Extent tmpExt;
            if ( csDef.IsEPSG)
            {
                if (analystHelperActiveLayer != null)
                    tmpExt = analystHelperActiveLayer.Extent; 
                else                
                    tmpExt = map.VisibleExtent;

                // Reprojects the chosen extent from the project's EPSG-defined system into WGS 84.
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

            // Latitudes are pulled into ±85.1 while keeping their sign. For example, YMax 90
            // becomes 85.1 and YMin -88.3 becomes -85.1, while 60 and -40 pass unchanged.
            if (Math.Abs(ext.YMax) == 90D)
            {
                ext.YMax = Math.Sign(ext.YMax) * 85.1D;
            }

            if (Math.Abs(ext.YMin) == 90D)
            {
                ext.YMin = Math.Sign(ext.YMin) * 85.1D;
            }

            if (Math.Abs(ext.YMax) > 85.1)
            {
                ext.YMax = Math.Sign(ext.YMax) * 85.1D;
            }
            if (Math.Abs(ext.YMin) > 85.1)
            {
                ext.YMin = Math.Sign(ext.YMin) * 85.1D;
            }




            GoogleMapsDownloadBatchInputRecord input = new GoogleMapsDownloadBatchInputRecord();
            input.SetTaskName("google");
            input.SetGoogleKey(ApplicationState.Instance.MapGoogleKey);
            input.SetLatLongRight(ext.XMax);
            input.SetLatLongLeft(ext.XMin);
            input.SetLatLongTop(ext.YMax);
            input.SetLatLongBottom(ext.YMin);
            // The zoom level is chosen from the four clamped bounds together with the viewer's
            // client width and height in pixels.
            input.SetZoom(GoogleMapsDownloadBatchZoomHelper.OptimalGoogleZoomLevel(ext.YMax, ext.YMin, ext.XMax, ext.XMin,map.ClientWidth,map.ClientHeight));

            // The downloader receives the template temp folder with a trailing backslash, plus the
            // input record; the using block disposes it on both the OK and the cancel path.
            using (GoogleMapDownloader googleDownloader = new GoogleMapDownloader(ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpFolder + @"\"
               , input))
            {

                var dlgStat = googleDownloader.ShowDialog(frm);

                if (dlgStat != DialogResult.OK)
                    return;

                // The new layer references google.tif in the same temp folder, is visible, and
                // sits at ZIndex 0.
                ImageLayerType imageLayer = new ImageLayerType();
                imageLayer.LayerKey = "__rasterLayer";
                imageLayer.Caption = LangTransManager.GetLangTrans(LangTransIds.RasterMap_LayerCaption);
                imageLayer.Visible = true;
                imageLayer.ZIndex = 0;
                imageLayer.ImagePath = Path.Combine(ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpFolder, "google.tif");

                // Removing by key before adding keeps at most one layer keyed "__rasterLayer", so
                // a Google image replaces an OSM one and vice versa.
                AllLayersManager.Instance.RemoveLayer("__rasterLayer");
                AllLayersManager.Instance.AddLayer(imageLayer);
            }
           
        }
    }



}
