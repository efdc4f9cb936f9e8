/*
 * Gives the data series list a concrete type that implements the series-collection interface.
 */
using System.Collections.Generic;
using PribeTia.Framework.DataManagerLib.DataMediator;

namespace PribeTia.Plugins.DML.DataSeriesManagerLib
{
    internal class DataSeriesCollection : List<IDataSerie>, IDataSerieCollection
    { }
}
