namespace Midavik.Plugins.MapAnalystControl.LabelSelecionControls
{
    partial class GoogleMapsPropertiesForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GoogleMapsPropertiesForm));
            this._panelRight = new System.Windows.Forms.Panel();
            this._panelButtons = new System.Windows.Forms.Panel();
            this._btnFont = new System.Windows.Forms.Button();
            this._btnCancel = new System.Windows.Forms.Button();
            this._btnOK = new System.Windows.Forms.Button();
            this._gbLabelPosition = new System.Windows.Forms.GroupBox();
            this._labelPositionCtrl = new Midavik.Plugins.MapAnalystControl.LabelSelecionControls.LabelPositionCtrl();
            this._gpBoxBackground = new System.Windows.Forms.GroupBox();
            this._radioGroupBackground = new DevExpress.XtraEditors.RadioGroup();
            this._panelLeft = new System.Windows.Forms.Panel();
            this._grBoxSelectMapLayerToLabel = new System.Windows.Forms.GroupBox();
            this._listLayers = new DevExpress.XtraEditors.ListBoxControl();
            this._gbBoxSelectLabelFields = new System.Windows.Forms.GroupBox();
            this._panelCtrlOffCodeName = new System.Windows.Forms.Panel();
            this._radioButtonLabelName = new System.Windows.Forms.RadioButton();
            this._radioButtonLabelOff = new System.Windows.Forms.RadioButton();
            this._radioButtonLabelCode = new System.Windows.Forms.RadioButton();
            this._chooseFontDialog = new System.Windows.Forms.FontDialog();
            this._panelRight.SuspendLayout();
            this._panelButtons.SuspendLayout();
            this._gbLabelPosition.SuspendLayout();
            this._gpBoxBackground.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._radioGroupBackground.Properties)).BeginInit();
            this._panelLeft.SuspendLayout();
            this._grBoxSelectMapLayerToLabel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._listLayers)).BeginInit();
            this._gbBoxSelectLabelFields.SuspendLayout();
            this._panelCtrlOffCodeName.SuspendLayout();
            this.SuspendLayout();
            // 
            // _panelRight
            // 
            this._panelRight.Controls.Add(this._panelButtons);
            this._panelRight.Controls.Add(this._gbLabelPosition);
            this._panelRight.Controls.Add(this._gpBoxBackground);
            this._panelRight.Dock = System.Windows.Forms.DockStyle.Right;
            this._panelRight.Location = new System.Drawing.Point(247, 0);
            this._panelRight.Name = "_panelRight";
            this._panelRight.Padding = new System.Windows.Forms.Padding(4);
            this._panelRight.Size = new System.Drawing.Size(217, 349);
            this._panelRight.TabIndex = 0;
            // 
            // _panelButtons
            // 
            this._panelButtons.Controls.Add(this._btnFont);
            this._panelButtons.Controls.Add(this._btnCancel);
            this._panelButtons.Controls.Add(this._btnOK);
            this._panelButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this._panelButtons.Location = new System.Drawing.Point(4, 4);
            this._panelButtons.Name = "_panelButtons";
            this._panelButtons.Size = new System.Drawing.Size(209, 106);
            this._panelButtons.TabIndex = 1;
            // 
            // _btnFont
            // 
            this._btnFont.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnFont.Location = new System.Drawing.Point(126, 68);
            this._btnFont.Name = "_btnFont";
            this._btnFont.Size = new System.Drawing.Size(75, 23);
            this._btnFont.TabIndex = 2;
            this._btnFont.Text = "Font";
            this._btnFont.UseVisualStyleBackColor = true;
            this._btnFont.Click += new System.EventHandler(this._btnFont_Click);
            // 
            // _btnCancel
            // 
            this._btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btnCancel.Location = new System.Drawing.Point(126, 39);
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.Size = new System.Drawing.Size(75, 23);
            this._btnCancel.TabIndex = 1;
            this._btnCancel.Text = "Cancel";
            this._btnCancel.UseVisualStyleBackColor = true;
            // 
            // _btnOK
            // 
            this._btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnOK.Location = new System.Drawing.Point(126, 10);
            this._btnOK.Name = "_btnOK";
            this._btnOK.Size = new System.Drawing.Size(75, 23);
            this._btnOK.TabIndex = 0;
            this._btnOK.Text = "OK";
            this._btnOK.UseVisualStyleBackColor = true;
            this._btnOK.Click += new System.EventHandler(this._btnOK_Click);
            // 
            // _gbLabelPosition
            // 
            this._gbLabelPosition.Controls.Add(this._labelPositionCtrl);
            this._gbLabelPosition.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._gbLabelPosition.Location = new System.Drawing.Point(4, 110);
            this._gbLabelPosition.Name = "_gbLabelPosition";
            this._gbLabelPosition.Size = new System.Drawing.Size(209, 100);
            this._gbLabelPosition.TabIndex = 2;
            this._gbLabelPosition.TabStop = false;
            this._gbLabelPosition.Text = "Position";
            // 
            // _labelPositionCtrl
            // 
            this._labelPositionCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelPositionCtrl.LabelPosition = TatukGIS.NDK.TGIS_LabelPositions.gisLabelPos_MiddleCenter;
            this._labelPositionCtrl.Location = new System.Drawing.Point(3, 17);
            this._labelPositionCtrl.Name = "_labelPositionCtrl";
            this._labelPositionCtrl.Size = new System.Drawing.Size(203, 80);
            this._labelPositionCtrl.TabIndex = 0;
            this._labelPositionCtrl.LabelPositionChanged += new System.EventHandler(this._labelPositionCtrl_LabelPositionChanged);
            // 
            // _gpBoxBackground
            // 
            this._gpBoxBackground.Controls.Add(this._radioGroupBackground);
            this._gpBoxBackground.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._gpBoxBackground.Location = new System.Drawing.Point(4, 210);
            this._gpBoxBackground.Name = "_gpBoxBackground";
            this._gpBoxBackground.Size = new System.Drawing.Size(209, 135);
            this._gpBoxBackground.TabIndex = 0;
            this._gpBoxBackground.TabStop = false;
            this._gpBoxBackground.Text = "Background";
            // 
            // _radioGroupBackground
            // 
            this._radioGroupBackground.Dock = System.Windows.Forms.DockStyle.Fill;
            this._radioGroupBackground.Location = new System.Drawing.Point(3, 17);
            this._radioGroupBackground.Name = "_radioGroupBackground";
            this._radioGroupBackground.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._radioGroupBackground.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(0, "None"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(1, "Halo"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(2, "Box")});
            this._radioGroupBackground.Size = new System.Drawing.Size(203, 115);
            this._radioGroupBackground.TabIndex = 0;
            this._radioGroupBackground.SelectedIndexChanged += new System.EventHandler(this._radioGroupBackground_SelectedIndexChanged);
            // 
            // _panelLeft
            // 
            this._panelLeft.Controls.Add(this._grBoxSelectMapLayerToLabel);
            this._panelLeft.Controls.Add(this._gbBoxSelectLabelFields);
            this._panelLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this._panelLeft.Location = new System.Drawing.Point(0, 0);
            this._panelLeft.Name = "_panelLeft";
            this._panelLeft.Padding = new System.Windows.Forms.Padding(4, 4, 0, 4);
            this._panelLeft.Size = new System.Drawing.Size(247, 349);
            this._panelLeft.TabIndex = 1;
            // 
            // _grBoxSelectMapLayerToLabel
            // 
            this._grBoxSelectMapLayerToLabel.Controls.Add(this._listLayers);
            this._grBoxSelectMapLayerToLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grBoxSelectMapLayerToLabel.Location = new System.Drawing.Point(4, 4);
            this._grBoxSelectMapLayerToLabel.Name = "_grBoxSelectMapLayerToLabel";
            this._grBoxSelectMapLayerToLabel.Size = new System.Drawing.Size(243, 206);
            this._grBoxSelectMapLayerToLabel.TabIndex = 1;
            this._grBoxSelectMapLayerToLabel.TabStop = false;
            this._grBoxSelectMapLayerToLabel.Text = "Select Map Layer to Label:";
            // 
            // _listLayers
            // 
            this._listLayers.Dock = System.Windows.Forms.DockStyle.Fill;
            this._listLayers.Location = new System.Drawing.Point(3, 17);
            this._listLayers.Name = "_listLayers";
            this._listLayers.Size = new System.Drawing.Size(237, 186);
            this._listLayers.TabIndex = 0;
            this._listLayers.SelectedIndexChanged += new System.EventHandler(this._listLayers_SelectedIndexChanged);
            // 
            // _gbBoxSelectLabelFields
            // 
            this._gbBoxSelectLabelFields.Controls.Add(this._panelCtrlOffCodeName);
            this._gbBoxSelectLabelFields.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._gbBoxSelectLabelFields.Location = new System.Drawing.Point(4, 210);
            this._gbBoxSelectLabelFields.Name = "_gbBoxSelectLabelFields";
            this._gbBoxSelectLabelFields.Size = new System.Drawing.Size(243, 135);
            this._gbBoxSelectLabelFields.TabIndex = 0;
            this._gbBoxSelectLabelFields.TabStop = false;
            this._gbBoxSelectLabelFields.Text = "Select Label Fields:";
            // 
            // _panelCtrlOffCodeName
            // 
            this._panelCtrlOffCodeName.BackColor = System.Drawing.Color.White;
            this._panelCtrlOffCodeName.Controls.Add(this._radioButtonLabelName);
            this._panelCtrlOffCodeName.Controls.Add(this._radioButtonLabelOff);
            this._panelCtrlOffCodeName.Controls.Add(this._radioButtonLabelCode);
            this._panelCtrlOffCodeName.Dock = System.Windows.Forms.DockStyle.Fill;
            this._panelCtrlOffCodeName.Location = new System.Drawing.Point(3, 17);
            this._panelCtrlOffCodeName.Name = "_panelCtrlOffCodeName";
            this._panelCtrlOffCodeName.Size = new System.Drawing.Size(237, 115);
            this._panelCtrlOffCodeName.TabIndex = 2;
            // 
            // _radioButtonLabelName
            // 
            this._radioButtonLabelName.AutoSize = true;
            this._radioButtonLabelName.Location = new System.Drawing.Point(5, 86);
            this._radioButtonLabelName.Name = "_radioButtonLabelName";
            this._radioButtonLabelName.Size = new System.Drawing.Size(85, 17);
            this._radioButtonLabelName.TabIndex = 0;
            this._radioButtonLabelName.TabStop = true;
            this._radioButtonLabelName.Text = "Name Labels";
            this._radioButtonLabelName.UseVisualStyleBackColor = true;
            this._radioButtonLabelName.Click += new System.EventHandler(this._radioButtonLabelName_Click);
            // 
            // _radioButtonLabelOff
            // 
            this._radioButtonLabelOff.AutoSize = true;
            this._radioButtonLabelOff.Location = new System.Drawing.Point(5, 14);
            this._radioButtonLabelOff.Name = "_radioButtonLabelOff";
            this._radioButtonLabelOff.Size = new System.Drawing.Size(74, 17);
            this._radioButtonLabelOff.TabIndex = 0;
            this._radioButtonLabelOff.TabStop = true;
            this._radioButtonLabelOff.Text = "Labels Off";
            this._radioButtonLabelOff.UseVisualStyleBackColor = true;
            this._radioButtonLabelOff.Click += new System.EventHandler(this._radioButtonLabelOff_Click);
            // 
            // _radioButtonLabelCode
            // 
            this._radioButtonLabelCode.AutoSize = true;
            this._radioButtonLabelCode.Location = new System.Drawing.Point(5, 47);
            this._radioButtonLabelCode.Name = "_radioButtonLabelCode";
            this._radioButtonLabelCode.Size = new System.Drawing.Size(83, 17);
            this._radioButtonLabelCode.TabIndex = 0;
            this._radioButtonLabelCode.TabStop = true;
            this._radioButtonLabelCode.Text = "Code Labels";
            this._radioButtonLabelCode.UseVisualStyleBackColor = true;
            this._radioButtonLabelCode.Click += new System.EventHandler(this._radioButtonLabelCode_Click);
            // 
            // _chooseFontDialog
            // 
            this._chooseFontDialog.ShowColor = true;
            // 
            // GoogleMapsPropertiesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._btnCancel;
            this.ClientSize = new System.Drawing.Size(464, 349);
            this.Controls.Add(this._panelLeft);
            this.Controls.Add(this._panelRight);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(467, 383);
            this.Name = "LabelSelectionForm";
            this.Text = "Label Selection";
            this._panelRight.ResumeLayout(false);
            this._panelButtons.ResumeLayout(false);
            this._gbLabelPosition.ResumeLayout(false);
            this._gpBoxBackground.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._radioGroupBackground.Properties)).EndInit();
            this._panelLeft.ResumeLayout(false);
            this._grBoxSelectMapLayerToLabel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._listLayers)).EndInit();
            this._gbBoxSelectLabelFields.ResumeLayout(false);
            this._panelCtrlOffCodeName.ResumeLayout(false);
            this._panelCtrlOffCodeName.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel _panelRight;
        private System.Windows.Forms.GroupBox _gpBoxBackground;
        private System.Windows.Forms.Panel _panelLeft;
        private System.Windows.Forms.GroupBox _gbBoxSelectLabelFields;
        private System.Windows.Forms.Panel _panelButtons;
        private System.Windows.Forms.Button _btnFont;
        private System.Windows.Forms.Button _btnCancel;
        private System.Windows.Forms.Button _btnOK;
        private System.Windows.Forms.GroupBox _grBoxSelectMapLayerToLabel;
        private System.Windows.Forms.FontDialog _chooseFontDialog;
        private DevExpress.XtraEditors.RadioGroup _radioGroupBackground;
        private DevExpress.XtraEditors.ListBoxControl _listLayers;
        private System.Windows.Forms.RadioButton _radioButtonLabelName;
        private System.Windows.Forms.RadioButton _radioButtonLabelCode;
        private System.Windows.Forms.RadioButton _radioButtonLabelOff;
        private System.Windows.Forms.Panel _panelCtrlOffCodeName;
        private System.Windows.Forms.GroupBox _gbLabelPosition;
        private LabelPositionCtrl _labelPositionCtrl;
    }
}
