/*
 * Exposes the import library through two interfaces: IDataMediatorService registration keeps the
 * supplied DataMediator, and IDataImport.ImportXLSFile hands the path to one DataImportManager,
 * built in the constructor and reused for every import.
 */
using Midavik.Plugins.DML.DataMediatorLib;
using System.Collections.Generic;
using System.Data;

namespace Midavik.Plugins.DML.DataImportLib
{
    /// <summary>
    /// Главный класс библиотеки импорта данных
    /// </summary>
    public class DataImport : IDataImport, IDataMediatorService
    {
        private DataMediator _dataMediator = null;

        DataImportManager _diManager;

        public DataImport()
        {
            _diManager = new DataImportManager();
        }

        bool IDataMediatorService.Register(DataMediator dm)
        {
            _dataMediator = dm;
            return true;
        }

        List<DataTable> IDataImport.ImportXLSFile(string xlsFile)
        {
            return _diManager.ImportXLSFile(xlsFile);
        }
    }
}
