namespace Midavik.Plugins.MapAnalystControl
{
    partial class AnalystLayerGuiControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.bsAnalystBaseLayers = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.bsAnalystBaseLayers)).BeginInit();
            this.SuspendLayout();
            // 
            // AnalystLayerGuiControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "AnalystLayerGuiControl";
            ((System.ComponentModel.ISupportInitialize)(this.bsAnalystBaseLayers)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.BindingSource bsAnalystBaseLayers;
        private DevExpress.XtraTreeList.TreeList treeList1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn _tlcName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn _tlcVisible;
        private DevExpress.XtraTreeList.Columns.TreeListColumn _tlcShowLabel;
        private DevExpress.XtraTreeList.Columns.TreeListColumn _tlcShownLabelType;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit _tlcRepCheckBoxEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit _tlcRepCheckBoxShowLabelEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox _tlcRepComboBoxShowLabelTypeEdit;
    }
}
