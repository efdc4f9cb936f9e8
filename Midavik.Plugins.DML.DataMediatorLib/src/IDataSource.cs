/*
 * Plugin contract whose DoSourceDef is run by DataSourceContainer.
 */
namespace Midavik.Plugins.DML.DataMediatorLib
{
    public interface IDataSource : IDataMediatorService
    {
        void DoSourceDef();
    }
}
