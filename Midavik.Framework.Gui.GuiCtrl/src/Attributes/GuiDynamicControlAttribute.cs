/*
 * Attaches one GuiDynamicControlIds value to a class, read back through DynamicControlIds;
 * AttributeUsage allows only one per class, and subclasses do not inherit it.
 */
using System;
using Midavik.Framework.Gui.GuiCtrl.Enums;

namespace Midavik.Framework.Gui.GuiCtrl.Attributes
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class GuiDynamicControlAttribute : Attribute
    {
        private GuiDynamicControlIds _guiDynamicControlIds;

        public GuiDynamicControlAttribute(GuiDynamicControlIds guiDynamicControlIds)
        {
            _guiDynamicControlIds = guiDynamicControlIds;
        }

        public GuiDynamicControlIds DynamicControlIds { get { return _guiDynamicControlIds; } }
    }
}
