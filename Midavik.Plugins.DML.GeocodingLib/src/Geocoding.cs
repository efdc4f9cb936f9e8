namespace Midavik.Plugins.DML.GeocodingLib
{
    using Midavik.Plugins.DML.Common;
    using Midavik.Plugins.DML.DataMediatorLib;

    /// <summary>
    /// Routes each geocoding call to one shared GeocodingManager, which is created with this object
    /// so the calls work even before Register runs.
    /// </summary>
    public class Geocoding : IGeocoding, IDataMediatorService
    {
        /// <summary>
        /// prepare for DataMediator
        /// </summary>
        private DataMediator _dataMediator;

        /// <summary>
        /// instance of Geocoding manager
        /// </summary>
        private GeocodingManager _geoManager;

        /// <summary>
        /// Initializes a new instance of the Geocoding class
        /// </summary>
        public Geocoding()
        {
            _geoManager = new GeocodingManager();
        }

        /// <summary>
        /// DataMediator register. It use for set Geocoding service. It initialize automatically 
        /// via DataMediator construction
        /// </summary>
        /// <param name="dataMediator">DataMedaitor</param>
        /// <returns>always true</returns>
        bool IDataMediatorService.Register(DataMediator dataMediator)
        {
            // The mediator reference is only stored here; no geocoding call reads it.
            _dataMediator = dataMediator;

            return true;
        }

        KmlPlacemark IGeocoding.GeocodeByAddress(KmlRequest geoAddressRequest)
        {
            return _geoManager.GeocodeByAddress(geoAddressRequest);
        }

        KmlPlacemark IGeocoding.GeocodeByPostCode(KmlRequest geoPostCodeRequest)
        {
            return _geoManager.GeocodeByPostCode(geoPostCodeRequest);
        }

        /// <summary>
        /// Forces the online lookup for a postcode, unlike GeocodeByPostCode, which looks it up
        /// locally.
        /// </summary>
        KmlPlacemark IGeocoding.GeocodeByPostCodeGoogle(KmlRequest geoPostCodeRequest)
        {
            return _geoManager.GeocodeByPostCodeGoogle(geoPostCodeRequest);
        }
    }
}
