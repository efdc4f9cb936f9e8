// Stand-in for the DevExpress.XtraBars.Ribbon gallery (DevExpress WinForms is not served): a
// control listing its items one per row, caption in bold over the description; a click on a row
// raises the item's ItemClick.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars.Ribbon.Gallery;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraBars.Ribbon
{
    public enum GallerySizeMode { None, Vertical }

    public class GalleryItemClickEventArgs : EventArgs
    {
        public GalleryItemClickEventArgs(GalleryItem item)
        {
            Item = item;
        }
        public GalleryItem Item { get; private set; }
    }

    public delegate void GalleryItemClickEventHandler(object sender, GalleryItemClickEventArgs e);

    public class GalleryItem
    {
        private string _caption, _description;
        public string Caption { get { return _caption; } set { _caption = value; Changed(); } }
        public string Description { get { return _description; } set { _description = value; Changed(); } }
        public event GalleryItemClickEventHandler ItemClick;
        internal GalleryItemGroup Group { get; set; }

        internal void OnItemClick()
        {
            if (ItemClick != null)
                ItemClick(this, new GalleryItemClickEventArgs(this));
        }

        private void Changed()
        {
            if (Group != null)
                Group.Changed();
        }
    }

    public class GalleryItemCollection : Collection<GalleryItem>
    {
        private readonly GalleryItemGroup _group;
        internal GalleryItemCollection(GalleryItemGroup group)
        {
            _group = group;
        }
        public void AddRange(GalleryItem[] items)
        {
            foreach (var item in items)
                Add(item);
        }
        protected override void InsertItem(int index, GalleryItem item)
        {
            item.Group = _group;
            base.InsertItem(index, item);
            _group.Changed();
        }
    }

    public class GalleryItemGroup
    {
        public GalleryItemGroup()
        {
            Items = new GalleryItemCollection(this);
        }
        public GalleryItemCollection Items { get; private set; }
        internal GalleryControl Control { get; set; }

        internal void Changed()
        {
            if (Control != null)
                Control.RefreshItems();
        }
    }

    public class GalleryItemGroupCollection : Collection<GalleryItemGroup>
    {
        private readonly GalleryControl _control;
        internal GalleryItemGroupCollection(GalleryControl control)
        {
            _control = control;
        }
        public void AddRange(GalleryItemGroup[] groups)
        {
            foreach (var group in groups)
                Add(group);
        }
        protected override void InsertItem(int index, GalleryItemGroup group)
        {
            group.Control = _control;
            base.InsertItem(index, group);
            _control.RefreshItems();
        }
    }

    /// <summary>The gallery of a GalleryControl: its groups and display settings.</summary>
    public class GalleryControlGallery
    {
        internal GalleryControlGallery(GalleryControl control)
        {
            Groups = new GalleryItemGroupCollection(control);
            Appearance = new GalleryAppearances();
            ColumnCount = 1;
        }
        public GalleryItemGroupCollection Groups { get; private set; }
        /// <summary>
        /// The appearances are stored but ignored in this stub. OnPaint always draws the caption in
        /// bold in the control text colour and the description in gray text, whereas DevExpress
        /// draws items with these appearances.
        /// </summary>
        public GalleryAppearances Appearance { get; private set; }
        public bool AutoFitColumns { get; set; }
        public GallerySizeMode AutoSize { get; set; }
        public Color BackColor { get; set; }
        /// <summary>
        /// ColumnCount is stored but never read: RefreshItems always lays out one item per row
        /// across the full width, whereas the DevExpress gallery arranges items in columns.
        /// </summary>
        public int ColumnCount { get; set; }
        public int DistanceItemImageToText { get; set; }
        public bool DrawImageBackground { get; set; }
        public bool FixedImageSize { get; set; }
        public Locations ItemImageLocation { get; set; }
        public bool ShowGroupCaption { get; set; }
        /// <summary>
        /// ShowItemText and the other display flags here have no effect in this stub, which always
        /// draws captions and descriptions. DevExpress shows item text only when ShowItemText is
        /// true.
        /// </summary>
        public bool ShowItemText { get; set; }
        public ShowScrollBar ShowScrollBar { get; set; }
    }

    /// <summary>A gallery shown as a drop-down; the code only creates one in a designer.</summary>
    public class GalleryDropDown : Component, ISupportInitialize
    {
        public GalleryDropDown(IContainer container)
        {
            container.Add(this);
        }
        public string Name { get; set; }
        public object Manager { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class GalleryControl : Control, ISupportInitialize
    {
        private const int RowPadding = 6;
        private readonly List<KeyValuePair<Rectangle, GalleryItem>> _rows = new List<KeyValuePair<Rectangle, GalleryItem>>();
        private GalleryItem _hovered;

        public GalleryControl()
        {
            Gallery = new GalleryControlGallery(this);
            DoubleBuffered = true;
        }
        public GalleryControlGallery Gallery { get; private set; }
        public BorderStyles BorderStyle { get; set; }
        public int DesignGalleryGroupIndex { get; set; }
        public int DesignGalleryItemIndex { get; set; }
        public void BeginInit() { }
        public void EndInit()
        {
            RefreshItems();
        }

        /// <summary>Lays out one row per item and, with a vertical auto size, fits the height to them.</summary>
        internal void RefreshItems()
        {
            _rows.Clear();
            int y = 0;
            using (var bold = new Font(Font, FontStyle.Bold))
            {
                foreach (var group in Gallery.Groups)
                {
                    foreach (var item in group.Items)
                    {
                        int height = TextRenderer.MeasureText(item.Caption ?? " ", bold).Height
                                     + TextRenderer.MeasureText(item.Description ?? " ", Font).Height + 2 * RowPadding;
                        _rows.Add(new KeyValuePair<Rectangle, GalleryItem>(new Rectangle(0, y, Width, height), item));
                        y += height;
                    }
                }
            }
            if (Gallery.AutoSize == GallerySizeMode.Vertical)
                Height = y;
            Invalidate();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (_rows.Count > 0 && _rows[0].Key.Width != Width)
                RefreshItems();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (var bold = new Font(Font, FontStyle.Bold))
            {
                foreach (var row in _rows)
                {
                    var r = row.Key;
                    if (row.Value == _hovered)
                        e.Graphics.FillRectangle(SystemBrushes.ControlLight, r);
                    int captionHeight = TextRenderer.MeasureText(row.Value.Caption ?? " ", bold).Height;
                    TextRenderer.DrawText(e.Graphics, row.Value.Caption, bold, new Point(r.X + RowPadding, r.Y + RowPadding), SystemColors.ControlText);
                    TextRenderer.DrawText(e.Graphics, row.Value.Description, Font, new Point(r.X + RowPadding, r.Y + RowPadding + captionHeight), SystemColors.GrayText);
                }
            }
        }

        private GalleryItem ItemAt(Point p)
        {
            foreach (var row in _rows)
            {
                if (row.Key.Contains(p))
                    return row.Value;
            }
            return null;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            var item = ItemAt(e.Location);
            if (item != _hovered)
            {
                _hovered = item;
                Cursor = item != null ? Cursors.Hand : Cursors.Default;
                Invalidate();
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            _hovered = null;
            Invalidate();
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            var item = ItemAt(e.Location);
            if (item != null)
                item.OnItemClick();
        }
    }
}

namespace DevExpress.XtraBars.Ribbon.Gallery
{
    public enum ShowScrollBar { Auto, Show, Hide }

    /// <summary>Appearances of a gallery's items in their three states.</summary>
    public class GalleryAppearances
    {
        public GalleryAppearances()
        {
            ItemCaptionAppearance = new StateAppearances();
            ItemDescriptionAppearance = new StateAppearances();
        }
        public StateAppearances ItemCaptionAppearance { get; private set; }
        public StateAppearances ItemDescriptionAppearance { get; private set; }
    }

    public class StateAppearances
    {
        public StateAppearances()
        {
            Normal = new AppearanceObject();
            Hovered = new AppearanceObject();
            Pressed = new AppearanceObject();
        }
        public AppearanceObject Normal { get; private set; }
        public AppearanceObject Hovered { get; private set; }
        public AppearanceObject Pressed { get; private set; }
    }

    /// <summary>The scrolling client of a GalleryControl; the control draws its items itself.</summary>
    public class GalleryControlClient : Control
    {
        public GalleryControlClient()
        {
            Visible = false;
        }
        public GalleryControl GalleryControl { get; set; }
    }
}
