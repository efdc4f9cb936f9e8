/*
 * Holds a projection code as either an EPSG number or WKT text, chosen by whether the given string
 * parses as an integer.
 */
namespace Midavik.Framework.Common.Base
{
  public class MapProjection
  {
    private string wkt;

    private int epsg;

    private bool isEpsg;

    public MapProjection(string code)
    {

      // "4326" gives EPSG 4326 with WKT null; any other text leaves the failed parse's 0 in EPSG.
      if (int.TryParse(code, out epsg))
      {
        isEpsg = true;
        return;
      }

      wkt = code;
      isEpsg = false;
    }

    public string WKT
    {
      get { return wkt; }
    }

    public int EPSG
    {
      get { return epsg; }
    }

    public bool IsEPSG
    {
      get { return isEpsg; }
    }
  }
}
