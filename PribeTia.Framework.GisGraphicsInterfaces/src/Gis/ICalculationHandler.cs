/*
 * Receives a BoDataSetManager from its caller through one assignment method.
 */
using Midavik.Framework.BusinessObjects.Access;

namespace PribeTia.Framework.GisGraphicsInterfaces.Gis
{
    public interface ICalculationHandler
    {
        void AssignBoDataSetManager(BoDataSetManager boDataSetManager);
    }
}
