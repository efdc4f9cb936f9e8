namespace Midavik.Plugins.MapAnalystControl
{
    partial class GetResolutionForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GetResolutionForm));
            this.btnOK = new System.Windows.Forms.Button();
            this.widthEdit = new DevExpress.XtraEditors.TextEdit();
            this.heigthEdit = new DevExpress.XtraEditors.TextEdit();
            this.mapWidthLabel = new DevExpress.XtraEditors.LabelControl();
            this.mapHeigthLabel = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.widthEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.heigthEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.AutoSize = true;
            this.btnOK.Location = new System.Drawing.Point(74, 68);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(92, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // widthEdit
            // 
            this.widthEdit.EditValue = 800;
            this.widthEdit.Location = new System.Drawing.Point(186, 8);
            this.widthEdit.Name = "widthEdit";
            this.widthEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.widthEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.widthEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.widthEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.widthEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.widthEdit.Properties.Mask.EditMask = "n0";
            this.widthEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.widthEdit.Size = new System.Drawing.Size(42, 20);
            this.widthEdit.TabIndex = 3;
            // 
            // heigthEdit
            // 
            this.heigthEdit.EditValue = 600;
            this.heigthEdit.Location = new System.Drawing.Point(186, 34);
            this.heigthEdit.Name = "heigthEdit";
            this.heigthEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.heigthEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.heigthEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.heigthEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.heigthEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.heigthEdit.Properties.Mask.EditMask = "n0";
            this.heigthEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.heigthEdit.Size = new System.Drawing.Size(42, 20);
            this.heigthEdit.TabIndex = 4;
            // 
            // mapWidthLabel
            // 
            this.mapWidthLabel.Location = new System.Drawing.Point(12, 11);
            this.mapWidthLabel.Name = "mapWidthLabel";
            this.mapWidthLabel.Size = new System.Drawing.Size(146, 13);
            this.mapWidthLabel.TabIndex = 5;
            this.mapWidthLabel.Text = "Map picture width (800-4000):";
            // 
            // mapHeigthLabel
            // 
            this.mapHeigthLabel.Location = new System.Drawing.Point(12, 37);
            this.mapHeigthLabel.Name = "mapHeigthLabel";
            this.mapHeigthLabel.Size = new System.Drawing.Size(150, 13);
            this.mapHeigthLabel.TabIndex = 5;
            this.mapHeigthLabel.Text = "Map picture height (600-4000):";
            // 
            // GetResolutionForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(240, 99);
            this.Controls.Add(this.mapHeigthLabel);
            this.Controls.Add(this.mapWidthLabel);
            this.Controls.Add(this.heigthEdit);
            this.Controls.Add(this.widthEdit);
            this.Controls.Add(this.btnOK);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(256, 138);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(256, 138);
            this.Name = "GetResolutionForm";
            this.ShowInTaskbar = false;
            this.Text = "Picture setup";
            ((System.ComponentModel.ISupportInitialize)(this.widthEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.heigthEdit.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnOK;
        private DevExpress.XtraEditors.TextEdit widthEdit;
        private DevExpress.XtraEditors.TextEdit heigthEdit;
        private DevExpress.XtraEditors.LabelControl mapWidthLabel;
        private DevExpress.XtraEditors.LabelControl mapHeigthLabel;

    }
}
