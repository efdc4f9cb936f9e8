/*
 * Declares a series: its field names, and one field's cells for given geo units.
 */
using System.Collections.Generic;

namespace PribeTia.ExpressionDataLib
{
    public interface IExpressionSerie
    {
        string[] GetFieldNames();
        double[] GetCells(IEnumerable<int> geoUnits, string fieldName);
    }
}
