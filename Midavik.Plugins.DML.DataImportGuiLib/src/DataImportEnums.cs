namespace Midavik.Plugins.DML.DataImportGuiLib
{
    /// <summary>
    /// Steps of the import wizard: step 1 picks the kind of import, step 2 the replace-or-expand
    /// choice or the geocoding mode, step 3 is the import dialog for the kind chosen.
    /// </summary>
    public enum DataImportWizardStates
    {
        WizardStep1,
        WizardStep2Units,
        WizardStep2Trans,
        WizardStep2Geo,
        WizardStep3Units,
        WizardStep3Transactions,
        WizardStep3Statistics,
        WizardStep3GeocodeByAddress,
        WizardStep3GeocodeByPostCode,
        WizardStep3GeocodeByPostCodeGoogle,
        WizardCancel
    }

    /// <summary>
    /// How the wizard dialog closed.
    /// </summary>
    public enum DataImportWizardAction
    {
        Cancel,
        Done
    }

    /// <summary>
    /// Geocoding mode chosen on the wizard's geocoding step, in the order of its radio items.
    /// </summary>
    public enum GeoByMode
    {
        NotUsed,
        ByPostCode,
        ByPostCodeGoogle,
        ByAddress
    }

    /// <summary>
    /// Checks made on a sheet before it is imported.
    /// </summary>
    public enum IMPORT_VALIDATION_RESULTS
    {
        Success,
        TableNameIsEmpty,
        RequiredFieldsNotSelected,
        RequiredFieldsMultiSelected,
        /// <summary>
        /// A series of another kind already has this name.
        /// </summary>
        TableNameIsUsed
    }

    /// <summary>
    /// Outcome of saving an import; GeocodingProgressDlg.Result holds it as an int.
    /// </summary>
    public enum IMPORTED_DATA_SAVING_RESULTS
    {
        Success,
        PartialSuccess,
        Error,
        WebConnectionError,
        UserBreak
    }

    public enum ADD_NEW_SERIES_RESULT
    {
        Success,
        Error
    }
}
