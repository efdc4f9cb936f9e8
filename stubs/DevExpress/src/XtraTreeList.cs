// Stand-in for DevExpress.XtraTreeList (DevExpress WinForms is not served): a tree list drawn on a
// plain Windows Forms control, one row per node and one cell per column, with unbound nodes
// (AppendNode) or one node per item of a bound list, in-place editors, node drag and drop, and a
// node popup menu.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Menu;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListOptionsColumn
    {
        public TreeListOptionsColumn()
        {
            AllowEdit = true;
            // Columns cannot be sorted, moved or resized in this stub, so AllowSort, AllowMove and
            // AllowSize change nothing. In DevExpress a header click sorts by the column, and the
            // user can drag and size columns; there AllowMove and AllowSize start out true rather
            // than false.
            AllowSort = true;
        }
        public bool AllowEdit { get; set; }
        public bool AllowSort { get; set; }
        public bool AllowMove { get; set; }
        public bool AllowSize { get; set; }
        public bool FixedWidth { get; set; }
        public bool ReadOnly { get; set; }
    }

    public class TreeListColumn
    {
        private int _visibleIndex = -1;
        public TreeListColumn()
        {
            Width = 75;
            Format = new FormatInfo();
            AppearanceCell = new AppearanceObject();
            OptionsColumn = new TreeListOptionsColumn();
        }
        public string Name { get; set; }
        public string Caption { get; set; }
        public string FieldName { get; set; }
        public int Width { get; set; }
        public int MinWidth { get; set; }
        public int VisibleIndex { get { return _visibleIndex; } set { _visibleIndex = value; if (TreeList != null) TreeList.Invalidate(); } }
        public bool Visible { get { return _visibleIndex >= 0; } set { if (value != Visible) VisibleIndex = value ? int.MaxValue / 2 : -1; } }
        public RepositoryItem ColumnEdit { get; set; }
        public string ColumnEditName { get { return ColumnEdit == null ? string.Empty : ColumnEdit.Name; } }
        public FormatInfo Format { get; private set; }
        public AppearanceObject AppearanceCell { get; private set; }
        public TreeListOptionsColumn OptionsColumn { get; private set; }
        public int AbsoluteIndex { get { return TreeList == null ? -1 : TreeList.Columns.IndexOf(this); } }
        public TreeList TreeList { get; internal set; }
    }

    public class TreeListColumnCollection : IEnumerable<TreeListColumn>
    {
        private readonly List<TreeListColumn> _items = new List<TreeListColumn>();
        private readonly TreeList _owner;
        internal TreeListColumnCollection(TreeList owner)
        {
            _owner = owner;
        }
        public int Count { get { return _items.Count; } }
        public TreeListColumn this[int index] { get { return _items[index]; } }
        public TreeListColumn this[string fieldName] { get { return _items.Find(c => c.FieldName == fieldName); } }
        public int IndexOf(TreeListColumn column) { return _items.IndexOf(column); }
        public TreeListColumn Add()
        {
            var column = new TreeListColumn();
            Add(column);
            return column;
        }
        public void Add(TreeListColumn column)
        {
            column.TreeList = _owner;
            _items.Add(column);
            _owner.Invalidate();
        }
        public void AddRange(TreeListColumn[] columns)
        {
            foreach (var column in columns)
                Add(column);
        }
        public void RemoveAt(int index)
        {
            _items[index].TreeList = null;
            _items.RemoveAt(index);
            _owner.Invalidate();
        }
        public void Clear()
        {
            while (_items.Count > 0)
                RemoveAt(_items.Count - 1);
        }
        public IEnumerator<TreeListColumn> GetEnumerator() { return _items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    /// <summary>A row of the tree list: the cell values of an unbound node, or a bound list item.</summary>
    public class TreeListNode
    {
        private readonly List<object> _values = new List<object>();
        internal object Record;
        internal TreeListNode(TreeList treeList, TreeListNode parent, int id)
        {
            TreeList = treeList;
            ParentNode = parent;
            Id = id;
            Nodes = new TreeListNodes(treeList, this);
        }
        public TreeList TreeList { get; private set; }
        public TreeListNode ParentNode { get; internal set; }
        public TreeListNodes Nodes { get; private set; }
        public int Id { get; private set; }
        public object Tag { get; set; }
        /// <summary>
        /// Expanded is a plain flag here. Setting it neither redraws the tree nor raises expand or
        /// collapse events as in DevExpress, so code in this file calls UpdateScroll after changing
        /// it.
        /// </summary>
        public bool Expanded { get; set; }
        public bool HasChildren { get { return Nodes.Count > 0; } }
        public int Level { get { return ParentNode == null ? 0 : ParentNode.Level + 1; } }
        internal TreeListNodes Owner { get { return ParentNode == null ? TreeList.Nodes : ParentNode.Nodes; } }

        public object GetValue(object columnId)
        {
            var column = TreeList.ColumnOf(columnId);
            if (Record != null)
                return column == null ? null : TreeList.ReadField(Record, column.FieldName);
            int index = column != null ? column.AbsoluteIndex : columnId is int ? (int)columnId : -1;
            return index >= 0 && index < _values.Count ? _values[index] : null;
        }

        public void SetValue(object columnId, object value)
        {
            var column = TreeList.ColumnOf(columnId);
            if (Record != null)
            {
                if (column != null) TreeList.WriteField(Record, column.FieldName, value);
            }
            else
            {
                int index = column != null ? column.AbsoluteIndex : columnId is int ? (int)columnId : -1;
                if (index < 0) return;
                while (_values.Count <= index) _values.Add(null);
                _values[index] = value;
            }
            TreeList.Invalidate();
        }
    }

    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        private readonly List<TreeListNode> _items = new List<TreeListNode>();
        internal TreeListNodes(TreeList treeList, TreeListNode parent)
        {
            TreeList = treeList;
            ParentNode = parent;
        }
        public TreeList TreeList { get; private set; }
        public TreeListNode ParentNode { get; private set; }
        public int Count { get { return _items.Count; } }
        public TreeListNode this[int index] { get { return _items[index]; } }
        public TreeListNode FirstNode { get { return _items.Count > 0 ? _items[0] : null; } }
        public int IndexOf(TreeListNode node) { return _items.IndexOf(node); }
        internal void Insert(int index, TreeListNode node)
        {
            node.ParentNode = ParentNode;
            _items.Insert(Math.Max(0, Math.Min(index, _items.Count)), node);
        }
        internal void Remove(TreeListNode node) { _items.Remove(node); }
        internal void Clear() { _items.Clear(); }
        public IEnumerator<TreeListNode> GetEnumerator() { return _items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}

namespace DevExpress.XtraTreeList.Nodes.Operations
{
    /// <summary>An operation run on every node by TreeListNodesIterator.DoOperation.</summary>
    public abstract class TreeListOperation
    {
        public abstract void Execute(TreeListNode node);
        public virtual bool CanContinueIteration(TreeListNode node) { return true; }
        public virtual bool NeedsVisitChildren(TreeListNode node) { return true; }
    }
}

namespace DevExpress.XtraTreeList.Menu
{
    /// <summary>The popup menu of a node; items added by PopupMenuShowing are shown.</summary>
    public class TreeListNodeMenu : DXPopupMenu
    {
        public TreeListNodeMenu(TreeListNode node)
        {
            Node = node;
        }
        public TreeListNode Node { get; private set; }
    }

    public class PopupMenuShowingEventArgs : EventArgs
    {
        public PopupMenuShowingEventArgs(DXPopupMenu menu, Point point)
        {
            Menu = menu;
            Point = point;
            Allow = true;
        }
        public DXPopupMenu Menu { get; private set; }
        public Point Point { get; private set; }
        public bool Allow { get; set; }
    }

    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);
}

namespace DevExpress.XtraTreeList
{
    public class TreeListOptionsBehavior
    {
        private readonly TreeList _owner;
        private bool _dragNodes;
        internal TreeListOptionsBehavior(TreeList owner)
        {
            _owner = owner;
            Editable = true;
            AutoChangeParent = true;
            ImmediateEditor = true;
            AllowExpandOnDblClick = true;
        }
        public bool Editable { get; set; }
        // Dragging nodes needs the tree to accept drops; turning it off leaves drops of other data on.
        public bool DragNodes { get { return _dragNodes; } set { _dragNodes = value; if (value) _owner.AllowDrop = true; } }
        public bool AutoChangeParent { get; set; }
        public bool MoveOnEdit { get; set; }
        public bool EnterMovesNextColumn { get; set; }
        public bool ImmediateEditor { get; set; }
        public bool AllowExpandOnDblClick { get; set; }
        public bool ExpandNodeOnDrag { get; set; }
    }

    public class TreeListOptionsView
    {
        public TreeListOptionsView()
        {
            ShowButtons = true;
            ShowRoot = true;
            ShowColumns = true;
            AutoWidth = true;
        }
        public bool ShowButtons { get; set; }
        public bool ShowRoot { get; set; }
        public bool ShowColumns { get; set; }
        /// <summary>
        /// Horizontal lines, vertical lines and the row indicator are all off by default here, and
        /// the indicator is never drawn. DevExpress shows all three by default.
        /// </summary>
        public bool ShowHorzLines { get; set; }
        public bool ShowVertLines { get; set; }
        public bool ShowIndicator { get; set; }
        public bool AutoWidth { get; set; }
        /// <summary>
        /// EnableAppearanceEvenRow has no effect here. Odd rows get a fixed WhiteSmoke fill rather
        /// than the colors of the tree's odd-row appearance as in DevExpress.
        /// </summary>
        public bool EnableAppearanceEvenRow { get; set; }
        public bool EnableAppearanceOddRow { get; set; }
    }

    public class TreeListOptionsSelection
    {
        /// <summary>
        /// MultiSelect and InvertSelection are ignored. Focusing a node always leaves only that
        /// node selected, whereas DevExpress lets Ctrl and Shift clicks build a selection when
        /// MultiSelect is on.
        /// </summary>
        public bool MultiSelect { get; set; }
        public bool InvertSelection { get; set; }
    }

    public class TreeListOptionsMenu
    {
        public TreeListOptionsMenu()
        {
            EnableColumnMenu = true;
            EnableFooterMenu = true;
        }
        /// <summary>
        /// No column or footer menu is ever shown here, so both flags change nothing. DevExpress
        /// shows a column header menu when EnableColumnMenu is on.
        /// </summary>
        public bool EnableColumnMenu { get; set; }
        public bool EnableFooterMenu { get; set; }
    }

    public class TreeListMultiSelection : IEnumerable<TreeListNode>
    {
        private readonly List<TreeListNode> _items = new List<TreeListNode>();
        public int Count { get { return _items.Count; } }
        public TreeListNode this[int index] { get { return _items[index]; } }
        public void Add(TreeListNode node) { if (node != null && !_items.Contains(node)) _items.Add(node); }
        public void Clear() { _items.Clear(); }
        internal bool Contains(TreeListNode node) { return _items.Contains(node); }
        public IEnumerator<TreeListNode> GetEnumerator() { return _items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(TreeListNode node) { Node = node; }
        public TreeListNode Node { get; private set; }
    }

    public delegate void NodeEventHandler(object sender, NodeEventArgs e);

    public class CustomDrawNodeCellEventArgs : EventArgs
    {
        internal CustomDrawNodeCellEventArgs(Graphics graphics, Rectangle bounds, TreeListNode node, TreeListColumn column, AppearanceObject appearance, string cellText)
        {
            Graphics = graphics;
            Bounds = bounds;
            Node = node;
            Column = column;
            Appearance = appearance;
            CellText = cellText;
        }
        public Graphics Graphics { get; private set; }
        public Rectangle Bounds { get; private set; }
        public TreeListNode Node { get; private set; }
        public TreeListColumn Column { get; private set; }
        public AppearanceObject Appearance { get; private set; }
        public string CellText { get; set; }
        public bool Handled { get; set; }
    }

    public delegate void CustomDrawNodeCellEventHandler(object sender, CustomDrawNodeCellEventArgs e);


    /// <summary>What lies under a point: the node, its row bounds and the column.</summary>
    public class TreeListHitInfo
    {
        public TreeListNode Node { get; internal set; }
        public TreeListColumn Column { get; internal set; }
        public Rectangle Bounds { get; internal set; }
        public Point MousePoint { get; internal set; }
        internal bool OnButton;
    }

    public class TreeListNodesIterator
    {
        private readonly TreeList _owner;
        internal TreeListNodesIterator(TreeList owner)
        {
            _owner = owner;
        }
        public void DoOperation(TreeListOperation operation)
        {
            Visit(_owner.Nodes, operation);
        }
        private static bool Visit(TreeListNodes nodes, TreeListOperation operation)
        {
            foreach (var node in new List<TreeListNode>(nodes))
            {
                if (!operation.CanContinueIteration(node))
                    return false;
                operation.Execute(node);
                if (operation.NeedsVisitChildren(node) && !Visit(node.Nodes, operation))
                    return false;
            }
            return true;
        }
    }

    /// <summary>
    /// The tree list. Nodes are drawn as rows below a header of column captions; column 0 holds
    /// the indentation and the expand button. A click on a cell whose column has an editor
    /// (ColumnEdit) opens that editor over the cell.
    /// </summary>
    public class TreeList : UserControl, ISupportInitialize
    {
        internal const int RowHeight = 18, Indent = 18;
        private object _dataSource;
        private TreeListNode _focusedNode, _dragNode;
        private Point _dragStart;
        private int _nextId, _updateCount;

        public TreeList()
        {
            DoubleBuffered = true;
            AutoScroll = true;
            BackColor = SystemColors.Window;
            Columns = new TreeListColumnCollection(this);
            Nodes = new TreeListNodes(this, null);
            Selection = new TreeListMultiSelection();
            NodesIterator = new TreeListNodesIterator(this);
            OptionsBehavior = new TreeListOptionsBehavior(this);
            OptionsView = new TreeListOptionsView();
            OptionsSelection = new TreeListOptionsSelection();
            OptionsMenu = new TreeListOptionsMenu();
            RepositoryItems = new RepositoryItemCollection();
            ParentFieldName = "ParentID";
        }

        public TreeListColumnCollection Columns { get; private set; }
        public TreeListNodes Nodes { get; private set; }
        public TreeListMultiSelection Selection { get; private set; }
        public TreeListNodesIterator NodesIterator { get; private set; }
        public TreeListOptionsBehavior OptionsBehavior { get; private set; }
        public TreeListOptionsView OptionsView { get; private set; }
        public TreeListOptionsSelection OptionsSelection { get; private set; }
        public TreeListOptionsMenu OptionsMenu { get; private set; }
        public RepositoryItemCollection RepositoryItems { get; private set; }
        public string KeyFieldName { get; set; }
        public string ParentFieldName { get; set; }

        public event NodeEventHandler AfterDragNode;
        public event NodeEventHandler AfterFocusNode;
        public event EventHandler SelectionChanged;
        public event EventHandler DragCancelNode;
        public event CustomDrawNodeCellEventHandler CustomDrawNodeCell;
        public event PopupMenuShowingEventHandler PopupMenuShowing;

        /// <summary>A list (or list source) shown as one node per item, its cells read from the item's properties.</summary>
        public object DataSource
        {
            get { return _dataSource; }
            set
            {
                var old = BoundList as IBindingList;
                if (old != null) old.ListChanged -= BoundListChanged;
                _dataSource = value;
                var list = BoundList as IBindingList;
                if (list != null) list.ListChanged += BoundListChanged;
                RefreshDataSource();
            }
        }

        private IList BoundList { get { return _dataSource == null ? null : ListBindingHelper.GetList(_dataSource) as IList; } }

        private void BoundListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType != ListChangedType.ItemChanged)
                RefreshDataSource();
            else
                Invalidate();
        }

        /// <summary>Rebuilds the nodes of a bound tree from its list, keeping the focused position.</summary>
        public void RefreshDataSource()
        {
            if (_dataSource == null)
                return;
            int focused = _focusedNode == null ? 0 : _focusedNode.Id;
            ClearNodes();
            var list = BoundList;
            if (list == null)
                return;
            // Every item becomes a root node, so a bound tree is flat here and KeyFieldName and
            // ParentFieldName are never read. DevExpress uses those two fields to nest each item
            // under the item it names as parent.
            for (int i = 0; i < list.Count; i++)
            {
                var node = new TreeListNode(this, null, i) { Record = list[i] };
                Nodes.Insert(Nodes.Count, node);
            }
            _nextId = list.Count;
            if (Nodes.Count > 0)
                SetFocused(Nodes[Math.Min(focused, Nodes.Count - 1)], false);
            UpdateScroll();
        }

        internal TreeListColumn ColumnOf(object columnId)
        {
            var column = columnId as TreeListColumn;
            if (column != null) return column;
            if (columnId is string) return Columns[(string)columnId];
            // Bound nodes read their cells by column; unbound ones by absolute index.
            if (columnId is int && _dataSource != null && (int)columnId >= 0 && (int)columnId < Columns.Count) return Columns[(int)columnId];
            return null;
        }

        internal object ReadField(object record, string field) { return ReadValue(record, field); }

        /// <summary>The value of a property (or a DataRowView's column) of an item.</summary>
        internal static object ReadValue(object record, string field)
        {
            var property = record == null || string.IsNullOrEmpty(field) ? null : TypeDescriptor.GetProperties(record)[field];
            return property == null ? null : property.GetValue(record);
        }

        internal void WriteField(object record, string field, object value)
        {
            var property = string.IsNullOrEmpty(field) ? null : TypeDescriptor.GetProperties(record)[field];
            if (property != null && !property.IsReadOnly)
                property.SetValue(record, value);
        }

        public object GetDataRecordByNode(TreeListNode node)
        {
            return node == null ? null : node.Record;
        }

        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode)
        {
            var node = new TreeListNode(this, parentNode, _nextId++);
            var values = nodeData as object[];
            if (values != null)
                for (int i = 0; i < values.Length; i++)
                    node.SetValue(i, values[i]);
            (parentNode == null ? Nodes : parentNode.Nodes).Insert(int.MaxValue, node);
            // A tree with nodes has one focused (and selected): the first one, until another is.
            if (_focusedNode == null)
                SetFocused(node, false);
            UpdateScroll();
            return node;
        }

        public void ClearNodes()
        {
            CloseEditor();
            Nodes.Clear();
            Selection.Clear();
            _focusedNode = null;
            _nextId = 0;
            UpdateScroll();
        }

        public int GetNodeIndex(TreeListNode node)
        {
            return node == null ? -1 : node.Owner.IndexOf(node);
        }

        public void SetNodeIndex(TreeListNode node, int index)
        {
            if (node == null) return;
            var owner = node.Owner;
            owner.Remove(node);
            owner.Insert(index < 0 ? owner.Count : index, node);
            Invalidate();
        }

        public void ExpandAll() { SetExpanded(Nodes, true); }
        public void CollapseAll() { SetExpanded(Nodes, false); }
        private void SetExpanded(TreeListNodes nodes, bool expanded)
        {
            foreach (var node in nodes)
            {
                node.Expanded = expanded;
                SetExpanded(node.Nodes, expanded);
            }
            UpdateScroll();
        }

        public TreeListNode FocusedNode
        {
            get { return _focusedNode; }
            set { SetFocused(value, true); }
        }

        public void SetFocusedNode(TreeListNode node)
        {
            SetFocused(node, true);
        }

        private void SetFocused(TreeListNode node, bool raise)
        {
            CloseEditor();
            for (var parent = node == null ? null : node.ParentNode; parent != null; parent = parent.ParentNode)
                parent.Expanded = true;
            bool changed = node != _focusedNode;
            _focusedNode = node;
            Selection.Clear();
            Selection.Add(node);
            // A bound tree keeps the binding's current item on the focused node.
            if (node != null && node.Record != null && BindingContext != null)
            {
                var manager = BindingContext[_dataSource];
                if (manager.Position != node.Id && node.Id < manager.Count)
                    manager.Position = node.Id;
            }
            UpdateScroll();
            if (changed && raise)
            {
                if (AfterFocusNode != null) AfterFocusNode(this, new NodeEventArgs(node));
                if (SelectionChanged != null) SelectionChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Both do nothing here, whereas the DevExpress control holds back its layout between
        /// BeginInit and EndInit while properties are set.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }
        public void BeginUpdate() { _updateCount++; }
        public void EndUpdate()
        {
            if (_updateCount > 0) _updateCount--;
            if (_updateCount == 0) UpdateScroll();
        }

        // --- Layout: visible rows and column extents ---

        private int HeaderHeight { get { return OptionsView.ShowColumns ? RowHeight + 2 : 0; } }

        private List<TreeListNode> VisibleNodes()
        {
            var rows = new List<TreeListNode>();
            AddVisible(Nodes, rows);
            return rows;
        }

        private static void AddVisible(TreeListNodes nodes, List<TreeListNode> rows)
        {
            foreach (var node in nodes)
            {
                rows.Add(node);
                if (node.Expanded) AddVisible(node.Nodes, rows);
            }
        }

        internal List<TreeListColumn> VisibleColumns()
        {
            var columns = new List<TreeListColumn>();
            foreach (var column in Columns)
                if (column.Visible) columns.Add(column);
            columns.Sort((a, b) => a.VisibleIndex != b.VisibleIndex ? a.VisibleIndex.CompareTo(b.VisibleIndex) : a.AbsoluteIndex.CompareTo(b.AbsoluteIndex));
            return columns;
        }

        /// <summary>Left edge and width of each visible column; with AutoWidth the first free column takes the spare width.</summary>
        private List<KeyValuePair<int, int>> ColumnExtents(List<TreeListColumn> columns)
        {
            var widths = new List<int>();
            int total = 0;
            foreach (var column in columns)
            {
                widths.Add(Math.Max(column.Width, column.MinWidth));
                total += widths[widths.Count - 1];
            }
            int spare = ClientSize.Width - total;
            if (OptionsView.AutoWidth && spare > 0)
            {
                int free = columns.FindIndex(c => !c.OptionsColumn.FixedWidth);
                if (free >= 0) widths[free] += spare;
            }
            var extents = new List<KeyValuePair<int, int>>();
            int x = 0;
            foreach (int w in widths)
            {
                extents.Add(new KeyValuePair<int, int>(x, w));
                x += w;
            }
            return extents;
        }

        private int TextLeft(TreeListNode node)
        {
            int levels = node.Level + (OptionsView.ShowRoot && OptionsView.ShowButtons ? 1 : 0);
            return levels * Indent + 2;
        }

        private void UpdateScroll()
        {
            if (_updateCount > 0) return;
            int width = 0;
            foreach (var column in VisibleColumns()) width += column.Width;
            AutoScrollMinSize = new Size(OptionsView.AutoWidth ? 0 : width, HeaderHeight + VisibleNodes().Count * RowHeight);
            Invalidate();
        }

        public TreeListHitInfo CalcHitInfo(Point pt)
        {
            var info = new TreeListHitInfo { MousePoint = pt };
            var offset = AutoScrollPosition;
            if (pt.Y < HeaderHeight) return info;
            var rows = VisibleNodes();
            int row = (pt.Y - HeaderHeight - offset.Y) / RowHeight;
            if (pt.Y - HeaderHeight - offset.Y < 0 || row >= rows.Count) return info;
            info.Node = rows[row];
            info.Bounds = new Rectangle(0, HeaderHeight + offset.Y + row * RowHeight, Math.Max(ClientSize.Width, AutoScrollMinSize.Width), RowHeight);
            var columns = VisibleColumns();
            var extents = ColumnExtents(columns);
            for (int i = 0; i < columns.Count; i++)
                if (pt.X - offset.X >= extents[i].Key && pt.X - offset.X < extents[i].Key + extents[i].Value)
                    info.Column = columns[i];
            int buttonLeft = TextLeft(info.Node) - Indent - 2;
            info.OnButton = OptionsView.ShowButtons && info.Node.HasChildren && pt.X - offset.X >= buttonLeft && pt.X - offset.X < buttonLeft + Indent;
            return info;
        }

        // --- Drawing ---

        internal static string FormatValue(object value, FormatInfo format)
        {
            if (value == null || value is DBNull) return string.Empty;
            var formattable = value as IFormattable;
            if (formattable != null && format != null && !string.IsNullOrEmpty(format.FormatString))
                return format.FormatString.Contains("{") ? string.Format(format.FormatString, value) : formattable.ToString(format.FormatString, null);
            return value.ToString();
        }

        /// <summary>Draws a cell value: a colour as a swatch, a bool as a check box, anything else as text.</summary>
        internal static void DrawCell(Graphics g, Rectangle cell, object value, string text, AppearanceObject appearance, Font font, Color foreColor)
        {
            if (appearance.Options.UseBackColor && !appearance.BackColor.IsEmpty)
                using (var brush = new SolidBrush(appearance.BackColor)) g.FillRectangle(brush, cell);
            if (value is Color)
            {
                var swatch = Rectangle.Inflate(cell, -3, -3);
                using (var brush = new SolidBrush((Color)value)) g.FillRectangle(brush, swatch);
                g.DrawRectangle(Pens.Gray, swatch);
                return;
            }
            if (value is bool)
            {
                ControlPaint.DrawCheckBox(g, new Rectangle(cell.X + (cell.Width - 13) / 2, cell.Y + (cell.Height - 13) / 2, 13, 13), (bool)value ? ButtonState.Checked | ButtonState.Flat : ButtonState.Flat);
                return;
            }
            var flags = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix;
            var align = appearance.TextOptions.HAlignment;
            if (align == HorzAlignment.Far || (align == HorzAlignment.Default && (value is decimal || value is double || value is int))) flags |= TextFormatFlags.Right;
            else if (align == HorzAlignment.Center) flags |= TextFormatFlags.HorizontalCenter;
            TextRenderer.DrawText(g, text, appearance.Font ?? font, Rectangle.Inflate(cell, -2, 0), appearance.Options.UseForeColor && !appearance.ForeColor.IsEmpty ? appearance.ForeColor : foreColor, flags);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_updateCount > 0) return;
            var g = e.Graphics;
            var offset = AutoScrollPosition;
            var columns = VisibleColumns();
            var extents = ColumnExtents(columns);
            var rows = VisibleNodes();
            int width = Math.Max(ClientSize.Width, AutoScrollMinSize.Width);
            for (int r = 0; r < rows.Count; r++)
            {
                int y = HeaderHeight + offset.Y + r * RowHeight;
                if (y + RowHeight < HeaderHeight || y > ClientSize.Height) continue;
                var node = rows[r];
                bool selected = Selection.Contains(node);
                if (selected)
                    g.FillRectangle(Focused ? SystemBrushes.Highlight : SystemBrushes.ControlLight, offset.X, y, width, RowHeight);
                else if (OptionsView.EnableAppearanceOddRow && r % 2 == 1)
                    g.FillRectangle(Brushes.WhiteSmoke, offset.X, y, width, RowHeight);
                Color fore = selected && Focused ? SystemColors.HighlightText : ForeColor;
                for (int c = 0; c < columns.Count; c++)
                {
                    var column = columns[c];
                    var cell = new Rectangle(offset.X + extents[c].Key, y, extents[c].Value, RowHeight);
                    if (c == 0)
                    {
                        int left = TextLeft(node);
                        if (OptionsView.ShowButtons && node.HasChildren)
                        {
                            var box = new Rectangle(cell.X + left - Indent + 2, y + 4, 9, 9);
                            g.FillRectangle(SystemBrushes.Window, box);
                            g.DrawRectangle(Pens.Gray, box);
                            g.DrawLine(Pens.Black, box.X + 2, box.Y + 4, box.Right - 2, box.Y + 4);
                            if (!node.Expanded) g.DrawLine(Pens.Black, box.X + 4, box.Y + 2, box.X + 4, box.Bottom - 2);
                        }
                        cell = new Rectangle(cell.X + left, y, Math.Max(0, cell.Width - left), RowHeight);
                    }
                    object value = node.GetValue(column);
                    var appearance = new AppearanceObject();
                    if (column.AppearanceCell.Options.UseBackColor) appearance.BackColor = column.AppearanceCell.BackColor;
                    if (column.AppearanceCell.Options.UseForeColor) appearance.ForeColor = column.AppearanceCell.ForeColor;
                    appearance.TextOptions.HAlignment = column.AppearanceCell.TextOptions.HAlignment;
                    var args = new CustomDrawNodeCellEventArgs(g, cell, node, column, appearance, FormatValue(value, column.Format));
                    if (CustomDrawNodeCell != null) CustomDrawNodeCell(this, args);
                    if (!args.Handled)
                        DrawCell(g, cell, value, args.CellText, appearance, Font, fore);
                    if (OptionsView.ShowVertLines) g.DrawLine(Pens.LightGray, cell.Right - 1, y, cell.Right - 1, y + RowHeight - 1);
                }
                if (OptionsView.ShowHorzLines) g.DrawLine(Pens.LightGray, offset.X, y + RowHeight - 1, offset.X + width, y + RowHeight - 1);
            }
            if (HeaderHeight > 0)
            {
                g.FillRectangle(SystemBrushes.Control, 0, 0, ClientSize.Width, HeaderHeight);
                for (int c = 0; c < columns.Count; c++)
                {
                    var cell = new Rectangle(offset.X + extents[c].Key, 0, extents[c].Value, HeaderHeight);
                    ControlPaint.DrawBorder3D(g, cell, Border3DStyle.Etched);
                    TextRenderer.DrawText(g, columns[c].Caption ?? columns[c].FieldName ?? columns[c].Name, Font, Rectangle.Inflate(cell, -3, 0), SystemColors.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                }
            }
        }

        protected override void OnScroll(ScrollEventArgs se)
        {
            CloseEditor();
            base.OnScroll(se);
            Invalidate();
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            CloseEditor();
            base.OnMouseWheel(e);
            Invalidate();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            Invalidate();
        }

        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); Invalidate(); }
        protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); Invalidate(); }

        // --- Mouse and keys: focus, expand, editors, drag and popup menu ---

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            base.OnMouseDown(e);
            var hit = CalcHitInfo(e.Location);
            _dragNode = null;
            if (hit.Node == null)
                return;
            if (hit.OnButton && e.Button == MouseButtons.Left)
            {
                hit.Node.Expanded = !hit.Node.Expanded;
                UpdateScroll();
                return;
            }
            bool wasFocused = hit.Node == _focusedNode;
            SetFocused(hit.Node, true);
            if (e.Button == MouseButtons.Right)
            {
                var args = new PopupMenuShowingEventArgs(new TreeListNodeMenu(hit.Node), e.Location);
                if (PopupMenuShowing != null) PopupMenuShowing(this, args);
                if (args.Allow) args.Menu.Show(this, e.Location);
                return;
            }
            if (e.Button != MouseButtons.Left)
                return;
            _dragNode = hit.Node;
            _dragStart = e.Location;
            if (hit.Column != null && hit.Column.ColumnEdit != null && OptionsBehavior.Editable && hit.Column.OptionsColumn.AllowEdit && !hit.Column.OptionsColumn.ReadOnly
                && (wasFocused || OptionsBehavior.ImmediateEditor || hit.Column.ColumnEdit is RepositoryItemCheckEdit))
            {
                _dragNode = null;
                var node = hit.Node;
                var column = hit.Column;
                var columns = VisibleColumns();
                var extent = ColumnExtents(columns)[columns.IndexOf(column)];
                int left = columns.IndexOf(column) == 0 ? TextLeft(node) : 0;
                var cell = new Rectangle(AutoScrollPosition.X + extent.Key + left, hit.Bounds.Y, extent.Value - left, RowHeight);
                InplaceEditor.Open(this, column.ColumnEdit, cell, node.GetValue(column), value => node.SetValue(column, value));
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_dragNode == null || e.Button != MouseButtons.Left || !OptionsBehavior.DragNodes)
                return;
            if (Math.Abs(e.X - _dragStart.X) < SystemInformation.DragSize.Width && Math.Abs(e.Y - _dragStart.Y) < SystemInformation.DragSize.Height)
                return;
            var node = _dragNode;
            _dragNode = null;
            if (DoDragDrop(new DataObject(typeof(TreeListNode).FullName, node), DragDropEffects.Move | DragDropEffects.Copy) == DragDropEffects.None && DragCancelNode != null)
                DragCancelNode(this, EventArgs.Empty);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            _dragNode = null;
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            if (OptionsBehavior.AllowExpandOnDblClick && _focusedNode != null && _focusedNode.HasChildren)
            {
                _focusedNode.Expanded = !_focusedNode.Expanded;
                UpdateScroll();
            }
        }

        protected override bool IsInputKey(Keys keyData)
        {
            return keyData == Keys.Up || keyData == Keys.Down || keyData == Keys.Left || keyData == Keys.Right || base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            var rows = VisibleNodes();
            int index = rows.IndexOf(_focusedNode);
            if (e.KeyCode == Keys.Down && index + 1 < rows.Count) SetFocused(rows[index + 1], true);
            else if (e.KeyCode == Keys.Up && index > 0) SetFocused(rows[index - 1], true);
            else if ((e.KeyCode == Keys.Right || e.KeyCode == Keys.Left) && _focusedNode != null)
            {
                _focusedNode.Expanded = e.KeyCode == Keys.Right;
                UpdateScroll();
            }
        }

        /// <summary>A node dragged within the tree offers a move onto another node, unless a DragOver handler decides otherwise.</summary>
        protected override void OnDragOver(DragEventArgs drgevent)
        {
            var node = drgevent.Data.GetData(typeof(TreeListNode)) as TreeListNode;
            if (node != null && node.TreeList == this)
            {
                var target = CalcHitInfo(PointToClient(new Point(drgevent.X, drgevent.Y))).Node;
                drgevent.Effect = target != null && target != node ? DragDropEffects.Move : DragDropEffects.None;
            }
            base.OnDragOver(drgevent);
        }

        /// <summary>
        /// After the DragDrop handlers, a node still dropped with an effect is moved: as a child of
        /// the target with AutoChangeParent, else beside it, at the target's place.
        /// </summary>
        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop(drgevent);
            var node = drgevent.Data.GetData(typeof(TreeListNode)) as TreeListNode;
            if (node == null || node.TreeList != this || drgevent.Effect == DragDropEffects.None)
                return;
            var target = CalcHitInfo(PointToClient(new Point(drgevent.X, drgevent.Y))).Node;
            for (var parent = target; parent != null; parent = parent.ParentNode)
                if (parent == node) return;
            node.Owner.Remove(node);
            if (OptionsBehavior.AutoChangeParent && target.ParentNode != node.ParentNode)
                target.Nodes.Insert(int.MaxValue, node);
            else
                target.Owner.Insert(target.Owner.IndexOf(target), node);
            SetFocused(node, true);
            if (AfterDragNode != null) AfterDragNode(this, new NodeEventArgs(node));
        }

        private void CloseEditor()
        {
            InplaceEditor.Close(this);
        }
    }

    /// <summary>
    /// The in-place editors of tree lists and grids: the editor of a repository item, made a child
    /// of the list over the cell, raising the item's events with itself as the sender.
    /// </summary>
    internal static class InplaceEditor
    {
        internal static void Close(Control host)
        {
            foreach (Control child in new ArrayList(host.Controls))
                if (child.Tag is Action<object>)
                {
                    host.Controls.Remove(child);
                    child.Dispose();
                }
        }

        internal static void Open(Control host, RepositoryItem item, Rectangle cell, object value, Action<object> commit)
        {
            Close(host);
            var check = item as RepositoryItemCheckEdit;
            var color = item as RepositoryItemColorEdit;
            var combo = item as RepositoryItemComboBox;
            var text = item as RepositoryItemTextEdit;
            if (check != null)
            {
                var editor = DevExpress.XtraEditors.CheckEdit.ForItem(check);
                editor.Visible = false;
                editor.Tag = commit;
                host.Controls.Add(editor);
                editor.EditValue = value is bool && (bool)value;
                if (editor.Toggle()) commit(editor.EditValue);
                Close(host);
            }
            else if (color != null)
            {
                var editor = DevExpress.XtraEditors.ColorEdit.ForItem(color);
                editor.Visible = false;
                editor.Tag = commit;
                host.Controls.Add(editor);
                if (value is Color) editor.EditValue = value;
                editor.ColorChanged += (s, e) => commit(editor.EditValue);
                editor.ShowPopup();
                Close(host);
            }
            else if (combo != null)
            {
                var editor = DevExpress.XtraEditors.ComboBoxEdit.ForItem(combo);
                editor.Bounds = cell;
                editor.Tag = commit;
                host.Controls.Add(editor);
                editor.BringToFront();
                editor.Focus();
                editor.EditValue = value;
                editor.SelectionChangeCommitted += (s, e) => commit(editor.EditValue);
                editor.DropDownClosed += (s, e) => host.BeginInvoke((MethodInvoker)delegate { Close(host); });
                editor.DroppedDown = true;
            }
            else if (text != null)
            {
                var editor = DevExpress.XtraEditors.TextEdit.ForItem(text);
                editor.Bounds = cell;
                editor.Tag = commit;
                editor.EditValue = value;
                host.Controls.Add(editor);
                editor.BringToFront();
                editor.Focus();
                editor.SelectAll();
                bool done = false;
                editor.KeyDown += (s, e) =>
                {
                    if (e.KeyCode != Keys.Enter && e.KeyCode != Keys.Escape) return;
                    done = true;
                    if (e.KeyCode == Keys.Enter) commit(editor.EditValue);
                    host.BeginInvoke((MethodInvoker)delegate { Close(host); });
                };
                editor.Leave += (s, e) =>
                {
                    if (!done) commit(editor.EditValue);
                    done = true;
                    host.BeginInvoke((MethodInvoker)delegate { Close(host); });
                };
            }
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>The repository items of a grid or tree list.</summary>
    public class RepositoryItemCollection : System.Collections.ObjectModel.Collection<RepositoryItem>
    {
        public void AddRange(RepositoryItem[] items)
        {
            foreach (var item in items)
                Add(item);
        }
    }
}
