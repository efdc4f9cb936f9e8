/*
 * Drives the real program through ProgramRun. Each test gives a step that is handed every visible
 * form on each timer tick; the step answers the form and returns a note or null, and the notes
 * come back as the run's log. The static _stage counts the actions already posted, so each form is
 * acted on once per stage. NewProject walks the startup wizard to a fresh project that the other
 * steps build on. Each run gets a new domain, so _stage starts again at zero.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Midavik.Apps.MidavikMain;
using Midavik.Framework.BusinessObjects.Helpers;
using Midavik.Framework.BusinessObjects.Interfaces;
using Midavik.Plugins.DesignerStartup;
using Midavik.Plugins.MapAnalystControl.MapActions;
using Midavik.Plugins.UserActionsSet;
using PribeTia.Framework.LayerDataLib;
using TatukGIS.NDK;
using TatukGIS.NDK.WinForms;
using Xunit;

namespace Tm.Tests
{
    /// <summary>
    /// The map jobs, each run from tm.exe with the sample template shipped beside it: a new
    /// project of two districts over three territories, saved, opened again and closed.
    /// </summary>
    public class MapTests
    {
        /// <summary>
        /// Advanced by Later, and by the steps directly, to mark how far the run has got; checking
        /// it keeps later ticks from repeating an action.
        /// </summary>
        private static int _stage;

        private static void Later(Form form, Action action)
        {
            // The stage moves on before the action is posted, so the ticks that come before the
            // action runs do not post it again.
            _stage++;
            // BeginInvoke runs the action after the current tick returns, so a dialog the action
            // opens does not hold up the tick's handler.
            form.BeginInvoke(action);
        }

        /// <summary>
        /// Presses the register-later button when the form is the licence reminder, and returns
        /// null so that nothing is noted.
        /// </summary>
        private static string LaterOnReminder(Form form)
        {
            if (form.GetType().Name == "LicenceReminderDlg")
                ((Button)ProgramRun.Find(form, "btnRegisterLater")).PerformClick();
            return null;
        }

        private static Button FindButton(Form form, string text)
        {
            // First throws when no visible button has this text; that fails the step, and the run
            // then ends.
            return All(form).OfType<Button>().First(b => b.Text == text && b.Visible);
        }

        private static IEnumerable<Control> All(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        private static TGIS_ViewerWnd Viewer(Form main)
        {
            return All(main).OfType<TGIS_ViewerWnd>().First();
        }

        /// <summary>The title, then each map layer with its shape count.</summary>
        private static string MapNote(Form main)
        {
            return main.Text + "|" + string.Join(",", Viewer(main).Items.Select(l => l.Name + (l is TGIS_LayerVector ? ":" + ((TGIS_LayerVector)l).Items.Count : "")));
        }

        /// <summary>
        /// Stage 0 presses New; the wizard gets the sample template and the levels "Region" (2) and
        /// "Team" (3). Returns true once the new map is on the main window (stage 3).
        /// </summary>
        private static bool NewProject(Form form)
        {
            if (form is MainApplicationForm && _stage == 0)
                Later(form, () => new FileActionNewAction().Execute(form));
            else if (form is StartupWizardForm && _stage == 1)
            {
                ((ComboBox)ProgramRun.Find(form, "_comboTeritoryUnits")).SelectedIndex = 0;
                Later(form, FindButton(form, "Next").PerformClick);
            }
            else if (form is StartupWizardForm && _stage == 2)
            {
                // At stage 2, column 0 of rows 3 and 4 holds the level names and column 1 holds
                // their counts; row 3 becomes level 0, as the expected region-then-team names
                // show.
                var levels = (TableLayoutPanel)ProgramRun.Find(form, "_tablePanel");
                levels.GetControlFromPosition(1, 4).Text = "3";
                levels.GetControlFromPosition(0, 4).Text = "Team";
                levels.GetControlFromPosition(1, 3).Text = "2";
                levels.GetControlFromPosition(0, 3).Text = "Region";
                Later(form, FindButton(form, "Finish").PerformClick);
            }
            else
                LaterOnReminder(form);
            // This is true on every tick from stage 3 on while no wizard is open, so each caller
            // moves the stage on to act only once.
            return form is MainApplicationForm && _stage == 3 && !Application.OpenForms.OfType<StartupWizardForm>().Any();
        }

        [Fact]
        public void NewProjectShowsTheTemplateUnitsAndBuildsTheHierarchyLayers()
        {
            var log = ProgramRun.Run(form =>
            {
                if (!NewProject(form))
                    return null;
                // Moving to stage 4 keeps later ticks from noting the main window again while its
                // close is pending.
                _stage++;
                form.BeginInvoke(new Action(form.Close));
                var bo = ((IBoDataSetManagerOwner)form).GetBoDataSetManager().BoData;
                // The note holds the map note, the count of unit groups, and then the node names
                // of levels 0 and 1, with each level's names joined by + and the levels joined by
                // a comma.
                return MapNote(form) + "|" + bo.AllGeoUnitGroups.Count + "|" + string.Join(",", Enumerable.Range(0, 2).Select(level => string.Join("+", bo.NodesForLevel(level).Select(n => n.Value.NodeName))));
            });
            Assert.Single(log);
            string[] parts = log[0].Split('|');
            Assert.Equal("Territory Manager 5.0.0.0 - {Sample Map}", parts[0]);
            Assert.Contains("units:12", parts[1]);
            Assert.Contains("__layer0:", parts[1]);
            Assert.Contains("__layer1:", parts[1]);
            Assert.Contains("__labelLayer__layer0:", parts[1]);
            Assert.Equal("12", parts[2]);
            Assert.Equal("Region 001+Region 002,Team 001+Team 002+Team 003", parts[3]);
        }
            [Fact]
        public void SavingANeverSavedProjectAsksForItsFolderAndWritesTheProjectThereAndInTheRecentList()
        {
            string folder = Path.Combine(ProgramRun.Folder, "Projects");
            string recent = Path.Combine(ProgramRun.Folder, "midavik.rpfs");
            Directory.CreateDirectory(folder);
            try
            {
                var log = ProgramRun.Run(form =>
                {
                    // At stage 3 the project is saved (stage 4). At stage 4, a form other than the
                    // main window that has an OK button is the folder dialog, which is accepted
                    // (stage 5). At stage 5, with only the main window open, that window is closed
                    // and its title and newest recent project are noted.
                    if (NewProject(form))
                        Later(form, () => new FileActionSaveAction().Execute(form));
                    else if (_stage == 4 && !(form is MainApplicationForm) && All(form).OfType<Button>().Any(b => b.Text == "OK"))
                    {
                        Later(form, FindButton(form, "OK").PerformClick);
                        return "folder dialog";
                    }
                    else if (_stage == 5 && form is MainApplicationForm && Application.OpenForms.Count == 1)
                    {
                        Later(form, form.Close);
                        return form.Text + "|" + WizardData.RecentProjects().First();
                    }
                    return null;
                });
                string project = Path.Combine(folder, "Projects.mprp");
                Assert.Equal(new[] { "folder dialog", "Territory Manager 5.0.0.0 - Projects|" + project }, log);
                foreach (string file in new[] { "Projects.mprp", "Projects.ttkgp", "Projects.vdb3", "__layer0.shp", "__layer1.dbf", "__labelLayer__layer0.shp" })
                    Assert.True(File.Exists(Path.Combine(folder, file)), file);
                Assert.Equal("Sample Map", System.Text.RegularExpressions.Regex.Match(File.ReadAllText(project), "TemplateName[^>]*>([^<]*)<").Groups[1].Value);
            }
            finally
            {
                // The folder and the recent-projects file both sit in the program folder that
                // every run shares, so they are removed whatever the outcome.
                Directory.Delete(folder, true);
                File.Delete(recent);
            }
        }

        [Fact]
        public void ASavedProjectOpensFromTheCommandLineWithItsHierarchyAndMapAndOneWithoutItsTemplateShowsAnError()
        {
            // Uses a unique folder under the temp path, so a run does not meet an earlier project.
            string folder = Path.Combine(Path.GetTempPath(), "tm-map-" + Guid.NewGuid().ToString("N"));
            string project = Path.Combine(folder, "North", "North.mprp");
            Directory.CreateDirectory(Path.GetDirectoryName(project));
            try
            {
                // The step runs in the program's own domain: the path goes there in the environment.
                Environment.SetEnvironmentVariable("TM_TEST_PROJECT", project);
                // The first run builds the project, saves it straight to the given path and
                // closes.
                ProgramRun.Run(form =>
                {
                    if (NewProject(form))
                        Later(form, () =>
                        {
                            FileActionSaveAction.SelectedFilePath = Environment.GetEnvironmentVariable("TM_TEST_PROJECT");
                            new FileActionSaveAction().Execute(form);
                            form.Close();
                        });
                    return null;
                });
                // Used for both later runs: stage 0 is still waiting, stage 1 follows an error
                // that was shown, and stage 2 means the main window was noted.
                Func<Form, string> note = form =>
                {
                    // The main window is noted once the project is on the map, or once its error was shown.
                    if (form is MainApplicationForm && _stage < 2 && Application.OpenForms.Count == 1 && (_stage == 1 || Viewer(form).Items.Count > 0))
                    {
                        _stage = 2;
                        var bo = ((IBoDataSetManagerOwner)form).GetBoDataSetManager().BoData;
                        form.BeginInvoke(new Action(form.Close));
                        return MapNote(form) + "|" + string.Join(",", Enumerable.Range(0, 2).Select(level => string.Join("+", bo.NodesForLevel(level).Select(n => n.Value.NodeName))));
                    }
                    // Any message box seen before the main window is noted counts as the load
                    // error, and it is closed.
                    if (form.GetType().Name.Contains("MessageBox") && _stage == 0)
                    {
                        _stage = 1;
                        form.BeginInvoke(new Action(form.Close));
                        // Mono's message box draws its text, kept in a field of its own.
                        return "error: " + form.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);
                    }
                    return LaterOnReminder(form);
                };
                var log = ProgramRun.Run(note, project);
                Assert.Single(log);
                string[] parts = log[0].Split('|');
                Assert.Equal("Territory Manager 5.0.0.0 - North", parts[0]);
                Assert.Contains("units:12", parts[1]);
                Assert.Contains("__layer1:", parts[1]);
                Assert.Equal("Region 001+Region 002,Team 001+Team 002+Team 003", parts[2]);

                // Renaming the template in the saved file makes the next load fail.
                File.WriteAllText(project, File.ReadAllText(project).Replace(">Sample Map<", ">Missing Map<"));
                log = ProgramRun.Run(note, project);
                Assert.Equal(2, log.Count);
                Assert.Equal("error: Template [Missing Map] not found", log[0]);
                // After the error, the main window is noted with no project name in its title and
                // no layers on the map.
                Assert.StartsWith("Territory Manager 5.0.0.0 ||", log[1]);
            }
            finally
            {
                Directory.Delete(folder, true);
                File.Delete(Path.Combine(ProgramRun.Folder, "midavik.rpfs"));
            }
        }

        [Fact]
        public void ClosingAnUnregisteredCopyAsksNothingEvenWithChanges()
        {
            var log = ProgramRun.Run(form =>
            {
                if (NewProject(form))
                {
                    ((IBoDataSetManagerOwner)form).GetBoDataSetManager().BoData.IsModified = true;
                    Later(form, () => new FileActionCloseAction().Execute(form));
                    return "closing";
                }
                // From stage 4 on, every shown form's type name is noted, including the main
                // window's, so the single expected note means the close finished with no prompt.
                return _stage == 4 ? form.GetType().Name : null;
            });
            Assert.Equal(new[] { "closing" }, log);
        }
            /// <summary>
            /// Invokes a non-public instance method declared on the given type; here it feeds the
            /// viewer synthetic mouse events.
            /// </summary>
            private static void Call(Control control, Type type, string method, params object[] args)
        {
            type.GetMethod(method, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(control, args);
        }

        [Fact]
        public void TheViewToolsZoomByTheWheelPanAndGoBackToTheFullExtent()
        {
            var log = ProgramRun.Run(form =>
            {
                if (!NewProject(form))
                    return null;
                _stage++;
                var viewer = Viewer(form);
                var notes = new List<object>();
                double before = viewer.Zoom;
                new MapActionSetViewerModeZoom().Execute(form);
                notes.Add(viewer.Mode);
                // One wheel notch (delta 120) at the centre of the viewer; the expected zoom ratio
                // is 1.4.
                Call(viewer, typeof(Control), "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, viewer.Width / 2, viewer.Height / 2, 120));
                notes.Add(Math.Round(viewer.Zoom / before, 2));
                new MapActionSetViewerModeDrag().Execute(form);
                notes.Add(viewer.Mode);
                double left = viewer.VisibleExtent.XMin;
                // A left-button drag of 50 pixels to the right, from x 100 to x 150.
                Call(viewer, typeof(TGIS_ViewerWnd), "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 100, 100, 0));
                Call(viewer, typeof(TGIS_ViewerWnd), "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 150, 100, 0));
                Call(viewer, typeof(TGIS_ViewerWnd), "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 150, 100, 0));
                // Zoom turns map units into pixels, so the shift of the extent's left edge times
                // Zoom gives back the 50-pixel drag.
                notes.Add(Math.Round((left - viewer.VisibleExtent.XMin) * viewer.Zoom));
                new MapActionSetViewerFullExtent().Execute(form);
                notes.Add(viewer.Zoom == viewer.FullExtentZoom());
                form.BeginInvoke(new Action(form.Close));
                return string.Join("|", notes);
            });
            Assert.Equal(new[] { "Zoom|1.4|Drag|50|True" }, log);
        }
    }
}
