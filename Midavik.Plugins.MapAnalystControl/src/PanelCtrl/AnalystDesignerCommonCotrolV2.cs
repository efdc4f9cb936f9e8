using System.Windows.Forms;
using Midavik.Framework.BusinessObjects.Access;
using Midavik.Framework.BusinessObjects.Interfaces;

namespace Midavik.Plugins.MapAnalystControl.PanelCtrl
{
    /// <summary>
    /// Base of the panels that show the map. There is one map control for the whole program: each
    /// panel takes it in when it is shown, and the data set manager is passed on to it only once.
    /// </summary>
    public class AnalystDesignerCommonCotrolV2 : DevExpress.XtraEditors.XtraUserControl
    {
        private static AnalystControl analystControl;
        private static BoDataSetManager assignedBoDataSetManager;

        protected void AssignThis()
        {
            if (analystControl == null)
                analystControl = new AnalystControl { Dock = DockStyle.Fill };
            analystControl.AssignNewParent(this);
        }

        protected void AssignBoDataSetManager(BoDataSetManager boDataSetManager)
        {
            AssignThis();
            // The map control subscribes to the manager's events, so it gets each manager once.
            if (object.ReferenceEquals(assignedBoDataSetManager, boDataSetManager))
                return;
            assignedBoDataSetManager = boDataSetManager;
            ((IBoDataSetConnector)analystControl).AssignBoDataSetManager(boDataSetManager);
        }
    }
}
