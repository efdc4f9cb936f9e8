/*
 * Runs the startup wizard on demand and acts on its chosen start option: build a new map from a
 * template, run the open-file action, or reload the recently used file. Like the New action, it
 * first records the show-at-startup choice as a marker file, and it stops early unless the form is
 * both dataset owner and main form and contains a viewer.
 */
using System;
using System.Windows.Forms;
using Midavik.Framework.BusinessObjects.Actions;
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
    public class FileActionWizardAction : UserAction
	{
		public override void Execute(System.Windows.Forms.Form frm)
		{
			AllLayersManager.Instance.ClearSelectionLayer();

			IBoDataSetManagerOwner gFormWithDatasets = frm as IBoDataSetManagerOwner;
			if (gFormWithDatasets == null)
				return;

			IMainForm mFrm = frm as IMainForm;
			if (mFrm == null)
				return;

			TGIS_ViewerWnd viewer = MidavikControlHelper.FindControlOfType(typeof(TGIS_ViewerWnd), frm) as TGIS_ViewerWnd;
			if (viewer == null)
				return;

			using (StartupWizardForm dlg = new StartupWizardForm(false))
			{
				if (dlg.ShowDialog() != DialogResult.Cancel)
				{
					WizardData data = dlg.GetWizardData();
					try
					{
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

					// A start option without a case here does nothing after the marker-file step.
					switch (data.StartupOpt)
					{
						case WizardData.StartOption.CreateNewTerritory:
							// Same reset, naming and rollback sequence as the New action, so the
							// new project ends flagged as modified and named like {TemplateName}.
							using (MapGuiAutoLock locker = new MapGuiAutoLock())
							{
								mFrm.SetProjectName(string.Empty);
								IMidavikTemplateInfo ti = data.MidavikTemplateInfo;
								FileActionSaveAction.SelectedFilePath = string.Empty;
								try
								{
									gFormWithDatasets.GetBoDataSetManager().ClearAll();
									gFormWithDatasets.GetBoDataSetManager().BoData.IsModified = false;
									gFormWithDatasets.GetBoDataSetManager().BoData.IsModified = true;
									mFrm.SetProjectName(String.Format("{{{0}}}", ti.TemplateName));

									IMapAnalystGuiControl map = MidavikControlHelper.FindControlOfType(typeof(IMapAnalystGuiControl), frm) as IMapAnalystGuiControl;
									map.CreateMap(ti, string.Empty, data.FinalName2UnitCount);
								}
								catch
								{
									gFormWithDatasets.GetBoDataSetManager().ClearAll();
									gFormWithDatasets.GetBoDataSetManager().BoData.IsModified = false;
									mFrm.SetProjectName(string.Empty);
									throw;
								}

							}
							break;
						case WizardData.StartOption.OpenExistingTerritory:
							// Path and flag are captured before running the open action, so the
							// state it leaves can be compared against them.
							string previousPath = FileActionSaveAction.SelectedFilePath;
							bool wasModified = gFormWithDatasets.GetBoDataSetManager().BoData.IsModified;
							UserAction openAction = new FileActionOpenAction();
							openAction.Execute(frm);
							// The flag is cleared if the data was unmodified before or a different
							// file path is now selected; if it was already modified and the path
							// is unchanged, the flag stays as the open action left it.
							if (!wasModified || FileActionSaveAction.SelectedFilePath != previousPath)
								gFormWithDatasets.GetBoDataSetManager().BoData.IsModified = false;
							break;
						case WizardData.StartOption.RestorePreviousSession:
							// A null or empty recent path skips loading and leaves the current
							// project untouched.
							if (!string.IsNullOrEmpty(data.RecentFilePath))
							{
								FileActionOpenAction.LoadFile(frm, data.RecentFilePath);
							}
							break;
					}
				}
			}
		}
	}
}
