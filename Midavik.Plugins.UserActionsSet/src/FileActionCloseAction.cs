/*
 * Closes the form passed in and does nothing else; although the class derives from the save
 * action, this Execute override replaces the inherited save logic entirely.
 */
using System.Windows.Forms;

using Midavik.Framework.BusinessObjects.Actions;
using Midavik.Framework.LangTransRes;

namespace Midavik.Plugins.UserActionsSet
{
    /// <summary>
    /// Закрытие карты
    /// </summary>
    [UserActionInfo(UserActionPageGroupEnum.Backstage, LangTransIds.FileActionCloseTitle, LangTransIds.FileActionCloseTooltip, Order = 9)]
    public class FileActionCloseAction : FileActionSaveAction
    {
        /// <summary>
        /// Закрытие карты
        /// </summary>
        /// <param name="frm"></param>
        public override void Execute(Form frm)
        {
            frm.Close();
        }
    }
}
