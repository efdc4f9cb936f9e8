/*
 * Blanks the pivot grid's data-headers customization text by returning an empty string for that
 * one id; every other id gets the base localizer's text.
 */
using DevExpress.XtraPivotGrid.Localization;

namespace Midavik.Plugins.OLAP
{
    public class CustomLocalizer : PivotGridLocalizer
    {
        public override string GetLocalizedString(PivotGridStringId id)
        {
            if (id == PivotGridStringId.DataHeadersCustomization)
            {
                return string.Empty;
            }
            return base.GetLocalizedString(id);
        }
    }
}
