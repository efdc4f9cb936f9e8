/*
 * Turns a spreadsheet file into one DataTable per non-empty sheet. A file ending in .xlsx is first
 * read through XslxManagerForRead. If that attempt throws, or the file has another extension, the
 * NativeExcel workbook created in the constructor opens the file, and each used range is copied
 * with a numbered ID column put first. Both paths pass each table through RenameReservedColumns
 * before adding it to the result list.
 */
using NativeExcel;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;

namespace Midavik.Plugins.DML.DataImportLib
{
    /// <summary>
    /// Класс для входа во внутренности библиотеки
    /// </summary>
    class DataImportManager
    {
        /// <summary>
        /// Подключение библиотеки для работы с xls документами
        /// </summary>
        private IWorkbook book;

        public DataImportManager()
        {
            book = Factory.CreateWorkbook();
        }

        public List<DataTable> ImportXLSFile(string xlsFile)
        {
            List<DataTable> res = new List<DataTable>();
            // A missing file gives an empty list rather than an exception.
            if (!File.Exists(xlsFile)) return res;

            try
            {
                FileInfo fi = new FileInfo(xlsFile);
                // The extension test ignores case, so "Report.XLSX" and "report.xlsx" both take
                // this path; any exception thrown inside it is swallowed and the NativeExcel
                // attempt below runs instead.
                if (fi.Extension.ToUpperInvariant() == ".XLSX")
                {
                    using (XslxManagerForRead reader = new XslxManagerForRead(fi.FullName))
                    {
                        foreach (string sheet in reader.GetSheets())
                        {
                            var dt = reader.GetSheet(sheet);
                            // A sheet with no rows below its header row is left out of the result.
                            if (dt.Rows.Count > 0)
                            {
                                res.Add(this.RenameReservedColumns(reader.GetSheet(sheet)));
                            }
                        }
                    }
                    return res;
                }
            }
            catch
            { }

            try
            {
                book.Open(xlsFile);
                int RowsCount;
                int ColumnsCount;
                for (int i = 1; i <= book.Worksheets.Count; i++)
                {
                    RowsCount = book.Worksheets[i].UsedRange.Rows.Count;
                    ColumnsCount = book.Worksheets[i].UsedRange.Columns.Count;
                    if (ColumnsCount >= 1 && RowsCount >= 1)
                    {

                        DataTable dt = new DataTable();
                        dt = book.Worksheets[i].UsedRange.GetDataTable(true, false);
                        DataColumn IDName = new DataColumn();
                        IDName.DataType = System.Type.GetType("System.Int32");
                        IDName.ColumnName = "ID";
                        // The new ID column is added last and then moved to ordinal 0. The loop
                        // then fills it with 1, 2, 3 … by row position, matching the
                        // auto-increment ID that the .xlsx path produces.
                        dt.Columns.Add(IDName);
                        dt.Columns[dt.Columns.Count - 1].SetOrdinal(0);
                        for (int j = 0; j < dt.Rows.Count; j++)
                        {
                            DataRow row = dt.Rows[j];
                            row[0] = j + 1;
                        }
                        if (dt.Rows.Count > 0)
                        {
                            res.Add(this.RenameReservedColumns(dt));
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return res;
        }

        private DataTable RenameReservedColumns(DataTable dt)
        {
            // A column whose name matches one of these, ignoring case, gets a numeric suffix:
            // "code" becomes "code_1", or "code_2" when "code_1" is already taken.
            List<string> outputReservedColumns = new List<string>() { "Name", "Code", "Unit_Code", "Unit_ID", "Post_Code" };

            string newName;
            int i;
            foreach (DataColumn col in dt.Columns)
            {
                if (outputReservedColumns.Any(x => x.Equals(col.ColumnName, StringComparison.InvariantCultureIgnoreCase)))
                {
                    i = 1;
                    newName = string.Format("{0}_{1}", col.ColumnName, i);
                    while (dt.Columns.Contains(newName))
                    {
                        i++;
                        newName = string.Format("{0}_{1}", col.ColumnName, i);
                    }
                    col.ColumnName = newName;
                }
            }
            return dt;
        }
    }
}
