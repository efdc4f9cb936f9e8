namespace Midavik.Plugins.DML.DataImportGuiLib
{
    partial class DataImportDlg
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            this.panelControl2 = new DevExpress.XtraEditors.PanelControl();
            this.panelTables = new DevExpress.XtraEditors.XtraScrollableControl();
            this.lblGeoRepeat2 = new DevExpress.XtraEditors.LabelControl();
            this.edGeoRepeat = new DevExpress.XtraEditors.TextEdit();
            this.lblGeoRepeat1 = new DevExpress.XtraEditors.LabelControl();
            this.btnEdtGoogleKey = new DevExpress.XtraEditors.ButtonEdit();
            this.lblGoogleKey = new DevExpress.XtraEditors.LabelControl();
            this.stOptionalFields = new DevExpress.XtraEditors.LabelControl();
            this.stObligatoryFields = new DevExpress.XtraEditors.LabelControl();
            this.lblOptionalFields = new DevExpress.XtraEditors.LabelControl();
            this.lblObligatoryFields = new DevExpress.XtraEditors.LabelControl();
            this.edImportFile = new DevExpress.XtraEditors.ButtonEdit();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.btnImport = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.lblImportFile = new DevExpress.XtraEditors.LabelControl();
            this.lblImportToLayer = new System.Windows.Forms.Label();
            this.cbLevels = new DevExpress.XtraEditors.ComboBoxEdit();
            this.galleryDropDown1 = new DevExpress.XtraBars.Ribbon.GalleryDropDown(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).BeginInit();
            this.panelControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.edGeoRepeat.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnEdtGoogleKey.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edImportFile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbLevels.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryDropDown1)).BeginInit();
            this.SuspendLayout();
            // 
            // panelControl2
            // 
            this.panelControl2.Controls.Add(this.cbLevels);
            this.panelControl2.Controls.Add(this.lblImportToLayer);
            this.panelControl2.Controls.Add(this.panelTables);
            this.panelControl2.Controls.Add(this.lblGeoRepeat2);
            this.panelControl2.Controls.Add(this.edGeoRepeat);
            this.panelControl2.Controls.Add(this.lblGeoRepeat1);
            this.panelControl2.Controls.Add(this.btnEdtGoogleKey);
            this.panelControl2.Controls.Add(this.lblGoogleKey);
            this.panelControl2.Controls.Add(this.stOptionalFields);
            this.panelControl2.Controls.Add(this.stObligatoryFields);
            this.panelControl2.Controls.Add(this.lblOptionalFields);
            this.panelControl2.Controls.Add(this.lblObligatoryFields);
            this.panelControl2.Location = new System.Drawing.Point(12, 70);
            this.panelControl2.Name = "panelControl2";
            this.panelControl2.Size = new System.Drawing.Size(731, 512);
            this.panelControl2.TabIndex = 16;
            // 
            // panelTables
            // 
            this.panelTables.Location = new System.Drawing.Point(9, 81);
            this.panelTables.Name = "panelTables";
            this.panelTables.Size = new System.Drawing.Size(712, 426);
            this.panelTables.TabIndex = 29;
            // 
            // lblGeoRepeat2
            // 
            this.lblGeoRepeat2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.lblGeoRepeat2.Location = new System.Drawing.Point(692, 14);
            this.lblGeoRepeat2.Name = "lblGeoRepeat2";
            this.lblGeoRepeat2.Size = new System.Drawing.Size(25, 13);
            this.lblGeoRepeat2.TabIndex = 28;
            this.lblGeoRepeat2.Text = "times";
            this.lblGeoRepeat2.Visible = false;
            // 
            // edGeoRepeat
            // 
            this.edGeoRepeat.EditValue = "5";
            this.edGeoRepeat.Location = new System.Drawing.Point(645, 11);
            this.edGeoRepeat.Name = "edGeoRepeat";
            this.edGeoRepeat.Size = new System.Drawing.Size(31, 20);
            this.edGeoRepeat.TabIndex = 16;
            this.edGeoRepeat.Visible = false;
            // 
            // lblGeoRepeat1
            // 
            this.lblGeoRepeat1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.lblGeoRepeat1.Location = new System.Drawing.Point(397, 14);
            this.lblGeoRepeat1.Name = "lblGeoRepeat1";
            this.lblGeoRepeat1.Size = new System.Drawing.Size(188, 13);
            this.lblGeoRepeat1.TabIndex = 27;
            this.lblGeoRepeat1.Text = "Single entry geocoding: if error, repeat";
            this.lblGeoRepeat1.Visible = false;
            // 
            // btnEdtGoogleKey
            // 
            this.btnEdtGoogleKey.EditValue = "YOUR_GOOGLE_MAPS_KEY";
            this.btnEdtGoogleKey.Location = new System.Drawing.Point(594, 33);
            this.btnEdtGoogleKey.Name = "btnEdtGoogleKey";
            this.btnEdtGoogleKey.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.OK, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, "Remember the Key", null, null, true)});
            this.btnEdtGoogleKey.Size = new System.Drawing.Size(123, 20);
            this.btnEdtGoogleKey.TabIndex = 16;
            this.btnEdtGoogleKey.Visible = false;
            this.btnEdtGoogleKey.ButtonPressed += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.btnEdtGoogleKey_ButtonPressed);
            // 
            // lblGoogleKey
            // 
            this.lblGoogleKey.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.lblGoogleKey.Location = new System.Drawing.Point(502, 36);
            this.lblGoogleKey.Name = "lblGoogleKey";
            this.lblGoogleKey.Size = new System.Drawing.Size(86, 13);
            this.lblGoogleKey.TabIndex = 26;
            this.lblGoogleKey.Text = "Google Maps Key:";
            this.lblGoogleKey.Visible = false;
            // 
            // stOptionalFields
            // 
            this.stOptionalFields.Location = new System.Drawing.Point(127, 63);
            this.stOptionalFields.Name = "stOptionalFields";
            this.stOptionalFields.Size = new System.Drawing.Size(22, 13);
            this.stOptionalFields.TabIndex = 23;
            this.stOptionalFields.Text = "year";
            // 
            // stObligatoryFields
            // 
            this.stObligatoryFields.Location = new System.Drawing.Point(127, 37);
            this.stObligatoryFields.Name = "stObligatoryFields";
            this.stObligatoryFields.Size = new System.Drawing.Size(169, 13);
            this.stObligatoryFields.TabIndex = 22;
            this.stObligatoryFields.Text = "unit code and at least one measure";
            // 
            // lblOptionalFields
            // 
            this.lblOptionalFields.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.lblOptionalFields.Location = new System.Drawing.Point(12, 63);
            this.lblOptionalFields.Name = "lblOptionalFields";
            this.lblOptionalFields.Size = new System.Drawing.Size(74, 13);
            this.lblOptionalFields.TabIndex = 21;
            this.lblOptionalFields.Text = "Optional Fields:";
            // 
            // lblObligatoryFields
            // 
            this.lblObligatoryFields.Location = new System.Drawing.Point(12, 36);
            this.lblObligatoryFields.Name = "lblObligatoryFields";
            this.lblObligatoryFields.Size = new System.Drawing.Size(84, 13);
            this.lblObligatoryFields.TabIndex = 11;
            this.lblObligatoryFields.Text = "Obligatory Fields:";
            // 
            // edImportFile
            // 
            this.edImportFile.Location = new System.Drawing.Point(127, 13);
            this.edImportFile.Name = "edImportFile";
            this.edImportFile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.edImportFile.Size = new System.Drawing.Size(211, 20);
            this.edImportFile.TabIndex = 10;
            this.edImportFile.ButtonPressed += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.edImportFile_ButtonPressed);
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.btnImport);
            this.panelControl1.Controls.Add(this.edImportFile);
            this.panelControl1.Controls.Add(this.btnCancel);
            this.panelControl1.Controls.Add(this.lblImportFile);
            this.panelControl1.Location = new System.Drawing.Point(12, 12);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(731, 52);
            this.panelControl1.TabIndex = 16;
            // 
            // btnImport
            // 
            this.btnImport.Enabled = false;
            this.btnImport.Location = new System.Drawing.Point(387, 15);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(164, 23);
            this.btnImport.TabIndex = 0;
            this.btnImport.Text = "Import";
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(557, 15);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(164, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblImportFile
            // 
            this.lblImportFile.Location = new System.Drawing.Point(12, 20);
            this.lblImportFile.Name = "lblImportFile";
            this.lblImportFile.Size = new System.Drawing.Size(100, 13);
            this.lblImportFile.TabIndex = 6;
            this.lblImportFile.Text = "Import file (xls, csv):";
            // 
            // lblImportToLayer
            // 
            this.lblImportToLayer.AutoSize = true;
            this.lblImportToLayer.Location = new System.Drawing.Point(9, 14);
            this.lblImportToLayer.Name = "lblImportToLayer";
            this.lblImportToLayer.Size = new System.Drawing.Size(81, 13);
            this.lblImportToLayer.TabIndex = 30;
            this.lblImportToLayer.Text = "Import to level:";
            // 
            // cbLevels
            // 
            this.cbLevels.Location = new System.Drawing.Point(127, 11);
            this.cbLevels.Name = "cbLevels";
            this.cbLevels.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbLevels.Size = new System.Drawing.Size(211, 20);
            this.cbLevels.TabIndex = 31;
            this.cbLevels.SelectedIndexChanged += new System.EventHandler(this.cbLevels_SelectedIndexChanged);
            // 
            // galleryDropDown1
            // 
            this.galleryDropDown1.Manager = null;
            this.galleryDropDown1.Name = "galleryDropDown1";
            // 
            // DataImportDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(755, 594);
            this.ControlBox = false;
            this.Controls.Add(this.panelControl1);
            this.Controls.Add(this.panelControl2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DataImportDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Import";
            this.Load += new System.EventHandler(this.DataImportDlg_Load);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).EndInit();
            this.panelControl2.ResumeLayout(false);
            this.panelControl2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.edGeoRepeat.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnEdtGoogleKey.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edImportFile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.panelControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbLevels.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryDropDown1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.PanelControl panelControl2;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.SimpleButton btnImport;
        private DevExpress.XtraEditors.ButtonEdit edImportFile;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.LabelControl lblImportFile;
        private DevExpress.XtraEditors.LabelControl stOptionalFields;
        private DevExpress.XtraEditors.LabelControl stObligatoryFields;
        private DevExpress.XtraEditors.LabelControl lblOptionalFields;
        private DevExpress.XtraEditors.LabelControl lblObligatoryFields;
        private DevExpress.XtraEditors.LabelControl lblGoogleKey;
        private DevExpress.XtraEditors.ButtonEdit btnEdtGoogleKey;
        private DevExpress.XtraEditors.LabelControl lblGeoRepeat1;
        private DevExpress.XtraEditors.TextEdit edGeoRepeat;
        private DevExpress.XtraEditors.LabelControl lblGeoRepeat2;
        private DevExpress.XtraEditors.XtraScrollableControl panelTables;
        private System.Windows.Forms.Label lblImportToLayer;
        private DevExpress.XtraEditors.ComboBoxEdit cbLevels;
        private DevExpress.XtraBars.Ribbon.GalleryDropDown galleryDropDown1;
    }
}
