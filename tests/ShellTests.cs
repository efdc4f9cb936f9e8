/*
 * Drives the whole program through ProgramRun.Run, whose callback sees each form the program shows
 * and answers it by returning a note or null; the assertions see only the non-null notes, in
 * order. The tests cover the start sequence, licence registration, the raster map settings, the
 * language file and the startup wizard. They check the notes they collect and the files left in
 * the program folder, which the finally blocks remove. A step that opens another dialog is queued
 * with BeginInvoke through Later, which also raises the static _stage, so a callback can tell a
 * form's second appearance from its first. The stage checks assume _stage is 0 when a run begins.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Midavik.Framework.BusinessObjects.Actions;
using System.Windows.Forms;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Ribbon.Gallery;
using Midavik.Apps.MidavikMain;
using Midavik.Framework.BusinessObjects.Helpers;
using Midavik.Framework.FileManager;
using Midavik.Framework.LangTransRes;
using Midavik.Framework.LicenseLib;
using Midavik.Plugins.DesignerStartup;
using TatukGIS.NDK.WinForms;
using Midavik.Framework.Gui.GuiHelper;
using Xunit;

namespace Tm.Tests
{
    public class ShellTests
    {
        [Fact]
        public void StartShowsTheReminderThenTheMainWindowWithItsRibbonAndBackstage()
        {
            // A DLL in the program folder that is no assembly, as a native library is, is passed by.
            string native = Path.Combine(ProgramRun.Folder, "native.dll");
            // The finally block deletes this file even when the run throws, so later starts see
            // the folder without it.
            File.WriteAllText(native, "not an assembly");
            List<string> log;
            try
            {
                // For the reminder the callback clicks Register later at once; for the main window
                // it reads the title, the ribbon page texts and the backstage captions.
                log = ProgramRun.Run(form =>
                {
                    if (form.GetType().Name == "LicenceReminderDlg")
                    {
                        ((Button)ProgramRun.Find(form, "btnRegisterLater")).PerformClick();
                        return "reminder";
                    }
                    var main = form as MainApplicationForm;
                    if (main == null)
                        return null;
                    // The backstage view is the ribbon's application button drop-down; the cast
                    // throws if another control is set there.
                    var backstage = (BackstageViewControl)main.Ribbon.ApplicationButtonDropDownControl;
                    // Title, page texts and backstage captions are joined with '|' and ','; items
                    // without a caption are left out.
                    string note = main.Text + "|" + string.Join(",", main.Ribbon.Pages.Cast<RibbonPage>().Select(p => p.Text))
                        + "|" + string.Join(",", backstage.Items.Cast<BackstageViewItemBase>().Select(i => i.Caption).Where(c => !string.IsNullOrEmpty(c)));
                    // The close is queued, not done here, so the callback returns its note before
                    // the window goes and the run ends.
                    main.BeginInvoke(new Action(main.Close));
                    return note;
                });
            }
            finally
            {
                File.Delete(native);
            }
            // Two notes, the reminder's and the main window's; every other form returned null.
            Assert.Equal(2, log.Count);
            Assert.Equal("reminder", log[0]);
            // The title ends in a space before the '|', as the main window's Text does.
            Assert.Equal("Territory Manager 5.0.0.0 |Hierarchy map,Layers,Analysis|New,Open,Save,Save As,Save As Graphics,Close,Print,Recent,Settings,Help", log[1]);
        }
    
        /// <summary>
        /// Counts the steps queued through Later; each callback matches a form together with a
        /// stage, so each step fires once even when the same form type is seen again.
        /// </summary>
        private static int _stage;

        /// <summary>
        /// Answers only the reminder and returns null for any other form, so callbacks use it as
        /// their last case; it leaves _stage unchanged.
        /// </summary>
        private static string LaterOnReminder(Form form)
        {
            if (form.GetType().Name != "LicenceReminderDlg")
                return null;
            ((Button)ProgramRun.Find(form, "btnRegisterLater")).PerformClick();
            return "reminder";
        }

        /// <summary>
        /// The stage is raised before the action runs, because BeginInvoke only queues it and the
        /// dialog it opens must be seen at the new stage. Example: at stage 0 the reminder's
        /// Register click is queued and _stage becomes 1, so the licence manager it opens matches
        /// the stage 1 case.
        /// </summary>
        private static void Later(Form form, Action action)
        {
            _stage++;
            form.BeginInvoke(action);
        }

        [Fact]
        public void RegisteringTakesAKeyAndRefusesIt()
        {
            // Stage 0 reminder, Register; 1 licence manager, key typed and Activate Licence
            // queued; 2 the refusing message box, closed; 3 the licence manager seen again,
            // closed; then the main window reports IsRegistered and closes.
            var log = ProgramRun.Run(form =>
            {
                if (form.GetType().Name == "LicenceReminderDlg" && _stage == 0)
                {
                    Later(form, () => ((Button)ProgramRun.Find(form, "btnRegister")).PerformClick());
                    return "reminder";
                }
                if (form is LicenseManagerForm && _stage == 1)
                {
                    // Only the form's direct children are searched for the first TextBox and the
                    // Activate Licence button.
                    form.Controls.OfType<TextBox>().First().Text = "ABCD-EFGH-1234";
                    Later(form, () => form.Controls.OfType<Button>().First(b => b.Text == "Activate Licence").PerformClick());
                    return "licence manager";
                }
                // The message box is matched by type name, so any form class whose name contains
                // MessageBox answers here.
                if (form.GetType().Name.Contains("MessageBox") && _stage == 2)
                {
                    Later(form, form.Close);
                    return "refused";
                }
                if (form is LicenseManagerForm && _stage == 3)
                {
                    Later(form, form.Close);
                    return null;
                }
                if (form is MainApplicationForm)
                {
                    form.BeginInvoke(new Action(form.Close));
                    return "registered: " + LicenseMan.Instance.IsRegistered();
                }
                return null;
            });
            // The refused key leaves the licence unregistered.
            Assert.Equal(new[] { "reminder", "licence manager", "refused", "registered: False" }, log);
        }

        [Fact]
        public void RasterMapSettingsRefuseAnEmptyGoogleKeyAndAreReadBackAtTheNextStart()
        {
            // The settings dialog writes this file; the finally block deletes it so later starts
            // have no Google key.
            string keyFile = Path.Combine(ProgramRun.Folder, "midavik.gkey");
            try
            {
                // Stage 0 main window, raster gallery item clicked; 1 settings dialog, Google with
                // an empty key, OK; 2 refusing box, closed; 3 the dialog again, key-1, OK; 4 the
                // main window, once no settings dialog is open, reports.
                var log = ProgramRun.Run(form =>
                {
                    var main = form as MainApplicationForm;
                    if (main != null && _stage == 0)
                    {
                        var gallery = main.Controls.Find("galleryControl1", true).OfType<GalleryControl>().First();
                        // The second item of the first gallery group opens the raster map
                        // settings; its click handler is non-public, so it is called by
                        // reflection.
                        var rasterItem = gallery.Gallery.Groups[0].Items[1];
                        Later(form, () => typeof(GalleryItem).GetMethod("OnItemClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(rasterItem, null));
                        return null;
                    }
                    if (form is RasterMapSettingsDlg && (_stage == 1 || _stage == 3))
                    {
                        ((RadioButton)ProgramRun.Find(form, "rbGoogleMap")).Checked = true;
                        ProgramRun.Find(form, "txtGoogleKey").Text = _stage == 1 ? "" : "key-1";
                        Later(form, ((Button)ProgramRun.Find(form, "btnOk")).PerformClick);
                        return null;
                    }
                    if (form.GetType().Name.Contains("MessageBox") && _stage == 2)
                    {
                        Later(form, form.Close);
                        return "refused";
                    }
                    // _stage is raised first so later calls for the main window fall through to
                    // LaterOnReminder and add no second report.
                    if (main != null && _stage == 4 && !Application.OpenForms.OfType<RasterMapSettingsDlg>().Any())
                    {
                        _stage++;
                        main.BeginInvoke(new Action(main.Close));
                        // The group is read after the close is queued; the window is still open,
                        // as the close runs only after this callback returns.
                        var imageGroup = main.Ribbon.Pages.Cast<RibbonPage>().SelectMany(p => p.Groups.Cast<RibbonPageGroup>()).First(g => g.Text == "Image layer");
                        return "google: " + ApplicationState.Instance.UseGoogleMap + " " + string.Join(",", imageGroup.ItemLinks.Select(l => l.Item.Caption));
                    }
                    return LaterOnReminder(form);
                });
                Assert.Equal(new[] { "reminder", "refused" }, log.Take(2));
                Assert.StartsWith("google: True ", log[2]);
                Assert.Contains("Refresh Google Layer", log[2]);
                Assert.DoesNotContain("OSM", log[2]);
                // The key file holds the map kind and the key on two lines.
                Assert.Equal(new[] { "google", "key-1" }, File.ReadAllLines(keyFile));

                // A second start with the file still present reads the settings back: the main
                // window's state gives True and key-1.
                log = ProgramRun.Run(form =>
                {
                    if (!(form is MainApplicationForm))
                        return LaterOnReminder(form);
                    form.BeginInvoke(new Action(form.Close));
                    return ApplicationState.Instance.UseGoogleMap + " " + ApplicationState.Instance.MapGoogleKey;
                });
                Assert.Equal("True key-1", log.Last());
            }
            finally
            {
                File.Delete(keyFile);
            }
        }

        [Fact]
        public void ALanguageFileSetsTheCultureAndExitClearsTheTemporaryFolders()
        {
            string langFile = Path.Combine(ProgramRun.Folder, "midavik.lang");
            // The language file holds a culture name that the program applies at start.
            File.WriteAllText(langFile, "de-DE");
            // A German translation of one text only: the others keep their neutral text.
            string satellite = Path.Combine(ProgramRun.Folder, "de");
            Directory.CreateDirectory(satellite);
            // The satellite takes the main LangTransRes assembly's version, so the two agree for
            // the resource lookup.
            var name = new System.Reflection.AssemblyName("Midavik.Framework.LangTransRes.resources") { CultureInfo = new System.Globalization.CultureInfo("de"), Version = typeof(LangTransManager).Assembly.GetName().Version };
            var builder = AppDomain.CurrentDomain.DefineDynamicAssembly(name, System.Reflection.Emit.AssemblyBuilderAccess.Save, satellite);
            // The resource name is the neutral resources' base name with the 'de' culture; it
            // holds one entry, the OK button's text.
            builder.DefineDynamicModule(name.Name, name.Name + ".dll").DefineResource("Midavik.Framework.LangTransRes.Properties.Resources.de.resources", "", System.Reflection.ResourceAttributes.Public).AddResource("LangTransStr_ButtonOK", "Gut");
            builder.Save(name.Name + ".dll");
            try
            {
                var log = ProgramRun.Run(form =>
                {
                    if (!(form is MainApplicationForm))
                        return LaterOnReminder(form);
                    form.BeginInvoke(new Action(form.Close));
                    // The path CreateSubfolder returns is recorded now and checked after the
                    // program has exited.
                    return Thread.CurrentThread.CurrentUICulture.Name + " " + TemporaryFolderManager.Instance.CreateSubfolder()
                        + " " + LangTransManager.GetLangTrans(LangTransIds.ButtonOK) + " " + LangTransManager.GetLangTrans(LangTransIds.Hierarchy_Unassigned);
                });
                // Split on spaces: culture, folder path, then the two translated texts.
                string[] note = log.Last().Split(' ');
                Assert.Equal("de-DE", note[0]);
                // The folder made during the run is gone once the program exits.
                Assert.False(Directory.Exists(note[1]));
                // ButtonOK comes from the German satellite; Hierarchy_Unassigned, not in it, falls
                // back to the neutral text.
                Assert.Equal(new[] { "Gut", "Unassigned" }, note.Skip(2));
            }
            finally
            {
                File.Delete(langFile);
                Directory.Delete(satellite, true);
            }
        }
    
        /// <summary>
        /// Finds the first visible button with that text anywhere in the form's control tree and
        /// queues its click through Later, so the stage moves on as well.
        /// </summary>
        private static void Click(Form form, string text)
        {
            Later(form, ProgramRun.AllControls(form).OfType<Button>().First(b => b.Text == text && b.Visible).PerformClick);
        }

        /// <summary>
        /// Title and the map viewer's item count with '|' between them; 0 means no layer was
        /// loaded.
        /// </summary>
        private static string MapNote(MainApplicationForm main)
        {
            var viewer = ProgramRun.AllControls(main).OfType<TGIS_ViewerWnd>().First();
            return main.Text + "|" + viewer.Items.Count;
        }

        [Fact]
        public void TheStartupWizardOpensWhileItsFileExistsAndItsBoxDeletesTheFile()
        {
            // While this file exists the startup wizard opens; the test writes it empty.
            string sstsFile = Path.Combine(ProgramRun.Folder, "midavik.ssts");
            File.WriteAllText(sstsFile, "");
            try
            {
                // Opened with a project path that does not exist: at stage 0 the wizard is
                // cancelled, at 1 the main window, once the wizard is gone, reports an empty map.
                var log = ProgramRun.Run(form =>
                {
                    if (form is StartupWizardForm && _stage == 0)
                    {
                        Click(form, "Cancel");
                        return "wizard";
                    }
                    if (form is MainApplicationForm && _stage == 1 && !Application.OpenForms.OfType<StartupWizardForm>().Any())
                    {
                        _stage++;
                        form.BeginInvoke(new Action(form.Close));
                        return MapNote((MainApplicationForm)form);
                    }
                    return LaterOnReminder(form);
                }, Path.Combine(ProgramRun.Folder, "missing", "missing.mprp"));
                Assert.Equal(new[] { "reminder", "wizard", "Territory Manager 5.0.0.0 |0" }, log);
                // Cancelling leaves the file, so the wizard opens again at the next start.
                Assert.True(File.Exists(sstsFile));

                // Second start without a path: 0 unticks show at startup and chooses a new
                // document; 1 takes the first territory unit kind; 2 finishes; 3 the main window
                // reports the sample map's title.
                log = ProgramRun.Run(form =>
                {
                    if (form is StartupWizardForm && _stage == 0)
                    {
                        ((CheckBox)ProgramRun.Find(form, "_showDialogAtStartup")).Checked = false;
                        ((RadioButton)ProgramRun.Find(form, "_rbCreateNewDocument")).Checked = true;
                        Click(form, "Next");
                        return "wizard";
                    }
                    if (form is StartupWizardForm && _stage == 1)
                    {
                        ((ComboBox)ProgramRun.Find(form, "_comboTeritoryUnits")).SelectedIndex = 0;
                        Click(form, "Next");
                        return null;
                    }
                    if (form is StartupWizardForm && _stage == 2)
                    {
                        Click(form, "Finish");
                        return null;
                    }
                    if (form is MainApplicationForm && _stage == 3 && !Application.OpenForms.OfType<StartupWizardForm>().Any())
                    {
                        _stage++;
                        form.BeginInvoke(new Action(form.Close));
                        return MapNote((MainApplicationForm)form);
                    }
                    return LaterOnReminder(form);
                });
                Assert.Equal("wizard", log[1]);
                Assert.StartsWith("Territory Manager 5.0.0.0 - {Sample Map}|", log[2]);
                // Unticking the box deleted the file.
                Assert.False(File.Exists(sstsFile));
            }
            finally
            {
                File.Delete(sstsFile);
            }
        }
    }
}
