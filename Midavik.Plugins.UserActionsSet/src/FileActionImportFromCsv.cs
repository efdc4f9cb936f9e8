/*
 * A user action that asks for an Excel or CSV file, loads it into an ImportCsvWizard built over
 * the owning form's data set manager, and shows the wizard modally. The selection layer is cleared
 * first, even when the form turns out not to be an IBoDataSetManagerOwner and the action stops. A
 * wizard closed with OK marks the project data as modified.
 */
using System;
using System.IO;
using System.Windows.Forms;

using Midavik.Framework.BusinessObjects.Actions;
using Midavik.Framework.LangTransRes;
using Midavik.Framework.BusinessObjects.Interfaces;

using PribeTia.Framework.LayerDataLib;

namespace Midavik.Plugins.UserActionsSet
{
    /// <summary>
    /// Imports unit values (xlsx, xls or csv) through the ImportCsvWizard.
    /// </summary>
    [UserActionInfo(UserActionPageGroupEnum.HierarchyPageGroup, LangTransIds.FileActionImportFromCsvTitle, LangTransIds.FileActionImportFromCsvTooltip)]
    public class FileActionImportFromCsv : UserAction
    {
        public override void Execute(Form frm)
        {
            AllLayersManager.Instance.ClearSelectionLayer();

            IBoDataSetManagerOwner boDataSetManager = frm as IBoDataSetManagerOwner;
            if (boDataSetManager == null)
            {
                return;
            }
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.SupportMultiDottedExtensions = true;
                dlg.ValidateNames = true;
                dlg.Filter = "Microsoft Excel files (*.xlsx)|*.xlsx|Microsoft Excel files (*.xls)|*.xls|Text files (*.csv)|*.csv";
                // The comma is the only separator passed to LoadFile; it is not taken from the
                // culture or from the file.
                String separatorRu = ",";
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // The wizard is disposed when this block ends, whatever its dialog result.
                    using (Wizard.ImportCsvWizard frmImport = new Wizard.ImportCsvWizard(boDataSetManager.GetBoDataSetManager()))
                    {
                        // The extension alone chooses the loader; every other extension is read
                        // as comma-separated text, all of it before the wizard is shown.
                        string extension = Path.GetExtension(dlg.FileName).ToLower();
                        // ToLower makes the match case-insensitive; for example, Data.XLSX gives
                        // .xlsx and goes to LoadXslx.
                        if (".xlsx" == extension)
                        {
                            frmImport.LoadXslx(dlg.FileName);
                        }
                        else if (".xls" == extension)
                        {
                            frmImport.LoadXls(dlg.FileName);
                        }
                        else
                        {
                            // Disposing the StreamReader also closes the stream that the dialog
                            // opened.
                            using (StreamReader sr = new StreamReader(dlg.OpenFile()))
                            {
                                frmImport.LoadFile(separatorRu, sr);
                            }
                        }
                        // The values are taken over only when the wizard is confirmed with OK.
                        if (frmImport.ShowDialog(frm) == DialogResult.OK)
                        {
                            boDataSetManager.GetBoDataSetManager().BoData.IsModified = true;
                        }
                    }
                }
            }
        }
    }
}
