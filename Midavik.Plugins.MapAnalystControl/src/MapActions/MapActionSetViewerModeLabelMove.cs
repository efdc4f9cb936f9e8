/*
 * Lets the user move labels on the map. Execute clears the selection layer, sets the
 * AnalystControl's mode to MOVE_LABEL and puts the TGIS viewer in Select mode. The analyst control
 * is set before the viewer, the reverse of the circle, path and rectangle actions.
 */
using System.Windows.Forms;
using Midavik.Framework.BusinessObjects.Actions;
using Midavik.Framework.BusinessObjects.Interfaces;
using Midavik.Framework.Gui.GuiHelper;
using PribeTia.Framework.LayerDataLib;
using TatukGIS.NDK.WinForms;
using TatukGIS.NDK;
using Midavik.Framework.LangTransRes;


namespace Midavik.Plugins.MapAnalystControl.MapActions
{
    [UserActionInfo(UserActionPageGroupEnum.ViewMapPageGroup, LangTransIds.MapActionSetViewerModeLabelMoveTitle, LangTransIds.MapActionSetViewerModeLabelMoveTooltip, GroupIndex = 1, SelectionMode = new[] { ShapeSelectionModeEnum.MOVE_LABEL })]
    public class MapActionSetViewerModeLabelMove : UserAction
    {
        #region Constructor

        public MapActionSetViewerModeLabelMove() 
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

            // Both the analyst control and the viewer must be on the form. A missing one yields
            // null and the assignment after its lookup throws.
            var analystControl = MidavikControlHelper.FindControlOfType(typeof(AnalystControl), frm) as AnalystControl;
            analystControl.ShapeSelectionMode = ShapeSelectionModeEnum.MOVE_LABEL;

            var viewer = MidavikControlHelper.FindControlOfType(typeof(TGIS_ViewerWnd), frm) as TGIS_ViewerWnd;

            viewer.Mode = TGIS_ViewerMode.Select;
        }

        #endregion override Methods
    }
}
