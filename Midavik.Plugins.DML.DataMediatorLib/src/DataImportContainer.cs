/*
 * Wraps the spreadsheet import plugin: RegisterModule loads it, casts it to IDataImport and passes
 * it the mediator, after which ImportXLSFile forwards the file path to it.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Midavik.Plugins.DML.DataMediatorLib
{
    internal class DataImportContainer : ModuleContainer
    {
        #region MemberVars

        private IDataImport _dataImporter;

        #endregion MemberVars

        public DataImportContainer(DataMediatorManager dmManager)
            : base(dmManager)
        {
            this._dataImporter = null;
        }

        #region DataImport methods

        public Boolean RegisterModule(string modPath)
        {
            // Register data import module
            if (!this.Register(modPath, typeof(IDataImport)))
                return false;

            // Get the pluggin
            this._dataImporter = (IDataImport) ModObj;

            // Register data import module with mediator
            this._dataImporter.Register(this.DmManager.DataMediator);

            return true;
        }

        /// <summary>
        /// There is no Registered check here, so RegisterModule must have succeeded first;
        /// _dataImporter stays null until then.
        /// </summary>
        public List<DataTable> ImportXLSFile(string xlsFile)
        {
            return this._dataImporter.ImportXLSFile(xlsFile);
        }

        #endregion DataImport methods
    }
}
