namespace PribeTia.ExpressionEditorLib
{
    partial class ExpressionEditorCtrl
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExpressionEditorCtrl));
            this.richTextBoxUserEdit = new System.Windows.Forms.RichTextBox();
            this.richTextBoxHiddenEdit = new System.Windows.Forms.RichTextBox();
            this.tokensDictionaryControl = new DevExpress.XtraEditors.ImageListBoxControl();
            this.tokensTypesImages = new DevExpress.Utils.ImageCollection();
            this.errorTooltip = new System.Windows.Forms.ToolTip();
            this.timer1 = new System.Windows.Forms.Timer();
            ((System.ComponentModel.ISupportInitialize)(this.tokensDictionaryControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tokensTypesImages)).BeginInit();
            this.SuspendLayout();
            // 
            // richTextBoxUserEdit
            // 
            this.richTextBoxUserEdit.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.richTextBoxUserEdit.Font = new System.Drawing.Font("Arial", 11F);
            this.richTextBoxUserEdit.Location = new System.Drawing.Point(44, 28);
            this.richTextBoxUserEdit.Name = "richTextBoxUserEdit";
            this.richTextBoxUserEdit.Size = new System.Drawing.Size(270, 149);
            this.richTextBoxUserEdit.TabIndex = 0;
            this.richTextBoxUserEdit.Text = "";
            this.richTextBoxUserEdit.MouseClick += new System.Windows.Forms.MouseEventHandler(this.richTextBoxUserEdit_MouseClick);
            this.richTextBoxUserEdit.TextChanged += new System.EventHandler(this.richTextBoxUserEdit_TextChanged);
            this.richTextBoxUserEdit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.richTextBoxUserEdit_KeyDown);
            // 
            // richTextBoxHiddenEdit
            // 
            this.richTextBoxHiddenEdit.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.richTextBoxHiddenEdit.Font = new System.Drawing.Font("Arial", 11F);
            this.richTextBoxHiddenEdit.Location = new System.Drawing.Point(44, 222);
            this.richTextBoxHiddenEdit.Name = "richTextBoxHiddenEdit";
            this.richTextBoxHiddenEdit.Size = new System.Drawing.Size(424, 37);
            this.richTextBoxHiddenEdit.TabIndex = 0;
            this.richTextBoxHiddenEdit.Text = "";
            // 
            // tokensDictionaryControl
            // 
            this.tokensDictionaryControl.Appearance.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.tokensDictionaryControl.Appearance.BackColor2 = System.Drawing.Color.FromArgb(255, 224, 192);
            this.tokensDictionaryControl.Appearance.BorderColor = System.Drawing.Color.Red;
            this.tokensDictionaryControl.Appearance.Options.UseBackColor = true;
            this.tokensDictionaryControl.Appearance.Options.UseBorderColor = true;
            this.tokensDictionaryControl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.tokensDictionaryControl.ImageList = this.tokensTypesImages;
            this.tokensDictionaryControl.Location = new System.Drawing.Point(320, 28);
            this.tokensDictionaryControl.Name = "tokensDictionaryControl";
            this.tokensDictionaryControl.Size = new System.Drawing.Size(162, 108);
            this.tokensDictionaryControl.SortOrder = System.Windows.Forms.SortOrder.Ascending;
            this.tokensDictionaryControl.TabIndex = 1;
            this.tokensDictionaryControl.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tokensDictionaryControl_KeyDown);
            this.tokensDictionaryControl.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.tokensDictionaryControl_MouseDoubleClick);
            // 
            // tokensTypesImages
            // 
            this.tokensTypesImages.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("tokensTypesImages.ImageStream")));
            // 
            // timer1
            // 
            this.timer1.Interval = 2500;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // ExpressionEditorCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tokensDictionaryControl);
            this.Controls.Add(this.richTextBoxHiddenEdit);
            this.Controls.Add(this.richTextBoxUserEdit);
            this.Name = "ExpressionEditorCtrl";
            this.Size = new System.Drawing.Size(537, 286);
            ((System.ComponentModel.ISupportInitialize)(this.tokensDictionaryControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tokensTypesImages)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.RichTextBox richTextBoxUserEdit;
        private System.Windows.Forms.RichTextBox richTextBoxHiddenEdit;
        private DevExpress.XtraEditors.ImageListBoxControl tokensDictionaryControl;
        private DevExpress.Utils.ImageCollection tokensTypesImages;
        private System.Windows.Forms.ToolTip errorTooltip;
        private System.Windows.Forms.Timer timer1;
    }
}
