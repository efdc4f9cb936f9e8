namespace Midavik.Plugins.MapAnalystControl.LabelSelecionControls
{
    partial class LabelPositionCtrl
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
			this._rb1 = new System.Windows.Forms.RadioButton();
			this._rb4 = new System.Windows.Forms.RadioButton();
			this._rb7 = new System.Windows.Forms.RadioButton();
			this._rb2 = new System.Windows.Forms.RadioButton();
			this._rb5 = new System.Windows.Forms.RadioButton();
			this._rb8 = new System.Windows.Forms.RadioButton();
			this._rb3 = new System.Windows.Forms.RadioButton();
			this._rb6 = new System.Windows.Forms.RadioButton();
			this._rb9 = new System.Windows.Forms.RadioButton();
			this.SuspendLayout();
			// 
			// _rb1
			// 
			this._rb1.AutoSize = true;
			this._rb1.Location = new System.Drawing.Point(15, 4);
			this._rb1.Name = "_rb1";
			this._rb1.Size = new System.Drawing.Size(31, 17);
			this._rb1.TabIndex = 0;
			this._rb1.TabStop = true;
			this._rb1.Text = "1";
			this._rb1.UseVisualStyleBackColor = true;
			// 
			// _rb4
			// 
			this._rb4.AutoSize = true;
			this._rb4.Location = new System.Drawing.Point(15, 28);
			this._rb4.Name = "_rb4";
			this._rb4.Size = new System.Drawing.Size(31, 17);
			this._rb4.TabIndex = 1;
			this._rb4.TabStop = true;
			this._rb4.Text = "4";
			this._rb4.UseVisualStyleBackColor = true;
			// 
			// _rb7
			// 
			this._rb7.AutoSize = true;
			this._rb7.Location = new System.Drawing.Point(15, 52);
			this._rb7.Name = "_rb7";
			this._rb7.Size = new System.Drawing.Size(31, 17);
			this._rb7.TabIndex = 2;
			this._rb7.TabStop = true;
			this._rb7.Text = "7";
			this._rb7.UseVisualStyleBackColor = true;
			// 
			// _rb2
			// 
			this._rb2.AutoSize = true;
			this._rb2.Location = new System.Drawing.Point(52, 4);
			this._rb2.Name = "_rb2";
			this._rb2.Size = new System.Drawing.Size(31, 17);
			this._rb2.TabIndex = 0;
			this._rb2.TabStop = true;
			this._rb2.Text = "2";
			this._rb2.UseVisualStyleBackColor = true;
			// 
			// _rb5
			// 
			this._rb5.AutoSize = true;
			this._rb5.Location = new System.Drawing.Point(52, 28);
			this._rb5.Name = "_rb5";
			this._rb5.Size = new System.Drawing.Size(31, 17);
			this._rb5.TabIndex = 1;
			this._rb5.TabStop = true;
			this._rb5.Text = "5";
			this._rb5.UseVisualStyleBackColor = true;
			// 
			// _rb8
			// 
			this._rb8.AutoSize = true;
			this._rb8.Location = new System.Drawing.Point(52, 52);
			this._rb8.Name = "_rb8";
			this._rb8.Size = new System.Drawing.Size(31, 17);
			this._rb8.TabIndex = 2;
			this._rb8.TabStop = true;
			this._rb8.Text = "8";
			this._rb8.UseVisualStyleBackColor = true;
			// 
			// _rb3
			// 
			this._rb3.AutoSize = true;
			this._rb3.Location = new System.Drawing.Point(89, 4);
			this._rb3.Name = "_rb3";
			this._rb3.Size = new System.Drawing.Size(31, 17);
			this._rb3.TabIndex = 0;
			this._rb3.TabStop = true;
			this._rb3.Text = "3";
			this._rb3.UseVisualStyleBackColor = true;
			// 
			// _rb6
			// 
			this._rb6.AutoSize = true;
			this._rb6.Location = new System.Drawing.Point(89, 27);
			this._rb6.Name = "_rb6";
			this._rb6.Size = new System.Drawing.Size(31, 17);
			this._rb6.TabIndex = 1;
			this._rb6.TabStop = true;
			this._rb6.Text = "6";
			this._rb6.UseVisualStyleBackColor = true;
			// 
			// _rb9
			// 
			this._rb9.AutoSize = true;
			this._rb9.Location = new System.Drawing.Point(89, 52);
			this._rb9.Name = "_rb9";
			this._rb9.Size = new System.Drawing.Size(31, 17);
			this._rb9.TabIndex = 2;
			this._rb9.TabStop = true;
			this._rb9.Text = "9";
			this._rb9.UseVisualStyleBackColor = true;
			// 
			// LabelPositionCtrl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._rb9);
			this.Controls.Add(this._rb8);
			this.Controls.Add(this._rb7);
			this.Controls.Add(this._rb6);
			this.Controls.Add(this._rb5);
			this.Controls.Add(this._rb4);
			this.Controls.Add(this._rb3);
			this.Controls.Add(this._rb2);
			this.Controls.Add(this._rb1);
			this.Name = "LabelPositionCtrl";
			this.Size = new System.Drawing.Size(135, 80);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.RadioButton _rb1;
		private System.Windows.Forms.RadioButton _rb4;
		private System.Windows.Forms.RadioButton _rb7;
		private System.Windows.Forms.RadioButton _rb2;
		private System.Windows.Forms.RadioButton _rb5;
		private System.Windows.Forms.RadioButton _rb8;
		private System.Windows.Forms.RadioButton _rb3;
		private System.Windows.Forms.RadioButton _rb6;
		private System.Windows.Forms.RadioButton _rb9;
	}
}
