/*
 * Map label with editable text, anchor position, rotation and visibility; LabelPosition takes
 * GisLabelPositions flags, which can be combined.
 */
using PribeTia.Framework.GisGraphicsInterfaces.Base;

namespace PribeTia.Framework.GisGraphicsInterfaces.Gis
{
    public interface IGisLabel
    {
        string LabelText { get; set; } 
        GisLabelPositions LabelPosition { get; set; } 
        double Rotate { get; set; }
        bool Visible { get; set; }
    }
}
