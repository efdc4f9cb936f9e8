/*
 * Builds the set of series that expressions can name, from the data manager's current series, and
 * registers it. ReloadSeries creates the collection, and the constructor wraps each series in an
 * ExpressionSerie. As a side effect it also resets and re-picks the unit data serie on
 * AllLayersManager. Name lookups ignore case and throw for a missing name.
 */
using PribeTia.Framework.DataManagerLib.Common;
using PribeTia.Framework.LayerDataLib;
using PribeTia.ExpressionDataLib;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Midavik.Plugins.MapAnalystControl.ExpressionHelper
{
    class ExpressionSeriesCollection : IExpressionSeriesCollection
    {
        private Dictionary<string, IExpressionSerie> names2series;
        private List<string> names;

        private ExpressionSeriesCollection(PribeTia.Framework.DataManagerLib.DataMediator.IDataSerieCollection dataSerieCollection)
        {
            // Cleared first so it stays null when no DataToUnits series exists; if several exist,
            // the last one wins.
            AllLayersManager.Instance.UnitDataSerie = null;
            // Names are looked up ignoring case, as the expression editor checks them.
            names2series = new Dictionary<string, IExpressionSerie>(StringComparer.InvariantCultureIgnoreCase);
            names = new List<string>();
            foreach (var dataSerie in dataSerieCollection)
            {
                string name = dataSerie.Name;
                // The list keeps every name in order, duplicates included, while the dictionary
                // holds only the last series for a name.
                names.Add(name);
                if (dataSerie.SerieKind == DataSerieKind.DataToUnits)
                {
                    AllLayersManager.Instance.UnitDataSerie = dataSerie;
                }
                names2series[name] = new ExpressionSerie(dataSerie);
            }
        }

        /// <summary>
        /// Each call builds a fresh collection from the current series and hands it to
        /// SeriesManager.
        /// </summary>
        public static void ReloadSeries()
        {
            var dm = PribeTia.Framework.DataManagerLib.Common.DataManager.Instance;
            var condition = new ExpressionSeriesCollection(dm.DataSeriesManager.Series);
            SeriesManager.Instance.RegisterSeriesCollection(condition);
        }

        #region IExpressionSeriesCollection Members

        string[] IExpressionSeriesCollection.GetSeriesNames()
        {
            return names.ToArray();
        }

        IExpressionSerie IExpressionSeriesCollection.GetSerieByName(string serieName)
        {
            // The match ignores case, so "Pop" finds a series named "POP"; an unknown name throws.
            if (!names2series.ContainsKey(serieName))
            {
                throw new Exception(string.Format(CultureInfo.InvariantCulture, "Serie '{0}' not found", serieName));
            }
            else
            {
                return names2series[serieName];
            }
        }

        #endregion
    }
}
