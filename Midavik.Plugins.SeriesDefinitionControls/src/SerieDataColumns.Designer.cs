namespace Midavik.Plugins.SeriesDefinitionControls
{
	partial class SerieDataColumns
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

		private void InitializeComponent()
		{
			this.cbSeriesColumnEdit = new DevExpress.XtraEditors.ComboBoxEdit();
			((System.ComponentModel.ISupportInitialize)(this.cbSeriesColumnEdit.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// cbSeriesColumnEdit
			// 
			this.cbSeriesColumnEdit.Dock = System.Windows.Forms.DockStyle.Top;
			this.cbSeriesColumnEdit.Location = new System.Drawing.Point(0, 0);
			this.cbSeriesColumnEdit.Name = "cbSeriesColumnEdit";
			this.cbSeriesColumnEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cbSeriesColumnEdit.Size = new System.Drawing.Size(206, 20);
			this.cbSeriesColumnEdit.TabIndex = 0;
			// 
			// SerieDataColumns
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.cbSeriesColumnEdit);
			this.Name = "SerieDataColumns";
			this.Size = new System.Drawing.Size(206, 21);
			((System.ComponentModel.ISupportInitialize)(this.cbSeriesColumnEdit.Properties)).EndInit();
			this.ResumeLayout(false);

		}

		private DevExpress.XtraEditors.ComboBoxEdit cbSeriesColumnEdit;
	}
}
