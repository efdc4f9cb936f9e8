// Stand-in for DevExpress.XtraPivotGrid (DevExpress WinForms is not served): a pivot grid that
// groups the rows of its data source by its row fields and computes the summaries of its data
// fields for every group and for the grand total (custom summaries are asked of the code through
// CustomSummary), shown as an outline in a plain Windows Forms DataGridView.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data.PivotGrid;
using DevExpress.Utils;
using DevExpress.XtraPivotGrid.Localization;
using DevExpress.XtraTreeList;

namespace DevExpress.Data.PivotGrid
{
    public enum PivotSummaryType { Sum, Count, Min, Max, Average, Custom }
}

namespace DevExpress.XtraPivotGrid.Localization
{
    public enum PivotGridStringId { DataHeadersCustomization, GrandTotal, Total }

    public class PivotGridLocalizer
    {
        private static PivotGridLocalizer _active = new PivotGridLocalizer();
        public static PivotGridLocalizer Active { get { return _active; } set { _active = value ?? new PivotGridLocalizer(); } }
        public virtual string GetLocalizedString(PivotGridStringId id)
        {
            switch (id)
            {
                case PivotGridStringId.DataHeadersCustomization: return "Drop Data Items Here";
                case PivotGridStringId.GrandTotal: return "Grand Total";
                default: return "Total";
            }
        }
    }
}

namespace DevExpress.XtraPivotGrid
{
    public enum PivotArea { RowArea, ColumnArea, FilterArea, DataArea }

    public class PivotGridField
    {
        public PivotGridField()
        {
            Visible = true;
            ValueFormat = new FormatInfo();
            CellFormat = new FormatInfo();
        }
        public PivotGridField(string fieldName, PivotArea area) : this()
        {
            FieldName = fieldName;
            Area = area;
        }
        public string Name { get; set; }
        public string FieldName { get; set; }
        public string Caption { get; set; }
        public PivotArea Area { get; set; }
        public int AreaIndex { get; set; }
        public bool Visible { get; set; }
        public object Tag { get; set; }
        public FormatInfo ValueFormat { get; private set; }
        public FormatInfo CellFormat { get; private set; }
        public PivotSummaryType SummaryType { get; set; }
    }

    public class PivotGridFieldCollection : IEnumerable<PivotGridField>
    {
        private readonly List<PivotGridField> _items = new List<PivotGridField>();
        private readonly PivotGridControl _owner;
        internal PivotGridFieldCollection(PivotGridControl owner)
        {
            _owner = owner;
        }
        public int Count { get { return _items.Count; } }
        public PivotGridField this[int index] { get { return _items[index]; } }
        public PivotGridField this[string fieldName] { get { return _items.Find(f => f.FieldName == fieldName); } }
        public PivotGridField Add(string fieldName, PivotArea area)
        {
            var field = new PivotGridField(fieldName, area) { AreaIndex = _items.Count(f => f.Area == area) };
            Add(field);
            return field;
        }
        public void Add(PivotGridField field)
        {
            _items.Add(field);
            _owner.Changed();
        }
        public void AddRange(PivotGridField[] fields)
        {
            foreach (var field in fields)
                Add(field);
        }
        public void Clear()
        {
            _items.Clear();
            _owner.Changed();
        }
        public IEnumerator<PivotGridField> GetEnumerator() { return _items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class PivotGridOptionsView
    {
        public PivotGridOptionsView()
        {
            ShowColumnHeaders = ShowDataHeaders = ShowFilterHeaders = ShowRowHeaders = true;
        }
        public bool ShowColumnHeaders { get; set; }
        public bool ShowDataHeaders { get; set; }
        public bool ShowFilterHeaders { get; set; }
        public bool ShowRowHeaders { get; set; }
    }

    public class PivotGridOptionsCustomization
    {
        public bool AllowDrag { get; set; }
    }

    /// <summary>The summaries of a data field over the source rows of a cell.</summary>
    public class PivotSummaryValue
    {
        public decimal Sum { get; internal set; }
        public int Count { get; internal set; }
        public object Min { get; internal set; }
        public object Max { get; internal set; }
        public object Average { get { return Count == 0 ? null : (object)(Sum / Count); } }
        public object Summary { get { return Sum; } }
    }

    /// <summary>A source row of a cell: its index in the data source's list.</summary>
    public class PivotDrillDownDataRow
    {
        internal PivotDrillDownDataRow(int index, object item)
        {
            ListSourceRowIndex = index;
            _item = item;
        }
        private readonly object _item;
        public int ListSourceRowIndex { get; private set; }
        public object this[string fieldName] { get { return TreeList.ReadValue(_item, fieldName); } }
    }

    public class PivotDrillDownDataSource : IEnumerable<PivotDrillDownDataRow>
    {
        private readonly List<PivotDrillDownDataRow> _rows;
        internal PivotDrillDownDataSource(List<PivotDrillDownDataRow> rows) { _rows = rows; }
        public int RowCount { get { return _rows.Count; } }
        public PivotDrillDownDataRow this[int index] { get { return _rows[index]; } }
        public IEnumerator<PivotDrillDownDataRow> GetEnumerator() { return _rows.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class PivotGridCustomSummaryEventArgs : EventArgs
    {
        private readonly List<PivotDrillDownDataRow> _rows;
        internal PivotGridCustomSummaryEventArgs(PivotGridField rowField, PivotGridField dataField, PivotSummaryValue value, List<PivotDrillDownDataRow> rows)
        {
            RowField = rowField;
            DataField = dataField;
            SummaryValue = value;
            _rows = rows;
        }
        public PivotGridField RowField { get; private set; }
        /// <summary>
        /// This is always null here because no column fields are grouped, whereas in DevExpress it
        /// gives the column field of the cell being summarized.
        /// </summary>
        public PivotGridField ColumnField { get { return null; } }
        public PivotGridField DataField { get; private set; }
        public string FieldName { get { return DataField.FieldName; } }
        public PivotSummaryValue SummaryValue { get; private set; }
        public object CustomValue { get; set; }
        public PivotDrillDownDataSource CreateDrillDownDataSource() { return new PivotDrillDownDataSource(_rows); }
    }

    public delegate void PivotGridCustomSummaryEventHandler(object sender, PivotGridCustomSummaryEventArgs e);

    /// <summary>
    /// The pivot grid. Each group of source rows with equal row field values gets a line (its
    /// value under its field's column), followed by its subgroups; the last line is the grand
    /// total. The data fields' cells hold their summaries over the group's rows.
    /// </summary>
    public class PivotGridControl : UserControl, ISupportInitialize
    {
        private readonly DataGridView _grid;
        private object _dataSource;
        private bool _scheduled;

        public PivotGridControl()
        {
            Fields = new PivotGridFieldCollection(this);
            OptionsView = new PivotGridOptionsView();
            OptionsCustomization = new PivotGridOptionsCustomization();
            _grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.CellSelect,
                BackgroundColor = System.Drawing.SystemColors.Window,
                BorderStyle = BorderStyle.None,
            };
            _grid.RowTemplate.Height = 18;
            Controls.Add(_grid);
        }

        public PivotGridFieldCollection Fields { get; private set; }
        public PivotGridOptionsView OptionsView { get; private set; }
        public PivotGridOptionsCustomization OptionsCustomization { get; private set; }
        public string DataMember { get; set; }
        public event PivotGridCustomSummaryEventHandler CustomSummary;

        public object DataSource
        {
            get { return _dataSource; }
            set { _dataSource = value; RefreshData(); }
        }

        internal void Changed()
        {
            if (_scheduled || !IsHandleCreated) return;
            _scheduled = true;
            BeginInvoke((MethodInvoker)delegate { _scheduled = false; RefreshData(); });
        }

        public void BeginInit() { }
        public void EndInit() { RefreshData(); }

        /// <summary>Recomputes every cell from the data source and shows them.</summary>
        public void RefreshData()
        {
            // Only row and data fields are laid out here: fields in ColumnArea or FilterArea
            // change nothing in this stub, while DevExpress spreads column field values across the
            // columns and filters the data by the filter fields.
            var rowFields = Fields.Where(f => f.Visible && f.Area == PivotArea.RowArea).OrderBy(f => f.AreaIndex).ToList();
            var dataFields = Fields.Where(f => f.Visible && f.Area == PivotArea.DataArea).OrderBy(f => f.AreaIndex).ToList();
            _grid.Rows.Clear();
            _grid.Columns.Clear();
            // The list is taken from DataSource alone and DataMember is never read, whereas
            // DevExpress uses DataMember to choose the list inside the source, such as one table
            // of a DataSet.
            var list = _dataSource == null ? null : ListBindingHelper.GetList(_dataSource) as IList;
            if (list == null || dataFields.Count + rowFields.Count == 0)
                return;
            foreach (var field in rowFields.Concat(dataFields))
            {
                int index = _grid.Columns.Add(field.FieldName, field.Caption ?? field.FieldName);
                if (field.Area == PivotArea.DataArea) _grid.Columns[index].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            }
            // Column headers show when ShowRowHeaders or ShowDataHeaders is set, and
            // ShowColumnHeaders and ShowFilterHeaders are ignored; this stub shows only plain grid
            // column titles, whereas DevExpress draws header areas for the fields.
            _grid.ColumnHeadersVisible = OptionsView.ShowRowHeaders || OptionsView.ShowDataHeaders;
            var rows = new List<PivotDrillDownDataRow>();
            for (int i = 0; i < list.Count; i++)
                rows.Add(new PivotDrillDownDataRow(i, list[i]));
            AddGroups(rows, rowFields, dataFields, 0);
            AddLine(PivotGridLocalizer.Active.GetLocalizedString(PivotGridStringId.GrandTotal), 0, null, rows, rowFields, dataFields);
        }

        private void AddGroups(List<PivotDrillDownDataRow> rows, List<PivotGridField> rowFields, List<PivotGridField> dataFields, int level)
        {
            if (level == rowFields.Count) return;
            var field = rowFields[level];
            // Groups are ordered by their text in the current culture, so numbers sort as strings,
            // with "10" before "9". DevExpress sorts field values by the values themselves by
            // default.
            var groups = rows.GroupBy(r => Convert.ToString(r[field.FieldName])).OrderBy(g => g.Key, StringComparer.CurrentCulture);
            foreach (var group in groups)
            {
                var groupRows = group.ToList();
                object value = groupRows[0][field.FieldName];
                AddLine(TreeList.FormatValue(value, field.ValueFormat), level, field, groupRows, rowFields, dataFields);
                AddGroups(groupRows, rowFields, dataFields, level + 1);
            }
        }

        private void AddLine(string text, int level, PivotGridField rowField, List<PivotDrillDownDataRow> rows, List<PivotGridField> rowFields, List<PivotGridField> dataFields)
        {
            var cells = new object[rowFields.Count + dataFields.Count];
            if (cells.Length > 0 && level < rowFields.Count) cells[level] = text;
            else if (rowFields.Count > 0) cells[0] = text;
            for (int d = 0; d < dataFields.Count; d++)
                cells[rowFields.Count + d] = Summary(rowField, dataFields[d], rows);
            int index = _grid.Rows.Add(cells);
            if (rowField == null || level < rowFields.Count - 1)
                _grid.Rows[index].DefaultCellStyle.Font = new System.Drawing.Font(_grid.Font, System.Drawing.FontStyle.Bold);
        }

        /// <summary>The text of a data cell: its summary over the rows, formatted by the field's CellFormat.</summary>
        private string Summary(PivotGridField rowField, PivotGridField dataField, List<PivotDrillDownDataRow> rows)
        {
            var value = new PivotSummaryValue();
            foreach (var row in rows)
            {
                object cell = row[dataField.FieldName];
                if (cell == null || cell is DBNull) continue;
                value.Count++;
                try { value.Sum += Convert.ToDecimal(cell); }
                catch (FormatException) { }
                catch (InvalidCastException) { }
                if (value.Min == null || Comparer.Default.Compare(cell, value.Min) < 0) value.Min = cell;
                if (value.Max == null || Comparer.Default.Compare(cell, value.Max) > 0) value.Max = cell;
            }
            object result;
            switch (dataField.SummaryType)
            {
                case PivotSummaryType.Count: result = value.Count; break;
                case PivotSummaryType.Min: result = value.Min; break;
                case PivotSummaryType.Max: result = value.Max; break;
                case PivotSummaryType.Average: result = value.Average; break;
                case PivotSummaryType.Custom:
                    var args = new PivotGridCustomSummaryEventArgs(rowField, dataField, value, rows);
                    if (CustomSummary != null) CustomSummary(this, args);
                    result = args.CustomValue;
                    break;
                default: result = value.Sum; break;
            }
            return TreeList.FormatValue(result, dataField.CellFormat);
        }
    }
}
