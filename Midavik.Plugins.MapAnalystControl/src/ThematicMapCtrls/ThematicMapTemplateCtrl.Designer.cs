namespace Midavik.Plugins.MapAnalystControl.ThematicMapCtrls
{
    partial class ThematicMapTemplateCtrl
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
            this._lbTemplateList = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // _lbTemplateList
            // 
            this._lbTemplateList.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._lbTemplateList.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lbTemplateList.FormattingEnabled = true;
            this._lbTemplateList.Location = new System.Drawing.Point(0, 0);
            this._lbTemplateList.Margin = new System.Windows.Forms.Padding(0);
            this._lbTemplateList.Name = "_lbTemplateList";
            this._lbTemplateList.Size = new System.Drawing.Size(150, 150);
            this._lbTemplateList.TabIndex = 0;
            this._lbTemplateList.SelectedIndexChanged += new System.EventHandler(this._lbTemplateList_SelectedIndexChanged);
            // 
            // ThematicMapTemplateCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._lbTemplateList);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ThematicMapTemplateCtrl";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListBox _lbTemplateList;
    }
}
