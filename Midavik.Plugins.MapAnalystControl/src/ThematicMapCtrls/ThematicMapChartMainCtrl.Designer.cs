namespace Midavik.Plugins.MapAnalystControl.ThematicMapCtrls
{
    partial class ThematicMapChartMainCtrl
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
            this._panelTop = new System.Windows.Forms.Panel();
            this._gbRulesSet = new System.Windows.Forms.GroupBox();
            this._rulesSelection = new System.Windows.Forms.Panel();
            this._rbLabelsOnOff = new DevExpress.XtraEditors.RadioGroup();
            this._btnFont = new DevExpress.XtraEditors.SimpleButton();
            this._cbHoldScale = new System.Windows.Forms.CheckBox();
            this._cbChartHeight = new System.Windows.Forms.ComboBox();
            this._cbDynamicChartSize = new System.Windows.Forms.CheckBox();
            this._deleteRowButton = new DevExpress.XtraEditors.SimpleButton();
            this._newRowButton = new DevExpress.XtraEditors.SimpleButton();
            this._lblChartHeight = new System.Windows.Forms.Label();
            this._cbChartWidth = new System.Windows.Forms.ComboBox();
            this._lblFonts = new System.Windows.Forms.Label();
            this._lblChartSize = new System.Windows.Forms.Label();
            this._thematicMapChartFieldsSetCtrl = new Midavik.Plugins.MapAnalystControl.ThematicMapCtrls.ThematicMapVisibleChartFieldsSetCtrl();
            this._thematicMapConfigCtrl = new Midavik.Plugins.MapAnalystControl.ThematicMapCtrls.ThematicMapConfigCtrl();
            this._panelTop.SuspendLayout();
            this._gbRulesSet.SuspendLayout();
            this._rulesSelection.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._rbLabelsOnOff.Properties)).BeginInit();
            this.SuspendLayout();
            //
            // _panelTop
            //
            this._panelTop.Controls.Add(this._thematicMapConfigCtrl);
            this._panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this._panelTop.Location = new System.Drawing.Point(0, 0);
            this._panelTop.Name = "_panelTop";
            this._panelTop.Size = new System.Drawing.Size(573, 76);
            this._panelTop.TabIndex = 2;
            //
            // _gbRulesSet
            //
            this._gbRulesSet.Controls.Add(this._thematicMapChartFieldsSetCtrl);
            this._gbRulesSet.Controls.Add(this._rulesSelection);
            this._gbRulesSet.Dock = System.Windows.Forms.DockStyle.Fill;
            this._gbRulesSet.Location = new System.Drawing.Point(0, 76);
            this._gbRulesSet.Name = "_gbRulesSet";
            this._gbRulesSet.Size = new System.Drawing.Size(573, 419);
            this._gbRulesSet.TabIndex = 3;
            this._gbRulesSet.TabStop = false;
            //
            // _rulesSelection
            //
            this._rulesSelection.Controls.Add(this._rbLabelsOnOff);
            this._rulesSelection.Controls.Add(this._btnFont);
            this._rulesSelection.Controls.Add(this._cbHoldScale);
            this._rulesSelection.Controls.Add(this._cbChartHeight);
            this._rulesSelection.Controls.Add(this._cbDynamicChartSize);
            this._rulesSelection.Controls.Add(this._deleteRowButton);
            this._rulesSelection.Controls.Add(this._newRowButton);
            this._rulesSelection.Controls.Add(this._lblChartHeight);
            this._rulesSelection.Controls.Add(this._cbChartWidth);
            this._rulesSelection.Controls.Add(this._lblFonts);
            this._rulesSelection.Controls.Add(this._lblChartSize);
            this._rulesSelection.Dock = System.Windows.Forms.DockStyle.Top;
            this._rulesSelection.Location = new System.Drawing.Point(3, 17);
            this._rulesSelection.Name = "_rulesSelection";
            this._rulesSelection.Size = new System.Drawing.Size(567, 64);
            this._rulesSelection.TabIndex = 3;
            //
            // _rbLabelsOnOff
            //
            this._rbLabelsOnOff.Location = new System.Drawing.Point(154, 31);
            this._rbLabelsOnOff.Name = "_rbLabelsOnOff";
            this._rbLabelsOnOff.Properties.AllowFocused = false;
            this._rbLabelsOnOff.Properties.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(245)))), ((int)(((byte)(241)))));
            this._rbLabelsOnOff.Properties.Appearance.BackColor2 = System.Drawing.SystemColors.Control;
            this._rbLabelsOnOff.Properties.Appearance.BorderColor = System.Drawing.SystemColors.Control;
            this._rbLabelsOnOff.Properties.Appearance.Options.UseBackColor = true;
            this._rbLabelsOnOff.Properties.Appearance.Options.UseBorderColor = true;
            this._rbLabelsOnOff.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._rbLabelsOnOff.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(1, "On"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(0, "Off")});
            this._rbLabelsOnOff.Size = new System.Drawing.Size(149, 24);
            this._rbLabelsOnOff.TabIndex = 1;
            //
            // _btnFont
            //
            this._btnFont.Location = new System.Drawing.Point(85, 32);
            this._btnFont.Name = "_btnFont";
            this._btnFont.Size = new System.Drawing.Size(63, 23);
            this._btnFont.TabIndex = 7;
            this._btnFont.Text = "Font";
            this._btnFont.ToolTip = "Label Font";
            this._btnFont.Click += new System.EventHandler(this._btnFont_Click);
            //
            // _cbHoldScale
            //
            this._cbHoldScale.AutoSize = true;
            this._cbHoldScale.Location = new System.Drawing.Point(436, 7);
            this._cbHoldScale.Name = "_cbHoldScale";
            this._cbHoldScale.Size = new System.Drawing.Size(75, 17);
            this._cbHoldScale.TabIndex = 4;
            this._cbHoldScale.Text = "Hold Scale";
            this._cbHoldScale.UseVisualStyleBackColor = true;
            //
            // _cbChartHeight
            //
            this._cbChartHeight.FormattingEnabled = true;
            this._cbChartHeight.Location = new System.Drawing.Point(241, 5);
            this._cbChartHeight.Name = "_cbChartHeight";
            this._cbChartHeight.Size = new System.Drawing.Size(62, 21);
            this._cbChartHeight.TabIndex = 6;
            //
            // _cbDynamicChartSize
            //
            this._cbDynamicChartSize.AutoSize = true;
            this._cbDynamicChartSize.Location = new System.Drawing.Point(324, 7);
            this._cbDynamicChartSize.Name = "_cbDynamicChartSize";
            this._cbDynamicChartSize.Size = new System.Drawing.Size(77, 17);
            this._cbDynamicChartSize.TabIndex = 4;
            this._cbDynamicChartSize.Text = "Graduated";
            this._cbDynamicChartSize.UseVisualStyleBackColor = true;
            //
            // _deleteRowButton
            //
            this._deleteRowButton.Location = new System.Drawing.Point(436, 32);
            this._deleteRowButton.Name = "_deleteRowButton";
            this._deleteRowButton.Size = new System.Drawing.Size(106, 23);
            this._deleteRowButton.TabIndex = 5;
            this._deleteRowButton.Text = "Remove Data Row";
            this._deleteRowButton.Click += new System.EventHandler(this._deleteRowButton_Click);
            //
            // _newRowButton
            //
            this._newRowButton.Location = new System.Drawing.Point(324, 32);
            this._newRowButton.Name = "_newRowButton";
            this._newRowButton.Size = new System.Drawing.Size(106, 23);
            this._newRowButton.TabIndex = 5;
            this._newRowButton.Text = "Add Data Row";
            this._newRowButton.Click += new System.EventHandler(this._newRowButton_Click);
            //
            // _lblChartHeight
            //
            this._lblChartHeight.AutoSize = true;
            this._lblChartHeight.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this._lblChartHeight.Location = new System.Drawing.Point(154, 8);
            this._lblChartHeight.Name = "_lblChartHeight";
            this._lblChartHeight.Size = new System.Drawing.Size(81, 13);
            this._lblChartHeight.TabIndex = 0;
            this._lblChartHeight.Text = "Chart Height:";
            //
            // _cbChartWidth
            //
            this._cbChartWidth.FormattingEnabled = true;
            this._cbChartWidth.Location = new System.Drawing.Point(86, 5);
            this._cbChartWidth.Name = "_cbChartWidth";
            this._cbChartWidth.Size = new System.Drawing.Size(62, 21);
            this._cbChartWidth.TabIndex = 3;
            //
            // _lblFonts
            //
            this._lblFonts.AutoSize = true;
            this._lblFonts.Location = new System.Drawing.Point(5, 37);
            this._lblFonts.Name = "_lblFonts";
            this._lblFonts.Size = new System.Drawing.Size(41, 13);
            this._lblFonts.TabIndex = 0;
            this._lblFonts.Text = "Labels:";
            //
            // _lblChartSize
            //
            this._lblChartSize.AutoSize = true;
            this._lblChartSize.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this._lblChartSize.Location = new System.Drawing.Point(3, 8);
            this._lblChartSize.Name = "_lblChartSize";
            this._lblChartSize.Size = new System.Drawing.Size(77, 13);
            this._lblChartSize.TabIndex = 0;
            this._lblChartSize.Text = "Chart Width:";
            //
            // _thematicMapChartFieldsSetCtrl
            //
            this._thematicMapChartFieldsSetCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._thematicMapChartFieldsSetCtrl.Location = new System.Drawing.Point(3, 81);
            this._thematicMapChartFieldsSetCtrl.Name = "_thematicMapChartFieldsSetCtrl";
            this._thematicMapChartFieldsSetCtrl.Size = new System.Drawing.Size(567, 335);
            this._thematicMapChartFieldsSetCtrl.TabIndex = 4;
            //
            // _thematicMapConfigCtrl
            //
            this._thematicMapConfigCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._thematicMapConfigCtrl.Location = new System.Drawing.Point(0, 0);
            this._thematicMapConfigCtrl.Name = "_thematicMapConfigCtrl";
            this._thematicMapConfigCtrl.Size = new System.Drawing.Size(573, 76);
            this._thematicMapConfigCtrl.TabIndex = 0;
            //
            // ThematicMapChartMainCtrl
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._gbRulesSet);
            this.Controls.Add(this._panelTop);
            this.Name = "ThematicMapChartMainCtrl";
            this.Size = new System.Drawing.Size(573, 495);
            this._panelTop.ResumeLayout(false);
            this._gbRulesSet.ResumeLayout(false);
            this._rulesSelection.ResumeLayout(false);
            this._rulesSelection.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._rbLabelsOnOff.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel _panelTop;
        private ThematicMapConfigCtrl _thematicMapConfigCtrl;
        private System.Windows.Forms.GroupBox _gbRulesSet;
        private ThematicMapVisibleChartFieldsSetCtrl _thematicMapChartFieldsSetCtrl;
        private System.Windows.Forms.Panel _rulesSelection;
        private DevExpress.XtraEditors.RadioGroup _rbLabelsOnOff;
        private DevExpress.XtraEditors.SimpleButton _btnFont;
        private System.Windows.Forms.CheckBox _cbHoldScale;
        private System.Windows.Forms.ComboBox _cbChartHeight;
        private System.Windows.Forms.CheckBox _cbDynamicChartSize;
        private DevExpress.XtraEditors.SimpleButton _deleteRowButton;
        private DevExpress.XtraEditors.SimpleButton _newRowButton;
        private System.Windows.Forms.Label _lblChartHeight;
        private System.Windows.Forms.ComboBox _cbChartWidth;
        private System.Windows.Forms.Label _lblFonts;
        private System.Windows.Forms.Label _lblChartSize;


    }
}
