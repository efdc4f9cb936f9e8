/*
 * Shows one row of the import column chooser. The row holds an editable column name, an Import
 * check box and a Code Column radio button. The check box starts on only if sampled cells parse as
 * numbers, and the radio button is kept exclusive across sibling rows.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using System.Data;
using Midavik.Framework.BusinessObjects.Access;

namespace Midavik.Plugins.UserActionsSet.Wizard
{
  public partial class ImportColumnInfo : DevExpress.XtraEditors.XtraUserControl
  {
    #region private data

    /// <summary>
    /// With invariant parsing, "12.5" parses, while text such as "abc" throws and turns Import off.
    /// </summary>
    NumberFormatInfo _numberFormatInfo = NumberFormatInfo.InvariantInfo;

    private DataColumn _assignedDataCoumn = null;

    #endregion //private data

    public ImportColumnInfo()
    {
      InitializeComponent();
    }

    public void InitFromSource(DataColumn dc, DataTable dt, bool first)
    {
      _assignedDataCoumn = dc;
      _rbCodeColumn.Checked = first;
      _txtCoumnName.Text = dc.ColumnName;
      _chkbImport.Checked = true;
      // Checks at most nine rows, indices 1 to 9, and ignores null cells. The parse only tests the
      // value, and the first failure clears Import.
      for (int i = 1; i < dt.Rows.Count && i < 10; i++)
      {
        if (!dt.Rows[i].IsNull(dc))
        {
          try
          {
            double val = double.Parse(dt.Rows[i][dc].ToString(), _numberFormatInfo);
          }
          catch
          {
            _chkbImport.Checked = false;
            break;
          }
        }
      }
    }

    /// <summary>
    /// Radio buttons in separate user controls are not grouped by WinForms. This handler visits
    /// every child of every sibling and unchecks any other control named "_rbCodeColumn", so only
    /// one row stays the code column.
    /// </summary>
    private void _rbCodeColumn_Click(object sender, EventArgs e)
    {
      foreach (Control c in this.Parent.Controls)
      {
        foreach (Control cc in c.Controls)
        {
          RadioButton rb = cc as RadioButton;
          if (rb != null && rb.Name == "_rbCodeColumn" && rb != _rbCodeColumn)
          {
            rb.Checked = false;
          }
        }
      }
    }

    public bool IsCodeColum
    {
      get
      {
        return _rbCodeColumn.Checked;
      }
    }
    public bool Import
    {
      get
      {
        return _chkbImport.Checked;
      }
      set
      {
        _chkbImport.Checked = value;
      }
    }
    /// <summary>
    /// Returns the text box text, which the user may have edited. The OK handler uses this text as
    /// the new column name.
    /// </summary>
    public string ColumnName
    {
      get
      {
        return _txtCoumnName.Text;
      }
    }

    public DataColumn AssignedDataCoumn
    {
      get
      {
        return _assignedDataCoumn;
      }
    }
  }
}
