/*
 * Sets the form's AnalystControl to MOVE_GEOPOINT so that geo points can be moved. The selection
 * layer and the viewer's own mode are left as they are.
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
    [UserActionInfo(UserActionPageGroupEnum.LocationsPageGroup, LangTransIds.MapActionSetViewerModeMoveGeopointTitle, LangTransIds.MapActionSetViewerModeMoveGeopointTooltip, GroupIndex = 1, SelectionMode = new[] { ShapeSelectionModeEnum.MOVE_GEOPOINT })]
    public class MapActionSetViewerModeMoveGeopoint : UserAction
    {
        #region OverrideMethods

        /// <summary>
        /// Executes the specified frm.
        /// </summary>
        /// <param name="frm">The frm.</param>
        public override void Execute(Form frm)
        {
            // The form must contain an AnalystControl. Otherwise the cast yields null and the next
            // line throws.
            var analystControl = MidavikControlHelper.FindControlOfType(typeof(AnalystControl), frm) as AnalystControl;
            analystControl.ShapeSelectionMode = ShapeSelectionModeEnum.MOVE_GEOPOINT;
        }

        #endregion override Methods
    }
}
