using System.Windows.Forms;
using Midavik.Framework.BusinessObjects.Actions;
using Midavik.Framework.BusinessObjects.Interfaces;
using Midavik.Framework.Gui.GuiHelper;
using Midavik.Framework.LangTransRes;


namespace Midavik.Plugins.MapAnalystControl.MapActions
{
    /// <summary>
    /// Action that switches the map to zoom mode.
    /// </summary>
    [UserActionInfo(UserActionPageGroupEnum.ViewMapPageGroup, LangTransIds.MapActionSetViewerModeZoomTitle, LangTransIds.MapActionSetViewerModeZoomTooltip, GroupIndex = 1, SelectionMode = new[] { ShapeSelectionModeEnum.ZOOM })]
    public class MapActionSetViewerModeZoom : UserAction
    {
        public override void Execute(Form frm)
        {
            // The analyst control's setter puts the viewer in its zoom mode.
            var analystControl = MidavikControlHelper.FindControlOfType(typeof(AnalystControl), frm) as AnalystControl;
            analystControl.ShapeSelectionMode = ShapeSelectionModeEnum.ZOOM;
        }
    }
}
