/*
 * Hosts the main ribbon window. At load it builds ribbon and backstage buttons from the action
 * lists that GuiPluginsMediator returns for each page group. Each button carries its
 * UserActionInfo in Tag and, when clicked, runs that action with the form as its argument. One
 * BoDataSetManager, created in the constructor, is handed to every IBoDataSetConnector among the
 * child controls and exposed through IBoDataSetManagerOwner. MakeVisible recomputes which buttons
 * are enabled, from the layers and the map edition mode, whenever application-state or layer
 * events fire. Closing asks to save modified data when the license is registered.
 */
namespace Midavik.Apps.MidavikMain
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;

    using DevExpress.Utils;
    using DevExpress.XtraBars;
    using DevExpress.XtraBars.Ribbon;
    using DevExpress.XtraEditors;

    using PribeTia.Framework.LayerDataLib;
    using PribeTia.Framework.LayerDataLib.LegendViews;

    using Midavik.Framework.BusinessObjects;
    using Midavik.Framework.BusinessObjects.Access;
    using Midavik.Framework.BusinessObjects.Actions;
    using Midavik.Framework.BusinessObjects.Helpers;
    using Midavik.Framework.BusinessObjects.Interfaces;
    using Midavik.Framework.Gui.GuiHelper;
    using Midavik.Framework.LangTransRes;
    using Midavik.Framework.LicenseLib;
    using Midavik.Plugins.DesignerStartup;
    using Midavik.Plugins.UserActionsSet;

    using TatukGIS.NDK.WinForms;
    /// <summary>
    /// Main form for application
    /// </summary>
    public class MainApplicationForm : RibbonForm, IBoDataSetManagerOwner, IMainForm
    {
        /// <summary>
        /// Managmet of Bo Object for projects
        /// </summary>
        private BoDataSetManager _boDataSetManager;
        private RibbonControl _ribbon;
        private RibbonPage _rnHierarchyMapPage;
        private RibbonPageGroup _rnHierarchyPageGroup;
        private RibbonPageGroup _rnViewMapPageGroup;
        private RibbonPageGroup _rnTerriroriesPageGroup;
        private RibbonPageGroup _rnLayersPropertiesPageGroup;
        private RibbonPageGroup _rnHierarchyMapPageHelpPageGroup;
        private SharedImageCollection _ribbonImages;
        private BarButtonItem _btnHierarchyHelp;
        private BackstageViewControl _backstageViewControl;
        private BackstageViewClientControl backstageViewClientControl1;
        /// <summary>
        /// Settings for FilePathToPrettyName: paths of 45 characters or more become 12 leading
        /// characters, five dots and the last 28 characters, so the result is always 45 long.
        /// </summary>
        private readonly int _prettyNameLength = 45;
        private static readonly int _prettyNameLeft = 12;
        private static readonly int _prettyNameFillCount = 5;
        private static readonly string _prettyNameFill = new string('.', _prettyNameFillCount);
        private BackstageViewTabItem _btbtnRecentFiles;
        private RecentItemsControl recentItemsControl1;
        private BackstageViewItemSeparator backstageViewItemSeparator2;
        private BackstageViewClientControl backstageViewClientControl2;
        private HelpControl helpControl1;
        private BackstageViewTabItem _btbtnHelp;
        private RibbonPage _rnLayersPage;
        private RibbonPageGroup _rnLayersPageHelpPageGroup;
        private BarButtonItem _btnFormattingHelp;
        private BarButtonItem _btnAnalysisHelp;
        private RibbonPage _rnAnalysisPage;
        private RibbonPageGroup _rnGraphsDiagramsPageGroup;
        private RibbonPageGroup _rnDataOperationsPageGroup;
        private RibbonPageGroup _rnLocationsPageGroup;
        private RibbonPageGroup _rnAnalysisPageHelpPageGroup;
        private BarButtonItem barButtonItem1;
        private PopupMenu popupMenuImport;
        private BarButtonItem _btnStructureImport;
        private BarButtonItem barButtonItemBold;
        private BarButtonItem barButtonItemItalic;
        private BarButtonItem barButtonItemUnderline;
        private BarButtonItem barButtonItemStriked;
        private RibbonPageGroup _rnLayersManagementPageGroup;
        private DevExpress.XtraEditors.Repository.RepositoryItemFontEdit repositoryItemFontEdit1;
        private BarButtonItem barButtonItemFont;
        private BarButtonItem barButtonItemFontColor;
        private BackstageViewClientControl backstageViewClientControl3;
        private BackstageViewTabItem _btbtnPrint;
        private RibbonStatusBar ribbonStatusBar1;
        private MainScreen mainScreen1;
        private Print.PrintControl printControl;
        private RibbonPageGroup _rnLayersImageLayerPageGroup;
        public static IAboutForm AboutForm = null;
        private IContainer components = null;
        private RibbonPageGroup _rnViewMapPageGroup1;
        private RibbonPageGroup _rnViewMapPageGroup2;
        private BarStaticItem bsiApplicationMode;
        private BackstageViewClientControl backstageViewClientControl4;
        private BackstageViewTabItem _btbtnSettings;
        private SettingsControl settingsControl1;

        /// <summary>
        /// Initializes a new instance of the MainForm class.
        /// </summary>
        public MainApplicationForm()
        {
            // The manager exists before InitializeComponent builds the child controls. OnLoad then
            // hands this same instance to every connector it finds.
            _boDataSetManager = new BoDataSetManager();

            InitializeComponent();
        }

        /// <summary>
        /// Any application state change can alter the map edition mode that MakeVisible tests, so
        /// enabling is recomputed for the whole ribbon.
        /// </summary>
        private void Instance_ApplicationStateChanged(object sender, EventArgs args)
        {
            MakeVisible(_ribbon.Items);
        }

        /// <summary>
        /// Shows the mode text in the static item docked on the right of the status bar.
        /// </summary>
        private void Instance_ApplicationModeChanged(object sender, ApplicationModeEventArgs e)
        {
            bsiApplicationMode.Caption = e.ApplicationMode;
        }

        /// <summary>
        /// Refreshes the ribbon items when the image layer is added.
        /// </summary>
        private void alm_LayerAdded(object sender, EventArgs e)
        {
            var layerEventArgs = e as LayerEventArgs;
            if (layerEventArgs != null)
            {
                // Only the raster layer and the first layer change which actions are enabled, so
                // other layers do not trigger a refresh.
                if (layerEventArgs.LayerKey == "__rasterLayer" || ((IAllLayerManager)AllLayersManager.Instance).LayersCount == 1)
                {
                    MakeVisible(_ribbon.Items);
                }
            }
        }


        /// <summary>
        /// Only removal of the raster layer triggers a refresh here, because the raster tests in
        /// MakeVisible depend on whether that layer is present.
        /// </summary>
        private void alm_LayerRemoved(object sender, EventArgs e)
        {
            var layerEventArgs = e as LayerEventArgs;
            if (layerEventArgs != null)
            {
                if (layerEventArgs.LayerKey == "__rasterLayer")
                {
                    MakeVisible(_ribbon.Items);
                }
            }
        }

        /// <summary>
        /// A reload can change both the layer count and the raster layer, so enabling is always
        /// recomputed.
        /// </summary>
        private void alm_LayersReloaded(object sender, EventArgs e)
        {
            MakeVisible(_ribbon.Items);
        }

        /// <summary>
        /// Make visible or not some item if was set ApplicationStateCOntrolMode
        /// </summary>
        private void MakeVisible(RibbonBarItems items)
        {
            // Walks every item of the ribbon, including the help buttons and the status bar mode
            // item. With no layers, every item is disabled. With at least one layer, an item
            // starts enabled and its UserActionInfo tag, if any, can then narrow that.
            IAllLayerManager m = AllLayersManager.Instance;

            var isLayerExist = m.LayersCount > 0 ;
            foreach (BarItem barItem in _ribbon.Items)
            {
                if (!isLayerExist)
                {
                    barItem.Enabled = false;
                }
                else
                {
                    barItem.Enabled = true;
                    var tag = barItem.Tag as UserActionInfo;
                    if (tag == null)
                        continue;

                    if (tag.MapEditionMode != MapEditionMode.None)
                    {
                        // The item's modes and the current mode are combined bitwise. The item
                        // stays enabled only if they share at least one flag, so an action whose
                        // only flag is DesignMode turns off in any state that lacks that flag.
                        barItem.Enabled = (tag.MapEditionMode & ApplicationState.Instance.MapEditionMode) != MapEditionMode.None;
                    }
                    if (tag.ActionTag.Contains(UserActionTagEnum.NotRequireRasterLayer))
                    {
                        // The raster tests are applied after the mode test and only keep or clear
                        // the result. An action tagged NotRequireRasterLayer is disabled while the
                        // raster layer is present; one tagged RequireRasterLayer is disabled while
                        // it is absent.
                        barItem.Enabled = barItem.Enabled && !m.ContainsLayer("__rasterLayer");
                    }
                    if (tag.ActionTag.Contains(UserActionTagEnum.RequireRasterLayer))
                    {
                        barItem.Enabled = barItem.Enabled &&  m.ContainsLayer("__rasterLayer");
                    }
                }
            }
        }

        /// <summary>
        /// Which actions pass the map provider filter depends on the raster provider. So the image
        /// group's buttons are removed and rebuilt, with the group shown again (SetPageGroupItems
        /// hides it if it stays empty), then enabling runs again because new buttons start
        /// enabled.
        /// </summary>
        private void Instance_RasterMapProviderChanged(object sender, EventArgs e)
        {
            foreach (BarItemLink link in _rnLayersImageLayerPageGroup.ItemLinks)
                _ribbon.Items.Remove(link.Item);
            _rnLayersImageLayerPageGroup.ItemLinks.Clear();
            _rnLayersImageLayerPageGroup.Visible = true;
            SetPageGroupItems(UserActionPageGroupEnum.LayersImageLayerPageGroup, _rnLayersImageLayerPageGroup);
            MakeVisible(_ribbon.Items);

        }

        /// <summary>
        /// On load event, generate push buttons and associate with AppStateInfo object
        /// base for each from <see cref="UserActionInfo"/>
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // Designer hosting returns here, before any singleton is touched or any subscription
            // is made.
            base.OnLoad(e);
            if (DesignMode)
            {
                return;
            }
            ApplicationState.Instance.ApplicationStateChanged += Instance_ApplicationStateChanged;
            ApplicationState.Instance.ApplicationModeChanged += Instance_ApplicationModeChanged;
            ApplicationState.Instance.RasterMapProviderChanged += Instance_RasterMapProviderChanged;

            IAllLayerManager cc = AllLayersManager.Instance;
            cc.LayerAdded += this.alm_LayerAdded;
            cc.LayerRemoved += this.alm_LayerRemoved;
            cc.LayersReloaded += this.alm_LayersReloaded;

            Assembly exeAssembly = Assembly.GetEntryAssembly();

            // Appends the entry assembly's version to the designer title. SetProjectName later
            // cuts the title at the first '-' and appends the project name after this prefix.
            this.Text = this.Text + " " + exeAssembly.GetName().Version.ToString() + " ";
            // Every connector receives the shared manager before any action runs, including the
            // one executed at the end of this method.
            AssignBoDataSetManager(Controls);
            // Backstage action buttons are inserted ahead of the separator and the designer tabs,
            // before those tabs get their translated captions.
            SetBackstageItems();
            _btbtnPrint.Caption = LangTransManager.GetLangTrans(LangTransIds.FileActionPrintTitle);
            _btbtnPrint.SuperTip = new SuperToolTip();
            _btbtnPrint.SuperTip.Items.Add(LangTransManager.GetLangTrans(LangTransIds.FileActionPrintTooltip));
            _btbtnRecentFiles.Caption = LangTransManager.GetLangTrans(LangTransIds.FileActionRecentTitle);
            _btbtnRecentFiles.SuperTip = new SuperToolTip();
            _btbtnRecentFiles.SuperTip.Items.Add(LangTransManager.GetLangTrans(LangTransIds.FileActionRecentTooltip));
            _btbtnHelp.Caption = LangTransManager.GetLangTrans(LangTransIds.HelpGroupTitle);
            _btbtnHelp.SuperTip = new SuperToolTip();
            _btbtnHelp.SuperTip.Items.Add(LangTransManager.GetLangTrans(LangTransIds.HelpGroupTooltip));
            _btbtnSettings.Caption = LangTransManager.GetLangTrans(LangTransIds.SettingsGroupTitle);
            _btbtnSettings.SuperTip = new SuperToolTip();
            // The settings tab uses its title text as its tooltip as well.
            _btbtnSettings.SuperTip.Items.Add(LangTransManager.GetLangTrans(LangTransIds.SettingsGroupTitle));
            AppendRecentFiles();
            _rnHierarchyMapPage.Text = LangTransManager.GetLangTrans(LangTransIds.RnHierarchyMapPageTitle);
            _rnHierarchyPageGroup.Text = LangTransManager.GetLangTrans(LangTransIds.RnHierarchyPageGroup);
            // Each SetPageGroupItems call adds buttons that start enabled. The MakeVisible call
            // below must therefore come after all of these calls.
            SetPageGroupItems(UserActionPageGroupEnum.HierarchyPageGroup, _rnHierarchyPageGroup);
            _rnViewMapPageGroup.Text = LangTransManager.GetLangTrans(LangTransIds.RnViewMapPageGroup);
            SetPageGroupItems(UserActionPageGroupEnum.ViewMapPageGroup, _rnViewMapPageGroup);
            _rnTerriroriesPageGroup.Text = LangTransManager.GetLangTrans(LangTransIds.RnTerriroriesPageGroup);
            SetPageGroupItems(UserActionPageGroupEnum.TerriroriesPageGroup, _rnTerriroriesPageGroup);
            _rnHierarchyMapPageHelpPageGroup.Text = LangTransManager.GetLangTrans(LangTransIds.RnHelpPageGroup);
            _btnHierarchyHelp.Caption = LangTransManager.GetLangTrans(LangTransIds.MenuHelpGroup_ContentTitle);
            _btnHierarchyHelp.SuperTip = new SuperToolTip();
            _btnHierarchyHelp.SuperTip.Items.Add(LangTransManager.GetLangTrans(LangTransIds.MenuHelpGroup_ContentTooltip));
            // All three help buttons, and the help control in the backstage, share one click
            // handler.
            _btnHierarchyHelp.ItemClick += new ItemClickEventHandler(_miHelpGroup_Content_Click);

            _rnLayersPage.Text = LangTransManager.GetLangTrans(LangTransIds.RnLayersPageTitle);
            _rnLayersManagementPageGroup.Text = LangTransManager.GetLangTrans(LangTransIds.RnLayersManagementPageGroup);
            SetPageGroupItems(UserActionPageGroupEnum.LayersManagementPageGroup, _rnLayersManagementPageGroup);
            _rnLayersPropertiesPageGroup.Text = LangTransManager.GetLangTrans(LangTransIds.RnLayersPropertiesPageGroup);
            SetPageGroupItems(UserActionPageGroupEnum.LayersPropertiesPageGroup, _rnLayersPropertiesPageGroup);
            _rnLayersImageLayerPageGroup.Text = LangTransManager.GetLangTrans(LangTransIds.RnLayersImageLayerPageGroup);
            // The actions put in this group depend on the Google map setting at this moment.
            // Instance_RasterMapProviderChanged rebuilds only this group later.
            SetPageGroupItems(UserActionPageGroupEnum.LayersImageLayerPageGroup, _rnLayersImageLayerPageGroup);
            _rnViewMapPageGroup1.Text = LangTransManager.GetLangTrans(LangTransIds.RnViewMapPageGroup);
            // The view map actions are built three times, once per page, into separate button
            // instances that share the same UserActionInfo objects.
            SetPageGroupItems(UserActionPageGroupEnum.ViewMapPageGroup, _rnViewMapPageGroup1);
            _rnLayersPageHelpPageGroup.Text = LangTransManager.GetLangTrans(LangTransIds.RnHelpPageGroup);
            _btnFormattingHelp.Caption = LangTransManager.GetLangTrans(LangTransIds.MenuHelpGroup_ContentTitle);
            _btnFormattingHelp.SuperTip = new SuperToolTip();
            _btnFormattingHelp.SuperTip.Items.Add(LangTransManager.GetLangTrans(LangTransIds.MenuHelpGroup_ContentTooltip));
            _btnFormattingHelp.ItemClick += new ItemClickEventHandler(_miHelpGroup_Content_Click);

            _rnAnalysisPage.Text = LangTransManager.GetLangTrans(LangTransIds.RnAnalysisPageTitle);
            _rnGraphsDiagramsPageGroup.Text = LangTransManager.GetLangTrans(LangTransIds.RnGraphsDiagramsPageGroup);
            SetPageGroupItems(UserActionPageGroupEnum.GraphsDiagramsPageGroup, _rnGraphsDiagramsPageGroup);
            _rnDataOperationsPageGroup.Text = LangTransManager.GetLangTrans(LangTransIds.RnDataOperationsPageGroup);
            SetPageGroupItems(UserActionPageGroupEnum.DataOperationsPageGroup, _rnDataOperationsPageGroup);
            _rnLocationsPageGroup.Text = LangTransManager.GetLangTrans(LangTransIds.RnLocationsPageGroup);
            SetPageGroupItems(UserActionPageGroupEnum.LocationsPageGroup, _rnLocationsPageGroup);
            _rnViewMapPageGroup2.Text = LangTransManager.GetLangTrans(LangTransIds.RnViewMapPageGroup);
            SetPageGroupItems(UserActionPageGroupEnum.ViewMapPageGroup, _rnViewMapPageGroup2);
            _rnAnalysisPageHelpPageGroup.Text = LangTransManager.GetLangTrans(LangTransIds.RnHelpPageGroup);
            _btnAnalysisHelp.Caption = LangTransManager.GetLangTrans(LangTransIds.MenuHelpGroup_ContentTitle);
            _btnAnalysisHelp.SuperTip = new SuperToolTip();
            _btnAnalysisHelp.SuperTip.Items.Add(LangTransManager.GetLangTrans(LangTransIds.MenuHelpGroup_ContentTooltip));
            _btnAnalysisHelp.ItemClick += new ItemClickEventHandler(_miHelpGroup_Content_Click);
            // The edition mode must be set before MakeVisible, because enabling depends on it. The
            // tab mode is that of the first left tab, the hierarchy, which no tab change activates.
            ApplicationState.Instance.MapEditionMode = MapEditionMode.DesignMode;
            ApplicationState.Instance.LeftActiveTabMode = LeftActiveTabMode.Hierarchy;
            MakeVisible(_ribbon.Items);

            // On start, presses the first point-selection button found on the selected page and
            // runs its action, as pressing Down raises no click. Pages and groups are scanned in
            // order and the scan stops at the first match.
            UserActionInfo action = null;
            bool b = false;
            foreach (RibbonPageGroup groups in _ribbon.SelectedPage.Groups)
            {
                foreach (var item in groups.ItemLinks)
                {
                    var button = (item as BarItemLink).Item as BarButtonItem;
                    if (button == null || button.Tag == null)
                        continue;
                    action = (button.Tag) as UserActionInfo;
                    if (action != null && action.SelectionMode != null &&
                        action.SelectionMode.Length > 0 &&
                        action.SelectionMode[0] == ShapeSelectionModeEnum.POINT)
                    {
                        button.Down = true;
                        action.UserAction.Execute(this);
                        b = true;
                        break;
                    }
                }
                if (b)
                    break;
            }
        }

        /// <summary>
        /// Called once from OnLoad. Each path from WizardData.RecentProjects is passed to the
        /// Recent control in the order it is returned.
        /// </summary>
        private void AppendRecentFiles()
        {
            foreach (string file in WizardData.RecentProjects())
            {
                this.recentItemsControl1.MRUFileList.InsertElement(file);
            }
        }

        /// <summary>
        /// Opens the project chosen in the Recent tab, after closing the backstage view. Errors are
        /// shown like those of the ribbon actions.
        /// </summary>
        private void OpenRecentFile(object sender, EventArgs e)
        {
            // The backstage is closed before the load is tried, so it also closes when loading
            // throws.
            _backstageViewControl.Close();
            try
            {
                FileActionOpenAction.LoadFile(this, recentItemsControl1.SelectedFile);
            }
            catch (Exception ex)
            {
                // Like the ribbon handlers, this shows the exception message with its Source as
                // the caption.
                XtraMessageBox.Show(ex.Message, ex.Source);
            }
        }

        /// <summary>
        /// Example with a 60-character path: characters 0 to 11 are kept, five dots follow, and
        /// then the 28 characters from index 32 to the end, giving 45 characters. A path of 44
        /// characters or fewer is returned unchanged.
        /// </summary>
        private string FilePathToPrettyName(string path)
        {
            if (path.Length < _prettyNameLength)
                return path;

            return path.Substring(0, _prettyNameLeft) +
                new string('.', _prettyNameFillCount) +
                path.Substring(path.Length - _prettyNameLength + _prettyNameLeft + _prettyNameFillCount,
                               _prettyNameLength - _prettyNameLeft - _prettyNameFillCount);
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // The base handlers run first. The prompt below applies only to a registered license
            // with modified data; otherwise closing goes on without asking.
            base.OnClosing(e);
            if (LicenseMan.Instance.IsRegistered())
            {
                if (_boDataSetManager.BoData.IsModified)
                {
                    // Cancel is the default button and stops the close. Yes runs the save action
                    // and then lets the form close. No has no case, so the form closes without
                    // saving.
                    switch (XtraMessageBox.Show(this, LangTransManager.GetLangTrans(LangTransIds.Close_Warning_Body),
                        LangTransManager.GetLangTrans(LangTransIds.Close_Warning_Title),
                        MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button3))
                    {
                        case DialogResult.Cancel:
                            e.Cancel = true;
                            break;
                        case DialogResult.Yes:
                            var action = new FileActionSaveAction();
                            action.Execute(this);
                            break;
                    }
                }
            }
        }


        private void _miHelpGroup_Content_Click(object sender, EventArgs e)
        {
            // The topic id depends on the runtime type name. A form of type "MidavikAnalystForm"
            // opens the analysis topic, every other form the mapper topic. The help file is looked
            // up in the Help folder under the application base directory.
            try
            {
                Help.ShowHelp(this,
                              "file://" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Help\" + LangTransManager.GetLangTrans(((GetType().Name).Equals("MidavikAnalystForm"))
                                             ? LangTransIds.MenuHelpGroup_ContentFileNameAnalyst
                                             : LangTransIds.MenuHelpGroup_ContentFileNameDesigner)),
                              HelpNavigator.Topic);
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message, ex.Source);
            }
        }
        /// <summary>
        /// Walks the control tree depth first. A control that is a connector receives the shared
        /// manager and its children are not searched. Any other control is searched recursively, so
        /// nested connectors are reached too.
        /// </summary>
        private void AssignBoDataSetManager(Control.ControlCollection cc)
        {
            foreach (Control c in cc)
            {
                var connector = c as IBoDataSetConnector;
                if (connector != null)
                {
                    connector.AssignBoDataSetManager(_boDataSetManager);
                }
                else //for the case when GuiPluginsMediator produce more internal containers and then IBoDataSetConnector
                {
                    AssignBoDataSetManager(c.Controls);
                }
            }
        }

        /// <summary>
        /// Handler for every button made by SetPageGroupItems. It runs the tagged action with this
        /// form as its argument and shows any exception in a message box instead of letting it
        /// leave the click.
        /// </summary>
        private void _ribbonButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            UserActionInfo action;

            if (e.Item.Tag != null)
            {
                action = e.Item.Tag as UserActionInfo;
                if (action != null) //ignore header case
                {
                    try
                    {
                        action.UserAction.Execute(this);
                    }
                    catch (Exception ex)
                    {
                        XtraMessageBox.Show(ex.Message, ex.Source);
                    }
                }
            }
        }

        /// <summary>
        /// Same as the ribbon handler, for the action buttons that SetBackstageItems inserts into
        /// the backstage.
        /// </summary>
        private void _backstageButton_ItemClick(object sender, BackstageViewItemEventArgs e)
        {
            UserActionInfo action;

            if (e.Item.Tag != null)
            {
                action = e.Item.Tag as UserActionInfo;
                if (action != null) //ignore header case
                {
                    try
                    {
                        action.UserAction.Execute(this);
                    }
                    catch (Exception ex)
                    {
                        XtraMessageBox.Show(ex.Message, ex.Source);
                    }
                }
            }
        }


        #region IBoDataSetManagerOwner Members

        /// <summary>
        /// Returns the same manager instance that was handed to the connectors in OnLoad.
        /// </summary>
        BoDataSetManager IBoDataSetManagerOwner.GetBoDataSetManager()
        {
            return _boDataSetManager;
        }

        #endregion

        /// <summary>
        /// Builds one check or plain button per action of the page group, in list order. Each
        /// button is registered both in the ribbon's item collection, which MakeVisible walks, and
        /// in the group's links, which draw it. A group that ends up empty is hidden.
        /// </summary>
        private void SetPageGroupItems(UserActionPageGroupEnum pageGroup, RibbonPageGroup ribbonPageGroup)
        {
            int itemCount = 0;
            List<UserActionInfo> uaiInfoList = GuiPluginsMediator.Singleton().GetUserActionInfoForPageGroup(pageGroup);

            foreach (UserActionInfo uai in uaiInfoList)
            {
                // The filter skips actions tagged GoogleLayer when Google maps are off, and
                // actions tagged OSMLayer when they are on. An action carrying both tags is always
                // skipped; an action with neither tag is always kept.
                if (!((!uai.ActionTag.Contains(UserActionTagEnum.GoogleLayer)
                     || ApplicationState.Instance.UseGoogleMap)
                    && (!uai.ActionTag.Contains(UserActionTagEnum.OSMLayer)
                     || !ApplicationState.Instance.UseGoogleMap)))
                {
                    continue;
                }

                BarButtonItem bar = new BarButtonItem();

                // A positive GroupIndex turns the button into a check button grouped with the
                // others that share that index. The selection-mode scans in OnLoad and on page
                // change press such buttons through Down.
                if (uai.GroupIndex > 0)
                {
                    bar.ButtonStyle = BarButtonStyle.Check;
                    bar.GroupIndex = uai.GroupIndex;
                }
                bar.Caption = uai.ActonTitle;
                bar.SuperTip = new SuperToolTip();
                bar.SuperTip.Items.Add(uai.ActionTooltip);
                bar.Tag = uai;
                bar.ItemClick += new ItemClickEventHandler(_ribbonButton_ItemClick);
                // Without an image, the button keeps no glyph and shows only its caption.
                Image ai = uai.ActionToolButtonImage;
                if (ai != null)
                {
                    bar.Glyph = ai;
                    bar.LargeGlyph = ai;
                }
                _ribbon.Items.Add(bar);
                ribbonPageGroup.ItemLinks.Add(bar);
                itemCount++;

            }

            // A hidden group stays hidden on later calls unless the caller shows it again, as the
            // raster provider handler does.
            if (itemCount == 0)
            {
                ribbonPageGroup.Visible = false;
            }
        }

        /// <summary>
        /// Inserts each backstage action at positions 0, 1, 2 and so on. The actions keep their
        /// list order and all of them come before the separator and tabs added by the designer.
        /// </summary>
        private void SetBackstageItems()
        {
            int pos = 0;
            List<UserActionInfo> uaiInfoList =
                GuiPluginsMediator.Singleton().GetUserActionInfoForPageGroup(UserActionPageGroupEnum.Backstage);
            foreach (UserActionInfo uai in uaiInfoList)
            {
                var bEdit = new BackstageViewButtonItem();
                bEdit.Caption = uai.ActonTitle;
                bEdit.SuperTip = new SuperToolTip();
                bEdit.SuperTip.Items.Add(uai.ActionTooltip);
                bEdit.Tag = uai;
                bEdit.ItemClick += new BackstageViewItemEventHandler(_backstageButton_ItemClick);
                _backstageViewControl.Items.Insert(pos, bEdit);
                pos++;
            }
        }

        #region IMainForm Members

        void IMainForm.SetProjectName(string projectName)
        {
            // Example: a title of "<title> <version> - Old" is first cut to "<title> <version> ",
            // and with "New" it becomes "<title> <version> - New". A null or empty name leaves the
            // title without any project part.
            int index = this.Text.IndexOf('-');
            if(index != -1)
            {
                this.Text = this.Text.Substring(0, index);
            }

            if (string.IsNullOrEmpty(projectName))
            {
                return;
            }
            this.Text = this.Text + "- " + projectName;
        }

        #endregion

        /// <summary>
        /// Rebuilds the preview each time the selected tab changes, so it reflects the layers at
        /// that moment, but only when the Print tab is the one selected.
        /// </summary>
        private void _backstageViewControl_SelectedTabChanged(object sender, BackstageViewItemEventArgs e)
        {
            this.PreparePrintPreview();
        }

        /// <summary>
        /// Clears the tab selection each time the backstage opens, so the preview call here finds
        /// no Print tab. The preview is built only once the Print tab is chosen and
        /// SelectedTabChanged fires.
        /// </summary>
        private void _ribbon_ApplicationButtonClick(object sender, EventArgs e)
        {
            this._backstageViewControl.SelectedTab = null;
            this.PreparePrintPreview();
        }
        private void _backstageViewControl_BackButtonClick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Compares the tab's Name with "_btbtnPrint", the name the designer gives that tab. The
        /// first map viewer found in the form and a legend built from the current layers are passed
        /// to the print control before it renders the preview.
        /// </summary>
        private void PreparePrintPreview()
        {
            if (this._backstageViewControl.SelectedTab != null &&
                this._backstageViewControl.SelectedTab.Name == nameof(_btbtnPrint))
            {
                Control control = MidavikControlHelper.FindControlOfType(typeof(TatukGIS.NDK.WinForms.TGIS_ViewerWnd), this) as TatukGIS.NDK.WinForms.TGIS_ViewerWnd;
                LegendViewHandler legendView = new LegendViewHandler(AllLayersManager.Instance.Layers);
                printControl.AssignMapCtrl((TGIS_ViewerWnd)control, legendView);
                string bmp = this.printControl.GeneratePreview();
            }
        }

        private void _backstageViewControl_Hidden(object sender, EventArgs e) 
        {
        }

        /// <summary>
        /// Carries the pointing tool across pages. The first pressed button in the ribbon's item
        /// collection supplies the first entry of its selection mode. On the newly selected page,
        /// the first button with the same first mode is pressed, scanning groups and links in
        /// order. Unlike OnLoad, the action is not executed. If the first pressed button has no
        /// selection mode, nothing changes.
        /// </summary>
        private void _ribbon_SelectedPageChanged(object sender, EventArgs e)
        {
            ShapeSelectionModeEnum? shapeSelectionMode = null;
            UserActionInfo action = null;
            foreach (var item in _ribbon.Items)
            {
                var button = item as BarButtonItem;
                if (button != null && button.Down && button.Tag != null)
                {
                    action = (button.Tag) as UserActionInfo;
                    if (action != null && action.SelectionMode != null && action.SelectionMode.Length > 0)
                    {
                        shapeSelectionMode = action.SelectionMode[0] ;
                    }
                    break;
                }
            }

            if (shapeSelectionMode != null)
            {
                bool b = false;
                foreach (RibbonPageGroup groups in _ribbon.SelectedPage.Groups)
                {
                    foreach (var item in groups.ItemLinks)
                    {
                        var button = (item as BarItemLink).Item as BarButtonItem;
                        if (button == null || button.Tag == null)
                            continue;
                        action = (button.Tag) as UserActionInfo;
                        if (action != null && action.SelectionMode != null &&
                            action.SelectionMode.Length > 0 &&
                            action.SelectionMode[0] == shapeSelectionMode.Value)
                        {
                            button.Down = true;
                            b = true;
                            break;
                        }
                    }
                    if (b)
                        break;
                }
            }
        }
        /// <summary>
        /// Disposes the designer component container before the base form disposes its controls.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }
        
        /// <summary>
        /// Builds the fixed layout: three ribbon pages whose groups start empty apart from the help
        /// buttons, a status bar with the mode item, and the backstage with the Print, Recent,
        /// Settings and Help tabs, with Settings selected at first. Action buttons are added later
        /// in OnLoad.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainApplicationForm));
            this._ribbon = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this._backstageViewControl = new DevExpress.XtraBars.Ribbon.BackstageViewControl();
            this.backstageViewClientControl3 = new DevExpress.XtraBars.Ribbon.BackstageViewClientControl();
            this.printControl = new Midavik.Apps.MidavikMain.Print.PrintControl();
            this.backstageViewClientControl1 = new DevExpress.XtraBars.Ribbon.BackstageViewClientControl();
            this.recentItemsControl1 = new Midavik.Apps.MidavikMain.RecentItemsControl();
            this.backstageViewClientControl4 = new DevExpress.XtraBars.Ribbon.BackstageViewClientControl();
            this.settingsControl1 = new Midavik.Apps.MidavikMain.SettingsControl();
            this.backstageViewClientControl2 = new DevExpress.XtraBars.Ribbon.BackstageViewClientControl();
            this.helpControl1 = new Midavik.Apps.MidavikMain.HelpControl();
            this.backstageViewItemSeparator2 = new DevExpress.XtraBars.Ribbon.BackstageViewItemSeparator();
            this._btbtnPrint = new DevExpress.XtraBars.Ribbon.BackstageViewTabItem();
            this._btbtnRecentFiles = new DevExpress.XtraBars.Ribbon.BackstageViewTabItem();
            this._btbtnSettings = new DevExpress.XtraBars.Ribbon.BackstageViewTabItem();
            this._btbtnHelp = new DevExpress.XtraBars.Ribbon.BackstageViewTabItem();
            this._ribbonImages = new DevExpress.Utils.SharedImageCollection();
            this._btnHierarchyHelp = new DevExpress.XtraBars.BarButtonItem();
            this._btnFormattingHelp = new DevExpress.XtraBars.BarButtonItem();
            this._btnAnalysisHelp = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this._btnStructureImport = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemBold = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemItalic = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemUnderline = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemStriked = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemFont = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemFontColor = new DevExpress.XtraBars.BarButtonItem();
            this.bsiApplicationMode = new DevExpress.XtraBars.BarStaticItem();
            this._rnHierarchyMapPage = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this._rnHierarchyPageGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this._rnTerriroriesPageGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this._rnViewMapPageGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this._rnHierarchyMapPageHelpPageGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this._rnLayersPage = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this._rnLayersManagementPageGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this._rnLayersPropertiesPageGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this._rnLayersImageLayerPageGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this._rnViewMapPageGroup1 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this._rnLayersPageHelpPageGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this._rnAnalysisPage = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this._rnGraphsDiagramsPageGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this._rnDataOperationsPageGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this._rnLocationsPageGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this._rnViewMapPageGroup2 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this._rnAnalysisPageHelpPageGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.repositoryItemFontEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemFontEdit();
            this.ribbonStatusBar1 = new DevExpress.XtraBars.Ribbon.RibbonStatusBar();
            this.popupMenuImport = new DevExpress.XtraBars.PopupMenu();
            this.mainScreen1 = new Midavik.Apps.MidavikMain.MainScreen();
            ((System.ComponentModel.ISupportInitialize)(this._ribbon)).BeginInit();
            this._backstageViewControl.SuspendLayout();
            this.backstageViewClientControl3.SuspendLayout();
            this.backstageViewClientControl1.SuspendLayout();
            this.backstageViewClientControl4.SuspendLayout();
            this.backstageViewClientControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._ribbonImages)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._ribbonImages.ImageSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemFontEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuImport)).BeginInit();
            this.SuspendLayout();
            // 
            // _ribbon
            // 
            this._ribbon.AllowMdiChildButtons = false;
            this._ribbon.AllowMinimizeRibbon = false;
            this._ribbon.AllowTrimPageText = false;
            this._ribbon.ApplicationButtonDropDownControl = this._backstageViewControl;
            this._ribbon.ColorScheme = DevExpress.XtraBars.Ribbon.RibbonControlColorScheme.Yellow;
            this._ribbon.ExpandCollapseItem.AllowDrawArrowInMenu = false;
            this._ribbon.ExpandCollapseItem.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.False;
            this._ribbon.ExpandCollapseItem.Id = 0;
            this._ribbon.Images = this._ribbonImages;
            this._ribbon.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this._ribbon.ExpandCollapseItem,
            this._btnHierarchyHelp,
            this._btnFormattingHelp,
            this._btnAnalysisHelp,
            this.barButtonItem1,
            this._btnStructureImport,
            this.barButtonItemBold,
            this.barButtonItemItalic,
            this.barButtonItemUnderline,
            this.barButtonItemStriked,
            this.barButtonItemFont,
            this.barButtonItemFontColor,
            this.bsiApplicationMode});
            this._ribbon.LargeImages = this._ribbonImages;
            this._ribbon.Location = new System.Drawing.Point(0, 0);
            this._ribbon.MaxItemId = 3;
            this._ribbon.Name = "_ribbon";
            this._ribbon.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this._rnHierarchyMapPage,
            this._rnLayersPage,
            this._rnAnalysisPage});
            this._ribbon.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemFontEdit1});
            this._ribbon.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonControlStyle.Office2013;
            this._ribbon.ShowExpandCollapseButton = DevExpress.Utils.DefaultBoolean.False;
            this._ribbon.ShowToolbarCustomizeItem = false;
            this._ribbon.Size = new System.Drawing.Size(891, 147);
            this._ribbon.StatusBar = this.ribbonStatusBar1;
            this._ribbon.Toolbar.ShowCustomizeItem = false;
            this._ribbon.ToolbarLocation = DevExpress.XtraBars.Ribbon.RibbonQuickAccessToolbarLocation.Hidden;
            this._ribbon.ApplicationButtonClick += new System.EventHandler(this._ribbon_ApplicationButtonClick);
            this._ribbon.SelectedPageChanged += new System.EventHandler(this._ribbon_SelectedPageChanged);
            // 
            // _backstageViewControl
            // 
            this._backstageViewControl.ColorScheme = DevExpress.XtraBars.Ribbon.RibbonControlColorScheme.Yellow;
            this._backstageViewControl.Controls.Add(this.backstageViewClientControl3);
            this._backstageViewControl.Controls.Add(this.backstageViewClientControl1);
            this._backstageViewControl.Controls.Add(this.backstageViewClientControl4);
            this._backstageViewControl.Controls.Add(this.backstageViewClientControl2);
            this._backstageViewControl.Items.Add(this.backstageViewItemSeparator2);
            this._backstageViewControl.Items.Add(this._btbtnPrint);
            this._backstageViewControl.Items.Add(this._btbtnRecentFiles);
            this._backstageViewControl.Items.Add(this._btbtnSettings);
            this._backstageViewControl.Items.Add(this._btbtnHelp);
            this._backstageViewControl.Location = new System.Drawing.Point(222, 184);
            this._backstageViewControl.Name = "_backstageViewControl";
            this._backstageViewControl.Ribbon = this._ribbon;
            this._backstageViewControl.SelectedTab = _btbtnSettings;
            this._backstageViewControl.SelectedTabIndex = 3;
            this._backstageViewControl.Size = new System.Drawing.Size(438, 462);
            this._backstageViewControl.Style = DevExpress.XtraBars.Ribbon.BackstageViewStyle.Office2013;
            this._backstageViewControl.TabIndex = 6;
            this._backstageViewControl.Text = "backstageViewControl1";
            this._backstageViewControl.SelectedTabChanged += new DevExpress.XtraBars.Ribbon.BackstageViewItemEventHandler(this._backstageViewControl_SelectedTabChanged);
            this._backstageViewControl.BackButtonClick += new System.EventHandler(this._backstageViewControl_BackButtonClick);
            this._backstageViewControl.Hidden += new System.EventHandler(this._backstageViewControl_Hidden);
            // 
            // backstageViewClientControl3
            // 
            this.backstageViewClientControl3.Controls.Add(this.printControl);
            this.backstageViewClientControl3.Location = new System.Drawing.Point(166, 63);
            this.backstageViewClientControl3.Name = "backstageViewClientControl3";
            this.backstageViewClientControl3.Size = new System.Drawing.Size(271, 398);
            this.backstageViewClientControl3.TabIndex = 2;
            // 
            // printControl
            // 
            this.printControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.printControl.ForeColor = System.Drawing.Color.Transparent;
            this.printControl.Location = new System.Drawing.Point(0, 0);
            this.printControl.MinimumSize = new System.Drawing.Size(664, 500);
            this.printControl.Name = "printControl";
            this.printControl.Size = new System.Drawing.Size(664, 500);
            this.printControl.TabIndex = 0;
            // 
            // backstageViewClientControl1
            // 
            this.backstageViewClientControl1.Controls.Add(this.recentItemsControl1);
            this.backstageViewClientControl1.Location = new System.Drawing.Point(166, 63);
            this.backstageViewClientControl1.Name = "backstageViewClientControl1";
            this.backstageViewClientControl1.Size = new System.Drawing.Size(271, 398);
            this.backstageViewClientControl1.TabIndex = 0;
            // 
            // recentItemsControl1
            // 
            this.recentItemsControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.recentItemsControl1.ForeColor = System.Drawing.Color.Transparent;
            this.recentItemsControl1.Location = new System.Drawing.Point(0, 0);
            this.recentItemsControl1.Name = "recentItemsControl1";
            this.recentItemsControl1.Size = new System.Drawing.Size(271, 398);
            this.recentItemsControl1.TabIndex = 0;
            this.recentItemsControl1.RecentFileSelected += new System.EventHandler(this.OpenRecentFile);
            // 
            // backstageViewClientControl4
            // 
            this.backstageViewClientControl4.Controls.Add(this.settingsControl1);
            this.backstageViewClientControl4.Location = new System.Drawing.Point(166, 63);
            this.backstageViewClientControl4.Name = "backstageViewClientControl4";
            this.backstageViewClientControl4.Size = new System.Drawing.Size(271, 398);
            this.backstageViewClientControl4.TabIndex = 3;
            // 
            // settingsControl1
            //
            this.settingsControl1.ForeColor = System.Drawing.Color.Transparent;
            this.settingsControl1.Location = new System.Drawing.Point(1, 1);
            this.settingsControl1.Name = "settingsControl1";
            this.settingsControl1.Size = new System.Drawing.Size(271, 398);
            this.settingsControl1.TabIndex = 0;
            // 
            // backstageViewClientControl2
            // 
            this.backstageViewClientControl2.Controls.Add(this.helpControl1);
            this.backstageViewClientControl2.Location = new System.Drawing.Point(166, 63);
            this.backstageViewClientControl2.Name = "backstageViewClientControl2";
            this.backstageViewClientControl2.Size = new System.Drawing.Size(271, 398);
            this.backstageViewClientControl2.TabIndex = 1;
            // 
            // helpControl1
            // 
            this.helpControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpControl1.ForeColor = System.Drawing.Color.Transparent;
            this.helpControl1.Location = new System.Drawing.Point(0, 0);
            this.helpControl1.Name = "helpControl1";
            this.helpControl1.Size = new System.Drawing.Size(271, 398);
            this.helpControl1.TabIndex = 0;
            this.helpControl1.HelpContentClick += new System.EventHandler(this._miHelpGroup_Content_Click);
            // 
            // backstageViewItemSeparator2
            // 
            this.backstageViewItemSeparator2.Name = "backstageViewItemSeparator2";
            // 
            // _btbtnPrint
            // 
            this._btbtnPrint.Caption = "_btbtnPrint";
            this._btbtnPrint.ContentControl = this.backstageViewClientControl3;
            this._btbtnPrint.Name = "_btbtnPrint";
            this._btbtnPrint.Selected = false;
            // 
            // _btbtnRecentFiles
            // 
            this._btbtnRecentFiles.Caption = "_btbtnRecentFiles";
            this._btbtnRecentFiles.ContentControl = this.backstageViewClientControl1;
            this._btbtnRecentFiles.Name = "_btbtnRecentFiles";
            this._btbtnRecentFiles.Selected = false;
            // 
            // _btbtnSettings
            // 
            this._btbtnSettings.Caption = "_btbtnSettings";
            this._btbtnSettings.ContentControl = this.backstageViewClientControl4;
            this._btbtnSettings.Name = "_btbtnSettings";
            this._btbtnSettings.Selected = true;
            // 
            // _btbtnHelp
            // 
            this._btbtnHelp.Caption = "_btbtnHelp";
            this._btbtnHelp.ContentControl = this.backstageViewClientControl2;
            this._btbtnHelp.Name = "_btbtnHelp";
            this._btbtnHelp.Selected = false;
            // 
            // _ribbonImages
            // 
            this._ribbonImages.ImageSource.ImageSize = new System.Drawing.Size(48, 48);
            this._ribbonImages.ImageSource.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("_ribbonImages.ImageSource.ImageStream")));
            this._ribbonImages.ImageSource.Images.SetKeyName(0, "Help.png");
            this._ribbonImages.ParentControl = this;
            // 
            // _btnHierarchyHelp
            // 
            this._btnHierarchyHelp.Caption = "_btnHierarchyHelp";
            this._btnHierarchyHelp.Id = 21;
            this._btnHierarchyHelp.ImageIndex = 0;
            this._btnHierarchyHelp.LargeImageIndex = 0;
            this._btnHierarchyHelp.LargeWidth = 65;
            this._btnHierarchyHelp.Name = "_btnHierarchyHelp";
            // 
            // _btnFormattingHelp
            // 
            this._btnFormattingHelp.Caption = "_btnFormattingHelp";
            this._btnFormattingHelp.Id = 22;
            this._btnFormattingHelp.ImageIndex = 0;
            this._btnFormattingHelp.LargeImageIndex = 0;
            this._btnFormattingHelp.LargeWidth = 65;
            this._btnFormattingHelp.Name = "_btnFormattingHelp";
            // 
            // _btnAnalysisHelp
            // 
            this._btnAnalysisHelp.Caption = "_btnAnalysisHelp";
            this._btnAnalysisHelp.Id = 26;
            this._btnAnalysisHelp.ImageIndex = 0;
            this._btnAnalysisHelp.LargeImageIndex = 0;
            this._btnAnalysisHelp.LargeWidth = 65;
            this._btnAnalysisHelp.Name = "_btnAnalysisHelp";
            // 
            // barButtonItem1
            // 
            this.barButtonItem1.Caption = "barButtonItem1";
            this.barButtonItem1.Id = 28;
            this.barButtonItem1.Name = "barButtonItem1";
            // 
            // _btnStructureImport
            // 
            this._btnStructureImport.Caption = "_btnStructureImport";
            this._btnStructureImport.Id = 30;
            this._btnStructureImport.Name = "_btnStructureImport";
            // 
            // barButtonItemBold
            // 
            this.barButtonItemBold.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.barButtonItemBold.Glyph = ((System.Drawing.Image)(resources.GetObject("barButtonItemBold.Glyph")));
            this.barButtonItemBold.Id = 37;
            this.barButtonItemBold.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("barButtonItemBold.LargeGlyph")));
            this.barButtonItemBold.Name = "barButtonItemBold";
            this.barButtonItemBold.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText;
            // 
            // barButtonItemItalic
            // 
            this.barButtonItemItalic.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.barButtonItemItalic.Glyph = ((System.Drawing.Image)(resources.GetObject("barButtonItemItalic.Glyph")));
            this.barButtonItemItalic.Id = 38;
            this.barButtonItemItalic.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("barButtonItemItalic.LargeGlyph")));
            this.barButtonItemItalic.Name = "barButtonItemItalic";
            this.barButtonItemItalic.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText;
            // 
            // barButtonItemUnderline
            // 
            this.barButtonItemUnderline.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.barButtonItemUnderline.Glyph = ((System.Drawing.Image)(resources.GetObject("barButtonItemUnderline.Glyph")));
            this.barButtonItemUnderline.Id = 39;
            this.barButtonItemUnderline.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("barButtonItemUnderline.LargeGlyph")));
            this.barButtonItemUnderline.Name = "barButtonItemUnderline";
            this.barButtonItemUnderline.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText;
            // 
            // barButtonItemStriked
            // 
            this.barButtonItemStriked.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.barButtonItemStriked.Glyph = ((System.Drawing.Image)(resources.GetObject("barButtonItemStriked.Glyph")));
            this.barButtonItemStriked.Id = 40;
            this.barButtonItemStriked.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("barButtonItemStriked.LargeGlyph")));
            this.barButtonItemStriked.Name = "barButtonItemStriked";
            this.barButtonItemStriked.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText;
            // 
            // barButtonItemFont
            // 
            this.barButtonItemFont.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            this.barButtonItemFont.Caption = "barButtonItem2";
            this.barButtonItemFont.Id = 48;
            this.barButtonItemFont.ImageIndex = 24;
            this.barButtonItemFont.Name = "barButtonItemFont";
            this.barButtonItemFont.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            // 
            // barButtonItemFontColor
            // 
            this.barButtonItemFontColor.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            this.barButtonItemFontColor.Caption = "barButtonItem2";
            this.barButtonItemFontColor.Id = 49;
            this.barButtonItemFontColor.ImageIndex = 23;
            this.barButtonItemFontColor.Name = "barButtonItemFontColor";
            this.barButtonItemFontColor.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText;
            // 
            // bsiApplicationMode
            // 
            this.bsiApplicationMode.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.bsiApplicationMode.CategoryGuid = new System.Guid("6ffddb2b-9015-4d97-a4c1-91613e0ef537");
            this.bsiApplicationMode.Id = 2;
            this.bsiApplicationMode.Name = "bsiApplicationMode";
            this.bsiApplicationMode.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // _rnHierarchyMapPage
            // 
            this._rnHierarchyMapPage.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this._rnHierarchyPageGroup,
            this._rnTerriroriesPageGroup,
            this._rnViewMapPageGroup,
            this._rnHierarchyMapPageHelpPageGroup});
            this._rnHierarchyMapPage.Name = "_rnHierarchyMapPage";
            this._rnHierarchyMapPage.Text = "_rnHierarchyMapPage";
            // 
            // _rnHierarchyPageGroup
            // 
            this._rnHierarchyPageGroup.Name = "_rnHierarchyPageGroup";
            this._rnHierarchyPageGroup.ShowCaptionButton = false;
            this._rnHierarchyPageGroup.Text = "_rnHierarchyPageGroup";
            // 
            // _rnTerriroriesPageGroup
            // 
            this._rnTerriroriesPageGroup.Name = "_rnTerriroriesPageGroup";
            this._rnTerriroriesPageGroup.ShowCaptionButton = false;
            this._rnTerriroriesPageGroup.Text = "_rnTerriroriesPageGroup";
            // 
            // _rnViewMapPageGroup
            // 
            this._rnViewMapPageGroup.Name = "_rnViewMapPageGroup";
            this._rnViewMapPageGroup.ShowCaptionButton = false;
            this._rnViewMapPageGroup.Text = "_rnViewMapPageGroup";
            // 
            // _rnHierarchyMapPageHelpPageGroup
            // 
            this._rnHierarchyMapPageHelpPageGroup.ItemLinks.Add(this._btnHierarchyHelp);
            this._rnHierarchyMapPageHelpPageGroup.Name = "_rnHierarchyMapPageHelpPageGroup";
            this._rnHierarchyMapPageHelpPageGroup.ShowCaptionButton = false;
            this._rnHierarchyMapPageHelpPageGroup.Text = "_rnHierarchyMapPageHelpPageGroup";
            // 
            // _rnLayersPage
            // 
            this._rnLayersPage.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this._rnLayersManagementPageGroup,
            this._rnLayersPropertiesPageGroup,
            this._rnLayersImageLayerPageGroup,
            this._rnViewMapPageGroup1,
            this._rnLayersPageHelpPageGroup});
            this._rnLayersPage.Name = "_rnLayersPage";
            this._rnLayersPage.Text = "_rnLayersPage";
            // 
            // _rnLayersManagementPageGroup
            // 
            this._rnLayersManagementPageGroup.Name = "_rnLayersManagementPageGroup";
            this._rnLayersManagementPageGroup.ShowCaptionButton = false;
            this._rnLayersManagementPageGroup.Text = "_rnLayersManagementPageGroup";
            // 
            // _rnLayersPropertiesPageGroup
            // 
            this._rnLayersPropertiesPageGroup.Name = "_rnLayersPropertiesPageGroup";
            this._rnLayersPropertiesPageGroup.ShowCaptionButton = false;
            this._rnLayersPropertiesPageGroup.Text = "_rnLayersPropertiesPageGroup";
            // 
            // _rnLayersImageLayerPageGroup
            // 
            this._rnLayersImageLayerPageGroup.Name = "_rnLayersImageLayerPageGroup";
            this._rnLayersImageLayerPageGroup.ShowCaptionButton = false;
            this._rnLayersImageLayerPageGroup.Text = "_rnLayersImageLayerPageGroup";
            // 
            // _rnViewMapPageGroup1
            // 
            this._rnViewMapPageGroup1.Name = "_rnViewMapPageGroup1";
            this._rnViewMapPageGroup1.ShowCaptionButton = false;
            this._rnViewMapPageGroup1.Text = "_rnViewMapPageGroup1";
            // 
            // _rnLayersPageHelpPageGroup
            // 
            this._rnLayersPageHelpPageGroup.ItemLinks.Add(this._btnFormattingHelp);
            this._rnLayersPageHelpPageGroup.Name = "_rnLayersPageHelpPageGroup";
            this._rnLayersPageHelpPageGroup.ShowCaptionButton = false;
            this._rnLayersPageHelpPageGroup.Text = "_rnLayersPageHelpPageGroup";
            // 
            // _rnAnalysisPage
            // 
            this._rnAnalysisPage.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this._rnGraphsDiagramsPageGroup,
            this._rnDataOperationsPageGroup,
            this._rnLocationsPageGroup,
            this._rnViewMapPageGroup2,
            this._rnAnalysisPageHelpPageGroup});
            this._rnAnalysisPage.Name = "_rnAnalysisPage";
            this._rnAnalysisPage.Text = "_rnAnalysisPage";
            // 
            // _rnGraphsDiagramsPageGroup
            // 
            this._rnGraphsDiagramsPageGroup.Name = "_rnGraphsDiagramsPageGroup";
            this._rnGraphsDiagramsPageGroup.ShowCaptionButton = false;
            this._rnGraphsDiagramsPageGroup.Text = "_rnGraphsDiagramsPageGroup";
            // 
            // _rnDataOperationsPageGroup
            // 
            this._rnDataOperationsPageGroup.Name = "_rnDataOperationsPageGroup";
            this._rnDataOperationsPageGroup.ShowCaptionButton = false;
            this._rnDataOperationsPageGroup.Text = "_rnDataOperationsPageGroup";
            // 
            // _rnLocationsPageGroup
            // 
            this._rnLocationsPageGroup.Name = "_rnLocationsPageGroup";
            this._rnLocationsPageGroup.ShowCaptionButton = false;
            this._rnLocationsPageGroup.Text = "_rnLocationsPageGroup";
            // 
            // _rnViewMapPageGroup2
            // 
            this._rnViewMapPageGroup2.Name = "_rnViewMapPageGroup2";
            this._rnViewMapPageGroup2.ShowCaptionButton = false;
            this._rnViewMapPageGroup2.Text = "_rnViewMapPageGroup2";
            // 
            // _rnAnalysisPageHelpPageGroup
            // 
            this._rnAnalysisPageHelpPageGroup.ItemLinks.Add(this._btnAnalysisHelp);
            this._rnAnalysisPageHelpPageGroup.Name = "_rnAnalysisPageHelpPageGroup";
            this._rnAnalysisPageHelpPageGroup.ShowCaptionButton = false;
            this._rnAnalysisPageHelpPageGroup.Text = "_rnAnalysisPageHelpPageGroup";
            // 
            // repositoryItemFontEdit1
            // 
            this.repositoryItemFontEdit1.AutoHeight = false;
            this.repositoryItemFontEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemFontEdit1.Name = "repositoryItemFontEdit1";
            // 
            // ribbonStatusBar1
            // 
            this.ribbonStatusBar1.ItemLinks.Add(this.bsiApplicationMode);
            this.ribbonStatusBar1.Location = new System.Drawing.Point(0, 693);
            this.ribbonStatusBar1.Name = "ribbonStatusBar1";
            this.ribbonStatusBar1.Ribbon = this._ribbon;
            this.ribbonStatusBar1.Size = new System.Drawing.Size(891, 27);
            // 
            // popupMenuImport
            //             
            this.popupMenuImport.ItemLinks.Add(this._btnStructureImport);
            this.popupMenuImport.Name = "popupMenuImport";
            this.popupMenuImport.Ribbon = this._ribbon;
            // 
            // mainScreen1
            // 
            this.mainScreen1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainScreen1.Location = new System.Drawing.Point(0, 147);
            this.mainScreen1.Name = "mainScreen1";
            this.mainScreen1.Size = new System.Drawing.Size(891, 546);
            this.mainScreen1.TabIndex = 12;
            // 
            // MainApplicationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(891, 720);
            this.Controls.Add(this._backstageViewControl);
            this.Controls.Add(this.mainScreen1);
            this.Controls.Add(this.ribbonStatusBar1);
            this.Controls.Add(this._ribbon);
            this.Name = "MainApplicationForm";
            this.Ribbon = this._ribbon;
            this.StatusBar = this.ribbonStatusBar1;
            this.Text = "MainApplicationForm";
            
            ((System.ComponentModel.ISupportInitialize)(this._ribbon)).EndInit();
            this._backstageViewControl.ResumeLayout(false);
            this.backstageViewClientControl3.ResumeLayout(false);
            this.backstageViewClientControl1.ResumeLayout(false);
            this.backstageViewClientControl4.ResumeLayout(false);
            this.backstageViewClientControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._ribbonImages.ImageSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._ribbonImages)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemFontEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuImport)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
