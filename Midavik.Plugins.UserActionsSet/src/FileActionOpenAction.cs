/*
 * Lets the user pick a project file and loads it into the main form's map; LoadFile exposes the
 * same load for a file name that is already known. LoadFile needs the form to be both data-manager
 * owner and main form and to host a TatukGIS viewer control. It runs the load inside a map GUI
 * lock and a progress dialog: it clears all layers, loads the map through the analyst control,
 * records the file as recent and as the save action's SelectedFilePath, and sets the project name.
 * A finally block calls CallMapInitiated, after which layers are synchronized and refreshed and
 * the data is marked unmodified.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using Midavik.Framework.BusinessObjects.Actions;
using Midavik.Framework.LangTransRes;
using Midavik.Framework.BusinessObjects.Helpers;
using Midavik.Framework.BusinessObjects.Interfaces;
using Midavik.Framework.Common.HelpLib;
using Midavik.Framework.Gui.GuiHelper;
using Midavik.Plugins.CommonControls;
using Midavik.Plugins.DesignerStartup;

using TatukGIS.NDK.WinForms;

using PribeTia.Framework.GisGraphicsLib.Gis;
using PribeTia.Framework.LayerDataLib;

namespace Midavik.Plugins.UserActionsSet
{
    /// <summary>
    /// Класс действия для открытия проекта
    /// </summary>
    [UserActionInfo(UserActionPageGroupEnum.Backstage, LangTransIds.FileActionOpenTitle, LangTransIds.FileActionOpenTooltip, Order = 2)]
    public class FileActionOpenAction : UserAction
    {
        #region Класс для сравнения описания связок геообъектов
        /// <summary>
        /// Класс для сравнения описания связок геообъектов
        /// </summary>
        class GeoLayerComparer : IComparer<IGeoLayer>
        {
            #region IComparer<IGeoLayer>
            /// <summary>
            /// Sorts layers by ascending GetIndex. Example: indices 2 and 5 give -3, so x comes
            /// first.
            /// </summary>
            int IComparer<IGeoLayer>.Compare(IGeoLayer x, IGeoLayer y)
            {
                return x.GetIndex() - y.GetIndex();
            }
            #endregion
        }
        #endregion

        /// <summary>
        /// процедура загрузки файла проекта - проверки и пр.
        /// </summary>
        /// <param name="frm"></param>
        /// <param name="fileName"></param>
        public static void LoadFile(Form frm, string fileName)
        {
            // A null or empty name does nothing, so callers may pass a possibly-unset path.
            if (String.IsNullOrEmpty(fileName))
            {
                return;
            }

            //Управтление данными
            IBoDataSetManagerOwner boDataSetManagerOwner = frm as IBoDataSetManagerOwner;
            if (boDataSetManagerOwner == null)
            {
                return;
            }

            //Главная форма
            IMainForm mainForm = frm as IMainForm;
            if (mainForm == null)
            {
                return;
            }

            //MapControl
            TGIS_ViewerWnd tMapCtrl = MidavikControlHelper.FindControlOfType(typeof(TGIS_ViewerWnd), frm) as TGIS_ViewerWnd;
            if (tMapCtrl == null)
            {
                return;
            }

            IMapAnalystGuiControl analystMapCtrl = MidavikControlHelper.FindControlOfType(typeof(IMapAnalystGuiControl), frm) as IMapAnalystGuiControl;

            //Заблокировать Observer
            using (MapGuiAutoLock lck = new MapGuiAutoLock())
            {
                using (OperationInProgress opip = new OperationInProgress())
                {
                    // The work runs while the progress dialog is shown. The repeated
                    // Application.DoEvents calls let pending window messages be processed between
                    // load steps.
                    opip.WorkToDo = (int z) =>
                    {
                        try
                        {
                            Application.DoEvents();

                            //Чтобы переправить на BoDataSetManager
                            GisViewFactory.Instance.Viewer.AssignBoDataSetManager(boDataSetManagerOwner.GetBoDataSetManager());
                            // Used only after the load, to take the project name from the folder
                            // that holds the file. Example: Projects\Demo\Demo.mprp gives the name
                            // "Demo".
                            System.IO.FileInfo finfo = new System.IO.FileInfo(fileName);

                            Application.DoEvents();

                            // The locker wraps the clear and load steps on AllLayersManager; the
                            // using ends it even if loading throws.
                            using (new AllLayerManagerNotificationLocker(AllLayersManager.Instance))
                            {
                                #region Началась загрузка
                                // Existing layers are removed before loading, so layers from the
                                // previous project do not stay mixed into the new map.
                                AllLayersManager.Instance.Clear();

                                Application.DoEvents();

                                // The name stays blank if LoadMap throws, because it is set only
                                // after a successful load.
                                mainForm.SetProjectName("");

                                Application.DoEvents();

                                //Запомнить последний открытый проект
                                WizardData.AppendRecentProject(fileName);

                                Application.DoEvents();

                                //Поменять проект в голвном окне
                                analystMapCtrl.LoadMap(fileName);

                                Application.DoEvents();

                                //Запомнить последний открытый проект
                                WizardData.AppendRecentProject(fileName);

                                Application.DoEvents();

                                mainForm.SetProjectName(finfo.Directory.Name);

                                Application.DoEvents();
                                #endregion
                                #region Загрузка закончилась
                                // After the data manager is told the tree is ready, the path is
                                // stored so that a later plain Save writes back to this file
                                // without asking.
                                boDataSetManagerOwner.GetBoDataSetManager().NotifyGeoTreeInitialized();

                                Application.DoEvents();

                                FileActionSaveAction.SelectedFilePath = fileName;
                                #endregion
                            }
                        }
                        finally
                        {
                            // CallMapInitiated runs even when loading throws. The exception still
                            // propagates, so the layer sync and the IsModified reset below are
                            // skipped in that case.
                            boDataSetManagerOwner.GetBoDataSetManager().CallMapInitiated();
                        }
                        if (analystMapCtrl != null)
                        {
                            Application.DoEvents();
                            GisViewFactory.Instance.Viewer.SynchronizeLayers();

                            Application.DoEvents();
                            GisViewFactory.Instance.Viewer.RefreshAllLayers();
                        }
                        Application.DoEvents();
                        // Cleared last, so changes raised by loading and syncing do not leave the
                        // project marked as modified.
                        boDataSetManagerOwner.GetBoDataSetManager().BoData.IsModified = false;
                    };
                    // Showing the dialog is what runs WorkToDo. The using blocks release the
                    // dialog and the map lock only after the work has finished.
                    opip.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Действие действия открытия
        /// </summary>
        /// <param name="frm"></param>
        public override void Execute(Form frm)
        {
            //Очищение selection-слоя
            AllLayersManager.Instance.ClearSelectionLayer();

            //Управтление данными
            IBoDataSetManagerOwner boDataSetManagerOwner = frm as IBoDataSetManagerOwner;
            if (boDataSetManagerOwner == null)
            {
                return;
            }
            //Главная форма
            IMainForm mainForm = frm as IMainForm;
            if (mainForm == null)
            {
                return;
            }
            #region формирование диалога
            //MapControl
            TGIS_ViewerWnd tMapCtrl = MidavikControlHelper.FindControlOfType(typeof(TGIS_ViewerWnd), frm) as TGIS_ViewerWnd;
            if (tMapCtrl == null)
            {
                return;
            }
            using (OpenFileDialog fileDlg = new OpenFileDialog())
            {
                // Starts in the projects folder and offers only .mprp files by default. LoadFile
                // is called only when the user confirms, so Cancel leaves the current project
                // untouched.
                fileDlg.InitialDirectory = FolderHelper.Instance.GetProjectsFolder();
                fileDlg.Filter = "Project file(*.mprp)|*.mprp|All files|*.*";
                fileDlg.Multiselect = false;
                fileDlg.SupportMultiDottedExtensions = true;

                if (DialogResult.OK == fileDlg.ShowDialog(frm))
                {
                    //Открыли
                    LoadFile(frm, fileDlg.FileName);
                }
            }
            #endregion
        }
    }
}
