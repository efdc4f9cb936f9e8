/*
 * Shared constants: the default coordinate-system EPSG code 4326, plus fixed names, keys and
 * prefixes for raster, label and selection layers and the symbols folder.
 */
using System;

namespace Midavik.Framework.Common.Consts
{
  public class Consts
  {
    /// <summary>
    /// default CoordSys epsg code
    /// </summary>
    public const Int32 DefaultCSEPSG = 4326;
    public const string RasterMapLayerKey = "__rasterLayer";
    public const string LabelLayerPrefix = "__labelLayer";
    public const string SelectionLayerName = "__selectionLayer";
    public const string SymbolsFolderName = "Symbols";
  }
}
