using Midavik.Framework.LangTransRes;

namespace Midavik.Plugins.DML.DataImportGuiLib
{
	public partial class ImportWizardStep2Dlg : DevExpress.XtraEditors.XtraForm
	{
		/// <summary>
		/// Single cached instance, rebuilt only when null or disposed, so every caller gets the
		/// same form.
		/// </summary>
		static ImportWizardStep2Dlg _importWizardStep2Dlg=null;

		private ImportWizardStep2Dlg()
		{
            InitializeComponent();

			Text=LangTransManager.GetLangTrans(LangTransIds.DmlImportWizardStep2Dlg_Form);
			gbReplaceOrExpand.Properties.Items[0].Description=LangTransManager.GetLangTrans(LangTransIds.DmlImportWizardStep2Dlg_gbReplaceOrExpand_ReplaceExistingSeries);
			gbReplaceOrExpand.Properties.Items[1].Description=LangTransManager.GetLangTrans(LangTransIds.DmlImportWizardStep2Dlg_gbReplaceOrExpand_ExpandExistingSeries);
		}

		public static ImportWizardStep2Dlg GetDialog()
		{
			if (_importWizardStep2Dlg==null)
			{
				_importWizardStep2Dlg=new ImportWizardStep2Dlg();
			}
			else
			{
				if (_importWizardStep2Dlg.IsDisposed)
				{
					_importWizardStep2Dlg=new ImportWizardStep2Dlg();
				}
			}

			return _importWizardStep2Dlg;
		}

		private void ImportWizardStep2Dlg_VisibleChanged(object sender, System.EventArgs e)
		{
			if (Visible)
			{
				// Each showing resets the choice to index 0, replace existing series.
				gbReplaceOrExpand.SelectedIndex=0;
			}
		}

		/// <summary>
		/// True when the user chose to add the rows to an existing series of the same name.
		/// </summary>
		public bool ExpandExistingSeries
		{
			get { return gbReplaceOrExpand.SelectedIndex == 1; }
		}
	}
}
