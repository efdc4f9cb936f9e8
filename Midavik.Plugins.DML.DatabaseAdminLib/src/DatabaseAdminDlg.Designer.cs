namespace Midavik.Plugins.DML.DatabaseAdminLib
{
    partial class DatabaseAdminDlg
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
            DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
            this.gridEmptyView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn3 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn4 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn5 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridDataRecordsView = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.btnDelAllStatsSeries = new DevExpress.XtraEditors.SimpleButton();
            this.btnDelAllProjSeries = new DevExpress.XtraEditors.SimpleButton();
            this.btnDelDataSeries = new DevExpress.XtraEditors.SimpleButton();
            this.btnViewDataSeries = new DevExpress.XtraEditors.SimpleButton();
            this.btnCreateProjDB = new DevExpress.XtraEditors.SimpleButton();
            this.btnCreateStatsDB = new DevExpress.XtraEditors.SimpleButton();
            this.lblStatisticsDatabase = new DevExpress.XtraEditors.LabelControl();
            this.lblProjectDatabase = new DevExpress.XtraEditors.LabelControl();
            this.lblDataSeriesName = new DevExpress.XtraEditors.LabelControl();
            this.lblDataSeriesType = new DevExpress.XtraEditors.LabelControl();
            this.edStatisticsDatabase = new DevExpress.XtraEditors.ButtonEdit();
            this.edProjectDatabase = new DevExpress.XtraEditors.ButtonEdit();
            this.edDataSeriesType = new DevExpress.XtraEditors.TextEdit();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.cbDataSeriesName = new DevExpress.XtraEditors.ComboBoxEdit();
            this.panelControl2 = new DevExpress.XtraEditors.PanelControl();
            this.lblDataRecordsView = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.gridEmptyView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridDataRecordsView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edStatisticsDatabase.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edProjectDatabase.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edDataSeriesType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbDataSeriesName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).BeginInit();
            this.panelControl2.SuspendLayout();
            this.SuspendLayout();
            // 
            // gridEmptyView
            // 
            this.gridEmptyView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumn1,
            this.gridColumn2,
            this.gridColumn3,
            this.gridColumn4,
            this.gridColumn5});
            this.gridEmptyView.GridControl = this.gridDataRecordsView;
            this.gridEmptyView.Name = "gridEmptyView";
            this.gridEmptyView.OptionsBehavior.Editable = false;
            this.gridEmptyView.OptionsView.ColumnAutoWidth = false;
            this.gridEmptyView.OptionsView.ShowGroupPanel = false;
            // 
            // gridColumn1
            // 
            this.gridColumn1.Name = "gridColumn1";
            this.gridColumn1.Visible = true;
            this.gridColumn1.VisibleIndex = 0;
            // 
            // gridColumn2
            // 
            this.gridColumn2.Name = "gridColumn2";
            this.gridColumn2.Visible = true;
            this.gridColumn2.VisibleIndex = 1;
            // 
            // gridColumn3
            // 
            this.gridColumn3.Name = "gridColumn3";
            this.gridColumn3.Visible = true;
            this.gridColumn3.VisibleIndex = 2;
            // 
            // gridColumn4
            // 
            this.gridColumn4.Name = "gridColumn4";
            this.gridColumn4.Visible = true;
            this.gridColumn4.VisibleIndex = 3;
            // 
            // gridColumn5
            // 
            this.gridColumn5.Name = "gridColumn5";
            this.gridColumn5.Visible = true;
            this.gridColumn5.VisibleIndex = 4;
            // 
            // gridDataRecordsView
            // 
            this.gridDataRecordsView.EmbeddedNavigator.Name = "";
            gridLevelNode1.LevelTemplate = this.gridEmptyView;
            gridLevelNode1.RelationName = "Level1";
            this.gridDataRecordsView.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode1});
            this.gridDataRecordsView.Location = new System.Drawing.Point(14, 35);
            this.gridDataRecordsView.MainView = this.gridView1;
            this.gridDataRecordsView.Name = "gridDataRecordsView";
            this.gridDataRecordsView.Size = new System.Drawing.Size(622, 312);
            this.gridDataRecordsView.TabIndex = 0;
            this.gridDataRecordsView.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1,
            this.gridEmptyView});
            // 
            // gridView1
            // 
            this.gridView1.GridControl = this.gridDataRecordsView;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.Editable = false;
            this.gridView1.OptionsCustomization.AllowColumnMoving = false;
            this.gridView1.OptionsCustomization.AllowGroup = false;
            this.gridView1.OptionsMenu.EnableFooterMenu = false;
            this.gridView1.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridView1.OptionsView.ColumnAutoWidth = false;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.Click += new System.EventHandler(this.gridView1_Click);
            this.gridView1.ShowGridMenu += new DevExpress.XtraGrid.Views.Grid.GridMenuEventHandler(this.gridView1_ShowGridMenu);
            // 
            // btnDelAllStatsSeries
            // 
            this.btnDelAllStatsSeries.Enabled = false;
            this.btnDelAllStatsSeries.Location = new System.Drawing.Point(377, 19);
            this.btnDelAllStatsSeries.Name = "btnDelAllStatsSeries";
            this.btnDelAllStatsSeries.Size = new System.Drawing.Size(123, 23);
            this.btnDelAllStatsSeries.TabIndex = 7;
            this.btnDelAllStatsSeries.Text = "Delete All Data Series";
            // 
            // btnDelAllProjSeries
            // 
            this.btnDelAllProjSeries.Enabled = false;
            this.btnDelAllProjSeries.Location = new System.Drawing.Point(377, 48);
            this.btnDelAllProjSeries.Name = "btnDelAllProjSeries";
            this.btnDelAllProjSeries.Size = new System.Drawing.Size(123, 23);
            this.btnDelAllProjSeries.TabIndex = 9;
            this.btnDelAllProjSeries.Text = "Delete All Data Series";
            this.btnDelAllProjSeries.Click += new System.EventHandler(this.btnDelAllProjSeries_Click);
            // 
            // btnDelDataSeries
            // 
            this.btnDelDataSeries.Enabled = false;
            this.btnDelDataSeries.Location = new System.Drawing.Point(377, 76);
            this.btnDelDataSeries.Name = "btnDelDataSeries";
            this.btnDelDataSeries.Size = new System.Drawing.Size(123, 23);
            this.btnDelDataSeries.TabIndex = 11;
            this.btnDelDataSeries.Text = "Delete Data Series";
            this.btnDelDataSeries.Click += new System.EventHandler(this.btnDelDataSeries_Click);
            // 
            // btnViewDataSeries
            // 
            this.btnViewDataSeries.Enabled = false;
            this.btnViewDataSeries.Location = new System.Drawing.Point(510, 76);
            this.btnViewDataSeries.Name = "btnViewDataSeries";
            this.btnViewDataSeries.Size = new System.Drawing.Size(123, 23);
            this.btnViewDataSeries.TabIndex = 12;
            this.btnViewDataSeries.Text = "View Data Series";
            this.btnViewDataSeries.Click += new System.EventHandler(this.btnViewDataSeries_Click);
            // 
            // btnCreateProjDB
            // 
            this.btnCreateProjDB.Location = new System.Drawing.Point(510, 48);
            this.btnCreateProjDB.Name = "btnCreateProjDB";
            this.btnCreateProjDB.Size = new System.Drawing.Size(123, 23);
            this.btnCreateProjDB.TabIndex = 10;
            this.btnCreateProjDB.Text = "Create Project DB";
            this.btnCreateProjDB.Click += new System.EventHandler(this.btnCreateProjDB_Click);
            // 
            // btnCreateStatsDB
            // 
            this.btnCreateStatsDB.Enabled = false;
            this.btnCreateStatsDB.Location = new System.Drawing.Point(510, 19);
            this.btnCreateStatsDB.Name = "btnCreateStatsDB";
            this.btnCreateStatsDB.Size = new System.Drawing.Size(123, 23);
            this.btnCreateStatsDB.TabIndex = 8;
            this.btnCreateStatsDB.Text = "Create Statistics DB";
            // 
            // lblStatisticsDatabase
            // 
            this.lblStatisticsDatabase.Location = new System.Drawing.Point(12, 24);
            this.lblStatisticsDatabase.Name = "lblStatisticsDatabase";
            this.lblStatisticsDatabase.Size = new System.Drawing.Size(95, 13);
            this.lblStatisticsDatabase.TabIndex = 6;
            this.lblStatisticsDatabase.Text = "Statistics database:";
            // 
            // lblProjectDatabase
            // 
            this.lblProjectDatabase.Location = new System.Drawing.Point(12, 53);
            this.lblProjectDatabase.Name = "lblProjectDatabase";
            this.lblProjectDatabase.Size = new System.Drawing.Size(86, 13);
            this.lblProjectDatabase.TabIndex = 7;
            this.lblProjectDatabase.Text = "Project database:";
            // 
            // lblDataSeriesName
            // 
            this.lblDataSeriesName.Location = new System.Drawing.Point(12, 81);
            this.lblDataSeriesName.Name = "lblDataSeriesName";
            this.lblDataSeriesName.Size = new System.Drawing.Size(87, 13);
            this.lblDataSeriesName.TabIndex = 8;
            this.lblDataSeriesName.Text = "Data series name:";
            // 
            // lblDataSeriesType
            // 
            this.lblDataSeriesType.Location = new System.Drawing.Point(12, 108);
            this.lblDataSeriesType.Name = "lblDataSeriesType";
            this.lblDataSeriesType.Size = new System.Drawing.Size(83, 13);
            this.lblDataSeriesType.TabIndex = 9;
            this.lblDataSeriesType.Text = "Data series type:";
            // 
            // edStatisticsDatabase
            // 
            this.edStatisticsDatabase.Enabled = false;
            this.edStatisticsDatabase.Location = new System.Drawing.Point(125, 21);
            this.edStatisticsDatabase.Name = "edStatisticsDatabase";
            this.edStatisticsDatabase.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.edStatisticsDatabase.Size = new System.Drawing.Size(184, 20);
            this.edStatisticsDatabase.TabIndex = 1;
            this.edStatisticsDatabase.ButtonPressed += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.edStatisticsDatabase_ButtonPressed);
            // 
            // edProjectDatabase
            // 
            this.edProjectDatabase.Location = new System.Drawing.Point(125, 50);
            this.edProjectDatabase.Name = "edProjectDatabase";
            this.edProjectDatabase.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.edProjectDatabase.Size = new System.Drawing.Size(184, 20);
            this.edProjectDatabase.TabIndex = 3;
            this.edProjectDatabase.ButtonPressed += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.edProjectDatabase_ButtonPressed);
            // 
            // edDataSeriesType
            // 
            this.edDataSeriesType.Enabled = false;
            this.edDataSeriesType.Location = new System.Drawing.Point(125, 105);
            this.edDataSeriesType.Name = "edDataSeriesType";
            this.edDataSeriesType.Properties.ReadOnly = true;
            this.edDataSeriesType.Size = new System.Drawing.Size(184, 20);
            this.edDataSeriesType.TabIndex = 6;
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.btnCreateProjDB);
            this.panelControl1.Controls.Add(this.edDataSeriesType);
            this.panelControl1.Controls.Add(this.btnDelAllStatsSeries);
            this.panelControl1.Controls.Add(this.cbDataSeriesName);
            this.panelControl1.Controls.Add(this.btnDelAllProjSeries);
            this.panelControl1.Controls.Add(this.edProjectDatabase);
            this.panelControl1.Controls.Add(this.btnDelDataSeries);
            this.panelControl1.Controls.Add(this.edStatisticsDatabase);
            this.panelControl1.Controls.Add(this.btnCreateStatsDB);
            this.panelControl1.Controls.Add(this.lblDataSeriesType);
            this.panelControl1.Controls.Add(this.btnViewDataSeries);
            this.panelControl1.Controls.Add(this.lblDataSeriesName);
            this.panelControl1.Controls.Add(this.lblStatisticsDatabase);
            this.panelControl1.Controls.Add(this.lblProjectDatabase);
            this.panelControl1.Location = new System.Drawing.Point(12, 2);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(650, 165);
            this.panelControl1.TabIndex = 14;
            // 
            // cbDataSeriesName
            // 
            this.cbDataSeriesName.Enabled = false;
            this.cbDataSeriesName.Location = new System.Drawing.Point(125, 78);
            this.cbDataSeriesName.Name = "cbDataSeriesName";
            this.cbDataSeriesName.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbDataSeriesName.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cbDataSeriesName.Size = new System.Drawing.Size(184, 20);
            this.cbDataSeriesName.TabIndex = 5;
            this.cbDataSeriesName.SelectedIndexChanged += new System.EventHandler(this.cbDataSeriesName_SelectedIndexChanged);
            // 
            // panelControl2
            // 
            this.panelControl2.Controls.Add(this.gridDataRecordsView);
            this.panelControl2.Controls.Add(this.lblDataRecordsView);
            this.panelControl2.Location = new System.Drawing.Point(13, 174);
            this.panelControl2.Name = "panelControl2";
            this.panelControl2.Size = new System.Drawing.Size(649, 354);
            this.panelControl2.TabIndex = 15;
            // 
            // lblDataRecordsView
            // 
            this.lblDataRecordsView.Location = new System.Drawing.Point(11, 9);
            this.lblDataRecordsView.Name = "lblDataRecordsView";
            this.lblDataRecordsView.Size = new System.Drawing.Size(90, 13);
            this.lblDataRecordsView.TabIndex = 14;
            this.lblDataRecordsView.Text = "Data Records View";
            // 
            // DatabaseAdminDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(674, 540);
            this.Controls.Add(this.panelControl2);
            this.Controls.Add(this.panelControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DatabaseAdminDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = " Database Administrator";
            this.Load += new System.EventHandler(this.DatabaseAdminDlg_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridEmptyView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridDataRecordsView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edStatisticsDatabase.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edProjectDatabase.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edDataSeriesType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.panelControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbDataSeriesName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).EndInit();
            this.panelControl2.ResumeLayout(false);
            this.panelControl2.PerformLayout();
            this.ResumeLayout(false);
        }

        private DevExpress.XtraEditors.SimpleButton btnDelAllStatsSeries;
        private DevExpress.XtraEditors.SimpleButton btnDelAllProjSeries;
        private DevExpress.XtraEditors.SimpleButton btnDelDataSeries;
        private DevExpress.XtraEditors.SimpleButton btnViewDataSeries;
        private DevExpress.XtraEditors.SimpleButton btnCreateProjDB;
        private DevExpress.XtraEditors.SimpleButton btnCreateStatsDB;
        private DevExpress.XtraEditors.LabelControl lblStatisticsDatabase;
        private DevExpress.XtraEditors.LabelControl lblProjectDatabase;
        private DevExpress.XtraEditors.LabelControl lblDataSeriesName;
        private DevExpress.XtraEditors.LabelControl lblDataSeriesType;
        private DevExpress.XtraEditors.ButtonEdit edStatisticsDatabase;
        private DevExpress.XtraEditors.ButtonEdit edProjectDatabase;
        private DevExpress.XtraEditors.TextEdit edDataSeriesType;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.PanelControl panelControl2;
        private DevExpress.XtraGrid.GridControl gridDataRecordsView;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraEditors.LabelControl lblDataRecordsView;
        private DevExpress.XtraEditors.ComboBoxEdit cbDataSeriesName;
        private DevExpress.XtraGrid.Views.Grid.GridView gridEmptyView;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn2;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn3;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn4;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn5;
    }
}
