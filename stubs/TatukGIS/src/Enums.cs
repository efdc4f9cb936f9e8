// Stands in for TatukGIS DK (not served): the enumerations the program names.
using System;

namespace TatukGIS.NDK
{
    public enum TGIS_ViewerMode { Select, Drag, Zoom }

    public enum TGIS_ShapeType { Point, Arc, Polygon }

    // A thematic rule stores its style as an int and 0 is the filled one.
    public enum TGIS_BrushStyle { Solid, Clear }

    public enum TGIS_FieldType { String, Number, Float, Boolean, Date }

    public enum TGIS_Lock { Extent }

    public enum TGIS_MultiUser { Default }

    public enum TGIS_Device { Screen }

    public enum TGIS_PenMode { Normal }

    public enum TGIS_MarkerStyle { Box, Circle, Cross, DiagCross, TriangleUp, TriangleDown, TriangleLeft, TriangleRight }

    [Flags]
    public enum TGIS_LabelPositions
    {
        gisLabelPos_UpperLeft = 0x1,
        gisLabelPos_UpperCenter = 0x2,
        gisLabelPos_UpperRight = 0x4,
        gisLabelPos_MiddleLeft = 0x8,
        gisLabelPos_MiddleCenter = 0x10,
        gisLabelPos_MiddleRight = 0x20,
        gisLabelPos_LowerLeft = 0x40,
        gisLabelPos_LowerCenter = 0x80,
        gisLabelPos_LowerRight = 0x100,
        MiddleCenter = gisLabelPos_MiddleCenter
    }
}
