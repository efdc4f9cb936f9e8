/*
 * Holds geocoding results as strings and reads them from XML. KmlPlacemark is filled in one of
 * three ways. From a postcode, one latitude and one longitude fill both the point and every side
 * of its box. The parameterless constructor leaves it nearly empty. From an XPath node, each field
 * is read by a relative path through Get, which yields an empty string when nothing matches. Its
 * properties follow the order of GEOCODE_FIELDS. KmlResponse reads a name, status code and request
 * from namespaced children and throws when one is absent.
 */
using System.Globalization;
using System.Xml.XPath;

namespace Midavik.Plugins.DML.Common
{
    public class KmlPlacemark
    {
        /// <summary>
        /// Fields stay null unless a constructor sets them: a null postcode sets only accuracy, and
        /// the parameterless constructor sets only id.
        /// </summary>
        string id;
        string accuracy;
        string address;
        string countryNameCode;
        string countryName;
        string addressLine;
        string administrativeAreaName;
        string subAdministrativeAreaName;
        string localityName;
        string thoroughfareName;
        string latLonBoxNorth;
        string latLonBoxSouth;
        string latLonBoxEast;
        string latLonBoxWest;
        string coordinatesW;
        string coordinatesH;

        /// <summary>
        /// Collapses the bounding box to the point itself, so north, south and W all hold the
        /// latitude, and east, west and H all hold the longitude.
        /// </summary>
        public KmlPlacemark(Framework.Common.Base.PostCode postCode)
        {
            if (postCode != null)
            {
                this.id = "1";
                this.accuracy = "0";
                // Invariant culture keeps the decimal point fixed, e.g. latitude 51.5 becomes
                // "51.5" even under a culture that writes "51,5".
                this.latLonBoxSouth = this.latLonBoxNorth = this.coordinatesW = postCode.Latitude.ToString(CultureInfo.InvariantCulture);
                this.latLonBoxEast = this.latLonBoxWest = this.coordinatesH = postCode.Longitude.ToString(CultureInfo.InvariantCulture);
            }
            else this.accuracy = "ERROR";
        }

        public KmlPlacemark()
        {
            this.id = string.Empty;
        }

        /// <summary>
        /// SelectSingleNode gives null when no node matches, so reading Value throws; the catch
        /// turns that, and any other failure, into an empty string.
        /// </summary>
        private static string Get(XPathNavigator placemark, string xpath, System.Xml.IXmlNamespaceResolver manager)
        {
            try
            {
                return placemark.SelectSingleNode(xpath, manager).Value;
            }
            catch
            {
                return string.Empty;
            }
        }

        public KmlPlacemark(XPathNavigator placemark)
        {
            // No prefixes are added, so the unprefixed paths below match only elements in no
            // namespace.
            var manager = new System.Xml.XmlNamespaceManager(placemark.NameTable);

            // GetAttribute returns an empty string when the placemark has no id attribute.
            this.id = placemark.GetAttribute("id", string.Empty);
            this.address = Get(placemark, "formatted_address", manager);
            this.accuracy = "8";
            // Selects the address_component whose first type child reads 'country'; if several
            // match, the first in document order wins.
            this.countryNameCode = Get(placemark, "address_component[./type[1]/text()='country']/short_name", manager);
            this.countryName = Get(placemark, "address_component[./type[1]/text()='country']/long_name", manager);
            this.addressLine = Get(placemark, "address_component[./type[1]/text()='administrative_area_level_3']/long_name", manager);
            this.administrativeAreaName = Get(placemark, "address_component[./type[1]/text()='administrative_area_level_1']/long_name", manager);
            this.subAdministrativeAreaName = Get(placemark, "address_component[./type[1]/text()='administrative_area_level_2']/long_name", manager);
            this.localityName = Get(placemark, "address_component[./type[1]/text()='locality']/long_name", manager);
            // Reads the same formatted_address node as the address field.
            this.thoroughfareName = Get(placemark, "formatted_address", manager);

            // North and east come from the northeast corner, south and west from the southwest
            // corner.
            this.latLonBoxNorth = Get(placemark, "geometry/bounds/northeast/lat", manager);
            this.latLonBoxSouth = Get(placemark, "geometry/bounds/southwest/lat", manager);
            this.latLonBoxEast = Get(placemark, "geometry/bounds/northeast/lng", manager);
            this.latLonBoxWest = Get(placemark, "geometry/bounds/southwest/lng", manager);
            // As in the postcode constructor, W carries latitude and H carries longitude.
            this.coordinatesW = Get(placemark, "geometry/location/lat", manager);
            this.coordinatesH = Get(placemark, "geometry/location/lng", manager);
        }

        public string Id { get { return this.id; } }
        public string Accuracy { get { return this.accuracy; } }
        public string Address { get { return this.address; } }
        public string CountryNameCode { get { return this.countryNameCode; } }
        public string CountryName { get { return this.countryName; } }
        public string AddressLine { get { return this.addressLine; } }
        public string AdministrativeAreaName { get { return this.administrativeAreaName; } }
        public string SubAdministrativeAreaName { get { return this.subAdministrativeAreaName; } }
        public string LocalityName { get { return this.localityName; } }
        public string ThoroughfareName { get { return this.thoroughfareName; } }
        public string LatLonBoxNorth { get { return this.latLonBoxNorth; } }
        public string LatLonBoxSouth { get { return this.latLonBoxSouth; } }
        public string LatLonBoxEast { get { return this.latLonBoxEast; } }
        public string LatLonBoxWest { get { return this.latLonBoxWest; } }
        public string CoordinatesW { get { return this.coordinatesW; } }
        public string CoordinatesH { get { return this.coordinatesH; } }
    }

    //======================================================================
    public class KmlResponse
    {
        string name;
        string code;
        string request;

        public KmlResponse()
        {
            this.name = string.Empty;
            this.code = string.Empty;
            this.request = string.Empty;
        }

        /// <summary>
        /// Unlike KmlPlacemark there is no fallback: a missing node makes Value throw out of this
        /// constructor.
        /// </summary>
        public KmlResponse(XPathNavigator resp)
        {
            var manager = new System.Xml.XmlNamespaceManager(resp.NameTable);
            // Paths below use the kml prefix, which matches any element in this namespace URI
            // whatever prefix the document itself uses.
            manager.AddNamespace("kml", "http://earth.google.com/kml/2.0");

            this.name = resp.SelectSingleNode("kml:name", manager).Value;
            this.code = resp.SelectSingleNode("kml:Status/kml:code", manager).Value;
            this.request = resp.SelectSingleNode("kml:Status/kml:request", manager).Value;
        }

        public string Name { get { return this.name; } }
        public string Code { get { return this.code; } }
        public string Request { get { return this.request; } }
    }
}
