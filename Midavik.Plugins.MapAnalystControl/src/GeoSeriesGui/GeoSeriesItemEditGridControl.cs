/*
 * Builds one row per visible data column, holding the column name and a text editor pre-filled
 * with a default value not yet used in that column, then reads those editors back into a
 * column-to-value dictionary. Assign must run before the control loads, because OnLoad builds the
 * rows from dataColumns and rowsDictionary, and Save needs those rows. Row i of the table belongs
 * to dataColumns[i], so OnLoad and Save agree on positions even where hidden columns leave empty
 * rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using PribeTia.Framework.DataManagerLib.DataMediator;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.Utils;
using System.Globalization;
using Midavik.Framework.Common.Enums;

namespace Midavik.Plugins.MapAnalystControl.GeoSeriesGui
{
  public partial class GeoSeriesItemEditGridControl : XtraUserControl
  {
    private List<IDataColumn> dataColumns;
    //rowsDictionary<ColumnId, Dictionary<value, true>>
    private Dictionary<int, Dictionary<object, bool>> rowsDictionary;

    public GeoSeriesItemEditGridControl()
    {
      InitializeComponent();
      dataColumns = null;
    }

    /// <summary>
    /// Only stores both references; the rows are built later, in OnLoad.
    /// </summary>
    internal void Assign(List<IDataColumn> dataColumns, Dictionary<int, Dictionary<object, bool>> rowsDictionary)
    {
      this.dataColumns = dataColumns;
      this.rowsDictionary = rowsDictionary;
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      this.SuspendLayout();

      if (dataColumns != null)
      {
        // Rows are counted and sized at 30 pixels for every column, visible or not, so a hidden
        // column keeps its index and leaves its row empty.
        tableLayoutPanel.RowCount = dataColumns.Count;
        tableLayoutPanel.Height = 30 * dataColumns.Count;
        for (int i = 0; i < dataColumns.Count; i++)
        {
          IDataColumn dc = dataColumns[i];
          if (dc.Visible)
          {
            // The indexer throws if rowsDictionary has no entry for this column's Id, so every
            // visible column needs one.
            var uniqueLabelValues = rowsDictionary[dc.Id];

            LabelControl lControl = new LabelControl();
            lControl.Text = dc.ColumnName;
            tableLayoutPanel.Controls.Add(lControl, 0, i);

            Control cControl = null;
            if (dc.ColumnType == "System.Int32")
            {
              TextEdit tEdit = new TextEdit();
              cControl = tEdit;
              tEdit.Properties.DisplayFormat.FormatType = tEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
              tEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
              tEdit.Properties.DisplayFormat.FormatString = tEdit.Properties.EditFormat.FormatString = String.Format("N0");

              // Picks the lowest whole number from 1 to 999 that is not already a key, e.g. keys
              // 1, 2 and 4 give 3; if all are taken the loop ends on 999.
              int start = 1;
              for (int j = 1; j < 1000; j++)
              {
                start = j;
                if (!uniqueLabelValues.ContainsKey(start))
                  break;
              }
              tEdit.EditValue = start;
            }
            else if (dc.ColumnType == "System.Double")
            {
              TextEdit tEdit = new TextEdit();
              cControl = tEdit;
              tEdit.Properties.DisplayFormat.FormatType = tEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
              tEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
              String s = String.Format(CultureInfo.InvariantCulture, "N{0}", dc.DecimalPlaces);
              tEdit.Properties.DisplayFormat.FormatString = tEdit.Properties.EditFormat.FormatString = s;

              // Same search with double keys; a boxed double never equals a boxed Int32, so values
              // stored as int are not found here.
              double start = 1;
              for (int j = 1; j < 1000; j++)
              {
                start = j;
                if (!uniqueLabelValues.ContainsKey(start))
                  break;
              }
              tEdit.EditValue = start;
            }
            else
            {
              TextEdit tEdit = new TextEdit();
              cControl = tEdit;
              if ("GEO_Accuracy".Equals(dc.ColumnName))
                tEdit.EditValue = "0";
              else
              {
                // Other columns get the column name plus a four-digit counter; with "City 0001"
                // and "City 0002" taken, the loop settles on "City 0003".
                string start = String.Format("{0} {1:0000}", dc.ColumnName,1);
                for (int j = 1; j < 1000; j++)
                {
                  start = String.Format("{0} {1:0000}", dc.ColumnName, j);
                  if (!uniqueLabelValues.ContainsKey(start))
                    break;
                }
                tEdit.EditValue = start;
              }
            }
            // Column 1 of row i is where Save looks the editor up.
            cControl.Tag = dc;
            cControl.Dock = DockStyle.Fill;
            tableLayoutPanel.Controls.Add(cControl, 1, i);
          }
        }
      }
      this.ResumeLayout();
    }

    /// <summary>
    /// Adds one entry per column with Add, so the dictionary must not already hold any of these
    /// columns or it throws; hidden columns and empty editors are stored as DBNull.Value.
    /// </summary>
    internal void Save(Dictionary<IDataColumn, object> dictionary)
    {
      String tooltipText1 = null;
      String tooltipText2 = null;
      String tooltipText3 = null;
      String tooltipText4 = null;
      for (int i = 0; i < dataColumns.Count; i++)
      {
        IDataColumn dc = dataColumns[i];
        DML_DATA_TYPES? type = dc.GetDmlType();
        // Hidden columns have no editor, so their value is null; visible ones are read as
        // TextEdit, which is what OnLoad puts in every row.
        Object val = dc.Visible ? ((TextEdit)tableLayoutPanel.GetControlFromPosition(1, i)).EditValue : null;
        if (type != null && val != null)
        {
          // Only TEXT, COUNTRY, CITY and STREET values feed the tooltip; if two columns share a
          // type, the later one wins.
          switch (type)
          {
            case DML_DATA_TYPES.TEXT: tooltipText1 = val.ToString(); break;
            case DML_DATA_TYPES.COUNTRY: tooltipText2 = val.ToString(); break;
            case DML_DATA_TYPES.CITY: tooltipText3 = val.ToString(); break;
            case DML_DATA_TYPES.STREET: tooltipText4 = val.ToString(); break;
          }
        }
        if (val == null) val = DBNull.Value;
        dictionary.Add(dc, val);
      }
      // The tooltip column is matched by name, ignoring case, and the first match is taken; if the
      // composed text is empty, its editor value or DBNull stays.
      IDataColumn ttc = dataColumns.Where((x) => x.ColumnName.Equals("TOOLTIP_TEXT", StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
      if(ttc != null && dictionary.ContainsKey(ttc))
      {
        String s = null;
        // The text (name) value alone becomes the tooltip. Otherwise the non-empty street, city and
        // country values are joined in that order, e.g. street "A", country "C" gives "A, C".
        if (!String.IsNullOrEmpty(tooltipText1))
        {
          s = tooltipText1;
        }
        else
        {
          s = tooltipText4;
          s = (!String.IsNullOrEmpty(tooltipText3)) ? 
            (!String.IsNullOrEmpty(s)) ? String.Format("{0}, {1}", s, tooltipText3) : tooltipText3 : s;
          s = (!String.IsNullOrEmpty(tooltipText2)) ? 
            (!String.IsNullOrEmpty(s)) ? String.Format("{0}, {1}", s, tooltipText2) : tooltipText2 : s;
        }
        if (!String.IsNullOrEmpty(s))
        {
          dictionary[ttc] = s;
        }
      }
    }
  }
}
