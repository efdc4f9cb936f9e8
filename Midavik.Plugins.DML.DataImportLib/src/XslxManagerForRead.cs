/*
 * Reads .xlsx workbooks straight from their Open Packaging parts, using System.IO.Packaging and
 * XML rather than a spreadsheet library. GetSheets lists the sheet names in /xl/workbook.xml.
 * GetSheet finds the named sheet there, follows its relationship id to the worksheet part,
 * resolves shared-string indices through GetSharedString, and builds a DataTable whose first sheet
 * row supplies the column names. The package opened in the constructor is shared by all these
 * calls and stays open until Dispose.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.IO.Packaging;
using System.Text.RegularExpressions;
using System.Xml;

namespace Midavik.Plugins.DML.DataImportLib
{
    /// <summary>
    /// Класс предоставляет методы для импортирования данных sheet в datatable из xls документа формата .xlsx
    /// </summary>
    public class XslxManagerForRead : IDisposable
    {
        /// <summary>
        /// Part URIs relative to the package root: sheet relationship targets are joined onto
        /// _sheetsFolder, and the other two name the workbook part and the shared-string part.
        /// </summary>
        private static readonly Uri _sheetsFolder;
        private static readonly Uri _sheets;
        private static readonly Uri _sharedStringUri;

        private Package _package;

        static XslxManagerForRead()
        {        
            _sheetsFolder = new Uri("/xl/", UriKind.Relative);
            _sheets = new Uri("/xl/workbook.xml", UriKind.Relative);
            _sharedStringUri = new Uri("/xl/sharedStrings.xml", UriKind.Relative);
        }

        public XslxManagerForRead(string filePath)
        {
            // Opens the file for reading only, so a read-only file can be read too.
            _package = Package.Open(filePath, FileMode.Open, FileAccess.Read);
        }

        /// <summary>
        /// Получает название листов
        /// </summary>
        /// <returns>коллекция названий листов</returns>
        public List<string> GetSheets()
        {
            List<string> res = new List<string>();
            PackagePart _workbook = _package.GetPart(_sheets);
            using (var packageStream = _workbook.GetStream(FileMode.Open))
            {
                XmlDocument packageXml = new XmlDocument();
                packageXml.Load(packageStream);
                XmlNamespaceManager packageXmlNsManager = new XmlNamespaceManager(new NameTable());
                packageXmlNsManager.AddNamespace("m", "http://schemas.openxmlformats.org/spreadsheetml/2006/main");
                packageXmlNsManager.AddNamespace("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
                // Names come back in the order their sheet elements appear in workbook.xml.
                foreach (XmlNode node in packageXml.SelectNodes(@"//m:sheets/m:sheet", packageXmlNsManager))
                {
                    res.Add(node.Attributes["name"].Value);
                }
            }
            return res;
        }

        /// <summary>
        /// Получение коллекции строк общих строк xls документа формата .xlsx
        /// </summary>
        /// <returns>Коллекция общих строк</returns>
        private List<string> GetSharedString()
        {
            List<string> res = new List<string>();

            XmlNamespaceManager packageXmlNsManager = new XmlNamespaceManager(new NameTable());
            packageXmlNsManager.AddNamespace("m", "http://schemas.openxmlformats.org/spreadsheetml/2006/main");

            // A workbook without text cells has no shared strings part.
            if (!_package.PartExists(_sharedStringUri))
                return res;
            PackagePart sharedStrings = _package.GetPart(_sharedStringUri);
            using (var packageStream = sharedStrings.GetStream(FileMode.Open))
            {
                XmlDocument packageXml = new XmlDocument();
                packageXml.Load(packageStream);
                // InnerText of the whole si also joins the runs of a rich-text entry.
                foreach (XmlNode node in packageXml.SelectNodes(@"//m:si", packageXmlNsManager))
                {
                    res.Add(node.InnerText);
                }
            }
            return res;
        }

        /// <summary>
        /// Метод для импорта данных из sheet в datatable
        /// </summary>
        /// <param name="name">Название листа</param>
        /// <returns>Datatable</returns>
        public DataTable GetSheet(string name)
        {
            PackagePart _workbook = _package.GetPart(_sheets);
            using (var packageStream = _workbook.GetStream(FileMode.Open))
            {
                var packageXml = new XmlDocument();
                packageXml.Load(packageStream);

                var packageXmlNsManager = new XmlNamespaceManager(new NameTable());
                packageXmlNsManager.AddNamespace("m", "http://schemas.openxmlformats.org/spreadsheetml/2006/main");
                packageXmlNsManager.AddNamespace("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");

                // Shared strings are loaded once per GetSheet call, before the sheet loop, so
                // resolving each text cell is a list lookup.
                List<string> sharedString = GetSharedString();

                foreach (XmlNode node in packageXml.SelectNodes(@"//m:sheets/m:sheet", packageXmlNsManager))
                {
                    // Sheet names are compared exactly, case included; a name that matches no
                    // sheet falls through to the empty table at the end.
                    if (node.Attributes["name"] == null || node.Attributes["name"].Value != name)
                    {
                        continue;
                    }

                    // The r:id attribute names the workbook part's relationship to this sheet's
                    // worksheet part.
                    var id = node.Attributes["id", "http://schemas.openxmlformats.org/officeDocument/2006/relationships"].Value;

                    // The relationship target is relative to /xl/, so a target of
                    // "worksheets/sheet2.xml" becomes "/xl/worksheets/sheet2.xml".
                    var fullSheetRelativePath = new Uri(_sheetsFolder.ToString() + _workbook.GetRelationship(id).TargetUri.ToString(), UriKind.Relative);
                    var _sheet = _package.GetPart(fullSheetRelativePath);
                    using (var sheetStream = _sheet.GetStream())
                    {
                        var sheetXml = new XmlDocument();
                        sheetXml.Load(sheetStream);

                        // Splits a cell reference into column letters and row number: "AB17" gives
                        // C = "AB" and D = "17".
                        Regex r = new Regex(@"^(?<C>[A-Z]+)(?<D>[0-9]+)$");
                        var insertData = new Dictionary<int, Dictionary<string, string>>();
                        // Only cells that hold a v element are visited, so empty cells add
                        // nothing. insertData maps each row number to a map from column letters to
                        // cell text.
                        foreach (XmlNode row in sheetXml.SelectNodes(@"//m:row/m:c/m:v", packageXmlNsManager))
                        {
                            string r_attr = row.ParentNode.Attributes["r"].Value;
                            var columnIndex = r.Replace(r_attr, @"${C}");
                            int rowIndex = Convert.ToInt32(r.Replace(r_attr, @"${D}"), CultureInfo.InvariantCulture);
                            string value = row.InnerText;
                            if (!insertData.ContainsKey(rowIndex))
                            {
                                insertData[rowIndex] = new Dictionary<string, string>();
                            }
                            // A t attribute of "s" marks a shared-string cell whose v holds an
                            // index, so v = "3" takes the fourth entry of the list. Other cells
                            // keep their raw v text, so numbers arrive as the strings stored in
                            // the sheet.
                            if (row.ParentNode.Attributes["t"] != null && @"s" == row.ParentNode.Attributes["t"].Value)
                            {
                                insertData[rowIndex][columnIndex] = sharedString[Convert.ToInt32(value, CultureInfo.InvariantCulture)];
                            }
                            else
                            {
                                insertData[rowIndex][columnIndex] = value;
                            }
                        }
                        Dictionary<string, int> columns = new Dictionary<string, int>();
                        DataTable dt = new DataTable(name);
                        // ID is created first and auto-increments from 1, so each row added below
                        // gets 1, 2, 3 … without the code setting it.
                        DataColumn IDColumn = dt.Columns.Add(@"ID", typeof(int));
                        IDColumn.AutoIncrement = true;
                        IDColumn.AutoIncrementSeed = 1;
                        IDColumn.AutoIncrementStep = 1;

                        // Cells in row 1 become column headers, keyed by their column letter. A
                        // header that equals an earlier column name, ignoring case and including
                        // ID, gets a suffix from RenameReservedColumnName. If the sheet has no row
                        // 1, every column takes the letter-based name below.
                        if (insertData.ContainsKey(1))
                        {
                            foreach (KeyValuePair<string, string> cell in insertData[1])
                            {
                                if (!columns.ContainsKey(cell.Key))
                                {
                                    var col = dt.Columns.Add(RenameReservedColumnName(dt.Columns, cell.Value));
                                    // columns maps a column letter to its DataTable index, which
                                    // the data loop uses to place each cell.
                                    columns[cell.Key] = dt.Columns.IndexOf(col);
                                }
                            }
                        }

                        // A column holding data but no header is named after its letter, e.g.
                        // "__dataC".
                        foreach (Dictionary<string, string> dictRow in insertData.Values)
                        {
                            foreach (KeyValuePair<string, string> cell in dictRow)
                            {
                                if (!columns.ContainsKey(cell.Key))
                                {
                                    var col = dt.Columns.Add(RenameReservedColumnName(dt.Columns, "__data" + cell.Key));
                                    columns[cell.Key] = dt.Columns.IndexOf(col);
                                }
                            }
                        }

                        foreach (KeyValuePair<int, Dictionary<string, string>> dictRow in insertData)
                        {
                            // Row 1 supplied the headers and is not copied as data.
                            if (dictRow.Key == 1)
                            {
                                continue;
                            }
                            var newRow = dt.NewRow();
                            foreach (KeyValuePair<string, string> cell in dictRow.Value)
                            {
                                // Every column except ID has the default string type, so the raw
                                // text is stored unchanged; a cell missing from a row stays
                                // DBNull.
                                newRow[columns[cell.Key]] = cell.Value;
                            }
                            dt.Rows.Add(newRow);
                        }

                        return dt;
                    }
                }
            }
            // Reached only when no sheet element carries the requested name; the empty table still
            // carries that name.
            return new DataTable(name);
        }

        /// <summary>
        /// Guards against any name clash, not only reserved names. When columnName equals an
        /// existing column name, ignoring case, the first free suffix is chosen: a second "Price"
        /// header becomes "Price_1" and a third becomes "Price_2". A name with no clash is returned
        /// unchanged.
        /// </summary>
        private string RenameReservedColumnName(DataColumnCollection columns, string columnName)
        {
            string newName = columnName;
            int i;
            foreach (DataColumn col in columns)
            {
                if (columnName.Equals(col.ColumnName, StringComparison.InvariantCultureIgnoreCase))
                {
                    i = 1;
                    newName = string.Format("{0}_{1}", columnName, i);
                    while (columns.Contains(newName))
                    {
                        i++;
                        newName = string.Format("{0}_{1}", columnName, i);
                    }
                }
            }
            return newName;
        }

        #region Члены IDisposable

        /// <summary>
        /// Disposing the package closes the file opened in the constructor. Because this is an
        /// explicit interface member, it is reached through a using block or an IDisposable cast.
        /// </summary>
        void IDisposable.Dispose()
        {
            ((IDisposable)_package).Dispose();
        }

        #endregion
    }
}
