/*
 * Shows and collects the settings of one thematic map: a read-only caption naming its template, an
 * editable map name and a drop-down of source layers. It is set up either from a template kind for
 * a new map (InititializeByTemplate) or from an existing thematic map definition
 * (InititializeByThematicMapInfo). Both store the data set manager, set the caption and the name,
 * then rebuild the layer list with FillLayers and select an entry. The list holds LayerPresenter
 * wrappers, so the combo box shows each level's caption while SourceMapName reads back its key,
 * and every selection change is passed on as SourceNameChanged.
 */
using System;
using System.Drawing.Printing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using PribeTia.Framework.LayerDataLib.XsdImpl;
using Midavik.Framework.BusinessObjects.Access;
using Midavik.Framework.LangTransRes;
using System.Globalization;

namespace Midavik.Plugins.MapAnalystControl.ThematicMapCtrls
{
    public partial class ThematicMapConfigCtrl : DevExpress.XtraEditors.XtraUserControl
    {
        private BoDataSetManager _boDataSetManager;
        /// <summary>
        /// Set only by InititializeByThematicMapInfo; it stays null for a control set up from a
        /// template.
        /// </summary>
        ThematicMapBaseType _thematicMapBaseType = null;

        /// <summary>
        /// Static, so default names count up across every instance: the first generated name gets
        /// 1, the next 2, and nothing resets it.
        /// </summary>
        static private int _layerSuffix = 1;

        public ThematicMapConfigCtrl()
        {
            InitializeComponent();
            // The designer texts are replaced by translations; the map-name label gets no trailing
            // colon.
            _lblSourceLayer.Text = LangTransManager.GetLangTrans(LangTransIds.ThematicMapConfigCtrl_LblSourceLayer) + ":";
            _lblThematicMapTemplate.Text = LangTransManager.GetLangTrans(LangTransIds.ThematicMapConfigCtrl_LblThematicMapTemplate) + ":";
            _lblMapName.Text = LangTransManager.GetLangTrans(LangTransIds.ThematicMapConfigCtrl_LblMapName);
        }

        /// <summary>
        /// boDataSetManager must not be null, because FillLayers reads its BoData.NamesOfLevels.
        /// </summary>
        public void InititializeByTemplate(BoDataSetManager boDataSetManager,
            BoThematicMapTemplate boThematicMapTemplate)
        {
            _boDataSetManager = boDataSetManager;
            switch (boThematicMapTemplate)
            {
                case BoThematicMapTemplate.RANGES_RED:
                    _txtThematicMapTemplate.Text = "Range Red";
                    break;
                case BoThematicMapTemplate.RANGES_BLUE:
                    _txtThematicMapTemplate.Text = "Range Blue";
                    break;
                case BoThematicMapTemplate.BAR_CHART_DEFAULT:
                    _txtThematicMapTemplate.Text = LangTransManager.GetLangTrans(LangTransIds.ThematicMapTemplate_BAR_CHART_DEFAULT);
                    break;
                case BoThematicMapTemplate.PIE_CHART_DEFAULT:
                    _txtThematicMapTemplate.Text = LangTransManager.GetLangTrans(LangTransIds.ThematicMapTemplate_PIE_CHART_DEFAULT);
                    break;
                default:
                    _txtThematicMapTemplate.Text = "Unknown";
                    break;
            }

            // For example, RANGES_BLUE with the suffix at 3 gives "Range Blue 3" and leaves the
            // suffix at 4; the invariant culture keeps the digits independent of the user's
            // locale.
            _txtMapName.Text = _txtThematicMapTemplate.Text + " " + _layerSuffix.ToString(CultureInfo.InvariantCulture);
            _layerSuffix++;

            // The list must be filled before an index is set. The first entry, the active map
            // layer, is selected.
            FillLayers();
            _cbLayers.SelectedIndex = 0;
        }

        /// <summary>
        /// Rebuilds the list from scratch: first the active map layer, whose name serves as both
        /// key and caption, then each level of the data set in its order. BeginUpdate and EndUpdate
        /// hold back redrawing while items change.
        /// </summary>
        private void FillLayers()
        {
            _cbLayers.BeginUpdate();
            _cbLayers.Items.Clear();

            _cbLayers.Items.Add(
                new LayerPresenter(new LevelLayerInfo(MapControl.MapCommonControl.ActiveLayerName, MapControl.MapCommonControl.ActiveLayerName)));
            foreach (LevelLayerInfo levelLayerInfo in _boDataSetManager.BoData.NamesOfLevels)
            {
                _cbLayers.Items.Add(new LayerPresenter(levelLayerInfo));
            }

            _cbLayers.EndUpdate();
        }


        /// <summary>
        /// Wraps a LevelLayerInfo because the combo box displays an item's ToString, which here
        /// returns LevelCaption, while the key stays reachable through LayerInfo.
        /// </summary>
        class LayerPresenter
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


        public string NewMapName
        {
            get { return _txtMapName.Text; }
        }

        /// <summary>
        /// Needs a selected entry, which both initializers set; before that SelectedItem is null.
        /// </summary>
        public string SourceMapName
        {
            get
            {
                LayerPresenter layerPresenter = _cbLayers.SelectedItem as LayerPresenter;
                return layerPresenter.LayerInfo.LevelKey;
            }
        }


        /// <summary>
        /// Also fires when an initializer sets SelectedIndex to a new value, so a subscriber
        /// attached beforehand sees the initial selection.
        /// </summary>
        private void _cbLayers_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_sourceNameChanged != null)
            {
                _sourceNameChanged(this, e);
            }
        }

        private event EventHandler _sourceNameChanged;

        /// <summary>
        /// Browsable(true) lists the event in the designer; add and remove forward to the private
        /// delegate field.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        public event EventHandler SourceNameChanged
        {
            add { _sourceNameChanged += value; }
            remove { _sourceNameChanged -= value; }
        }

        /// <summary>
        /// Unlike the template path, this may write into the given definition: an empty or null
        /// Caption is replaced by a generated name and stored back. Pie charts get the pie caption,
        /// every other chart type the bar caption, and ranges get "Range Red" only for MonoRed; any
        /// other type stays "Unknown".
        /// </summary>
        internal void InititializeByThematicMapInfo(BoDataSetManager boDataSetManager, ThematicMapBaseType thematicMapBaseType)
        {
            _boDataSetManager = boDataSetManager;
            _thematicMapBaseType = thematicMapBaseType;

            ThematicMapChartType thematicMapChartType = thematicMapBaseType as ThematicMapChartType;
            _txtThematicMapTemplate.Text = "Unknown";
            if (thematicMapChartType != null)
            {
                if (thematicMapChartType is PieChartLayerType)
                {
                    _txtThematicMapTemplate.Text = LangTransManager.GetLangTrans(LangTransIds.ThematicMapTemplate_PIE_CHART_DEFAULT);
                }
                else
                {
                    _txtThematicMapTemplate.Text = LangTransManager.GetLangTrans(LangTransIds.ThematicMapTemplate_BAR_CHART_DEFAULT);
                }
            }

            RangeLayerType rangeLayerType = thematicMapBaseType as RangeLayerType;
            if (rangeLayerType != null)
            {
                if (rangeLayerType.ColorScheme == RangeColorSchemeType.MonoRed)
                {
                    _txtThematicMapTemplate.Text = "Range Red";
                }
                else
                {
                    _txtThematicMapTemplate.Text = "Range Blue";
                }
            }

            if (string.IsNullOrEmpty(thematicMapBaseType.Caption))
            {
                // For example, a range layer with a non-MonoRed scheme, an empty caption and the
                // suffix at 5 gets "Range Blue 5".
                thematicMapBaseType.Caption = _txtThematicMapTemplate.Text + " " + _layerSuffix.ToString();
                _layerSuffix++;
            }

            _txtMapName.Text = thematicMapBaseType.Caption;

            FillLayers();
            // The first entry, the active map layer, is the default. It is replaced by the first
            // entry whose key matches the stored source layer key, compared without regard to case.
            _cbLayers.SelectedIndex = 0;

            for (int i = 0; i < _cbLayers.Items.Count; i++)
            {
                // Index 0 is checked too, so a stored key equal to the active layer's name selects
                // that first entry.
                if (string.Compare(thematicMapBaseType.SourceLayerKey, ((LayerPresenter)_cbLayers.Items[i]).LayerInfo.LevelKey, true) == 0)
                {
                    _cbLayers.SelectedIndex = i;
                    return;
                }
            }
        }
    }
}
