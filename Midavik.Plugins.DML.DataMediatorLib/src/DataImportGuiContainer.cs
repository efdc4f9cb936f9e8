/*
 * Wraps the import dialog plugin. After RegisterModule loads it as IDataImportGui and hands it the
 * mediator, DoImport and AddEmptySeries pass the owner window on to it. Both do nothing while the
 * plugin is unregistered.
 */
using System;
using System.Windows.Forms;


namespace Midavik.Plugins.DML.DataMediatorLib
{
    internal class DataImportGuiContainer : ModuleContainer
    {
        #region MemberVars

        private IDataImportGui _dataImporterGui;

        #endregion MemberVars

        public DataImportGuiContainer(DataMediatorManager dmManager)
            : base(dmManager)
        {
            this._dataImporterGui = null;
        }

        #region DataImport methods

        /// <summary>
        /// The module file is looked up in the application base directory; false means the module
        /// was already registered, or the file or its single implementing type was not found.
        /// </summary>
        public Boolean RegisterModule(string modPath)
        {
            // Register data importer GUI module
            if (!this.Register(modPath, typeof(IDataImportGui)))
                return false;

            // Get the pluggin
            this._dataImporterGui = (IDataImportGui) ModObj;

            // Register data importer GUI module with mediator
            this._dataImporterGui.Register(this.DmManager.DataMediator);

            return true;
        }

        public void DoImport(IWin32Window win32WindowOwner)
        {
            if (this.Registered)
                this._dataImporterGui.DoImport(win32WindowOwner);
        }

        public void AddEmptySeries(IWin32Window win32WindowOwner)
        {
            if (this.Registered)
                this._dataImporterGui.AddEmptySeries(win32WindowOwner);
        }

        #endregion DataImport methods
    }
}
