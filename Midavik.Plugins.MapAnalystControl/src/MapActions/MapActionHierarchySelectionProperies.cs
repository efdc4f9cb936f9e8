/*
 * Shows the hierarchy-selection properties dialog centred on the calling form. When the dialog is
 * closed with OK, its ReassignUnits value is copied to the shared AllLayersManager. Cancelling
 * leaves the manager unchanged.
 */
using System.Windows.Forms;
using PribeTia.Framework.LayerDataLib;
using Midavik.Framework.BusinessObjects.Actions;
using Midavik.Framework.LangTransRes;


namespace Midavik.Plugins.MapAnalystControl.MapActions
{
    [UserActionInfo(UserActionPageGroupEnum.TerriroriesPageGroup, LangTransIds.MapActionHierarchySelectionProperiesTitle, LangTransIds.MapActionHierarchySelectionProperiesTooltip)]
    public class MapActionHierarchySelectionProperies : UserAction
    {
        #region OverrideMethods

        /// <summary>
        /// Executes the specified frm.
        /// </summary>
        /// <param name="frm">The frm.</param>
        public override void Execute(Form frm)
        {

            using (var PropForm = new HierarchySelectionProperiesForm())
            {
                PropForm.StartPosition = FormStartPosition.CenterParent;
                if (PropForm.ShowDialog(frm) != DialogResult.OK)
                {
                    return;
                }

                // The setter is called only when the value actually differs. Confirming the dialog
                // without changing the option therefore leaves the manager's property untouched.
                if (PropForm.ReassignUnits != AllLayersManager.Instance.ReassignUnits )
                    AllLayersManager.Instance.ReassignUnits = PropForm.ReassignUnits;

              

            }
        }

        #endregion override Methods
    }
}
