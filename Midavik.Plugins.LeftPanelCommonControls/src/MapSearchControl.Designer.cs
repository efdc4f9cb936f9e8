using System.Windows.Forms;

namespace Midavik.Plugins.LeftPanelCommonControls
{
    partial class MapSearchControl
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
            if (disposing && (components != null)) {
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
            this._txtSearchFilter = new System.Windows.Forms.TextBox();
            this._rbNameChecked = new System.Windows.Forms.RadioButton();
            this._rbCodeCecked = new System.Windows.Forms.RadioButton();
            this._panelFill = new System.Windows.Forms.Panel();
            this._panelTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // _panelTop
            // 
            this._panelTop.BackColor = System.Drawing.Color.White;
            this._panelTop.Controls.Add(this._txtSearchFilter);
            this._panelTop.Controls.Add(this._rbNameChecked);
            this._panelTop.Controls.Add(this._rbCodeCecked);
            this._panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this._panelTop.Location = new System.Drawing.Point(0, 0);
            this._panelTop.Name = "_panelTop";
            this._panelTop.Size = new System.Drawing.Size(339, 54);
            this._panelTop.TabIndex = 0;
            // 
            // _txtSearchFilter
            // 
            this._txtSearchFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._txtSearchFilter.Location = new System.Drawing.Point(3, 27);
            this._txtSearchFilter.Name = "_txtSearchFilter";
            this._txtSearchFilter.Size = new System.Drawing.Size(332, 21);
            this._txtSearchFilter.TabIndex = 2;
            this._txtSearchFilter.TextChanged += new System.EventHandler(this._txtSearchFilter_TextChanged);
            // 
            // _rbNameChecked
            // 
            this._rbNameChecked.AutoSize = true;
            this._rbNameChecked.Location = new System.Drawing.Point(75, 4);
            this._rbNameChecked.Name = "_rbNameChecked";
            this._rbNameChecked.Size = new System.Drawing.Size(52, 17);
            this._rbNameChecked.TabIndex = 1;
            this._rbNameChecked.TabStop = true;
            this._rbNameChecked.Text = "Name";
            this._rbNameChecked.UseVisualStyleBackColor = true;
            this._rbNameChecked.Click += new System.EventHandler(this._rbNameChecked_Click);
            // 
            // _rbCodeCecked
            // 
            this._rbCodeCecked.AutoSize = true;
            this._rbCodeCecked.Checked = true;
            this._rbCodeCecked.Location = new System.Drawing.Point(4, 4);
            this._rbCodeCecked.Name = "_rbCodeCecked";
            this._rbCodeCecked.Size = new System.Drawing.Size(50, 17);
            this._rbCodeCecked.TabIndex = 0;
            this._rbCodeCecked.TabStop = true;
            this._rbCodeCecked.Text = "Code";
            this._rbCodeCecked.UseVisualStyleBackColor = true;
            this._rbCodeCecked.Click += new System.EventHandler(this._rbCodeCecked_Click);
            // 
            // _panelFill
            // 
            this._panelFill.BackColor = System.Drawing.Color.White;
            this._panelFill.Dock = System.Windows.Forms.DockStyle.Fill;
            this._panelFill.Location = new System.Drawing.Point(0, 54);
            this._panelFill.Name = "_panelFill";
            this._panelFill.Size = new System.Drawing.Size(339, 96);
            this._panelFill.TabIndex = 1;
            // 
            // MapSearchControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._panelFill);
            this.Controls.Add(this._panelTop);
            this.Name = "MapSearchControl";
            this.Size = new System.Drawing.Size(339, 150);
            this._panelTop.ResumeLayout(false);
            this._panelTop.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel _panelTop;
        private System.Windows.Forms.RadioButton _rbCodeCecked;
        private Panel _panelFill;
        private TextBox _txtSearchFilter;
        private RadioButton _rbNameChecked;
    }
}
