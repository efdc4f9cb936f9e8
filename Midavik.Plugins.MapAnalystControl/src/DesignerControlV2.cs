/*
 * A Windows Forms control, registered in the main panel group, that switches the map into design
 * mode whenever it is activated. Both the constructor and activation call the inherited
 * AssignThis. Activation suspends layout around the mode switch and then refreshes every GIS
 * layer. The data set manager is handed on to the base class.
 */
using Midavik.Framework.BusinessObjects.Access;
using Midavik.Framework.BusinessObjects.Helpers;
using Midavik.Framework.BusinessObjects.Interfaces;
using Midavik.Framework.Gui.GuiCtrl.Attributes;
using Midavik.Framework.Gui.GuiCtrl.Enums;
using Midavik.Framework.Gui.GuiCtrl.Interfaces;
using Midavik.Framework.LangTransRes;
using Midavik.Plugins.MapAnalystControl.PanelCtrl;
using System.ComponentModel;
using System.Windows.Forms;
using PribeTia.Framework.GisGraphicsLib.Gis;
namespace Midavik.Plugins.MapAnalystControl
{
	/// <summary>
	/// Places the control in the main panel group at index 0.
	/// </summary>
	[GuiTabUserControl(GuiPanelGroup.GroupMain, 0)]
	public class DesignerControlV2 : AnalystDesignerCommonCotrolV2, IGuiControl, IBoDataSetConnector
	{
		private IContainer components;

		public DesignerControlV2()
		{
			this.InitializeComponent();
			this.AssignThis();
		}

		void IGuiControl.Activate()
		{
			base.SuspendLayout();
			ApplicationState.Instance.MapEditionMode = MapEditionMode.DesignMode;
			this.AssignThis();
			base.ResumeLayout(true);
			// Layers redraw only after layout resumes, so they show design mode.
			GisViewFactory.Instance.Viewer.RefreshAllLayers();
		}

		/// <summary>
		/// Leaves MapEditionMode as Activate set it.
		/// </summary>
		void IGuiControl.Deactivate()
		{
		}

		string IGuiControl.Title
		{
			get
			{
				return LangTransManager.GetLangTrans(LangTransIds.RightTabs_Designer);
			}
		}

		void IBoDataSetConnector.AssignBoDataSetManager(BoDataSetManager boDataSetManager)
		{
			// This explicit interface member calls the inherited AssignBoDataSetManager.
			this.AssignBoDataSetManager(boDataSetManager);
		}

		protected override void Dispose(bool disposing)
		{
			// The container is released only on explicit disposal, not during finalization.
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			base.AutoScaleMode = AutoScaleMode.Font;
		}
	}
}
