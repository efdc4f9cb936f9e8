/*
 * Supplies the geocoding step as one cached form whose radio group selects one of three modes.
 * GetDialog returns the same instance until it has been disposed, and only then creates a new one.
 * Each time the form becomes visible, its selection resets to index 2. GetGeoMode translates the
 * selected index into a GeoByMode value for the wizard.
 */
using Midavik.Framework.LangTransRes;

namespace Midavik.Plugins.DML.DataImportGuiLib
{
	public partial class ImportWizardStep2GeoDlg : DevExpress.XtraEditors.XtraForm
	{

		private static ImportWizardStep2GeoDlg _importWizardStep2GeoDlg=null;

		private ImportWizardStep2GeoDlg()
		{
			InitializeComponent();

			Text=LangTransManager.GetLangTrans(LangTransIds.DmlImportWizardStep2GeoDlg_Form);
			gbGeocodeType.Properties.Items[0].Description=LangTransManager.GetLangTrans(LangTransIds.DmlImportWizardStep2Dlg_gbGeocodeType_GeocodeByPostCode);
			gbGeocodeType.Properties.Items[1].Description=LangTransManager.GetLangTrans(LangTransIds.DmlImportWizardStep2Dlg_gbGeocodeType_GeocodeGoogleByPostCode);
			gbGeocodeType.Properties.Items[2].Description=LangTransManager.GetLangTrans(LangTransIds.DmlImportWizardStep2Dlg_gbGeocodeType_GeocodeByAddress);
		}

		public static ImportWizardStep2GeoDlg GetDialog()
		{
			if (_importWizardStep2GeoDlg==null)
			{
				_importWizardStep2GeoDlg=new ImportWizardStep2GeoDlg();
			}
			else
			{
				if (_importWizardStep2GeoDlg.IsDisposed)
				{
					_importWizardStep2GeoDlg=new ImportWizardStep2GeoDlg();
				}
			}

			return _importWizardStep2GeoDlg;
		}

		private void ImportWizardStep2GeoDlg_VisibleChanged(object sender, System.EventArgs e)
		{
			if (Visible)
			{
				// Resets the choice to by address on every showing. That is item 2, which
				// EnableByPostCode never disables.
				gbGeocodeType.SelectedIndex=2;
			}
		}

		public GeoByMode GetGeoMode()
		{
			GeoByMode mode = GeoByMode.NotUsed;

			// Any index outside 0 to 2, such as -1 when nothing is selected, returns NotUsed.
			switch (gbGeocodeType.SelectedIndex)
			{
				case 0: mode = GeoByMode.ByPostCode;
					break;
				case 1: mode = GeoByMode.ByPostCodeGoogle;
					break;
				case 2: mode = GeoByMode.ByAddress;
					break;
			}

			return mode;
		}

		public void EnableByPostCode(bool enable)
		{
			// Affects only item 0. The Google post-code item stays enabled either way.
			gbGeocodeType.Properties.Items[0].Enabled = enable;
		}
	}
}
