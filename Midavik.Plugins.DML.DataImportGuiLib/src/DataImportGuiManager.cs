/*
 * Turns sheets read from a spreadsheet file into project series. LoadImportFile fills the sheet
 * list and rebuilds the per-column type choices, which the dialog then sets in ColDataArr.
 * ValidateBeforeImport checks those choices. SaveImportedAsNew converts a sheet with BuildSeries,
 * resolves each row to a unit or geocodes it, and has the mediator replace or expand the series.
 * The wizard is read live, so the import kind, the choices offered and the required columns all
 * follow its step; GeocodeAndSaveImportedAsNew runs the save for several sheets on a worker
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Net;
using Midavik.Framework.BusinessObjects.Access;
using Midavik.Framework.Common.Base;
using Midavik.Framework.Common.Enums;
using Midavik.Framework.LangTransRes;
using Midavik.Plugins.DML.Common;
using Midavik.Plugins.DML.Common.Dictionaries;
using Midavik.Plugins.DML.DataMediatorLib;
using MWA.Progress;
using PribeTia.Framework.DataManagerLib.Common;

namespace Midavik.Plugins.DML.DataImportGuiLib
{
    /// <summary>
    /// Holds the sheets of the file being imported and the DML type chosen for each of their
    /// columns, checks them and writes them to the project database as a series through the
    /// mediator.
    /// </summary>
    public class DataImportGuiManager
    {
        /// <summary>
        /// Set once by the constructor; the mediator does the file reading, the geocoding requests
        /// and the series storage.
        /// </summary>
        private DataMediator _dataMediator;
        private DataImportGuiWizard _wizard;
        private BoDataSet _boDataSet;
        private DMLDataTypesDictionary _colTypes;
        private List<DataTable> _importTables = new List<DataTable>();
        /// <summary>
        /// Parallel to _importTables: entry i holds one ColumnData per column of sheet i, index 0
        /// included, so list positions equal column ordinals.
        /// </summary>
        private List<List<ColumnData>> _colDataArr = new List<List<ColumnData>>();
        private bool _bImportFileLoaded;

        public DataImportGuiManager(DataMediator dataMediator, DataImportGuiWizard wizard, BoDataSet boDataSet)
        {
            _dataMediator = dataMediator;
            _wizard = wizard;
            _boDataSet = boDataSet;
            // Must run before any sheet is loaded, because RefreshColumnsDataForReplace and
            // AddColumn both read _colTypes.
            LoadColumnTypes();
        }

        #region Properties

        public DataImportWizardStates WizardState
        {
            // Read from the wizard on every access, so a later step change alters IsGeocoding,
            // TableType and the validation rules of this same manager.
            get { return _wizard.WizardState; }
        }

        /// <summary>
        /// One table per sheet; column 0 is the row number added by the import library.
        /// </summary>
        public List<DataTable> ImportTables
        {
            get { return _importTables; }
        }

        /// <summary>
        /// Per sheet, one ColumnData per column; ComboSel holds the chosen DML_DATA_TYPES value.
        /// </summary>
        public List<List<ColumnData>> ColDataArr
        {
            get { return _colDataArr; }
        }

        public BoDataSet BoDataSet
        {
            get { return _boDataSet; }
        }

        /// <summary>
        /// The hierarchy level chosen in the dialog; null is the unit layer.
        /// </summary>
        public int? ImportLevel { get; set; }

        public bool BImportFileLoaded
        {
            get { return _bImportFileLoaded; }
        }

        private bool IsGeocoding
        {
            get
            {
                return WizardState == DataImportWizardStates.WizardStep3GeocodeByAddress ||
                    WizardState == DataImportWizardStates.WizardStep3GeocodeByPostCode ||
                    WizardState == DataImportWizardStates.WizardStep3GeocodeByPostCodeGoogle;
            }
        }

        private DataTableTypes TableType
        {
            get
            {
                // Every state other than the three listed, including the geocoding states, maps to
                // GEOCODING; NewSeries then adds the MAP_ and GEO_ columns that Geocode writes
                // into.
                switch (WizardState)
                {
                    case DataImportWizardStates.WizardStep3Transactions: return DataTableTypes.TRANSACTIONS;
                    case DataImportWizardStates.WizardStep3Statistics: return DataTableTypes.STATISTICS;
                    case DataImportWizardStates.WizardStep3Units: return DataTableTypes.UNITS;
                    default: return DataTableTypes.GEOCODING;
                }
            }
        }

        #endregion

        public void LoadColumnTypes()
        {
            _colTypes = _dataMediator.GetColumnTypesDictionary();
        }

        /// <summary>
        /// Reads every sheet of the file; false when the file gave no sheet with rows.
        /// </summary>
        public bool LoadImportFile(string fileName)
        {
            _importTables.Clear();
            // Any failure of the read is swallowed and left as an empty sheet list, so the caller
            // only sees false.
            try
            {
                _importTables.AddRange(_dataMediator.ImportXLSFile(fileName));
            }
            catch (Exception)
            {
            }
            _bImportFileLoaded = _importTables.Count > 0;
            // Rebuilt even on failure, so ColDataArr never keeps choices for sheets that are gone;
            // earlier choices are discarded.
            RefreshColumnsDataForReplace();
            return _bImportFileLoaded;
        }

        /// <summary>
        /// Rebuilds the column choices for the loaded sheets: the types the current import offers,
        /// none chosen yet.
        /// </summary>
        public void RefreshColumnsDataForReplace()
        {
            _colDataArr.Clear();
            foreach (DataTable table in _importTables)
            {
                List<ColumnData> columns = new List<ColumnData>();
                foreach (DataColumn column in table.Columns)
                {
                    ColumnData cd = new ColumnData();
                    cd.ColName = column.ColumnName;
                    cd.DbColType = column.DataType;
                    cd.ComboBoxKeyVals = IsGeocoding
                        ? _colTypes.GetIdTypeDictionary(false, false)
                        : _colTypes.GetIdTypeFilteredDictionary(true, true, true, true, true, true, true, true);
                    // NOTSET marks a column as not imported, and BuildSeries skips it.
                    cd.ComboSel = (int)DML_DATA_TYPES.NOTSET;
                    columns.Add(cd);
                }
                _colDataArr.Add(columns);
            }
        }

        /// <summary>
        /// Names of the existing series of the kind being imported.
        /// </summary>
        public string[] LoadSeriesNamesByType()
        {
            // A null answer from the mediator becomes an empty array.
            return _dataMediator.GetProjDataSeriesNamesByType(TableType) ?? new string[0];
        }

        public string ReadGoogleMapKey()
        {
            string[] keys = _dataMediator.GetProjDBGoogleMapKeys();
            return keys != null && keys.Length > 0 ? keys[0] : null;
        }

        public void SaveGoogleMapKey(string key)
        {
            _dataMediator.SetProjDBGoogleMapKeys(new string[] { key });
        }

        public void FireDataImportedNotificationeEvent()
        {
            _dataMediator.FireDataImportedEvent();
        }

        private int CountOf(int tableIdx, DML_DATA_TYPES type)
        {
            // Skip(1) leaves out the row number column at index 0, so it never counts toward a
            // required type.
            return _colDataArr[tableIdx].Skip(1).Count(cd => cd.ComboSel == (int)type);
        }

        /// <summary>
        /// A units import needs one unit code or post code column, a geocoding import one post
        /// code column (by post code) or one column of each address part it uses (by address).
        /// </summary>
        public IMPORT_VALIDATION_RESULTS ValidateBeforeImport(string name, int tableIdx)
        {
            // Checks run in order and the first failure is returned: the name, then a name clash,
            // then the required columns.
            if (string.IsNullOrEmpty(name) || name.Trim().Length == 0)
                return IMPORT_VALIDATION_RESULTS.TableNameIsEmpty;

            DataTableTypes existingType = _dataMediator.GetProjDataSeriesType(name);
            // UNKNOWN means no series of that name exists. A series of the same kind is accepted,
            // because saving replaces or expands it.
            if (existingType != DataTableTypes.UNKNOWN && existingType != TableType)
                return IMPORT_VALIDATION_RESULTS.TableNameIsUsed;

            // Worked cases: by address, choosing City and Post code once each passes, while two
            // City columns give RequiredFieldsMultiSelected. A units import with unit mapping
            // passes with a unit code column, a post code column, or one of each.
            DML_DATA_TYPES[] required;
            if (WizardState == DataImportWizardStates.WizardStep3GeocodeByAddress)
                required = new DML_DATA_TYPES[] { DML_DATA_TYPES.COUNTRY, DML_DATA_TYPES.ADMIN_REGION, DML_DATA_TYPES.CITY, DML_DATA_TYPES.STREET, DML_DATA_TYPES.POST_CODE };
            else if (IsGeocoding || !PostCodeManager.Instance.UnitMappingAvailable)
                required = new DML_DATA_TYPES[] { IsGeocoding ? DML_DATA_TYPES.POST_CODE : DML_DATA_TYPES.UNIT_CODE };
            else
                required = new DML_DATA_TYPES[] { DML_DATA_TYPES.UNIT_CODE, DML_DATA_TYPES.POST_CODE };

            // The required types only fail here when every one of them is missing, so at least one
            // must be chosen and none more than once.
            if (required.All(t => CountOf(tableIdx, t) == 0))
                return IMPORT_VALIDATION_RESULTS.RequiredFieldsNotSelected;
            if (required.Any(t => CountOf(tableIdx, t) > 1))
                return IMPORT_VALIDATION_RESULTS.RequiredFieldsMultiSelected;
            return IMPORT_VALIDATION_RESULTS.Success;
        }

        /// <summary>
        /// Error when a value does not convert to the type chosen for its column.
        /// </summary>
        public IMPORTED_DATA_SAVING_RESULTS VerifyData(int tableIdx)
        {
            // Builds the series under an empty name and discards it, so verification converts
            // every value exactly as saving will but writes nothing.
            return BuildSeries("", tableIdx) != null ? IMPORTED_DATA_SAVING_RESULTS.Success : IMPORTED_DATA_SAVING_RESULTS.Error;
        }

        /// <summary>
        /// An empty map position series, to which points are added on the map.
        /// </summary>
        public ADD_NEW_SERIES_RESULT AddEmptySeries(string name)
        {
            DMLDataTable series = NewSeries(name, DataTableTypes.GEOCODING);
            // A positive result from ReplaceTable counts as saved. The new series has its ID, MAP_
            // and GEO_ columns and no rows.
            return _dataMediator.ReplaceTable(name, series.DataTable) > 0 ? ADD_NEW_SERIES_RESULT.Success : ADD_NEW_SERIES_RESULT.Error;
        }

        /// <summary>
        /// Writes the sheet as the series name; a series of that name is replaced, or expanded when
        /// the wizard's second step asked for it. Geocoding imports geocode each row first,
        /// reporting to progress.
        /// </summary>
        public IMPORTED_DATA_SAVING_RESULTS SaveImportedAsNew(string name, int tableIdx, IProgressCallback progress, int? level)
        {
            // Null here means a bad sheet index or a value that did not convert.
            DataTable series = BuildSeries(name, tableIdx);
            if (series == null)
                return IMPORTED_DATA_SAVING_RESULTS.Error;

            int failed = 0;
            if (IsGeocoding)
            {
                // UserBreak and WebConnectionError are returned at once, and nothing is written.
                IMPORTED_DATA_SAVING_RESULTS geocoded = Geocode(series, progress, out failed);
                if (geocoded != IMPORTED_DATA_SAVING_RESULTS.Success)
                    return geocoded;
            }
            else
            {
                foreach (DataRow row in series.Rows)
                {
                    // A Unit_Code column takes precedence: when it exists, its text is used even
                    // if empty, and Post_Code is not consulted.
                    string code = series.Columns.Contains("Unit_Code") ? row["Unit_Code"].ToString() : null;
                    // Without a Unit_Code column, PostCodeManager maps the post code to a unit
                    // code; a post code it does not know leaves code null.
                    if (code == null && PostCodeManager.Instance.FindPostCode(row["Post_Code"].ToString()) != null)
                        code = PostCodeManager.Instance.FindPostCode(row["Post_Code"].ToString()).UnitCode;
                    int? unitId = string.IsNullOrEmpty(code) ? null : _dataMediator.GetUnitByCode(code);
                    // A row whose unit is not found is kept with an empty Unit_ID and counted as
                    // failed.
                    row["Unit_ID"] = unitId.HasValue ? (object)unitId.Value : DBNull.Value;
                    if (!unitId.HasValue)
                        failed++;
                }
            }

            // For example, 10 rows with 3 unresolved are saved and give PartialSuccess, while 10
            // of 10 unresolved give Error. A sheet with no rows also gives Error, since 0 failed
            // equals 0 rows.
            if (failed == series.Rows.Count)
                return IMPORTED_DATA_SAVING_RESULTS.Error;
            if (progress != null)
                progress.SetText(LangTransManager.GetLangTrans(LangTransIds.DmlGeocodingProgressDlg_SavingGeocodedData));

            // Expansion needs both the wizard's choice and an existing series of the same kind.
            // Otherwise the table replaces the series, including when no series of that name
            // exists.
            bool expand = _wizard.ExpandExistingSeries && _dataMediator.GetProjDataSeriesType(name) == TableType;
            int saved = expand ? _dataMediator.ExpandTable(name, series) : _dataMediator.ReplaceTable(name, series);
            if (saved <= 0)
                return IMPORTED_DATA_SAVING_RESULTS.Error;
            return failed > 0 ? IMPORTED_DATA_SAVING_RESULTS.PartialSuccess : IMPORTED_DATA_SAVING_RESULTS.Success;
        }

        /// <summary>
        /// ThreadPool worker for DataImportDlg: state is the GeocodingProgressDlg, whose Param
        /// maps sheet index to series name; the outcome goes to its Result before it is closed.
        /// </summary>
        public void GeocodeAndSaveImportedAsNew(object state)
        {
            GeocodingProgressDlg dlg = (GeocodingProgressDlg)state;
            IMPORTED_DATA_SAVING_RESULTS result = IMPORTED_DATA_SAVING_RESULTS.Success;
            try
            {
                // Param pairs a sheet index with a series name, and each sheet is saved in turn,
                // reporting to the same dialog.
                foreach (KeyValuePair<int, string> tableImport in dlg.Param)
                {
                    IMPORTED_DATA_SAVING_RESULTS saved = SaveImportedAsNew(tableImport.Value, tableImport.Key, dlg, null);
                    // result keeps the last outcome that was not Success; for example,
                    // PartialSuccess on the first sheet and Success on the second leaves
                    // PartialSuccess.
                    if (saved != IMPORTED_DATA_SAVING_RESULTS.Success)
                        result = saved;
                    // PartialSuccess lets the next sheet run, while Error, WebConnectionError or
                    // UserBreak stops the loop and later sheets are not saved.
                    if (saved != IMPORTED_DATA_SAVING_RESULTS.Success && saved != IMPORTED_DATA_SAVING_RESULTS.PartialSuccess)
                        break;
                }
            }
            catch (Exception)
            {
                result = IMPORTED_DATA_SAVING_RESULTS.Error;
            }
            // Set before End, so the dialog holds the outcome once it closes.
            dlg.Result = (int)result;
            try
            {
                // Exceptions from closing are swallowed, because an unhandled exception on a
                // thread pool thread would end the process.
                dlg.End();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Geocodes every row, each tried up to MaxRepeat times, and fills its MAP_ and GEO_
        /// columns; rows that fail keep them empty and are counted in failed.
        /// </summary>
        private IMPORTED_DATA_SAVING_RESULTS Geocode(DataTable series, IProgressCallback progress, out int failed)
        {
            // The retry count and the Google key come only from a GeocodingProgressDlg; any other
            // callback, or none, gives one attempt and no key. A MaxRepeat below 1 is raised to 1.
            int maxRepeat = progress is GeocodingProgressDlg ? Math.Max(1, ((GeocodingProgressDlg)progress).MaxRepeat) : 1;
            string googleKey = progress is GeocodingProgressDlg ? ((GeocodingProgressDlg)progress).ParamExt1 : null;
            int succeeded = 0;
            failed = 0;
            if (progress != null)
            {
                progress.Begin(0, series.Rows.Count);
                progress.SetText(LangTransManager.GetLangTrans(LangTransIds.DmlGeocodingProgressDlg_Geocoding));
            }

            for (int i = 0; i < series.Rows.Count; i++)
            {
                DataRow row = series.Rows[i];
                // Address parts are found by the DML type chosen for each column, not by column
                // name, and a part with no column is sent empty.
                KmlRequest request = new KmlRequest();
                request.Country = AddressPart(row, DML_DATA_TYPES.COUNTRY);
                request.AdminRegion = AddressPart(row, DML_DATA_TYPES.ADMIN_REGION);
                request.City = AddressPart(row, DML_DATA_TYPES.CITY);
                request.Street = AddressPart(row, DML_DATA_TYPES.STREET);
                request.PostCode = AddressPart(row, DML_DATA_TYPES.POST_CODE);
                request.GoogleKey = googleKey;

                KmlPlacemark placemark = null;
                int repeat;
                // Repeats until a placemark is found or maxRepeat attempts are made, and repeat
                // ends one past the last attempt. With maxRepeat 3, a first-try success leaves
                // repeat at 2 and three failures leave it at 4, so repeat - 1 below is the number
                // of attempts made.
                for (repeat = 1; repeat <= maxRepeat && placemark == null; repeat++)
                {
                    // Abort is checked before each attempt, and returning UserBreak abandons the
                    // whole series, including rows already geocoded.
                    if (progress != null && progress.IsAborting)
                        return IMPORTED_DATA_SAVING_RESULTS.UserBreak;
                    try
                    {
                        if (WizardState == DataImportWizardStates.WizardStep3GeocodeByPostCode)
                            placemark = _dataMediator.GeocodeByPostCode(request);
                        else if (WizardState == DataImportWizardStates.WizardStep3GeocodeByPostCodeGoogle)
                            placemark = _dataMediator.GeocodeByPostCodeGoogle(request);
                        else
                            placemark = _dataMediator.GeocodeByAddress(request);
                    }
                    catch (WebException)
                    {
                        // A web error is retried; only on the final attempt does it end the whole
                        // import with WebConnectionError.
                        if (repeat == maxRepeat)
                            return IMPORTED_DATA_SAVING_RESULTS.WebConnectionError;
                    }
                    // An ERROR accuracy counts as no result and leads to another attempt.
                    if (placemark != null && placemark.Accuracy == "ERROR")
                        placemark = null;
                }

                // A placemark without a W coordinate ends the retries but still counts as a failed
                // row.
                if (placemark != null && !string.IsNullOrEmpty(placemark.CoordinatesW))
                {
                    // Each GEOCODE_FIELDS name must match a KmlPlacemark property, and its GEO_
                    // column must exist, as NewSeries creates for GEOCODING series. A null
                    // property is stored as DBNull.
                    foreach (GEOCODE_FIELDS field in Enum.GetValues(typeof(GEOCODE_FIELDS)))
                        row["GEO_" + field] = typeof(KmlPlacemark).GetProperty(field.ToString()).GetValue(placemark, null) ?? DBNull.Value;
                    // Coordinates arrive as invariant-culture text. The converted map coordinates
                    // and the unit found there are stored back as invariant text in the hidden
                    // MAP_ columns.
                    ICompleteCoordinatesInfo info = DataManager.Instance.GetCompleteCoordinatesInfo(new CoordinateInfo(
                        double.Parse(placemark.CoordinatesW, CultureInfo.InvariantCulture), double.Parse(placemark.CoordinatesH, CultureInfo.InvariantCulture)));
                    row["MAP_MapCoordinatesW"] = info.MapCoordiantes.Latitude.ToString(CultureInfo.InvariantCulture);
                    row["MAP_MapCoordinatesH"] = info.MapCoordiantes.Longitude.ToString(CultureInfo.InvariantCulture);
                    row["MAP_MapCoordinatesUnitId"] = info.GeoUnitId.HasValue ? (object)info.GeoUnitId.Value.ToString(CultureInfo.InvariantCulture) : DBNull.Value;
                    succeeded++;
                }
                else
                    failed++;

                if (progress != null)
                {
                    progress.StepTo(i + 1);
                    progress.SetStatisticsEx(succeeded, failed, repeat - 1);
                }
            }
            // Returns Success even when every row failed; SaveImportedAsNew decides from failed.
            return IMPORTED_DATA_SAVING_RESULTS.Success;
        }

        /// <summary>
        /// The text of the row's column of that type, empty when the sheet has none.
        /// </summary>
        private static string AddressPart(DataRow row, DML_DATA_TYPES type)
        {
            // Returns the text of the first column whose DML type matches. For example, with
            // Street chosen for column 4, STREET gives that cell's text, and CITY gives an empty
            // string when no column has that type.
            foreach (DataColumn column in row.Table.Columns)
                if (new DMLDataTable(row.Table).GetColumnDmlType(column.Ordinal) == (int)type)
                    return row[column].ToString();
            return string.Empty;
        }

        /// <summary>
        /// A series table with its ID column, and for map position series the MAP_ and GEO_
        /// columns.
        /// </summary>
        private DMLDataTable NewSeries(string name, DataTableTypes tableType)
        {
            DMLDataTable series = new DMLDataTable(new DataTable(name));
            series.SetTableDmlType(tableType);
            // ID is always ordinal 0, and BuildSeries writes the running row number there.
            AddColumn(series, "ID", (int)DML_DATA_TYPES.VALUE_12);
            if (tableType == DataTableTypes.GEOCODING)
            {
                foreach (MapCoordinatesFields field in Enum.GetValues(typeof(MapCoordinatesFields)))
                    AddColumn(series, "MAP_" + field, (int)DML_DATA_TYPES.HIDDEN_STRING);
                foreach (GEOCODE_FIELDS field in Enum.GetValues(typeof(GEOCODE_FIELDS)))
                    AddColumn(series, "GEO_" + field, (int)DML_DATA_TYPES.HIDDEN_STRING);
            }
            return series;
        }

        private void AddColumn(DMLDataTable series, string name, int dmlType)
        {
            // The column's CLR type is looked up by its type name from the dictionary; the DML
            // type and precision are stored on the table by ordinal.
            DataColumn column = series.DataTable.Columns.Add(name, Type.GetType(_colTypes.GetTypeSystemById(dmlType)));
            series.SetColumnDmlType(column.Ordinal, dmlType);
            series.SetColumnDmlPrecision(column.Ordinal, _colTypes.GetPrecisionById(dmlType));
        }

        /// <summary>
        /// The sheet's typed columns converted to their DML types; a units series names its code
        /// columns Unit_Code and Post_Code and gets an empty Unit_ID. Null when a value does not
        /// convert.
        /// </summary>
        private DataTable BuildSeries(string name, int tableIdx)
        {
            if (tableIdx < 0 || tableIdx >= _importTables.Count)
                return null;

            DataTable source = _importTables[tableIdx];
            DMLDataTable series = NewSeries(name, TableType);
            Dictionary<int, int> sourceColumns = new Dictionary<int, int>();
            // Starts at 1 to skip the row number column, and stops when either the sheet's columns
            // or its choices run out.
            for (int i = 1; i < source.Columns.Count && i < _colDataArr[tableIdx].Count; i++)
            {
                int dmlType = _colDataArr[tableIdx][i].ComboSel;
                if (dmlType <= (int)DML_DATA_TYPES.NOTSET)
                    continue;
                string columnName = source.Columns[i].ColumnName;
                // Unit code and post code columns of a units series get the fixed names that
                // SaveImportedAsNew looks up. Validation allows one column per type, which keeps
                // those names unique.
                if (!IsGeocoding && dmlType == (int)DML_DATA_TYPES.UNIT_CODE)
                    columnName = "Unit_Code";
                else if (!IsGeocoding && dmlType == (int)DML_DATA_TYPES.POST_CODE)
                    columnName = "Post_Code";
                // The key is the ordinal the new column is about to get, and the value is the
                // sheet ordinal. A units series has ID at 0, so sheet column 3 chosen as unit code
                // becomes key 1 and value 3; in a geocoding series the keys start after the MAP_
                // and GEO_ columns.
                sourceColumns.Add(series.DataTable.Columns.Count, i);
                AddColumn(series, columnName, dmlType);
            }
            if (!IsGeocoding)
                AddColumn(series, "Unit_ID", (int)DML_DATA_TYPES.VALUE_12);

            try
            {
                foreach (DataRow sourceRow in source.Rows)
                {
                    DataRow row = series.DataTable.NewRow();
                    row[0] = series.DataTable.Rows.Count + 1;
                    foreach (KeyValuePair<int, int> column in sourceColumns)
                    {
                        object value = sourceRow[column.Value];
                        Type type = series.DataTable.Columns[column.Key].DataType;
                        double oaDate;
                        // Blank or whitespace-only cells become DBNull for every type.
                        if (value == DBNull.Value || value.ToString().Trim().Length == 0)
                            value = DBNull.Value;
                        else if (type == typeof(DateTime) && !(value is DateTime) && double.TryParse(value.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out oaDate))
                            value = DateTime.FromOADate(oaDate);
                        else
                            value = Convert.ChangeType(value is string ? ((string)value).Trim() : value, type, CultureInfo.InvariantCulture);
                        row[column.Key] = value;
                    }
                    series.DataTable.Rows.Add(row);
                }
            }
            catch (Exception)
            {
                // A single value that fails to convert rejects the whole sheet.
                return null;
            }
            return series.DataTable;
        }
    }
}
