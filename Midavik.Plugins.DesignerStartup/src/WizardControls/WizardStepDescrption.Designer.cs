namespace Midavik.Plugins.DesignerStartup.WizardControls
{
    partial class WizardStepDescrption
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
            this._lblDescription = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // _lblDescription
            // 
            this._lblDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblDescription.Location = new System.Drawing.Point(0, 0);
            this._lblDescription.Name = "_lblDescription";
            this._lblDescription.Padding = new System.Windows.Forms.Padding(8);
            this._lblDescription.Size = new System.Drawing.Size(311, 116);
            this._lblDescription.TabIndex = 0;
            this._lblDescription.Text = "Each step description";
            // 
            // WizardStepDescrption
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._lblDescription);
            this.Name = "WizardStepDescrption";
            this.Size = new System.Drawing.Size(311, 116);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label _lblDescription;
    }
}
