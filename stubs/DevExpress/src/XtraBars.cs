// Stand-in for DevExpress.XtraBars (DevExpress WinForms is not served): bar items shown as tool
// strip items. Each link of an item to a page group, status bar or popup menu gets its own tool
// strip item, kept in step with the item's caption, image, state and tooltip.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars.Ribbon;

namespace DevExpress.XtraBars
{
    public enum BarButtonStyle { Default, DropDown, Check }
    public enum BarItemLinkAlignment { Default, Left, Right }

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item, BarItemLink link)
        {
            Item = item;
            Link = link;
        }
        public BarItem Item { get; private set; }
        public BarItemLink Link { get; private set; }
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class BarItem : Component
    {
        private string _caption;
        private bool _enabled = true;
        private Image _glyph, _largeGlyph;
        private SuperToolTip _superTip;
        internal readonly List<BarItemLink> Links = new List<BarItemLink>();

        public BarItem()
        {
            ImageIndex = -1;
            LargeImageIndex = -1;
        }
        public string Name { get; set; }
        public int Id { get; set; }
        public object Tag { get; set; }
        public int ImageIndex { get; set; }
        public int LargeImageIndex { get; set; }
        public RibbonItemStyles RibbonStyle { get; set; }
        public string Caption { get { return _caption; } set { _caption = value; UpdateLinks(); } }
        public bool Enabled { get { return _enabled; } set { _enabled = value; UpdateLinks(); } }
        public Image Glyph { get { return _glyph; } set { _glyph = value; UpdateLinks(); } }
        public Image LargeGlyph { get { return _largeGlyph; } set { _largeGlyph = value; UpdateLinks(); } }
        public SuperToolTip SuperTip { get { return _superTip; } set { _superTip = value; UpdateLinks(); } }
        public event ItemClickEventHandler ItemClick;

        /// <summary>The ribbon whose Items hold this item; it gives the images by index.</summary>
        internal RibbonControl Ribbon { get; set; }

        internal virtual ToolStripItem CreateToolStripItem()
        {
            return new ToolStripButton();
        }

        internal void UpdateLinks()
        {
            foreach (var link in Links)
                UpdateToolStripItem(link.ToolStripItem);
        }

        protected virtual void UpdateToolStripItem(ToolStripItem t)
        {
            bool small = RibbonStyle == RibbonItemStyles.SmallWithText || RibbonStyle == RibbonItemStyles.SmallWithoutText;
            t.Text = _caption;
            t.Enabled = _enabled;
            t.AutoToolTip = false;
            t.Image = small ? (_glyph ?? ImageAt(Ribbon == null ? null : Ribbon.Images, ImageIndex))
                : (_largeGlyph ?? ImageAt(Ribbon == null ? null : Ribbon.LargeImages, LargeImageIndex) ?? _glyph);
            t.TextImageRelation = small ? TextImageRelation.ImageBeforeText : TextImageRelation.ImageAboveText;
            t.DisplayStyle = RibbonStyle == RibbonItemStyles.SmallWithoutText ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.ImageAndText;
        }

        private static Image ImageAt(object images, int index)
        {
            var shared = images as SharedImageCollection;
            var collection = shared != null ? shared.ImageSource : images as ImageCollection;
            return collection != null && index >= 0 && index < collection.Images.Count ? collection.Images[index] : null;
        }

        internal ToolStripItem CreateLink(BarItemLink link)
        {
            var t = CreateToolStripItem();
            link.ToolStripItem = t;
            Links.Add(link);
            UpdateToolStripItem(t);
            // The tooltip is read when the pointer enters, as its lines are added after it is set.
            t.MouseEnter += (s, e) => t.ToolTipText = _superTip == null ? null : _superTip.ToString();
            t.Click += (s, e) => OnClick(link);
            return t;
        }

        protected virtual void OnClick(BarItemLink link)
        {
            if (ItemClick != null)
                ItemClick(this, new ItemClickEventArgs(this, link));
        }
    }

    public class BarButtonItem : BarItem
    {
        private bool _down;
        /// <summary>
        /// A DropDown style gives a plain button in this stub, unlike DevExpress, which adds a
        /// drop-down arrow to the item. LargeWidth is stored here but never applied to the tool
        /// strip item.
        /// </summary>
        public BarButtonStyle ButtonStyle { get; set; }
        public int GroupIndex { get; set; }
        public int LargeWidth { get; set; }

        /// <summary>
        /// Pressed state of a check button. Pressing one releases the other buttons of the ribbon
        /// with the same positive GroupIndex. Setting it raises no ItemClick.
        /// </summary>
        public bool Down
        {
            get { return _down; }
            set
            {
                _down = value;
                if (value && GroupIndex > 0 && Ribbon != null)
                {
                    foreach (var item in Ribbon.Items)
                    {
                        var other = item as BarButtonItem;
                        if (other != null && other != this && other.GroupIndex == GroupIndex && other.Down)
                            other.Down = false;
                    }
                }
                UpdateLinks();
            }
        }

        protected override void UpdateToolStripItem(ToolStripItem t)
        {
            base.UpdateToolStripItem(t);
            var button = t as ToolStripButton;
            if (button != null)
                button.Checked = ButtonStyle == BarButtonStyle.Check && _down;
        }

        /// <summary>A click on a check button presses it (in a group) or toggles it, then raises ItemClick.</summary>
        protected override void OnClick(BarItemLink link)
        {
            if (ButtonStyle == BarButtonStyle.Check)
                Down = GroupIndex > 0 || !Down;
            base.OnClick(link);
        }
    }

    public class BarStaticItem : BarItem
    {
        public BarItemLinkAlignment Alignment { get; set; }
        public Guid CategoryGuid { get; set; }
        /// <summary>
        /// TextAlignment is stored but unused in this stub: the side of the text follows Alignment
        /// instead. In DevExpress, TextAlignment places the caption within the item.
        /// </summary>
        public StringAlignment TextAlignment { get; set; }

        internal override ToolStripItem CreateToolStripItem()
        {
            return new ToolStripStatusLabel();
        }

        protected override void UpdateToolStripItem(ToolStripItem t)
        {
            base.UpdateToolStripItem(t);
            var label = (ToolStripStatusLabel)t;
            label.TextImageRelation = TextImageRelation.ImageBeforeText;
            // A right-aligned item takes the free width of the bar and shows its text at the right.
            label.Spring = Alignment == BarItemLinkAlignment.Right;
            label.TextAlign = Alignment == BarItemLinkAlignment.Right ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft;
        }
    }

    public class BarItemLink
    {
        internal BarItemLink(BarItem item)
        {
            Item = item;
        }
        public BarItem Item { get; private set; }
        internal ToolStripItem ToolStripItem { get; set; }
    }

    /// <summary>The links of a page group, status bar or popup menu, shown on its tool strip.</summary>
    public class BarItemLinkCollection : IEnumerable<BarItemLink>
    {
        private readonly List<BarItemLink> _links = new List<BarItemLink>();
        private readonly ToolStrip _strip;
        private readonly Action _changed;

        internal BarItemLinkCollection(ToolStrip strip, Action changed)
        {
            _strip = strip;
            _changed = changed;
        }
        public int Count { get { return _links.Count; } }
        public BarItemLink this[int index] { get { return _links[index]; } }

        public BarItemLink Add(BarItem item)
        {
            var link = new BarItemLink(item);
            _links.Add(link);
            _strip.Items.Add(item.CreateLink(link));
            if (_changed != null)
                _changed();
            return link;
        }

        public void Clear()
        {
            foreach (var link in _links)
            {
                link.Item.Links.Remove(link);
                _strip.Items.Remove(link.ToolStripItem);
                link.ToolStripItem.Dispose();
            }
            _links.Clear();
            if (_changed != null)
                _changed();
        }

        public IEnumerator<BarItemLink> GetEnumerator()
        {
            return _links.GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>A context menu of bar items.</summary>
    public class PopupMenu : Component, ISupportInitialize
    {
        private readonly ContextMenuStrip _menu = new ContextMenuStrip();
        public PopupMenu()
        {
            ItemLinks = new BarItemLinkCollection(_menu, null);
        }
        public string Name { get; set; }
        public RibbonControl Ribbon { get; set; }
        public BarItemLinkCollection ItemLinks { get; private set; }
        public void BeginInit() { }
        public void EndInit() { }
    }
}
