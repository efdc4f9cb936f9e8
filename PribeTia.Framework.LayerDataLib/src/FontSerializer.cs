using System.Drawing;
using System.Globalization;

namespace PribeTia.Framework.LayerDataLib
{
 /// <summary>
 /// Provides .NET Font de/serialization methods.
 /// </summary>
 public class FontSerializer
 {
  /// <summary>
  /// One converter instance is shared by both methods.
  /// </summary>
  static FontConverter fontConverter = new FontConverter();

  /// <summary>Converts Font to its string repesentation.</summary>
  /// <param name="font">Font to serialize.</param>
  /// <returns>Serialized form of Font's properties.</returns>
  public static string Font2String(Font font)
  {
   // Invariant culture keeps the text independent of the machine's regional settings, so
   // String2Font can read back what Font2String wrote.
   return fontConverter.ConvertToString(null,
         CultureInfo.InvariantCulture,
         font);
  }

  /// <summary>Converts strFont to equivalent Font.</summary>
  /// <param name="strFont">Formatted strFont.</param>
  /// <returns>Font initialized with strFont.</returns>
  public static Font String2Font(string strFont)
  {
   return (Font)fontConverter.ConvertFromString(null, 
      CultureInfo.InvariantCulture, 
      strFont);
  }
 }
}
