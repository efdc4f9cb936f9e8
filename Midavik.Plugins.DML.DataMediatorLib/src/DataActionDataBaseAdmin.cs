/*
 * User action that asks the shared DataMediator to run the database admin module; nothing happens
 * while that module is unregistered, and exceptions are shown in a message box.
 */
using System;
using System.Windows.Forms;
using Midavik.Framework.BusinessObjects;
using Midavik.Framework.BusinessObjects.Actions;
using Midavik.Framework.LangTransRes;

namespace Midavik.Plugins.DML.DataMediatorLib
{
    [UserActionInfo(UserActionPageGroupEnum.DataOperationsPageGroup, LangTransIds.DataActionDataBaseTitle, LangTransIds.DataActionDataBaseTooltip)]
    public class DataActionDataBaseAdmin : UserAction
    {
        public DataActionDataBaseAdmin()
            : base()
        {
        }

        public override void Execute(Form frm)
        {
            // Unlike the import actions, this one leaves the selection layer untouched.
            try
            {
                DataMediator dataMediator = DataMediator.Instance;
                dataMediator.LaunchDatabaseAdmin();
            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, ex.Source);
            }
        }
    }
}
