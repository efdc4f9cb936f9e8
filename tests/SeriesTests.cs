using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Midavik.Apps.MidavikMain;
using Midavik.Plugins.DesignerStartup;
using Midavik.Plugins.DML.DataImportGuiLib;
using Midavik.Plugins.DML.DataMediatorLib;
using Midavik.Plugins.DML.DatabaseAdminLib;
using Midavik.Framework.BusinessObjects.Helpers;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Midavik.Plugins.UserActionsSet;
using PribeTia.Framework.DataManagerLib.Common;
using Xunit;

namespace Tm.Tests
{
    public class SeriesTests
    {
        private static int _stage;
        // Both application domains compute the same paths; statics set in one aren't seen in the other.
        private static readonly string Dir = Path.Combine(Path.GetTempPath(), "tm-series-tests");
        private static readonly string _file = Path.Combine(Dir, "sales.csv");

        private static void Later(Form form, Action action)
        {
            _stage++;
            form.BeginInvoke(action);
        }

        private static IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in AllControls(child))
                    yield return grandChild;
            }
        }

        private static void Click(Form form, string name)
        {
            Later(form, ((Button)AllControls(form).First(c => c.Name == name && c.Visible)).PerformClick);
        }

        private static string Series()
        {
            return string.Join(",", DataManager.Instance.DataSeriesManager.Series.Select(s => s.Name + ":" + s.DataRows.Count()));
        }

        /// <summary>
        /// Starts the program with the startup wizard, which makes a new project from the sample
        /// template; the step answers the wizard through NewProject first.
        /// </summary>
        private static List<string> WithNewProject(Func<Form, string> step)
        {
            string sstsFile = Path.Combine(ProgramRun.Folder, "midavik.ssts");
            File.WriteAllText(sstsFile, "");
            _stage = 0;
            try
            {
                return ProgramRun.Run(step);
            }
            finally
            {
                File.Delete(sstsFile);
            }
        }

        /// <summary>
        /// True while the form is one of the start: the reminder and the startup wizard's steps.
        /// </summary>
        private static bool NewProject(Form form)
        {
            if (form.GetType().Name == "LicenceReminderDlg")
            {
                ((Button)ProgramRun.Find(form, "btnRegisterLater")).PerformClick();
                return true;
            }
            if (form is StartupWizardForm && _stage == 0)
            {
                ((RadioButton)ProgramRun.Find(form, "_rbCreateNewDocument")).Checked = true;
                Later(form, AllControls(form).OfType<Button>().First(b => b.Text == "Next").PerformClick);
            }
            else if (form is StartupWizardForm && _stage == 1)
            {
                ((ComboBox)ProgramRun.Find(form, "_comboTeritoryUnits")).SelectedIndex = 0;
                Later(form, AllControls(form).OfType<Button>().First(b => b.Text == "Next").PerformClick);
            }
            else if (form is StartupWizardForm && _stage == 2)
                Later(form, AllControls(form).OfType<Button>().First(b => b.Text == "Finish").PerformClick);
            return _stage < 3 || Application.OpenForms.OfType<StartupWizardForm>().Any();
        }

        /// <summary>
        /// What the import dialog's file box does once its file dialog has returned the file
        /// (Mono's file dialog takes no typed path): the manager loads it and the sheets are shown.
        /// </summary>
        private static void LoadFile(DataImportDlg dlg)
        {
            _stage++;
            ProgramRun.Find(dlg, "edImportFile").Text = _file;
            Manager(dlg).LoadImportFile(_file);
            foreach (string method in new[] { "RefreshTableControls", "UpdateControlsStates" })
                typeof(DataImportDlg).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dlg, null);
        }

        private static DataImportGuiManager Manager(Form dlg)
        {
            return (DataImportGuiManager)typeof(DataImportDlg).GetField("_diGuiManager", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dlg);
        }

        /// <summary>
        /// Imports the .csv file as the units series "Sales" from stage 3 on, noting each step;
        /// Imported is true once the import is done and the main window is back (stage 9).
        /// </summary>
        private static string ImportSales(Form form)
        {
            var main = form as MainApplicationForm;
            if (main != null && _stage == 3)
            {
                Later(main, () => new DataActionDataImport().Execute(main));
                return "series: " + Series();
            }
            if (form is ImportWizardDlg && _stage == 4)
            {
                Click(form, "btnImportDataToUnits");
                return form.Text;
            }
            if (form is ImportWizardDlg && _stage == 5)
            {
                Click(form, "btnNext");
                return form.Text;
            }
            if (form is DataImportDlg && _stage == 6)
            {
                LoadFile((DataImportDlg)form);
                return form.Text;
            }
            if (form is DataImportDlg && _stage == 7)
            {
                var columns = Manager(form).ColDataArr[0];
                string note = string.Join(",", columns.Select(c => c.ColName));
                columns[1].ComboSel = (int)Midavik.Framework.Common.Enums.DML_DATA_TYPES.UNIT_CODE;
                columns[2].ComboSel = (int)Midavik.Framework.Common.Enums.DML_DATA_TYPES.VALUE_12_05;
                AllControls(form).First(c => c.Name == "edSeriesName").Text = "Sales";
                Click(form, "btnImport");
                return note;
            }
            if (_stage == 8 && form.GetType().Name.Contains("MessageBox"))
            {
                string note = string.Join(" ", AllControls(form).Select(c => c.Text).Where(t => !string.IsNullOrEmpty(t)));
                Later(form, form.Close);
                return "message: " + note;
            }
            return null;
        }

        private static bool Imported(Form form)
        {
            return form is MainApplicationForm && _stage == 9 && !Application.OpenForms.OfType<Form>().Any(f => f is DataImportDlg || f.Modal);
        }

        /// <summary>Runs the program on a new project with the .csv file of three units' sales.</summary>
        private static List<string> WithSales(Func<Form, string> step)
        {
            Directory.CreateDirectory(Dir);
            File.WriteAllText(_file, "Code,Sales\nU01,10\nU02,20.5\nU03,30\n");
            try
            {
                return WithNewProject(step);
            }
            finally
            {
                Directory.Delete(Dir, true);
            }
        }

        [Fact]
        public void AUnitsImportFromCsvMakesANewSeries()
        {
            var log = WithSales(form =>
            {
                if (NewProject(form))
                    return null;
                if (Imported(form))
                {
                    _stage++;
                    form.BeginInvoke(new Action(form.Close));
                    return "series: " + Series();
                }
                return ImportSales(form);
            });
            Assert.Equal(new[] { "series: ", "Data import wizard states wizard step1", "Data import wizard states wizard step2 units",
                "Wizard step3 units form", "ID,Code_1,Sales", "message: OK", "series: Sales:3" }, log);
        }

        [Fact]
        public void ASavedSeriesComesBackWithItsRowsWhenTheProjectIsOpened()
        {
            string folder = Path.Combine(Path.GetTempPath(), "tm-series-project");
            string project = Path.Combine(folder, "Shop", "Shop.mprp");
            // The step runs in the program's own domain: the path goes there in the environment.
            Environment.SetEnvironmentVariable("TM_TEST_PROJECT", project);
            try
            {
                var log = WithSales(form =>
                {
                    if (NewProject(form))
                        return null;
                    if (Imported(form))
                    {
                        Later(form, () =>
                        {
                            Directory.CreateDirectory(Path.GetDirectoryName(Environment.GetEnvironmentVariable("TM_TEST_PROJECT")));
                            FileActionSaveAction.SelectedFilePath = Environment.GetEnvironmentVariable("TM_TEST_PROJECT");
                            new FileActionSaveAction().Execute(form);
                            form.Close();
                        });
                        return "saved: " + Series();
                    }
                    return ImportSales(form);
                });
                Assert.Equal("saved: Sales:3", log.Last());
                Assert.True(File.Exists(Path.Combine(folder, "Shop", "Shop.vdb3")));

                _stage = 0;
                log = ProgramRun.Run(form =>
                {
                    if (form.GetType().Name == "LicenceReminderDlg")
                        ((Button)ProgramRun.Find(form, "btnRegisterLater")).PerformClick();
                    else if (form is MainApplicationForm && _stage == 0 && Application.OpenForms.Count == 1 && DataManager.Instance.DataSeriesManager.Series.Any())
                    {
                        _stage++;
                        form.BeginInvoke(new Action(form.Close));
                        var sales = DataManager.Instance.DataSeriesManager.Series.First();
                        return "opened: " + Series() + " " + string.Join(",", sales.DataRows.Select(r => r["Sales"]));
                    }
                    return null;
                }, project);
                Assert.Equal(new[] { "opened: Sales:3 10,20.5,30" }, log);
            }
            finally
            {
                if (Directory.Exists(folder))
                    Directory.Delete(folder, true);
                File.Delete(Path.Combine(ProgramRun.Folder, "midavik.rpfs"));
            }
        }

        /// <summary>The OLAP panel's lines, as its pivot grid shows them, cells joined by "|".</summary>
        private static string Pivot(Form main)
        {
            var grid = AllControls(AllControls(main).OfType<Midavik.Plugins.OLAP.OLAP>().First()).OfType<DataGridView>().First();
            return string.Join(" / ", grid.Rows.Cast<DataGridViewRow>().Select(r => string.Join("|", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value))));
        }

        [Fact]
        public void TheOlapPanelPivotsTheImportedUnitSeriesByLevelThenUnit()
        {
            var log = WithSales(form =>
            {
                if (NewProject(form))
                    return null;
                if (Imported(form))
                {
                    // The panel rebuilds on its own timer once the series list has changed.
                    _stage++;
                    return null;
                }
                if (form is MainApplicationForm && _stage == 10)
                {
                    _stage++;
                    form.BeginInvoke(new Action(form.Close));
                    return Pivot(form);
                }
                ImportSales(form);
                return null;
            });
            Assert.Equal(new[] { "Unassigned||60.50 / |Alder|10.00 / |Birch|20.50 / |Cedar|30.00 / |Dogwood|0.00 / |Elm|0.00 / |Fir|0.00 / |Ginkgo|0.00 / "
                + "|Hazel|0.00 / |Ivy|0.00 / |Juniper|0.00 / |Larch|0.00 / |Maple|0.00 / Grand Total||60.50" }, log);
        }

        /// <summary>
        /// Answers Mono's own file dialog (the form of a CommonDialog) with the given path, once the
        /// dialog's folder listing thread is done (it fails on a closed dialog).
        /// </summary>
        private static bool AnswerFile(Form form, string path)
        {
            if (form.GetType().Name != "DialogForm")
                return false;
            const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Instance;
            var dialog = form.GetType().GetField("owner", Any).GetValue(form);
            var files = typeof(FileDialog).GetField("vfs", Any).GetValue(dialog);
            var listing = (System.Threading.Thread)files.GetType().GetField("worker", Any).GetValue(files);
            if (listing != null && listing.IsAlive)
                return true;
            ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Any).GetValue(dialog)).Text = path;
            Later(form, ((Button)typeof(FileDialog).GetField("openSaveButton", Any).GetValue(dialog)).PerformClick);
            return true;
        }

        [Fact]
        public void TheDatabaseAdministratorListsViewsAndDeletesTheProjectSeries()
        {
            // Mono's file dialog stops with a message while the desktop folder does not exist.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
            var log = WithSales(form =>
            {
                if (NewProject(form))
                    return null;
                if (Imported(form))
                {
                    Later(form, () => new DataActionDataBaseAdmin().Execute(form));
                    return null;
                }
                if (form is DatabaseAdminDlg && _stage == 10)
                {
                    Later(form, ProgramRun.Find(form, "edProjectDatabase").Controls.OfType<Button>().First().PerformClick);
                    return null;
                }
                if (_stage == 11)
                {
                    // The project database is the working copy the program keeps in its working folder.
                    var folder = new DirectoryInfo(ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpFolder);
                    AnswerFile(form, Path.Combine(folder.FullName, folder.Name + "___tmp.vdb3"));
                    return null;
                }
                if (form is DatabaseAdminDlg && _stage == 12 && Application.OpenForms[Application.OpenForms.Count - 1] == form)
                {
                    var names = (ComboBox)ProgramRun.Find(form, "cbDataSeriesName");
                    Click(form, "btnViewDataSeries");
                    return string.Join(",", names.Items.Cast<object>()) + " " + ProgramRun.Find(form, "edDataSeriesType").Text;
                }
                if (form is DatabaseAdminDlg && _stage == 13)
                {
                    var view = (GridView)AllControls(form).OfType<GridControl>().First().MainView;
                    Click(form, "btnDelDataSeries");
                    return string.Join(",", view.Columns.Cast<GridColumn>().Select(c => c.Caption)) + " rows:" + view.RowCount;
                }
                if (_stage == 14 && form.GetType().Name.Contains("MessageBox"))
                {
                    Later(form, AllControls(form).OfType<Button>().First(b => b.Text == "Yes").PerformClick);
                    return null;
                }
                if (form is DatabaseAdminDlg && _stage == 15 && Application.OpenForms[Application.OpenForms.Count - 1] == form)
                {
                    Later(form, form.Close);
                    return "left: " + ((ComboBox)ProgramRun.Find(form, "cbDataSeriesName")).Items.Count + " series: " + Series();
                }
                if (form is MainApplicationForm && _stage == 16 && !Application.OpenForms.OfType<Form>().Any(f => f.Modal))
                {
                    _stage++;
                    form.BeginInvoke(new Action(form.Close));
                    return null;
                }
                ImportSales(form);
                return null;
            });
            Assert.Equal(new[] { "Sales Units", "ID,Unit_Code <Unit code>,Sales <Value 12 05>,Unit_ID <Value 12> rows:3", "left: 0 series: " }, log);
        }

        [Fact]
        public void AnEmptySeriesIsAddedByNameAndAnEmptyNameIsRefused()
        {
            var log = WithNewProject(form =>
            {
                if (NewProject(form))
                    return null;
                var main = form as MainApplicationForm;
                if (main != null && _stage == 3)
                {
                    Later(main, () => new DataActionAddEmptySeries().Execute(main));
                    return null;
                }
                if (form.Name == "AddSeriesDlg" && (_stage == 4 || _stage == 6))
                {
                    ProgramRun.Find(form, "txtSeriesName").Text = _stage == 4 ? "" : "Visits";
                    Click(form, "btnAdd");
                    return null;
                }
                if (form.GetType().Name.Contains("MessageBox") && _stage == 5)
                {
                    Later(form, form.Close);
                    return "refused: " + form.Text;
                }
                if (main != null && _stage == 7 && !Application.OpenForms.OfType<Form>().Any(f => f.Modal))
                {
                    _stage++;
                    main.BeginInvoke(new Action(main.Close));
                    return "series: " + Series();
                }
                return null;
            });
            Assert.Equal(new[] { "refused: Series name", "series: Visits:0" }, log);
        }
    }
}
