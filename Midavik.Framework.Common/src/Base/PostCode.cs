/*
 * Postal code record with its longitude, latitude and territorial unit code, as returned by
 * post-code lookups; values are fixed at construction, and the code string is stored but not
 * exposed.
 */
namespace Midavik.Framework.Common.Base
{
  public class PostCode
  {
    private string code;

    private double longitude;
    private double latitude;
    private string unitCode;

    public PostCode(string code, double longitude, double latitude, string unitCode)
    {
      this.code = code;
      this.longitude = longitude;
      this.latitude = latitude;
      this.unitCode = unitCode;
    }

    public double Longitude
    {
      get { return this.longitude; }
    }

    public double Latitude
    {
      get { return this.latitude; }
    }

    public string UnitCode
    {
      get { return this.unitCode; }
    }
  }
}
