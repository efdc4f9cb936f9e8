/*
 * Removes one layer from the shared layer manager once the user confirms. The target is the
 * manager's active layer or, while the geo-series panel is visible, that panel's selected layer.
 * The form must implement IBoDataSetManagerOwner and host a TGIS_ViewerWnd and a
 * GeoSeriesGuiControl; if any is missing, or no target layer exists, the action returns silently.
 * After a type check and a Yes/No prompt, the layer is removed by its key, followed by cleanup
 * that depends on its type: a data series or temporary raster files.
 */
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using PribeTia.Framework.DataManagerLib.Common;
using PribeTia.Framework.GisGraphicsInterfaces;
using Midavik.Framework.BusinessObjects;
using PribeTia.Framework.LayerDataLib;
using PribeTia.Framework.LayerDataLib.XsdImpl;
using Midavik.Framework.BusinessObjects.Actions;
using Midavik.Framework.BusinessObjects.Helpers;
using Midavik.Framework.BusinessObjects.Interfaces;
using Midavik.Framework.Gui.GuiHelper;
using Midavik.Framework.LangTransRes;
using Midavik.Plugins.MapAnalystControl.GeoSeriesGui;
using TatukGIS.NDK.WinForms;
using TatukGIS.NDK;

namespace Midavik.Plugins.MapAnalystControl.MapActions
{
    /// <summary>
    /// Action that removes the active layer, or the selected geo-series layer, after the user
    /// confirms.
    /// </summary>
    [UserActionInfo(UserActionPageGroupEnum.LayersManagementPageGroup, LangTransIds.MapActionRemoveActiveLayerTitle, LangTransIds.MapActionRemoveActiveLayerTooltip, LoadSmallImage = true, PopupGroup = new[] { UserActionPopupGroupEnum.LayersPopupGroup })]
    public class MapActionRemoveActiveLayer : UserAction
    {
        #region OverrideMethods

        /// <summary>
        /// Executes the specified frm.
        /// </summary>
        /// <param name="frm">The frm.</param>
        public override void Execute(Form frm)
        {
            // Clearing comes before every check, so the selection is cleared even when the action
            // stops early.
            AllLayersManager.Instance.ClearSelectionLayer();
            IBoDataSetManagerOwner frmAsOwner = frm as IBoDataSetManagerOwner;
            if (frmAsOwner == null)
            {
                return;
            }

            // The viewer is the owner window for both message boxes below.
            var viewer = MidavikControlHelper.FindControlOfType(typeof(TGIS_ViewerWnd), frm) as TGIS_ViewerWnd;

            if (viewer == null)
            {
                return;
            }

            var geoSeriesGuiControl = MidavikControlHelper.FindControlOfType(typeof(GeoSeriesGuiControl), frm) as GeoSeriesGuiControl;
            if (geoSeriesGuiControl == null)
            {
                return;
            }

            // The active layer must exist even when the geo-series panel's layer replaces it,
            // because this null check runs before that substitution.
            AnalystLayerBase activeLayer = ((IAllLayerManager)AllLayersManager.Instance).ActiveLayer;

            if (activeLayer == null)
            {
                return;
            }

            // With the panel visible but no layer selected in it, nothing is removed.
            if (geoSeriesGuiControl.Visible)
            {
                if (geoSeriesGuiControl.SelectedGeoSerieLayer == null)
                {
                    return;
                }

                activeLayer = geoSeriesGuiControl.SelectedGeoSerieLayer;
            }

            // Each cast yields null unless the layer is of that type; the non-null results pick
            // the branch below.
            var thematicMapType = activeLayer as ThematicMapBaseType;
            var geoSerieLayerType = activeLayer as GeoSerieLayerType;
            var imageLayerType = activeLayer as ImageLayerType;

            // Only thematic, geo-series and image layers may be removed; any other type gets a
            // warning.
            if ((thematicMapType == null) && (geoSerieLayerType == null) && (imageLayerType == null))
            {
                // The warning text comes from the language resources, and the action ends after it
                // is shown.
                XtraMessageBox.Show(viewer, LangTransManager.GetLangTrans(LangTransIds.Warnings_InvalidLayedRemove), LangTransManager.GetLangTrans(LangTransIds.Warnings_InvalidOperation), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Removal goes ahead only on an explicit Yes.
            if (XtraMessageBox.Show(viewer, string.Format(LangTransManager.GetLangTrans(LangTransIds.Warnings_RemoveLayerQuestion), activeLayer.Caption), LangTransManager.GetLangTrans(LangTransIds.Warnings_Confirmation), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
            {
                return;
            }
            // The geo-series test comes before the image test, so a layer matching both takes this
            // branch.
            if (geoSerieLayerType != null)
            {
                AllLayersManager.Instance.RemoveLayer(activeLayer.LayerKey);
                // The layer is removed first, then its data series.
                DataManager.Instance.DataSeriesManager.RemoveSerie(geoSerieLayerType.SerieKey, true);
            }
            else if (imageLayerType != null)
            {
                AllLayersManager.Instance.RemoveLayer(activeLayer.LayerKey);
                // For image layers, the google and osm rasters in the template temp folder, with
                // their world and projection files, are also deleted. This happens whichever image
                // layer is removed.
                if (File.Exists(Path.Combine(ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpFolder, "google.tif")))
                {
                    // Each path is built again from the current project's TemplateTmpFolder, and
                    // each existence check skips files that are absent.
                    File.Delete(Path.Combine(ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpFolder, "google.tif"));
                }

                if (File.Exists(Path.Combine(ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpFolder, "google.tfw")))
                {
                    File.Delete(Path.Combine(ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpFolder, "google.tfw"));
                }

                if (File.Exists(Path.Combine(ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpFolder, "google.tif.prj")))
                {
                    File.Delete(Path.Combine(ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpFolder, "google.tif.prj"));
                }
                // The osm files get the same treatment as the google ones: the raster, its .tfw
                // world file and its .prj projection file.
                if (File.Exists(Path.Combine(ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpFolder, "osm.tif")))
                {
                    File.Delete(Path.Combine(ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpFolder, "osm.tif"));
                }

                if (File.Exists(Path.Combine(ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpFolder, "osm.tfw")))
                {
                    File.Delete(Path.Combine(ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpFolder, "osm.tfw"));
                }

                if (File.Exists(Path.Combine(ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpFolder, "osm.tif.prj")))
                {
                    File.Delete(Path.Combine(ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpFolder, "osm.tif.prj"));
                }

            }
            else
            {
                // Thematic map layers reach this branch and are only removed from the manager,
                // with no file or series cleanup.
                AllLayersManager.Instance.RemoveLayer(activeLayer.LayerKey);
            }
        }

        #endregion override Methods
    }
}
