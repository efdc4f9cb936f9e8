/*
 * Builds a table of decimal values with one row per shape of a source layer and one column per
 * entry in a list of definitions, then derives per-column minimum, maximum and value lists. The
 * constructor does all the work. It maps the layer key to a level index and gets base units for
 * each shape. Each definition is compiled either as raw expression text (flag true) or as a sum
 * over the named column of the unit data series (flag false), then evaluated once per shape. Any
 * failed compile or evaluation records 0, which keeps every shape's list index in step with the
 * column index. The interface accessors return 0 or an empty list for unknown units or
 * out-of-range columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PribeTia.ExpressionDataLib;
using PribeTia.ExpressionHandlerLib;
using PribeTia.Framework.DataManagerLib.DataMediator;
using PribeTia.Framework.GisGraphicsInterfaces.Gis;
using PribeTia.Framework.GisGraphicsLib.Gis;
using PribeTia.Framework.LayerDataLib;
using Midavik.Framework.BusinessObjects.Access;
using Midavik.Framework.BusinessObjects.Collections;

namespace PribeTia.GisPresentationFramework.CalculationHelper
{
    class UnitToValuesCollection : IUnitToValuesCollection
    {
        //fields
        private Dictionary<Guid, List<decimal>> unit2values;
        /// <summary>
        /// Minimum per column index; left empty when the layer has no shapes, so GetMin then
        /// returns 0.
        /// </summary>
        private List<decimal> min;
        /// <summary>
        /// Maximum per column index.
        /// </summary>
        private List<decimal> max;
        /// <summary>
        /// Per column index, the values of all shapes in the dictionary's enumeration order.
        /// </summary>
        private List<List<decimal>> columns2values;

        /// <summary>
        /// Filled with every column index from 0 to n-1, where n is the number of definitions.
        /// </summary>
        private List<int> visbleColumns;

        //ctor
        public UnitToValuesCollection(BoDataSetManager boDataSetManager, string sourceLayerKey, List<KeyValuePair<string, bool>> definition2expressionCollection)
        {
            unit2values = new Dictionary<Guid, List<decimal>>();
            min = new List<decimal>();
            max = new List<decimal>();
            columns2values = new List<List<decimal>>();
            visbleColumns = new List<int>();

            // With no manager, all collections stay empty, so every accessor falls back to 0 or an
            // empty list.
            if (boDataSetManager == null)
            {
                return;
            }

            var layer2Level2OldLevelUnits = boDataSetManager.BoData.GetLayersToLevelUnitsCollection();

            // The source layer's level index selects which level's units are mapped to base units;
            // the resulting mapping supplies, per shape id, the context for each evaluation.
            var indexOfKey = LevelLayerInfo.IndexOfKey(boDataSetManager.BoData.NamesOfLevels, sourceLayerKey);
            var layer2Level2OldLevelUnits2 = layer2Level2OldLevelUnits.LevelUnitsToBaseUnitsForLevel(indexOfKey);

            for (int columnNumber = 0; columnNumber < definition2expressionCollection.Count; columnNumber++)
            {
                visbleColumns.Add(columnNumber);
            }

            var sourceLayer = GisViewFactory.Instance.Viewer.GetLayer(sourceLayerKey);
            // The keys set here are the only units that ever get values; a repeated ShapeId resets
            // that shape's list to empty.
            foreach (IGisShape sourceShape in sourceLayer.GetShapes())
            {
                unit2values[sourceShape.ShapeId] = new List<decimal>();
            }

            // Key is either a data column name (Value false) or expression text (Value true).
            foreach (KeyValuePair<string, bool> definition2expression in definition2expressionCollection)
            {
                try
                {
                    ExpressionExecutor eval;
                    bool isDataColumnUsed = true;
                    if (!definition2expression.Value)
                    {
                        var unitDataSerie = AllLayersManager.Instance.UnitDataSerie;
                        if (unitDataSerie != null)
                        {
                            var sourceDataColumn = unitDataSerie.DataColumns.Where(x => x.ColumnName.Equals(definition2expression.Key, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
                            if (sourceDataColumn != null)
                            {
                                // A column that exists but is not evaluable gives 0 for every
                                // shape. A name not found in the series keeps the flag true and
                                // the sum is still compiled.
                                isDataColumnUsed = sourceDataColumn.IsEvaluableColumn();
                            }
                            // Example: for a series named S and key Pop, the compiled text is
                            // sum([S].[Pop]).
                            var sourceColumnName = String.Format("sum([{0}].[{1}])", unitDataSerie.Name, definition2expression.Key);
                            eval = ExpressionExecutor.CompileExpression(sourceColumnName, false);
                        }
                        else
                        {
                            eval = ExpressionExecutor.CompileExpression("0", false);
                        }
                    }
                    else
                    {
                        eval = ExpressionExecutor.CompileExpression(definition2expression.Key, false);
                    }
                    if (isDataColumnUsed)
                    {
                        foreach (Guid sourceShapeId in unit2values.Keys)
                        {
                            try
                            {
                                // A throw from evaluation or from the decimal conversion records 0
                                // only for this shape.
                                unit2values[sourceShapeId].Add(Convert.ToDecimal(eval.Eval(new OperationContext(layer2Level2OldLevelUnits2.GetBaseUnitsForId(sourceShapeId)))));
                            }
                            catch (Exception)
                            {
                                unit2values[sourceShapeId].Add(new decimal(0));
                            }
                        }
                    }
                    else
                    {
                        foreach (Guid sourceShapeId in unit2values.Keys)
                        {
                            unit2values[sourceShapeId].Add(new decimal(0));
                        }
                    }
                }
                catch (Exception)
                {
                    // Reached when compiling or series lookup throws before any shape got a value,
                    // so every shape gets one 0 for this definition.
                    foreach (Guid sourceShapeId in unit2values.Keys)
                    {
                        unit2values[sourceShapeId].Add(new decimal(0));
                    }
                }
            }

            // Transposes per-shape rows into per-column lists while folding min and max. Example:
            // shapes A [2,5] and B [7,1] give min [2,1], max [7,5] and columns [[2,7],[5,1]].
            foreach (var values in unit2values.Values)
            {
                for (int column = 0; column < values.Count; column = column + 1)
                {
                    if (columns2values.Count <= column)
                    {
                        columns2values.Add(new List<decimal>());
                    }
                    if (min.Count <= column)
                    {
                        // Seeded with MaxValue (and max with MinValue) so the first value always
                        // replaces it; with no shapes no column entry is ever added.
                        min.Add(decimal.MaxValue);
                    }
                    if (max.Count <= column)
                    {
                        max.Add(decimal.MinValue);
                    }

                    max[column] = Math.Max(max[column], values[column]);
                    min[column] = Math.Min(min[column], values[column]);
                    columns2values[column].Add(values[column]);
                }
            }
        }

        //IUnitToValuesCollection
        bool IUnitToValuesCollection.ContainsUnitId(Guid unitId)
        {
            return (unit2values.ContainsKey(unitId));
        }
        /// <summary>
        /// Returns 0 both for an unknown unit and for a column past the end of its list, so a
        /// stored 0 cannot be told apart from a missing value.
        /// </summary>
        decimal IUnitToValuesCollection.GetValue(Guid unitId, int column)
        {
            if (unit2values.ContainsKey(unitId))
            {
                var values = unit2values[unitId];
                if (column < values.Count)
                {
                    return (values[column]);
                }
            }
            return new decimal(0);
        }
        decimal IUnitToValuesCollection.GetMax(int column)
        {
            if (column < max.Count)
            {
                return (max[column]);
            }
            return new decimal(0);
        }
        decimal IUnitToValuesCollection.GetMin(int column)
        {
            if (column < min.Count)
            {
                return (min[column]);
            }
            return new decimal(0);
        }
        /// <summary>
        /// Returns the stored list itself, not a copy, so a caller's changes alter the collection;
        /// an out-of-range column gets a fresh empty list.
        /// </summary>
        List<decimal> IUnitToValuesCollection.GetValues(int column)
        {
            if (column < columns2values.Count)
            {
                return (columns2values[column]);
            }
            return new List<decimal>();
        }
    }
}
