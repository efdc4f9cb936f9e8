/*
 * Handles the wizard's buttons. OK reads the chooser rows: the row marked as code column becomes
 * the lookup key, and the other rows with Import on become value columns in panel order. It then
 * installs a new column set in the manager, zeroes every unit's values and fills them from source
 * rows matched by code. All On and All Off switch Import on every row except the code row.
 */
using System;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using Midavik.Framework.BusinessObjects.Access;
using Midavik.Framework.BusinessObjects.Collections;
using Midavik.Framework.BusinessObjects.Geo;

namespace Midavik.Plugins.UserActionsSet.Wizard
{
  public partial class ImportCsvWizard
  {
    private void _btnOK_Click(object sender, EventArgs e)
    {
      if (_boDataSetManager==null)
      {
        return;
      }
      ImportColumnInfo codeCoumn = null;
      System.Collections.Generic.List<ImportColumnInfo> assignedColumns = new System.Collections.Generic.List<ImportColumnInfo>();
      foreach (Control c in this._spNames2Grid.Panel1.Controls)
      {
        ImportColumnInfo ici = c as ImportColumnInfo;
        if (ici != null)
        {
          // The code row is never added as a value column, even when its Import box is on.
          if (ici.IsCodeColum)
          {
            codeCoumn = ici;
          }
          else if (ici.Import)
          {
            assignedColumns.Add(ici);
          }
        }
      }
      DataColumnInfoCollection newDcic = new DataColumnInfoCollection();
      System.Collections.Generic.List<string> newColumnNames = new System.Collections.Generic.List<string>();
      // "Name" and "Code" are reserved. A clashing name gets the first free numeric suffix, and
      // the check is case-sensitive. For example, the columns Code, Pop, Pop become Code1, Pop,
      // Pop1.
      newColumnNames.Add("Name");
      newColumnNames.Add("Code");
      for (int i = 0; i < assignedColumns.Count; i++)
      {
        string increment = string.Empty;
        string name = assignedColumns[i].ColumnName;
        int j = 1;
        while (newColumnNames.Contains(name + increment))
        {
          increment = j.ToString(CultureInfo.InvariantCulture);
          j++;
        }
        newDcic.Add(new DataColumnInfo(name + increment));
        newColumnNames.Add(name + increment);
      }
      _boDataSetManager.SetDataColumnInfoCollection(newDcic);

      #region clear excel values

      // Every unit gets one zero per value column, so units absent from the file still line up
      // with the new column set.
      foreach (GeoUnitGroup gug in _boDataSetManager.BoData.AllGeoUnitGroups)
      {
        foreach (GeoUnit gUnit in gug)
        {
          gUnit.ImportExportValues.Clear();
          for (int i = 0; i < assignedColumns.Count; i++)
          {
            gUnit.ImportExportValues.Add((decimal)0.0000);
          }
        }
      }

      #endregion //clear excel values

      foreach (DataRow row in _dtSource.Rows) 
      {
        string code = Convert.ToString(row[codeCoumn.AssignedDataCoumn], CultureInfo.InvariantCulture);
        // Removes one pair of surrounding quotes, so "AB" in quotes becomes AB. Codes with no
        // matching unit are skipped, and a repeated code overwrites the earlier row's values.
        if (code.Length >= 2 && code[0] == '\"' && code[code.Length - 1] == '\"')
        {
          code = code.Substring(1, code.Length - 2);
        }
        GeoUnit codedUnit = _boDataSetManager.BoData.GeoUnitByCode(code);
        if (codedUnit != null)
        {
          try
          {
            // The values are rebuilt in assignedColumns order, so index i matches the i-th new
            // column.
            codedUnit.ImportExportValues.Clear();
            for (int i = 0; i < assignedColumns.Count; i++)
            {
              try
              {
                // A null cell converts to an empty string, which fails to parse. Like any
                // unparsable text, it is stored as 0 so the list keeps its length.
                decimal val = decimal.Parse(Convert.ToString(row[assignedColumns[i].AssignedDataCoumn], CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                codedUnit.ImportExportValues.Add(val);
              }
              catch
              {
                codedUnit.ImportExportValues.Add((decimal)0.0000);
              }
            }
          }
          catch
          {
          }
        }
      }
      this.DialogResult = System.Windows.Forms.DialogResult.OK;
    }

    private void _btnCancel_Click(object sender, EventArgs e)
    {
      this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
    }


    private void _btnSelectAll_Click(object sender, EventArgs e)
    {
      foreach (Control ctrl in this._spNames2Grid.Panel1.Controls)
      {
        ImportColumnInfo columnInfo = ctrl as ImportColumnInfo;
        if (columnInfo != null)
        {
          if (!columnInfo.IsCodeColum)
          {
            columnInfo.Import = true;
          }
        }
      }
    }

    private void _btnUnselectAll_Click(object sender, EventArgs e)
    {
      foreach (Control ctrl in this._spNames2Grid.Panel1.Controls)
      {
        ImportColumnInfo columnInfo = ctrl as ImportColumnInfo;
        if (columnInfo != null)
        {
          if (!columnInfo.IsCodeColum)
          {
            columnInfo.Import = false;
          }
        }
      }
    }
  }
}
