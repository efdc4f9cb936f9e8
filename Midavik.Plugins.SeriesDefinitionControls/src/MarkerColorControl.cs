/*
 * A swatch control that paints the current marker colour as a framed rectangle. A click opens the
 * standard colour dialog to pick a new colour.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Midavik.Plugins.SeriesDefinitionControls
{
	/// <summary>
	/// A swatch of the marker colour; a click opens the colour dialog.
	/// </summary>
	public class MarkerColorControl : DevExpress.XtraEditors.XtraUserControl
	{
		private Color _markerColor = Color.Empty;

		public MarkerColorControl()
		{
			SetStyle(ControlStyles.ResizeRedraw, true);
		}

		public Color MarkerColor
		{
			get { return _markerColor; }
			set { _markerColor = value; Invalidate(); }
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			using (ColorDialog dialog = new ColorDialog())
			{
				dialog.Color = _markerColor;
				// Cancel keeps the old colour. OK assigns through the property, so the swatch
				// repaints.
				if (dialog.ShowDialog(this) == DialogResult.OK)
					MarkerColor = dialog.Color;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Rectangle r = new Rectangle(2, 2, ClientSize.Width - 5, ClientSize.Height - 5);
			// Color.Empty, the starting value, draws only the grey frame, so an unset colour shows
			// as an empty box.
			if (!_markerColor.IsEmpty)
				using (SolidBrush brush = new SolidBrush(_markerColor))
					e.Graphics.FillRectangle(brush, r);
			e.Graphics.DrawRectangle(Pens.Gray, r);
		}
	}
}
