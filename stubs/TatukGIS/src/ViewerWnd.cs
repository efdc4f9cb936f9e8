// Stands in for TatukGIS DK's viewer window (not served): a plain GDI+ control that draws its
// layers (fills, outlines, markers, labels, TIFF images), pans, zooms and selects with the mouse,
// exports the same drawing to an image, and keeps its layer list in a small XML project file.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using NetTopologySuite.Geometries;

namespace TatukGIS.NDK
{
    /// <summary>What a layer knows of the viewer that shows it.</summary>
    public interface TGIS_Viewer
    {
        /// <summary>Pixels per map unit.</summary>
        double Zoom { get; set; }
        TGIS_Extent VisibleExtent { get; set; }
        TGIS_Point Center { get; set; }
        double FullExtentZoom();
        System.Drawing.Point MapToScreen(TGIS_Point point);
    }

    public class TGIS_Pen
    {
        public TGIS_PenMode Mode { get; set; }
        public int Width { get; set; } = 1;
        public Color Color { get; set; } = Color.Black;
    }

    public class TGIS_Brush
    {
        public TGIS_BrushStyle Style { get; set; }
    }

    /// <summary>Draws over the map on the Graphics it is given.</summary>
    public class TGIS_Canvas
    {
        public Graphics Canvas { get; set; }
        public TGIS_Pen Pen { get; private set; } = new TGIS_Pen();
        public TGIS_Brush Brush { get; private set; } = new TGIS_Brush();

        public object AssignCanvas(Graphics graphics, Rectangle rectangle)
        {
            var previous = Canvas;
            Canvas = graphics;
            return previous;
        }

        public void ReleaseCanvas(object previous)
        {
            Canvas = previous as Graphics;
        }

        public void DrawEllipseFrame(int x1, int y1, int x2, int y2)
        {
            using (var pen = new Pen(Pen.Color, Pen.Width))
            {
                Canvas.DrawEllipse(pen, Math.Min(x1, x2), Math.Min(y1, y2), Math.Abs(x2 - x1), Math.Abs(y2 - y1));
            }
        }

        public void DrawRectangleFrame(int x1, int y1, int x2, int y2)
        {
            using (var pen = new Pen(Pen.Color, Pen.Width))
            {
                Canvas.DrawRectangle(pen, Math.Min(x1, x2), Math.Min(y1, y2), Math.Abs(x2 - x1), Math.Abs(y2 - y1));
            }
        }

        public void Polygon(System.Drawing.Point[] points)
        {
            if (points.Length < 2)
            {
                return;
            }
            using (var pen = new Pen(Pen.Color, Pen.Width))
            {
                if (Brush.Style == TGIS_BrushStyle.Solid)
                {
                    using (var brush = new SolidBrush(Pen.Color))
                    {
                        Canvas.FillPolygon(brush, points);
                    }
                }
                Canvas.DrawPolygon(pen, points);
            }
        }

        public void ResetClip()
        {
            Canvas.ResetClip();
        }
    }
}

namespace TatukGIS.NDK.WinForms
{
    public class TGIS_ViewerWnd : UserControl, TGIS_Viewer
    {
        private double _zoom = 1;
        private TGIS_Point _center;
        private int _lock;
        private string _projectPath;
        private System.Drawing.Point _mouseDown;
        private TGIS_Point _centerAtMouseDown;
        private Rectangle? _zoomRectangle;
        private bool _sized;
        private bool _wholePaint = true;

        public TGIS_ViewerWnd()
        {
            DoubleBuffered = true;
            ResizeRedraw = true;
        }

        public event PaintEventHandler AfterPaint;
        public event TGIS_LayerEvent LayerAdd;
        public event TGIS_LayerEvent LayerDelete;

        public List<TGIS_LayerAbstract> Items { get; private set; } = new List<TGIS_LayerAbstract>();
        public TGIS_ViewerMode Mode { get; set; }
        public TGIS_Canvas Canvas { get; private set; } = new TGIS_Canvas();
        public TGIS_CSCoordinateSystem CS { get; set; }
        public bool IsEmpty { get { return Items.Count == 0; } }
        public int ClientWidth { get { return ClientSize.Width; } }
        public int ClientHeight { get { return ClientSize.Height; } }

        public string Copyright { get; set; }
        public Cursor CursorForDrag { get; set; }
        public Cursor CursorForEdit { get; set; }
        public Cursor CursorForSelect { get; set; }
        public Cursor CursorForUserDefined { get; set; }
        public Cursor CursorForZoom { get; set; }
        public Cursor CursorForZoomEx { get; set; }
        public TGIS_Device Device { get; set; }
        public bool FullPaint { get; set; }
        public TGIS_MultiUser MultiUserMode { get; set; }
        public string PrintFooter { get; set; }
        public string PrintSubtitle { get; set; }
        public string PrintTitle { get; set; }
        public Font PrintFooterFont { get; set; }
        public Font PrintSubtitleFont { get; set; }
        public Font PrintTitleFont { get; set; }
        public Color PrintFooterFontColor { get; set; }
        public Color PrintSubtitleFontColor { get; set; }
        public Color PrintTitleFontColor { get; set; }
        public bool PrinterModeForceBitmap { get; set; }
        public int PrinterTileSize { get; set; }
        /// <summary>
        /// RotationAngle is only stored: Render never reads it, so the map is always drawn
        /// unrotated, whereas the TatukGIS viewer rotates the view by this angle.
        /// </summary>
        public double RotationAngle { get; set; }
        public Color SelectionColor { get; set; } = Color.Yellow;
        public Bitmap SelectionPattern { get; set; }
        public int SelectionTransparency { get; set; } = 50;
        public double TemporaryScaleInternal { get; set; }
        /// <summary>
        /// View3D is only stored and nothing here reads it, so setting it never switches to a 3D
        /// view as it does in the TatukGIS viewer.
        /// </summary>
        public bool View3D { get; set; }
        public System.Drawing.Point ViewportOffset { get; set; }
        public double ZoomEx { get; set; }
        public string ScaleAsText { get; set; }

        public double Zoom
        {
            get { return _zoom; }
            set
            {
                if (value > 0 && !double.IsInfinity(value))
                {
                    _zoom = value;
                    Invalidate();
                }
            }
        }

        /// <summary>The map scale, for map units in metres on a 96 dpi screen.</summary>
        public double ScaleAsFloat
        {
            get { return _zoom * 0.0254 / 96; }
            set { Zoom = value * 96 / 0.0254; }
        }

        public TGIS_Point Center
        {
            get { return _center; }
            set
            {
                _center = value;
                Invalidate();
            }
        }

        /// <summary>The extent of all layers.</summary>
        public TGIS_Extent Extent
        {
            get
            {
                var envelope = new Envelope();
                foreach (var layer in Items)
                {
                    var e = layer.ProjectedExtent;
                    if (e.XMax > e.XMin || e.YMax > e.YMin)
                    {
                        envelope.ExpandToInclude(new Envelope(e.XMin, e.XMax, e.YMin, e.YMax));
                    }
                }
                return TGIS_Utils.ToExtent(envelope);
            }
        }

        public TGIS_Extent VisibleExtent
        {
            get
            {
                double w = ClientSize.Width / 2.0 / _zoom, h = ClientSize.Height / 2.0 / _zoom;
                return new TGIS_Extent(_center.X - w, _center.Y - h, _center.X + w, _center.Y + h);
            }
            set
            {
                Zoom = ZoomFor(value, ClientSize);
                Center = new TGIS_Point((value.XMin + value.XMax) / 2, (value.YMin + value.YMax) / 2);
            }
        }

        private static double ZoomFor(TGIS_Extent extent, Size size)
        {
            return Math.Min(Math.Max(1, size.Width) / Math.Max(1e-9, extent.XMax - extent.XMin), Math.Max(1, size.Height) / Math.Max(1e-9, extent.YMax - extent.YMin));
        }

        public double FullExtentZoom()
        {
            return ZoomFor(Extent, ClientSize);
        }

        public void FullExtent()
        {
            VisibleExtent = Extent;
        }

        /// <summary>Zooms by the factor, keeping the map point under the screen point in place.</summary>
        public void ZoomBy(double factor, int x, int y, int steps)
        {
            var anchor = ScreenToMap(new System.Drawing.Point(x, y));
            Zoom = _zoom * factor;
            Center = new TGIS_Point(anchor.X - (x - ClientSize.Width / 2.0) / _zoom, anchor.Y + (y - ClientSize.Height / 2.0) / _zoom);
        }

        public TGIS_Point ScreenToMap(System.Drawing.Point point)
        {
            return new TGIS_Point(_center.X + (point.X - ClientSize.Width / 2.0) / _zoom, _center.Y - (point.Y - ClientSize.Height / 2.0) / _zoom);
        }

        public System.Drawing.Point MapToScreen(TGIS_Point point)
        {
            return System.Drawing.Point.Round(ToScreen(point.X, point.Y, _center, _zoom, ClientSize));
        }

        private static PointF ToScreen(double x, double y, TGIS_Point center, double zoom, Size size)
        {
            return new PointF((float)(size.Width / 2.0 + (x - center.X) * zoom), (float)(size.Height / 2.0 - (y - center.Y) * zoom));
        }

        public TGIS_LayerAbstract Get(string name)
        {
            return Items.FirstOrDefault(l => string.Equals(l.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Adds the layer on top (the lowest ZOrder is the front); LayerAdd is raised
        /// before the layer reads its file.</summary>
        public void Add(TGIS_LayerAbstract layer)
        {
            layer.ViewerWnd = this;
            layer.ZOrder = Items.Count == 0 ? 0 : Items.Min(l => l.ZOrder) - 1;
            Items.Add(layer);
            var handler = LayerAdd;
            if (handler != null)
            {
                handler(this, new TGIS_LayerEventArgs(layer));
            }
            layer.Load();
            Invalidate();
        }

        public void Delete(string name)
        {
            var layer = Get(name);
            if (layer == null)
            {
                return;
            }
            var handler = LayerDelete;
            if (handler != null)
            {
                handler(this, new TGIS_LayerEventArgs(layer));
            }
            Items.Remove(layer);
            layer.ViewerWnd = null;
            Invalidate();
        }

        public void Lock()
        {
            _lock++;
        }

        public void Unlock()
        {
            _lock = Math.Max(0, _lock - 1);
            Invalidate();
        }

        /// <summary>Redraws now.</summary>
        public new void Update()
        {
            Invalidate();
            base.Update();
        }

        public void SetCSByEPSG(int epsg)
        {
            CS = TGIS_CSFactory.ByEPSG(epsg);
        }

        public void SetCSByWKT(string wkt)
        {
            CS = TGIS_CSFactory.ByWKT(wkt);
        }

        /// <summary>
        /// Opens a project: an XML list of layers, each with its file path (relative to the
        /// project), name, caption, order, visibility, opacity and main drawing parameters.
        /// </summary>
        public void Open(string path)
        {
            Close();
            _projectPath = path;
            var folder = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(path));
            foreach (var element in XDocument.Load(path).Root.Elements("layer"))
            {
                var file = System.IO.Path.Combine(folder, (string)element.Attribute("path"));
                TGIS_LayerAbstract layer = file.EndsWith(".shp", StringComparison.OrdinalIgnoreCase) ? new TGIS_LayerSHP() : (TGIS_LayerAbstract)new TGIS_LayerTIFF();
                layer.Path = file;
                layer.Name = (string)element.Attribute("name");
                layer.Caption = (string)element.Attribute("caption");
                layer.Active = (bool)element.Attribute("active");
                layer.Transparency = (int)element.Attribute("transparency");
                var vector = layer as TGIS_LayerVector;
                if (vector != null)
                {
                    vector.Params.Area.Color = Color.FromArgb((int)element.Attribute("areaColor"));
                    vector.Params.Area.OutlineColor = Color.FromArgb((int)element.Attribute("outlineColor"));
                    vector.Params.Marker.Color = Color.FromArgb((int)element.Attribute("markerColor"));
                    vector.Params.Marker.Size = (int)element.Attribute("markerSize");
                    vector.Params.Labels.Field = (string)element.Attribute("labelField");
                    vector.Params.Labels.Visible = (bool)element.Attribute("labelVisible");
                }
                Add(layer);
                layer.ZOrder = (int)element.Attribute("order");
            }
            FullExtent();
        }

        public void Close()
        {
            foreach (var layer in Items.ToList())
            {
                Delete(layer.Name);
            }
            _projectPath = null;
        }

        /// <summary>Writes every changed shapefile layer, then the project file when one is open.</summary>
        public void SaveAll()
        {
            foreach (var layer in Items.OfType<TGIS_LayerSHP>().Where(l => l.Modified))
            {
                layer.SaveAll();
            }
            if (_projectPath == null)
            {
                return;
            }
            var folder = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(_projectPath));
            var root = new XElement("ttkgp");
            foreach (var layer in Items.Where(l => !string.IsNullOrEmpty(l.Path)))
            {
                var file = System.IO.Path.GetFullPath(layer.Path);
                var element = new XElement("layer",
                    new XAttribute("path", file.StartsWith(folder + System.IO.Path.DirectorySeparatorChar) ? file.Substring(folder.Length + 1) : file),
                    new XAttribute("name", layer.Name), new XAttribute("caption", layer.Caption ?? string.Empty),
                    new XAttribute("order", layer.ZOrder), new XAttribute("active", layer.Active), new XAttribute("transparency", layer.Transparency));
                var vector = layer as TGIS_LayerVector;
                if (vector != null)
                {
                    element.Add(new XAttribute("areaColor", vector.Params.Area.Color.ToArgb()), new XAttribute("outlineColor", vector.Params.Area.OutlineColor.ToArgb()),
                        new XAttribute("markerColor", vector.Params.Marker.Color.ToArgb()), new XAttribute("markerSize", vector.Params.Marker.Size),
                        new XAttribute("labelField", vector.Params.Labels.Field ?? string.Empty), new XAttribute("labelVisible", vector.Params.Labels.Visible));
                }
                root.Add(element);
            }
            new XDocument(root).Save(_projectPath);
        }

        /// <summary>Draws the extent into a PNG, JPEG (quality = compression), TIFF or BMP file, by extension.</summary>
        public void ExportToImage(string path, TGIS_Extent extent, int width, int height, int compression, int subformat, int dpi)
        {
            using (var bitmap = new Bitmap(width, height))
            {
                if (dpi > 0)
                {
                    bitmap.SetResolution(dpi, dpi);
                }
                using (var g = Graphics.FromImage(bitmap))
                {
                    g.Clear(BackColor);
                    Render(g, new Size(width, height), new TGIS_Point((extent.XMin + extent.XMax) / 2, (extent.YMin + extent.YMax) / 2), ZoomFor(extent, new Size(width, height)));
                }
                var extension = System.IO.Path.GetExtension(path).ToLowerInvariant();
                if (extension == ".jpg" || extension == ".jpeg")
                {
                    var parameters = new EncoderParameters(1);
                    parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)compression);
                    bitmap.Save(path, ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid), parameters);
                }
                else
                {
                    bitmap.Save(path, extension == ".tif" || extension == ".tiff" ? ImageFormat.Tiff : extension == ".bmp" ? ImageFormat.Bmp : ImageFormat.Png);
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (_lock > 0)
            {
                return;
            }
            _wholePaint = e.ClipRectangle.Contains(ClientRectangle);
            Render(e.Graphics, ClientSize, _center, _zoom);
            if (_zoomRectangle.HasValue)
            {
                e.Graphics.DrawRectangle(Pens.Black, _zoomRectangle.Value);
            }
            base.OnPaint(e);
        }

        /// <summary>
        /// AfterPaint is raised once the double-buffered drawing is on the screen, so what it draws
        /// stays; a part repaint is made whole first, as AfterPaint draws over the whole window.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            var handler = AfterPaint;
            if (m.Msg == 0x000F && handler != null && _lock == 0 && !_wholePaint)
            {
                _wholePaint = true;
                Invalidate();
            }
            else if (m.Msg == 0x000F && handler != null && _lock == 0)
            {
                using (var g = CreateGraphics())
                {
                    handler(this, new PaintEventArgs(g, ClientRectangle));
                }
            }
        }

        /// <summary>A map opened before the window had a size is fitted once it gets one.</summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            if (!_sized && ClientSize.Width > 1 && ClientSize.Height > 1)
            {
                _sized = true;
                if (!IsEmpty)
                {
                    FullExtent();
                }
            }
            base.OnSizeChanged(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            _mouseDown = e.Location;
            _centerAtMouseDown = _center;
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && Mode == TGIS_ViewerMode.Drag)
            {
                Center = new TGIS_Point(_centerAtMouseDown.X - (e.X - _mouseDown.X) / _zoom, _centerAtMouseDown.Y + (e.Y - _mouseDown.Y) / _zoom);
            }
            else if (e.Button == MouseButtons.Left && Mode == TGIS_ViewerMode.Zoom)
            {
                _zoomRectangle = Rectangle.FromLTRB(Math.Min(e.X, _mouseDown.X), Math.Min(e.Y, _mouseDown.Y), Math.Max(e.X, _mouseDown.X), Math.Max(e.Y, _mouseDown.Y));
                Invalidate();
            }
            base.OnMouseMove(e);
        }

        /// <summary>
        /// Zoom mode: a dragged rectangle becomes the view, a click zooms in twice. Select mode: a
        /// click selects the nearest shape of the topmost visible vector layer under it.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && Mode == TGIS_ViewerMode.Zoom)
            {
                var r = _zoomRectangle;
                _zoomRectangle = null;
                if (r.HasValue && r.Value.Width > 3 && r.Value.Height > 3)
                {
                    TGIS_Point a = ScreenToMap(new System.Drawing.Point(r.Value.Left, r.Value.Bottom)), b = ScreenToMap(new System.Drawing.Point(r.Value.Right, r.Value.Top));
                    VisibleExtent = new TGIS_Extent(a.X, a.Y, b.X, b.Y);
                }
                else
                {
                    ZoomBy(2, e.X, e.Y, 0);
                }
            }
            else if (e.Button == MouseButtons.Left && Mode == TGIS_ViewerMode.Select)
            {
                var point = ScreenToMap(e.Location);
                foreach (var layer in Items.OfType<TGIS_LayerVector>().OrderBy(l => l.ZOrder))
                {
                    var shape = layer.Locate(point, 3 / _zoom);
                    if (shape != null)
                    {
                        layer.Items.ForEach(s => s.IsSelected = s == shape);
                        Invalidate();
                        break;
                    }
                }
            }
            base.OnMouseUp(e);
        }

        /// <summary>Draws the active layers from the back (the highest ZOrder) to the front, then
        /// their labels on top.</summary>
        private void Render(Graphics g, Size size, TGIS_Point center, double zoom)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            Func<double, double, PointF> toScreen = (x, y) => ToScreen(x, y, center, zoom, size);
            var layers = Items.Where(l => l.Active).OrderByDescending(l => l.ZOrder).ToList();
            foreach (var layer in layers)
            {
                var alpha = Math.Max(0, Math.Min(255, layer.Transparency * 255 / 100));
                var pixel = layer as TGIS_LayerPixel;
                TGIS_Extent extent = new TGIS_Extent();
                var image = pixel != null ? pixel.Projected(out extent) : null;
                if (image != null)
                {
                    PointF a = toScreen(extent.XMin, extent.YMax), b = toScreen(extent.XMax, extent.YMin);
                    var attributes = new ImageAttributes();
                    attributes.SetColorMatrix(new ColorMatrix { Matrix33 = alpha / 255f });
                    g.DrawImage(image, new[] { a, new PointF(b.X, a.Y), new PointF(a.X, b.Y) }, new RectangleF(0, 0, image.Width, image.Height), GraphicsUnit.Pixel, attributes);
                }
                var vector = layer as TGIS_LayerVector;
                if (vector != null)
                {
                    foreach (var shape in vector.Items.Where(s => s.DrawParams.Visible))
                    {
                        DrawShape(g, shape, toScreen, alpha);
                    }
                }
            }
            foreach (var vector in layers.OfType<TGIS_LayerVector>())
            {
                foreach (var shape in vector.Items.Where(s => s.DrawParams.Visible))
                {
                    DrawLabel(g, shape, toScreen);
                }
            }
        }

        private void DrawShape(Graphics g, TGIS_Shape shape, Func<double, double, PointF> toScreen, int alpha)
        {
            var p = shape.DrawParams;
            var geometry = shape.Geometry;
            for (int i = 0; i < geometry.NumGeometries; i++)
            {
                var part = geometry.GetGeometryN(i);
                var polygon = part as Polygon;
                if (polygon != null && !polygon.IsEmpty)
                {
                    using (var path = new GraphicsPath(FillMode.Alternate))
                    {
                        foreach (var ring in new[] { polygon.ExteriorRing }.Concat(polygon.InteriorRings))
                        {
                            path.AddPolygon(ring.Coordinates.Select(c => toScreen(c.X, c.Y)).ToArray());
                        }
                        if (p.Area.Pattern == TGIS_BrushStyle.Solid)
                        {
                            using (var brush = new SolidBrush(Color.FromArgb(alpha * p.Area.Color.A / 255, p.Area.Color)))
                            {
                                g.FillPath(brush, path);
                            }
                        }
                        if (shape.IsSelected)
                        {
                            using (var brush = new SolidBrush(Color.FromArgb(SelectionTransparency * 255 / 100, SelectionColor)))
                            {
                                g.FillPath(brush, path);
                            }
                        }
                        using (var pen = new Pen(Color.FromArgb(alpha * p.Area.OutlineColor.A / 255, p.Area.OutlineColor), Math.Max(1, Math.Abs(p.Area.OutlineWidth))))
                        {
                            g.DrawPath(pen, path);
                        }
                    }
                }
                else if (part is LineString && part.NumPoints > 1)
                {
                    using (var pen = new Pen(Color.FromArgb(alpha, p.Line.Color), Math.Max(1, p.Line.Width)))
                    {
                        g.DrawLines(pen, part.Coordinates.Select(c => toScreen(c.X, c.Y)).ToArray());
                    }
                }
                else if (part is NetTopologySuite.Geometries.Point && !part.IsEmpty && p.Marker.Size != 0)
                {
                    DrawMarker(g, p.Marker, toScreen(part.Coordinate.X, part.Coordinate.Y), alpha, shape.IsSelected);
                }
            }
        }

        private void DrawMarker(Graphics g, TGIS_ParamsMarker marker, PointF at, int alpha, bool selected)
        {
            float r = Math.Abs(marker.Size) / 2f;
            if (marker.Symbol != null && marker.Symbol.Image != null)
            {
                g.DrawImage(marker.Symbol.Image, at.X - r, at.Y - r, 2 * r, 2 * r);
                return;
            }
            var points = new[] { new PointF(at.X - r, at.Y - r), new PointF(at.X + r, at.Y - r), new PointF(at.X + r, at.Y + r), new PointF(at.X - r, at.Y + r) };
            switch (marker.Style)
            {
                case TGIS_MarkerStyle.TriangleUp:
                    points = new[] { new PointF(at.X, at.Y - r), new PointF(at.X + r, at.Y + r), new PointF(at.X - r, at.Y + r) };
                    break;
                case TGIS_MarkerStyle.TriangleDown:
                    points = new[] { new PointF(at.X - r, at.Y - r), new PointF(at.X + r, at.Y - r), new PointF(at.X, at.Y + r) };
                    break;
                case TGIS_MarkerStyle.TriangleLeft:
                    points = new[] { new PointF(at.X - r, at.Y), new PointF(at.X + r, at.Y - r), new PointF(at.X + r, at.Y + r) };
                    break;
                case TGIS_MarkerStyle.TriangleRight:
                    points = new[] { new PointF(at.X - r, at.Y - r), new PointF(at.X + r, at.Y), new PointF(at.X - r, at.Y + r) };
                    break;
                case TGIS_MarkerStyle.Cross:
                    points = new[] { new PointF(at.X - r, at.Y), new PointF(at.X + r, at.Y), new PointF(at.X, at.Y), new PointF(at.X, at.Y - r), new PointF(at.X, at.Y + r), new PointF(at.X, at.Y) };
                    break;
                case TGIS_MarkerStyle.DiagCross:
                    points = new[] { points[0], points[2], at, points[1], points[3], at };
                    break;
            }
            using (var brush = new SolidBrush(Color.FromArgb(alpha, selected ? SelectionColor : marker.Color)))
            using (var pen = new Pen(Color.FromArgb(alpha, marker.Style == TGIS_MarkerStyle.Cross || marker.Style == TGIS_MarkerStyle.DiagCross ? marker.Color : marker.OutlineColor), Math.Max(1, Math.Abs(marker.OutlineWidth))))
            {
                if (marker.Style == TGIS_MarkerStyle.Circle)
                {
                    g.FillEllipse(brush, at.X - r, at.Y - r, 2 * r, 2 * r);
                    g.DrawEllipse(pen, at.X - r, at.Y - r, 2 * r, 2 * r);
                }
                else if (marker.Style == TGIS_MarkerStyle.Cross || marker.Style == TGIS_MarkerStyle.DiagCross)
                {
                    g.DrawLines(pen, points);
                }
                else
                {
                    g.FillPolygon(brush, points);
                    g.DrawPolygon(pen, points);
                }
            }
        }

        /// <summary>The label text is Value, or else the shape's value of Field; it sits on the shape as Position says.</summary>
        private static void DrawLabel(Graphics g, TGIS_Shape shape, Func<double, double, PointF> toScreen)
        {
            var p = shape.DrawParams.Labels;
            var text = !string.IsNullOrEmpty(p.Value) ? p.Value : string.IsNullOrEmpty(p.Field) ? null : Convert.ToString(shape.GetField(p.Field), CultureInfo.CurrentCulture);
            if (!p.Visible || string.IsNullOrEmpty(text) || shape.IsEmpty)
            {
                return;
            }
            var anchor = shape.ShapeType == TGIS_ShapeType.Point ? shape.Geometry.Coordinate : shape.Geometry.InteriorPoint.Coordinate;
            var at = toScreen(anchor.X, anchor.Y);
            var size = g.MeasureString(text, p.Font);
            var position = (int)p.Position;
            int bit = 0;
            while (bit < 9 && (position & (1 << bit)) == 0)
            {
                bit++;
            }
            if (bit == 9)
            {
                bit = 4;
            }
            // Columns left, centre, right and rows upper, middle, lower of the anchor.
            var box = new RectangleF(bit % 3 == 0 ? -size.Width : bit % 3 == 1 ? -size.Width / 2 : 0, bit / 3 == 0 ? -size.Height : bit / 3 == 1 ? -size.Height / 2 : 0, size.Width, size.Height);
            var state = g.Save();
            g.TranslateTransform(at.X, at.Y);
            g.RotateTransform((float)(-p.Rotate * 180 / Math.PI));
            if (p.Pattern == TGIS_BrushStyle.Solid)
            {
                using (var brush = new SolidBrush(p.Color))
                {
                    g.FillRectangle(brush, box);
                }
            }
            else if (p.Color.A != 0)
            {
                // A clear pattern leaves a halo of Color around the text.
                using (var brush = new SolidBrush(p.Color))
                {
                    for (int dx = -2; dx <= 2; dx++)
                    {
                        for (int dy = -2; dy <= 2; dy++)
                        {
                            g.DrawString(text, p.Font, brush, box.X + dx, box.Y + dy);
                        }
                    }
                }
            }
            if (p.OutlinePattern == TGIS_BrushStyle.Solid)
            {
                using (var pen = new Pen(p.OutlineColor))
                {
                    g.DrawRectangle(pen, box.X, box.Y, box.Width, box.Height);
                }
            }
            using (var brush = new SolidBrush(p.FontColor))
            {
                g.DrawString(text, p.Font, brush, box.Location);
            }
            g.Restore(state);
        }
    }
}
