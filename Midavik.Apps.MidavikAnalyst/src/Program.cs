/*
 * Starts the application by setting up skins, showing a splash screen on its own thread, and
 * reading the start path, language, key and licence files before running the main form on this
 * thread. The splash is closed by whichever comes first: the callback the main form constructor
 * calls before showing the licence reminder, or the main form's Load handler. Both clear
 * splashForm so the other one skips it. Cleanup in the finally block runs whether Application.Run
 * returns or throws.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using DevExpress.UserSkins;
using Midavik.Apps.MidavikMain;
using Midavik.Framework.BusinessObjects.Helpers;
using Midavik.Framework.Common.HelpLib;
using Midavik.Framework.FileManager;
using Midavik.Framework.LicenseLib;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.XtraEditors;

using PribeTia.Framework.DataManagerLib.Common;

namespace Midavik.Apps.MidavikAnalyst
{
    static class Program
    {
        #region Fields (2)

        /// <summary>
        /// Shared by the splash thread and the main thread; it is set to null once the splash is
        /// closed.
        /// </summary>
        public static MidavikAnalystSplashScreen splashForm;
        public static MidavikAnalystForm mainForm;

        #endregion Fields

        #region Methods (2)

        // Private Methods (2) 

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            SkinManager.Default.RegisterAssembly(typeof(PribeTiaSkin).Assembly);
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(true);
            SkinManager.EnableFormSkins();
            UserLookAndFeel.Default.SetSkinStyle("Office 2013 Delta");

            // The splash screen runs its own message loop on a second thread, so it keeps painting
            // while this thread loads settings and licences. This thread waits until the splash
            // form exists, so the callbacks that close it always find it.
            var splashCreated = new ManualResetEvent(false);
            var displayThread = new Thread(() =>
            {
                splashForm = new MidavikAnalystSplashScreen();
                splashCreated.Set();
                Application.Run(splashForm);
            });
            displayThread.SetApartmentState(ApartmentState.STA);
            displayThread.Start();
            splashCreated.WaitOne();

            try
            {
                // Only the first argument is used, with surrounding quotes stripped, so
                // "C:\maps\a.ssts" becomes C:\maps\a.ssts, while a bare "" of length 2 is kept. It
                // is stored under "OpenPath", which MidavikAnalystForm.OnLoad reads to open that
                // file.
                if (args.Length > 0)
                {
                    var res = args[0];
                    if (res.Length > 2 && res[0] == '"' && res[res.Length - 1] == '"')
                    {
                        res = res.Substring(1, res.Length - 2);
                    }

                    AppDomain.CurrentDomain.SetData("OpenPath", res);
                }

                try
                {
                    var langFile = Path.Combine(FolderHelper.Instance.GetMidavikLangFolder(), "midavik.lang");
                    if (File.Exists(langFile))
                    {
                        // The contents are trimmed, so "de-DE\r\n" becomes "de-DE", and are
                        // applied to this thread before any main form exists. An unknown culture
                        // name throws, and because of the shared try the key file load is then
                        // skipped too.
                        var lang = (File.ReadAllText(langFile) ?? "").Trim();
                        if (!string.IsNullOrEmpty(lang))
                        {
                            var cinfo = new CultureInfo(lang);
                            Thread.CurrentThread.CurrentUICulture = cinfo;
                            Thread.CurrentThread.CurrentCulture = cinfo;
                        }
                    }

                    var gkeyFile = Path.Combine(FolderHelper.Instance.GetMidavikGKeyFolder(), "midavik.gkey");
                    ApplicationState.Instance.LoadGoogleKey(gkeyFile);
                }
                catch
                {
                    // nothing
                }

                new f1oat();
                try
                {
                    // The licence file is optional. If it is missing or fails to load, errors are
                    // swallowed and the main form shows the reminder whenever IsRegistered is
                    // false.
                    if (File.Exists(Path.Combine(FolderHelper.Instance.GetMidavikMlfiFolder(), "Midavik.mlfi")))
                    {
                        using (var stream = new FileStream(Path.Combine(FolderHelper.Instance.GetMidavikMlfiFolder(), "Midavik.mlfi"), FileMode.Open))
                        {
                            LicenseMan.Instance.LoadLicences(stream);
                        }
                    }
                }
                catch
                {
                    // nothing
                }

                // Closing the splash must run on its own thread through Invoke, which ends that
                // thread's message loop.
                mainForm = new MidavikAnalystForm(() =>
                {
                    if (splashForm != null)
                    {
                        splashForm.Invoke(new Action(splashForm.Close));
                        splashForm.Dispose();
                        splashForm = null;
                    }
                });
                mainForm.Load += mainForm_Load;
                Application.Run(mainForm);
            }
            finally
            {
                // This cleanup runs even if the main form throws, and a failure when closing the
                // data series manager is shown rather than rethrown.
                TemporaryFolderManager.Instance.ClearSubfolders();
                var dsm = DataManager.Instance.DataSeriesManager;
                if (dsm != null)
                {
                    try
                    {
                        dsm.Close();
                    }
                    catch (Exception ex)
                    {
                        XtraMessageBox.Show(ex.Message, ex.Source);
                    }
                }
            }
        }

        private static void mainForm_Load(object sender, EventArgs e)
        {
            // The splash is already gone when the reminder callback has closed it.
            if (splashForm == null)
                return;

            splashForm.Invoke(new Action(splashForm.Close));
            splashForm.Dispose();
            splashForm = null;

            if (mainForm != null)
            {
                // Turning TopMost on and then off raises the main window above others without
                // leaving it always on top.
                mainForm.TopMost = true;
                mainForm.Focus();
                mainForm.BringToFront();
                mainForm.TopMost = false;
            }
        }

        #endregion Methods
    }
}
