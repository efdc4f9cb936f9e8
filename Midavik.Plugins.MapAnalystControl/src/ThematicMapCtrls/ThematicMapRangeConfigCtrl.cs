/*
 * Lets the user configure a range thematic map: the source layer, the colour scheme, the value
 * split and the new map's name. One of two initializers must run first. Each stores the data-set
 * manager, fills the lists and selects starting values, but only InititializeByThematicMapInfo
 * also fills the split list and keeps a map definition. Later changes in the scheme or split box
 * are written straight into that definition when it is a RangeLayerType. Every change in any of
 * the three lists raises its matching public event. A static counter, shared by every instance,
 * numbers the generated map names.
 */
using Midavik.Framework.BusinessObjects.Access;
using Midavik.Framework.LangTransRes;
using PribeTia.Framework.LayerDataLib.XsdImpl;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace Midavik.Plugins.MapAnalystControl.ThematicMapCtrls
{
    public partial class ThematicMapRangeConfigCtrl : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Assigned by either initializer and read by FillLayers for the level names, so it must be
        /// set before FillLayers runs.
        /// </summary>
        private BoDataSetManager _boDataSetManager = null;

        public ThematicMapRangeConfigCtrl()
        {
            InitializeComponent();

            // Each label gets a translated caption plus a colon, replacing the design-time text.
            _lblSourceLayer.Text = LangTransManager.GetLangTrans(LangTransIds.ThematicMapRangeConfigCtrl_lblSourceLayer) + ":";
            _lblThematicMapTemplate.Text = LangTransManager.GetLangTrans(LangTransIds.ThematicMapRangeConfigCtrl_lblThematicMapTemplate) + ":";
            _lblScaleType.Text = LangTransManager.GetLangTrans(LangTransIds.ThematicMapRangeConfigCtrl_lblScaleType) + ":";
            _lblMapName.Text = LangTransManager.GetLangTrans(LangTransIds.ThematicMapRangeConfigCtrl_lblMapName) + ":";
        }

        /// <summary>
        /// Starts the control from a template choice. The split list is not filled here and no map
        /// definition is stored, so the split box stays empty.
        /// </summary>
        public void InititializeByTemplate(
            BoDataSetManager boDataSetManager,
            BoThematicMapTemplate boThematicMapTemplate)
        {
            _boDataSetManager = boDataSetManager;

            // The list must be filled before the switch, because SelectRangeType searches its
            // items and does nothing on an empty list.
            FillRangeTypes();

            // Each range template maps to the colour scheme of the same hue; any other value trips
            // a debug assertion and leaves the scheme box unselected.
            switch (boThematicMapTemplate)
            {
                case BoThematicMapTemplate.RANGES_ORANGE:
                    SelectRangeType(RangeColorSchemeType.MonoOrange);
                    break;
                case BoThematicMapTemplate.RANGES_RED:
                    SelectRangeType(RangeColorSchemeType.MonoRed);
                    break;
                case BoThematicMapTemplate.RANGES_YELLOW:
                    SelectRangeType(RangeColorSchemeType.MonoYellow);
                    break;
                case BoThematicMapTemplate.RANGES_GREEN:
                    SelectRangeType(RangeColorSchemeType.MonoGreen);
                    break;
                case BoThematicMapTemplate.RANGES_BLUE:
                    SelectRangeType(RangeColorSchemeType.MonoBlue);
                    break;
                case BoThematicMapTemplate.RANGES_BLUE_RED:
                    SelectRangeType(RangeColorSchemeType.BlueRed);
                    break;
                case BoThematicMapTemplate.RANGES_GRAY_RED:
                    SelectRangeType(RangeColorSchemeType.GrayRed);
                    break;
                case BoThematicMapTemplate.RANGES_BLUE_ORANGE:
                    SelectRangeType(RangeColorSchemeType.BlueOrange);
                    break;
                case BoThematicMapTemplate.RANGES_GREEN_ORANGE:
                    SelectRangeType(RangeColorSchemeType.GreenOrange);
                    break;
                default:
                    System.Diagnostics.Debug.Fail("Unhandled BoThematicMapTemplate enum value: " + boThematicMapTemplate.ToString());
                    break;
            }

            // The name is the shown scheme caption, a space and the shared counter, which then
            // advances. For example, with the counter at 4 the name ends in " 4" and the next
            // generated name uses 5.
            _txtMapName.Text = cbRangeType.Text + " " + (layerSuffix++).ToString(CultureInfo.InvariantCulture);

            // FillLayers always adds the active-layer item first.
            FillLayers();
            _cbLayers.SelectedIndex = 0; // the first one, i.e. "<current map layer>"
        }

        /// <summary>
        /// Selects the first item whose wrapped scheme equals the argument; with no match the
        /// selection is left as it was. Changing SelectedIndex raises
        /// cbRangeType_SelectedIndexChanged.
        /// </summary>
        private void SelectRangeType(
            RangeColorSchemeType rangeColorType)
        {
            if (cbRangeType.Items.Count == 0)
                return;// for template only case

            for (int i = 0; i < cbRangeType.Items.Count; i++)
            {
                RangeTypeWrapper wrapper = (RangeTypeWrapper)cbRangeType.Items[i];
                if (wrapper.RangeColorScheme == rangeColorType)
                {
                    cbRangeType.SelectedIndex = i;
                    return;
                }
            }
        }

        /// <summary>
        /// Rebuilds the scheme list in a fixed order of nine entries, each pairing a scheme value
        /// with its translated caption. BeginUpdate and EndUpdate stop the box repainting after
        /// every added item.
        /// </summary>
        private void FillRangeTypes()
        {
            cbRangeType.BeginUpdate();

            cbRangeType.Items.Clear();
            cbRangeType.Items.Add(
                new RangeTypeWrapper(
                RangeColorSchemeType.MonoOrange,
                LangTransManager.GetLangTrans(LangTransIds.ThematicMapTemplate_RANGES_ORANGE)));

            cbRangeType.Items.Add(
                new RangeTypeWrapper(
                RangeColorSchemeType.MonoRed,
                LangTransManager.GetLangTrans(LangTransIds.ThematicMapTemplate_RANGES_RED)));

            cbRangeType.Items.Add(
                new RangeTypeWrapper(
                RangeColorSchemeType.MonoYellow,
                LangTransManager.GetLangTrans(LangTransIds.ThematicMapTemplate_RANGES_YELLOW)));

            cbRangeType.Items.Add(
                new RangeTypeWrapper(
                RangeColorSchemeType.MonoGreen,
                LangTransManager.GetLangTrans(LangTransIds.ThematicMapTemplate_RANGES_GREEN)));

            cbRangeType.Items.Add(
                new RangeTypeWrapper(
                RangeColorSchemeType.MonoBlue,
                LangTransManager.GetLangTrans(LangTransIds.ThematicMapTemplate_RANGES_BLUE)));

            cbRangeType.Items.Add(
                new RangeTypeWrapper(
                RangeColorSchemeType.BlueRed,
                LangTransManager.GetLangTrans(LangTransIds.ThematicMapTemplate_RANGES_BLUE_RED)));

            cbRangeType.Items.Add(
                new RangeTypeWrapper(
                RangeColorSchemeType.GrayRed,
                LangTransManager.GetLangTrans(LangTransIds.ThematicMapTemplate_RANGES_GRAY_RED)));

            cbRangeType.Items.Add(
                new RangeTypeWrapper(
                RangeColorSchemeType.BlueOrange,
                LangTransManager.GetLangTrans(LangTransIds.ThematicMapTemplate_RANGES_BLUE_ORANGE)));

            cbRangeType.Items.Add(
                new RangeTypeWrapper(
                RangeColorSchemeType.GreenOrange,
                LangTransManager.GetLangTrans(LangTransIds.ThematicMapTemplate_RANGES_GREEN_ORANGE)));

            cbRangeType.EndUpdate();
        }

        /// <summary>
        /// Works like SelectRangeType but on the split list, so a change raises
        /// cbScaleType_SelectedIndexChanged.
        /// </summary>
        private void SelectRangeScaleType(
           RangeValueScaleSplitType rangeValueScaleSplit)
        {
            if (cbScaleType.Items.Count == 0)
                return;// for template only case

            for (int i = 0; i < cbScaleType.Items.Count; i++)
            {
                RangeScaleWrapper wrapper = (RangeScaleWrapper)cbScaleType.Items[i];
                if (wrapper.RangeValueScaleSplit == rangeValueScaleSplit)
                {
                    cbScaleType.SelectedIndex = i;
                    return;
                }
            }
        }

        /// <summary>
        /// Rebuilds the split list with three entries (equal interval, natural breaks, equal
        /// count), each with a translated caption.
        /// </summary>
        private void FillRangeScales()
        {
            cbScaleType.BeginUpdate();

            cbScaleType.Items.Clear();
            cbScaleType.Items.Add(
                new RangeScaleWrapper(
                RangeValueScaleSplitType.EqualInterval,
                LangTransManager.GetLangTrans(LangTransIds.RangeValueScaleSplitType_EqualInterval)));

            cbScaleType.Items.Add(
                new RangeScaleWrapper(
                RangeValueScaleSplitType.NaturalBreaks,
                 LangTransManager.GetLangTrans(LangTransIds.RangeValueScaleSplitType_NaturalBreaks)));

            cbScaleType.Items.Add(
                new RangeScaleWrapper(
                RangeValueScaleSplitType.EqualCount,
                LangTransManager.GetLangTrans(LangTransIds.RangeValueScaleSplitType_EqualCount)));

            cbScaleType.EndUpdate();
        }

        /// <summary>
        /// The first item is always built from the active layer name, and the data set's levels
        /// follow in their stored order. Both initializers rely on this when they select index 0.
        /// </summary>
        private void FillLayers()
        {
            _cbLayers.BeginUpdate();

            _cbLayers.Items.Clear();
            _cbLayers.Items.Add(
                new LayerPresenter(new LevelLayerInfo(MapControl.MapCommonControl.ActiveLayerName, MapControl.MapCommonControl.ActiveLayerName)));

            foreach(LevelLayerInfo levelLayerInfo in _boDataSetManager.BoData.NamesOfLevels)
            {
                _cbLayers.Items.Add(
                    new LayerPresenter(levelLayerInfo));
            }

            _cbLayers.EndUpdate();
        }

        public string NewMapName
        {
            get { return _txtMapName.Text; }
        }

        /// <summary>
        /// Level key of the selected layer item. It needs a selected item, so read it only after an
        /// initializer has run; otherwise the cast yields null and the member access throws.
        /// </summary>
        public string SourceMapName
        {
            get
            {
                return ((LayerPresenter)_cbLayers.SelectedItem).LayerInfo.LevelKey;
            }
        }

        /// <summary>
        /// Passes the layer box change on to SourceNameChanged subscribers with this control as
        /// sender; it also fires when the initializers set the selection.
        /// </summary>
        private void _cbLayers_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_sourceNameChanged != null)
                _sourceNameChanged(this, e);
        }

        private event EventHandler _sourceNameChanged;

        /// <summary>
        /// Explicit add and remove wrap the private delegate; Browsable(true) lists the event in
        /// the designer's property grid.
        /// </summary>
        [Browsable(true)]
        public event EventHandler SourceNameChanged
        {
            add { _sourceNameChanged += value; }
            remove { _sourceNameChanged -= value; }
        }

        /// <summary>
        /// When a scheme is selected and the stored definition is a RangeLayerType, its ColorScheme
        /// is overwritten at once, so the definition follows the box without a separate save step.
        /// The event is raised even when nothing is selected or no definition is stored.
        /// </summary>
        private void cbRangeType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbRangeType.SelectedIndex != -1)
            {
                var rangeLayerType = thematicMapBaseType as RangeLayerType;
                if (rangeLayerType != null)
                    rangeLayerType.ColorScheme = ((RangeTypeWrapper)cbRangeType.SelectedItem).RangeColorScheme;
            }

            if (rangeSchemeChanged != null)
                rangeSchemeChanged(this, e);
        }

        private event EventHandler rangeSchemeChanged;

        [Browsable(true)]
        public event EventHandler RangeSchemeChanged
        {
            add { rangeSchemeChanged += value; }
            remove { rangeSchemeChanged -= value; }
        }

        /// <summary>
        /// Same pattern as the scheme handler: the chosen split is copied into ValueScaleSplit
        /// before RangeScaleChanged is raised.
        /// </summary>
        private void cbScaleType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbScaleType.SelectedIndex != -1)
            {
                var rangeLayerType = thematicMapBaseType as RangeLayerType;
                if (rangeLayerType != null)
                    rangeLayerType.ValueScaleSplit = ((RangeScaleWrapper)cbScaleType.SelectedItem).RangeValueScaleSplit;
            }

            if (rangeScaleChanged != null)
                rangeScaleChanged(this, e);
        }

        private event EventHandler rangeScaleChanged;

        [Browsable(true)]
        public event EventHandler RangeScaleChanged
        {
            add { rangeScaleChanged += value; }
            remove { rangeScaleChanged -= value; }
        }

        /// <summary>
        /// Static, so every instance shares one counter. Both name generators advance it.
        /// </summary>
        private static int layerSuffix = 1;

        /// <summary>
        /// List item pairing a split value with its caption. The combo box shows ToString, so the
        /// user sees the caption while the handlers read back the value.
        /// </summary>
        private class RangeScaleWrapper
        {
            private RangeValueScaleSplitType rangeValueScaleSplit;
            private string userFriendlyName;

            public RangeScaleWrapper(
                RangeValueScaleSplitType rangeValueScaleSplit,
                string userFriendlyName)
            {
                this.rangeValueScaleSplit = rangeValueScaleSplit;
                this.userFriendlyName = userFriendlyName;
            }

            public RangeValueScaleSplitType RangeValueScaleSplit
            {
                get { return rangeValueScaleSplit; }
            }

            public override string ToString()
            {
                return userFriendlyName;
            }
        }
        /// <summary>
        /// Same role as RangeScaleWrapper, but for colour scheme values.
        /// </summary>
        private class RangeTypeWrapper
        {
            private RangeColorSchemeType rangeColorScheme;
            private string userFriendlyName;

            public RangeTypeWrapper(
                RangeColorSchemeType rangeColorScheme,
                string userFriendlyName)
            {
                this.rangeColorScheme = rangeColorScheme;
                this.userFriendlyName = userFriendlyName;
            }

            public RangeColorSchemeType RangeColorScheme
            {
                get { return rangeColorScheme; }
            }

            public override string ToString()
            {
                return userFriendlyName;
            }
        }

        /// <summary>
        /// Wraps a level for the layer box; the box shows LevelCaption, and SourceMapName reads
        /// LevelKey.
        /// </summary>
        private class LayerPresenter
        {
            private LevelLayerInfo layerInfo;

            public LayerPresenter(LevelLayerInfo layerInfo)
            {
                this.layerInfo = layerInfo;
            }

            public LevelLayerInfo LayerInfo
            {
                get { return layerInfo; }
            }

            public override string ToString()
            {
                return layerInfo.LevelCaption;
            }
        }

        /// <summary>
        /// Map definition that the selection handlers edit in place; only
        /// InititializeByThematicMapInfo assigns it.
        /// </summary>
        private ThematicMapBaseType thematicMapBaseType;

        /// <summary>
        /// Starts the control from an existing map definition, which must not be null because its
        /// Caption is read. The definition is stored before the lists are filled, so the selections
        /// made next run the handlers against it and write back the values just read.
        /// </summary>
        internal void InititializeByThematicMapInfo(
            BoDataSetManager boDataSetManager,
            ThematicMapBaseType thematicMapBaseType)
        {
            _boDataSetManager = boDataSetManager;
            this.thematicMapBaseType = thematicMapBaseType;
            
            FillRangeTypes();
            FillRangeScales();
            // For other definition types, neither list gets a selection.
            var rangeLayerType = thematicMapBaseType as RangeLayerType;
            if (rangeLayerType != null)
            {
                SelectRangeType(rangeLayerType.ColorScheme);
                SelectRangeScaleType(rangeLayerType.ValueScaleSplit);
            }

            // An empty or null caption is replaced by a generated one, which is also written into
            // the definition: the translated range label, two spaces and the counter, so a counter
            // of 2 gives the label followed by "  2".
            if (string.IsNullOrEmpty(thematicMapBaseType.Caption))
                thematicMapBaseType.Caption = LangTransManager.GetLangTrans(LangTransIds.ThematicMapRangeConfigCtrl_Range) + "  " + (layerSuffix++).ToString();
            _txtMapName.Text = thematicMapBaseType.Caption;

            FillLayers();
            _cbLayers.SelectedIndex = 0; // the first one, i.e. "<current map layer>"
            // Keys are compared case-insensitively and the first match wins. Without a match, the
            // first item selected above stays selected.
            for (int i = 0; i < _cbLayers.Items.Count; i++)
                if (string.Compare(thematicMapBaseType.SourceLayerKey, ((LayerPresenter)_cbLayers.Items[i]).LayerInfo.LevelKey, true) == 0)
                {
                    _cbLayers.SelectedIndex = i;
                    break;
                }
        }
    }
}
