/*
 * User action that clears the selection layer, then launches the import dialog through the shared
 * DataMediator. The dialog opens only if a project database is initialized and the import GUI
 * module is registered.
 */
using Midavik.Framework.BusinessObjects;
using Midavik.Framework.BusinessObjects.Actions;
using Midavik.Framework.LangTransRes;
using System;
using System.Windows.Forms;

namespace Midavik.Plugins.DML.DataMediatorLib
{
    [UserActionInfo(UserActionPageGroupEnum.DataOperationsPageGroup, LangTransIds.DataActionDataImportTitle, LangTransIds.DataActionDataImportTooltip)]
    public class DataActionDataImport : UserAction
    {
        public DataActionDataImport()
            : base()
        {
        }

        public override void Execute(Form frm)
        {
            PribeTia.Framework.LayerDataLib.AllLayersManager.Instance.ClearSelectionLayer();

            try
            {
                DataMediator dataMediator = DataMediator.Instance;
                // frm becomes the owner window of the plugin's import dialog.
                dataMediator.LaunchDataImport(frm);
            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, ex.Source);
            }
        }
    }
}
