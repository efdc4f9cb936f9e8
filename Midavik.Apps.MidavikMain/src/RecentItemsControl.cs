using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars.Ribbon;

namespace Midavik.Apps.MidavikMain
{
    /// <summary>
    /// The Recent tab of the backstage: the recent project paths, one per row. A click on a row
    /// raises RecentFileSelected with the row's path in SelectedFile.
    /// </summary>
    public class RecentItemsControl : RibbonApplicationUserControl
    {
        private readonly ListBox _list = new ListBox { Dock = DockStyle.Fill, BorderStyle = BorderStyle.None, IntegralHeight = false, ForeColor = SystemColors.WindowText };

        public RecentItemsControl()
        {
            MRUFileList = new MRUFileList(_list);
            _list.MouseClick += (s, e) =>
            {
                if (_list.IndexFromPoint(e.Location) != ListBox.NoMatches && RecentFileSelected != null)
                    RecentFileSelected(this, EventArgs.Empty);
            };
            Controls.Add(_list);
        }

        public MRUFileList MRUFileList { get; private set; }

        /// <summary>The path chosen last.</summary>
        public string SelectedFile
        {
            get { return _list.SelectedItem as string; }
        }

        public event EventHandler RecentFileSelected;
    }

    /// <summary>The list of recent project paths shown by <see cref="RecentItemsControl"/>.</summary>
    public class MRUFileList
    {
        private readonly ListBox _list;

        internal MRUFileList(ListBox list)
        {
            _list = list;
        }

        /// <summary>
        /// Adds a path below the ones already listed, once. The recent list is read newest first,
        /// so the newest project stays on top.
        /// </summary>
        public void InsertElement(string path)
        {
            if (!_list.Items.Contains(path))
            {
                _list.Items.Add(path);
            }
        }
    }
}
