using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Midavik.Apps.MidavikMain;
using Midavik.Plugins.DesignerStartup;
using Midavik.Plugins.MapAnalystControl;

namespace Tm.Tests
{
    /// <summary>
    /// Starts tm.exe's own Main, with the given command line, in a new application domain, as the
    /// program starts: tm.exe is the first program loaded there, so the plug-ins load. A timer on
    /// its UI thread hands every open form to the test's step, which answers dialogs, notes what
    /// it sees and at last closes the main window; the notes come back when Main has returned.
    /// </summary>
    internal class ProgramRun : MarshalByRefObject
    {
        private readonly List<string> _log = new List<string>();
        private Timer _timer;
        private System.Threading.Timer _watchdog;
        private DateTime _ticked;

        /// <summary>
        /// The program's folder: the tests' own, where every part of the program is copied.
        /// </summary>
        public static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory;

        static ProgramRun()
        {
            // Mono's file dialog opens on the desktop folder on a fresh machine, and stops with a
            // message while that folder does not exist.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
        }

        public ProgramRun()
        {
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) => e.Name == GetType().Assembly.FullName ? GetType().Assembly : null;
        }

        public static List<string> Run(Func<Form, string> step, params string[] args)
        {
            var domain = AppDomain.CreateDomain("tm", null, new AppDomainSetup { ApplicationBase = Folder });
            try
            {
                var run = (ProgramRun)domain.CreateInstanceFromAndUnwrap(typeof(ProgramRun).Assembly.Location, typeof(ProgramRun).FullName);
                run.Install(step);
                try
                {
                    domain.ExecuteAssembly(Path.Combine(Folder, "tm.exe"), args);
                }
                catch (Exception error)
                {
                    throw new Exception(string.Join(Environment.NewLine, run.Log), error);
                }
                finally
                {
                    run.Stop();
                }
                return run.Log;
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        /// <summary>
        /// Stops the run's timer once Main has returned, before its domain goes.
        /// </summary>
        public void Stop()
        {
            _timer.Stop();
            if (_watchdog != null)
                _watchdog.Dispose();
        }

        /// <summary>
        /// Runs the program as Run does, with the startup wizard on (its midavik.ssts file).
        /// </summary>
        public static List<string> WithStartupWizard(Func<Form, string> step)
        {
            string sstsFile = Path.Combine(Folder, "midavik.ssts");
            File.WriteAllText(sstsFile, "");
            try
            {
                return Run(step);
            }
            finally
            {
                File.Delete(sstsFile);
            }
        }

        /// <summary>
        /// Answers the reminder and the startup wizard's steps (stages 0 to 2: a new project of the
        /// sample template); true while the form is one of the start. Later is the test's own.
        /// </summary>
        public static bool NewProject(Form form, int stage, Action<Form, Action> later)
        {
            if (form.GetType().Name == "LicenceReminderDlg")
            {
                ((Button)Find(form, "btnRegisterLater")).PerformClick();
                return true;
            }
            if (form is StartupWizardForm && stage == 0)
            {
                ((RadioButton)Find(form, "_rbCreateNewDocument")).Checked = true;
                later(form, AllControls(form).OfType<Button>().First(b => b.Text == "Next").PerformClick);
            }
            else if (form is StartupWizardForm && stage == 1)
            {
                ((ComboBox)Find(form, "_comboTeritoryUnits")).SelectedIndex = 0;
                later(form, AllControls(form).OfType<Button>().First(b => b.Text == "Next").PerformClick);
            }
            else if (form is StartupWizardForm && stage == 2)
                later(form, AllControls(form).OfType<Button>().First(b => b.Text == "Finish").PerformClick);
            return stage < 3 || Application.OpenForms.OfType<StartupWizardForm>().Any();
        }

        public List<string> Log
        {
            get { return _log; }
        }

        public void Install(Func<Form, string> step)
        {
            var timer = _timer = new Timer { Interval = 300 };
            DateTime end = DateTime.Now.AddSeconds(60);
            int idle = 0;
            MainApplicationForm main = null;
            timer.Tick += (sender, e) =>
            {
                _ticked = DateTime.Now;
                if (_watchdog == null)
                    Watch();
                // Mono's timer ticks no more once a tick has thrown: nothing may leave it.
                try
                {
                    // A close that meets the end of a modal loop can leave Mono's main loop running,
                    // with no window or with one the main window did not close: the run is ended
                    // once no window has shown for a second or the main window has gone, and again
                    // at each tick, as the ending modal loop can take the first quit.
                    idle = Application.OpenForms.Cast<Form>().Any(f => f.Visible) ? 0 : idle + 1;
                    main = main ?? Application.OpenForms.OfType<MainApplicationForm>().FirstOrDefault();
                    if (idle > 3 || main != null && main.IsDisposed)
                    {
                        End();
                        return;
                    }
                    if (DateTime.Now > end)
                    {
                        _log.Add("timeout");
                        foreach (Form form in Application.OpenForms.Cast<Form>().Reverse().ToList())
                            form.Close();
                        return;
                    }
                    foreach (Form form in Application.OpenForms.Cast<Form>().Reverse().ToList())
                    {
                        if (!form.Visible)
                            continue;
                        try
                        {
                            string note = step(form);
                            if (note != null)
                                _log.Add(note);
                        }
                        catch (Exception error)
                        {
                            _log.Add(error.ToString());
                            end = DateTime.MinValue;
                        }
                    }
                }
                catch (Exception error)
                {
                    _log.Add(error.ToString());
                    end = DateTime.MinValue;
                }
            };
            timer.Start();
        }

        /// <summary>
        /// Mono's timer ticks only while the main form is loaded: a run whose ticks stopped with no
        /// window shown, or for a minute and a half, is ended from a handle of its own.
        /// </summary>
        private void Watch()
        {
            var wake = new Control();
            wake.CreateControl();
            _watchdog = new System.Threading.Timer(state =>
            {
                try
                {
                    wake.BeginInvoke(new MethodInvoker(() =>
                    {
                        TimeSpan still = DateTime.Now - _ticked;
                        if (still.TotalSeconds > 90)
                            _log.Add("no ticks");
                        if (still.TotalSeconds > 90 || still.TotalSeconds > 3 && !Application.OpenForms.Cast<Form>().Any(f => f.Visible))
                            End();
                    }));
                }
                catch (Exception)
                {
                }
            }, null, 1000, 1000);
        }

        /// <summary>
        /// Ends the run's loop. Mono posts its quit to the window of the loop's main form, where it
        /// is lost once that form has closed: a closed main form is taken from the context first.
        /// </summary>
        private static void End()
        {
            const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
            var thread = typeof(Application).GetNestedType("MWFThread", All);
            var context = (ApplicationContext)thread.GetProperty("Context", All).GetValue(thread.GetProperty("Current", All).GetValue(null));
            if (context != null && context.MainForm != null && !context.MainForm.IsHandleCreated)
                context.MainForm = null;
            Application.ExitThread();
        }

        /// <summary>
        /// The map shows the layers' last change once no redraw of it is pending (its timer).
        /// </summary>
        public static bool Redrawn(Form main)
        {
            var map = AllControls(main).OfType<AnalystControl>().First();
            return !((Timer)typeof(AnalystControl).GetField("redrawTimer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(map)).Enabled;
        }

        public static Control Find(Control parent, string name)
        {
            return parent.Controls.Find(name, true).FirstOrDefault();
        }

        public static IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in AllControls(child))
                    yield return grandChild;
            }
        }

        /// <summary>
        /// Answers Mono's own file dialog (the form of a CommonDialog) with the given path, once the
        /// dialog's folder listing thread is done (it fails on a closed dialog) and the thumbnails of
        /// the folder's images are made (their thread waits on the dialog's under a lock that closing
        /// the dialog takes), both at two ticks in a row; later presses its button, as the test's
        /// steps do.
        /// </summary>
        public static bool AnswerFile(Form form, Action<Form, Action> later, string path)
        {
            if (form.GetType().Name != "DialogForm")
                return false;
            const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
            var dialog = form.GetType().GetField("owner", Any).GetValue(form);
            var files = typeof(FileDialog).GetField("vfs", Any).GetValue(dialog);
            var listing = (System.Threading.Thread)files.GetType().GetField("worker", Any).GetValue(files);
            var view = (ListView)typeof(FileDialog).GetField("mwfFileView", Any).GetValue(dialog);
            bool thumbnails = view.Items.Cast<ListViewItem>().Select(i => i.GetType().GetProperty("FSEntry", Any).GetValue(i)).Any(entry =>
                entry != null && (bool)entry.GetType().GetMethod("IsImageFile", Any).Invoke(entry, null) && entry.GetType().GetProperty("Image", Any).GetValue(entry) == null);
            bool done = form.Tag != null;
            form.Tag = listing != null && listing.IsAlive || thumbnails ? null : "done";
            if (!done || form.Tag == null)
                return true;
            ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Any).GetValue(dialog)).Text = path;
            later(form, ((Button)typeof(FileDialog).GetField("openSaveButton", Any).GetValue(dialog)).PerformClick);
            return true;
        }
    }
}
