// Stand-in for DevExpress.XtraReports and DevExpress.XtraPrinting (DevExpress WinForms is not
// served): a report of bands and controls laid out in report units (Dpi per inch), drawn for real
// onto one page image by ExportToImage. The detail band repeats for each record of the report's
// DataSource/DataMember, a DetailReportBand for each record of its DataMember under the current
// record, and bindings copy record properties into the controls' properties.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using DevExpress.Utils;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraPrinting
{
    public enum TextAlignment { TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter, BottomRight }

    public class PaddingInfo
    {
        public PaddingInfo() { }
        public PaddingInfo(int left, int right, int top, int bottom, float dpi)
        {
            Left = left;
            Right = right;
            Top = top;
            Bottom = bottom;
            Dpi = dpi;
        }
        public int Left { get; set; }
        public int Right { get; set; }
        public int Top { get; set; }
        public int Bottom { get; set; }
        public float Dpi { get; set; }
        public bool UseDpi { get; set; }
    }

    public class ImageExportOptions
    {
        public ImageExportOptions()
        {
            Format = ImageFormat.Png;
            Resolution = 96;
        }
        public ImageFormat Format { get; set; }
        public int Resolution { get; set; }
    }

    public class ExportOptions
    {
        public ExportOptions()
        {
            Image = new ImageExportOptions();
        }
        public ImageExportOptions Image { get; private set; }
    }
}

namespace DevExpress.XtraReports.UI
{
    public enum PrintOnPages { AllPages, NotWithReportHeader, NotWithReportFooter, NotWithReportHeaderAndReportFooter, OnlyLastPage }

    public class StylePriority
    {
        public bool UseTextAlignment { get; set; }
        public bool UseFont { get; set; }
        public bool UseBackColor { get; set; }
        public bool UseForeColor { get; set; }
        public bool UsePadding { get; set; }
    }

    /// <summary>Copies the value of a record's property (the last part of DataMember) into a property of its control.</summary>
    public class XRBinding
    {
        /// <summary>
        /// The dataSource argument is dropped, and each binding reads from whatever record is being
        /// drawn, found by the last part of DataMember. DevExpress resolves the binding against the
        /// data source it is given.
        /// </summary>
        public XRBinding(string propertyName, object dataSource, string dataMember)
        {
            PropertyName = propertyName;
            DataMember = dataMember;
        }
        public string PropertyName { get; private set; }
        public string DataMember { get; private set; }
    }

    public class XRBindingCollection : Collection<XRBinding>
    {
        public void AddRange(XRBinding[] bindings)
        {
            foreach (var binding in bindings)
                Add(binding);
        }
    }

    public class XRControlCollection : Collection<XRControl>
    {
        public void AddRange(XRControl[] controls)
        {
            foreach (var control in controls)
                Add(control);
        }
    }

    /// <summary>A rectangle of the report, in units of Dpi per inch, with its colours, font and bound properties.</summary>
    public class XRControl : Component
    {
        public XRControl()
        {
            Dpi = 100F;
            Font = new Font("Times New Roman", 9.75F);
            ForeColor = Color.Black;
            BackColor = Color.Transparent;
            Padding = new PaddingInfo();
            StylePriority = new StylePriority();
            DataBindings = new XRBindingCollection();
            Controls = new XRControlCollection();
            CanGrow = true;
        }
        public string Name { get; set; }
        public string Text { get; set; }
        public float Dpi { get; set; }
        public PointFloat LocationFloat { get; set; }
        public SizeF SizeF { get; set; }
        public float HeightF { get { return SizeF.Height; } set { SizeF = new SizeF(SizeF.Width, value); } }
        public Font Font { get; set; }
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public PaddingInfo Padding { get; set; }
        public StylePriority StylePriority { get; private set; }
        public bool CanGrow { get; set; }
        public bool CanShrink { get; set; }
        public XRBindingCollection DataBindings { get; private set; }
        public XRControlCollection Controls { get; private set; }

        internal RectangleF Bounds { get { return new RectangleF(LocationFloat.X, LocationFloat.Y, SizeF.Width, SizeF.Height); } }

        /// <summary>Applies the bindings to the record and draws the control; the graphics is in units of dpi per inch.</summary>
        internal virtual void Draw(Graphics g, float dpi, object record)
        {
            foreach (var binding in DataBindings)
            {
                var property = TypeDescriptor.GetProperties(this)[binding.PropertyName];
                if (property != null && record != null)
                    property.SetValue(this, XtraReport.GetValue(record, binding.DataMember));
            }
            if (BackColor.A > 0)
                using (var brush = new SolidBrush(BackColor))
                    g.FillRectangle(brush, Bounds);
        }
    }

    public class XRLabel : XRControl
    {
        internal override void Draw(Graphics g, float dpi, object record)
        {
            base.Draw(g, dpi, record);
            // Text is wrapped inside the control's fixed bounds: CanGrow, CanShrink and Padding
            // have no effect here, unlike DevExpress, where a label with CanGrow set grows to fit
            // its text and padding insets it.
            if (string.IsNullOrEmpty(Text))
                return;
            int a = (int)TextAlignment;
            using (var font = new Font(Font.FontFamily, Font.SizeInPoints * dpi / 72F, Font.Style, GraphicsUnit.World))
            using (var brush = new SolidBrush(ForeColor))
            using (var format = new StringFormat { Alignment = (StringAlignment)(a % 3), LineAlignment = (StringAlignment)(a / 3) })
                g.DrawString(Text, font, brush, Bounds, format);
        }
    }

    /// <summary>Draws its ReportSource's bands at its location, scaled from that report's Dpi.</summary>
    public class XRSubreport : XRControl
    {
        public XtraReport ReportSource { get; set; }

        internal override void Draw(Graphics g, float dpi, object record)
        {
            base.Draw(g, dpi, record);
            if (ReportSource == null)
                return;
            var state = g.Save();
            g.TranslateTransform(LocationFloat.X, LocationFloat.Y);
            g.ScaleTransform(dpi / ReportSource.Dpi, dpi / ReportSource.Dpi);
            float y = 0;
            ReportSource.DrawRecords(g, ReportSource.Bands, ReportSource.GetList(ReportSource.DataSource, ReportSource.DataMember), ref y);
            g.Restore(state);
        }
    }

    public class Band : XRControl
    {
        public PrintOnPages PrintOn { get; set; }

        /// <summary>Draws the band's controls with their top at y, then moves y below the band.</summary>
        internal void DrawBand(Graphics g, float dpi, object record, ref float y)
        {
            var state = g.Save();
            g.TranslateTransform(0, y);
            Draw(g, dpi, record);
            foreach (var control in Controls)
                control.Draw(g, dpi, record);
            g.Restore(state);
            y += HeightF;
        }
    }

    public class DetailBand : Band { }

    public class PageHeaderBand : Band
    {
        public string PageRange { get; set; }
    }

    public class PageFooterBand : Band { }

    /// <summary>Bands repeated for each record of DataMember, read from the record of the enclosing detail band.</summary>
    public class DetailReportBand : Band
    {
        public DetailReportBand()
        {
            Bands = new BandCollection();
        }
        public BandCollection Bands { get; private set; }
        public string DataMember { get; set; }
        public int Level { get; set; }
    }

    public class BandCollection : Collection<Band>
    {
        public void AddRange(Band[] bands)
        {
            foreach (var band in bands)
                Add(band);
        }
    }

    public class XtraReport : Band, ISupportInitialize
    {
        public XtraReport()
        {
            Bands = new BandCollection();
            ExportOptions = new ExportOptions();
            Margins = new Margins(100, 100, 100, 100);
            PageWidth = 850;
            PageHeight = 1100;
        }
        public BandCollection Bands { get; private set; }
        public Margins Margins { get; set; }
        public int PageWidth { get; set; }
        public int PageHeight { get; set; }
        public bool Landscape { get; set; }
        public string Version { get; set; }
        public object DataSource { get; set; }
        public string DataMember { get; set; }
        public ExportOptions ExportOptions { get; private set; }
        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>Draws the page (header, details, footer at the bottom) at ExportOptions.Image.Resolution and saves it.</summary>
        public void ExportToImage(string path, ImageFormat format)
        {
            float resolution = ExportOptions.Image.Resolution, scale = resolution / Dpi;
            int width = Landscape ? PageHeight : PageWidth, height = Landscape ? PageWidth : PageHeight;
            using (var bitmap = new Bitmap(Math.Max(1, (int)(width * scale)), Math.Max(1, (int)(height * scale))))
            {
                bitmap.SetResolution(resolution, resolution);
                using (var g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.White);
                    g.ScaleTransform(scale, scale);
                    g.TranslateTransform(Margins.Left, 0);
                    float y = Margins.Top;
                    foreach (var band in Bands)
                        if (band is PageHeaderBand)
                            band.DrawBand(g, Dpi, null, ref y);
                    // All records go onto this one page image, so records that run past the page
                    // bottom are not moved to further pages, and the footer is drawn over whatever
                    // reaches it; DevExpress breaks the document into pages instead.
                    DrawRecords(g, Bands, GetList(DataSource, DataMember), ref y);
                    foreach (var band in Bands)
                        if (band is PageFooterBand)
                        {
                            float footerY = height - Margins.Bottom - band.HeightF;
                            band.DrawBand(g, Dpi, null, ref footerY);
                        }
                }
                bitmap.Save(path, format);
            }
        }

        /// <summary>Draws the detail band once per record (once with no data), each followed by the detail report bands.</summary>
        internal void DrawRecords(Graphics g, BandCollection bands, IEnumerable records, ref float y)
        {
            foreach (var record in records ?? new object[] { null })
                foreach (var band in bands)
                {
                    if (band is DetailBand)
                        band.DrawBand(g, Dpi, record, ref y);
                    var detailReport = band as DetailReportBand;
                    if (detailReport != null && record != null)
                        DrawRecords(g, detailReport.Bands, GetList(record, detailReport.DataMember), ref y);
                }
        }

        internal IEnumerable GetList(object source, string member)
        {
            return (string.IsNullOrEmpty(member) ? source : GetValue(source, member)) as IEnumerable;
        }

        internal static object GetValue(object record, string member)
        {
            if (record == null || string.IsNullOrEmpty(member))
                return null;
            var property = TypeDescriptor.GetProperties(record)[member.Substring(member.LastIndexOf('.') + 1)];
            return property == null ? null : property.GetValue(record);
        }
    }
}
