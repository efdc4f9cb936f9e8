/*
 * Bit flags for application kinds; value 3 marks an assembly for both kinds.
 */
using System;

namespace Midavik.Framework.Common.AppInfo
{
  [Flags()]
  public enum ApplicationType
  {
    UNDEFINED = 0,
    DESIGNER = 1,
    ANALYST = 2
  }
}
