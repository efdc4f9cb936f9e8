namespace Midavik.Plugins.MapAnalystControl.BatchMapDownloader
{
    partial class GoogleMapsPropertiesForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GoogleMapsPropertiesForm));
            this.gcMapType = new DevExpress.XtraEditors.GroupControl();
            this.cbShowLabels = new System.Windows.Forms.CheckBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.rgMapTypes = new DevExpress.XtraEditors.RadioGroup();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList();
            this.cbAutoRefreshMap = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.gcMapType)).BeginInit();
            this.gcMapType.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgMapTypes.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // gcMapType
            // 
            this.gcMapType.Controls.Add(this.cbAutoRefreshMap);
            this.gcMapType.Controls.Add(this.cbShowLabels);
            this.gcMapType.Controls.Add(this.pictureBox1);
            this.gcMapType.Controls.Add(this.rgMapTypes);
            this.gcMapType.Location = new System.Drawing.Point(12, 12);
            this.gcMapType.Name = "gcMapType";
            this.gcMapType.Size = new System.Drawing.Size(290, 229);
            this.gcMapType.TabIndex = 0;
            this.gcMapType.Text = "Map type";
            // 
            // cbShowLabels
            // 
            this.cbShowLabels.AutoSize = true;
            this.cbShowLabels.Location = new System.Drawing.Point(13, 185);
            this.cbShowLabels.Name = "cbShowLabels";
            this.cbShowLabels.Size = new System.Drawing.Size(105, 17);
            this.cbShowLabels.TabIndex = 2;
            this.cbShowLabels.Text = "Show map labels";
            this.cbShowLabels.UseVisualStyleBackColor = true;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(125, 24);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(150, 150);
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // rgMapTypes
            // 
            this.rgMapTypes.EditValue = "Satellite";
            this.rgMapTypes.Location = new System.Drawing.Point(6, 25);
            this.rgMapTypes.Name = "rgMapTypes";
            this.rgMapTypes.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.rgMapTypes.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem("Roadmap", "Roadmap"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem("Satellite", "Satellite"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem("Terrain", "Terrain"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem("Hybrid", "Hybrid")});
            this.rgMapTypes.Size = new System.Drawing.Size(100, 82);
            this.rgMapTypes.TabIndex = 0;
            this.rgMapTypes.SelectedIndexChanged += new System.EventHandler(this.rgMapTypes_SelectedIndexChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(146, 247);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(227, 247);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Roadmap.png");
            this.imageList1.Images.SetKeyName(1, "satellite.png");
            this.imageList1.Images.SetKeyName(2, "Terrain.png");
            this.imageList1.Images.SetKeyName(3, "Hybrid.png");
            // 
            // cbAutoRefreshMap
            // 
            this.cbAutoRefreshMap.AutoSize = true;
            this.cbAutoRefreshMap.Location = new System.Drawing.Point(13, 207);
            this.cbAutoRefreshMap.Name = "cbAutoRefreshMap";
            this.cbAutoRefreshMap.Size = new System.Drawing.Size(111, 17);
            this.cbAutoRefreshMap.TabIndex = 3;
            this.cbAutoRefreshMap.Text = "Auto-refresh map";
            this.cbAutoRefreshMap.UseVisualStyleBackColor = true;
            // 
            // GoogleMapsPropertiesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(314, 280);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.gcMapType);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(330, 277);
            this.Name = "GoogleMapsPropertiesForm";
            this.Text = "Google Map properties";
            ((System.ComponentModel.ISupportInitialize)(this.gcMapType)).EndInit();
            this.gcMapType.ResumeLayout(false);
            this.gcMapType.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgMapTypes.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.FontDialog _chooseFontDialog;
        private DevExpress.XtraEditors.GroupControl gcMapType;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.PictureBox pictureBox1;
        private DevExpress.XtraEditors.RadioGroup rgMapTypes;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.CheckBox cbShowLabels;
        private System.Windows.Forms.CheckBox cbAutoRefreshMap;
    }
}
