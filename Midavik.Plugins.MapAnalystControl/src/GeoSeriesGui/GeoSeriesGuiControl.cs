/*
 * Shows the geo serie layers in an upper grid and, for the serie selected there, a lower detail
 * grid that is rebuilt at runtime. The detail grid holds the serie's visible columns, one column
 * per geo level and a hidden ID column. The series list reloads when the data series collection
 * changes, when the map is initiated, and when the map edition mode changes while the Series tab
 * is active. Layer property changes restart a timer, so a burst of them reloads the detail grid
 * once. Map events keep the grids in step with the map: a selected unit focuses its row, and a
 * moved unit writes its new position back into the serie. Both context menus are rebuilt from
 * plugin user actions each time they open.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using Midavik.Framework.BusinessObjects.Access;
using Midavik.Framework.BusinessObjects.Actions;
using Midavik.Framework.BusinessObjects.Geo;
using Midavik.Framework.BusinessObjects.Helpers;
using Midavik.Framework.BusinessObjects.Interfaces;
using Midavik.Framework.Common.Templates;
using Midavik.Framework.Gui.GuiCtrl.Attributes;
using Midavik.Framework.Gui.GuiCtrl.Enums;
using Midavik.Framework.Gui.GuiCtrl.Interfaces;
using Midavik.Framework.Gui.GuiHelper;
using Midavik.Framework.LangTransRes;
using Midavik.Plugins.MapAnalystControl.MapActions;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using PribeTia.Framework.DataManagerLib.DataMediator;
using PribeTia.Framework.GisGraphicsLib.Gis;
using PribeTia.Framework.LayerDataLib;
using PribeTia.Framework.LayerDataLib.XsdImpl;

using PribeTia.Framework.GisGraphicsInterfaces.Base;
using PribeTia.Framework.DataManagerLib.Common;
using PribeTia.Framework.GisGraphicsInterfaces.Gis;
#endregion

namespace Midavik.Plugins.MapAnalystControl.GeoSeriesGui
{
  /// <summary>
  /// Registers the control as a tab in the left panel group, passing the number to the attribute as
  /// given.
  /// </summary>
  [GuiTabUserControl(GuiPanelGroup.GroupLeft, 7)]
  public class GeoSeriesGuiControl : DevExpress.XtraEditors.XtraUserControl, IGuiControl, IBoDataSetConnector
  {
    /// <summary>
    /// Set on each reload of the detail grid. It becomes Hierarchical only when the chosen serie
    /// groups its level columns, and the context menu reads it to offer Expand or Collapse.
    /// </summary>
    private GsDataShowStyle detailsDataShowStyle;

    /// <summary>
    /// Stays null until IBoDataSetConnector.AssignBoDataSetManager runs. ReloadSerieDetail checks
    /// for that, but ReloadGeoCodingSeries reads BoData from it directly.
    /// </summary>
    BoDataSetManager _boDataSetManager;

    /// <summary>
    /// A snapshot of DataSeriesManager.Series that each ReloadGeoCodingSeries replaces.
    /// Viewer_UnitMoved finds a serie here by comparing its Name with the layer's SerieKey, so
    /// moves that arrive before the first reload find nothing and are ignored.
    /// </summary>
    List<IDataSerie> dataSeries = new List<IDataSerie>();

    /// <summary>
    /// The last map edition mode seen, as an int. Starting at -1 lets the first state change pass
    /// the comparison unless the mode's value is itself -1.
    /// </summary>
    int oldMapEditionMode = -1;


    /// <summary>
    /// Subscribes to layer property changes, which are debounced through redrawTimer, and to
    /// application state changes. It then replaces the designer's fixed column captions with
    /// translated text.
    /// </summary>
    public GeoSeriesGuiControl ()
    {
      InitializeComponent ();

      ((IAllLayerManager) AllLayersManager.Instance).LayerPropertyChanged += GeoLayersCollectionChanged;

      ApplicationState.Instance.ApplicationStateChanged += ApplicationStateChanged;

      colVisible.Caption = LangTransManager.GetLangTrans (LangTransIds.Serie_Visible);
      colName.Caption = LangTransManager.GetLangTrans (LangTransIds.Serie_Name); 
    }

    /// <summary>
    /// Reacts only when the map edition mode has actually changed; any other state change returns
    /// here. The new mode is stored even when another tab is active, so that change is not replayed
    /// when the Series tab is shown later.
    /// </summary>
    private void ApplicationStateChanged (object sender, EventArgs e)
    {
      if (oldMapEditionMode.Equals ((int) ApplicationState.Instance.MapEditionMode))
        return;

      oldMapEditionMode = (int) ApplicationState.Instance.MapEditionMode;

      if (ApplicationState.Instance.LeftActiveTabMode == LeftActiveTabMode.Series)
        ReloadGeoCodingSeries ();
    }


    /// <summary>
    /// Shared by GeoLayersCollectionChanged and redrawTimer_Tick so that restarting and stopping
    /// the timer do not interleave.
    /// </summary>
    private object insideTick = new object ();
    /// <summary>
    /// Disabling and re-enabling a Windows Forms timer restarts its interval. A burst of layer
    /// changes therefore produces one tick, one interval after the last change.
    /// </summary>
    private void GeoLayersCollectionChanged (object sender, EventArgs e)
    {
      lock (insideTick)
      {
        // redraw timer can be refired during operaion
        redrawTimer.Enabled = false;
        redrawTimer.Enabled = true;
      }
    }

    #region IGuiControl Members

    /// <summary>
    /// Switches the left tab mode to Series if it was not already. All layers are refreshed only on
    /// a switch from Other while the map is in query mode.
    /// </summary>
    void IGuiControl.Activate ()
    {
      if (ApplicationState.Instance.LeftActiveTabMode != LeftActiveTabMode.Series)
      {
        var oldLat = ApplicationState.Instance.LeftActiveTabMode;
        ApplicationState.Instance.LeftActiveTabMode = LeftActiveTabMode.Series;

        if (oldLat == LeftActiveTabMode.Other && ApplicationState.Instance.MapEditionMode == MapEditionMode.QueryMode)
          GisViewFactory.Instance.Viewer.RefreshAllLayers ();

      }
    }

    /// <summary>
    /// Does nothing, so LeftActiveTabMode stays Series until another tab sets its own mode.
    /// </summary>
    void IGuiControl.Deactivate ()
    {

    }

    string IGuiControl.Title
    {
      get
      {
        return LangTransManager.GetLangTrans (LangTransIds.LeftTabs_Series);
      }
    }

    #endregion

    #region Properties

    /// <summary>
    /// Null when the list is empty, when there is no current position, or when the current item is
    /// not a GeoSerieLayerType.
    /// </summary>
    public GeoSerieLayerType SelectedGeoSerieLayer
    {
      get
      {
        if ((_bsSeries.Count == 0) || (_bsSeries.Position<0))
          return null;
        
        return _bsSeries.Current as GeoSerieLayerType;
      }
    }


    #endregion       



    #region IBoDataSetConnector Members

    /// <summary>
    /// Stores the manager and subscribes to map initiation, series collection changes and the
    /// viewer's unit selection and move events. Each call adds these handlers again.
    /// </summary>
    void IBoDataSetConnector.AssignBoDataSetManager (BoDataSetManager boDataSetManager)
    {
      _boDataSetManager = boDataSetManager;
      _boDataSetManager.MapInitiated += _boDataSetManager_MapInitiated;

      DataManager.Instance.DataSeriesManager.DataSeriesCollectionModified += DataSeriesManager_DataSeriesCollectionModified;

      GisViewFactory.Instance.Viewer.UnitSelected += Viewer_UnitSelected;

      GisViewFactory.Instance.Viewer.UnitMoved += Viewer_UnitMoved;
      
    }

    /// <summary>
    /// Traces the move from layer key to GeoSerieLayerType, then to the serie whose Name equals
    /// SerieKey, then to the row whose RowId equals DataId. It then updates that row's position and
    /// unit, redraws the layer, re-points the selection layer at the moved unit and notifies
    /// listeners. Any failed lookup along the way returns without changes.
    /// </summary>
    void Viewer_UnitMoved (object sender, EventArgs e)
    {
      UnitMovedEventArgs args = e as UnitMovedEventArgs;
      if (args == null)
        return;

      // by layer key find the serie data ke
      IAllLayerManager allLayerManager = PribeTia.Framework.LayerDataLib.AllLayersManager.Instance;
      AnalystLayerBase Layer = allLayerManager.GetLayer (args.LayerKey);
      GeoSerieLayerType gs = Layer as GeoSerieLayerType;
      if (gs == null)
        return;

      IDataSerie serieData = dataSeries.Find(ds => ds.Name == gs.SerieKey);
      if (serieData == null)
        return;

      // we have the DataSerie and the row id, we can set the new value!
      foreach (IDataRow dataRow in serieData.DataRows)
      {
        if (dataRow.RowId == args.DataId)
        {
          // CoordinateInfo takes Y first and X second, the same order AddNewGeoPoint uses.
          dataRow.UpdateMapRowInfo(new CoordinateInfo(args.NewPosition.Y, args.NewPosition.X), args.NewUnitId);
          
          using (new LayerPropertyChangedAutoLock ()) // block forcing notification in UpdateMapRowInfo that lead to re-read whole layer and so blow a couple of canvases
          {
            GisViewFactory.Instance.Viewer.RefreshLayer(args.LayerKey);

            // redraw also Selection Layer
            AnalystLayerBase selectionLayer = allLayerManager.GetLayer("__selectionLayer");
            if (selectionLayer != null)
            {
              SelectionLayerType selectionLayerType = selectionLayer as SelectionLayerType;
              if (selectionLayerType != null)
              {
                selectionLayerType.SetZoom = false;
                selectionLayerType.SourceLayerKey = args.LayerKey;
                selectionLayerType.UnitIdSpecified = true;
                // The selected unit id is taken from the serie layer's AssignedCache for the moved
                // row's id, not from args.NewUnitId.
                selectionLayerType.UnitId = gs.AssignedCache.GetAssignedB(args.DataId);
                AllLayersManager.Instance.UpdateSelectionLayer(selectionLayerType);  
              }
            }
            // clear nad redraw selection layer

            DataManager.Instance.DataSeriesManager.ForceNotify();
            // Leaves the row loop after the first match; the lock from the using block is released
            // as the loop exits.
            break;
          }
        }
      }
    }

    /// <summary>
    /// Skipped while the control is hidden. The first pass focuses the first serie whose LayerKey
    /// matches. The second pass searches the current detail rows for ID equal to DataId. If no
    /// serie matched, the second pass still searches whatever detail is loaded.
    /// </summary>
    private void Viewer_UnitSelected(object sender, EventArgs e)
    {
      if (!this.Visible)
        return;

      UnitSelectedEventArgs args = e as UnitSelectedEventArgs;
      if (args == null)
        return;

      if (_bsSeries.Count == 0)
        return;

      // find the serie layer by layer key searched
      for (int i = 0; i < _bsSeries.Count; i++)
      {
        GeoSerieLayerType gs = _bsSeries[i] as GeoSerieLayerType;
        if (gs != null)
        {
          if (gs.LayerKey!=args.LayerKey)
            continue;

          if (_bsSeries.Position!=i)
          {
            _bsSeries.Position = i;
            // Setting Position already raises PositionChanged, which reloads the detail, so this
            // call builds it a second time.
            ReloadSerieDetail(); // not  needed, but it can happen overs
          }
          break;
        }
      }

      // find data row and select it.
      for (int i = 0; i < _bsSeriesDetail.Count; i++)
      {
        DataRowView dv = _bsSeriesDetail[i] as DataRowView;
        if (dv !=null)
        {
          // Reads the hidden ID column added by ReloadSerieDetail.
          int unitId = Convert.ToInt32(dv.Row["ID"]);
          if (unitId==args.DataId)
          {
            // dev express specific
            _gvSeriesDatail.ClearSelection();
            for (int j = 0; j < _gvSeriesDatail.DataRowCount; j++)
            {
              if (_gvSeriesDatail.GetDataRow(j) == dv.Row)
                _gvSeriesDatail.SelectRow(j);
            }
            _bsSeriesDetail.Position = i;
            return;
          }
        }
      }// for
    }

    private void DataSeriesManager_DataSeriesCollectionModified (object sender, EventArgs e)
    {
      ReloadGeoCodingSeries ();
    }

    private void _boDataSetManager_MapInitiated (object sender, EventArgs e)
    {
      ReloadGeoCodingSeries ();
    }

    
    /// <summary>
    /// Pairs each serie's Name with itself as both key and value.
    /// </summary>
    private IEnumerable<KeyValuePair<string, string>> GetNames2Caption (IEnumerable<IDataSerie> dataSeries)
    {
      foreach (IDataSerie dataSerie in dataSeries)
      {
        yield return new KeyValuePair<string, string> (dataSerie.Name, dataSerie.Name);
      }
    }

    #endregion

    /// <summary>
    /// Returns early, keeping whatever both grids already show, while the data set has no geo unit
    /// groups. Otherwise it copies the current series list, hands it to the layer manager so the
    /// serie layers match it, rebinds the series grid and rebuilds the detail.
    /// </summary>
    private void ReloadGeoCodingSeries ()
    {
      if ( _boDataSetManager.BoData.AllGeoUnitGroups.Count==0)
        return;

      IDataSerieLayerManager layerManager = AllLayersManager.Instance;
      dataSeries = new List<IDataSerie> (DataManager.Instance.DataSeriesManager.Series);     
      layerManager.UpdateGeoSeriesList(dataSeries);      
      // Rebinding can move the current position, which may raise PositionChanged and reload the
      // detail grid before the explicit call below.
      // Handed on as a list: Mono's BindingSource resets the enumerator, which an iterator can't.
      _bsSeries.DataSource = GetGeoSerieLayers().ToList();

      // Makes sure the detail is rebuilt even when rebinding left the position unchanged and
      // raised no PositionChanged.
      ReloadSerieDetail ();
    }

    /// <summary>
    /// Yields the serie layers in the order AllLayersManager.Layers holds them, skipping every
    /// other layer type.
    /// </summary>
    private IEnumerable<GeoSerieLayerType> GetGeoSerieLayers ()
    {      
      AnalystLayerBase[] layers = AllLayersManager.Instance.Layers;
      foreach (AnalystLayerBase layer in layers)
      {
        GeoSerieLayerType geoSerie = layer as GeoSerieLayerType;
        if (geoSerie == null)
          continue;

        yield return geoSerie;
      } // all layers

    }

    /// <summary>
    /// Builds a fresh DataTable and grid column set for the current serie. Columns come in three
    /// blocks: visible serie columns, one column per level, then ID. Each row is then filled by
    /// position, using that same block order.
    /// </summary>
    private void ReloadSerieDetail()
    {
      // The binding source can report a position change before the data set manager is assigned
      // (Mono's BindingSource does so in EndInit); there is nothing to show then.
      if (_boDataSetManager == null)
        return;

      // Reset on every call; it switches to Hierarchical below only when the serie groups its
      // levels.
      detailsDataShowStyle = GsDataShowStyle.Flat;

      string notDefinedInLevel = "-";
      // Level keys and captions come as parallel lists. The active layer name is appended last, so
      // it becomes the deepest level column.
      List<string> levelXmlNames = new List<string>(LevelLayerInfo.GetKeys(_boDataSetManager.BoData.NamesOfLevels));
      List<string> levelCaptions = new List<string>(LevelLayerInfo.GetCaptions(_boDataSetManager.BoData.NamesOfLevels));

      // append at the end of the list for data set layer
      levelXmlNames.Add(_boDataSetManager.BoData.ActiveLayerName);
      levelCaptions.Add(_boDataSetManager.BoData.ActiveLayerName);
      
      int levelCnt = levelXmlNames.Count;

      // Columns are cleared before the early returns below, so with no selection the detail grid
      // shows no columns.
      _gvSeriesDatail.Columns.Clear();

      // is there selected serie?
      if (_bsSeries.CurrencyManager.Position == -1)
      {
        _bsSeriesDetail.DataSource = null;
        _gridSeriesDetail.RefreshDataSource();
        return;
      }

      GeoSerieLayerType gs = _bsSeries.Current as GeoSerieLayerType;

      // A current item that is not a serie layer leaves the columns cleared but the previous data
      // source still bound.
      if (gs == null)
        return;

      IDataSerieLayerManager layerManager = AllLayersManager.Instance;
      IDataSerie serie = layerManager.GetDetaSerieForSerieKey (gs.SerieKey);

      // Only visible columns are used. Their order fixes the DataTable column indexes that the row
      // fill relies on.
      var usedSerieColumns = new List<IDataColumn>(from x in serie.DataColumns where x.Visible select x);

      DataTable detData = new DataTable ();

      // create columns
      foreach (var item in usedSerieColumns)
      {
        // Field names are built from the column Id with invariant culture, so they stay the same
        // under any UI culture.
        var columnName = "col" + item.Id.ToString(CultureInfo.InvariantCulture);
        GridColumn gc = _gvSeriesDatail.Columns.AddField (columnName);
        gc.Visible = true;
        gc.FieldName = columnName;
        gc.Caption = item.ColumnName;
        // The column type is compared as a string; types other than Int32 and Double keep the
        // grid's default formatting.
        if (item.ColumnType == "System.Int32")
        {
          gc.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
          gc.DisplayFormat.FormatString = "{0:0}";
        }
        else if (item.ColumnType == "System.Double")
        {
          gc.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
          // Builds one zero per decimal place. For example, DecimalPlaces 2 gives {0:0.00}, and 0
          // gives {0:0.}.
          StringBuilder formatBuilder = new StringBuilder();
          formatBuilder.Append("{0:0.");
          for (int i = 0; i < item.DecimalPlaces; i++)
          {
            formatBuilder.Append("0");
          }
          formatBuilder.Append("}");
          gc.DisplayFormat.FormatString = formatBuilder.ToString();
        }
        // The DataTable column is typed from the stored type name, so serie values are stored with
        // that type.
        DataColumn column = detData.Columns.Add(columnName, Type.GetType(item.ColumnType));
        column.Caption = item.ColumnName;
      }

      // foreach level create an column
      for (int i = 0; i < levelCnt; i++)
      {
        var levelName = levelXmlNames[i];
        // The grid column's name uses the level index, but its FieldName is reset to lev plus the
        // level key. That FieldName is the DataTable column name created below. Level columns are
        // string typed.
        GridColumn gc = _gvSeriesDatail.Columns.AddField("lev" + i.ToString(CultureInfo.InvariantCulture));
        gc.Visible = true;
        gc.FieldName = "lev" + levelName;
        gc.Caption = levelCaptions[i];
        // In hierarchical style each level becomes a group level in list order. With three levels,
        // the first level key groups outermost and the active layer innermost.
        if (gs.DataShowStyle == GsDataShowStyle.Hierarchical)
        {
          detailsDataShowStyle = GsDataShowStyle.Hierarchical;
          gc.GroupIndex = i;
        }
        DataColumn column = detData.Columns.Add(gc.FieldName);
        column.Caption = gc.Caption;
      }

      // Hidden ID column that unit selection, double click and removal read back to find the serie
      // row.
      GridColumn gcId = _gvSeriesDatail.Columns.AddField("ID");
      gcId.Visible = false;
      gcId.FieldName = "ID";
      gcId.Caption = "ID";
      gcId.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      gcId.DisplayFormat.FormatString = "{0:0}";
      DataColumn idColumn = detData.Columns.Add("ID", typeof(int));
      idColumn.Caption = "ID";
      // for every row - 
      foreach (IDataRow dataRow in serie.DataRows)
      {
        // Row layout: indexes 0 to usedCount-1 hold serie values, the next levelCnt indexes hold
        // levels, and the last holds ID.
        DataRow row = detData.NewRow ();
        row["ID"] = dataRow.RowId;

        for (int i = 0; i < usedSerieColumns.Count; i++)
        {
          // Index i matches usedSerieColumns[i] because those columns were added to detData first.
          row[i] = dataRow[usedSerieColumns[i]];
        }

        // add geo unit hierarchy

        int? geoUnitId = dataRow.Coordinates == null ? (int?) null : dataRow.Coordinates.GeoUnitId;


        // Walks up from the unit, writing at index usedCount+levelCnt-i-1. With 3 visible columns
        // and levelCnt 3, the writes go to columns 5, 4 and 3. Step one writes the geo unit's
        // name, the next steps write tree node names, and once the chain ends every higher level
        // gets the dash.
        if (geoUnitId != null)
        {
          GeoUnit currGeoUnit = null;
          GeoTreeNodeValue currNodeUnit = null;
          // The unit is looked up by unique id; if that returns null, every level column gets the
          // dash.
          if (geoUnitId != null)
            currGeoUnit = _boDataSetManager.BoData.GeoUnitByUniqueId ((int) geoUnitId);

          for (int i = 0; i < levelCnt; i++)
          {
            if (currNodeUnit == null && currGeoUnit == null)
            {
              // node is not assigned to map layer - layer not used in data set
              row[usedSerieColumns.Count + levelCnt - i - 1] = notDefinedInLevel;
            }
            else if (currNodeUnit != null)
            {
              row[usedSerieColumns.Count + levelCnt - i - 1] = currNodeUnit.NodeName;
              // Moves to the value held by the node two steps up: the parent node of the current
              // node's parent.
              GeoTreeNode geoTreeNode = currNodeUnit.Parent;
              currNodeUnit = null;
              if (geoTreeNode != null && geoTreeNode is GeoTreeNode && geoTreeNode.Parent != null &&
                  geoTreeNode.Parent != null)
              {
                GeoTreeNode geoTreeParent = (geoTreeNode.Parent as GeoTreeNode);
                if (geoTreeParent != null)
                {
                  currNodeUnit = geoTreeParent.Value;
                }
              }
            }
            else if (currGeoUnit != null)
            {
              // set current element from current geo unit
              row[usedSerieColumns.Count + levelCnt - i - 1] = currGeoUnit.Name;
              // From the geo unit, the next level is the Parent of the unit's group, which is a
              // tree node value.
              GeoUnitGroup geoUnitGroup = currGeoUnit.Parent as GeoUnitGroup;
              currGeoUnit = null;
              if (geoUnitGroup != null)
                currNodeUnit = geoUnitGroup.Parent;
            }
            continue;
          }
        }
        else
        {
          // Rows without coordinates or without a geo unit id get the dash in every level column.
          for (int i = 0; i < levelCnt; i++)
          {
            row[usedSerieColumns.Count + i] = notDefinedInLevel;
          }
        }
        detData.Rows.Add (row);
      }
      // Marks all rows Unchanged so the table carries no pending additions.
      detData.AcceptChanges ();

      _bsSeriesDetail.DataSource = detData;
      _gridSeriesDetail.RefreshDataSource ();
    }

    /// <summary>
    /// On data series change position
    /// </summary>
    private void _bsSeries_PositionChanged (object sender, EventArgs e)
    {
      // Also fires while ReloadGeoCodingSeries and Viewer_UnitSelected change the binding, so the
      // detail can be built more than once per reload.
      ReloadSerieDetail ();
    }

    /// <summary>
    /// Stops the timer under the lock first, so a layer change arriving during the rebuild restarts
    /// it and triggers another tick. The Invoke branch marshals the tick to the UI thread if it
    /// runs elsewhere, then returns.
    /// </summary>
    private void redrawTimer_Tick (object sender, EventArgs e)
    {
      lock (insideTick)
      {
        // redraw timer can be refired during operation
        redrawTimer.Enabled = false;
      }

      if (InvokeRequired)
      {
        Invoke (new EventHandler (redrawTimer_Tick), sender, e);
        return;
      }

      ReloadSerieDetail ();

    }


    /// <summary>
    /// Applies the new checkbox value to the layer before the grid commits it. The layer is the
    /// current item of the grid's data source in the editor's binding context. The selection layer
    /// is cleared afterwards.
    /// </summary>
    private void serieLayerCheckItemEdit_EditValueChanging (object sender, ChangingEventArgs e)
    {
      CheckEdit ce = sender as CheckEdit;
      if (ce == null)
        return;

      GridControl gc = ce.Parent as GridControl;
      if (gc == null)
        return;

      AnalystLayerBase layer = ce.BindingContext [gc.DataSource].Current as AnalystLayerBase;
      if (layer == null)
        return;

      layer.Visible = (bool) e.NewValue;

      AllLayersManager.Instance.ClearSelectionLayer();

    }




    #region overrrided GuiCrtlBaseLink - Events

    /// <summary>
    /// Opens the active layer properties action only when a serie is selected.
    /// </summary>
    private void GeoSeriesGuiControl_DoubleClick(object sender, EventArgs e)
    {
      if (SelectedGeoSerieLayer == null)
        return;

      MapActionActiveLayerProperties mapAction = new MapActionActiveLayerProperties();
      mapAction.Execute(ParentForm);
    }

    #endregion

    #region Detail GeoGrid Events

    /// <summary>
    /// Flashes the unit for the row under the cursor on the map. This happens only for a valid hit
    /// inside a row with a handle other than -1, and only while the serie layer is visible.
    /// </summary>
    private void _gridSeriesDetail_MouseDoubleClick (object sender, MouseEventArgs e)
    {
      GeoSerieLayerType serieLayer = _bsSeries.Current as GeoSerieLayerType;
      if (serieLayer == null)
        return;

      GridHitInfo hitinfo = _gvSeriesDatail.CalcHitInfo (e.Location);
      if (!hitinfo.IsValid)
        return;
      if (!hitinfo.InRow)
        return;
      if (hitinfo.RowHandle == -1)
        return;

      // Rows that do not map to a DataRowView, such as group rows, are ignored.
      DataRowView dv = _gvSeriesDatail.GetRow (hitinfo.RowHandle) as DataRowView;
      if (dv == null)
        return;

      int id = Convert.ToInt32 (dv.Row ["ID"]); // ID column created in reload ReloadSerieDetail

      if (serieLayer.Visible)
        GisViewFactory.Instance.Viewer.FlashAtPoint (serieLayer.LayerKey, id, false);
    }

    /// <summary>
    /// Removes the serie row behind the first selected detail row after confirmation. The grid is
    /// not rebuilt here; ForceNotify is left to inform listeners.
    /// </summary>
    internal void RemoveGeopoint ()
    {
      GeoSerieLayerType serieLayer = _bsSeries.Current as GeoSerieLayerType;
      if (serieLayer == null)
        return;

      if (_gvSeriesDatail.SelectedRowsCount == 0)
        return;

      // With multiselect on, only the first selected row is removed.
      DataRowView dv = _gvSeriesDatail.GetRow (_gvSeriesDatail.GetSelectedRows () [0]) as DataRowView;
      if (dv == null)
        return;

      int id = Convert.ToInt32 (dv.Row ["ID"]); // ID column created in reload ReloadSerieDetail

      IDataSerieLayerManager layerManager = AllLayersManager.Instance;
      IDataSerie serie = layerManager.GetDetaSerieForSerieKey (serieLayer.SerieKey);

      // The second button, No, is the default, so pressing Enter does not remove the row.
      if (XtraMessageBox.Show (ParentForm, LangTransManager.GetLangTrans (LangTransIds.RemoveGeopointConfirmMessage), LangTransManager.GetLangTrans (LangTransIds.RemoveGeopointConfirmCaption), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != System.Windows.Forms.DialogResult.Yes)
        return;

      serie.RemoveById (id);

      DataManager.Instance.DataSeriesManager.ForceNotify();

    }


    /// <summary>
    /// Collects the distinct non-null values already used in each serie column and passes them to
    /// the edit dialog. On OK the new row is added at (Y, X) with the given unit id. On cancel the
    /// serie is unchanged.
    /// </summary>
    internal void AddNewGeoPoint (int? unitId, PointDouble mapPoint)
    {

      GeoSerieLayerType serieLayer = _bsSeries.Current as GeoSerieLayerType;
      if (serieLayer == null)
        return;


      IDataSerieLayerManager layerManager = AllLayersManager.Instance;
      IDataSerie serie = layerManager.GetDetaSerieForSerieKey(serieLayer.SerieKey);

      // invoke from new geo unit dialog geoSerieItemEditForm
      Dictionary<IDataColumn, object> columnsToObjects = null;
      using (GeoSerieItemEditForm geoSerieItemEditForm = new GeoSerieItemEditForm())
      {
        // creates columns[serie id][serieColumn type][to possible values marked by true]
        List<IDataColumn> serieColumns = new List<IDataColumn>(serie.DataColumns);
        // Keyed by column Id. Each inner dictionary is used as a set, so a value seen in many rows
        // is stored once.
        Dictionary<int, Dictionary<object, bool>> serieValues = new Dictionary<int, Dictionary<object, bool>>();
        foreach (IDataColumn serieColumn in serieColumns)
        {
          serieValues[serieColumn.Id] = new Dictionary<object, bool>();
        }

        foreach (IDataRow serieRow in serie.DataRows)
        {
          foreach (IDataColumn serieColumn in serieColumns)
          {
            object columnValue = serieRow[serieColumn];
            // Null and DBNull values are not offered as choices.
            if (columnValue == null || columnValue is DBNull)
              continue;
            serieValues[serieColumn.Id][columnValue] = true;
          }
        }
        geoSerieItemEditForm.Assign(serieColumns, serieValues);

        geoSerieItemEditForm.StartPosition = FormStartPosition.CenterScreen;
        if (geoSerieItemEditForm.ShowDialog(this) == DialogResult.OK)
        {
          columnsToObjects = geoSerieItemEditForm.GetColumnsToObject();
        }
      }
      if (columnsToObjects != null)
      {
        serie.AddMapRowInfo(new CoordinateInfo(mapPoint.Y, mapPoint.X), unitId, columnsToObjects);
        DataManager.Instance.DataSeriesManager.ForceNotify();
      }
    }
    #endregion

    #region Context Popup Menu

    /// <summary>
    /// The series menu opens only over a data row; elsewhere no menu is shown.
    /// </summary>
    private void _gvSeries_PopupMenuShowing (object sender, DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventArgs e)
    {
      GridView view = sender as GridView;
      GridHitInfo hitInfo = view.CalcHitInfo (e.Point);
      if (hitInfo.InRow)
      {
        SetPagePopupItemsItems (UserActionPopupGroupEnum.SeriesPopupGroup, cmSeries);
        view.FocusedRowHandle = hitInfo.RowHandle;

        cmSeries.Show (view.GridControl, e.Point);
      }
    }

    /// <summary>
    /// The detail menu likewise opens only over a row.
    /// </summary>
    private void _gvSeriesDatail_PopupMenuShowing (object sender, DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventArgs e)
    {
      GridView view = sender as GridView;
      GridHitInfo hitInfo = view.CalcHitInfo (e.Point);
      if (hitInfo.InRow)
      {
        SetPagePopupItemsItems (UserActionPopupGroupEnum.SeriesDetailPopupGroup, cmSeriesDetail);
        view.FocusedRowHandle = hitInfo.RowHandle;
        cmSeriesDetail.Show (view.GridControl, e.Point);
      }
    }

    /// <summary>
    /// The menu strip is reused, so old Click handlers are detached before the items are cleared.
    /// An action is listed when it needs a serie layer and one is selected, when it needs a detail
    /// row and exactly one is selected, or when it needs neither. An action tagged with both needs
    /// is listed if either holds.
    /// </summary>
    private void SetPagePopupItemsItems (UserActionPopupGroupEnum popupGroup, ContextMenuStrip contextMenuStrip)
    {
      // context menu is defined once for page, but it show selected number of calls

      foreach (ToolStripMenuItem oldItem in contextMenuStrip.Items)
      {
        oldItem.Click -= tsmi_Click;
      }

      contextMenuStrip.Items.Clear();

      // read number of selected rows in detail table
      DataRowView dv = null;
      // More than one selected row leaves dv null, so actions that need a detail row are hidden.
      int numSelectedRows = _gvSeriesDatail.GetSelectedRows ().Length;
      if (numSelectedRows == 1)
        dv = _gvSeriesDatail.GetRow (_gvSeriesDatail.GetSelectedRows () [0]) as DataRowView;


      foreach (UserActionInfo userActionInfo in GuiPluginsMediator.Singleton ().GetUserActionInfoForPopupGroup (popupGroup))
      {
        if (userActionInfo.ActionTag.Contains (UserActionTagEnum.RequireLayerSelected) && SelectedGeoSerieLayer != null ||
            userActionInfo.ActionTag.Contains (UserActionTagEnum.RequireSeriesDetailSelected) && dv != null ||
            (!userActionInfo.ActionTag.Contains (UserActionTagEnum.RequireSeriesDetailSelected) &&
             !userActionInfo.ActionTag.Contains (UserActionTagEnum.RequireLayerSelected)))
        {
          ToolStripMenuItem tsmi = new ToolStripMenuItem ();
          tsmi.Text = userActionInfo.ActonTitle;
          if (userActionInfo.ActionToolButtonImage != null)
            tsmi.Image = userActionInfo.ActionToolButtonImage;
          tsmi.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
          tsmi.ImageAlign = ContentAlignment.MiddleLeft;
          tsmi.Tag = userActionInfo;
          tsmi.Click += tsmi_Click;
          contextMenuStrip.Items.Add (tsmi);
        }
      } // for foreach action info

      // Only the detail menu gets Copy and one of Expand or Collapse, marked by string tags that
      // tsmi_Click checks.
      if (popupGroup == UserActionPopupGroupEnum.SeriesDetailPopupGroup)
      {
        ToolStripMenuItem tsmiCopy = new ToolStripMenuItem ();
        tsmiCopy.Text = LangTransManager.GetLangTrans (LangTransIds.ButtonCopy);
        tsmiCopy.DisplayStyle = ToolStripItemDisplayStyle.Text;
        tsmiCopy.Tag = "Copy";
        tsmiCopy.Click += tsmi_Click;
        contextMenuStrip.Items.Add (tsmiCopy);

        if (detailsDataShowStyle == GsDataShowStyle.Hierarchical)
        {
          // Offers Expand when the focused row is collapsed, and Collapse when it is expanded.
          if (!_gvSeriesDatail.GetRowExpanded(_gvSeriesDatail.FocusedRowHandle))
          {
            ToolStripMenuItem tsmiExpand = new ToolStripMenuItem();
            tsmiExpand.Text = LangTransManager.GetLangTrans(LangTransIds.Expand);
            tsmiExpand.DisplayStyle = ToolStripItemDisplayStyle.Text;
            tsmiExpand.Tag = "Expand";
            tsmiExpand.Click += tsmi_Click;
            contextMenuStrip.Items.Add(tsmiExpand);
          }
          else
          {
            ToolStripMenuItem tsmiCollapse = new ToolStripMenuItem();
            tsmiCollapse.Text = LangTransManager.GetLangTrans(LangTransIds.Collapse);
            tsmiCollapse.DisplayStyle = ToolStripItemDisplayStyle.Text;
            tsmiCollapse.Tag = "Collapse";
            tsmiCollapse.Click += tsmi_Click;
            contextMenuStrip.Items.Add(tsmiCollapse);
          } // collapsed
        }
      } // detaile data
    }

    /// <summary>
    /// A UserActionInfo tag runs the plugin action; any exception is shown in a message box instead
    /// of propagating. Tag is an object, so the string checks below compare references. They match
    /// because the tags are set from the same literals, which the runtime interns.
    /// </summary>
    private void tsmi_Click (object sender, EventArgs e)
    {
      ToolStripMenuItem tsmi = sender as ToolStripMenuItem;
      if (tsmi != null && tsmi.Tag != null)
      {
        UserActionInfo userActionInfo = tsmi.Tag as UserActionInfo;
        if (userActionInfo != null)
        {
          try
          {
            userActionInfo.UserAction.Execute (ParentForm);
          }
          catch (Exception ex)
          {
            XtraMessageBox.Show (ex.Message, ex.Source);
          }
          return;
        }
        if (tsmi.Tag == "Copy")
        {
          _gvSeriesDatail.CopyToClipboard();
        }
        if (tsmi.Tag == "Expand")
        {
          // The second argument applies the expansion to nested group rows as well.
          _gvSeriesDatail.ExpandGroupRow(_gvSeriesDatail.FocusedRowHandle, true);
        }
        if (tsmi.Tag == "Collapse")
        {
          _gvSeriesDatail.CollapseGroupRow(_gvSeriesDatail.FocusedRowHandle, true);
        }

      }
    }
    #endregion

    #region Component Designer generated code
    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose (bool disposing)
    {
      // Disposes designer components; the event subscriptions made in the constructor and the
      // connector method are not removed here.
      if (disposing && (components != null))
      {
        components.Dispose ();
      }
      base.Dispose (disposing);
    }

    #region Windows Form Designer generated code

    //
    // Control overrides
    //

    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent ()
    {
      // Builds the split layout, with the series grid above the detail grid, and wires every grid,
      // binding and timer event used above.
      this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
      this._seriesGrid = new DevExpress.XtraGrid.GridControl();
      this._bsSeries = new System.Windows.Forms.BindingSource();
      this._gvSeries = new DevExpress.XtraGrid.Views.Grid.GridView();
      this.colVisible = new DevExpress.XtraGrid.Columns.GridColumn();
      this.serieLayerCheckItemEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
      this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
      this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
      this._gridSeriesDetail = new DevExpress.XtraGrid.GridControl();
      this._bsSeriesDetail = new System.Windows.Forms.BindingSource();
      this._gvSeriesDatail = new DevExpress.XtraGrid.Views.Grid.GridView();
      this.redrawTimer = new System.Windows.Forms.Timer();
      this.cmSeries = new System.Windows.Forms.ContextMenuStrip();
      this.cmSeriesDetail = new System.Windows.Forms.ContextMenuStrip();
      ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).BeginInit();
      this.splitContainerControl1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this._seriesGrid)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._bsSeries)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._gvSeries)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.serieLayerCheckItemEdit)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._gridSeriesDetail)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._bsSeriesDetail)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._gvSeriesDatail)).BeginInit();
      this.SuspendLayout();
      // 
      // splitContainerControl1
      // 
      this.splitContainerControl1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.splitContainerControl1.Horizontal = false;
      this.splitContainerControl1.Location = new System.Drawing.Point(0, 0);
      this.splitContainerControl1.Name = "splitContainerControl1";
      this.splitContainerControl1.Panel1.Controls.Add(this._seriesGrid);
      this.splitContainerControl1.Panel1.Text = "Panel1";
      this.splitContainerControl1.Panel2.Controls.Add(this._gridSeriesDetail);
      this.splitContainerControl1.Panel2.Text = "Panel2";
      this.splitContainerControl1.Size = new System.Drawing.Size(268, 425);
      this.splitContainerControl1.SplitterPosition = 137;
      this.splitContainerControl1.TabIndex = 0;
      this.splitContainerControl1.Text = "_mainSplitContainer";
      // 
      // _seriesGrid
      // 
      this._seriesGrid.Cursor = System.Windows.Forms.Cursors.Default;
      // The series grid reads through _bsSeries, whose PositionChanged drives the detail reload.
      this._seriesGrid.DataSource = this._bsSeries;
      this._seriesGrid.Dock = System.Windows.Forms.DockStyle.Fill;
      this._seriesGrid.Location = new System.Drawing.Point(0, 0);
      this._seriesGrid.MainView = this._gvSeries;
      this._seriesGrid.Name = "_seriesGrid";
      this._seriesGrid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.serieLayerCheckItemEdit,
            this.repositoryItemTextEdit1});
      this._seriesGrid.Size = new System.Drawing.Size(268, 137);
      this._seriesGrid.TabIndex = 0;
      this._seriesGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this._gvSeries});
      this._seriesGrid.DoubleClick += new System.EventHandler(this.GeoSeriesGuiControl_DoubleClick);
      // 
      // _bsSeries
      // 
      this._bsSeries.DataSource = typeof(System.Data.DataTable);
      // This subscription is the link from the series selection to ReloadSerieDetail.
      this._bsSeries.PositionChanged += new System.EventHandler(this._bsSeries_PositionChanged);
      // 
      // _gvSeries
      // 
      this._gvSeries.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colVisible,
            this.colName});
      this._gvSeries.GridControl = this._seriesGrid;
      this._gvSeries.Name = "_gvSeries";
      this._gvSeries.OptionsView.ShowGroupPanel = false;
      this._gvSeries.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(this._gvSeries_PopupMenuShowing);
      // 
      // colVisible
      // 
      this.colVisible.Caption = "Visible";
      this.colVisible.ColumnEdit = this.serieLayerCheckItemEdit;
      // Binds the checkbox to the layer's Visible property; changes go through
      // serieLayerCheckItemEdit_EditValueChanging.
      this.colVisible.FieldName = "Visible";
      this.colVisible.Name = "colVisible";
      this.colVisible.OptionsColumn.FixedWidth = true;
      this.colVisible.Visible = true;
      this.colVisible.VisibleIndex = 0;
      // 
      // serieLayerCheckItemEdit
      // 
      this.serieLayerCheckItemEdit.AutoHeight = false;
      this.serieLayerCheckItemEdit.Caption = "Check";
      this.serieLayerCheckItemEdit.Name = "serieLayerCheckItemEdit";
      this.serieLayerCheckItemEdit.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.serieLayerCheckItemEdit_EditValueChanging);
      // 
      // colName
      // 
      this.colName.Caption = "Name";
      this.colName.ColumnEdit = this.repositoryItemTextEdit1;
      // The name column shows each layer's Caption property.
      this.colName.FieldName = "Caption";
      this.colName.Name = "colName";
      this.colName.Visible = true;
      this.colName.VisibleIndex = 1;
      // 
      // repositoryItemTextEdit1
      // 
      this.repositoryItemTextEdit1.AutoHeight = false;
      this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
      // 
      // _gridSeriesDetail
      // 
      this._gridSeriesDetail.Cursor = System.Windows.Forms.Cursors.Default;
      this._gridSeriesDetail.DataSource = this._bsSeriesDetail;
      this._gridSeriesDetail.Dock = System.Windows.Forms.DockStyle.Fill;
      this._gridSeriesDetail.Location = new System.Drawing.Point(0, 0);
      this._gridSeriesDetail.MainView = this._gvSeriesDatail;
      this._gridSeriesDetail.Name = "_gridSeriesDetail";
      this._gridSeriesDetail.Size = new System.Drawing.Size(268, 276);
      this._gridSeriesDetail.TabIndex = 0;
      this._gridSeriesDetail.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this._gvSeriesDatail});
      this._gridSeriesDetail.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this._gridSeriesDetail_MouseDoubleClick);
      // 
      // _bsSeriesDetail
      // 
      this._bsSeriesDetail.AllowNew = true;
      // 
      // _gvSeriesDatail
      // 
      this._gvSeriesDatail.GridControl = this._gridSeriesDetail;
      this._gvSeriesDatail.Name = "_gvSeriesDatail";
      // The detail grid is read-only with multiselect. Removal and the context menu check how many
      // rows are selected.
      this._gvSeriesDatail.OptionsBehavior.Editable = false;
      this._gvSeriesDatail.OptionsSelection.MultiSelect = true;
      this._gvSeriesDatail.OptionsView.ColumnAutoWidth = false;
      this._gvSeriesDatail.OptionsView.ShowGroupPanel = false;
      this._gvSeriesDatail.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(this._gvSeriesDatail_PopupMenuShowing);
      // 
      // redrawTimer
      // 
      this.redrawTimer.Tick += new System.EventHandler(this.redrawTimer_Tick);
      // 
      // cmSeries
      // 
      this.cmSeries.Name = "cmSeriesProperties";
      this.cmSeries.Size = new System.Drawing.Size(61, 4);
      // 
      // cmSeriesDetail
      // 
      this.cmSeriesDetail.Name = "cmSeriesDetails";
      this.cmSeriesDetail.Size = new System.Drawing.Size(61, 4);
      // 
      // GeoSeriesGuiControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.splitContainerControl1);
      this.Name = "GeoSeriesGuiControl";
      this.Size = new System.Drawing.Size(268, 425);
      ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).EndInit();
      this.splitContainerControl1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this._seriesGrid)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._bsSeries)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._gvSeries)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.serieLayerCheckItemEdit)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._gridSeriesDetail)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._bsSeriesDetail)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._gvSeriesDatail)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion

    private System.ComponentModel.IContainer components;
    private DevExpress.XtraEditors.SplitContainerControl splitContainerControl1;
    private DevExpress.XtraGrid.GridControl _seriesGrid;
    private DevExpress.XtraGrid.Views.Grid.GridView _gvSeries;
    private System.Windows.Forms.BindingSource _bsSeries;
    private DevExpress.XtraGrid.Columns.GridColumn colVisible;
    private RepositoryItemCheckEdit serieLayerCheckItemEdit;
    private DevExpress.XtraGrid.Columns.GridColumn colName;
    private RepositoryItemTextEdit repositoryItemTextEdit1;
    private DevExpress.XtraGrid.GridControl _gridSeriesDetail;
    private DevExpress.XtraGrid.Views.Grid.GridView _gvSeriesDatail;
    private System.Windows.Forms.BindingSource _bsSeriesDetail;
    /// <summary>
    /// No Interval is set in InitializeComponent, so the debounce delay is the timer's default.
    /// </summary>
    private System.Windows.Forms.Timer redrawTimer;
    private System.Windows.Forms.ContextMenuStrip cmSeries;
    private System.Windows.Forms.ContextMenuStrip cmSeriesDetail;

    #endregion
  }
}
