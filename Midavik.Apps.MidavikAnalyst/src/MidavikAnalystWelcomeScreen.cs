/*
 * Builds an About box in code: a bold title and the assembly version laid over the stretched
 * product image, with a single OK button that closes it. It implements IAboutForm, the marker
 * interface for the about box of an application built on MainApplicationForm, and is meant to be
 * shown modally over its owner.
 */
using System.Drawing;
using System.Windows.Forms;
using Midavik.Apps.MidavikMain;
using Midavik.Framework.LangTransRes;

namespace Midavik.Apps.MidavikAnalyst
{
    /// <summary>
    /// The About box of Territory Manager: the product name and version over the product image.
    /// </summary>
    public class MidavikAnalystWelcomeScreen : Form, IAboutForm
    {
        public MidavikAnalystWelcomeScreen()
        {
            var title = new Label
            {
                Text = "Territory Manager",
                Font = new Font(Font.FontFamily, 14F, FontStyle.Bold),
                ForeColor = Color.White,
                BackColor = Color.Transparent,
                AutoSize = true,
                Location = new Point(12, 140),
            };
            var version = new Label
            {
                Text = "Version " + typeof(MidavikAnalystWelcomeScreen).Assembly.GetName().Version,
                ForeColor = Color.White,
                BackColor = Color.Transparent,
                AutoSize = true,
                Location = new Point(14, 170),
            };
            var ok = new Button
            {
                Text = LangTransManager.GetLangTrans(LangTransIds.ButtonOK),
                DialogResult = DialogResult.OK,
                Location = new Point(286, 195),
                Size = new Size(75, 23),
                UseVisualStyleBackColor = true,
            };
            Controls.AddRange(new Control[] { title, version, ok });
            // OK is both the accept and the cancel button, so Enter and Esc each close the dialog
            // with DialogResult.OK.
            AcceptButton = ok;
            CancelButton = ok;
            // Same image and client size as the splash screen, so the two screens look alike.
            BackgroundImage = Properties.Resources.analyst;
            BackgroundImageLayout = ImageLayout.Stretch;
            ClientSize = new Size(373, 230);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            // Centred on the owner passed to ShowDialog, which HelpControl sets to the form
            // hosting the backstage.
            StartPosition = FormStartPosition.CenterParent;
            Text = "Territory Manager";
        }
    }
}
