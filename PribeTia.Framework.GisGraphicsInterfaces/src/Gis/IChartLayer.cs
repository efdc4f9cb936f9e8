/*
 * Layer contract whose only member here is a flag toggling label display.
 */
using PribeTia.Framework.GisGraphicsInterfaces.Base;

namespace PribeTia.Framework.GisGraphicsInterfaces.Gis
{
    public interface IChartLayer
    {
        bool ShowLabel { get; set; } 
    }
}
