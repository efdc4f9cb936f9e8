/*
 * Creates a new project from the startup wizard: it stores the show-at-startup choice as a marker
 * file, then resets the business-object data and project name and builds a map from the chosen
 * template, undoing the reset and rethrowing if any step fails.
 */
using System;
using System.Windows.Forms;
using Midavik.Framework.BusinessObjects.Actions;
using Midavik.Framework.LangTransRes;
using TatukGIS.NDK.WinForms;
using Midavik.Framework.Common.HelpLib;
using Midavik.Framework.Common.Interfaces;
using System.IO;
using Midavik.Framework.Gui.GuiHelper;
using Midavik.Framework.BusinessObjects.Interfaces;
using Midavik.Framework.BusinessObjects.Helpers;
using Midavik.Plugins.DesignerStartup;
using PribeTia.Framework.LayerDataLib;

namespace Midavik.Plugins.UserActionsSet
{
    [UserActionInfo(UserActionPageGroupEnum.Backstage, LangTransIds.FileActionNewTitle, LangTransIds.FileActionNewTooltip, Order = 1)]
    public class FileActionNewAction : UserAction
	{
		public override void Execute(Form frm)
		{
			// Runs before the checks below, so the selection is cleared even when the form lacks
			// the needed interfaces or viewer.
			AllLayersManager.Instance.ClearSelectionLayer();

			IBoDataSetManagerOwner gFormWithDatasets = frm as IBoDataSetManagerOwner;
			if (gFormWithDatasets == null)
				return;

			IMainForm mFrm = frm as IMainForm;
			if (mFrm == null)
				return;

			// The viewer is only checked for presence; it is not used afterwards.
			TGIS_ViewerWnd viewer = MidavikControlHelper.FindControlOfType(typeof(TGIS_ViewerWnd), frm) as TGIS_ViewerWnd;
			if (viewer == null)
				return;

			using (StartupWizardForm dlg = new StartupWizardForm(true))
			{
				if (dlg.ShowDialog() != DialogResult.Cancel)
				{
					WizardData data = dlg.GetWizardData();

					try
					{
						// The marker file exists exactly when the user asked to see the wizard at
						// next startup; any file-system error is swallowed so the new project is
						// still created.
						FileInfo sstsFI = new FileInfo(Path.Combine(FolderHelper.Instance.GetMidavikSstsFolder(), "midavik.ssts"));
						if (data.ShowDialogNextStartup)
						{
							if (!sstsFI.Exists) { sstsFI.Create().Dispose(); }
						}
						else
						{
							if (sstsFI.Exists) { sstsFI.Delete(); }
						}
					}
					catch { }

					using (MapGuiAutoLock locker = new MapGuiAutoLock())
					{

						mFrm.SetProjectName(string.Empty);
						IMidavikTemplateInfo ti = data.MidavikTemplateInfo;
						FileActionSaveAction.SelectedFilePath = string.Empty;
						try
						{
							gFormWithDatasets.GetBoDataSetManager().ClearAll();
							gFormWithDatasets.GetBoDataSetManager().BoData.IsModified = false;
							// Cleared and then set, so the new project ends flagged as modified.
							gFormWithDatasets.GetBoDataSetManager().BoData.IsModified = true;
							// Template name wrapped in braces, e.g. a template named Basic gives
							// the project name {Basic}.
							mFrm.SetProjectName(String.Format("{{{0}}}", ti.TemplateName));

							IMapAnalystGuiControl map = MidavikControlHelper.FindControlOfType(typeof(IMapAnalystGuiControl), frm) as IMapAnalystGuiControl;
							map.CreateMap(ti, string.Empty, data.FinalName2UnitCount);
						}
						catch
						{
							// Roll back to empty, unmodified, unnamed data before rethrowing to
							// the caller.
							gFormWithDatasets.GetBoDataSetManager().ClearAll();
							gFormWithDatasets.GetBoDataSetManager().BoData.IsModified = false;
							mFrm.SetProjectName(string.Empty);
							throw;
						}

					}
				}
			}
		}
	}
}
