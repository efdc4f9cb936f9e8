/*
 * Puts the map into rectangle selection. Execute clears the selection layer, sets the TGIS viewer
 * to Select mode and sets the AnalystControl's shape selection mode to RECT. The attribute ties
 * the action to RECT and the design edition mode.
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
    [UserActionInfo(UserActionPageGroupEnum.TerriroriesPageGroup, LangTransIds.MapActionSetViewerModeRectSelectionTitle, LangTransIds.MapActionSetViewerModeRectSelectionTooltip, GroupIndex = 1, SelectionMode = new[] { ShapeSelectionModeEnum.RECT }, MapEditionMode = MapEditionMode.DesignMode)]
    public class MapActionSetViewerModeRectSelectionDefined : UserAction
    {
        #region OverrideMethods

        /// <summary>
        /// Executes the specified frm.
        /// </summary>
        /// <param name="frm">The frm.</param>
        public override void Execute(Form frm)
        {
            AllLayersManager.Instance.ClearSelectionLayer();

            // Both lookups need their controls on the form. A missing viewer or analyst control
            // yields null and the assignment after it throws.
            var viewer = MidavikControlHelper.FindControlOfType(typeof(TGIS_ViewerWnd), frm) as TGIS_ViewerWnd;

            viewer.Mode = TGIS_ViewerMode.Select;

            var analystControl = MidavikControlHelper.FindControlOfType(typeof(AnalystControl), frm) as AnalystControl;
            analystControl.ShapeSelectionMode = ShapeSelectionModeEnum.RECT;
        }

        #endregion override Methods
    }
}
