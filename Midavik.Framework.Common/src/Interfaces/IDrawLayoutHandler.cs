/*
 * Callbacks for redrawing one layer by key, redrawing all layers, or refreshing the viewer.
 */
namespace Midavik.Framework.Common.Interfaces
{
  public interface IDrawLayoutHandler
  {
    void RedrawLayer(string layerKey);
    void RedrawAllLayers();
    void UpdateViewer();
  }
}
