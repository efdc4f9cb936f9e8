using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using Midavik.Plugins.DML.Common;
using Midavik.Plugins.DML.Common.Dictionaries;

namespace Midavik.Plugins.DML.DataMediatorLib
{
    /// <summary>
    /// Owns the module containers and the database access component, and is created only by
    /// DataMediator.
    /// </summary>
    public class DataMediatorManager
    {
        #region MemberVars

        private DataImportContainer _diContainer;
        private DataImportGuiContainer _diGuiContainer;
        private DataSourceContainer _dsContainer;
        private GeocodingContainer _geoContainer;
        private DatabaseAdminContainer _dbAdminContainer;
        private DBAccessLib.DBAccess _dbAccess;

        private bool _initalized;
        private DataMediator _dataMediator;

        #endregion MemberVars

        #region Properties

        public DBAccessLib.DBAccess DbAccess
        {
            get { return _dbAccess; }

        }

        public DataMediator DataMediator
        {
            get { return this._dataMediator; }
        }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Constructor
        /// </summary>
        public DataMediatorManager(DataMediator dm)
        {
            // Init runs in the constructor, so the database access component and dictionary tables
            // exist before any module loads.
            this._initalized = false;
            this._dataMediator = dm;
            
            // Initialize the data mediator manager
            this.Init();
        }

        #region ModuleRegister methods

        /// <summary>
        /// Registers the available modules and notifies the mediator for each one registered
        /// </summary>
        /// <returns>false if the manager is not initialized</returns>
        public Boolean RegisterModules()
        {
            // Stop here if not initialized
            if (!this._initalized)
                return false;

            // Register XLS import module
            if (this._diContainer.RegisterModule("PribeTia.DML.DataImportLib.dll"))
                this.DataMediator.OnDataImportModuleRegistered();

            // Register Data Import GUI module
            if (this._diGuiContainer.RegisterModule("PribeTia.DML.DataImportGuiLib.dll"))
                this.DataMediator.OnDataImportGuiModuleRegistered();

            // Register data source module
            if (this._dsContainer.RegisterModule("PribeTia.DML.DataSourceLib.dll"))
                this.DataMediator.OnDataSourceModuleRegistered();

            // Register Geocoding module
            if (this._geoContainer.RegisterModule("PribeTia.DML.GeocodingLib.dll"))
                this.DataMediator.OnGeocodingModuleRegistered();

            // Register Database admin module
            if (this._dbAdminContainer.RegisterModule("PribeTia.DML.DatabaseAdminLib.dll"))
                this.DataMediator.OnDatabaseAdminModuleRegistered();

            // True even when no module loaded; callers learn about each module only through the
            // events.
            return true;
        }

        #endregion ModuleRegister methods


        #region DataImport methods

        /// <summary>
        /// Import and empty-series dialogs do nothing without the dialog module.
        /// </summary>
        public void DoImport(IWin32Window win32WindowOwner)
        {
            this._diGuiContainer.DoImport(win32WindowOwner);
        }

        public void AddEmptySeries(IWin32Window win32WindowOwner)
        {
            this._diGuiContainer.AddEmptySeries(win32WindowOwner);
        }

        /// <summary>
        /// Throws when the import module is absent.
        /// </summary>
        public List<DataTable> ImportXLSFile(string xlsFile)
        {
            return this._diContainer.ImportXLSFile(xlsFile);
        }
        #endregion DataImport methods

        #region Geocoding methods

        /// <summary>
        /// All three geocoding calls throw when the geocoding module is absent.
        /// </summary>
        public KmlPlacemark GeocodeByAddress(KmlRequest geoAddressRequest)
        {
            return this._geoContainer.GeocodeByAddress(geoAddressRequest);
        }

        public KmlPlacemark GeocodeByPostCode(KmlRequest geoPostCodeRequest)
        {
            return this._geoContainer.GeocodeByPostCode(geoPostCodeRequest);
        }

        public KmlPlacemark GeocodeByPostCodeGoogle(KmlRequest geoPostCodeRequest)
        {
            return this._geoContainer.GeocodeByPostCodeGoogle(geoPostCodeRequest);
        }

        #endregion Geocoding methods

        /// <summary>
        /// Does nothing without the data source module.
        /// </summary>
        public void DoSourceDef()
        {
            this._dsContainer.DoSourceDef();
        }

        public void DoDBAdmin()
        {
            this._dbAdminContainer.DoDBAdmin();
        }

        public DMLDataTypesDictionary GetColumnTypesDictionary()
        {
            return this.DbAccess.GetColumnTypesDictionary();
        }

        #region public database methods

        #region project database methods

        /// <summary>
        /// Converts the boolean result to 1 or 0 for callers expecting an int status.
        /// </summary>
        public int DBCreateProjectDatabase(string dbPath)
        {
            if (this.DbAccess.CreateProjectDatabase(dbPath))
                return 1;
            return 0;
        }

        /// <summary>
        /// Create a new Project Mdb from the blank one
        /// and return the database file name inlcuding path
        /// </summary>
        /// <returns>Int 1 for success 0 for failure</returns>
        public int DBCreateProjectDatabase()
        {
            if (this.DbAccess.CreateProjectDatabase())
                return 1;
            return 0;
        }


        /// <summary>
        /// Loads The list of tables/series in the Project database
        /// </summary>
        /// <returns></returns>
        public ArrayList LoadProjDBTablesList()
        {
            return this.DbAccess.LoadProjDBTablesList();
        }

        /// <summary>
        /// Loads The list of tables/series in the Stats database
        /// </summary>
        /// <returns></returns>
        public ArrayList LoadStatsDBTablesList()
        {
            return this.DbAccess.LoadStatsDBTablesList();
        }

        /// <summary>
        /// Loads The list of tables/series in the specified database
        /// </summary>
        /// <returns></returns>
        public ArrayList LoadDBTablesList(string dbFile)
        {
            return this.DbAccess.LoadDBTablesList(dbFile);
        }

        /// <summary>
        /// Drops all the non series tables in the project database, returns true on success
        /// </summary>
        /// <returns></returns>
        public bool DelAllProjSeries()
        {
            return this.DbAccess.DelAllProjSeries();
        }

        /// <summary>
        /// Drops all the non series tables in the stats database, returns true on success
        /// </summary>
        /// <returns></returns>
        public bool DelAllStatsSeries()
        {
            return this.DbAccess.DelAllStatsSeries();
        }

        /// <summary>
        /// Drops all the non series tables in the specified database, returns true on success
        /// </summary>
        /// <returns></returns>
        public bool DelAllSeries(string dbFile)
        {
            return this.DbAccess.DelAllSeries(dbFile);
        }

        /// <summary>
        /// Drops the specified non series table in the project database, returns true on success
        /// </summary>
        /// <returns></returns>
        public bool DelProjSeries(string seriesName)
        {
            return this.DbAccess.DelProjSeries(seriesName);
        }

        /// <summary>
        /// Drops the specified non series table in the stats database, returns true on success
        /// </summary>
        /// <returns></returns>
        public bool DelStatsSeries(string seriesName)
        {
            return this.DbAccess.DelStatsSeries(seriesName);
        }

        /// <summary>
        /// Drops the specified non series table in the specified database, returns true on success
        /// </summary>
        /// <returns></returns>
        public bool DelSeries(string dbFile, string seriesName)
        {
            return this.DbAccess.DelSeries(dbFile, seriesName);
        }

        /// <summary>
        /// Loads map info table names
        /// </summary>
        /// <returns>the map data tables list</returns>
        public string[] GetProjDataSeriesNamesByType(DataTableTypes tableType)
        {
            return this.DbAccess.GetProjDataSeriesNamesByType(tableType);
        }

        /// <summary>
        /// Loads the map info table data
        /// </summary>
        /// <returns>the map data table</returns>
        public DataTable GetProjDataSeries(string seriesName)
        {
            return this.DbAccess.GetProjDataSeries(seriesName);
        }

        /// <summary>
        /// Get The type of the specified series if present or Nullable
        /// </summary>
        /// <param name="seriesName">Series name</param>
        /// <returns></returns>
        public DataTableTypes GetProjDataSeriesType(string seriesName)
        {
            return DbAccess.GetProjDataSeriesType(seriesName);
        }

        /// <summary>
        /// Loads map info table names
        /// </summary>
        /// <param name="tableType"></param>
        /// <returns>the map data tables list</returns>
        public string[] GetStatsDataSeriesNamesByType(DataTableTypes tableType)
        {
            return this.DbAccess.GetStatsDataSeriesNamesByType(tableType);
        }

        /// <summary>
        /// Loads the map info table data
        /// </summary>
        /// <returns>the map data table</returns>
        public DataTable GetStatsDataSeries(string seriesName)
        {
            return this.DbAccess.GetStatsDataSeries(seriesName);
        }

        /// <summary>
        /// Loads the map info table data
        /// </summary>
        /// <returns>the map data table</returns>
        public DataTable GetDataSeries(string dbFile, string seriesName)
        {
            return this.DbAccess.GetDataSeries(dbFile, seriesName);
        }

        /// <summary>
        /// Replace the contents of the specified table with the new one
        /// </summary>
        /// <param name="tableName">the table to be updated name</param>
        /// <param name="inputTable">the new contents table</param>
        /// <returns>0 for failure or number of rows changed for success</returns>
        public int ReplaceTable(string tableName, DataTable inputTable)
        {
            return this.DbAccess.ReplaceTable(tableName, inputTable);
        }

        /// <summary>
        /// Add the specified inputTable data at the bottom of the specified table
        /// </summary>
        /// <param name="tableName">the table to be added to name</param>
        /// <param name="inputTable">the new contents table</param>
        /// <returns>0 for failure or number of rows changed for success</returns>
        public int ExpandTable(string tableName, DataTable inputTable)
        {
            return this.DbAccess.ExpandTable(tableName, inputTable);
        }
        #endregion project database methods

        #region google map keys methods

        /// <summary>
        /// Get the google keys of current Project Mdb
        /// </summary>
        /// <returns>String array having keys for Google services</returns>
        public string[] GetProjDBGoogleMapKeys()
        {
            return DbAccess.GetProjDBGoogleMapKeys();
        }

        /// <summary>
        /// Update/Replace google keys in the current Project Mdb with the specified ones
        /// </summary>
        /// <returns>Int 0 for failure or number of records for success</returns>
        /// <param name="keys">GMap keys array to set in the Project Mdb</param>
        public int SetProjDBGoogleMapKeys(string[] keys)
        {
            // Zero means failure, otherwise the number of records written.
            var index = this.DbAccess.SetProjDBGoogleMapKeys(keys);
            return index;
        }

        #endregion google map keys methods

        #endregion public database methods

        #endregion Public methods

        #region Internal methods

        /// <summary>
        /// Internal so that only the mediator routes row edits here.
        /// </summary>
        internal void UpdateSingleCoordinatesInfoRow(string tableName, DataRow dr)
        {
            DbAccess.UpdateSingleCoordinatesInfoRow(tableName, dr);
        }

        internal void RemoveSingleRow(string tableName, int rowId)
        {
            DbAccess.RemoveSingleRow(tableName, rowId);
        }

        internal void AddMapRowInfo(string tableName, DataTable dt)
        {
            DbAccess.AddMapRowInfo(tableName, dt);
        }

        #endregion

        #region HelperMethods

        /// <summary>
        /// Initialization sequence
        /// </summary>
        void Init()
        {
            //Stop if already initialized
            if (this._initalized)
                return;

            // Instantiate the database access component
            this._dbAccess = new Midavik.Plugins.DML.DBAccessLib.DBAccess();

            // Create the dictionary tables
            this._dbAccess.CreateDictionaryTables();

            // Create a container for each module that must be registered
            this._diContainer = new DataImportContainer(this);
            this._diGuiContainer = new DataImportGuiContainer(this);
            this._dsContainer = new DataSourceContainer(this);
            this._geoContainer = new GeocodingContainer(this);
            this._dbAdminContainer = new DatabaseAdminContainer(this);

            // Set last, so RegisterModules refuses if anything above threw.
            this._initalized = true;
        }

        #endregion
    }
}
