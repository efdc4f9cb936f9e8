using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using PribeTia.Framework.LayerDataLib.LegendViews;
using TatukGIS.NDK.WinForms;

namespace Midavik.Apps.MidavikMain.Print
{
    /// <summary>
    /// The Print tab of the backstage: a preview of the map, the viewer control drawn to a bitmap,
    /// with the legend of the visible thematic layers beside it.
    /// </summary>
    public class PrintControl : XtraUserControl
    {
        private readonly PictureBox _preview = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom };
        private TGIS_ViewerWnd _viewer;
        private LegendViewHandler _legendView;

        public PrintControl()
        {
            Controls.Add(_preview);
        }

        public void AssignMapCtrl(TGIS_ViewerWnd viewer, LegendViewHandler legendView)
        {
            _viewer = viewer;
            _legendView = legendView;
        }

        /// <summary>
        /// Draws the viewer into a bitmap, shows it and saves it as a PNG in the temporary folder.
        /// Returns the PNG's path, or null (and an empty preview) when there is no viewer to draw.
        /// </summary>
        public string GeneratePreview()
        {
            if (_preview.Image != null)
            {
                _preview.Image.Dispose();
                _preview.Image = null;
            }
            if (_viewer == null || _viewer.Width <= 0 || _viewer.Height <= 0)
            {
                return null;
            }
            var legendWidth = _legendView == null || _legendView.LegendLayers.Count == 0 ? 0 : 220;
            var bmp = new Bitmap(_viewer.Width + legendWidth, _viewer.Height);
            _viewer.DrawToBitmap(bmp, new Rectangle(0, 0, _viewer.Width, _viewer.Height));
            if (legendWidth > 0)
            {
                DrawLegend(bmp, _viewer.Width);
            }
            var path = Path.Combine(Path.GetTempPath(), "tm_print_preview_" + Process.GetCurrentProcess().Id + ".png");
            bmp.Save(path, ImageFormat.Png);
            _preview.Image = bmp;
            return path;
        }

        /// <summary>
        /// Draws each legend layer's caption and definition, then a colour swatch and text per item,
        /// in a white column starting at x.
        /// </summary>
        private void DrawLegend(Bitmap bmp, int x)
        {
            using (var g = Graphics.FromImage(bmp))
            using (var bold = new Font(Font, FontStyle.Bold))
            {
                g.FillRectangle(Brushes.White, x, 0, bmp.Width - x, bmp.Height);
                float y = 8;
                foreach (LegendLayer layer in _legendView.LegendLayers)
                {
                    g.DrawString(layer.Caption, bold, Brushes.Black, x + 8, y);
                    y += bold.GetHeight(g) + 2;
                    g.DrawString(layer.Definition, Font, Brushes.DimGray, x + 8, y);
                    y += Font.GetHeight(g) + 4;
                    foreach (LegendLayerItem item in layer.LegendItems)
                    {
                        using (var brush = new SolidBrush(item.ItemColor))
                        {
                            g.FillRectangle(brush, x + 12, y, 16, 12);
                        }
                        g.DrawRectangle(Pens.Gray, x + 12, y, 16, 12);
                        g.DrawString(item.ItemText, Font, Brushes.Black, x + 34, y - 1);
                        y += Font.GetHeight(g) + 4;
                    }
                    y += 8;
                }
            }
        }
    }
}
