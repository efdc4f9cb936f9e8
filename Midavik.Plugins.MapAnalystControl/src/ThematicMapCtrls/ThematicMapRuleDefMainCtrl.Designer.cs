namespace Midavik.Plugins.MapAnalystControl.ThematicMapCtrls
{
    partial class ThematicMapRuleDefMainCtrl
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
            this._gbRulesSet = new System.Windows.Forms.GroupBox();
            this._rulesSelection = new System.Windows.Forms.Panel();
            this._cbClassificationField = new DevExpress.XtraEditors.ComboBoxEdit();
            this._txtNumberOfCLasses = new System.Windows.Forms.TextBox();
            this._lblClassificationField = new System.Windows.Forms.Label();
            this._lblNumberOfClasses = new System.Windows.Forms.Label();
            this._panelTop = new System.Windows.Forms.Panel();
            this._rgLabelsToShow = new DevExpress.XtraEditors.RadioGroup();
            this._thematicMapRuleSetCtrl = new ThematicMapRuleSetCtrl();
            this._thematicMapConfigCtrl = new ThematicMapRangeConfigCtrl();
            this._gbRulesSet.SuspendLayout();
            this._rulesSelection.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._cbClassificationField.Properties)).BeginInit();
            this._panelTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._rgLabelsToShow.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // _gbRulesSet
            // 
            this._gbRulesSet.Controls.Add(this._thematicMapRuleSetCtrl);
            this._gbRulesSet.Controls.Add(this._rulesSelection);
            this._gbRulesSet.Dock = System.Windows.Forms.DockStyle.Fill;
            this._gbRulesSet.Location = new System.Drawing.Point(0, 108);
            this._gbRulesSet.Name = "_gbRulesSet";
            this._gbRulesSet.Size = new System.Drawing.Size(522, 387);
            this._gbRulesSet.TabIndex = 3;
            this._gbRulesSet.TabStop = false;
            // 
            // _rulesSelection
            // 
            this._rulesSelection.Controls.Add(this._cbClassificationField);
            this._rulesSelection.Controls.Add(this._txtNumberOfCLasses);
            this._rulesSelection.Controls.Add(this._lblClassificationField);
            this._rulesSelection.Controls.Add(this._lblNumberOfClasses);
            this._rulesSelection.Dock = System.Windows.Forms.DockStyle.Top;
            this._rulesSelection.Location = new System.Drawing.Point(3, 17);
            this._rulesSelection.Name = "_rulesSelection";
            this._rulesSelection.Size = new System.Drawing.Size(516, 58);
            this._rulesSelection.TabIndex = 3;
            // 
            // _cbClassificationField
            // 
            this._cbClassificationField.Location = new System.Drawing.Point(131, 5);
            this._cbClassificationField.Name = "_cbClassificationField";
            this._cbClassificationField.Properties.ActionButtonIndex = 1;
            this._cbClassificationField.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._cbClassificationField.Properties.SelectedIndexChanged += new System.EventHandler(this._cbClassificationField_Properties_SelectedIndexChanged);
            this._cbClassificationField.Properties.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.ExpressionEditorButtonClick);
            this._cbClassificationField.Size = new System.Drawing.Size(238, 20);
            this._cbClassificationField.TabIndex = 5;
            this._cbClassificationField.SelectedIndexChanged += new System.EventHandler(this._cbClassificationField_SelectedIndexChanged);
            // 
            // _txtNumberOfCLasses
            // 
            this._txtNumberOfCLasses.Location = new System.Drawing.Point(131, 31);
            this._txtNumberOfCLasses.Name = "_txtNumberOfCLasses";
            this._txtNumberOfCLasses.Size = new System.Drawing.Size(238, 20);
            this._txtNumberOfCLasses.TabIndex = 2;
            this._txtNumberOfCLasses.TextChanged += new System.EventHandler(this._txtNumberOfCLasses_TextChanged);
            // 
            // _lblClassificationField
            // 
            this._lblClassificationField.AutoSize = true;
            this._lblClassificationField.Location = new System.Drawing.Point(3, 8);
            this._lblClassificationField.Name = "_lblClassificationField";
            this._lblClassificationField.Size = new System.Drawing.Size(96, 13);
            this._lblClassificationField.TabIndex = 0;
            this._lblClassificationField.Text = "Classification field:";
            // 
            // _lblNumberOfClasses
            // 
            this._lblNumberOfClasses.AutoSize = true;
            this._lblNumberOfClasses.Location = new System.Drawing.Point(3, 34);
            this._lblNumberOfClasses.Name = "_lblNumberOfClasses";
            this._lblNumberOfClasses.Size = new System.Drawing.Size(94, 13);
            this._lblNumberOfClasses.TabIndex = 1;
            this._lblNumberOfClasses.Text = "Number of classes";
            // 
            // _panelTop
            // 
            this._panelTop.Controls.Add(this._rgLabelsToShow);
            this._panelTop.Controls.Add(this._thematicMapConfigCtrl);
            this._panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this._panelTop.Location = new System.Drawing.Point(0, 0);
            this._panelTop.Name = "_panelTop";
            this._panelTop.Size = new System.Drawing.Size(522, 108);
            this._panelTop.TabIndex = 4;
            // 
            // _rgLabelsToShow
            // 
            this._rgLabelsToShow.Location = new System.Drawing.Point(398, 9);
            this._rgLabelsToShow.Name = "_rgLabelsToShow";
            this._rgLabelsToShow.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(0, "Labels Off"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(1, "Code Labels"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(2, "Name labels")});
            this._rgLabelsToShow.Size = new System.Drawing.Size(105, 67);
            this._rgLabelsToShow.TabIndex = 4;
            // 
            // _thematicMapRuleSetCtrl
            // 
            this._thematicMapRuleSetCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._thematicMapRuleSetCtrl.Location = new System.Drawing.Point(3, 75);
            this._thematicMapRuleSetCtrl.Name = "_thematicMapRuleSetCtrl";
            this._thematicMapRuleSetCtrl.Size = new System.Drawing.Size(516, 309);
            this._thematicMapRuleSetCtrl.TabIndex = 4;
            // 
            // _thematicMapConfigCtrl
            // 
            this._thematicMapConfigCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._thematicMapConfigCtrl.Location = new System.Drawing.Point(0, 0);
            this._thematicMapConfigCtrl.Name = "_thematicMapConfigCtrl";
            this._thematicMapConfigCtrl.Size = new System.Drawing.Size(522, 108);
            this._thematicMapConfigCtrl.TabIndex = 0;
            this._thematicMapConfigCtrl.RangeScaleChanged += new System.EventHandler(this._thematicMapConfigCtrl_RangeScaleChanged);
            this._thematicMapConfigCtrl.SourceNameChanged += new System.EventHandler(this._thematicMapConfigCtrl_SourceNameChanged);
            this._thematicMapConfigCtrl.RangeSchemeChanged += new System.EventHandler(this._thematicMapConfigCtrl_RangeSchemeChanged);
            // 
            // ThematicMapRuleDefMainCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._gbRulesSet);
            this.Controls.Add(this._panelTop);
            this.Name = "ThematicMapRuleDefMainCtrl";
            this.Size = new System.Drawing.Size(522, 495);
            this._gbRulesSet.ResumeLayout(false);
            this._rulesSelection.ResumeLayout(false);
            this._rulesSelection.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._cbClassificationField.Properties)).EndInit();
            this._panelTop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._rgLabelsToShow.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.GroupBox _gbRulesSet;
        private ThematicMapRuleSetCtrl _thematicMapRuleSetCtrl;
        private System.Windows.Forms.Panel _rulesSelection;
        private DevExpress.XtraEditors.ComboBoxEdit _cbClassificationField;
        private System.Windows.Forms.TextBox _txtNumberOfCLasses;
        private System.Windows.Forms.Label _lblClassificationField;
        private System.Windows.Forms.Label _lblNumberOfClasses;
        private System.Windows.Forms.Panel _panelTop;
        private DevExpress.XtraEditors.RadioGroup _rgLabelsToShow;
        private ThematicMapRangeConfigCtrl _thematicMapConfigCtrl;
    }
}
