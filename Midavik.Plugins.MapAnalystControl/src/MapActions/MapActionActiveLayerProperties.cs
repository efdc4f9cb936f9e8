/*
 * Opens a modal properties dialog for one analyst layer and writes the edited settings back to
 * that layer. Execute clears the selection layer, then needs the form to be an
 * IBoDataSetManagerOwner and to contain a GeoSeriesGuiControl; if either is missing, or there is
 * no active layer, it returns without showing anything. The target is the layer manager's active
 * layer, replaced by the geo-series control's selected layer while that control is visible. The
 * dialog is filled from a clone of the target, so cancelling leaves the real layer untouched. Only
 * on OK are the dialog's values copied onto the original.
 */
using System.Windows.Forms;
using PribeTia.Framework.LayerDataLib;
using PribeTia.Framework.LayerDataLib.XsdImpl;
using Midavik.Framework.BusinessObjects.Actions;
using Midavik.Framework.BusinessObjects.Helpers;
using Midavik.Framework.BusinessObjects.Interfaces;
using Midavik.Framework.Gui.GuiHelper;
using Midavik.Plugins.MapAnalystControl.GeoSeriesGui;
using Midavik.Framework.LangTransRes;


namespace Midavik.Plugins.MapAnalystControl.MapActions
{
    [UserActionInfo(UserActionPageGroupEnum.LayersPropertiesPageGroup, LangTransIds.MapActionActiveLayerPropertiesTitle, LangTransIds.MapActionActiveLayerPropertiesTooltip, LoadSmallImage = true, PopupGroup = new[] { UserActionPopupGroupEnum.LayersPopupGroup })]
    public class MapActionActiveLayerProperties : UserAction
    {
        #region OverrideMethods

        /// <summary>
        /// Executes the specified frm.
        /// </summary>
        /// <param name="frm">The frm.</param>
        public override void Execute(Form frm)
        {
            base.Execute(frm);

            AllLayersManager.Instance.ClearSelectionLayer();

            var frmAsBoControl = frm as IBoDataSetManagerOwner;
            if (frmAsBoControl == null)
            {
                return;
            }

            var geoSeriesGuiControl = MidavikControlHelper.FindControlOfType(typeof(GeoSeriesGuiControl), frm) as GeoSeriesGuiControl;
            if (geoSeriesGuiControl == null)
            {
                return;
            }
            AnalystLayerBase activeLayer = ((IAllLayerManager)AllLayersManager.Instance).ActiveLayer;

            if (activeLayer == null)
            {
                return;
            }

            // While the geo-series panel is visible, its selection takes precedence over the
            // active layer. If nothing is selected there, the action ends even though an active
            // layer exists.
            if (geoSeriesGuiControl.Visible)
            {
                if (geoSeriesGuiControl.SelectedGeoSerieLayer == null)
                {
                    return;
                }

                activeLayer = geoSeriesGuiControl.SelectedGeoSerieLayer;
            }

            using (var PropForm = new LayerPropertiesForm())
            {
                // The dialog works on this deep copy, so edits made before a cancel never reach
                // the layer in use.
                var activeLayerForInit = (AnalystLayerBase)DynamicTypeCloneMaker.Clone(activeLayer);


                PropForm.InititializeByAnalystLayerBase(frmAsBoControl.GetBoDataSetManager(), activeLayerForInit);

                if (PropForm.ShowDialog(frm) != DialogResult.OK)
                {
                    return;
                }

               
               // Writes into the original layer chosen above, not the clone, so the accepted edits
               // land on the object the rest of the program refers to.
               PropForm.UpdateAnalystLayerBase(activeLayer );

   


            }
        }

        #endregion override Methods
    }
}
