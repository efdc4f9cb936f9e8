namespace Midavik.Plugins.MapAnalystControl.GeoSeriesGui
{
    partial class GeoSerieItemEditForm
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
            this._itemEditGrid = new Midavik.Plugins.MapAnalystControl.GeoSeriesGui.GeoSeriesItemEditGridControl();
            this._panelButtons = new System.Windows.Forms.Panel();
            this._btnOK = new System.Windows.Forms.Button();
            this._btnCancel = new System.Windows.Forms.Button();
            this._panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // _itemEditGrid
            // 
            this._itemEditGrid.AutoScroll = true;
            this._itemEditGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._itemEditGrid.Location = new System.Drawing.Point(0, 0);
            this._itemEditGrid.Name = "_itemEditGrid";
            this._itemEditGrid.Size = new System.Drawing.Size(384, 222);
            this._itemEditGrid.TabIndex = 0;
            // 
            // _panelButtons
            // 
            this._panelButtons.Controls.Add(this._btnOK);
            this._panelButtons.Controls.Add(this._btnCancel);
            this._panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._panelButtons.Location = new System.Drawing.Point(0, 222);
            this._panelButtons.Name = "_panelButtons";
            this._panelButtons.Size = new System.Drawing.Size(384, 39);
            this._panelButtons.TabIndex = 1;
            // 
            // _btnOK
            // 
            this._btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._btnOK.Location = new System.Drawing.Point(216, 8);
            this._btnOK.Name = "_btnOK";
            this._btnOK.Size = new System.Drawing.Size(75, 23);
            this._btnOK.TabIndex = 0;
            this._btnOK.Text = "OK";
            this._btnOK.UseVisualStyleBackColor = true;
            // 
            // _btnCancel
            // 
            this._btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btnCancel.Location = new System.Drawing.Point(297, 8);
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.Size = new System.Drawing.Size(75, 23);
            this._btnCancel.TabIndex = 1;
            this._btnCancel.Text = "Cancel";
            this._btnCancel.UseVisualStyleBackColor = true;
            // 
            // GeoSerieItemEditForm
            // 
            this.AcceptButton = this._btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._btnCancel;
            this.ClientSize = new System.Drawing.Size(384, 261);
            this.Controls.Add(this._itemEditGrid);
            this.Controls.Add(this._panelButtons);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "GeoSerieItemEditForm";
            this.ShowInTaskbar = false;
            this._panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private GeoSeriesItemEditGridControl _itemEditGrid;
        private System.Windows.Forms.Panel _panelButtons;
        private System.Windows.Forms.Button _btnOK;
        private System.Windows.Forms.Button _btnCancel;
    }
}
