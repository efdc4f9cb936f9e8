/*
 * Wraps a DataRow of a named series table and builds the row's coordinate information once, in the
 * constructor, from its geocoding and map columns. Tables with a map-coordinates column are read
 * field by field, while in other tables the framework data manager completes the geocoded values.
 * The indexers read and write cells directly on the row. UpdateMapRowInfo changes the map part of
 * the cached coordinates, writes it back into the row and hands the row to the shared mediator to
 * update its table.
 */
using System;
using System.Data;
using System.Globalization;
using PribeTia.Framework.DataManagerLib.Common;
using PribeTia.Framework.DataManagerLib.DataMediator;
using Midavik.Plugins.DML.DataMediatorLib;

namespace PribeTia.Plugins.DML.DataSeriesManagerLib
{
    internal class DsmDbDataRow : IDataRow
    {
        private DataRow dr;
        private ICompleteCoordinatesInfo _completeCoordinatesInfo;
        private string tableName;

        public DsmDbDataRow(DataRow dr, string tableName)
        {
            this.tableName = tableName;
            this.dr = dr;

            // Numbers are parsed and written in the en-US format without user overrides, so "47.5"
            // reads as 47.5 whatever the machine's culture is.
            CultureInfo invC = new CultureInfo("en-US", false);

            // A MAP_MapCoordinatesW column marks a table whose rows hold both geocoded and map
            // coordinates; this branch parses without a catch, so malformed text throws out of the
            // constructor.
            if (dr.Table.Columns.Contains("MAP_MapCoordinatesW"))
            {
                _completeCoordinatesInfo = new CompleteCoordinatesInfo();
                if (dr.IsNull("GEO_CoordinatesW") || 
                    string.IsNullOrEmpty(dr["GEO_CoordinatesW"].ToString()))
                {
                    // When both W columns are empty, the object just created is replaced by
                    // whatever the data manager completes from an empty coordinate.
                    if (dr.IsNull("MAP_MapCoordinatesW") ||
                        string.IsNullOrEmpty(dr["MAP_MapCoordinatesW"].ToString()))
                    {
                        // Both empty...
                        _completeCoordinatesInfo = DataManager.Instance.GetCompleteCoordinatesInfo(new CoordinateInfo());
                    }
                    else
                    {
                        // Only the map pair is present here, so the data coordinates stay empty; W
                        // becomes the latitude and H the longitude.
                        _completeCoordinatesInfo.DataCoordinates = new CoordinateInfo();

                        double lat = Double.Parse(dr["MAP_MapCoordinatesW"].ToString(), invC.NumberFormat);
                        double log = Double.Parse(dr["MAP_MapCoordinatesH"].ToString(), invC.NumberFormat);
                        _completeCoordinatesInfo.MapCoordiantes = new CoordinateInfo(lat, log);
                    }
                }
                else
                {
                    // Only the W column is tested for emptiness, so the matching H column must
                    // then hold a number.
                    double latitude = Double.Parse(dr["GEO_CoordinatesW"].ToString(), invC.NumberFormat);
                    double longitude = Double.Parse(dr["GEO_CoordinatesH"].ToString(), invC.NumberFormat);
                    _completeCoordinatesInfo.DataCoordinates = new CoordinateInfo(latitude, longitude);

                    // Map coordinates are parsed only when W holds a value; otherwise they stay empty.
                    if (dr.IsNull("MAP_MapCoordinatesW") ||
                        string.IsNullOrEmpty(dr["MAP_MapCoordinatesW"].ToString()))
                    {
                        _completeCoordinatesInfo.MapCoordiantes = new CoordinateInfo();
                    }
                    else
                    {
                        double lat = Double.Parse(dr["MAP_MapCoordinatesW"].ToString(), invC.NumberFormat);
                        double log = Double.Parse(dr["MAP_MapCoordinatesH"].ToString(), invC.NumberFormat);
                        _completeCoordinatesInfo.MapCoordiantes = new CoordinateInfo(lat, log);
                    }
                }

                // Only a non-empty string is parsed as the unit id; a null cell, an empty string
                // or a value of a non-string type leaves GeoUnitId null.
                if (this.dr.IsNull("MAP_MapCoordinatesUnitId") || string.IsNullOrEmpty(dr["MAP_MapCoordinatesUnitId"] as string))
                {
                    _completeCoordinatesInfo.GeoUnitId = null;
                }
                else
                {
                    _completeCoordinatesInfo.GeoUnitId = Int32.Parse(dr["MAP_MapCoordinatesUnitId"].ToString(), invC.NumberFormat);
                }
            }
            else
            {
                CoordinateInfo coordinateInfo;

                // Any failure while reading the geocoded pair, such as a missing H column or text
                // that cannot be parsed, falls back to an empty coordinate instead of throwing.
                try
                {
                    // Check whether lat/long values can be found in the current column collection...
                    if (dr.Table.Columns.Contains("GEO_CoordinatesW") &&
                        !dr.IsNull("GEO_CoordinatesW") &&
                        !string.IsNullOrEmpty(dr["GEO_CoordinatesW"].ToString()))
                    {
                        double tempLat = Double.Parse(dr["GEO_CoordinatesW"].ToString(), invC.NumberFormat);
                        double tempLog = Double.Parse(dr["GEO_CoordinatesH"].ToString(), invC.NumberFormat);
                        coordinateInfo = new CoordinateInfo(tempLat, tempLog);
                    }
                    else
                    {
                        coordinateInfo = new CoordinateInfo();
                    }
                }
                catch
                {
                    coordinateInfo = new CoordinateInfo();
                }
                // The data manager completes the coordinate information from the geocoded pair, or
                // from the empty one.
                _completeCoordinatesInfo = DataManager.Instance.GetCompleteCoordinatesInfo(coordinateInfo);

                // Check if Unit code value can be found in the current column collection...
                try
                {
                    // A Unit_ID column overrides the unit id the data manager returned; a value
                    // that cannot be converted, such as an empty cell, is ignored and leaves that
                    // id in place.
                    if (dr.Table.Columns.Contains("Unit_ID"))
                    {
                        _completeCoordinatesInfo.GeoUnitId = Convert.ToInt32(dr["Unit_ID"].ToString());
                    }
                }
                catch
                { }
            }
        }
        #region IDataRow Members

        bool IDataRow.ContainsColumn(string columnName)
        {
            return dr.Table.Columns.Contains(columnName);
        }

        /// <summary>
        /// The column's Id is used as the ordinal; for DsmDbDataColumn that is the DataColumn
        /// ordinal.
        /// </summary>
        object IDataRow.this[IDataColumn column]
        {
            get
            {
                return dr[column.Id];
            }
            set
            {
                dr[column.Id] = value;
            }
        }

        object IDataRow.this[Int32 columnId]
        {
            get
            {
                return dr[columnId];
            }
            set
            {
                dr[columnId] = value;
            }
        }

        object IDataRow.this[string columnName]
        {
            get
            {
                return dr[columnName];
            }
            set
            {
                dr[columnName] = value;
            }
        }

        ICompleteCoordinatesInfo IDataRow.Coordinates
        {
            get
            {
                return _completeCoordinatesInfo;
            }
            set
            {
                _completeCoordinatesInfo = value;
            }
        }

        Int32 IDataRow.RowId
        {
            // The row id is the first cell converted to int, so that cell must hold a value that
            // converts to an integer.
            get { return Convert.ToInt32(dr[0]); }
        }

        void IDataRow.UpdateMapRowInfo(ICoordinateInfo newMapCoordinates, Int32? newUnitId)
        {
            // The cached info is always updated first; the row and the mediator are touched only
            // when the table has map columns.
            _completeCoordinatesInfo.MapCoordiantes = newMapCoordinates;
            _completeCoordinatesInfo.GeoUnitId = newUnitId;

            CultureInfo invC = new CultureInfo("en-US", false);

            if (dr.Table.Columns.Contains("MAP_MapCoordinatesW"))
            {
                dr["MAP_MapCoordinatesW"] = _completeCoordinatesInfo.MapCoordiantes.Latitude.ToString(invC);
                dr["MAP_MapCoordinatesH"] = _completeCoordinatesInfo.MapCoordiantes.Longitude.ToString(invC);
                // A null unit id is stored as DBNull, which the constructor's check reads back as
                // null.
                dr["MAP_MapCoordinatesUnitId"] =
                    _completeCoordinatesInfo.GeoUnitId != null
                    ? _completeCoordinatesInfo.GeoUnitId.Value.ToString(invC)
                    : System.Convert.DBNull;

                // Connect to DML object to update row in Table...
                DataMediator.Instance.UpdateSingleCoordinatesInfoRow(tableName, this.dr);
            }
        }
        #endregion
    }
}
