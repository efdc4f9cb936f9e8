/*
 * Plugin contract for geocoding: each method takes a KmlRequest and returns a KmlPlacemark, by
 * address or by post code.
 */
using Midavik.Plugins.DML.Common;

namespace Midavik.Plugins.DML.DataMediatorLib
{
    public interface IGeocoding : IDataMediatorService
    {
        KmlPlacemark GeocodeByAddress(KmlRequest geoAddressRequest);

        KmlPlacemark GeocodeByPostCode(KmlRequest geoPostCodeRequest);

        KmlPlacemark GeocodeByPostCodeGoogle(KmlRequest geoPostCodeRequest);
    }
}
