/*
 * Names the dynamic controls a GuiDynamicControlAttribute can assign to a class.
 */
namespace Midavik.Framework.Gui.GuiCtrl.Enums
{
    public enum GuiDynamicControlIds
    {
        Map,
        HierarchyTree,
        HierarchyGrid,
        HierarchyButtons,
        LayerGrid
    }
}
