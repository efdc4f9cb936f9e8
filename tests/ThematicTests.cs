/*
 * Drives the map application's thematic features end to end through its own forms. Each UI test
 * passes a callback to ProgramRun.WithStartupWizard, which calls it with forms of the running
 * application. The callback acts only when the form's type and the static _stage counter match the
 * step it expects. Later moves _stage on before queueing the next click, so each step runs once.
 * RangesWizard and Build are shared steps, and Series supplies the data. The notes the callbacks
 * return are matched against each test's expected log, and the UI tests close the main form after
 * their last check.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Midavik.Apps.MidavikMain;
using Midavik.Plugins.MapAnalystControl;
using Midavik.Apps.MidavikMain.Print;
using Midavik.Plugins.MapAnalystControl.ReportsControls;
using PribeTia.Framework.LayerDataLib.LegendViews;
using Midavik.Plugins.DesignerStartup;
using Midavik.Plugins.MapAnalystControl.MapActions;
using Midavik.Plugins.MapAnalystControl.ThematicMapCtrls;
using PribeTia.ExpressionDataLib;
using PribeTia.ExpressionEditorLib;
using PribeTia.Framework.LayerDataLib;
using PribeTia.Framework.LayerDataLib.XsdImpl;
using TatukGIS.NDK;
using TatukGIS.NDK.WinForms;
using Xunit;

namespace Tm.Tests
{
    /// <summary>
    /// Each UI test's own steps begin at stage 3, once ProgramRun.NewProject, handed the current
    /// _stage and Later, no longer claims the form.
    /// </summary>
    public class ThematicTests
    {
        /// <summary>
        /// Step counter of the scripted session. Callbacks compare it with the step they handle,
        /// and Later or a direct increment moves it on, so a form seen again at the same step is
        /// not acted on twice.
        /// </summary>
        private static int _stage;
        /// <summary>
        /// The formula typed into the expression editor. A test sets it before the editor opens,
        /// because the editor step reads it at that moment.
        /// </summary>
        private static string _formula;

        /// <summary>
        /// A data series "Sales" whose column "v" gives each unit its own id: the units of the
        /// sample template are 1 to 12.
        /// </summary>
        private class Series : IExpressionSeriesCollection, IExpressionSerie
        {
            /// <summary>
            /// The only series is named Sales, so formulas refer to it as [Sales].
            /// </summary>
            public string[] GetSeriesNames() { return new[] { "Sales" }; }
            /// <summary>
            /// Any name resolves to this same series.
            /// </summary>
            public IExpressionSerie GetSerieByName(string name) { return this; }
            /// <summary>
            /// The single column v. Together with the series name it forms the grid row [Sales].[v]
            /// that Build looks for.
            /// </summary>
            public string[] GetFieldNames() { return new[] { "v" }; }
            /// <summary>
            /// Each requested unit gets its own number as its value, in the order given: units 4
            /// and 5 give 4.0 and 5.0. So sum([Sales].[v]) for a unit equals that unit's number.
            /// </summary>
            public double[] GetCells(IEnumerable<int> units, string field) { return units.Select(u => (double)u).ToArray(); }
        }

        /// <summary>
        /// Advances _stage first, then queues the action on the form's thread with BeginInvoke. The
        /// action therefore runs after the current callback returns, and any callback it triggers
        /// already sees the next step.
        /// </summary>
        private static void Later(Form form, Action action)
        {
            _stage++;
            form.BeginInvoke(action);
        }

        /// <summary>
        /// Reads a non-public instance field by name from the object's runtime type. Private fields
        /// declared on a base type are not found this way, and GetValue on the null result throws
        /// NullReferenceException.
        /// </summary>
        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }


        /// <summary>
        /// The ranges wizard as a user goes through it: the template, then the formula typed in the
        /// expression editor, then OK on the rules. Returns the note of each step, or null.
        /// </summary>
        private static string RangesWizard(Form form, int start, string template)
        {
            // Step start on the main form. The Sales series is registered before the wizard opens
            // so the editor can offer it, then the ranges wizard is queued.
            if (form is MainApplicationForm && _stage == start)
            {
                SeriesManager.Instance.RegisterSeriesCollection(new Series());
                Later(form, () => new MapActionCreateRangesMapWizard().Execute(form));
                return null;
            }
            if (form is CreateThematicMapStepOneForm && _stage == start + 1)
            {
                // Selects the template by its displayed text in the first list box. If no entry
                // matches, IndexOf gives -1 and the list is left with no selection.
                var list = ProgramRun.AllControls(form).OfType<ListBox>().First();
                list.SelectedIndex = list.Items.Cast<object>().Select(i => i.ToString()).ToList().IndexOf(template);
                Later(form, ((Button)ProgramRun.Find(form, "_btnNext")).PerformClick);
                return null;
            }
            if (form is ThematicMapRuleDefinitionStepForm && _stage == start + 2)
            {
                // Opens the expression editor as a click on the classification combo's button
                // would. It calls the private ExpressionEditorButtonClick of the enclosing
                // ThematicMapRuleDefMainCtrl through reflection, with the combo as sender and an
                // ellipsis press. The loop climbs the parent chain to reach that control.
                var combo = ProgramRun.AllControls(form).OfType<ComboBoxEdit>().First(c => c.Name == "_cbClassificationField");
                var ctrl = combo.Parent;
                while (!(ctrl is ThematicMapRuleDefMainCtrl))
                    ctrl = ctrl.Parent;
                var handler = typeof(ThematicMapRuleDefMainCtrl).GetMethod("ExpressionEditorButtonClick", BindingFlags.NonPublic | BindingFlags.Instance);
                Later(form, () => handler.Invoke(ctrl, new object[] { combo, new ButtonPressedEventArgs(new EditorButton(ButtonPredefines.Ellipsis)) }));
                return null;
            }
            // The editor's first appearance: the formula is typed and OK pressed, which moves to
            // start + 4.
            if (form is ExpressionEditor && _stage == start + 3)
            {
                var editor = ProgramRun.AllControls(form).OfType<ExpressionEditorCtrl>().First();
                editor.Text = _formula;
                Later(form, ProgramRun.AllControls(form).OfType<SimpleButton>().First(b => b.Text == "OK").PerformClick);
                return null;
            }
            // An editor still seen at start + 4 is reported with its status label text as an error
            // and then closed.
            if (form is ExpressionEditor && _stage == start + 4)
            {
                Later(form, form.Close);
                return "error: " + Field<ToolStripStatusLabel>(form, "statusLabel").Text;
            }
            // Once no editor is open, the rule form's OK is pressed and "rules" returned. With
            // start 3 this leaves _stage at 8, where the tests pick up the main form again.
            if (form is ThematicMapRuleDefinitionStepForm && _stage == start + 4 && !Application.OpenForms.OfType<ExpressionEditor>().Any())
            {
                Later(form, ProgramRun.AllControls(form).OfType<SimpleButton>().First(b => b.Text == "OK").PerformClick);
                return "rules";
            }
            // Any other form or step is left alone.
            return null;
        }

        /// <summary>
        /// The map view is the first TGIS_ViewerWnd among the main form's controls; the tests find
        /// viewer layers in it by name.
        /// </summary>
        private static TGIS_ViewerWnd Viewer(Form main)
        {
            return ProgramRun.AllControls(main).OfType<TGIS_ViewerWnd>().First();
        }

        /// <summary>
        /// Runs the ranges wizard on template "Ranges red" with sum([Sales].[v]), then checks the
        /// drawn map. It verifies that every rule colour appears, the five rule ranges, and which
        /// rule fills each unit.
        /// </summary>
        [Fact]
        public void RangesMapColoursEachUnitByTheRangeOfItsFormula()
        {
            var log = ProgramRun.WithStartupWizard(form =>
            {
                // Set on every call, so it is in place before RangesWizard reaches the editor step
                // that reads it.
                _formula = "sum([Sales].[v])";
                if (ProgramRun.NewProject(form, _stage, Later))
                    return null;
                string note = RangesWizard(form, 3, "Ranges red");
                // The check waits until no wizard note is pending and the main form is the only
                // open form at stage 8. It also waits for ProgramRun.Redrawn to report the form
                // redrawn. The wizard's "rules" note is returned through here too.
                if (note != null || !(form is MainApplicationForm) || _stage != 8 || Application.OpenForms.Count > 1 || !ProgramRun.Redrawn(form))
                    return note;
                // Moving past stage 8 keeps later callbacks on the main form from repeating the
                // check.
                _stage++;
                var layer = AllLayersManager.Instance.Layers.OfType<RangeLayerType>().Single();
                var gis = (TGIS_LayerVector)Viewer(form).Items.First(l => l.Name == layer.LayerKey);
                var viewer = Viewer(form);
                // The viewer is rendered to a bitmap and every second pixel in each direction is
                // sampled. The set only has to contain each rule colour.
                var bmp = new Bitmap(viewer.Width, viewer.Height);
                viewer.DrawToBitmap(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height));
                var drawn = new HashSet<int>();
                for (int x = 0; x < bmp.Width; x += 2)
                    for (int y = 0; y < bmp.Height; y += 2)
                        drawn.Add(bmp.GetPixel(x, y).ToArgb());
                form.BeginInvoke(new Action(form.Close));
                // Logs whether all rule colours were drawn, the rule ranges, and CODE:rule index
                // per shape. Values 1 to 12 in five equal classes give width (12 - 1) / 5 = 2.2,
                // so 1.00:3.20 up to 9.80:12.00. CODE is parsed as a decimal so 10.00 sorts after
                // 9.00. Each shape's fill colour is matched back to its rule.
                return layer.Rules.All(r => drawn.Contains(r.RuleColor.GetColor().ToArgb())) + "|" + string.Join(",", layer.Rules.Select(r => r.RuleValue)) + "|"
                    + string.Join(",", gis.Items.OrderBy(s => decimal.Parse((string)s.GetField("CODE"), System.Globalization.CultureInfo.InvariantCulture))
                        .Select(s => s.GetField("CODE") + ":" + Array.IndexOf(layer.Rules, layer.Rules.First(r => r.RuleColor.GetColor().ToArgb() == s.Params.Area.Color.ToArgb()))));
            });
            Assert.Equal(new[] { "rules", "True|1.00:3.20,3.20:5.40,5.40:7.60,7.60:9.80,9.80:12.00|1.00:0,2.00:0,3.00:0,4.00:1,5.00:1,6.00:2,7.00:2,8.00:3,9.00:3,10.00:4,11.00:4,12.00:4" }, log);
        }

        /// <summary>
        /// Builds a formula in the expression editor as a user does: the buttons of the functions
        /// and operators, and a series column picked in the grid and inserted.
        /// </summary>
        private static string Build(Form editor, params string[] parts)
        {
            // The first DataGridView lists the series columns. A row is identified by its first
            // two cells written as [series].[field].
            var grid = ProgramRun.AllControls(editor).OfType<DataGridView>().First();
            foreach (string part in parts)
            {
                // A part in brackets names a column: its row is selected and inserted with
                // btnInsertIntoFormula. Any other part is the Tag of a function or operator
                // button. First throws if nothing matches.
                if (part.StartsWith("["))
                {
                    grid.Rows.Cast<DataGridViewRow>().First(r => "[" + r.Cells[0].Value + "].[" + r.Cells[1].Value + "]" == part).Selected = true;
                    ((SimpleButton)ProgramRun.Find(editor, "btnInsertIntoFormula")).PerformClick();
                }
                else
                    ProgramRun.AllControls(editor).OfType<SimpleButton>().First(b => (string)b.Tag == part).PerformClick();
            }
            // The clicks are made directly, not through Later, so _stage is unchanged and the text
            // returned is the formula as built.
            return ProgramRun.AllControls(editor).OfType<ExpressionEditorCtrl>().First().Text;
        }

        /// <summary>
        /// RangesWizard handles stages 3 to 5. From the editor step on, this test types its
        /// formulas with Build instead of _formula.
        /// </summary>
        [Fact]
        public void TheExpressionEditorInsertsColumnsFunctionsAndOperatorsAndShowsTheErrorOfAWrongFormula()
        {
            var log = ProgramRun.WithStartupWizard(form =>
            {
                if (ProgramRun.NewProject(form, _stage, Later))
                    return null;
                if (_stage < 6)
                    return RangesWizard(form, 3, "Ranges red");
                // Stage 6 is the editor's first appearance. OK is queued for the unfinished
                // formula avg([Sales].[v])*, and the built text is logged.
                if (form is ExpressionEditor && _stage == 6)
                {
                    Later(form, ProgramRun.AllControls(form).OfType<SimpleButton>().First(b => b.Text == "OK").PerformClick);
                    return Build(form, "avg(", "[Sales].[v]", ")", "*");
                }
                // At stage 7 the editor is still shown after OK, so its status label holds the
                // message about the trailing '*'. The text is then cleared and rebuilt from the
                // four aggregate functions before OK is queued again.
                if (form is ExpressionEditor && _stage == 7)
                {
                    string error = Field<ToolStripStatusLabel>(form, "statusLabel").Text;
                    ProgramRun.AllControls(form).OfType<ExpressionEditorCtrl>().First().Text = "";
                    Build(form, "sum(", "[Sales].[v]", ")", "/", "count(", "[Sales].[v]", ")", "-", "min(", "[Sales].[v]", ")", "+", "max(", "[Sales].[v]", ")");
                    Later(form, ProgramRun.AllControls(form).OfType<SimpleButton>().First(b => b.Text == "OK").PerformClick);
                    return "error: " + error;
                }
                // There is no return here: after queueing OK the call falls through and, as the
                // form is not the main one, returns null.
                if (form is ThematicMapRuleDefinitionStepForm && _stage == 8 && !Application.OpenForms.OfType<ExpressionEditor>().Any())
                    Later(form, ProgramRun.AllControls(form).OfType<SimpleButton>().First(b => b.Text == "OK").PerformClick);
                if (!(form is MainApplicationForm) || _stage != 9 || Application.OpenForms.Count > 1 || !ProgramRun.Redrawn(form))
                    return null;
                _stage++;
                var layer = AllLayersManager.Instance.Layers.OfType<RangeLayerType>().Single();
                form.BeginInvoke(new Action(form.Close));
                // For a unit with value n taken on its own, sum / count - min + max is n / 1 - n +
                // n = n. That matches the expected ranges, which equal those of sum([Sales].[v]).
                return layer.Definition.Trim() + "|" + string.Join(",", layer.Rules.Select(r => r.RuleValue));
            });
            Assert.Equal(new[] { "avg([Sales].[v])*", "error: Invalid '*' at the end", "sum([Sales].[v])/count([Sales].[v])-min([Sales].[v])+max([Sales].[v])|1.00:3.20,3.20:5.40,5.40:7.60,7.60:9.80,9.80:12.00" }, log);
        }

        /// <summary>
        /// Bar chart wizard with one data row, sum([Sales].[v]). The twelve units are expected to
        /// give twelve bars of twelve different heights.
        /// </summary>
        [Fact]
        public void BarChartMapDrawsABarPerUnitFromItsDataRow()
        {
            var log = ProgramRun.WithStartupWizard(form =>
            {
                if (ProgramRun.NewProject(form, _stage, Later))
                    return null;
                if (form is MainApplicationForm && _stage == 3)
                {
                    _formula = "sum([Sales].[v])";
                    SeriesManager.Instance.RegisterSeriesCollection(new Series());
                    Later(form, () => new MapActionCreateBarMapWizard().Execute(form));
                    return null;
                }
                // A data row is added at once, then the private dropdown handler of
                // ThematicMapVisibleChartFieldsSetCtrl is queued. It is called with a null sender
                // and an ellipsis press, and the editor at stage 5 follows.
                if (form is ThematicMapVisibleChartFieldsDefinitionStepForm && _stage == 4)
                {
                    ((SimpleButton)ProgramRun.AllControls(form).First(c => c.Name == "_newRowButton")).PerformClick();
                    var fields = ProgramRun.AllControls(form).OfType<ThematicMapVisibleChartFieldsSetCtrl>().First();
                    var handler = typeof(ThematicMapVisibleChartFieldsSetCtrl).GetMethod("_rpItemColumnsDropDown_ButtonClick", BindingFlags.NonPublic | BindingFlags.Instance);
                    Later(form, () => handler.Invoke(fields, new object[] { null, new ButtonPressedEventArgs(new EditorButton(ButtonPredefines.Ellipsis)) }));
                    return null;
                }
                if (form is ExpressionEditor && _stage == 5)
                {
                    ProgramRun.AllControls(form).OfType<ExpressionEditorCtrl>().First().Text = _formula;
                    Later(form, ProgramRun.AllControls(form).OfType<SimpleButton>().First(b => b.Text == "OK").PerformClick);
                    return null;
                }
                // The chart form's OK, which ends the wizard, is pressed only after the editor has
                // closed.
                if (form is ThematicMapVisibleChartFieldsDefinitionStepForm && _stage == 6 && !Application.OpenForms.OfType<ExpressionEditor>().Any())
                {
                    Later(form, ProgramRun.AllControls(form).OfType<SimpleButton>().First(b => b.Text == "OK").PerformClick);
                    return "chart";
                }
                if (!(form is MainApplicationForm) || _stage != 7 || Application.OpenForms.Count > 1 || !ProgramRun.Redrawn(form))
                    return null;
                _stage++;
                var layer = AllLayersManager.Instance.Layers.OfType<BarChartLayerType>().Single();
                var gis = (TGIS_LayerVector)Viewer(form).Items.First(l => l.Name == layer.LayerKey);
                form.BeginInvoke(new Action(form.Close));
                // Logs the single data definition, the number of shapes on the viewer layer, and
                // the count of distinct bar heights rounded to three decimals. The values 1 to 12
                // give twelve different heights.
                return layer.DataDefinitions.Single().Definition.Trim() + "|" + gis.Items.Count + "|" + string.Join(",", gis.Items.Select(b => Math.Round(b.Extent.YMax - b.Extent.YMin, 3)).Distinct().Count());
            });
            Assert.Equal(new[] { "chart", "sum([Sales].[v])|12|12" }, log);
        }

        /// <summary>
        /// Two data rows, sum([Sales].[v]) and twice that; each row's wedges take that row's
        /// colour.
        /// </summary>
        [Fact]
        public void PieChartMapDrawsAWedgePerDataRowAndUnit()
        {
            var log = ProgramRun.WithStartupWizard(form =>
            {
                if (ProgramRun.NewProject(form, _stage, Later))
                    return null;
                if (form is MainApplicationForm && _stage == 3)
                {
                    SeriesManager.Instance.RegisterSeriesCollection(new Series());
                    Later(form, () => new MapActionCreatePieMapWizard().Execute(form));
                    return null;
                }
                if (form is ThematicMapVisibleChartFieldsDefinitionStepForm && _stage == 4)
                {
                    var fields = ProgramRun.AllControls(form).OfType<ThematicMapVisibleChartFieldsSetCtrl>().First();
                    var handler = typeof(ThematicMapVisibleChartFieldsSetCtrl).GetMethod("_rpItemColumnsDropDown_ButtonClick", BindingFlags.NonPublic | BindingFlags.Instance);
                    // Set before the editor opens at stage 5; at stage 6 it is replaced for the
                    // second row.
                    _formula = "sum([Sales].[v])";
                    ((SimpleButton)ProgramRun.AllControls(form).First(c => c.Name == "_newRowButton")).PerformClick();
                    Later(form, () => handler.Invoke(fields, new object[] { null, new ButtonPressedEventArgs(new EditorButton(ButtonPredefines.Ellipsis)) }));
                    return null;
                }
                // Stages 5 and 7 are the editor for the first and second row; both type the
                // current _formula.
                if (form is ExpressionEditor && (_stage == 5 || _stage == 7))
                {
                    ProgramRun.AllControls(form).OfType<ExpressionEditorCtrl>().First().Text = _formula;
                    Later(form, ProgramRun.AllControls(form).OfType<SimpleButton>().First(b => b.Text == "OK").PerformClick);
                    return null;
                }
                if (form is ThematicMapVisibleChartFieldsDefinitionStepForm && _stage == 6 && !Application.OpenForms.OfType<ExpressionEditor>().Any())
                {
                    var fields = ProgramRun.AllControls(form).OfType<ThematicMapVisibleChartFieldsSetCtrl>().First();
                    var handler = typeof(ThematicMapVisibleChartFieldsSetCtrl).GetMethod("_rpItemColumnsDropDown_ButtonClick", BindingFlags.NonPublic | BindingFlags.Instance);
                    _formula = "sum([Sales].[v])*2";
                    ((SimpleButton)ProgramRun.AllControls(form).First(c => c.Name == "_newRowButton")).PerformClick();
                    // After the second row is added, the grid's focused row is set to handle 1,
                    // the second row, so the editor opens for it and not for the first.
                    Field<DevExpress.XtraGrid.Views.Grid.GridView>(fields, "_mainView").FocusedRowHandle = 1;
                    Later(form, () => handler.Invoke(fields, new object[] { null, new ButtonPressedEventArgs(new EditorButton(ButtonPredefines.Ellipsis)) }));
                    return null;
                }
                if (form is ThematicMapVisibleChartFieldsDefinitionStepForm && _stage == 8 && !Application.OpenForms.OfType<ExpressionEditor>().Any())
                {
                    Later(form, ProgramRun.AllControls(form).OfType<SimpleButton>().First(b => b.Text == "OK").PerformClick);
                    return "chart";
                }
                if (!(form is MainApplicationForm) || _stage != 9 || Application.OpenForms.Count > 1 || !ProgramRun.Redrawn(form))
                    return null;
                _stage++;
                var layer = AllLayersManager.Instance.Layers.OfType<PieChartLayerType>().Single();
                var gis = (TGIS_LayerVector)Viewer(form).Items.First(l => l.Name == layer.LayerKey);
                form.BeginInvoke(new Action(form.Close));
                // each unit gets a wedge per row in the row's colour, and a label per wedge
                var colours = layer.DataDefinitions.Select(d => d.DataDefColor.GetColor().ToArgb()).ToArray();
                // 48 shapes are 12 units times two wedges and two labels. Label points are left
                // out, and the rest are grouped by the position of their fill colour among the
                // definitions' colours. So 0:12,1:12 means twelve wedges in each row colour; a
                // colour matching none would group under -1.
                return string.Join(",", layer.DataDefinitions.Select(d => d.Definition.Trim())) + "|" + gis.Items.Count + "|"
                    + string.Join(",", gis.Items.Where(s => !(s is TGIS_ShapePoint)).GroupBy(s => Array.IndexOf(colours, s.Params.Area.Color.ToArgb())).Select(g => g.Key + ":" + g.Count()));
            });
            Assert.Equal(new[] { "chart", "sum([Sales].[v]),sum([Sales].[v])*2|48|0:12,1:12" }, log);
        }

        /// <summary>
        /// Hides the hierarchy and background layers, then runs show all layers. Each layer's
        /// Visible flag and its viewer layer's Active flag are logged before and after.
        /// </summary>
        [Fact]
        public void ShowAllLayersMakesTheHiddenLayersVisibleOnTheMap()
        {
            var log = ProgramRun.WithStartupWizard(form =>
            {
                // Acts only on the main form while it is the sole open form, for stages 3 to 5.
                if (ProgramRun.NewProject(form, _stage, Later) || !(form is MainApplicationForm) || Application.OpenForms.Count > 1 || _stage > 5)
                    return null;
                var layers = AllLayersManager.Instance.Layers.Where(l => l is HierarchyLayerType || l is BackgroundLayerType).ToList();
                // The snapshot is taken before this stage's action. The stage 4 note therefore
                // shows the hidden state, and the stage 5 note shows the effect of show all.
                string shown = layers.Count + ":" + string.Join(",", layers.Select(l => l.Visible + "/" + Viewer(form).Items.First(g => g.Name == l.LayerKey).Active));
                if (_stage == 3)
                    layers.ForEach(l => l.Visible = false);
                else if (_stage == 4)
                    new MapActionShowAllLayers().Execute(form);
                else
                    form.BeginInvoke(new Action(form.Close));
                _stage++;
                // Stage 3's snapshot, taken before hiding, is dropped because _stage is 4 right
                // after it.
                return _stage == 4 ? null : shown;
            });
            Assert.Equal(new[] { "2:False/False,False/False", "2:True/True,True/True" }, log);
        }

        /// <summary>
        /// Tries to remove the active layer three times: a hierarchy layer, which is refused; the
        /// ranges layer, answered No; then the ranges layer again, answered Yes.
        /// </summary>
        [Fact]
        public void RemovingTheActiveLayerIsRefusedForTheTerritoriesAndAsksForAThematicLayer()
        {
            var log = ProgramRun.WithStartupWizard(form =>
            {
                _formula = "sum([Sales].[v])";
                if (ProgramRun.NewProject(form, _stage, Later))
                    return null;
                string note = RangesWizard(form, 3, "Ranges red");
                if (note != null)
                    return note;
                // Stages 8, 10, 12 and 14 are the main form alone. The state lists each ranges
                // layer's caption and whether the viewer holds a layer with its key.
                if (form is MainApplicationForm && (_stage == 8 || _stage == 10 || _stage == 12 || _stage == 14) && Application.OpenForms.Count == 1)
                {
                    var manager = (IAllLayerManager)AllLayersManager.Instance;
                    string state = string.Join(",", AllLayersManager.Instance.Layers.OfType<RangeLayerType>().Select(l => l.Caption + ":" + Viewer(form).Items.Any(g => g.Name == l.LayerKey)));
                    if (_stage == 14)
                    {
                        _stage++;
                        form.BeginInvoke(new Action(form.Close));
                        return state;
                    }
                    // At stage 8 the first hierarchy layer is made active; at 10 and 12 the single
                    // ranges layer is.
                    manager.ActiveLayer = _stage == 8 ? AllLayersManager.Instance.Layers.OfType<HierarchyLayerType>().First() : (AnalystLayerBase)AllLayersManager.Instance.Layers.OfType<RangeLayerType>().Single();
                    Later(form, () => new MapActionRemoveActiveLayer().Execute(form));
                    return state;
                }
                if (!(form is MainApplicationForm) && (_stage == 9 || _stage == 11 || _stage == 13))
                {
                    // Stages 9, 11 and 13 answer the message box with OK, No and Yes. Button texts
                    // are compared without '&', so accelerator markers do not matter. The note is
                    // the box's title and the button text.
                    var button = ProgramRun.AllControls(form).OfType<Button>().First(b => b.Text.Replace("&", "") == (_stage == 9 ? "OK" : _stage == 11 ? "No" : "Yes"));
                    Later(form, button.PerformClick);
                    return form.Text + ":" + button.Text;
                }
                return null;
            });
            // The final "" is the state after Yes: no ranges layer remains, so the join is empty.
            Assert.Equal(new[] { "rules", "Range  1:True", "Invalid operation:OK", "Range  1:True", "Confirmation:No", "Range  1:True", "Confirmation:Yes", "" }, log);
        }

        /// <summary>
        /// Opens the ranges layer's properties twice, entering 3 classes with OK, then 2 with
        /// Cancel. Each state is the rule count and the number of distinct fill colours on the
        /// viewer layer.
        /// </summary>
        [Fact]
        public void LayerPropertiesApplyTheEditedCopyOnOkAndLeaveTheLayerOnCancel()
        {
            var log = ProgramRun.WithStartupWizard(form =>
            {
                _formula = "sum([Sales].[v])";
                if (ProgramRun.NewProject(form, _stage, Later))
                    return null;
                string note = RangesWizard(form, 3, "Ranges red");
                if (note != null)
                    return note;
                if (form is MainApplicationForm && (_stage == 8 || _stage == 10 || _stage == 12) && Application.OpenForms.Count == 1 && ProgramRun.Redrawn(form))
                {
                    var layer = AllLayersManager.Instance.Layers.OfType<RangeLayerType>().Single();
                    var gis = (TGIS_LayerVector)Viewer(form).Items.First(l => l.Name == layer.LayerKey);
                    // Expected 5:5 after the wizard and 3:3 after OK. It stays 3:3 after Cancel,
                    // showing the layer kept the values applied before.
                    string state = layer.Rules.Length + ":" + gis.Items.Select(s => s.Params.Area.Color.ToArgb()).Distinct().Count();
                    if (_stage == 12)
                    {
                        _stage++;
                        form.BeginInvoke(new Action(form.Close));
                        return state;
                    }
                    ((IAllLayerManager)AllLayersManager.Instance).ActiveLayer = layer;
                    Later(form, () => new MapActionActiveLayerProperties().Execute(form));
                    return state;
                }
                if (form is LayerPropertiesForm && (_stage == 9 || _stage == 11))
                {
                    // Stage 9 enters 3 and presses OK; stage 11 enters 2 and presses Cancel. This
                    // form produces no note.
                    ProgramRun.AllControls(form).OfType<TextBox>().First(t => t.Name == "_txtNumberOfCLasses").Text = _stage == 9 ? "3" : "2";
                    Later(form, ((Button)ProgramRun.Find(form, _stage == 9 ? "_btnOK" : "_btnCancel")).PerformClick);
                }
                return null;
            });
            Assert.Equal(new[] { "rules", "5:5", "3:3", "3:3" }, log);
        }

        /// <summary>
        /// In the label dialog: picks the layer, its label (the radio button's name) and background.
        /// </summary>
        private static void LabelChoice(Form dialog, int layer, string label, int background)
        {
            // The layer is a position in the first ListBoxControl: the test uses 0 for the
            // territories and 1 for the units. The background is an index into the radio group.
            ProgramRun.AllControls(dialog).OfType<ListBoxControl>().First().SelectedIndex = layer;
            ((RadioButton)ProgramRun.Find(dialog, label)).PerformClick();
            ((RadioGroup)ProgramRun.Find(dialog, "_radioGroupBackground")).SelectedIndex = background;
        }

        /// <summary>
        /// Describes one viewer layer's label settings, or "off" when the layer is inactive or its
        /// labels hidden. It adds whether any pixel of the rendered viewer is exactly red.
        /// </summary>
        private static string Labels(Form main, string layer)
        {
            var viewer = Viewer(main);
            var gis = viewer.Items.First(l => l.Name == layer);
            var p = ((TGIS_LayerVector)gis).Params.Labels;
            var bmp = new Bitmap(viewer.Width, viewer.Height);
            viewer.DrawToBitmap(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height));
            bool red = false;
            // The scan stops at the first pure red pixel. red:True says red appears somewhere on
            // the map, not which layer drew it.
            for (int x = 0; x < bmp.Width && !red; x++)
                for (int y = 0; y < bmp.Height && !red; y++)
                    red = bmp.GetPixel(x, y).ToArgb() == Color.Red.ToArgb();
            // Position is logged as its integer value.
            return gis.Active && p.Visible ? p.Field + " " + p.Pattern + " " + p.Color.Name + " " + p.FontColor.Name + " " + (int)p.Position + " " + p.Font.Size + " " + p.Font.Bold + " red:" + red : "off";
        }

        /// <summary>
        /// Sets labels through the label dialog twice and logs both layers' label settings from the
        /// viewer after each OK.
        /// </summary>
        [Fact]
        public void LabelSettingsOfAllLayersReachTheMap()
        {
            var log = ProgramRun.WithStartupWizard(form =>
            {
                if (ProgramRun.NewProject(form, _stage, Later))
                    return null;
                // Stages 3, 7 and 9 need the main form alone and redrawn. Stage 3 opens the
                // dialog, 7 logs and opens it again, and 9 logs and closes.
                if (form is MainApplicationForm && (_stage == 3 || _stage == 7 || _stage == 9) && Application.OpenForms.Count == 1 && ProgramRun.Redrawn(form))
                {
                    string note = _stage == 3 ? null : Labels(form, "units") + "|" + Labels(form, "__labelLayer__layer0");
                    if (_stage == 9)
                        form.BeginInvoke(new Action(form.Close));
                    else
                        Later(form, () => new MapActionLabelSelection().Execute(form));
                    return note;
                }
                // The dialog is matched by its type name only.
                if (form.GetType().Name == "GoogleMapsPropertiesForm" && _stage == 4)
                {
                    // the units by name, no background, in a red bold 14 pt font at the upper right
                    LabelChoice(form, 1, "_radioButtonLabelName", 0);
                    ((RadioButton)ProgramRun.Find(form, "_rb3")).PerformClick();
                    // Font and colour are set on the dialog's FontDialog before the font button
                    // opens it. Pressing OK there at stage 5 keeps them: Arial 14 pt bold, red, as
                    // logged.
                    var fontDialog = Field<FontDialog>(form, "_chooseFontDialog");
                    fontDialog.Font = new Font("Arial", 14F, FontStyle.Bold);
                    fontDialog.Color = Color.Red;
                    Later(form, ((Button)ProgramRun.Find(form, "_btnFont")).PerformClick);
                }
                else if (form.GetType().Name == "DialogForm" && _stage == 5)
                    Later(form, ProgramRun.AllControls(form).OfType<Button>().First(b => b.Text == "OK").PerformClick);
                else if (form.GetType().Name == "GoogleMapsPropertiesForm" && _stage == 6 && Application.OpenForms.Count == 2)
                {
                    // the territories by name with a halo
                    LabelChoice(form, 0, "_radioButtonLabelName", 1);
                    // This step runs only while two forms are open, the main form and this dialog,
                    // so the font dialog has closed first.
                    Later(form, ((Button)ProgramRun.Find(form, "_btnOK")).PerformClick);
                }
                else if (form.GetType().Name == "GoogleMapsPropertiesForm" && _stage == 8)
                {
                    // the units by code in a box, the territories off
                    LabelChoice(form, 1, "_radioButtonLabelCode", 2);
                    // With the territories off, Labels reports "off" for their layer at stage 9.
                    LabelChoice(form, 0, "_radioButtonLabelOff", 1);
                    Later(form, ((Button)ProgramRun.Find(form, "_btnOK")).PerformClick);
                }
                return null;
            });
            // In the label params, background 0 shows as Clear/Transparent, 1 as Clear/White and 2
            // as Solid/White.
            Assert.Equal(new[] { "NAME Clear Transparent ffff0000 4 14 True red:True|NAME Clear White ff000000 16 8.25 False red:True", "CODE Solid White ffff0000 4 14 True red:True|off" }, log);
        }

        /// <summary>
        /// Export targets in a tm-export folder under the temp path. Index i pairs with
        /// ExportSizes[i] and with the export started at stage 3 + 3i.
        /// </summary>
        private static readonly string[] Exports = new[] { "map.png", "map.jpg", "map.tif" }.Select(f => Path.Combine(Path.GetTempPath(), "tm-export", f)).ToArray();
        private static readonly Size[] ExportSizes = { new Size(1000, 700), new Size(900, 650), new Size(1200, 800) };

        [Fact]
        public void TheMapIsExportedAsPngJpegOrTiffOfTheChosenSize()
        {
            // Mono's file dialog stops with a message while the desktop folder does not exist.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
            string folder = Path.GetDirectoryName(Exports[0]);
            Directory.CreateDirectory(folder);
            try
            {
                var log = ProgramRun.WithStartupWizard(form =>
                {
                    if (ProgramRun.NewProject(form, _stage, Later))
                        return null;
                    // Each export takes three stages from stage 3: 3 + 3i starts export i, 4 + 3i
                    // answers the file dialog, and 5 + 3i sets the size. At stage 12 the export
                    // index is 3, equal to Exports.Length, so the main form closes.
                    int export = (_stage - 3) / 3;
                    if (form is MainApplicationForm && (_stage - 3) % 3 == 0 && Application.OpenForms.Count == 1)
                    {
                        if (export == Exports.Length)
                        {
                            _stage++;
                            form.BeginInvoke(new Action(form.Close));
                        }
                        else
                            Later(form, () => new MapActionDrawToBitmap().Execute(form));
                        return null;
                    }
                    // ProgramRun.AnswerFile is given this export's target path.
                    if ((_stage - 3) % 3 == 1 && ProgramRun.AnswerFile(form, Later, Exports[export]))
                        return null;
                    // widthEdit and heigthEdit take the size as text.
                    if (form is GetResolutionForm && (_stage - 3) % 3 == 2)
                    {
                        ((TextEdit)ProgramRun.Find(form, "widthEdit")).EditValue = ExportSizes[export].Width.ToString();
                        ((TextEdit)ProgramRun.Find(form, "heigthEdit")).EditValue = ExportSizes[export].Height.ToString();
                        Later(form, ((Button)ProgramRun.Find(form, "btnOK")).PerformClick);
                    }
                    return null;
                });
                // No step returns a note, so the log is expected to be empty.
                Assert.Empty(log);
                // Each file is opened to read its actual format and size. The using releases the
                // file before the folder is deleted.
                var written = Exports.Select(f =>
                {
                    using (var image = Image.FromFile(f))
                        return new ImageFormatConverter().ConvertToString(image.RawFormat) + " " + image.Width + "x" + image.Height;
                });
                Assert.Equal(new[] { "Png 1000x700", "Jpeg 900x650", "Tiff 1200x800" }, written);
                // The folder must hold exactly the three files, in the order of Exports.
                Assert.Equal(Exports, Directory.GetFiles(folder).OrderBy(f => Array.IndexOf(Exports, f)));
            }
            finally
            {
                // The folder is removed even when an assert fails.
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Builds a ranges layer in code with one rule per colour: rule i gets value i:i+1 and
        /// label "class i".
        /// </summary>
        private static RangeLayerType RangeLayer(string caption, bool visible, params Color[] colors)
        {
            return new RangeLayerType
            {
                Caption = caption,
                Visible = visible,
                Definition = "sum([Sales].[v])",
                Rules = colors.Select((c, i) => new ThematicMapRuleType { RuleColor = new ColorType(c), RuleValue = i + ":" + (i + 1), RuleLabel = "class " + i }).ToArray()
            };
        }

        /// <summary>
        /// Builds a legend from two layers, one hidden. It checks the hidden layer is left out of
        /// the legend entries, the exported legend image and the print preview.
        /// </summary>
        [Fact]
        public void TheLegendOfTheVisibleThematicLayersIsDrawnToAnImageAndBesideThePrintPreview()
        {
            var layers = new AnalystLayerBase[] { RangeLayer("Sales", true, Color.FromArgb(255, 0, 0), Color.FromArgb(0, 0, 255)), RangeLayer("Hidden", false, Color.FromArgb(0, 255, 0)) };
            var legend = new LegendViewHandler(layers);
            // Only the visible layer is listed, with its definition and its rules' labels.
            Assert.Equal("Sales:sum([Sales].[v]):class 0,class 1", string.Join("|", legend.LegendLayers.Select(l => l.Caption + ":" + l.Definition + ":" + string.Join(",", l.LegendItems.Select(i => i.ItemText)))));

            // A unique temp file name keeps runs from clashing.
            string file = Path.Combine(Path.GetTempPath(), "tm-legend-" + Guid.NewGuid().ToString("N") + ".png");
            try
            {
                var report = new LegendReport();
                report.AssignDataSoure(legend);
                report.ExportToImage(file, ImageFormat.Png);
                // Red and blue, the visible layer's rules, are drawn; green, the hidden layer's
                // rule, is not.
                Assert.Equal(new[] { true, true, false }, Colours(file, Color.FromArgb(255, 0, 0), Color.FromArgb(0, 0, 255), Color.FromArgb(0, 255, 0)));

                using (var viewer = new TGIS_ViewerWnd { Size = new Size(300, 200) })
                using (var print = new PrintControl())
                {
                    // GeneratePreview returns a file path, which the test opens and then deletes.
                    print.AssignMapCtrl(viewer, legend);
                    string preview = print.GeneratePreview();
                    Assert.Equal(new[] { true, true, false }, Colours(preview, Color.FromArgb(255, 0, 0), Color.FromArgb(0, 0, 255), Color.FromArgb(0, 255, 0)));
                    using (var image = Image.FromFile(preview))
                        Assert.True(image.Width > 300);
                    File.Delete(preview);
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// Reads every pixel of the image file and reports, for each requested colour, whether it
        /// occurs exactly. Unlike the ranges test, no pixels are skipped.
        /// </summary>
        private static bool[] Colours(string file, params Color[] colours)
        {
            using (var bmp = new Bitmap(file))
            {
                var drawn = new HashSet<int>();
                for (int x = 0; x < bmp.Width; x++)
                    for (int y = 0; y < bmp.Height; y++)
                        drawn.Add(bmp.GetPixel(x, y).ToArgb());
                return colours.Select(c => drawn.Contains(c.ToArgb())).ToArray();
            }
        }
    }
}
