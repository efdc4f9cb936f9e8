// Stands in for TatukGIS DK (not served): the drawing parameters of a layer or of one shape.
using System.Drawing;

namespace TatukGIS.NDK
{
    public class TGIS_ParamsFeature
    {
        public Color Color { get; set; } = Color.LightGray;
        public Color OutlineColor { get; set; } = Color.Black;
        public int OutlineWidth { get; set; } = 1;
        public TGIS_BrushStyle Pattern { get; set; }
        public int Width { get; set; } = 1;

        internal TGIS_ParamsFeature Copy()
        {
            return (TGIS_ParamsFeature)MemberwiseClone();
        }
    }

    public class TGIS_ParamsMarker : TGIS_ParamsFeature
    {
        /// <summary>0 hides the marker; the size is in pixels whatever its sign.</summary>
        public int Size { get; set; } = 8;
        public TGIS_MarkerStyle Style { get; set; }
        public TGIS_Symbol Symbol { get; set; }
    }

    public class TGIS_ParamsLabel : TGIS_ParamsFeature
    {
        public TGIS_ParamsLabel()
        {
            Color = Color.White;
            Pattern = TGIS_BrushStyle.Clear;
        }

        public string Field { get; set; } = string.Empty;
        /// <summary>Fixed text; when empty the text is the value of Field.</summary>
        public string Value { get; set; } = string.Empty;
        public bool Visible { get; set; } = true;
        public Font Font { get; set; } = new Font("Arial", 8F);
        public Color FontColor { get; set; } = Color.Black;
        public TGIS_BrushStyle OutlinePattern { get; set; } = TGIS_BrushStyle.Clear;
        public TGIS_LabelPositions Position { get; set; } = TGIS_LabelPositions.gisLabelPos_MiddleCenter;
        /// <summary>Radians, counter-clockwise.</summary>
        public double Rotate { get; set; }
        /// <summary>
        /// Allocator has no effect in this stub, which draws every label even where labels overlap;
        /// in TatukGIS it keeps overlapping labels from being drawn.
        /// </summary>
        public bool Allocator { get; set; } = true;
    }

    public class TGIS_ParamsChart
    {
        public int Size { get; set; }
    }

    public class TGIS_ParamsSection
    {
        public bool Visible { get; set; } = true;
        public TGIS_ParamsFeature Area { get; private set; } = new TGIS_ParamsFeature();
        public TGIS_ParamsFeature Line { get; private set; } = new TGIS_ParamsFeature();
        public TGIS_ParamsMarker Marker { get; private set; } = new TGIS_ParamsMarker { Color = Color.Red };
        public TGIS_ParamsLabel Labels { get; private set; } = new TGIS_ParamsLabel();
        public TGIS_ParamsChart Chart { get; private set; } = new TGIS_ParamsChart();

        internal TGIS_ParamsSection Clone()
        {
            var c = (TGIS_ParamsSection)MemberwiseClone();
            c.Area = (TGIS_ParamsFeature)Area.Copy();
            c.Line = (TGIS_ParamsFeature)Line.Copy();
            c.Marker = (TGIS_ParamsMarker)Marker.Copy();
            c.Labels = (TGIS_ParamsLabel)Labels.Copy();
            c.Chart = new TGIS_ParamsChart { Size = Chart.Size };
            return c;
        }
    }
}
