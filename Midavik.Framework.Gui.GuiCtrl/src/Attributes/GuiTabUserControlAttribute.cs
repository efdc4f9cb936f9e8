/*
 * Tags a class with a panel group and an integer order, both set only by the constructor and
 * exposed read-only.
 */
using System;
using Midavik.Framework.Gui.GuiCtrl.Enums;

namespace Midavik.Framework.Gui.GuiCtrl.Attributes
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class GuiTabUserControlAttribute : Attribute
    {
        private GuiPanelGroup _panelGroup;
        private int _order;

        public GuiTabUserControlAttribute(GuiPanelGroup panelGroup, int order)
        {
            _panelGroup = panelGroup;
            _order = order;
        }

        public GuiPanelGroup PanelGroup { get { return _panelGroup; } }
        /// <summary>
        /// Order is stored unchecked, so negative or duplicate values pass through as given.
        /// </summary>
        public int Order { get { return _order; } }

    }
}
