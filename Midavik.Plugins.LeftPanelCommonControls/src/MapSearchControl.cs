/*
 * Searches the business data for units whose code or name matches the typed filter. Each match is
 * listed in a read-only grid, one row per layer the unit belongs to. A change to the filter text,
 * a switch between Code and Name, or a clear-all from the manager reruns RefreshSearchDataSet.
 * That method rebuilds the _foundItems list, which stays bound to the grid. Clicking a result row
 * asks the manager to flash that unit on its layer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using PribeTia.Framework.GisGraphicsLib.Gis;
using Midavik.Framework.BusinessObjects.Access;
using Midavik.Framework.BusinessObjects.Collections;
using Midavik.Framework.BusinessObjects.Helpers;
using Midavik.Framework.BusinessObjects.Interfaces;
using Midavik.Framework.Common.Enums;
using Midavik.Framework.Gui.GuiCtrl.Interfaces;
using Midavik.Framework.LangTransRes;
using Midavik.Framework.Gui.GuiCtrl.Attributes;
using Midavik.Framework.Gui.GuiCtrl.Enums;

namespace Midavik.Plugins.LeftPanelCommonControls
{
    [GuiTabUserControl(GuiPanelGroup.GroupLeft, 3)]
    public partial class MapSearchControl : XtraUserControl, IGuiControl, IBoDataSetConnector
    {
        private GridControl _gCsearchResult;
        private GridColumn _gridColumnNameOrCode;
        private BoDataSetManager _boDataSetManager;
        /// <summary>
        /// This list is bound to the grid once, in the constructor, and is later cleared and
        /// refilled in place, so the grid must be told to refresh after each rebuild.
        /// </summary>
        private List<Name2LayerName2UnitId> _foundItems;
        private SearchStringComparer _searchStringComparer = new SearchStringComparer();

        /// <summary>
        /// One grid row: the grid shows Name and LayerName by field name, while UnitId is kept only
        /// for flashing the unit on click.
        /// </summary>
        private class Name2LayerName2UnitId
        {
            private string _name;
            private string _layerName;
            private int _unitId;
            
            public Name2LayerName2UnitId(string name, string layerName, int unitId)
            {
                _name = name;
                _layerName = layerName;
                _unitId = unitId;
            }

            public string Name { get { return _name; } }
            public string LayerName { get { return _layerName; } }
            public int UnitId { get { return _unitId; } }
        }
        
        /// <summary>
        /// Prefix comparer passed to the search. After trimming, it returns 0 when y starts with x,
        /// ignoring case; for example, x "ab" and y "Abc" compare "Ab" with "ab" and give 0. A null
        /// or empty x gives -1, an empty y gives 1, and an x longer than y gives 1.
        /// </summary>
        private class SearchStringComparer : IComparer<string>
        {
            int IComparer<string>.Compare(string x, string y)
            {
                if (String.IsNullOrEmpty(x))
                {
                    return -1;
                }
                if (String.IsNullOrEmpty(y))
                {
                    return 1;
                }
                if (x.Trim().Length > y.Trim().Length)
                {
                    return 1;
                }
                return String.Compare(y.Trim().Substring(0, x.Trim().Length), x.Trim(), true);
            }
        }

        /// <summary>
        /// The grid is built in code and placed into the designer's _panelFill. Its first column
        /// starts with the code caption, matching the Code radio button the designer checks by
        /// default, and RefreshSearchDataSet later switches that caption with the chosen mode.
        /// </summary>
        public MapSearchControl()
        {
            InitializeComponent();
            _foundItems = new List<Name2LayerName2UnitId>();
            _gCsearchResult = new GridControl();
            _gCsearchResult.Dock = DockStyle.Fill;
            _gCsearchResult.Visible = true;
            var gv = new GridView();
            _gCsearchResult.MainView = gv;
            gv.OptionsView.ShowGroupPanel = false;
            gv.Name = "Result";
            gv.OptionsBehavior.Editable = false;
            GridColumn gc = gv.Columns.Add();
            gc.Name = "Name";
            gc.Caption = LangTransManager.GetLangTrans(LangTransIds.Search_Code);
            gc.VisibleIndex = 1;
           gc.FieldName = "Name";
            _gridColumnNameOrCode = gc;
            gc = gv.Columns.Add();
            gc.Name = "Layer";
            gc.Caption = LangTransManager.GetLangTrans(LangTransIds.Search_Layer);
            gc.FieldName = "LayerName";
            gc.VisibleIndex = 2;
            _panelFill.Controls.Add(_gCsearchResult);
            _gCsearchResult.DataSource = _foundItems;
            gv.Click += GridView_Click;
            this._rbCodeCecked.Text = LangTransManager.GetLangTrans(LangTransIds.Search_Code);
            this._rbNameChecked.Text = LangTransManager.GetLangTrans(LangTransIds.Search_Name);
        }

        private void GridView_Click(object sender, EventArgs e)
        {
            var view = sender as GridView;
            if (view == null)
                return;
            // Only mouse clicks carry the location needed for the hit test, and clicks outside a
            // data row, such as on headers or empty space, are ignored.
            var me = e as DXMouseEventArgs;
            if (me == null)
                return;
            GridHitInfo info = view.CalcHitInfo(me.Location);
            if (!info.InRow)
                return;
            var item = view.GetRow(info.RowHandle) as Name2LayerName2UnitId;
            if (item == null)
                return;
            if (_boDataSetManager == null)
                return;

            _boDataSetManager.PerformFlashLayerUnit(item.LayerName, item.UnitId);
        }

        #region IGuiControl members
        /// <summary>
        /// Switches the application's left-tab mode to Search. If the previous mode was Layers and
        /// the map is in design mode, all layers are redrawn. Activating again while already in
        /// Search does nothing.
        /// </summary>
        void IGuiControl.Activate()
        {
            if (ApplicationState.Instance.LeftActiveTabMode != LeftActiveTabMode.Search)
            {
                LeftActiveTabMode oldMode = ApplicationState.Instance.LeftActiveTabMode;
                ApplicationState.Instance.LeftActiveTabMode = LeftActiveTabMode.Search;
                if (oldMode == LeftActiveTabMode.Layers &&
                    ApplicationState.Instance.MapEditionMode == MapEditionMode.DesignMode)
                {
                    GisViewFactory.Instance.Viewer.RefreshAllLayers();
                }
            }
        }
        void IGuiControl.Deactivate()
        {

        }        
        string IGuiControl.Title
        {
            get { return LangTransManager.GetLangTrans(LangTransIds.LeftTabs_Find); }
        }

        #endregion
        #region IBoDataSetConnector implementation

        void IBoDataSetConnector.AssignBoDataSetManager(BoDataSetManager boDataSetManager)
        {
            _boDataSetManager = boDataSetManager;
            _boDataSetManager.ClearAllCalled += _boDataSetManager_ClearAllCalled;
        }
        #endregion

        /// <summary>
        /// A clear-all empties the filter and rebuilds the results from the cleared data.
        /// </summary>
        private void _boDataSetManager_ClearAllCalled(object sender, EventArgs e)
        {
            _txtSearchFilter.Text = "";
            RefreshSearchDataSet();
        }

        private void _txtSearchFilter_TextChanged(object sender, EventArgs e)
        {
            RefreshSearchDataSet();
        }

        /// <summary>
        /// Rebuilds _foundItems from scratch. Each Name2UnitCollection returned for the filter is
        /// flattened into one row per layer/unit pair, so a name found in two layers gives two
        /// rows. With no manager or no data the list stays empty.
        /// </summary>
        private void RefreshSearchDataSet()
        {
            _foundItems.Clear();
            if (_boDataSetManager != null)
            {
                if (_boDataSetManager.BoData != null)
                {
                    IEnumerable<Name2UnitCollection> result = _boDataSetManager.BoData.GetName2UnitCollection(_rbNameChecked.Checked ? MidavikSearchFieldKind.Name : MidavikSearchFieldKind.Code, _txtSearchFilter.Text, _searchStringComparer);
                    foreach (var item in result)
                    {
                        IList<Layer2Unit> layer2UnitCollection = item.GetLayer2Unit().ToList();
                        foreach (var value in layer2UnitCollection)
                        {
                            _foundItems.Add(new Name2LayerName2UnitId(item.Name, value.LayerName, value.UnitId));
                        }
                    }
                }
            }
            // The grid's data source is this same list object, so RefreshDataSource is needed
            // before the grid shows the new rows.
            _gridColumnNameOrCode.Caption = LangTransManager.GetLangTrans(_rbNameChecked.Checked ? LangTransIds.Search_Name : LangTransIds.Search_Code);
            _gCsearchResult.RefreshDataSource();
        }

        /// <summary>
        /// Each radio click clears the other button explicitly and reruns the search with the new
        /// field kind.
        /// </summary>
        private void _rbCodeCecked_Click(object sender, EventArgs e)
        {
            _rbNameChecked.Checked = false;
            RefreshSearchDataSet();
        }

        private void _rbNameChecked_Click(object sender, EventArgs e)
        {
            _rbCodeCecked.Checked = false;
            RefreshSearchDataSet();
        }
    }
}
