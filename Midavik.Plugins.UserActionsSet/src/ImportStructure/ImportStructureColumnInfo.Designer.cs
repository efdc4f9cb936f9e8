using System.ComponentModel;
using System.Windows.Forms;

namespace Midavik.Plugins.UserActionsSet.ImportStructure
{
  partial class ImportStructureColumnInfo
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
      this._cbHierarchyLevel = new System.Windows.Forms.ComboBox();
      this.SuspendLayout();
      // 
      // _txtCoumnName
      // 
      this._txtCoumnName.Location = new System.Drawing.Point(3, 3);
      this._txtCoumnName.Name = "_txtCoumnName";
      this._txtCoumnName.Size = new System.Drawing.Size(174, 20);
      this._txtCoumnName.TabIndex = 4;
      // 
      // _cbHierarchyLevel
      // 
      this._cbHierarchyLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this._cbHierarchyLevel.FormattingEnabled = true;
      this._cbHierarchyLevel.Location = new System.Drawing.Point(183, 2);
      this._cbHierarchyLevel.Name = "_cbHierarchyLevel";
      this._cbHierarchyLevel.Size = new System.Drawing.Size(146, 21);
      this._cbHierarchyLevel.TabIndex = 6;
      // 
      // ImportStructureColumnInfo
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this._cbHierarchyLevel);
      this.Controls.Add(this._txtCoumnName);
      this.Name = "ImportStructureColumnInfo";
      this.Size = new System.Drawing.Size(335, 26);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private TextBox _txtCoumnName;
    private ComboBox _cbHierarchyLevel;
  }
}
