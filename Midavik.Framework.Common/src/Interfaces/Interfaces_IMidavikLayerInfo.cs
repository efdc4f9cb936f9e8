/*
 * Describes a map layer by its name and by the fields that can be searched in it, each field
 * tagged as a code or name field.
 */
using System.Collections.Generic;
using Midavik.Framework.Common.Base;
using Midavik.Framework.Common.Enums;

namespace Midavik.Framework.Common.Interfaces
{
  public interface IMidavikLayerInfo
  {
    /// <summary>
    /// Имя слоя
    /// </summary>
    string LayerName { get;}

    IEnumerable<IMidavikSearchField> SearchFields { get; }
  }

  public interface IMidavikSearchField
  {
    MidavikSearchFieldKind SearchFieldKind { get; }
    string FieldName { get;}
  }
}
