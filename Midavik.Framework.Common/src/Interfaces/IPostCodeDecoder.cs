using Midavik.Framework.Common.Base;

namespace Midavik.Framework.Common.Interfaces
{
  /// <summary>
  /// Source of postal-code data registered with PostCodeManager; either flag may be false when its
  /// data is absent.
  /// </summary>
  public interface IPostCodeDecoder
  {
    /// <summary>
    /// Признак доступности почтовых индексов
    /// </summary>
    bool PostCodesAvailable { get; }
    /// <summary>
    /// Признак доступности соответствия между кодом единицы территории и почтой индекса
    /// </summary>
    bool UnitMappingAvailable { get; } 

    /// <summary>
    /// Поиск почтового адреса по его коду.
    /// В случае неудачного поиска по полному коду, позиционально сдвигается вправо на один символ и т.д.
    /// В случае если сдвигов исчерпан и неудачные - возвращается null.
    /// </summary>
    /// <param name="code">код почтового адреса</param>
    /// <returns>почтовый адрес или null</returns>
    PostCode FindPostCode(string code);
  }
}
