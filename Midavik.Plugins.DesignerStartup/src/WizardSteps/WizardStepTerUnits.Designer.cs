namespace Midavik.Plugins.DesignerStartup.WizardSteps
{
    partial class WizardStepTerUnits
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this._comboTeritoryUnits = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // _comboTeritoryUnits
            // 
            this._comboTeritoryUnits.FormattingEnabled = true;
            this._comboTeritoryUnits.Location = new System.Drawing.Point(3, 3);
            this._comboTeritoryUnits.Name = "_comboTeritoryUnits";
            this._comboTeritoryUnits.Size = new System.Drawing.Size(257, 21);
            this._comboTeritoryUnits.TabIndex = 0;
            this._comboTeritoryUnits.SelectedIndexChanged += new System.EventHandler(this._comboTeritoryUnits_SelectedIndexChanged);
            // 
            // WizardStepTerUnits
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this._comboTeritoryUnits);
            this.Name = "WizardStepTerUnits";
            this.Size = new System.Drawing.Size(299, 114);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ComboBox _comboTeritoryUnits;
    }
}
