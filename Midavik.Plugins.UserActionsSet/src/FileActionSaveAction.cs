/*
 * Saves the current project through the map analyst control. The save path is kept in static
 * SelectedFilePath, shared by all save actions and set by the open action, so later saves go
 * straight to the same file. Execute saves to the stored path when there is one and otherwise
 * falls back to SaveProjectWithDialog, which asks for a folder and names the project file after
 * it. Both routes require a main form, a data-manager owner, an analyst control and at least one
 * geo-unit group. After saving they add the file to the recent list, set the project name to the
 * file's folder and clear the modified flag.
 */
using System.Windows.Forms;

using PribeTia.Framework.GisGraphicsLib.Gis;
using PribeTia.Framework.LayerDataLib;

using Midavik.Framework.BusinessObjects.Actions;
using Midavik.Framework.LangTransRes;
using Midavik.Framework.BusinessObjects.Interfaces;
using Midavik.Framework.Common.HelpLib;
using Midavik.Framework.Gui.GuiHelper;
using Midavik.Plugins.DesignerStartup;

using TatukGIS.NDK.WinForms;

namespace Midavik.Plugins.UserActionsSet
{
    /// <summary>
    /// Класс дейстия для сохранения проекта в файл
    /// </summary>
    [UserActionInfo(UserActionPageGroupEnum.Backstage, LangTransIds.FileActionSaveTitle, LangTransIds.FileActionSaveTooltip, Order = 3)]
    public class FileActionSaveAction : UserAction
    {
        /// <summary>
        /// Имя проекта
        /// </summary>
        private static string _selectedFilePath = string.Empty;

        /// <summary>
        /// Имя проекта
        /// </summary>
        public static string SelectedFilePath
        {
            get { return _selectedFilePath; }
            // Setting null or an empty string makes the next Execute show the folder dialog, since
            // emptiness is tested with string.IsNullOrEmpty.
            set { _selectedFilePath = value; }
        }

        /// <summary>
        /// Сохранение проекта в файл с диалогом
        /// </summary>
        /// <param name="frm"></param>
        protected void SaveProjectWithDialog(Form frm)
        {
            //Главная форма
            IMainForm mainForm = frm as IMainForm;
            if (mainForm == null)
            {
                return;
            }

            //Получение 
            IMapAnalystGuiControl analystMapCtrl = MidavikControlHelper.FindControlOfType(typeof(IMapAnalystGuiControl), frm) as IMapAnalystGuiControl;
            if (analystMapCtrl == null)
            {
                return;
            }

            //Управтление данными
            IBoDataSetManagerOwner boDataSetManager = frm as IBoDataSetManagerOwner;
            if (boDataSetManager == null)
            {
                return;
            }
            if (boDataSetManager.GetBoDataSetManager().BoData.AllGeoUnitGroups.Count == 0)
            {
                return;
            }
            using (FolderBrowserDialog fileDlg = new FolderBrowserDialog())
            {
                fileDlg.ShowNewFolderButton = true;
                // The user picks a folder, not a file, and may create a new one; browsing starts
                // in the projects folder.
                fileDlg.SelectedPath = FolderHelper.Instance.GetProjectsFolder();
                if (DialogResult.OK == fileDlg.ShowDialog(frm))
                {
                    mainForm.SetProjectName("");
                    System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(fileDlg.SelectedPath);
                    // The file takes the folder's name: choosing folder Demo gives Demo\Demo.mprp.
                    // The path is stored before SaveProject runs, so it stays set even if saving
                    // throws.
                    SelectedFilePath = System.IO.Path.Combine(fileDlg.SelectedPath, di.Name + ".mprp");
                    analystMapCtrl.SaveProject(SelectedFilePath);
                    //Запомнить последний открытый проект
                    WizardData.AppendRecentProject(SelectedFilePath);
                    System.IO.FileInfo fi = new System.IO.FileInfo(SelectedFilePath);
                    // The displayed project name is the folder name, blanked above while the save
                    // runs.
                    mainForm.SetProjectName(fi.Directory.Name);
                    boDataSetManager.GetBoDataSetManager().BoData.IsModified = false;
                }
            }
        }

        /// <summary>
        /// Сохранение проекта в файл
        /// </summary>
        /// <param name="frm"></param>
        public override void Execute(Form frm)
        {
            //Очищение selection-слоя
            AllLayersManager.Instance.ClearSelectionLayer();

            //Главная форма
            IMainForm mainForm = frm as IMainForm;
            if (mainForm == null)
            {
                return;
            }

            //Получение 
            IMapAnalystGuiControl analystMapCtrl = MidavikControlHelper.FindControlOfType(typeof(IMapAnalystGuiControl), frm) as IMapAnalystGuiControl;
            if (analystMapCtrl == null)
            {
                return;
            }

            //Управтление данными
            IBoDataSetManagerOwner boDataSetManager = frm as IBoDataSetManagerOwner;
            if (boDataSetManager == null)
            {
                return;
            }
            if (boDataSetManager.GetBoDataSetManager().BoData.AllGeoUnitGroups.Count == 0)
            {
                return;
            }

            // Without a remembered path, Save behaves like Save As and asks for a folder.
            if (string.IsNullOrEmpty(_selectedFilePath))
            {
                SaveProjectWithDialog(frm);
                return;
            }

            // An existing file at the remembered path is written over with no prompt.
            analystMapCtrl.SaveProject(_selectedFilePath);
            //Запомнить последний открытый проект
            WizardData.AppendRecentProject(_selectedFilePath);
            System.IO.FileInfo fi = new System.IO.FileInfo(_selectedFilePath);
            mainForm.SetProjectName(fi.Directory.Name);
            boDataSetManager.GetBoDataSetManager().BoData.IsModified = false;
            //Запомнить последний открытый проект
            WizardData.AppendRecentProject(_selectedFilePath);
        }
    }
}
