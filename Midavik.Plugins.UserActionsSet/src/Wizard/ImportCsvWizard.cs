/*
 * Loads tabular data from an .xlsx sheet, an .xls sheet or separated text into _dtSource. It then
 * builds one grid column and one ImportColumnInfo row per source column. Each loader detaches the
 * grid binding, empties the table's rows and columns, fills it, commits it, rebuilds the grid
 * columns and chooser rows, and only then rebinds. The OK handler later reads _dtSource and the
 * chooser rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Globalization;
using System.Windows.Forms;
using Midavik.Framework.BusinessObjects.Access;

namespace Midavik.Plugins.UserActionsSet.Wizard
{
  public partial class ImportCsvWizard : DevExpress.XtraEditors.XtraForm
  {
    #region Construction/initialization

    private DataTable _dtSource;
    private BoDataSetManager _boDataSetManager;
    
    public ImportCsvWizard(BoDataSetManager boDataSetManager)
    {
      _dtSource = new DataTable ("Excel Source");
      _boDataSetManager = boDataSetManager;
      InitializeComponent();
    }

    /// <summary>
    /// Only the first name returned by GetSheets is loaded. Merge copies that sheet's columns and
    /// rows into the emptied table.
    /// </summary>
    public void LoadXslx(string filePath)
    {
      _bsImportData.DataSource = null;
      _dtSource.Clear();
      _dtSource.AcceptChanges();
      _dtSource.Columns.Clear();
      using (XslxManagerForRead xmgr = new XslxManagerForRead(filePath))
      {
        List<string> sheets = xmgr.GetSheets();
        _dtSource.Merge(xmgr.GetSheet(sheets[0]));
      }
      _dtSource.AcceptChanges();
      InitializeDataGridView();
      InitializeColumnNamesManager();
      _bsImportData.DataSource = _dtSource;
      return;
    }

    public void LoadXls(string filePath)
    {
      _bsImportData.DataSource = null;
      _dtSource.Clear();
      _dtSource.AcceptChanges();
      _dtSource.Columns.Clear();
      NativeExcel.IWorkbook wb = NativeExcel.Factory.OpenWorkbook(filePath);
      // Loads the worksheet at index 1 of the workbook.
      _dtSource.Merge(wb.Worksheets[1].UsedRange.GetDataTable(true, true));
      _dtSource.AcceptChanges();
      InitializeDataGridView();
      InitializeColumnNamesManager();
      _bsImportData.DataSource = _dtSource;
      return;
    }

    /// <summary>
    /// The first non-empty line becomes the header and every later non-empty line becomes a row.
    /// Fields split on the exact separator string, and empty fields are kept so positions line up.
    /// </summary>
    public void LoadFile(string separator, StreamReader source)
    {
      _bsImportData.DataSource = null;
      _dtSource.Clear();
      _dtSource.AcceptChanges();
      _dtSource.Columns.Clear();
      bool first = true;

      while (!source.EndOfStream)
      {
        string str = source.ReadLine();
        if (!string.IsNullOrEmpty(str))
        {
          string[] strs = str.Split(new string[] { separator }, StringSplitOptions.None);
          if (strs.Length > 0)
          {
            if (first)
            {
              for (int i = 0; i < strs.Length; i++)
              {
                // A blank header gets a name from its index, so index 3 becomes "_data03". A
                // repeated header text makes Columns.Add throw.
                if (string.IsNullOrEmpty(strs[i]) || strs[i].Trim().Length == 0)
                {
                  _dtSource.Columns.Add("_data" + i.ToString("00", CultureInfo.InvariantCulture));
                  continue;
                }
                // Repeatedly strips outer quotes while the text is longer than two characters. For
                // example, ""x"" becomes "x" and then x, while a bare pair of quotes stays as it
                // is.
                while (strs[i].Length > 2 && strs[i][0] == '\"' && strs[i][strs[i].Length - 1] == '\"')
                {
                  strs[i] = strs[i].Substring(1, strs[i].Length - 2);
                }
                _dtSource.Columns.Add(strs[i]);
              }
              first = false;
            }
            else
            {
              DataRow dr = _dtSource.NewRow();
              // Fields past the header count are dropped, and missing trailing fields stay null.
              for (int i = 0; i < _dtSource.Columns.Count && i < strs.Length; i++)
              {
                while (strs[i].Length > 2 && strs[i][0] == '\"' && strs[i][strs[i].Length - 1] == '\"')
                {
                  strs[i] = strs[i].Substring(1, strs[i].Length - 2);
                }
                dr[i] = strs[i];
              }
              _dtSource.Rows.Add(dr);
            }
          }
        }
      }
      _dtSource.AcceptChanges();
      InitializeDataGridView();
      InitializeColumnNamesManager();
      _bsImportData.DataSource = _dtSource;
    }

    private void InitializeColumnNamesManager()
    {
      _spNames2Grid.Panel1.Controls.Clear();
      for (int i = 0; i < _dtSource.Columns.Count; i++)
      {
        ImportColumnInfo ici = new ImportColumnInfo();
        // The first column is preset as the code column. The rows are stacked by height inside the
        // scrolling panel.
        ici.InitFromSource(_dtSource.Columns[i],_dtSource, i == 0);
        ici.Top = i * ici.Height;
        _spNames2Grid.Panel1.Controls.Add(ici);
      }
    }

    /// <summary>
    /// The designer turns off AutoGenerateColumns, so columns are made here and bound by
    /// DataPropertyName to the table's column names.
    /// </summary>
    private void InitializeDataGridView()
    {
      _dgvImportData.Columns.Clear();
      foreach (DataColumn c in _dtSource.Columns)
      {
        DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
        column.HeaderText = c.ColumnName;
        column.Name = c.ColumnName;
        column.DataPropertyName = c.ColumnName;
        _dgvImportData.Columns.Add(column);
      }
    }

    #endregion //Construction/initialization
  }
}
