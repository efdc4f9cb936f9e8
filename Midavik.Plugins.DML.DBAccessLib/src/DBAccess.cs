/*
 * Exposes operations on project databases through one class that holds a single DBManager. These
 * cover dictionary tables, database files, data series, tables and map keys. Most members pass
 * their arguments straight to that manager and return its result unchanged. Because every
 * forwarding member uses the same manager instance, the database selected, created or unset
 * through one call is held there for later calls on the same DBAccess. Many operations come in
 * three forms: one for the project database, one for the statistics database and one that takes an
 * explicit database file path.
 */
using System;
using System.Collections;
using System.Data;
using Midavik.Plugins.DML.Common;
using Midavik.Plugins.DML.Common.Dictionaries;

namespace Midavik.Plugins.DML.DBAccessLib
{
    /// <summary>
    /// Thin facade: it adds no argument checks, caching or locking of its own, so null or invalid
    /// input reaches DBManager as given.
    /// </summary>
    public class DBAccess
    {
        /// <summary>
        /// Database dictionaries, projects, parameters etc
        /// </summary>
        private DBManager _dbManager;

        #region Public functions
        /// <summary>
        /// Basic constructor for the class
        /// </summary>
        public DBAccess()
        {
             // The manager is created once here and is not reassigned anywhere in this class, so
             // each DBAccess works with its own DBManager instance.
             _dbManager = new DBManager();
        }


        /// <summary>
        /// Create project database dictionaries
        /// </summary>
        /// <returns>True if success</returns>
        public bool CreateDictionaryTables()
        {
            return _dbManager.CreateDictionaryTables();
        }

        /// <summary>
        /// The dictionary object the manager produces is handed back directly, without being
        /// wrapped or rebuilt here.
        /// </summary>
        public DMLDataTypesDictionary GetColumnTypesDictionary()
        {
            return _dbManager.GetColumnTypesDictionary();
        }

        /// <summary>
        /// Set project database
        /// </summary>
        /// <param name="path">Full path to DB file</param>
        /// <returns>True if success</returns>
        public bool SetProjectDatabase(string path)
        {
            // The selection is held in the manager, not in this class, and UnSetProjectDatabase is
            // its counterpart.
            return _dbManager.SetProjectDatabase(path);
        }
        
        /// <summary>
        /// Unset project database
        /// </summary>
        /// <returns>True if success</returns>
        public bool UnSetProjectDatabase()
        {
            return _dbManager.UnSetProjectDatabase();
        }

        public bool SetStatisticsDatabase(string path)
        {
            return false;
        }

        /// <summary>
        /// Create new project database
        /// </summary>
        /// <param name="path">Full path to DB file</param>
        /// <returns>True if success</returns>
        public bool CreateProjectDatabase(string path)
        {
            return _dbManager.CreateProjectDatabase(path);
        }
        /// <summary>
        /// Create new project database using stored project path
        /// </summary>
        /// <returns>True if success</returns>
        public bool CreateProjectDatabase()
        {
            return _dbManager.CreateProjectDatabase();
        }

        /// <summary>
        /// Save project database of active project
        /// </summary>
        /// <returns>True if success</returns>
        public bool SaveProjectDatabase()
        {
            return _dbManager.SaveProjectDatabase();
        }

        /// <summary>
        /// Unlike SaveProjectDatabase, the caller supplies the target path, and the manager's
        /// success flag is returned unchanged.
        /// </summary>
        public bool SaveAsProjectDatabase(string path)
        {
            return _dbManager.SaveAsProjectDatabase(path);
        }

        /// <summary>
        /// First of three table-list variants: project database, statistics database (next), or any
        /// file given by path (LoadDBTablesList).
        /// </summary>
        public ArrayList LoadProjDBTablesList()
        {
            return _dbManager.LoadProjDBTablesList();
        }

        public ArrayList LoadStatsDBTablesList()
        {
            return _dbManager.LoadStatsDBTablesList();
        }

        public ArrayList LoadDBTablesList(string dbFile)
        {
            return _dbManager.LoadDBTablesList(dbFile);
        }

        #region DataSeries part

        /// <summary>
        /// Deletions follow the same project, statistics and explicit-file split, and each returns
        /// the manager's bool result unchanged.
        /// </summary>
        public bool DelAllProjSeries()
        {
            return _dbManager.DelAllProjSeries();
        }

        public bool DelAllStatsSeries()
        {
            return _dbManager.DelAllStatsSeries();
        }

        public bool DelAllSeries(string dbFile)
        {
            return _dbManager.DelAllSeries(dbFile);
        }

        public bool DelProjSeries(string seriesName)
        {
            return _dbManager.DelProjSeries(seriesName);
        }

        public bool DelStatsSeries(string seriesName)
        {
            return _dbManager.DelStatsSeries(seriesName);
        }

        public bool DelSeries(string dbFile, string seriesName)
        {
            return _dbManager.DelSeries(dbFile, seriesName);
        }

        /// <summary>
        /// Lookups by DataTableTypes return either series names as a string array or a DataTable,
        /// and the Stats members below mirror them for the statistics database.
        /// </summary>
        public string[] GetProjDataSeriesNamesByType(DataTableTypes tableType)
        {
            return _dbManager.GetProjDataSeriesNamesByType(tableType);
        }

        public DataTable GetProjDataSeries(string seriesName)
        {
            return _dbManager.GetProjDataSeries(seriesName);
        }

        public DataTable GetProjDataSeriesByType(DataTableTypes tableType)
        {
            return _dbManager.GetProjDataSeriesByType(tableType);
        }

        public string[] GetStatsDataSeriesNamesByType(DataTableTypes tableType)
        {
            return _dbManager.GetStatsDataSeriesNamesByType(tableType);
        }

        public DataTable GetStatsDataSeries(string seriesName)
        {
            return _dbManager.GetStatsDataSeries(seriesName);
        }

        public DataTable GetStatsDataSeriesByType(DataTableTypes tableType)
        {
            return _dbManager.GetStatsDataSeriesByType(tableType);
        }

        public DataTable GetDataSeries(string dbFile, string seriesName)
        {
            return _dbManager.GetDataSeries(dbFile,seriesName);
        }

        public DataTableTypes GetProjDataSeriesType(string seriesName)
        {
            return _dbManager.GetProjDataSeriesType(seriesName);
        }


        #endregion

        #region Data processing part

        /// <summary>
        /// Reads the manager's flag on each access instead of keeping a copy, so it reflects the
        /// latest set, create or unset call.
        /// </summary>
        public bool IsProjDBInitialized
        {
            get { return _dbManager.IsProjDBInitialized; }
        }

        /// <summary>
        /// ReplaceTable and ExpandTable both hand the whole input DataTable to the manager and
        /// return its integer result unchanged.
        /// </summary>
        public int ReplaceTable(string tableName, DataTable inputTable)
        {
            return _dbManager.ReplaceTable(tableName, inputTable);
        }

        public int ExpandTable(string tableName, DataTable inputTable)
        {
            return _dbManager.ExpandTable(tableName, inputTable);
        }

        /// <summary>
        /// This and RemoveSingleRow return nothing, so callers get no success signal at this level,
        /// only whatever exception the manager raises.
        /// </summary>
        public void UpdateSingleCoordinatesInfoRow(string tableName, DataRow dr) 
        {
            _dbManager.UpdateSingleCoordinatesInfoRow(tableName, dr);
        }

        public void RemoveSingleRow(string tableName, int rowId)
        {
            _dbManager.RemoveSingleRow(tableName, rowId);
        }

        /// <summary>
        /// Map keys are read and written only through the manager; the setter returns the manager's
        /// integer result.
        /// </summary>
        public String[] GetProjDBGoogleMapKeys()
        {
            return _dbManager.GetProjDBGoogleMapKeys();
        }
        
        public int SetProjDBGoogleMapKeys(string[] keys)
        {
            return _dbManager.SetProjDBGoogleMapKeys(keys);
        }

        /// <summary>
        /// The table name and the whole DataTable are passed together without any checks here.
        /// </summary>
        public void AddMapRowInfo(string tableName, DataTable dt)
        {
            _dbManager.AddMapRowInfo(tableName, dt);
        }

        #endregion

        #endregion




    }
}
