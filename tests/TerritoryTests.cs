/*
 * Runs tm.exe through ProgramRun for each test: NewProject builds a project from the sample
 * template, then hands the main window to the test's own steps. The static _stage orders the work.
 * Later and Click raise it and queue an action on the message loop, so the dialog that action
 * opens is matched at the next stage, and Close sets it to 100 so no branch fires after the
 * report. _note carries text from one stage to a later one. Helpers drive the map viewer and the
 * tree lists through their non-public mouse and drag handlers by reflection, and files made in the
 * program folder are removed in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Midavik.Apps.MidavikMain;
using Midavik.Framework.BusinessObjects.Geo;
using Midavik.Framework.BusinessObjects.Interfaces;
using Midavik.Plugins.DesignerStartup;
using Midavik.Plugins.LeftPanelCommonControls;
using Midavik.Plugins.MapAnalystControl.MapActions;
using Midavik.Plugins.UserActionsSet;
using Midavik.Plugins.UserActionsSet.ImportStructure;
using Xunit;

namespace Tm.Tests
{
    /// <summary>
    /// Territories of a project made from the sample template: search, structure import and the
    /// table export, each run in tm.exe.
    /// </summary>
    public class TerritoryTests
    {
        /// <summary>
        /// Shared by all stages of a run; each branch tests it, and the stage checks assume it is 0
        /// when a run begins.
        /// </summary>
        private static int _stage;
        /// <summary>
        /// CSV of unit codes and territories that the structure import tests write and delete.
        /// </summary>
        private static readonly string Csv = Path.Combine(ProgramRun.Folder, "structure.csv");

        /// <summary>
        /// Raises the stage before queueing, so when the queued action shows a dialog the callback
        /// already sees the next stage.
        /// </summary>
        private static void Later(Form form, Action action)
        {
            _stage++;
            form.BeginInvoke(action);
        }

        /// <summary>
        /// Queues the click of the first visible button with that text anywhere under the form,
        /// raising the stage.
        /// </summary>
        private static void Click(Form form, string text)
        {
            Later(form, ProgramRun.AllControls(form).OfType<Button>().First(b => b.Text == text && b.Visible).PerformClick);
        }

        /// <summary>
        /// Stages 0-3: the reminder, New from the sample template (the given number of territories,
        /// under the given number of regions if any); then hands the main window on at stage 4.
        /// </summary>
        private static string NewProject(Form form, Func<MainApplicationForm, string> then, int territories = 1, int regions = 0)
        {
            // The reminder is answered at once, without a stage step.
            if (form.GetType().Name == "LicenceReminderDlg")
            {
                ((Button)ProgramRun.Find(form, "btnRegisterLater")).PerformClick();
                return null;
            }
            var main = form as MainApplicationForm;
            if (main != null && _stage == 0)
            {
                // New is queued so the wizard it opens is seen at stage 1.
                Later(form, () => new FileActionNewAction().Execute(main));
                return null;
            }
            if (form is StartupWizardForm && _stage == 1)
            {
                ((ComboBox)ProgramRun.Find(form, "_comboTeritoryUnits")).SelectedIndex = 0;
                Click(form, "Next");
                return null;
            }
            if (form is StartupWizardForm && _stage == 2)
            {
                var levels = (TableLayoutPanel)ProgramRun.Find(form, "_tablePanel");
                // In the wizard's level table column 1 holds the counts, row 4 for territories and
                // row 3 for regions. Example: 3 and 2 give two district nodes over three
                // territories, as the drag test uses.
                levels.GetControlFromPosition(1, 4).Text = territories.ToString();
                levels.GetControlFromPosition(1, 3).Text = regions.ToString();
                Click(form, "Finish");
                return null;
            }
            // Stage 3 becomes 4 only once the wizard has closed, and the same call then reaches
            // the check below.
            if (main != null && _stage == 3 && !Application.OpenForms.OfType<StartupWizardForm>().Any())
                _stage++;
            // then runs only while the main window is the sole open form, never under a dialog; it
            // can run many times at one stage, so it must check the stage itself.
            if (main != null && _stage >= 4 && Application.OpenForms.Count == 1)
                return then(main);
            return null;
        }

        /// <summary>
        /// Stage 100 matches no branch, and the close is queued so the note is returned first.
        /// </summary>
        private static string Close(Form main, string note)
        {
            _stage = 100;
            main.BeginInvoke(new Action(main.Close));
            return note;
        }

        [Fact]
        public void SearchFindsUnitsByCodeOrNamePrefixWhateverTheCase()
        {
            // The search control is driven directly: for each filter the mode button is clicked,
            // the text set and the grid's row count recorded.
            var log = ProgramRun.Run(form => NewProject(form, main =>
            {
                var search = ProgramRun.AllControls(main).OfType<MapSearchControl>().First();
                var text = search.Controls.Find("_txtSearchFilter", true).First();
                var grid = (GridView)ProgramRun.AllControls(search).OfType<GridControl>().First().MainView;
                var notes = new List<string>();
                foreach (var filter in new[] { "u1", "IV", "" })
                {
                    ((RadioButton)search.Controls.Find(filter == "IV" ? "_rbNameChecked" : "_rbCodeCecked", true).First()).PerformClick();
                    text.Text = filter;
                    notes.Add(filter + "=" + grid.RowCount);
                }
                return Close(main, string.Join(" ", notes));
            }));
            // 'u1' finds three units whatever the case; the empty filter lists none.
            Assert.Equal("u1=3 IV=1 =0", log.Last());
        }

        [Fact]
        public void StructureImportRefusesNoCodeColumnThenBuildsTheTreeAndReportsUnknownCodes()
        {
            // Four rows; X99 is not a unit of the sample and is reported as unknown.
            File.WriteAllText(Csv, "code,territory\r\nU01,North\r\nU02,North\r\nU03,South\r\nX99,South\r\n");
            try
            {
                // After NewProject: 4 queues the wizard; 5 OK with no levels chosen; 6 the
                // 'Invalid selection' box closed; 7 levels set, OK; 8 the warnings box closed; 9
                // the result read.
                var log = ProgramRun.Run(form =>
                {
                    if (form is ImportCsvStructureWizard && _stage == 5)
                    {
                        // No column has a level yet, so this OK is refused.
                        Click(form, "OK");
                        return "no code column";
                    }
                    if (form is ImportCsvStructureWizard && _stage == 7)
                    {
                        // By combo index, column 0 (code) gets level 1 and column 1 (territory)
                        // level 2.
                        var columns = ProgramRun.AllControls(form).OfType<ImportStructureColumnInfo>().ToList();
                        ((ComboBox)columns[0].Controls.Find("_cbHierarchyLevel", true).First()).SelectedIndex = 1;
                        ((ComboBox)columns[1].Controls.Find("_cbHierarchyLevel", true).First()).SelectedIndex = 2;
                        Click(form, "OK");
                        return null;
                    }
                    if (form.GetType().Name.Contains("MessageBox") && (_stage == 6 || _stage == 8))
                    {
                        // The box's title is read before it closes, as the assertions check the
                        // titles.
                        string text = form.Text;
                        Later(form, form.Close);
                        return text;
                    }
                    return NewProject(form, main =>
                    {
                        var mgr = ((IBoDataSetManagerOwner)main).GetBoDataSetManager();
                        if (_stage == 4)
                        {
                            // The wizard is built and shown modally inside the queued action;
                            // stages 5 to 8 run while ShowDialog blocks, and the reader and the
                            // wizard are disposed after it returns.
                            Later(main, () =>
                            {
                                using (var wizard = new ImportCsvStructureWizard(mgr, ProgramRun.AllControls(main).OfType<IMapAnalystGuiControl>().First()))
                                using (var reader = new StreamReader(Csv))
                                {
                                    wizard.LoadFile(",", reader);
                                    wizard.ShowDialog(main);
                                }
                            });
                            return null;
                        }
                        // Only at stage 9, after the wizard has closed, is the result read.
                        if (_stage != 9)
                            return null;
                        // The export table comes from FileActionExportToCsv's non-public
                        // PrepareOutput, and no file is written.
                        var table = (DataTable)typeof(FileActionExportToCsv).GetMethod("PrepareOutput", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(new FileActionExportToCsv(), new object[] { mgr });
                        // Rows whose third column is contained in 'North South', written as code
                        // and territory, e.g. 'U01:North'.
                        var rows = table.Rows.Cast<DataRow>().Where(r => "North South".Contains((string)r[2])).Select(r => r[0] + ":" + r[2]);
                        return Close(main, string.Join(",", mgr.BoData.NodesForLevel(0).Select(n => n.Value.NodeName + "=" + n.Value.AssignedGeoUnitGroups().Count()))
                            + " " + string.Join(",", rows.OrderBy(r => r)));
                    });
                });
                Assert.Equal("no code column", log[0]);
                Assert.Equal("Invalid selection", log[1]);
                Assert.Equal("Warnings during import", log[2]);
                // X99 is dropped: North has U01 and U02, South only U03.
                Assert.Equal("North=2,South=1 U01:North,U02:North,U03:South", log[3]);
            }
            finally
            {
                File.Delete(Csv);
            }
        }
            /// <summary>
            /// Yields every node depth first, each one before its children, at any depth. Example:
            /// a region with two territories gives the region, then each territory.
            /// </summary>
            private static IEnumerable<DevExpress.XtraTreeList.Nodes.TreeListNode> Nodes(DevExpress.XtraTreeList.Nodes.TreeListNodes nodes)
        {
            foreach (var node in nodes)
                foreach (var inner in new[] { node }.Concat(Nodes(node.Nodes)))
                    yield return inner;
        }

        [Fact]
        public void HierarchyTreeRenamesInPlaceListsTheUnitsAndCopiesThem()
        {
            // Three known units, two of them in North.
            File.WriteAllText(Csv, "code,territory\r\nU01,North\r\nU02,North\r\nU03,South\r\n");
            try
            {
                var log = ProgramRun.Run(form =>
                {
                    if (form is ImportCsvStructureWizard && _stage == 5)
                    {
                        var columns = ProgramRun.AllControls(form).OfType<ImportStructureColumnInfo>().ToList();
                        ((ComboBox)columns[0].Controls.Find("_cbHierarchyLevel", true).First()).SelectedIndex = 1;
                        ((ComboBox)columns[1].Controls.Find("_cbHierarchyLevel", true).First()).SelectedIndex = 2;
                        Click(form, "OK");
                        return null;
                    }
                    return NewProject(form, main =>
                    {
                        var mgr = ((IBoDataSetManagerOwner)main).GetBoDataSetManager();
                        // At stage 4 the import is queued, and the same call then meets the stage
                        // check below with the stage already at 5.
                        if (_stage == 4)
                            Later(main, () =>
                            {
                                using (var wizard = new ImportCsvStructureWizard(mgr, ProgramRun.AllControls(main).OfType<IMapAnalystGuiControl>().First()))
                                using (var reader = new StreamReader(Csv))
                                {
                                    wizard.LoadFile(",", reader);
                                    wizard.ShowDialog(main);
                                }
                            });
                        if (_stage != 6)
                            return null;
                        // Cleared so the value read at the end shows what the steps below changed.
                        mgr.BoData.IsModified = false;
                        var panel = ProgramRun.AllControls(main).OfType<Midavik.Plugins.TreeControl.TreeGuiControl>().First();
                        var tree = ProgramRun.AllControls(panel).OfType<DevExpress.XtraTreeList.TreeList>().First();
                        ((Button)ProgramRun.AllControls(panel).First(c => c.Name == "btnExpandAll")).PerformClick();
                        var north = Nodes(tree.Nodes).First(n => "North".Equals(n.GetValue(0)));
                        // Scans points 4 px apart over the tree, Width/4 points a row and 50 *
                        // Width in all, and keeps the last one on North's first column. Example:
                        // Width 200 gives 50 points a row and 200 rows, y from 0 to 796.
                        var cell = Enumerable.Range(0, 50 * tree.Width).Select(i => new System.Drawing.Point(i % (tree.Width / 4) * 4, i / (tree.Width / 4) * 4))
                            .Last(p => { var hit = tree.CalcHitInfo(p); return hit.Node == north && hit.Column == tree.Columns[0]; });
                        var mouseDown = typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance);
                        // A click selects the territory, a second one opens the name's editor.
                        for (int i = 0; i < 2; i++)
                            mouseDown.Invoke(tree, new object[] { new MouseEventArgs(MouseButtons.Left, 1, cell.X, cell.Y, 0) });
                        // The in-place editor opened by the second click takes the new name.
                        ProgramRun.AllControls(tree).OfType<DevExpress.XtraEditors.TextEdit>().First().Text = "Nord";
                        var grid = (GridView)ProgramRun.AllControls(panel).OfType<GridControl>().First().MainView;
                        // All units in the panel's grid are selected, then the first item of the
                        // non-public cmUnits menu copies them; the clipboard text is checked at
                        // the end.
                        for (int i = 0; i < grid.RowCount; i++)
                            grid.SelectRow(i);
                        ((ContextMenuStrip)panel.GetType().GetField("cmUnits", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel)).Items[0].PerformClick();
                        ((Button)ProgramRun.AllControls(panel).First(c => c.Name == "btnCollapseAll")).PerformClick();
                        // Read between collapse and expand: true only if no node stays expanded.
                        bool collapsed = !Nodes(tree.Nodes).Any(n => n.Expanded);
                        ((Button)ProgramRun.AllControls(panel).First(c => c.Name == "btnExpandAll")).PerformClick();
                        // The territory with two unit groups was North and is expected as Nord;
                        // the clipboard's tabs and line breaks become '|' and ';'.
                        return Close(main, mgr.BoData.NodesForLevel(0).First(n => n.Value.AssignedGeoUnitGroups().Count() == 2).Value.NodeName + " " + mgr.BoData.IsModified + " "
                            + collapsed + " " + Nodes(tree.Nodes).All(n => n.Expanded || !n.HasChildren) + " " + Clipboard.GetText().Replace("\t", "|").Replace(Environment.NewLine, ";"));
                    });
                });
                Assert.Equal("Nord True True True Alder|U01;Birch|U02;", log.Last());
            }
            finally
            {
                File.Delete(Csv);
            }
        }

        /// <summary>
        /// Carries text from one stage to a later one within a run.
        /// </summary>
        private static string _note;

        /// <summary>Runs a mouse handler of the map viewer, as a press, move or release there does.</summary>
        private static void Mouse(Control viewer, string handler, System.Drawing.Point at)
        {
            // The handler is found on TGIS_ViewerWnd by name and gets the left button, one click.
            typeof(TatukGIS.NDK.WinForms.TGIS_ViewerWnd).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(viewer, new object[] { new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0) });
        }

        [Fact]
        public void TerritoryToolsAssignTheUnitsTheyHitAndReassignOnlyWhenTheSelectionPropertiesAllowIt()
        {
            // Stage 4 queues all map work in one action (stage 5); the selection properties form
            // it opens is answered at 5 without reassign and at 6 with it; the action then sets
            // stage 8, and the next call reports _note.
            var log = ProgramRun.Run(form =>
            {
                if (form is Midavik.Plugins.MapAnalystControl.HierarchySelectionProperiesForm && (_stage == 5 || _stage == 6))
                {
                    ((CheckBox)form.Controls.Find("cbReassign", true).First()).Checked = _stage == 6;
                    Click(form, "OK");
                    return null;
                }
                return NewProject(form, main =>
                {
                    if (_stage == 8)
                        return Close(main, _note);
                    if (_stage != 4)
                        return null;
                    var mgr = ((IBoDataSetManagerOwner)main).GetBoDataSetManager();
                    var viewer = ProgramRun.AllControls(main).OfType<TatukGIS.NDK.WinForms.TGIS_ViewerWnd>().First();
                    // The active layer holds the unit shapes, found by each unit's UniqueId.
                    var units = (TatukGIS.NDK.TGIS_LayerVector)viewer.Get(Midavik.Plugins.MapControl.MapCommonControl.ActiveLayerName);
                    var tree = ProgramRun.AllControls(main).OfType<DevExpress.XtraTreeList.TreeList>().First();
                    // Focuses the tree node whose Tag is the i-th top-level territory.
                    Action<int> select = i => tree.SetFocusedNode(Nodes(tree.Nodes).First(n => n.Tag == mgr.BoData.NodesForLevel(0).ElementAt(i)));
                    var codes = new[] { "U01", "U02", "U03", "U04", "U05" };
                    // Unit centroids in map units; at turns them into viewer pixels, so the clicks
                    // land inside the unit.
                    Func<string, TatukGIS.NDK.TGIS_Point> centre = code => units.GetShape(mgr.BoData.GeoUnitByCode(code).UniqueId).Centroid();
                    Func<string, System.Drawing.Point> at = code => viewer.MapToScreen(centre(code));
                    // Each territory with its units, then each territory shape with the units it covers.
                    Func<string> note = () => string.Join(" ", mgr.BoData.NodesForLevel(0).Select(n => n.Value.NodeName.Last() + "=" + string.Join("+", n.Value.AssignedGeoUnitGroups().SelectMany(g => g.Cast<GeoUnit>()).Select(u => u.Code))))
                        + " " + string.Join(" ", ((TatukGIS.NDK.TGIS_LayerVector)viewer.Get("__layer0")).Items.Select(shape => shape.GetField("NAME").ToString().Last() + ":" + string.Join("+", codes.Where(c => shape.Distance(centre(c), 0) == 0))));
                    // Territories and shapes are noted by the last character of their names, and a
                    // shape covers a unit when the unit's centroid is at distance 0 from it.
                    Later(main, () =>
                    {
                        // The tree starts on the Unassigned node, which a click leaves the unit in.
                        new MapActionSetViewerModePointSelection().Execute(main);
                        Mouse(viewer, "OnMouseDown", at("U05"));
                        Mouse(viewer, "OnMouseUp", at("U05"));
                        // The parent of the unit's group names where the first click left U05.
                        string start = ((GeoUnitGroup)mgr.BoData.GeoUnitByCode("U05").Parent).Parent.NodeName;
                        select(0);
                        Mouse(viewer, "OnMouseDown", at("U01"));
                        Mouse(viewer, "OnMouseUp", at("U01"));
                        // A 4 px square around U02's centroid.
                        new MapActionSetViewerModeRectSelectionDefined().Execute(main);
                        var a = at("U02");
                        Mouse(viewer, "OnMouseDown", new System.Drawing.Point(a.X - 2, a.Y - 2));
                        Mouse(viewer, "OnMouseMove", new System.Drawing.Point(a.X + 2, a.Y + 2));
                        Mouse(viewer, "OnMouseUp", new System.Drawing.Point(a.X + 2, a.Y + 2));
                        // A circle from U03's centroid, 2 px across to the right.
                        new MapActionSetViewerModeCircleSelectionDefined().Execute(main);
                        a = at("U03");
                        Mouse(viewer, "OnMouseDown", a);
                        Mouse(viewer, "OnMouseMove", new System.Drawing.Point(a.X + 2, a.Y));
                        Mouse(viewer, "OnMouseUp", new System.Drawing.Point(a.X + 2, a.Y));
                        // A path through three points around U04.
                        new MapActionSetViewerModePathSelectionDefined().Execute(main);
                        a = at("U04");
                        Mouse(viewer, "OnMouseDown", new System.Drawing.Point(a.X - 2, a.Y));
                        Mouse(viewer, "OnMouseMove", new System.Drawing.Point(a.X + 2, a.Y - 2));
                        Mouse(viewer, "OnMouseMove", new System.Drawing.Point(a.X + 2, a.Y + 2));
                        Mouse(viewer, "OnMouseUp", new System.Drawing.Point(a.X + 2, a.Y + 2));
                        _note = start + " | " + note();
                        // Without reassigning, a unit of the first territory stays there; with it,
                        // it goes to the second.
                        select(1);
                        new MapActionSetViewerModePointSelection().Execute(main);
                        for (int i = 0; i < 2; i++)
                        {
                            // Opens the selection properties form, answered at stage 5 and then 6;
                            // the click on U01 that follows uses that answer.
                            new MapActionHierarchySelectionProperies().Execute(main);
                            Mouse(viewer, "OnMouseDown", at("U01"));
                            Mouse(viewer, "OnMouseUp", at("U01"));
                            _note += " | " + note();
                        }
                        // Set directly: NewProject's then runs at the next call with only the main
                        // window open, and reports.
                        _stage = 8;
                    });
                    return null;
                }, 2);
            });
            // First note: U05 stays Unassigned and U01 to U04 go to territory 1; second, without
            // reassign, U01 stays; third, it moves to territory 2, whose shape now covers it.
            Assert.Equal(new[] { "Unassigned | 1=U01+U02+U03+U04 2= 1:U01+U02+U03+U04 | 1=U01+U02+U03+U04 2= 1:U01+U02+U03+U04 | 1=U02+U03+U04 2=U01 1:U02+U03+U04 2:U01" }, log);
        }

        /// <summary>
        /// Project path in its own folder, which is deleted with the folder at the end.
        /// </summary>
        private static readonly string LabelProject = Path.Combine(ProgramRun.Folder, "Labels", "Labels.mprp");

        /// <summary>
        /// The single shape of the territory layer's label layer; Single throws if there is none or
        /// there are several.
        /// </summary>
        private static TatukGIS.NDK.TGIS_Shape Label(Form main)
        {
            return ((TatukGIS.NDK.TGIS_LayerVector)ProgramRun.AllControls(main).OfType<TatukGIS.NDK.WinForms.TGIS_ViewerWnd>().First().Get("__labelLayer__layer0")).Items.Single();
        }

        /// <summary>
        /// Rounded to 6 decimals so that positions compare as text.
        /// </summary>
        private static string Where(TatukGIS.NDK.TGIS_Point point)
        {
            return Math.Round(point.X, 6) + " " + Math.Round(point.Y, 6);
        }

        [Fact]
        public void AMovedTerritoryLabelIsSavedWithTheProjectAndComesBackOnOpen()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(LabelProject));
            try
            {
                // Stage 4 assigns U01 to the territory, records the label position and shows the
                // Layers tab; 5 turns the territory labels on; the next call moves the label,
                // saves and reports.
                var log = ProgramRun.Run(form => NewProject(form, main =>
                {
                    var viewer = ProgramRun.AllControls(main).OfType<TatukGIS.NDK.WinForms.TGIS_ViewerWnd>().First();
                    if (_stage == 4)
                    {
                        var mgr = ((IBoDataSetManagerOwner)main).GetBoDataSetManager();
                        var units = (TatukGIS.NDK.TGIS_LayerVector)viewer.Get(Midavik.Plugins.MapControl.MapCommonControl.ActiveLayerName);
                        var unit = viewer.MapToScreen(units.GetShape(mgr.BoData.GeoUnitByCode("U01").UniqueId).Centroid());
                        var tree = ProgramRun.AllControls(main).OfType<DevExpress.XtraTreeList.TreeList>().First();
                        tree.SetFocusedNode(Nodes(tree.Nodes).First(n => n.Tag == mgr.BoData.NodesForLevel(0).First()));
                        new MapActionSetViewerModePointSelection().Execute(main);
                        Mouse(viewer, "OnMouseDown", unit);
                        Mouse(viewer, "OnMouseUp", unit);
                        _note = Where(Label(main).Centroid());
                        // Labels show on the Layers tab.
                        var layers = ProgramRun.AllControls(main).OfType<Midavik.Plugins.MapAnalystControl.AnalystLayerGuiControl>().First();
                        ((TabControl)layers.Parent.Parent).SelectedTab = (TabPage)layers.Parent;
                        // Raised directly, with nothing queued, so the layers tree is hit-tested
                        // only at a later call, once its tab is selected.
                        _stage++;
                        return null;
                    }
                    if (_stage == 5)
                    {
                        // A click on the territory layer's label box there shows its labels.
                        var layers = ProgramRun.AllControls(main).OfType<DevExpress.XtraTreeList.TreeList>().First(t => t.Parent is Midavik.Plugins.MapAnalystControl.AnalystLayerGuiControl);
                        var territories = Nodes(layers.Nodes).First(n => ((PribeTia.Framework.LayerDataLib.XsdImpl.AnalystLayerBase)layers.GetDataRecordByNode(n)).LayerKey == "__layer0");
                        // The same 4 px scan as in the hierarchy test, keeping the first point on
                        // the territory layer's ShowLabel cell.
                        var box = Enumerable.Range(0, 50 * layers.Width).Select(i => new System.Drawing.Point(i % (layers.Width / 4) * 4, i / (layers.Width / 4) * 4))
                            .First(p => { var hit = layers.CalcHitInfo(p); return hit.Node == territories && hit.Column != null && hit.Column.FieldName == "ShowLabel"; });
                        typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(layers, new object[] { new MouseEventArgs(MouseButtons.Left, 1, box.X, box.Y, 0) });
                        _stage++;
                        return null;
                    }
                    // From stage 6 on, a call that reaches here moves the label; Close then sets
                    // 100 and the run ends.
                    new MapActionSetViewerModeLabelMove().Execute(main);
                    var from = viewer.MapToScreen(Label(main).Centroid());
                    // 30 px right and 20 px up on screen.
                    var to = new System.Drawing.Point(from.X + 30, from.Y - 20);
                    Mouse(viewer, "OnMouseDown", from);
                    Mouse(viewer, "OnMouseMove", to);
                    Mouse(viewer, "OnMouseUp", to);
                    string moved = Where(Label(main).Centroid());
                    // The save uses the path set in the static SelectedFilePath.
                    FileActionSaveAction.SelectedFilePath = LabelProject;
                    new FileActionSaveAction().Execute(main);
                    // Note: first position | moved position | whether the moved label sits at the
                    // drop point turned back into map units.
                    return Close(main, _note + "|" + moved + "|" + (moved == Where(viewer.ScreenToMap(to))));
                }));
                // Reopens the saved project; the main window reports once the map has layers and
                // no other form is open, and _stage < 100 stops a second report.
                var reopened = ProgramRun.Run(form =>
                {
                    if (form.GetType().Name == "LicenceReminderDlg")
                        ((Button)ProgramRun.Find(form, "btnRegisterLater")).PerformClick();
                    else if (form is MainApplicationForm && _stage < 100 && Application.OpenForms.Count == 1 && ProgramRun.AllControls(form).OfType<TatukGIS.NDK.WinForms.TGIS_ViewerWnd>().First().Items.Count > 0)
                        return Close(form, Where(Label(form).Centroid()));
                    return null;
                }, LabelProject);
                string[] saved = log.Single().Split('|');
                // The label moved, landed at the drop point, and was read back there after
                // reopening.
                Assert.NotEqual(saved[0], saved[1]);
                Assert.Equal("True", saved[2]);
                Assert.Equal(new[] { saved[1] }, reopened);
            }
            finally
            {
                Directory.Delete(Path.GetDirectoryName(LabelProject), true);
                // midavik.rpfs in the program folder is removed as well.
                File.Delete(Path.Combine(ProgramRun.Folder, "midavik.rpfs"));
            }
        }

        /// <summary>Drags a node of the hierarchy tree onto another, the cursor there.</summary>
        private static void DragNode(DevExpress.XtraTreeList.TreeList tree, DevExpress.XtraTreeList.Nodes.TreeListNode node, DevExpress.XtraTreeList.Nodes.TreeListNode onto)
        {
            // Scans y from 0 to 50 * Height - 1 at the tree's horizontal middle, keeping points
            // that hit the target; the middle one of them is used, away from the row's edges.
            var row = Enumerable.Range(0, 50 * tree.Height).Select(y => new System.Drawing.Point(tree.Width / 2, y)).Where(p => tree.CalcHitInfo(p).Node == onto).ToList();
            // The real cursor is moved there in screen coordinates, and the drag arguments carry
            // the same point.
            Cursor.Position = tree.PointToScreen(row[row.Count / 2]);
            // The data object holds the node under TreeListNode's full type name; key state 1,
            // with Move as both the allowed effects and the effect.
            var drag = new DragEventArgs(new DataObject(typeof(DevExpress.XtraTreeList.Nodes.TreeListNode).FullName, node), 1, Cursor.Position.X, Cursor.Position.Y, DragDropEffects.Move, DragDropEffects.Move);
            // OnDragOver first, then OnDragDrop, as a drop follows a drag over.
            foreach (string handler in new[] { "OnDragOver", "OnDragDrop" })
                tree.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tree, new object[] { drag });
        }

        [Fact]
        public void ATerritoryDraggedOntoARegionMovesThereWithItsUnitsAndOnlyOneLevelUp()
        {
            // NewProject with three territories under two regions.
            var log = ProgramRun.Run(form => NewProject(form, main =>
            {
                var mgr = ((IBoDataSetManagerOwner)main).GetBoDataSetManager();
                var tree = ProgramRun.AllControls(main).OfType<DevExpress.XtraTreeList.TreeList>().First();
                // Finds a tree node by the end of its name, e.g. 'territory 001'.
                Func<string, DevExpress.XtraTreeList.Nodes.TreeListNode> node = name => Nodes(tree.Nodes).First(n => ((GeoTreeNode)n.Tag).Value.NodeName.EndsWith(name));
                if (_stage == 4)
                {
                    // The first team takes a unit; then is dragged onto the other team (refused)
                    // and onto the second region.
                    var viewer = ProgramRun.AllControls(main).OfType<TatukGIS.NDK.WinForms.TGIS_ViewerWnd>().First();
                    var units = (TatukGIS.NDK.TGIS_LayerVector)viewer.Get(Midavik.Plugins.MapControl.MapCommonControl.ActiveLayerName);
                    var unit = viewer.MapToScreen(units.GetShape(mgr.BoData.GeoUnitByCode("U01").UniqueId).Centroid());
                    tree.SetFocusedNode(node("territory 001"));
                    new MapActionSetViewerModePointSelection().Execute(main);
                    Mouse(viewer, "OnMouseDown", unit);
                    // Cleared so the next note shows whether the drop onto a team changed the
                    // data.
                    mgr.BoData.IsModified = false;
                    DragNode(tree, node("territory 001"), node("territory 003"));
                    _note = mgr.BoData.IsModified + " ";
                    DragNode(tree, node("territory 001"), node("district 002"));
                    // Raised directly; the check below lets one more call pass before the report
                    // at 6.
                    _stage++;
                    return null;
                }
                // Stage 5 becomes 6 on one call, and the report comes on the one after.
                if (_stage != 6)
                {
                    _stage++;
                    return null;
                }
                var regions = (TatukGIS.NDK.TGIS_LayerVector)ProgramRun.AllControls(main).OfType<TatukGIS.NDK.WinForms.TGIS_ViewerWnd>().First().Get("__layer0");
                var centre = ((TatukGIS.NDK.TGIS_LayerVector)ProgramRun.AllControls(main).OfType<TatukGIS.NDK.WinForms.TGIS_ViewerWnd>().First().Get(Midavik.Plugins.MapControl.MapCommonControl.ActiveLayerName)).GetShape(mgr.BoData.GeoUnitByCode("U01").UniqueId).Centroid();
                // Report: whether the data changed, each region with its territories, each tree
                // node under its parent, and for each region shape whether it covers U01's
                // centroid; 'Hierarchy ' is removed from the whole text.
                return Close(main, (_note + mgr.BoData.IsModified + " " + string.Join(",", mgr.BoData.NodesForLevel(0).Select(n => n.Value.NodeName + "=" + string.Join("+", n.ChildNodes.Cast<GeoTreeNode>().Select(c => c.Value.NodeName))))
                    + " " + string.Join(",", Nodes(tree.Nodes).Where(n => n.ParentNode != null).Select(n => n.ParentNode.GetValue(0) + ">" + n.GetValue(0)))
                    + " " + string.Join(",", regions.Items.Select(r => r.GetField("NAME") + ":" + (r.Distance(centre, 0) == 0)))).Replace("Hierarchy ", ""));
            }, 3, 2));
            // Refused onto a team; onto the second region: the team moves there in the data and
            // in the tree, and only that region's shape covers the team's unit.
            Assert.Equal(new[] { "False True district 001=territory 002,district 002=territory 003+territory 001 district 001>territory 002,district 002>territory 003,district 002>territory 001 district 002:True" }, log);
        }

        private static readonly string UnitData = Path.Combine(ProgramRun.Folder, "unitdata.csv");

        [Fact]
        public void UnitDataImportPutsTheChosenColumnsOnTheUnitsByCode()
        {
            // Two rows: a decimal number, a quoted code and a non-numeric area 'x'; U03 has no
            // row.
            File.WriteAllText(UnitData, "pop,code,area\r\n12.5,U01,3\r\n7,\"U02\",x\r\n");
            try
            {
                var log = ProgramRun.Run(form =>
                {
                    // From stage 5, ProgramRun.AnswerFile, handed Later, answers the form with the
                    // CSV path when it returns true, and the stage moves on.
                    if (_stage == 5 && ProgramRun.AnswerFile(form, Later, UnitData))
                        return null;
                    if (form is Midavik.Plugins.UserActionsSet.Wizard.ImportCsvWizard && _stage == 6)
                    {
                        var columns = ProgramRun.AllControls(form).OfType<Midavik.Plugins.UserActionsSet.Wizard.ImportColumnInfo>().ToList();
                        ((RadioButton)columns[1].Controls.Find("_rbCodeColumn", true).First()).PerformClick();
                        foreach (var column in columns)
                            column.Import = column != columns[1];
                        Click(form, "OK");
                        return null;
                    }
                    return NewProject(form, main =>
                    {
                        var data = ((IBoDataSetManagerOwner)main).GetBoDataSetManager().BoData;
                        if (_stage == 4)
                            Later(main, () => new FileActionImportFromCsv().Execute(main));
                        if (_stage != 7)
                            return null;
                        return Close(main, string.Join(",", data.GetDataColumnInfoCollection().Select(c => c.Name)) + " " + data.IsModified + " "
                            + string.Join(" ", new[] { "U01", "U02", "U03" }.Select(code => string.Join("/", data.GeoUnitByCode(code).ImportExportValues))));
                    });
                });
                // 'x' and the missing U03 read as 0, and the code column is not among the data
                // columns.
                Assert.Equal("pop,area True 12.5/3 7/0 0/0", log.Last());
            }
            finally
            {
                File.Delete(UnitData);
            }
        }

        /// <summary>
        /// Stages index this array: 0 the CSV, 1 and 2 the workbooks written by export, 3 the one
        /// NumbersOnly writes.
        /// </summary>
        private static readonly string[] Exports = { "table.csv", "table.xlsx", "table.xls", "numbers.xlsx" };

        /// <summary>
        /// A workbook of two rows of numbers, which has no shared strings part, as a spreadsheet
        /// program saves one without text.
        /// </summary>
        private static void NumbersOnly(string workbook)
        {
            // Cells hold r * 100 + c + 1: 1 and 2, then 101 and 102.
            var book = new NPOI.XSSF.UserModel.XSSFWorkbook();
            var sheet = book.CreateSheet("Numbers");
            for (int r = 0; r < 2; r++)
            {
                var row = sheet.CreateRow(r);
                for (int c = 0; c < 2; c++)
                    row.CreateCell(c).SetCellValue(r * 100 + c + 1);
            }
            using (var stream = File.Create(workbook))
                book.Write(stream);
            // The part is deleted through System.IO.Packaging after NPOI has written the file.
            using (var package = System.IO.Packaging.Package.Open(workbook, FileMode.Open, FileAccess.ReadWrite))
                package.DeletePart(new Uri("/xl/sharedStrings.xml", UriKind.Relative));
        }

        /// <summary>
        /// Makes the workbook's shared string text a rich text of two runs, the second bold, as a
        /// spreadsheet program saves a partly formatted cell.
        /// </summary>
        private static void BoldEnding(string workbook, string text)
        {
            using (var package = System.IO.Packaging.Package.Open(workbook, FileMode.Open, FileAccess.ReadWrite))
            {
                var part = package.GetPart(new Uri("/xl/sharedStrings.xml", UriKind.Relative));
                string xml;
                using (var reader = new StreamReader(part.GetStream(FileMode.Open, FileAccess.Read)))
                    xml = reader.ReadToEnd();
                // Only an exact plain '<t>text</t>' is replaced, and text needs at least two
                // characters. Example: 'Code' becomes a run 'Co' and a bold run 'de'.
                xml = xml.Replace("<t>" + text + "</t>", "<r><t>" + text.Substring(0, 2) + "</t></r><r><rPr><b /></rPr><t>" + text.Substring(2) + "</t></r>");
                // FileMode.Create replaces the part's content with the edited XML.
                using (var writer = new StreamWriter(part.GetStream(FileMode.Create, FileAccess.Write)))
                    writer.Write(xml);
            }
        }

        [Fact]
        public void TableExportsToCsvXlsxAndXlsWhichImportBackAsStructure()
        {
            try
            {
                var log = ProgramRun.Run(form =>
                {
                    // Stages 4-9: export to each file; 10-17: import the .xlsx then the .xls as a
                    // structure, the unit names as the territories; 18-20: a workbook of numbers
                    // only (no shared strings) opens in the structure wizard.
                    if (_stage >= 4 && _stage < 10 && ProgramRun.AnswerFile(form, Later, Path.Combine(ProgramRun.Folder, Exports[(_stage - 4) / 2])))
                        return null;
                    // Export prompts at 5, 7 and 9 get (stage - 4) / 2, so 0, 1, 2. From 10 on,
                    // stages 10-13 answer with table.xlsx, 14-17 with table.xls and 18 on with
                    // numbers.xlsx; e.g. stage 15 gives Exports[2].
                    if (_stage >= 10 && ProgramRun.AnswerFile(form, Later, Path.Combine(ProgramRun.Folder, Exports[_stage < 14 ? 1 : _stage < 18 ? 2 : 3])))
                        return null;
                    if (form is ImportCsvStructureWizard && (_stage == 12 || _stage == 16))
                    {
                        // Column boxes keyed by their shown name, read from the control spelled
                        // _txtCoumnName; ToDictionary throws on a repeated name.
                        var columns = ProgramRun.AllControls(form).OfType<ImportStructureColumnInfo>().ToDictionary(c => c.Controls.Find("_txtCoumnName", true).First().Text);
                        ((ComboBox)columns["Code"].Controls.Find("_cbHierarchyLevel", true).First()).SelectedIndex = 1;
                        ((ComboBox)columns["Name"].Controls.Find("_cbHierarchyLevel", true).First()).SelectedIndex = 2;
                        Click(form, "OK");
                        // The names show 'Code' whole, though its text was split into two runs.
                        return string.Join(",", columns.Keys);
                    }
                    if (form is ImportCsvStructureWizard && _stage == 20)
                    {
                        Click(form, "Cancel");
                        // Here the column names come from the first row of numbers.
                        return string.Join(",", ProgramRun.AllControls(form).OfType<ImportStructureColumnInfo>().Select(c => c.Controls.Find("_txtCoumnName", true).First().Text));
                    }
                    return NewProject(form, main =>
                    {
                        var mgr = ((IBoDataSetManagerOwner)main).GetBoDataSetManager();
                        // A quote in a unit name is doubled in the CSV.
                        if (_stage == 4)
                            mgr.BoData.AllGeoUnitGroups.First()[0].Name = "Al\"der";
                        if (_stage == 10)
                            BoldEnding(Path.Combine(ProgramRun.Folder, Exports[1]), "Code");
                        if (_stage == 18)
                            NumbersOnly(Path.Combine(ProgramRun.Folder, Exports[3]));
                        if (_stage == 4 || _stage == 6 || _stage == 8)
                            Later(main, () => new FileActionExportToCsv().Execute(main));
                        else if (_stage == 10 || _stage == 14 || _stage == 18)
                            Later(main, () => new FileActionImportStructureFromCsv().Execute(main));
                        else if (_stage == 13 || _stage == 17)
                        {
                            // Raised directly so the report at 13 or 17 is made once; the next
                            // call queues the following import.
                            _stage++;
                            return mgr.BoData.NodesForLevel(0).Count() + " " + mgr.BoData.IsModified;
                        }
                        else if (_stage == 21)
                            return Close(main, File.ReadAllLines(Path.Combine(ProgramRun.Folder, Exports[0]))[1]);
                        return null;
                    });
                });
                // Both workbooks import as twelve territories and mark the data modified; the
                // numbers-only book shows columns 1 and 2; the CSV row quotes each field and
                // doubles the inner quote.
                Assert.Equal(new[] { "Code,Name,Hierarchy territory", "12 True", "Code,Name,Hierarchy territory", "12 True", "1,2", "\"U01\",\"Al\"\"der\",\"Unassigned\"," }, log);
            }
            finally
            {
                foreach (var file in Exports)
                    File.Delete(Path.Combine(ProgramRun.Folder, file));
            }
        }
    }
}
