/*
 * Popup menu groups a user action can be placed in, or None.
 */
namespace Midavik.Framework.BusinessObjects.Actions
{
    public enum UserActionPopupGroupEnum
    {
        None,
        SeriesPopupGroup,
        SeriesDetailPopupGroup,
        MapPopupGroup,
        LayersPopupGroup,
    }
}
