/*
 * Tags a user action can carry: conditions such as needing a raster layer or a selection, or a
 * kind of layer.
 */
namespace Midavik.Framework.BusinessObjects.Actions
{
    public enum UserActionTagEnum
    {
        None,
        RequireRasterLayer,
        NotRequireRasterLayer,
        RequireLayerSelected,
        RequireSeriesDetailSelected,
        RequireHierarchyTag,
        GoogleLayer,
        OSMLayer
    }
}
