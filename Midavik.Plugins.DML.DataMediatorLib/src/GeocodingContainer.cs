/*
 * Wraps the geocoding plugin. RegisterModule loads the one type implementing IGeocoding from the
 * given file, casts it and passes it the mediator. The three geocode methods then forward KML
 * requests to it and return its placemark.
 */
using Midavik.Plugins.DML.Common;
using System;

namespace Midavik.Plugins.DML.DataMediatorLib
{
    internal class GeocodingContainer : ModuleContainer
    {
        #region MemberVars

        private IGeocoding _geocodingOper;

        #endregion MemberVars

        public GeocodingContainer(DataMediatorManager dmManager)
            : base(dmManager)
        {
            this._geocodingOper = null;
        }


        #region Geocoding methods

        /// <summary>
        /// Returns false, leaving the plugin null, when the file or implementing type is missing or
        /// there is more than one.
        /// </summary>
        public Boolean RegisterModule(string modPath)
        {
            // Register geocoding module
            if (!this.Register(modPath, typeof(IGeocoding)))
                return false;

            // Get the pluggin
            this._geocodingOper = (IGeocoding) ModObj;

            // Register geocoding module with mediator
            this._geocodingOper.Register(this.DmManager.DataMediator);

            return true;
        }

        /// <summary>
        /// These methods skip the Registered check, so RegisterModule must have succeeded first;
        /// _geocodingOper is null until then.
        /// </summary>
        public KmlPlacemark GeocodeByAddress(KmlRequest geoAddressRequest)
        {
            return this._geocodingOper.GeocodeByAddress(geoAddressRequest);
        }

        public KmlPlacemark GeocodeByPostCode(KmlRequest geoPostCodeRequest)
        {
            return this._geocodingOper.GeocodeByPostCode(geoPostCodeRequest);
        }

        public KmlPlacemark GeocodeByPostCodeGoogle(KmlRequest geoPostCodeRequest)
        {
            return this._geocodingOper.GeocodeByPostCodeGoogle(geoPostCodeRequest);
        }

        #endregion Geocoding methods
    }
}
