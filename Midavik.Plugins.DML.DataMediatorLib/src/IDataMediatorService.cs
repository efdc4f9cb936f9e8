/*
 * Base plugin contract; containers call Register with the shared mediator after loading the
 * plugin.
 */
namespace Midavik.Plugins.DML.DataMediatorLib
{
    public interface IDataMediatorService
    {
        bool Register(DataMediator dm);
    }
}
