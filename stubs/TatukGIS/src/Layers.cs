// Stands in for TatukGIS DK (not served): map layers. A shapefile layer reads and writes its
// .shp/.shx/.dbf through NetTopologySuite.IO.Esri.Shapefile, passing every file's bytes through
// OnRead/OnWrite first; a TIFF layer is placed by its .tfw world file and, when a .tif.prj gives
// its coordinate system, resampled into the viewer's.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using NetTopologySuite.Features;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.Esri;
using NetTopologySuite.IO.Esri.Dbf;
using NetTopologySuite.IO.Esri.Dbf.Fields;
using NetTopologySuite.IO.Esri.Shapefiles.Writers;
using TatukGIS.NDK.WinForms;

namespace TatukGIS.NDK
{
    public class TGIS_ReadWriteEventArgs : EventArgs
    {
        public TGIS_ReadWriteEventArgs(byte[] buffer, int pos, int count)
        {
            Buffer = buffer;
            Pos = pos;
            Count = count;
        }

        public byte[] Buffer { get; private set; }
        public int Pos { get; private set; }
        public int Count { get; private set; }
    }

    public delegate void TGIS_ReadWriteEvent(object sender, TGIS_ReadWriteEventArgs e);

    public class TGIS_LayerEventArgs : EventArgs
    {
        public TGIS_LayerEventArgs(TGIS_LayerAbstract layer)
        {
            Layer = layer;
        }

        public TGIS_LayerAbstract Layer { get; private set; }
    }

    public delegate void TGIS_LayerEvent(object sender, TGIS_LayerEventArgs e);

    public abstract class TGIS_LayerAbstract : TGIS_BaseObjectDisposable
    {
        internal TGIS_ViewerWnd ViewerWnd;
        internal TGIS_CSCoordinateSystem CS;
        private bool _loaded;

        public string Name { get; set; } = string.Empty;
        public string Caption { get; set; } = string.Empty;
        public bool Active { get; set; } = true;
        public int ZOrder { get; set; }
        /// <summary>Opacity in percent: 100 draws opaque.</summary>
        public int Transparency { get; set; } = 100;
        public string Path { get; set; } = string.Empty;
        public abstract TGIS_Extent Extent { get; }
        /// <summary>The extent in the viewer's coordinate system.</summary>
        public virtual TGIS_Extent ProjectedExtent { get { return Extent; } }

        public event TGIS_ReadWriteEvent OnRead;
        public event TGIS_ReadWriteEvent OnWrite;

        public void Lock()
        {
        }

        public void Unlock()
        {
        }

        public virtual void RevertAll()
        {
            _loaded = false;
            Load();
        }

        public virtual void SaveAll()
        {
        }

        public void SetCSByEPSG(int epsg)
        {
            CS = TGIS_CSFactory.ByEPSG(epsg);
        }

        public void SetCSByWKT(string wkt)
        {
            CS = TGIS_CSFactory.ByWKT(wkt);
        }

        public override void Dispose()
        {
            if (ViewerWnd != null)
            {
                ViewerWnd.Delete(Name);
            }
        }

        /// <summary>Reads the layer's file once, when the viewer adds it (after LayerAdd).</summary>
        internal void Load()
        {
            if (!_loaded)
            {
                _loaded = true;
                ReadFile();
            }
        }

        internal void Loaded()
        {
            _loaded = true;
        }

        protected virtual void ReadFile()
        {
        }

        protected byte[] ReadBytes(string path)
        {
            var buffer = File.ReadAllBytes(path);
            var handler = OnRead;
            if (handler != null)
            {
                handler(this, new TGIS_ReadWriteEventArgs(buffer, 0, buffer.Length));
            }
            return buffer;
        }

        protected void WriteBytes(string path, byte[] buffer)
        {
            var handler = OnWrite;
            if (handler != null)
            {
                handler(this, new TGIS_ReadWriteEventArgs(buffer, 0, buffer.Length));
            }
            File.WriteAllBytes(path, buffer);
        }
    }

    /// <summary>
    /// ProjectedExtent is not overridden for vector layers, so it falls back to Extent, in the
    /// layer's own coordinates, even when the layer's CS differs from the viewer's; in TatukGIS a
    /// projected extent is given in the viewer's coordinate system.
    /// </summary>
    public class TGIS_LayerVector : TGIS_LayerAbstract
    {
        private List<TGIS_Shape> _found = new List<TGIS_Shape>();
        private int _foundIndex;
        internal TGIS_ShapeType DefaultShapeType = TGIS_ShapeType.Polygon;
        internal TGIS_Extent? BuiltExtent;
        internal bool Modified;

        public TGIS_ParamsSection Params { get; private set; } = new TGIS_ParamsSection();
        public bool CachedPaint { get; set; }
        public List<TGIS_Shape> Items { get; private set; } = new List<TGIS_Shape>();
        public List<TGIS_FieldInfo> Fields { get; private set; } = new List<TGIS_FieldInfo>();

        public TGIS_Viewer Viewer
        {
            get { return ViewerWnd; }
        }

        public override TGIS_Extent Extent
        {
            get
            {
                var envelope = new Envelope();
                foreach (var shape in Items)
                {
                    envelope.ExpandToInclude(shape.Geometry.EnvelopeInternal);
                }
                return envelope.IsNull && BuiltExtent.HasValue ? BuiltExtent.Value : TGIS_Utils.ToExtent(envelope);
            }
        }

        public TGIS_Shape CreateShape(TGIS_ShapeType shapeType)
        {
            return Attach(shapeType == TGIS_ShapeType.Point ? new TGIS_ShapePoint() : new TGIS_Shape(shapeType));
        }

        public TGIS_Shape AddShape(TGIS_Shape shape)
        {
            return AddShape(shape, true);
        }

        /// <summary>Adds a copy of the shape, numbered anew in this layer, and returns the copy.</summary>
        public TGIS_Shape AddShape(TGIS_Shape shape, bool copy)
        {
            var added = shape.ShapeType == TGIS_ShapeType.Point ? new TGIS_ShapePoint() : new TGIS_Shape(shape.ShapeType);
            added.Geometry = shape.Geometry.Copy();
            added.Values = new Dictionary<string, object>(shape.Values, StringComparer.OrdinalIgnoreCase);
            return Attach(added);
        }

        private TGIS_Shape Attach(TGIS_Shape shape)
        {
            shape.Layer = this;
            shape.Uid = GetLastUid() + 1;
            Items.Add(shape);
            Modified = true;
            return shape;
        }

        public int GetLastUid()
        {
            return Items.Count == 0 ? 0 : Items.Max(s => s.Uid);
        }

        public TGIS_Shape GetShape(int uid)
        {
            return Items.FirstOrDefault(s => s.Uid == uid);
        }

        public int FindField(string name)
        {
            return Fields.FindIndex(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public void AddField(string name, TGIS_FieldType fieldType, int width, int decimals)
        {
            Fields.Add(new TGIS_FieldInfo { Name = name, NewName = name, FieldType = fieldType, Width = width, Decimal = decimals });
            Modified = true;
        }

        public TGIS_Shape FindFirst(TGIS_Extent extent)
        {
            return FindFirst(extent, string.Empty);
        }

        /// <summary>Starts a search over the extent; sqlWhere may be empty or FIELD='value'.</summary>
        public TGIS_Shape FindFirst(TGIS_Extent extent, string sqlWhere)
        {
            return FindFirst(extent, sqlWhere, null, string.Empty, true);
        }

        /// <summary>As above, keeping only the shapes in the given DE-9IM relation with the shape.</summary>
        public TGIS_Shape FindFirst(TGIS_Extent extent, string sqlWhere, TGIS_Shape shape, string de9im, bool skipDeleted)
        {
            var box = new Envelope(extent.XMin, extent.XMax, extent.YMin, extent.YMax);
            // Only a single FIELD='value' test is understood, compared as text without regard to
            // case. Any other clause, such as one with AND, LIKE, an unquoted number or an
            // operator other than =, fails this match, so the filter is dropped and every shape in
            // the extent passes. TatukGIS evaluates the SQL clause instead.
            var where = Regex.Match(sqlWhere ?? string.Empty, @"^\s*(\w+)\s*=\s*'(.*)'\s*$");
            _found = Items.Where(s => s.Geometry.EnvelopeInternal.Intersects(box)
                && (!where.Success || string.Equals(Convert.ToString(s.GetField(where.Groups[1].Value), CultureInfo.InvariantCulture), where.Groups[2].Value, StringComparison.OrdinalIgnoreCase))
                && (shape == null || string.IsNullOrEmpty(de9im) || (de9im == TGIS_Utils.GIS_RELATE_INTERSECT() ? s.Geometry.Intersects(shape.Geometry) : s.Geometry.Relate(shape.Geometry, de9im))))
                .ToList();
            _foundIndex = 0;
            return FindNext();
        }

        public TGIS_Shape FindNext()
        {
            while (_foundIndex < _found.Count)
            {
                var shape = _found[_foundIndex++];
                if (shape.Layer == this)
                {
                    return shape;
                }
            }
            return null;
        }

        /// <summary>The shape nearest to the point within the tolerance; none on a hidden layer.</summary>
        public TGIS_Shape Locate(TGIS_Point point, double tolerance)
        {
            if (!Active)
            {
                return null;
            }
            var p = TGIS_Shape.Factory.CreatePoint(new Coordinate(point.X, point.Y));
            return Items.Select(s => new { s, d = s.Geometry.Distance(p) }).Where(x => x.d <= tolerance)
                .OrderBy(x => x.d).Select(x => x.s).FirstOrDefault();
        }

        public override void RevertAll()
        {
            Items.Clear();
            base.RevertAll();
        }
    }

    public class TGIS_LayerSHP : TGIS_LayerVector
    {
        /// <summary>
        /// Only stored here: no spatial index is built, and FindFirst and Locate test every item in
        /// Items in turn. In TatukGIS this setting makes the layer use an R-tree index for such
        /// searches.
        /// </summary>
        public bool UseRTree { get; set; }

        /// <summary>Starts a new, empty shapefile at the path and writes it.</summary>
        public void Build(string path, TGIS_Extent extent, TGIS_ShapeType shapeType)
        {
            Path = path;
            BuiltExtent = extent;
            DefaultShapeType = shapeType;
            Items.Clear();
            Fields.Clear();
            Loaded();
            SaveAll();
        }

        protected override void ReadFile()
        {
            if (!File.Exists(Path))
            {
                return;
            }
            Items.Clear();
            Fields.Clear();
            var shp = new MemoryStream(ReadBytes(Path));
            var dbf = new MemoryStream(ReadBytes(System.IO.Path.ChangeExtension(Path, ".dbf")));
            using (var reader = Shapefile.OpenRead(shp, dbf))
            {
                DefaultShapeType = reader.ShapeType == ShapeType.Point || reader.ShapeType == ShapeType.MultiPoint ? TGIS_ShapeType.Point
                    : reader.ShapeType == ShapeType.PolyLine ? TGIS_ShapeType.Arc : TGIS_ShapeType.Polygon;
                foreach (DbfField field in reader.Fields)
                {
                    Fields.Add(new TGIS_FieldInfo { Name = field.Name, NewName = field.Name, Width = field.Length, Decimal = field.NumericScale, FieldType = ToFieldType(field) });
                }
                while (reader.Read())
                {
                    var shape = CreateShape(DefaultShapeType);
                    shape.Geometry = reader.Geometry;
                    foreach (DbfField field in reader.Fields)
                    {
                        shape.Values[field.Name] = field.Value is string ? ((string)field.Value).TrimEnd() : field.Value;
                    }
                    shape.IsEditable = false;
                    shape.IsNewShape = false;
                }
            }
            Modified = false;
        }

        public override void SaveAll()
        {
            var fields = Fields;
            var options = new ShapefileWriterOptions(DefaultShapeType == TGIS_ShapeType.Point ? ShapeType.Point
                : DefaultShapeType == TGIS_ShapeType.Arc ? ShapeType.PolyLine : ShapeType.Polygon, fields.Select(ToDbfField).ToArray());
            MemoryStream shp = new MemoryStream(), shx = new MemoryStream(), dbf = new MemoryStream();
            using (var writer = Shapefile.OpenWrite(shp, shx, dbf, null, options))
            {
                foreach (var shape in Items)
                {
                    writer.Geometry = shape.ShapeType == TGIS_ShapeType.Point && shape.Geometry.NumGeometries > 0 ? shape.Geometry.GetGeometryN(0) : shape.Geometry;
                    foreach (var field in fields)
                    {
                        writer.Fields[field.Name].Value = ToDbfValue(shape.GetField(field.Name), field.FieldType);
                    }
                    writer.Write();
                }
            }
            WriteBytes(Path, shp.ToArray());
            WriteBytes(System.IO.Path.ChangeExtension(Path, ".shx"), shx.ToArray());
            WriteBytes(System.IO.Path.ChangeExtension(Path, ".dbf"), dbf.ToArray());
            Modified = false;
        }

        private static TGIS_FieldType ToFieldType(DbfField field)
        {
            switch (field.FieldType)
            {
                case DbfType.Character:
                    return TGIS_FieldType.String;
                case DbfType.Logical:
                    return TGIS_FieldType.Boolean;
                case DbfType.Date:
                    return TGIS_FieldType.Date;
                default:
                    return field.NumericScale == 0 ? TGIS_FieldType.Number : TGIS_FieldType.Float;
            }
        }

        private static DbfField ToDbfField(TGIS_FieldInfo field)
        {
            switch (field.FieldType)
            {
                case TGIS_FieldType.Number:
                    return DbfField.Create(field.Name, typeof(long));
                case TGIS_FieldType.Float:
                    return DbfField.Create(field.Name, typeof(double));
                case TGIS_FieldType.Boolean:
                    return DbfField.Create(field.Name, typeof(bool));
                case TGIS_FieldType.Date:
                    return DbfField.Create(field.Name, typeof(DateTime));
                default:
                    return new DbfCharacterField(field.Name, Math.Max(1, Math.Min(254, field.Width)));
            }
        }

        private static object ToDbfValue(object value, TGIS_FieldType fieldType)
        {
            if (value == null || value is DBNull)
            {
                return null;
            }
            switch (fieldType)
            {
                case TGIS_FieldType.Number:
                    return Convert.ToInt64(value, CultureInfo.InvariantCulture);
                case TGIS_FieldType.Float:
                    return Convert.ToDouble(value, CultureInfo.InvariantCulture);
                case TGIS_FieldType.Boolean:
                    return Convert.ToBoolean(value, CultureInfo.InvariantCulture);
                case TGIS_FieldType.Date:
                    return Convert.ToDateTime(value, CultureInfo.InvariantCulture);
                default:
                    return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }
    }

    public class TGIS_LayerPixel : TGIS_LayerAbstract
    {
        internal Bitmap Bitmap;
        internal TGIS_Extent ImageExtent;
        private Bitmap _projected;
        private TGIS_Extent _projectedExtent;
        private TGIS_CSCoordinateSystem _projectedFor;

        public override TGIS_Extent Extent
        {
            get { return ImageExtent; }
        }

        public override TGIS_Extent ProjectedExtent
        {
            get
            {
                TGIS_Extent extent;
                Projected(out extent);
                return extent;
            }
        }

        /// <summary>
        /// The image in the viewer's coordinate system: as read when the layer has no system of its
        /// own or the same one; otherwise resampled once per viewer system (each pixel's map point
        /// taken back into the layer's system, interpolated over a 16-pixel grid of exact points).
        /// </summary>
        internal Bitmap Projected(out TGIS_Extent extent)
        {
            var target = ViewerWnd != null ? ViewerWnd.CS : null;
            if (Bitmap == null || CS == null || CS.ProjNetCS == null || target == null || target.ProjNetCS == null || CS.FullWKT == target.FullWKT)
            {
                extent = ImageExtent;
                return Bitmap;
            }
            if (_projectedFor != target)
            {
                _projectedExtent = target.ExtentFromCS(CS, ImageExtent);
                _projected = Resample(Bitmap, ImageExtent, _projectedExtent,
                    new ProjNet.CoordinateSystems.Transformations.CoordinateTransformationFactory().CreateFromCoordinateSystems(target.ProjNetCS, CS.ProjNetCS).MathTransform);
                _projectedFor = target;
            }
            extent = _projectedExtent;
            return _projected;
        }

        private static Bitmap Resample(Bitmap source, TGIS_Extent from, TGIS_Extent to, ProjNet.CoordinateSystems.Transformations.MathTransform toSource)
        {
            const int step = 16;
            int width = source.Width, height = source.Height;
            int[] src = Pixels(source), dst = new int[width * height];
            int gw = width / step + 2, gh = height / step + 2;
            double[] gu = new double[gw * gh], gv = new double[gw * gh];
            for (int j = 0; j < gh; j++)
            {
                for (int i = 0; i < gw; i++)
                {
                    var p = toSource.Transform(new[] { to.XMin + (to.XMax - to.XMin) * i * step / width, to.YMax - (to.YMax - to.YMin) * j * step / height });
                    gu[j * gw + i] = (p[0] - from.XMin) / (from.XMax - from.XMin) * width;
                    gv[j * gw + i] = (from.YMax - p[1]) / (from.YMax - from.YMin) * height;
                }
            }
            for (int y = 0; y < height; y++)
            {
                int j = y / step;
                double fy = (y + 0.5) / step - j;
                for (int x = 0; x < width; x++)
                {
                    int i = x / step, k = j * gw + i;
                    double fx = (x + 0.5) / step - i;
                    double u = (gu[k] * (1 - fx) + gu[k + 1] * fx) * (1 - fy) + (gu[k + gw] * (1 - fx) + gu[k + gw + 1] * fx) * fy;
                    double v = (gv[k] * (1 - fx) + gv[k + 1] * fx) * (1 - fy) + (gv[k + gw] * (1 - fx) + gv[k + gw + 1] * fx) * fy;
                    if (u >= 0 && v >= 0 && u < width && v < height)
                        dst[y * width + x] = src[(int)v * width + (int)u];
                }
            }
            var result = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            var data = result.LockBits(new Rectangle(0, 0, width, height), System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            System.Runtime.InteropServices.Marshal.Copy(dst, 0, data.Scan0, dst.Length);
            result.UnlockBits(data);
            return result;
        }

        private static int[] Pixels(Bitmap bitmap)
        {
            var pixels = new int[bitmap.Width * bitmap.Height];
            var data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            System.Runtime.InteropServices.Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
            bitmap.UnlockBits(data);
            return pixels;
        }
    }

    public class TGIS_LayerTIFF : TGIS_LayerPixel
    {
        /// <summary>The image, its bytes passed through OnRead, placed by the world file beside it.</summary>
        protected override void ReadFile()
        {
            if (!File.Exists(Path))
            {
                return;
            }
            using (var image = Image.FromStream(new MemoryStream(ReadBytes(Path))))
            {
                Bitmap = new Bitmap(image);
            }
            var tfw = System.IO.Path.ChangeExtension(Path, ".tfw");
            var w = File.Exists(tfw)
                ? File.ReadAllLines(tfw).Where(l => l.Trim().Length > 0).Select(l => double.Parse(l.Trim(), CultureInfo.InvariantCulture)).ToArray()
                : new double[] { 1, 0, 0, -1, 0.5, Bitmap.Height - 0.5 };
            // Lines: pixel width, two rotations, pixel height (negative), centre of the upper left pixel.
            double left = w[4] - w[0] / 2, top = w[5] - w[3] / 2;
            double right = left + w[0] * Bitmap.Width, bottom = top + w[3] * Bitmap.Height;
            ImageExtent = new TGIS_Extent(Math.Min(left, right), Math.Min(top, bottom), Math.Max(left, right), Math.Max(top, bottom));
            // The coordinate system of the image, as the program writes it beside the file.
            if (File.Exists(Path + ".prj"))
            {
                CS = TGIS_CSFactory.ByWKT(File.ReadAllText(Path + ".prj"));
            }
        }
    }
}
