/*
 * Makes colours for an index: the index picks one of eight on/off patterns for the red, green and
 * blue channels, and each channel gets random jitter, so repeated calls with the same index give
 * similar but different colours.
 */
using System;
using System.Drawing;

namespace Midavik.Framework.Common.HelpLib
{
  public class ColorGenHelper
  {
    private static Random _rnd = new Random();

    private static readonly int[] i2r = { 0, 1, 0, 1, 0, 1, 0, 1 };
    private static readonly int[] i2g = { 0, 1, 1, 1, 0, 0, 1, 0 };
    private static readonly int[] i2b = { 0, 1, 1, 0, 1, 0, 0, 1 };

    private static readonly int minColor = 100;
    private static readonly int colorOffset = 75;
    private static readonly int colorRandomOffset = 50;

    public static Color GenColor(int index)
    {
      Color clr = Int2Rgb(index);

      return clr;
    }


    static private Color Int2Rgb(Int32 idx)
    {
      Int32 aa = idx % 8;

      // Index 10: 10 % 8 = 2 gives r=0, g=1, b=1, so red falls in 100–149 and green and blue in
      // 175–224; every channel stays within 100–224.
      return Color.FromArgb(
        minColor + i2r[aa] * colorOffset + _rnd.Next(colorRandomOffset),
        minColor + i2g[aa] * colorOffset + _rnd.Next(colorRandomOffset),
        minColor + i2b[aa] * colorOffset + _rnd.Next(colorRandomOffset));
    }
  }
}
