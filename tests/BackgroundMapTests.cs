/*
 * Drives the whole application through its forms to check the background raster map: OpenStreetMap
 * and Google layers, a failed download, saving and reopening a project, and the tile and zoom
 * math. Run writes the map settings files and starts MapServices.exe, which the http_proxy
 * variable then names, and removes both afterwards. The callback given to ProgramRun.Run gets a
 * form each time and acts on it according to the shared _stage counter. Click and Later raise the
 * counter and queue their action with BeginInvoke, so a stage's branch does not fire twice.
 * NewProject takes stages 0 to 2 through the startup wizard, and each test goes on from stage 3.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using Midavik.Apps.MidavikMain;
using Midavik.Plugins.MapAnalystControl.BatchMapDownloader;
using Midavik.Plugins.MapAnalystControl.BatchMapDownloader.OSM;
using PribeTia.Framework.LayerDataLib.XsdImpl;
using Midavik.Framework.BusinessObjects.Helpers;
using Midavik.Plugins.DesignerStartup;
using Midavik.Plugins.MapAnalystControl.MapActions;
using Midavik.Plugins.UserActionsSet;
using PribeTia.Framework.LayerDataLib;
using TatukGIS.NDK.WinForms;
using Xunit;

namespace Tm.Tests
{
    public class BackgroundMapTests
    {
        /// <summary>
        /// Step counter shared by every callback and reset to 0 by Run. Being static, it is shared
        /// by all the tests, which must therefore not run side by side.
        /// </summary>
        private static int _stage;

        /// <summary>
        /// The button is looked up now, when the delegate is made, and clicked only later through
        /// BeginInvoke, after the callback returns. A missing button throws here, after _stage has
        /// already moved.
        /// </summary>
        private static void Click(Form form, string text)
        {
            _stage++;
            form.BeginInvoke(new Action(ProgramRun.AllControls(form).OfType<Button>().First(b => b.Text == text && b.Visible).PerformClick));
        }

        /// <summary>
        /// Raises the stage before queueing, so a callback that comes before the action runs
        /// already sees the next stage and does not queue the action again.
        /// </summary>
        private static void Later(Form form, Action action)
        {
            _stage++;
            form.BeginInvoke(action);
        }

        /// <summary>Answers the reminder and the startup wizard (a new project of the sample template); true once the map is there.</summary>
        private static bool NewProject(Form form)
        {
            // The reminder is dismissed at any stage and leaves _stage as it is.
            if (form.GetType().Name == "LicenceReminderDlg")
                ((Button)ProgramRun.Find(form, "btnRegisterLater")).PerformClick();
            else if (form is StartupWizardForm && _stage == 0)
            {
                ((RadioButton)ProgramRun.Find(form, "_rbCreateNewDocument")).Checked = true;
                Click(form, "Next");
            }
            else if (form is StartupWizardForm && _stage == 1)
            {
                ((ComboBox)ProgramRun.Find(form, "_comboTeritoryUnits")).SelectedIndex = 0;
                Click(form, "Next");
            }
            else if (form is StartupWizardForm && _stage == 2)
                Click(form, "Finish");
            // True only once the Finish click has raised the stage to 3 and the wizard has closed.
            return form is MainApplicationForm && _stage >= 3 && !Application.OpenForms.OfType<StartupWizardForm>().Any();
        }

        /// <summary>
        /// The provider is written into the settings file: "osm" unless a test asks for "google".
        /// </summary>
        private static T Run<T>(Func<T> body, string provider = "osm")
        {
            string ssts = Path.Combine(ProgramRun.Folder, "midavik.ssts");
            File.WriteAllText(ssts, "");
            // The raster map settings: the provider, then the Google key.
            File.WriteAllText(Path.Combine(ProgramRun.Folder, "midavik.gkey"), provider + "\nkey1");
            // MapServices.exe comes from the bin folder two levels above ProgramRun.Folder and is
            // started on port 8197, the port the proxy variable below names.
            var server = Process.Start(new ProcessStartInfo("mono", "\"" + Path.GetFullPath(Path.Combine(ProgramRun.Folder, "..", "..", "bin", "MapServices.exe")) + "\" 8197")
            { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true });
            // Blocks until the server writes its first line, so the body does not start before
            // then.
            server.StandardOutput.ReadLine();
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:8197");
            // Reset for each run, so a test's second run starts again at stage 0.
            _stage = 0;
            try
            {
                return body();
            }
            finally
            {
                // Undone even when the body throws, including a proxy that a test has repointed.
                Environment.SetEnvironmentVariable("http_proxy", null);
                server.Kill();
                File.Delete(ssts);
                File.Delete(Path.Combine(ProgramRun.Folder, "midavik.gkey"));
            }
        }

        private static TGIS_ViewerWnd Viewer(Form main)
        {
            // First throws when the form holds no viewer.
            return ProgramRun.AllControls(main).OfType<TGIS_ViewerWnd>().First();
        }

        private static bool HasRaster()
        {
            return ((IAllLayerManager)AllLayersManager.Instance).ContainsLayer("__rasterLayer");
        }

        private static string RasterFile()
        {
            // Null, and so "none", both when the layer is missing and when it is not an image
            // layer.
            var layer = ((IAllLayerManager)AllLayersManager.Instance).GetLayer("__rasterLayer") as ImageLayerType;
            return layer == null ? "none" : Path.GetFileName(layer.ImagePath);
        }

        private static string Tfw(string task)
        {
            // The first line of a world file is the pixel width in map units, which changes when
            // the image is fetched again at another zoom.
            return File.ReadAllLines(Path.Combine(ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpFolder, task + ".tfw"))[0];
        }

        private static bool Busy()
        {
            // Modal forms count too, so steps wait for message boxes and dialogs to close.
            return Application.OpenForms.OfType<Form>().Any(f => f is GoogleMapDownloader || f.Modal);
        }

        [Fact]
        public void TheOpenStreetMapLayerIsStitchedFromTheViewsTilesAndDrawnUnderTheTerritories()
        {
            var log = Run(() => ProgramRun.Run(form =>
            {
                if (!NewProject(form))
                    return null;
                if (_stage == 3)
                {
                    Later(form, () => new MapActionAddOSMLayer().Execute(form));
                    return null;
                }
                if (_stage == 4 && HasRaster() && !Busy() && Viewer(form).Get("__rasterLayer") != null)
                {
                    // The close is only queued, so the viewer is still open for the reads below.
                    Later(form, form.Close);
                    string folder = ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpFolder;
                    var viewer = Viewer(form);
                    var raster = viewer.Get("__rasterLayer");
                    var units = viewer.Get("units");
                    string[] tfw = File.ReadAllLines(Path.Combine(folder, "osm.tfw"));
                    // The log string holds: the layer's file name; whether its ZOrder is the
                    // viewer's largest; the width and height modulo 256 ("00" for whole tiles);
                    // whether it covers the units' left and top edges; the world file's x plus y
                    // pixel size (for example 152.87 + -152.87 rounds to 0, square pixels); the
                    // projection name; and the count of leftover tile__ files (0).
                    using (var image = Image.FromFile(Path.Combine(folder, "osm.tif")))
                        return RasterFile() + " " + (raster.ZOrder == viewer.Items.Max(l => l.ZOrder)) + " " + (image.Width % 256) + (image.Height % 256)
                            + " " + (raster.ProjectedExtent.XMin <= units.Extent.XMin && raster.ProjectedExtent.YMax >= units.Extent.YMax)
                            + " " + Math.Round(double.Parse(tfw[0], CultureInfo.InvariantCulture) + double.Parse(tfw[3], CultureInfo.InvariantCulture), 1)
                            + " " + File.ReadAllText(Path.Combine(folder, "osm.tif.prj")).Contains("Pseudo-Mercator")
                            + " " + Directory.GetFiles(folder, "tile__*").Length;
                }
                return null;
            }));
            Assert.Equal(new[] { "osm.tif True 00 True 0 True 0" }, log);
        }

        [Fact]
        public void AnUnreachableServiceIsReportedAndTheMapStaysUsable()
        {
            var log = Run(() => ProgramRun.Run(form =>
            {
                // Checked before NewProject, which returns false for any form but the main one. A
                // red status means the download failed, and its text is logged.
                if (form is GoogleMapDownloader && _stage == 4 && ProgramRun.Find(form, "lblStatus").ForeColor == Color.Red)
                {
                    Click(form, "Close");
                    return ProgramRun.Find(form, "lblStatus").Text;
                }
                if (!NewProject(form))
                    return null;
                if (_stage == 3)
                {
                    // Points the proxy away from the map server on 8197, so the download cannot
                    // get through. Run clears the variable afterwards.
                    Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:9");
                    Later(form, () => new MapActionAddOSMLayer().Execute(form));
                }
                else if (_stage == 5 && !Busy())
                {
                    // After Close has raised the stage to 5, the map must still respond. Full
                    // extent is queued, and the log expects no raster and four viewer layers.
                    Later(form, () => new MapActionSetViewerFullExtent().Execute(form));
                    return RasterFile() + " " + Viewer(form).Items.Count;
                }
                else if (_stage == 6 && !Busy())
                    Later(form, form.Close);
                return null;
            }));
            // The failure's status text first, then the map check made after it.
            Assert.Equal(new[] { "Process error", "none 4" }, log);
        }

        private static void Call(Control control, Type type, string method, params object[] args)
        {
            // GetMethod gives null for a missing name, and Invoke then fails with
            // NullReferenceException. Exceptions thrown inside the method come wrapped in
            // TargetInvocationException.
            type.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, args);
        }

        /// <summary>
        /// Carries a value from one stage to a later one within a test.
        /// </summary>
        private static string _note;

        [Fact]
        public void TheImageLayerIsSavedWithTheProjectComesBackOnOpenAndIsRemovedWithItsFiles()
        {
            // A fresh folder under the temp path, with the project in a North subfolder. The
            // finally deletes the tm-bg folder two levels above the file.
            string project = Path.Combine(Path.GetTempPath(), "tm-bg-" + Guid.NewGuid().ToString("N"), "North", "North.mprp");
            Directory.CreateDirectory(Path.GetDirectoryName(project));
            Environment.SetEnvironmentVariable("TM_TEST_PROJECT", project);
            try
            {
                Run(() => ProgramRun.Run(form =>
                {
                    if (!NewProject(form))
                        return null;
                    if (_stage == 3)
                        Later(form, () => new MapActionAddOSMLayer().Execute(form));
                    else if (_stage == 4 && HasRaster() && !Busy() && Viewer(form).Get("__rasterLayer") != null)
                        Later(form, () =>
                        {
                            // The path is set before Execute, so the save goes there. The form
                            // closes in the same queued action, only after the save.
                            FileActionSaveAction.SelectedFilePath = Environment.GetEnvironmentVariable("TM_TEST_PROJECT");
                            new FileActionSaveAction().Execute(form);
                            form.Close();
                        });
                    return null;
                }));
                // The second run is given the saved project's path as its second argument and
                // starts again at stage 0.
                var log = Run(() => ProgramRun.Run(form =>
                {
                    if (form.GetType().Name == "LicenceReminderDlg")
                        ((Button)ProgramRun.Find(form, "btnRegisterLater")).PerformClick();
                    else if (_stage == 0 && form is MainApplicationForm && Application.OpenForms.Count == 1 && Viewer(form).Get("__rasterLayer") != null)
                    {
                        string folder = ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpFolder;
                        string image = Viewer(form).Get("__rasterLayer").Path;
                        // Logs the image's name, whether it lies in the template temp folder,
                        // whether the manager holds the layer and whether the world file came
                        // back.
                        _note = Path.GetFileName(image) + " " + (Path.GetDirectoryName(image) == folder) + " " + HasRaster() + " " + File.Exists(Path.Combine(folder, "osm.tfw"));
                        // Removing asks for confirmation, which stage 1 answers with Yes.
                        Later(form, () => new MapActionRemoveImageLayer().Execute(form));
                        return _note;
                    }
                    else if (_stage == 1 && form.GetType().Name.Contains("MessageBox"))
                        Click(form, "Yes");
                    else if (_stage == 2 && form is MainApplicationForm && Application.OpenForms.Count == 1)
                    {
                        string folder = ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpFolder;
                        Later(form, form.Close);
                        // After Yes, the layer must be gone from the manager and the viewer, and
                        // no osm* file may be left in the folder.
                        return RasterFile() + " " + (Viewer(form).Get("__rasterLayer") == null) + " " + Directory.GetFiles(folder, "osm*").Length;
                    }
                    return null;
                }, Environment.GetEnvironmentVariable("TM_TEST_PROJECT")));
                Assert.Equal(new[] { "osm.tif True True True", "none True 0" }, log);
            }
            finally
            {
                Environment.SetEnvironmentVariable("TM_TEST_PROJECT", null);
                Directory.Delete(Path.GetDirectoryName(Path.GetDirectoryName(project)), true);
                File.Delete(Path.Combine(ProgramRun.Folder, "midavik.rpfs"));
            }
        }

        [Fact]
        public void GooglePropertiesTurnOnAutoRefreshAndTheImageFollowsAWheelZoomAndTheFullExtent()
        {
            var log = Run(() => ProgramRun.Run(form =>
            {
                // Handled before NewProject, which gives false for this form. Stage 4 ticks auto
                // refresh, and the OK click moves on to stage 5.
                if (form is GoogleMapsPropertiesForm && _stage == 4)
                {
                    ((CheckBox)ProgramRun.Find(form, "cbAutoRefreshMap")).Checked = true;
                    Click(form, "OK");
                    return null;
                }
                if (!NewProject(form))
                    return null;
                if (_stage == 3)
                    Later(form, () => new MapActionImageLayerProperties().Execute(form));
                else if (_stage == 5 && !Busy())
                    Later(form, () => new MapActionRefreshGoogleLayer().Execute(form));
                else if (_stage == 6 && HasRaster() && !Busy())
                {
                    // Notes the raster file, the auto-refresh flag and the current pixel width.
                    // Stage 7 compares against the third word of this note.
                    _note = RasterFile() + " " + AllLayersManager.Instance.AutoRefreshRasterMap + " " + Tfw("google");
                    var viewer = Viewer(form);
                    // Control.OnMouseWheel is protected, so it is called through reflection.
                    // Invoke dispatches virtually, so the viewer's own handler runs. A delta of
                    // 240 is two wheel notches of 120, at the viewer's centre.
                    Later(form, () => Call(viewer, typeof(Control), "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, viewer.Width / 2, viewer.Height / 2, 240)));
                    return _note;
                }
                else if (_stage == 7 && !Busy() && Tfw("google") != _note.Split(' ')[2])
                {
                    // Reached only once the pixel width differs, meaning the image was fetched
                    // again after the wheel zoom. The new width becomes the reference for the
                    // full-extent step.
                    _note = Tfw("google");
                    Later(form, () => new MapActionSetViewerFullExtent().Execute(form));
                    return "wheel refreshed";
                }
                else if (_stage == 8 && !Busy() && Tfw("google") != _note)
                {
                    Later(form, form.Close);
                    return "full extent refreshed " + RasterFile();
                }
                return null;
            }), "google");
            // The log is joined with "|", so one pattern checks all three entries and their order.
            // The pixel width varies, so only its digits are matched.
            Assert.Matches("^google.tif True [0-9.]+\\|wheel refreshed\\|full extent refreshed google.tif$", string.Join("|", log));
        }

        [Fact]
        public void TileNumbersAndTheirCornersFollowWebMercator()
        {
            var tile = OSMMapsDownloadBatchZoomHelper.WorldToTilePos(14.5, 50.5, 9);
            var corner = OSMMapsDownloadBatchZoomHelper.TileToWorldPos(tile.X, tile.Y, 9);
            var next = OSMMapsDownloadBatchZoomHelper.TileToWorldPos(tile.X + 1, tile.Y + 1, 9);
            // The expected tile follows the slippy-map formula: x = (14.5 + 180) / 360 × 512 =
            // 276.6, so 276. y = 172 follows likewise from latitude 50.5.
            Assert.Equal(new[] { 276, 172 }, new[] { tile.X, tile.Y });
            // The tile's top-left corner and the next tile's corner bracket the point; latitude
            // falls as tile y grows.
            Assert.True(corner.X <= 14.5 && 14.5 < next.X && next.Y < 50.5 && 50.5 <= corner.Y);
            Assert.Equal(new[] { 0, 0 }, new[] { OSMMapsDownloadBatchZoomHelper.WorldToTilePos(-180, 85.05, 3).X, OSMMapsDownloadBatchZoomHelper.WorldToTilePos(-180, 85.05, 3).Y });
            // 85.0511 degrees is the latitude at the top edge of Web Mercator's square world.
            Assert.Equal(85.0511, OSMMapsDownloadBatchZoomHelper.TileToWorldPos(0, 0, 5).Y, 4);
            // 2 degrees in 930 pixels: zoom 9 gives 728 px, zoom 10 would need 1456.
            Assert.Equal(9, OSMMapsDownloadBatchZoomHelper.OptimalZoomLevel(14, 16, 930));
            // A span of 0.00001 degrees is about 3.7 pixels at zoom 19 and would still fit at 20,
            // so 19 is the highest zoom the helper gives.
            Assert.Equal(19, OSMMapsDownloadBatchZoomHelper.OptimalZoomLevel(14, 14.00001, 930));
        }

        [Fact]
        public void TheGoogleZoomIsTheFinestAtWhichTheAreaFitsTheView()
        {
            // At zoom 9 the area is 728 x 863 pixels.
            Assert.Equal(9, GoogleMapsDownloadBatchZoomHelper.OptimalGoogleZoomLevel(51.5, 50, 16, 14, 930, 900));
            // A view 660 pixels high cannot hold the 863 the area needs at zoom 9, so the answer
            // is 8.
            Assert.Equal(8, GoogleMapsDownloadBatchZoomHelper.OptimalGoogleZoomLevel(51.5, 50, 16, 14, 930, 660));
            // A view 700 pixels wide is below the 728 needed at zoom 9, so the answer is 8 again.
            Assert.Equal(8, GoogleMapsDownloadBatchZoomHelper.OptimalGoogleZoomLevel(51.5, 50, 16, 14, 700, 900));
        }
    }
}
