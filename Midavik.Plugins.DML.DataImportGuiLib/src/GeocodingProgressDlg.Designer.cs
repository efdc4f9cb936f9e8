using Midavik.Framework.LangTransRes;
namespace Midavik.Plugins.DML.DataImportGuiLib
{
    partial class GeocodingProgressDlg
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
            this.progressBar = new DevExpress.XtraEditors.ProgressBarControl();
            this.lblCurrPos = new DevExpress.XtraEditors.LabelControl();
            this.lblOf = new DevExpress.XtraEditors.LabelControl();
            this.lblAllPos = new DevExpress.XtraEditors.LabelControl();
            this.btnStop = new DevExpress.XtraEditors.SimpleButton();
            this.lblSuccLabel = new DevExpress.XtraEditors.LabelControl();
            this.lblFailLabel = new DevExpress.XtraEditors.LabelControl();
            this.lblSuccNum = new DevExpress.XtraEditors.LabelControl();
            this.lblFailNum = new DevExpress.XtraEditors.LabelControl();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.lblAction = new DevExpress.XtraEditors.LabelControl();
            this.txtRepeated = new DevExpress.XtraEditors.LabelControl();
            this.lblRepeated = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.progressBar.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(12, 22);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(513, 23);
            this.progressBar.TabIndex = 0;
            // 
            // lblCurrPos
            // 
            this.lblCurrPos.Appearance.Options.UseTextOptions = true;
            this.lblCurrPos.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.lblCurrPos.Location = new System.Drawing.Point(280, 5);
            this.lblCurrPos.MinimumSize = new System.Drawing.Size(60, 0);
            this.lblCurrPos.Name = "lblCurrPos";
            this.lblCurrPos.Size = new System.Drawing.Size(60, 13);
            this.lblCurrPos.TabIndex = 1;
            this.lblCurrPos.Text = "0";
            // 
            // lblOf
            // 
            this.lblOf.Appearance.Options.UseTextOptions = true;
            this.lblOf.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.lblOf.Location = new System.Drawing.Point(346, 5);
            this.lblOf.Name = "lblOf";
            this.lblOf.Size = new System.Drawing.Size(10, 13);
            this.lblOf.TabIndex = 2;
            this.lblOf.Text = "of";
            // 
            // lblAllPos
            // 
            this.lblAllPos.Appearance.Options.UseTextOptions = true;
            this.lblAllPos.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.lblAllPos.Location = new System.Drawing.Point(362, 5);
            this.lblAllPos.Name = "lblAllPos";
            this.lblAllPos.Size = new System.Drawing.Size(6, 13);
            this.lblAllPos.TabIndex = 3;
            this.lblAllPos.Text = "0";
            // 
            // btnStop
            // 
            this.btnStop.Location = new System.Drawing.Point(440, 64);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(85, 23);
            this.btnStop.TabIndex = 4;
            this.btnStop.Text = "cancel";
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // lblSuccLabel
            // 
            this.lblSuccLabel.Appearance.Options.UseTextOptions = true;
            this.lblSuccLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.lblSuccLabel.Location = new System.Drawing.Point(16, 5);
            this.lblSuccLabel.Name = "lblSuccLabel";
            this.lblSuccLabel.Size = new System.Drawing.Size(54, 13);
            this.lblSuccLabel.TabIndex = 5;
            this.lblSuccLabel.Text = "Successed:";
            // 
            // lblFailLabel
            // 
            this.lblFailLabel.Appearance.Options.UseTextOptions = true;
            this.lblFailLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.lblFailLabel.Location = new System.Drawing.Point(16, 23);
            this.lblFailLabel.Name = "lblFailLabel";
            this.lblFailLabel.Size = new System.Drawing.Size(32, 13);
            this.lblFailLabel.TabIndex = 6;
            this.lblFailLabel.Text = "Failed:";
            // 
            // lblSuccNum
            // 
            this.lblSuccNum.Appearance.Options.UseTextOptions = true;
            this.lblSuccNum.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.lblSuccNum.Location = new System.Drawing.Point(155, 5);
            this.lblSuccNum.Name = "lblSuccNum";
            this.lblSuccNum.Size = new System.Drawing.Size(6, 13);
            this.lblSuccNum.TabIndex = 7;
            this.lblSuccNum.Text = "0";
            // 
            // lblFailNum
            // 
            this.lblFailNum.Appearance.Options.UseTextOptions = true;
            this.lblFailNum.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.lblFailNum.Location = new System.Drawing.Point(155, 25);
            this.lblFailNum.Name = "lblFailNum";
            this.lblFailNum.Size = new System.Drawing.Size(6, 13);
            this.lblFailNum.TabIndex = 8;
            this.lblFailNum.Text = "0";
            // 
            // groupControl1
            // 
            this.groupControl1.Controls.Add(this.lblSuccLabel);
            this.groupControl1.Controls.Add(this.lblFailNum);
            this.groupControl1.Controls.Add(this.lblFailLabel);
            this.groupControl1.Controls.Add(this.lblSuccNum);
            this.groupControl1.Location = new System.Drawing.Point(12, 51);
            this.groupControl1.Name = "groupControl1";
            this.groupControl1.ShowCaption = false;
            this.groupControl1.Size = new System.Drawing.Size(205, 43);
            this.groupControl1.TabIndex = 9;
            this.groupControl1.Text = "groupControl1";
            // 
            // lblAction
            // 
            this.lblAction.Location = new System.Drawing.Point(12, 5);
            this.lblAction.MaximumSize = new System.Drawing.Size(350, 0);
            this.lblAction.Name = "lblAction";
            this.lblAction.Size = new System.Drawing.Size(0, 13);
            this.lblAction.TabIndex = 10;
            // 
            // txtRepeated
            // 
            this.txtRepeated.Appearance.Options.UseTextOptions = true;
            this.txtRepeated.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtRepeated.Location = new System.Drawing.Point(502, 5);
            this.txtRepeated.Name = "txtRepeated";
            this.txtRepeated.Size = new System.Drawing.Size(6, 13);
            this.txtRepeated.TabIndex = 12;
            this.txtRepeated.Text = "0";
            // 
            // lblRepeated
            // 
            this.lblRepeated.Appearance.Options.UseTextOptions = true;
            this.lblRepeated.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.lblRepeated.Location = new System.Drawing.Point(438, 5);
            this.lblRepeated.Name = "lblRepeated";
            this.lblRepeated.Size = new System.Drawing.Size(48, 13);
            this.lblRepeated.TabIndex = 11;
            this.lblRepeated.Text = "repeated:";
            // 
            // GeocodingProgressDlg
            // 
            this.Appearance.ForeColor = System.Drawing.Color.Black;
            this.Appearance.Options.UseForeColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(537, 103);
            this.ControlBox = false;
            this.Controls.Add(this.txtRepeated);
            this.Controls.Add(this.lblRepeated);
            this.Controls.Add(this.lblAction);
            this.Controls.Add(this.groupControl1);
            this.Controls.Add(this.btnStop);
            this.Controls.Add(this.lblAllPos);
            this.Controls.Add(this.lblOf);
            this.Controls.Add(this.lblCurrPos);
            this.Controls.Add(this.progressBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GeocodingProgressDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Geocoding Progress";
            ((System.ComponentModel.ISupportInitialize)(this.progressBar.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            this.groupControl1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.ProgressBarControl progressBar;
        private DevExpress.XtraEditors.LabelControl lblCurrPos;
        private DevExpress.XtraEditors.LabelControl lblOf;
        private DevExpress.XtraEditors.LabelControl lblAllPos;
        private DevExpress.XtraEditors.SimpleButton btnStop;
        private DevExpress.XtraEditors.LabelControl lblSuccNum;
        private DevExpress.XtraEditors.LabelControl lblFailNum;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraEditors.LabelControl lblAction;
        public DevExpress.XtraEditors.LabelControl lblSuccLabel;
        public DevExpress.XtraEditors.LabelControl lblFailLabel;
        private DevExpress.XtraEditors.LabelControl txtRepeated;
        private DevExpress.XtraEditors.LabelControl lblRepeated;


    }
}
