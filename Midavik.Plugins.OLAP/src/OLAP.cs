/*
 * Shows the geo-unit data of the current business-object data set in a DevExpress pivot grid and
 * rebuilds it whenever layers, data series or the unit tree change. Every change event only calls
 * ReloadData, which restarts redrawTimer. When the timer fires, InitializeDatatable rebuilds the
 * fields and a flat DataTable with one row per unit group: level names, unit name, decimal data
 * columns, then Guid columns for the unit and its ancestors. Expression columns get a custom
 * summary, which reads those Guid columns through assignedDataTable and fetches per-level values
 * from levelToU2vc. AssignBoDataSetManager must run before the first tick, because the rebuild
 * reads _boDataSetManager.
 */
using System;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using Midavik.Framework.BusinessObjects.Access;
using Midavik.Framework.BusinessObjects.Geo;
using Midavik.Framework.BusinessObjects.Helpers;
using Midavik.Framework.BusinessObjects.Interfaces;
using Midavik.Framework.Common.Templates;
using Midavik.Framework.Common.HelpLib;
using PribeTia.Framework.DataManagerLib.Common;
using PribeTia.Framework.DataManagerLib.DataMediator;
using Midavik.Framework.Gui.GuiCtrl.Attributes;
using Midavik.Framework.Gui.GuiCtrl.Enums;
using Midavik.Framework.Gui.GuiCtrl.Interfaces;
using Midavik.Framework.LangTransRes;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Data;
using DevExpress.XtraPivotGrid;
using System.Windows.Forms;
using Midavik.Framework.BusinessObjects.Collections;
using PribeTia.Framework.LayerDataLib;
using PribeTia.Framework.LayerDataLib.XsdImpl;
using PribeTia.Framework.GisGraphicsLib.Gis;

namespace Midavik.Plugins.OLAP
{
    [GuiTabUserControl(GuiPanelGroup.GroupMain, 2)]
    public class OLAP : XtraUserControl, IGuiControl, IBoDataSetConnector
    {

        /// <summary>
        /// Lock taken around every change to redrawTimer.Enabled, so the restart in ReloadData and
        /// the stop in redrawTimer_Tick do not interleave.
        /// </summary>
        private object insideTick = new object();
        private BoDataSetManager _boDataSetManager;
        /// <summary>
        /// Per-level value collections keyed by LevelKey, which is also the pivot field name of
        /// that level, so CustomSummary can find one from e.RowField.FieldName; replaced on every
        /// rebuild.
        /// </summary>
        private Dictionary<string, IUnitToValuesCollection> levelToU2vc;
        /// <summary>
        /// The table last bound to the grid; CustomSummary maps drill-down ListSourceRowIndex
        /// values back to its rows to read the hidden __level Guid columns.
        /// </summary>
        private DataTable assignedDataTable;

        /// <summary>
        /// Конструктор
        /// </summary>
        public OLAP()
        {
            // PivotGridLocalizer.Active is static, so this replacement applies to every pivot grid
            // in the application; it is set before InitializeComponent creates this one.
            CustomLocalizer customLocalizer = new CustomLocalizer();
            DevExpress.XtraPivotGrid.Localization.PivotGridLocalizer.Active = customLocalizer;
            InitializeComponent();
        }

        #region IGuiControl Members

        void IGuiControl.Activate()
        {
            // Only schedules a rebuild, so the grid refreshes after the timer fires rather than
            // during Activate.
            ReloadData();
            ApplicationState.Instance.MapEditionMode = MapEditionMode.AnalisisMode;
            
        }

        void IGuiControl.Deactivate()
        {
        }

        string IGuiControl.Title
        {
            //Заголовок вкладки
            get { return LangTransManager.GetLangTrans(LangTransIds.RightTabs_DataTable); }
        }

        #endregion



        #region IBoDataSetConnector Members

        /// <summary>
        /// Every handler subscribed here forwards to ReloadData, and both tree-node events share
        /// one handler, so any burst of these events collapses into one rebuild.
        /// </summary>
        void IBoDataSetConnector.AssignBoDataSetManager(BoDataSetManager boDataSetManager)
        {
            _boDataSetManager = boDataSetManager;
            
            ((IAllLayerManager)AllLayersManager.Instance).LayersReloaded += OLAP_LayersReloaded;
            ((IAllLayerManager)AllLayersManager.Instance).LayerPropertyChanged += OLAP_LayerPropertyChanged;
            ((IAllLayerManager)AllLayersManager.Instance).LayerAdded += OLAP_LayerAdded;
            ((IAllLayerManager)AllLayersManager.Instance).LayerRemoved += OLAP_LayerRemoved; 

            DataManager.Instance.DataSeriesManager.DataSeriesCollectionModified += DataSeriesManager_DataSeriesCollectionModified;
            _boDataSetManager.TreeNodeCollectionChanged += TreeNodeCollectionChanged;
            _boDataSetManager.TreeNodeCollectionChanged2 += TreeNodeCollectionChanged;

        }

        private void TreeNodeCollectionChanged(object sender, EventArgs e)
        {
           ReloadData();
        }

        private void OLAP_LayerAdded(object sender, EventArgs e)
        {
            ReloadData();
        }

        private void OLAP_LayerRemoved(object sender, EventArgs e)
        {
            ReloadData(); 
        }

        private void DataSeriesManager_DataSeriesCollectionModified(object sender, EventArgs e)
        {
            ReloadData(); 
        }

        private void OLAP_LayerPropertyChanged(object sender, EventArgs e)
        {
            ReloadData();
        }

        private void OLAP_LayersReloaded(object sender, EventArgs e)
        {
            ReloadData();
        }


        /// <summary>
        /// Debounces: turning the timer off and on restarts its interval, so events arriving within
        /// one interval end in a single InitializeDatatable call after the last of them. The
        /// interval is not set in InitializeComponent, so it is the WinForms Timer default.
        /// </summary>
        private void ReloadData()
        {
            lock (insideTick)
            {
                redrawTimer.Enabled = false;
                redrawTimer.Enabled = true;
            }
        }

        private void InitializeDatatable()
        {
            // Detaches the old table before the fields are rebuilt; Fields.Clear also removes the
            // designer-created pivotGridField1 on the first rebuild.
            pivotGridControl1.DataSource = null;
            pivotGridControl1.Fields.Clear();

            PribeTia.Framework.DataManagerLib.DataMediator.IDataSerie selectionDataserie = null;
            // Only the first unit-data series supplies columns; with none, only expression
            // columns appear.
            foreach (IDataSerie dataserie in DataManager.Instance.DataSeriesManager.Series)
            {
                if (dataserie.SerieKind == DataSerieKind.DataToUnits)
                {
                    selectionDataserie = dataserie;
                    break;
                }
            }

            // Three parallel lists indexed by data-column position: definition with an
            // is-expression flag, caption, and .NET type name. Types are recorded only for series
            // columns, which are added first, so an index below dataseriesColTypes.Count is a
            // series column and any later index is an expression column.
            List<KeyValuePair<string, bool>> dataseriesCols = new List<KeyValuePair<string, bool>>();
            List<string> dataseriesTitles = new List<string>();
            List<string> dataseriesColTypes = new List<string>();

            // select the data columns from the current dataseries
            if (selectionDataserie != null)
            {
                foreach (IDataColumn dataserieCol in selectionDataserie.DataColumns)
                {
                    dataseriesCols.Add(new KeyValuePair<string, bool>(dataserieCol.ColumnName, false));
                    dataseriesTitles.Add(dataserieCol.ColumnName);
                    dataseriesColTypes.Add(dataserieCol.ColumnType);
                }
            }

            // first process the chart's data definitions...
            foreach (AnalystLayerBase layer in AllLayersManager.Instance.Layers)
            {
                RangeLayerType rangeLayer = layer as RangeLayerType;
                if (rangeLayer != null)
                {
                    if (rangeLayer.IsExpression)
                    {
                        // An expression column uses the layer's Definition as its value key and
                        // its Caption as title; no type is recorded for it.
                        dataseriesCols.Add(new KeyValuePair<string, bool>(rangeLayer.Definition, true));
                        dataseriesTitles.Add(rangeLayer.Caption);
                    }
                }
                else
                {
                    ThematicMapChartType chartLayer = layer as ThematicMapChartType;
                    if (chartLayer != null)
                    {
                        if (chartLayer.DataDefinitions != null)
                        {
                            foreach (ThematicMapChartDataDefType dataDef in chartLayer.DataDefinitions)
                            {
                                if (dataDef.IsExpression)
                                {
                                    dataseriesCols.Add(new KeyValuePair<string, bool>(dataDef.Definition, true));
                                    // A chart definition without a label falls back to its
                                    // Definition text as title.
                                    if (string.IsNullOrEmpty(dataDef.Label))
                                    {
                                        dataseriesTitles.Add(dataDef.Definition);
                                    }
                                    else
                                    {
                                        dataseriesTitles.Add(dataDef.Label);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Values for the active layer's units, one per entry of dataseriesCols in the same
            // order, read below with GetValue(unitGuid, index).
            IUnitToValuesCollection u2vc = GisViewFactory.Instance.Viewer.GetUnitToValuesCollection(_boDataSetManager.BoData.ActiveLayerName, dataseriesCols);
            levelToU2vc = new Dictionary<string, IUnitToValuesCollection>();

            DataTable dataTable = new DataTable();

            // For each level i this adds its name column at table index i, a row-area field named
            // by LevelKey, and Tag = i + 1, which names the hidden __level{i+1} column used by
            // CustomSummary.
            for (int i = 0; i < _boDataSetManager.BoData.NamesOfLevels.Count; i++)
            {
                levelToU2vc[_boDataSetManager.BoData.NamesOfLevels[i].LevelKey] = GisViewFactory.Instance.Viewer.GetUnitToValuesCollection(_boDataSetManager.BoData.NamesOfLevels[i].LevelKey, dataseriesCols);

                dataTable.Columns.Add(_boDataSetManager.BoData.NamesOfLevels[i].LevelKey);

                DevExpress.XtraPivotGrid.PivotGridField fieldLevel = pivotGridControl1.Fields.Add(_boDataSetManager.BoData.NamesOfLevels[i].LevelKey, PivotArea.RowArea);
                fieldLevel.Caption = _boDataSetManager.BoData.NamesOfLevels[i].LevelCaption;
                fieldLevel.Tag = i + 1;
            }

            // Unit sits at index L, right after the L level columns; rows are filled by position,
            // so the column order must match the add order here.
            dataTable.Columns.Add("Unit");
            pivotGridControl1.Fields.Add("Unit", PivotArea.RowArea);


            for (int i = 0; i < dataseriesTitles.Count; i++)
            {
                // Names are zero-padded to four digits, e.g. i = 7 gives datacol0007; the data
                // columns occupy indices L + 1 to L + D.
                dataTable.Columns.Add("datacol" + i.ToString("0000"), typeof(decimal));
                DevExpress.XtraPivotGrid.PivotGridField field = pivotGridControl1.Fields.Add("datacol" + i.ToString("0000"), PivotArea.DataArea);
                field.ValueFormat.FormatType = FormatType.Custom;
                field.CellFormat.FormatType = FormatType.Custom;
                // Int32 columns show whole numbers, Double two decimals, and any other series type
                // is hidden; expression columns have no type entry and get two decimals.
                if (dataseriesColTypes.Count > i)
                {
                    switch (dataseriesColTypes[i])
                    {
                        case "System.Int32":
                            field.ValueFormat.FormatString = "N0";
                            field.CellFormat.FormatString = "N0";
                            break;
                        case "System.Double":
                            field.ValueFormat.FormatString = "N2";
                            field.CellFormat.FormatString = "N2";
                            break;
                        default:
                            field.Visible = false;
                            break;
                    }
                }
                else
                {
                    field.ValueFormat.FormatString = "N2";
                    field.CellFormat.FormatString = "N2";
                }
                field.Caption = dataseriesTitles[i];
                // Only expression fields get a custom summary and a Tag, the index into
                // dataseriesCols later passed to GetValue; series fields keep the default summary
                // and a null Tag.
                if (dataseriesCols[i].Value)
                {
                    field.SummaryType = DevExpress.Data.PivotGrid.PivotSummaryType.Custom;
                    field.Tag = i;
                }
            }

            // L + 1 Guid columns: __level0 holds the unit's own id, __level1 to __levelL the map
            // unit assigned to the ancestor at that level. Example with L = 2 and D = 3: level
            // names at 0-1, Unit at 2, data at 3-5, __level0 to __level2 at 6-8.
            for (int i = 0; i <= _boDataSetManager.BoData.NamesOfLevels.Count; i++)
            {
                dataTable.Columns.Add("__level" + i.ToString(), typeof(System.Guid));
            }

            foreach (GeoUnitGroup geoGroup in _boDataSetManager.BoData.AllGeoUnitGroups)
            {
                DataRow drow = dataTable.NewRow();
                // Only the group's first unit supplies the row's name, id and data values.
                GeoUnit geoUnit = geoGroup[0];

                // Unassigned groups repeat the parent name on every level. Their __level1.. columns
                // stay DBNull, so level summaries show "--".
                if (geoGroup.Parent.NodeType == TreeNodeType.UNASSIGNED)
                {
                    for (int i = 0; i < _boDataSetManager.BoData.NamesOfLevels.Count; i++)
                    {
                        drow[i] = geoGroup.Parent.NodeName; 
                    }
                }
                else
                {
                    // Walks up from the grandparent and fills the level columns from the deepest
                    // (index L - 1) toward 0, stopping at a node without Value; it relies on the
                    // chain having at most L such ancestors, and with fewer the top level columns
                    // stay DBNull.
                    int level = _boDataSetManager.BoData.NamesOfLevels.Count - 1;
                    for (GeoTreeNode parentNode = geoGroup.Parent.Parent; parentNode != null && parentNode.Value != null; parentNode = parentNode.Parent as GeoTreeNode)
                    {
                        drow[level] = parentNode.Value.NodeName;
                        level--;
                    }
                }

                // baseCol steps through the layout: L for Unit, L + 1 for the first data column,
                // then L + 1 + D for __level0.
                int baseCol = _boDataSetManager.BoData.NamesOfLevels.Count;
                drow[baseCol] = geoGroup[0].Name;
                baseCol++;
                for (int i = 0; i < dataseriesCols.Count; i++)
                {
                    drow[baseCol + i] = u2vc.GetValue(GuidHelper.IntToGuid(geoGroup[0].UniqueId), i);
                }
                baseCol += dataseriesCols.Count;
                drow[baseCol] = GuidHelper.IntToGuid(geoGroup[0].UniqueId);

                // Same upward walk as above, so the ancestor whose name went to level column k
                // writes its assigned map unit to __level{k+1}, matching that level field's Tag;
                // an ancestor without one gets DBNull.
                int backupLevel = _boDataSetManager.BoData.NamesOfLevels.Count;
                for (GeoTreeNode parentNode = geoGroup.Parent.Parent; parentNode != null && parentNode.Value != null; parentNode = parentNode.Parent as GeoTreeNode)
                {
                    drow[backupLevel + baseCol] = parentNode.Value.AssignedMapUnit.HasValue ? (object)parentNode.Value.AssignedMapUnit.Value : System.DBNull.Value;

                    backupLevel--;
                }
                dataTable.Rows.Add(drow);
            }

            // assignedDataTable is set in the same statement as DataSource, so CustomSummary
            // indexes the same table the grid reads.
            dataTable.AcceptChanges();

            pivotGridControl1.DataSource = assignedDataTable = dataTable;
        }

        #endregion


        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            this.components = new System.ComponentModel.Container();
            this.pivotGridControl1 = new DevExpress.XtraPivotGrid.PivotGridControl();
            this.pivotGridField1 = new DevExpress.XtraPivotGrid.PivotGridField();
            this.redrawTimer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pivotGridControl1)).BeginInit();
            this.SuspendLayout();
            // 
            // pivotGridControl1
            // 
            this.pivotGridControl1.Cursor = System.Windows.Forms.Cursors.Default;
            this.pivotGridControl1.DataMember = null;
            this.pivotGridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pivotGridControl1.Fields.AddRange(new DevExpress.XtraPivotGrid.PivotGridField[] {
            this.pivotGridField1});
            this.pivotGridControl1.Location = new System.Drawing.Point(0, 0);
            this.pivotGridControl1.Name = "pivotGridControl1";
            this.pivotGridControl1.OptionsCustomization.AllowDrag = false;
            this.pivotGridControl1.OptionsView.ShowColumnHeaders = false;
            this.pivotGridControl1.OptionsView.ShowDataHeaders = false;
            this.pivotGridControl1.OptionsView.ShowFilterHeaders = false;
            this.pivotGridControl1.OptionsView.ShowRowHeaders = false;
            this.pivotGridControl1.Size = new System.Drawing.Size(1001, 579);
            this.pivotGridControl1.TabIndex = 0;
            this.pivotGridControl1.CustomSummary += new DevExpress.XtraPivotGrid.PivotGridCustomSummaryEventHandler(this.pivotGridControl1_CustomSummary);
            // 
            // pivotGridField1
            // 
            this.pivotGridField1.Area = DevExpress.XtraPivotGrid.PivotArea.ColumnArea;
            this.pivotGridField1.AreaIndex = 0;
            this.pivotGridField1.CellFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.pivotGridField1.Name = "pivotGridField1";
            // 
            // redrawTimer
            // 
            this.redrawTimer.Tick += new System.EventHandler(this.redrawTimer_Tick);
            // 
            // OLAP
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pivotGridControl1);
            this.Name = "OLAP";
            this.Size = new System.Drawing.Size(1001, 579);
            ((System.ComponentModel.ISupportInitialize)(this.pivotGridControl1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraPivotGrid.PivotGridControl pivotGridControl1;
        private DevExpress.XtraPivotGrid.PivotGridField pivotGridField1;
        private System.Windows.Forms.Timer redrawTimer;

        private void redrawTimer_Tick(object sender, EventArgs e)
        {
            // Stops the timer so it fires once per ReloadData burst.
            lock (insideTick)
            {
                redrawTimer.Enabled = false;
            }

            // If called from a thread other than the control's, this re-runs itself through Invoke
            // and returns, so InitializeDatatable runs on the UI thread; the re-entry only
            // disables the timer again.
            if (this.InvokeRequired)
            {
                this.Invoke(new System.EventHandler(redrawTimer_Tick), sender, e);
                return;
            }

            InitializeDatatable();
        }

        /// <summary>
        /// Raised for fields whose SummaryType is Custom, which here means expression columns; with
        /// a null RowField, as for grand totals, CustomValue is left unset.
        /// </summary>
        private void pivotGridControl1_CustomSummary(object sender, PivotGridCustomSummaryEventArgs e)
        {
            if (e.RowField != null)
            {
                if (e.RowField.FieldName == "Unit")
                {
                    // At unit rows the grid's own summary of the unit values is kept.
                    e.CustomValue = e.SummaryValue.Summary;
                }
                else
                {
                    // The 1-based level index from the field Tag, which selects the __level column
                    // with that number.
                    int? level = e.RowField.Tag as int?;

                    if (e.DataField != null)
                    {
                        // Each drill-down row overwrites CustomValue, so the last row's lookup is
                        // the result, unless a DBNull __level value returns "--" first. The value
                        // comes from that level's own collection by the ancestor's Guid, not from
                        // summing unit values.
                        foreach (PivotDrillDownDataRow row in e.CreateDrillDownDataSource())
                        {
                            DataRow srcDataRow = assignedDataTable.Rows[row.ListSourceRowIndex];

                            object o = srcDataRow["__level" + level.Value.ToString()];
                            if(o is System.DBNull)
                            {
                                e.CustomValue = "--";
                                return; 
                            }
                            System.Guid guid = (System.Guid)o;

                            if (e.DataField.Tag != null)
                            {
                                e.CustomValue = levelToU2vc[e.RowField.FieldName].GetValue(guid, (int)e.DataField.Tag);
                            }
                        }
                    }
                }
            }
        }

    }
}
