using System.Windows.Forms;

using Midavik.Framework.BusinessObjects.Actions;

namespace Midavik.Plugins.UserActionsSet
{
    /// <summary>
    /// Закрытие карты
    /// </summary>
    public class FileActionCloseAction : FileActionSaveAction
    {
        /// <summary>
        /// Закрытие карты
        /// </summary>
        /// <param name="frm"></param>
        public override void Execute(Form frm)
        {
            // Only closes the form; any prompt about unsaved changes has to come from the form's
            // own closing handling.
            frm.Close();
        }
    }
}
