/*
 * Edits the settings of a chart-style thematic map layer. The editor host calls Load, which casts
 * the layer and passes it to InititializeByThematicMapInfo. That method keeps the layer, sets up
 * the config and field-set child controls, copies the layer's data definitions into a shared list,
 * and fills and selects the size drop-downs. Save calls UpdateThematicMapInfo, which writes the
 * control values into the layer passed in and into the stored layer. The font button and Save both
 * read the stored layer, so Load must run first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using PribeTia.Framework.LayerDataLib;
using PribeTia.Framework.LayerDataLib.XsdImpl;
using Midavik.Framework.BusinessObjects.Access;
using Midavik.Framework.LangTransRes;

namespace Midavik.Plugins.MapAnalystControl.ThematicMapCtrls
{
    public partial class ThematicMapChartMainCtrl : DevExpress.XtraEditors.XtraUserControl, ILayerPropertyEditor
    {
        private BoDataSetManager _boDataSetManager;
        /// <summary>
        /// Layer from the last initialization; null until then. The font dialog edits its
        /// LabelDefinition directly, and UpdateThematicMapInfo copies that LabelDefinition to the
        /// target layer.
        /// </summary>
        private ThematicMapChartType thematicMapChartType;
        /// <summary>
        /// Passed to the field-set control during initialization; its contents at save time become
        /// the target layer's DataDefinitions array.
        /// </summary>
        private List<ThematicMapChartDataDefType> chartDefTypes;

        public ThematicMapChartMainCtrl()
        {
            InitializeComponent();
            chartDefTypes = new List<ThematicMapChartDataDefType>();
            // The localized text replaces the designer text; the two size labels get a trailing
            // colon.
            _lblChartSize.Text = LangTransManager.GetLangTrans(LangTransIds.ThematicMapChartCtrl_LblChartSize) + ":";
            _lblChartHeight.Text = LangTransManager.GetLangTrans(LangTransIds.ThematicMapChartCtrl_LblChartHeight) + ":";
            _lblFonts.Text = LangTransManager.GetLangTrans(LangTransIds.ThematicMapChartCtrl_LblFonts);
            _cbDynamicChartSize.Text = LangTransManager.GetLangTrans(LangTransIds.ThematicMapChartCtrl_CbDynamicChartSize);
            _cbHoldScale.Text = LangTransManager.GetLangTrans(LangTransIds.ThematicMapChartCtrl_CbHoldScale);
            // Item order matters: index 0 is "On" (value 1) and index 1 is "Off" (value 0), which
            // is what the index checks in ShowLabels and UpdateThematicMapInfo rely on.
            _rbLabelsOnOff.Properties.Items[0].Description = LangTransManager.GetLangTrans(LangTransIds.ThematicMapChartCtrl_RbLabelsOnOff_On);
            _rbLabelsOnOff.Properties.Items[1].Description = LangTransManager.GetLangTrans(LangTransIds.ThematicMapChartCtrl_RbLabelsOnOff_Off);
            _newRowButton.Text = LangTransManager.GetLangTrans(LangTransIds.ThematicMapChartCtrl_NewRowButton);
            _deleteRowButton.Text = LangTransManager.GetLangTrans(LangTransIds.ThematicMapChartCtrl_DeleteRowButton);
        }

        /// <summary>
        /// Clearing first stops repeated initialization from duplicating entries; each list gets
        /// nine values, so index 5 is 200.
        /// </summary>
        private void FillSizeDropDowns()
        {
            _cbChartWidth.Items.Clear();
            _cbChartHeight.Items.Clear();

            _cbChartWidth.Items.AddRange(new object[]
            {
                25,
                50,
                75,
                100,
                150,
                200,
                300,
                400,
                500
            });

            _cbChartHeight.Items.AddRange(new object[]
            {
                25,
                50,
                75,
                100,
                150,
                200,
                300,
                400,
                500
            });
        }

        /// <summary>
        /// A selected list item wins; otherwise typed text is parsed and clamped to 25..800, e.g.
        /// "1000" gives 800, "10" gives 25, "600" stays 600, and unparseable text such as "" gives
        /// 200.
        /// </summary>
        private int ChartWidth
        {
            get
            {
                if (_cbChartWidth.SelectedItem != null)
                    return (int)_cbChartWidth.SelectedItem;

                int chartWidth;
                if (Int32.TryParse(_cbChartWidth.Text, out chartWidth))
                {
                    if (chartWidth < 25)
                        return 25;
                    if (chartWidth > 800)
                        return 800;
                    return chartWidth;
                }
                return 200;
            }
        }

        /// <summary>
        /// Same rules as ChartWidth: a selected item first, then parsed text clamped to 25..800,
        /// then 200 as the fallback.
        /// </summary>
        private int ChartHeight
        {
            get
            {
                if (_cbChartHeight.SelectedItem != null)
                    return (int)_cbChartHeight.SelectedItem;

                int chartHeight;
                if (Int32.TryParse(_cbChartHeight.Text, out chartHeight))
                {
                    if (chartHeight < 25)
                        return 25;
                    if (chartHeight > 800)
                        return 800;
                    return chartHeight;
                }
                return 200;
            }
        }

        private bool DynamicChartSize
        {
            get { return _cbDynamicChartSize.Checked; }
        }

        private bool HoldScale
        {
            get { return _cbHoldScale.Checked; }
        }

        /// <summary>
        /// True only when "On" (index 0) is selected; no selection (-1) counts as off.
        /// </summary>
        private bool ShowLabels
        {
            get { return _rbLabelsOnOff.SelectedIndex == 0; }
        }

        private void _newRowButton_Click(object sender, EventArgs e)
        {
            _thematicMapChartFieldsSetCtrl.AddNewRow();
        }

        private void _deleteRowButton_Click(object sender, EventArgs e)
        {
            _thematicMapChartFieldsSetCtrl.DeleteSelectedRow();
        }

        /// <summary>
        /// The dialog opens with the stored layer's current font and colour; Cancel leaves both
        /// unchanged. On OK they are written to the stored layer's label definition, which reaches
        /// the target layer only when UpdateThematicMapInfo copies that definition.
        /// </summary>
        private void _btnFont_Click(object sender, EventArgs e)
        {
            using (FontDialog fd = new FontDialog())
            {
                fd.AllowVectorFonts = true;
                fd.ShowEffects = true;
                fd.AllowScriptChange = false;
                fd.AllowVerticalFonts = false;
                fd.ShowColor = true;
                fd.Color = thematicMapChartType.LabelDefinition.FontColor.GetColor();
                fd.Font = FontSerializer.String2Font(thematicMapChartType.LabelDefinition.FontDefinition);
                if (fd.ShowDialog(this) != DialogResult.OK)
                    return;

                thematicMapChartType.LabelDefinition.FontDefinition = FontSerializer.Font2String(fd.Font);
                thematicMapChartType.LabelDefinition.FontColor = new ColorType(fd.Color);
            }
        }

        /// <summary>
        /// Each value is written to both the argument and the stored layer, so later font edits and
        /// saves start from the same state.
        /// </summary>
        internal void UpdateThematicMapInfo(ThematicMapChartType thematicMapChartType)
        {
            thematicMapChartType.SourceLayerKey = this.thematicMapChartType.SourceLayerKey = _thematicMapConfigCtrl.SourceMapName;
            thematicMapChartType.Caption = this.thematicMapChartType.Caption = _thematicMapConfigCtrl.NewMapName;

            thematicMapChartType.LabelDefinition = this.thematicMapChartType.LabelDefinition;
            // Index 0 maps to ShownLabelType.Code; "Off" or no selection maps to None.
            thematicMapChartType.LabelDefinition.ShownLabel = _rbLabelsOnOff.SelectedIndex == 0 ? ShownLabelType.Code : ShownLabelType.None;

            thematicMapChartType.ChartWidth = this.thematicMapChartType.ChartWidth = ChartWidth;
            thematicMapChartType.ChartHeight = this.thematicMapChartType.ChartHeight = ChartHeight;
            thematicMapChartType.Graduated = this.thematicMapChartType.Graduated = _cbDynamicChartSize.Checked;
            thematicMapChartType.HoldScale = this.thematicMapChartType.HoldScale = _cbHoldScale.Checked;
            // Only the argument gets the data definitions, as a new array built from the current
            // list.
            thematicMapChartType.DataDefinitions = chartDefTypes.ToArray();
        }

        internal void InititializeByThematicMapInfo(BoDataSetManager boDataSetManager, ThematicMapChartType thematicMapChartType)
        {
            _boDataSetManager = boDataSetManager;
            this.thematicMapChartType = thematicMapChartType;

            // Pie charts show one size box and the Graduated option; other chart types hide
            // Graduated, show the height box, and use a different width label.
            var isPieChart = thematicMapChartType is PieChartLayerType;


            _thematicMapConfigCtrl.InititializeByThematicMapInfo(boDataSetManager, thematicMapChartType);
            _cbDynamicChartSize.Visible = isPieChart;
            _lblChartHeight.Visible = _cbChartHeight.Visible = !isPieChart;
            if (!isPieChart)
                _lblChartSize.Text = LangTransManager.GetLangTrans(LangTransIds.ThematicMapChartCtrl_LblChartSize2) + ":";

            // When DataDefinitions is null, the list keeps whatever it held before.
            if (thematicMapChartType.DataDefinitions != null)
            {
                chartDefTypes.Clear();
                chartDefTypes.AddRange(thematicMapChartType.DataDefinitions);
            }


            _thematicMapChartFieldsSetCtrl.AssignChartDefTypes(boDataSetManager.BoData, chartDefTypes);
            
            // The lists must be filled before the selection code below, which looks up items by
            // index.
            FillSizeDropDowns();
            // An empty LayerKey marks a new layer, which gets index 5 (200) for both sizes; with
            // five or fewer items it would fall back to the first one.
            if (String.IsNullOrEmpty(thematicMapChartType.LayerKey))
            {
                if (_cbChartWidth.Items.Count > 0)
                {
                    if (_cbChartWidth.Items.Count > 5)
                        _cbChartWidth.SelectedIndex = 5;
                    else
                        _cbChartWidth.SelectedIndex = 0;
                }
                if (_cbChartHeight.Items.Count > 0)
                {
                    if (_cbChartHeight.Items.Count > 5)
                        _cbChartHeight.SelectedIndex = 5;
                    else
                        _cbChartHeight.SelectedIndex = 0;
                }
            }
            else
            {
                // For an existing layer, the entry equal to the stored size is selected; if none
                // matches, such as 600, no entry is selected here.
                for (int i = 0; i < _cbChartWidth.Items.Count; i++)
                {
                    var val = (int)_cbChartWidth.Items[i];
                    if (thematicMapChartType.ChartWidth.Equals(val))
                    {
                        _cbChartWidth.SelectedIndex = i;
                        break;
                    }
                }
                for (int i = 0; i < _cbChartHeight.Items.Count; i++)
                {
                    var val = (int)_cbChartHeight.Items[i];
                    if (thematicMapChartType.ChartHeight.Equals(val))
                    {
                        _cbChartHeight.SelectedIndex = i;
                        break;
                    }
                }
            }
            _cbDynamicChartSize.Checked = thematicMapChartType.Graduated;
            _cbHoldScale.Checked = thematicMapChartType.HoldScale;
            // ShownLabel None selects "Off"; any other value selects "On".
            _rbLabelsOnOff.SelectedIndex = thematicMapChartType.LabelDefinition.ShownLabel == ShownLabelType.None ? 1 : 0;
            // Writing the sizes as invariant-culture text keeps plain digits in the boxes, so the
            // parsing path in ChartWidth and ChartHeight can read back stored values that are not
            // in the list.
            _cbChartHeight.Text = thematicMapChartType.ChartHeight.ToString(CultureInfo.InvariantCulture);
            _cbChartWidth.Text = thematicMapChartType.ChartWidth.ToString(CultureInfo.InvariantCulture);
        }

        #region ILayerPropertyEditor

        /// <summary>
        /// A layer that is not a ThematicMapChartType makes the cast throw InvalidCastException.
        /// </summary>
        void ILayerPropertyEditor.Load(BoDataSetManager boDataSetManager, AnalystLayerBase analystLayerBase)
        {
            InititializeByThematicMapInfo(boDataSetManager, (ThematicMapChartType)analystLayerBase);
        }

        /// <summary>
        /// Saves into the layer passed in, which can differ from the one given to Load; the stored
        /// layer is also updated.
        /// </summary>
        void ILayerPropertyEditor.Save(BoDataSetManager boDataSetManager, AnalystLayerBase analystLayerBase)
        {
            UpdateThematicMapInfo((ThematicMapChartType)analystLayerBase);
        }

        #endregion ILayerPropertyEditor
    }
}
