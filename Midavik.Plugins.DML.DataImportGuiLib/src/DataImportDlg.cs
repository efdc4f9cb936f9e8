/*
 * Runs the last step of a data import wizard. The user picks an xls, xlsx or csv file, the shared
 * DataImportGuiManager loads it, and RefreshTableControls stacks one DataImportTableControl per
 * entry of the manager's ImportTables in panelTables. Load adapts captions and visible controls to
 * the manager's WizardState, which splits the three geocoding states (a repeat count, several
 * tables at once) from the others (a target level in cbLevels, one table). On Import, the checked
 * tables are gathered by index and name and validated locally and by the manager. They are then
 * either geocoded on a thread-pool worker behind a modal progress dialog or saved directly, and
 * success closes the dialog and raises the manager's imported notification.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;

using Midavik.Framework.LangTransRes;
using Midavik.Framework.Common.Base;
using Midavik.Framework.BusinessObjects.Access;

using PribeTia.Framework.LayerDataLib;

using GeoSerieLayerType = PribeTia.Framework.LayerDataLib.XsdImpl.GeoSerieLayerType;

namespace Midavik.Plugins.DML.DataImportGuiLib
{
    /// <summary>
    /// Import Dlg
    /// </summary>
    public partial class DataImportDlg : XtraForm
    {
        /// <summary>
        /// Manager shared with the table controls and the geocoding worker. It holds the loaded
        /// tables, column data, wizard state and chosen import level, and performs validation and
        /// saving.
        /// </summary>
        DataImportGuiManager _diGuiManager;
        /// <summary>
        /// True for every non-geocoding wizard state. It shows the level chooser instead of the
        /// geocoding repeat controls, is passed to each DataImportTableControl, and makes table
        /// selection exclusive in dataImportTableControl_ImportChanged.
        /// </summary>
        bool _bUseEditAsName;

        /// <summary>
        /// Win32 SendMessage imported from user32; it delivers a window message synchronously.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int wMsg, int wParam, int lParam);

        /// <summary>
        /// Win32 PostMessage imported from user32; it queues a window message without waiting for
        /// it to be handled.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "PostMessage", CharSet = CharSet.Auto)]
        public static extern IntPtr PostMessage(IntPtr hWnd, int wMsg, int wParam, int lParam);

        /// <summary>
        /// Maps the cbLevels selection to a level index. The last item is the active layer entry
        /// added after all NamesOfLevels and stands for null; every earlier item's index is the
        /// level index itself.
        /// </summary>
        private int? importLevel
        {
            get
            {
                // Example: with three levels plus the active layer there are four items, so index
                // 3 returns null and index 1 returns 1. With an empty list, SelectedIndex -1
                // equals Count - 1 and also yields null.
                if (cbLevels.SelectedIndex == cbLevels.Properties.Items.Count - 1)
                    return null;
                // With a non-empty list and no selection this returns -1.
                return cbLevels.SelectedIndex;
            }
            set
            {
                // Null selects the last item, the active layer entry. Changing SelectedIndex can
                // raise cbLevels_SelectedIndexChanged before the manager is updated below.
                if (value == null)
                    cbLevels.SelectedIndex = cbLevels.Properties.Items.Count - 1;
                else
                    cbLevels.SelectedIndex = (int)value;

                // Reads back through the getter rather than using value, so the manager gets the
                // same normalized index that the getter returns later.
                _diGuiManager.ImportLevel = importLevel;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public DataImportDlg(DataImportGuiManager diGuiManager)
        {
            // The manager is stored before InitializeComponent wires the event handlers, all of
            // which read it.
            _diGuiManager = diGuiManager;
            InitializeComponent();

#region Langauge Translation

            // Replaces the designer's fixed texts with translated ones. Load overwrites the
            // caption, the field hint labels and the Import button text again per wizard state.
            this.Text = LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_Form);
            lblImportFile.Text = LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_lblImportFile);
            lblGeoRepeat1.Text = LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_lblGeoRepeat1);
            lblGeoRepeat2.Text = LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_lblGeoRepeat2);
            lblObligatoryFields.Text = LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_lblObligatoryFields);
            lblOptionalFields.Text = LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_lblOptionalFields);
            btnImport.Text = LangTransManager.GetLangTrans(LangTransIds.ButtonImport);
            btnCancel.Text = LangTransManager.GetLangTrans(LangTransIds.ButtonCancel);
            
            lblImportToLayer.Text = LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_lblImportToLayer);

#endregion

            // Lets the user only pick from the list, so the selection always maps to a level or to
            // the active layer entry as importLevel expects.
            cbLevels.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
        }

        /// <summary>
        /// Passes every message unchanged to the base form.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
        }

        /// <summary>
        /// Load. Display control
        /// </summary>
        private void DataImportDlg_Load(object sender, EventArgs e)
        {
            // Defaults used when WizardState matches none of the cases below: an unknown-state
            // caption, empty field hints and a plain Import button.
            string sCaptionFormat = "<Unknown state>";
            string sUnitYearLabelText = "";
            string sMeasureLabelText = "";
            string sImportButtonTextOfWizardStad = "Import";

            // Clears leftover tables and column data in the shared manager, so each time the
            // dialog is shown it starts with no file loaded.
            _diGuiManager.ImportTables.Clear();
            _diGuiManager.ColDataArr.Clear();

            // Each wizard step gets its own caption, obligatory and optional field hints and
            // Import button text.
            switch(_diGuiManager.WizardState)
            {
                case DataImportWizardStates.WizardStep3Units:
                    sCaptionFormat = LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_WizardStep3Units_Form);

                    // The obligatory-field hint for units depends on whether unit mapping is
                    // available. cbLevels_SelectedIndexChanged recomputes it when the level
                    // changes.
                    if (PostCodeManager.Instance.UnitMappingAvailable)
                        sUnitYearLabelText = LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_WizardStep3Units_oblFields1);
                    else
                        sUnitYearLabelText = LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_WizardStep3Units_oblFields2);
                    sMeasureLabelText = LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_WizardStep3Units_optFields);
                    sImportButtonTextOfWizardStad = LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_WizardStep3Units_importCaption);
                    break;
                case DataImportWizardStates.WizardStep3Transactions:
                    sCaptionFormat = LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_WizardStep3Transactions_Form);
                    sUnitYearLabelText = LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_WizardStep3Transactions_oblFields);
                    sMeasureLabelText = LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_WizardStep3Transactions_optFields);
                    sImportButtonTextOfWizardStad = LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_WizardStep3Transactions_importCaption);
                    break;
                case DataImportWizardStates.WizardStep3Statistics:
                    sCaptionFormat = LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_WizardStep3Statistics_Form);
                    sUnitYearLabelText = LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_WizardStep3Statistics_oblFields);
                    sMeasureLabelText = LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_WizardStep3Statistics_optFields);
                    sImportButtonTextOfWizardStad = LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_WizardStep3Statistics_importCaption);
                    break;
                case DataImportWizardStates.WizardStep3GeocodeByAddress:
                    sCaptionFormat = LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_WizardStep3GeocodeByAddress_Form);
                    sUnitYearLabelText = LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_WizardStep3GeocodeByAddress_oblFields);
                    sMeasureLabelText = LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_WizardStep3GeocodeByAddress_optFields);
                    sImportButtonTextOfWizardStad = LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_WizardStep3GeocodeByAddress_importCaption);
                    break;
                case DataImportWizardStates.WizardStep3GeocodeByPostCode:
                    sCaptionFormat = LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_WizardStep3GeocodeByPostCode_Form);
                    sUnitYearLabelText = LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_WizardStep3GeocodeByPostCode_oblFields);
                    sMeasureLabelText = LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_WizardStep3GeocodeByPostCode_optFields);
                    sImportButtonTextOfWizardStad = LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_WizardStep3GeocodeByPostCode_importCaption);
                    break;
                case DataImportWizardStates.WizardStep3GeocodeByPostCodeGoogle:
                    sCaptionFormat = LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_WizardStep3GeocodeByPostCodeGoogle_Form);
                    sUnitYearLabelText = LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_WizardStep3GeocodeByPostCodeGoogle_oblFields);
                    sMeasureLabelText = LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_WizardStep3GeocodeByPostCodeGoogle_optFields);
                    sImportButtonTextOfWizardStad = LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_WizardStep3GeocodeByPostCodeGoogle_importCaption);
                    break;
            }

            this.Text = sCaptionFormat;

            stObligatoryFields.Text = sUnitYearLabelText;
            stOptionalFields.Text = sMeasureLabelText;
            btnImport.Text = sImportButtonTextOfWizardStad;

            // Only the three geocoding states turn this off. They show the repeat count and hide
            // the level chooser; every other state does the reverse.
            _bUseEditAsName = true;
            if (_diGuiManager.WizardState == DataImportWizardStates.WizardStep3GeocodeByAddress ||
                _diGuiManager.WizardState == DataImportWizardStates.WizardStep3GeocodeByPostCode ||
                _diGuiManager.WizardState == DataImportWizardStates.WizardStep3GeocodeByPostCodeGoogle)
                _bUseEditAsName = false;
            lblGeoRepeat1.Visible = !_bUseEditAsName;
            lblGeoRepeat2.Visible = !_bUseEditAsName;
            edGeoRepeat.Visible = !_bUseEditAsName;
            lblImportToLayer.Visible = _bUseEditAsName;
            cbLevels.Visible = _bUseEditAsName;

            if (_bUseEditAsName)
            {
                // The list is rebuilt on each Load. All levels come first and the active layer
                // name last, which is the order the importLevel getter relies on.
                cbLevels.Properties.Items.Clear();
                foreach (LevelLayerInfo lay in _diGuiManager.BoDataSet.NamesOfLevels)
                    cbLevels.Properties.Items.Add(lay.LevelCaption);
                cbLevels.Properties.Items.Add(_diGuiManager.BoDataSet.ActiveLayerName);

                // Preselects the active layer entry and pushes that level to the manager before
                // the column types are loaded.
                importLevel = null;
            }

            // Column types are loaded after the level is set, so the manager sees the current
            // ImportLevel.
            _diGuiManager.LoadColumnTypes();

            // A stored key that is null is shown as an empty string.
            string sGoogleMapKey = _diGuiManager.ReadGoogleMapKey();
            if (sGoogleMapKey == null)
                sGoogleMapKey = "";
            btnEdtGoogleKey.Text = sGoogleMapKey;

            // The Import button stays disabled until the manager reports a loaded file.
            UpdateControlsStates();
        }

        private void UpdateControlsStates()
        {
            // Called after Load and after a successful file load.
            btnImport.Enabled = _diGuiManager.BImportFileLoaded;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Closes without importing. Nothing has been saved yet at this point.
            Close();
        }

        private void edImportFile_ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // Offers xlsx, xls and csv. FilterIndex is one-based, so 1 preselects xlsx.
            // RestoreDirectory puts the process's current directory back after the dialog closes.
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Title = LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_OpenFileDialog_Title);
            dlg.Filter = @"Microsoft Excel files (*.xlsx)|*.xlsx|Microsoft Excel files (*.xls)|*.xls|Text files (*.csv)|*.csv";
            dlg.FilterIndex = 1; //default
            dlg.RestoreDirectory = true;

            DialogResult dlgResult = dlg.ShowDialog();
            // Cancelling the file dialog leaves the current file and table controls unchanged.
            if (dlgResult != DialogResult.OK)
                return;

            string sFileName = dlg.FileName;
            edImportFile.Text = dlg.FileName;
            // Shows the busy cursor while the manager reads the file, which happens on the UI
            // thread.
            Cursor.Current = Cursors.AppStarting;
            bool bLoadImportFile = _diGuiManager.LoadImportFile(sFileName);
            
            // The table controls are rebuilt whether or not the load succeeded, so the panel
            // matches whatever tables the manager now holds.
            RefreshTableControls();
            Cursor.Current = Cursors.Default;

            // On failure the error is shown and the Import button state is left as it was.
            if (!bLoadImportFile)
            {
                XtraMessageBox.Show(LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_Validation_ErrorDuringImportingFile));
                return;
            }

            UpdateControlsStates();
        }

        /// <summary>
        /// Refresh controls of import sheets
        /// </summary>
        private void RefreshTableControls()
        {
            //Delete all previous table controls
            for (int i = panelTables.Controls.Count - 1; i >= 0; i--)
            {
                // Handlers are detached and controls disposed one by one before Clear, since Clear
                // only removes them from the panel and would leave them alive and subscribed. The
                // loop runs backwards because Dispose removes each control from the panel.
                DataImportTableControl dataImportTableControl = panelTables.Controls[i] as DataImportTableControl;
                // Skips any child control that is not a table control.
                if (dataImportTableControl == null)
                    continue;
                dataImportTableControl.ImportChanged -= new EventHandler(dataImportTableControl_ImportChanged);
                dataImportTableControl.Dispose();
            }
            // Clears whatever else is left in the panel after the table controls are disposed.
            panelTables.Controls.Clear();

            //Add new ones for all sheets
            int iTop = 4;
            // Controls are stacked from top 4 with a 4-pixel gap. For example, with heights of
            // 100, the tops are 4, 108 and 212.
            if (_diGuiManager.ImportTables != null)
            {
                for (int i = 0; i < _diGuiManager.ImportTables.Count; i++)
                {
                    // Each control gets its index in ImportTables. That index is later the key in
                    // btnImport_Click's import dictionary.
                    DataImportTableControl dataImportTableControl = new DataImportTableControl(_bUseEditAsName, _diGuiManager, i);
                    dataImportTableControl.ImportChanged += new EventHandler(dataImportTableControl_ImportChanged);
                    panelTables.Controls.Add(dataImportTableControl);
                    dataImportTableControl.Top = iTop;

                    // The first table starts out checked for import.
                    if (i == 0)
                        dataImportTableControl.SetImport(true);

                    iTop += dataImportTableControl.Height + 4;
                }
            }
        }

        /// <summary>
        /// Keeps table selection exclusive outside geocoding. When one table control reports a
        /// change, every other table control is set not to import. In geocoding states several
        /// tables may stay checked.
        /// </summary>
        void dataImportTableControl_ImportChanged(object sender, EventArgs e)
        {
            DataImportTableControl dataImportTableControl = sender as DataImportTableControl;
            if (dataImportTableControl != null && _bUseEditAsName)
            {
                for (int i = 0; i < panelTables.Controls.Count; i++)
                {
                    DataImportTableControl dataImportTableControl2 = panelTables.Controls[i] as DataImportTableControl;
                    // Controls are matched by TableIndex, not by reference, to leave the sender
                    // untouched.
                    if (dataImportTableControl2 != null && dataImportTableControl2.TableIndex != dataImportTableControl.TableIndex)
                        dataImportTableControl2.SetImport(false);
                }
            }
        }

        /// <summary>
        /// Do Import
        /// </summary>
        private void btnImport_Click(object sender, EventArgs e)
        {
            //Check Repeat for Geocoding
            int iRepeat = 1;
            // Geocoding retry count, clamped to 1..999. Text that is not an integer becomes 1. For
            // example, "0" becomes 1, "1500" becomes 999 and "abc" becomes 1.
            try
            {
                iRepeat = Convert.ToInt32(edGeoRepeat.Text);
            }
            catch
            {
                iRepeat = 1;
            }
            if (iRepeat < 1)
                iRepeat = 1;
            else if (iRepeat > 999)
                iRepeat = 999;
            // The clamped value is written back so that the progress dialog's MaxRepeat reads it
            // from the edit later on.
            edGeoRepeat.Text = iRepeat.ToString();

            //Check input fields
            Dictionary<int, string> dicImport = new Dictionary<int,string>();
            // Collects the checked tables as index to name. Two checked tables with the same name,
            // or a checked table that uses a marker file without naming one, stop the import with
            // an error.
            for (int i = 0; i < panelTables.Controls.Count; i++)
            {
                DataImportTableControl dataImportTableControl = panelTables.Controls[i] as DataImportTableControl;
                if (dataImportTableControl == null)
                    continue;
                if (dataImportTableControl.Import)
                {
                    if (!dicImport.ContainsValue(dataImportTableControl.TableName))
                        dicImport.Add(dataImportTableControl.TableIndex, dataImportTableControl.TableName);
                    else
                    {
                        XtraMessageBox.Show(LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_Validation_DuplicatedSeriesNames),
                            LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_Validation_BeforeImport_Title), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    if (dataImportTableControl.UseMarkerFile && String.IsNullOrEmpty(dataImportTableControl.MarkerFileName))
                    {
                        XtraMessageBox.Show(LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_Validation_MarkerFileNameEmpty),
                            LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_Validation_BeforeImport_Title), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
            }

            // The manager validates each table by name and index. The first failure maps its
            // result to a message, and any result not listed falls back to the unknown-error text.
            foreach (KeyValuePair<int, string> tableImport in dicImport)
            {
                IMPORT_VALIDATION_RESULTS valResult = _diGuiManager.ValidateBeforeImport(tableImport.Value, tableImport.Key);
                if (valResult != IMPORT_VALIDATION_RESULTS.Success)
                {
                    string sMessage = LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_Validation_UnknownError);
                    switch (valResult)
                    {
                        case IMPORT_VALIDATION_RESULTS.TableNameIsEmpty:
                            sMessage = LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_Validation_EmptySeriesName);
                            break;
                        case IMPORT_VALIDATION_RESULTS.RequiredFieldsNotSelected:
                            sMessage = LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_Validation_RequiredFieldsNotSelected);
                            break;
                        case IMPORT_VALIDATION_RESULTS.RequiredFieldsMultiSelected:
                            sMessage = LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_Validation_RequiredFieldsMultisielected);
                            break;
                        case IMPORT_VALIDATION_RESULTS.TableNameIsUsed:
                            sMessage = LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_Validation_DuplicatedSeriesNames);
                            break;
                    }
                    XtraMessageBox.Show(sMessage, LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_Validation_BeforeImport_Title), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            Cursor.Current = Cursors.AppStarting;
            IMPORTED_DATA_SAVING_RESULTS sevingResult = IMPORTED_DATA_SAVING_RESULTS.Success;
            // Geocoding states run the manager's GeocodeAndSaveImportedAsNew on a thread-pool
            // worker. All other states save the single table directly on the UI thread.
            switch (_diGuiManager.WizardState)
            {
                case DataImportWizardStates.WizardStep3GeocodeByPostCode:
                case DataImportWizardStates.WizardStep3GeocodeByPostCodeGoogle:
                case DataImportWizardStates.WizardStep3GeocodeByAddress:
                    {
                        // The progress dialog is also the worker's state object. It carries the
                        // tables, the maps key from btnEdtGoogleKey and the retry count, and it
                        // receives the worker's Result.
                        GeocodingProgressDlg geocodingProgressDlg = new GeocodingProgressDlg();
                        geocodingProgressDlg.Text = LangTransManager.GetLangTrans(LangTransIds.DmlGeocodingProgressDlg_Form);
                        geocodingProgressDlg.lblFailLabel.Text = LangTransManager.GetLangTrans(LangTransIds.DmlGeocodingProgressDlg_lblFailLabel) + ":";
                        geocodingProgressDlg.lblSuccLabel.Text = LangTransManager.GetLangTrans(LangTransIds.DmlGeocodingProgressDlg_lblSuccLabel) + ":";
                        geocodingProgressDlg.Param = dicImport;
                        geocodingProgressDlg.ParamExt1 = btnEdtGoogleKey.Text;
                        geocodingProgressDlg.MaxRepeat = Convert.ToInt32(edGeoRepeat.Text);
                        ThreadPool.QueueUserWorkItem(_diGuiManager.GeocodeAndSaveImportedAsNew, geocodingProgressDlg);
                        // ShowDialog blocks the UI until the dialog closes. An Abort result counts
                        // as a user break; any other result takes the worker's Result as the
                        // saving result.
                        DialogResult geocodingMbxDlgResult = geocodingProgressDlg.ShowDialog();
                        if (geocodingMbxDlgResult == DialogResult.Abort)
                            sevingResult = IMPORTED_DATA_SAVING_RESULTS.UserBreak;
                        else
                            sevingResult = (IMPORTED_DATA_SAVING_RESULTS)geocodingProgressDlg.Result;

                        // After geocoding succeeds, each imported table that has no entry in
                        // LastImportedGeoSerieLayers yet gets a layer keyed by its name. The layer
                        // takes the marker color from its control, and either the marker file, if
                        // one is named, or the marker style.
                        if (sevingResult == IMPORTED_DATA_SAVING_RESULTS.Success)
                        {
                            foreach (KeyValuePair<int, string> tableImport in dicImport)
                            {
                                for (int i = 0; i < panelTables.Controls.Count; i++)
                                {
                                    DataImportTableControl dataImportTableControl = panelTables.Controls[i] as DataImportTableControl;
                                    if (dataImportTableControl == null)
                                        continue;
                                    if (dataImportTableControl.TableIndex == tableImport.Key &&
                                        !AllLayersManager.Instance.LastImportedGeoSerieLayers.ContainsKey(tableImport.Value))
                                    {
                                        GeoSerieLayerType newLayer = new GeoSerieLayerType();
                                        newLayer.LayerKey = tableImport.Value;
                                        newLayer.MarkerColor = new PribeTia.Framework.LayerDataLib.XsdImpl.ColorType(dataImportTableControl.MarkerColor);
                                        if (!String.IsNullOrEmpty(dataImportTableControl.MarkerFileName))
                                        {
                                            newLayer.UseMarkerFile = true;
                                            newLayer.MarkerFileName = dataImportTableControl.MarkerFileName;
                                        }
                                        else
                                        {
                                            newLayer.UseMarkerFile = false;
                                            newLayer.MarkerStyle = dataImportTableControl.MarkerStyle;
                                        }
                                        AllLayersManager.Instance.LastImportedGeoSerieLayers.Add(tableImport.Value, newLayer);
                                    }
                                }
                            }
                        }
                    }
                    break;
                default:
                    {
                        // Outside geocoding, exactly one table must be checked. VerifyData is only
                        // called when that holds, and Error from it, or zero or several tables,
                        // give an Error result. Otherwise the table is saved to the chosen
                        // importLevel.
                        if (dicImport.Count == 1 &&
                            _diGuiManager.VerifyData(dicImport.Keys.First()) != IMPORTED_DATA_SAVING_RESULTS.Error)
                            sevingResult = _diGuiManager.SaveImportedAsNew(dicImport.Values.First(), dicImport.Keys.First(), null, importLevel);
                        else
                            sevingResult = IMPORTED_DATA_SAVING_RESULTS.Error;
                    }
                    break;
            }

            Cursor.Current = Cursors.Default;
            // Success and PartialSuccess close the dialog and then raise the manager's imported
            // notification; only Success shows a report first. Web connection errors, user breaks
            // and other errors show a message and leave the dialog open.
            switch (sevingResult)
            {
                case IMPORTED_DATA_SAVING_RESULTS.Success:
                    XtraMessageBox.Show(LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_Validation_ImportSuccess),
                        LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_Validation_ImportReport_Title), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    Close();
                    _diGuiManager.FireDataImportedNotificationeEvent();
                    break;
                case IMPORTED_DATA_SAVING_RESULTS.PartialSuccess:
                    Close();
                    _diGuiManager.FireDataImportedNotificationeEvent();
                    break;
                case IMPORTED_DATA_SAVING_RESULTS.WebConnectionError:
                    XtraMessageBox.Show(LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_Validation_ImportWebConnectionError),
                        LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_Validation_ImportGeocodeingReport_Title), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case IMPORTED_DATA_SAVING_RESULTS.UserBreak:
                    XtraMessageBox.Show(LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_Validation_ImportUserBreak),
                        LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_Validation_ImportGeocodeingReport_Title), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    break;
                default:
                    XtraMessageBox.Show(LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_Validation_ImportError),
                        LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_Validation_ImportReport_Title), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
            }
        }

        private void btnEdtGoogleKey_ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // Saves the key through the manager when the editor's only button, the OK button
            // labelled Remember the Key, is pressed.
            _diGuiManager.SaveGoogleMapKey(btnEdtGoogleKey.Text);
        }

        private void cbLevels_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only the units step reacts to a level change. Other states only read importLevel
            // when saving.
            if (_diGuiManager.WizardState == DataImportWizardStates.WizardStep3Units)
            {
                // The units hint needing unit mapping applies only to the active layer entry when
                // mapping is available. Any other level, or no mapping, gets the other hint.
                if (importLevel == null)
                {
                    if (importLevel == null && PostCodeManager.Instance.UnitMappingAvailable)
                        stObligatoryFields.Text = LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_WizardStep3Units_oblFields1);
                    else
                        stObligatoryFields.Text = LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_WizardStep3Units_oblFields2);
                }
                else
                    stObligatoryFields.Text = LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_WizardStep3Units_oblFields2);

                // refresh
                _diGuiManager.ImportLevel = importLevel;
                // Reloads the column data for the new level. The table controls are then rebuilt
                // from scratch, so earlier checks and settings on them are discarded and the first
                // table is preselected again.
                _diGuiManager.RefreshColumnsDataForReplace();
                RefreshTableControls();
            }
        }

    }
}
