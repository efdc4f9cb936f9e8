// Stand-in for DevExpress.Utils (DevExpress WinForms is not served): tooltips, image collections
// and hyperlink events used by the shell.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum Locations { Default, Left, Top, Right, Bottom }

    public enum ToolTipIconType { None, Application, Asterisk, Error, Exclamation, Hand, Information, Question, Warning, WindLogo }

    public class BaseToolTipItem
    {
        public BaseToolTipItem()
        {
            Appearance = new AppearanceObject();
        }
        public AppearanceObject Appearance { get; private set; }
        public string Text { get; set; }
    }

    public class ToolTipItem : BaseToolTipItem
    {
    }

    public class ToolTipTitleItem : ToolTipItem
    {
    }

    public class ToolTipSeparatorItem : BaseToolTipItem
    {
    }

    public class ToolTipItemCollection : List<BaseToolTipItem>
    {
        public ToolTipItem Add(string text)
        {
            var item = new ToolTipItem { Text = text };
            Add(item);
            return item;
        }
        public ToolTipTitleItem AddTitle(string text)
        {
            var item = new ToolTipTitleItem { Text = text };
            Add(item);
            return item;
        }
        public ToolTipSeparatorItem AddSeparator()
        {
            var item = new ToolTipSeparatorItem();
            Add(item);
            return item;
        }
    }

    /// <summary>A tooltip made of text lines (title, separators and items).</summary>
    public class SuperToolTip : IDisposable
    {
        public SuperToolTip()
        {
            Items = new ToolTipItemCollection();
        }
        public ToolTipItemCollection Items { get; private set; }
        public Padding Padding { get; set; }
        public void Dispose() { }
        public override string ToString()
        {
            var lines = new List<string>();
            foreach (var item in Items)
                lines.Add(item is ToolTipSeparatorItem ? string.Empty : item.Text);
            return string.Join(Environment.NewLine, lines);
        }
    }

    public class ToolTipControlInfo
    {
        public ToolTipControlInfo(object obj, string text)
        {
            Object = obj;
            Text = text;
        }
        public object Object { get; set; }
        public string Text { get; set; }
        public SuperToolTip SuperTip { get; set; }
    }

    /// <summary>Shows the super tips set for controls, as a Windows Forms ToolTip at the pointer.</summary>
    public class ToolTipController
    {
        private readonly Dictionary<Control, SuperToolTip> _tips = new Dictionary<Control, SuperToolTip>();
        private readonly ToolTip _toolTip = new ToolTip();
        private Control _shownOn;
        public ToolTipController()
        {
            AppearanceTitle = new AppearanceObject();
            AutoPopDelay = 5000;
        }
        public AppearanceObject AppearanceTitle { get; private set; }
        public int AutoPopDelay { get; set; }
        public int InitialDelay { get; set; }
        public int ReshowDelay { get; set; }
        /// <summary>
        /// Rounded, CloseOnClick, InitialDelay and ReshowDelay are stored only, and of the delays
        /// just AutoPopDelay reaches the shown tooltip, unlike DevExpress, which applies them all.
        /// </summary>
        public bool Rounded { get; set; }
        public DefaultBoolean CloseOnClick { get; set; }
        public SuperToolTip GetSuperTip(Control control)
        {
            SuperToolTip tip;
            return _tips.TryGetValue(control, out tip) ? tip : null;
        }
        public void SetSuperTip(Control control, SuperToolTip tip)
        {
            if (tip == null)
                _tips.Remove(control);
            else
                _tips[control] = tip;
        }
        /// <summary>
        /// A hint shows only when its SuperTip was registered for some control through SetSuperTip;
        /// an unregistered tip shows nothing here, whereas DevExpress displays the hint for the
        /// info it is given.
        /// </summary>
        public void ShowHint(ToolTipControlInfo info)
        {
            var tip = info.SuperTip;
            foreach (var pair in _tips)
            {
                if (pair.Value != tip)
                    continue;
                _shownOn = pair.Key;
                var at = _shownOn.PointToClient(Control.MousePosition);
                _toolTip.Show(tip.ToString(), _shownOn, at.X + 16, at.Y + 16, AutoPopDelay);
                return;
            }
        }
        public void HideHint()
        {
            if (_shownOn != null)
                _toolTip.Hide(_shownOn);
            _shownOn = null;
        }
    }

    public class DefaultToolTipController : Component
    {
        public DefaultToolTipController()
        {
            DefaultController = new ToolTipController();
        }
        public DefaultToolTipController(IContainer container) : this()
        {
            container.Add(this);
        }
        public ToolTipController DefaultController { get; private set; }
        /// <summary>
        /// Both setters ignore their arguments in this stub; DevExpress keeps these settings per
        /// control and uses them when the tip is shown.
        /// </summary>
        public void SetAllowHtmlText(Control control, DefaultBoolean value) { }
        public void SetToolTipIconType(Control control, ToolTipIconType value) { }
        public void SetSuperTip(Control control, SuperToolTip tip)
        {
            DefaultController.SetSuperTip(control, tip);
        }
    }

    public class HyperlinkClickEventArgs : EventArgs
    {
        public string Link { get; set; }
        public string Text { get; set; }
    }

    public delegate void HyperlinkClickEventHandler(object sender, HyperlinkClickEventArgs e);

    /// <summary>
    /// The images of an image collection as stored in a resource: one PNG strip, cut into images
    /// of the collection's ImageSize from left to right.
    /// </summary>
    [TypeConverter(typeof(ImageCollectionStreamerConverter))]
    public class ImageCollectionStreamer
    {
        public ImageCollectionStreamer(byte[] data)
        {
            Data = data;
        }
        internal byte[] Data { get; private set; }
    }

    public class ImageCollectionStreamerConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(byte[]) || base.CanConvertFrom(context, sourceType);
        }
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var bytes = value as byte[];
            return bytes != null ? new ImageCollectionStreamer(bytes) : base.ConvertFrom(context, culture, value);
        }
    }

    public class ImageCollectionImages : List<Image>
    {
        private readonly Dictionary<int, string> _keys = new Dictionary<int, string>();
        /// <summary>
        /// Key names are recorded but nothing reads them, so images cannot be fetched by name here
        /// as they can in DevExpress.
        /// </summary>
        public void SetKeyName(int index, string name)
        {
            _keys[index] = name;
        }
    }

    public class ImageCollection : Component, ISupportInitialize
    {
        public ImageCollection()
        {
            ImageSize = new Size(16, 16);
            Images = new ImageCollectionImages();
        }
        public Size ImageSize { get; set; }
        public ImageCollectionImages Images { get; private set; }
        public ImageCollectionStreamer ImageStream
        {
            // The getter always gives null in this stub, whereas DevExpress returns a streamer
            // holding the collection's images.
            get { return null; }
            set
            {
                Images.Clear();
                if (value == null)
                    return;
                using (var strip = new Bitmap(new MemoryStream(value.Data)))
                {
                    int w = Math.Min(ImageSize.Width, strip.Width), h = Math.Min(ImageSize.Height, strip.Height);
                    for (int x = 0; x + w <= strip.Width; x += w)
                    {
                        var image = new Bitmap(w, h);
                        using (var g = Graphics.FromImage(image))
                            g.DrawImage(strip, new Rectangle(0, 0, w, h), new Rectangle(x, 0, w, h), GraphicsUnit.Pixel);
                        Images.Add(image);
                    }
                }
            }
        }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class SharedImageCollection : Component, ISupportInitialize
    {
        public SharedImageCollection()
        {
            ImageSource = new ImageCollection();
        }
        public ImageCollection ImageSource { get; private set; }
        public Control ParentControl { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }
}
