/*
 * A control that draws the current marker style as a black symbol. On click it offers the eight
 * styles as a menu of small drawn icons, and choosing one sets MarkerStyle and repaints. OnPaint
 * and the menu icons both use DrawMarker, so the same number always gives the same shape in both
 * places.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Midavik.Plugins.SeriesDefinitionControls
{
	/// <summary>
	/// Shows a marker style and lets the user pick another from a menu. MarkerStyle is -1 for none,
	/// or 0..7 for the map's marker styles in their order: box, circle, cross, diagonal cross,
	/// triangles up, down, left and right.
	/// </summary>
	public class MarkerStyleControl : DevExpress.XtraEditors.XtraUserControl
	{
		private const int StyleCount = 8;
		private int _markerStyle = -1;

		public MarkerStyleControl()
		{
			SetStyle(ControlStyles.ResizeRedraw, true);
		}

		public int MarkerStyle
		{
			get { return _markerStyle; }
			set { _markerStyle = value; Invalidate(); }
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			ContextMenuStrip menu = new ContextMenuStrip();
			for (int style = 0; style < StyleCount; style++)
			{
				Bitmap image = new Bitmap(16, 16);
				using (Graphics g = Graphics.FromImage(image))
					DrawMarker(g, style, new Rectangle(2, 2, 12, 12));
				// Copies the loop variable so each menu handler keeps its own style. Capturing
				// style itself would give every item the value it has after the loop, 8.
				int chosen = style;
				menu.Items.Add(null, image, (s, a) => MarkerStyle = chosen);
			}
			menu.Show(this, 0, Height);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// Uses the smaller client side minus 6 as the symbol size, centred horizontally and 3
			// pixels from the top. For example, a 40x24 client gives an 18-pixel square at x=11.
			int side = Math.Min(ClientSize.Width, ClientSize.Height) - 6;
			if (side > 0)
				DrawMarker(e.Graphics, _markerStyle, new Rectangle((ClientSize.Width - side) / 2, 3, side, side));
		}

		private static void DrawMarker(Graphics g, int style, Rectangle r)
		{
			int cx = r.Left + r.Width / 2, cy = r.Top + r.Height / 2;
			// Any style outside 0..7, including -1 for no marker, matches no case and draws
			// nothing.
			switch (style)
			{
				case 0: g.FillRectangle(Brushes.Black, r); break;
				case 1: g.FillEllipse(Brushes.Black, r); break;
				case 2:
					g.DrawLine(Pens.Black, cx, r.Top, cx, r.Bottom);
					g.DrawLine(Pens.Black, r.Left, cy, r.Right, cy);
					break;
				case 3:
					g.DrawLine(Pens.Black, r.Left, r.Top, r.Right, r.Bottom);
					g.DrawLine(Pens.Black, r.Left, r.Bottom, r.Right, r.Top);
					break;
				case 4: g.FillPolygon(Brushes.Black, new[] { new Point(cx, r.Top), new Point(r.Right, r.Bottom), new Point(r.Left, r.Bottom) }); break;
				case 5: g.FillPolygon(Brushes.Black, new[] { new Point(r.Left, r.Top), new Point(r.Right, r.Top), new Point(cx, r.Bottom) }); break;
				case 6: g.FillPolygon(Brushes.Black, new[] { new Point(r.Left, cy), new Point(r.Right, r.Top), new Point(r.Right, r.Bottom) }); break;
				case 7: g.FillPolygon(Brushes.Black, new[] { new Point(r.Left, r.Top), new Point(r.Right, cy), new Point(r.Left, r.Bottom) }); break;
			}
		}
	}
}
