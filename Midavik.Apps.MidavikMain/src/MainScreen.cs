using System.Windows.Forms;
using DevExpress.XtraEditors;
using Midavik.Framework.Gui.GuiCtrl.Enums;
using Midavik.Framework.Gui.GuiHelper;

namespace Midavik.Apps.MidavikMain
{
    /// <summary>
    /// The client area of the main form: the left panels (hierarchy, layers, search, legend,
    /// series) on a fixed-width left side and the main panels (map designer, data table) filling
    /// the rest. It is not an IBoDataSetConnector, so MainApplicationForm.AssignBoDataSetManager
    /// recurses into it and reaches both loaders.
    /// </summary>
    public class MainScreen : XtraUserControl
    {
        public MainScreen()
        {
            // The filling control comes first in Controls, so it is docked after the left side.
            Controls.Add(new TabControlPluginsLoader(GuiPanelGroup.GroupMain) { Dock = DockStyle.Fill });
            Controls.Add(new TabControlPluginsLoader(GuiPanelGroup.GroupLeft) { Dock = DockStyle.Left, Width = 320 });
        }
    }
}
