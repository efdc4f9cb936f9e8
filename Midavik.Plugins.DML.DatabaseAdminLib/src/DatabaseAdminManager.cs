/*
 * Tracks one database-administration session: the path of a project database marked as loaded, the
 * last series table read from it, a parsed list of table names with descriptions, and a
 * column-type dictionary. All database work is passed to the DataMediator of the DatabaseAdmin
 * given to the constructor; this class keeps flags and caches results. Project-series calls return
 * false without reaching the mediator until LoadProjDBFile has run. LoadDBTableList and
 * GetProjSeries replace their cached results on each call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Midavik.Plugins.DML.DataMediatorLib;
using Midavik.Plugins.DML.Common.Dictionaries;

namespace Midavik.Plugins.DML.DatabaseAdminLib
{
    /// <summary> Умеет создавать, модифицировать и удалять таблицы и документы в базе данных под управлением различных СУБД
    ///
    /// </summary>
    public class DatabaseAdminManager
    {
        private DatabaseAdmin _dbAdmin;

        /// <summary>
        /// Gates DelAllProjSeries, DelProjSeries and GetProjSeries; only LoadProjDBFile sets it,
        /// and nothing resets it.
        /// </summary>
        private bool _bProjDBLoaded;
        private bool _bStatsDBLoaded;


        private string _strProjDbPath;
        private string _strStatsDbPath;

        // Экземпляр таблицы данных, полученный из базы данных.
        private DataTable _projTable;
        private DataTable _statsTable;

        // Список таблиц БД в файле загруженной базы
        private ArrayList _tablesList;

        // Список описаний таблиц БД в файле загруженной базы
        private ArrayList _tablesDescList;

        /// <summary>
        /// False while a reload is running and after a null mediator result, so a failed load
        /// leaves both lists empty and this flag false.
        /// </summary>
        private bool _bTablesListLoaded;

        // Типы полей справочника для конвертации из строкового представления
        private DMLDataTypesDictionary _colTypesDictionary;

        protected DatabaseAdmin DbAdmin { get { return _dbAdmin; } }

        public bool BProjDBLoaded
        {
            get { return _bProjDBLoaded; }
        }

        public bool BStatsDBLoaded
        {
            get { return _bStatsDBLoaded; }
        }

        public string StrProjDbPath
        {
            get { return _strProjDbPath; }
        }

        public string StrStatsDbPath
        {
            get { return _strStatsDbPath; }
        }

        public DataTable ProjTable
        {
            get { return _projTable; }
        }

        public DataTable StatsTable
        {
            get { return _statsTable; }
        }

        public ArrayList TablesList
        {
            get { return _tablesList; }
        }

        public ArrayList TablesDescList
        {
            get { return _tablesDescList; }
        }

        public bool BTablesListLoaded
        {
            get { return _bTablesListLoaded; }
        }

        public DMLDataTypesDictionary ColTypesDictionary
        {
            get { return _colTypesDictionary; }
            set { _colTypesDictionary = value; }
        }

        /// <summary>
        /// Lists start empty rather than null; the column-type dictionary stays null until
        /// LoadColumnTypes or the setter assigns it.
        /// </summary>
        public DatabaseAdminManager(DatabaseAdmin dbAdmin)
        {
            _dbAdmin = dbAdmin;

            _bProjDBLoaded = false;
            _bStatsDBLoaded = false;

            _strProjDbPath = "";
            _strStatsDbPath = "";

            _bTablesListLoaded = false;
            _projTable = null;
            _statsTable = null;

            _tablesList = new ArrayList();
            _tablesDescList = new ArrayList();
        }

        /// <summary>Создать файл базы данных с указанным именем.
        /// </summary>
        /// <returns>Результат операции</returns>
        public bool CreateProjDBFile(string newDbFile)
        {
            // Создать.
            bool bRes = System.Convert.ToBoolean(DbAdmin.DataMediator.CreateProjectDatabase(newDbFile));

            // Creating a file does not mark it loaded; LoadProjDBFile must still be called before
            // the series methods work on it.
            return bRes;
        }

        /// <summary>Загрузить файл базы данных с указанным именем.
        /// </summary>
        /// <returns>Результат операции</returns>
        public bool LoadProjDBFile(string newDbFile)
        {
            // Only records the path and raises the flag, without opening or checking the file, so
            // it returns true for any string, including empty.
            _strProjDbPath = newDbFile;
            _bProjDBLoaded = true;

            return true;
        }

        /// <summary>Загрузить список таблиц(документов, серий) в БД из файла базы
        ///данных.
        /// </summary>
        /// <returns>Результат операции</returns>
       public bool LoadDBTableList(string dbFile)
        {
            // Обнуляем список
            _bTablesListLoaded = false;
            // Cleared before the mediator call so that a null result leaves empty lists rather
            // than entries from an earlier file.
            _tablesList.Clear();
            _tablesDescList.Clear();

            System.Collections.ArrayList AL = DbAdmin.DataMediator.LoadDBTablesList(dbFile);

            if (AL == null)
                return false;

            // Заполнении таблиц
            string charsToComp = "_!#!_";
            
            string curTablVal, curTablDescr;
            int iIndByte;

            // Each element is cast to string, so a non-string element throws, and a null element
            // fails at LastIndexOf.
            foreach (string str in AL)
            {
                curTablVal = str;
                curTablDescr = "<unknown type>";
                // Entries are split at the last "_!#!_" and one trailing character is dropped from
                // the description: "S1_!#!_Temp)" gives name "S1" and description "Temp", while
                // "S1_!#!_x" gives an empty description. With no marker, or a marker at index 0,
                // the whole string is the name and the description is "<unknown type>".
                iIndByte = str.LastIndexOf(charsToComp);
                if(iIndByte>0)
                {
                    curTablVal = str.Substring(0, iIndByte);
                    curTablDescr = str.Substring(iIndByte + charsToComp.Length);
                    if (curTablDescr.Length > 0)
                        curTablDescr = curTablDescr.Remove(curTablDescr.Length - 1);
                    else
                        curTablDescr = "<unknown type>";
                }

                // Both lists get one entry per element, so index i in TablesList matches index i
                // in TablesDescList.
                _tablesList.Add(curTablVal);
                _tablesDescList.Add(curTablDescr);
            }

            _bTablesListLoaded = true;

            return _bTablesListLoaded;
        }

 #region  Getting Types and Units Dictionaries

       // Load
       public bool LoadColumnTypes()
       {
           // Assigned even when null, so a failed load also drops any dictionary set earlier
           // through the property.
           _colTypesDictionary = _dbAdmin.DataMediator.GetColumnTypesDictionary();
           if (_colTypesDictionary == null)
               return false;

           return true;
       }


 #endregion

       #region Работа с базой проектов

       public bool DelAllProjSeries()
       {
           if (!_bProjDBLoaded)
               return false;

           return DbAdmin.DataMediator.DelAllSeries(StrProjDbPath);
       }

       public bool DelProjSeries(string seriesName)
       {
           if (!_bProjDBLoaded)
               return false;

           return DbAdmin.DataMediator.DelSeries(StrProjDbPath, seriesName);
       }

       public bool GetProjSeries(string seriesName)
       {
           // Returning here keeps the previous table untouched.
           if (!_bProjDBLoaded)
               return false;

           // Очистить таблицу если для работы выделялся сборник представления
           if (_projTable!=null)
           {
               // The old table is cleared and disposed, so a caller still holding it through
               // ProjTable sees it emptied.
               _projTable.Clear();
               _projTable.Dispose();
               
           }

           // On failure the field becomes null, so ProjTable then returns null instead of the
           // earlier series.
           _projTable = DbAdmin.DataMediator.GetDataSeries(StrProjDbPath, seriesName);

           if (_projTable == null)
               return false;
           
           return true;
       }
       #endregion

       public void FireDataImportedNotificationeEvent()
       {
           // Only forwards the notification to the mediator; no state here changes.
           DbAdmin.DataMediator.FireDataImportedEvent();
       }
    }
}
