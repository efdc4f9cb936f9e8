namespace Midavik.Plugins.MapAnalystControl.ThematicMapCtrls
{
    partial class ThematicMapConfigCtrl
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
            this._lblSourceLayer = new System.Windows.Forms.Label();
            this._lblThematicMapTemplate = new System.Windows.Forms.Label();
            this._lblMapName = new System.Windows.Forms.Label();
            this._txtThematicMapTemplate = new System.Windows.Forms.Label();
            this._txtMapName = new System.Windows.Forms.TextBox();
            this._cbLayers = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // _lblSourceLayer
            // 
            this._lblSourceLayer.AutoSize = true;
            this._lblSourceLayer.Location = new System.Drawing.Point(3, 10);
            this._lblSourceLayer.Name = "_lblSourceLayer";
            this._lblSourceLayer.Size = new System.Drawing.Size(36, 13);
            this._lblSourceLayer.TabIndex = 0;
            this._lblSourceLayer.Text = "Level:";
            // 
            // _lblThematicMapTemplate
            // 
            this._lblThematicMapTemplate.AutoSize = true;
            this._lblThematicMapTemplate.Location = new System.Drawing.Point(3, 32);
            this._lblThematicMapTemplate.Name = "_lblThematicMapTemplate";
            this._lblThematicMapTemplate.Size = new System.Drawing.Size(124, 13);
            this._lblThematicMapTemplate.TabIndex = 1;
            this._lblThematicMapTemplate.Text = "Thematic Map Template:";
            // 
            // _lblMapName
            // 
            this._lblMapName.AutoSize = true;
            this._lblMapName.Location = new System.Drawing.Point(3, 56);
            this._lblMapName.Name = "_lblMapName";
            this._lblMapName.Size = new System.Drawing.Size(56, 13);
            this._lblMapName.TabIndex = 2;
            this._lblMapName.Text = "Map name";
            // 
            // _txtThematicMapTemplate
            // 
            this._txtThematicMapTemplate.AutoSize = true;
            this._txtThematicMapTemplate.Location = new System.Drawing.Point(134, 32);
            this._txtThematicMapTemplate.Name = "_txtThematicMapTemplate";
            this._txtThematicMapTemplate.Size = new System.Drawing.Size(139, 13);
            this._txtThematicMapTemplate.TabIndex = 3;
            this._txtThematicMapTemplate.Text = ".................................";
            // 
            // _txtMapName
            // 
            this._txtMapName.Location = new System.Drawing.Point(137, 53);
            this._txtMapName.Name = "_txtMapName";
            this._txtMapName.Size = new System.Drawing.Size(233, 20);
            this._txtMapName.TabIndex = 4;
            // 
            // _cbLayers
            // 
            this._cbLayers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cbLayers.FormattingEnabled = true;
            this._cbLayers.Location = new System.Drawing.Point(137, 10);
            this._cbLayers.Name = "_cbLayers";
            this._cbLayers.Size = new System.Drawing.Size(233, 21);
            this._cbLayers.TabIndex = 5;
            this._cbLayers.SelectedIndexChanged += new System.EventHandler(this._cbLayers_SelectedIndexChanged);
            // 
            // ThematicMapConfigCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._cbLayers);
            this.Controls.Add(this._txtMapName);
            this.Controls.Add(this._txtThematicMapTemplate);
            this.Controls.Add(this._lblMapName);
            this.Controls.Add(this._lblThematicMapTemplate);
            this.Controls.Add(this._lblSourceLayer);
            this.Name = "ThematicMapConfigCtrl";
            this.Size = new System.Drawing.Size(390, 92);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label _lblSourceLayer;
        private System.Windows.Forms.Label _lblThematicMapTemplate;
        private System.Windows.Forms.Label _lblMapName;
        private System.Windows.Forms.Label _txtThematicMapTemplate;
        private System.Windows.Forms.TextBox _txtMapName;
        private System.Windows.Forms.ComboBox _cbLayers;

    }
}
