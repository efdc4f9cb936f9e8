namespace Midavik.Plugins.MapAnalystControl.BatchMapDownloader
{
    partial class GoogleMapDownloader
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

        private void InitializeComponent()
        {
            this.lblStatus = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblProgressTaskPosNum = new System.Windows.Forms.Label();
            this.lblOf = new System.Windows.Forms.Label();
            this.lblProgressTaskCurrPos = new System.Windows.Forms.Label();
            this.lblTaskStatus = new System.Windows.Forms.Label();
            this.progressBar2 = new System.Windows.Forms.ProgressBar();
            this.lblTask = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblStatus.ForeColor = System.Drawing.Color.FromArgb(0, 0, 192);
            this.lblStatus.Location = new System.Drawing.Point(22, 8);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(0, 13);
            this.lblStatus.TabIndex = 20;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(272, 105);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(101, 26);
            this.btnCancel.TabIndex = 18;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblProgressTaskPosNum
            // 
            this.lblProgressTaskPosNum.AutoSize = true;
            this.lblProgressTaskPosNum.Location = new System.Drawing.Point(571, 69);
            this.lblProgressTaskPosNum.Name = "lblProgressTaskPosNum";
            this.lblProgressTaskPosNum.Size = new System.Drawing.Size(13, 13);
            this.lblProgressTaskPosNum.TabIndex = 32;
            this.lblProgressTaskPosNum.Text = "0";
            // 
            // lblOf
            // 
            this.lblOf.AutoSize = true;
            this.lblOf.Location = new System.Drawing.Point(553, 69);
            this.lblOf.Name = "lblOf";
            this.lblOf.Size = new System.Drawing.Size(17, 13);
            this.lblOf.TabIndex = 31;
            this.lblOf.Text = "of";
            // 
            // lblProgressTaskCurrPos
            // 
            this.lblProgressTaskCurrPos.AutoSize = true;
            this.lblProgressTaskCurrPos.Location = new System.Drawing.Point(530, 69);
            this.lblProgressTaskCurrPos.Name = "lblProgressTaskCurrPos";
            this.lblProgressTaskCurrPos.Size = new System.Drawing.Size(13, 13);
            this.lblProgressTaskCurrPos.TabIndex = 30;
            this.lblProgressTaskCurrPos.Text = "0";
            this.lblProgressTaskCurrPos.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblTaskStatus
            // 
            this.lblTaskStatus.AutoSize = true;
            this.lblTaskStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblTaskStatus.ForeColor = System.Drawing.Color.FromArgb(0, 0, 192);
            this.lblTaskStatus.Location = new System.Drawing.Point(22, 69);
            this.lblTaskStatus.Name = "lblTaskStatus";
            this.lblTaskStatus.Size = new System.Drawing.Size(0, 13);
            this.lblTaskStatus.TabIndex = 29;
            // 
            // progressBar2
            // 
            this.progressBar2.ForeColor = System.Drawing.Color.GreenYellow;
            this.progressBar2.Location = new System.Drawing.Point(12, 47);
            this.progressBar2.Name = "progressBar2";
            this.progressBar2.Size = new System.Drawing.Size(620, 19);
            this.progressBar2.TabIndex = 28;
            // 
            // lblTask
            // 
            this.lblTask.AutoSize = true;
            this.lblTask.Location = new System.Drawing.Point(12, 29);
            this.lblTask.Name = "lblTask";
            this.lblTask.Size = new System.Drawing.Size(33, 13);
            this.lblTask.TabIndex = 34;
            this.lblTask.Text = "Task:";
            // 
            // GoogleMapDownloader
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(644, 141);
            this.ControlBox = false;
            this.Controls.Add(this.lblTask);
            this.Controls.Add(this.lblProgressTaskPosNum);
            this.Controls.Add(this.lblOf);
            this.Controls.Add(this.lblProgressTaskCurrPos);
            this.Controls.Add(this.lblTaskStatus);
            this.Controls.Add(this.progressBar2);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "GoogleMapDownloader";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Map Downloader";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblProgressTaskPosNum;
        private System.Windows.Forms.Label lblOf;
        private System.Windows.Forms.Label lblProgressTaskCurrPos;
        private System.Windows.Forms.Label lblTaskStatus;
        private System.Windows.Forms.ProgressBar progressBar2;
        private System.Windows.Forms.Label lblTask;
    }
}
