/*
 * Plugin contract for database administration, run through DatabaseAdminContainer.
 */
namespace Midavik.Plugins.DML.DataMediatorLib
{
    public interface IDatabaseAdmin : IDataMediatorService
    {
        void DoDBAdmin();

    }
}
