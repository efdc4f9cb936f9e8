/*
 * Plugin contract for reading a spreadsheet file into data tables.
 */
using System.Collections.Generic;
using System.Data;

namespace Midavik.Plugins.DML.DataMediatorLib
{
    public interface IDataImport : IDataMediatorService
    {
        List<DataTable> ImportXLSFile(string xlsFile);
    }
}
