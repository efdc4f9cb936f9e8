/*
 * Holds the parts of a postal address and a key as six mutable string properties, each backed by
 * its own private field. Instances start either fully empty or filled in one step from constructor
 * arguments.
 */
namespace Midavik.Plugins.DML.Common
{
    public class KmlRequest
    {
        private string _street;
        private string _city;
        private string _adminRegion;
        private string _country;
        private string _postCode;
        private string _googleKey;

        public string Street
        {
            get { return _street; }
            set { _street = value; }
        }

        public string City
        {
            get { return _city; }
            set { _city = value;}
        }

        public string AdminRegion
        {
            get { return _adminRegion; }
            set { _adminRegion = value;}
        }

        public string Country
        {
            get { return _country; }
            set { _country = value;}
        }

        public string PostCode
        {
            get { return _postCode; }
            set { _postCode = value;}
        }

        public string GoogleKey
        {
            get { return _googleKey; }
            set { _googleKey = value;}
        }

        /// <summary>
        /// Calls Clear so every property starts as an empty string rather than null.
        /// </summary>
        public KmlRequest()
        {
            this.Clear();
        }

        /// <summary>
        /// Stores each argument as given, with no checks, so a null argument stays null.
        /// </summary>
        public KmlRequest(string street, string city, string adminRegion, string country, string postCode, string googleKey)
        {
            this.Street = street;
            this.City = city;
            this.AdminRegion = adminRegion;
            this.Country = country;
            this.PostCode = postCode;
            this.GoogleKey = googleKey;            
        }

        /// <summary>
        /// Only the parameterless constructor calls this, so an instance cannot be reset after it
        /// is built.
        /// </summary>
        private void Clear()
        {
            this.Street = string.Empty;
            this.City = string.Empty;
            this.AdminRegion = string.Empty;
            this.Country = string.Empty;
            this.PostCode = string.Empty;
            this.GoogleKey = string.Empty;
        }
    }
}
