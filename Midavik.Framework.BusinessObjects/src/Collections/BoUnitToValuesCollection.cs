/*
 * Builds, for one level of a BoDataSet, a table from map unit Guid to a row of decimal values. It
 * then derives the maximum, the minimum and the list of all values for each column. The
 * constructor does all the work, so the result is a fixed snapshot. The interface methods only
 * read the dictionary and the three per-column lists, and return 0 or an empty list when a unit or
 * column is absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Midavik.Framework.BusinessObjects.Access;
using Midavik.Framework.BusinessObjects.Geo;
using System.Globalization;
using Midavik.Framework.Common.HelpLib;

namespace Midavik.Framework.BusinessObjects.Collections
{
    internal class BoUnitToValuesCollection : IUnitToValuesCollection 
    {
        private BoUnitToValuesCollection()
	    {
            _unit2values = new Dictionary<Guid,List<decimal>>();
            _min = new List<decimal>();
            _max = new List<decimal>();
            columns2values = new List<List<decimal>>();
	    }

        internal BoUnitToValuesCollection(BoDataSet boDataSet, int level) : this()
        {
            decimal tmpValue;
            // Level -1 takes every unit of every group and converts its raw values one by one. Any
            // other level takes only tree nodes with an assigned map unit, together with their
            // summed values.
            if (level == -1) //It corresponds to NamesOfLevels ="---" - All Layers
            {
                //Enumerate all the units
                foreach (GeoUnitGroup geoUnitGroup in boDataSet.AllGeoUnitGroups)
                {
                    foreach (GeoUnit geoUnit in geoUnitGroup)
                    {
                        // A unit seen again under the same UniqueId gets a fresh empty row, which
                        // replaces the earlier one.
                        _unit2values[GuidHelper.IntToGuid(geoUnit.UniqueId)] = new List<decimal>();

                        if(geoUnit.ImportExportValues != null)
                        { 

                            foreach(object o in geoUnit.ImportExportValues)
                            {
                                tmpValue = 0;
                                try
                                { 
                                    tmpValue = Convert.ToDecimal(o, CultureInfo.InvariantCulture);
                                }
                                catch { }
                                _unit2values[GuidHelper.IntToGuid(geoUnit.UniqueId)].Add(tmpValue);
                            }
                        }
                    }
                }
            }
            else
            {
                //Enumerate all the nodes at the level = level
                foreach (GeoTreeNode geoTreeNode in boDataSet.NodesForLevel(level))
                {
                    Guid? tmpUnitId = geoTreeNode.Value.AssignedMapUnit;

                    if(tmpUnitId != null)
                    {
                        // When two nodes share a map unit, the one enumerated later replaces the
                        // earlier row.
                        _unit2values[geoTreeNode.Value.AssignedMapUnit.Value] = geoTreeNode.Value.SumImportExportValues;
                    }
                }
            }


            // Rows may differ in length, and each column collects values only from rows long
            // enough to reach it. Example: rows [1, 5] and [3] give max [3, 5], min [1, 5] and
            // columns [[1, 3], [5]].
            foreach (var item in _unit2values.Values)
            {
                for (int i = 0; i < item.Count; ++i )
                {
                    if (columns2values.Count <= i)
                        columns2values.Add(new List<decimal>());
                    if (_min.Count <= i)
                        _min.Add(decimal.MaxValue);
                    if (_max.Count <= i)
                        _max.Add(0);

                    _max[i] = Math.Max(_max[i], item[i]);
                    _min[i] = Math.Min(_min[i], item[i]);
                    columns2values[i].Add(item[i]);
                }
            }

        }

        /// <summary>
        /// Contains all data passed from BS in form: key = ID of map unit, 
        /// value = corresponding data values of the BS
        /// </summary>
        private Dictionary<Guid, List<decimal>> _unit2values;
        private List<decimal> _max;
        private List<decimal> _min;
        private List<List<decimal>> columns2values;
        

        #region IUnitToValuesCollection Members

        bool IUnitToValuesCollection.ContainsUnitId(Guid unitId)
        {
            return _unit2values.ContainsKey(unitId);
        }

        /// <summary>
        /// Returns 0 both for an unknown unit and for a column past the end of that unit's row.
        /// </summary>
        decimal IUnitToValuesCollection.GetValue(Guid unitId, int column)
        {
            if (_unit2values.ContainsKey(unitId))
            {
                List<decimal> row = _unit2values[unitId];
                if(column < row.Count)
                    return row[column];
            }

            return 0;
        }

        decimal IUnitToValuesCollection.GetMax(int column)
        {
            if (column < _max.Count)
                return _max[column];
            return 0;
        }
        decimal IUnitToValuesCollection.GetMin(int column)
        {
            if(column < _min.Count)
                return _min[column];
            return 0;
        }
        /// <summary>
        /// Returns the stored list itself for a known column, and a new empty list otherwise.
        /// </summary>
        List<decimal> IUnitToValuesCollection.GetValues(int column)
        {
            if (column < columns2values.Count)
                return columns2values[column];
            return new List<decimal>();
        }
        #endregion

    }
}
