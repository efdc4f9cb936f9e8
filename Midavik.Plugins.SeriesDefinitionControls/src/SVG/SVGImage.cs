using System;
using System.Drawing;
using System.Windows.Forms;
using Svg;

namespace Midavik.Plugins.SeriesDefinitionControls.SVG
{
	/// <summary>
	/// Preview of an SVG marker file, hosted in an ElementHost. The file is drawn with the Svg
	/// package, fitted into the control (ControlSize) or into the requested Width x Height
	/// (SizeToRequestedSize), keeping its proportions.
	/// </summary>
	public class SVGImage : Control
	{
		public enum eSizeType
		{
			SizeToRequestedSize,
			ControlSize
		}

		private SvgDocument _document;

		public SVGImage()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
		}

		public eSizeType SizeType { get; set; }

		/// <summary>
		/// The requested size, used by SizeToRequestedSize.
		/// </summary>
		public new double Width { get; set; }

		public new double Height { get; set; }

		/// <summary>
		/// Loads the file and redraws; a file that cannot be read leaves the preview blank.
		/// </summary>
		public void SetImage(string path)
		{
			try
			{
				_document = SvgDocument.Open(path);
			}
			catch (Exception)
			{
				_document = null;
			}
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (_document == null)
				return;
			SizeF box = SizeType == eSizeType.ControlSize ? (SizeF)ClientSize : new SizeF((float)Width, (float)Height);
			SizeF size = _document.GetDimensions();
			if (box.Width < 1 || box.Height < 1 || size.Width <= 0 || size.Height <= 0)
				return;
			float scale = Math.Min(box.Width / size.Width, box.Height / size.Height);
			int w = Math.Max(1, (int)(size.Width * scale)), h = Math.Max(1, (int)(size.Height * scale));
			using (Bitmap bitmap = _document.Draw(w, h))
			{
				if (bitmap != null)
					e.Graphics.DrawImage(bitmap, (ClientSize.Width - w) / 2, (ClientSize.Height - h) / 2, w, h);
			}
		}
	}
}
