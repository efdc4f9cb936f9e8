/*
 * Sets the form's AnalystControl to SELECT_GEOPOINT so that geo points can be picked. Unlike the
 * add-geopoint action, it keeps the current selection layer and leaves the viewer's mode
 * unchanged.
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
    [UserActionInfo(UserActionPageGroupEnum.LocationsPageGroup, LangTransIds.MapActionSetViewerModeSelectGeopointTitle, LangTransIds.MapActionSetViewerModeSelectGeopointTooltip, GroupIndex = 1, SelectionMode = new[] { ShapeSelectionModeEnum.SELECT_GEOPOINT })]
    public class MapActionSetViewerModeSelectGeopoint : UserAction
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
            analystControl.ShapeSelectionMode = ShapeSelectionModeEnum.SELECT_GEOPOINT;
        }

        #endregion override Methods
    }
}
