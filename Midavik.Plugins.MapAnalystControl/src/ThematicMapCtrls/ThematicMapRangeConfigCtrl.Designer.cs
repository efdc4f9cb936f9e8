using System;
using System.Windows.Forms;

namespace Midavik.Plugins.MapAnalystControl.ThematicMapCtrls
{
    partial class ThematicMapRangeConfigCtrl
    {
        /// Required designer variable.
        private System.ComponentModel.IContainer components = null;

        /// Clean up any resources being used.
        /// true if managed resources should be disposed; otherwise, false.
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        private void InitializeComponent()
        {
            this._lblSourceLayer = new System.Windows.Forms.Label();
            this._lblThematicMapTemplate = new System.Windows.Forms.Label();
            this._lblMapName = new System.Windows.Forms.Label();
            this._txtMapName = new System.Windows.Forms.TextBox();
            this._cbLayers = new System.Windows.Forms.ComboBox();
            this.cbRangeType = new System.Windows.Forms.ComboBox();
            this.cbScaleType = new System.Windows.Forms.ComboBox();
            this._lblScaleType = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // _lblSourceLayer
            this._lblSourceLayer.AutoSize = true;
            this._lblSourceLayer.Location = new System.Drawing.Point(3, 13);
            this._lblSourceLayer.Name = "_lblSourceLayer";
            this._lblSourceLayer.Size = new System.Drawing.Size(36, 13);
            this._lblSourceLayer.TabIndex = 0;
            this._lblSourceLayer.Text = "Level:";
            // _lblThematicMapTemplate
            this._lblThematicMapTemplate.AutoSize = true;
            this._lblThematicMapTemplate.Location = new System.Drawing.Point(3, 37);
            this._lblThematicMapTemplate.Name = "_lblThematicMapTemplate";
            this._lblThematicMapTemplate.Size = new System.Drawing.Size(124, 13);
            this._lblThematicMapTemplate.TabIndex = 1;
            this._lblThematicMapTemplate.Text = "Thematic Map Template:";
            // _lblMapName
            this._lblMapName.AutoSize = true;
            this._lblMapName.Location = new System.Drawing.Point(3, 82);
            this._lblMapName.Name = "_lblMapName";
            this._lblMapName.Size = new System.Drawing.Size(60, 13);
            this._lblMapName.TabIndex = 2;
            this._lblMapName.Text = "Map name:";
            // _txtMapName
            this._txtMapName.Location = new System.Drawing.Point(137, 82);
            this._txtMapName.Name = "_txtMapName";
            this._txtMapName.Size = new System.Drawing.Size(233, 20);
            this._txtMapName.TabIndex = 4;
            // _cbLayers
            this._cbLayers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cbLayers.FormattingEnabled = true;
            this._cbLayers.Location = new System.Drawing.Point(137, 10);
            this._cbLayers.Name = "_cbLayers";
            this._cbLayers.Size = new System.Drawing.Size(233, 21);
            this._cbLayers.TabIndex = 5;
            this._cbLayers.SelectedIndexChanged += new System.EventHandler(this._cbLayers_SelectedIndexChanged);
            // cbRangeType
            this.cbRangeType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbRangeType.FormattingEnabled = true;
            this.cbRangeType.Location = new System.Drawing.Point(137, 34);
            this.cbRangeType.Name = "cbRangeType";
            this.cbRangeType.Size = new System.Drawing.Size(233, 21);
            this.cbRangeType.TabIndex = 6;
            this.cbRangeType.SelectedIndexChanged += new System.EventHandler(this.cbRangeType_SelectedIndexChanged);
            // cbScaleType
            this.cbScaleType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbScaleType.FormattingEnabled = true;
            this.cbScaleType.Location = new System.Drawing.Point(136, 58);
            this.cbScaleType.Name = "cbScaleType";
            this.cbScaleType.Size = new System.Drawing.Size(233, 21);
            this.cbScaleType.TabIndex = 7;
            this.cbScaleType.SelectedIndexChanged += new System.EventHandler(this.cbScaleType_SelectedIndexChanged);
            // _lblScaleType
            this._lblScaleType.AutoSize = true;
            this._lblScaleType.Location = new System.Drawing.Point(3, 61);
            this._lblScaleType.Name = "_lblScaleType";
            this._lblScaleType.Size = new System.Drawing.Size(69, 13);
            this._lblScaleType.TabIndex = 8;
            this._lblScaleType.Text = "Range scale:";
            // ThematicMapRangeConfigCtrl
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._lblScaleType);
            this.Controls.Add(this.cbScaleType);
            this.Controls.Add(this.cbRangeType);
            this.Controls.Add(this._cbLayers);
            this.Controls.Add(this._txtMapName);
            this.Controls.Add(this._lblMapName);
            this.Controls.Add(this._lblThematicMapTemplate);
            this.Controls.Add(this._lblSourceLayer);
            this.Name = "ThematicMapRangeConfigCtrl";
            this.Size = new System.Drawing.Size(390, 106);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label _lblSourceLayer;
        private System.Windows.Forms.Label _lblThematicMapTemplate;
        private System.Windows.Forms.Label _lblMapName;
        private System.Windows.Forms.TextBox _txtMapName;
        private System.Windows.Forms.ComboBox _cbLayers;
        private System.Windows.Forms.ComboBox cbRangeType;
        private ComboBox cbScaleType;
        private Label _lblScaleType;


    }
}
