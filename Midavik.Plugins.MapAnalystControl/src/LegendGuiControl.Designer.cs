namespace Midavik.Plugins.MapAnalystControl {
    
    
    partial class LegendGuiControl {
        
        /// <summary> 
        /// Designer variable used to keep track of non-visual components. 
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Disposes resources used by the control. 
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private DevExpress.XtraGrid.GridControl _legendGridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView gvLegendLayers;
        private DevExpress.XtraGrid.Columns.GridColumn colChosenColumn;
        private DevExpress.XtraGrid.Columns.GridColumn colMapName;
        private DevExpress.XtraGrid.Columns.GridColumn colRuleColor;
        private DevExpress.XtraEditors.Repository.RepositoryItemColorEdit repositoryItemColorEdit1;
        private DevExpress.XtraGrid.Columns.GridColumn colRuleValue;
        private System.Windows.Forms.Timer redrawTimer;
        private System.Windows.Forms.BindingSource bsChartType;
        private DevExpress.XtraGrid.Views.Grid.GridView gvLegendLayerItems;

        /// <summary> 
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
            this.gvLegendLayerItems = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colRuleColor = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemColorEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemColorEdit();
            this.colRuleValue = new DevExpress.XtraGrid.Columns.GridColumn();
            this._legendGridControl = new DevExpress.XtraGrid.GridControl();
            this.bsChartType = new System.Windows.Forms.BindingSource(this.components);
            this.gvLegendLayers = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colChosenColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colMapName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.redrawTimer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.gvLegendLayerItems)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemColorEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._legendGridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsChartType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvLegendLayers)).BeginInit();
            this.SuspendLayout();
            // 
            // gvLegendLayerItems
            // 
            this.gvLegendLayerItems.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colRuleColor,
            this.colRuleValue});
            this.gvLegendLayerItems.GridControl = this._legendGridControl;
            this.gvLegendLayerItems.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.VisibleAlways;
            this.gvLegendLayerItems.Name = "gvLegendLayerItems";
            this.gvLegendLayerItems.OptionsBehavior.Editable = false;
            this.gvLegendLayerItems.OptionsDetail.SmartDetailExpandButtonMode = DevExpress.XtraGrid.Views.Grid.DetailExpandButtonMode.CheckAllDetails;
            this.gvLegendLayerItems.OptionsView.ShowColumnHeaders = false;
            this.gvLegendLayerItems.OptionsView.ShowDetailButtons = false;
            this.gvLegendLayerItems.OptionsView.ShowGroupPanel = false;
            this.gvLegendLayerItems.OptionsView.ShowHorzLines = false;
            this.gvLegendLayerItems.OptionsView.ShowIndicator = false;
            this.gvLegendLayerItems.OptionsView.ShowVertLines = false;
            // 
            // colRuleColor
            // 
            this.colRuleColor.Caption = "RuleColor";
            this.colRuleColor.ColumnEdit = this.repositoryItemColorEdit1;
            this.colRuleColor.FieldName = "ItemColor";
            this.colRuleColor.MinWidth = 33;
            this.colRuleColor.Name = "colRuleColor";
            this.colRuleColor.OptionsColumn.FixedWidth = true;
            this.colRuleColor.OptionsColumn.ReadOnly = true;
            this.colRuleColor.Visible = true;
            this.colRuleColor.VisibleIndex = 0;
            this.colRuleColor.Width = 33;
            // 
            // repositoryItemColorEdit1
            // 
            this.repositoryItemColorEdit1.AutoHeight = false;
            this.repositoryItemColorEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemColorEdit1.Name = "repositoryItemColorEdit1";
            // 
            // colRuleValue
            // 
            this.colRuleValue.Caption = "RuleValue";
            this.colRuleValue.FieldName = "ItemText";
            this.colRuleValue.Name = "colRuleValue";
            this.colRuleValue.OptionsColumn.AllowSize = false;
            this.colRuleValue.Visible = true;
            this.colRuleValue.VisibleIndex = 1;
            // 
            // _legendGridControl
            // 
            this._legendGridControl.DataMember = "LegendLayers";
            this._legendGridControl.DataSource = this.bsChartType;
            this._legendGridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // _legendGridControl.EmbeddedNavigator
            // 
            this._legendGridControl.EmbeddedNavigator.Name = "";
            gridLevelNode1.LevelTemplate = this.gvLegendLayerItems;
            gridLevelNode1.RelationName = "LegendItems";
            this._legendGridControl.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode1});
            this._legendGridControl.Location = new System.Drawing.Point(0, 0);
            this._legendGridControl.MainView = this.gvLegendLayers;
            this._legendGridControl.Name = "_legendGridControl";
            this._legendGridControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemColorEdit1});
            this._legendGridControl.Size = new System.Drawing.Size(414, 318);
            this._legendGridControl.TabIndex = 0;
            this._legendGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvLegendLayers,
            this.gvLegendLayerItems});
            // 
            // bsChartType
            // 
            this.bsChartType.DataSource = typeof(PribeTia.Framework.LayerDataLib.LegendViews.LegendViewHandler);
            // 
            // gvLegendLayers
            // 
            this.gvLegendLayers.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colChosenColumn,
            this.colMapName});
            this.gvLegendLayers.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gvLegendLayers.GridControl = this._legendGridControl;
            this.gvLegendLayers.Name = "gvLegendLayers";
            this.gvLegendLayers.OptionsCustomization.AllowGroup = false;
            this.gvLegendLayers.OptionsDetail.AllowZoomDetail = false;
            this.gvLegendLayers.OptionsDetail.AutoZoomDetail = true;
            this.gvLegendLayers.OptionsDetail.ShowDetailTabs = false;
            this.gvLegendLayers.OptionsDetail.SmartDetailExpand = false;
            this.gvLegendLayers.OptionsDetail.SmartDetailExpandButtonMode = DevExpress.XtraGrid.Views.Grid.DetailExpandButtonMode.AlwaysEnabled;
            this.gvLegendLayers.OptionsView.RowAutoHeight = true;
            this.gvLegendLayers.OptionsView.ShowColumnHeaders = false;
            this.gvLegendLayers.OptionsView.ShowDetailButtons = false;
            this.gvLegendLayers.OptionsView.ShowGroupPanel = false;
            this.gvLegendLayers.OptionsView.ShowHorzLines = false;
            this.gvLegendLayers.OptionsView.ShowIndicator = false;
            // 
            // colChosenColumn
            // 
            this.colChosenColumn.Caption = "ChosenColumn";
            this.colChosenColumn.FieldName = "Definition";
            this.colChosenColumn.Name = "colChosenColumn";
            this.colChosenColumn.OptionsColumn.AllowEdit = false;
            this.colChosenColumn.Visible = true;
            this.colChosenColumn.VisibleIndex = 1;
            this.colChosenColumn.Width = 59;
            // 
            // colMapName
            // 
            this.colMapName.Caption = "MapName";
            this.colMapName.FieldName = "Caption";
            this.colMapName.Name = "colMapName";
            this.colMapName.OptionsColumn.AllowEdit = false;
            this.colMapName.OptionsColumn.ReadOnly = true;
            this.colMapName.Visible = true;
            this.colMapName.VisibleIndex = 0;
            this.colMapName.Width = 51;
            // 
            // redrawTimer
            // 
            this.redrawTimer.Tick += new System.EventHandler(this.redrawTimer_Tick);
            // 
            // LegendGuiControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._legendGridControl);
            this.Name = "LegendGuiControl";
            this.Size = new System.Drawing.Size(414, 318);
            ((System.ComponentModel.ISupportInitialize)(this.gvLegendLayerItems)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemColorEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._legendGridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsChartType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvLegendLayers)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
