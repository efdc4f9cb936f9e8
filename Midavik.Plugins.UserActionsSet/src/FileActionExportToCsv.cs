/*
 * Exports the current geo-unit groups to a file the user picks: XLSX, XLS, or comma-separated text
 * for any other extension. PrepareOutput builds one DataTable with Code, Name, one column per
 * hierarchy level, and one Decimal column per collected expression. Expressions come from the
 * first unit-data series and from expression-based range and chart layers. Execute clears the
 * selection layer and returns silently when the form owns no data manager or there are no groups.
 * Otherwise it asks for a file name, calls PrepareOutput and writes the table in the format given
 * by the file's extension. Values are read from the GIS viewer's unit-to-values collection, keyed
 * by each group's first unit id converted to a Guid.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

using Midavik.Framework.BusinessObjects.Actions;
using Midavik.Framework.LangTransRes;
using Midavik.Framework.BusinessObjects.Geo;
using Midavik.Framework.BusinessObjects.Interfaces;
using Midavik.Framework.Common.HelpLib;
using Midavik.Framework.Gui.GuiHelper;

using PribeTia.Framework.DataManagerLib.DataMediator;
using PribeTia.Framework.GisGraphicsLib.Gis;
using PribeTia.Framework.LayerDataLib;

namespace Midavik.Plugins.UserActionsSet
{
    /// <summary>
    /// Класс выгрузки данных в CSV
    /// </summary>
    [UserActionInfo(UserActionPageGroupEnum.HierarchyPageGroup, LangTransIds.FileActionExportToCsvTitle, LangTransIds.FileActionExportToCsvTooltip)]
    public class FileActionExportToCsv : UserAction
    {
        /// <summary>
        /// Подготовка данных для выгрузки
        /// </summary>
        /// <param name="boDataSetManager"></param>
        /// <returns></returns>
        private DataTable PrepareOutput(Midavik.Framework.BusinessObjects.Access.BoDataSetManager boDataSetManager)
        {
            //Если в dataManager есть серия sqlcommand'ов для базы данных
            IDataSerie dataSerieData = null;
            #region получение серии для работы с БД
            // Only the first unit-data series is used; any further ones are ignored.
            foreach (IDataSerie sr in PribeTia.Framework.DataManagerLib.Common.DataManager.Instance.DataSeriesManager.Series)
            {
                // Series of any other kind carry no per-unit values for the export, so they are
                // skipped.
                if (sr.SerieKind != PribeTia.Framework.DataManagerLib.Common.DataSerieKind.DataToUnits)
                {
                    continue;
                }

                dataSerieData = sr;
                break;
            }
            #endregion

            //Сбор выражений для слоёв карт
            List<KeyValuePair<string, bool>> expressionColumns = new List<KeyValuePair<string, bool>>();
            List<string> captions = new List<string>();
            #region сбор выражений для слоёв карт
            // expressionColumns and captions are filled in lockstep, so index j in one matches
            // index j in the other and later becomes data column j. The bool is false for plain
            // series column names and true for layer expressions. Without a unit-data series, only
            // layer expressions are collected.
            if (dataSerieData != null)
            {
                foreach (IDataColumn dataClm in dataSerieData.DataColumns)
                {
                    expressionColumns.Add(new KeyValuePair<string, bool>(dataClm.ColumnName, false));
                    captions.Add(dataClm.ColumnName);
                }
            }
            // Layers that are neither range layers nor chart layers add nothing. A range layer
            // adds at most one expression, and a chart layer adds one for each of its expression
            // definitions.
            foreach (PribeTia.Framework.LayerDataLib.XsdImpl.AnalystLayerBase layer in AllLayersManager.Instance.Layers)
            {
                #region если слой - слой цветовой шкалы
                PribeTia.Framework.LayerDataLib.XsdImpl.RangeLayerType layerColoredRange = layer as PribeTia.Framework.LayerDataLib.XsdImpl.RangeLayerType;
                if (layerColoredRange != null)
                {
                    if (layerColoredRange.IsExpression)
                    {
                        expressionColumns.Add(new KeyValuePair<string, bool>(layerColoredRange.Definition, true));
                        captions.Add(layerColoredRange.Caption);
                    }

                    // Continue after any range layer, expression or not, so the chart cast is
                    // never tried on it.
                    continue;
                }
                #endregion

                #region если слой - слой диаграмм
                PribeTia.Framework.LayerDataLib.XsdImpl.ThematicMapChartType layerCUSTOM_MULTICHART = layer as PribeTia.Framework.LayerDataLib.XsdImpl.ThematicMapChartType;
                if (layerCUSTOM_MULTICHART != null)
                {
                    if (layerCUSTOM_MULTICHART.DataDefinitions != null)
                    {
                        foreach (PribeTia.Framework.LayerDataLib.XsdImpl.ThematicMapChartDataDefType definition in layerCUSTOM_MULTICHART.DataDefinitions)
                        {
                            if (definition.IsExpression)
                            {
                                expressionColumns.Add(new KeyValuePair<string, bool>(definition.Definition, true));
                                // An empty chart label falls back to the definition text, so every
                                // data column gets a non-empty header. Example: definition "A+B"
                                // with no label gives the caption "A+B".
                                if (string.IsNullOrEmpty(definition.Label))
                                {
                                    captions.Add(definition.Definition);
                                }
                                else
                                {
                                    captions.Add(definition.Label);
                                }
                            }
                        }
                        continue;
                    }
                }
                #endregion
            }
            #endregion

            //Данные для выгрузки на экран
            Midavik.Framework.BusinessObjects.Collections.IUnitToValuesCollection uvCollection = GisViewFactory.Instance.Viewer.GetUnitToValuesCollection(boDataSetManager.BoData.ActiveLayerName, expressionColumns);
            // One collection per level, keyed by LevelKey and requested with the same expression
            // list, is filled while the level columns are created below.
            Dictionary<string, Midavik.Framework.BusinessObjects.Collections.IUnitToValuesCollection> uvNamesOfLevelsCollection = new Dictionary<string, Midavik.Framework.BusinessObjects.Collections.IUnitToValuesCollection>();
            //Подготовка данных для выхода
            DataTable dtEx = new DataTable();
            #region создание выходной таблицы
            //Столбцы: код, имя
            DataColumn codeColumn = dtEx.Columns.Add("Code");
            // Column layout is 0 Code, 1 Name, then the level columns, then the data columns.
            // Example: with 3 levels and 4 expressions, the levels are columns 2–4 and the data is
            // columns 5–8.
            codeColumn.Caption = "Code";
            DataColumn nameColumn = dtEx.Columns.Add("Name");
            nameColumn.Caption = "Name";
            //Столбцы: уровни
            Int32 i;
            // Levels are added from the last entry of NamesOfLevels to the first, so column 2
            // belongs to NamesOfLevels[Count-1]. The row filling below writes the nearest ancestor
            // into column 2.
            for (i = boDataSetManager.BoData.NamesOfLevels.Count - 1; i >= 0; i--)
            {
                uvNamesOfLevelsCollection[boDataSetManager.BoData.NamesOfLevels[i].LevelKey] = GisViewFactory.Instance.Viewer.GetUnitToValuesCollection(boDataSetManager.BoData.NamesOfLevels[i].LevelKey, expressionColumns);
                DataColumn levelColumn = dtEx.Columns.Add(boDataSetManager.BoData.NamesOfLevels[i].LevelKey);
                levelColumn.Caption = boDataSetManager.BoData.NamesOfLevels[i].LevelCaption;
            }
            //Столбцы: выражения
            Int32 j;
            for (j = 0; j < captions.Count; j++)
            {
                // Internal names datacol0000, datacol0001 and so on keep the column names unique
                // even when captions repeat. The display name is kept in Caption, which is what
                // every output format writes as the header.
                DataColumn dataClm = dtEx.Columns.Add("datacol" + j.ToString("0000"), typeof(Decimal));
                dataClm.Caption = captions[j];
            }
            #endregion

            //Добавлние информации о геообъектах
            DataRow dr;
            #region добавлние информации о геообъектах
            foreach (GeoUnitGroup group in boDataSetManager.BoData.AllGeoUnitGroups)
            {
                dr = dtEx.NewRow();
                // Only the first unit of each group supplies the code, the name and the id used
                // for the value lookup.
                GeoUnit obj = group[0];
                #region код
                dr[0] = obj.Code;
                #endregion
                #region наименование
                dr[1] = obj.Name;
                #endregion
                #region уровни
                Int32 levelCount = 0;
                // When the parent is the unassigned node, every level column gets its name.
                if (group.Parent.NodeType == TreeNodeType.UNASSIGNED)
                {
                    while (levelCount < boDataSetManager.BoData.NamesOfLevels.Count)
                    {
                        dr[2 + levelCount] = group.Parent.NodeName;
                        levelCount++;
                    }
                }
                else
                {
                    // Start at the grandparent and walk upward, writing each ancestor's name into
                    // the next level column. The walk stops at a null node or a node without a
                    // Value. When there are fewer ancestors than levels, the remaining level cells
                    // stay null and are exported as empty.
                    GeoTreeNode parent = group.Parent.Parent;
                    while (parent != null && parent.Value != null)
                    {
                        dr[2 + levelCount] = parent.Value.NodeName;
                        parent = parent.Parent as GeoTreeNode;
                        levelCount++;
                    }
                }
                // First data column index. Example: with 2 levels, data starts at column 4.
                Int32 colIndex = boDataSetManager.BoData.NamesOfLevels.Count + 2;
                for (j = 0; j < expressionColumns.Count; j++)
                {
                    // Column j takes value j from uvCollection, whose order is the order of
                    // expressionColumns passed to GetUnitToValuesCollection.
                    dr[colIndex + j] = uvCollection.GetValue(GuidHelper.IntToGuid(group[0].UniqueId), j);
                }
                colIndex = colIndex + expressionColumns.Count;
                #endregion
                dtEx.Rows.Add(dr);
            }
            // Marks all added rows as unchanged before the table is returned.
            dtEx.AcceptChanges();
            #endregion

            return dtEx;
        }

        public override void Execute(Form frm)
        {
            //Очищение selection-слоя
            AllLayersManager.Instance.ClearSelectionLayer();

            //Управтление данными
            IBoDataSetManagerOwner boDataSetManager = frm as IBoDataSetManagerOwner;
            if (boDataSetManager == null)
            {
                return;
            }
            // With no geo-unit groups there is nothing to export, so no dialog is shown.
            if (boDataSetManager.GetBoDataSetManager().BoData.AllGeoUnitGroups.Count == 0)
            {
                return;
            }

            MidavikControlHelper.FindControlOfType(typeof(IMapAnalystGuiControl), frm);

            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                #region Чтение параметров
                dlg.OverwritePrompt = true;
                dlg.SupportMultiDottedExtensions = true;
                dlg.ValidateNames = true;
                // The format is chosen later only by the file extension, not by the filter index.
                // Any name not ending in .xlsx or .xls, including one picked under "All files", is
                // written as CSV.
                dlg.Filter = "*.xlsx|*.xlsx|*.xls|*.xls|*.csv|*.csv|All files|*.*";
                #endregion

                #region выбор файла для работы с русской версией фаила
                // The same comma separator is written after every field, the last one included, so
                // each CSV line ends with a trailing comma.
                String separatorRu = ",";
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    #region сохранение в формат XLSX
                    // The extension is lower-cased before comparison, so ".XLSX" also takes this
                    // branch.
                    if (".xlsx" == System.IO.Path.GetExtension(dlg.FileName).ToLower())
                    {
                        // The embedded template bytes are written and the stream is closed first,
                        // so the file exists as a workbook before XslxManagerForWrite opens it by
                        // name.
                        using (System.IO.Stream outStream = dlg.OpenFile())
                        {
                            outStream.Write(Properties.Resources.XslxTemplate, 0, Properties.Resources.XslxTemplate.Length);
                            outStream.Close();
                        }
                        using (XslxManagerForWrite xslxManager = new XslxManagerForWrite(dlg.FileName))
                        {
                            // The first list holds the captions, followed by one list per row.
                            // Null cells become empty strings, and other values are formatted with
                            // the invariant culture, so decimals always use a dot.
                            List<List<string>> table = new List<List<string>>();
                            DataTable dataTable = PrepareOutput(boDataSetManager.GetBoDataSetManager());
                            List<string> header = new List<string>();
                            foreach (DataColumn dataColumn in dataTable.Columns)
                            {
                                header.Add(dataColumn.Caption);
                            }
                            table.Add(header);
                            foreach (DataRow dataRow in dataTable.Rows)
                            {
                                List<string> rowString = new List<string>();
                                foreach (DataColumn dataColumn in dataTable.Columns)
                                {
                                    rowString.Add(dataRow.IsNull(dataColumn) ? string.Empty : string.Format(CultureInfo.InvariantCulture, "{0}", dataRow[dataColumn]));
                                }
                                table.Add(rowString);
                            }
                            // Fills the first sheet from the string table, then returns so the CSV
                            // branch below is not reached.
                            xslxManager.UpdateZeroSheet(table, dataTable.Columns.Count);
                            return;
                        }
                    }
                    #endregion

                    #region сохранение в формат XLS
                    if (".xls" == System.IO.Path.GetExtension(dlg.FileName).ToLower())
                    {
                        #region сохранение через NativeExcel
                        // The XLS path builds a new workbook with one sheet named "Data". Cell
                        // values are kept as objects rather than strings, so Decimal values stay
                        // numbers in the sheet.
                        NativeExcel.IWorkbook workbook = NativeExcel.Factory.CreateWorkbook();
                        NativeExcel.IWorksheet worksheet = workbook.Worksheets.Add();
                        worksheet.Name = "Data";

                        List<List<Object>> table = new List<List<Object>>();
                        DataTable dataTable = PrepareOutput(boDataSetManager.GetBoDataSetManager());
                        List<Object> header = new List<Object>();
                        foreach (DataColumn dataColumn in dataTable.Columns)
                        {
                            header.Add(dataColumn.Caption);
                        }
                        table.Add(header);
                        foreach (DataRow dataRow in dataTable.Rows)
                        {
                            List<Object> rowString = new List<Object>();
                            foreach (DataColumn dataColumn in dataTable.Columns)
                            {
                                rowString.Add(dataRow.IsNull(dataColumn) ? string.Empty : dataRow[dataColumn]);
                            }
                            table.Add(rowString);
                        }

                        for (int i = 0; i < table.Count; i++)
                        {
                            for (int j = 0; j < table[i].Count; j++)
                            {
                                // Worksheet cells are 1-based: table[0][0], the first caption,
                                // goes to row 1, column 1.
                                worksheet.Cells[i + 1, j + 1].Value = table[i][j];
                            }
                        }

                        workbook.SaveAs(dlg.FileName);
                        #endregion
                        // Returning here keeps the CSV writer from overwriting the saved workbook.
                        return;
                    }
                    #endregion

                    #region сохранение в формат CSV
                    // Disposing the writer and then the stream flushes and closes the file chosen
                    // in the dialog.
                    using (System.IO.Stream outStream = dlg.OpenFile())
                    {
                        using (System.IO.StreamWriter sw = new System.IO.StreamWriter(outStream))
                        {
                            boDataSetManager.GetBoDataSetManager();
                            DataTable dtEx = PrepareOutput(boDataSetManager.GetBoDataSetManager());

                            #region заголовок
                            foreach (DataColumn dc in dtEx.Columns)
                            {
                                sw.Write("\"");
                                // Quotes are escaped by doubling, so a caption a"b becomes
                                // "a""b".
                                sw.Write(dc.Caption.Replace("\"", "\"\""));
                                sw.Write("\"");
                                // The separator follows every caption, the last one included,
                                // matching the data rows.
                                sw.Write(separatorRu);
                            }
                            sw.WriteLine();
                            #endregion

                            #region заполнение таблицы
                            foreach (DataRow dr in dtEx.Rows)
                            {
                                foreach (DataColumn dc in dtEx.Columns)
                                {
                                    // A null cell is written as an empty quoted field "".
                                    if (dr.IsNull(dc))
                                    {
                                        sw.Write("\"\"");
                                    }
                                    else
                                    {
                                        // Text columns (Code, Name and the levels) are quoted and
                                        // have their quotes doubled. Decimal data columns are
                                        // written bare in invariant format, e.g. 1234.5 and never
                                        // 1234,5, so the comma always separates fields.
                                        if (dc.DataType == typeof(String))
                                        {
                                            sw.Write("\"");
                                            sw.Write(dr[dc].ToString().Replace("\"", "\"\""));
                                            sw.Write("\"");
                                        }
                                        else
                                        {
                                            sw.Write(string.Format(CultureInfo.InvariantCulture, "{0}", dr[dc]));
                                        }
                                    }
                                    sw.Write(separatorRu);
                                }
                                sw.WriteLine();
                            }
                            #endregion
                        }
                    }
                    #endregion
                }
                #endregion
            }
        }
    }
}
