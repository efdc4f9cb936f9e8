/*
 * Backstage settings page showing a one-column gallery with two items, one for the license manager
 * and one for raster map settings. The constructor localizes the header and both items and
 * attaches their click handlers. Each handler opens its form modally inside a using block, so the
 * form is disposed once it closes. The license handler compares registration state before and
 * after the dialog to decide whether to warn the user.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Ribbon.Gallery;
using Midavik.Framework.LangTransRes;
using Midavik.Framework.LicenseLib;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Midavik.Apps.MidavikMain
{
    /// <summary>
    /// Show's global application settings for Map Provider and License
    /// </summary>
    public class SettingsControl : RibbonApplicationUserControl
    {
        #region UI Designer Generated code
        private SplitContainer splitContainer1;
        private BackstageViewLabel _backstageViewLabelSettings;
        private GalleryControl galleryControl1;
        private GalleryControlClient galleryControlClient1;
        private IContainer components = null;
        #endregion designer

        #region Constructor
        public SettingsControl()
        {
            // InitializeComponent creates the gallery group and items indexed below, so it must
            // run before these lines.
            InitializeComponent();
            _backstageViewLabelSettings.Text = LangTransManager.GetLangTrans(LangTransIds.SettingsGroupTitle);
            // Items are reached by position: 0 is License and 1 is Raster map settings, in the
            // order InitializeComponent adds them. Reordering the items breaks these bindings.
            galleryControl1.Gallery.Groups[0].Items[0].Caption = LangTransManager.GetLangTrans(LangTransIds.MenuHelpGroup_LicenseManagerTitle);
            galleryControl1.Gallery.Groups[0].Items[0].Description = LangTransManager.GetLangTrans(LangTransIds.MenuHelpGroup_LicenseManagerTooltip);
            galleryControl1.Gallery.Groups[0].Items[0].ItemClick += LicenseItem_ItemClick;
            galleryControl1.Gallery.Groups[0].Items[1].Caption = LangTransManager.GetLangTrans(LangTransIds.MenuHelpGroup_RasterMapTitle);
            galleryControl1.Gallery.Groups[0].Items[1].Description = LangTransManager.GetLangTrans(LangTransIds.MenuHelpGroup_RasterMapTooltip);
            galleryControl1.Gallery.Groups[0].Items[1].ItemClick += RasterMapSettingsItem_ItemClick;
        }

        private void LicenseItem_ItemClick(object sender, GalleryItemClickEventArgs e)
        {
            using (var licenseManager = new LicenseManagerForm())
            {
                // Registration state is read before and after the dialog. The restart warning
                // appears when registration changes in either direction.
                var lastState = LicenseMan.Instance.IsRegistered();
                // ShowDialog blocks until the license form closes, so the second IsRegistered call
                // sees any change made inside it.
                licenseManager.ShowDialog();
                if (lastState != LicenseMan.Instance.IsRegistered())
                    XtraMessageBox.Show(LangTransManager.GetLangTrans(LangTransIds.Warnings_LicenseNote), LangTransManager.GetLangTrans(LangTransIds.Warnings_LicenseNoteHeader),
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void RasterMapSettingsItem_ItemClick(object sender, GalleryItemClickEventArgs e)
        {
            using (var rasterMapSettingsDlg = new RasterMapSettingsDlg())
            {
                // The result is not used. On OK the dialog saves its own changes, and Cancel
                // leaves application state untouched.
                rasterMapSettingsDlg.ShowDialog();
            }
        }
        #endregion

        #region UI Designer Generated code
        /// <summary>
        /// Disposing the components container releases whatever components it holds before the base
        /// control disposes its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// A split container fills the control, and its fixed left panel is 400 wide with 20
        /// padding. That panel holds the bold header label docked at the top and the gallery docked
        /// beneath it. The gallery grows vertically, shows no scroll bar and no group caption, and
        /// places images to the left of left-aligned text. Its items are added in the order
        /// License, then Raster map, which the constructor's indexes rely on.
        /// </summary>
        private void InitializeComponent()
        {
            var galleryItemGroup1 = new GalleryItemGroup();
            var galleryItem1 = new GalleryItem();
            var galleryItem2 = new GalleryItem();
            splitContainer1 = new SplitContainer();
            galleryControl1 = new GalleryControl();
            galleryControlClient1 = new GalleryControlClient();
            _backstageViewLabelSettings = new BackstageViewLabel();
            ((ISupportInitialize)splitContainer1).BeginInit();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.SuspendLayout();
            ((ISupportInitialize)galleryControl1).BeginInit();
            galleryControl1.SuspendLayout();
            SuspendLayout();
            // 
            // splitContainer1
            // 
            splitContainer1.Dock = DockStyle.Fill;
            splitContainer1.FixedPanel = FixedPanel.Panel1;
            splitContainer1.IsSplitterFixed = true;
            splitContainer1.Location = new Point(0, 0);
            splitContainer1.Name = "splitContainer1";
            splitContainer1.Panel1.Controls.Add(galleryControl1);
            splitContainer1.Panel1.Controls.Add(_backstageViewLabelSettings);
            splitContainer1.Panel1.Padding = new Padding(20);
            splitContainer1.Size = new Size(825, 616);
            splitContainer1.SplitterDistance = 400;
            splitContainer1.TabIndex = 0;
            // 
            // galleryControl1
            // 
            galleryControl1.BorderStyle = BorderStyles.NoBorder;
            galleryControl1.Controls.Add(galleryControlClient1);
            galleryControl1.DesignGalleryGroupIndex = 0;
            galleryControl1.DesignGalleryItemIndex = 0;
            galleryControl1.Dock = DockStyle.Top;
            galleryControl1.Gallery.Appearance.ItemCaptionAppearance.Hovered.Options.UseTextOptions = true;
            galleryControl1.Gallery.Appearance.ItemCaptionAppearance.Hovered.TextOptions.HAlignment = HorzAlignment.Near;
            galleryControl1.Gallery.Appearance.ItemCaptionAppearance.Normal.Options.UseTextOptions = true;
            galleryControl1.Gallery.Appearance.ItemCaptionAppearance.Normal.TextOptions.HAlignment = HorzAlignment.Near;
            galleryControl1.Gallery.Appearance.ItemCaptionAppearance.Pressed.Options.UseTextOptions = true;
            galleryControl1.Gallery.Appearance.ItemCaptionAppearance.Pressed.TextOptions.HAlignment = HorzAlignment.Near;
            galleryControl1.Gallery.Appearance.ItemDescriptionAppearance.Hovered.Options.UseTextOptions = true;
            galleryControl1.Gallery.Appearance.ItemDescriptionAppearance.Hovered.TextOptions.HAlignment = HorzAlignment.Near;
            galleryControl1.Gallery.Appearance.ItemDescriptionAppearance.Normal.Options.UseTextOptions = true;
            galleryControl1.Gallery.Appearance.ItemDescriptionAppearance.Normal.TextOptions.HAlignment = HorzAlignment.Near;
            galleryControl1.Gallery.Appearance.ItemDescriptionAppearance.Pressed.Options.UseTextOptions = true;
            galleryControl1.Gallery.Appearance.ItemDescriptionAppearance.Pressed.TextOptions.HAlignment = HorzAlignment.Near;
            galleryControl1.Gallery.AutoFitColumns = false;
            galleryControl1.Gallery.AutoSize = GallerySizeMode.Vertical;
            galleryControl1.Gallery.BackColor = Color.Transparent;
            galleryControl1.Gallery.ColumnCount = 1;
            galleryControl1.Gallery.DistanceItemImageToText = 20;
            galleryControl1.Gallery.DrawImageBackground = false;
            galleryControl1.Gallery.FixedImageSize = false;
            galleryItemGroup1.Items.AddRange(new[] { galleryItem1, galleryItem2 });
            galleryControl1.Gallery.Groups.AddRange(new[] { galleryItemGroup1 });
            galleryControl1.Gallery.ItemImageLocation = Locations.Left;
            galleryControl1.Gallery.ShowGroupCaption = false;
            galleryControl1.Gallery.ShowItemText = true;
            galleryControl1.Gallery.ShowScrollBar = ShowScrollBar.Hide;
            galleryControl1.Location = new Point(20, 52);
            galleryControl1.Name = "galleryControl1";
            galleryControl1.Size = new Size(360, 86);
            galleryControl1.TabIndex = 1;
            galleryControl1.Text = "galleryControl1";
            // 
            // galleryControlClient1
            // 
            galleryControlClient1.GalleryControl = galleryControl1;
            galleryControlClient1.Location = new Point(0, 0);
            galleryControlClient1.Size = new Size(360, 10000);
            // 
            // _backstageViewLabelSettings
            // 
            _backstageViewLabelSettings.Appearance.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            _backstageViewLabelSettings.AutoSizeMode = LabelAutoSizeMode.Vertical;
            _backstageViewLabelSettings.Dock = DockStyle.Top;
            _backstageViewLabelSettings.LineLocation = LineLocation.Bottom;
            _backstageViewLabelSettings.LineVisible = true;
            _backstageViewLabelSettings.Location = new Point(20, 20);
            _backstageViewLabelSettings.Name = "_backstageViewLabelSettings";
            _backstageViewLabelSettings.ShowLineShadow = false;
            _backstageViewLabelSettings.Size = new Size(360, 32);
            _backstageViewLabelSettings.TabIndex = 0;
            _backstageViewLabelSettings.Text = "_backstageViewLabelSettings";
            // 
            // SettingsControl
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(splitContainer1);
            Name = "SettingsControl";
            Size = new Size(825, 616);
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel1.PerformLayout();
            ((ISupportInitialize)splitContainer1).EndInit();
            splitContainer1.ResumeLayout(false);
            ((ISupportInitialize)galleryControl1).EndInit();
            galleryControl1.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion
    }
}
