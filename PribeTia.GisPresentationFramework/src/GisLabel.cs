/*
 * Wraps a TatukGIS point shape as a map label. Each constructor adds one part with one point at
 * the marker position, makes the shape editable, sets its marker size to 0 and fixes the label
 * width. One constructor then styles the text from an explicit color and font, and the other from
 * a label definition. Every property setter reassigns _shapePoint to the result of MakeEditable
 * before changing Params, so later reads and writes go through that editable instance. Visible
 * swallows errors: its getter returns false on failure and its setter ignores them.
 */
using System.Drawing;
using PribeTia.Framework.GisGraphicsInterfaces.Base;
using PribeTia.Framework.GisGraphicsInterfaces.Gis;
using PribeTia.Framework.LayerDataLib.XsdImpl;
using PribeTia.GisPresentationFramework.LayerPainters;
using TatukGIS.NDK;

namespace PribeTia.GisPresentationFramework
{
    class GisLabel : IGisLabel
    {
        //fields
        private GisLayer _vectorLayer;
        /// <summary>
        /// Replaced by the result of MakeEditable on construction and in setters; the instance
        /// passed in is not kept.
        /// </summary>
        private TGIS_ShapePoint _shapePoint;

        //ctor
        public GisLabel(GisLayer vectorLayer, TGIS_ShapePoint shapePoint, PointDouble markerPoint, Color labelColor, Font labelBaseFont)
        {
            _vectorLayer = vectorLayer;
            _shapePoint = shapePoint;

            // The point must be added before MakeEditable, and Params are set only on the returned
            // shape, because the field is reassigned.
            _shapePoint.AddPart();
            _shapePoint.AddPoint(new TGIS_Point(markerPoint.X, markerPoint.Y));
            _shapePoint = (TGIS_ShapePoint)_shapePoint.MakeEditable();

            _shapePoint.Params.Marker.Size = 0;
            _shapePoint.Params.Labels.Width = 20000;
            _shapePoint.Params.Labels.Font = labelBaseFont;

            _shapePoint.Params.Labels.Color = Color.White;
            _shapePoint.Params.Labels.OutlineColor = Color.White;
            _shapePoint.Params.Labels.FontColor = labelColor;
            // Clear patterns draw no box and no outline; the text gets a halo of the white Color.
            _shapePoint.Params.Labels.OutlinePattern = TGIS_BrushStyle.Clear;
            _shapePoint.Params.Labels.Pattern = TGIS_BrushStyle.Clear;
        }

        public GisLabel(GisLayer vectorLayer, TGIS_ShapePoint shapePoint, PointDouble markerPoint, LabelDefinitionType labelDefinitionType)
        {
            _vectorLayer = vectorLayer;
            _shapePoint = shapePoint;

            _shapePoint.AddPart();
            _shapePoint.AddPoint(new TGIS_Point(markerPoint.X, markerPoint.Y));
            _shapePoint = (TGIS_ShapePoint)_shapePoint.MakeEditable();

            _shapePoint.Params.Marker.Size = 0;
            _shapePoint.Params.Labels.Width = 20000;
            LayerPaintersCommonHelper.MapLabelsInfo(_shapePoint.Params.Labels, labelDefinitionType, "1");
            // Cleared after mapping, so the label shows no text until LabelText is set.
            _shapePoint.Params.Labels.Value = string.Empty;
        }

        string IGisLabel.LabelText
        {
            get
            {
                return (_shapePoint.Params.Labels.Value);
            }
            set
            {
                _shapePoint = (TGIS_ShapePoint)_shapePoint.MakeEditable();
                _shapePoint.Params.Labels.Value = value;
            }
        }

        GisLabelPositions IGisLabel.LabelPosition
        {
            get
            {
                // Both casts convert by numeric value, so GisLabelPositions and
                // TGIS_LabelPositions must keep matching values member by member.
                return ((GisLabelPositions)_shapePoint.Params.Labels.Position);
            }
            set
            {
                _shapePoint = (TGIS_ShapePoint)_shapePoint.MakeEditable();
                _shapePoint.Params.Labels.Position = (TGIS_LabelPositions)value;
            }
        }

        double IGisLabel.Rotate
        {
            get
            {
                return (_shapePoint.Params.Labels.Rotate);
            }
            set
            {
                _shapePoint = (TGIS_ShapePoint)_shapePoint.MakeEditable();
                _shapePoint.Params.Labels.Rotate = value;
            }
        }

        bool IGisLabel.Visible
        {
            get
            {
                try
                {
                    return (_shapePoint.Params.Labels.Visible);
                }
                catch
                {
                    return (false);
                }
            }
            set
            {
                try
                {
                    if (_shapePoint.Params != null)
                    {
                        // Unlike the other setters, MakeEditable is called only when the shape is
                        // neither new nor already editable; null Params leaves visibility
                        // unchanged.
                        if (!_shapePoint.IsNewShape && !_shapePoint.IsEditable)
                        {
                            _shapePoint = (TGIS_ShapePoint)_shapePoint.MakeEditable();
                        }

                        _shapePoint.Params.Labels.Visible = value;
                    }
                }
                catch
                {
                }
            }
        }
    }
}
