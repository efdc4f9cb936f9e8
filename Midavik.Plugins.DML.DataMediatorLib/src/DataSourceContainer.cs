/*
 * Wraps the data source definition plugin: RegisterModule loads it as IDataSource and registers
 * the mediator with it, and DoSourceDef forwards to it only once registration has succeeded.
 */
using System;

namespace Midavik.Plugins.DML.DataMediatorLib
{
    internal class DataSourceContainer : ModuleContainer
    {
        #region MemberVars

        private IDataSource _dataSourcer;

        #endregion MemberVars

        public DataSourceContainer(DataMediatorManager dmManager)
            : base(dmManager)
        {
            this._dataSourcer = null;
        }

        #region DataSource methods

        /// <summary>
        /// Can succeed only once per container; a second call returns false because the base
        /// Register refuses a module that is already registered.
        /// </summary>
        public Boolean RegisterModule(string modPath)
        {
            // Register file source module
            if (!this.Register(modPath, typeof(IDataSource)))
                return false;

            // Get the pluggin
            this._dataSourcer = (IDataSource) ModObj;

            // Register file source module with mediator
            this._dataSourcer.Register(this.DmManager.DataMediator);

            return true;
        }

        public void DoSourceDef()
        {
            if (this.Registered)
                this._dataSourcer.DoSourceDef();
        }

        #endregion DataSource methods
    }
}
