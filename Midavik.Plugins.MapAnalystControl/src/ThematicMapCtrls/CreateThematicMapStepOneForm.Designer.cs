namespace Midavik.Plugins.MapAnalystControl.ThematicMapCtrls
{
    partial class CreateThematicMapStepOneForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateThematicMapStepOneForm));
            this._panelButtons = new System.Windows.Forms.Panel();
            this._btnCancel = new System.Windows.Forms.Button();
            this._btnNext = new System.Windows.Forms.Button();
            this._panelLeft = new System.Windows.Forms.Panel();
            this._panelRight = new System.Windows.Forms.Panel();
            this._panelCenter = new System.Windows.Forms.Panel();
            this._panelHeader = new System.Windows.Forms.Panel();
            this._lblPriview = new System.Windows.Forms.Label();
            this._lblTemplates = new System.Windows.Forms.Label();
            this._lblType = new System.Windows.Forms.Label();
            this._thematicMapTemplateCtrl = new ThematicMapTemplateCtrl();
            this._thematicMapPreviewCtrl = new ThematicMapPreviewCtrl();
            this._thematicMapTypeCtrl = new ThematicMapTypeCtrl();
            this._panelButtons.SuspendLayout();
            this._panelLeft.SuspendLayout();
            this._panelRight.SuspendLayout();
            this._panelCenter.SuspendLayout();
            this._panelHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // _panelButtons
            // 
            this._panelButtons.Controls.Add(this._btnCancel);
            this._panelButtons.Controls.Add(this._btnNext);
            this._panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._panelButtons.Location = new System.Drawing.Point(0, 240);
            this._panelButtons.Name = "_panelButtons";
            this._panelButtons.Size = new System.Drawing.Size(545, 33);
            this._panelButtons.TabIndex = 0;
            // 
            // _btnCancel
            // 
            this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btnCancel.Location = new System.Drawing.Point(458, 4);
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.Size = new System.Drawing.Size(75, 23);
            this._btnCancel.TabIndex = 0;
            this._btnCancel.Text = "Cancel";
            this._btnCancel.UseVisualStyleBackColor = true;
            // 
            // _btnNext
            // 
            this._btnNext.Location = new System.Drawing.Point(377, 4);
            this._btnNext.Name = "_btnNext";
            this._btnNext.Size = new System.Drawing.Size(75, 23);
            this._btnNext.TabIndex = 0;
            this._btnNext.Text = "&Next";
            this._btnNext.UseVisualStyleBackColor = true;
            this._btnNext.Click += new System.EventHandler(this._btnNext_Click);
            // 
            // _panelLeft
            // 
            this._panelLeft.Controls.Add(this._thematicMapTypeCtrl);
            this._panelLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this._panelLeft.Location = new System.Drawing.Point(0, 28);
            this._panelLeft.Margin = new System.Windows.Forms.Padding(0);
            this._panelLeft.Name = "_panelLeft";
            this._panelLeft.Size = new System.Drawing.Size(74, 212);
            this._panelLeft.TabIndex = 1;
            // 
            // _panelRight
            // 
            this._panelRight.Controls.Add(this._thematicMapPreviewCtrl);
            this._panelRight.Dock = System.Windows.Forms.DockStyle.Right;
            this._panelRight.Location = new System.Drawing.Point(356, 28);
            this._panelRight.Margin = new System.Windows.Forms.Padding(0);
            this._panelRight.Name = "_panelRight";
            this._panelRight.Size = new System.Drawing.Size(189, 212);
            this._panelRight.TabIndex = 2;
            // 
            // _panelCenter
            // 
            this._panelCenter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._panelCenter.Controls.Add(this._thematicMapTemplateCtrl);
            this._panelCenter.Dock = System.Windows.Forms.DockStyle.Fill;
            this._panelCenter.Location = new System.Drawing.Point(74, 28);
            this._panelCenter.Margin = new System.Windows.Forms.Padding(0);
            this._panelCenter.Name = "_panelCenter";
            this._panelCenter.Size = new System.Drawing.Size(282, 212);
            this._panelCenter.TabIndex = 3;
            // 
            // _panelHeader
            // 
            this._panelHeader.Controls.Add(this._lblPriview);
            this._panelHeader.Controls.Add(this._lblTemplates);
            this._panelHeader.Controls.Add(this._lblType);
            this._panelHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this._panelHeader.Location = new System.Drawing.Point(0, 0);
            this._panelHeader.Name = "_panelHeader";
            this._panelHeader.Size = new System.Drawing.Size(545, 28);
            this._panelHeader.TabIndex = 1;
            // 
            // _lblPriview
            // 
            this._lblPriview.AutoSize = true;
            this._lblPriview.Location = new System.Drawing.Point(353, 9);
            this._lblPriview.Name = "_lblPriview";
            this._lblPriview.Size = new System.Drawing.Size(49, 13);
            this._lblPriview.TabIndex = 2;
            this._lblPriview.Text = "Preview:";
            // 
            // _lblTemplates
            // 
            this._lblTemplates.AutoSize = true;
            this._lblTemplates.Location = new System.Drawing.Point(71, 9);
            this._lblTemplates.Name = "_lblTemplates";
            this._lblTemplates.Size = new System.Drawing.Size(55, 13);
            this._lblTemplates.TabIndex = 1;
            this._lblTemplates.Text = "Template:";
            // 
            // _lblType
            // 
            this._lblType.AutoSize = true;
            this._lblType.Location = new System.Drawing.Point(3, 9);
            this._lblType.Name = "_lblType";
            this._lblType.Size = new System.Drawing.Size(35, 13);
            this._lblType.TabIndex = 0;
            this._lblType.Text = "Type:";
            // 
            // _thematicMapTemplateCtrl
            // 
            this._thematicMapTemplateCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._thematicMapTemplateCtrl.Location = new System.Drawing.Point(0, 0);
            this._thematicMapTemplateCtrl.Margin = new System.Windows.Forms.Padding(0);
            this._thematicMapTemplateCtrl.Name = "_thematicMapTemplateCtrl";
            this._thematicMapTemplateCtrl.Size = new System.Drawing.Size(280, 210);
            this._thematicMapTemplateCtrl.TabIndex = 0;
            // 
            // _thematicMapPreviewCtrl
            // 
            this._thematicMapPreviewCtrl.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this._thematicMapPreviewCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._thematicMapPreviewCtrl.Location = new System.Drawing.Point(0, 0);
            this._thematicMapPreviewCtrl.Margin = new System.Windows.Forms.Padding(0);
            this._thematicMapPreviewCtrl.Name = "_thematicMapPreviewCtrl";
            this._thematicMapPreviewCtrl.Size = new System.Drawing.Size(189, 212);
            this._thematicMapPreviewCtrl.TabIndex = 0;
            // 
            // _thematicMapTypeCtrl
            // 
            this._thematicMapTypeCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._thematicMapTypeCtrl.Location = new System.Drawing.Point(0, 0);
            this._thematicMapTypeCtrl.Margin = new System.Windows.Forms.Padding(0);
            this._thematicMapTypeCtrl.Name = "_thematicMapTypeCtrl";
            this._thematicMapTypeCtrl.Size = new System.Drawing.Size(74, 212);
            this._thematicMapTypeCtrl.TabIndex = 0;
            // 
            // CreateThematicMapStepOneForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._btnCancel;
            this.ClientSize = new System.Drawing.Size(545, 273);
            this.Controls.Add(this._panelCenter);
            this.Controls.Add(this._panelRight);
            this.Controls.Add(this._panelLeft);
            this.Controls.Add(this._panelButtons);
            this.Controls.Add(this._panelHeader);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CreateThematicMapStepOneForm";
            this.ShowInTaskbar = false;
            this.Text = "Create Thematic Map - Step 1 of 2";
            this._panelButtons.ResumeLayout(false);
            this._panelLeft.ResumeLayout(false);
            this._panelRight.ResumeLayout(false);
            this._panelCenter.ResumeLayout(false);
            this._panelHeader.ResumeLayout(false);
            this._panelHeader.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel _panelButtons;
        private System.Windows.Forms.Button _btnCancel;
        private System.Windows.Forms.Button _btnNext;
        private System.Windows.Forms.Panel _panelLeft;
        private ThematicMapTypeCtrl _thematicMapTypeCtrl;
        private System.Windows.Forms.Panel _panelRight;
        private ThematicMapPreviewCtrl _thematicMapPreviewCtrl;
        private System.Windows.Forms.Panel _panelCenter;
        private ThematicMapTemplateCtrl _thematicMapTemplateCtrl;
        private System.Windows.Forms.Panel _panelHeader;
        private System.Windows.Forms.Label _lblPriview;
        private System.Windows.Forms.Label _lblTemplates;
        private System.Windows.Forms.Label _lblType;
    }
}
