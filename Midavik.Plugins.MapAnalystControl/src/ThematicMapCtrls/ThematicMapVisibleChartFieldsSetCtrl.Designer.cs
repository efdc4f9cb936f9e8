namespace Midavik.Plugins.MapAnalystControl.ThematicMapCtrls
{
    partial class ThematicMapVisibleChartFieldsSetCtrl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._gcRuleSet = new DevExpress.XtraGrid.GridControl();
            this._mainView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this._gcColor = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemColorEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemColorEdit();
            this._gcColumnName = new DevExpress.XtraGrid.Columns.GridColumn();
            this._rpItemColumnsDropDown = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this._gcLabel = new DevExpress.XtraGrid.Columns.GridColumn();
            this._rpItemLabelEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            ((System.ComponentModel.ISupportInitialize)(this._gcRuleSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._mainView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemColorEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._rpItemColumnsDropDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._rpItemLabelEdit)).BeginInit();
            this.SuspendLayout();
            // 
            // _gcRuleSet
            // 
            this._gcRuleSet.Dock = System.Windows.Forms.DockStyle.Fill;
            this._gcRuleSet.EmbeddedNavigator.Name = "";
            this._gcRuleSet.Location = new System.Drawing.Point(0, 0);
            this._gcRuleSet.MainView = this._mainView;
            this._gcRuleSet.Name = "_gcRuleSet";
            this._gcRuleSet.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this._rpItemLabelEdit,
            this._rpItemColumnsDropDown,
            this.repositoryItemColorEdit1});
            this._gcRuleSet.Size = new System.Drawing.Size(391, 293);
            this._gcRuleSet.TabIndex = 0;
            this._gcRuleSet.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this._mainView});
            // 
            // _mainView
            // 
            this._mainView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this._gcColor,
            this._gcColumnName,
            this._gcLabel});
            this._mainView.GridControl = this._gcRuleSet;
            this._mainView.Name = "_mainView";
            this._mainView.OptionsView.ShowGroupPanel = false;
            // 
            // _gcColor
            // 
            this._gcColor.Caption = "Symbol";
            this._gcColor.ColumnEdit = this.repositoryItemColorEdit1;
            this._gcColor.FieldName = "ChartElementColor";
            this._gcColor.MinWidth = 52;
            this._gcColor.Name = "_gcColor";
            this._gcColor.OptionsColumn.FixedWidth = true;
            this._gcColor.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            this._gcColor.Visible = true;
            this._gcColor.VisibleIndex = 0;
            this._gcColor.Width = 52;
            // 
            // repositoryItemColorEdit1
            // 
            this.repositoryItemColorEdit1.AutoHeight = false;
            this.repositoryItemColorEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemColorEdit1.Name = "repositoryItemColorEdit1";
            this.repositoryItemColorEdit1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
            // 
            // _gcColumnName
            // 
            this._gcColumnName.Caption = "Data column name";
            this._gcColumnName.ColumnEdit = this._rpItemColumnsDropDown;
            this._gcColumnName.FieldName = "ChartElementColumnName";
            this._gcColumnName.Name = "_gcColumnName";
            this._gcColumnName.Visible = true;
            this._gcColumnName.VisibleIndex = 1;
            this._gcColumnName.Width = 117;
            // 
            // _rpItemColumnsDropDown
            // 
            this._rpItemColumnsDropDown.ActionButtonIndex = 1;
            this._rpItemColumnsDropDown.AutoHeight = false;
            this._rpItemColumnsDropDown.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), "Expression", "columnExpression"),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._rpItemColumnsDropDown.HotTrackItems = false;
            this._rpItemColumnsDropDown.Name = "_rpItemColumnsDropDown";
            this._rpItemColumnsDropDown.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this._rpItemColumnsDropDown_ButtonClick);
            this._rpItemColumnsDropDown.EditValueChanged += new System.EventHandler(this._rpItemColumnsDropDown_EditValueChanged);
            // 
            // _gcLabel
            // 
            this._gcLabel.Caption = "Name in Legend";
            this._gcLabel.ColumnEdit = this._rpItemLabelEdit;
            this._gcLabel.FieldName = "ChartElementLabel";
            this._gcLabel.Name = "_gcLabel";
            this._gcLabel.Visible = true;
            this._gcLabel.VisibleIndex = 2;
            this._gcLabel.Width = 168;
            // 
            // _rpItemLabelEdit
            // 
            this._rpItemLabelEdit.AutoHeight = false;
            this._rpItemLabelEdit.Name = "_rpItemLabelEdit";
            // 
            // ThematicMapVisibleChartFieldsSetCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._gcRuleSet);
            this.Name = "ThematicMapVisibleChartFieldsSetCtrl";
            this.Size = new System.Drawing.Size(391, 293);
            ((System.ComponentModel.ISupportInitialize)(this._gcRuleSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._mainView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemColorEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._rpItemColumnsDropDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._rpItemLabelEdit)).EndInit();
            this.ResumeLayout(false);
        }

        private DevExpress.XtraGrid.GridControl _gcRuleSet;
        private DevExpress.XtraGrid.Views.Grid.GridView _mainView;
        private DevExpress.XtraGrid.Columns.GridColumn _gcColor;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit _rpItemLabelEdit;
        private DevExpress.XtraGrid.Columns.GridColumn _gcColumnName;
        private DevExpress.XtraGrid.Columns.GridColumn _gcLabel;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox _rpItemColumnsDropDown;
        private DevExpress.XtraEditors.Repository.RepositoryItemColorEdit repositoryItemColorEdit1;
    }
}
