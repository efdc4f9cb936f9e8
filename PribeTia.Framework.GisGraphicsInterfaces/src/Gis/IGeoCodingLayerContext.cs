/*
 * Context holding one untyped Tag object, which callers must cast back themselves.
 */
namespace PribeTia.Framework.GisGraphicsInterfaces.Gis
{
    public interface IGeoCodingLayerContext
    {
        object Tag { get; set; }
    }
}
