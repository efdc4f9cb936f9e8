/*
 * Turns an int into a Guid whose last group ends in its eight decimal digits, e.g. 42 gives
 * 00000000-0000-0000-0000-000000000042.
 */
using System;
using System.Globalization;

namespace Midavik.Framework.Common.HelpLib
{
  public static class GuidHelper
  {
    public static Guid IntToGuid(Int32 src)
    {
      Guid l_result = new Guid("00000000-0000-0000-0000-0000" + src.ToString("00000000", CultureInfo.InvariantCulture));

      return l_result;
    }
  }
}
