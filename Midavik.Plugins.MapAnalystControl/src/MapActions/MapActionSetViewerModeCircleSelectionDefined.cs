/*
 * Puts the map into circle selection. Execute clears the selection layer, switches the TGIS viewer
 * to Select mode and sets the AnalystControl's shape selection mode to CIRCLE. The attribute tags
 * the action with CIRCLE and with the design edition mode, and places it in the territories page
 * group.
 */
using System.Windows.Forms;
using Midavik.Framework.BusinessObjects.Actions;
using Midavik.Framework.BusinessObjects.Interfaces;
using Midavik.Framework.Gui.GuiHelper;
using PribeTia.Framework.LayerDataLib;
using TatukGIS.NDK.WinForms;
using TatukGIS.NDK;
using Midavik.Framework.LangTransRes;
using Midavik.Framework.BusinessObjects.Helpers;


namespace Midavik.Plugins.MapAnalystControl.MapActions
{
    [UserActionInfo(UserActionPageGroupEnum.TerriroriesPageGroup, LangTransIds.MapActionSetViewerModeCircleSelectionTitle, LangTransIds.MapActionSetViewerModeCircleSelectionTooltip, GroupIndex = 1, SelectionMode = new[] { ShapeSelectionModeEnum.CIRCLE }, MapEditionMode = MapEditionMode.DesignMode)]
    public class MapActionSetViewerModeCircleSelectionDefined : UserAction
    {
        #region  Constructor

        public MapActionSetViewerModeCircleSelectionDefined() 
        {
              
        }

        #endregion Constructor


        #region OverrideMethods

        /// <summary>
        /// Executes the specified frm.
        /// </summary>
        /// <param name="frm">The frm.</param>
        public override void Execute(Form frm)
        {
            AllLayersManager.Instance.ClearSelectionLayer();

            // Both lookups in this method need their controls on the form. A missing viewer or
            // analyst control yields null and the following assignment throws.
            var viewer = MidavikControlHelper.FindControlOfType(typeof(TGIS_ViewerWnd), frm) as TGIS_ViewerWnd;

            // The viewer is put in Select mode before the analyst control's mode changes. Clicks
            // on the map are then handled as selections while the circle is drawn.
            viewer.Mode = TGIS_ViewerMode.Select;

            var analystControl = MidavikControlHelper.FindControlOfType(typeof(AnalystControl), frm) as AnalystControl;
            analystControl.ShapeSelectionMode = ShapeSelectionModeEnum.CIRCLE;
        }

        #endregion override Methods
    }
}
