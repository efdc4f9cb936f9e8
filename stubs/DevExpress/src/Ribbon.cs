// Stand-in for DevExpress.XtraBars.Ribbon (DevExpress WinForms is not served): the ribbon as tabs
// of tool strips under an application ("File") button, a status strip, and the backstage view as
// a panel laid over the form's client area, with its items listed on the left.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars.Ribbon
{
    [Flags]
    public enum RibbonItemStyles { Default = 0, Large = 1, SmallWithText = 2, SmallWithoutText = 4 }
    public enum RibbonControlColorScheme { Default, Yellow }
    public enum RibbonControlStyle { Default, Office2013 }
    public enum RibbonQuickAccessToolbarLocation { Default, Hidden }
    public enum BackstageViewStyle { Default, Office2013 }

    public class RibbonForm : XtraForm
    {
        public RibbonControl Ribbon { get; set; }
        public RibbonStatusBar StatusBar { get; set; }
    }

    public class RibbonApplicationUserControl : UserControl
    {
    }

    public class RibbonQuickAccessToolbar
    {
        public bool ShowCustomizeItem { get; set; }
    }

    public class RibbonExpandCollapseItem : BarButtonItem
    {
        public bool AllowDrawArrowInMenu { get; set; }
        public DefaultBoolean AllowGlyphSkinning { get; set; }
    }

    /// <summary>The items of a ribbon; each added item learns its ribbon.</summary>
    public class RibbonBarItems : Collection<BarItem>
    {
        private readonly RibbonControl _ribbon;
        internal RibbonBarItems(RibbonControl ribbon)
        {
            _ribbon = ribbon;
        }
        public void AddRange(BarItem[] items)
        {
            foreach (var item in items)
                Add(item);
        }
        protected override void InsertItem(int index, BarItem item)
        {
            item.Ribbon = _ribbon;
            base.InsertItem(index, item);
        }
    }

    public class RibbonPageCollection : Collection<RibbonPage>
    {
        private readonly TabControl _tabs;
        internal RibbonPageCollection(TabControl tabs)
        {
            _tabs = tabs;
        }
        public void AddRange(RibbonPage[] pages)
        {
            foreach (var page in pages)
                Add(page);
        }
        protected override void InsertItem(int index, RibbonPage page)
        {
            base.InsertItem(index, page);
            _tabs.TabPages.Insert(index, page);
        }
    }

    /// <summary>
    /// The ribbon: a row with the application button above a tab control of pages. The button
    /// raises ApplicationButtonClick and shows or hides the backstage view set as
    /// ApplicationButtonDropDownControl.
    /// </summary>
    public class RibbonControl : Control, ISupportInitialize
    {
        private readonly TabControl _tabs = new TabControl();

        public RibbonControl()
        {
            Items = new RibbonBarItems(this);
            Pages = new RibbonPageCollection(_tabs);
            RepositoryItems = new List<RepositoryItem>();
            Toolbar = new RibbonQuickAccessToolbar();
            ExpandCollapseItem = new RibbonExpandCollapseItem();
            var appButton = new Button { Text = "File", Dock = DockStyle.Left, Width = 70, FlatStyle = FlatStyle.Flat };
            appButton.Click += (s, e) => OnApplicationButtonClick();
            var top = new Panel { Dock = DockStyle.Top, Height = 24 };
            top.Controls.Add(appButton);
            _tabs.Dock = DockStyle.Fill;
            _tabs.SelectedIndexChanged += (s, e) =>
            {
                if (SelectedPageChanged != null)
                    SelectedPageChanged(this, EventArgs.Empty);
            };
            Controls.Add(_tabs);
            Controls.Add(top);
            Dock = DockStyle.Top;
            Height = 147;
        }

        public RibbonBarItems Items { get; private set; }
        public RibbonPageCollection Pages { get; private set; }
        public List<RepositoryItem> RepositoryItems { get; private set; }
        public RibbonQuickAccessToolbar Toolbar { get; private set; }
        public RibbonExpandCollapseItem ExpandCollapseItem { get; private set; }
        public object ApplicationButtonDropDownControl { get; set; }
        /// <summary>
        /// Images and LargeImages are only held in this stub and never reach the buttons, whereas
        /// DevExpress draws item glyphs from these collections.
        /// </summary>
        public object Images { get; set; }
        public object LargeImages { get; set; }
        public RibbonStatusBar StatusBar { get; set; }
        public int MaxItemId { get; set; }
        public bool AllowMdiChildButtons { get; set; }
        public bool AllowMinimizeRibbon { get; set; }
        public bool AllowTrimPageText { get; set; }
        public bool ShowToolbarCustomizeItem { get; set; }
        public DefaultBoolean ShowExpandCollapseButton { get; set; }
        /// <summary>
        /// ColorScheme, RibbonStyle and ToolbarLocation are stored but change nothing on screen in
        /// this stub, while DevExpress paints the ribbon according to them.
        /// </summary>
        public RibbonControlColorScheme ColorScheme { get; set; }
        public RibbonControlStyle RibbonStyle { get; set; }
        public RibbonQuickAccessToolbarLocation ToolbarLocation { get; set; }
        public event EventHandler ApplicationButtonClick;
        public event EventHandler SelectedPageChanged;

        /// <summary>The page shown; before the tabs have a selection, the first page.</summary>
        public RibbonPage SelectedPage
        {
            get { return _tabs.SelectedTab as RibbonPage ?? (Pages.Count > 0 ? Pages[0] : null); }
            set { _tabs.SelectedTab = value; }
        }

        private void OnApplicationButtonClick()
        {
            if (ApplicationButtonClick != null)
                ApplicationButtonClick(this, EventArgs.Empty);
            var backstage = ApplicationButtonDropDownControl as BackstageViewControl;
            if (backstage == null)
                return;
            if (backstage.Visible)
                backstage.Close();
            else
                backstage.ShowView();
        }

        /// <summary>
        /// BeginInit and EndInit do nothing in this stub; DevExpress holds back layout and updates
        /// between the two calls.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RibbonPageGroupCollection : Collection<RibbonPageGroup>
    {
        private readonly Control _panel;
        internal RibbonPageGroupCollection(Control panel)
        {
            _panel = panel;
        }
        public void AddRange(RibbonPageGroup[] groups)
        {
            foreach (var group in groups)
                Add(group);
        }
        protected override void InsertItem(int index, RibbonPageGroup group)
        {
            base.InsertItem(index, group);
            _panel.Controls.Add(group);
            _panel.Controls.SetChildIndex(group, index);
        }
    }

    /// <summary>A ribbon tab: its groups side by side.</summary>
    public class RibbonPage : TabPage
    {
        public RibbonPage()
        {
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false, AutoScroll = true };
            Controls.Add(panel);
            Groups = new RibbonPageGroupCollection(panel);
        }
        public RibbonPageGroupCollection Groups { get; private set; }
    }

    /// <summary>A captioned box holding a tool strip with one button per item link.</summary>
    public class RibbonPageGroup : GroupBox
    {
        private readonly ToolStrip _strip = new ToolStrip();

        public RibbonPageGroup()
        {
            _strip.Dock = DockStyle.Fill;
            _strip.GripStyle = ToolStripGripStyle.Hidden;
            _strip.CanOverflow = false;
            _strip.ImageScalingSize = new Size(32, 32);
            Controls.Add(_strip);
            Height = 92;
            ItemLinks = new BarItemLinkCollection(_strip, FitWidth);
            FitWidth();
        }
        public BarItemLinkCollection ItemLinks { get; private set; }
        /// <summary>
        /// ShowCaptionButton is only stored here; DevExpress draws a small button in the group's
        /// caption when it is true.
        /// </summary>
        public bool ShowCaptionButton { get; set; }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            FitWidth();
        }

        private void FitWidth()
        {
            Width = Math.Max(TextRenderer.MeasureText(Text ?? "", Font).Width + 16, _strip.GetPreferredSize(Size.Empty).Width + 8);
        }
    }

    public class RibbonStatusBar : StatusStrip
    {
        public RibbonStatusBar()
        {
            ItemLinks = new BarItemLinkCollection(this, null);
        }
        public BarItemLinkCollection ItemLinks { get; private set; }
        public RibbonControl Ribbon { get; set; }
    }

    #region Backstage view

    public class BackstageViewItemEventArgs : EventArgs
    {
        public BackstageViewItemEventArgs(BackstageViewItemBase item)
        {
            Item = item;
        }
        public BackstageViewItemBase Item { get; private set; }
    }

    public delegate void BackstageViewItemEventHandler(object sender, BackstageViewItemEventArgs e);

    public class BackstageViewItemBase : Component
    {
        private string _caption;
        public string Name { get; set; }
        public object Tag { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public string Caption
        {
            get { return _caption; }
            set { _caption = value; if (Owner != null) Owner.RebuildMenu(); }
        }
        internal BackstageViewControl Owner { get; set; }
    }

    public class BackstageViewItemSeparator : BackstageViewItemBase
    {
    }

    public class BackstageViewButtonItem : BackstageViewItemBase
    {
        public event BackstageViewItemEventHandler ItemClick;
        internal void OnItemClick()
        {
            if (ItemClick != null)
                ItemClick(this, new BackstageViewItemEventArgs(this));
        }
    }

    public class BackstageViewTabItem : BackstageViewItemBase
    {
        private bool _selected;
        public BackstageViewClientControl ContentControl { get; set; }

        /// <summary>Selecting an item makes it the backstage's SelectedTab.</summary>
        public bool Selected
        {
            get { return Owner != null ? Owner.SelectedTab == this : _selected; }
            set
            {
                _selected = value;
                if (Owner != null && value)
                    Owner.SelectedTab = this;
                else if (Owner != null && Owner.SelectedTab == this)
                    Owner.SelectedTab = null;
            }
        }
    }

    public class BackstageViewClientControl : Panel
    {
        public BackstageViewClientControl()
        {
            AutoScroll = true;
        }
    }

    public class BackstageViewItemCollection : Collection<BackstageViewItemBase>
    {
        private readonly BackstageViewControl _owner;
        internal BackstageViewItemCollection(BackstageViewControl owner)
        {
            _owner = owner;
        }
        protected override void InsertItem(int index, BackstageViewItemBase item)
        {
            item.Owner = _owner;
            base.InsertItem(index, item);
            _owner.RebuildMenu();
        }
    }

    /// <summary>
    /// The backstage view: hidden until ShowView, then it fills the form's client area between
    /// the ribbon and the status bar. The left column lists a back button and the items; the
    /// rest shows the content control of the selected tab.
    /// </summary>
    public class BackstageViewControl : Control
    {
        private readonly FlowLayoutPanel _menu = new FlowLayoutPanel();
        private readonly ToolTip _toolTip = new ToolTip();
        private BackstageViewTabItem _selectedTab;

        public BackstageViewControl()
        {
            Visible = false;
            _menu.Dock = DockStyle.Left;
            _menu.Width = 170;
            _menu.FlowDirection = FlowDirection.TopDown;
            _menu.WrapContents = false;
            _menu.AutoScroll = true;
            _menu.BackColor = SystemColors.ControlDark;
            Controls.Add(_menu);
            Items = new BackstageViewItemCollection(this);
            RebuildMenu();
        }

        public BackstageViewItemCollection Items { get; private set; }
        public RibbonControl Ribbon { get; set; }
        /// <summary>
        /// ColorScheme and Style are only stored in this stub and leave the backstage's look
        /// unchanged, unlike DevExpress, which paints by them.
        /// </summary>
        public RibbonControlColorScheme ColorScheme { get; set; }
        public BackstageViewStyle Style { get; set; }
        public event BackstageViewItemEventHandler SelectedTabChanged;
        public event EventHandler BackButtonClick;
        public event EventHandler Hidden;

        public BackstageViewTabItem SelectedTab
        {
            get { return _selectedTab; }
            set
            {
                if (_selectedTab == value)
                    return;
                _selectedTab = value;
                ShowContent();
                if (SelectedTabChanged != null)
                    SelectedTabChanged(this, new BackstageViewItemEventArgs(value));
            }
        }

        public int SelectedTabIndex
        {
            get { return Items.IndexOf(_selectedTab); }
            set { SelectedTab = value >= 0 && value < Items.Count ? Items[value] as BackstageViewTabItem : null; }
        }

        public void ShowView()
        {
            Dock = DockStyle.Fill;
            Visible = true;
            BringToFront();
            Focus();
        }

        public void Close()
        {
            if (!Visible)
                return;
            Visible = false;
            if (Hidden != null)
                Hidden(this, EventArgs.Empty);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape && Visible)
            {
                Close();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            ShowContent();
        }

        /// <summary>Only the selected tab's content is visible, filling the space beside the menu.</summary>
        private void ShowContent()
        {
            var content = _selectedTab == null ? null : _selectedTab.ContentControl;
            foreach (Control control in Controls)
            {
                if (control != _menu)
                    control.Visible = control == content;
            }
            if (content != null && content.Parent == this)
            {
                content.Dock = DockStyle.Fill;
                content.BringToFront();
            }
            foreach (Control button in _menu.Controls)
                button.Font = new Font(Font, button.Tag != null && button.Tag == _selectedTab ? FontStyle.Bold : FontStyle.Regular);
        }

        internal void RebuildMenu()
        {
            var old = new List<Control>();
            foreach (Control control in _menu.Controls)
                old.Add(control);
            _menu.Controls.Clear();
            foreach (var control in old)
                control.Dispose();
            AddMenuButton("\u2190", null).Click += (s, e) =>
            {
                if (BackButtonClick != null)
                    BackButtonClick(this, EventArgs.Empty);
                Close();
            };
            foreach (var item in Items)
            {
                if (item is BackstageViewItemSeparator)
                {
                    _menu.Controls.Add(new Label { Height = 2, Width = _menu.Width - 10, BorderStyle = BorderStyle.Fixed3D });
                    continue;
                }
                var button = AddMenuButton(item.Caption, item);
                var tab = item as BackstageViewTabItem;
                var action = item as BackstageViewButtonItem;
                if (tab != null)
                {
                    button.Click += (s, e) => SelectedTab = tab;
                }
                else if (action != null)
                {
                    button.Click += (s, e) =>
                    {
                        Close();
                        action.OnItemClick();
                    };
                }
            }
            ShowContent();
        }

        private Button AddMenuButton(string text, BackstageViewItemBase item)
        {
            var button = new Button
            {
                Text = text,
                Tag = item,
                Width = _menu.Width - 10,
                Height = 32,
                FlatStyle = FlatStyle.Flat,
                TextAlign = ContentAlignment.MiddleLeft,
            };
            button.FlatAppearance.BorderSize = 0;
            if (item != null)
                button.MouseEnter += (s, e) => _toolTip.SetToolTip(button, item.SuperTip == null ? null : item.SuperTip.ToString());
            _menu.Controls.Add(button);
            return button;
        }
    }

    #endregion
}
