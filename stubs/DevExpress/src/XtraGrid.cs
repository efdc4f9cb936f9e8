// Stand-in for DevExpress.XtraGrid (DevExpress WinForms is not served): a grid control showing
// its main view in a plain Windows Forms DataGridView. The view reads the rows of the bound list
// (a DataTable, a BindingSource, any list; DataMember picks a list property), sorts and groups
// them, shows the detail rows of expanded master rows, and raises the view's events: clicks,
// mouse moves (for dragging rows), popup menus, column widths, and the column filter popup.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Localization;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.ColumnFilterPopup;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTreeList;

namespace DevExpress.XtraGrid
{
    public class GridLevelNode
    {
        public BaseView LevelTemplate { get; set; }
        public string RelationName { get; set; }
    }

    public class GridLevelNodeCollection : System.Collections.ObjectModel.Collection<GridLevelNode>
    {
        public void AddRange(GridLevelNode[] nodes)
        {
            foreach (var node in nodes)
                Add(node);
        }
    }

    public class GridLevelTree
    {
        public GridLevelTree()
        {
            Nodes = new GridLevelNodeCollection();
        }
        public GridLevelNodeCollection Nodes { get; private set; }
    }

    public class ControlNavigator
    {
        public string Name { get; set; }
    }

    public class ViewCollection : System.Collections.ObjectModel.Collection<BaseView>
    {
        public void AddRange(BaseView[] views)
        {
            foreach (var view in views)
                Add(view);
        }
    }

    /// <summary>The grid: its main view drawn by a DataGridView filling the control.</summary>
    public class GridControl : UserControl, ISupportInitialize
    {
        internal readonly DataGridView Grid;
        private BaseView _mainView;
        private object _dataSource;
        private string _dataMember;

        public GridControl()
        {
            Grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AllowUserToResizeRows = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                BackgroundColor = SystemColors.Window,
                BorderStyle = BorderStyle.None,
                RowHeadersWidth = 20,
                EnableHeadersVisualStyles = false,
            };
            Grid.RowTemplate.Height = 18;
            // The grid's own binding context, made at once: made later, it would reset the
            // DataGridView's current cell.
            BindingContext = new BindingContext();
            Controls.Add(Grid);
            RepositoryItems = new RepositoryItemCollection();
            ViewCollection = new ViewCollection();
            LevelTree = new GridLevelTree();
            EmbeddedNavigator = new ControlNavigator();
            // Mouse events of the DataGridView are the grid's own.
            Grid.MouseDown += (s, e) => OnMouseDown(e);
            Grid.MouseUp += (s, e) => OnMouseUp(e);
            Grid.MouseMove += (s, e) => OnMouseMove(e);
            Grid.MouseClick += (s, e) => OnMouseClick(e);
            Grid.MouseDoubleClick += (s, e) => OnMouseDoubleClick(e);
            Grid.Click += (s, e) => OnClick(e);
            Grid.DoubleClick += (s, e) => OnDoubleClick(e);
        }

        public RepositoryItemCollection RepositoryItems { get; private set; }
        public ViewCollection ViewCollection { get; private set; }
        public GridLevelTree LevelTree { get; private set; }
        public ControlNavigator EmbeddedNavigator { get; private set; }
        public BaseView DefaultView { get { return _mainView; } }

        public BaseView MainView
        {
            get { return _mainView; }
            set
            {
                if (_mainView != null && _mainView != value) _mainView.Detach();
                _mainView = value;
                if (value != null)
                {
                    value.GridControl = this;
                    value.Attach();
                }
            }
        }

        public object DataSource
        {
            get { return _dataSource; }
            set
            {
                var old = ListSource as IBindingList;
                if (old != null) old.ListChanged -= SourceListChanged;
                _dataSource = value;
                var list = ListSource as IBindingList;
                if (list != null) list.ListChanged += SourceListChanged;
                var view = _mainView as GridView;
                if (view != null && view.Columns.Count == 0) view.PopulateColumns();
                RefreshDataSource();
            }
        }

        public string DataMember
        {
            get { return _dataMember; }
            set { _dataMember = value; RefreshDataSource(); }
        }

        private IList ListSource { get { return _dataSource == null ? null : ListBindingHelper.GetList(_dataSource) as IList; } }

        /// <summary>The list shown: the data source's list, or its list property named by DataMember.</summary>
        internal IList List
        {
            get
            {
                var list = ListSource;
                if (list == null || string.IsNullOrEmpty(_dataMember)) return list;
                var provider = _dataSource as ICurrencyManagerProvider;
                object current = provider != null ? (provider.CurrencyManager.Position >= 0 ? provider.CurrencyManager.Current : null) : list.Count > 0 ? list[0] : null;
                return current == null ? null : ListBindingHelper.GetList(TreeList.ReadValue(current, _dataMember)) as IList;
            }
        }

        /// <summary>The binding's current item follows the focused row.</summary>
        internal void SetPosition(object item)
        {
            var list = ListSource;
            if (list == null || BindingContext == null || item == null) return;
            var manager = (string.IsNullOrEmpty(_dataMember) ? BindingContext[_dataSource] : BindingContext[_dataSource, _dataMember]) as CurrencyManager;
            int index = manager == null ? -1 : manager.List.IndexOf(item);
            if (index >= 0 && manager.Position != index) manager.Position = index;
        }

        private void SourceListChanged(object sender, ListChangedEventArgs e)
        {
            RefreshDataSource();
        }

        public void RefreshDataSource()
        {
            if (_mainView != null) _mainView.Changed();
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            RefreshDataSource();
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public enum ColumnFilterType { None, Value, Custom, AutoFilter }

    /// <summary>A filter choice of a column; the code keeps its own values in it.</summary>
    public class ColumnFilterInfo
    {
        public ColumnFilterInfo(string filterString, string displayText, object value, ColumnFilterType type)
        {
            FilterString = filterString;
            DisplayText = displayText;
            Value = value;
            Type = type;
        }
        public string FilterString { get; private set; }
        public string DisplayText { get; private set; }
        public object Value { get; private set; }
        public ColumnFilterType Type { get; private set; }
    }

    public class OptionsColumn
    {
        public OptionsColumn()
        {
            AllowEdit = true;
            AllowSort = DefaultBoolean.Default;
        }
        public bool AllowEdit { get; set; }
        public bool ReadOnly { get; set; }
        public bool FixedWidth { get; set; }
        /// <summary>
        /// AllowSize and AllowMove default to false here and nothing reads them. In DevExpress both
        /// default to true.
        /// </summary>
        public bool AllowSize { get; set; }
        public bool AllowMove { get; set; }
        public DefaultBoolean AllowSort { get; set; }
    }

    public class OptionsColumnFilter
    {
        public OptionsColumnFilter()
        {
            AllowFilter = true;
        }
        public bool AllowFilter { get; set; }
    }

    public class GridColumn
    {
        private int _visibleIndex = -1, _width = 75, _groupIndex = -1;
        private string _caption;
        public GridColumn()
        {
            DisplayFormat = new FormatInfo();
            AppearanceCell = new AppearanceObject();
            AppearanceHeader = new AppearanceObject();
            OptionsColumn = new OptionsColumn();
            OptionsFilter = new OptionsColumnFilter();
        }
        public string Name { get; set; }
        public string FieldName { get; set; }
        public string Caption { get { return _caption ?? FieldName; } set { _caption = value; Changed(); } }
        public string ToolTip { get; set; }
        public int MinWidth { get; set; }
        public RepositoryItem ColumnEdit { get; set; }
        public FormatInfo DisplayFormat { get; private set; }
        public AppearanceObject AppearanceCell { get; private set; }
        public AppearanceObject AppearanceHeader { get; private set; }
        public OptionsColumn OptionsColumn { get; private set; }
        public OptionsColumnFilter OptionsFilter { get; private set; }
        public ShowButtonModeEnum ShowButtonMode { get; set; }
        public GridView View { get; internal set; }
        public int AbsoluteIndex { get { return View == null ? -1 : View.Columns.IndexOf(this); } }
        public int VisibleIndex { get { return _visibleIndex; } set { _visibleIndex = value; Changed(); } }
        public bool Visible { get { return _visibleIndex >= 0; } set { if (value != Visible) VisibleIndex = value ? int.MaxValue / 2 : -1; } }
        public int GroupIndex { get { return _groupIndex; } set { _groupIndex = value; Changed(); } }
        public int Width
        {
            get { return _width; }
            set
            {
                if (_width == value) return;
                _width = value;
                if (View != null) View.WidthChanged(this);
            }
        }
        private void Changed()
        {
            if (View != null) View.Changed();
        }
    }

    public class GridColumnCollection : IEnumerable<GridColumn>
    {
        private readonly List<GridColumn> _items = new List<GridColumn>();
        private readonly GridView _view;
        internal GridColumnCollection(GridView view)
        {
            _view = view;
        }
        public int Count { get { return _items.Count; } }
        public GridColumn this[int index] { get { return _items[index]; } }
        public GridColumn this[string fieldName] { get { return _items.Find(c => c.FieldName == fieldName); } }
        public int IndexOf(GridColumn column) { return _items.IndexOf(column); }
        public GridColumn Add()
        {
            var column = new GridColumn();
            Add(column);
            return column;
        }
        public void Add(GridColumn column)
        {
            column.View = _view;
            _items.Add(column);
            _view.Changed();
        }
        public GridColumn AddField(string fieldName)
        {
            var column = new GridColumn { FieldName = fieldName, Name = "col" + fieldName };
            Add(column);
            return column;
        }
        public void AddRange(GridColumn[] columns)
        {
            foreach (var column in columns)
                Add(column);
        }
        public void Clear()
        {
            foreach (var column in _items) column.View = null;
            _items.Clear();
            _view.Changed();
        }
        public IEnumerator<GridColumn> GetEnumerator() { return _items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}

namespace DevExpress.XtraGrid.Localization
{
    public enum GridStringId { MenuColumnSortAscending, MenuColumnSortDescending, MenuColumnClearSorting, MenuColumnColumnCustomization }

    public class GridLocalizer
    {
        private static GridLocalizer _active = new GridLocalizer();
        public static GridLocalizer Active { get { return _active; } set { _active = value ?? new GridLocalizer(); } }
        public virtual string GetLocalizedString(GridStringId id)
        {
            switch (id)
            {
                case GridStringId.MenuColumnSortAscending: return "Sort Ascending";
                case GridStringId.MenuColumnSortDescending: return "Sort Descending";
                case GridStringId.MenuColumnClearSorting: return "Clear Sorting";
                default: return "Column Chooser";
            }
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public enum ScrollVisibility { Auto, Never, Always }
    public enum ShowFilterPanelMode { Default, ShowAlways, Never }
    public enum ShowButtonModeEnum { Default, ShowAlways, ShowForFocusedRow, ShowForFocusedCell, ShowOnlyInEditor }

    public class ColumnEventArgs : EventArgs
    {
        public ColumnEventArgs(GridColumn column) { Column = column; }
        public GridColumn Column { get; private set; }
    }

    public delegate void ColumnEventHandler(object sender, ColumnEventArgs e);

    public class DragObjectStartEventArgs : EventArgs
    {
        public DragObjectStartEventArgs(object dragObject) { DragObject = dragObject; }
        public object DragObject { get; private set; }
        public bool Allow { get; set; }
    }

    /// <summary>A view of a grid; the grid shows its main view.</summary>
    public class BaseView : Component, ISupportInitialize
    {
        public string Name { get; set; }
        public GridControl GridControl { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
        internal virtual void Attach() { }
        internal virtual void Detach() { }
        internal virtual void Changed() { }
    }
}

namespace DevExpress.XtraGrid.Views.Base.ColumnFilterPopup
{
    /// <summary>The list of a column's filter popup.</summary>
    public class FilterComboBox : ComboBox
    {
        public FilterComboBox()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
        }
        public bool PopupSizeable { get; set; }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum FilterButtonShowMode { Default, Button, SmartTag }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public class GridHitInfo
    {
        public bool IsValid { get { return true; } }
        public bool InRow { get; internal set; }
        public bool InColumn { get; internal set; }
        public int RowHandle { get; internal set; }
        public GridColumn Column { get; internal set; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum GridMultiSelectMode { RowSelect, CellSelect }
    public enum GroupFooterShowMode { Hidden, VisibleIfExpanded, VisibleAlways }
    public enum DetailExpandButtonMode { Default, AlwaysEnabled, CheckAllDetails, CheckDefaultDetail }
    public enum DrawFocusRectStyle { None, CellFocus, RowFocus, RowFullFocus }
    public enum GridMenuType { User, Summary, Column, Group, Row }

    /// <summary>An item of a filter popup list: a text, and the value behind it.</summary>
    public class FilterItem
    {
        public FilterItem(object text, object value)
        {
            Text = text;
            Value = value;
        }
        public object Text { get; private set; }
        public object Value { get; private set; }
        public override string ToString() { return Convert.ToString(Text); }
    }

    public class FilterPopupListBoxEventArgs : EventArgs
    {
        public FilterPopupListBoxEventArgs(GridColumn column, FilterComboBox comboBox)
        {
            Column = column;
            ComboBox = comboBox;
        }
        public GridColumn Column { get; private set; }
        public FilterComboBox ComboBox { get; private set; }
    }

    public delegate void FilterPopupListBoxEventHandler(object sender, FilterPopupListBoxEventArgs e);

    public class GridMenuEventArgs : EventArgs
    {
        public GridMenuEventArgs(GridMenuType menuType, DXPopupMenu menu, Point point)
        {
            MenuType = menuType;
            Menu = menu;
            Point = point;
            Allow = true;
        }
        public GridMenuType MenuType { get; private set; }
        public DXPopupMenu Menu { get; private set; }
        public Point Point { get; private set; }
        public bool Allow { get; set; }
    }

    public delegate void GridMenuEventHandler(object sender, GridMenuEventArgs e);

    public class PopupMenuShowingEventArgs : GridMenuEventArgs
    {
        public PopupMenuShowingEventArgs(GridMenuType menuType, DXPopupMenu menu, Point point) : base(menuType, menu, point) { }
    }

    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

    public class GridOptionsSelection
    {
        public GridOptionsSelection()
        {
            EnableAppearanceFocusedRow = true;
            EnableAppearanceFocusedCell = true;
        }
        public bool MultiSelect { get; set; }
        /// <summary>
        /// This stub ignores the mode: the DataGridView always selects whole rows. DevExpress's
        /// CellSelect mode selects single cells.
        /// </summary>
        public GridMultiSelectMode MultiSelectMode { get; set; }
        public bool EnableAppearanceFocusedRow { get; set; }
        public bool EnableAppearanceFocusedCell { get; set; }
    }

    public class GridOptionsView
    {
        public GridOptionsView()
        {
            ColumnAutoWidth = true;
            ShowColumnHeaders = true;
            ShowIndicator = true;
            ShowHorzLines = true;
            ShowVertLines = true;
        }
        /// <summary>
        /// This defaults to false here and no group panel is ever drawn. In DevExpress it defaults
        /// to true and shows the panel above the column headers.
        /// </summary>
        public bool ShowGroupPanel { get; set; }
        public bool ColumnAutoWidth { get; set; }
        public bool ShowColumnHeaders { get; set; }
        public bool ShowIndicator { get; set; }
        public bool ShowHorzLines { get; set; }
        public bool ShowVertLines { get; set; }
        public bool ShowDetailButtons { get; set; }
        public bool RowAutoHeight { get; set; }
        public bool EnableAppearanceEvenRow { get; set; }
        public bool EnableAppearanceOddRow { get; set; }
        public DevExpress.XtraEditors.Controls.FilterButtonShowMode HeaderFilterButtonShowMode { get; set; }
        public ShowFilterPanelMode ShowFilterPanelMode { get; set; }
    }

    public class GridOptionsBehavior
    {
        public GridOptionsBehavior()
        {
            Editable = true;
        }
        public bool Editable { get; set; }
    }

    public class GridOptionsCustomization
    {
        public GridOptionsCustomization()
        {
            AllowGroup = true;
            AllowColumnMoving = true;
            AllowSort = true;
            AllowFilter = true;
        }
        public bool AllowGroup { get; set; }
        public bool AllowColumnMoving { get; set; }
        public bool AllowSort { get; set; }
        public bool AllowFilter { get; set; }
    }

    public class GridOptionsMenu
    {
        public GridOptionsMenu()
        {
            EnableColumnMenu = true;
        }
        public bool EnableColumnMenu { get; set; }
        public bool EnableFooterMenu { get; set; }
        public bool EnableGroupPanelMenu { get; set; }
    }

    public class GridOptionsDetail
    {
        public DetailExpandButtonMode SmartDetailExpandButtonMode { get; set; }
        public bool AllowZoomDetail { get; set; }
        public bool AutoZoomDetail { get; set; }
        public bool ShowDetailTabs { get; set; }
        public bool SmartDetailExpand { get; set; }
    }

    /// <summary>
    /// The grid view. Data rows have handles 0.. in shown order (sorted, grouped); group rows
    /// have negative handles. Its rows are rebuilt from the list when anything changes, at once
    /// when the code asks for them, else on the next idle moment.
    /// </summary>
    public class GridView : BaseView
    {
        private class Row
        {
            public int Handle;
            public object Item;
            public int Level;
            public string Text;
            public GridView Detail;
        }

        private List<object> _data = new List<object>();
        private List<Row> _rows = new List<Row>();
        private readonly List<Row> _groups = new List<Row>();
        private readonly HashSet<string> _expandedGroups = new HashSet<string>();
        private readonly HashSet<object> _expandedMasters = new HashSet<object>();
        private bool _dirty = true, _scheduled, _filling, _attached;
        /// <summary>
        /// Only one sort column is kept, so sorting by a column drops any previous sort. DevExpress
        /// can sort by several columns at once.
        /// </summary>
        private GridColumn _sortColumn;
        private bool _sortDescending;
        private int _focusedRowHandle;
        private string _activeFilterString;

        public GridView()
        {
            Columns = new GridColumnCollection(this);
            OptionsSelection = new GridOptionsSelection();
            OptionsView = new GridOptionsView();
            OptionsBehavior = new GridOptionsBehavior();
            OptionsCustomization = new GridOptionsCustomization();
            OptionsMenu = new GridOptionsMenu();
            OptionsDetail = new GridOptionsDetail();
        }

        public GridColumnCollection Columns { get; private set; }
        public GridOptionsSelection OptionsSelection { get; private set; }
        public GridOptionsView OptionsView { get; private set; }
        public GridOptionsBehavior OptionsBehavior { get; private set; }
        public GridOptionsCustomization OptionsCustomization { get; private set; }
        public GridOptionsMenu OptionsMenu { get; private set; }
        public GridOptionsDetail OptionsDetail { get; private set; }
        public DevExpress.XtraEditors.Controls.BorderStyles BorderStyle { get; set; }
        public GroupFooterShowMode GroupFooterShowMode { get; set; }
        public DrawFocusRectStyle FocusRectStyle { get; set; }
        public ScrollVisibility HorzScrollVisibility { get; set; }
        public ScrollVisibility VertScrollVisibility { get; set; }
        public int HorzScrollStep { get; set; }
        public int ColumnPanelRowHeight { get; set; }
        public string ActiveFilterString { get { return _activeFilterString; } set { _activeFilterString = value; Changed(); } }

        public event EventHandler Click;
        public event EventHandler DoubleClick;
        public event MouseEventHandler MouseMove;
        public event PopupMenuShowingEventHandler PopupMenuShowing;
        public event GridMenuEventHandler ShowGridMenu;
        public event FilterPopupListBoxEventHandler ShowFilterPopupListBox;
        public event ColumnEventHandler ColumnWidthChanged;
        public event EventHandler LeftCoordChanged;
        public event EventHandler FocusedRowChanged;

        private DataGridView Grid { get { return _attached && GridControl != null ? GridControl.Grid : null; } }

        // --- Rows ---

        public int DataRowCount { get { Ensure(); return _data.Count; } }
        public int RowCount { get { Ensure(); return _groups.Count > 0 ? _rows.Count(r => r.Detail == null) : _data.Count; } }
        public int SelectedRowsCount { get { return GetSelectedRows().Length; } }

        public object GetRow(int rowHandle)
        {
            Ensure();
            return rowHandle >= 0 && rowHandle < _data.Count ? _data[rowHandle] : null;
        }

        public DataRow GetDataRow(int rowHandle)
        {
            var view = GetRow(rowHandle) as DataRowView;
            return view == null ? null : view.Row;
        }

        public object GetFocusedRow() { return GetRow(FocusedRowHandle); }

        public int FocusedRowHandle
        {
            get { Ensure(); return _focusedRowHandle; }
            set
            {
                Ensure();
                var grid = Grid;
                int index = _rows.FindIndex(r => r.Detail == null && r.Handle == value);
                if (grid != null && index >= 0 && index < grid.Rows.Count && grid.Columns.Count > 0)
                    grid.CurrentCell = grid.Rows[index].Cells[grid.Columns.Count > 0 ? FirstVisibleCell(grid) : 0];
                else
                    Focus(value);
            }
        }

        private static int FirstVisibleCell(DataGridView grid)
        {
            foreach (DataGridViewColumn column in grid.Columns)
                if (column.Visible) return column.Index;
            return 0;
        }

        private void Focus(int handle)
        {
            if (_focusedRowHandle == handle) return;
            _focusedRowHandle = handle;
            if (GridControl != null) GridControl.SetPosition(GetRow(handle));
            if (FocusedRowChanged != null) FocusedRowChanged(this, EventArgs.Empty);
        }

        public int[] GetSelectedRows()
        {
            Ensure();
            var grid = Grid;
            if (grid == null)
                return _focusedRowHandle < _data.Count && _data.Count > 0 ? new[] { _focusedRowHandle } : new int[0];
            var handles = new List<int>();
            foreach (DataGridViewRow row in grid.SelectedRows)
                if (row.Index < _rows.Count && _rows[row.Index].Detail == null) handles.Add(_rows[row.Index].Handle);
            handles.Sort();
            return handles.ToArray();
        }

        public bool IsRowSelected(int rowHandle) { return Array.IndexOf(GetSelectedRows(), rowHandle) >= 0; }

        public void SelectRow(int rowHandle)
        {
            Ensure();
            int index = _rows.FindIndex(r => r.Detail == null && r.Handle == rowHandle);
            if (Grid != null && index >= 0) Grid.Rows[index].Selected = true;
        }

        public void ClearSelection()
        {
            if (Grid != null) Grid.ClearSelection();
        }

        /// <summary>Removes the selected items from the bound list (a DataRowView deletes its row).</summary>
        public void DeleteSelectedRows()
        {
            var items = GetSelectedRows().Select(h => GetRow(h)).Where(i => i != null).ToList();
            var list = GridControl == null ? null : GridControl.List;
            foreach (var item in items)
            {
                var rowView = item as DataRowView;
                if (rowView != null) rowView.Delete();
                else if (list != null) list.Remove(item);
            }
            Changed();
            Ensure();
        }

        public void RefreshData() { Changed(); Ensure(); }
        public void RefreshEditor(bool updateEditorValue) { if (Grid != null) Grid.Invalidate(); }

        public void ExpandMasterRow(int rowHandle)
        {
            var item = GetRow(rowHandle);
            if (item != null && _expandedMasters.Add(item)) { Changed(); Ensure(); }
        }

        public bool GetRowExpanded(int rowHandle)
        {
            Ensure();
            if (rowHandle >= 0) return _expandedMasters.Contains(GetRow(rowHandle));
            int group = -rowHandle - 1;
            return group < _groups.Count && _expandedGroups.Contains(_groups[group].Text);
        }

        public void ExpandGroupRow(int rowHandle, bool recursive) { SetGroupExpanded(rowHandle, true, recursive); }
        public void CollapseGroupRow(int rowHandle, bool recursive) { SetGroupExpanded(rowHandle, false, recursive); }

        private void SetGroupExpanded(int rowHandle, bool expanded, bool recursive)
        {
            Ensure();
            int group = -rowHandle - 1;
            if (rowHandle >= 0 || group >= _groups.Count) return;
            string key = _groups[group].Text;
            foreach (var g in _groups)
                if (g.Text == key || (recursive && g.Text.StartsWith(key + "\n")))
                {
                    if (expanded) _expandedGroups.Add(g.Text); else _expandedGroups.Remove(g.Text);
                }
            Changed();
            Ensure();
        }

        /// <summary>Copies the selected rows as tab-separated text, one line per row.</summary>
        public void CopyToClipboard()
        {
            var columns = ShownColumns();
            var text = new StringBuilder();
            foreach (int handle in GetSelectedRows())
                text.AppendLine(string.Join("\t", columns.Select(c => TreeList.FormatValue(TreeList.ReadValue(GetRow(handle), c.FieldName), c.DisplayFormat)).ToArray()));
            if (text.Length > 0) Clipboard.SetText(text.ToString());
        }

        public GridHitInfo CalcHitInfo(Point pt)
        {
            Ensure();
            var info = new GridHitInfo { RowHandle = int.MinValue };
            var grid = Grid;
            if (grid == null) return info;
            var hit = grid.HitTest(pt.X, pt.Y);
            var column = hit.ColumnIndex >= 0 ? grid.Columns[hit.ColumnIndex].Tag as GridColumn : null;
            info.Column = column;
            if (hit.Type == DataGridViewHitTestType.ColumnHeader) info.InColumn = true;
            if ((hit.Type == DataGridViewHitTestType.Cell || hit.Type == DataGridViewHitTestType.RowHeader) && hit.RowIndex < _rows.Count && _rows[hit.RowIndex].Detail == null)
            {
                info.InRow = true;
                info.RowHandle = _rows[hit.RowIndex].Handle;
            }
            return info;
        }

        public int LeftCoord
        {
            get { return Grid == null ? 0 : Grid.HorizontalScrollingOffset; }
            set { if (Grid != null && Grid.HorizontalScrollingOffset != value) Grid.HorizontalScrollingOffset = Math.Max(0, value); }
        }

        /// <summary>Makes a column for every property of the list's items.</summary>
        internal void PopulateColumns()
        {
            var list = GridControl == null ? null : GridControl.List;
            if (list == null) return;
            var table = list as DataView;
            foreach (PropertyDescriptor property in ListBindingHelper.GetListItemProperties(list))
            {
                if (typeof(IList).IsAssignableFrom(property.PropertyType) && property.PropertyType != typeof(byte[])) continue;
                var column = Columns.AddField(property.Name);
                column.Caption = table != null && table.Table.Columns.Contains(property.Name) ? table.Table.Columns[property.Name].Caption : property.DisplayName;
                column.VisibleIndex = Columns.Count - 1;
            }
        }

        // --- Building the rows ---

        internal override void Changed()
        {
            _dirty = true;
            var control = GridControl;
            if (_scheduled || control == null || !control.IsHandleCreated) return;
            _scheduled = true;
            control.BeginInvoke((MethodInvoker)delegate { _scheduled = false; Ensure(); });
        }

        internal void WidthChanged(GridColumn column)
        {
            var grid = Grid;
            if (grid != null)
                foreach (DataGridViewColumn c in grid.Columns)
                    if (c.Tag == column && c.Width != column.Width) c.Width = Math.Max(column.Width, 2);
            if (ColumnWidthChanged != null) ColumnWidthChanged(this, new ColumnEventArgs(column));
        }

        private List<GridColumn> ShownColumns()
        {
            var columns = Columns.Where(c => c.Visible && c.GroupIndex < 0).ToList();
            columns.Sort((a, b) => a.VisibleIndex != b.VisibleIndex ? a.VisibleIndex.CompareTo(b.VisibleIndex) : a.AbsoluteIndex.CompareTo(b.AbsoluteIndex));
            return columns;
        }

        private IList ShownList()
        {
            var list = GridControl == null ? null : GridControl.List;
            var view = list as DataView;
            // The filter string is applied only when the list is a DataView, and it is parsed as a
            // DataView RowFilter expression. DevExpress filters any bound list and reads the
            // string in its own criteria language.
            if (view != null && !string.IsNullOrEmpty(_activeFilterString))
                return new DataView(view.Table, _activeFilterString, view.Sort, DataViewRowState.CurrentRows);
            return list;
        }

        private static int CompareValues(object a, object b)
        {
            if (a == null || a is DBNull) return b == null || b is DBNull ? 0 : -1;
            if (b == null || b is DBNull) return 1;
            var comparable = a as IComparable;
            try { return comparable != null ? comparable.CompareTo(b) : string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCulture); }
            catch (ArgumentException) { return string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCulture); }
        }

        private void Ensure()
        {
            if (!_dirty || _filling) return;
            _dirty = false;
            var list = ShownList();
            var items = list == null ? new List<object>() : list.Cast<object>().ToList();
            var groupColumns = Columns.Where(c => c.GroupIndex >= 0).OrderBy(c => c.GroupIndex).ToList();
            var keys = groupColumns.Select(c => (Func<object, object>)(i => TreeList.ReadValue(i, c.FieldName))).ToList();
            if (_sortColumn != null && _sortColumn.View == this)
            {
                var sort = _sortColumn;
                keys.Add(i => TreeList.ReadValue(i, sort.FieldName));
            }
            if (keys.Count > 0)
            {
                var order = items.Select((item, index) => new { item, index }).ToList();
                order.Sort((x, y) =>
                {
                    for (int k = 0; k < keys.Count; k++)
                    {
                        int c = CompareValues(keys[k](x.item), keys[k](y.item));
                        if (c != 0) return k == keys.Count - 1 && _sortColumn != null && _sortDescending ? -c : c;
                    }
                    return x.index.CompareTo(y.index);
                });
                items = order.Select(o => o.item).ToList();
            }
            _data = items;
            _rows = new List<Row>();
            _groups.Clear();
            AddRows(groupColumns, 0, 0, items.Count, "");
            // With an empty list the focused handle stays 0 in this stub, since Math.Max(0, -1) is
            // 0. DevExpress reports GridControl.InvalidRowHandle when there are no rows.
            if (_focusedRowHandle >= _data.Count) _focusedRowHandle = Math.Max(0, _data.Count - 1);
            Fill();
        }

        private void AddRows(List<GridColumn> groupColumns, int level, int from, int to, string path)
        {
            if (level == groupColumns.Count)
            {
                var detail = GridControl == null ? null : GridControl.LevelTree.Nodes.FirstOrDefault(n => n.LevelTemplate is GridView);
                for (int i = from; i < to; i++)
                {
                    _rows.Add(new Row { Handle = i, Item = _data[i], Level = level });
                    var details = detail != null && _expandedMasters.Contains(_data[i]) ? ListBindingHelper.GetList(TreeList.ReadValue(_data[i], detail.RelationName)) as IList : null;
                    if (details != null)
                        foreach (var item in details)
                            _rows.Add(new Row { Handle = i, Item = item, Level = level + 1, Detail = (GridView)detail.LevelTemplate });
                }
                return;
            }
            var column = groupColumns[level];
            for (int start = from; start < to;)
            {
                object value = TreeList.ReadValue(_data[start], column.FieldName);
                int end = start;
                while (end < to && CompareValues(TreeList.ReadValue(_data[end], column.FieldName), value) == 0) end++;
                var group = new Row { Handle = -_groups.Count - 1, Level = level, Text = path + column.Caption + ": " + value };
                _groups.Add(group);
                _rows.Add(group);
                if (_expandedGroups.Contains(group.Text))
                    AddRows(groupColumns, level + 1, start, end, group.Text + "\n");
                start = end;
            }
        }

        /// <summary>Shows the rows in the DataGridView: one grid column per shown column.</summary>
        private void Fill()
        {
            var grid = Grid;
            if (grid == null) return;
            _filling = true;
            try
            {
                var columns = ShownColumns();
                grid.SuspendLayout();
                grid.Rows.Clear();
                grid.Columns.Clear();
                grid.MultiSelect = OptionsSelection.MultiSelect;
                grid.ColumnHeadersVisible = OptionsView.ShowColumnHeaders;
                grid.RowHeadersVisible = OptionsView.ShowIndicator;
                grid.ReadOnly = !OptionsBehavior.Editable;
                grid.AutoSizeColumnsMode = OptionsView.ColumnAutoWidth ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
                grid.CellBorderStyle = OptionsView.ShowHorzLines || OptionsView.ShowVertLines ? DataGridViewCellBorderStyle.Single : DataGridViewCellBorderStyle.None;
                if (ColumnPanelRowHeight > 0)
                {
                    grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
                    grid.ColumnHeadersHeight = ColumnPanelRowHeight;
                }
                // VertScrollVisibility is not read here, so the vertical bar appears whenever the
                // DataGridView needs it. In DevExpress, Never hides it.
                grid.ScrollBars = HorzScrollVisibility == ScrollVisibility.Never ? ScrollBars.Vertical : ScrollBars.Both;
                if (!OptionsSelection.EnableAppearanceFocusedRow)
                {
                    grid.DefaultCellStyle.SelectionBackColor = grid.DefaultCellStyle.BackColor.IsEmpty ? SystemColors.Window : grid.DefaultCellStyle.BackColor;
                    grid.DefaultCellStyle.SelectionForeColor = SystemColors.ControlText;
                }
                if (OptionsView.EnableAppearanceOddRow) grid.AlternatingRowsDefaultCellStyle.BackColor = Color.WhiteSmoke;
                foreach (var column in columns)
                {
                    var c = new DataGridViewTextBoxColumn
                    {
                        Tag = column,
                        Name = column.Name,
                        HeaderText = column.Caption,
                        ToolTipText = column.ToolTip,
                        Width = Math.Max(column.Width, 2),
                        MinimumWidth = Math.Max(column.MinWidth, 2),
                        FillWeight = Math.Max(column.Width, 1),
                        ReadOnly = !column.OptionsColumn.AllowEdit || column.OptionsColumn.ReadOnly || (column.ColumnEdit != null && !(column.ColumnEdit.GetType() == typeof(RepositoryItemTextEdit))),
                        SortMode = DataGridViewColumnSortMode.Programmatic,
                    };
                    if (column.OptionsColumn.FixedWidth) c.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                    grid.Columns.Add(c);
                }
                if (_sortColumn != null && columns.Contains(_sortColumn))
                    grid.Columns[columns.IndexOf(_sortColumn)].HeaderCell.SortGlyphDirection = _sortDescending ? SortOrder.Descending : SortOrder.Ascending;
                foreach (var row in _rows)
                {
                    var values = new object[columns.Count];
                    if (row.Detail != null)
                    {
                        var detailColumns = row.Detail.ShownColumns();
                        // Detail rows are shown inline under their master row. Their shown columns
                        // are placed by position under the master's columns, and any columns
                        // beyond the master's count are dropped. DevExpress instead draws a
                        // separate nested view below the master row.
                        for (int i = 0; i < values.Length && i < detailColumns.Count; i++)
                            values[i] = TreeList.ReadValue(row.Item, detailColumns[i].FieldName);
                    }
                    else if (row.Handle < 0)
                    {
                        if (values.Length > 0) values[0] = new string(' ', 4 * row.Level) + (_expandedGroups.Contains(row.Text) ? "- " : "+ ") + row.Text.Substring(row.Text.LastIndexOf('\n') + 1);
                    }
                    else
                        for (int i = 0; i < values.Length; i++)
                            values[i] = TreeList.ReadValue(row.Item, columns[i].FieldName);
                    int index = grid.Rows.Add(values);
                    if (row.Handle < 0 || row.Detail != null) grid.Rows[index].ReadOnly = true;
                    if (row.Handle < 0) grid.Rows[index].DefaultCellStyle.BackColor = SystemColors.Control;
                }
                grid.ClearSelection();
                int focused = _rows.FindIndex(r => r.Detail == null && r.Handle == _focusedRowHandle);
                if (focused >= 0 && columns.Count > 0 && grid.Rows[focused].Visible)
                {
                    grid.CurrentCell = grid.Rows[focused].Cells[0];
                    grid.Rows[focused].Selected = true;
                }
                grid.ResumeLayout();
            }
            finally
            {
                _filling = false;
            }
        }

        // --- Events of the DataGridView ---

        internal override void Attach()
        {
            var grid = GridControl.Grid;
            foreach (var view in GridControl.ViewCollection)
                if (view != this) view.Detach();
            _attached = true;
            grid.CellFormatting += CellFormatting;
            grid.CellPainting += CellPainting;
            grid.CellValueChanged += CellValueChanged;
            grid.CellClick += CellClick;
            grid.CellEnter += CellEnter;
            grid.ColumnWidthChanged += GridColumnWidthChanged;
            grid.Scroll += GridScroll;
            grid.MouseDown += GridMouseDown;
            grid.MouseMove += GridMouseMove;
            grid.MouseClick += GridMouseClick;
            grid.DoubleClick += GridDoubleClick;
            _dirty = true;
            Ensure();
        }

        internal override void Detach()
        {
            if (!_attached || GridControl == null) return;
            var grid = GridControl.Grid;
            _attached = false;
            grid.CellFormatting -= CellFormatting;
            grid.CellPainting -= CellPainting;
            grid.CellValueChanged -= CellValueChanged;
            grid.CellClick -= CellClick;
            grid.CellEnter -= CellEnter;
            grid.ColumnWidthChanged -= GridColumnWidthChanged;
            grid.Scroll -= GridScroll;
            grid.MouseDown -= GridMouseDown;
            grid.MouseMove -= GridMouseMove;
            grid.MouseClick -= GridMouseClick;
            grid.DoubleClick -= GridDoubleClick;
        }

        private GridColumn ColumnAt(int index) { return index >= 0 ? Grid.Columns[index].Tag as GridColumn : null; }

        private void CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= _rows.Count || _rows[e.RowIndex].Handle < 0 || e.Value is Color || e.Value is bool) return;
            var row = _rows[e.RowIndex];
            var column = ColumnAt(e.ColumnIndex);
            var format = row.Detail != null ? null : column.DisplayFormat;
            bool number = e.Value is decimal || e.Value is double || e.Value is int;
            e.Value = TreeList.FormatValue(e.Value, format);
            e.FormattingApplied = true;
            if (column.AppearanceCell.TextOptions.HAlignment == HorzAlignment.Far || (column.AppearanceCell.TextOptions.HAlignment == HorzAlignment.Default && number))
                e.CellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
        }

        /// <summary>Headers are drawn with the column's header appearance; colours and flags as swatches and check boxes.</summary>
        private void CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.ColumnIndex < 0) return;
            var column = ColumnAt(e.ColumnIndex);
            if (e.RowIndex < 0)
            {
                e.PaintBackground(e.ClipBounds, false);
                var header = column.AppearanceHeader;
                var glyph = Grid.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection;
                string text = column.Caption + (glyph == SortOrder.Ascending ? " \u25B2" : glyph == SortOrder.Descending ? " \u25BC" : "")
                    + (ShowFilterPopupListBox != null && column.OptionsFilter.AllowFilter ? " \u25BE" : "");
                TextRenderer.DrawText(e.Graphics, text, header.Font ?? e.CellStyle.Font, Rectangle.Inflate(e.CellBounds, -3, 0),
                    header.Options.UseForeColor && !header.ForeColor.IsEmpty ? header.ForeColor : SystemColors.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                e.Handled = true;
                return;
            }
            if (!(e.Value is Color) && !(e.Value is bool)) return;
            e.PaintBackground(e.ClipBounds, (e.State & DataGridViewElementStates.Selected) != 0);
            TreeList.DrawCell(e.Graphics, e.CellBounds, e.Value, string.Empty, new AppearanceObject(), e.CellStyle.Font, e.CellStyle.ForeColor);
            e.Handled = true;
        }

        /// <summary>A value typed into a cell goes to the item, converted to the property's type.</summary>
        private void CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (_filling || e.RowIndex < 0 || e.RowIndex >= _rows.Count || _rows[e.RowIndex].Handle < 0 || _rows[e.RowIndex].Detail != null) return;
            Write(_rows[e.RowIndex].Item, ColumnAt(e.ColumnIndex), Grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value);
        }

        private static void Write(object item, GridColumn column, object value)
        {
            var property = TypeDescriptor.GetProperties(item)[column.FieldName];
            if (property == null || property.IsReadOnly) return;
            var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            try
            {
                if (value is string && type != typeof(string) && type != typeof(object))
                    value = string.IsNullOrEmpty((string)value) && item is DataRowView ? DBNull.Value : TypeDescriptor.GetConverter(type).ConvertFromString((string)value);
                property.SetValue(item, value);
            }
            catch (Exception ex)
            {
                if (!(ex is FormatException || ex is NotSupportedException || ex is ArgumentException || ex.InnerException is FormatException)) throw;
            }
        }

        /// <summary>A cell whose column has a check, colour or combo editor opens that editor.</summary>
        private void CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || e.RowIndex >= _rows.Count) return;
            var row = _rows[e.RowIndex];
            var column = ColumnAt(e.ColumnIndex);
            if (row.Handle < 0)
            {
                SetGroupExpanded(row.Handle, !GetRowExpanded(row.Handle), false);
                return;
            }
            if (row.Detail != null || column.ColumnEdit == null || column.ColumnEdit.GetType() == typeof(RepositoryItemTextEdit)
                || !OptionsBehavior.Editable || !column.OptionsColumn.AllowEdit || column.OptionsColumn.ReadOnly)
                return;
            var cell = Grid.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false);
            var item = row.Item;
            InplaceEditor.Open(GridControl, column.ColumnEdit, cell, TreeList.ReadValue(item, column.FieldName), value =>
            {
                Write(item, column, value);
                Changed();
            });
        }

        private void CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (!_filling && e.RowIndex >= 0 && e.RowIndex < _rows.Count && _rows[e.RowIndex].Detail == null) Focus(_rows[e.RowIndex].Handle);
        }

        private void GridColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            var column = e.Column.Tag as GridColumn;
            if (!_filling && column != null) column.Width = e.Column.Width;
        }

        private void GridScroll(object sender, ScrollEventArgs e)
        {
            if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll && LeftCoordChanged != null) LeftCoordChanged(this, EventArgs.Empty);
        }

        /// <summary>A header click opens the column's filter popup where the code fills one, else sorts by the column.</summary>
        private void HeaderClick(int columnIndex)
        {
            var column = ColumnAt(columnIndex);
            if (column == null) return;
            // While a ShowFilterPopupListBox handler is attached, a left click anywhere on a
            // filterable header opens the filter list, so that column can't be sorted by clicking.
            // DevExpress opens the list only from the header's filter button and sorts on other
            // header clicks.
            if (ShowFilterPopupListBox != null && column.OptionsFilter.AllowFilter && OptionsCustomization.AllowFilter)
            {
                var combo = new FilterComboBox { Bounds = Grid.GetCellDisplayRectangle(columnIndex, -1, false) };
                GridControl.Controls.Add(combo);
                combo.BringToFront();
                ShowFilterPopupListBox(this, new FilterPopupListBoxEventArgs(column, combo));
                combo.DropDownClosed += (s, a) => GridControl.BeginInvoke((MethodInvoker)delegate { GridControl.Controls.Remove(combo); combo.Dispose(); });
                combo.Focus();
                combo.DroppedDown = true;
                return;
            }
            if (OptionsCustomization.AllowSort && column.OptionsColumn.AllowSort != DefaultBoolean.False)
                Sort(column, _sortColumn == column && !_sortDescending ? SortOrder.Descending : SortOrder.Ascending);
        }

        private void Sort(GridColumn column, SortOrder order)
        {
            _sortColumn = order == SortOrder.None ? null : column;
            _sortDescending = order == SortOrder.Descending;
            Changed();
            Ensure();
        }

        private DXMouseEventArgs Args(MouseEventArgs e) { return new DXMouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta); }

        /// <summary>A right click focuses the row under the mouse and raises the popup menu events.</summary>
        private void GridMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right) return;
            var hit = Grid.HitTest(e.X, e.Y);
            GridMenuType type = GridMenuType.User;
            DXPopupMenu menu = null;
            if (hit.Type == DataGridViewHitTestType.ColumnHeader)
            {
                var column = ColumnAt(hit.ColumnIndex);
                type = GridMenuType.Column;
                menu = new DXPopupMenu();
                // The column menu here holds only the three sort items. The DevExpress column
                // header menu also offers items such as grouping, best fit and the column chooser.
                menu.Items.Add(new DXMenuItem(GridLocalizer.Active.GetLocalizedString(GridStringId.MenuColumnSortAscending), (s, a) => Sort(column, SortOrder.Ascending)));
                menu.Items.Add(new DXMenuItem(GridLocalizer.Active.GetLocalizedString(GridStringId.MenuColumnSortDescending), (s, a) => Sort(column, SortOrder.Descending)));
                menu.Items.Add(new DXMenuItem(GridLocalizer.Active.GetLocalizedString(GridStringId.MenuColumnClearSorting), (s, a) => Sort(column, SortOrder.None)));
                if (!OptionsMenu.EnableColumnMenu || !OptionsCustomization.AllowSort || column.OptionsColumn.AllowSort == DefaultBoolean.False)
                    menu = null;
            }
            else if (hit.RowIndex >= 0 && hit.RowIndex < _rows.Count)
            {
                type = _rows[hit.RowIndex].Handle < 0 ? GridMenuType.Group : GridMenuType.Row;
                if (!Grid.Rows[hit.RowIndex].Selected)
                {
                    Grid.ClearSelection();
                    Grid.CurrentCell = Grid.Rows[hit.RowIndex].Cells[Math.Max(0, hit.ColumnIndex)];
                    Grid.Rows[hit.RowIndex].Selected = true;
                }
            }
            var args = new PopupMenuShowingEventArgs(type, menu, e.Location);
            if (ShowGridMenu != null) ShowGridMenu(this, args);
            if (PopupMenuShowing != null) PopupMenuShowing(this, args);
            if (args.Allow && args.Menu != null) args.Menu.Show(GridControl, e.Location);
        }

        private void GridMouseMove(object sender, MouseEventArgs e)
        {
            if (MouseMove != null) MouseMove(this, Args(e));
        }

        private void GridMouseClick(object sender, MouseEventArgs e)
        {
            var hit = Grid.HitTest(e.X, e.Y);
            if (hit.Type == DataGridViewHitTestType.ColumnHeader && e.Button == MouseButtons.Left) HeaderClick(hit.ColumnIndex);
            if (Click != null) Click(this, Args(e));
        }

        private void GridDoubleClick(object sender, EventArgs e)
        {
            if (DoubleClick != null) DoubleClick(this, e);
        }
    }
}
