using Midavik.Framework.BusinessObjects.Access;

namespace Midavik.Framework.BusinessObjects.Interfaces
{
    /// <summary>
    /// This interface provides support to connect DataSet manager 
    /// after all the DataSetObjects have been deserialized
    /// </summary>
    public interface IBoDataSetConnector
    {
        /// <summary>
        /// Called once all data set objects are deserialized, because they cannot receive the
        /// manager earlier.
        /// </summary>
        void AssignBoDataSetManager(BoDataSetManager boDataSetManager);
    }
}
