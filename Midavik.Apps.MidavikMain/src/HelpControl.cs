/*
 * Builds a backstage page holding a gallery with two items. The help contents item only raises
 * HelpContentClick for the host form to handle. The About item shows MainApplicationForm.AboutForm
 * modally when that is a Form. Everything is created in the constructor, and the gallery and its
 * title sit in a fixed-width column docked to the left.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraBars.Ribbon;
using Midavik.Framework.LangTransRes;

namespace Midavik.Apps.MidavikMain
{
    /// <summary>
    /// The Help tab of the backstage: the help contents, which the form opens on HelpContentClick,
    /// and the About box (<see cref="MainApplicationForm.AboutForm"/>).
    /// </summary>
    public class HelpControl : RibbonApplicationUserControl
    {
        public HelpControl()
        {
            var content = new GalleryItem
            {
                Caption = LangTransManager.GetLangTrans(LangTransIds.MenuHelpGroup_ContentTitle),
                Description = LangTransManager.GetLangTrans(LangTransIds.MenuHelpGroup_ContentTooltip),
            };
            content.ItemClick += (s, e) =>
            {
                // With no subscriber, a click on the contents item does nothing.
                if (HelpContentClick != null)
                    HelpContentClick(this, EventArgs.Empty);
            };
            var about = new GalleryItem
            {
                Caption = LangTransManager.GetLangTrans(LangTransIds.MenuHelpGroup_AboutTerritoryDesignerTitle),
                Description = LangTransManager.GetLangTrans(LangTransIds.MenuHelpGroup_AboutTerritoryDesignerTooltip),
            };
            about.ItemClick += About_ItemClick;
            var group = new GalleryItemGroup();
            group.Items.AddRange(new[] { content, about });
            var gallery = new GalleryControl { Dock = DockStyle.Top };
            gallery.Gallery.AutoSize = GallerySizeMode.Vertical;
            gallery.Gallery.Groups.Add(group);

            // Laid out like the Settings tab: a 400 pixel column with the title above the items.
            var column = new Panel { Dock = DockStyle.Left, Width = 400, Padding = new Padding(20) };
            column.Controls.Add(gallery);
            // The title is added after the gallery, and docking runs from the last added control,
            // so the title is docked to the top first and sits above the gallery.
            column.Controls.Add(new BackstageViewLabel { Dock = DockStyle.Top, Height = 32, Text = LangTransManager.GetLangTrans(LangTransIds.HelpGroupTitle) });
            Controls.Add(column);
        }

        public event EventHandler HelpContentClick;

        private void About_ItemClick(object sender, GalleryItemClickEventArgs e)
        {
            // When AboutForm is null or is not a Form, the click shows nothing.
            var aboutForm = MainApplicationForm.AboutForm as Form;
            if (aboutForm != null)
            {
                // The owner is the form hosting this control, so an about box using CenterParent
                // opens over it. A form shown with ShowDialog is hidden, not disposed, when it
                // closes, so the same instance can be shown again.
                aboutForm.ShowDialog(FindForm());
            }
        }
    }
}
