/*
 * Groups of ribbon pages that a user action can belong to, from hierarchy and map view through
 * layers, diagrams, data operations, locations and backstage, or None.
 */
namespace Midavik.Framework.BusinessObjects.Actions
{
    public enum UserActionPageGroupEnum
    {
        None,
        HierarchyPageGroup,
        ViewMapPageGroup,
        TerriroriesPageGroup,
        LayersManagementPageGroup,
        LayersPropertiesPageGroup,
        LayersImageLayerPageGroup,
        GraphsDiagramsPageGroup,
        DataOperationsPageGroup,
        LocationsPageGroup,
        Backstage,

    }
}
