using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Midavik.Apps.MidavikMain;
using Midavik.Framework.BusinessObjects.Actions;
using Midavik.Framework.LangTransRes;
using Midavik.Plugins.UserActionsSet;
using Midavik.Framework.Common.HelpLib;
using Midavik.Framework.LicenseLib;
using DevExpress.XtraEditors;

namespace Midavik.Apps.MidavikAnalyst
{
    /// <summary>
    /// summary for MidavikAnalystForm, the main form of the application
    /// </summary>
    public class MidavikAnalystForm : MainApplicationForm
    {
        #region Fields (1)

        private IContainer components;

        #endregion Fields

        #region Constructors (1)

        /// <summary>
        /// Constructor.
        /// </summary>
        public MidavikAnalystForm(Action closeSplash)
        {
            // The reminder is shown from the constructor, so it comes before the main form is ever
            // displayed. closeSplash runs first so the splash screen is gone before the modal
            // dialog opens. The dialog's result is ignored, so both of its buttons lead on to the
            // main form.
            if (!LicenseMan.Instance.IsRegistered())
            {
                using (var reminder = new LicenceReminderDlg())
                {
                    closeSplash();
                    reminder.ShowDialog(this);
                }
            }

            // Instantiates the welcome screen for the aplication
            AboutForm = new MidavikAnalystWelcomeScreen();
            InitializeComponent();
        }

        #endregion Constructors

        #region Methods (3)

        // Protected Methods (2) 

        /// <summary>
        /// Releases unmanaged and, optionally, managed resources.
        /// </summary>
        /// <param name="disposing">
        /// True to release both managed and unmanaged resources; false to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Form.Load"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            // base.OnLoad raises Load, which runs Program.mainForm_Load and closes the splash
            // screen before any map is opened.
            base.OnLoad(e);

            // opens a map from the system args
            var mapPath = AppDomain.CurrentDomain.GetData("OpenPath") as string;
            // OpenPath is set by Program.Main from the first command-line argument. It is null
            // when the program starts without one.
            if (mapPath != null)
            {
                var file = new FileInfo(mapPath);
                // A path that does not exist falls through to the default map check below.
                if (file.Exists)
                {
                    try
                    {
                        FileActionOpenAction.LoadFile(this, file.FullName);
                    }
                    catch (Exception ex)
                    {
                        // Errors from TatukGIS_DK10_NET whose message starts with "0083 " get a
                        // fixed licence message. Any other error shows its message with its source
                        // as the caption.
                        if ("TatukGIS_DK10_NET".Equals(ex.Source) && ex.Message.StartsWith("0083 "))
                        {
                            XtraMessageBox.Show("INVALID LICENSE KEY FOR MAP");
                        }
                        else
                            XtraMessageBox.Show(ex.Message, ex.Source);
                    }

                    // Once a command-line file exists, the wizard never runs, even if loading the
                    // file failed.
                    return;
                }
            }

            // open default midavik.ssts if exists
            var mapFile = new FileInfo(Path.Combine(FolderHelper.Instance.GetMidavikSstsFolder(),"midavik.ssts"));
            // The wizard runs only when midavik.ssts exists in the ssts folder.
            if (mapFile.Exists)
            {
                try
                {
                    UserAction action = new FileActionWizardAction();
                    action.Execute(this);
                }
                catch(Exception ex)
                {
                    if ("TatukGIS_DK10_NET".Equals(ex.Source) && ex.Message.StartsWith("0083 "))
                    {
                        XtraMessageBox.Show("INVALID LICENSE KEY FOR MAP");
                    }
                    else
                        XtraMessageBox.Show(ex.Message, ex.Source);
                }
            }
        }

        // Private Methods (1) 

        /// <summary>
        /// Initializes the components.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MidavikAnalystForm));
            this.SuspendLayout();
            // 
            // MidavikAnalystForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(607, 266);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MidavikAnalystForm";
            this.Text = "Territory Manager";
            this.WindowState = FormWindowState.Maximized;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Methods
    }
}
