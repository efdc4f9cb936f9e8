/*
 * Writes a table of strings into the first worksheet part (sheet1.xml) of an existing workbook and
 * records its text cells in the shared strings part. Each inner list becomes one row element
 * appended to sheetData, with cell references computed from row and column positions. Header cells
 * and leading text columns are stored as deduplicated shared-string indexes, and all other cells
 * keep their text as the value. The worksheet is saved first, because building it fills the string
 * list; that list then sets the shared strings counts and is appended as si entries.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Packaging;
using System.Xml;

namespace Midavik.Plugins.UserActionsSet
{
    public class XslxManagerForWrite : IDisposable
    {
        private static readonly Uri _sheetUri;
        private static readonly Uri _sharedStringUri;
        /// <summary>
        /// Letter table for converting zero-based column positions into spreadsheet column names.
        /// </summary>
        private static readonly char[] _columnsChars;

        private Package _package;

        static XslxManagerForWrite()
        {
            _sheetUri = new Uri("/xl/worksheets/sheet1.xml", UriKind.Relative);
            _sharedStringUri = new Uri("/xl/sharedStrings.xml", UriKind.Relative);
            _columnsChars = @"ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray();
        }

        public XslxManagerForWrite(string filePath)
        {
            // Needs an existing file that can be written, since parts are rewritten in place.
            _package = Package.Open(filePath, FileMode.Open, FileAccess.ReadWrite);
        }

        /// <summary>
        /// Each inner list of sourceTable becomes one row, numbered from 1 in list order.
        /// stringColumnsCount is the number of leading columns stored as text in rows after the
        /// first.
        /// </summary>
        public void UpdateZeroSheet(List<List<string>> sourceTable, int stringColumnsCount)
        {
            XmlNamespaceManager ns = new XmlNamespaceManager(new NameTable());
            ns.AddNamespace("m", @"http://schemas.openxmlformats.org/spreadsheetml/2006/main");
            ns.AddNamespace("r", @"http://schemas.openxmlformats.org/officeDocument/2006/relationships");

            var part = _package.GetPart(_sheetUri);
            using (Stream input = part.GetStream(FileMode.Open, FileAccess.ReadWrite))
            {
                XmlDocument xdoc = new XmlDocument();
                xdoc.Load(input);

                var strings = new List<string>();
                var hashSet = new Dictionary<string, int>();

                PackagePart set = _package.GetPart(_sheetUri);
                using (Stream stream = set.GetStream(FileMode.Open, FileAccess.ReadWrite))
                {
                    XmlDocument sheetDoc = new XmlDocument();
                    sheetDoc.Load(stream);

                    // New rows are appended after whatever sheetData already contains.
                    var sheetDataNode = sheetDoc.SelectSingleNode(@"//m:sheetData", ns);

                    for (int i = 1; i <= sourceTable.Count; i++)
                    {
                        var row = sourceTable[i - 1];

                        var rowElement = sheetDoc.CreateElement(@"row", @"http://schemas.openxmlformats.org/spreadsheetml/2006/main");
                        var rowId = sheetDoc.CreateAttribute(@"r");
                        rowId.Value = i.ToString(CultureInfo.InvariantCulture);
                        rowElement.Attributes.Append(rowId);

                        for (int j = 0; j < row.Count; j++)
                        {
                            var element = sheetDoc.CreateElement(@"c", @"http://schemas.openxmlformats.org/spreadsheetml/2006/main");
                            var elementId = sheetDoc.CreateAttribute(@"r");
                            // Column letters run A..Z, then AA, AB and so on.
                            string columnName = string.Empty;
                            // Bijective base-26: for j of 27, k of 28 gives letter B, then k of 1
                            // gives A, so the name is AB.
                            for (int k = j + 1; k > 0; k = (k - 1) / 26) columnName = _columnsChars[(k - 1) % 26] + columnName;
                            elementId.Value = columnName + i.ToString(CultureInfo.InvariantCulture);
                            element.Attributes.Append(elementId);

                            var valueElement = sheetDoc.CreateElement(@"v", @"http://schemas.openxmlformats.org/spreadsheetml/2006/main");
                            string text = row[j];

                            // Row 1 and the first stringColumnsCount columns become shared
                            // strings; with a count of 2, cell C3 gets its text directly as the
                            // value.
                            if (i > 1 && j >= stringColumnsCount)
                            {
                                valueElement.InnerText = text;
                            }
                            else
                            {
                                var typeId = sheetDoc.CreateAttribute(@"t");
                                typeId.Value = @"s";
                                element.Attributes.Append(typeId);

                                // Repeated text reuses its first index, so two cells holding the
                                // same text point to one shared string entry.
                                if (!hashSet.ContainsKey(text))
                                {
                                    strings.Add(text);
                                    hashSet[text] = strings.Count - 1;
                                }

                                valueElement.InnerText = hashSet[text].ToString(CultureInfo.InvariantCulture);
                            }
                            
                            
                            element.AppendChild(valueElement);
                            rowElement.AppendChild(element);
                        }

                        sheetDataNode.AppendChild(rowElement);
                    }

                    // Loading left the stream at its end; rewinding makes Save overwrite the part
                    // from its start.
                    stream.Seek(0, SeekOrigin.Begin);
                    sheetDoc.Save(stream);
                }

                // The shared strings part must already exist in the package.
                var sharedStringPart = _package.GetPart(_sharedStringUri);
                using (Stream stream = sharedStringPart.GetStream(FileMode.Open, FileAccess.ReadWrite))
                {
                    XmlDocument xdoc1 = new XmlDocument();
                    xdoc1.Load(stream);

                    var node = xdoc1.SelectSingleNode(@"/m:sst", ns);

                    // Both counts are set to the number of distinct strings collected in this
                    // call.
                    node.Attributes["count"].Value = strings.Count.ToString(CultureInfo.InvariantCulture);
                    node.Attributes["uniqueCount"].Value = strings.Count.ToString(CultureInfo.InvariantCulture);

                    // Entries are appended in collection order, matching the indexes written into
                    // the cells.
                    foreach (string text in strings)
                    {
                        XmlElement element = xdoc1.CreateElement(@"si", @"http://schemas.openxmlformats.org/spreadsheetml/2006/main");
                        XmlElement header = xdoc1.CreateElement(@"t", @"http://schemas.openxmlformats.org/spreadsheetml/2006/main");

                        header.InnerText = text;
                        element.AppendChild(header);
                        node.AppendChild(element);
                    }

                    stream.Seek(0, SeekOrigin.Begin);
                    xdoc1.Save(stream);
                }
            }
        }

        /// <summary>
        /// Explicit implementation: callers close the package through IDisposable, such as with a
        /// using block.
        /// </summary>
        void IDisposable.Dispose()
        {
            ((IDisposable)_package).Dispose();
        }
    }
}
