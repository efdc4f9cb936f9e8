namespace Midavik.Plugins.MapAnalystControl.ThematicMapCtrls
{
    partial class ThematicMapTypeCtrl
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
            this._btnRanges = new System.Windows.Forms.RadioButton();
            this._btnPieCharts = new System.Windows.Forms.RadioButton();
            this._btnBarCharts = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // _btnRanges
            // 
            this._btnRanges.Appearance = System.Windows.Forms.Appearance.Button;
            this._btnRanges.Checked = true;
            this._btnRanges.Image = global::Midavik.Plugins.MapAnalystControl.Properties.Resources.Range_24;
            this._btnRanges.Location = new System.Drawing.Point(3, 0);
            this._btnRanges.Name = "_btnRanges";
            this._btnRanges.Size = new System.Drawing.Size(68, 64);
            this._btnRanges.TabIndex = 1;
            this._btnRanges.TabStop = true;
            this._btnRanges.Tag = "RANGES";
            this._btnRanges.Text = "Ranges";
            this._btnRanges.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this._btnRanges.UseVisualStyleBackColor = true;
            this._btnRanges.Click += new System.EventHandler(this.BtnTypeClicked);
            // 
            // _btnPieCharts
            // 
            this._btnPieCharts.Appearance = System.Windows.Forms.Appearance.Button;
            this._btnPieCharts.Image = global::Midavik.Plugins.MapAnalystControl.Properties.Resources.Pie_chart_24;
            this._btnPieCharts.Location = new System.Drawing.Point(3, 139);
            this._btnPieCharts.Name = "_btnPieCharts";
            this._btnPieCharts.Size = new System.Drawing.Size(68, 67);
            this._btnPieCharts.TabIndex = 0;
            this._btnPieCharts.Tag = "PIE_CHART";
            this._btnPieCharts.Text = "Pie charts";
            this._btnPieCharts.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this._btnPieCharts.UseVisualStyleBackColor = true;
            this._btnPieCharts.Click += new System.EventHandler(this.BtnTypeClicked);
            // 
            // _btnBarCharts
            // 
            this._btnBarCharts.Appearance = System.Windows.Forms.Appearance.Button;
            this._btnBarCharts.Image = global::Midavik.Plugins.MapAnalystControl.Properties.Resources.Bar_chart_24;
            this._btnBarCharts.Location = new System.Drawing.Point(3, 70);
            this._btnBarCharts.Name = "_btnBarCharts";
            this._btnBarCharts.Size = new System.Drawing.Size(68, 63);
            this._btnBarCharts.TabIndex = 0;
            this._btnBarCharts.Tag = "BAR_CHART";
            this._btnBarCharts.Text = "Bar charts";
            this._btnBarCharts.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this._btnBarCharts.UseVisualStyleBackColor = true;
            this._btnBarCharts.Click += new System.EventHandler(this.BtnTypeClicked);
            // 
            // ThematicMapTypeCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._btnRanges);
            this.Controls.Add(this._btnPieCharts);
            this.Controls.Add(this._btnBarCharts);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ThematicMapTypeCtrl";
            this.Size = new System.Drawing.Size(74, 295);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.RadioButton _btnRanges;
        private System.Windows.Forms.RadioButton _btnPieCharts;
        private System.Windows.Forms.RadioButton _btnBarCharts;


    }
}
