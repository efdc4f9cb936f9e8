/*
 * Manages a project database through the supplied manager. A project file is created or opened and
 * passed to LoadDB, which fills the series combo from the manager's TablesList. Changing the combo
 * selection sets the button states and the type box. Viewing a series loads the manager's
 * ProjTable into the grid, with each column's type added to its caption. Combo item positions are
 * kept in step with the manager's TablesList and TablesDescList, so every delete removes the same
 * index from all three.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

using Midavik.Plugins.DML.DatabaseAdminLib;
using Midavik.Plugins.DML.Common;

namespace Midavik.Plugins.DML.DatabaseAdminLib
{
    public partial class DatabaseAdminDlg : XtraForm
    {
        /// <summary>
        /// Supplied by the caller; every database operation, and the lists the combo mirrors, go
        /// through this object.
        /// </summary>
        private DatabaseAdminManager _daManager;

        public DatabaseAdminDlg(DatabaseAdminManager daManager)
        {
            _daManager = daManager;

            InitializeComponent();
        }

        /// <summary>
        /// A new file goes through the same LoadDB path as an opened one, so the combo and buttons
        /// are set up the same way. Cancelling the dialog changes nothing.
        /// </summary>
        private void btnCreateProjDB_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.Title = "New Project DB file";
            saveFileDialog1.Filter = "Vista DB3 files (*.vdb3)|*.vdb3";
            saveFileDialog1.FilterIndex = 1;
            saveFileDialog1.RestoreDirectory = true;
            if (saveFileDialog1.ShowDialog() != DialogResult.OK)
                return;
            string proj_file = saveFileDialog1.FileName;
            if (!_daManager.CreateProjDBFile(proj_file)) // Create data source database 
            {
                XtraMessageBox.Show("Creation of DB file failed.");
                return;
            }
            LoadDB(proj_file);
        }

        private void edProjectDatabase_ButtonPressed(object sender, ButtonPressedEventArgs e)
        {            
            OpenFileDialog saveFileDialog1 = new OpenFileDialog();
            saveFileDialog1.Title = "Open database file";
            saveFileDialog1.Filter = "Vista DB3 files (*.vdb3)|*.vdb3";
            saveFileDialog1.FilterIndex = 1;
            saveFileDialog1.RestoreDirectory = true;
            if (saveFileDialog1.ShowDialog() != DialogResult.OK)
                return;
            LoadDB(saveFileDialog1.FileName);
        }

        /// <summary>
        /// Checks the file format first, then reads the table list. If either step fails, it shows
        /// a message and returns false before any control is touched, so the previous combo
        /// contents stay in place.
        /// </summary>
        private bool LoadDB(string dbFile)
        {
            string proj_file = dbFile;

            if (!_daManager.LoadProjDBFile(proj_file))
            {
                XtraMessageBox.Show("Bad DB file format.");
                return false;
            }

            if (!_daManager.LoadDBTableList(proj_file))
            {
                XtraMessageBox.Show("Error during retriving array list.");
                return false;
            }

            System.Collections.ArrayList array_list = _daManager.TablesList;

            cbDataSeriesName.Enabled = true;
            cbDataSeriesName.Properties.Items.Clear();
            cbDataSeriesName.Properties.Items.AddRange(array_list.ToArray());
            // Assigning the index raises SelectedIndexChanged, which sets the delete and view
            // buttons and fills the type box for the first series.
            cbDataSeriesName.SelectedIndex = 0;
            edProjectDatabase.Text = proj_file;
            edDataSeriesType.Enabled = true;
            // Delete-all is enabled only when the file has at least one series.
            btnDelAllProjSeries.Enabled = (cbDataSeriesName.Properties.Items.Count > 0);
            return true;
        }

        private void edStatisticsDatabase_ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
        }

        /// <summary>
        /// Asks for confirmation, deletes through the manager, then empties the combo and raises
        /// the manager's notification event. A failed delete leaves the combo unchanged.
        /// </summary>
        private void btnDelAllProjSeries_Click(object sender, EventArgs e)
        {
            if (XtraMessageBox.Show("Delete all project Series?", "Deleting all series", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                return;
            if (!_daManager.DelAllProjSeries())
            {
                XtraMessageBox.Show("Deleting All Project Data Series failed.");
                return;
            }
            // Setting the index to -1 runs the selection handler while items still exist, and that
            // handler enables delete-all again; the explicit disable below undoes this once the
            // list is cleared.
            cbDataSeriesName.SelectedIndex = -1;
            cbDataSeriesName.Properties.Items.Clear();
            btnDelAllProjSeries.Enabled = false;

            _daManager.FireDataImportedNotificationeEvent();            
        }

        /// <summary>
        /// Deletes the selected series and keeps the manager's parallel lists aligned with the
        /// combo, then selects the last remaining item and raises the notification event.
        /// </summary>
        private void btnDelDataSeries_Click(object sender, EventArgs e)
        {
            string dname = cbDataSeriesName.SelectedItem.ToString();
            if (XtraMessageBox.Show("Delete project series: '" + dname + "'?", "Deleting one series", MessageBoxButtons.YesNo, 
                MessageBoxIcon.Question) == DialogResult.No)
                return;
            if (!_daManager.DelProjSeries(dname))
            {
                XtraMessageBox.Show("Deleting Project Data Series failed.");
                return;
            }
            // The manager's lists are trimmed before the combo item is removed, while
            // SelectedIndex still points at the deleted entry.
            if ((cbDataSeriesName.SelectedIndex >= 0)&&(_daManager.BTablesListLoaded))
            {
                _daManager.TablesList.RemoveAt(cbDataSeriesName.SelectedIndex);
                _daManager.TablesDescList.RemoveAt(cbDataSeriesName.SelectedIndex);
            }
            cbDataSeriesName.Properties.Items.Remove(cbDataSeriesName.SelectedItem);
            // Selects the new last item. For example, deleting one of three items leaves a count
            // of 2, so index 1 is selected; with none left, the index is -1.
            cbDataSeriesName.SelectedIndex = cbDataSeriesName.Properties.Items.Count - 1;
            // With no items left, the index may already be -1, so the assignment above may raise
            // no change event; calling the handler directly makes sure the buttons and type box
            // are reset.
            if (cbDataSeriesName.SelectedIndex < 0)
            {
                cbDataSeriesName_SelectedIndexChanged(this, null);
            }

            _daManager.FireDataImportedNotificationeEvent();            
        }

        /// <summary>
        /// The grid is reloaded even when reading fails, and only then is the error shown.
        /// </summary>
        private void btnViewDataSeries_Click(object sender, EventArgs e)
        {
            string dname = cbDataSeriesName.SelectedItem.ToString();
            bool status = _daManager.GetProjSeries(dname);

            ReloadGrid();
            if (!status)
            {
                XtraMessageBox.Show("Reading Data Series failed.");
                return;
            }
        }

        /// <summary>
        /// The type text comes from TablesDescList at the same index as the combo, and only when
        /// the manager reports its lists as loaded. Clearing the grid columns removes the previous
        /// series until View is pressed again.
        /// </summary>
        private void cbDataSeriesName_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool is_enabled = (cbDataSeriesName.SelectedIndex >= 0);
            btnDelDataSeries.Enabled = is_enabled;
            btnViewDataSeries.Enabled = is_enabled;
            btnDelAllProjSeries.Enabled = (cbDataSeriesName.Properties.Items.Count > 0);

            edDataSeriesType.Text = "";
            if ((is_enabled) && (_daManager.BTablesListLoaded))
            {
                edDataSeriesType.Text = _daManager.TablesDescList[cbDataSeriesName.SelectedIndex].ToString();
            }
            gridView1.Columns.Clear();
        }

        /// <summary>
        /// Binds ProjTable to the grid and then relies on the grid having one column for each table
        /// column at the same index. Column 0 is set narrow and gets no type tag. Every other
        /// column is given a width of 129 and a caption suffix built from its type id.
        /// </summary>
        private void ReloadGrid()
        {
            gridDataRecordsView.MainView = gridView1;
            gridView1.Columns.Clear();
            gridDataRecordsView.DataSource = _daManager.ProjTable;

            DMLDataTable dmlTable = new DMLDataTable(_daManager.ProjTable);
            int dmlCols = _daManager.ProjTable.Columns.Count;
            for (int i = 0; i < dmlCols; i++)
            {
                gridView1.Columns[i].Width = 129;
                if (i > 0)
                {
                    try
                    {
                        // A null type name is turned into an exception, so a lookup that returns
                        // null and a lookup that throws both end up with the same "<unknown type>"
                        // suffix. For example, a column "Value" whose type maps to "int" gets the
                        // caption "Value <int>".
                        int dml_type = dmlTable.GetColumnDmlType(i);
                        string type_name = _daManager.ColTypesDictionary.GetTypeById(dml_type);
                        if (type_name != null)
                        {
                            gridView1.Columns[i].ToolTip = " <" + type_name + ">";
                            gridView1.Columns[i].Caption += gridView1.Columns[i].ToolTip;
                        }
                        else
                        {
                            throw new Exception();
                        }
                    }
                    catch
                    {
                        gridView1.Columns[i].ToolTip = "<unknown type>";
                        gridView1.Columns[i].Caption += gridView1.Columns[i].ToolTip;
                    }
                }
            }
            gridView1.Columns[0].Width = 57;
        }

        /// <summary>
        /// Loads the column type dictionary that ReloadGrid uses for captions. A failure is only
        /// reported, and the dialog stays open.
        /// </summary>
        private void DatabaseAdminDlg_Load(object sender, EventArgs e)
        {
            if (!_daManager.LoadColumnTypes())
            {
                XtraMessageBox.Show("Error during loading column types dictionary");
            }
        }

        private void gridView1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Finds a menu item by comparing its caption with the active localizer's string for the
        /// id. Returns the first match, or null when no item has that caption.
        /// </summary>
        private DevExpress.Utils.Menu.DXMenuItem GetItemByStringId(DevExpress.Utils.Menu.DXPopupMenu menu, DevExpress.XtraGrid.Localization.GridStringId id)
        {
            DevExpress.Utils.Menu.DXMenuItem result = null;
            foreach (DevExpress.Utils.Menu.DXMenuItem item in menu.Items)
            {
                if (item.Caption == DevExpress.XtraGrid.Localization.GridLocalizer.Active.GetLocalizedString(id))
                {
                    result = item;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Hides the sort ascending and sort descending items from the column header menu. Each
        /// item is checked for null because the menu might not contain it.
        /// </summary>
        private void gridView1_ShowGridMenu(object sender, DevExpress.XtraGrid.Views.Grid.GridMenuEventArgs e)
        {
            if (e.MenuType == DevExpress.XtraGrid.Views.Grid.GridMenuType.Column)
            {
                DevExpress.Utils.Menu.DXMenuItem sortAscCaptionItem = GetItemByStringId(e.Menu, DevExpress.XtraGrid.Localization.GridStringId.MenuColumnSortAscending);
                if (sortAscCaptionItem != null)
                    sortAscCaptionItem.Visible = false;
                DevExpress.Utils.Menu.DXMenuItem sortDescCaptionItem = GetItemByStringId(e.Menu, DevExpress.XtraGrid.Localization.GridStringId.MenuColumnSortDescending);
                if (sortDescCaptionItem != null)
                    sortDescCaptionItem.Visible = false;
            }
        }
    }
}
