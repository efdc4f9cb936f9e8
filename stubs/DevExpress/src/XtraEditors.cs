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
        private AppearanceObject _appearance;
        public AppearanceObject Appearance { get { return _appearance ?? (_appearance = new AppearanceObject(this)); } }
        public Image BackgroundImageStore { get { return BackgroundImage; } set { BackgroundImage = value; } }
        public ImageLayout BackgroundImageLayoutStore { get { return BackgroundImageLayout; } set { BackgroundImageLayout = value; } }
    }

    public class XtraUserControl : UserControl
    {
        public XtraUserControl()
        {
            Appearance = new AppearanceObject(this);
        }
        public AppearanceObject Appearance { get; private set; }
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
        /// <summary>
        /// ImageList and each item's ImageIndex are kept but never drawn in this stub; the list
        /// shows only the text. DevExpress draws the indexed image beside each item.
        /// </summary>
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
            BackColor = Color.Transparent;
        }
        public AppearanceObject Appearance { get; private set; }
        /// <summary>
        /// Vertical turns autosizing off in this stub, unlike DevExpress, where it wraps the text
        /// to the width and grows the height to fit.
        /// </summary>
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
        /// <summary>
        /// ShowLineShadow is stored but ignored by OnPaint in this stub, which draws only the
        /// single line, unlike DevExpress.
        /// </summary>
        public bool ShowLineShadow { get; set; }
        public bool AllowHtmlString { get; set; }
        public event HyperlinkClickEventHandler HyperlinkClick;
        // A transparent text colour taken from the parent (the backstage pages set one) draws with
        // the default text colour, as the skinned label does.
        public override Color ForeColor
        {
            get { return base.ForeColor.A == 0 ? SystemColors.ControlText : base.ForeColor; }
            set { base.ForeColor = value; }
        }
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

    public enum ImageLocation { Default, TopCenter, TopLeft, TopRight, MiddleCenter, MiddleLeft, MiddleRight, BottomCenter, BottomLeft, BottomRight }

    public class SimpleButton : Button
    {
        private static readonly ToolTip _toolTips = new ToolTip();
        private string _toolTip;
        /// <summary>
        /// ImageLocation is stored but never applied to the button's image placement in this stub,
        /// unlike DevExpress, which positions the image by it.
        /// </summary>
        public ImageLocation ImageLocation { get; set; }
        public string ToolTip { get { return _toolTip; } set { _toolTip = value; _toolTips.SetToolTip(this, value); } }
    }

    /// <summary>A text box whose EditValue keeps the value set until the user types.</summary>
    public class TextEdit : TextBox
    {
        private object _editValue;
        private bool _settingText;
        public TextEdit() : this(new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit()) { }
        protected TextEdit(DevExpress.XtraEditors.Repository.RepositoryItemTextEdit properties)
        {
            Properties = properties;
        }
        public DevExpress.XtraEditors.Repository.RepositoryItemTextEdit Properties { get; private set; }
        public object EditValue
        {
            get { return _editValue; }
            set
            {
                _editValue = value;
                // Setting EditValue in code raises no EditValueChanged in this stub, because the
                // flag suppresses the raise in OnTextChanged. DevExpress raises that event for any
                // change of the value.
                _settingText = true;
                Text = Convert.ToString(value);
                _settingText = false;
            }
        }
        protected override void OnTextChanged(EventArgs e)
        {
            if (!_settingText)
                _editValue = Text;
            base.OnTextChanged(e);
            if (!_settingText)
                Properties.RaiseEvent(Properties.EditValueChangedHandlers, this);
        }
        protected override void OnEnter(EventArgs e) { base.OnEnter(e); Properties.RaiseEvent(Properties.EnterHandlers, this); }
        protected override void OnLeave(EventArgs e) { base.OnLeave(e); Properties.RaiseEvent(Properties.LeaveHandlers, this); }
        /// <summary>The in-place editor of a grid or tree list cell, raising the events of the column's item.</summary>
        internal static TextEdit ForItem(DevExpress.XtraEditors.Repository.RepositoryItemTextEdit item) { return new TextEdit(item); }
    }

    /// <summary>A text box with a button at its right; a click raises ButtonPressed.</summary>
    public class ButtonEdit : TextEdit
    {
        public ButtonEdit() : base(new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit())
        {
            // Only one button is drawn, and it reports the first of Properties.Buttons (or null
            // when there are none), whatever their number. DevExpress draws a button for each
            // entry.
            var button = new Button { Text = "...", Dock = DockStyle.Right, Width = 22, Cursor = Cursors.Default };
            button.Click += (s, e) =>
            {
                if (ButtonPressed != null)
                    ButtonPressed(this, new DevExpress.XtraEditors.Controls.ButtonPressedEventArgs(Properties.Buttons.Count > 0 ? Properties.Buttons[0] : null));
            };
            Controls.Add(button);
        }
        public new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit Properties
        {
            get { return (DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)base.Properties; }
        }
        public event DevExpress.XtraEditors.Controls.ButtonPressedEventHandler ButtonPressed;
    }

    public class ComboBoxEdit : ComboBox
    {
        public ComboBoxEdit()
        {
            Properties = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox(this);
        }
        public DevExpress.XtraEditors.Repository.RepositoryItemComboBox Properties { get; private set; }
        /// <summary>
        /// A value that is not among the items selects nothing and leaves the text as it was in
        /// this stub. The DevExpress editor takes any value as its text.
        /// </summary>
        public object EditValue { get { return SelectedItem ?? Text; } set { SelectedItem = value; } }
        // As in the DevExpress editor, an index outside the items selects nothing instead of throwing.
        public new int SelectedIndex
        {
            get { return base.SelectedIndex; }
            set { base.SelectedIndex = value >= 0 && value < Items.Count ? value : -1; }
        }
        // After a choice the whole text is selected, so the selected text is the text.
        public new string SelectedText { get { return Text; } }
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            Properties.RaiseEvent(Properties.EditValueChangedHandlers, this);
            Properties.RaiseSelectedIndexChanged(this);
        }
        // Each button other than the drop-down arrow is a small button left of the arrow; a click
        // raises the item's ButtonClick.
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            int right = ClientSize.Width - SystemInformation.VerticalScrollBarWidth - 1;
            foreach (var editorButton in Properties.Buttons)
            {
                if (editorButton.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.Combo || !editorButton.Visible)
                    continue;
                var b = editorButton;
                var button = new Button { Text = string.IsNullOrEmpty(b.Caption) ? "..." : b.Caption, Width = 20, Height = ClientSize.Height - 2, Cursor = Cursors.Default, Anchor = AnchorStyles.Top | AnchorStyles.Right, Enabled = b.Enabled };
                right -= button.Width;
                button.Location = new Point(right, 1);
                button.Click += (s, a) => Properties.RaiseButtonClick(this, b);
                Controls.Add(button);
            }
        }
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            Properties.RaiseEvent(Properties.EnterHandlers, this);
            SyncItems();
        }
        protected override void OnDropDown(EventArgs e)
        {
            SyncItems();
            base.OnDropDown(e);
        }
        // An in-place editor shows the items of the column's repository item.
        private void SyncItems()
        {
            if (Properties.Items == Items) return;
            object selected = SelectedItem;
            Items.Clear();
            foreach (object item in Properties.Items) Items.Add(item);
            if (selected != null) SelectedItem = selected;
        }
        internal static ComboBoxEdit ForItem(DevExpress.XtraEditors.Repository.RepositoryItemComboBox item)
        {
            var editor = new ComboBoxEdit { Properties = item, DropDownStyle = ComboBoxStyle.DropDownList };
            editor.SyncItems();
            return editor;
        }
    }

    /// <summary>A colour swatch; a click opens the colour dialog.</summary>
    public class ColorEdit : Button
    {
        private Color _color = Color.Black;
        public ColorEdit()
        {
            Properties = new DevExpress.XtraEditors.Repository.RepositoryItemColorEdit();
        }
        public DevExpress.XtraEditors.Repository.RepositoryItemColorEdit Properties { get; private set; }
        public Color Color
        {
            get { return _color; }
            set
            {
                if (_color == value) return;
                _color = value;
                BackColor = value;
                if (ColorChanged != null) ColorChanged(this, EventArgs.Empty);
                Properties.RaiseEvent(Properties.ColorChangedHandlers, this);
                Properties.RaiseEvent(Properties.EditValueChangedHandlers, this);
            }
        }
        public object EditValue { get { return _color; } set { if (value is Color) Color = (Color)value; } }
        public event EventHandler ColorChanged;
        public void ShowPopup()
        {
            using (var dialog = new ColorDialog { Color = _color, FullOpen = true })
                if (dialog.ShowDialog(FindForm()) == DialogResult.OK)
                    Color = dialog.Color;
        }
        protected override void OnClick(EventArgs e) { base.OnClick(e); ShowPopup(); }
        internal static ColorEdit ForItem(DevExpress.XtraEditors.Repository.RepositoryItemColorEdit item) { return new ColorEdit { Properties = item }; }
    }

    public class CheckEdit : CheckBox
    {
        public CheckEdit()
        {
            Properties = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit { OwnerEdit = this };
        }
        public DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit Properties { get; private set; }
        public object EditValue { get { return Checked; } set { Checked = Convert.ToBoolean(value); } }
        /// <summary>Inverts the value unless a handler of EditValueChanging cancels it.</summary>
        internal bool Toggle()
        {
            if (!Properties.RaiseEditValueChanging(this, Checked, !Checked)) return false;
            Checked = !Checked;
            Properties.RaiseEvent(Properties.EditValueChangedHandlers, this);
            return true;
        }
        internal static CheckEdit ForItem(DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit item) { return new CheckEdit { Properties = item }; }
    }

    /// <summary>A number box without limits; Properties.IsFloatValue false keeps it to integers.</summary>
    public class SpinEdit : NumericUpDown
    {
        public SpinEdit()
        {
            Minimum = decimal.MinValue;
            Maximum = decimal.MaxValue;
            Properties = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit { OwnerEdit = this };
        }
        public DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit Properties { get; private set; }
        public object EditValue { get { return Value; } set { Value = Convert.ToDecimal(value); } }
    }

    /// <summary>Radio buttons stacked over the height of the control, one per item.</summary>
    public class RadioGroup : Panel
    {
        private int _selectedIndex = -1;
        public RadioGroup()
        {
            Properties = new DevExpress.XtraEditors.Repository.RepositoryItemRadioGroup();
            Properties.Items.Changed += (s, e) => Rebuild();
        }
        public DevExpress.XtraEditors.Repository.RepositoryItemRadioGroup Properties { get; private set; }
        public event EventHandler SelectedIndexChanged;
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                if (value == _selectedIndex)
                    return;
                _selectedIndex = value;
                for (int i = 0; i < Properties.Items.Count; i++)
                    Properties.Items[i].Button.Checked = i == value;
                if (SelectedIndexChanged != null)
                    SelectedIndexChanged(this, EventArgs.Empty);
                Properties.RaiseSelectedIndexChanged(this);
            }
        }
        public object EditValue
        {
            get { return _selectedIndex < 0 ? null : Properties.Items[_selectedIndex].Value; }
            set
            {
                int index = -1;
                for (int i = 0; i < Properties.Items.Count; i++)
                    if (Equals(Properties.Items[i].Value, value))
                        index = i;
                SelectedIndex = index;
            }
        }
        private void Rebuild()
        {
            Controls.Clear();
            for (int i = 0; i < Properties.Items.Count; i++)
            {
                int index = i;
                var button = new RadioButton { Text = Properties.Items[i].Description, AutoCheck = false, Checked = i == _selectedIndex, Enabled = Properties.Items[i].Enabled };
                button.Click += (s, e) => SelectedIndex = index;
                Properties.Items[i].Button = button;
                Controls.Add(button);
            }
            PerformLayout();
        }
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            // Items that don't fit one above another (a row's height) lie side by side.
            int h = ClientSize.Height / Math.Max(1, Controls.Count), w = (ClientSize.Width - 4) / Math.Max(1, Controls.Count);
            for (int i = 0; i < Controls.Count; i++)
                if (h < 17)
                    Controls[i].SetBounds(2 + i * w, 0, w, ClientSize.Height);
                else
                    Controls[i].SetBounds(2, i * h, ClientSize.Width - 4, h);
        }
    }

    public class PanelControl : Panel, System.ComponentModel.ISupportInitialize
    {
        private AppearanceObject _appearance;
        public AppearanceObject Appearance { get { return _appearance ?? (_appearance = new AppearanceObject(this)); } }
        public new DevExpress.XtraEditors.Controls.BorderStyles BorderStyle
        {
            get { return base.BorderStyle == System.Windows.Forms.BorderStyle.None ? DevExpress.XtraEditors.Controls.BorderStyles.NoBorder : DevExpress.XtraEditors.Controls.BorderStyles.Simple; }
            set { base.BorderStyle = value == DevExpress.XtraEditors.Controls.BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
        }
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>A panel that scrolls to show all of its child controls.</summary>
    public class XtraScrollableControl : Panel
    {
        public XtraScrollableControl()
        {
            AutoScroll = true;
        }
    }

    /// <summary>A progress bar; Position is its value, Properties.Minimum/Maximum its range.</summary>
    public class ProgressBarControl : ProgressBar
    {
        public ProgressBarControl()
        {
            Properties = new DevExpress.XtraEditors.Repository.RepositoryItemProgressBar { OwnerEdit = this };
        }
        public DevExpress.XtraEditors.Repository.RepositoryItemProgressBar Properties { get; private set; }
        public int Position
        {
            get { return Value; }
            set { Value = Math.Max(Minimum, Math.Min(Maximum, value)); }
        }
    }

    public class GroupControl : GroupBox, System.ComponentModel.ISupportInitialize
    {
        private bool _showCaption = true;
        /// <summary>False draws the frame without its text.</summary>
        public bool ShowCaption { get { return _showCaption; } set { _showCaption = value; Invalidate(); } }
        public override string Text { get { return _showCaption ? base.Text : string.Empty; } set { base.Text = value; } }
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>Two panels; Horizontal puts them side by side, SplitterPosition sizes the first.</summary>
    public class SplitContainerControl : SplitContainer, System.ComponentModel.ISupportInitialize
    {
        public bool Horizontal
        {
            get { return Orientation == Orientation.Vertical; }
            set { Orientation = value ? Orientation.Vertical : Orientation.Horizontal; }
        }
        public int SplitterPosition
        {
            get { return SplitterDistance; }
            set { SplitterDistance = Math.Max(0, Math.Min(value, (Horizontal ? Width : Height) - SplitterWidth - Panel2MinSize)); }
        }
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>A list box whose SelectedValue is the selected item when no data source is bound.</summary>
    public class ListBoxControl : ListBox, System.ComponentModel.ISupportInitialize
    {
        public new object SelectedValue
        {
            get { return DataSource == null ? SelectedItem : base.SelectedValue; }
            set { if (DataSource == null) SelectedItem = value; else base.SelectedValue = value; }
        }
        public void BeginInit() { }
        public void EndInit() { }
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
