namespace Midavik.Plugins.DML.DataImportGuiLib
{
	partial class ImportWizardStep2Dlg
	{
		private System.ComponentModel.IContainer components = null;
		private DevExpress.XtraEditors.RadioGroup gbReplaceOrExpand;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.gbReplaceOrExpand = new DevExpress.XtraEditors.RadioGroup();
			((System.ComponentModel.ISupportInitialize)(this.gbReplaceOrExpand.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// gbReplaceOrExpand
			// 
			this.gbReplaceOrExpand.Location = new System.Drawing.Point(38, 4);
			this.gbReplaceOrExpand.Name = "gbReplaceOrExpand";
			this.gbReplaceOrExpand.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.gbReplaceOrExpand.Properties.Appearance.Options.UseBackColor = true;
			this.gbReplaceOrExpand.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
			new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Replace Existing Series"),
			new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Expand Existing Series")});
			this.gbReplaceOrExpand.Size = new System.Drawing.Size(198, 64);
			this.gbReplaceOrExpand.TabIndex = 9;
			// 
			// ImportWizardStep2Dlg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(277, 74);
			this.ControlBox = false;
			this.Controls.Add(this.gbReplaceOrExpand);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ImportWizardStep2Dlg";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Import Wizard step 2";
			this.VisibleChanged += new System.EventHandler(this.ImportWizardStep2Dlg_VisibleChanged);
			((System.ComponentModel.ISupportInitialize)(this.gbReplaceOrExpand.Properties)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
