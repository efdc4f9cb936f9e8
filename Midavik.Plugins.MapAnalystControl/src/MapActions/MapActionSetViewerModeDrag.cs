/*
 * Switches the map to dragging by setting the AnalystControl's ShapeSelectionMode to DRAG. Unlike
 * most mode actions here, it neither clears the selection layer nor changes the viewer's own Mode.
 * It appears both in the View Map page group and in the map popup.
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
    [UserActionInfo(UserActionPageGroupEnum.ViewMapPageGroup, LangTransIds.MapActionSetViewerModeDragTitle, LangTransIds.MapActionSetViewerModeDragTooltip, GroupIndex = 1, SelectionMode = new[] { ShapeSelectionModeEnum.DRAG }, PopupGroup = new[] { UserActionPopupGroupEnum.MapPopupGroup })]
    public class MapActionSetViewerModeDrag : UserAction
    {
        #region  Constructor

        public MapActionSetViewerModeDrag() 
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
            

            // The form must contain an AnalystControl. Otherwise the cast yields null and the
            // assignment throws.
            var analystControl = MidavikControlHelper.FindControlOfType(typeof(AnalystControl), frm) as AnalystControl;
            analystControl.ShapeSelectionMode = ShapeSelectionModeEnum.DRAG;
        }

        #endregion override Methods
    }
}
