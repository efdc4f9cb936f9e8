/*
 * Marker exposing only a read-only integer id fixed by its implementation.
 */
namespace PribeTia.Framework.GisGraphicsInterfaces.Gis
{
    public interface IGisMarker
    {
        int Id { get; }
    }
}
