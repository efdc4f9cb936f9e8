/*
 * Supplies a placeholder series with two fixed field names; GetCells checks the requested field
 * against them and returns the same two values whatever geo units are passed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace PribeTia.ExpressionDataLib
{
    class EmptySerie : IExpressionSerie
    {
        private string serieName;
        List<string> fieldNames = new List<string>(new string[] { "Fadada ", "asda w O" });

        public EmptySerie(string serieName)
        {
            this.serieName = serieName;
        }

        string[] IExpressionSerie.GetFieldNames()
        {
            return fieldNames.ToArray();
        }

        double[] IExpressionSerie.GetCells(IEnumerable<int> geoUnits, string fieldName)
        {
            // The match is exact and case-sensitive, so a name without its trailing space is
            // rejected.
            if (!fieldNames.Contains(fieldName))
                throw new Exception(string.Format(CultureInfo.InvariantCulture, "Field '{0}' not found in serie '{1}'", fieldName, serieName));

            return new double[] { 1.0, 2.0 };
        }
    }
}
