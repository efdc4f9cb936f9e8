/*
 * Exposes a database administration service that a data mediator registers: registration stores
 * the mediator and builds the admin manager from this instance, then the admin action shows a
 * modal dialog driven by that manager.
 */
using Midavik.Framework.LangTransRes;
using Midavik.Plugins.DML.DataMediatorLib;
using System.Windows.Forms;


namespace Midavik.Plugins.DML.DatabaseAdminLib
{
    public class DatabaseAdmin : IDataMediatorService, IDatabaseAdmin
    {
        private DataMediator _dataMediator;
        public DataMediator DataMediator
        {
            get { return _dataMediator; }
        }

        private DatabaseAdminManager _daManager;

        #region IDataMediatorService Members

        /// <summary>
        /// construct function,
        /// </summary>
        public DatabaseAdmin()
        {
            _daManager = null;
        }

        bool IDataMediatorService.Register(DataMediator dm)
        {
            _dataMediator = dm;

            _daManager = new DatabaseAdminManager(this);
            return true;
        }

        /// <summary>
        /// open DatabaseAdminDlg and implement DatabaseAdmin
        /// </summary>
        public void DoDBAdmin()
        {
            // Register must run first; until then the manager is still null and the dialog is
            // built with null.
            DatabaseAdminDlg dlg = new DatabaseAdminDlg(_daManager);
            dlg.ShowDialog();

            LangTransManager.GetLangTrans(LangTransIds.DataActionDataBaseTitle);
        }

        #endregion
    }
}
