/*
 * One numeric value within a chart, with Parent pointing to that chart.
 */
namespace PribeTia.Framework.GisGraphicsInterfaces.Base
{
    public interface IChartPart
    {
        IChart Parent { get; }
        double Value { get; set;}
    }
}
