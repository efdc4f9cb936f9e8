// Stand-in for DevExpress.XtraEditors.Repository, .Controls and .DXErrorProvider (DevExpress
// WinForms is not served): the repository items, editor buttons and validation provider the
// designer code creates.
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Controls
{
    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }
    public enum ButtonPredefines { Glyph, Combo, Ellipsis, OK }

    public class EditorButton
    {
        public EditorButton() : this(ButtonPredefines.Ellipsis) { }
        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
        }
        /// <summary>
        /// Width, isLeft, image and shortcut are ignored in this stub, which keeps only the kind,
        /// caption, enabled and visible flags, tooltip and tag. DevExpress stores them on the
        /// button as Width, IsLeft, Image and Shortcut.
        /// </summary>
        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft,
            DevExpress.XtraEditors.ImageLocation imageLocation, System.Drawing.Image image, DevExpress.Utils.KeyShortcut shortcut, string toolTip, object tag)
            : this(kind)
        {
            Caption = caption;
            Enabled = enabled;
            Visible = visible;
            ToolTip = toolTip;
            Tag = tag;
        }
        /// <summary>
        /// The appearance and super tip arguments are dropped here as well. DevExpress keeps them
        /// as the button's Appearance and SuperTip.
        /// </summary>
        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft,
            DevExpress.XtraEditors.ImageLocation imageLocation, System.Drawing.Image image, DevExpress.Utils.KeyShortcut shortcut,
            DevExpress.Utils.AppearanceObject appearance, string toolTip, object tag, DevExpress.Utils.SuperToolTip superTip, bool enableImageTransparency)
            : this(kind, caption, width, enabled, visible, isLeft, imageLocation, image, shortcut, toolTip, tag)
        {
        }
        public ButtonPredefines Kind { get; set; }
        public string Caption { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public string ToolTip { get; set; }
        public object Tag { get; set; }
    }

    public class ButtonPressedEventArgs : System.EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button)
        {
            Button = button;
        }
        public EditorButton Button { get; private set; }
    }

    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    public class ChangingEventArgs : CancelEventArgs
    {
        public ChangingEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }
        public object OldValue { get; private set; }
        public object NewValue { get; set; }
    }

    public delegate void ChangingEventHandler(object sender, ChangingEventArgs e);

    public class RadioGroupItem
    {
        private string _description;
        internal System.Windows.Forms.RadioButton Button;
        public RadioGroupItem() { }
        public RadioGroupItem(object value, string description)
        {
            Value = value;
            Description = description;
        }
        public object Value { get; set; }
        public string Description
        {
            get { return _description; }
            set { _description = value; if (Button != null) Button.Text = value; }
        }
        private bool _enabled = true;
        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; if (Button != null) Button.Enabled = value; }
        }
    }

    public class RadioGroupItemCollection : System.Collections.ObjectModel.Collection<RadioGroupItem>
    {
        internal event System.EventHandler Changed;
        public void AddRange(RadioGroupItem[] items)
        {
            foreach (var item in items)
                Add(item);
        }
        protected override void InsertItem(int index, RadioGroupItem item)
        {
            base.InsertItem(index, item);
            OnChanged();
        }
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            OnChanged();
        }
        protected override void ClearItems()
        {
            base.ClearItems();
            OnChanged();
        }
        private void OnChanged()
        {
            if (Changed != null)
                Changed(this, System.EventArgs.Empty);
        }
    }
}

namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType { None, Numeric, DateTime, DateTimeAdvancingCaret, RegEx, Regular, Simple, Custom }

    public class MaskProperties
    {
        public MaskType MaskType { get; set; }
        public string EditMask { get; set; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>The settings of an in-place editor.</summary>
    public class RepositoryItem : Component, ISupportInitialize
    {
        public string Name { get; set; }
        public bool AutoHeight { get; set; }
        public bool AllowFocused { get; set; }
        private DevExpress.Utils.AppearanceObject _appearance;
        public DevExpress.Utils.AppearanceObject Appearance { get { return _appearance ?? (_appearance = new DevExpress.Utils.AppearanceObject()); } }
        /// <summary>
        /// Both are empty in this stub. In DevExpress, BeginInit and EndInit hold back the item's
        /// change notifications while the designer code sets it up.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }
        // Raised by the editors (standalone or in place) with the editor as the sender.
        internal System.EventHandler EditValueChangedHandlers, EnterHandlers, LeaveHandlers;
        public event System.EventHandler EditValueChanged { add { EditValueChangedHandlers += value; } remove { EditValueChangedHandlers -= value; } }
        public event System.EventHandler Enter { add { EnterHandlers += value; } remove { EnterHandlers -= value; } }
        public event System.EventHandler Leave { add { LeaveHandlers += value; } remove { LeaveHandlers -= value; } }
        internal void RaiseEvent(System.EventHandler handlers, object editor)
        {
            if (handlers != null) handlers(editor, System.EventArgs.Empty);
        }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        public RepositoryItemTextEdit()
        {
            DisplayFormat = new DevExpress.Utils.FormatInfo();
            EditFormat = new DevExpress.Utils.FormatInfo();
            Mask = new DevExpress.XtraEditors.Mask.MaskProperties();
        }
        public DevExpress.Utils.FormatInfo DisplayFormat { get; private set; }
        public DevExpress.Utils.FormatInfo EditFormat { get; private set; }
        public DevExpress.XtraEditors.Mask.MaskProperties Mask { get; private set; }
        public DevExpress.Utils.DefaultBoolean AllowNullInput { get; set; }
        public bool ReadOnly { get; set; }
    }

    public class RepositoryItemProgressBar : RepositoryItem
    {
        internal System.Windows.Forms.ProgressBar OwnerEdit;
        /// <summary>
        /// Both properties read and write the owner ProgressBar. On an item with no owner editor
        /// they throw NullReferenceException in this stub, whereas a DevExpress repository item
        /// keeps Minimum and Maximum itself, with or without an editor.
        /// </summary>
        public int Minimum { get { return OwnerEdit.Minimum; } set { OwnerEdit.Minimum = value; } }
        public int Maximum { get { return OwnerEdit.Maximum; } set { OwnerEdit.Maximum = value; } }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        private string _caption;
        internal System.Windows.Forms.Control OwnerEdit;
        public string Caption
        {
            get { return _caption; }
            set { _caption = value; if (OwnerEdit != null) OwnerEdit.Text = value; }
        }
        public event ChangingEventHandler EditValueChanging;
        /// <summary>Raised by an editor before it takes a new value; false when a handler cancels it.</summary>
        public bool RaiseEditValueChanging(object sender, object oldValue, object newValue)
        {
            var e = new ChangingEventArgs(oldValue, newValue);
            if (EditValueChanging != null)
                EditValueChanging(sender, e);
            return !e.Cancel;
        }
    }

    public class RepositoryItemRadioGroup : RepositoryItem
    {
        public RepositoryItemRadioGroup()
        {
            Items = new RadioGroupItemCollection();
        }
        public RadioGroupItemCollection Items { get; private set; }
        public BorderStyles BorderStyle { get; set; }
        public event System.EventHandler SelectedIndexChanged;
        internal void RaiseSelectedIndexChanged(object sender)
        {
            if (SelectedIndexChanged != null)
                SelectedIndexChanged(sender, System.EventArgs.Empty);
        }
    }

    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        private bool _isFloatValue = true;
        internal System.Windows.Forms.NumericUpDown OwnerEdit;
        public bool IsFloatValue
        {
            get { return _isFloatValue; }
            set { _isFloatValue = value; if (OwnerEdit != null) OwnerEdit.DecimalPlaces = value ? 2 : 0; }
        }
    }

    public class RepositoryItemColorEdit : RepositoryItemButtonEdit
    {
        internal System.EventHandler ColorChangedHandlers;
        public event System.EventHandler ColorChanged { add { ColorChangedHandlers += value; } remove { ColorChangedHandlers -= value; } }
    }

    /// <summary>The items of a combo box editor: those of its own list, or of a list of its own.</summary>
    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        public bool HotTrackItems { get; set; }
        public bool AutoComplete { get; set; }
        public event System.EventHandler SelectedIndexChanged;
        internal void RaiseSelectedIndexChanged(object editor)
        {
            if (SelectedIndexChanged != null)
                SelectedIndexChanged(editor, System.EventArgs.Empty);
        }
        public RepositoryItemComboBox() : this(new System.Windows.Forms.ComboBox()) { }
        internal RepositoryItemComboBox(System.Windows.Forms.ComboBox owner)
        {
            Items = owner.Items;
        }
        public System.Windows.Forms.ComboBox.ObjectCollection Items { get; private set; }
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        public RepositoryItemButtonEdit()
        {
            Buttons = new List<EditorButton>();
        }
        public List<EditorButton> Buttons { get; private set; }
        public TextEditStyles TextEditStyle { get; set; }
        public int ActionButtonIndex { get; set; }
        public event ButtonPressedEventHandler ButtonClick;
        /// <summary>Raised by an editor when one of its buttons other than the drop-down arrow is clicked.</summary>
        internal void RaiseButtonClick(object editor, EditorButton button)
        {
            if (ButtonClick != null)
                ButtonClick(editor, new ButtonPressedEventArgs(button));
        }
    }

    public class RepositoryItemFontEdit : RepositoryItemButtonEdit
    {
    }
}

namespace DevExpress.XtraEditors.DXErrorProvider
{
    /// <summary>Validates editors against rules; no rule is set by the code, so it checks nothing.</summary>
    public class DXValidationProvider : Component, ISupportInitialize
    {
        public DXValidationProvider() { }
        public DXValidationProvider(IContainer container)
        {
            container.Add(this);
        }
        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public static class ComboBoxItemsExtensions
    {
        /// <summary>Adds the items of any collection (an array of enum values too), as the combo box items' AddRange does.</summary>
        public static void AddRange(this System.Windows.Forms.ComboBox.ObjectCollection items, System.Collections.ICollection values)
        {
            foreach (object value in values)
                items.Add(value);
        }
    }
}
