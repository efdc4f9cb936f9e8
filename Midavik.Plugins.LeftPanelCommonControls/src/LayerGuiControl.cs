/*
 * Shows the map's geo layers as a flat, draggable tree list whose check boxes and combo box write
 * straight into the bound IGeoLayer objects. The manager passed to AssignBoDataSetManager supplies
 * the layer collection through its GeoLayerInitialized and ClearAllCalled events, and the control
 * binds the tree list to that collection. Whenever the binding's current item changes, the current
 * layer's name is written back into the shared business data as the active layer. Dragging a row
 * sets that layer's index to the row's new position. Label toggles redraw the map viewer, and
 * visibility toggles rewrite the row's dependent cells.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using PribeTia.Framework.GisGraphicsLib.Gis;
using Midavik.Framework.BusinessObjects.Access;
using Midavik.Framework.BusinessObjects.Interfaces;
using Midavik.Framework.Gui.GuiCtrl.Interfaces;
using Midavik.Framework.LangTransRes;

namespace Midavik.Plugins.LeftPanelCommonControls
{
    public partial class LayerGuiControl : XtraUserControl, IGuiControl, IBoDataSetConnector
    {
        /// <summary>
        /// Drag-enabled tree list that fills the control; its columns bind to layer properties by
        /// field name.
        /// </summary>
        private MidavikDragTreeListControl treeList1;
        private TreeListColumn _tlcName;
        private TreeListColumn _tlcVisible;
        private TreeListColumn _tlcShowLabel;
        private TreeListColumn _tlcShownLabelType;
        /// <summary>
        /// These in-place editors are shared by the columns: a check box for Visible, a check box
        /// for ShowLabel and a combo box for ShownLabelType.
        /// </summary>
        private RepositoryItemCheckEdit _tlcRepCheckBoxEdit;
        private RepositoryItemCheckEdit _tlcRepCheckBoxShowLabelEdit;
        private RepositoryItemComboBox _tlcRepComboBoxShowLabelTypeEdit;
        
        /// <summary>
        /// The tree list and its columns are built here, because InitializeComponent only creates
        /// the components container and sets the scale mode. The objects are created first.
        /// BeginInit/EndInit and SuspendLayout/ResumeLayout then wrap all the property settings
        /// below, so they are applied as one batch.
        /// </summary>
        public LayerGuiControl()
        {
            // TreeList
            this.treeList1 = new MidavikDragTreeListControl();
            this._tlcVisible = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this._tlcRepCheckBoxEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this._tlcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this._tlcShowLabel = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this._tlcRepCheckBoxShowLabelEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this._tlcShownLabelType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this._tlcRepComboBoxShowLabelTypeEdit = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.InitializeComponent();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._tlcRepCheckBoxEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._tlcRepCheckBoxShowLabelEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._tlcRepComboBoxShowLabelTypeEdit)).BeginInit();
            this.SuspendLayout();
            //
            // treeList1
            //
            this.treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this._tlcVisible,
            this._tlcName,
            this._tlcShowLabel,this._tlcShownLabelType});
            this.treeList1.Location = new System.Drawing.Point(45, 32);
            // Rows are keyed on each layer's Index property.
            this.treeList1.KeyFieldName = "Index";
            this.treeList1.Name = "treeList1";
            this.treeList1.OptionsBehavior.AllowExpandOnDblClick = false;
            this.treeList1.OptionsBehavior.AutoChangeParent = false;
            // Nodes can be dragged while AutoChangeParent and ExpandNodeOnDrag are off; the
            // position a node lands at is handed to its layer in treeList1_AfterDragNode.
            this.treeList1.OptionsBehavior.DragNodes = true;
            this.treeList1.OptionsBehavior.ExpandNodeOnDrag = false;
            this.treeList1.OptionsMenu.EnableColumnMenu = false;
            this.treeList1.OptionsMenu.EnableFooterMenu = false;
            this.treeList1.OptionsView.ShowButtons = false;
            this.treeList1.OptionsView.ShowHorzLines = false;
            this.treeList1.OptionsView.ShowRoot = false;
            this.treeList1.OptionsView.ShowVertLines = false;
            this.treeList1.RepositoryItems.AddRange(new RepositoryItem[] { _tlcRepCheckBoxEdit, _tlcRepCheckBoxShowLabelEdit, _tlcRepComboBoxShowLabelTypeEdit });
            this.treeList1.Size = new System.Drawing.Size(338, 200);
            this.treeList1.TabIndex = 0;
            this.treeList1.Dock = DockStyle.Fill;
            this.treeList1.AfterDragNode += treeList1_AfterDragNode;
            //
            // _tlcVisible
            //
            this._tlcVisible.Caption = "Visible";
            this._tlcVisible.ColumnEdit = this._tlcRepCheckBoxEdit;
            // This column binds to the layer's Visible property, and edits to it go through
            // _tlcRepCheckBoxEdit_EditValueChanging.
            this._tlcVisible.FieldName = "Visible";
            this._tlcVisible.Name = "_tlcVisible";
            this._tlcVisible.OptionsColumn.AllowMove = false;
            this._tlcVisible.OptionsColumn.AllowSize = false;
            this._tlcVisible.OptionsColumn.AllowSort = false;
            this._tlcVisible.OptionsColumn.FixedWidth = true;
            this._tlcVisible.VisibleIndex = 0;
            this._tlcVisible.Width = 50;
            //
            // _tlcRepCheckBoxEdit
            //
            this._tlcRepCheckBoxEdit.AutoHeight = false;
            this._tlcRepCheckBoxEdit.Name = "_tlcRepCheckBoxEdit";
            this._tlcRepCheckBoxEdit.EditValueChanging += _tlcRepCheckBoxEdit_EditValueChanging;
            //
            // _tlcName
            //
            this._tlcName.Caption = "Layer name";
            this._tlcName.FieldName = "Name";
            this._tlcName.MinWidth = 100;
            this._tlcName.Name = "_tlcName";
            // The name cell is read-only. MinWidth 100 keeps it readable, because the columns
            // around it have fixed widths and cannot be resized.
            this._tlcName.OptionsColumn.AllowEdit = false;
            this._tlcName.OptionsColumn.AllowMove = false;
            this._tlcName.OptionsColumn.AllowSort = false;
            this._tlcName.VisibleIndex = 1;
            this._tlcName.Width = 100;
            //
            // _tlcShowLabel
            //
            this._tlcShowLabel.Caption = "Labels On/Off";
            this._tlcShowLabel.ColumnEdit = this._tlcRepCheckBoxShowLabelEdit;
            this._tlcShowLabel.FieldName = "ShowLabel";
            this._tlcShowLabel.Name = "_tlcShowLabel";
            this._tlcShowLabel.OptionsColumn.AllowMove = false;
            this._tlcShowLabel.OptionsColumn.AllowSize = false;
            this._tlcShowLabel.OptionsColumn.AllowSort = false;
            this._tlcShowLabel.OptionsColumn.FixedWidth = true;
            this._tlcShowLabel.VisibleIndex = 2;
            this._tlcShowLabel.Width = 80;
            //
            // _tlcRepCheckBoxShowLabelEdit
            //
            this._tlcRepCheckBoxShowLabelEdit.AutoHeight = false;
            this._tlcRepCheckBoxShowLabelEdit.Name = "_tlcRepCheckBoxShowLabelEdit";
            this._tlcRepCheckBoxShowLabelEdit.EditValueChanging += _tlcRepCheckBoxShowLabelEdit_EditValueChanging;
            //
            // _tlcShownLabelType
            //
            this._tlcShownLabelType.Caption = "Label Kind";
            this._tlcShownLabelType.ColumnEdit = this._tlcRepComboBoxShowLabelTypeEdit;
            this._tlcShownLabelType.FieldName = "ShownLabelType";
            this._tlcShownLabelType.Name = "_tlcShownLabelType";
            this._tlcShownLabelType.OptionsColumn.AllowMove = false;
            this._tlcShownLabelType.OptionsColumn.AllowSize = false;
            this._tlcShownLabelType.OptionsColumn.AllowSort = false;
            this._tlcShownLabelType.OptionsColumn.FixedWidth = true;
            // VisibleIndex -1 keeps the label-kind column hidden, yet the check-box handlers below
            // still write ShownLabelType into it so the node's value follows the layer.
            this._tlcShownLabelType.VisibleIndex = -1;
            this._tlcShownLabelType.Width = 60;
            //
            //  _tlcRepComboBoxShowLabelTypeEdit
            //
            this._tlcRepComboBoxShowLabelTypeEdit.Enter += _tlcRepComboBoxShowLabelTypeEdit_Enter;
            // The user can only pick one of the listed label types and cannot type free text; the
            // list is filled when the editor is entered.
            this._tlcRepComboBoxShowLabelTypeEdit.TextEditStyle = TextEditStyles.DisableTextEditor;

            // 
            // LayerGuiControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(547, 266);
            this.Controls.Add(this.treeList1);
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._tlcRepCheckBoxEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._tlcRepCheckBoxShowLabelEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._tlcRepComboBoxShowLabelTypeEdit)).EndInit();
            this.ResumeLayout(false);

        }

        #region IGuiControl implementation
        /// <summary>
        /// Activation and deactivation need no work here, and the tree list keeps its binding
        /// across tab switches.
        /// </summary>
        void IGuiControl.Activate()
        {
        }

        void IGuiControl.Deactivate()
        {
        }
        /// <summary>
        /// The tab title comes from the translation table, so it follows the current language.
        /// </summary>
        string IGuiControl.Title
        {
            get { return LangTransManager.GetLangTrans(LangTransIds.LeftTabs_Layers); }
        }
        #endregion
        #region IBoDataSetConnector implementation

        /// <summary>
        /// Stores the manager for SetActiveLayerInDataSet and subscribes to its events. A null
        /// manager is stored as null and nothing is subscribed, which turns SetActiveLayerInDataSet
        /// into a no-op.
        /// </summary>
        void IBoDataSetConnector.AssignBoDataSetManager(BoDataSetManager boDataSetManager)
        {
            _boDataSetManager = boDataSetManager;

            if (_boDataSetManager == null)
                return;

            _boDataSetManager.GeoLayerInitialized += boDataSetManager_GeoLayerInitialized;
            _boDataSetManager.ClearAllCalled += boDataSetManager_ClearAllCalled;
        }

        /// <summary>
        /// After a clear-all the tree list is rebound to the manager's layer collection. Unlike the
        /// initialization handler, it neither resets the source first nor updates the active layer.
        /// </summary>
        private void boDataSetManager_ClearAllCalled(object sender, EventArgs e)
        {
            BoDataSetManager boDataSetManager = sender as BoDataSetManager;
            if (boDataSetManager == null)
                return;
            treeList1.DataSource = boDataSetManager.BoData.GeoLayers;
        }

        private void boDataSetManager_GeoLayerInitialized(object sender, EventArgs e)
        {
            BoDataSetManager boDataSetManager = sender as BoDataSetManager;

            if (boDataSetManager == null)
                return;

            // Clearing the source first makes the next assignment a real change, so the tree list
            // reloads even when GeoLayers is the same collection object as before.
            treeList1.DataSource = null;
            treeList1.DataSource = boDataSetManager.BoData.GeoLayers;
            // The currency manager of the new source reports each change of the current row, and
            // each report re-runs SetActiveLayerInDataSet. The call right after sets the active
            // layer for the freshly bound position.
            treeList1.BindingContext[treeList1.DataSource].CurrentItemChanged += LayerGuiControl_Changed;
            SetActiveLayerInDataSet();
        }
        #endregion

        private BoDataSetManager _boDataSetManager;

        private void LayerGuiControl_Changed(object sender, EventArgs e)
        {
            SetActiveLayerInDataSet();
        }

        /// <summary>
        /// Mirrors the current row into BoData.ActiveLayerName. Position -1 (no current row) gives
        /// an empty name, and so does a current item that is not an IGeoLayer. Otherwise the
        /// layer's Name is written.
        /// </summary>
        private void SetActiveLayerInDataSet()
        {
            if (_boDataSetManager == null)
                return;

            if (treeList1.BindingContext[treeList1.DataSource].Position == -1)
            {
                _boDataSetManager.BoData.ActiveLayerName = String.Empty;
                return;
            }
            var layer = treeList1.BindingContext[treeList1.DataSource].Current as IGeoLayer;
            if (layer == null)
            {
                _boDataSetManager.BoData.ActiveLayerName = String.Empty;
                return;
            }
            _boDataSetManager.BoData.ActiveLayerName = layer.Name;
        }

        /// <summary>
        /// Applies a ShowLabel toggle to the current layer while the edit is still pending; the
        /// handler reaches the tree list and its binding through the editor's Parent. If the new
        /// value equals the layer's ShowLabel, the handler returns at once, so the viewer is only
        /// redrawn on a real change.
        /// </summary>
        private void _tlcRepCheckBoxShowLabelEdit_EditValueChanging(object sender, ChangingEventArgs e)
        {
            var checkEdit = sender as CheckEdit;
            if (checkEdit == null) return;
            var tl = checkEdit.Parent as TreeList;
            if (tl == null) return;
            var layer = checkEdit.BindingContext[tl.DataSource].Current as IGeoLayer;
            if (layer == null) return;
            if ((bool)e.NewValue == layer.ShowLabel) return;
            layer.ShowLabel = (bool)e.NewValue;

            // ShownLabelType is copied from the layer into the hidden column of the selected node,
            // and only when exactly one node is selected.
            if (tl.Selection.Count == 1)
            {
                tl.Selection[0].SetValue(_tlcShownLabelType, layer.ShownLabelType);
            }
            // Redraws the map so the label change shows at once.
            GisViewFactory.Instance.Viewer.Refresh();
        }

        /// <summary>
        /// Refills the combo box with the current layer's AvailableLabelTypes each time the editor
        /// is entered. Earlier items are cleared first, so the one shared editor lists the choices
        /// of whichever layer is being edited.
        /// </summary>
        private void _tlcRepComboBoxShowLabelTypeEdit_Enter(object sender, EventArgs e)
        {
            var comboBox = sender as ComboBoxEdit;
            if (comboBox == null) return;
            var tl = comboBox.Parent as TreeList;
            if (tl == null) return;
            var layer = comboBox.BindingContext[tl.DataSource].Current as IGeoLayer;
            comboBox.Properties.Items.Clear();
            comboBox.Properties.Items.AddRange(layer.AvailableLabelTypes);
        }

        /// <summary>
        /// Sets the current layer's Visible from the pending value. It then copies ShowLabel and
        /// ShownLabelType from the layer into the first selected node, so those cells show the
        /// layer's values after the change.
        /// </summary>
        private void _tlcRepCheckBoxEdit_EditValueChanging(object sender, ChangingEventArgs e)
        {
            var checkEdit = sender as CheckEdit;
            if (checkEdit == null) return;
            var tl = checkEdit.Parent as TreeList;
            if (tl == null) return;
            var layer = checkEdit.BindingContext[tl.DataSource].Current as IGeoLayer;
            if (layer == null) return;
            layer.Visible = (bool)e.NewValue;
            tl.Selection[0].SetValue(_tlcShowLabel, layer.ShowLabel);
            tl.Selection[0].SetValue(_tlcShownLabelType, layer.ShownLabelType);
        }

        /// <summary>
        /// After a drop, the node's position among the top-level nodes becomes the new index of the
        /// binding's current layer. For example, a layer dropped at the top gets SetIndex(0). A
        /// null node, or a current item that is not an IGeoLayer, ends the handler without change.
        /// </summary>
        void treeList1_AfterDragNode(object sender, NodeEventArgs e)
        {
            if (e.Node == null)
                return;
            var iter = e.Node.TreeList.Nodes.IndexOf(e.Node);
            var layer = e.Node.TreeList.BindingContext[e.Node.TreeList.DataSource].Current as IGeoLayer;
            if (layer == null)
                return;
            layer.SetIndex(iter);
        }
    }
}
