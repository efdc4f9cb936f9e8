/*
 * Flags enum of label anchor positions: nine grid cells and a flow mode, each with its own bit.
 */
using System;

namespace PribeTia.Framework.GisGraphicsInterfaces.Base
{
    [Flags]
    public enum GisLabelPositions
    {
        /// <summary>
        /// -1 has every bit set, so Undefined.HasFlag(x) is true for any x; compare it with ==
        /// instead.
        /// </summary>
        gisLabelPositionUndefined = -1,
        gisLabelPositionUpLeft = 0x1,
        gisLabelPositionUpCenter = 0x2,
        gisLabelPositionUpRight = 0x4,
        gisLabelPositionMiddleLeft = 0x8,
        gisLabelPositionMiddleCenter = 0x10,
        gisLabelPositionMiddleRight = 0x20,
        gisLabelPositionDownLeft = 0x40,
        gisLabelPositionDownCenter = 0x80,
        gisLabelPositionDownRight = 0x100,
        gisLabelPositionFlow = 0x200,
    }
}
