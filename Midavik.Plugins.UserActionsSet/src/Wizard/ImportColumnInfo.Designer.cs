using System.ComponentModel;
using System.Windows.Forms;

namespace Midavik.Plugins.UserActionsSet.Wizard
{
  partial class ImportColumnInfo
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
      this._txtCoumnName = new System.Windows.Forms.TextBox();
      this._chkbImport = new System.Windows.Forms.CheckBox();
      this._rbCodeColumn = new System.Windows.Forms.RadioButton();
      this.SuspendLayout();
      // 
      // _txtCoumnName
      // 
      this._txtCoumnName.Location = new System.Drawing.Point(3, 0);
      this._txtCoumnName.Name = "_txtCoumnName";
      this._txtCoumnName.Size = new System.Drawing.Size(174, 20);
      this._txtCoumnName.TabIndex = 1;
      // 
      // _chkbImport
      // 
      this._chkbImport.AutoSize = true;
      this._chkbImport.Location = new System.Drawing.Point(194, 3);
      this._chkbImport.Name = "_chkbImport";
      this._chkbImport.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
      this._chkbImport.Size = new System.Drawing.Size(15, 14);
      this._chkbImport.TabIndex = 2;
      this._chkbImport.UseVisualStyleBackColor = true;
      // 
      // _rbCodeColumn
      // 
      this._rbCodeColumn.AutoSize = true;
      this._rbCodeColumn.Location = new System.Drawing.Point(243, 3);
      this._rbCodeColumn.Name = "_rbCodeColumn";
      this._rbCodeColumn.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
      this._rbCodeColumn.Size = new System.Drawing.Size(14, 13);
      this._rbCodeColumn.TabIndex = 3;
      this._rbCodeColumn.TabStop = true;
      this._rbCodeColumn.UseVisualStyleBackColor = true;
      this._rbCodeColumn.Click += new System.EventHandler(this._rbCodeColumn_Click);
      // 
      // ImportColumnInfo
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this._rbCodeColumn);
      this.Controls.Add(this._chkbImport);
      this.Controls.Add(this._txtCoumnName);
      this.Name = "ImportColumnInfo";
      this.Size = new System.Drawing.Size(390, 21);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private TextBox _txtCoumnName;
    private CheckBox _chkbImport;
    private RadioButton _rbCodeColumn;
  }
}
