// Stand-in for DevExpress.XtraEditors (DevExpress WinForms is not served): the editors the code
// uses, as plain Windows Forms controls.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }

    /// <summary>An item of an ImageListBoxControl: a value shown as its text, and an image index.</summary>
    public class ImageListBoxItem
    {
        public ImageListBoxItem(object value, int imageIndex)
        {
            Value = value;
            ImageIndex = imageIndex;
        }
        public object Value { get; set; }
        public int ImageIndex { get; set; }
        public override string ToString()
        {
            return Value == null ? string.Empty : Value.ToString();
        }
    }
}

namespace DevExpress.XtraEditors
{
    public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }
    public enum LineLocation { Default, Top, Bottom }

    public class XtraForm : Form
    {
        public Image BackgroundImageStore { get { return BackgroundImage; } set { BackgroundImage = value; } }
        public ImageLayout BackgroundImageLayoutStore { get { return BackgroundImageLayout; } set { BackgroundImageLayout = value; } }
    }

    public class XtraUserControl : UserControl
    {
    }

    /// <summary>A list box of ImageListBoxItems, found and sorted by their text.</summary>
    public class ImageListBoxControl : ListBox, System.ComponentModel.ISupportInitialize
    {
        public ImageListBoxControl()
        {
            Appearance = new AppearanceObject(this);
            Items = new ImageListBoxItemCollection(this);
        }
        public AppearanceObject Appearance { get; private set; }
        public new ImageListBoxItemCollection Items { get; private set; }
        internal ObjectCollection BaseItems { get { return base.Items; } }
        public ImageCollection ImageList { get; set; }
        public SortOrder SortOrder
        {
            get { return Sorted ? SortOrder.Ascending : SortOrder.None; }
            set { Sorted = value != SortOrder.None; }
        }
        public new DevExpress.XtraEditors.Controls.BorderStyles BorderStyle
        {
            get { return base.BorderStyle == System.Windows.Forms.BorderStyle.None ? DevExpress.XtraEditors.Controls.BorderStyles.NoBorder : DevExpress.XtraEditors.Controls.BorderStyles.Simple; }
            set { base.BorderStyle = value == DevExpress.XtraEditors.Controls.BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
        }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class ImageListBoxItemCollection
    {
        private readonly ImageListBoxControl _owner;
        internal ImageListBoxItemCollection(ImageListBoxControl owner)
        {
            _owner = owner;
        }
        public int Count { get { return _owner.BaseItems.Count; } }
        public int Add(DevExpress.XtraEditors.Controls.ImageListBoxItem item)
        {
            return _owner.BaseItems.Add(item);
        }
        public void Clear()
        {
            _owner.BaseItems.Clear();
        }
        public void BeginUpdate()
        {
            _owner.BeginUpdate();
        }
        public void EndUpdate()
        {
            _owner.EndUpdate();
        }
    }

    public class LabelControl : Label
    {
        private LabelAutoSizeMode _autoSizeMode;
        public LabelControl()
        {
            Appearance = new AppearanceObject(this);
            AutoSize = true;
        }
        public AppearanceObject Appearance { get; private set; }
        public LabelAutoSizeMode AutoSizeMode
        {
            get { return _autoSizeMode; }
            set { _autoSizeMode = value; AutoSize = value != LabelAutoSizeMode.None && value != LabelAutoSizeMode.Vertical; }
        }
        public new DevExpress.XtraEditors.Controls.BorderStyles BorderStyle
        {
            get { return base.BorderStyle == System.Windows.Forms.BorderStyle.None ? DevExpress.XtraEditors.Controls.BorderStyles.NoBorder : DevExpress.XtraEditors.Controls.BorderStyles.Simple; }
            set { base.BorderStyle = value == DevExpress.XtraEditors.Controls.BorderStyles.NoBorder || value == DevExpress.XtraEditors.Controls.BorderStyles.Default ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
        }

        // A line drawn along the label (LineVisible), and text with HTML-like tags (AllowHtmlString):
        // the tags are hidden, and a click on a label holding <href=...> raises HyperlinkClick.
        private string _htmlText;
        public LineLocation LineLocation { get; set; }
        public bool LineVisible { get; set; }
        public bool ShowLineShadow { get; set; }
        public bool AllowHtmlString { get; set; }
        public event HyperlinkClickEventHandler HyperlinkClick;
        public override string Text
        {
            get { return AllowHtmlString && _htmlText != null ? _htmlText : base.Text; }
            set { _htmlText = value; base.Text = AllowHtmlString && value != null ? System.Text.RegularExpressions.Regex.Replace(value, "<[^>]*>", "") : value; }
        }
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            var link = AllowHtmlString && _htmlText != null ? System.Text.RegularExpressions.Regex.Match(_htmlText, "<href=\\s*\"?([^\">]*)\"?>") : null;
            if (link != null && link.Success && HyperlinkClick != null)
                HyperlinkClick(this, new HyperlinkClickEventArgs { Link = link.Groups[1].Value, Text = base.Text });
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!LineVisible)
                return;
            int y = LineLocation == LineLocation.Top ? 0 : Height - 1;
            e.Graphics.DrawLine(SystemPens.ControlDark, 0, y, Width, y);
        }
    }

    public class SimpleButton : Button
    {
    }

    public class TextEdit : TextBox
    {
    }

    /// <summary>Message boxes, shown by the Windows Forms MessageBox.</summary>
    public static class XtraMessageBox
    {
        public static DialogResult Show(string text)
        {
            return MessageBox.Show(text);
        }
        public static DialogResult Show(string text, string caption)
        {
            return MessageBox.Show(text, caption);
        }
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(owner, text, caption, buttons, icon);
        }
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            return MessageBox.Show(owner, text, caption, buttons, icon, defaultButton);
        }
    }
}
