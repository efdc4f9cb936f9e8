/*
 * Gives the user a row for one source column where they pick the hierarchy level that column maps
 * to. InitFromSource fills the drop-down and stores the column, and Level and AssignedDataCoumn
 * read the choice back. The list holds a "------" entry for level -1, a code entry for level 0,
 * and the data set's level captions numbered from 1.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Midavik.Framework.BusinessObjects.Access;
using Midavik.Framework.LangTransRes;

namespace Midavik.Plugins.UserActionsSet.ImportStructure
{
  public partial class ImportStructureColumnInfo : DevExpress.XtraEditors.XtraUserControl
  {
    #region private data

    private DataColumn _assignedDataCoumn = null;

    #endregion //private data

    public ImportStructureColumnInfo()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Combo box item that shows its caption and keeps the level number behind it for the Level
    /// property.
    /// </summary>
    private class LevelItem
    {
      private int _level;
      private string _name;

      public LevelItem(int level, string name)
      {
        _level = level;
        _name = name;
      }
      public override string ToString()
      {
        return _name;
      }
      public int Level
      {
        get
        {
          return _level;
        }
      }
    }

    /// <summary>
    /// The dt and level arguments are not read here. Items are appended rather than replaced, so
    /// each call adds the full list again.
    /// </summary>
    public void InitFromSource(DataColumn dc, DataTable dt, BoDataSet boDataSet, int level)
    {
      _assignedDataCoumn = dc;
      _txtCoumnName.Text = dc.ColumnName;

      _cbHierarchyLevel.Items.Add(new LevelItem(-1, "------"));
      _cbHierarchyLevel.Items.Add(new LevelItem(0, LangTransManager.GetLangTrans(LangTransIds.LevelItem_Code)));

      List<string> geoTypes = new List<string>();
      foreach (LevelLayerInfo llInfo in boDataSet.NamesOfLevels)
      {
        geoTypes.Add(llInfo.LevelCaption);
      }
      // The captions are numbered in reverse order. For example, with NamesOfLevels captions A, B,
      // C the list gets C as 1, B as 2 and A as 3.
      geoTypes.Reverse();
      for ( int i=0; i<geoTypes.Count; i++ )
      {
        _cbHierarchyLevel.Items.Add(new LevelItem(i + 1, geoTypes[i]));
      }
      _cbHierarchyLevel.SelectedIndexChanged += new System.EventHandler(this._cbHierarchyLevel_SelectedIndexChanged);
    }

    /// <summary>
    /// Returns -1 both for the "------" entry and when nothing is selected.
    /// </summary>
    public int Level
    {
      get
      {
        if (_cbHierarchyLevel.SelectedItem is LevelItem)
        {
          return ((LevelItem)_cbHierarchyLevel.SelectedItem).Level;
        }
        return -1;
      }
    }

    public DataColumn AssignedDataCoumn
    {
      get
      {
        return _assignedDataCoumn;
      }
    }

    private void _cbHierarchyLevel_SelectedIndexChanged(object sender, EventArgs e)
    {
    }
  }
}
