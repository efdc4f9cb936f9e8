/*
 * Chooses whether a label shows a code or a name; Code is 0.
 */
namespace Midavik.Framework.Common.Enums
{
  public enum LabelType : int
  {
    Code,
    Name
  }
}
