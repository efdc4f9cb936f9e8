// Stand-in for DevExpress.XtraEditors.Repository, .Controls and .DXErrorProvider (DevExpress
// WinForms is not served): the repository items, editor buttons and validation provider the
// designer code creates.
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Glyph, Combo }

    public class EditorButton
    {
        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
        }
        public ButtonPredefines Kind { get; set; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>The settings of an in-place editor.</summary>
    public class RepositoryItem : Component, ISupportInitialize
    {
        public string Name { get; set; }
        public bool AutoHeight { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RepositoryItemButtonEdit : RepositoryItem
    {
        public RepositoryItemButtonEdit()
        {
            Buttons = new List<EditorButton>();
        }
        public List<EditorButton> Buttons { get; private set; }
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
