// Stand-in for DevExpress.Utils (DevExpress WinForms is not served): appearance objects applied
// to plain Windows Forms controls.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum HorzAlignment { Default, Near, Center, Far }
    public enum VertAlignment { Default, Top, Center, Bottom }
    public enum WordWrap { Default, Wrap, NoWrap }
    public enum DefaultBoolean { True, False, Default }

    public class KeyShortcut
    {
        public KeyShortcut(System.Windows.Forms.Keys key)
        {
            Key = key;
        }
        public System.Windows.Forms.Keys Key { get; private set; }
    }
    public enum FormatType { None, Numeric, DateTime, Custom }

    public class FormatInfo
    {
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; }
    }

    public struct PointFloat
    {
        public PointFloat(float x, float y) : this()
        {
            X = x;
            Y = y;
        }
        public float X { get; set; }
        public float Y { get; set; }
    }

    public class TextOptions
    {
        private readonly AppearanceObject _owner;
        private HorzAlignment _hAlignment;
        private VertAlignment _vAlignment;
        internal TextOptions(AppearanceObject owner) { _owner = owner; }
        public HorzAlignment HAlignment { get { return _hAlignment; } set { _hAlignment = value; _owner.Apply(); } }
        public VertAlignment VAlignment { get { return _vAlignment; } set { _vAlignment = value; _owner.Apply(); } }
        /// <summary>
        /// WordWrap is stored but never applied to the owner control in this stub, whereas
        /// DevExpress uses it to decide line breaking of the text.
        /// </summary>
        public WordWrap WordWrap { get; set; }

        internal ContentAlignment Alignment
        {
            get
            {
                int row = _vAlignment == VertAlignment.Top ? 0 : _vAlignment == VertAlignment.Bottom ? 2 : 1;
                int col = _hAlignment == HorzAlignment.Center ? 1 : _hAlignment == HorzAlignment.Far ? 2 : 0;
                return (ContentAlignment)(1 << (row * 4 + col));
            }
        }
    }

    public class AppearanceOptions
    {
        public bool UseFont { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseBackColor { get; set; }
        public bool UseTextOptions { get; set; }
        public bool UseBorderColor { get; set; }
        public bool UseImage { get; set; }
        public bool HighPriority { get; set; }
    }

    public class SerializableAppearanceObject : AppearanceObject
    {
    }

    /// <summary>Colours, font and alignment, passed on to the control that owns them.</summary>
    public class AppearanceObject
    {
        private readonly Control _owner;
        private Color _backColor = Color.Empty, _foreColor = Color.Empty;
        private Font _font;
        public AppearanceObject() : this(null) { }
        public AppearanceObject(Control owner)
        {
            _owner = owner;
            TextOptions = new TextOptions(this);
            Options = new AppearanceOptions();
        }
        public TextOptions TextOptions { get; private set; }
        public AppearanceOptions Options { get; private set; }
        public Color BackColor { get { return _backColor; } set { _backColor = value; Options.UseBackColor = true; Apply(); } }
        /// <summary>
        /// BackColor2, BorderColor, Image and GradientMode are kept but not passed on by Apply in
        /// this stub, while DevExpress paints gradients, borders and images with them.
        /// </summary>
        public Color BackColor2 { get; set; }
        public Color ForeColor { get { return _foreColor; } set { _foreColor = value; Options.UseForeColor = true; Apply(); } }
        public Color BorderColor { get; set; }
        public Font Font { get { return _font; } set { _font = value; Options.UseFont = true; Apply(); } }
        public Image Image { get; set; }
        public System.Drawing.Drawing2D.LinearGradientMode GradientMode { get; set; }
        public Font GetFont() { return _font ?? (_owner != null ? _owner.Font : Control.DefaultFont); }

        internal void Apply()
        {
            if (_owner == null)
                return;
            if (!_backColor.IsEmpty) _owner.BackColor = _backColor;
            if (!_foreColor.IsEmpty) _owner.ForeColor = _foreColor;
            if (_font != null) _owner.Font = _font;
            var label = _owner as Label;
            if (label != null) label.TextAlign = TextOptions.Alignment;
        }
    }
}

namespace DevExpress.Utils
{
    /// <summary>Mouse arguments of the grids' view events (clicks, moves).</summary>
    public class DXMouseEventArgs : MouseEventArgs
    {
        public DXMouseEventArgs(MouseButtons button, int clicks, int x, int y, int delta) : base(button, clicks, x, y, delta) { }
        public bool Handled { get; set; }
    }
}

namespace DevExpress.Utils.Menu
{
    public class DXMenuItem
    {
        public DXMenuItem() { Visible = true; Enabled = true; }
        public DXMenuItem(string caption) : this() { Caption = caption; }
        public DXMenuItem(string caption, EventHandler click) : this(caption) { Click += click; }
        public string Caption { get; set; }
        public bool Visible { get; set; }
        public bool Enabled { get; set; }
        public bool BeginGroup { get; set; }
        public object Tag { get; set; }
        public Image Image { get; set; }
        public event EventHandler Click;
        internal void OnClick() { if (Click != null) Click(this, EventArgs.Empty); }
    }

    public class DXMenuItemCollection : System.Collections.ObjectModel.Collection<DXMenuItem>
    {
    }

    /// <summary>A popup menu, shown as a context menu strip of its visible items.</summary>
    public class DXPopupMenu : DXMenuItem
    {
        public DXPopupMenu() { Items = new DXMenuItemCollection(); }
        public DXMenuItemCollection Items { get; private set; }
        internal void Show(Control control, Point location)
        {
            var strip = new ContextMenuStrip();
            foreach (var item in Items)
                if (item.Visible)
                {
                    var menuItem = item;
                    if (item.BeginGroup && strip.Items.Count > 0) strip.Items.Add(new ToolStripSeparator());
                    strip.Items.Add(new ToolStripMenuItem(item.Caption, item.Image, (s, e) => menuItem.OnClick()) { Enabled = item.Enabled });
                }
            if (strip.Items.Count > 0) strip.Show(control, location);
        }
    }
}
