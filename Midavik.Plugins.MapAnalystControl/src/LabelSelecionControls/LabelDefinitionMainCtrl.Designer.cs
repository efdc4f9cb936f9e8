namespace Midavik.Plugins.MapAnalystControl.LabelSelecionControls
{
    partial class LabelDefinitionMainCtrl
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


		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            this._panelButtons = new System.Windows.Forms.Panel();
            this._labelPositionCtrl = new Midavik.Plugins.MapAnalystControl.LabelSelecionControls.LabelPositionCtrl();
            this._btnFont = new System.Windows.Forms.Button();
            this._gpBoxBackground = new System.Windows.Forms.GroupBox();
            this._radioGroupBackground = new DevExpress.XtraEditors.RadioGroup();
            this._gbBoxSelectLabelFields = new System.Windows.Forms.GroupBox();
            this._panelCtrlOffCodeName = new System.Windows.Forms.Panel();
            this._radioButtonLabelName = new System.Windows.Forms.RadioButton();
            this._radioButtonLabelOff = new System.Windows.Forms.RadioButton();
            this._radioButtonLabelCode = new System.Windows.Forms.RadioButton();
            this.splitContainerControlBackgroundLabelOnOff = new DevExpress.XtraEditors.SplitContainerControl();
            this._chooseFontDialog = new System.Windows.Forms.FontDialog();
            this._panelButtons.SuspendLayout();
            this._gpBoxBackground.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._radioGroupBackground.Properties)).BeginInit();
            this._gbBoxSelectLabelFields.SuspendLayout();
            this._panelCtrlOffCodeName.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControlBackgroundLabelOnOff)).BeginInit();
            this.splitContainerControlBackgroundLabelOnOff.SuspendLayout();
            this.SuspendLayout();
            // 
            // _panelButtons
            // 
            this._panelButtons.Controls.Add(this._labelPositionCtrl);
            this._panelButtons.Controls.Add(this._btnFont);
            this._panelButtons.Dock = System.Windows.Forms.DockStyle.Top;
            this._panelButtons.Location = new System.Drawing.Point(3, 3);
            this._panelButtons.Name = "_panelButtons";
            this._panelButtons.Size = new System.Drawing.Size(370, 85);
            this._panelButtons.TabIndex = 5;
            // 
            // _labelPositionCtrl
            // 
            this._labelPositionCtrl.LabelPosition = TatukGIS.NDK.TGIS_LabelPositions.gisLabelPos_MiddleCenter;
            this._labelPositionCtrl.Location = new System.Drawing.Point(5, 3);
            this._labelPositionCtrl.Name = "_labelPositionCtrl";
            this._labelPositionCtrl.Size = new System.Drawing.Size(134, 80);
            this._labelPositionCtrl.TabIndex = 3;
            this._labelPositionCtrl.LabelPositionChanged += new System.EventHandler(this._labelPositionCtrl_LabelPositionChanged);
            // 
            // _btnFont
            // 
            this._btnFont.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnFont.Location = new System.Drawing.Point(288, 6);
            this._btnFont.Name = "_btnFont";
            this._btnFont.Size = new System.Drawing.Size(75, 23);
            this._btnFont.TabIndex = 2;
            this._btnFont.Text = "Font";
            this._btnFont.UseVisualStyleBackColor = true;
            this._btnFont.Click += new System.EventHandler(this._btnFont_Click);
            // 
            // _gpBoxBackground
            // 
            this._gpBoxBackground.Controls.Add(this._radioGroupBackground);
            this._gpBoxBackground.Dock = System.Windows.Forms.DockStyle.Fill;
            this._gpBoxBackground.Location = new System.Drawing.Point(0, 0);
            this._gpBoxBackground.Name = "_gpBoxBackground";
            this._gpBoxBackground.Size = new System.Drawing.Size(172, 127);
            this._gpBoxBackground.TabIndex = 4;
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
            this._radioGroupBackground.Size = new System.Drawing.Size(166, 107);
            this._radioGroupBackground.TabIndex = 0;
            this._radioGroupBackground.SelectedIndexChanged += new System.EventHandler(this._radioGroupBackground_SelectedIndexChanged);
            // 
            // _gbBoxSelectLabelFields
            // 
            this._gbBoxSelectLabelFields.Controls.Add(this._panelCtrlOffCodeName);
            this._gbBoxSelectLabelFields.Dock = System.Windows.Forms.DockStyle.Top;
            this._gbBoxSelectLabelFields.Location = new System.Drawing.Point(0, 0);
            this._gbBoxSelectLabelFields.Name = "_gbBoxSelectLabelFields";
            this._gbBoxSelectLabelFields.Size = new System.Drawing.Size(186, 123);
            this._gbBoxSelectLabelFields.TabIndex = 2;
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
            this._panelCtrlOffCodeName.Size = new System.Drawing.Size(180, 103);
            this._panelCtrlOffCodeName.TabIndex = 2;
            // 
            // _radioButtonLabelName
            // 
            this._radioButtonLabelName.AutoSize = true;
            this._radioButtonLabelName.Location = new System.Drawing.Point(5, 79);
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
            // splitContainerControlBackgroundLabelOnOff
            //
            this.splitContainerControlBackgroundLabelOnOff.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitContainerControlBackgroundLabelOnOff.Location = new System.Drawing.Point(3, 88);
            this.splitContainerControlBackgroundLabelOnOff.Name = "splitContainerControlBackgroundLabelOnOff";
            // 
            // splitContainerControlBackgroundLabelOnOff.Panel1
            // 
            this.splitContainerControlBackgroundLabelOnOff.Panel1.Controls.Add(this._gbBoxSelectLabelFields);
            this.splitContainerControlBackgroundLabelOnOff.Panel1.Text = "Panel1";
            // 
            // splitContainerControlBackgroundLabelOnOff.Panel2
            // 
            this.splitContainerControlBackgroundLabelOnOff.Panel2.Controls.Add(this._gpBoxBackground);
            this.splitContainerControlBackgroundLabelOnOff.Panel2.Text = "Panel2";
            this.splitContainerControlBackgroundLabelOnOff.Size = new System.Drawing.Size(370, 127);
            this.splitContainerControlBackgroundLabelOnOff.SplitterPosition = 186;
            this.splitContainerControlBackgroundLabelOnOff.TabIndex = 6;
            this.splitContainerControlBackgroundLabelOnOff.Text = "splitContainerControl1";
            // 
            // _chooseFontDialog
            // 
            this._chooseFontDialog.ShowColor = true;
            // 
            // LabelDefinitionMainCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainerControlBackgroundLabelOnOff);
            this.Controls.Add(this._panelButtons);
            this.Name = "LabelDefinitionMainCtrl";
            this.Padding = new System.Windows.Forms.Padding(3);
            this.Size = new System.Drawing.Size(376, 242);
            this._panelButtons.ResumeLayout(false);
            this._gpBoxBackground.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._radioGroupBackground.Properties)).EndInit();
            this._gbBoxSelectLabelFields.ResumeLayout(false);
            this._panelCtrlOffCodeName.ResumeLayout(false);
            this._panelCtrlOffCodeName.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControlBackgroundLabelOnOff)).EndInit();
            this.splitContainerControlBackgroundLabelOnOff.ResumeLayout(false);
            this.ResumeLayout(false);

        }

		#endregion

		private System.Windows.Forms.Panel _panelButtons;
		private LabelPositionCtrl _labelPositionCtrl;
		private System.Windows.Forms.Button _btnFont;
		private System.Windows.Forms.GroupBox _gpBoxBackground;
		private DevExpress.XtraEditors.RadioGroup _radioGroupBackground;
		private System.Windows.Forms.GroupBox _gbBoxSelectLabelFields;
		private System.Windows.Forms.Panel _panelCtrlOffCodeName;
		private System.Windows.Forms.RadioButton _radioButtonLabelName;
		private System.Windows.Forms.RadioButton _radioButtonLabelOff;
		private System.Windows.Forms.RadioButton _radioButtonLabelCode;
		private DevExpress.XtraEditors.SplitContainerControl splitContainerControlBackgroundLabelOnOff;
		private System.Windows.Forms.FontDialog _chooseFontDialog;
	}
}
