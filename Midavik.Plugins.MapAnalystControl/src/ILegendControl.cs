namespace Midavik.Plugins.MapAnalystControl
{
    /// <summary>
    /// Marks the legend panel, so the map export can find it among the form's controls.
    /// </summary>
    public interface ILegendControl
    {
    }
}
