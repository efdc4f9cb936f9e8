using System.Collections.Generic;

namespace PribeTia.Framework.DataManagerLib.DataMediator
{
    /// <summary>
    /// The data series of the project, in the order they were added.
    /// </summary>
    public interface IDataSerieCollection : IEnumerable<IDataSerie>
    {
    }
}
