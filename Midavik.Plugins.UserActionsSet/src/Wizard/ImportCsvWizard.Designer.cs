using System.ComponentModel;
using System.Windows.Forms;

namespace Midavik.Plugins.UserActionsSet.Wizard
{
  partial class ImportCsvWizard
  {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private IContainer components = null;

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
      this.components = new System.ComponentModel.Container();
      this._spNames2Grid = new System.Windows.Forms.SplitContainer();
      this._dgvImportData = new System.Windows.Forms.DataGridView();
      this._bsImportData = new System.Windows.Forms.BindingSource(this.components);
      this._buttonsPanel = new System.Windows.Forms.Panel();
      this._btnCancel = new System.Windows.Forms.Button();
      this._btnOK = new System.Windows.Forms.Button();
      this._panelHeader = new System.Windows.Forms.Panel();
      this._btnUnselectAll = new System.Windows.Forms.Button();
      this._btnSelectAll = new System.Windows.Forms.Button();
      this._lblCodeColumn = new System.Windows.Forms.Label();
      this._lblImport = new System.Windows.Forms.Label();
      this._lblName = new System.Windows.Forms.Label();
      this._spNames2Grid.Panel2.SuspendLayout();
      this._spNames2Grid.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this._dgvImportData)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._bsImportData)).BeginInit();
      this._buttonsPanel.SuspendLayout();
      this._panelHeader.SuspendLayout();
      this.SuspendLayout();
      // 
      // _spNames2Grid
      // 
      this._spNames2Grid.Dock = System.Windows.Forms.DockStyle.Fill;
      this._spNames2Grid.Location = new System.Drawing.Point(0, 32);
      this._spNames2Grid.Name = "_spNames2Grid";
      this._spNames2Grid.Orientation = System.Windows.Forms.Orientation.Horizontal;
      // 
      // _spNames2Grid.Panel1
      // 
      this._spNames2Grid.Panel1.AutoScroll = true;
      // 
      // _spNames2Grid.Panel2
      // 
      this._spNames2Grid.Panel2.Controls.Add(this._dgvImportData);
      this._spNames2Grid.Size = new System.Drawing.Size(647, 446);
      this._spNames2Grid.SplitterDistance = 201;
      this._spNames2Grid.TabIndex = 0;
      // 
      // _dgvImportData
      // 
      this._dgvImportData.AllowUserToAddRows = false;
      this._dgvImportData.AllowUserToDeleteRows = false;
      this._dgvImportData.AutoGenerateColumns = false;
      this._dgvImportData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this._dgvImportData.DataSource = this._bsImportData;
      this._dgvImportData.Dock = System.Windows.Forms.DockStyle.Fill;
      this._dgvImportData.Location = new System.Drawing.Point(0, 0);
      this._dgvImportData.Name = "_dgvImportData";
      this._dgvImportData.Size = new System.Drawing.Size(647, 241);
      this._dgvImportData.TabIndex = 0;
      // 
      // _buttonsPanel
      // 
      this._buttonsPanel.Controls.Add(this._btnCancel);
      this._buttonsPanel.Controls.Add(this._btnOK);
      this._buttonsPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
      this._buttonsPanel.Location = new System.Drawing.Point(0, 478);
      this._buttonsPanel.Name = "_buttonsPanel";
      this._buttonsPanel.Size = new System.Drawing.Size(647, 34);
      this._buttonsPanel.TabIndex = 1;
      // 
      // _btnCancel
      // 
      this._btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this._btnCancel.Location = new System.Drawing.Point(560, 6);
      this._btnCancel.Name = "_btnCancel";
      this._btnCancel.Size = new System.Drawing.Size(75, 23);
      this._btnCancel.TabIndex = 0;
      this._btnCancel.Text = "Cancel";
      this._btnCancel.UseVisualStyleBackColor = true;
      this._btnCancel.Click += new System.EventHandler(this._btnCancel_Click);
      // 
      // _btnOK
      // 
      this._btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this._btnOK.Location = new System.Drawing.Point(479, 6);
      this._btnOK.Name = "_btnOK";
      this._btnOK.Size = new System.Drawing.Size(75, 23);
      this._btnOK.TabIndex = 0;
      this._btnOK.Text = "OK";
      this._btnOK.UseVisualStyleBackColor = true;
      this._btnOK.Click += new System.EventHandler(this._btnOK_Click);
      // 
      // _panelHeader
      // 
      this._panelHeader.Controls.Add(this._btnUnselectAll);
      this._panelHeader.Controls.Add(this._btnSelectAll);
      this._panelHeader.Controls.Add(this._lblCodeColumn);
      this._panelHeader.Controls.Add(this._lblImport);
      this._panelHeader.Controls.Add(this._lblName);
      this._panelHeader.Dock = System.Windows.Forms.DockStyle.Top;
      this._panelHeader.Location = new System.Drawing.Point(0, 0);
      this._panelHeader.Name = "_panelHeader";
      this._panelHeader.Size = new System.Drawing.Size(647, 32);
      this._panelHeader.TabIndex = 0;
      // 
      // _btnUnselectAll
      // 
      this._btnUnselectAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this._btnUnselectAll.Location = new System.Drawing.Point(569, 1);
      this._btnUnselectAll.Name = "_btnUnselectAll";
      this._btnUnselectAll.Size = new System.Drawing.Size(75, 23);
      this._btnUnselectAll.TabIndex = 3;
      this._btnUnselectAll.Text = "All Off";
      this._btnUnselectAll.UseVisualStyleBackColor = true;
      this._btnUnselectAll.Click += new System.EventHandler(this._btnUnselectAll_Click);
      // 
      // _btnSelectAll
      // 
      this._btnSelectAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this._btnSelectAll.Location = new System.Drawing.Point(488, 1);
      this._btnSelectAll.Name = "_btnSelectAll";
      this._btnSelectAll.Size = new System.Drawing.Size(75, 23);
      this._btnSelectAll.TabIndex = 3;
      this._btnSelectAll.Text = "All On";
      this._btnSelectAll.UseVisualStyleBackColor = true;
      this._btnSelectAll.Click += new System.EventHandler(this._btnSelectAll_Click);
      // 
      // _lblCodeColumn
      // 
      this._lblCodeColumn.AutoSize = true;
      this._lblCodeColumn.Location = new System.Drawing.Point(224, 5);
      this._lblCodeColumn.Name = "_lblCodeColumn";
      this._lblCodeColumn.Size = new System.Drawing.Size(70, 13);
      this._lblCodeColumn.TabIndex = 2;
      this._lblCodeColumn.Text = "Code Column";
      // 
      // _lblImport
      // 
      this._lblImport.AutoSize = true;
      this._lblImport.Location = new System.Drawing.Point(182, 5);
      this._lblImport.Name = "_lblImport";
      this._lblImport.Size = new System.Drawing.Size(36, 13);
      this._lblImport.TabIndex = 1;
      this._lblImport.Text = "Import";
      // 
      // _lblName
      // 
      this._lblName.AutoSize = true;
      this._lblName.Location = new System.Drawing.Point(12, 6);
      this._lblName.Name = "_lblName";
      this._lblName.Size = new System.Drawing.Size(73, 13);
      this._lblName.TabIndex = 0;
      this._lblName.Text = "Column Name";
      // 
      // ImportCsvWizard
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this._btnCancel;
      this.ClientSize = new System.Drawing.Size(647, 512);
      this.Controls.Add(this._spNames2Grid);
      this.Controls.Add(this._buttonsPanel);
      this.Controls.Add(this._panelHeader);
      this.MinimumSize = new System.Drawing.Size(655, 546);
      this.Name = "ImportCsvWizard";
      this.Text = "Import Data";
      this._spNames2Grid.Panel2.ResumeLayout(false);
      this._spNames2Grid.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this._dgvImportData)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._bsImportData)).EndInit();
      this._buttonsPanel.ResumeLayout(false);
      this._panelHeader.ResumeLayout(false);
      this._panelHeader.PerformLayout();
      this.ResumeLayout(false);

    }

    #endregion

    private SplitContainer _spNames2Grid;
    private DataGridView _dgvImportData;
    private BindingSource _bsImportData;
    private Panel _buttonsPanel;
    private Panel _panelHeader;
    private Button _btnCancel;
    private Button _btnOK;
    private Label _lblImport;
    private Label _lblName;
    private Label _lblCodeColumn;
    private Button _btnUnselectAll;
    private Button _btnSelectAll;
  }
}
