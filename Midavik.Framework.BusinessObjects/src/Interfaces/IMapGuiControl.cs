namespace Midavik.Framework.BusinessObjects.Interfaces
{
    /// <summary>
    /// Common base of the map controls (analyst and designer); it marks a control as the map.
    /// </summary>
    public interface IMapGuiControl
    {
    }
}
