/*
 * Runs the program and drives it through its own forms to check located points on the "Shops"
 * series. Each test hands ProgramRun.WithStartupWizard a callback that receives forms as they
 * appear, and the strings it returns are the log the assertion compares. Ready takes every run
 * through the licence reminder, the startup wizard and writing the series, moving the shared
 * static _stage from 0 to 4. After that each callback branches on _stage and on the form it got.
 * Every action that leads to a next step increments _stage and is queued with BeginInvoke, so the
 * callback returns before the click or mouse event runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using Midavik.Apps.MidavikMain;
using Midavik.Framework.Common.Enums;
using Midavik.Plugins.DesignerStartup;
using Midavik.Plugins.DML.Common;
using Midavik.Plugins.DML.DataMediatorLib;
using Midavik.Plugins.MapAnalystControl;
using Midavik.Framework.BusinessObjects.Helpers;
using PribeTia.Framework.LayerDataLib;
using PribeTia.Framework.LayerDataLib.XsdImpl;
using Midavik.Plugins.MapAnalystControl.GeoSeriesGui;
using TatukGIS.NDK;
using TatukGIS.NDK.WinForms;
using Xunit;

namespace Tm.Tests
{
    /// <summary>
    /// Located points: a project made from the sample template gets a geocoded series of three
    /// points (the table an import writes), then each job runs on the series panel and the map.
    /// </summary>
    public class LocatedPointTests
    {
        /// <summary>
        /// The step a run has reached. Ready's wizard handling, Click, Press, Later and Close move
        /// it, and every callback branch tests it. It is static, so all methods here share it.
        /// </summary>
        private static int _stage;
        /// <summary>
        /// Until this moment, steps on the main form wait. It is set one second ahead each time any
        /// other form is seen.
        /// </summary>
        private static DateTime _quiet;

        /// <summary>
        /// Answers the reminder, makes a new project through the startup wizard, writes the series
        /// and shows the series tab; then gives the main form, which the job goes on with.
        /// </summary>
        private static MainApplicationForm Ready(Form form)
        {
            // Answers the reminder and returns null, so no step runs on that form.
            if (form.GetType().Name == "LicenceReminderDlg")
            {
                ((Button)ProgramRun.Find(form, "btnRegisterLater")).PerformClick();
                return null;
            }
            // On the wizard, stage 0 picks a new document and turns off the wizard at startup, and
            // stage 1 picks the first territory unit. Stages 0, 1 and 2 click Next, Next and
            // Finish, and each Click moves the stage on, so three wizard calls leave it at 3.
            if (form is StartupWizardForm)
            {
                if (_stage == 0)
                {
                    ((RadioButton)ProgramRun.Find(form, "_rbCreateNewDocument")).Checked = true;
                    ((CheckBox)ProgramRun.Find(form, "_showDialogAtStartup")).Checked = false;
                }
                if (_stage == 1)
                    ((ComboBox)ProgramRun.Find(form, "_comboTeritoryUnits")).SelectedIndex = 0;
                if (_stage <= 2)
                    Click(form, _stage == 2 ? "Finish" : "Next");
                return null;
            }
            // Looked up for every form that reaches here, dialogs included, because the checks
            // below compare the form with it.
            var main = Application.OpenForms.OfType<MainApplicationForm>().First();
            // Once no wizard is open, the first call with the main form moves the stage to 4,
            // writes the series and shows its tab. The stage check makes this happen only once.
            if (_stage == 3 && form == main && !Application.OpenForms.OfType<StartupWizardForm>().Any())
            {
                _stage++;
                WriteSeries();
                // The series panel sits on a tab page inside a TabControl, so selecting that page
                // shows the panel.
                TabPage page = (TabPage)Panel(main).Parent;
                ((TabControl)page.Parent).SelectedTab = page;
                return null;
            }
            // A step on the main form waits a second after a dialog was seen, so that the dialog's
            // modal loop has ended before the next step (Mono's modal loop would take the quit).
            if (form != main)
                _quiet = DateTime.Now.AddSeconds(1);
            else if (DateTime.Now < _quiet)
                return null;
            // The main form comes back only from stage 4 on, and also for dialogs. A null result
            // means the caller has nothing to do.
            return _stage < 4 ? null : main;
        }

        /// <summary>
        /// Increments _stage before queueing the click, so the next wizard page the callback sees
        /// is handled as the next stage. It takes the first visible button with exactly that text
        /// and throws if there is none.
        /// </summary>
        private static void Click(Form form, string text)
        {
            _stage++;
            form.BeginInvoke(new Action(ProgramRun.AllControls(form).OfType<Button>().First(b => b.Text == text && b.Visible).PerformClick));
        }

        /// <summary>
        /// A geocoded series "Shops" as the import writes it: ID, the MAP_ and GEO_ columns, a name
        /// and a value; three points inside the sample map (longitude 14-16, latitude 50-51.5).
        /// </summary>
        private static void WriteSeries()
        {
            // This dictionary gives each DML type id its .NET type name and precision, and every
            // column below uses it.
            var types = DataMediator.Instance.GetColumnTypesDictionary();
            var series = new DMLDataTable(new DataTable("Shops"));
            series.SetTableDmlType(DataTableTypes.GEOCODING);
            var columns = new List<KeyValuePair<string, DML_DATA_TYPES>> { new KeyValuePair<string, DML_DATA_TYPES>("ID", DML_DATA_TYPES.VALUE_12) };
            // Adds one hidden string column for each member of each coordinate enum, named MAP_ or
            // GEO_ followed by the member name.
            foreach (MapCoordinatesFields field in Enum.GetValues(typeof(MapCoordinatesFields)))
                columns.Add(new KeyValuePair<string, DML_DATA_TYPES>("MAP_" + field, DML_DATA_TYPES.HIDDEN_STRING));
            foreach (GEOCODE_FIELDS field in Enum.GetValues(typeof(GEOCODE_FIELDS)))
                columns.Add(new KeyValuePair<string, DML_DATA_TYPES>("GEO_" + field, DML_DATA_TYPES.HIDDEN_STRING));
            columns.Add(new KeyValuePair<string, DML_DATA_TYPES>("Shop", DML_DATA_TYPES.TEXT));
            columns.Add(new KeyValuePair<string, DML_DATA_TYPES>("Sales", DML_DATA_TYPES.VALUE_12));
            foreach (var column in columns)
            {
                // The returned column's ordinal ties the DML type and precision to that same
                // column.
                DataColumn added = series.DataTable.Columns.Add(column.Key, Type.GetType(types.GetTypeSystemById((int)column.Value)));
                series.SetColumnDmlType(added.Ordinal, (int)column.Value);
                series.SetColumnDmlPrecision(added.Ordinal, types.GetPrecisionById((int)column.Value));
            }
            // Each pair is latitude, then longitude. The first goes to MAP_MapCoordinatesW and the
            // second to MAP_MapCoordinatesH, so row 1 lies at longitude 14.25, latitude 50.25.
            double[,] points = { { 50.25, 14.25 }, { 50.75, 15.25 }, { 51.25, 15.75 } };
            for (int i = 0; i < 3; i++)
            {
                DataRow row = series.DataTable.NewRow();
                row["ID"] = i + 1;
                // The invariant culture keeps a decimal point in the stored text whatever the
                // locale, and Point parses it back the same way.
                row["MAP_MapCoordinatesW"] = points[i, 0].ToString(System.Globalization.CultureInfo.InvariantCulture);
                row["MAP_MapCoordinatesH"] = points[i, 1].ToString(System.Globalization.CultureInfo.InvariantCulture);
                row["Shop"] = "Shop " + (i + 1);
                // Gives IDs 1 to 3 and Sales 10, 20 and 30. The point definition sizes the markers
                // by Sales.
                row["Sales"] = 10 * (i + 1);
                series.DataTable.Rows.Add(row);
            }
            // Replaces the project's "Shops" table with this one, then raises the imported event.
            DataMediator.Instance.ReplaceTable("Shops", series.DataTable);
            DataMediator.Instance.FireDataImportedEvent();
        }

        /// <summary>
        /// Returns the first series panel found anywhere in the main form's control tree.
        /// </summary>
        private static GeoSeriesGuiControl Panel(Form main)
        {
            return ProgramRun.AllControls(main).OfType<GeoSeriesGuiControl>().First();
        }

        /// <summary>
        /// A private field of the series panel: its binding sources, grids and views.
        /// </summary>
        private static T Field<T>(Form main, string name)
        {
            // The panel is looked up again on each call. A misspelt field name makes GetField
            // return null, and the call then throws.
            return (T)typeof(GeoSeriesGuiControl).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Panel(main));
        }

        /// <summary>
        /// Callers read this at each check instead of keeping it, so the result reflects the adds,
        /// moves and removals made before the check.
        /// </summary>
        private static DataTable Table()
        {
            return DataMediator.Instance.GetProjDataSeries("Shops");
        }

        private static TGIS_ViewerWnd Viewer(Form main)
        {
            return ProgramRun.AllControls(main).OfType<TGIS_ViewerWnd>().First();
        }

        /// <summary>
        /// Presses or releases the left button on the map at the given longitude and latitude.
        /// </summary>
        private static void Mouse(Form main, string what, double x, double y)
        {
            TGIS_ViewerWnd viewer = Viewer(main);
            // MapToScreen turns the map point into client pixels. The protected handler is then
            // invoked through reflection as for a left click, with one click and no wheel delta.
            System.Drawing.Point at = viewer.MapToScreen(new TGIS_Point(x, y));
            typeof(Control).GetMethod("On" + what, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(viewer, new object[] { new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0) });
        }

        /// <summary>
        /// The layout string from the previous Settled call. It is null before the first call.
        /// </summary>
        private static string _layout;
        /// <summary>
        /// The marker file that the point definition test writes and then picks through the file
        /// dialog.
        /// </summary>
        private static readonly string Svg = Path.Combine(ProgramRun.Folder, "marker.svg");

        /// <summary>
        /// The map has its final layout when the series' markers are drawn, no redraw of the map or
        /// of the details grid is pending and the map's size and extent are the same as at the
        /// previous step: only then are the screen points of MapToScreen those the map keeps, and
        /// a selection in the grid stays.
        /// </summary>
        private static bool Settled(Form main)
        {
            TGIS_ViewerWnd viewer = Viewer(main);
            var markers = viewer.Get("Shops") as TGIS_LayerVector;
            // Joins the size, the top-left corner of the extent and the zoom into one string, so a
            // single comparison catches a change in any of them.
            string layout = viewer.ClientSize + " " + viewer.VisibleExtent.XMin + " " + viewer.VisibleExtent.YMax + " " + viewer.Zoom;
            // Settled is true only when nothing changed since the previous call, so the first call
            // after a change gives false and only a later call can give true. It also needs the
            // markers layer to have at least one item, a finished redraw and a stopped
            // redrawTimer.
            bool settled = layout == _layout && markers != null && markers.Items.Count > 0 && ProgramRun.Redrawn(main) && !Field<Timer>(main, "redrawTimer").Enabled;
            // Stored even when the result is false, so the next call compares against this one.
            _layout = layout;
            return settled;
        }

        /// <summary>
        /// Picks the item of a column list of the point definition by its name.
        /// </summary>
        private static void Choose(object columns, string name)
        {
            var list = ProgramRun.AllControls((Control)columns).OfType<ComboBox>().First();
            // FindIndex gives -1 when no item has that name. A SelectedIndex of -1 leaves the list
            // with nothing selected.
            list.SelectedIndex = list.Items.Cast<object>().ToList().FindIndex(c => c.ToString() == name);
        }

        /// <summary>
        /// The colour the map draws at the given pixels below the given longitude and latitude.
        /// </summary>
        private static System.Drawing.Color Drawn(Form main, double x, double y, int down)
        {
            TGIS_ViewerWnd viewer = Viewer(main);
            string file = Path.Combine(ProgramRun.Folder, "map.png");
            // The image has the client area's size and the visible extent, so its pixels line up
            // with the points MapToScreen returns.
            viewer.ExportToImage(file, viewer.VisibleExtent, viewer.ClientSize.Width, viewer.ClientSize.Height, 100, 0, 0);
            System.Drawing.Point at = viewer.MapToScreen(new TGIS_Point(x, y));
            // The down argument shifts the pixel vertically. Negative values read above the point,
            // as Markers does with -10.
            using (var image = new System.Drawing.Bitmap(file))
                return image.GetPixel(at.X, at.Y + down);
        }

        /// <summary>
        /// The series layer's marker style, colour, sizes and labels, the sizes of its markers on the
        /// map, the colour drawn inside the third one (10 pixels above its centre, off its label)
        /// and whether its marker file is in the project's symbols.
        /// </summary>
        private static string Markers(Form main)
        {
            // Finds the layer by its caption. The cast throws if "Shops" is not a series layer.
            var layer = (GeoSerieLayerType)AllLayersManager.Instance.Layers.First(l => l.Caption == "Shops");
            var markers = ((TGIS_LayerVector)Viewer(main).Get("Shops")).Items.Select(s => s.Params.Marker.Size);
            // After the definition step this reads "Circle ff0000ff 8-24 Code -8,-16,-24
            // ff0000ff". The file check is appended only when the layer uses a marker file.
            return (TGIS_MarkerStyle)layer.MarkerStyle + " " + layer.MarkerColor.GetColor().Name + " " + layer.MarkerSizeMin + "-" + layer.MarkerSizeMax + " " + layer.LabelDefinition.ShownLabel
                + " " + string.Join(",", markers) + " " + Drawn(main, 15.75, 51.25, -10).Name
                + (layer.UseMarkerFile ? " " + File.Exists(Path.Combine(ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpSymbolsFolder, layer.MarkerFileName)) : "");
        }

        private static string Close(Form form, string note)
        {
            // 100 is past every stage any branch looks for, so later calls do nothing while the
            // close is pending.
            _stage = 100;
            form.BeginInvoke(new Action(form.Close));
            return note;
        }

        private static string Press(Form form, string text)
        {
            _stage++;
            // Ampersands are removed so that a button shown as "&OK" matches "OK". The form's type
            // name is returned and goes into the log.
            Button button = ProgramRun.AllControls(form).OfType<Button>().First(b => b.Text.Replace("&", "") == text);
            form.BeginInvoke(new Action(button.PerformClick));
            return form.GetType().Name;
        }

        private static void Later(Form main, Action action)
        {
            // The stage moves first. The action then runs later from the form's message loop,
            // after the callback has returned.
            _stage++;
            main.BeginInvoke(action);
        }

        private static string Point(int id)
        {
            // An ID with no row gives "none", as after a removal. The output puts longitude (H)
            // before latitude (W). For example, point 2 dragged to 14.75, 51.25 reads back as
            // "14.8;51.2".
            DataRow row = Table().Select("ID = " + id).FirstOrDefault();
            // A click lands on a whole pixel, so the place is compared to one decimal.
            return row == null ? "none" : string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:F1};{1:F1}",
                Convert.ToDouble(row["MAP_MapCoordinatesH"], System.Globalization.CultureInfo.InvariantCulture), Convert.ToDouble(row["MAP_MapCoordinatesW"], System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Expects "1|3|LayerPropertiesForm|closed": one series and three detail rows, then the
        /// properties form opened by a double-click on the series grid and cancelled there.
        /// </summary>
        [Fact]
        public void TheSeriesPanelListsTheSeriesAndItsPointsAndOpensTheLayerProperties()
        {
            var log = ProgramRun.WithStartupWizard(form =>
            {
                var main = Ready(form);
                if (main == null)
                    return null;
                if (_stage == 4 && form == main)
                {
                    // The double-click is only queued here, so both counts are read before it
                    // runs.
                    Later(main, () => typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(ProgramRun.Find(Panel(main), "_seriesGrid"), new object[] { EventArgs.Empty }));
                    return Field<BindingSource>(main, "_bsSeries").Count + "|" + Field<BindingSource>(main, "_bsSeriesDetail").Count;
                }
                if (_stage == 5 && form.GetType().Name == "LayerPropertiesForm")
                    return Press(form, "Cancel");
                return _stage == 6 && form == main ? Close(main, "closed") : null;
            });
            Assert.True(string.Join("|", log) == "1|3|LayerPropertiesForm|closed", string.Join("\n", log));
        }

        /// <summary>
        /// In add mode, a mouse-up at 14.75, 50.75 opens the item edit form. After OK the table
        /// holds four rows, ID 4 lies near the click, and the detail binding shows four rows.
        /// </summary>
        [Fact]
        public void AClickInTheAddModeAddsAPointToTheDatabase()
        {
            var log = ProgramRun.WithStartupWizard(form =>
            {
                var main = Ready(form);
                if (main == null)
                    return null;
                // Waiting for Settled makes the screen point Mouse computes match the map's final
                // layout.
                if (_stage == 4 && form == main && Settled(main))
                {
                    new Midavik.Plugins.MapAnalystControl.MapActions.MapActionSetViewerModeAddGeopoint().Execute(main);
                    Later(main, () => Mouse(main, "MouseUp", 14.75, 50.75));
                    return null;
                }
                if (_stage == 5 && form is GeoSerieItemEditForm)
                    return Press(form, "OK");
                return _stage == 6 && form == main ? Close(main, Table().Rows.Count + "|" + Point(4) + "|" + Field<BindingSource>(main, "_bsSeriesDetail").Count) : null;
            });
            Assert.True(string.Join("|", log) == "GeoSerieItemEditForm|4|14.8;50.8|4", string.Join("\n", log));
        }

        [Fact]
        public void ThePointDefinitionSetsTheMarkersTheMapDraws()
        {
            // A green square as the marker file.
            File.WriteAllText(Svg, "<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"10\" height=\"10\"><rect width=\"10\" height=\"10\" fill=\"#00ff00\"/></svg>");
            // Creates the desktop folder if it is missing, before the program starts.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
            var log = ProgramRun.WithStartupWizard(form =>
            {
                // This runs before Ready. At stage 8 the file dialog opened by the import button
                // is answered with Svg. AnswerFile is given Later, so answering moves the stage to
                // 9.
                if (_stage == 8 && ProgramRun.AnswerFile(form, Later, Svg))
                    return null;
                var main = Ready(form);
                // The definition control is searched for in every form, so definition is null on
                // forms that do not hold one.
                var definition = ProgramRun.AllControls(form).OfType<GeoSerieDefinitionCtrl>().FirstOrDefault();
                Func<string, object> field = name => typeof(GeoSerieDefinitionCtrl).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(definition);
                // At stage 4 this only opens the layer properties. At stage 6 it logs the markers
                // set at stage 5, then opens the properties again to load the marker file.
                if ((_stage == 4 || _stage == 6) && form == main && Settled(main))
                {
                    string note = _stage == 4 ? null : Markers(main);
                    Later(main, () => typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(ProgramRun.Find(Panel(main), "_seriesGrid"), new object[] { EventArgs.Empty }));
                    return note;
                }
                if (_stage == 5 && definition != null)
                {
                    // Circles in blue, sized by the sales between 8 and 24 pixels, labelled with the shop.
                    ((Midavik.Plugins.SeriesDefinitionControls.MarkerStyleControl)field("_markerStyleCtrl")).MarkerStyle = (int)TGIS_MarkerStyle.Circle;
                    ((Midavik.Plugins.SeriesDefinitionControls.MarkerColorControl)field("_markerColorCtrl")).MarkerColor = System.Drawing.Color.Blue;
                    // Sizing by Sales at 8 to 24 pixels gives the three shops 8, 16 and 24, which
                    // the log shows as -8,-16,-24.
                    Choose(field("_ddSerieColumnForGrouping"), "Sales");
                    ((DevExpress.XtraEditors.RadioGroup)field("_rgGroupingMethod")).SelectedIndex = 0;
                    ((DevExpress.XtraEditors.SpinEdit)field("_spMarkerMinSize")).Value = 8;
                    ((DevExpress.XtraEditors.SpinEdit)field("_spMarkerMaxSize")).Value = 24;
                    ((DevExpress.XtraEditors.CheckEdit)field("_cbShowlabels")).Checked = true;
                    Choose(field("_ddSerieColumnForLabeling"), "Shop");
                    return Press(form, "OK");
                }
                // Ticks the file option and queues the import button's click. Nothing is returned
                // here, so nothing is logged.
                if (_stage == 7 && definition != null)
                {
                    ((DevExpress.XtraEditors.CheckEdit)field("cbLoadMarkerFromFile")).Checked = true;
                    Later(form, ProgramRun.AllControls((Control)field("edImportFile")).OfType<Button>().First().PerformClick);
                }
                // Waits until the chosen file is stored in _markerFileName before reading the
                // preview.
                if (_stage == 9 && definition != null && field("_markerFileName") != null)
                {
                    // The preview of the file in the definition tab.
                    var preview = ((Control)field("ehSVG")).Controls[0];
                    // The ElementHost's first child is the preview. Its centre pixel is expected
                    // to be the square's green, ff00ff00.
                    var drawn = new System.Drawing.Bitmap(preview.Width, preview.Height);
                    preview.DrawToBitmap(drawn, new System.Drawing.Rectangle(0, 0, drawn.Width, drawn.Height));
                    Press(form, "OK");
                    return preview.Visible + " " + drawn.GetPixel(drawn.Width / 2, drawn.Height / 2).Name;
                }
                // The final entry keeps the same style, colour and sizes, but reads green inside
                // the third marker and finds the file in the project's symbols folder.
                return _stage == 10 && form == main && Settled(main) ? Close(main, Markers(main)) : null;
            });
            Assert.True(string.Join("|", log) == "LayerPropertiesForm|Circle ff0000ff 8-24 Code -8,-16,-24 ff0000ff|True ff00ff00|Circle ff0000ff 8-24 Code -8,-16,-24 ff00ff00 True", string.Join("\n", log));
        }

        /// <summary>
        /// The ids of the rows selected in the details grid.
        /// </summary>
        private static string Selected(Form main)
        {
            // GetSelectedRows gives row handles, and GetDataRow turns each handle into its DataRow
            // to read the ID.
            var view = Field<DevExpress.XtraGrid.Views.Grid.GridView>(main, "_gvSeriesDatail");
            return string.Join(",", view.GetSelectedRows().Select(r => view.GetDataRow(r)["ID"]));
        }

        /// <summary>
        /// The map's selection: the layer and the point of the marker it shows, and whether the
        /// map shows it at the given longitude and latitude.
        /// </summary>
        private static string MapSelection(Form main, double x, double y)
        {
            // The selection layer records its source layer by key and the selected unit. The
            // source layer's AssignedCache turns that unit back into the row's ID.
            var selection = (SelectionLayerType)AllLayersManager.Instance.Layers.First(l => l is SelectionLayerType);
            var layer = AllLayersManager.Instance.Layers.First(l => l.LayerKey == selection.SourceLayerKey);
            // Locate at the given point with a tolerance of 1 / Zoom tells whether the selection's
            // shape is drawn there.
            var shown = ((TGIS_LayerVector)Viewer(main).Get("__selectionLayer")).Locate(new TGIS_Point(x, y), 1 / Viewer(main).Zoom);
            return layer.Caption + " " + layer.AssignedCache.GetAssignedA(selection.UnitId) + " " + (shown != null);
        }

        [Fact]
        public void DraggingAPointSelectsItAndWritesItsNewPlaceToTheDatabase()
        {
            var log = ProgramRun.WithStartupWizard(form =>
            {
                var main = Ready(form);
                if (main == null)
                    return null;
                if (_stage == 4 && Settled(main))
                {
                    new Midavik.Plugins.MapAnalystControl.MapActions.MapActionSetViewerModeMoveGeopoint().Execute(main);
                    // Presses on point 2 at 15.25, 50.75, moves to 14.75, 51.25 and releases
                    // there, all in one queued action.
                    Later(main, () => { Mouse(main, "MouseDown", 15.25, 50.75); Mouse(main, "MouseMove", 14.75, 51.25); Mouse(main, "MouseUp", 14.75, 51.25); });
                    return null;
                }
                // At stage 5, Settled waits for the map to finish redrawing after the drag before
                // anything is read.
                if (_stage != 5 || !Settled(main))
                    return null;
                // The marker is drawn at its new place.
                var marker = ((TGIS_LayerVector)Viewer(main).Get("Shops")).Locate(new TGIS_Point(14.75, 51.25), 1 / Viewer(main).Zoom);
                var layer = AllLayersManager.Instance.Layers.First(l => l.Caption == "Shops");
                // Expects "14.8;51.2|2|Shops 2 True": ID 2 stored at its new place, the marker
                // found there is ID 2, and the map selection shows it there.
                return Close(main, Point(2) + "|" + (marker == null ? "none" : layer.AssignedCache.GetAssignedA(marker.Uid).ToString()) + "|" + MapSelection(main, 14.75, 51.25));
            });
            Assert.True(string.Join("|", log) == "14.8;51.2|2|Shops 2 True", string.Join("\n", log));
        }

        [Fact]
        public void AClickInTheSelectModeSelectsThePointOnTheMapAndInTheDetailsGrid()
        {
            var log = ProgramRun.WithStartupWizard(form =>
            {
                var main = Ready(form);
                if (main == null)
                    return null;
                if (_stage == 4 && Settled(main))
                {
                    // In select mode, a press and release on point 3 at 15.75, 51.25 should select
                    // ID 3 in the details grid and on the map.
                    new Midavik.Plugins.MapAnalystControl.MapActions.MapActionSetViewerModeSelectGeopoint().Execute(main);
                    Later(main, () => { Mouse(main, "MouseDown", 15.75, 51.25); Mouse(main, "MouseUp", 15.75, 51.25); });
                    return null;
                }
                return _stage == 5 && Settled(main) ? Close(main, Selected(main) + "|" + MapSelection(main, 15.75, 51.25)) : null;
            });
            Assert.True(string.Join("|", log) == "3|Shops 3 True", string.Join("\n", log));
        }

        [Fact]
        public void RemovingAPointAsksAndDeletesItFromTheDatabase()
        {
            var log = ProgramRun.WithStartupWizard(form =>
            {
                var main = Ready(form);
                if (main == null)
                    return null;
                if (_stage == 4 && form == main && Settled(main))
                {
                    var view = Field<DevExpress.XtraGrid.Views.Grid.GridView>(main, "_gvSeriesDatail");
                    view.ClearSelection();
                    // Selects row handle 1, the second row, which holds ID 2 in the order
                    // WriteSeries added the rows.
                    view.SelectRow(1);
                    Later(main, () => new MapActionSetViewerRemoveGeopoint().Execute(main));
                    return null;
                }
                // At stage 5, any form other than the main one is taken as the confirmation and
                // answered Yes. Its type name becomes the first log entry, which the assertion
                // does not compare.
                if (_stage == 5 && form != main)
                    return Press(form, "Yes");
                return _stage == 6 && form == main ? Close(main, Table().Rows.Count + "|" + Point(2) + "|" + Field<BindingSource>(main, "_bsSeriesDetail").Count) : null;
            });
            // Expects two rows left in the table, no row with ID 2, and two rows in the detail
            // binding.
            Assert.True(log.Count == 2 && log[1] == "2|none|2", string.Join("\n", log));
        }
    }
}
