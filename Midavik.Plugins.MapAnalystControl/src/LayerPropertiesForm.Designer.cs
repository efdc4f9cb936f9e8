namespace Midavik.Plugins.MapAnalystControl {
    
    
    partial class LayerPropertiesForm {
        
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private System.Windows.Forms.Panel _btnPanel;
        private System.Windows.Forms.Button _btnOK;
        private System.Windows.Forms.Button _btnCancel;
        private DevExpress.XtraTab.XtraTabControl layerPropertiesTab;
        
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this._btnPanel = new System.Windows.Forms.Panel();
            this._btnOK = new System.Windows.Forms.Button();
            this._btnCancel = new System.Windows.Forms.Button();
            this.layerPropertiesTab = new DevExpress.XtraTab.XtraTabControl();
            this._btnPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layerPropertiesTab)).BeginInit();
            this.SuspendLayout();
            // 
            // _btnPanel
            // 
            this._btnPanel.Controls.Add(this._btnOK);
            this._btnPanel.Controls.Add(this._btnCancel);
            this._btnPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._btnPanel.Location = new System.Drawing.Point(2, 318);
            this._btnPanel.Name = "_btnPanel";
            this._btnPanel.Size = new System.Drawing.Size(567, 31);
            this._btnPanel.TabIndex = 1;
            // 
            // _btnOK
            // 
            this._btnOK.Location = new System.Drawing.Point(190, 3);
            this._btnOK.Name = "_btnOK";
            this._btnOK.Size = new System.Drawing.Size(75, 23);
            this._btnOK.TabIndex = 1;
            this._btnOK.Text = "OK";
            this._btnOK.UseVisualStyleBackColor = true;
            this._btnOK.Click += new System.EventHandler(this._btnOK_Click);
            // 
            // _btnCancel
            // 
            this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btnCancel.Location = new System.Drawing.Point(271, 3);
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.Size = new System.Drawing.Size(75, 23);
            this._btnCancel.TabIndex = 0;
            this._btnCancel.Text = "Cancel";
            this._btnCancel.UseVisualStyleBackColor = true;
            this._btnCancel.Click += new System.EventHandler(this._btnCancel_Click);
            // 
            // layerPropertiesTab
            // 
            this.layerPropertiesTab.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.layerPropertiesTab.BorderStylePage = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.layerPropertiesTab.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layerPropertiesTab.Location = new System.Drawing.Point(2, 2);
            this.layerPropertiesTab.Name = "layerPropertiesTab";
            this.layerPropertiesTab.Size = new System.Drawing.Size(567, 316);
            this.layerPropertiesTab.TabIndex = 2;
            this.layerPropertiesTab.SelectedPageChanging += new DevExpress.XtraTab.TabPageChangingEventHandler(this.layerPropertiesTab_SelectedPageChanging);
            // 
            // LayerPropertiesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(571, 351);
            this.Controls.Add(this.layerPropertiesTab);
            this.Controls.Add(this._btnPanel);
            this.Name = "LayerPropertiesForm";
            this.Padding = new System.Windows.Forms.Padding(2);
            this.Text = "Layer Properties";
            this._btnPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layerPropertiesTab)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
