namespace Midavik.Plugins.DML.DataImportGuiLib
{
    /// <summary>
    /// State machine of the import wizard; each action returns the new state, which
    /// ImportWizardDlg renders.
    /// </summary>
    public class DataImportGuiWizard
    {
        private DataImportWizardStates _wizardState = DataImportWizardStates.WizardStep1;

        public DataImportWizardStates WizardState
        {
            get { return _wizardState; }
        }

        /// <summary>
        /// The choice of the replace-or-expand step: true adds the imported rows to an existing
        /// series of the same name instead of replacing it.
        /// </summary>
        public bool ExpandExistingSeries { get; set; }

        public DataImportWizardStates ActionUnits()
        {
            return _wizardState = DataImportWizardStates.WizardStep2Units;
        }

        public DataImportWizardStates ActionTransactions()
        {
            return _wizardState = DataImportWizardStates.WizardStep2Trans;
        }

        public DataImportWizardStates ActionGeocode()
        {
            return _wizardState = DataImportWizardStates.WizardStep2Geo;
        }

        /// <summary>
        /// Statistics have no step 2.
        /// </summary>
        public DataImportWizardStates ActionStatistics()
        {
            return _wizardState = DataImportWizardStates.WizardStep3Statistics;
        }

        public DataImportWizardStates ActionBack()
        {
            return _wizardState = DataImportWizardStates.WizardStep1;
        }

        /// <summary>
        /// The mode is read only on the geocoding step; NotUsed there leaves the state unchanged.
        /// </summary>
        public DataImportWizardStates ActionNext(GeoByMode geocodeMode)
        {
            switch (_wizardState)
            {
                case DataImportWizardStates.WizardStep2Units:
                    _wizardState = DataImportWizardStates.WizardStep3Units;
                    break;
                case DataImportWizardStates.WizardStep2Trans:
                    _wizardState = DataImportWizardStates.WizardStep3Transactions;
                    break;
                case DataImportWizardStates.WizardStep2Geo:
                    if (geocodeMode == GeoByMode.ByPostCode)
                        _wizardState = DataImportWizardStates.WizardStep3GeocodeByPostCode;
                    else if (geocodeMode == GeoByMode.ByPostCodeGoogle)
                        _wizardState = DataImportWizardStates.WizardStep3GeocodeByPostCodeGoogle;
                    else if (geocodeMode == GeoByMode.ByAddress)
                        _wizardState = DataImportWizardStates.WizardStep3GeocodeByAddress;
                    break;
            }
            return _wizardState;
        }
    }
}
