/*
 * Runs a multi-step import wizard inside one fixed dialog. Each step is a separate borderless form
 * placed in pnlContainer. Back, Next and the public On...Choosen methods each get a new state from
 * the DataImportGuiWizard object and pass it to PrepareControlsForState. That method clears the
 * panel, sets the buttons, height and title, and attaches the form for that state. Next reads the
 * choice on the current step 2 form before calling ActionNext, so the wizard sees that choice. The
 * dialog closes with Action set to Done or Cancel.
 */
using System;
using System.Windows.Forms;

using Midavik.Framework.LangTransRes;

namespace Midavik.Plugins.DML.DataImportGuiLib
{
	public partial class ImportWizardDlg : DevExpress.XtraEditors.XtraForm
	{
		private DataImportGuiWizard _wizard=null;
        public DataImportWizardAction Action
        {
            get { return _action; }
            set { _action = value; }
        }
        /// <summary>
        /// Starts as Cancel, so any close that does not go through a Done branch leaves Cancel.
        /// </summary>
        private DataImportWizardAction _action = DataImportWizardAction.Cancel;

		public ImportWizardDlg(DataImportGuiWizard wizard)
		{
			_wizard=wizard;
			InitializeComponent();

			Text=LangTransManager.GetLangTrans(LangTransIds.DmlImportWizardDlg_Form);
			btnBack.Text=LangTransManager.GetLangTrans(LangTransIds.ButtonBack);
			btnNext.Text=LangTransManager.GetLangTrans(LangTransIds.ButtonNext);
			btnCancel.Text=LangTransManager.GetLangTrans(LangTransIds.ButtonCancel);
		}

        private void ImportWizardDlg_Load(object sender, EventArgs e)
        {
            // Load always opens at step 1, without asking the wizard object for its current state.
            PrepareControlsForState(DataImportWizardStates.WizardStep1);
        }


        /// <summary>
        /// Removes the previous step form before the next one is chosen. Controls.Remove does not
        /// dispose the form, so the cached step 2 instances survive and GetDialog returns them
        /// again later.
        /// </summary>
        public void PrepareControlsForState(DataImportWizardStates newState)
        {
            while (pnlContainer.Controls.Count > 0)
                pnlContainer.Controls.Remove(pnlContainer.Controls[0]);
            
            Form dlgChild=null;
            
            // All three buttons are visible by default. Only step 1 hides some. The two closing
            // states leave dlgChild null, so nothing is attached for them.
            btnBack.Show();
            btnCancel.Show();
            btnNext.Show();
            btnNext.Focus();

            switch (newState)
            {
                case DataImportWizardStates.WizardStep1:
                    Height = 170;
                    dlgChild = ImportWizardStep1Dlg.GetDialog(this);

                    // Step 1 is the only step form that is given this dialog. Back and Next are
                    // hidden here, so the user leaves step 1 through Cancel or through one of the
                    // public On...Choosen methods.
                    btnBack.Hide();
                    btnCancel.Show();
                    btnNext.Hide();

                    this.Text = LangTransManager.GetLangTrans(LangTransIds.DmlImportWizardDlg_DataImportWizardStates_WizardStep1);

                    break;

                case DataImportWizardStates.WizardStep2Units:
                    Height = 170;
                    this.Text = LangTransManager.GetLangTrans(LangTransIds.DmlImportWizardDlg_DataImportWizardStates_WizardStep2Units);
                    dlgChild = ImportWizardStep2Dlg.GetDialog();
                    break;

                case DataImportWizardStates.WizardStep2Trans:
                    // Height is not set here, so the dialog keeps whatever height the previous
                    // state gave it.
                    this.Text = LangTransManager.GetLangTrans(LangTransIds.DmlImportWizardDlg_DataImportWizardStates_WizardStep2Trans);
                    dlgChild = ImportWizardStep2Dlg.GetDialog();
                    break;

                case DataImportWizardStates.WizardStep2Geo:

                    Height = 170;
                    this.Text = LangTransManager.GetLangTrans(LangTransIds.DmlImportWizardDlg_DataImportWizardStates_WizardStep2Geo);
                    dlgChild = ImportWizardStep2GeoDlg.GetDialog();
                    break;

                // Both of these states close the dialog right away. dlgChild stays null, so the
                // attach block below is skipped.
                case DataImportWizardStates.WizardStep3Statistics:
                    Action = DataImportWizardAction.Done;
                    Close();
                    break;

                case DataImportWizardStates.WizardCancel:
                    Action = DataImportWizardAction.Cancel;
                    Close();
                    break;
            }

            if (dlgChild != null)
            {
                // TopLevel must be false before a Form can be added to another control's Controls
                // collection. WinForms throws an ArgumentException for a top-level form.
                dlgChild.TopLevel = false;
                // A cached step left from an earlier wizard is still an open form, which Mono's
                // modal loop disabled when this wizard was shown.
                dlgChild.Enabled = true;
                dlgChild.AutoScroll = true;
                dlgChild.Dock = DockStyle.Fill;

                // The post-code option is enabled first and then disabled only when post codes are
                // unavailable. Without the first call, a cached instance would keep a disabled
                // option from an earlier showing.
                if( dlgChild.GetType() == typeof(ImportWizardStep2GeoDlg))
                {
                    ((ImportWizardStep2GeoDlg)dlgChild).EnableByPostCode(true);
                    if (!Midavik.Framework.Common.Base.PostCodeManager.Instance.PostCodesAvailable)
                        ((ImportWizardStep2GeoDlg)dlgChild).EnableByPostCode(false);
                }


                dlgChild.Show();
                pnlContainer.Controls.Add(dlgChild);
            }
        }


        private void btnBack_Click(object sender, EventArgs e)
        {
            // Back lets the wizard object decide which state comes before the current one.
            DataImportWizardStates newState = _wizard.ActionBack();
            PrepareControlsForState(newState);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            PrepareControlsForState(DataImportWizardStates.WizardCancel);
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            DataImportWizardStates newState = DataImportWizardStates.WizardCancel;

            // Stays NotUsed unless the current state is the geocoding step.
            GeoByMode geocodeMode = GeoByMode.NotUsed;

            switch (_wizard.WizardState)
            {
                case DataImportWizardStates.WizardStep2Units:
                case DataImportWizardStates.WizardStep2Trans:
                    // Reads the same cached instance that is shown in the panel, so it gets the
                    // radio choice the user just made.
                    _wizard.ExpandExistingSeries = ImportWizardStep2Dlg.GetDialog().ExpandExistingSeries;
                    break;

                case DataImportWizardStates.WizardStep2Geo:
                    ImportWizardStep2GeoDlg dlgGeo = ImportWizardStep2GeoDlg.GetDialog();
                    geocodeMode = dlgGeo.GetGeoMode();
                    break;
            }

            newState = _wizard.ActionNext(geocodeMode);

            // Every step 3 state ends the wizard with Done. Any other state is rendered as the
            // next step.
            switch (newState)
            {
                case DataImportWizardStates.WizardStep3Units:
                case DataImportWizardStates.WizardStep3Statistics:
                case DataImportWizardStates.WizardStep3Transactions:
                case DataImportWizardStates.WizardStep3GeocodeByPostCode:
                case DataImportWizardStates.WizardStep3GeocodeByPostCodeGoogle:
                case DataImportWizardStates.WizardStep3GeocodeByAddress:
                    Action = DataImportWizardAction.Done;
                    Close();
                    break;

                default:
                    PrepareControlsForState(newState);
                    break;
            }
        }

        /// <summary>
        /// Each of these four methods passes a step 1 choice to the matching wizard action and then
        /// shows the state that action returns.
        /// </summary>
        public void OnUnitsChoosen()
        {
            DataImportWizardStates newState = _wizard.ActionUnits();
            PrepareControlsForState(newState);
        }

        public void OnTransactionsChoosen()
        {
            DataImportWizardStates newState = _wizard.ActionTransactions();
            PrepareControlsForState(newState);
        }

        public void OnGeocodeChoosen()
        {
            DataImportWizardStates newState = _wizard.ActionGeocode();
            PrepareControlsForState(newState);
        }

        public void OnStatisticsChoosen()
        {
            DataImportWizardStates newState = _wizard.ActionStatistics();
            PrepareControlsForState(newState);
        }
	}
}
