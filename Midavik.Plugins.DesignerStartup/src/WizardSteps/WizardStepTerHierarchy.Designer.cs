namespace Midavik.Plugins.DesignerStartup.WizardSteps
{
    partial class WizardStepTerHierarchy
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
            this._tablePanel = new System.Windows.Forms.TableLayoutPanel();
            this._lblName = new System.Windows.Forms.Label();
            this._lblCount = new System.Windows.Forms.Label();
            this._tablePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tablePanel
            // 
            this._tablePanel.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this._tablePanel.ColumnCount = 2;
            this._tablePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 195F));
            this._tablePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this._tablePanel.Controls.Add(this._lblName, 0, 0);
            this._tablePanel.Controls.Add(this._lblCount, 1, 0);
            this._tablePanel.Location = new System.Drawing.Point(0, 0);
            this._tablePanel.Name = "_tablePanel";
            this._tablePanel.RowCount = 2;
            this._tablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tablePanel.Size = new System.Drawing.Size(275, 50);
            this._tablePanel.TabIndex = 0;
            // 
            // _lblName
            // 
            this._lblName.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblName.Location = new System.Drawing.Point(4, 1);
            this._lblName.Name = "_lblName";
            this._lblName.Size = new System.Drawing.Size(189, 20);
            this._lblName.TabIndex = 0;
            this._lblName.Text = "label1";
            this._lblName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _lblCount
            // 
            this._lblCount.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblCount.Location = new System.Drawing.Point(200, 1);
            this._lblCount.Name = "_lblCount";
            this._lblCount.Size = new System.Drawing.Size(74, 20);
            this._lblCount.TabIndex = 1;
            this._lblCount.Text = "label2";
            this._lblCount.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // WizardStepTerHierarchy
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this._tablePanel);
            this.Name = "WizardStepTerHierarchy";
            this.Size = new System.Drawing.Size(382, 175);
            this._tablePanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel _tablePanel;
        private System.Windows.Forms.Label _lblName;
        private System.Windows.Forms.Label _lblCount;
    }
}
