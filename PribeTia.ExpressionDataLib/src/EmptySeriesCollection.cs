/*
 * Implements a series collection with no names, so GetSeriesNames returns an empty array and
 * GetSerieByName throws for every name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace PribeTia.ExpressionDataLib
{
    public class EmptySeriesCollection : IExpressionSeriesCollection
    {
        /// <summary>
        /// Only names in this list let GetSerieByName succeed, and each success builds a new
        /// EmptySerie.
        /// </summary>
        List<string> series = new List<string>(new string[] { });

        string[] IExpressionSeriesCollection.GetSeriesNames()
        {
            return series.ToArray();
        }

        IExpressionSerie IExpressionSeriesCollection.GetSerieByName(string serieName)
        {
            if (!series.Contains(serieName))
                throw new Exception(string.Format(CultureInfo.InvariantCulture, "Serie '{0}' not found", serieName));

            return new EmptySerie(serieName);
        }
    }
}
