using Midavik.Framework.Common.Interfaces;

namespace Midavik.Framework.Common.Base
{
  /// <summary>
  /// Process-wide access point that forwards lookups to whichever decoder was registered last.
  /// </summary>
  public class PostCodeManager
  {

    private static readonly PostCodeManager instanse = new PostCodeManager();

    public static PostCodeManager Instance
    {
      get { return instanse; }
    }

    private IPostCodeDecoder postCodeDecoder;

    /// <summary>
    /// Replaces any earlier decoder; passing null makes every query report unavailable.
    /// </summary>
    public void Register(IPostCodeDecoder postCodeDecoder)
    {
      this.postCodeDecoder = postCodeDecoder;
    }

    /// <summary>
    /// Признак доступности почтовых индексов
    /// </summary>
    public bool PostCodesAvailable
    {
      // False while no decoder is registered, so callers can test this before searching.
      get { return this.postCodeDecoder != null && this.postCodeDecoder.PostCodesAvailable; }
    }

    /// <summary>
    /// Признак доступности соответствия между кодом единицы территории и почтой индекса
    /// </summary>
    public bool UnitMappingAvailable
    {
      get { return this.postCodeDecoder != null && this.postCodeDecoder.UnitMappingAvailable; }
    }

    /// <summary>
    /// Поиск почтового адреса по его коду.
    /// В случае неудачного поиска по полному коду, позиционально сдвигается вправо на один символ и т.д.
    /// В случае если сдвигов исчерпан и неудачные - возвращается null.
    /// </summary>
    /// <param name="code">код почтового адреса</param>
    /// <returns>почтовый адрес или null</returns>
    public PostCode FindPostCode(string code)
    {
      // With no decoder registered the lookup returns null rather than throwing.
      if (this.postCodeDecoder == null)
        return null;
      return postCodeDecoder.FindPostCode(code);
    }
  }
}
