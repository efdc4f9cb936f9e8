/*
 * Switches the map to adding geo points. Execute clears the selection layer and sets the
 * ShapeSelectionMode of the form's AnalystControl to ADD_GEOPOINT, the same mode the attribute
 * lists for this action. The viewer's own mode is left as it is.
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
    [UserActionInfo(UserActionPageGroupEnum.LocationsPageGroup, LangTransIds.MapActionSetViewerModeAddGeopointTitle, LangTransIds.MapActionSetViewerModeAddGeopointTooltip, GroupIndex = 1, SelectionMode = new[] { ShapeSelectionModeEnum.ADD_GEOPOINT })]
    public class MapActionSetViewerModeAddGeopoint : UserAction
    {
        #region OverrideMethods

        /// <summary>
        /// Executes the specified frm.
        /// </summary>
        /// <param name="frm">The frm.</param>
        public override void Execute(Form frm)
        {
            AllLayersManager.Instance.ClearSelectionLayer();


            // The form must contain an AnalystControl. Otherwise the cast yields null and the next
            // line throws.
            var analystControl = MidavikControlHelper.FindControlOfType(typeof(AnalystControl), frm) as AnalystControl;
            analystControl.ShapeSelectionMode = ShapeSelectionModeEnum.ADD_GEOPOINT;
        }

        #endregion override Methods
    }
}
