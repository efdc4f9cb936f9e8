/*
 * Geocodes a request either from a local post code lookup or through Google's geocoding XML web
 * service. Address requests and Google post code requests share one path: GoogleGeocode joins the
 * request's non-empty parts into one address string, downloads the XML answer, and
 * ParseToPlacemark builds a placemark from the first result element. An unreadable answer or one
 * with no result yields null.
 */
namespace Midavik.Plugins.DML.GeocodingLib
{
    using Midavik.Framework.Common.Base;
    using Midavik.Plugins.DML.Common;
    using System;
    using System.Globalization;
    using System.IO;
    using System.Net;
    using System.Text;
    using System.Xml;
    using System.Xml.XPath;

    internal class GeocodingManager
    {
        public KmlPlacemark GeocodeByAddress(KmlRequest geoAddressRequest)
        {
            return GoogleGeocode(geoAddressRequest);
        }

        public KmlPlacemark GeocodeByPostCode(KmlRequest geoPostCodeRequest)
        {
            // The post code is looked up through the PostCodeManager singleton, with no web
            // request.
            return new KmlPlacemark(PostCodeManager.Instance.FindPostCode(geoPostCodeRequest.PostCode));
        }

        public KmlPlacemark GeocodeByPostCodeGoogle(KmlRequest geoPostCodeRequest)
        {
            return GoogleGeocode(geoPostCodeRequest);
        }

        private KmlPlacemark GoogleGeocode(KmlRequest geoRequest)
        {
            // Parts are joined from broadest to narrowest, each followed by a comma, so every part
            // must be non-null because its Length is read.
            string googleAddress = string.Empty;

            if (geoRequest.Country.Length > 0)
            {
                googleAddress += geoRequest.Country + ",";
            }

            if (geoRequest.AdminRegion.Length > 0)
            {
                googleAddress += geoRequest.AdminRegion + ",";
            }

            if (geoRequest.City.Length > 0)
            {
                googleAddress += geoRequest.City + ",";
            }

            if (geoRequest.Street.Length > 0)
            {
                googleAddress += geoRequest.Street + ",";
            }

            if (geoRequest.PostCode.Length > 0)
            {
                googleAddress += geoRequest.PostCode + ",";
            }

            // For Country "UK" and City "Leeds" with the other parts empty, the string is
            // "UK,Leeds," and trimming removes the final comma, giving "UK,Leeds".
            googleAddress = googleAddress.Trim(',');

            // WebClient adds the QueryString values to the requested URL, and errors from the
            // download are not caught, so they reach the caller.
            using (WebClient client = new WebClient())
            {
                client.QueryString["sensor"] = "false";
                client.QueryString["address"] = googleAddress;
                client.BaseAddress = "http://maps.googleapis.com/maps/api/geocode/xml";
                var getBytes = client.DownloadData("http://maps.googleapis.com/maps/api/geocode/xml");
                string xmlRes = Encoding.UTF8.GetString(getBytes);

                var placemark = this.ParseToPlacemark(xmlRes, googleAddress);

                return placemark;
            }
        }

        private KmlPlacemark ParseToPlacemark(string xmlStr, string address)
        {
            try
            {
                using (var stringReader = new StringReader(xmlStr))
                {
                    var settings = new XmlReaderSettings();

                    var reader = XmlReader.Create(stringReader, settings);

                    var xpathDocument = new XPathDocument(reader);

                    var xpath = xpathDocument.CreateNavigator();

                    var manager = new XmlNamespaceManager(xpath.NameTable);

                    NumberFormatInfo numberFormatInfo = new NumberFormatInfo();

                    numberFormatInfo.NumberDecimalSeparator = ".";
                    int count = 0;

                    // The loop returns on its first pass, so only the first result is used and
                    // count stays 0 only when there is no result.
                    foreach (XPathNavigator nav in xpath.Select("//result", manager))
                    {
                        count++;
                        var p = new KmlPlacemark(nav);
                        return p;
                    }

                    if (count == 0)
                    {
                        return null;
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }

            return null;
        }
    }
}
