/*
 * Extends IBoDataSetConnector with Activate and Deactivate calls and a read-only Title string.
 */
using Midavik.Framework.BusinessObjects.Interfaces;

namespace Midavik.Framework.Gui.GuiCtrl.Interfaces
{
    public interface IGuiControl : IBoDataSetConnector
    {
        void Activate();
        void Deactivate();
        string Title { get; }
    }

}
