using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using PribeTia.Framework.LayerDataLib;
using Midavik.Plugins.DML.Common;
using Midavik.Plugins.DML.Common.Dictionaries;

namespace Midavik.Plugins.DML.DataMediatorLib
{
    /// <summary>
    /// Process-wide singleton that routes calls to the optional modules and the database layer
    /// through its manager.
    /// </summary>
    public class DataMediator
    {
        #region Events

        public event ModRegisteredEvent DataImportGuiModuleRegisteredEvent;
        public event ModRegisteredEvent DataImportModuleRegisteredEvent;
        public event ModRegisteredEvent DataSourceModuleRegisteredEvent;
        public event ModRegisteredEvent GeocodingModuleRegisteredEvent;
        public event ModRegisteredEvent DatabaseAdminModuleRegisteredEvent;

        #endregion Events

        #region Static Members

        private static DataMediator _dataMediator;

        #endregion Static Members

        #region MemberVars

        /// <summary>
        /// Set from outside; when left null, GetUnitByCode returns -1 instead of calling it.
        /// </summary>
        public GetUnitByCodeDelegate GetUnitByCodeCall ;

        private DataMediatorManager _dmManager;
        private string _geoKey;

        #endregion MemberVars

        #region Public members

        public string GeoKey
        {
            get { return _geoKey; }
            set { _geoKey = value; }
        }

        #endregion Public members

        #region Constructor

        /// <summary>
        /// Private so the only instance comes from Instance; building the manager also creates the
        /// database access component and its dictionary tables.
        /// </summary>
        private DataMediator()
        {
            // Initialize vars
            _geoKey = "";

            // Instantiate mediator manager
            _dmManager = new DataMediatorManager(this);
        }

        #endregion Constructor

        #region Static Singleton Factory method

        /// <summary>
        /// Lazy creation without locking, so first access is expected on one thread.
        /// </summary>
        private static DataMediator GetDataMediator()
        {
            if (_dataMediator == null)
                _dataMediator = new DataMediator();

            return _dataMediator;
        }

        #endregion Static Singleton Factory method

        #region Public member properties

        public static DataMediator Instance
        {
            get { return GetDataMediator(); }
        }

        #endregion Public member properties

        #region  MediatorService methods

        #region DataMediatorManager methods

        /// <summary>
        /// Call after subscribing to the registered events, because each event fires only once,
        /// during this call.
        /// </summary>
        public void RegisterModules()
        {
            // Let the manager register the modules
            this._dmManager.RegisterModules();
        }

        #endregion DataMediatorManager methods

        #region DataBase methods

        public bool SetProjectDatabase(string dbPath)
        {
            return this._dmManager.DbAccess.SetProjectDatabase(dbPath);
        }

        public bool UnSetProjectDatabase()
        {
            return this._dmManager.DbAccess.UnSetProjectDatabase();
        }

        public bool SaveProjectDatabase()
        {
            return this._dmManager.DbAccess.SaveProjectDatabase();
        }

        public bool SaveAsProjectDatabase(string dbPath)
        {
            return this._dmManager.DbAccess.SaveAsProjectDatabase(dbPath);
        }

        #endregion DataBase methods

        #endregion  MediatorService methods

        #region Support Methods

        /// <summary>
        /// Raised by the manager only when the import dialog module registered successfully.
        /// </summary>
        public void OnDataImportGuiModuleRegistered()
        {
            // Notify anyone who registered for the event that the module was successfully registered
            if (this.DataImportGuiModuleRegisteredEvent != null)
                this.DataImportGuiModuleRegisteredEvent(this);
        }

        public void OnDataImportModuleRegistered()
        {
            // Notify anyone who registered for the event that the module was successfully registered
            if (this.DataImportModuleRegisteredEvent != null)
                this.DataImportModuleRegisteredEvent(this);
        }

        public void OnDataSourceModuleRegistered()
        {
            // Notify anyone who registered for the event that the module was successfully registered
            if (this.DataSourceModuleRegisteredEvent != null)
                this.DataSourceModuleRegisteredEvent(this);
        }

        public void OnGeocodingModuleRegistered()
        {
            // Notify anyone who registered for the event that the module was successfully registered
            if (this.GeocodingModuleRegisteredEvent != null)
                this.GeocodingModuleRegisteredEvent(this);
        }

        public void OnDatabaseAdminModuleRegistered()
        {
            // Notify anyone who registered for the event that the module was successfully registered
            if (this.DatabaseAdminModuleRegisteredEvent != null)
                this.DatabaseAdminModuleRegisteredEvent(this);
        }

        /// <summary>
        /// Silently does nothing unless a project database has been set up.
        /// </summary>
        public void LaunchDataImport(IWin32Window win32WindowOwner)
        {
            if( _dmManager.DbAccess != null )
                if (_dmManager.DbAccess.IsProjDBInitialized)
                {
                    _dmManager.DoImport(win32WindowOwner);
                }
        }

        /// <summary>
        /// Same guard as LaunchDataImport: no project database, no dialog.
        /// </summary>
        public void LaunchAddEmptySeries(IWin32Window win32WindowOwner)
        {
            if (_dmManager.DbAccess != null)
                if (_dmManager.DbAccess.IsProjDBInitialized)
                {
                    _dmManager.AddEmptySeries(win32WindowOwner);
                }
        }

        /// <summary>
        /// Called by modules after an import so subscribers can reload series.
        /// </summary>
        public void FireDataImportedEvent()
        {
            if( _dataSeriesImported != null )
                _dataSeriesImported(this, EventArgs.Empty);
        }

        #region Data Serie Imported event

        /// <summary>
        /// Kept private behind explicit accessors so only this class can raise it.
        /// </summary>
        private event EventHandler _dataSeriesImported;

        public event EventHandler DataSeriesImported
        {
            add { _dataSeriesImported += value; }
            remove { _dataSeriesImported -= value; }
        }

        #endregion Data Serie Imported event

        /// <summary>
        /// No project database check here, unlike the import launchers.
        /// </summary>
        public void LaunchDataSourceDef()
        {
            _dmManager.DoSourceDef();
        }

        public void LaunchDatabaseAdmin()
        {
            _dmManager.DoDBAdmin();
        }

        /// <summary>
        /// Throws if the import module did not load, since its container does not check.
        /// </summary>
        public List<DataTable> ImportXLSFile(string xlsFile)
        {
            return _dmManager.ImportXLSFile(xlsFile);
        }

        /// <summary>
        /// Geocoding calls also throw when the geocoding module is absent.
        /// </summary>
        public KmlPlacemark GeocodeByAddress(KmlRequest geoAddressRequest)
        {
            return _dmManager.GeocodeByAddress(geoAddressRequest);
        }

        public KmlPlacemark GeocodeByPostCode(KmlRequest geoPostCodeRequest)
        {
            return _dmManager.GeocodeByPostCode(geoPostCodeRequest);
        }

        public KmlPlacemark GeocodeByPostCodeGoogle(KmlRequest geoPostCodeRequest)
        {
            return _dmManager.GeocodeByPostCodeGoogle(geoPostCodeRequest);
        }

        public DMLDataTypesDictionary GetColumnTypesDictionary()
        {
            return _dmManager.GetColumnTypesDictionary();
        }

        #endregion Support Methods

        #region "Data Mediator public methods"

        #region project database methods

        /// <summary>
        /// Create a new Project Mdb from the blank one
        /// and return the database file name inlcuding path
        /// </summary>
        /// <returns>Int 1 for success 0 for failure</returns>
        public int CreateProjectDatabase()
        {
            return _dmManager.DBCreateProjectDatabase();
        }

        /// <summary>
        /// Create a new Project Mdb from the blank one with the specified database name
        /// including path and return the database file name inlcuding path
        /// </summary>
        /// <param name="dbPath">The database name including path</param>
        /// <returns>Int 1 for success 0 for failure</returns>
        public int CreateProjectDatabase(string dbPath)
        {
            return _dmManager.DBCreateProjectDatabase(dbPath);
        }

        /// <summary>
        /// Loads The list of tables/series in the Project database
        /// </summary>
        /// <returns></returns>
        public ArrayList LoadProjDBTablesList()
        {
            return _dmManager.LoadProjDBTablesList();
        }

        /// <summary>
        /// Loads The list of tables/series in the Stats database
        /// </summary>
        /// <returns></returns>
        public ArrayList LoadStatsDBTablesList()
        {
            return _dmManager.LoadStatsDBTablesList();
        }

        /// <summary>
        /// Loads The list of tables/series in the specified database
        /// </summary>
        /// <returns></returns>
        public ArrayList LoadDBTablesList(string dbFile)
        {
            return _dmManager.LoadDBTablesList(dbFile);
        }

        /// <summary>
        /// Drops all the non series tables in the project database, returns true on success
        /// </summary>
        /// <returns></returns>
        public bool DelAllProjSeries()
        {
            return _dmManager.DelAllProjSeries();
        }

        /// <summary>
        /// Drops all the non series tables in the stats database, returns true on success
        /// </summary>
        /// <returns></returns>
        public bool DelAllStatsSeries()
        {
            return _dmManager.DelAllStatsSeries();
        }

        /// <summary>
        /// Drops all the non series tables in the specified database, returns true on success
        /// </summary>
        /// <returns></returns>
        public bool DelAllSeries(string dbFile)
        {
            return _dmManager.DelAllSeries(dbFile);
        }

        /// <summary>
        /// Drops the specified non series table in the project database, returns true on success
        /// </summary>
        /// <returns></returns>
        public bool DelProjSeries(string seriesName)
        {
            return _dmManager.DelProjSeries(seriesName);
        }

        /// <summary>
        /// Drops the specified non series table in the stats database, returns true on success
        /// </summary>
        /// <returns></returns>
        public bool DelStatsSeries(string seriesName)
        {
            return _dmManager.DelStatsSeries(seriesName);
        }

        /// <summary>
        /// Drops the specified non series table in the specified database, returns true on success
        /// </summary>
        /// <returns></returns>
        public bool DelSeries(string dbFile, string seriesName)
        {
            return _dmManager.DelSeries(dbFile, seriesName);
        }

        /// <summary>
        /// Loads map info table names
        /// </summary>
        /// <returns>the map data tables list</returns>
        public string[] GetProjDataSeriesNamesByType(DataTableTypes tableType)
        {
            return _dmManager.GetProjDataSeriesNamesByType(tableType);
        }

        /// <summary>
        /// Loads the map info table data
        /// </summary>
        /// <returns>the map data table</returns>
        public DataTable GetProjDataSeries(string seriesName)
        {
            return _dmManager.GetProjDataSeries(seriesName);
        }

        /// <summary>
        /// Get The type of the specified series if present or Nullable
        /// </summary>
        /// <param name="seriesName">Series name</param>
        /// <returns></returns>
        public DataTableTypes GetProjDataSeriesType(string seriesName)
        {
            return _dmManager.GetProjDataSeriesType(seriesName);
        }

        /// <summary>
        /// Loads map info table names
        /// </summary>
        /// <param name="tableType"></param>
        /// <returns>the map data tables list</returns>
        public string[] GetStatsDataSeriesNamesByType(DataTableTypes tableType)
        {
            return _dmManager.GetStatsDataSeriesNamesByType(tableType);
        }

        /// <summary>
        /// Loads the map info table data
        /// </summary>
        /// <returns>the map data table</returns>
        public DataTable GetStatsDataSeries(string seriesName)
        {
            return _dmManager.GetStatsDataSeries(seriesName);
        }

        /// <summary>
        /// Loads the map info table data
        /// </summary>
        /// <returns>the map data table</returns>
        public DataTable GetDataSeries(string dbFile, string seriesName)
        {
            return _dmManager.GetDataSeries(dbFile, seriesName);
        }

        /// <summary>
        /// Replace the contents of the specified table with the new one
        /// </summary>
        /// <param name="tableName">the table to be updated name</param>
        /// <param name="inputTable">the new contents table</param>
        /// <returns>0 for failure or number of rows changed for success</returns>
        public int ReplaceTable(string tableName, DataTable inputTable)
        {
            return _dmManager.ReplaceTable(tableName, inputTable);
        }

        /// <summary>
        /// Add the specified inputTable data at the bottom of the specified table
        /// </summary>
        /// <param name="tableName">the table to be added to name</param>
        /// <param name="inputTable">the new contents table</param>
        /// <returns>0 for failure or number of rows changed for success</returns>
        public int ExpandTable(string tableName, DataTable inputTable)
        {
            return _dmManager.ExpandTable(tableName, inputTable);
        }

        #endregion project database methods

        #region google map keys methods

        /// <summary>
        /// Get the google keys stored in the project database
        /// </summary>
        /// <returns>String array having keys for Google services, null when none is stored</returns>
        public string[] GetProjDBGoogleMapKeys()
        {
            return _dmManager.GetProjDBGoogleMapKeys();
        }

        /// <summary>
        /// Update/Replace google keys in the project database with the specified ones
        /// </summary>
        /// <returns>Int 0 for failure or number of records for success</returns>
        /// <param name="keys">GMap keys array</param>
        public int SetProjDBGoogleMapKeys(string[] keys)
        {
            return _dmManager.SetProjDBGoogleMapKeys(keys);
        }


        #endregion google map keys methods

        /// <summary>
        /// Get the unit value for specified unitCode
        /// </summary>
        /// <param name="unitCode">unitCode</param>
        /// <returns></returns>
        public Nullable<Int32> GetUnitByCode(String unitCode)
        {
            // -1 means no lookup is installed; the lookup itself may return null for an unknown
            // code.
            if (this.GetUnitByCodeCall == null)
                return -1;

            return this.GetUnitByCodeCall(unitCode);
        }

        #endregion "Data Mediator public methods"

        #region row methods

        /// <summary>
        /// Row helpers pass straight to the database layer with no project database check.
        /// </summary>
        public void UpdateSingleCoordinatesInfoRow(string tableName, DataRow dr)
        {
            _dmManager.UpdateSingleCoordinatesInfoRow(tableName, dr);
        }

        public void RemoveSingleRow(string tableName, int rowId)
        {
            _dmManager.RemoveSingleRow(tableName, rowId);
        }

        public void AddMapRowInfo(string tableName, DataTable dt)
        {
            _dmManager.AddMapRowInfo(tableName, dt);
        }

        #endregion row methods

    }
}
