namespace Midavik.Apps.MidavikAnalyst
{
    partial class LicenceReminderDlg
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initializes the components.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnRegister = new System.Windows.Forms.Button();
            this.btnRegisterLater = new System.Windows.Forms.Button();
            this.lblUnregistered = new DevExpress.XtraEditors.LabelControl();
            this.lblHelp = new DevExpress.XtraEditors.LabelControl();
            this.SuspendLayout();
            // 
            // btnRegister
            // 
            this.btnRegister.Location = new System.Drawing.Point(258, 195);
            this.btnRegister.Name = "btnRegister";
            this.btnRegister.Size = new System.Drawing.Size(103, 23);
            this.btnRegister.TabIndex = 2;
            this.btnRegister.Text = "Register";
            this.btnRegister.UseVisualStyleBackColor = true;
            this.btnRegister.Click += new System.EventHandler(this.btnRegister_Click);
            // 
            // btnRegisterLater
            // 
            this.btnRegisterLater.Location = new System.Drawing.Point(136, 195);
            this.btnRegisterLater.Name = "btnRegisterLater";
            this.btnRegisterLater.Size = new System.Drawing.Size(109, 23);
            this.btnRegisterLater.TabIndex = 3;
            this.btnRegisterLater.Text = "Register later";
            this.btnRegisterLater.UseVisualStyleBackColor = true;
            this.btnRegisterLater.Click += new System.EventHandler(this.btnRegisterLater_Click);
            // 
            // lblUnregistered
            // 
            this.lblUnregistered.Appearance.ForeColor = System.Drawing.Color.White;
            this.lblUnregistered.Location = new System.Drawing.Point(12, 162);
            this.lblUnregistered.Name = "lblUnregistered";
            this.lblUnregistered.Size = new System.Drawing.Size(233, 13);
            this.lblUnregistered.TabIndex = 4;
            this.lblUnregistered.Text = "This copy of Territory Manager is not registered.";
            // 
            // lblHelp
            // 
            this.lblHelp.AllowHtmlString = true;
            this.lblHelp.Appearance.ForeColor = System.Drawing.Color.White;
            this.lblHelp.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblHelp.Location = new System.Drawing.Point(12, 176);
            this.lblHelp.Name = "lblHelp";
            this.lblHelp.Size = new System.Drawing.Size(257, 13);
            this.lblHelp.TabIndex = 5;
            this.lblHelp.Text = "Please refer to application <href=\"help\"><color=white><b>help</b></color></href> for more information.";
            this.lblHelp.HyperlinkClick += new DevExpress.Utils.HyperlinkClickEventHandler(this.lblHelp_HyperlinkClick);
            // 
            // LicenceReminderDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImageLayoutStore = System.Windows.Forms.ImageLayout.Stretch;
            this.BackgroundImageStore = global::Midavik.Apps.MidavikAnalyst.Properties.Resources.analyst;
            this.ClientSize = new System.Drawing.Size(373, 230);
            this.Controls.Add(this.lblHelp);
            this.Controls.Add(this.lblUnregistered);
            this.Controls.Add(this.btnRegisterLater);
            this.Controls.Add(this.btnRegister);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "LicenceReminderDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btnRegister;
        private System.Windows.Forms.Button btnRegisterLater;
        private DevExpress.XtraEditors.LabelControl lblUnregistered;
        private DevExpress.XtraEditors.LabelControl lblHelp;
    }
}
