/*
 * When executed with a form, the action searches that form's controls for the geo-series panel and
 * passes the removal on to its RemoveGeopoint. The attribute shows it in the series detail popup
 * and ties it to a selected series detail.
 */
using System.Windows.Forms;
using Midavik.Framework.BusinessObjects.Actions;
using Midavik.Framework.Gui.GuiHelper;
using Midavik.Framework.LangTransRes;

namespace Midavik.Plugins.MapAnalystControl.GeoSeriesGui
{
    /// <summary>
    /// Action that removes the selected geopoint of the geo-series panel, after the user confirms.
    /// </summary>
    [UserActionInfo(UserActionPageGroupEnum.LocationsPageGroup, LangTransIds.MapActionSetViewerRemoveGeopointTitle, LangTransIds.MapActionSetViewerRemoveGeopointTooltip,
        PopupGroup = new[] { UserActionPopupGroupEnum.SeriesDetailPopupGroup }, ActionTag = new[] { UserActionTagEnum.RequireSeriesDetailSelected })]
    public class MapActionSetViewerRemoveGeopoint : UserAction
    {
        public override void Execute(Form frm)
        {
            var geoSeriesGui = MidavikControlHelper.FindControlOfType(typeof(GeoSeriesGuiControl), frm) as GeoSeriesGuiControl;
            // If the form holds no geo-series panel, nothing happens.
            if (geoSeriesGui != null)
                geoSeriesGui.RemoveGeopoint();
        }
    }
}
