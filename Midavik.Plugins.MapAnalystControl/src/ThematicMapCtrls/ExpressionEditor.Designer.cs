namespace Midavik.Plugins.MapAnalystControl.ThematicMapCtrls
{
    partial class ExpressionEditor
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExpressionEditor));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.buttonsPanel = new DevExpress.XtraEditors.PanelControl();
            this.pictureBoxInformation = new System.Windows.Forms.PictureBox();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.expressionStatus = new System.Windows.Forms.StatusStrip();
            this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.panelExpression = new DevExpress.XtraEditors.PanelControl();
            this.expressionControlAndText = new DevExpress.XtraEditors.PanelControl();
            this.expressionEditorCtrl = new PribeTia.ExpressionEditorLib.ExpressionEditorCtrl();
            this.panelExpressionEditor = new DevExpress.XtraEditors.PanelControl();
            this.btnInsertIntoFormula = new DevExpress.XtraEditors.SimpleButton();
            this.pnlOperators = new System.Windows.Forms.Panel();
            this.btnCloseBracket = new DevExpress.XtraEditors.SimpleButton();
            this.btnOpenBracket = new DevExpress.XtraEditors.SimpleButton();
            this.btnDivide = new DevExpress.XtraEditors.SimpleButton();
            this.btnMultiply = new DevExpress.XtraEditors.SimpleButton();
            this.btnSub = new DevExpress.XtraEditors.SimpleButton();
            this.btnAdd = new DevExpress.XtraEditors.SimpleButton();
            this.lblOperators = new System.Windows.Forms.Label();
            this.pnlFunctions = new System.Windows.Forms.Panel();
            this.btnMax = new DevExpress.XtraEditors.SimpleButton();
            this.btnMin = new DevExpress.XtraEditors.SimpleButton();
            this.btnCount = new DevExpress.XtraEditors.SimpleButton();
            this.btnAvg = new DevExpress.XtraEditors.SimpleButton();
            this.btnSum = new DevExpress.XtraEditors.SimpleButton();
            this.pnlSeriesColumns = new System.Windows.Forms.Panel();
            this.dgvSeriesColumns = new System.Windows.Forms.DataGridView();
            this.Series = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lblFunctions = new System.Windows.Forms.Label();
            this.lblSeriesColumns = new System.Windows.Forms.Label();
            this.toolTipinformation = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.buttonsPanel)).BeginInit();
            this.buttonsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxInformation)).BeginInit();
            this.expressionStatus.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelExpression)).BeginInit();
            this.panelExpression.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.expressionControlAndText)).BeginInit();
            this.expressionControlAndText.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelExpressionEditor)).BeginInit();
            this.panelExpressionEditor.SuspendLayout();
            this.pnlOperators.SuspendLayout();
            this.pnlFunctions.SuspendLayout();
            this.pnlSeriesColumns.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSeriesColumns)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonsPanel
            // 
            this.buttonsPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.buttonsPanel.Controls.Add(this.pictureBoxInformation);
            this.buttonsPanel.Controls.Add(this.btnCancel);
            this.buttonsPanel.Controls.Add(this.btnOK);
            this.buttonsPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonsPanel.Location = new System.Drawing.Point(0, 332);
            this.buttonsPanel.Name = "buttonsPanel";
            this.buttonsPanel.Size = new System.Drawing.Size(457, 37);
            this.buttonsPanel.TabIndex = 1;
            // 
            // pictureBoxInformation
            // 
            this.pictureBoxInformation.Image = global::Midavik.Plugins.MapAnalystControl.Properties.Resources.icon_information;
            this.pictureBoxInformation.Location = new System.Drawing.Point(3, 6);
            this.pictureBoxInformation.Name = "pictureBoxInformation";
            this.pictureBoxInformation.Padding = new System.Windows.Forms.Padding(2);
            this.pictureBoxInformation.Size = new System.Drawing.Size(29, 26);
            this.pictureBoxInformation.TabIndex = 2;
            this.pictureBoxInformation.TabStop = false;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(377, 6);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(289, 6);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // expressionStatus
            // 
            this.expressionStatus.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel});
            this.expressionStatus.Location = new System.Drawing.Point(0, 386);
            this.expressionStatus.Name = "expressionStatus";
            this.expressionStatus.Size = new System.Drawing.Size(457, 22);
            this.expressionStatus.TabIndex = 2;
            this.expressionStatus.Visible = false;
            // 
            // statusLabel
            // 
            this.statusLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.statusLabel.ForeColor = System.Drawing.Color.Red;
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Overflow = System.Windows.Forms.ToolStripItemOverflow.Always;
            this.statusLabel.Size = new System.Drawing.Size(0, 17);
            // 
            // panelExpression
            // 
            this.panelExpression.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelExpression.Controls.Add(this.expressionControlAndText);
            this.panelExpression.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelExpression.Location = new System.Drawing.Point(0, 180);
            this.panelExpression.Name = "panelExpression";
            this.panelExpression.Size = new System.Drawing.Size(457, 152);
            this.panelExpression.TabIndex = 1;
            // 
            // expressionControlAndText
            // 
            this.expressionControlAndText.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.expressionControlAndText.Controls.Add(this.expressionEditorCtrl);
            this.expressionControlAndText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.expressionControlAndText.Location = new System.Drawing.Point(0, 0);
            this.expressionControlAndText.Name = "expressionControlAndText";
            this.expressionControlAndText.Size = new System.Drawing.Size(457, 152);
            this.expressionControlAndText.TabIndex = 0;
            // 
            // expressionEditorCtrl
            // 
            this.expressionEditorCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.expressionEditorCtrl.Location = new System.Drawing.Point(0, 0);
            this.expressionEditorCtrl.Name = "expressionEditorCtrl";
            this.expressionEditorCtrl.Size = new System.Drawing.Size(457, 152);
            this.expressionEditorCtrl.TabIndex = 1;
            // 
            // panelExpressionEditor
            // 
            this.panelExpressionEditor.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelExpressionEditor.Controls.Add(this.btnInsertIntoFormula);
            this.panelExpressionEditor.Controls.Add(this.pnlOperators);
            this.panelExpressionEditor.Controls.Add(this.lblOperators);
            this.panelExpressionEditor.Controls.Add(this.pnlFunctions);
            this.panelExpressionEditor.Controls.Add(this.pnlSeriesColumns);
            this.panelExpressionEditor.Controls.Add(this.lblFunctions);
            this.panelExpressionEditor.Controls.Add(this.lblSeriesColumns);
            this.panelExpressionEditor.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelExpressionEditor.Location = new System.Drawing.Point(0, 0);
            this.panelExpressionEditor.Name = "panelExpressionEditor";
            this.panelExpressionEditor.Size = new System.Drawing.Size(457, 180);
            this.panelExpressionEditor.TabIndex = 1;
            // 
            // btnInsertIntoFormula
            // 
            this.btnInsertIntoFormula.Enabled = false;
            this.btnInsertIntoFormula.Location = new System.Drawing.Point(105, 145);
            this.btnInsertIntoFormula.Name = "btnInsertIntoFormula";
            this.btnInsertIntoFormula.Size = new System.Drawing.Size(134, 23);
            this.btnInsertIntoFormula.TabIndex = 7;
            this.btnInsertIntoFormula.Text = "Wstaw do formuły";
            this.btnInsertIntoFormula.Click += new System.EventHandler(this.btnInsertIntoFormula_Click);
            // 
            // pnlOperators
            // 
            this.pnlOperators.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlOperators.Controls.Add(this.btnCloseBracket);
            this.pnlOperators.Controls.Add(this.btnOpenBracket);
            this.pnlOperators.Controls.Add(this.btnDivide);
            this.pnlOperators.Controls.Add(this.btnMultiply);
            this.pnlOperators.Controls.Add(this.btnSub);
            this.pnlOperators.Controls.Add(this.btnAdd);
            this.pnlOperators.Location = new System.Drawing.Point(246, 72);
            this.pnlOperators.Name = "pnlOperators";
            this.pnlOperators.Size = new System.Drawing.Size(206, 69);
            this.pnlOperators.TabIndex = 6;
            // 
            // btnCloseBracket
            // 
            this.btnCloseBracket.Location = new System.Drawing.Point(7, 35);
            this.btnCloseBracket.Name = "btnCloseBracket";
            this.btnCloseBracket.Size = new System.Drawing.Size(33, 23);
            this.btnCloseBracket.TabIndex = 6;
            this.btnCloseBracket.Tag = ")";
            this.btnCloseBracket.Text = ")";
            this.btnCloseBracket.Click += new System.EventHandler(this.btn_Click);
            // 
            // btnOpenBracket
            // 
            this.btnOpenBracket.Location = new System.Drawing.Point(163, 6);
            this.btnOpenBracket.Name = "btnOpenBracket";
            this.btnOpenBracket.Size = new System.Drawing.Size(33, 23);
            this.btnOpenBracket.TabIndex = 5;
            this.btnOpenBracket.Tag = "(";
            this.btnOpenBracket.Text = "(";
            this.btnOpenBracket.Click += new System.EventHandler(this.btn_Click);
            // 
            // btnDivide
            // 
            this.btnDivide.Location = new System.Drawing.Point(124, 6);
            this.btnDivide.Name = "btnDivide";
            this.btnDivide.Size = new System.Drawing.Size(33, 23);
            this.btnDivide.TabIndex = 4;
            this.btnDivide.Tag = "/";
            this.btnDivide.Text = "/";
            this.btnDivide.Click += new System.EventHandler(this.btn_Click);
            // 
            // btnMultiply
            // 
            this.btnMultiply.Location = new System.Drawing.Point(85, 6);
            this.btnMultiply.Name = "btnMultiply";
            this.btnMultiply.Size = new System.Drawing.Size(33, 23);
            this.btnMultiply.TabIndex = 3;
            this.btnMultiply.Tag = "*";
            this.btnMultiply.Text = "*";
            this.btnMultiply.Click += new System.EventHandler(this.btn_Click);
            // 
            // btnSub
            // 
            this.btnSub.Location = new System.Drawing.Point(46, 6);
            this.btnSub.Name = "btnSub";
            this.btnSub.Size = new System.Drawing.Size(33, 23);
            this.btnSub.TabIndex = 2;
            this.btnSub.Tag = "-";
            this.btnSub.Text = "-";
            this.btnSub.Click += new System.EventHandler(this.btn_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(7, 6);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(33, 23);
            this.btnAdd.TabIndex = 1;
            this.btnAdd.Tag = "+";
            this.btnAdd.Text = "+";
            this.btnAdd.Click += new System.EventHandler(this.btn_Click);
            // 
            // lblOperators
            // 
            this.lblOperators.AutoSize = true;
            this.lblOperators.Location = new System.Drawing.Point(243, 56);
            this.lblOperators.Name = "lblOperators";
            this.lblOperators.Size = new System.Drawing.Size(57, 13);
            this.lblOperators.TabIndex = 6;
            this.lblOperators.Text = "Operatory";
            // 
            // pnlFunctions
            // 
            this.pnlFunctions.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlFunctions.Controls.Add(this.btnMax);
            this.pnlFunctions.Controls.Add(this.btnMin);
            this.pnlFunctions.Controls.Add(this.btnCount);
            this.pnlFunctions.Controls.Add(this.btnAvg);
            this.pnlFunctions.Controls.Add(this.btnSum);
            this.pnlFunctions.Location = new System.Drawing.Point(246, 18);
            this.pnlFunctions.Name = "pnlFunctions";
            this.pnlFunctions.Size = new System.Drawing.Size(206, 35);
            this.pnlFunctions.TabIndex = 5;
            // 
            // btnMax
            // 
            this.btnMax.Location = new System.Drawing.Point(163, 5);
            this.btnMax.Name = "btnMax";
            this.btnMax.Size = new System.Drawing.Size(33, 23);
            this.btnMax.TabIndex = 4;
            this.btnMax.Tag = "max(";
            this.btnMax.Text = "max";
            this.btnMax.Click += new System.EventHandler(this.btn_Click);
            // 
            // btnMin
            // 
            this.btnMin.Location = new System.Drawing.Point(124, 5);
            this.btnMin.Name = "btnMin";
            this.btnMin.Size = new System.Drawing.Size(33, 23);
            this.btnMin.TabIndex = 3;
            this.btnMin.Tag = "min(";
            this.btnMin.Text = "min";
            this.btnMin.Click += new System.EventHandler(this.btn_Click);
            // 
            // btnCount
            // 
            this.btnCount.Location = new System.Drawing.Point(85, 5);
            this.btnCount.Name = "btnCount";
            this.btnCount.Size = new System.Drawing.Size(33, 23);
            this.btnCount.TabIndex = 2;
            this.btnCount.Tag = "count(";
            this.btnCount.Text = "count";
            this.btnCount.Click += new System.EventHandler(this.btn_Click);
            // 
            // btnAvg
            // 
            this.btnAvg.Location = new System.Drawing.Point(46, 5);
            this.btnAvg.Name = "btnAvg";
            this.btnAvg.Size = new System.Drawing.Size(33, 23);
            this.btnAvg.TabIndex = 1;
            this.btnAvg.Tag = "avg(";
            this.btnAvg.Text = "avg";
            this.btnAvg.Click += new System.EventHandler(this.btn_Click);
            // 
            // btnSum
            // 
            this.btnSum.Image = ((System.Drawing.Image)(resources.GetObject("btnSum.Image")));
            this.btnSum.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.btnSum.Location = new System.Drawing.Point(7, 5);
            this.btnSum.Name = "btnSum";
            this.btnSum.Size = new System.Drawing.Size(33, 23);
            this.btnSum.TabIndex = 0;
            this.btnSum.Tag = "sum(";
            this.btnSum.Click += new System.EventHandler(this.btn_Click);
            // 
            // pnlSeriesColumns
            // 
            this.pnlSeriesColumns.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlSeriesColumns.Controls.Add(this.dgvSeriesColumns);
            this.pnlSeriesColumns.Location = new System.Drawing.Point(3, 18);
            this.pnlSeriesColumns.Name = "pnlSeriesColumns";
            this.pnlSeriesColumns.Padding = new System.Windows.Forms.Padding(1);
            this.pnlSeriesColumns.Size = new System.Drawing.Size(236, 123);
            this.pnlSeriesColumns.TabIndex = 4;
            // 
            // dgvSeriesColumns
            // 
            this.dgvSeriesColumns.AllowUserToAddRows = false;
            this.dgvSeriesColumns.AllowUserToDeleteRows = false;
            this.dgvSeriesColumns.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.dgvSeriesColumns.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvSeriesColumns.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvSeriesColumns.BackgroundColor = System.Drawing.Color.White;
            this.dgvSeriesColumns.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvSeriesColumns.CausesValidation = false;
            this.dgvSeriesColumns.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dgvSeriesColumns.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
            this.dgvSeriesColumns.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Tahoma", 8.25F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvSeriesColumns.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dgvSeriesColumns.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvSeriesColumns.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Series,
            this.Column});
            this.dgvSeriesColumns.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvSeriesColumns.EnableHeadersVisualStyles = false;
            this.dgvSeriesColumns.Location = new System.Drawing.Point(1, 1);
            this.dgvSeriesColumns.MultiSelect = false;
            this.dgvSeriesColumns.Name = "dgvSeriesColumns";
            this.dgvSeriesColumns.ReadOnly = true;
            this.dgvSeriesColumns.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.dgvSeriesColumns.RowHeadersVisible = false;
            this.dgvSeriesColumns.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvSeriesColumns.Size = new System.Drawing.Size(232, 119);
            this.dgvSeriesColumns.TabIndex = 0;
            // 
            // Series
            // 
            this.Series.DataPropertyName = "Series";
            this.Series.HeaderText = "Seria";
            this.Series.Name = "Series";
            this.Series.ReadOnly = true;
            // 
            // Column
            // 
            this.Column.DataPropertyName = "Column";
            this.Column.HeaderText = "Kolumna";
            this.Column.Name = "Column";
            this.Column.ReadOnly = true;
            // 
            // lblFunctions
            // 
            this.lblFunctions.AutoSize = true;
            this.lblFunctions.Location = new System.Drawing.Point(243, 2);
            this.lblFunctions.Name = "lblFunctions";
            this.lblFunctions.Size = new System.Drawing.Size(44, 13);
            this.lblFunctions.TabIndex = 3;
            this.lblFunctions.Text = "Funkcje";
            // 
            // lblSeriesColumns
            // 
            this.lblSeriesColumns.AutoSize = true;
            this.lblSeriesColumns.Location = new System.Drawing.Point(3, 2);
            this.lblSeriesColumns.Name = "lblSeriesColumns";
            this.lblSeriesColumns.Size = new System.Drawing.Size(32, 13);
            this.lblSeriesColumns.TabIndex = 1;
            this.lblSeriesColumns.Text = "Dane";
            // 
            // ExpressionEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(457, 369);
            this.Controls.Add(this.panelExpression);
            this.Controls.Add(this.panelExpressionEditor);
            this.Controls.Add(this.buttonsPanel);
            this.Controls.Add(this.expressionStatus);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ExpressionEditor";
            this.Text = "Expression Editor";
            ((System.ComponentModel.ISupportInitialize)(this.buttonsPanel)).EndInit();
            this.buttonsPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxInformation)).EndInit();
            this.expressionStatus.ResumeLayout(false);
            this.expressionStatus.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelExpression)).EndInit();
            this.panelExpression.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.expressionControlAndText)).EndInit();
            this.expressionControlAndText.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelExpressionEditor)).EndInit();
            this.panelExpressionEditor.ResumeLayout(false);
            this.panelExpressionEditor.PerformLayout();
            this.pnlOperators.ResumeLayout(false);
            this.pnlFunctions.ResumeLayout(false);
            this.pnlSeriesColumns.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvSeriesColumns)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private DevExpress.XtraEditors.PanelControl buttonsPanel;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private DevExpress.XtraEditors.PanelControl panelExpression;
        private PribeTia.ExpressionEditorLib.ExpressionEditorCtrl expressionEditorCtrl;
        private System.Windows.Forms.StatusStrip expressionStatus;
        private System.Windows.Forms.ToolStripStatusLabel statusLabel;
        private DevExpress.XtraEditors.PanelControl expressionControlAndText;
        private DevExpress.XtraEditors.PanelControl panelExpressionEditor;
        private System.Windows.Forms.DataGridView dgvSeriesColumns;
        private System.Windows.Forms.DataGridViewTextBoxColumn Series;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column;
        private System.Windows.Forms.Panel pnlFunctions;
        private System.Windows.Forms.Panel pnlSeriesColumns;
        private System.Windows.Forms.Label lblFunctions;
        private System.Windows.Forms.Label lblSeriesColumns;
        private DevExpress.XtraEditors.SimpleButton btnSum;
        private DevExpress.XtraEditors.SimpleButton btnCount;
        private DevExpress.XtraEditors.SimpleButton btnAvg;
        private DevExpress.XtraEditors.SimpleButton btnMin;
        private DevExpress.XtraEditors.SimpleButton btnMax;
        private System.Windows.Forms.Panel pnlOperators;
        private DevExpress.XtraEditors.SimpleButton btnCloseBracket;
        private DevExpress.XtraEditors.SimpleButton btnOpenBracket;
        private DevExpress.XtraEditors.SimpleButton btnDivide;
        private DevExpress.XtraEditors.SimpleButton btnMultiply;
        private DevExpress.XtraEditors.SimpleButton btnSub;
        private DevExpress.XtraEditors.SimpleButton btnAdd;
        private System.Windows.Forms.Label lblOperators;
        private DevExpress.XtraEditors.SimpleButton btnInsertIntoFormula;
        private System.Windows.Forms.PictureBox pictureBoxInformation;
        private System.Windows.Forms.ToolTip toolTipinformation;
    }
}
