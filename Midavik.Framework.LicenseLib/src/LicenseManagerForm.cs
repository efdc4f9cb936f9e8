// Stand-in for the licence manager of the licence library: it takes a licence key and shows
// its refusal, as LicenseMan accepts none.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Midavik.Framework.LangTransRes;

namespace Midavik.Framework.LicenseLib
{
    /// <summary>
    /// Dialog that asks for a licence key. Clicking Activate checks the key with
    /// LicenseMan.IsValidLicence, and a refused key brings up an error box over the dialog.
    /// </summary>
    public class LicenseManagerForm : XtraForm
    {
        private readonly LabelControl lblLicenseKey = new LabelControl();
        private readonly TextEdit txtLicenseKey = new TextEdit();
        private readonly SimpleButton btnActivate = new SimpleButton();
        private readonly SimpleButton btnCancel = new SimpleButton();

        public LicenseManagerForm()
        {
            Text = LangTransManager.GetLangTrans(LangTransIds.LicenseManager_Form);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new System.Drawing.Size(420, 110);

            lblLicenseKey.Text = LangTransManager.GetLangTrans(LangTransIds.LicenseManager_lblLicenseKey);
            lblLicenseKey.SetBounds(12, 15, 396, 16);
            txtLicenseKey.SetBounds(12, 36, 396, 20);
            btnActivate.Text = LangTransManager.GetLangTrans(LangTransIds.ButtonActivateLicence);
            btnActivate.SetBounds(212, 72, 110, 26);
            // Activate has no DialogResult, so the dialog stays open after a check and the user
            // can try another key.
            btnActivate.Click += btnActivate_Click;
            btnCancel.Text = LangTransManager.GetLangTrans(LangTransIds.ButtonCancel);
            btnCancel.SetBounds(328, 72, 80, 26);
            // Cancel carries DialogResult.Cancel and is also the form's CancelButton, so both the
            // button and Esc close the dialog.
            btnCancel.DialogResult = DialogResult.Cancel;
            CancelButton = btnCancel;
            Controls.AddRange(new Control[] { lblLicenseKey, txtLicenseKey, btnActivate, btnCancel });
        }

        private void btnActivate_Click(object sender, EventArgs e)
        {
            // The key is trimmed before the check, so blanks around it do not matter. Only a
            // refused key gets a reaction, and no key is stored from here.
            if (!LicenseMan.Instance.IsValidLicence(txtLicenseKey.Text.Trim()))
            {
                XtraMessageBox.Show(this, LangTransManager.GetLangTrans(LangTransIds.Warnings_InvalidOperation),
                    LangTransManager.GetLangTrans(LangTransIds.LicenseManager_Form), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
