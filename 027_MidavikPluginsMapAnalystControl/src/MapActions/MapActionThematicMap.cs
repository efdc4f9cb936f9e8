using System.Windows.Forms;
using Midavik.Framework.BusinessObjects.Interfaces;
using Midavik.Framework.Common.Interfaces;
using Midavik.Framework.Dal.Interfaces;
using PribeTia.Framework.LayerDataLib.XsdImpl;
using PribeTia.Framework.LayerDataLib;
using Midavik.Framework.BusinessObjects.Actions;
using TatukGIS.NDK;
using TatukGIS.NDK.WinForms;
using PribeTia.Framework.ExpressionDataLib;
using PribeTia.Framework.LayerDataLib.XmlSerializer;
using DevExpress.XtraEditors;
using PribeTia.Framework.GuiCtrl;
using Midavik.Framework.Gui.Delegates;
using Midavik.Plugins.MapControl;
using Midavik.Plugins.MapAnalystControl.ThematicMapCtrls;
using Midavik.Framework.BusinessObjects.Access;
using Midavik.Framework.Gui.GuiHelper;

using Midavik.Framework.LangTransRes;

namespace Midavik.Plugins.MapAnalystControl.MapActions
{
    /// <summary>
    /// Two-step wizard that builds a range-coloured thematic layer from a chosen template and adds
    /// it to the map.
    /// </summary>
    public class MapActionCreateRangesMapWizard : UserAction
    {
        public override void Execute(Form frm)
        {
            // The base action runs first, before any checks here can return early.
            base.Execute(frm);

            AllLayersManager.Instance.ClearSelectionLayer();

            // The form must supply the data sets the rules are built from; other forms are
            // ignored.
            IBoDataSetManagerOwner dataSetOwner = frm as IBoDataSetManagerOwner;
            if (dataSetOwner == null)
                return;


            IMapAnalystGuiControl mapAnalystGuiControl = MidavikControlHelper.FindControlOfType(typeof(IMapAnalystGuiControl), frm) as IMapAnalystGuiControl;
            if (mapAnalystGuiControl == null)
                return;

            IAllLayerManager layersManager = AllLayersManager.Instance;
            if (layersManager == null)
                return;
            // A thematic layer needs existing layers to refer to, so an empty map ends the wizard.
            if (layersManager.LayersCount == 0)
                return;




            using (CreateThematicMapStepOneForm dlg = new CreateThematicMapStepOneForm(BoThematicMapType.Ranges))
            {

                var dlgRes = dlg.ShowDialog(frm);

                if (dlgRes != DialogResult.OK)
                    return;

                BoThematicMapTemplate templType = dlg.ThematicMapTemplate;

                ThematicMapBaseType rangeLayer = null;

                // Each template maps one-to-one to a colour scheme of the same name; a template
                // with no case here leaves the layer null.
                switch (templType)
                {
                    case BoThematicMapTemplate.RangesPartialColoredDefaultColor1WithTrend:
                        rangeLayer = new RangeLayerType(RangeColorSchemeType.PartialColoredDefaultColor1WithTrend);
                        break;
                    case BoThematicMapTemplate.RangesPartialColoredDefaultColor2WithTrend:
                        rangeLayer = new RangeLayerType(RangeColorSchemeType.PartialColoredDefaultColor2WithTrend);
                        break;
                    case BoThematicMapTemplate.RangesPartialColoredDefaultColor3WithTrend:
                        rangeLayer = new RangeLayerType(RangeColorSchemeType.PartialColoredDefaultColor3WithTrend);
                        break;
                    case BoThematicMapTemplate.RangesPartialColoredDefaultColor4WithTrend:
                        rangeLayer = new RangeLayerType(RangeColorSchemeType.PartialColoredDefaultColor4WithTrend);
                        break;
                    case BoThematicMapTemplate.RangesPositiveOrNegativePieFilled:
                        rangeLayer = new RangeLayerType(RangeColorSchemeType.PositiveOrNegativePieFilled);
                        break;
                    case BoThematicMapTemplate.RangesPositiveOrNegativeBars:
                        rangeLayer = new RangeLayerType(RangeColorSchemeType.PositiveOrNegativeBars);
                        break;
                    case BoThematicMapTemplate.RangesPositiveOrNegativeArrows:
                        rangeLayer = new RangeLayerType(RangeColorSchemeType.PositiveOrNegativeArrows);
                        break;
                    case BoThematicMapTemplate.RangesPositiveOrNegativeRoundChart:
                        rangeLayer = new RangeLayerType(RangeColorSchemeType.PositiveOrNegativeRoundChart);
                        break;
                    case BoThematicMapTemplate.RangesPositiveOrNegativeRoundChartLight:
                        rangeLayer = new RangeLayerType(RangeColorSchemeType.PositiveOrNegativeRoundChartLight);
                        break;
                }

                // Disposed in the finally block, so a cancel or an exception in the rule step
                // still releases the form.
                ThematicMapRuleDefinitionStepForm dlgRules = new ThematicMapRuleDefinitionStepForm();
                try
                {
                    dlgRules.InititializeByRangeLayerType(dataSetOwner.GetBoDataSetManager(), rangeLayer as RangeLayerType);
                    var dlgRulesRes = dlgRules.ShowDialog(frm);

                    if (dlgRulesRes != DialogResult.OK)
                        return;

                    // The rules are copied into the layer only after OK; on cancel the new layer
                    // is dropped.
                    dlgRules.UpdateRangeLayerType(rangeLayer as RangeLayerType);

                    // The layer is added only while it still has no key; the manager is expected
                    // to assign one when adding.
                    if (string.IsNullOrEmpty(rangeLayer.LayerKey))
                    {
                        AllLayersManager.Instance.AddLayer(rangeLayer);

                    }
                }
                finally
                {
                    if (dlgRules != null)
                        dlgRules.Dispose();
                }

            }

        }


    }


    /// <summary>
    /// Wizard that builds a bar-chart thematic layer from the chosen data-set fields and adds it to
    /// the map.
    /// </summary>
    public class MapActionCreateBarMapWizard : UserAction
    {
        public override void Execute(Form frm)
        {
            base.Execute(frm);
            AllLayersManager.Instance.ClearSelectionLayer();

            IBoDataSetManagerOwner dataSetOwner = frm as IBoDataSetManagerOwner;
            if (dataSetOwner == null)
                return;


            IMapAnalystGuiControl mapAnalystGuiControl = MidavikControlHelper.FindControlOfType(typeof(IMapAnalystGuiControl), frm) as IMapAnalystGuiControl;
            if (mapAnalystGuiControl == null)
                return;

            IAllLayerManager layersManager = AllLayersManager.Instance;
            if (layersManager == null)
                return;
            if (layersManager.LayersCount == 0)
                return;

            ThematicMapBaseType rangeLayer = new BarChartLayerType();

            using (ThematicMapVisibleChartFieldsDefinitionStepForm dlgCharts = new ThematicMapVisibleChartFieldsDefinitionStepForm())
            {

                BarChartLayerType barLayer = rangeLayer as BarChartLayerType;
                ThematicMapChartType chartLayer = rangeLayer as ThematicMapChartType;
                if (chartLayer != null)
                {
                    if (barLayer != null)
                        dlgCharts.InititializeByThematicMapInfo(dataSetOwner.GetBoDataSetManager(), SimpleTypeCloneMaker<BarChartLayerType>.Clone(barLayer));

                    var dlgChartsRes = dlgCharts.ShowDialog(frm);

                    if (dlgChartsRes != DialogResult.OK)
                        return;

                    dlgCharts.UpdateThematicMapInfo(chartLayer);

                    if (string.IsNullOrEmpty(rangeLayer.LayerKey))
                    {
                        AllLayersManager.Instance.AddLayer(rangeLayer);
                    }
                }
            }
        }



    }






    /// <summary>
    /// Wizard that builds a pie-chart thematic layer, the same way as the bar-chart wizard.
    /// </summary>
    public class MapActionCreatePieMapWizard : UserAction
    {
        public override void Execute(Form frm)
        {
            base.Execute(frm);
            AllLayersManager.Instance.ClearSelectionLayer();
            IBoDataSetManagerOwner dataSetOwner = frm as IBoDataSetManagerOwner;
            if (dataSetOwner == null)
                return;


            IMapAnalystGuiControl mapAnalystGuiControl = MidavikControlHelper.FindControlOfType(typeof(IMapAnalystGuiControl), frm) as IMapAnalystGuiControl;
            if (mapAnalystGuiControl == null)
                return;

            IAllLayerManager layersManager = AllLayersManager.Instance;
            if (layersManager == null)
                return;
            if (layersManager.LayersCount == 0)
                return;

            ThematicMapBaseType rangeLayer = new PieChartLayerType();
            using (ThematicMapVisibleChartFieldsDefinitionStepForm dlgCharts = new ThematicMapVisibleChartFieldsDefinitionStepForm())
            {

                PieChartLayerType pieLayer = rangeLayer as PieChartLayerType;
                ThematicMapChartType chartLayer = rangeLayer as ThematicMapChartType;
                if (chartLayer != null)
                {
                    if (pieLayer != null)
                        dlgCharts.InititializeByThematicMapInfo(dataSetOwner.GetBoDataSetManager(), SimpleTypeCloneMaker<PieChartLayerType>.Clone(pieLayer));

                    var dlgChartsRes = dlgCharts.ShowDialog(frm);

                    if (dlgChartsRes != DialogResult.OK)
                        return;

                    dlgCharts.UpdateThematicMapInfo(chartLayer);

                    if (string.IsNullOrEmpty(rangeLayer.LayerKey))
                    {
                        AllLayersManager.Instance.AddLayer(rangeLayer);
                    }
                }
            }
        }



    }





}
