/*
 * Three wizards that build a thematic layer (ranges, bar chart or pie chart) through dialogs and
 * add it to the shared layer manager. Each clears the selection layer first. Each then stops
 * quietly unless the form owns a data-set manager, a map-analyst control is on the form and at
 * least one layer exists. The ranges wizard turns a chosen template into a colour scheme and then
 * fills in rules. The chart wizards use one field dialog. The new layer reaches the map only after
 * the last dialog returns OK.
 */
using System.Windows.Forms;
using Midavik.Framework.BusinessObjects.Interfaces;
using Midavik.Framework.Common.Interfaces;
using PribeTia.Framework.LayerDataLib.XsdImpl;
using PribeTia.Framework.LayerDataLib;
using Midavik.Framework.BusinessObjects.Actions;
using TatukGIS.NDK;
using TatukGIS.NDK.WinForms;
using DevExpress.XtraEditors;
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
    [UserActionInfo(UserActionPageGroupEnum.GraphsDiagramsPageGroup, LangTransIds.MapActionCreateRangesMapWizardTitle, LangTransIds.MapActionCreateRangesMapWizardTooltip)]
    public class MapActionCreateRangesMapWizard : UserAction
    {
        /// <summary>
        /// Runs the checks, then the template step, then the rule step; returning at any point
        /// leaves the map unchanged except for the cleared selection.
        /// </summary>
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


            // Only the presence of this control is checked, so a form with data sets but no
            // map-analyst control ends the wizard here.
            IMapAnalystGuiControl mapAnalystGuiControl = MidavikControlHelper.FindControlOfType(typeof(IMapAnalystGuiControl), frm) as IMapAnalystGuiControl;
            if (mapAnalystGuiControl == null)
                return;

            // The manager is the same singleton used for clearing the selection and for adding the
            // layer, so all three calls act on one layer list.
            IAllLayerManager layersManager = AllLayersManager.Instance;
            if (layersManager == null)
                return;
            // A thematic layer needs existing layers to refer to, so an empty map ends the wizard.
            if (layersManager.LayersCount == 0)
                return;




            // The step-one form is told the map type is RANGES; the using block disposes it on
            // cancel, on an unknown template and after the rule step.
            using (CreateThematicMapStepOneForm dlg = new CreateThematicMapStepOneForm(BoThematicMapType.RANGES))
            {

                var dlgRes = dlg.ShowDialog(frm);

                if (dlgRes != DialogResult.OK)
                    return;

                // The template is read only after OK, so a cancelled first step never reaches the
                // switch.
                BoThematicMapTemplate templType = dlg.ThematicMapTemplate;

                // Starts as null and is either set by a switch case or never used, because the
                // default case returns.
                ThematicMapBaseType rangeLayer = null;

                // Each template maps one-to-one to the colour scheme of the same order; any other
                // template ends the wizard.
                switch (templType)
                {
                    case BoThematicMapTemplate.RANGES_ORANGE:
                        rangeLayer = new RangeLayerType(RangeColorSchemeType.MonoOrange);
                        break;
                    case BoThematicMapTemplate.RANGES_RED:
                        rangeLayer = new RangeLayerType(RangeColorSchemeType.MonoRed);
                        break;
                    case BoThematicMapTemplate.RANGES_YELLOW:
                        rangeLayer = new RangeLayerType(RangeColorSchemeType.MonoYellow);
                        break;
                    case BoThematicMapTemplate.RANGES_GREEN:
                        rangeLayer = new RangeLayerType(RangeColorSchemeType.MonoGreen);
                        break;
                    case BoThematicMapTemplate.RANGES_BLUE:
                        rangeLayer = new RangeLayerType(RangeColorSchemeType.MonoBlue);
                        break;
                    case BoThematicMapTemplate.RANGES_BLUE_RED:
                        rangeLayer = new RangeLayerType(RangeColorSchemeType.BlueRed);
                        break;
                    case BoThematicMapTemplate.RANGES_GRAY_RED:
                        rangeLayer = new RangeLayerType(RangeColorSchemeType.GrayRed);
                        break;
                    case BoThematicMapTemplate.RANGES_BLUE_ORANGE:
                        rangeLayer = new RangeLayerType(RangeColorSchemeType.BlueOrange);
                        break;
                    case BoThematicMapTemplate.RANGES_GREEN_ORANGE:
                        rangeLayer = new RangeLayerType(RangeColorSchemeType.GreenOrange);
                        break;
                    default:
                        return;
                }

                // Disposed in the finally block, so a cancel or an exception in the rule step
                // still releases the form.
                ThematicMapRuleDefinitionStepForm dlgRules = new ThematicMapRuleDefinitionStepForm();
                try
                {
                    // Every switch case builds a RangeLayerType, so this cast never yields null
                    // here; the rule form is given the data-set manager from the owning form to
                    // offer its fields.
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
                        // For example, choosing RANGES_BLUE_RED and confirming both dialogs adds
                        // one RangeLayerType with the BlueRed scheme.
                        AllLayersManager.Instance.AddLayer(rangeLayer);

                    }
                }
                finally
                {
                    // The form is created before the try block, so the null check is only a guard.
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
    [UserActionInfo(UserActionPageGroupEnum.GraphsDiagramsPageGroup, LangTransIds.MapActionCreateBarMapWizardTitle, LangTransIds.MapActionCreateBarMapWizardTooltip)]
    public class MapActionCreateBarMapWizard : UserAction
    {
        /// <summary>
        /// Repeats the same four checks as the ranges wizard, but has no template step; a single
        /// field dialog configures the layer.
        /// </summary>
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

            // The layer object exists before any dialog opens; if the user cancels it is never
            // handed to the manager and is simply dropped.
            ThematicMapBaseType rangeLayer = new BarChartLayerType();

            using (ThematicMapVisibleChartFieldsDefinitionStepForm dlgCharts = new ThematicMapVisibleChartFieldsDefinitionStepForm())
            {

                // Both casts refer to the same object: one type is needed to initialise the dialog
                // and the other to receive its result. If the chart cast fails, the using block
                // ends without showing anything.
                BarChartLayerType barLayer = rangeLayer as BarChartLayerType;
                ThematicMapChartType chartLayer = rangeLayer as ThematicMapChartType;
                if (chartLayer != null)
                {
                    // The dialog is initialised from the clone helper's return value, not from the
                    // layer itself; the layer takes on the dialog's state only at the update call
                    // after OK.
                    if (barLayer != null)
                        dlgCharts.InititializeByThematicMapInfo(dataSetOwner.GetBoDataSetManager(), SimpleTypeCloneMaker<BarChartLayerType>.Clone(barLayer));

                    var dlgChartsRes = dlgCharts.ShowDialog(frm);

                    // On cancel the dialog is still disposed by the using block, and no layer is
                    // added.
                    if (dlgChartsRes != DialogResult.OK)
                        return;

                    // Writes the chosen fields back into the chart layer, which is the same object
                    // that is added below.
                    dlgCharts.UpdateThematicMapInfo(chartLayer);

                    // A freshly built layer has had no key set in this method, so this check
                    // decides the add in the same way as in the ranges wizard.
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
    [UserActionInfo(UserActionPageGroupEnum.GraphsDiagramsPageGroup, LangTransIds.MapActionCreatePieMapWizardTitle, LangTransIds.MapActionCreatePieMapWizardTooltip)]
    public class MapActionCreatePieMapWizard : UserAction
    {
        /// <summary>
        /// Same steps and same early returns as the bar-chart wizard; only the layer type differs.
        /// </summary>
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

            // The same local name as in the other wizards is used, but here it holds a
            // PieChartLayerType.
            ThematicMapBaseType rangeLayer = new PieChartLayerType();
            using (ThematicMapVisibleChartFieldsDefinitionStepForm dlgCharts = new ThematicMapVisibleChartFieldsDefinitionStepForm())
            {

                PieChartLayerType pieLayer = rangeLayer as PieChartLayerType;
                ThematicMapChartType chartLayer = rangeLayer as ThematicMapChartType;
                if (chartLayer != null)
                {
                    // As in the bar wizard, the dialog starts from the clone and not from the new
                    // layer.
                    if (pieLayer != null)
                        dlgCharts.InititializeByThematicMapInfo(dataSetOwner.GetBoDataSetManager(), SimpleTypeCloneMaker<PieChartLayerType>.Clone(pieLayer));

                    var dlgChartsRes = dlgCharts.ShowDialog(frm);

                    if (dlgChartsRes != DialogResult.OK)
                        return;

                    // After OK, the dialog's field choices are copied into the pie layer before it
                    // is added.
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
