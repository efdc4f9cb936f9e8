using Midavik.Framework.BusinessObjects.Access;

namespace Midavik.Framework.BusinessObjects.Interfaces
{
    /// <summary>
    /// Is supposed to be implmeneted by Map, DataSet etc
    /// </summary>
    public interface IBoDataSetManagerOwner
    {
        /// <summary>
        /// Returns the data set manager of the owner, such as a map or data set.
        /// </summary>
        BoDataSetManager GetBoDataSetManager();
    }
}
