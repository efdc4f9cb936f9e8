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
    /// The Print tab of the backstage: a preview of the map. For now the preview is the viewer
    /// control drawn to a bitmap; the legend is kept for when it is drawn too.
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
            var bmp = new Bitmap(_viewer.Width, _viewer.Height);
            _viewer.DrawToBitmap(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height));
            var path = Path.Combine(Path.GetTempPath(), "tm_print_preview_" + Process.GetCurrentProcess().Id + ".png");
            bmp.Save(path, ImageFormat.Png);
            _preview.Image = bmp;
            return path;
        }
    }
}
