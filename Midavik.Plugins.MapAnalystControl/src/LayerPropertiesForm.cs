/*
 * Edits one analyst layer in a tabbed dialog whose pages are property editors picked by the
 * layer's type. InititializeByAnalystLayerBase stores the data set manager and layer and adds the
 * pages. Each editor loads from that stored layer when added or shown, and saves into it when its
 * page is left. After the dialog, UpdateAnalystLayerBase saves the open page, copies the stored
 * layer's fields onto the passed layer and sends caption and geo marker changes to the shared
 * layer manager.
 */
using System;
using System.Windows.Forms;

using PribeTia.Framework.LayerDataLib;
using PribeTia.Framework.LayerDataLib.XsdImpl;
using Midavik.Framework.BusinessObjects.Access;
using Midavik.Framework.LangTransRes;
using DevExpress.XtraEditors;
namespace Midavik.Plugins.MapAnalystControl {
	public partial class LayerPropertiesForm : XtraForm {
		
		public LayerPropertiesForm()
		{
			InitializeComponent();
			_btnOK.Text = LangTransManager.GetLangTrans(LangTransIds.ButtonOK);
			_btnCancel.Text = LangTransManager.GetLangTrans(LangTransIds.ButtonCancel);
		}
		
		void _btnOK_Click(object sender, EventArgs e)
		{
			// Setting DialogResult on a modal form closes it; Cancel closes through the
			// DialogResult set on it in the designer.
			DialogResult = DialogResult.OK;
		}
		
		void _btnCancel_Click(object sender, EventArgs e)
		{
			
		}
		
		private BoDataSetManager boDataSetManager;
		private AnalystLayerBase analystLayerBase;
		
		public void InititializeByAnalystLayerBase(BoDataSetManager boDataSetManager, AnalystLayerBase analystLayerBase)
		{
			this.boDataSetManager = boDataSetManager;
			this.analystLayerBase = analystLayerBase;
			
			Text = LangTransManager.GetLangTrans(LangTransIds.LayerProperties_LayerPropertiesForm) + " - " + this.analystLayerBase.Caption;
				
			if (analystLayerBase is RangeLayerType)
				RegisterTabPage (LangTransManager.GetLangTrans(LangTransIds.LayerProperties_Tab_Ranges), new ThematicMapCtrls.ThematicMapRuleDefMainCtrl());
			
			if (analystLayerBase is ThematicMapChartType)
				RegisterTabPage (LangTransManager.GetLangTrans(LangTransIds.LayerProperties_Tab_Charts), new ThematicMapCtrls.ThematicMapChartMainCtrl());
			
			if (analystLayerBase is GeoSerieLayerType)
				RegisterTabPage (LangTransManager.GetLangTrans(LangTransIds.LayerProperties_Tab_Geocoding), new GeoSeriesGui.GeoSerieDefinitionCtrl());
				
			// The labels page is added for every layer type, after any type-specific page.
			RegisterTabPage (LangTransManager.GetLangTrans(LangTransIds.LayerProperties_Tab_Labels), new LabelSelecionControls.LabelDefinitionMainCtrl());
			
		}
		
		/// <summary>
		/// The control must implement ILayerPropertyEditor or the cast throws; it is loaded from
		/// the stored layer before it is docked into its page.
		/// </summary>
		private void RegisterTabPage(string tabName, Control ctrl)
		{
			var tabPage = layerPropertiesTab.TabPages.Add(tabName);
			((ILayerPropertyEditor)ctrl).Load(boDataSetManager, analystLayerBase);
			ctrl.Dock = DockStyle.Fill;
			tabPage.Controls.Add(ctrl);
		}
		
		public void UpdateAnalystLayerBase(AnalystLayerBase analystLayerBase)
		{
			// The open page is saved first, so its pending edits reach the stored layer before it
			// is copied; index -1 means no page is selected.
			if (layerPropertiesTab.SelectedTabPageIndex != -1)
				HidePage(layerPropertiesTab.SelectedTabPage);
			// Compared before the copy, which overwrites the passed layer's fields with the stored
			// layer's values.
			bool changeCaption = analystLayerBase.Caption != this.analystLayerBase.Caption;
			
			CopyFields(analystLayerBase, this.analystLayerBase);
			
			analystLayerBase.Visible = this.analystLayerBase.Visible;
			if (changeCaption)
			{
				AllLayersManager.Instance.SynchronizeLayerCaption(this.analystLayerBase.LayerKey, analystLayerBase.Caption);
			}
			var geoLayer = analystLayerBase as GeoSerieLayerType;
			if (geoLayer != null)
			{
				AllLayersManager.Instance.SynchronizeGeoLayerMarker(this.analystLayerBase.LayerKey, geoLayer);
			}
		}
		
		// Copies all private, public, static and instance fields to the destination object
		// Does NOT clone to properties, by design.
		private void CopyFields(object dest, object src)
		{
			// Walks from the destination's runtime type up to, but not including, object, because
			// GetFields does not return private fields declared in base types; fields marked
			// DoNotClone and delegate-typed fields are skipped.
			for (Type type = dest.GetType(); type != typeof(object); type = type.BaseType) {
				foreach (System.Reflection.FieldInfo field in type.GetFields(System.Reflection.BindingFlags.Public |
				                                                             System.Reflection.BindingFlags.NonPublic |
				                                                             System.Reflection.BindingFlags.Static |
				                                                             System.Reflection.BindingFlags.Instance)) {
					if (field.GetCustomAttributes(typeof(DoNotCloneAttribute), false).Length > 0)
						continue;
					if (!field.FieldType.IsSubclassOf(typeof(Delegate)))
						field.SetValue(dest, field.GetValue(src));
				}
			}
		}
		
		void layerPropertiesTab_SelectedPageChanging(object sender, DevExpress.XtraTab.TabPageChangingEventArgs e)
		{
			// Leaving a page saves its editor into the stored layer and the new page reloads from
			// it, so edits on one page show on the others.
			HidePage(e.PrevPage);
			ShowPage(e.Page);
		}
		
		private void ShowPage(DevExpress.XtraTab.XtraTabPage xtraTabPage)
		{
			var ple = GetPropertyEdytor(xtraTabPage);
			if (ple == null)
				return;
			ple.Load(boDataSetManager, analystLayerBase);
		}
		
		private void HidePage(DevExpress.XtraTab.XtraTabPage xtraTabPage)
		{
			var ple = GetPropertyEdytor(xtraTabPage);
			if (ple == null)
				return;
			ple.Save(boDataSetManager, analystLayerBase);
		}
		
		private ILayerPropertyEditor GetPropertyEdytor(DevExpress.XtraTab.XtraTabPage xtraTabPage)
		{
			// A null or empty page yields null, and ShowPage and HidePage then do nothing; only
			// the first control is checked.
			if (xtraTabPage == null || xtraTabPage.Controls.Count == 0)
				return null;
			return xtraTabPage.Controls[0] as ILayerPropertyEditor;
		}
		
	}
}
