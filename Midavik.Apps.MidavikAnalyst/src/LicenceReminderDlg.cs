/*
 * Shows a frameless reminder that the product is unregistered, with texts taken from the language
 * resources. The user can either dismiss it or open the licence manager. Each button ends by
 * setting DialogResult to Cancel, which closes the modal dialog, so the caller cannot tell the two
 * choices apart by its result.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Midavik.Apps.MidavikMain;
using Midavik.Framework.LangTransRes;
using Midavik.Framework.LicenseLib;
using DevExpress.XtraEditors;

namespace Midavik.Apps.MidavikAnalyst
{
    /// <summary>
    /// dialog that reminds the user about the license key
    /// </summary>
    public partial class LicenceReminderDlg : DevExpress.XtraEditors.XtraForm
    {
        public LicenceReminderDlg()
        {
            InitializeComponent();
            // The localized texts replace the designer defaults, so InitializeComponent must run
            // first to create the controls.
            this.btnRegister.Text = LangTransManager.GetLangTrans(LangTransIds.ButtonRegister);
            this.btnRegisterLater.Text = LangTransManager.GetLangTrans(LangTransIds.ButtonRegisterLater);
            lblUnregistered.Text = LangTransManager.GetLangTrans(LangTransIds.LicenceReminderDlg_UnregisteredText);
            lblHelp.Text = LangTransManager.GetLangTrans(LangTransIds.LicenceReminderDlg_HelpText);
        }

        private void btnRegisterLater_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void btnRegister_Click(object sender, EventArgs e)
        {
            // The reminder is hidden, not closed, while the licence manager is shown modally; it
            // is closed afterwards by the DialogResult assignment at the end.
            Hide();

            using (var form = new LicenseManagerForm())
            {
                // The registration state is read before and after the licence manager runs. A
                // change in either direction shows the licence note and calls Application.Exit.
                bool state = LicenseMan.Instance.IsRegistered();
                form.ShowDialog();
                
                if (state != LicenseMan.Instance.IsRegistered())
                {
                    XtraMessageBox.Show(LangTransManager.GetLangTrans(LangTransIds.Warnings_LicenseNote),
                        LangTransManager.GetLangTrans(LangTransIds.Warnings_LicenseNoteHeader),
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    Application.Exit();
                }
            }

            DialogResult = DialogResult.Cancel;
        }

        private void lblHelp_HyperlinkClick(object sender, DevExpress.Utils.HyperlinkClickEventArgs e)
        {
            string helpPath = "file://" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Help\\" + LangTransManager.GetLangTrans(LangTransIds.MenuHelpGroup_ContentFileNameAnalyst));
            Help.ShowHelp(this, helpPath, HelpNavigator.Topic, "/evaluation_version.htm");
        }
    }
}
