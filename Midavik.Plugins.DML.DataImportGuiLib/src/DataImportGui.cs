using System.Windows.Forms;
using Midavik.Framework.BusinessObjects.Access;
using Midavik.Framework.BusinessObjects.Interfaces;
using Midavik.Plugins.DML.DataMediatorLib;

namespace Midavik.Plugins.DML.DataImportGuiLib
{
    /// <summary>
    /// The import dialog module DataMediatorManager loads from PribeTia.DML.DataImportGuiLib.dll:
    /// the only type here implementing IDataImportGui.
    /// </summary>
    public class DataImportGui : IDataImportGui
    {
        private DataMediator _dataMediator;

        bool IDataMediatorService.Register(DataMediator dm)
        {
            _dataMediator = dm;
            return true;
        }

        /// <summary>
        /// Runs the wizard, then the import dialog for the kind of import chosen there.
        /// </summary>
        void IDataImportGui.DoImport(IWin32Window win32WindowOwner)
        {
            DataImportGuiWizard wizard = new DataImportGuiWizard();
            using (ImportWizardDlg wizardDlg = new ImportWizardDlg(wizard))
            {
                wizardDlg.ShowDialog(win32WindowOwner);
                if (wizardDlg.Action != DataImportWizardAction.Done)
                    return;
            }

            using (DataImportDlg dlg = new DataImportDlg(CreateManager(win32WindowOwner, wizard)))
                dlg.ShowDialog(win32WindowOwner);
        }

        void IDataImportGui.AddEmptySeries(IWin32Window win32WindowOwner)
        {
            using (AddSeriesDlg dlg = new AddSeriesDlg(CreateManager(win32WindowOwner, new DataImportGuiWizard())))
                dlg.ShowDialog(win32WindowOwner);
        }

        /// <summary>
        /// The levels and the active layer come from the main form's data set; an owner without
        /// one gets an empty data set.
        /// </summary>
        private DataImportGuiManager CreateManager(IWin32Window win32WindowOwner, DataImportGuiWizard wizard)
        {
            IBoDataSetManagerOwner owner = win32WindowOwner as IBoDataSetManagerOwner;
            BoDataSet boDataSet = owner != null ? owner.GetBoDataSetManager().BoData : new BoDataSet();
            return new DataImportGuiManager(_dataMediator, wizard, boDataSet);
        }
    }
}
