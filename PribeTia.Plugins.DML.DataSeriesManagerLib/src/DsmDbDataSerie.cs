/*
 * Wraps one named series from the project database and exposes its columns and rows as framework
 * interfaces. The DataColumns and DataRows getters fetch the series table from the mediator on
 * first use, store it in one shared field, and wrap its ADO.NET columns and rows. SerieKind asks
 * the mediator for the table type on every read, and DataColumns uses it to choose which columns
 * to expose. RemoveById and AddMapRowInfo write through DataMediator.Instance rather than the
 * stored mediator field, then drop the cached table and rows so the next read reloads them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using PribeTia.Framework.DataManagerLib.Common;
using PribeTia.Framework.DataManagerLib.DataMediator;
using Midavik.Plugins.DML.Common;
using Midavik.Plugins.DML.DataMediatorLib;
using System.Globalization;

namespace PribeTia.Plugins.DML.DataSeriesManagerLib
{
    /// <summary>
    /// Loads the series table lazily; columns and rows share one loaded table.
    /// </summary>
    internal class DsmDbDataSerie : IDataSerie
    {
        private string _name;
        /// <summary>
        /// Used only for reads (table fetch and type lookup); both write methods go through
        /// DataMediator.Instance instead.
        /// </summary>
        private DataMediator dmlDataMadiator;
        /// <summary>
        /// Null means either not fetched yet or the fetch returned null; each getter fetches again
        /// when it finds it null.
        /// </summary>
        private DataTable loadedSeries;
        private List<IDataColumn> columns;
        private List<IDataRow> rows;

        /// <summary>
        /// Construction makes no mediator calls; nothing is fetched until DataColumns or DataRows
        /// is read.
        /// </summary>
        public DsmDbDataSerie(DataMediator dmlDataMadiator, string name)
        {
            this._name = name;
            this.dmlDataMadiator = dmlDataMadiator;
            this.loadedSeries = null;
            this.columns = null;
            this.rows = null;
        }

        #region IDataSerie Members

        string IDataSerie.Name
        {
            get
            {
                return this._name;
            }
            // The setter only changes the local name and makes no mediator call; later fetches,
            // type lookups and writes use the new name.
            set
            {
                this._name = value;
            }
        }

        System.Collections.Generic.ICollection<IDataColumn> IDataSerie.DataColumns
        {
            get
            {
                if (columns == null)
                {
                    // The list is created before the fetch, so a null table still leaves a cached
                    // empty list.
                    columns = new List<IDataColumn>();
                    if (loadedSeries == null)
                    {
                        // If DataRows ran first, its table is reused, so columns and rows wrap the
                        // same DataColumn objects.
                        loadedSeries = dmlDataMadiator.GetProjDataSeries(_name);
                    }

                    if (loadedSeries != null)
                    {
                        // SerieKind returns only these two kinds, so a loaded table always fills
                        // the list through one of the cases.
                        switch (((IDataSerie)this).SerieKind)
                        {
                            case DataSerieKind.DataToUnits:
                                // Key and unit bookkeeping columns are hidden from normal series.
                                foreach (DataColumn dc in loadedSeries.Columns)
                                {
                                    // For example, columns ID, Unit_Code, Sales and Unit_ID yield
                                    // a single exposed column, Sales.
                                    if (dc.ColumnName != "ID" &&
                                        dc.ColumnName != "Post_Code" &&
                                        dc.ColumnName != "Unit_Code" &&
                                        dc.ColumnName != "Unit_ID")
                                    {
                                        columns.Add(new DsmDbDataColumn(dc));
                                    }
                                }
                                break;
                            case DataSerieKind.GeocodeLocation:
                                foreach (DataColumn dc in loadedSeries.Columns)
                                {
                                    // Internal MAP_ and GEO_ columns are hidden from map series;
                                    // tooltip text is kept but not visible.
                                    if (!dc.ColumnName.StartsWith("MAP_") &&
                                        !dc.ColumnName.StartsWith("GEO_") &&
                                        dc.ColumnName != "ID")
                                    {
                                        // The column Id is its ordinal in the full table, so
                                        // hidden columns still count: if ID is at ordinal 0, the
                                        // first exposed column has Id 1.
                                        IDataColumn addnDataColumns = new DsmDbDataColumn(dc);

                                        if (dc.ColumnName == "TOOLTIP_TEXT")
                                        {
                                            addnDataColumns.Visible = false;
                                        }

                                        columns.Add(addnDataColumns);
                                    }
                                }
                                break;
                        }
                    }
                }

                // A failed load yields an empty list that is cached; it is not retried until the
                // row cache is cleared.
                return columns;
            }
        }

        System.Collections.Generic.ICollection<IDataRow> IDataSerie.DataRows
        {
            get
            {
                if (rows == null)
                {
                    // Created before the fetch for the same reason as the column list; RemoveById
                    // and AddMapRowInfo reset it to null.
                    rows = new List<IDataRow>();
                    if (loadedSeries == null)
                    {
                        loadedSeries = dmlDataMadiator.GetProjDataSeries(_name);
                    }

                    if (loadedSeries != null)
                    {
                        foreach (DataRow dr in loadedSeries.Rows)
                        {
                            // Each row parses its coordinates in its constructor, so every cache
                            // fill parses all rows of the table.
                            rows.Add(new DsmDbDataRow(dr, this._name));
                        }
                    }
                }

                return rows;
            }
        }

        /// <summary>
        /// Not cached, so each read costs a mediator call, and each first read of DataColumns makes
        /// one as well.
        /// </summary>
        DataSerieKind IDataSerie.SerieKind
        {
            get
            {
                try
                {
                    // Any failure to determine the type, and any unknown type, is treated as a map
                    // series.
                    DataTableTypes tableType = dmlDataMadiator.GetProjDataSeriesType(_name);
                    switch (tableType)
                    {
                        case DataTableTypes.GEOCODING: return DataSerieKind.GeocodeLocation;
                        case DataTableTypes.UNITS: return DataSerieKind.DataToUnits;
                        default: return DataSerieKind.GeocodeLocation;
                    }
                }
                catch
                {
                    return DataSerieKind.GeocodeLocation;
                }
            }
        }

        void IDataSerie.RemoveById(Int32 rowId)
        {
            // The rowId is the value returned by IDataRow.RowId, which is the row's first column.
            DataMediator.Instance.RemoveSingleRow(this._name, rowId);
            // Cached table and rows are dropped so the next access reloads; the column list stays
            // cached.
            this.loadedSeries = null;
            // Row objects handed out earlier still wrap the old table and do not see the removal.
            this.rows = null;
        }

        /// <summary>
        /// Builds a separate one-row table holding the three map columns and one column per
        /// supplied key, and hands it to the mediator.
        /// </summary>
        void IDataSerie.AddMapRowInfo(ICoordinateInfo newMapCoordinates, Int32? newUnitId, Dictionary<IDataColumn, object> columnsToObject)
        {
            CultureInfo invC = new CultureInfo("en-US", false);
            DataTable newTable = new DataTable();

            // Columns added without a type default to string, which matches the en-US text written
            // into them below.
            newTable.Columns.Add("MAP_MapCoordinatesW");
            newTable.Columns.Add("MAP_MapCoordinatesH");
            newTable.Columns.Add("MAP_MapCoordinatesUnitId");
            foreach (var column in columnsToObject.Keys)
            {
                // Column types come from ColumnType names such as "System.Int32"; an unresolvable
                // name gives a null type.
                newTable.Columns.Add(column.ColumnName, Type.GetType(column.ColumnType));
            }

            DataRow newRow = newTable.NewRow();

            newRow["MAP_MapCoordinatesW"] = newMapCoordinates.Latitude.ToString(invC);
            newRow["MAP_MapCoordinatesH"] = newMapCoordinates.Longitude.ToString(invC);
            newRow["MAP_MapCoordinatesUnitId"] =
                newUnitId != null
                ? newUnitId.Value.ToString(invC)
                : System.Convert.DBNull;

            foreach (var columnItem in columnsToObject)
            {
                // Null values become empty strings for string columns and 0 for numeric columns;
                // other types stay null.
                newRow[columnItem.Key.ColumnName] = columnItem.Value ?? System.Convert.DBNull;
                if (newRow.IsNull(columnItem.Key.ColumnName) == true)
                {
                    // The TypeCode range SByte through Decimal covers every integer type plus
                    // Single, Double and Decimal, so an Int32 column gets 0, while a DateTime
                    // column falls outside the range and stays DBNull.
                    TypeCode typeCode = Type.GetTypeCode(newTable.Columns[columnItem.Key.ColumnName].DataType);
                    // The declared type name is checked here, not the column's DataType; both come
                    // from the same ColumnType value used when the column was added.
                    if (columnItem.Key.ColumnType == "System.String")
                    {
                        newRow[columnItem.Key.ColumnName] = string.Empty;
                    }
                    else if (typeCode >= TypeCode.SByte && typeCode <= TypeCode.Decimal)
                    {
                        newRow[columnItem.Key.ColumnName] = 0;
                    }
                }
            }

            newTable.Rows.Add(newRow);
            // The row is accepted before hand-off, so it carries no pending Added state.
            newTable.AcceptChanges();

            // The mediator receives the whole table and takes the series name separately to find
            // the target.
            DataMediator.Instance.AddMapRowInfo(this._name, newTable);
            // Caches are dropped so the new row appears on the next read.
            this.loadedSeries = null;
            this.rows = null;
        }
        #endregion
    }
}
