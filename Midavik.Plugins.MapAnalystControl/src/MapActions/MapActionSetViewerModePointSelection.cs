/*
 * Executing the action clears the selection layer held by AllLayersManager, then finds the analyst
 * control in the form and sets its selection mode to POINT. The attribute limits it to design
 * mode.
 */
using System.Windows.Forms;
using Midavik.Framework.BusinessObjects.Actions;
using Midavik.Framework.BusinessObjects.Helpers;
using Midavik.Framework.BusinessObjects.Interfaces;
using Midavik.Framework.Gui.GuiHelper;
using Midavik.Framework.LangTransRes;
using PribeTia.Framework.LayerDataLib;


namespace Midavik.Plugins.MapAnalystControl.MapActions
{
    /// <summary>
    /// Action that switches the map to point selection: a click assigns the unit under it.
    /// </summary>
    [UserActionInfo(UserActionPageGroupEnum.TerriroriesPageGroup, LangTransIds.MapActionSetViewerModePointSelectionTitle, LangTransIds.MapActionSetViewerModePointSelectionTooltip, GroupIndex = 1, SelectionMode = new[] { ShapeSelectionModeEnum.POINT }, MapEditionMode = MapEditionMode.DesignMode)]
    public class MapActionSetViewerModePointSelection : UserAction
    {
        public override void Execute(Form frm)
        {
            // Clearing first keeps a selection made in an earlier mode from staying on the map
            // once point selection begins.
            AllLayersManager.Instance.ClearSelectionLayer();

            // The form must hold an AnalystControl, because the result is used without a null
            // check.
            var analystControl = MidavikControlHelper.FindControlOfType(typeof(AnalystControl), frm) as AnalystControl;
            analystControl.ShapeSelectionMode = ShapeSelectionModeEnum.POINT;
        }
    }
}
