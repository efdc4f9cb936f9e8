/*
 * Reads an xlsx workbook through System.IO.Packaging and returns either the sheet names or one
 * sheet's cells as a DataTable. GetSheets and GetSheet both parse the workbook part to find sheet
 * entries. GetSheet then follows the entry's relationship to the worksheet part and collects every
 * cell value into rows keyed by row number and column letters, resolving shared-string indexes
 * through GetSharedString. It then builds the table, using row 1 as column headers. The package
 * stays open from the constructor until Dispose, and every read goes through it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.IO.Packaging;
using System.Text.RegularExpressions;
using System.Xml;

namespace Midavik.Plugins.UserActionsSet
{
    public class XslxManagerForRead : IDisposable
    {
        /// <summary>
        /// Parts are addressed by package-relative URIs: the folder prefix for worksheet
        /// relationship targets, the workbook part that lists sheets, and the shared strings part.
        /// </summary>
        private static readonly Uri _sheetsFolder;
        private static readonly Uri _sheets;
        private static readonly Uri _sharedStringUri;

        /// <summary>
        /// Opened once by the constructor and used by every read until Dispose closes it.
        /// </summary>
        private Package _package;

        static XslxManagerForRead()
        {
            _sheetsFolder = new Uri("/xl/", UriKind.Relative);
            _sheets = new Uri("/xl/workbook.xml", UriKind.Relative);
            _sharedStringUri = new Uri("/xl/sharedStrings.xml", UriKind.Relative);
        }

        /// <summary>
        /// Opens the file for reading only, so a read-only file can be read too.
        /// </summary>
        public XslxManagerForRead(string filePath)
        {
            // FileMode.Open means the file must already exist; no new package is created.
            _package = Package.Open(filePath, FileMode.Open, FileAccess.Read);
        }

        public List<string> GetSheets()
        {
            List<string> result = new List<string>();

            // The workbook part holds one sheet element per sheet, each with a display name and a
            // relationship id.
            PackagePart part = _package.GetPart(_sheets);
            using (Stream input = part.GetStream(FileMode.Open))
            {
                XmlDocument xdoc = new XmlDocument();
                xdoc.Load(input);

                XmlNamespaceManager ns = new XmlNamespaceManager(new NameTable());
                ns.AddNamespace("m", @"http://schemas.openxmlformats.org/spreadsheetml/2006/main");
                ns.AddNamespace("r", @"http://schemas.openxmlformats.org/officeDocument/2006/relationships");

                foreach (XmlNode node in xdoc.SelectNodes(@"//m:sheets/m:sheet", ns))
                {
                    result.Add(node.Attributes["name"].Value);
                }
            }

            return result;
        }

        /// <summary>
        /// Builds the shared string table in document order, so list position i is the value that a
        /// cell of type s with value i refers to.
        /// </summary>
        private List<string> GetSharedString()
        {
            List<string> result = new List<string>();
            XmlNamespaceManager ns = new XmlNamespaceManager(new NameTable());
            ns.AddNamespace("m", @"http://schemas.openxmlformats.org/spreadsheetml/2006/main");

            // A workbook without text cells has no shared strings part.
            if (!_package.PartExists(_sharedStringUri))
                return result;
            PackagePart part = _package.GetPart(_sharedStringUri);
            using (Stream input = part.GetStream(FileMode.Open))
            {
                XmlDocument xdoc = new XmlDocument();
                xdoc.Load(input);
                // InnerText of the whole si also joins the runs of a rich-text entry.
                foreach (XmlNode node in xdoc.SelectNodes(@"//m:si", ns))
                {
                    result.Add(node.InnerText);
                }
            }

            return result;
        }

        public DataTable GetSheet(string name)
        {
            PackagePart part = _package.GetPart(_sheets);
            using (Stream input = part.GetStream(FileMode.Open))
            {
                XmlDocument xdoc = new XmlDocument();
                xdoc.Load(input);

                XmlNamespaceManager ns = new XmlNamespaceManager(new NameTable());
                ns.AddNamespace("m", @"http://schemas.openxmlformats.org/spreadsheetml/2006/main");
                ns.AddNamespace("r", @"http://schemas.openxmlformats.org/officeDocument/2006/relationships");
                // Loaded once per call, before the sheet search, and reused for every
                // shared-string cell of the matching sheet.
                List<string> sharedString = GetSharedString();

                foreach (XmlNode node in xdoc.SelectNodes(@"//m:sheets/m:sheet", ns))
                {
                    // The name must match exactly, so the comparison is case-sensitive; entries
                    // without a name are skipped.
                    if (node.Attributes["name"] == null || node.Attributes["name"].Value != name) continue;

                    // The id in the relationships namespace identifies the workbook part's
                    // relationship that points to this sheet's worksheet part.
                    string id = node.Attributes["id", @"http://schemas.openxmlformats.org/officeDocument/2006/relationships"].Value;

                    // The relationship target is relative to /xl/, so a target of
                    // worksheets/sheet1.xml becomes /xl/worksheets/sheet1.xml.
                    Uri url = new Uri(_sheetsFolder.ToString() + part.GetRelationship(id).TargetUri, UriKind.Relative);
                    PackagePart set = _package.GetPart(url);

                    using (Stream stream = set.GetStream())
                    {
                        XmlDocument sheetDoc = new XmlDocument();
                        sheetDoc.Load(stream);

                        // Splits a cell reference into its column letters (C) and row digits (D);
                        // Replace with one group keeps only that part.
                        Regex rx = new Regex(@"^(?<C>[A-Z]+)(?<D>[0-9]+)$");
                        var items = new Dictionary<int, Dictionary<string, string>>();
                        // Only cells that have a v element are collected, so cells with no stored
                        // value add nothing and rows without any values never appear in items.
                        foreach (XmlNode vNode in sheetDoc.SelectNodes(@"//m:row/m:c/m:v", ns))
                        {
                            string cellName = vNode.ParentNode.Attributes["r"].Value;
                            string colName = rx.Replace(cellName, "${C}");
                            // For example, a reference of AB12 gives a column name of AB and a row
                            // of 12.
                            int rowName = Convert.ToInt32(rx.Replace(cellName, "${D}"), CultureInfo.InvariantCulture);
                            string value = vNode.InnerText;

                            if (!items.ContainsKey(rowName)) items[rowName] = new Dictionary<string, string>();

                            // A t attribute of s means the value is an index into the shared
                            // string table; for example, a value of 3 is replaced by
                            // sharedString[3]. Any other cell keeps its raw text.
                            if (vNode.ParentNode.Attributes["t"] != null && @"s" == vNode.ParentNode.Attributes["t"].Value)
                                items[rowName][colName] = sharedString[Convert.ToInt32(value, CultureInfo.InvariantCulture)];
                            else
                                items[rowName][colName] = value;
                        }

                        // Maps a column letter from the sheet to the index of its DataTable
                        // column, so data cells land under the header from the same letter.
                        Dictionary<string, int> columns = new Dictionary<string, int>();
                        DataTable tablef = new DataTable(name);

                        // The counter is shared by both passes, so generated names keep counting;
                        // a blank header becomes __data001 and the next unnamed column becomes
                        // __data002.
                        int columnId = 1;

                        // Row 1, when it has values, supplies the column names; blank or
                        // whitespace-only header cells get generated names instead.
                        if (items.ContainsKey(1))
                        {
                            foreach (KeyValuePair<string, string> cell in items[1])
                            {
                                if (!columns.ContainsKey(cell.Key))
                                {
                                    string columnName;
                                    if (string.IsNullOrEmpty(cell.Value) || cell.Value.Trim().Length == 0)
                                    {
                                        columnName = string.Concat(@"__data", (columnId).ToString("000", CultureInfo.InvariantCulture));
                                        columnId++;
                                    }
                                    else
                                    {
                                        columnName = cell.Value;
                                    }

                                    DataColumn column = tablef.Columns.Add(columnName);
                                    columns[cell.Key] = tablef.Columns.IndexOf(column);
                                }
                            }
                        }

                        // Second pass: any column letter that has values but no row 1 cell gets a
                        // generated name, so every collected cell has a column.
                        foreach (var sample in items.Values)
                        {
                            foreach (KeyValuePair<string, string> cell in sample)
                            {
                                if (!columns.ContainsKey(cell.Key))
                                {
                                    string columnName = string.Concat(@"__data", (columnId).ToString("000", CultureInfo.InvariantCulture));
                                    columnId++;

                                    DataColumn column = tablef.Columns.Add(columnName);
                                    columns[cell.Key] = tablef.Columns.IndexOf(column);
                                }
                            }
                        }

                        // Row 1 was used for headers and is left out of the data. Cells a row
                        // lacks keep the DataRow default of DBNull.
                        foreach (KeyValuePair<int, Dictionary<string, string>> item in items)
                        {
                            if (item.Key == 1) continue;

                            var row = tablef.NewRow();
                            foreach (KeyValuePair<string, string> cell in item.Value)
                                row[columns[cell.Key]] = cell.Value;

                            tablef.Rows.Add(row);
                        }

                        return tablef;
                    }
                }
            }
            
            // No sheet with that name exists, so an empty table carrying the requested name is
            // returned.
            return new DataTable(name);
        }

        /// <summary>
        /// Implemented explicitly, so callers must use a using block or cast to IDisposable to
        /// close the package.
        /// </summary>
        void IDisposable.Dispose()
        {
            ((IDisposable)_package).Dispose();
        }
    }
}
