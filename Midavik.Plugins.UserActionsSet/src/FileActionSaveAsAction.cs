/*
 * Save-as always asks for a target folder through the inherited SaveProjectWithDialog, whatever
 * path SelectedFilePath already holds, and replaces it with the new path. Before that it clears
 * the selection layer and returns silently if the form has no data manager, no geo-unit groups or
 * no TatukGIS viewer control. The dialog method then makes its own main-form and analyst-control
 * checks.
 */
using System.Windows.Forms;

using Midavik.Framework.BusinessObjects.Actions;
using Midavik.Framework.LangTransRes;
using Midavik.Framework.BusinessObjects.Interfaces;
using Midavik.Framework.Gui.GuiHelper;

using PribeTia.Framework.LayerDataLib;

using TatukGIS.NDK.WinForms;

namespace Midavik.Plugins.UserActionsSet
{
    /// <summary>
    /// Класс дейстия для сохранения проекта в файл
    /// </summary>
    [UserActionInfo(UserActionPageGroupEnum.Backstage, LangTransIds.FileActionSaveAsTitle, LangTransIds.FileActionSaveAsTooltip, Order = 4)]
    public class FileActionSaveAsAction : FileActionSaveAction
    {
        /// <summary>
        /// Сохранение проекта в файл
        /// </summary>
        /// <param name="frm"></param>
        public override void Execute(Form frm)
        {
            //Очищение selection-слоя
            AllLayersManager.Instance.ClearSelectionLayer();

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
           
            //MapControl
            TGIS_ViewerWnd tMapCtrl = MidavikControlHelper.FindControlOfType(typeof(TGIS_ViewerWnd), frm) as TGIS_ViewerWnd;
            if (tMapCtrl == null)
            {
                return;
            }

            // Unlike the base Execute, this never reuses the stored path.
            SaveProjectWithDialog(frm);
        }
    }
}
