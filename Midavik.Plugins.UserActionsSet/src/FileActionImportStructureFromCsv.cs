/*
 * Lets the user pick an XLSX, XLS or CSV file and hands its contents to a structure-import wizard
 * built over the form's data-set manager and the map analyst control. The selection layer is
 * cleared first, and the action stops if the form owns no data-set manager or the file dialog is
 * cancelled. The file's extension picks which loader of the wizard runs. The wizard is then shown
 * modally over the form, and only an OK result marks the project data as modified.
 */
using System;
using System.IO;
using System.Windows.Forms;

using TatukGIS.NDK.WinForms;

using Midavik.Framework.BusinessObjects.Actions;
using Midavik.Framework.LangTransRes;
using Midavik.Framework.BusinessObjects.Interfaces;
using Midavik.Framework.Gui.GuiHelper;

using PribeTia.Framework.GisGraphicsLib.Gis;
using PribeTia.Framework.LayerDataLib;

namespace Midavik.Plugins.UserActionsSet
{
    /// <summary>
    /// класс для импорта геообъектов в формате Csv.
    /// </summary>
    [UserActionInfo(UserActionPageGroupEnum.HierarchyPageGroup, LangTransIds.FileActionImportStructureFromCsvTitle, LangTransIds.FileActionImportStructureFromCsvTooltip)]
    public class FileActionImportStructureFromCsv : UserAction
    {
        public override void Execute(Form frm)
        {
            //Очищение selection-слоя
            AllLayersManager.Instance.ClearSelectionLayer();

            //Получение 
            IMapAnalystGuiControl analystMapCtrl = MidavikControlHelper.FindControlOfType(typeof(IMapAnalystGuiControl), frm) as IMapAnalystGuiControl;

            //Управтление данными
            IBoDataSetManagerOwner boDataSetManager = frm as IBoDataSetManagerOwner;
            if (boDataSetManager == null)
            {
                // Unlike the export, there is no check for existing unit groups, so importing into
                // an empty project is allowed.
                return;
            }
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.SupportMultiDottedExtensions = true;
                dlg.ValidateNames = true;
                // There is no "All files" entry, so the dialog lists only these three kinds, with
                // the XLSX entry selected first.
                dlg.Filter = "Microsoft Excel files (*.xlsx)|*.xlsx|Microsoft Excel files (*.xls)|*.xls|Text files (*.csv)|*.csv";
                // The separator is fixed to a comma whatever the system culture, the same as the
                // CSV export writes.
                String separatorRu = ",";
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    #region для чтения в формате XLSX
                    // The extension alone chooses the loader; the file contents are not inspected.
                    if (".xlsx" == System.IO.Path.GetExtension(dlg.FileName).ToLower())
                    {
                        // Each branch builds its own wizard, and the using block disposes it once
                        // its dialog closes.
                        using (ImportStructure.ImportCsvStructureWizard frmImportStruct = new ImportStructure.ImportCsvStructureWizard(boDataSetManager.GetBoDataSetManager(), analystMapCtrl))
                        {
                            frmImportStruct.LoadXslx(dlg.FileName);
                            if (frmImportStruct.ShowDialog(frm) == DialogResult.OK)
                            {
                                // The project is marked modified only when the wizard is confirmed
                                // with OK; cancelling leaves the flag as it was.
                                boDataSetManager.GetBoDataSetManager().BoData.IsModified = true;
                            }
                        }
                        // Returning here keeps the XLS and CSV branches from running for the same
                        // file.
                        return;
                    }
                    #endregion

                    #region для чтения в формате XLS
                    // GetExtension returns only the last extension, lowercased here, so "a.XLSX"
                    // has already left through the branch above and never matches ".xls".
                    if (".xls" == System.IO.Path.GetExtension(dlg.FileName).ToLower())
                    {
                        using (ImportStructure.ImportCsvStructureWizard frmImportStruct = new ImportStructure.ImportCsvStructureWizard(boDataSetManager.GetBoDataSetManager(), analystMapCtrl))
                        {
                            frmImportStruct.LoadXls(dlg.FileName);
                            if (frmImportStruct.ShowDialog(frm) == DialogResult.OK)
                            {
                                boDataSetManager.GetBoDataSetManager().BoData.IsModified = true;
                            }
                        }
                        return;
                    }
                    #endregion

                    // Every other extension is read as comma-separated text through a stream
                    // reader that stays open while the wizard is shown.
                    using (Stream outStream = dlg.OpenFile())
                    {
                        // The reader uses the StreamReader default, UTF-8 unless the file starts
                        // with a byte-order mark for another encoding.
                        using (StreamReader sr = new StreamReader(outStream))
                        {
                            using (ImportStructure.ImportCsvStructureWizard frmImportStruct = new ImportStructure.ImportCsvStructureWizard(boDataSetManager.GetBoDataSetManager(), analystMapCtrl))
                            {
                                // The reader is disposed when the wizard closes, so LoadFile must
                                // read everything it needs before ShowDialog.
                                frmImportStruct.LoadFile(separatorRu, sr);
                                if (frmImportStruct.ShowDialog(frm) == DialogResult.OK)
                                {
                                    boDataSetManager.GetBoDataSetManager().BoData.IsModified = true;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
