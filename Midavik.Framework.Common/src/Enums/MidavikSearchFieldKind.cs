/*
 * Kind of a layer search field: either a code field or a name field.
 */
namespace Midavik.Framework.Common.Enums
{
  public enum MidavikSearchFieldKind : int
  {
    Code,
    Name
  }
}
