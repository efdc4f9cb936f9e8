/*
 * Loads a table from an .xlsx file, an .xls file or a separated text stream into one shared
 * DataTable, shows it in a grid, and adds one ImportStructureColumnInfo row per column so the user
 * can give each column a hierarchy level. Each load method resets the table, rebuilds the grid
 * columns and the column rows, and then rebinds the grid. When OK is pressed, the level-0 column
 * is read as geo-unit codes and the other marked columns, in ascending level order, as hierarchy
 * levels. From these it builds a tree of GeoTreeNode objects under an "unassigned" root and passes
 * the tree to the map control.
 */
using System.IO;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

using Midavik.Framework;
using Midavik.Framework.BusinessObjects.Access;
using Midavik.Framework.BusinessObjects.Geo;
using Midavik.Framework.BusinessObjects.Interfaces;
using Midavik.Framework.LangTransRes;

using DevExpress.XtraEditors;

namespace Midavik.Plugins.UserActionsSet.ImportStructure
{
    /// <summary>
    /// A modal form: OK sets DialogResult only after a valid selection, so an invalid selection
    /// leaves the form open.
    /// </summary>
    public class ImportCsvStructureWizard : XtraForm
    {
        /// <summary>
        /// This one table is reused by every load method and read again by the OK handler, so its
        /// rows must still match the column rows when OK is pressed.
        /// </summary>
        private DataTable _dtSource;
        /// <summary>
        /// When this is null, building the column rows is skipped and OK does nothing.
        /// </summary>
        private BoDataSetManager _boDataSetManager;
        /// <summary>
        /// Receives the finished node list through CreateNewNodeTree.
        /// </summary>
        private IMapAnalystGuiControl analystMapCtrl;

        private IContainer components;
        private BindingSource _bsImportData;
        private Panel _panelHeader;
        private Label _lblHierarchyLevel;
        private Label _lblName;
        private Button _btnCancel;
        private SplitContainer _spNames2Grid;
        private DataGridView _dgvImportData;
        private Button _btnOK;
        private Panel _buttonsPanel;

        /// <summary>
        /// This constructor only localizes the texts, leaving the table, the data manager and the
        /// map control unset.
        /// </summary>
        public ImportCsvStructureWizard()
        {
            InitializeComponent();

            Text = LangTransManager.GetLangTrans(LangTransIds.ImportCsvStructureWizard_Form);
            _btnOK.Text = LangTransManager.GetLangTrans(LangTransIds.ButtonOK);
            _btnCancel.Text = LangTransManager.GetLangTrans(LangTransIds.ButtonCancel);
            _lblName.Text = LangTransManager.GetLangTrans(LangTransIds.ImportCsvStructureWizard_lblName);
            _lblHierarchyLevel.Text = LangTransManager.GetLangTrans(LangTransIds.ImportCsvStructureWizard_lblHierarchyLevel);
        }

        public ImportCsvStructureWizard(BoDataSetManager boDataSetManager, IMapAnalystGuiControl analystMapCtrl)
        {
            _dtSource = new DataTable("Excel Source");
            _boDataSetManager = boDataSetManager;
            this.analystMapCtrl = analystMapCtrl;          
            // The fields are set before InitializeComponent, and the texts are set after it,
            // because the labels and buttons exist only once InitializeComponent has run.
            InitializeComponent();
            Text = LangTransManager.GetLangTrans(LangTransIds.ImportCsvStructureWizard_Form);
            _btnOK.Text = LangTransManager.GetLangTrans(LangTransIds.ButtonOK);
            _btnCancel.Text = LangTransManager.GetLangTrans(LangTransIds.ButtonCancel);
            _lblName.Text = LangTransManager.GetLangTrans(LangTransIds.ImportCsvStructureWizard_lblName);
            _lblHierarchyLevel.Text = LangTransManager.GetLangTrans(LangTransIds.ImportCsvStructureWizard_lblHierarchyLevel);
        }

        /// <summary>
        /// Установка источника данных.
        /// </summary>    
        /// <param name="filePath">Путь к Excel-файлу.</param>
        public void LoadXslx(string filePath)
        {
            // The grid is unbound first so that clearing rows and columns does not update a bound
            // view in the middle.
            _bsImportData.DataSource = null;
            _dtSource.Clear();
            _dtSource.AcceptChanges();
            // With no columns left, the following Merge brings in the sheet's schema as well as
            // its rows.
            _dtSource.Columns.Clear();
            using (XslxManagerForRead xslxManager = new XslxManagerForRead(filePath))
            {
                var sheets = xslxManager.GetSheets();
                // Only the first sheet the reader returns is imported. Any other sheets are
                // ignored.
                _dtSource.Merge(xslxManager.GetSheet(sheets[0]));
            }
            
            // AcceptChanges marks the merged rows as unchanged, the same state the other load
            // methods leave.
            _dtSource.AcceptChanges();

            // Grid columns are built before rebinding because AutoGenerateColumns is off and each
            // column maps by DataPropertyName.
            InitializeDataGridView();
            InitializeColumnNamesManager();

            _bsImportData.DataSource = _dtSource;
        }

        public void LoadXls(string filePath)
        {
            _bsImportData.DataSource = null;
            _dtSource.Clear();
            _dtSource.AcceptChanges();
            _dtSource.Columns.Clear();
            NativeExcel.IWorkbook xlobj = NativeExcel.Factory.OpenWorkbook(filePath);
            // The worksheet at index 1 is converted to a table and merged into the emptied table,
            // as in LoadXslx.
            _dtSource.Merge(xlobj.Worksheets[1].UsedRange.GetDataTable(true, true));
            _dtSource.AcceptChanges();

            InitializeDataGridView();
            InitializeColumnNamesManager();

            _bsImportData.DataSource = _dtSource;
        }

        /// <summary>
        /// The first non-empty line becomes the header, and every later non-empty line becomes a
        /// row. Fields are split on the exact separator string.
        /// </summary>
        public void LoadFile(string separator, StreamReader source)
        {
            _bsImportData.DataSource = null;
            _dtSource.Clear();
            _dtSource.AcceptChanges();
            _dtSource.Columns.Clear();

            // This flag stays true until the first non-empty line has been turned into columns.
            // Lines that are empty are never treated as the header.
            bool isHeader = true;
            while (!source.EndOfStream)
            {
                string str = source.ReadLine();
                if (string.IsNullOrEmpty(str))
                    continue;
                string[] data = str.Split(new string[] { separator }, StringSplitOptions.None);
                if (data.Length == 0)
                    continue;
                if (isHeader)
                {
                    for (int i = 0; i < data.Length; i++)
                    {
                        // Blank header cells get a generated name from their index with two
                        // digits, for example index 3 gives "_data03". A repeated header name
                        // makes DataTable.Columns.Add throw DuplicateNameException.
                        if (string.IsNullOrEmpty(data[i]) || data[i].Trim().Length == 0)
                            _dtSource.Columns.Add("_data" + i.ToString("00", CultureInfo.InvariantCulture));
                        else
                        {
                            string columnName = data[i];
                            // One pair of surrounding double quotes is removed, so "\"Region\""
                            // becomes Region. A lone quote or inner quotes are kept.
                            if ((columnName.Length >= 2) && (columnName[0] == '"') && (columnName[columnName.Length - 1] == '"'))
                                columnName = columnName.Substring(1, columnName.Length - 2);
                            _dtSource.Columns.Add(columnName);
                        }
                    }
                    isHeader = false;
                }
                else
                {
                    DataRow dr = _dtSource.NewRow();
                    // Extra fields past the header width are dropped. Missing trailing fields stay
                    // DBNull in the new row.
                    for (int i = 0; i < _dtSource.Columns.Count && i < data.Length; i++)
                    {
                        string columnValue = data[i];
                        if ((columnValue.Length >= 2) && (columnValue[0] == '"') && (columnValue[columnValue.Length - 1] == '"'))
                            columnValue = columnValue.Substring(1, columnValue.Length - 2);
                        dr[i] = columnValue;
                    }
                    _dtSource.Rows.Add(dr);
                }
            }
            _dtSource.AcceptChanges();

            InitializeDataGridView();
            InitializeColumnNamesManager();

            _bsImportData.DataSource = _dtSource;
        }

        /// <summary>
        /// Counts the distinct non-blank values in each column, ranks the columns that have more
        /// than one, and stacks one ImportStructureColumnInfo control per column in the upper
        /// panel.
        /// </summary>
        private void InitializeColumnNamesManager()
        {
            // Returning here leaves the upper panel as it was, because it is cleared only further
            // down.
            if (_boDataSetManager == null)
                return;

            Dictionary<string, Dictionary<string, bool>> stat = new Dictionary<string, Dictionary<string, bool>>();
            foreach (DataColumn col in _dtSource.Columns)
                stat[col.ColumnName] = new Dictionary<string, bool>();

            foreach (DataRow dr in _dtSource.Rows)
            {
                foreach (DataColumn col in _dtSource.Columns)
                {
                    // Cells that are not strings, such as numbers from Excel, give null here and
                    // are not counted.
                    string columnCell = dr[col] as string;
                    if (string.IsNullOrEmpty(columnCell) || columnCell.Trim().Length == 0)
                        continue;
                    // Values are trimmed and lowercased, so " North" and "north" count as one
                    // distinct value.
                    stat[col.ColumnName][columnCell.Trim().ToLower()] = true;
                }
            }

            List<KeyValuePair<string, int>> colsToSort = new List<KeyValuePair<string, int>>();
            Dictionary<string, int> colUniqueCount = new Dictionary<string, int>();
            foreach (DataColumn col in _dtSource.Columns)
            {
                int colCount = stat[col.ColumnName].Count;
                colUniqueCount[col.ColumnName] = colCount;
                // Columns with at most one distinct value are left out of the ranking.
                if (colCount > 1)
                    colsToSort.Add(new KeyValuePair<string, int>(col.ColumnName, colCount));
            }
            // Sorts from most to fewest distinct values. List.Sort is not stable, so columns with
            // equal counts may come out in any order.
            colsToSort.Sort(new ComparerColumnToCount());

            _spNames2Grid.Panel1.Controls.Clear();
            for (int i = 0; i < _dtSource.Columns.Count; i++)
            {
                ImportStructureColumnInfo columnInfo = new ImportStructureColumnInfo();
                // The rank passed is the column's index in the sorted list. For counts A=5, B=2
                // and C=1, A gets 0, B gets 1 and C gets -1, since IndexOf finds no entry for C.
                columnInfo.InitFromSource(_dtSource.Columns[i], _dtSource, _boDataSetManager.BoData,
                    colsToSort.IndexOf(new KeyValuePair<string, int>(_dtSource.Columns[i].ColumnName,
                        stat[_dtSource.Columns[i].ColumnName].Count)));
                // The controls are placed one below another at a fixed height step. The panel's
                // AutoScroll handles many columns.
                columnInfo.Top = i * columnInfo.Height;
                _spNames2Grid.Panel1.Controls.Add(columnInfo);
            }
        }

        class ComparerColumnToCount : IComparer<KeyValuePair<string, int>>
        {
            int IComparer<KeyValuePair<string, int>>.Compare(KeyValuePair<string, int> x, KeyValuePair<string, int> y)
            {
                // Subtracting x from y gives descending order: with x=5 and y=2 the result is -3,
                // so 5 comes first. Counts are never negative, so the subtraction cannot overflow.
                return y.Value - x.Value;
            }
        }

        private void InitializeDataGridView()
        {
            _dgvImportData.Columns.Clear();
            foreach (DataColumn col in _dtSource.Columns)
            {
                DataGridViewTextBoxColumn newCol = new DataGridViewTextBoxColumn();
                newCol.HeaderText = col.ColumnName;
                newCol.Name = col.ColumnName;
                newCol.DataPropertyName = col.ColumnName;
                _dgvImportData.Columns.Add(newCol);
            }
        }

        /// <summary>
        /// Reads the level chosen on each column control, checks that the code column and enough
        /// level columns are set, builds the tree bottom-up one level per pass, reports unknown
        /// codes, and hands the roots to the map control.
        /// </summary>
        private void _btnOK_Click(object sender, EventArgs e)
        {      
            List<string> notFoundGeoUnit = new List<string>();

            if (_boDataSetManager == null)
                return;

             #region Init Code ColumnName.

            ImportStructureColumnInfo geoCodeColumnName = null;
            List<ImportStructureColumnInfo> levelColumns = new List<ImportStructureColumnInfo>();

            foreach (Control ctrl in _spNames2Grid.Panel1.Controls)
            {
                ImportStructureColumnInfo colInfo = ctrl as ImportStructureColumnInfo;
                // Level -1 marks a column that is not used.
                if (colInfo == null || colInfo.Level == -1)
                    continue;
                // If more than one control has level 0, the one found last in Controls order
                // becomes the code column.
                if (colInfo.Level == 0)
                    geoCodeColumnName = colInfo;
                else
                    levelColumns.Add(colInfo);
            }

            // The lowest level is sorted first, and it becomes the leaf level in the loop below.
            levelColumns.Sort(new CompareImportStructureColumnInfo());

            #endregion

            BoDataSet boData = _boDataSetManager.BoData;

            #region Level Data

            List<string> levelsDescr = new List<string>();
            for (int i = 0; i < boData.NamesOfLevels.Count && i < levelColumns.Count; i++)
                levelsDescr.Add(boData.NamesOfLevels[i].LevelCaption);
            // levelsDescr holds min(NamesOfLevels.Count, levelColumns.Count) captions, so this
            // fails when too few level columns are marked. Example: 3 level names and 2 columns
            // gives 2 < 3, a message and a return with the dialog still open. Extra columns pass.
            // No code column is refused the same way.
            if (geoCodeColumnName == null || boData.NamesOfLevels.Count > levelsDescr.Count)
            {
                XtraMessageBox.Show(this, LangTransManager.GetLangTrans(LangTransIds.ImportCsvStructureWizard_InvalidSelection_Body),
                    LangTransManager.GetLangTrans(LangTransIds.ImportCsvStructureWizard_InvalidSelection_Title), MessageBoxButtons.OK, 
                    MessageBoxIcon.Exclamation);
                return;
            }

            #endregion

            List<GeoTreeNode> rootNodes = new List<GeoTreeNode>();
            // The first root collects every geo-unit group in the data set. Later steps move
            // groups from it onto tree nodes.
            rootNodes.Add(new GeoTreeNode(TreeNodeType.UNASSIGNED, 
                LangTransManager.GetLangTrans(LangTransIds.Hierarchy_Unassigned), 
                Color.FromArgb(220, 220, 220)));
            rootNodes[0].Value.AssignGeoUnitGroups(boData.AllGeoUnitGroups);

            Dictionary<string, GeoTreeNode> validatedParentNodes = new Dictionary<string, GeoTreeNode>();
            // validatedParentNodes holds the nodes built on the previous pass, keyed by their raw
            // cell text. After the last pass it holds the top-level nodes.
            for (int i = 0; i < levelColumns.Count; i++)
            {
                Dictionary<string, GeoTreeNode> curNodesLevel = new Dictionary<string, GeoTreeNode>();
                if (i == 0)
                {
                    foreach (DataRow dr in _dtSource.Rows)
                    {
                        // Keys are the untrimmed, case-sensitive cell text, so "North" and "North
                        // " become two separate nodes.
                        string levelValue = dr[levelColumns[i].AssignedDataCoumn] as string;
                        if (string.IsNullOrEmpty(levelValue) || levelValue.Trim().Length == 0)
                            continue;
                        string geoCode = dr[geoCodeColumnName.AssignedDataCoumn] as string;
                        if (string.IsNullOrEmpty(geoCode) || geoCode.Trim().Length == 0)
                            continue;
                        // The code is looked up as read from the cell, without trimming.
                        GeoUnit geoUnit = boData.GeoUnitByCode(geoCode);
                        if (geoUnit == null)
                        {
                            // Each missing code is recorded only once, however many rows repeat
                            // it.
                            if (!notFoundGeoUnit.Contains(geoCode))
                                notFoundGeoUnit.Add(geoCode);
                            continue;
                        }
                        if (!curNodesLevel.ContainsKey(levelValue))
                            curNodesLevel[levelValue] = new GeoTreeNode(TreeNodeType.LEAF, levelValue);
                        // The leaf receives the geo unit's parent when that parent is a
                        // GeoUnitGroup.
                        curNodesLevel[levelValue].Value.AssignGeoUnitGroup(geoUnit.Parent as GeoUnitGroup);
                    }
                }
                else
                {
                    foreach (DataRow dr in _dtSource.Rows)
                    {
                        string parentLevelValue = dr[levelColumns[i - 1].AssignedDataCoumn] as string;
                        if (string.IsNullOrEmpty(parentLevelValue) || parentLevelValue.Trim().Length == 0)
                            continue;
                        // A row whose lower-level value produced no node on the previous pass is
                        // skipped here as well. For example, a row dropped for an unknown code
                        // never reaches a higher level.
                        if (!validatedParentNodes.ContainsKey(parentLevelValue))
                            continue;
                        string curLevelValue = dr[levelColumns[i].AssignedDataCoumn] as string;
                        // When the higher-level cell is blank, no parent is created for this row's
                        // node, and MoveGeoUnitGroups is called on the unassigned root with that
                        // node.
                        if (string.IsNullOrEmpty(curLevelValue) || curLevelValue.Trim().Length == 0)
                        {
                            GeoTreeNode treeNode = validatedParentNodes[parentLevelValue];
                            rootNodes[0].Value.MoveGeoUnitGroups(treeNode);
                        }
                        else
                        {
                            if (!curNodesLevel.ContainsKey(curLevelValue))
                                curNodesLevel[curLevelValue] = new GeoTreeNode(TreeNodeType.NOLEAF, curLevelValue);                                
                            // AppendChild runs once for each row that pairs these two values.
                            curNodesLevel[curLevelValue].AppendChild(validatedParentNodes[parentLevelValue]);
                        }
                    }
                }
                // This level's nodes become the parents looked up on the next pass.
                validatedParentNodes = curNodesLevel;
            }
            // The top-level nodes follow the unassigned root. With no level columns, only the
            // unassigned root remains.
            rootNodes.AddRange(validatedParentNodes.Values);

            #region Report Geo Unit not found

            if (notFoundGeoUnit.Count > 0)
            {
                // The localized text is formatted with the total count, then at most the first 10
                // codes follow on separate lines. With 13 missing codes, 13 is shown and 10 codes
                // are listed. The import then goes on.
                XtraMessageBox.Show(string.Format(CultureInfo.InvariantCulture, LangTransManager.GetLangTrans(LangTransIds.ImportCsvStructureWizard_MissedCodes_Body) + "\r\n", notFoundGeoUnit.Count) +
                    string.Join("\r\n", notFoundGeoUnit.ToArray(), 0, Math.Min(notFoundGeoUnit.Count, 10)),
                    LangTransManager.GetLangTrans(LangTransIds.ImportCsvStructureWizard_MissedCodes_Title),
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            #endregion
          
            // The tree is handed over before the dialog closes with OK.
            analystMapCtrl.CreateNewNodeTree(rootNodes);
            DialogResult = DialogResult.OK;
        }

        private void _btnCancel_Click(object sender, EventArgs e)
        {
            // Closing with Cancel here matches the button's own DialogResult and the Escape key
            // set through CancelButton.
            DialogResult = DialogResult.Cancel;
        }

        protected override void Dispose(bool disposing)
        {
            // components owns the BindingSource created in InitializeComponent.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// _btnOK has no DialogResult of its own, so closing depends on its click handler, while
        /// _btnCancel closes the form through its DialogResult.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this._bsImportData = new BindingSource(this.components);
            this._panelHeader = new Panel();
            this._lblHierarchyLevel = new Label();
            this._lblName = new Label();
            this._btnCancel = new Button();
            this._spNames2Grid = new SplitContainer();
            this._dgvImportData = new DataGridView();
            this._btnOK = new Button();
            this._buttonsPanel = new Panel();
            ((ISupportInitialize)(this._bsImportData)).BeginInit();
            this._panelHeader.SuspendLayout();
            this._spNames2Grid.Panel2.SuspendLayout();
            this._spNames2Grid.SuspendLayout();
            ((ISupportInitialize)(this._dgvImportData)).BeginInit();
            this._buttonsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _panelHeader
            // 
            this._panelHeader.Controls.Add(this._lblHierarchyLevel);
            this._panelHeader.Controls.Add(this._lblName);
            this._panelHeader.Dock = DockStyle.Top;
            this._panelHeader.Location = new Point(0, 0);
            this._panelHeader.Name = "_panelHeader";
            this._panelHeader.Size = new Size(613, 24);
            this._panelHeader.TabIndex = 3;
            // 
            // _lblHierarchyLevel
            // 
            this._lblHierarchyLevel.AutoSize = true;
            this._lblHierarchyLevel.Location = new Point(182, 5);
            this._lblHierarchyLevel.Name = "_lblHierarchyLevel";
            this._lblHierarchyLevel.Size = new Size(77, 13);
            this._lblHierarchyLevel.TabIndex = 1;
            this._lblHierarchyLevel.Text = "Hierarchy level";
            // 
            // _lblName
            // 
            this._lblName.AutoSize = true;
            this._lblName.Location = new Point(12, 6);
            this._lblName.Name = "_lblName";
            this._lblName.Size = new Size(73, 13);
            this._lblName.TabIndex = 0;
            this._lblName.Text = "Column Name";
            // 
            // _btnCancel
            // 
            this._btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this._btnCancel.DialogResult = DialogResult.Cancel;
            this._btnCancel.Location = new Point(526, 6);
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.Size = new Size(75, 23);
            this._btnCancel.TabIndex = 0;
            this._btnCancel.Text = "Cancel";
            this._btnCancel.UseVisualStyleBackColor = true;
            this._btnCancel.Click += new EventHandler(this._btnCancel_Click);
            // 
            // _spNames2Grid
            // 
            this._spNames2Grid.Dock = DockStyle.Fill;
            this._spNames2Grid.Location = new Point(0, 24);
            this._spNames2Grid.Name = "_spNames2Grid";
            this._spNames2Grid.Orientation = Orientation.Horizontal;
            this._spNames2Grid.Panel1.AutoScroll = true;
            this._spNames2Grid.Panel2.Controls.Add(this._dgvImportData);
            this._spNames2Grid.Size = new Size(613, 497);
            this._spNames2Grid.SplitterDistance = 224;
            this._spNames2Grid.TabIndex = 2;
            // 
            // _dgvImportData
            // 
            this._dgvImportData.AllowUserToAddRows = false;
            this._dgvImportData.AllowUserToDeleteRows = false;
            this._dgvImportData.AutoGenerateColumns = false;
            this._dgvImportData.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._dgvImportData.DataSource = this._bsImportData;
            this._dgvImportData.Dock = DockStyle.Fill;
            this._dgvImportData.Location = new Point(0, 0);
            this._dgvImportData.Name = "_dgvImportData";
            this._dgvImportData.Size = new Size(613, 269);
            this._dgvImportData.TabIndex = 0;
            // 
            // _btnOK
            // 
            this._btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this._btnOK.Location = new Point(445, 6);
            this._btnOK.Name = "_btnOK";
            this._btnOK.Size = new Size(75, 23);
            this._btnOK.TabIndex = 0;
            this._btnOK.Text = "OK";
            this._btnOK.UseVisualStyleBackColor = true;
            this._btnOK.Click += new EventHandler(this._btnOK_Click);
            // 
            // _buttonsPanel
            // 
            this._buttonsPanel.Controls.Add(this._btnCancel);
            this._buttonsPanel.Controls.Add(this._btnOK);
            this._buttonsPanel.Dock = DockStyle.Bottom;
            this._buttonsPanel.Location = new Point(0, 487);
            this._buttonsPanel.Name = "_buttonsPanel";
            this._buttonsPanel.Size = new Size(613, 34);
            this._buttonsPanel.TabIndex = 4;
            // 
            // ImportCsvStructureWizard
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this._btnCancel;
            this.ClientSize = new Size(613, 521);
            this.Controls.Add(this._buttonsPanel);
            this.Controls.Add(this._spNames2Grid);
            this.Controls.Add(this._panelHeader);
            this.MinimumSize = new Size(621, 555);
            this.Name = "ImportCsvStructureWizard";
            this.Text = "ImportCsvStructureWizard";
            ((ISupportInitialize)(this._bsImportData)).EndInit();
            this._panelHeader.ResumeLayout(false);
            this._panelHeader.PerformLayout();
            this._spNames2Grid.Panel2.ResumeLayout(false);
            this._spNames2Grid.ResumeLayout(false);
            ((ISupportInitialize)(this._dgvImportData)).EndInit();
            this._buttonsPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        class CompareImportStructureColumnInfo : IComparer<ImportStructureColumnInfo>
        {
            int IComparer<ImportStructureColumnInfo>.Compare(ImportStructureColumnInfo x, ImportStructureColumnInfo y)
            {
                // Sorts in ascending order of level. Level -1 and level 0 are filtered out before
                // this comparer is used.
                return x.Level - y.Level;
            }
        }        
    }
}
