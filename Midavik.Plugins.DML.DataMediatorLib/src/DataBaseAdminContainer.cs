/*
 * Holds the database admin plugin. RegisterModule loads it through the base ModuleContainer, casts
 * it to IDatabaseAdmin and hands it the mediator. DoDBAdmin forwards to it only after a successful
 * registration.
 */
using System;

namespace Midavik.Plugins.DML.DataMediatorLib
{
    internal class DatabaseAdminContainer : ModuleContainer
    {
        #region MemberVars

        private IDatabaseAdmin _dataBaseAdmin;

        #endregion MemberVars

        public DatabaseAdminContainer(DataMediatorManager dmManager)
            : base(dmManager)
        {
            this._dataBaseAdmin = null;
        }

        #region DataBaseAdmin methods

        /// <summary>
        /// Returns false if the module is already registered or the plugin can't be found or
        /// created; the plugin's own Register result is ignored.
        /// </summary>
        public Boolean RegisterModule(string modPath)
        {
            // Register Database Admin module
            if (!this.Register(modPath, typeof(IDatabaseAdmin)))
                return false;

            // Get the pluggin
            this._dataBaseAdmin = (IDatabaseAdmin) ModObj;

            // Register database admin module with mediator
            this._dataBaseAdmin.Register(this.DmManager.DataMediator);

            return true;
        }

        public void DoDBAdmin()
        {
            if (this.Registered)
                this._dataBaseAdmin.DoDBAdmin();
        }

        #endregion DataBaseAdmin methods
    }
}
