/*
 * Shows the analyst layers as a master-detail legend grid, one row per layer with its legend items
 * nested below. The constructor subscribes to the layer manager's add, remove and property-change
 * events. Each event restarts a timer, and its tick rebuilds the grid from the current layer list
 * on the UI thread.
 */
using System;
using System.Windows.Forms;

using PribeTia.Framework.LayerDataLib;
using PribeTia.Framework.GisGraphicsLib.Gis;

using Midavik.Framework.Gui.GuiCtrl.Attributes;
using Midavik.Framework.Gui.GuiCtrl.Enums;
using Midavik.Framework.Gui.GuiCtrl.Interfaces;
using Midavik.Framework.BusinessObjects.Access;
using Midavik.Framework.BusinessObjects.Helpers;
using Midavik.Framework.BusinessObjects.Interfaces;
using Midavik.Framework.LangTransRes;
using DevExpress.XtraGrid.Views.Grid;
using PribeTia.Framework.LayerDataLib.LegendViews;

namespace Midavik.Plugins.MapAnalystControl
{
	[GuiTabUserControl(GuiPanelGroup.GroupLeft, 4)]
	public partial class LegendGuiControl : DevExpress.XtraEditors.XtraUserControl, IGuiControl, IBoDataSetConnector, ILegendControl
	{
		public LegendGuiControl()
		{
			InitializeComponent();
			
			IAllLayerManager layerManager = AllLayersManager.Instance;
			layerManager.LayerPropertyChanged += GeoLayersCollectionChanged;
			layerManager.LayerRemoved += GeoLayersCollectionChanged;
			layerManager.LayerAdded += GeoLayersCollectionChanged;
		}
		
		#region IGuiControl implementation
        void IGuiControl.Activate()
        {
        	// Nothing to do if already in legend mode; the map is redrawn only when coming from
        	// the layers tab in simple edition mode.
        	if (ApplicationState.Instance.LeftActiveTabMode == LeftActiveTabMode.Legend)
        		return;
        	var oldLeftMode = ApplicationState.Instance.LeftActiveTabMode;
        	ApplicationState.Instance.LeftActiveTabMode = LeftActiveTabMode.Legend;
        	if (oldLeftMode == LeftActiveTabMode.Layers && ApplicationState.Instance.MapEditionMode == MapEditionMode.Simple)
        		GisViewFactory.Instance.Viewer.RefreshAllLayers();
        }

        void IGuiControl.Deactivate()
        {
        }

        string IGuiControl.Title
        {
            get { return LangTransManager.GetLangTrans(LangTransIds.LeftTabs_Legend); }
        }
		#endregion
        
		#region IBoDataSetConnector implementation
        void IBoDataSetConnector.AssignBoDataSetManager(BoDataSetManager boDataSetManager)
        {
            _boDataSetManager = boDataSetManager;
        }
		#endregion
        
		private BoDataSetManager _boDataSetManager;
		private readonly object insideTick = new object();

        private void GeoLayersCollectionChanged(object sender, EventArgs e)
        {
            // Turning the timer off and on restarts its interval, so a burst of events gives one
            // reload; with the default 100 ms interval, three events 40 ms apart give one tick 100
            // ms after the last.
            lock (insideTick)
            {
                redrawTimer.Enabled = false;
                redrawTimer.Enabled = true;
            }
        }

        private void redrawTimer_Tick(object sender, EventArgs e)
        {
        	lock (insideTick)
                redrawTimer.Enabled = false;
        	// Off the UI thread the handler re-runs itself through Invoke and returns, so
        	// ReloadLegend touches the grid only on the UI thread.
        	if (this.InvokeRequired)
        	{
        		this.Invoke(new EventHandler(redrawTimer_Tick), sender, e);
        		return;
        	}
        	
            ReloadLegend();
        }

        private void ReloadLegend()
        {
            // A new handler is bound on each reload; the grid reads its LegendLayers list, with
            // LegendItems as the detail relation.
            var legendsHolder = new LegendViewHandler(AllLayersManager.Instance.Layers4Analyst);
            bsChartType.DataSource = legendsHolder;
            bsChartType.ResumeBinding();
            _legendGridControl.RefreshDataSource();
            gvLegendLayerItems.RefreshData();
            var gridView = _legendGridControl.DefaultView as GridView;
            if (gridView == null)
                return;
            // Expands every master row so each layer's items show without clicking.
            for (int i = 0; i < legendsHolder.LegendLayers.Count; i++)
                gridView.ExpandMasterRow(i);
            gridView.OptionsSelection.EnableAppearanceFocusedRow = false;
            gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
        }
	}
}
