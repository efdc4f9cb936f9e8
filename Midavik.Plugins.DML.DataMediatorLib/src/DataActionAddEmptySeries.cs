/*
 * User action in the data operations page group: it clears the selection layer, then asks the
 * shared DataMediator to open the add-empty-series dialog owned by the given form. The mediator
 * skips this unless a project database is initialized.
 */
using Midavik.Framework.BusinessObjects;
using Midavik.Framework.BusinessObjects.Actions;
using Midavik.Framework.LangTransRes;
using System;
using System.Windows.Forms;

namespace Midavik.Plugins.DML.DataMediatorLib
{
    [UserActionInfo(UserActionPageGroupEnum.DataOperationsPageGroup, LangTransIds.DataActionNewSeriesTitle, LangTransIds.DataActionNewSeriestTooltip)]
    public class DataActionAddEmptySeries : UserAction
    {
        public DataActionAddEmptySeries()
            : base()
        {
        }

        public override void Execute(Form frm)
        {
            // This runs outside the try, so an exception here reaches the caller instead of the
            // message box.
            PribeTia.Framework.LayerDataLib.AllLayersManager.Instance.ClearSelectionLayer();

            try
            {
                DataMediator dataMediator = DataMediator.Instance;
                dataMediator.LaunchAddEmptySeries(frm);
            }
            catch (Exception ex)
            {
                // Any exception from the mediator or plugin is shown with its message and source
                // rather than rethrown.
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, ex.Source);
            }
        }
    }
}
