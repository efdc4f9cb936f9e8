/*
 * Shows the map's analyst layers as a flat, reorderable list in a left-panel tab. Users can toggle
 * visibility and labels, drag layers into a new order, and run layer actions by double click or
 * context menu. Each refresh rebuilds the binding source from AllLayersManager.Instance.Layers
 * without label and selection layers; layer-manager events, data-set-manager events and
 * application-state changes trigger it. The focused binding row is copied into the layer manager's
 * ActiveLayer, and action handlers do this first so they act on the row the user touched. In
 * cartogram mode, chart and range layers are greyed and their edits and actions refused.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PribeTia.Framework.LayerDataLib;
using PribeTia.Framework.LayerDataLib.XsdImpl;
using Midavik.Framework.BusinessObjects.Access;
using Midavik.Framework.BusinessObjects.Actions;
using Midavik.Framework.BusinessObjects.Helpers;
using Midavik.Framework.BusinessObjects.Interfaces;
using Midavik.Framework.Gui.GuiCtrl;
using Midavik.Framework.Gui.GuiCtrl.Attributes;
using Midavik.Framework.Gui.GuiCtrl.Interfaces;
using Midavik.Framework.Gui.GuiHelper;
using Midavik.Framework.LangTransRes;
using PribeTia.Framework.GisGraphicsLib.Gis;
using Midavik.Plugins.MapAnalystControl.MapActions;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Menu;
using DevExpress.XtraTreeList.Nodes;
using Midavik.Framework.Gui.GuiCtrl.Enums;

namespace Midavik.Plugins.MapAnalystControl
{
	[GuiTabUserControl(GuiPanelGroup.GroupLeft, 1)]
	public partial  class AnalystLayerGuiControl :  XtraUserControl, IGuiControl,IBoDataSetConnector
	{

        #region Private Fields
        /// <summary>
        /// Set by AssignBoDataSetManager, which must run before any layer property change or
        /// removal arrives, because that handler marks its BoData as modified.
        /// </summary>
        private BoDataSetManager _boDataSetManager;
        /// <summary>
        /// Compared as an integer with the current MapEditionMode in ApplicationStateChanged; while
        /// the two are equal, no rebuild happens.
        /// </summary>
        private int oldMapEditionMode = -1;
        #endregion Private Fields
        #region Constructors

        public AnalystLayerGuiControl()
        {
            // InitializeComponent only creates the container and the binding source, so the tree
            // list, its columns and editors are built here before the setup below wires them
            // together.
            treeList1 = new TreeList();
            _tlcVisible = new TreeListColumn();
            _tlcRepCheckBoxEdit = new RepositoryItemCheckEdit();
            _tlcName = new TreeListColumn();
            _tlcShowLabel = new TreeListColumn();
            _tlcRepCheckBoxShowLabelEdit = new RepositoryItemCheckEdit();
            _tlcShownLabelType = new TreeListColumn();
            _tlcRepComboBoxShowLabelTypeEdit = new RepositoryItemComboBox();
            ((IAllLayerManager)AllLayersManager.Instance).LayersReloaded += AnalystLayerGuiControl_LayersReloaded;
			// Creates bsAnalystBaseLayers, which the tree list's DataSource assignment further
			// down depends on.
			InitializeComponent();

            ((ISupportInitialize)treeList1).BeginInit();
            ((ISupportInitialize)_tlcRepCheckBoxEdit).BeginInit();
            ((ISupportInitialize)_tlcRepCheckBoxShowLabelEdit).BeginInit();
            ((ISupportInitialize)_tlcRepComboBoxShowLabelTypeEdit).BeginInit();
            // Layout stays suspended, and the BeginInit calls stay open, until every column and
            // editor is configured, so the grid lays itself out once.
            SuspendLayout();

            treeList1.Columns.AddRange(new[] { _tlcVisible, _tlcName, _tlcShowLabel, _tlcShownLabelType });
            // Names the property of each bound row that the tree list uses as its node key.
            treeList1.KeyFieldName = "Index";
            treeList1.Location = new Point(45, 32);
            treeList1.Name = "treeList1";
            // Nodes can be dragged, but dropping never reparents or expands them, so the list
            // stays flat and drags only reorder siblings.
            treeList1.OptionsBehavior.AllowExpandOnDblClick = false;
            treeList1.OptionsBehavior.AutoChangeParent = false;
            treeList1.OptionsBehavior.DragNodes = true;
            treeList1.OptionsBehavior.ExpandNodeOnDrag = false;
            treeList1.OptionsMenu.EnableColumnMenu = false;
            treeList1.OptionsMenu.EnableFooterMenu = false;
            // Buttons, root lines and grid lines are hidden so the tree reads as a plain list.
            treeList1.OptionsView.ShowButtons = false;
            treeList1.OptionsView.ShowHorzLines = false;
            treeList1.OptionsView.ShowRoot = false;
            treeList1.OptionsView.ShowVertLines = false;
            treeList1.RepositoryItems.AddRange(new RepositoryItem[] { _tlcRepCheckBoxEdit, _tlcRepCheckBoxShowLabelEdit, _tlcRepComboBoxShowLabelTypeEdit });
            treeList1.Size = new Size(338, 200);
            treeList1.TabIndex = 0;
            // Docking fills the control and overrides the location and size set above.
            treeList1.Dock = DockStyle.Fill;
            treeList1.DragOver += treeList1_DragOver;
            treeList1.DragDrop += treeList1_DragDrop;
            treeList1.AfterFocusNode += treeList1_AfterFocusNode;

            // The column captions come from LangTransManager, so they follow the active language.
            _tlcVisible.Caption = LangTransManager.GetLangTrans(LangTransIds.Layers_Visible);
            _tlcVisible.ColumnEdit = _tlcRepCheckBoxEdit;
            _tlcVisible.FieldName = "Visible";
            _tlcVisible.Name = "_tlcVisible";
            _tlcVisible.OptionsColumn.AllowMove = false;
            _tlcVisible.OptionsColumn.AllowSize = false;
            _tlcVisible.OptionsColumn.AllowSort = false;
            _tlcVisible.OptionsColumn.FixedWidth = true;
            _tlcVisible.VisibleIndex = 0;
            _tlcVisible.Width = 50;

            _tlcRepCheckBoxEdit.AutoHeight = false;
            _tlcRepCheckBoxEdit.Name = "_tlcRepCheckBoxEdit";
            // EditValueChanging runs before the new value is committed, which lets the handler
            // veto a visibility change by setting Cancel.
            _tlcRepCheckBoxEdit.EditValueChanging += _tlcRepCheckBoxEdit_EditValueChanging;

            _tlcName.Caption = LangTransManager.GetLangTrans(LangTransIds.Layers_LayerName);
            _tlcName.FieldName = "Caption";
            _tlcName.MinWidth = 100;
            _tlcName.Name = "_tlcName";
            // The layer name is shown but cannot be edited in the grid.
            _tlcName.OptionsColumn.AllowEdit = false;
            _tlcName.OptionsColumn.AllowMove = false;
            _tlcName.OptionsColumn.AllowSort = false;
            _tlcName.VisibleIndex = 1;
            _tlcName.Width = 100;

            _tlcShowLabel.Caption = LangTransManager.GetLangTrans(LangTransIds.Layers_LabelsOnOff);
            _tlcShowLabel.ColumnEdit = _tlcRepCheckBoxShowLabelEdit;
            _tlcShowLabel.FieldName = "ShowLabel";
            _tlcShowLabel.Name = "_tlcShowLabel";
            _tlcShowLabel.OptionsColumn.AllowMove = false;
            _tlcShowLabel.OptionsColumn.AllowSize = false;
            _tlcShowLabel.OptionsColumn.AllowSort = false;
            _tlcShowLabel.OptionsColumn.FixedWidth = true;
            _tlcShowLabel.VisibleIndex = 2;
            _tlcShowLabel.Width = 80;

            _tlcRepCheckBoxShowLabelEdit.AutoHeight = false;
            _tlcRepCheckBoxShowLabelEdit.Name = "_tlcRepCheckBoxShowLabelEdit";
            // Hooks the same veto point for the label checkbox, where several conditions can
            // refuse the change.
            _tlcRepCheckBoxShowLabelEdit.EditValueChanging += _tlcRepCheckBoxShowLabelEdit_EditValueChanging;

            // Unlike the other captions, this one is a fixed string rather than a LangTransManager
            // lookup.
            _tlcShownLabelType.Caption = "Label Kind";
            _tlcShownLabelType.ColumnEdit = _tlcRepComboBoxShowLabelTypeEdit;
            _tlcShownLabelType.FieldName = "ShownLabelType";
            _tlcShownLabelType.Name = "_tlcShownLabelType";
            _tlcShownLabelType.OptionsColumn.AllowMove = false;
            _tlcShownLabelType.OptionsColumn.AllowSize = false;
            _tlcShownLabelType.OptionsColumn.AllowSort = false;
            _tlcShownLabelType.OptionsColumn.FixedWidth = true;
            // A VisibleIndex of -1 keeps the label type column hidden, yet the visibility handler
            // still writes its cell value.
            _tlcShownLabelType.VisibleIndex = -1;
            _tlcShownLabelType.Width = 60;

            // The combo box items depend on the row being edited, so they are filled each time the
            // editor is entered instead of once here.
            _tlcRepComboBoxShowLabelTypeEdit.Enter += _tlcRepComboBoxShowLabelTypeEdit_Enter;
            // The text box is hidden, so a label type can only be picked from the list.
            _tlcRepComboBoxShowLabelTypeEdit.TextEditStyle = TextEditStyles.HideTextEditor;

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(547, 266);
            Controls.Add(treeList1);
            ((ISupportInitialize)treeList1).EndInit();
            ((ISupportInitialize)_tlcRepCheckBoxEdit).EndInit();
            ((ISupportInitialize)_tlcRepCheckBoxShowLabelEdit).EndInit();
            ((ISupportInitialize)_tlcRepComboBoxShowLabelTypeEdit).EndInit();
            // The binding source is empty at this point; rows appear only after one of the refresh
            // handlers assigns a layer array.
            treeList1.DataSource = bsAnalystBaseLayers;
            // Shades disabled rows while cells are painted.
            treeList1.CustomDrawNodeCell += CustomDrawNodeCell;
            ResumeLayout(false);

            ((IAllLayerManager)AllLayersManager.Instance).LayerPropertyChanged += AnalystLayerGuiControl_LayerPropertyChanged;
            ((IAllLayerManager)AllLayersManager.Instance).LayerRemoved += AnalystLayerGuiControl_LayerPropertyChanged;
            treeList1.DoubleClick += treeList1_DoubleClick;
            treeList1.PopupMenuShowing += treeList1_PopupMenuShowing;
		}

        
        /// <summary>
        /// Subscribes to application state changes only at run time, so the designer never touches
        /// ApplicationState.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (DesignMode) return;
            
            ApplicationState.Instance.ApplicationStateChanged +=new EventHandler(ApplicationStateChanged);

        }

        /// <summary>
        /// Rebuilds the list only when the map edition mode differs from oldMapEditionMode and the
        /// Layers tab is the active left tab; otherwise the change is ignored.
        /// </summary>
        private void ApplicationStateChanged(object sender, EventArgs e)
        {
            if (oldMapEditionMode.Equals((int)ApplicationState.Instance.MapEditionMode)) return;
            if (ApplicationState.Instance.LeftActiveTabMode != LeftActiveTabMode.Layers) return;
            // Rows are every layer except label and selection layers. ToArray takes a snapshot, so
            // a later change to Layers stays hidden until the next rebuild.
            bsAnalystBaseLayers.DataSource = AllLayersManager.Instance.Layers.Where(x => !(x is LabelLayerType) && !(x is SelectionLayerType)).ToArray();
            treeList1.RefreshDataSource();
            // Repaints the control so CustomDrawNodeCell checks again which rows to grey out.
            this.Refresh();
        }
            
        #endregion Constructors
        #region Public Methods

        /// <summary>
        /// First copies the focused row into ActiveLayer. It then opens the active layer's
        /// properties only if a layer is active, the parent form is an IBoDataSetManagerOwner, and
        /// the layer is not disabled.
        /// </summary>
        private void treeList1_DoubleClick(object sender, EventArgs e)
        {
            SetActiveLayerInDataSet();
            var alb = ((IAllLayerManager)AllLayersManager.Instance).ActiveLayer;
            if (alb == null) return;
            var owner = ParentForm as IBoDataSetManagerOwner;
            if (owner == null) return;
            if (DisabledNode(alb)) return;
            var action = new MapActionActiveLayerProperties();
            action.Execute(ParentForm);
        }

        /// <summary>
        /// Returns true only in cartogram mode for ThematicMapChartType or RangeLayerType layers. A
        /// null layer fails both casts and gives false.
        /// </summary>
        private bool DisabledNode(AnalystLayerBase alb)
        {
            if (ApplicationState.Instance.MapEditionMode == MapEditionMode.Cartogram)
            {
                var mapChart = alb as ThematicMapChartType;
                var rangeLayerType = alb as RangeLayerType;
                if (mapChart != null || rangeLayerType != null) return true;
            }
            return false;
        }

        /// <summary>
        /// Uses the node Id as an index into the currency manager's list to find the row's layer,
        /// and paints that cell silver if the layer is disabled.
        /// </summary>
        private void CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
        {
            var treeList = sender as TreeList;
            if (treeList == null) return;
            var cm = treeList.BindingContext[bsAnalystBaseLayers] as CurrencyManager;
            if (cm == null)
                return;
            if (ApplicationState.Instance.MapEditionMode == MapEditionMode.Cartogram)
            {
                if (DisabledNode(cm.List[e.Node.Id] as AnalystLayerBase))
                    e.Appearance.BackColor = Color.Silver;
            }

        }

        /// <summary>
        /// Only node menus are extended. The clicked node is focused first, so bbLayer_ItemClick
        /// later syncs ActiveLayer to that row and not the previous one.
        /// </summary>
        private void treeList1_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            if (e.Menu is TreeListNodeMenu)
            {
                treeList1.FocusedNode = ((TreeListNodeMenu)e.Menu).Node;
                // Each action in the layers popup group becomes a menu item that carries its
                // UserActionInfo in Tag, with its small image when one is set.
                foreach (var uai in GuiPluginsMediator.Singleton().GetUserActionInfoForPopupGroup(UserActionPopupGroupEnum.LayersPopupGroup))
                {
                    var menuItem = new DevExpress.Utils.Menu.DXMenuItem(uai.ActonTitle, bbLayer_ItemClick);
                    menuItem.Tag = uai;
                    if (uai.ActionToolButtonSmallImage != null)
                    {
                        menuItem.Image = uai.ActionToolButtonSmallImage;
                    }
                    e.Menu.Items.Add(menuItem);
                }
            }
        }



        /// <summary>
        /// Applies the same checks as a double click, then runs the UserActionInfo stored in the
        /// clicked item's Tag.
        /// </summary>
        private void bbLayer_ItemClick(object sender, EventArgs e)
        {
            SetActiveLayerInDataSet();
            var alb = ((IAllLayerManager)AllLayersManager.Instance).ActiveLayer;
            if (alb == null) return;
            var owner = ParentForm as IBoDataSetManagerOwner;
            if (owner == null) return;
            if (DisabledNode(alb)) return;
            var menu = sender as DevExpress.Utils.Menu.DXMenuItem;
            if (menu != null && menu.Tag!=null)
            {
                var info = menu.Tag as UserActionInfo;
                if (info != null)
                {
                    try
                    {
                        info.UserAction.Execute(ParentForm);
                    }
                    catch (Exception ex)
                    {
                        // An exception from the action is shown to the user with its message and
                        // source instead of escaping the menu click.
                        XtraMessageBox.Show(ex.Message, ex.Source);
                    }
                }
            }
        }
      
        /// <summary>
        /// Also handles LayerRemoved. It rebuilds the rows, flags the data set as modified, and
        /// syncs ActiveLayer again, because the binding position may now point at a different
        /// layer.
        /// </summary>
        private void AnalystLayerGuiControl_LayerPropertyChanged(object sender, EventArgs e)
        {
            bsAnalystBaseLayers.DataSource = AllLayersManager.Instance.Layers.Where(x => !(x is LabelLayerType) && !(x is SelectionLayerType)).ToArray();
            treeList1.RefreshDataSource();
            treeList1.RefreshDataSource();
            _boDataSetManager.BoData.IsModified = true;
            SetActiveLayerInDataSet();
        }

        /// <summary>
        /// A position of -1, meaning no current row, clears ActiveLayer. Otherwise the current row
        /// becomes active; a row that is not an AnalystLayerBase gives null.
        /// </summary>
        private void treeList1_AfterFocusNode(object sender, NodeEventArgs e)
        {
            if (treeList1.BindingContext[treeList1.DataSource].Position == -1)
            {
                ((IAllLayerManager)AllLayersManager.Instance).ActiveLayer = null;
                return;
            }
            var alb = treeList1.BindingContext[treeList1.DataSource].Current as AnalystLayerBase;
            ((IAllLayerManager)AllLayersManager.Instance).ActiveLayer = alb;
        }

        /// <summary>
        /// Switches the left tab mode to Layers. Only when coming from Other while in cartogram
        /// mode does it also make the viewer redraw all layers.
        /// </summary>
        void IGuiControl.Activate()
        {
            if (ApplicationState.Instance.LeftActiveTabMode != LeftActiveTabMode.Layers)
            {
                var oldMode = ApplicationState.Instance.LeftActiveTabMode;
                ApplicationState.Instance.LeftActiveTabMode = LeftActiveTabMode.Layers;
                if (oldMode == LeftActiveTabMode.Other && ApplicationState.Instance.MapEditionMode == MapEditionMode.Cartogram)
                {
                    GisViewFactory.Instance.Viewer.RefreshAllLayers();
                }
			}
		}

		void IGuiControl.Deactivate()
		{
		}

        /// <summary>
        /// The tab title is localized through LangTransManager.
        /// </summary>
        string IGuiControl.Title
		{
			get { return LangTransManager.GetLangTrans(LangTransIds.LeftTabs_Layers); }
		}

        #endregion Public Methods
        #region Events handling

        /// <summary>
        /// A null manager is stored and nothing is subscribed. Otherwise geo-layer initialization
        /// and ClearAll on that manager both rebuild the list.
        /// </summary>
        void IBoDataSetConnector.AssignBoDataSetManager(BoDataSetManager boDataSetManager)
        {
            _boDataSetManager = boDataSetManager;
            if (_boDataSetManager == null) return;
            _boDataSetManager.GeoLayerInitialized += boDataSetManager_GeoLayerInitialized;
            _boDataSetManager.ClearAllCalled += boDataSetManager_ClearAllCalled;

        }

        /// <summary>
        /// Runs only for a BoDataSetManager sender; it rebuilds the rows and syncs ActiveLayer with
        /// the new current row.
        /// </summary>
        private void boDataSetManager_ClearAllCalled(object sender, EventArgs e)
        {
            var boDataSetManager = sender as BoDataSetManager;
            if (boDataSetManager == null) return;
            bsAnalystBaseLayers.DataSource = AllLayersManager.Instance.Layers.Where(x => !(x is LabelLayerType) && !(x is SelectionLayerType)).ToArray();
            treeList1.RefreshDataSource();
            SetActiveLayerInDataSet();
        }

        /// <summary>
        /// Runs only for an IAllLayerManager sender. After rebuilding the rows and the active
        /// layer, it has the viewer synchronize its layers with the reloaded set.
        /// </summary>
        private void AnalystLayerGuiControl_LayersReloaded(object sender, EventArgs e)
        {
            var allLayersManager = sender as IAllLayerManager;
            if (allLayersManager == null) return;
            bsAnalystBaseLayers.DataSource = AllLayersManager.Instance.Layers.Where(x => !(x is LabelLayerType) && !(x is SelectionLayerType)).ToArray();
            treeList1.RefreshDataSource();
            SetActiveLayerInDataSet();
            GisViewFactory.Instance.Viewer.SynchronizeLayers();
        }

        /// <summary>
        /// Runs only for a BoDataSetManager sender and rebuilds the list from the newly initialized
        /// layers.
        /// </summary>
        private void boDataSetManager_GeoLayerInitialized(object sender, EventArgs e)
        {
            var boDataSetManager = sender as BoDataSetManager;
            if (boDataSetManager == null) return;
            // Unbinds the old array first, so the tree list drops its rows before the new array is
            // bound.
            bsAnalystBaseLayers.DataSource = null;
            bsAnalystBaseLayers.DataSource = AllLayersManager.Instance.Layers.Where(x => !(x is LabelLayerType) && !(x is SelectionLayerType)).ToArray();
            treeList1.RefreshDataSource();
            SetActiveLayerInDataSet();
        }

        private void LayerGuiControl_Changed(object sender, EventArgs e)
        {
            SetActiveLayerInDataSet();
        }

        /// <summary>
        /// Copies the binding's current row into the layer manager's ActiveLayer and clears it at
        /// position -1. Action handlers call this before reading ActiveLayer.
        /// </summary>
        private void SetActiveLayerInDataSet()
        {
            if (treeList1.BindingContext[treeList1.DataSource].Position == -1)
            {
                ((IAllLayerManager)AllLayersManager.Instance).ActiveLayer = null;
                return;
            }
            var alb = treeList1.BindingContext[treeList1.DataSource].Current as AnalystLayerBase;
            ((IAllLayerManager)AllLayersManager.Instance).ActiveLayer = alb;
        }

        #endregion

        /// <summary>
        /// Cancels the label toggle when the layer is disabled, when it is hidden and not a
        /// HierarchyLayerType, or when its label definition offers no label types, whether null or
        /// empty. For example, a hidden plain layer keeps its checkbox unchanged.
        /// </summary>
        private void _tlcRepCheckBoxShowLabelEdit_EditValueChanging(object sender, ChangingEventArgs e)
        {
            var checkEdit = sender as CheckEdit;
            if (checkEdit == null) return;
            var tl = checkEdit.Parent as TreeList;
            if (tl == null) return;
            var alb = checkEdit.BindingContext[tl.DataSource].Current as AnalystLayerBase;
            if (alb == null) return;
            if (DisabledNode(alb))
            {
                e.Cancel = true;
                return;
            }
            var hierarchyLayerType = alb as HierarchyLayerType;
            if (!alb.Visible && hierarchyLayerType == null)
            {
                e.Cancel = true;
                return;
            }
            if (alb.LabelDefinition.AvailableLabelTypes == null || alb.LabelDefinition.AvailableLabelTypes.Length == 0)
            {
                e.Cancel = true;
                return;
            }
            // If the value does not change, no layer write and no viewer refresh take place;
            // otherwise the layer is updated and the map redrawn.
            if ((bool)e.NewValue == alb.ShowLabel) return;
            alb.ShowLabel = (bool)e.NewValue;

            GisViewFactory.Instance.Viewer.Refresh();
        }

        /// <summary>
        /// Refills the dropdown from the current row's AvailableLabelTypes each time it is entered,
        /// so the choices match the layer being edited.
        /// </summary>
        private void _tlcRepComboBoxShowLabelTypeEdit_Enter(object sender, EventArgs e)
        {
            var comboBoxEdit = sender as ComboBoxEdit;
			if (comboBoxEdit == null) return;
			var tl = comboBoxEdit.Parent as TreeList;
			if (tl == null) return;
			var layer = comboBoxEdit.BindingContext[tl.DataSource].Current as IGeoLayer;
            comboBoxEdit.Properties.Items.Clear();
            comboBoxEdit.Properties.Items.AddRange(layer.AvailableLabelTypes);
        }

        /// <summary>
        /// Cancels the change for disabled layers. Otherwise it writes Visible straight to the
        /// layer during EditValueChanging, before the grid commits the value.
        /// </summary>
        private void _tlcRepCheckBoxEdit_EditValueChanging(object sender, ChangingEventArgs e)
        {
            var checkEdit = sender as CheckEdit;
            if (checkEdit == null) return;
            var tl = checkEdit.Parent as TreeList;
            if (tl == null) return;
            var layer = checkEdit.BindingContext[tl.DataSource].Current as AnalystLayerBase;
            if (layer == null)
            {
                return;
            }
            if (DisabledNode(layer))
            {
                e.Cancel = true;
                return;
            }
            layer.Visible = (bool)e.NewValue;
            // Copies the layer's ShowLabel and ShownLabel into the first selected node's cells, so
            // the label columns show the layer's values after the visibility change.
            tl.Selection[0].SetValue(_tlcShowLabel, layer.ShowLabel);
            tl.Selection[0].SetValue(_tlcShownLabelType, layer.LabelDefinition.ShownLabel);
        }

        #region Drag&Drop area
        /// <summary>
        /// Gets the type of the DragDropEffect occurred while a drag-and-drop operation of the specified node within the given TreeList.
        /// </summary>
        /// <param name="tl">a TreeList where a drag operation is performed</param>
        /// <param name="dragNode">TreeListNode that is being dragged</param>
        private DragDropEffects GetDragDropEffect(TreeList tl, TreeListNode dragNode)
        {
            // Hit-tests the current mouse position, converted to tree coordinates, to find the
            // node under the cursor.
            var cursor = tl.PointToClient(MousePosition);
            var treeHit = tl.CalcHitInfo(cursor).Node;

            // A move is allowed only over a different node with the same parent. Image layers
            // block it both when dragged (read from the current binding row) and as the target.
            if (dragNode != null && treeHit != null && dragNode.Id != treeHit.Id && dragNode.ParentNode == treeHit.ParentNode)
            {
                var record = ((TreeList)dragNode.TreeList).BindingContext[dragNode.TreeList.DataSource].Current as ImageLayerType;
                if (record != null) return DragDropEffects.None;
                record = tl.GetDataRecordByNode(treeHit) as ImageLayerType;
                if (record != null) return DragDropEffects.None;
                return DragDropEffects.Move;
            }
            return DragDropEffects.None;
        }

        /// <summary>
        /// Handles the DragOver event on the tree: calculates the current DragDropEffect.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">a DragEventArgs instance</param>
        private void treeList1_DragOver(object sender, DragEventArgs e)
        {
            // Recomputes the effect on every drag-over, so the cursor shows at once whether a drop
            // is allowed.
            var draggedNode =
                e.Data.GetData(typeof(TreeListNode)) as TreeListNode;

            e.Effect =
                GetDragDropEffect(sender as TreeList, draggedNode);
        }

        /// <summary>
        /// Moves the dragged node to the target node's index and passes that index to the layer
        /// manager as the new z index. For example, dropping on the node at index 2 calls
        /// SetNodeIndex(src, 2) and UpdateLayerZIndex(layer, 2).
        /// </summary>
        private void treeList1_DragDrop(object sender, DragEventArgs e)
        {
            var tl = sender as TreeList;
            var pt = tl.PointToClient(new Point(e.X, e.Y));

            // Determine the dragged node.
            var srcNode = e.Data.GetData(typeof(TreeListNode)) as TreeListNode;

            // Determine the dropping target node following the mouse cursor.
            var dstNode = tl.CalcHitInfo(pt).Node;

            var postion = tl.GetNodeIndex(dstNode);
            tl.SetNodeIndex(srcNode, postion);
            // The layer is read from the binding's current row, which is the focused, dragged
            // node; the z index update is skipped if that row is not an AnalystLayerBase.
            var layerBase = ((TreeList) srcNode.TreeList).BindingContext[srcNode.TreeList.DataSource].Current as AnalystLayerBase;
            if (layerBase == null) return;
            ((IAllLayerManager)AllLayersManager.Instance).UpdateLayerZIndex(layerBase, postion);

            e.Effect = DragDropEffects.None; //--- clear cursor

        }
        #endregion
    }
 }
