/*
 * Shows the GeoTreeNode hierarchy of the assigned BoDataSet in a TreeList, with a grid below it
 * that lists the geo units of the selected node and of all its descendants. Value columns come
 * from the first unit-data series and from expression-based range and thematic chart layers.
 * SetUnitDataSerie, ReloadData and RecalcTreeData all follow one order for them, and tree cells
 * hold sums over each subtree. Layer, series and tree events restart 200 ms one-shot timers, so a
 * burst of events leads to one rebuild. Dropping grid rows on a node assigns their unit groups to
 * it, and dropping a node one level up moves it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Midavik.Framework.Gui.GuiCtrl.Attributes;
using Midavik.Framework.Gui.GuiCtrl.Enums;
using Midavik.Framework.Gui.GuiCtrl.Interfaces;
using Midavik.Framework.BusinessObjects.Interfaces;
using Midavik.Framework.BusinessObjects.Access;
using System.Data;
using Midavik.Framework.BusinessObjects.Geo;
using System.Drawing;
using Midavik.Framework.LangTransRes;
using Midavik.Framework.BusinessObjects.Collections;
using PribeTia.Framework.DataManagerLib.Common;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using PribeTia.Framework.DataManagerLib.DataMediator;
using PribeTia.Framework.GisGraphicsLib.Gis;
using Midavik.Framework.Common.HelpLib;
using System.Drawing.Design;
using DevExpress.XtraTreeList;
using Midavik.Framework.BusinessObjects.Helpers;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.Repository;
using PribeTia.Framework.LayerDataLib;
using PribeTia.Framework.LayerDataLib.XsdImpl;

namespace Midavik.Plugins.TreeControl
{
    /// <summary>
    /// Control with the map layers
    /// </summary>
    [GuiTabUserControl(GuiPanelGroup.GroupLeft, 0)]
    public class TreeGuiControl : DevExpress.XtraEditors.XtraUserControl, IGuiControl, IBoDataSetConnector
    {
        /// <summary>
        /// Container that owns the timers and the context menu; Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// One-shot timer started after a successful drop. Its tick asks the manager to announce
        /// the tree change once the drag event has returned.
        /// </summary>
        private System.Windows.Forms.Timer _timerForDropEnd;
        /// <summary>
        /// Grid source. After ReloadData its columns are Name, Code, one column per value in the
        /// order used by activeLayerUnitToValues, and __TAG last, which holds the row's GeoUnit.
        /// AssignGeoTreeNodeToGridInternal relies on this layout to map table column i to value
        /// index i - 2.
        /// </summary>
        private DataTable _geoUnitsToShowDt;
        DevExpress.XtraEditors.PanelControl panelBtns;
        DevExpress.XtraEditors.PanelControl panelTreeAndGrid;
        DevExpress.XtraEditors.SimpleButton btnCollapseAll;
        DevExpress.XtraEditors.SimpleButton btnExpandAll;

        /// <summary>
        /// First series of kind DataToUnits found by SetUnitDataSerie, or null when there is none.
        /// </summary>
        private IDataSerie unitDataSerie = null;
        /// <summary>
        /// Per-unit values for the active layer, looked up by unit Guid and value index. It stays
        /// null until a BoDataSetManager is assigned.
        /// </summary>
        private IUnitToValuesCollection activeLayerUnitToValues = null;
        /// <summary>
        /// Set when a grid drag starts, so that further moves with the left button held do not
        /// start another drag. It is cleared only when the mouse moves without the left button.
        /// </summary>
        private bool isDraggingMode = false;
        private DevExpress.XtraTreeList.TreeList _treeList;
        private DevExpress.XtraGrid.GridControl _gridControl;
        private SplitContainer _treeGridSplit;
        private BoDataSetManager _boDataSetManager;
        /// <summary>
        /// Restarted by CallRecalcTree; its tick rebuilds the tree's value columns and node sums.
        /// </summary>
        System.Windows.Forms.Timer _timerForRecalcTree;
        /// <summary>
        /// Restarted by ReloadAll; its tick reloads the series and the grid columns, then queues a
        /// tree recalc.
        /// </summary>
        System.Windows.Forms.Timer _timerForReloadAll;
        /// <summary>
        /// Context menu shown over grid rows; it holds the copy item added in the constructor.
        /// </summary>
        ContextMenuStrip cmUnits;

        int counter = 0;
        
        /// <summary>
        /// Constructor of the tree control
        /// </summary>
        public TreeGuiControl()
        {
            // Initial table layout. ReloadData replaces this table and its columns once the series
            // and layers are known.
            _geoUnitsToShowDt = new DataTable("Units");
            _geoUnitsToShowDt.Columns.Add("Name").Caption = LangTransManager.GetLangTrans(LangTransIds.Hierarchy_UnitName);
            _geoUnitsToShowDt.Columns.Add("Code", typeof(string)).Caption = LangTransManager.GetLangTrans(LangTransIds.Hierarchy_Code);
            _geoUnitsToShowDt.Columns.Add("Data01", typeof(decimal));
            _geoUnitsToShowDt.Columns.Add("Data02", typeof(decimal));
            _geoUnitsToShowDt.Columns.Add("__TAG", typeof(GeoUnit));

            // The panels, buttons, timers and menu must exist before the code below adds to them.
            InitializeComponent();
            
            btnExpandAll.Text = LangTransManager.GetLangTrans(LangTransIds.Hierarchy_ExpandAll);
            btnCollapseAll.Text = LangTransManager.GetLangTrans(LangTransIds.Hierarchy_CollapseAll);
            // The tree goes in the top panel and the unit grid in the bottom panel of a horizontal
            // split, all inside panelTreeAndGrid.
            _treeGridSplit = new SplitContainer();
            _treeList = new TreeList();
            _gridControl = new DevExpress.XtraGrid.GridControl();

            this._treeList.Dock = System.Windows.Forms.DockStyle.Fill;
            this._treeList.Visible = true;

            this._treeGridSplit.Panel1.Controls.Add(this._treeList);
            this._gridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._gridControl.Visible = true;

            // The grid is read-only with whole-row multi-selection. Its selected rows feed both
            // the drag into the tree and the copy menu.
            DevExpress.XtraGrid.Views.Grid.GridView gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this._gridControl.MainView = gridView;
            gridView.OptionsSelection.MultiSelect = true;
            gridView.OptionsView.ColumnAutoWidth = false;
            gridView.OptionsSelection.MultiSelectMode = GridMultiSelectMode.RowSelect;
            gridView.OptionsView.EnableAppearanceEvenRow = true;
            gridView.OptionsView.EnableAppearanceOddRow = true;
            gridView.OptionsView.ShowGroupPanel = false;
            gridView.Name = "Units";
            // ReloadData clears the view's columns and rebuilds these four, so they only show
            // until the first reload.
            DevExpress.XtraGrid.Columns.GridColumn nameCol = gridView.Columns.Add();
            nameCol.Name = "Name";
            nameCol.Caption = LangTransManager.GetLangTrans(LangTransIds.Hierarchy_UnitName);
            nameCol.VisibleIndex = 1;
            nameCol.FieldName = "Name";
            DevExpress.XtraGrid.Columns.GridColumn codeCol = gridView.Columns.Add();
            codeCol.Name = "Code";
            codeCol.Caption = LangTransManager.GetLangTrans(LangTransIds.Hierarchy_Code);
            codeCol.FieldName = "Code";
            codeCol.VisibleIndex = 2;
            DevExpress.XtraGrid.Columns.GridColumn data01Col = gridView.Columns.Add();
            data01Col.Name = "Data01";
            data01Col.Caption = "Data 01";
            data01Col.FieldName = "Data01";
            data01Col.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            data01Col.VisibleIndex = 3;
            data01Col.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            data01Col.DisplayFormat.FormatString = "N2";
            DevExpress.XtraGrid.Columns.GridColumn data02Col = gridView.Columns.Add();
            data02Col.Name = "Data02";
            data02Col.Caption = "Data 02";
            data02Col.FieldName = "Data02";
            data02Col.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            data02Col.VisibleIndex = 4;
            data02Col.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            data02Col.DisplayFormat.FormatString = "N2";
            this._gridControl.DataSource = _geoUnitsToShowDt;
            // MouseMove starts drags, Click flashes a unit on the map, and PopupMenuShowing shows
            // the copy menu.
            gridView.MouseMove += new MouseEventHandler(gridView_MouseMove);
            gridView.Click += new EventHandler(GridView_Click);
            gridView.PopupMenuShowing += new PopupMenuShowingEventHandler(gv_PopupMenuShowing);
            this._gridControl.AllowDrop = false;
            gridView.OptionsBehavior.Editable = false;


            this._treeGridSplit.Panel2.Controls.Add(this._gridControl);
            this._treeGridSplit.Dock = System.Windows.Forms.DockStyle.Fill;
            this._treeGridSplit.Visible = true;

            this._treeGridSplit.Orientation = System.Windows.Forms.Orientation.Horizontal;

            this.panelTreeAndGrid.Controls.Add(this._treeGridSplit);


            // Tree columns are addressed by position. AppendNode fills them from an object array,
            // and RecalcTreeNode reads and writes values at index 2 + i, so the name column must
            // stay at index 0 and the colour column at index 1.
            TreeListColumn tlc;

            tlc = _treeList.Columns.Add();
            tlc.Name = "----";
            tlc.VisibleIndex = 1;
            tlc.Width = 140;
            // The editor handlers write name edits straight into the focused node's
            // GeoTreeNodeValue.
            var treeColumnItem = new RepositoryItemTextEdit();
            treeColumnItem.Name = "NodeName";
            treeColumnItem.EditValueChanged += RepItemTextEdit_EditValueChanged;
            treeColumnItem.Leave += RepItemTextEdit_Leave;
            tlc.ColumnEdit = treeColumnItem;
            tlc.Caption = LangTransManager.GetLangTrans(LangTransIds.Hierarchy_Name);
            tlc.OptionsColumn.AllowSort = false;

            tlc = _treeList.Columns.Add();
            tlc.Name = "NodeColor";           
            tlc.VisibleIndex = 2;
            tlc.OptionsColumn.AllowSort = false;
            tlc.OptionsColumn.FixedWidth = true;
            tlc.Width = 35;
            RepositoryItemColorEdit nodeColorItem = new RepositoryItemColorEdit();
            nodeColorItem.AutoHeight = false;
            nodeColorItem.Name = "NodeColor";
            tlc.ColumnEdit = nodeColorItem;
            tlc.Caption = LangTransManager.GetLangTrans(LangTransIds.Hierarchy_Color);
            nodeColorItem.ColorChanged += RepItemColorEdit_ColorChanged;

            // Placeholder value columns. ExecuteRecalcSync removes every column after index 1 and
            // adds the real ones.
            tlc = _treeList.Columns.Add();
            tlc.Name = "Data01";            
            tlc.VisibleIndex = 3;
            tlc.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            tlc.Width = 50;
            tlc.OptionsColumn.AllowSort = false;
            tlc.Format.FormatString = "N2";
            tlc.Caption = "Data 01";

            tlc = _treeList.Columns.Add();
            tlc.Name = "Data02";            
            tlc.VisibleIndex = 4;
            tlc.Width = 50;
            tlc.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            tlc.OptionsColumn.AllowSort = false;
            tlc.Format.FormatString = "N2";
            tlc.Caption = "Data 02";


            // DragEnter and DragOver decide which effect is allowed; DragDrop applies the change
            // to the business tree.
            this._treeList.DragEnter += new DragEventHandler(TreeList_DragEnter);
            this._treeList.DragCancelNode += new EventHandler(TreeList_DragCancelNode);
            this._treeList.DragDrop += new DragEventHandler(TreeList_DragDrop);
            this._treeList.DragLeave += new EventHandler(TreeList_DragLeave);
            this._treeList.DragOver += new DragEventHandler(TreeList_DragOver);
            this._treeList.MouseHover += new EventHandler(TreeList_MouseHover);
            this._treeList.SelectionChanged += new EventHandler(TreeList_SelectionChanged);

            // Instance_ApplicationStateChanged later turns node dragging on only in design mode.
            _treeList.OptionsBehavior.DragNodes = true;

            _treeList.OptionsBehavior.MoveOnEdit = true;
            _treeList.OptionsBehavior.EnterMovesNextColumn = false;

            // Several nodes can be selected, but TreeList_SelectionChanged passes only the first
            // one to the manager.
            _treeList.OptionsSelection.MultiSelect = true;
            _treeList.OptionsSelection.InvertSelection = true;
            _treeList.OptionsView.AutoWidth = false;
            _treeList.OptionsBehavior.ImmediateEditor = false;

            this._treeList.CustomDrawNodeCell += treeList_CustomDrawNodeCell;




            // Application-state changes toggle node dragging, while series reloads and layer
            // events reload the value columns.
            ApplicationState.Instance.ApplicationStateChanged += new EventHandler(Instance_ApplicationStateChanged);
            ApplicationState.Instance.SeriesReloaded += Instance_SeriesReloaded;

            DataManager.Instance.DataSeriesManager.DataSeriesCollectionModified += new EventHandler(DataSeriesCollectionModified);

            ((IAllLayerManager)AllLayersManager.Instance).LayersReloaded += new EventHandler(LayersReloaded);
            ((IAllLayerManager)AllLayersManager.Instance).LayerAdded+=new EventHandler(TreeGuiControl_LayerAdded);
            ((IAllLayerManager)AllLayersManager.Instance).LayerRemoved += new EventHandler(TreeGuiControl_LayerRemoved);
            ((IAllLayerManager)AllLayersManager.Instance).LayerPropertyChanged += new EventHandler(TreeGuiControl_LayerPropertyChanged);

            // The item's Tag carries the grid view, so tsmi_Click can copy from it without a
            // field.
            ToolStripMenuItem tsmi = new ToolStripMenuItem();
            tsmi.Text = LangTransManager.GetLangTrans(LangTransIds.ButtonCopy);
            tsmi.DisplayStyle = ToolStripItemDisplayStyle.Text;
            tsmi.Tag = gridView;
            tsmi.Click += new EventHandler(tsmi_Click);
            cmUnits.Items.Add(tsmi);
        }

        void treeList_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
        {
            // Right-aligns every cell except those in the name and colour columns, which are
            // recognised by the name of their repository editor.
            if (e.Column.ColumnEditName == "NodeName" || e.Column.ColumnEditName == "NodeColor")
                return;
            e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        }


        void Instance_SeriesReloaded(object sender, EventArgs e)
        {
            // SetUnitDataSerie must run first, because ReloadData and the recalc both read
            // unitDataSerie. The grid columns are rebuilt at once, while the tree recalc is
            // deferred through the timer.
            this.SetUnitDataSerie();
            this.ReloadData();
            this.CallRecalcTree();
        }

        void TreeGuiControl_LayerRemoved(object sender, EventArgs e)
        {
            // A removed layer can take expression value columns with it, so the same three steps
            // as a series reload follow.
            this.SetUnitDataSerie();
            this.ReloadData();
            this.CallRecalcTree();
        }

        void TreeGuiControl_LayerAdded(object sender, EventArgs e)
        {
            // An added layer can bring new expression value columns, so the same three steps
            // follow.
            this.SetUnitDataSerie();
            this.ReloadData();
            this.CallRecalcTree();
        }

        void TreeGuiControl_LayerPropertyChanged(object sender, EventArgs e)
        {
            // Only a property change on a range or thematic chart layer, found by case-insensitive
            // key match, triggers the debounced full reload. Other layer kinds and events without
            // LayerEventArgs are ignored.
            LayerEventArgs lea = e as LayerEventArgs;
            if (lea != null)
            {
                var layer = AllLayersManager.Instance.Layers.Where(x => x.LayerKey.Equals(lea.LayerKey, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
                if (layer != null)
                {
                    if (layer is RangeLayerType || layer is ThematicMapChartType)
                    {
                        ReloadAll();
                    }
                }
            }
        }


        void LayersReloaded(object sender, EventArgs e)
        {
            
        }

        void DataSeriesCollectionModified(object sender, EventArgs e)
        {
        }

        private void ReloadTree()
        {
            // Without a manager there is no tree data to sum. Control layout is suspended while
            // RecalcTreeData rewrites node values and is resumed even if it throws.
            if (_boDataSetManager != null)
            {
                try
                {
                    this.SuspendLayout();
                    RecalcTreeData();
                }
                finally
                {
                    this.ResumeLayout(true);
                }
            }
        }
       
        /// <summary>
        /// Picks the first DataToUnits series and builds the ordered list of value definitions
        /// passed to the viewer. Each series column name is flagged false, then each expression
        /// range layer definition and each expression thematic chart definition is flagged true. An
        /// entry's position in that list is the index later passed to GetValue, so ReloadData and
        /// RecalcTreeData enumerate series columns and layers in the same order.
        /// </summary>
        private void SetUnitDataSerie()
        {
            // Both fields are reset first, so they stay null when there is no matching series or
            // no manager.
            unitDataSerie = null;
            activeLayerUnitToValues = null;

            var expressionColumns = new List<KeyValuePair<string, bool>>();
            var expressionColumns2 = new List<string>();

            // Only the first unit-data series is used.
            foreach (IDataSerie ds in DataManager.Instance.DataSeriesManager.Series)
                if (ds.SerieKind == DataSerieKind.DataToUnits)
                {
                    unitDataSerie = ds;
                    break;
                }
            if (unitDataSerie != null)
                foreach (IDataColumn dc in unitDataSerie.DataColumns)
                {
                    expressionColumns.Add(new KeyValuePair<string, bool>(dc.ColumnName, false));
                    expressionColumns2.Add(dc.ColumnName);
                }


            // Non-expression range layers, and layers that are neither range nor thematic chart,
            // add nothing.
            foreach (AnalystLayerBase baseLayer in AllLayersManager.Instance.Layers)
            {
                RangeLayerType rangeLayerType = baseLayer as RangeLayerType;

                if (rangeLayerType != null)
                {
                    if (rangeLayerType.IsExpression)
                    {
                        expressionColumns.Add(new KeyValuePair<string, bool>(rangeLayerType.Definition, true));
                        expressionColumns2.Add(rangeLayerType.Caption);
                    }
                    continue;
                }

                ThematicMapChartType thematicMapChartType = baseLayer as ThematicMapChartType;
                if (thematicMapChartType != null)
                {
                    if (thematicMapChartType.DataDefinitions != null)
                    {
                        foreach (ThematicMapChartDataDefType ddt in thematicMapChartType.DataDefinitions)
                            if (ddt.IsExpression)
                            {
                                expressionColumns.Add(new KeyValuePair<string, bool>(ddt.Definition, true));
                                if (string.IsNullOrEmpty(ddt.Label))
                                    expressionColumns2.Add(ddt.Definition);
                                else
                                    expressionColumns2.Add(ddt.Label);
                            }
                    }
                    continue;
                }


            }

                       

            // The values are fetched for the manager's active layer; before AssignBoDataSetManager
            // this step is skipped.
            if (_boDataSetManager != null)
                activeLayerUnitToValues = (IUnitToValuesCollection)GisViewFactory.Instance.Viewer.GetUnitToValuesCollection(_boDataSetManager.BoData.ActiveLayerName, expressionColumns);
        }

        /// <summary>
        /// Builds a new table: Name, Code, the series columns with their declared types, a double
        /// column per expression definition (its label, or the definition when the label is empty),
        /// then __TAG. It then rebuilds the grid columns with the same names and rebinds. Example:
        /// a series with columns A and B plus one expression range layer X gives Name, Code, A, B,
        /// X, __TAG.
        /// </summary>
        private void ReloadData()
        {
            _geoUnitsToShowDt = new DataTable("Units");

            _geoUnitsToShowDt.Columns.Add("Name");
            _geoUnitsToShowDt.Columns.Add("Code", typeof(string));
            if (unitDataSerie != null)
                foreach (IDataColumn dc in unitDataSerie.DataColumns)
                {
                    // The column type comes from the series' type name string through
                    // Type.GetType.
                    _geoUnitsToShowDt.Columns.Add(dc.ColumnName, Type.GetType(dc.ColumnType));
                }

            foreach (AnalystLayerBase baseLayer in AllLayersManager.Instance.Layers)
            {
                RangeLayerType rangeLayerType = baseLayer as RangeLayerType;

                if (rangeLayerType != null)
                {
                    if (rangeLayerType.IsExpression)
                        _geoUnitsToShowDt.Columns.Add(rangeLayerType.Caption, typeof(double));
                    continue;
                }

                ThematicMapChartType thematicMapChartType = baseLayer as ThematicMapChartType;
                if (thematicMapChartType != null)
                {
                    if (thematicMapChartType.DataDefinitions != null)
                        foreach (ThematicMapChartDataDefType ddt in thematicMapChartType.DataDefinitions)
                            if (ddt.IsExpression)
                                if (string.IsNullOrEmpty(ddt.Label))
                                    _geoUnitsToShowDt.Columns.Add(ddt.Definition, typeof(double));
                                else
                                    _geoUnitsToShowDt.Columns.Add(ddt.Label, typeof(double));
                    continue;
                }
            }

            // __TAG must stay last, because AssignGeoTreeNodeToGridInternal fills every column
            // between Code and it from the value collection.
            _geoUnitsToShowDt.Columns.Add("__TAG", typeof(GeoUnit));



            DevExpress.XtraGrid.Views.Grid.GridView gridView = _gridControl.MainView as DevExpress.XtraGrid.Views.Grid.GridView;
            // Clearing also removes the constructor's columns, so only the columns added below are
            // shown.
            gridView.Columns.Clear();
            DevExpress.XtraGrid.Columns.GridColumn nameCol = gridView.Columns.Add();
            nameCol.Name = "Name";
            nameCol.Caption = LangTransManager.GetLangTrans(LangTransIds.Hierarchy_UnitName);
            nameCol.VisibleIndex = 1;
            nameCol.FieldName = "Name";
            DevExpress.XtraGrid.Columns.GridColumn codeCol = gridView.Columns.Add();
            codeCol.Name = "Code";
            codeCol.Caption = LangTransManager.GetLangTrans(LangTransIds.Hierarchy_Code);
            codeCol.FieldName = "Code";
            codeCol.VisibleIndex = 2;

            if (unitDataSerie != null)
            {
                foreach (IDataColumn dc in unitDataSerie.DataColumns)
                {
                    // Stops at TreeListMaxColumnsCount value columns beside Name and Code. Table
                    // columns beyond that stay in the table but get no grid column.
                    if (gridView.Columns.Count >= (TreeListMaxColumnsCount + 2))
                        break;

                    var col = gridView.Columns.Add();
                    col.Name = dc.ColumnName;
                    col.Caption = dc.ColumnName;
                    col.FieldName = dc.ColumnName;
                    col.VisibleIndex = gridView.Columns.Count;
                    col.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
                    // Int32 columns show no decimals and Double columns show two. Any other type
                    // gets a hidden column, which still keeps its place in the order.
                    switch (dc.ColumnType)
                    {
                        case "System.Int32":
                            col.DisplayFormat.FormatString = "N0";
                            break;
                        case "System.Double":
                            col.DisplayFormat.FormatString = "N2";
                            break;
                        default:
                            col.Visible = false;
                            break;
                    }
                }
            }

            // Expression layers follow the series columns and are subject to the same cap.
            foreach (AnalystLayerBase baseLayer in AllLayersManager.Instance.Layers)
            {
                if (gridView.Columns.Count >= (TreeListMaxColumnsCount + 2))
                    break;

                RangeLayerType rangeLayerType = baseLayer as RangeLayerType;

                if (rangeLayerType != null)
                {
                    if (rangeLayerType.IsExpression)
                    {
                        DevExpress.XtraGrid.Columns.GridColumn col = gridView.Columns.Add();
                        col.Name = rangeLayerType.Caption;
                        col.Caption = rangeLayerType.Caption;
                        col.FieldName = rangeLayerType.Caption;
                        col.VisibleIndex = gridView.Columns.Count;
                        col.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
                        col.DisplayFormat.FormatString = "N2";
                    }
                    continue;
                }

                ThematicMapChartType thematicMapChartType = baseLayer as ThematicMapChartType;
                if (thematicMapChartType != null)
                {
                    if (thematicMapChartType.DataDefinitions != null)
                    {
                        foreach (ThematicMapChartDataDefType ddt in thematicMapChartType.DataDefinitions)
                            if (ddt.IsExpression)
                            {
                                DevExpress.XtraGrid.Columns.GridColumn col = gridView.Columns.Add();
                                col.VisibleIndex = gridView.Columns.Count;
                                col.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
                                col.DisplayFormat.FormatString = "N2";

                                if (string.IsNullOrEmpty(ddt.Label))
                                {
                                    col.Name = ddt.Definition;
                                    col.Caption = ddt.Definition;
                                    col.FieldName = ddt.Definition;
                                }
                                else
                                {
                                    col.Name = ddt.Label;
                                    col.Caption = ddt.Label;
                                    col.FieldName = ddt.Label;
                                }
                            }
                    }
                    continue;
                }


            }

            // Rebinding is needed because the table instance was replaced above.
            this._gridControl.DataSource = _geoUnitsToShowDt;
        }

        private void Instance_ApplicationStateChanged(object sender, EventArgs e)
        {
            // Nodes can be dragged only while the map is in design mode.
            this._treeList.OptionsBehavior.DragNodes = ApplicationState.Instance.MapEditionMode == MapEditionMode.DesignMode;
        }

        void GridView_Click(object sender, EventArgs e)
        {
            // A click on a row flashes that row's unit on the map. This happens only when exactly
            // one row is selected and a manager is assigned.
            var gridView = sender as DevExpress.XtraGrid.Views.Grid.GridView;
            if (gridView == null)
                return;

            // The location for the hit test is taken from DXMouseEventArgs; other argument types
            // end the handler.
            var deArgs = e as DevExpress.Utils.DXMouseEventArgs;
            if (deArgs == null)
                return;

            var hitInfo = gridView.CalcHitInfo(deArgs.Location);
            if (!hitInfo.InRow)
                return;

            int[] selRows = gridView.GetSelectedRows();
            if (selRows == null || selRows.Length != 1)
                return;

            var drv = gridView.GetRow(hitInfo.RowHandle) as DataRowView;
            if (drv == null)
                return;

            var dr = drv.Row;

            GeoUnit unit = dr["__TAG"] as GeoUnit;


            if (_boDataSetManager == null)
                return;

            _boDataSetManager.PerformFlashLayerUnit(string.Empty, unit.UniqueId);
        }

        /// <summary>
        /// Starts a drag of the parent unit groups of the selected rows while the left button is
        /// held over a row. isDraggingMode allows one drag per press: it is set before DoDragDrop
        /// and cleared only by a move without the left button.
        /// </summary>
        void gridView_MouseMove(object sender, MouseEventArgs e)
        {
            var deArgs = e as DevExpress.Utils.DXMouseEventArgs;
            if (deArgs == null)
                return;

            if (e.Button != System.Windows.Forms.MouseButtons.Left)
            {
                isDraggingMode = false;
                return;
            }

            var gridView = sender as DevExpress.XtraGrid.Views.Grid.GridView;

            if (gridView == null)
            {
                isDraggingMode = false;
                return;
            }

            var hitInfo = gridView.CalcHitInfo(deArgs.Location);
            if (!hitInfo.InRow)
                return;

            if (isDraggingMode)
                return;

            if (gridView.SelectedRowsCount == 0)
            {
                isDraggingMode = false;
                return;
            }

            isDraggingMode = true;

            List<GeoUnitGroup> lstUnitGroup = new List<GeoUnitGroup>();

            // Each selected unit adds its parent group, so two selected units of the same group
            // put that group in the list twice.
            for (int i = 0; i < gridView.RowCount; i++)
            {
                if (gridView.IsRowSelected(i))
                {
                    var dr = gridView.GetDataRow(i);
                    var unit = dr["__TAG"] as GeoUnit;
                    if (unit != null)
                    {
                        GeoUnitGroup ug = unit.Parent as GeoUnitGroup;
                        if (ug != null)
                            lstUnitGroup.Add(ug);
                    }
                }
            }


            // TreeList_DragOver and TreeList_DragDrop look for the format name "GeoUnitGroupList"
            // to tell unit drags from node drags.
            DataObject data = new DataObject("GeoUnitGroupList", lstUnitGroup);
            // DoDragDrop runs the drag loop and returns when the drop ends or is cancelled.
            this.DoDragDrop(data, DragDropEffects.Move);
        }

        void gv_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            // Shows the copy menu only over a row and only when at least one row is selected.
            var gridView = sender as DevExpress.XtraGrid.Views.Grid.GridView;
            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hitInfo = gridView.CalcHitInfo(e.Point);

            if (gridView.SelectedRowsCount == 0)
                return;

            if (hitInfo.InRow)
            {
                cmUnits.Show(gridView.GridControl, e.Point);
            }
        }

        void tsmi_Click(object sender, EventArgs e)
        {
            // Copies the selected rows of the grid view stored in the item's Tag.
            ToolStripMenuItem tsmi = sender as ToolStripMenuItem;
            if (tsmi != null && tsmi.Tag != null)
            {
                DevExpress.XtraGrid.Views.Grid.GridView gv = tsmi.Tag as DevExpress.XtraGrid.Views.Grid.GridView;
                if (gv != null)
                    gv.CopyToClipboard();
            }
        }

        private void _gridControl_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Move;
        }

        private void TableGrid_DragObjectStart(object sender, DevExpress.XtraGrid.Views.Base.DragObjectStartEventArgs e)
        {
            e.Allow = true;
        }


        private void RepItemTextEdit_Leave(object sender, EventArgs e)
        {
            // When the name editor loses focus, the focused node is handed to the manager again.
            // Assigning null first makes the second assignment a change of value, even when that
            // node was already selected.
            var gtn = _treeList.FocusedNode.Tag as GeoTreeNode;

            _boDataSetManager.SelectedGeoTreeNode = null;
            _boDataSetManager.SelectedGeoTreeNode = gtn;
            
        }


        private void RepItemTextEdit_EditValueChanged(object sender, EventArgs e)
        {
            // Every change in the name editor is written into the focused node's value and marks
            // the data set modified. The node is then re-selected through the manager, as in
            // RepItemTextEdit_Leave.
            var txtEditor = sender as DevExpress.XtraEditors.TextEdit;
            if (txtEditor == null)
                return;

            var gtn = _treeList.FocusedNode.Tag as GeoTreeNode;

            var gtnValue = gtn.Value;
            gtnValue.NodeName = (string)txtEditor.EditValue;
            _boDataSetManager.BoData.IsModified = true;

            _boDataSetManager.SelectedGeoTreeNode = null;
            _boDataSetManager.SelectedGeoTreeNode = gtn;
        }

        private void RepItemColorEdit_ColorChanged(object sender, EventArgs e)
        {
            // Works like the name editor, but for colour; EditValue is cast to Color.
            var txtEditor = sender as DevExpress.XtraEditors.ColorEdit;
            if (txtEditor == null)
                return;

            var gtn = _treeList.FocusedNode.Tag as GeoTreeNode;

            var gtnValue = gtn.Value;

            gtnValue.NodeColor = (Color)txtEditor.EditValue;
            _boDataSetManager.BoData.IsModified = true;

            _boDataSetManager.SelectedGeoTreeNode = null;
            _boDataSetManager.SelectedGeoTreeNode = gtn;
        }

        private void TreeList_SelectionChanged(object sender, EventArgs e)
        {
            // Clears the map's selection layer, then passes the first selected node's GeoTreeNode
            // to the manager, or null when nothing is selected.
            if (_boDataSetManager == null)
                return;

            var tl = sender as TreeList;
            if (tl == null)
                return;

            AllLayersManager.Instance.ClearSelectionLayer();

            if (tl.Selection.Count == 0)
            {
                _boDataSetManager.SelectedGeoTreeNode = null;
                return;
            }

            _boDataSetManager.SelectedGeoTreeNode = tl.Selection[0].Tag as GeoTreeNode;
        }

        private void TreeList_MouseHover(object sender, EventArgs e)
        {
        }

        private void TreeList_DragOver(object sender, DragEventArgs e)
        {
            // Sets the allowed effect while dragging. Unit-group drags may land on any node whose
            // Tag is a GeoTreeNode not of type LEGEND_CATEGORY. Node drags are allowed only over
            // the middle third of a row and only onto a node one level above the dragged node, so
            // the moved node keeps its depth. Exceptions are swallowed and leave the effect
            // unchanged.
            try
            {
                // The hit test uses the current cursor position converted to tree client
                // coordinates.
                TreeListHitInfo aa = this._treeList.CalcHitInfo(this._treeList.PointToClient(Control.MousePosition));

                List<GeoUnitGroup> _lstUnitGroup = e.Data.GetData("GeoUnitGroupList") as List<GeoUnitGroup>;
                TreeListNode _treeNode = e.Data.GetData(typeof(TreeListNode)) as TreeListNode;

                if (_lstUnitGroup == null)
                {
                    // Middle-third check with integer division. Example: a row with Top 100 and
                    // height 18 gives 18 / 3 = 6, so Y must satisfy 6 < Y - 100 and 6 < 118 - Y,
                    // which means Y from 107 to 111.
                    if (!(aa.Bounds.Height / 3 < aa.MousePoint.Y - aa.Bounds.Top &&
                        aa.Bounds.Height / 3 < aa.Bounds.Bottom - aa.MousePoint.Y))
                    {
                        e.Effect = DragDropEffects.None;
                        return;
                    }
                }


                // When the pointer is over no node, the effect is left as it was.
                TreeListNode overNode = aa.Node;

                if (overNode != null)
                {
                    if (_lstUnitGroup != null)
                    {
                        GeoTreeNode gtnParentNode = overNode.Tag as GeoTreeNode;

                        if (gtnParentNode == null || gtnParentNode.Value.NodeType == TreeNodeType.LEGEND_CATEGORY)
                            e.Effect = DragDropEffects.None;
                        else
                            e.Effect = DragDropEffects.Move;
                    }
                    else
                    {
                        if (_treeNode != null)
                        {
                            GeoTreeNode gtn = _treeNode.Tag as GeoTreeNode;
                            GeoTreeNodeValue gtnv = gtn.Value;
                            int gtnLevel = gtn.Level;

                            // The target must sit at the dragged node's parent level. For example,
                            // a level-2 node can go under any level-1 node.
                            if (overNode.Level + 1 == _treeNode.Level)
                                e.Effect = DragDropEffects.Move;
                            else
                                e.Effect = DragDropEffects.None;
                            return;
                        }

                        e.Effect = DragDropEffects.None;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void TreeList_DragLeave(object sender, EventArgs e)
        {
        }

        private void TreeList_DragDrop(object sender, DragEventArgs e)
        {
            // Applies the drop using the same checks as TreeList_DragOver. Unit groups are
            // assigned to the target node's value, and a dragged node is appended as a child of
            // the target's GeoTreeNode. The control's own nodes are not changed here. Both paths
            // mark the data set modified and start _timerForDropEnd. Any exception sets the effect
            // to None.
            try
            {
                TreeListHitInfo aa = this._treeList.CalcHitInfo(this._treeList.PointToClient(Control.MousePosition));

                List<GeoUnitGroup> _lstUnitGroup = e.Data.GetData("GeoUnitGroupList") as List<GeoUnitGroup>;
                TreeListNode _treeNode = e.Data.GetData(typeof(TreeListNode)) as TreeListNode;

                if (_lstUnitGroup == null)
                {
                    if (!(aa.Bounds.Height / 3 < aa.MousePoint.Y - aa.Bounds.Top &&
                      aa.Bounds.Height / 3 < aa.Bounds.Bottom - aa.MousePoint.Y))
                    {
                        e.Effect = DragDropEffects.None;
                        return;
                    }
                }


                TreeListNode overNode = aa.Node;

                if (overNode != null)
                {
                    if (_lstUnitGroup != null)
                    {
                        e.Effect = DragDropEffects.Move;

                        GeoTreeNode gtnParentNode = overNode.Tag as GeoTreeNode;

                        if (gtnParentNode == null || gtnParentNode.Value.NodeType == TreeNodeType.LEGEND_CATEGORY)
                        {
                            e.Effect = DragDropEffects.None;
                            return;
                        }
                        // AssignGeoUnitGroups receives the whole list, duplicates included.
                        gtnParentNode.Value.AssignGeoUnitGroups(_lstUnitGroup);
                        _boDataSetManager.BoData.IsModified = true;

                        // With an empty list the groups are still assigned, but no re-selection or
                        // notification follows.
                        if (_lstUnitGroup.Count > 0)
                        {
                            // Re-applies the current selection through null after the assignment.
                            var selNode = this._boDataSetManager.SelectedGeoTreeNode;
                            if (selNode != null)
                            {
                                this._boDataSetManager.SelectedGeoTreeNode = null;
                                this._boDataSetManager.SelectedGeoTreeNode = selNode;
                            }
                            // The notification runs from the timer tick, after this drag event has
                            // returned.
                            _timerForDropEnd.Enabled = true;
                        }
                    }
                    else
                    {
                        if (_treeNode != null)
                        {
                            GeoTreeNode gtn = _treeNode.Tag as GeoTreeNode;
                            GeoTreeNodeValue gtnv = gtn.Value;
                            int gtnLevel = gtn.Level;

                            if (overNode.Level + 1 == _treeNode.Level)
                            {
                                e.Effect = DragDropEffects.Move;
                                var overGtn = overNode.Tag as GeoTreeNode;
                                if (overGtn != null)
                                {
                                    overGtn.AppendChild(gtn);
                                    _boDataSetManager.BoData.IsModified = true;
                                    _timerForDropEnd.Enabled = true;
                                }
                            }
                            else
                                e.Effect = DragDropEffects.None;
                        }
                        else
                            e.Effect = DragDropEffects.None;
                    }
                }
                else
                    e.Effect = DragDropEffects.None;
            }
            catch (Exception)
            {
                e.Effect = DragDropEffects.None;
            }


        }

        private void TreeList_DragCancelNode(object sender, EventArgs e)
        {

        }

        private void TreeList_DragEnter(object sender, DragEventArgs e)
        {
            // Allows Move by default, and sets None when the dragged node's GeoTreeNode is at
            // Level 1. A unit-group drag carries no TreeListNode, so dereferencing it throws; the
            // exception is swallowed and Move stays.
            try
            {
                System.Drawing.Point localCoord = new System.Drawing.Point(e.X, e.Y);
                TreeListHitInfo aa = this._treeList.CalcHitInfo(localCoord);

                e.Effect = DragDropEffects.Move;

                TreeListNode _treeNode = e.Data.GetData(typeof(TreeListNode)) as TreeListNode;
                GeoTreeNode gtn = _treeNode.Tag as GeoTreeNode;
                GeoTreeNodeValue gtnv = gtn.Value;
                int gtnLevel = gtn.Level;

                if (gtnLevel == 1) // Can't move the ROOT
                    e.Effect = DragDropEffects.None;
            }
            catch (Exception)
            {

            }


        }

        // --- IGuiControl interface realisation ---
        void IGuiControl.Activate()
        {
            // Switches the left tab mode to the hierarchy only when another mode is active. It
            // then refreshes all map layers if the map is in design mode.
            if (ApplicationState.Instance.LeftActiveTabMode != LeftActiveTabMode.Hierarchy)
            {
                ApplicationState.Instance.LeftActiveTabMode = LeftActiveTabMode.Hierarchy;
                if (ApplicationState.Instance.MapEditionMode == MapEditionMode.DesignMode)
                    GisViewFactory.Instance.Viewer.RefreshAllLayers();
            }
        }

        void IGuiControl.Deactivate()
        {
        }

        string IGuiControl.Title
        {
            // The tab title is translated through LangTransManager.
            get { return LangTransManager.GetLangTrans(LangTransIds.LeftTabs_Hierarchy); }
        }

        // --- IBoDataSetConnector interface realisation ---
        void IBoDataSetConnector.AssignBoDataSetManager(BoDataSetManager boDataSetManager)
        {
            _boDataSetManager = boDataSetManager;
            // The tree is built from the data set before the event subscriptions below are made.
            this.InitializeTree(_boDataSetManager.BoData);

            _boDataSetManager.GeoTreeInitialized += new EventHandler(BoDataSetManager_GeoTreeInitialized);
            _boDataSetManager.GeoTreeNodeSelected += new EventHandler(BoDataSetManager_GeoTreeNodeSelected);
            _boDataSetManager.TreeNodeCollectionChanged += new EventHandler(BoDataSetManager_TreeNodeCollectionChanged);
            _boDataSetManager.TreeNodeCollectionChanged2 += new EventHandler(BoDataSetManager_TreeNodeCollectionChanged2);
        }

        private void BoDataSetManager_TreeNodeCollectionChanged(object sender, EventArgs e)
        {
            // A full tree change clears the grid, recalculates node sums at once instead of
            // through the timer, then refills the grid from the manager's selected node. The
            // manager is taken from sender; this local hides the field.
            var _boDataSetManager = sender as BoDataSetManager;
            if (_boDataSetManager == null)
                return;

            _geoUnitsToShowDt.Rows.Clear();
            _geoUnitsToShowDt.AcceptChanges();

            try
            {
                this.SuspendLayout();
                this._treeList.SuspendLayout();
                // BeginInit/EndInit and layout suspension bracket the recalc, and the finally
                // block resumes them even if RecalcTreeData throws.
                this._treeList.BeginInit();
                RecalcTreeData();
            }
            finally
            {
                this._treeList.ResumeLayout();
                this._treeList.EndInit();
                this.ResumeLayout(true);
            }
            AssignGeoTreeNodeToGrid(_boDataSetManager.SelectedGeoTreeNode);
        }

        private void RecalcTreeData()
        {

            // Counts the value definitions in the same order as SetUnitDataSerie, so every node
            // gets one sum slot per value index. It then recalculates each top-level node's
            // subtree. Updates and the wait cursor are restored in finally.
            Cursor _cursor = Cursor.Current;
            try
            {
                this._treeList.BeginInit();
                this._treeList.BeginUpdate();
                Cursor.Current = Cursors.WaitCursor;

                // Only the number of names is used.
                var columnsCount = new List<string>();
                if (unitDataSerie != null)
                    foreach (IDataColumn dc in unitDataSerie.DataColumns)
                    {
                        columnsCount.Add(dc.ColumnName);
                    }

                foreach (AnalystLayerBase baseLayer in AllLayersManager.Instance.Layers)
                {
                    RangeLayerType rangeLayerType = baseLayer as RangeLayerType;

                    if (rangeLayerType != null)
                    {
                        if (rangeLayerType.IsExpression)
                            columnsCount.Add(rangeLayerType.Caption);
                        continue;
                    }

                    ThematicMapChartType thematicMapChartType = baseLayer as ThematicMapChartType;
                    if (thematicMapChartType != null)
                    {
                        if (thematicMapChartType.DataDefinitions != null)
                            foreach (ThematicMapChartDataDefType ddt in thematicMapChartType.DataDefinitions)
                                if (ddt.IsExpression)
                                    if (string.IsNullOrEmpty(ddt.Label))
                                        columnsCount.Add(ddt.Definition);
                                    else
                                        columnsCount.Add(ddt.Label);
                        continue;
                    }
                }

                foreach (TreeListNode tln in this._treeList.Nodes)
                {
                    RecalcTreeNode(activeLayerUnitToValues, tln, columnsCount.Count);
                }
            }
            finally
            {
                this._treeList.EndUpdate();
                this._treeList.EndInit();
                Cursor.Current = _cursor;
            }
        }

        private void RecalcTreeNode(IUnitToValuesCollection u2vc, TreeListNode tln, Int32 captionsCount)
        {
            // Post-order sum for one node. Each child is recalculated first, so its stored columns
            // already hold its subtree totals, which are added here; the values of every unit in
            // the node's own groups are then added. Example: children holding [3, 5] and [1, 2]
            // plus one own unit with [4, 0] give [8, 7]. Only the first TreeListMaxColumnsCount
            // sums are stored, at column 2 + i.
            double[] values = new double[captionsCount];
            for (int i = 0; i < values.Length; i++)
                values[i] = 0;

            foreach (TreeListNode tln2 in tln.Nodes)
            {
                RecalcTreeNode(u2vc, tln2, captionsCount);
                // The cast to double works because the child's SetValue has just stored doubles in
                // these columns.
                for (int i = 0; i < values.Length && i < TreeListMaxColumnsCount; i++)
                    values[i] += (double)tln2.GetValue(2 + i);
            }

            {
                GeoTreeNode gtn = tln.Tag as GeoTreeNode;
                if (gtn != null)
                {
                    foreach (GeoUnitGroup ug in gtn.Value.AssignedGeoUnitGroups())
                    {
                        foreach (GeoUnit un in ug)
                        {
                            for (int i = 0; i < values.Length; i++)
                            {
                                // The unit id is turned into a Guid by GuidHelper.IntToGuid to
                                // look up that unit's value at index i.
                                double value = (double)u2vc.GetValue(GuidHelper.IntToGuid(un.UniqueId), i);
                                values[i] += value;
                            }
                        }
                    }
                }
                for (int i = 0; i < values.Length && i < TreeListMaxColumnsCount; i++)
                    tln.SetValue(2 + i, values[i]);
            }
        }


        private void BoDataSetManager_GeoTreeNodeSelected(object sender, EventArgs e)
        {
            // A selection change in the manager clears the grid and fills it with the units of the
            // newly selected node and its descendants.
            var _boDataSetManager = sender as BoDataSetManager;
            if (_boDataSetManager == null)
                return;

            _geoUnitsToShowDt.Rows.Clear();
            _geoUnitsToShowDt.AcceptChanges();

            AssignGeoTreeNodeToGrid(_boDataSetManager.SelectedGeoTreeNode);
        }

        private void AssignGeoTreeNodeToGrid(GeoTreeNode gtn)
        {
            // A null node leaves the table as it is. Loading is bracketed by BeginLoadData and
            // EndLoadData, and AcceptChanges marks the added rows unchanged.
            if (gtn == null)
                return;

            try
            {
                _geoUnitsToShowDt.BeginLoadData();
                _geoUnitsToShowDt.Clear();
                AssignGeoTreeNodeToGridInternal(gtn);
            }
            finally
            {
                this._geoUnitsToShowDt.AcceptChanges();
                this._geoUnitsToShowDt.EndLoadData();
            }
        }

        private void AssignGeoTreeNodeToGridInternal(GeoTreeNode gtn)
        {
            // Adds one row per unit in each of the node's assigned groups, then recurses into the
            // child nodes, so the grid lists the whole subtree. A unit reached through two groups
            // or nodes appears twice.
            if (gtn == null)
                return;

            foreach (GeoUnitGroup unitGroup in gtn.Value.AssignedGeoUnitGroups())
            {
                foreach (GeoUnit geoUnit in unitGroup)
                {
                    DataRow dr = null;
                    dr = _geoUnitsToShowDt.NewRow();

                    dr["__TAG"] = geoUnit;
                    dr["Code"] = geoUnit.Code;
                    dr["Name"] = geoUnit.Name;
                    if (activeLayerUnitToValues != null)
                    {
                        // Table columns from index 2 up to, but not including, the last one
                        // (__TAG) map to value index i - 2. Example: Name, Code, A, B, X, __TAG
                        // has 6 columns, so i runs from 2 to 4 and reads values 0 to 2.
                        for (int i = 2; i < _geoUnitsToShowDt.Columns.Count - 1; i++)
                            dr[i] = activeLayerUnitToValues.GetValue(GuidHelper.IntToGuid(geoUnit.UniqueId), i - 2);
                    }

                    _geoUnitsToShowDt.Rows.Add(dr);

                }
            }

            foreach (GeoTreeNode childGtn in gtn.ChildNodes)
            {
                AssignGeoTreeNodeToGridInternal(childGtn);
            }
        }


        private void BoDataSetManager_GeoTreeInitialized(object sender, EventArgs e)
        {
            // When the manager re-initialises the tree, the nodes are rebuilt, the series and grid
            // columns reloaded, and a recalc queued.
            InitializeTree(_boDataSetManager.BoData);
            this.SetUnitDataSerie();
            this.ReloadData();
            this.CallRecalcTree();
        }

        private void BoDataSetManager_TreeNodeCollectionChanged2(object sender, EventArgs e)
        {
            // Rebuilds the tree from the data set while keeping the selection. The old node is
            // found again by reference, focused and selected. The selection handler is then called
            // directly, so the manager and the grid follow.
            using (new ChangeZoomAutoLock())
            {
                // The recalc is only queued; InitializeTree below restarts the same timer, so it
                // runs after the rebuild.
                this.CallRecalcTree();

                // The selection is captured before InitializeTree clears the nodes. It is then
                // found again by its GeoTreeNode and restored when it still exists.
                GeoTreeNode gtn = null;
                if (this._treeList.Selection.Count > 0)
                    gtn = this._treeList.Selection[0].Tag as GeoTreeNode;
                InitializeTree(_boDataSetManager.BoData);
                if (gtn != null)
                {
                    SelectNodeOperation fsno = new SelectNodeOperation(gtn);
                    this._treeList.NodesIterator.DoOperation(fsno);
                    if (fsno.FoundNode != null)
                    {
                        this._treeList.SetFocusedNode(fsno.FoundNode);
                        this._treeList.Selection.Clear();
                        this._treeList.Selection.Add(fsno.FoundNode);

                        this.TreeList_SelectionChanged(this._treeList, EventArgs.Empty);
                        AssignGeoTreeNodeToGrid(_boDataSetManager.SelectedGeoTreeNode);
                    }
                }
            }

        }

        /// <summary>
        /// Tree iterator operation that finds the TreeListNode whose Tag is the same GeoTreeNode
        /// instance, and stops the walk once it is found.
        /// </summary>
        class SelectNodeOperation : TreeListOperation
        {
            GeoTreeNode gtn;
            TreeListNode foundNode;

            public SelectNodeOperation(GeoTreeNode gtn)
            {
                this.gtn = gtn;
                this.foundNode = null;
            }

            public TreeListNode FoundNode
            {
                get { return this.foundNode; }
            }

            public override bool CanContinueIteration(TreeListNode node)
            {
                if (foundNode != null)
                    return false;

                return base.CanContinueIteration(node);
            }

            public override void Execute(TreeListNode node)
            {
                // == on object compares references, so only the identical instance matches.
                if (node.Tag == gtn)
                    this.foundNode = node;
            }
        }


        private void InitializeTree(BoDataSet boDataSet)
        {
            // Clears and rebuilds all tree nodes from the data set. The root GeoTreeNode gets no
            // row of its own; its children become the top-level nodes. Each node starts with its
            // name, colour and two zero placeholders. The tree is then expanded, the value source
            // looked up again, a recalc queued, and the manager's selection synced to whatever the
            // tree now selects.
            using (new ChangeZoomAutoLock())
            {
                this._treeList.BeginInit();
                this._treeList.ClearNodes();

                foreach (GeoTreeNode childGtn in boDataSet.TreeNodeRoot.ChildNodes)
                {
                    var tln = this._treeList.AppendNode(new object[] { childGtn.Value.NodeName, childGtn.Value.NodeColor, 0.0000m, 0.0000m }, null);
                    tln.Tag = childGtn;
                    InitializeTree(childGtn, tln);
                }

                this._treeList.ExpandAll();
                this._treeList.EndInit();
                this.SetUnitDataSerie();
                this.CallRecalcTree();
                this.TreeList_SelectionChanged(this._treeList, EventArgs.Empty);
            }
        }

        private void InitializeTree(GeoTreeNode geoTreeNodeParent, TreeListNode controlNodeParent)
        {
            // Recursively appends each child under its control node and stores the GeoTreeNode in
            // Tag for later lookups.
            foreach (GeoTreeNode childGtn in geoTreeNodeParent.ChildNodes)
            {
                var tln = this._treeList.AppendNode(new object[] { childGtn.Value.NodeName, childGtn.Value.NodeColor, 0.0000m, 0.0000m }, controlNodeParent);
                tln.Tag = childGtn;
                InitializeTree(childGtn, tln);
            }
        }

        private void _timerForDropEnd_Tick(object sender, EventArgs e)
        {
            // One-shot: the timer is disabled first, so the notification is sent once per drop.
            _timerForDropEnd.Enabled = false;

            if (this._boDataSetManager != null)
            {
                this._boDataSetManager.NotifyAboutChangesInTreeNodeCollection();
            }
        }
        
        /// <summary>
        /// Button to execute the treelist.ExpandAll() method to fully expand the TreeList's nodes
        /// </summary>
        private void btnExpandAll_Click(object sender, EventArgs e)
        {
            _treeList.ExpandAll();
        }

        /// <summary>
        /// Button to execute the treelist.CollapseAll() method to fully collapse the TreeList's nodes
        /// </summary>
        private void btnCollapseAll_Click(object sender, EventArgs e)
        {
            _treeList.CollapseAll();
        }

        #region Column definition

        /// <summary>
        /// Upper limit on value columns in both the tree and the grid. The checks compare against
        /// this plus 2, for the name and colour columns (tree) or the name and code columns (grid).
        /// </summary>
        private static int TreeListMaxColumnsCount = 10;

        #endregion

        private void _timerForRecalcTree_Tick(object sender, EventArgs e)
        {
            // One-shot tick: disabling first means later CallRecalcTree calls restart the wait.
            _timerForRecalcTree.Enabled = false;
            ExecuteRecalcSync();
        }

        private void _timerForReloadAll_Tick(object sender, EventArgs e)
        {
            // Same one-shot pattern; it reloads the series and grid columns, then queues the tree
            // recalc.
            _timerForReloadAll.Enabled = false;
            this.SetUnitDataSerie();
            this.ReloadData();
            this.CallRecalcTree();
        }

        private delegate void ExecuteRecalcSyncDelegate();
        private void ExecuteRecalcSync()
        {
            // Rebuilds the tree's value columns, then the node sums. When called off the UI
            // thread, it runs itself again through Invoke.
            if (this.InvokeRequired)
            {
                Invoke(new ExecuteRecalcSyncDelegate(ExecuteRecalcSync));
                return;
            }

            this._treeList.BeginInit();

            this._treeList.OptionsView.EnableAppearanceEvenRow = true;
            this._treeList.OptionsView.EnableAppearanceOddRow = true;

            // Keeps the name and colour columns and removes all others.
            while (this._treeList.Columns.Count > 2)
                this._treeList.Columns.RemoveAt(2);

            if (unitDataSerie != null)
            {
                foreach (IDataColumn dc in unitDataSerie.DataColumns)
                {
                    if (this._treeList.Columns.Count >= (TreeListMaxColumnsCount + 2))
                        break;

                    TreeListColumn tlc;
                    tlc = _treeList.Columns.Add();
                    tlc.Name = dc.ColumnName;
                    // A VisibleIndex equal to the new column count places the column after the
                    // existing ones.
                    tlc.VisibleIndex = _treeList.Columns.Count;
                    tlc.Width = 70;
                    tlc.OptionsColumn.AllowSort = false;
                    tlc.Caption = dc.ColumnName;

                    tlc.Format.FormatType = DevExpress.Utils.FormatType.Custom;
                    tlc.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                    tlc.AppearanceCell.Options.HighPriority = true;
                    // Int32 columns show no decimals and Double columns show two. Other types are
                    // hidden but keep their slot, so position 2 + i still matches value index i.
                    switch (dc.ColumnType)
                    {
                        case "System.Int32":
                            tlc.Format.FormatString = "N0";
                            break;
                        case "System.Double":
                            tlc.Format.FormatString = "N2";
                            break;
                        default:
                            tlc.Visible = false;
                            break;
                    }
                }
            }

            // Expression layers follow the series columns and are subject to the same cap.
            foreach (AnalystLayerBase baseLayer in AllLayersManager.Instance.Layers)
            {
                if (this._treeList.Columns.Count >= (TreeListMaxColumnsCount + 2))
                    break;

                RangeLayerType rangeLayerType = baseLayer as RangeLayerType;

                if (rangeLayerType != null)
                {
                    if (rangeLayerType.IsExpression)
                    {
                        TreeListColumn tlc = _treeList.Columns.Add();
                        tlc.Name = rangeLayerType.Caption;
                        tlc.VisibleIndex = _treeList.Columns.Count;
                        tlc.Width = 70;
                        tlc.OptionsColumn.AllowSort = false;
                        tlc.Caption = rangeLayerType.Caption;

                        tlc.Format.FormatType = DevExpress.Utils.FormatType.Custom;
                        tlc.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                        tlc.AppearanceCell.Options.HighPriority = true;
                        tlc.Format.FormatString = "N2";
                    }
                    continue;
                }

                ThematicMapChartType thematicMapChartType = baseLayer as ThematicMapChartType;
                if (thematicMapChartType != null)
                {
                    if (thematicMapChartType.DataDefinitions != null)
                    {
                        foreach (ThematicMapChartDataDefType ddt in thematicMapChartType.DataDefinitions)
                            if (ddt.IsExpression)
                            {
                                TreeListColumn tlc;
                                tlc = _treeList.Columns.Add();
                                tlc.VisibleIndex = _treeList.Columns.Count;
                                tlc.Width = 70;
                                tlc.OptionsColumn.AllowSort = false;
                                tlc.Format.FormatType = DevExpress.Utils.FormatType.Custom;
                                tlc.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                                tlc.AppearanceCell.Options.HighPriority = true;
                                tlc.Format.FormatString = "N2";

                                if (string.IsNullOrEmpty(ddt.Label))
                                {
                                    tlc.Name = ddt.Definition;
                                    tlc.Caption = ddt.Definition;
                                }
                                else
                                {
                                    tlc.Name = ddt.Label;
                                    tlc.Caption = ddt.Label;
                                }
                            }
                    }
                    continue;
                }
            }

            this._treeList.EndInit();

            // The column set is final at this point, so the sums can be written.
            ReloadTree();
        }

        private void CallRecalcTree()
        {
            // Disabling and then enabling restarts the 200 ms interval, so several calls within
            // that time lead to one recalc.
            _timerForRecalcTree.Enabled = false;
            _timerForRecalcTree.Enabled = true;
        }

        private void ReloadAll()
        {
            // Same restart pattern, applied to the full reload.
            _timerForReloadAll.Enabled = false;
            _timerForReloadAll.Enabled = true;
        }
        protected override void Dispose(bool disposing)
        {
            // components owns the timers and the context menu, so disposing it releases them.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region --- Component Designer generated code ---
        /// <summary>
        /// Creates the timers, panels, buttons and context menu; the constructor adds the tree,
        /// grid and split afterwards. The recalc and reload timers use 200 ms, while the drop timer
        /// keeps the default interval.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._timerForDropEnd = new System.Windows.Forms.Timer(this.components);
            this.panelBtns = new DevExpress.XtraEditors.PanelControl();
            this.btnCollapseAll = new DevExpress.XtraEditors.SimpleButton();
            this.btnExpandAll = new DevExpress.XtraEditors.SimpleButton();
            this.panelTreeAndGrid = new DevExpress.XtraEditors.PanelControl();
            this._timerForRecalcTree = new System.Windows.Forms.Timer(this.components);
            this._timerForReloadAll = new System.Windows.Forms.Timer(this.components);
            this.cmUnits = new System.Windows.Forms.ContextMenuStrip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.panelBtns)).BeginInit();
            this.panelBtns.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelTreeAndGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // _timerForDropEnd
            // 
            this._timerForDropEnd.Tick += new System.EventHandler(this._timerForDropEnd_Tick);
            // 
            // panelBtns
            // 
            this.panelBtns.Appearance.BackColor = System.Drawing.Color.White;
            this.panelBtns.Appearance.Options.UseBackColor = true;
            this.panelBtns.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.panelBtns.Controls.Add(this.btnCollapseAll);
            this.panelBtns.Controls.Add(this.btnExpandAll);
            this.panelBtns.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelBtns.Location = new System.Drawing.Point(0, 0);
            this.panelBtns.Name = "panelBtns";
            this.panelBtns.Size = new System.Drawing.Size(268, 34);
            this.panelBtns.TabIndex = 0;
            // 
            // btnCollapseAll
            // 
            this.btnCollapseAll.Location = new System.Drawing.Point(104, 5);
            this.btnCollapseAll.Name = "btnCollapseAll";
            this.btnCollapseAll.Size = new System.Drawing.Size(95, 23);
            this.btnCollapseAll.TabIndex = 0;
            this.btnCollapseAll.Text = "Collapse all";
            this.btnCollapseAll.Click += new System.EventHandler(this.btnCollapseAll_Click);
            // 
            // btnExpandAll
            // 
            this.btnExpandAll.Location = new System.Drawing.Point(3, 5);
            this.btnExpandAll.Name = "btnExpandAll";
            this.btnExpandAll.Size = new System.Drawing.Size(95, 23);
            this.btnExpandAll.TabIndex = 0;
            this.btnExpandAll.Text = "Expand all";
            this.btnExpandAll.Click += new System.EventHandler(this.btnExpandAll_Click);
            // 
            // panelTreeAndGrid
            // 
            this.panelTreeAndGrid.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.panelTreeAndGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelTreeAndGrid.Location = new System.Drawing.Point(0, 34);
            this.panelTreeAndGrid.Name = "panelTreeAndGrid";
            this.panelTreeAndGrid.Size = new System.Drawing.Size(268, 116);
            this.panelTreeAndGrid.TabIndex = 1;
            // 
            // _timerForRecalcTree
            // 
            this._timerForRecalcTree.Interval = 200;
            this._timerForRecalcTree.Tick += new System.EventHandler(this._timerForRecalcTree_Tick);
            // 
            // _timerForReloadAll
            // 
            this._timerForReloadAll.Interval = 200;
            this._timerForReloadAll.Tick += new System.EventHandler(this._timerForReloadAll_Tick);
            // 
            // cmUnits
            // 
            this.cmUnits.Name = "cmUnits";
            this.cmUnits.Size = new System.Drawing.Size(153, 26);
            // 
            // TreeGuiControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelTreeAndGrid);
            this.Controls.Add(this.panelBtns);
            this.Name = "TreeGuiControl";
            this.Size = new System.Drawing.Size(268, 150);
            ((System.ComponentModel.ISupportInitialize)(this.panelBtns)).EndInit();
            this.panelBtns.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelTreeAndGrid)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
