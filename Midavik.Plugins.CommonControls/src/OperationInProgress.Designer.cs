namespace Midavik.Plugins.CommonControls
{
    partial class OperationInProgress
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
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.doProgressTimer = new System.Windows.Forms.Timer();
            this.labelOperationInProgress = new DevExpress.XtraEditors.LabelControl();
            this.SuspendLayout();
            // 
            // doProgressTimer
            // 
            this.doProgressTimer.Tick += new System.EventHandler(this.doProgressTimer_Tick);
            // 
            // labelOperationInProgress
            // 
            this.labelOperationInProgress.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.labelOperationInProgress.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.labelOperationInProgress.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelOperationInProgress.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.labelOperationInProgress.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelOperationInProgress.Location = new System.Drawing.Point(0, 0);
            this.labelOperationInProgress.Name = "labelOperationInProgress";
            this.labelOperationInProgress.Size = new System.Drawing.Size(323, 26);
            this.labelOperationInProgress.TabIndex = 2;
            this.labelOperationInProgress.Text = "Operation in progress ....";
            this.labelOperationInProgress.UseWaitCursor = true;
            // 
            // OperationInProgress
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CausesValidation = false;
            this.ClientSize = new System.Drawing.Size(323, 26);
            this.ControlBox = false;
            this.Controls.Add(this.labelOperationInProgress);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OperationInProgress";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Operation in progress";
            this.UseWaitCursor = true;
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Timer doProgressTimer;
        private DevExpress.XtraEditors.LabelControl labelOperationInProgress;

    }
}
