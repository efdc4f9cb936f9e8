namespace Midavik.Plugins.DML.DataImportGuiLib
{
	partial class ImportWizardStep2GeoDlg
	{
		private System.ComponentModel.IContainer components = null;
		private DevExpress.XtraEditors.RadioGroup gbGeocodeType;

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
			this.gbGeocodeType = new DevExpress.XtraEditors.RadioGroup();
			((System.ComponentModel.ISupportInitialize)(this.gbGeocodeType.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// gbGeocodeType
			// 
			this.gbGeocodeType.Location = new System.Drawing.Point(12, 12);
			this.gbGeocodeType.Name = "gbGeocodeType";
			this.gbGeocodeType.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.gbGeocodeType.Properties.Appearance.Options.UseBackColor = true;
			this.gbGeocodeType.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
			new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Geocode by Post Code"),
			new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Geocode by Post Code (Google)"),
			new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Geocode by Address")});
			this.gbGeocodeType.Size = new System.Drawing.Size(224, 68);
			this.gbGeocodeType.TabIndex = 10;
			// 
			// ImportWizardStep2GeoDlg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(248, 94);
			this.ControlBox = false;
			this.Controls.Add(this.gbGeocodeType);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ImportWizardStep2GeoDlg";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Import Wizard step 2 - Geocoding";
			this.VisibleChanged += new System.EventHandler(this.ImportWizardStep2GeoDlg_VisibleChanged);
			((System.ComponentModel.ISupportInitialize)(this.gbGeocodeType.Properties)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
