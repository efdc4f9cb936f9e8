// Stands in for TatukGIS DK (not served): shapes with their fields and drawing parameters, the
// geometry kept as NetTopologySuite geometry (union, difference, buffer, WKT, distances).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;

namespace TatukGIS.NDK
{
    public class TGIS_BaseObjectDisposable : IDisposable
    {
        public virtual void Dispose()
        {
        }
    }

    public class TGIS_Shape
    {
        internal static readonly GeometryFactory Factory = new GeometryFactory();

        private List<List<Coordinate>> _parts = new List<List<Coordinate>>();
        private Geometry _geometry;
        private TGIS_ParamsSection _params;
        internal Dictionary<string, object> Values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        internal TGIS_LayerVector Layer;

        internal TGIS_Shape(TGIS_ShapeType shapeType)
        {
            ShapeType = shapeType;
        }

        public int Uid { get; internal set; }
        public TGIS_ShapeType ShapeType { get; private set; }
        public bool IsEditable { get; internal set; } = true;
        public bool IsNewShape { get; internal set; } = true;
        public bool IsSelected { get; set; }
        public bool LocalParams { get; set; }
        public bool IsEmpty { get { return Geometry.IsEmpty; } }
        public int GeometrySize { get { return Geometry.NumPoints; } }
        public TGIS_Extent Extent { get { return TGIS_Utils.ToExtent(Geometry.EnvelopeInternal); } }
        /// <summary>
        /// The stub returns Extent unchanged, even when the layer has a coordinate system of its
        /// own. In TatukGIS a projected extent is given in the viewer's coordinate system.
        /// </summary>
        public TGIS_Extent ProjectedExtent { get { return Extent; } }

        /// <summary>The shape's own parameters, a copy of its layer's taken on first use.</summary>
        public TGIS_ParamsSection Params
        {
            get { return _params ?? (_params = Layer != null ? Layer.Params.Clone() : new TGIS_ParamsSection()); }
        }

        internal TGIS_ParamsSection DrawParams
        {
            get { return _params ?? (Layer != null ? Layer.Params : Params); }
        }

        internal Geometry Geometry
        {
            get { return _geometry ?? (_geometry = BuildGeometry()); }
            set
            {
                _geometry = value;
                _parts = new List<List<Coordinate>>();
                if (value is Polygon || value is MultiPolygon)
                {
                    for (int i = 0; i < value.NumGeometries; i++)
                    {
                        var polygon = (Polygon)value.GetGeometryN(i);
                        _parts.Add(polygon.ExteriorRing.Coordinates.ToList());
                        _parts.AddRange(polygon.InteriorRings.Select(r => r.Coordinates.ToList()));
                    }
                }
                else
                {
                    for (int i = 0; i < value.NumGeometries; i++)
                    {
                        _parts.Add(value.GetGeometryN(i).Coordinates.ToList());
                    }
                }
            }
        }

        /// <summary>Rings are combined by symmetric difference, so a ring inside another is a hole.</summary>
        private Geometry BuildGeometry()
        {
            var parts = _parts.Where(p => p.Count > 0).ToList();
            switch (ShapeType)
            {
                case TGIS_ShapeType.Point:
                    var points = parts.SelectMany(p => p).ToList();
                    return points.Count == 1 ? (Geometry)Factory.CreatePoint(points[0]) : Factory.CreateMultiPointFromCoords(points.ToArray());
                case TGIS_ShapeType.Arc:
                    return Factory.CreateMultiLineString(parts.Where(p => p.Count > 1).Select(p => Factory.CreateLineString(p.ToArray())).ToArray());
                default:
                    Geometry result = Factory.CreatePolygon();
                    foreach (var part in parts.Where(p => p.Distinct().Count() > 2))
                    {
                        var ring = new List<Coordinate>(part);
                        if (!ring[0].Equals2D(ring[ring.Count - 1]))
                        {
                            ring.Add(ring[0]);
                        }
                        Geometry polygon = Factory.CreatePolygon(ring.ToArray());
                        result = result.SymmetricDifference(polygon.IsValid ? polygon : polygon.Buffer(0));
                    }
                    return result;
            }
        }

        public void AddPart()
        {
            _parts.Add(new List<Coordinate>());
            _geometry = null;
        }

        public void AddPoint(TGIS_Point point)
        {
            if (_parts.Count == 0)
            {
                AddPart();
            }
            _parts[_parts.Count - 1].Add(new Coordinate(point.X, point.Y));
            _geometry = null;
        }

        public TGIS_Point Centroid()
        {
            return TGIS_Utils.ToPoint(Geometry.Centroid);
        }

        public TGIS_Point PointOnShape()
        {
            return TGIS_Utils.ToPoint(Geometry.InteriorPoint);
        }

        public double Distance(TGIS_Point point, double tolerance)
        {
            return Geometry.Distance(Factory.CreatePoint(new Coordinate(point.X, point.Y)));
        }

        public void CopyGeometry(TGIS_Shape source)
        {
            Geometry = source.Geometry.Copy();
        }

        /// <summary>A copy outside any layer that keeps the Uid, fields and parameters.</summary>
        public TGIS_Shape CreateCopy()
        {
            var copy = new TGIS_Shape(ShapeType) { Uid = Uid, IsSelected = IsSelected, LocalParams = LocalParams };
            copy.Geometry = Geometry.Copy();
            copy.Values = new Dictionary<string, object>(Values, StringComparer.OrdinalIgnoreCase);
            copy._params = DrawParams.Clone();
            return copy;
        }

        public TGIS_Shape MakeEditable()
        {
            IsEditable = true;
            return this;
        }

        public void Delete()
        {
            if (Layer != null)
            {
                Layer.Items.Remove(this);
                Layer.Modified = true;
                Layer = null;
            }
        }

        /// <summary>Adds the other shape's area to this one.</summary>
        public TGIS_Shape Union(TGIS_Shape shape, bool fixShape)
        {
            Geometry = TGIS_Utils.Polygonal(Geometry.Union(shape.Geometry));
            Changed();
            return this;
        }

        /// <summary>Cuts the other shape's area out of this one.</summary>
        public TGIS_Shape Difference(TGIS_Shape shape, bool fixShape)
        {
            Geometry = TGIS_Utils.Polygonal(Geometry.Difference(shape.Geometry));
            Changed();
            return this;
        }

        public void SetPosition(TGIS_Point point, TGIS_LayerVector layer, int tolerance)
        {
            var centre = Centroid();
            Geometry = NetTopologySuite.Geometries.Utilities.AffineTransformation.TranslationInstance(point.X - centre.X, point.Y - centre.Y).Transform(Geometry);
            Changed();
        }

        /// <summary>
        /// In this stub the shape is not flashed: the whole viewer is only repainted once, and
        /// nothing happens for a shape outside a layer or a layer without a viewer. TatukGIS makes
        /// the shape blink on the map.
        /// </summary>
        public void Flash()
        {
            if (Layer != null && Layer.ViewerWnd != null)
            {
                Layer.ViewerWnd.Invalidate();
            }
        }

        public object GetField(string name)
        {
            object value;
            return Values.TryGetValue(name, out value) ? value : null;
        }

        public void SetField(string name, object value)
        {
            Values[name] = value;
            Changed();
        }

        public void Lock(TGIS_Lock what)
        {
        }

        public void Unlock()
        {
        }

        private void Changed()
        {
            if (Layer != null)
            {
                Layer.Modified = true;
            }
        }
    }

    public class TGIS_ShapePoint : TGIS_Shape
    {
        internal TGIS_ShapePoint() : base(TGIS_ShapeType.Point)
        {
        }
    }

    public class TGIS_FieldInfo
    {
        public string Name { get; set; }
        public string NewName { get; set; }
        public TGIS_FieldType FieldType { get; set; }
        public int Width { get; set; }
        public int Decimal { get; set; }
    }

    /// <summary>A marker image, from SymbolList.Prepare.</summary>
    public class TGIS_Symbol
    {
        internal Image Image;
    }

    public class TGIS_SymbolList
    {
        private readonly Dictionary<string, TGIS_Symbol> _symbols = new Dictionary<string, TGIS_Symbol>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Loads a marker image (a bitmap or an SVG drawing) once; a file that is neither gives a symbol without image.</summary>
        public TGIS_Symbol Prepare(string path)
        {
            TGIS_Symbol symbol;
            if (!_symbols.TryGetValue(path, out symbol))
            {
                symbol = new TGIS_Symbol();
                try
                {
                    symbol.Image = path.EndsWith(".svg", StringComparison.OrdinalIgnoreCase) ? Svg.SvgDocument.Open(path).Draw() : new Bitmap(path);
                }
                catch (Exception)
                {
                }
                _symbols[path] = symbol;
            }
            return symbol;
        }
    }

    public class TGIS_Topology : TGIS_BaseObjectDisposable
    {
        public TGIS_Shape UnionOnList(ArrayList shapes, bool fixShape)
        {
            var list = shapes.Cast<TGIS_Shape>().ToList();
            var result = new TGIS_Shape(TGIS_ShapeType.Polygon);
            result.Geometry = TGIS_Utils.Polygonal(list.Count == 0 ? TGIS_Shape.Factory.CreatePolygon() : list.Select(s => s.Geometry).Aggregate((a, b) => a.Union(b)));
            return result;
        }

        public TGIS_Shape MakeBuffer(TGIS_Shape shape, double distance, int segments, bool fixShape)
        {
            var result = new TGIS_Shape(TGIS_ShapeType.Polygon);
            result.Geometry = shape.Geometry.Buffer(distance, Math.Max(1, segments / 4));
            return result;
        }
    }

    public static class TGIS_Utils
    {
        public static readonly TGIS_SymbolList SymbolList = new TGIS_SymbolList();

        public static TGIS_Extent GisCommonExtent(TGIS_Extent a, TGIS_Extent b)
        {
            return new TGIS_Extent(Math.Max(a.XMin, b.XMin), Math.Max(a.YMin, b.YMin), Math.Min(a.XMax, b.XMax), Math.Min(a.YMax, b.YMax));
        }

        public static bool GisContainExtent(TGIS_Extent outer, TGIS_Extent inner)
        {
            return inner.XMin >= outer.XMin && inner.XMax <= outer.XMax && inner.YMin >= outer.YMin && inner.YMax <= outer.YMax;
        }

        public static bool GisIsPointInsideExtent(TGIS_Point point, TGIS_Extent extent)
        {
            return point.X >= extent.XMin && point.X <= extent.XMax && point.Y >= extent.YMin && point.Y <= extent.YMax;
        }

        /// <summary>A polygon shape from WKT (rings may be left open), or null when the text is not a polygon.</summary>
        public static TGIS_Shape GisCreateShapeFromWKT(string wkt)
        {
            // Any text that parses to something other than a polygon or multipolygon gives null
            // here. TatukGIS also builds point and line shapes from WKT.
            var geometry = new WKTReader { FixStructure = true }.Read(wkt);
            if (!(geometry is Polygon || geometry is MultiPolygon))
            {
                return null;
            }
            var shape = new TGIS_Shape(TGIS_ShapeType.Polygon);
            shape.Geometry = geometry.IsValid ? geometry : geometry.Buffer(0);
            return shape;
        }

        /// <summary>The relation FindFirst tests when given a shape: the two have any point in common.</summary>
        public static string GIS_RELATE_INTERSECT()
        {
            return "T********";
        }

        internal static Geometry Polygonal(Geometry geometry)
        {
            if (geometry is Polygon || geometry is MultiPolygon)
            {
                return geometry;
            }
            var polygons = Enumerable.Range(0, geometry.NumGeometries).Select(geometry.GetGeometryN).OfType<Polygon>().ToArray();
            return polygons.Length == 1 ? (Geometry)polygons[0] : TGIS_Shape.Factory.CreateMultiPolygon(polygons);
        }

        internal static TGIS_Extent ToExtent(Envelope e)
        {
            return e.IsNull ? new TGIS_Extent() : new TGIS_Extent(e.MinX, e.MinY, e.MaxX, e.MaxY);
        }

        internal static TGIS_Point ToPoint(NetTopologySuite.Geometries.Point p)
        {
            return p.IsEmpty ? new TGIS_Point() : new TGIS_Point(p.X, p.Y);
        }
    }
}
