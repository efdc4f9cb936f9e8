using System;
using System.Data;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using VistaDB;
using VistaDB.Provider;
using VistaDB.DDA;
using DevExpress.XtraEditors;

using Midavik.Plugins.DML.Common;
using Midavik.Plugins.DML.Common.Dictionaries;

using Midavik.Framework.LangTransRes;


namespace Midavik.Plugins.DML.DBAccessLib
{
    /// <summary>
    /// A class for implementing the DBManager module.
    /// </summary>
    internal class DBManager
    {
        // Access database related queries
        private const string sqlCommand_TableExists = "SELECT * FROM [DATABASE SCHEMA] WHERE typeID = 1 and name = 'tablename'";
        private const string sqlCommand_DropTable = "DROP TABLE [tablename]";

        private string _projDbName;
        private string _orgProjDbName;
        private string _projQueryDbName;
        private string _projDbConnString;

        private bool _projDBInitialized;

        private string _statsDbName;
        private string _statsQueryDbName;
        private string _statsDbConnString;

        private bool _statsDBInitialized;

        private bool _dictTablesInitialized;

        private DMLDataTypesDictionary _colTypesDictionary;

        internal static readonly IVistaDBDDA DDA = VistaDBEngine.Connections.OpenDDA();

        public bool IsProjDBInitialized
        {
            get { return _projDBInitialized; }
        }

        public DBManager()
        {
            _projDBInitialized = false;
            _statsDBInitialized = false;
            _dictTablesInitialized = false;

            _colTypesDictionary = new DMLDataTypesDictionary();

            _orgProjDbName = "";
        }

        #region Utility Methods

        private void DisplayProvider(DataSet dSet, string tbl, string sql)
        {
        }

        // Escapes a name to be placed between square brackets in a query
        private static string EscapeIdentifier(string name)
        {
            return name == null ? null : name.Replace("]", "]]");
        }

        #endregion


        #region Database related Methods

        public bool UnSetProjectDatabase()
        {
            if (!_projDBInitialized)
                return true;

            try
            {
                // Cleared before the delete so the manager stays unset even if the delete fails
                // and false is returned.
                _projDBInitialized = false;
                if (System.IO.File.Exists(_projDbName))
                {
                    System.IO.File.Delete(_projDbName);
                }

            }
            catch (System.IO.DirectoryNotFoundException )
            {
                // File does not exist, ok.
                return true;
            }
            catch (Exception )
            {
                return false;
            }

            return true;
        }


        // sets the loaded project database file
        public bool SetProjectDatabase(string path)
        {
            try
            {
                if (_projDBInitialized)
                {
                    try
                    {
                        System.IO.File.Delete(_projDbName);
                    }
                    catch
                    {
                        // File does not exist, ok.
                    }
                }
                _projDBInitialized = false;
                System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(path);

                // The working copy lives next to the source as "<name>___tmp.vdb3"; all reads and
                // writes go to it and only SaveProjectDatabase copies it back.
                string temporaryFile = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(path),
                    System.IO.Path.GetFileNameWithoutExtension(path) + "___tmp.vdb3");


                #region VDB Report generation version checking

                // A missing source file gets a fresh database stamped with this assembly's
                // version, so the source path itself is only written on save.
                if (System.IO.File.Exists(path))
                {
                    // Copy original file to temporary location accessible by the VistaDB library
                    System.IO.File.Copy(path, temporaryFile, true);

                    // version of the database file
                    IVistaDBDatabase bdTmpVersion = DDA.OpenDatabase(temporaryFile, VistaDBDatabaseOpenMode.NonexclusiveReadWrite, "");

                    // this version of the program
                    string strProgVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                    double dblProgVersion = GetMajorVersionAsDouble(strProgVersion);

                    string dbVersion = bdTmpVersion.Description;
                    double dblTmpVerion = GetMajorVersionAsDouble(dbVersion);
                    bdTmpVersion.Close();
                    bdTmpVersion.Dispose();


                    // A file from a newer program is backed up as "<name>___backup.vdb3" and the
                    // working copy is replaced by an empty database, so none of its series are
                    // loaded.
                    if (dblTmpVerion > dblProgVersion)
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show(
                            String.Format(CultureInfo.InvariantCulture, LangTransManager.GetLangTrans(LangTransIds.Import_VersionControl_BodyDbNewer),
                            dbVersion, strProgVersion),
                            LangTransManager.GetLangTrans(LangTransIds.Import_VersionControl_Title),
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);

                        // save the current file as a backup
                        string backupFile = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(path),
                            System.IO.Path.GetFileNameWithoutExtension(path) + "___backup.vdb3");
                        System.IO.File.Copy(path, backupFile, true);

                        // create a new DB file
                        if (!CreateProjectDatabase(temporaryFile))
                        {
                            return false;
                        }
                    }
                    else if (dblTmpVerion < dblProgVersion)
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show(
                            String.Format(CultureInfo.InvariantCulture, LangTransManager.GetLangTrans(LangTransIds.Import_VersionControl_BodyDbOlder),
                            dbVersion, strProgVersion),
                            LangTransManager.GetLangTrans(LangTransIds.Import_VersionControl_Title),
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                    }
                }
                else
                {
                    if (!CreateProjectDatabase(temporaryFile))
                    {
                        return false;
                    }
                }

                #endregion

                // Opening and closing once confirms the working copy is a readable database before
                // any state below is set.
                IVistaDBDatabase bdTmp = DDA.OpenDatabase(temporaryFile, VistaDBDatabaseOpenMode.NonexclusiveReadWrite, "");
                bdTmp.Close();
                bdTmp.Dispose();

                _projDbName = temporaryFile;
                _projQueryDbName = System.IO.Path.GetFileName(temporaryFile);
                _projDbConnString = "Data Source=" + temporaryFile;

                // The save target always gets the ".vdb3" extension, so a source with another
                // extension is saved to a different file.
                _orgProjDbName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(path),
                    System.IO.Path.GetFileNameWithoutExtension(path) + ".vdb3");

                // Set last so a failure anywhere above leaves the manager uninitialized; the
                // earlier working copy has already been deleted by then.
                _projDBInitialized = true;

            }
            catch (Exception ex)
            {
                // Rethrowing this way resets the stack trace, so callers see this method as the
                // origin.
                throw ex;
            }

            return true;
        }

        private double GetMajorVersionAsDouble(string verStr)
        {
            string strVerToProcess = verStr;

            string[] values = strVerToProcess.Split(new char[] { '.' });
            double majorVal;

            // Both the assembly version and the stored description must have exactly four parts,
            // or the value is -1 and the two can wrongly compare as equal or lower.
            if (values.Length != 4)
                return -1;

            try
            {
                // Major and minor are parsed as whole numbers (a version part is at most 65535), so
                // 1.10 orders after 1.9.
                var culture = new CultureInfo("en-US", false);
                majorVal = int.Parse(values[0], culture.NumberFormat) * 65536.0 + int.Parse(values[1], culture.NumberFormat);
            }
            catch
            {
                // Two unparseable versions both give -1, so neither warning branch runs and the
                // file opens without a message.
                majorVal = -1;
            }

            return majorVal;
        }

        public bool SetStatisticsDatabase(string path)
        {
            try
            {
                IVistaDBDatabase bdTmp = DDA.OpenDatabase(path, VistaDBDatabaseOpenMode.NonexclusiveReadWrite, "");
                bdTmp.Close();
                bdTmp.Dispose();

                _statsDbName = path;
                _statsQueryDbName = System.IO.Path.GetFileName(path);
                _statsDbConnString = "Data Source=" + path;

                _statsDBInitialized = true;
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }


        // This function saves the database, which here actually means copying back
        // the temporarily generated one to the source folder.
        public bool SaveProjectDatabase()
        {
            if (!_projDBInitialized)
                return false;

            try
            {
                System.IO.File.Copy(_projDbName, _orgProjDbName, true);
            }
            catch
            {
                return false;
            }

            return true;
        }

        public bool SaveAsProjectDatabase(string path)
        {
            if (!_projDBInitialized)
                return false;

            try
            {

                // Saving to the current source path is just a normal save; otherwise the working
                // copy moves to the new path.
                if (System.IO.Path.GetFullPath(path).Equals(System.IO.Path.GetFullPath(_orgProjDbName)))
                {
                    return SaveProjectDatabase();
                }

                System.IO.File.Copy(_projDbName, path, true);

                // The working copy is deleted before SetProjectDatabase runs, and
                // SetProjectDatabase also tries to delete it; that delete is wrapped in its own
                // catch, so the missing file causes no error.
                System.IO.File.Delete(_projDbName);

                // Reopening from the new path makes a new "<name>___tmp.vdb3" next to it and
                // points later saves there.
                if (!SetProjectDatabase(path))
                {
                    return false;
                }

            }
            catch
            {
                return false;
            }

            return true;
        }

        #endregion

        #region Dictionaries Access

        public bool CreateDictionaryTables()
        {
            return true;
        }


        // creates the ColumnTypes dictionary
        private bool CreateColumnTypesDictionary()
        {
            return true;
        }

        public DMLDataTypesDictionary GetColumnTypesDictionary()
        {
            return _colTypesDictionary;
        }

        #endregion

        #region JOB_2 API

        public bool CreateProjectDatabase()
        {
            if (!_projDBInitialized)
                return false;

            // Recreates the working copy in place, dropping every series in it; the source file
            // changes only on the next save.
            bool rc = CreateProjectDatabase(_projDbName);

            return rc;
        }


        /// <summary>
        /// Creates a new MapReport database file at the given path.
        /// </summary>
        /// <param name="path">the path to crate the new database</param>
        /// <returns>returns true on success, false otherwise.</returns>
        public bool CreateProjectDatabase(string path)
        {
            string strMajorVerCurr = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            return CreateProjectDatabase(path, strMajorVerCurr);
        }


        /// <summary>
        /// Creates a new MapReport database file at the given path with the given version information.
        /// </summary>
        /// <param name="path">the path to crate the new database</param>
        /// <param name="version">the version information to stamp on the db version</param>
        /// <returns>returns true on success, false otherwise.</returns>
        private bool CreateProjectDatabase(string path, string version)
        {
            try
            {
                // Any existing file at the path is removed first so CreateDatabase always starts
                // from an empty file.
                System.IO.File.Delete(path);
                IVistaDBDatabase vdbDb = DDA.CreateDatabase(path, false, null, 0, 0, true);

                // The description carries the version stamp that SetProjectDatabase parses as
                // major.minor on the next load.
                vdbDb.Description = version;
                vdbDb.Close();
                vdbDb.Dispose();
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Creates a new MapReport database file at the given path.
        /// </summary>
        /// <param name="path">the path to crate the new database</param>
        /// <returns>returns true on success, false otherwise.</returns>
        public bool CreateProjectDatabase_Old(string path)
        {
            try
            {
                System.IO.File.Delete(path);
                IVistaDBDatabase vdbDb = DDA.CreateDatabase(path, false, null, 0, 0, true);

                IVistaDBTable vdbTable = null;

                IVistaDBTableSchema tblSchema1 = vdbDb.NewTable("Units");
                tblSchema1.Description = "Units_";
                tblSchema1.AddColumn("ID", VistaDBType.Int);
                tblSchema1.DefineColumnAttributes("ID", false, false, false, false, "ID", "ID");
                tblSchema1.AddColumn("UNITS_TEST", VistaDBType.NChar, 128);
                tblSchema1.DefineColumnAttributes("UNITS_TEST", false, false, false, false, "Attr", "Text");
                vdbTable = vdbDb.CreateTable(tblSchema1, false, false);
                vdbTable.CreateIdentity("ID", "1000", "1");
                for (int i = 0; i < 20; i++)
                {
                    vdbTable.Insert();
                    vdbTable.PutString("UNITS_TEST", "UnitsStrVal_" + i.ToString());
                    vdbTable.Post();
                }

                vdbTable.Close();
                vdbTable.Dispose();


                IVistaDBTableSchema tblSchema2 = vdbDb.NewTable("Transactions");
                tblSchema2.Description = "Transactions_";
                tblSchema2.AddColumn("ID", VistaDBType.Int);
                tblSchema2.DefineColumnAttributes("ID", false, false, false, false, "ID", "ID");
                tblSchema2.AddColumn("TRANS_TEST", VistaDBType.NChar, 128);
                tblSchema2.DefineColumnAttributes("TRANS_TEST", false, false, false, false, "Attr", "Text");
                vdbTable = vdbDb.CreateTable(tblSchema2, false, false);
                vdbTable.CreateIdentity("ID", "1000", "1");
                for (int i = 0; i < 20; i++)
                {
                    vdbTable.Insert();
                    vdbTable.PutString("TRANS_TEST", "TransStrVal_" + i.ToString());
                    vdbTable.Post();
                }

                vdbTable.Close();
                vdbTable.Dispose();


                IVistaDBTableSchema tblSchema3 = vdbDb.NewTable("Statistics");
                tblSchema3.Description = "Statistics_";
                tblSchema3.AddColumn("ID", VistaDBType.Int);
                tblSchema3.DefineColumnAttributes("ID", false, false, false, false, "ID", "ID");
                tblSchema3.AddColumn("STATS_TEST", VistaDBType.NChar, 128);
                tblSchema3.DefineColumnAttributes("STATS_TEST", false, false, false, false, "Attr", "Text");
                vdbTable = vdbDb.CreateTable(tblSchema3, false, false);
                vdbTable.CreateIdentity("ID", "1000", "1");
                for (int i = 0; i < 20; i++)
                {
                    vdbTable.Insert();
                    vdbTable.PutString("STATS_TEST", "StatsStrVal_" + i.ToString());
                    vdbTable.Post();
                }

                vdbTable.Close();
                vdbTable.Dispose();


                IVistaDBTableSchema tblSchema4 = vdbDb.NewTable("Geocoding");
                tblSchema4.Description = "Geocoding_";
                tblSchema4.AddColumn("ID", VistaDBType.Int);
                tblSchema4.DefineColumnAttributes("ID", false, false, false, false, "ID", "ID");
                tblSchema4.AddColumn("GEO_TEST", VistaDBType.NChar, 128);
                tblSchema4.DefineColumnAttributes("GEO_TEST", false, false, false, false, "Attr", "Text");
                vdbTable = vdbDb.CreateTable(tblSchema4, false, false);
                vdbTable.CreateIdentity("ID", "1000", "1");
                for (int i = 0; i < 20; i++)
                {
                    vdbTable.Insert();
                    vdbTable.PutString("GEO_TEST", "GeoStrVal_" + i.ToString());
                    vdbTable.Post();
                }

                vdbTable.Close();
                vdbTable.Dispose();
                


                vdbDb.Close();
                vdbDb.Dispose();
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        public bool CreateStatisticsDatabase(string path)
        {
            return false;
        }


        /// <summary>
        /// Retrieves the names of the tables in the current project database
        /// </summary>
        /// <returns>An ArrayList which holds the names of the tables</returns>
        public ArrayList LoadProjDBTablesList()
        {
            if (!_projDBInitialized)
                return null;

            return LoadDBTablesList(_projDbName);
        }


        /// <summary>
        /// Retrieves the names (and descriptions) of the tables in the currently
        /// loaded statistics database (if any).
        /// </summary>
        /// <returns>An ArrayList of the form {table_name_!#!_table_description</returns>
        public ArrayList LoadStatsDBTablesList()
        {
            if (!_statsDBInitialized)
                return null;

            return LoadDBTablesList(_statsDbName);
        }


        /// <summary>
        /// Retrieves the names (and descriptions) of the tables in the given database.
        /// </summary>
        /// <param name="dbFile">The database file to retrieve the tables from</param>
        /// <returns>An ArrayList of the form {table_name_!#!_table_description</returns>
        public ArrayList LoadDBTablesList(string dbFile)
        {
            IVistaDBDatabase bdTemp = null;
            try
            {
                bdTemp = DDA.OpenDatabase(dbFile, VistaDBDatabaseOpenMode.NonexclusiveReadWrite, "");

                // Each entry is "name_!#!_description", so callers split on "_!#!_" to get the
                // type string back.
                ArrayList arrTableList = bdTemp.EnumTables();
                ArrayList tabNames = new ArrayList();

                foreach (string tName in arrTableList)
                {
                    IVistaDBTableSchema iName = bdTemp.TableSchema(tName);
                    tabNames.Add(tName + "_!#!_" + iName.Description);
                }
                return tabNames;
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                if (bdTemp != null)
                {
                    bdTemp.Close();
                    bdTemp.Dispose();
                }
            }
        }


        /// <summary>
        /// Deletes all the series in the loaded project database.
        /// </summary>
        /// <returns>Returns true on success, false otherwise.</returns>
        public bool DelAllProjSeries()
        {
            if (!_projDBInitialized)
                return false;

            return DelAllSeries(_projDbName);
        }


        /// <summary>
        /// Deletes all series in the loaded statistics database
        /// </summary>
        /// <returns>Returns true on success, false otherwise.</returns>
        public bool DelAllStatsSeries()
        {
            if (!_statsDBInitialized)
                return false;

            return DelAllSeries(_statsDbName);
        }


        /// <summary>
        /// Deletes all data series in the given database file
        /// </summary>
        /// <param name="dbFile">The database file to drop the tables from</param>
        /// <returns>Returns true on success, false otherwise</returns>
        public bool DelAllSeries(string dbFile)
        {
            IVistaDBDatabase bdTemp = null;
            try
            {
                bdTemp = DDA.OpenDatabase(dbFile, VistaDBDatabaseOpenMode.NonexclusiveReadWrite, "");

                ArrayList arrTableList = bdTemp.EnumTables();

                foreach (string tName in arrTableList)
                {
                    // Drops every table, including those whose description is not a series type.
                    bdTemp.DropTable(tName);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (bdTemp != null)
                {
                    bdTemp.Close();
                    bdTemp.Dispose();
                }
            }
        }


        /// <summary>
        /// Deletes a series from the loaded project database.
        /// </summary>
        /// <param name="seriesName">The series (table) to delete from the database</param>
        /// <returns>Returns true on success, false otherwise.</returns>
        public bool DelProjSeries(string seriesName)
        {
            if (!_projDBInitialized)
                return false;

            return DelSeries(_projDbName, seriesName);
        }


        /// <summary>
        /// Deletes a series from the currently loaded Statistics database
        /// </summary>
        /// <param name="seriesName">The series (table) to delete from the database</param>
        /// <returns>Returns true on success, false otherwise.</returns>
        public bool DelStatsSeries(string seriesName)
        {
            if (!_statsDBInitialized)
                return false;

            return DelSeries(_statsDbName, seriesName);
        }


        /// <summary>
        /// Deletes a series (table) from the given database file
        /// </summary>
        /// <param name="dbFile">The data file to delete the series from</param>
        /// <param name="seriesName">The series (table) to delete from the database</param>
        /// <returns>Returns true on success, false otherwise.</returns>
        public bool DelSeries(string dbFile, string seriesName)
        {
            IVistaDBDatabase bdTemp = null;
            try
            {
                bdTemp = DDA.OpenDatabase(dbFile, VistaDBDatabaseOpenMode.NonexclusiveReadWrite, "");

                bdTemp.DropTable(seriesName);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (bdTemp != null)
                {
                    bdTemp.Close();
                    bdTemp.Dispose();
                }
            }
        }



        /// <summary>
        /// Retrieves the name of the data series of a specific type,
        /// i.e. finds the data series in a database which has a particular
        /// DataTableType definition as its TableDescription property.
        /// NOTE: if multiple tables with the given type exist, only the first one will
        /// be returned
        /// </summary>
        /// <param name="dbFile">The database whose table name to retrieve</param>
        /// <param name="tableType">the type of the tables in the db to retrieve</param>
        /// <returns>The name of the tables with the given type, or <code>null</code> in case of errors.</returns>
        private string GetDataSeriesNameByType(string dbFile, DataTableTypes tableType)
        {
            // Several tables may share a type; only the first in enumeration order is used.
            string[] tableNames = GetAllDataSeriesNamesByType(dbFile, tableType);

            if (tableNames == null)
                return null;

            if (tableNames.Length == 0)
                return null;

            return tableNames[0];
        }


        /// <summary>
        /// Retrieves the name(s) of the data series of a specific type,
        /// i.e. finds the data series in a database which has a particular
        /// DataTableType definition as its TableDescription property.
        /// </summary>
        /// <param name="dbFile">The database whose table name to retrieve</param>
        /// <param name="tableType">the type of the tables in the db to retrieve</param>
        /// <returns>The names of the tables with the given type, or <code>null</code> in case of errors.</returns>
        private string[] GetAllDataSeriesNamesByType(string dbFile, DataTableTypes tableType)
        {
            List<string> arrList = new List<string>();
            string dataTableDescription = DMLDataTable.DataSeriesTypeToString(tableType);

            IVistaDBDatabase bdTemp = null;
            try
            {
                bdTemp = DDA.OpenDatabase(dbFile, VistaDBDatabaseOpenMode.NonexclusiveReadWrite, "");

                ArrayList arrTabNameList = bdTemp.EnumTables();
                ArrayList tabNames = new ArrayList();

                foreach (string tName in arrTabNameList)
                {
                    IVistaDBTableSchema iName = bdTemp.TableSchema(tName);
                    // Tables with no description never match any type.
                    if (null != iName.Description && iName.Description.Equals(dataTableDescription))
                    {
                        arrList.Add(tName);
                    }
                }

                return arrList.ToArray();
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                if (bdTemp != null)
                {
                    bdTemp.Close();
                    bdTemp.Dispose();
                }
            }
        }


        /// <summary>
        /// Retrieves the name(s) of the tables having a given type defined
        /// from the loaded project database
        /// </summary>
        /// <param name="tableType">the type of the tables in the db to retrieve</param>
        /// <returns>An array of the names of the tables with the given type (if any), and null otherwise.</returns>
        public string[] GetProjDataSeriesNamesByType(DataTableTypes tableType)
        {
            if (!_projDBInitialized)
                return null;

            return GetAllDataSeriesNamesByType(_projDbName, tableType);
        }

        /// <summary>
        /// Retrieves a data series from the loaded project database
        /// </summary>
        /// <param name="seriesName">The name of the data series to retrieve</param>
        /// <returns>A DataTable object which represents the series (table) if the name is valid, null otherwise.</returns>
        public DataTable GetProjDataSeries(string seriesName)
        {
            if (!_projDBInitialized)
                return null;

            return GetDataSeries(_projDbName, seriesName);
        }


        /// <summary>
        /// Retrieves a data series of a given type from the loaded project database
        /// </summary>
        /// <param name="tableType">the type of the tables in the db to retrieve</param>
        /// <returns>A DataTable object which represents the series (table) if the name is valid, null otherwise.</returns>
        public DataTable GetProjDataSeriesByType(DataTableTypes tableType)
        {
            if (!_projDBInitialized)
                return null;

            // A missing type gives a null name; GetDataSeries then fails inside its try and
            // returns null.
            string seriesName = GetDataSeriesNameByType(_projDbName, tableType);

            return GetDataSeries(_projDbName, seriesName);
        }

        /// <summary>
        /// Retrieves the name(s) of the tables having a given type defined
        /// from the loaded Statistics database
        /// </summary>
        /// <param name="tableType">the type of the tables in the db to retrieve</param>
        /// <returns>An array of the names of the tables with the given type (if any), or null otherwise.</returns>
        public string[] GetStatsDataSeriesNamesByType(DataTableTypes tableType)
        {
            if (!_statsDBInitialized)
                return null;

            return GetAllDataSeriesNamesByType(_statsDbName, tableType);
        }

        /// <summary>
        /// Retrieves a data series from the loaded Statistics database
        /// </summary>
        /// <param name="seriesName">The name of the data series to retrieve</param>
        /// <returns>A DataTable object which represents the series (table) if the name is valid, null otherwise.</returns>
        public DataTable GetStatsDataSeries(string seriesName)
        {
            if (!_statsDBInitialized)
                return null;

            return GetDataSeries(_statsDbName, seriesName);
        }

        /// <summary>
        /// Retrieves a data series of a given type from the loaded Statistics database
        /// </summary>
        /// <param name="tableType">the type of the tables in the db to retrieve</param>
        /// <returns>A DataTable object which represents the series (table) if the name is valid, null otherwise.</returns>
        public DataTable GetStatsDataSeriesByType(DataTableTypes tableType)
        {
            if (!_statsDBInitialized)
                return null;

            string seriesName = GetDataSeriesNameByType(_statsDbName, tableType);

            return GetDataSeries(_statsDbName, seriesName);
        }


        /// <summary>
        /// Retrieves the type of the given data series in the project database
        /// </summary>
        /// <param name="seriesName">The name of the data series</param>
        /// <returns>The type of the data series, DataTableTypes.UNKNOWN if unable to retrieve</returns>
        public DataTableTypes GetProjDataSeriesType(string seriesName)
        {
            if (!_projDBInitialized)
                return DataTableTypes.UNKNOWN;

            return GetDataSeriesType(_projDbName, seriesName);
        }


        /// <summary>
        /// Retrieves the type of the given data series in the given database
        /// </summary>
        /// <param name="seriesName">The name of the data series</param>
        /// <returns>The type of the data series, DataTableTypes.UNKNOWN if unable to retrieve</returns>
        public DataTableTypes GetDataSeriesType(string dbFile, string seriesName)
        {
            // The open is outside the try, so a missing or unreadable file throws to the caller
            // instead of giving UNKNOWN.
            IVistaDBDatabase bdTemp = DDA.OpenDatabase(dbFile, VistaDBDatabaseOpenMode.NonexclusiveReadWrite, "");
            try
            {
                IVistaDBTableSchema tableSchema = bdTemp.TableSchema(seriesName);
                string dataType = tableSchema.Description;

                return DMLDataTable.StringToDataSeriesType(dataType);

            }
            catch
            {
                return DataTableTypes.UNKNOWN;
            }
            finally
            {
                bdTemp.Close();
                bdTemp.Dispose();
            }
        }


        /// <summary>
        /// Retrieves a data series from the loaded database
        /// </summary>
        /// <param name="seriesName">The name of the data series to retrieve</param>
        /// <returns>A DataTable object which represents the series (table) if the name is valid, null otherwise.</returns>
        public DataTable GetDataSeries(string dbFile, string seriesName)
        {
            try
            {
                string SQLCommand = "select * from [" + EscapeIdentifier(seriesName) + "]";

                VistaDBConnection conn = new VistaDBConnection("Data Source=" + dbFile);

                VistaDBDataAdapter adt = new VistaDBDataAdapter(SQLCommand, conn);

                DataTable dt = new DataTable();
                conn.Open();
                try
                {
                    adt.Fill(dt);
                }
                finally
                {
                    conn.Close();
                }

                IVistaDBDatabase bdTemp = DDA.OpenDatabase(dbFile, VistaDBDatabaseOpenMode.NonexclusiveReadWrite, "");
                try
                {
                    IVistaDBTableSchema tableSchema = bdTemp.TableSchema(seriesName);
                    DMLDataTable dmlDataTable = new DMLDataTable(dt);

                    dmlDataTable.SetTableDmlType(tableSchema.Description);

                    // The schema's column count drives the loop but the DataTable is indexed by
                    // position, so both are assumed to hold the same columns in the same order.
                    for (int iCol = 0; iCol < tableSchema.ColumnCount; iCol++)
                    {
                        IVistaDBColumnAttributes columnSchema = tableSchema[dt.Columns[iCol].ColumnName];
                        int iColType = _colTypesDictionary.GetIdByTypeShort(columnSchema.Caption);
                        dmlDataTable.SetColumnDmlType(iCol, iColType);

                        int prec = Convert.ToInt32(columnSchema.Description);
                        dmlDataTable.SetColumnDmlPrecision(iCol, prec);
                    }
                }
                finally
                {
                    bdTemp.Close();
                    bdTemp.Dispose();
                }

                return dt;
            }
            catch (Exception )
            {
                return null;
            }

        }


        /// <summary>
        /// Checks whether a table exists in a VistaDB database file.
        /// </summary>
        /// <param name="dbFile">The database file</param>
        /// <param name="tableName">The name of the table</param>
        /// <returns>True if the table exists, false otherwise (including executions errors).</returns>
        private bool DoesTableExist(string dbFile, string tableName)
        {
            if (string.IsNullOrEmpty(dbFile))
                return false;

            try
            {
                VistaDBConnection vdbConnection = new VistaDBConnection("Data Source=" + dbFile);
                vdbConnection.Open();
                try
                {
                    bool exists = DoesTableExist(vdbConnection, tableName);
                    return exists;
                }
                finally
                {
                    vdbConnection.Close();
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Checks whether a table exists in an already opened VistaDB connection/database.
        /// </summary>
        /// <param name="vdbConnection">An opened connection to the database</param>
        /// <param name="tableName">The name of the table to check for existance</param>
        /// <returns>True if it exists, false otherwise (also in case of executions errors)</returns>
        private bool DoesTableExist(VistaDBConnection vdbConnection, string tableName)
        {
            if (vdbConnection == null || vdbConnection.State != System.Data.ConnectionState.Open)
                throw new ArgumentException("The \"vdbConnnection\" object must be valid and open.", "vdbConnection");

            if (String.IsNullOrEmpty(tableName))
                throw new ArgumentNullException("tableName", "The \"tableName\" argument must be supplied.");

            // Single quotes are doubled because the name goes into a string literal, not a
            // bracketed identifier.
            string sqlCommand = sqlCommand_TableExists.Replace("tablename", tableName.Replace("'", "''"));

            try
            {
                using (VistaDBCommand sqlCommand1 = new VistaDBCommand(sqlCommand, vdbConnection))
                {
                    VistaDBDataReader sqlDataReader1 = sqlCommand1.ExecuteReader();
                    
                    if (sqlDataReader1.HasRows)
                    {
                        return true;
                    }

                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Opens a new db connection and drops the given table.
        /// </summary>
        /// <param name="dbFile">The database file</param>
        /// <param name="tableName">The table to drop</param>
        /// <returns>True on success, false otherwise (including execution erros).</returns>
        private bool DropTable(string dbFile, string tableName)
        {
            if (string.IsNullOrEmpty(dbFile))
                return false;

            // This string is built but not used; the connection overload below builds its own
            // escaped statement.
            string sqlCommand_temp = sqlCommand_DropTable.Replace("tablename", tableName);

            try
            {
                VistaDBConnection vdbConnection = new VistaDBConnection("Data Source=" + dbFile);
                vdbConnection.Open();
                try
                {
                    bool result = DropTable(vdbConnection, tableName);
                    return result;
                }
                finally
                {
                    vdbConnection.Close();
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Tries to drop the given table using the given VistaDB connection to the database.
        /// </summary>
        /// <param name="vdbConnection">An opened connection to the database</param>
        /// <param name="tableName">The name of the table to drop</param>
        /// <returns>True on success, false otherwise (also including execution errors).</returns>
        private bool DropTable(VistaDBConnection vdbConnection, string tableName)
        {
            if (vdbConnection == null || vdbConnection.State != System.Data.ConnectionState.Open)
                throw new ArgumentException("The \"vdbConnnection\" object must be valid and open.", "vdbConnection");

            if (String.IsNullOrEmpty(tableName))
                throw new ArgumentNullException("tableName", "The \"tableName\" argument must be supplied.");

            // Closing brackets are doubled so the name stays inside the bracketed identifier.
            string sqlCommand_temp = sqlCommand_DropTable.Replace("tablename", EscapeIdentifier(tableName));

            try
            {
                using (VistaDBCommand vdbSqlCommand = new VistaDBCommand(sqlCommand_temp, vdbConnection))
                {
                    vdbSqlCommand.ExecuteNonQuery();
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static Type ConvertType(DbType dbType)
        {
            Type t = typeof(DBNull);
            return t;
        }


        // Replaces an existing table, or creates a new table in the project database
        // named 'oldTableName' if it is not found, with a new tableName, and
        // initialized with the inputTable. The oldTableName may be passed as null
        // if we are re-creating an existing table. Returns 1 on success, 0
        // on failures, or -1 in case of a totally corrupted current database
        public int ReplaceTable(string oldTableName, DataTable inputTableParam)
        {
            // Returns 0 without touching inputTableParam when no project database is set; past
            // this point a null table throws before the try.
            if (!_projDBInitialized)
                return 0;

            string dbFile = _projDbName;

            string dbType = string.Empty;

            string tableName = inputTableParam.TableName;

            // The input is read through DMLDataTable so the per-column DML type and precision set
            // by callers are available; SetProjDBGoogleMapKeys relies on this to pass its column
            // type.
            DMLDataTable inputTable = new DMLDataTable(inputTableParam);
            string dataTableType;
            DataTableTypes dmlType;



            try
            {
                // Query to make sure the old table exists
                using (VistaDBConnection conn = new VistaDBConnection("Data Source=" + dbFile))
                {
                    conn.Open();
                    // The drop, the create and the inserts are one transaction: a failure in any of
                    // them rolls back when the connection is disposed, and the old table stays.
                    VistaDBTransaction transaction = conn.BeginTransaction();

                    dmlType = inputTable.GetTableDmlType();
                    dataTableType = DMLDataTable.DataSeriesTypeToString(dmlType);

                    // drop the table if it exists before we re-create it
                    if ((DataTableTypes.MAP == dmlType || DataTableTypes.COMBOMBOBOX == dmlType ||
                        DataTableTypes.REGULAR == dmlType || DataTableTypes.SECURITY == dmlType)
                        )
                    {
                        string[] oldTables = this.GetProjDataSeriesNamesByType(dmlType);

                        if (null != oldTables && oldTables.Length > 0)
                        {
                            oldTableName = oldTables[0];
                        }
                    }
                    // DoesTableExist throws on a null or empty name, and the outer catch then
                    // turns that into a return of 0, so a null oldTableName with no same-typed
                    // table ends the replace before anything is created.
                    if (DoesTableExist(conn, oldTableName) && !DropTable(conn, oldTableName))
                    {
                        // The old table could not be dropped while it still exists, so the file is
                        // reported as unusable rather than left with two tables of one type.
                        return -1;
                    }



                    // CREATE TABLE section
                    // first crate the table with the new name and all the
                    // same columns as the old one by executing a query.
                    StringBuilder createTableStmnt = new StringBuilder();

                    createTableStmnt.Append("CREATE TABLE [");
                    createTableStmnt.Append(EscapeIdentifier(tableName));
                    createTableStmnt.Append("] ");
                    createTableStmnt.Append("( ");


                    ArrayList colTypes = new ArrayList();



                    // Get the column schema (names, types)
                    foreach (DataColumn c in inputTable.DataTable.Columns)
                    {
                        // Get column DataType
                        int ordinal = c.Ordinal;

                        int iType = inputTable.GetColumnDmlType(ordinal);
                        string dataType = "System.String";

                        // Column 0 is always created as Int32 whatever its DML type; later code
                        // treats it as the record id and starts its attribute loop at 1.
                        if (0 == ordinal)
                        {
                            // MAP_RecordId column
                            dataType = "System.Int32";
                        }
                        else
                        {
                            // When the dictionary has no system type for the id, the column falls
                            // back to System.String and so becomes NText.
                            string strType = _colTypesDictionary.GetTypeSystemById(iType);
                            if (null != strType)
                                dataType = strType;
                        }

                        colTypes.Add(Type.GetType(dataType));

                        switch (dataType)
                        {
                            case "System.Byte[]":
                                dbType = VistaDBType.VarBinary.ToString();
                                break;
                            case "System.Guid":
                                dbType = VistaDBType.UniqueIdentifier.ToString();
                                break;
                            case "System.Int16":
                                dbType = VistaDBType.SmallInt.ToString();
                                break;
                            case "System.Int32":
                                dbType = VistaDBType.Int.ToString();
                                break;
                            case "System.Int64":
                                dbType = VistaDBType.BigInt.ToString();
                                break;
                            case "System.Byte":
                                dbType = VistaDBType.TinyInt.ToString();
                                break;
                            case "System.Decimal":
                                dbType = VistaDBType.Decimal.ToString();
                                break;
                            case "System.Double":
                                dbType = VistaDBType.Float.ToString();
                                break;
                            case "System.Boolean":
                                dbType = VistaDBType.Bit.ToString();
                                break;
                            case "System.String":
                                dbType = VistaDBType.NChar.ToString();
                                dbType += "(128)";
                                // Only the last assignment counts: string columns are created as
                                // NText, and the NChar(128) text built just above is discarded.
                                dbType = VistaDBType.NText.ToString();
                                break;
                            case "System.DateTime":
                                dbType = VistaDBType.DateTime.ToString();
                                break;
                            default:
                                break;
                        }

                        // Every column is emitted as NULL or NOT NULL from AllowDBNull, and dbType
                        // keeps the value of the previous column when the type string matches no
                        // case, so an unlisted type reuses the last emitted type.
                        createTableStmnt.AppendFormat("[{0}] {1} {2}, ", EscapeIdentifier(c.ColumnName), dbType, c.AllowDBNull == true ? "NULL" : "NOT NULL");
                    }

                    // Strips the trailing ", " left by the last column; a table with no columns
                    // would leave only "( " here and the statement would fail.
                    createTableStmnt.Remove(createTableStmnt.Length - 2, 2);
                    createTableStmnt.AppendLine("); ");


                    // Create new table using the supplied statement
                    using (VistaDBCommand cmd = new VistaDBCommand(createTableStmnt.ToString(), conn))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    // The statement can run without error yet not produce the table under the
                    // expected name, so this check turns that case into the error path that
                    // returns 0.
                    if (!DoesTableExist(conn, tableName))
                    {
                        throw new Exception("The table " + tableName + " was not created.");
                    }

                    StringBuilder sqlStatement = new StringBuilder();
                    // Rows are inserted one statement each with positional parameters @p0, @p1, …,
                    // so the value order follows the input column order and must match the created
                    // column order.
                    foreach (DataRow row in inputTable.DataTable.Rows)
                    {
                        using (VistaDBCommand vdbCommand = new VistaDBCommand())
                        {
                            sqlStatement.Length = 0;

                            sqlStatement.Append("INSERT INTO [");
                            sqlStatement.Append(EscapeIdentifier(tableName));
                            sqlStatement.Append("] VALUES (");

                            int i = 0;
                            foreach (DataColumn c in inputTable.DataTable.Columns)
                            {
                                if (i > 0)
                                {
                                    sqlStatement.Append(",");
                                }

                                // Invariant culture keeps the parameter names as plain ASCII
                                // digits whatever the current culture.
                                string paramName = "@p" + i.ToString(CultureInfo.InvariantCulture);
                                sqlStatement.Append(paramName);

                                vdbCommand.Parameters.AddWithValue(paramName, row[c]);
                                ++i;
                            }

                            sqlStatement.Append(")");

                            vdbCommand.Connection = conn;
                            vdbCommand.CommandText = sqlStatement.ToString();

                            vdbCommand.ExecuteNonQuery();
                        }
                    }


                    // The attributes are set through DDA on a connection of its own, which waits
                    // for this one's transaction, so the table is committed first.
                    transaction.Commit();

                    // Table has been created, now set the table extra attributes
                    IVistaDBDatabase bdSource = DDA.OpenDatabase(dbFile, VistaDBDatabaseOpenMode.NonexclusiveReadWrite, "");
                    try
                    {

                        // Open the schema and set the table description and column extra attributes
                        IVistaDBTableSchema dstTblSchema = bdSource.TableSchema(tableName);
                        // The table description is what the by-type lookups compare against, so a
                        // table stored without it is invisible to GetProjDataSeriesNamesByType.
                        dstTblSchema.Description = dataTableType;

                        // Starts at 1 so the id column keeps the attributes given by CREATE TABLE;
                        // the loop runs over the created schema's columns and indexes the input
                        // table by the same position, so both must keep the same order.
                        for (int iCol = 1; iCol < dstTblSchema.ColumnCount; iCol++)
                        {
                            // Get the column name we are interested in
                            string colName = inputTable.DataTable.Columns[iCol].ColumnName;
                            bool allowDBNull = inputTable.DataTable.Columns[iCol].AllowDBNull;

                            int iDmlType = inputTable.GetColumnDmlType(iCol);
                            int precision = inputTable.GetColumnDmlPrecision(iCol);

                            // retrieve the overridden data type
                            string str7ExtraType = "Error";
                            // A type id unknown to the dictionary is stored as the caption
                            // "Error", which GetDataSeries later feeds back into GetIdByTypeShort.
                            string strDmlType = _colTypesDictionary.GetTypeShortById(iDmlType);
                            if (null != strDmlType)
                            str7ExtraType = strDmlType;
                            

                            IVistaDBColumnAttributes column = dstTblSchema[colName];
                            // Caption holds the short DML type name and Description holds the
                            // precision as text; GetDataSeries reads them back in that pairing,
                            // and Convert.ToInt32 there throws on a non-numeric description,
                            // making the read return null.
                            dstTblSchema.DefineColumnAttributes(
                                colName, allowDBNull, false, false, false, str7ExtraType, precision.ToString());
                        }

                        // Update the table in the database WITHOUT changing the schema or the originaly created columns' attrs
                        bdSource.AlterTable(tableName, dstTblSchema);

                    }
                    finally
                    {
                        bdSource.Close();
                        bdSource.Dispose();
                    }
                }

                // Only reached after create, insert and attribute steps all succeed; a failed
                // create or insert has kept the old table, while a failed attribute step leaves
                // the new table without its descriptions.
                return 1;
            }
            catch (Exception ex)
            {
                // Errors are shown to the user here instead of being thrown, so callers only see
                // the 0 result.
                XtraMessageBox.Show(ex.Message, ex.Source);
                return 0;
            }
        }


        // tableName: table to be expanded with the new data from also table inputTable: the
        // stored rows and the input rows (matched by column name, numbered on after the highest
        // stored ID) are written back through ReplaceTable. Returns 1 on success, 0 on failure.
        public int ExpandTable(string tableName, DataTable inputTable)
        {
            DataTable dt = GetProjDataSeries(tableName);
            if (dt == null)
                return 0;
            dt.TableName = tableName;
            int id = 0;
            foreach (DataRow row in dt.Rows)
                id = Math.Max(id, Convert.ToInt32(row[0]));
            foreach (DataRow row in inputTable.Rows)
            {
                DataRow newRow = dt.NewRow();
                foreach (DataColumn c in inputTable.Columns)
                    if (dt.Columns.Contains(c.ColumnName))
                        newRow[c.ColumnName] = row[c];
                newRow[0] = ++id;
                dt.Rows.Add(newRow);
            }
            return ReplaceTable(tableName, dt);
        }

        #endregion


        internal void AddMapRowInfo(string tableName, DataTable dt)
        {
            try
            {
                VistaDBConnection vdbConnection = new VistaDBConnection("Data Source=" + _projDbName);
                vdbConnection.Open();
                try
                {
                    //get the maximum rowid in map table
                    VistaDBCommand vdbCommand = new VistaDBCommand(string.Format("SELECT MAX([ID]) FROM [{0}]", EscapeIdentifier(tableName)), vdbConnection);
                    object tmpValue = vdbCommand.ExecuteScalar();
                    // An empty table gives a NULL max, so the first row gets ID 1; otherwise the
                    // new ID is max + 1.
                    if (tmpValue == null || Convert.IsDBNull(tmpValue))
                        tmpValue = 1;
                    else
                        tmpValue = Convert.ToInt32(tmpValue) + 1;
                    StringBuilder cSb = new StringBuilder();
                    cSb.AppendFormat("INSERT [{0}] ", EscapeIdentifier(tableName));
                    cSb.AppendLine("([ID]");
                    foreach (DataColumn c in dt.Columns)
                    {
                        cSb.Append(",");
                        cSb.AppendFormat("[{0}]", EscapeIdentifier(c.ColumnName));
                    }

                    // Geocoding insert
                    cSb.Append(",[GEO_ID]");
                    cSb.Append(",[GEO_Address]");
                    cSb.Append(",[GEO_CountryNameCode]");
                    cSb.Append(",[GEO_CountryName]");
                    cSb.Append(",[GEO_AddressLine]");
                    cSb.Append(",[GEO_AdministrativeAreaName]");
                    cSb.Append(",[GEO_SubAdministrativeAreaName]");
                    cSb.Append(",[GEO_LocalityName]");
                    cSb.Append(",[GEO_ThoroughfareName]");
                    cSb.Append(",[GEO_LatLonBoxNorth]");
                    cSb.Append(",[GEO_LatLonBoxSouth]");
                    cSb.Append(",[GEO_LatLonBoxEast]");
                    cSb.Append(",[GEO_LatLonBoxWest]");
                    cSb.Append(",[GEO_CoordinatesW]");
                    cSb.Append(",[GEO_CoordinatesH]");
                    cSb.Append(",[GEO_Accuracy]");
                    cSb.AppendLine(") VALUES (@ID");
                    foreach (DataColumn c in dt.Columns)
                    {
                        cSb.Append(",");
                        cSb.AppendFormat("@COL{0}", c.Ordinal.ToString());
                    }
                    // Geocoding insert
                    cSb.Append(",100");
                    cSb.Append(",''");
                    cSb.Append(",''");
                    cSb.Append(",''");
                    cSb.Append(",''");
                    cSb.Append(",''");
                    cSb.Append(",''");
                    cSb.Append(",''");
                    cSb.Append(",''");
                    cSb.Append(",'0'");
                    cSb.Append(",'0'");
                    cSb.Append(",'0'");
                    cSb.Append(",'0'");
                    cSb.Append(",'0'");
                    cSb.Append(",'0'");
                    cSb.Append(",'0'");
                    cSb.AppendLine(")");

                    VistaDBCommand vdbInsertCommand = new VistaDBCommand(cSb.ToString(), vdbConnection);
                    {
                        //to add first record, which map frame struct for current table
                        DataRow dr = dt.Rows[0];
                        vdbInsertCommand.Parameters.AddWithValue("@ID", tmpValue);
                        foreach (DataColumn c in dt.Columns)
                        {
                            vdbInsertCommand.Parameters.AddWithValue("@COL" + c.Ordinal.ToString(), dr[c]);
                        }

                        vdbInsertCommand.ExecuteNonQuery();
                    }
                }
                finally
                {
                    vdbConnection.Close();
                }
            }
            catch
            {

            }
        }


        // Remove single row by using vistadb connection
        public void RemoveSingleRow(string tableName, int rowId)
        {
            try
            {
                VistaDBConnection vdbConnection = new VistaDBConnection("Data Source=" + _projDbName);
                vdbConnection.Open();
                try
                {
                    VistaDBCommand vdbCommand = new VistaDBCommand(string.Format(
                        @"DELETE [{0}]
                WHERE [ID]=@ID
              ", EscapeIdentifier(tableName)), vdbConnection);
                    vdbCommand.Parameters.AddWithValue("@ID", rowId);
                    vdbCommand.ExecuteNonQuery();
                }
                finally
                {
                    vdbConnection.Close();
                }
            }
            catch
            {
            }
        }
        // Update single row by using vistadb connection
        public void UpdateSingleCoordinatesInfoRow(string tableName, DataRow dr)
        {
            try
            {
                VistaDBConnection vdbConnection = new VistaDBConnection("Data Source=" + _projDbName);
                vdbConnection.Open();
                try
                {
                    VistaDBCommand vdbCommand = new VistaDBCommand(string.Format(
                        @"UPDATE [{0}]
               SET 
                   [MAP_MapCoordinatesW]=@MAP_MapCoordinatesW,
                   [MAP_MapCoordinatesH]=@MAP_MapCoordinatesH,
                   [GEO_ID]=100,
                   [MAP_MapCoordinatesUnitId]=@MAP_MapCoordinatesUnitId
                WHERE [ID]=@ID
              ", EscapeIdentifier(tableName)), vdbConnection);
                    vdbCommand.Parameters.AddWithValue("@MAP_MapCoordinatesW", dr["MAP_MapCoordinatesW"]);
                    vdbCommand.Parameters.AddWithValue("@MAP_MapCoordinatesH", dr["MAP_MapCoordinatesH"]);
                    // A DBNull unit id is stored as an empty string.
                    vdbCommand.Parameters.AddWithValue("@MAP_MapCoordinatesUnitId", dr["MAP_MapCoordinatesUnitId"] != DBNull.Value ? dr["MAP_MapCoordinatesUnitId"] : string.Empty);
                    vdbCommand.Parameters.AddWithValue("@ID", dr["ID"]);
                    vdbCommand.ExecuteNonQuery();
                }
                finally
                {
                    vdbConnection.Close();
                }
            }
            catch
            {
            }
        }


        #region Google Map Keys

        public string[] GetProjDBGoogleMapKeys()
        {
            if (!_projDBInitialized)
                return null;

            DataTable dt = GetProjDataSeriesByType(DataTableTypes.SECURITY);

            if (null == dt)
                return null;

            List<string> arrList = new List<string>();
            foreach (DataRow row in dt.Rows)
            {
                // Expects the security table to have a "Key" column; a missing column throws out
                // of this method.
                arrList.Add(row["Key"].ToString());
            }

            return arrList.ToArray();
        }

        public int SetProjDBGoogleMapKeys(string[] keys)
        {
            if (!_projDBInitialized)
                return 0;

            // This name is used only for a new table; ReplaceTable first drops any existing
            // SECURITY table, whatever its name.
            string tableName = "GoogleMapKeys";

            // Generate a table with the given keys in the proper format
            DataTable inputTable = new DataTable();

            DataColumn dtcIDCol = new DataColumn();
            dtcIDCol.DataType = Type.GetType("System.Int32");
            dtcIDCol.ColumnName = "ID";
            dtcIDCol.ReadOnly = true;
            dtcIDCol.Unique = true;
            inputTable.Columns.Add(dtcIDCol);


            DataColumn dtcKeyCol = new DataColumn();
            dtcKeyCol.DataType = Type.GetType("System.String");
            dtcKeyCol.ColumnName = "Key";

            inputTable.Columns.Add(dtcKeyCol);

            // IDs run from 1 in the order of keys; an empty array still creates the table, with no
            // rows.
            int iID = 1;
            DataRow newRow;
            foreach (string key in keys)
            {
                newRow = inputTable.NewRow();

                newRow["ID"] = iID++;
                newRow["Key"] = key;

                inputTable.Rows.Add(newRow);
            }

            DMLDataTable dmlTable = new DMLDataTable(inputTable);
            dmlTable.SetTableDmlType(DataTableTypes.SECURITY);
            dmlTable.SetTableName(tableName);

            int iColType = 19;

            // Column 1 is the Key column; column 0 (ID) is always written as Int32 by
            // ReplaceTable.
            dmlTable.SetColumnDmlType(1, iColType);
            dmlTable.SetColumnDmlPrecision(1, _colTypesDictionary.GetPrecisionById(iColType));

            // Insert the table in the file, either replacing
            // an existing one, or creating a new one
            return ReplaceTable("GoogleMapKeys", inputTable);

        }

        #endregion

    }

}
