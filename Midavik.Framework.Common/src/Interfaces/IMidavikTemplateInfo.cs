using System.Collections.Generic;
using Midavik.Framework.Common.Base;

namespace Midavik.Framework.Common.Interfaces
{
  /// <summary>
  /// Description of a map template: its active layer with unit fields, projection and layer list.
  /// </summary>
  public interface IMidavikTemplateInfo
  {
    /// <summary>
    /// Имя шаблонов
    /// </summary>
    string TemplateName { get;}
    /// <summary>
    /// Наименование активного слоя
    /// </summary>
    string ActiveLayerName { get;}
    /// <summary>
    /// Имя файла с проекцией
    /// </summary>
    string MapProjectFileName { get;}
    /// <summary>
    /// Ассоцированное со слоем поле, содержащее код траектории (для связей)
    /// </summary>
    string ActivLayerUnitCodeField { get;}
    /// <summary>
    /// Ассоцированное со слоем поле, содержащее имя траектории (например, отображать на карте)
    /// </summary>
    string ActivLayerUnitNameField { get;}
    /// <summary>
    /// ID тайловой карты
    /// </summary>
    ushort MapId { get;}
    /// <summary>
    /// Код конвертера кодов сс
    /// </summary>
    string MapCoordinatesConverionCode { get; }

    /// <summary>
    /// Prepares a temporary folder for the template and returns its path.
    /// </summary>
    string PrepareTemplateTmpFolder(string projFilePath);

    MapProjection MapProjection { get; }

    /// <summary>
    /// Перечень слоев с именами из  MapInfoW
    /// </summary>
    IEnumerable<IMidavikLayerInfo> LayersInfo { get;}

  }
}
