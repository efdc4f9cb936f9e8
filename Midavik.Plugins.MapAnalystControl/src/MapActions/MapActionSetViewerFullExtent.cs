/*
 * Zooms the map viewer on the form out to its full extent. It then runs
 * MapActionAutoRefreshResterLayer on the same form, so that action follows every use of this one.
 * The action appears in the View Map page group and in the map popup.
 */
using System.Windows.Forms;
using Midavik.Framework.BusinessObjects.Actions;
using Midavik.Framework.BusinessObjects.Interfaces;
using PribeTia.Framework.LayerDataLib;
using Midavik.Framework.Gui.GuiHelper;
using TatukGIS.NDK.WinForms;
using TatukGIS.NDK;
using Midavik.Framework.LangTransRes;


namespace Midavik.Plugins.MapAnalystControl.MapActions
{
    [UserActionInfo(UserActionPageGroupEnum.ViewMapPageGroup, LangTransIds.MapActionSetViewerFullExtentTitle, LangTransIds.MapActionSetViewerFullExtentTooltip, PopupGroup = new[] { UserActionPopupGroupEnum.MapPopupGroup })]
    public class MapActionSetViewerFullExtent : UserAction
    {
        #region  Constructor

        public MapActionSetViewerFullExtent() 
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
            var viewer = MidavikControlHelper.FindControlOfType(typeof(TGIS_ViewerWnd), frm) as TGIS_ViewerWnd;

            // The form must contain a TGIS_ViewerWnd. Otherwise viewer is null and this call
            // throws.
            viewer.FullExtent();

            // The follow-up action is created and executed directly, receiving the same form,
            // after the extent has changed.
            MapActionAutoRefreshResterLayer mapOpt = new MapActionAutoRefreshResterLayer();
            mapOpt.Execute(frm);
        }

        #endregion override Methods
    }
}
