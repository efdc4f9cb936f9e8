/*
 * Series keyed by an X and a Y dimension, drawn in one color.
 */
using System.Drawing;

namespace PribeTia.Framework.GisGraphicsInterfaces.Base
{
    public interface ISerie
    {
        Color PartColor { get; set; }
        IDim DimX { get; }
        IDim DimY { get; }
    }
}
