/*
 * Fill patterns for map brushes, from solid and clear to hatchings.
 */
namespace Midavik.Framework.Common.Enums
{
  public enum GisBrushStyles
  {
    BsSolid,
    BsClear,
    BsHorizontal,
    BsVertical,
    BsFDiagonal,
    BsBDiagonal,
    BsCross,
    BsDiagCross
  }
}
