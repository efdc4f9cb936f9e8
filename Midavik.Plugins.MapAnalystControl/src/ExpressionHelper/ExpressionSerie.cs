/*
 * Wraps one data series so expressions can read its values per geographic unit as doubles. The
 * constructor indexes the visible columns by name and groups rows by geo unit id, once;
 * GetFieldNames and GetCells then answer only from these two maps. GetCells picks a column and
 * walks the requested units, turning every matching cell into a number.
 */
using PribeTia.Framework.DataManagerLib.Common;
using PribeTia.Framework.LayerDataLib;
using PribeTia.ExpressionDataLib;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Midavik.Plugins.MapAnalystControl.ExpressionHelper
{
    class ExpressionSerie : IExpressionSerie
    {
        /// <summary>
        /// Keyed by column name with the default case-sensitive comparer; if two visible columns
        /// share a name, the later one wins.
        /// </summary>
        private Dictionary<string, PribeTia.Framework.DataManagerLib.DataMediator.IDataColumn> names2col;
        /// <summary>
        /// Rows in series order under their geo unit id; a unit with no rows has no key at all.
        /// </summary>
        private Dictionary<int, List<PribeTia.Framework.DataManagerLib.DataMediator.IDataRow>> geoUnits2rows;
        private List<string> names;
        private PribeTia.Framework.DataManagerLib.DataMediator.IDataSerie geoSerie;

        public ExpressionSerie(PribeTia.Framework.DataManagerLib.DataMediator.IDataSerie geoSerie)
        {
            this.geoSerie = geoSerie;
            names2col = new Dictionary<string, PribeTia.Framework.DataManagerLib.DataMediator.IDataColumn>();
            geoUnits2rows = new Dictionary<int, List<PribeTia.Framework.DataManagerLib.DataMediator.IDataRow>>();
            // Only visible columns become fields, so asking GetCells for a hidden column throws.
            foreach (var col in geoSerie.DataColumns.Where(x => x.Visible))
            {
                names2col[col.ColumnName] = col;
            }
            names = new List<string>(names2col.Keys);
            foreach (var row in geoSerie.DataRows)
            {
                // Rows without a geo unit id are left out and can never be returned by GetCells.
                if (row.Coordinates.GeoUnitId != null)
                {
                    int geoUnitID = row.Coordinates.GeoUnitId.Value;
                    List<PribeTia.Framework.DataManagerLib.DataMediator.IDataRow> rows;
                    if (!geoUnits2rows.ContainsKey(geoUnitID))
                    {
                        geoUnits2rows[geoUnitID] = rows = new List<PribeTia.Framework.DataManagerLib.DataMediator.IDataRow>();
                    }
                    else
                    {
                        rows = geoUnits2rows[geoUnitID];
                    }
                    rows.Add(row);
                }
            }

        }

        #region IExpressionSerie Members

        string[] IExpressionSerie.GetFieldNames()
        {
            return names.ToArray();
        }

        /// <summary>
        /// Throws for an unknown field, while unknown geo units just add nothing. A unit with three
        /// rows adds three values, so the result's length can differ from the number of units
        /// passed.
        /// </summary>
        double[] IExpressionSerie.GetCells(IEnumerable<int> geoUnits, string fieldName)
        {
            if (!names2col.ContainsKey(fieldName))
            {
                throw new Exception(string.Format(CultureInfo.InvariantCulture, "Field '{0}' not found in serie '{1}'", fieldName, geoSerie.Name));
            }
            List<double> retval = new List<double>();
            var col = names2col[fieldName];
            foreach (var geoUnit in geoUnits)
            {
                if (geoUnits2rows.ContainsKey(geoUnit))
                {
                    foreach (var row in geoUnits2rows[geoUnit])
                    {
                        try
                        {
                            retval.Add(row[col] is string ? double.Parse((string)row[col], NumberStyles.Float, CultureInfo.CurrentCulture) : Convert.ToDouble(row[col]));
                        }
                        catch
                        {
                            // On failure a string cell is retried with invariant culture. A
                            // non-string cell gives null here, that parse throws, and the cell
                            // becomes 0. Every row therefore adds exactly one value.
                            string s = row[col] as string;
                            try
                            {
                                retval.Add(double.Parse(s, CultureInfo.InvariantCulture));
                            }
                            catch
                            {
                                retval.Add(0);
                            }
                        }
                    }
                }
            }
            return retval.ToArray();
        }

        #endregion
    }
}
