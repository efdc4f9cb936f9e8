/*
 * Lists the panel groups a GuiTabUserControlAttribute can place a class in.
 */
namespace Midavik.Framework.Gui.GuiCtrl.Enums
{
    public enum GuiPanelGroup
    {
        GroupLeft,
        GroupMain
    }
}
