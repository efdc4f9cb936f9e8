// Stand-in for NativeExcel (not served): workbooks read from .xls, .xlsx and .csv through
// ExcelDataReader and written as .xls through NPOI, with 1-based sheets, rows and columns.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using ExcelDataReader;
using NPOI.HSSF.UserModel;

namespace NativeExcel
{
    public static class Factory
    {
        public static IWorkbook CreateWorkbook()
        {
            return new Workbook();
        }

        public static IWorkbook OpenWorkbook(string path)
        {
            var workbook = new Workbook();
            workbook.Open(path);
            return workbook;
        }
    }

    public interface IWorkbook
    {
        IWorksheets Worksheets { get; }
        void Open(string path);
        void SaveAs(string path);
    }

    public interface IWorksheets
    {
        int Count { get; }
        IWorksheet this[int index] { get; }
        IWorksheet Add();
    }

    public interface IWorksheet
    {
        string Name { get; set; }
        IRange Cells { get; }
        IRange UsedRange { get; }
    }

    public interface IRange
    {
        IRange this[int row, int column] { get; }
        object Value { get; set; }
        IRange Rows { get; }
        IRange Columns { get; }
        int Count { get; }
        DataTable GetDataTable(bool columnHeaders, bool extendedInfo);
    }

    internal class Workbook : IWorkbook, IWorksheets
    {
        private readonly List<Worksheet> _sheets = new List<Worksheet>();

        public IWorksheets Worksheets
        {
            get { return this; }
        }

        int IWorksheets.Count
        {
            get { return _sheets.Count; }
        }

        IWorksheet IWorksheets.this[int index]
        {
            get { return _sheets[index - 1]; }
        }

        IWorksheet IWorksheets.Add()
        {
            var sheet = new Worksheet { Name = "Sheet" + (_sheets.Count + 1) };
            _sheets.Add(sheet);
            return sheet;
        }

        public void Open(string path)
        {
            _sheets.Clear();
            using (var stream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var reader = Path.GetExtension(path).Equals(".csv", StringComparison.OrdinalIgnoreCase)
                ? ExcelReaderFactory.CreateCsvReader(stream)
                : ExcelReaderFactory.CreateReader(stream))
            {
                do
                {
                    var sheet = new Worksheet { Name = reader.Name };
                    for (int row = 1; reader.Read(); row++)
                    {
                        for (int column = 1; column <= reader.FieldCount; column++)
                        {
                            if (reader.GetValue(column - 1) != null)
                                sheet.Cells[row, column].Value = reader.GetValue(column - 1);
                        }
                    }
                    _sheets.Add(sheet);
                } while (reader.NextResult());
            }
        }

        public void SaveAs(string path)
        {
            var workbook = new HSSFWorkbook();
            foreach (Worksheet sheet in _sheets)
            {
                var target = workbook.CreateSheet(sheet.Name);
                foreach (KeyValuePair<Tuple<int, int>, object> cell in sheet.Values)
                {
                    var row = target.GetRow(cell.Key.Item1 - 1) ?? target.CreateRow(cell.Key.Item1 - 1);
                    var targetCell = row.CreateCell(cell.Key.Item2 - 1);
                    if (cell.Value is string || cell.Value is DateTime || cell.Value is bool)
                        targetCell.SetCellValue(Convert.ToString(cell.Value, CultureInfo.InvariantCulture));
                    else
                        targetCell.SetCellValue(Convert.ToDouble(cell.Value, CultureInfo.InvariantCulture));
                }
            }
            using (var stream = File.Create(path))
                workbook.Write(stream);
        }
    }

    internal class Worksheet : IWorksheet
    {
        internal readonly SortedDictionary<Tuple<int, int>, object> Values = new SortedDictionary<Tuple<int, int>, object>();

        public Worksheet()
        {
            Cells = new Range(this, 1, 1, int.MaxValue, int.MaxValue);
        }

        public string Name { get; set; }

        public IRange Cells { get; private set; }

        /// <summary>
        /// From the first cell to the last row and column that hold a value.
        /// </summary>
        public IRange UsedRange
        {
            get
            {
                int rows = 0, columns = 0;
                foreach (Tuple<int, int> key in Values.Keys)
                {
                    rows = Math.Max(rows, key.Item1);
                    columns = Math.Max(columns, key.Item2);
                }
                return new Range(this, 1, 1, rows, columns);
            }
        }
    }

    internal class Range : IRange
    {
        private readonly Worksheet _sheet;
        private readonly int _row, _column, _rows, _columns;

        public Range(Worksheet sheet, int row, int column, int rows, int columns)
        {
            _sheet = sheet;
            _row = row;
            _column = column;
            _rows = rows;
            _columns = columns;
        }

        public IRange this[int row, int column]
        {
            get { return new Range(_sheet, _row + row - 1, _column + column - 1, 1, 1); }
        }

        public object Value
        {
            get
            {
                object value;
                return _sheet.Values.TryGetValue(Tuple.Create(_row, _column), out value) ? value : null;
            }
            set { _sheet.Values[Tuple.Create(_row, _column)] = value; }
        }

        public IRange Rows
        {
            get { return this; }
        }

        public IRange Columns
        {
            get { return new Range(_sheet, _row, _column, _columns, _rows); }
        }

        public int Count
        {
            get { return _rows; }
        }

        /// <summary>
        /// One text column a range column, named by the first row when columnHeaders is set; the
        /// values are written in the invariant culture.
        /// </summary>
        public DataTable GetDataTable(bool columnHeaders, bool extendedInfo)
        {
            var table = new DataTable(_sheet.Name);
            for (int column = 0; column < _columns; column++)
            {
                object header = columnHeaders ? this[1, column + 1].Value : null;
                string name = header == null ? "Column" + (column + 1) : Convert.ToString(header, CultureInfo.InvariantCulture);
                for (int i = 1; table.Columns.Contains(name); i++)
                    name = Convert.ToString(header, CultureInfo.InvariantCulture) + i;
                table.Columns.Add(name, typeof(string));
            }
            for (int row = columnHeaders ? 2 : 1; row <= _rows; row++)
            {
                DataRow dataRow = table.NewRow();
                for (int column = 0; column < _columns; column++)
                {
                    object value = this[row, column + 1].Value;
                    if (value != null)
                        dataRow[column] = Convert.ToString(value, CultureInfo.InvariantCulture);
                }
                table.Rows.Add(dataRow);
            }
            return table;
        }
    }
}
