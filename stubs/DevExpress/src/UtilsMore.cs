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

    /// <summary>A tooltip made of text lines.</summary>
    public class SuperToolTip
    {
        public SuperToolTip()
        {
            Items = new List<string>();
        }
        public List<string> Items { get; private set; }
        public override string ToString()
        {
            return string.Join(Environment.NewLine, Items);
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
