namespace Midavik.Plugins.DesignerStartup.WizardSteps
{
    partial class WizardStepZero
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this._rbOpenExistingDocument = new System.Windows.Forms.RadioButton();
            this._rbCreateNewDocument = new System.Windows.Forms.RadioButton();
            this._rbRestoreSession = new System.Windows.Forms.RadioButton();
            this._radioButtonsPanel = new System.Windows.Forms.Panel();
            this._comboPreviousSessions = new System.Windows.Forms.ComboBox();
            this._showDialogAtStartup = new System.Windows.Forms.CheckBox();
            this._radioButtonsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _rbOpenExistingDocument
            // 
            this._rbOpenExistingDocument.AutoSize = true;
            this._rbOpenExistingDocument.Checked = true;
            this._rbOpenExistingDocument.Dock = System.Windows.Forms.DockStyle.Top;
            this._rbOpenExistingDocument.Location = new System.Drawing.Point(0, 0);
            this._rbOpenExistingDocument.Name = "_rbOpenExistingDocument";
            this._rbOpenExistingDocument.Size = new System.Drawing.Size(299, 17);
            this._rbOpenExistingDocument.TabIndex = 0;
            this._rbOpenExistingDocument.TabStop = true;
            this._rbOpenExistingDocument.Text = "Open an existing Teritory Designer document";
            this._rbOpenExistingDocument.UseVisualStyleBackColor = true;
            // 
            // _rbCreateNewDocument
            // 
            this._rbCreateNewDocument.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this._rbCreateNewDocument.AutoSize = true;
            this._rbCreateNewDocument.Location = new System.Drawing.Point(0, 26);
            this._rbCreateNewDocument.Name = "_rbCreateNewDocument";
            this._rbCreateNewDocument.Size = new System.Drawing.Size(226, 17);
            this._rbCreateNewDocument.TabIndex = 1;
            this._rbCreateNewDocument.TabStop = true;
            this._rbCreateNewDocument.Text = "Create a new Teritory Designer document";
            this._rbCreateNewDocument.UseVisualStyleBackColor = true;
            // 
            // _rbRestoreSession
            // 
            this._rbRestoreSession.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this._rbRestoreSession.AutoSize = true;
            this._rbRestoreSession.Location = new System.Drawing.Point(0, 53);
            this._rbRestoreSession.Name = "_rbRestoreSession";
            this._rbRestoreSession.Size = new System.Drawing.Size(145, 17);
            this._rbRestoreSession.TabIndex = 2;
            this._rbRestoreSession.TabStop = true;
            this._rbRestoreSession.Text = "Restore previous session";
            this._rbRestoreSession.UseVisualStyleBackColor = true;
            // 
            // _radioButtonsPanel
            // 
            this._radioButtonsPanel.Controls.Add(this._rbRestoreSession);
            this._radioButtonsPanel.Controls.Add(this._rbCreateNewDocument);
            this._radioButtonsPanel.Controls.Add(this._rbOpenExistingDocument);
            this._radioButtonsPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this._radioButtonsPanel.Location = new System.Drawing.Point(0, 0);
            this._radioButtonsPanel.Name = "_radioButtonsPanel";
            this._radioButtonsPanel.Size = new System.Drawing.Size(299, 75);
            this._radioButtonsPanel.TabIndex = 3;
            // 
            // _comboPreviousSessions
            // 
            this._comboPreviousSessions.FormattingEnabled = true;
            this._comboPreviousSessions.Location = new System.Drawing.Point(18, 79);
            this._comboPreviousSessions.Name = "_comboPreviousSessions";
            this._comboPreviousSessions.Size = new System.Drawing.Size(262, 21);
            this._comboPreviousSessions.TabIndex = 4;
            this._comboPreviousSessions.SelectedIndexChanged += new System.EventHandler(this._comboPreviousSessions_SelectedIndexChanged);
            // 
            // _showDialogAtStartup
            // 
            this._showDialogAtStartup.AutoSize = true;
            this._showDialogAtStartup.Location = new System.Drawing.Point(0, 123);
            this._showDialogAtStartup.Name = "_showDialogAtStartup";
            this._showDialogAtStartup.Size = new System.Drawing.Size(154, 17);
            this._showDialogAtStartup.TabIndex = 5;
            this._showDialogAtStartup.Text = "Show this dialog at startup";
            this._showDialogAtStartup.UseVisualStyleBackColor = true;
            // 
            // WizardStepZero
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this._showDialogAtStartup);
            this.Controls.Add(this._comboPreviousSessions);
            this.Controls.Add(this._radioButtonsPanel);
            this.Name = "WizardStepZero";
            this.Size = new System.Drawing.Size(299, 145);
            this._radioButtonsPanel.ResumeLayout(false);
            this._radioButtonsPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.RadioButton _rbOpenExistingDocument;
        private System.Windows.Forms.RadioButton _rbCreateNewDocument;
        private System.Windows.Forms.RadioButton _rbRestoreSession;
        private System.Windows.Forms.Panel _radioButtonsPanel;
        private System.Windows.Forms.ComboBox _comboPreviousSessions;
        private System.Windows.Forms.CheckBox _showDialogAtStartup;
    }
}
