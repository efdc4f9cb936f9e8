/*
 * Drives the program through its data series features, one test per scenario, each by running
 * tm.exe through ProgramRun with a step that the run's timer hands every visible form. The static
 * _stage counter picks what the step does with which form. Later, LoadFile and the closing steps
 * advance it as soon as an action is queued, so a form shown over several ticks is acted on once
 * and the next stage waits for the next form. ProgramRun.NewProject takes stages 0 to 2 in most
 * tests, files written under Dir feed the import dialog, and the notes the steps return are
 * compared with an expected log.
 */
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
        /// <summary>
        /// The step and every helper it calls run in the program's domain, so this counter lives
        /// there, and each run's new domain starts it at zero.
        /// </summary>
        private static int _stage;
        // Both application domains compute the same paths; statics set in one aren't seen in the other.
        // The process id keeps runs of other checkouts at the same time out of it.
        private static readonly string Dir = Path.Combine(Path.GetTempPath(), "tm-series-tests-" + System.Diagnostics.Process.GetCurrentProcess().Id);

        /// <summary>
        /// Queues the action on the form's thread instead of running it in the tick, since an
        /// action that shows a modal dialog would not return until that dialog closed; the stage is
        /// raised first, so ticks before the action runs already see the next stage and do not
        /// queue it again.
        /// </summary>
        private static void Later(Form form, Action action)
        {
            _stage++;
            form.BeginInvoke(action);
        }

        private static void Click(Form form, string name)
        {
            // Takes the first visible control of that name at any depth, so a hidden button of the
            // same name is passed over; First throws when none is found, and the run logs the
            // error and closes its forms.
            Later(form, ((Button)ProgramRun.AllControls(form).First(c => c.Name == name && c.Visible)).PerformClick);
        }

        private static string Message(Form box)
        {
            // Reads the message box form's private msgbox_text field, so the note holds the
            // message itself rather than the caption, for example "message: The data has been
            // imported.".
            return "message: " + box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
        }

        /// <summary>
        /// Code and Sales of three units, as .csv, or as a workbook written by NPOI (.xlsx, .xls).
        /// </summary>
        private static void WriteSales(string file)
        {
            // A header row, then three units whose sales add up to 60.5, the total the OLAP test
            // expects.
            string[][] rows = { new[] { "Code", "Sales" }, new[] { "U01", "10" }, new[] { "U02", "20.5" }, new[] { "U03", "30" } };
            if (file.EndsWith(".csv"))
            {
                // One comma-separated line per row, with no quoting, as no value holds a comma.
                File.WriteAllLines(file, rows.Select(r => string.Join(",", r)));
                return;
            }
            // Any name not ending in .xlsx, here .xls, gets the older binary workbook.
            NPOI.SS.UserModel.IWorkbook book = file.EndsWith(".xlsx") ? (NPOI.SS.UserModel.IWorkbook)new NPOI.XSSF.UserModel.XSSFWorkbook() : new NPOI.HSSF.UserModel.HSSFWorkbook();
            var sheet = book.CreateSheet("Sales");
            for (int r = 0; r < rows.Length; r++)
            {
                // The code column is written as text in every row.
                sheet.CreateRow(r).CreateCell(0).SetCellValue(rows[r][0]);
                // The header stays text while the sales become numeric cells, parsed with the
                // invariant culture so "20.5" gives 20.5 whatever the machine's culture.
                if (r == 0)
                    sheet.GetRow(r).CreateCell(1).SetCellValue(rows[r][1]);
                else
                    sheet.GetRow(r).CreateCell(1).SetCellValue(double.Parse(rows[r][1], System.Globalization.CultureInfo.InvariantCulture));
            }
            // File.Create truncates a file of the same name, and the stream is disposed once the
            // workbook is written.
            using (var stream = File.Create(file))
                book.Write(stream);
        }

        private static string Series()
        {
            // Each series as name:row count, joined by commas; with no series the result is empty,
            // so "series: " + Series() + " " gives the "series:  " that opens the expected log of
            // ASecondImportExpandsOrReplacesTheSeries.
            return string.Join(",", DataManager.Instance.DataSeriesManager.Series.Select(s => s.Name + ":" + s.DataRows.Count()));
        }


        /// <summary>
        /// What the import dialog's file box does once its file dialog has returned the file
        /// (Mono's file dialog takes no typed path): the manager loads it and the sheets are shown.
        /// </summary>
        private static void LoadFile(DataImportDlg dlg)
        {
            // This runs at once rather than through Later, so it raises the stage itself and the
            // next tick sees the loaded sheet.
            _stage++;
            // Single throws unless exactly one sales.* file is in Dir, so each test keeps one
            // import file there, whatever its extension.
            string file = Directory.GetFiles(Dir, "sales.*").Single();
            // The file box shows the path as it would after its own file dialog.
            ProgramRun.Find(dlg, "edImportFile").Text = file;
            Manager(dlg).LoadImportFile(file);
            // Both private methods are called in this order after the load, so the table controls
            // and the dialog's button states follow the new file.
            foreach (string method in new[] { "RefreshTableControls", "UpdateControlsStates" })
                typeof(DataImportDlg).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dlg, null);
        }

        private static DataImportGuiManager Manager(Form dlg)
        {
            // The dialog's manager sits in a private field; its ColDataArr holds the column
            // settings of each loaded table.
            return (DataImportGuiManager)typeof(DataImportDlg).GetField("_diGuiManager", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dlg);
        }

        /// <summary>
        /// Imports the .csv file as the units series "Sales" from stage 3 on, noting each step;
        /// Imported is true once the import is done and the main window is back (stage 9).
        /// </summary>
        private static string ImportSales(Form form)
        {
            var main = form as MainApplicationForm;
            // Each of stages 3 to 8 answers one form, and the matching branch raises the stage
            // through Later, Click or LoadFile, so later ticks move on to the next form.
            if (main != null && _stage == 3)
            {
                Later(main, () => new DataActionDataImport().Execute(main));
                // The note is taken before the queued import runs, so it lists the series as they
                // were.
                return "series: " + Series();
            }
            if (form is ImportWizardDlg && _stage == 4)
            {
                // The units import is chosen on the wizard's first page; Next at stage 5 leads on
                // to the import dialog.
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
                // ColDataArr[0] is the first table's columns; column 0 is an ID the file does not
                // hold, so for the .csv file the note reads "ID,Code_1,Sales" and columns 1 and 2
                // are Code and Sales.
                var columns = Manager(form).ColDataArr[0];
                string note = string.Join(",", columns.Select(c => c.ColName));
                // Code becomes the unit code and Sales a decimal value, the pair a units import
                // takes.
                columns[1].ComboSel = (int)Midavik.Framework.Common.Enums.DML_DATA_TYPES.UNIT_CODE;
                columns[2].ComboSel = (int)Midavik.Framework.Common.Enums.DML_DATA_TYPES.VALUE_12_05;
                ProgramRun.AllControls(form).First(c => c.Name == "edSeriesName").Text = "Sales";
                Click(form, "btnImport");
                return note;
            }
            if (_stage == 8 && form.GetType().Name.Contains("MessageBox"))
            {
                // Every non-empty control text of the box is joined, so the note holds its message
                // and its button captions.
                string note = string.Join(" ", ProgramRun.AllControls(form).Select(c => c.Text).Where(t => !string.IsNullOrEmpty(t)));
                Later(form, form.Close);
                return "message: " + note;
            }
            // Forms outside these stages add no note.
            return null;
        }

        private static bool Imported(Form form)
        {
            // Stage 9 is reached when the result message closes at stage 8; Idle then waits for
            // the import dialog to be gone and no modal form to be left.
            return _stage == 9 && Idle(form);
        }

        /// <summary>The main window, with no import dialog and no other modal one open.</summary>
        private static bool Idle(Form form)
        {
            // Modal is checked on every open form, so a dialog whose close was queued but not yet
            // done keeps the main window from counting as idle.
            return form is MainApplicationForm && !Application.OpenForms.OfType<Form>().Any(f => f is DataImportDlg || f.Modal);
        }

        /// <summary>Runs the program on a new project with the .csv file of three units' sales.</summary>
        private static List<string> WithSales(Func<Form, string> step)
        {
            // Dir is filled before the run, since the step reads sales.* from it inside the
            // program's domain.
            Directory.CreateDirectory(Dir);
            WriteSales(Path.Combine(Dir, "sales.csv"));
            try
            {
                return ProgramRun.WithStartupWizard(step);
            }
            finally
            {
                // Dir and its files go after the run, failed or not, so the next test's Single
                // finds only its own file.
                Directory.Delete(Dir, true);
            }
        }

        /// <summary>
        /// An empty map position series Visits is added first; the units import then refuses an
        /// empty name, a sheet without a unit code column and the name of the other kind's series,
        /// and takes the fourth try.
        /// </summary>
        [Theory]
        [InlineData("sales.csv")]
        [InlineData("sales.xlsx")]
        [InlineData("sales.xls")]
        public void AUnitsImportMakesANewSeriesAndBadChoicesAreRefused(string name)
        {
            Directory.CreateDirectory(Dir);
            WriteSales(Path.Combine(Dir, name));
            // The bytes as written are kept, to check after the run that the import left the file
            // unchanged.
            byte[] written = File.ReadAllBytes(Path.Combine(Dir, name));
            try
            {
                var log = ProgramRun.WithStartupWizard(form =>
                {
                    // True means the form still belongs to the start, so nothing else acts until
                    // the new project is open at stage 3.
                    if (ProgramRun.NewProject(form, _stage, Later))
                        return null;
                    var main = form as MainApplicationForm;
                    bool idle = Idle(form);
                    // Stage 3 adds the empty series Visits first, so that a units import named
                    // Visits can be refused later.
                    if (main != null && _stage == 3)
                        Later(main, () => new DataActionAddEmptySeries().Execute(main));
                    else if (form.Name == "AddSeriesDlg" && _stage == 4)
                    {
                        ProgramRun.Find(form, "txtSeriesName").Text = "Visits";
                        Click(form, "btnAdd");
                    }
                    else if (idle && _stage == 5)
                    {
                        // Stage 5 comes once the add dialog is gone; the note, "series: Visits:0",
                        // is taken before the import starts.
                        Later(main, () => new DataActionDataImport().Execute(main));
                        return "series: " + Series();
                    }
                    else if (form is ImportWizardDlg && _stage == 6)
                        Click(form, "btnImportDataToUnits");
                    else if (form is ImportWizardDlg && _stage == 7)
                        Click(form, "btnNext");
                    else if (form is DataImportDlg && _stage == 8)
                    {
                        LoadFile((DataImportDlg)form);
                        // LoadFile has already raised the stage to 9, and the column names are
                        // noted from the loaded sheet.
                        return string.Join(",", Manager(form).ColDataArr[0].Select(c => c.ColName));
                    }
                    else if (form is DataImportDlg && _stage >= 9 && _stage <= 15 && _stage % 2 == 1)
                    {
                        // The tries: no name; no unit code column; the map position series' name; right.
                        int attempt = (_stage - 9) / 2;
                        // The tries come at stages 9, 11, 13 and 15, each click raising the stage
                        // to the even stage of its message box; attempt runs 0 to 3, for example
                        // stage 13 gives (13 - 9) / 2 = 2, the name Visits.
                        var columns = Manager(form).ColDataArr[0];
                        // Only the second try types Code as text, leaving the sheet with no unit
                        // code column.
                        columns[1].ComboSel = (int)(attempt == 1 ? Midavik.Framework.Common.Enums.DML_DATA_TYPES.TEXT : Midavik.Framework.Common.Enums.DML_DATA_TYPES.UNIT_CODE);
                        columns[2].ComboSel = (int)Midavik.Framework.Common.Enums.DML_DATA_TYPES.VALUE_12_05;
                        ProgramRun.AllControls(form).First(c => c.Name == "edSeriesName").Text = new[] { "", "Sales", "Visits", "Sales" }[attempt];
                        Click(form, "btnImport");
                    }
                    else if (form.GetType().Name.Contains("MessageBox") && _stage >= 10 && _stage <= 16 && _stage % 2 == 0)
                    {
                        // The boxes at stages 10, 12 and 14 are refusals and the one at 16 the
                        // success; closing each brings the stage to the odd stage of the next try.
                        Later(form, form.Close);
                        return Message(form);
                    }
                    else if (idle && _stage == 17)
                    {
                        // The stage is raised here because the close is queued directly and not
                        // through Later, so it is queued only once.
                        _stage++;
                        main.BeginInvoke(new Action(main.Close));
                        // Besides the counts, the last series, the imported one, is noted in row
                        // order, 10/20.5/30 for each of the three formats.
                        return "series: " + Series() + " " + string.Join("/", DataManager.Instance.DataSeriesManager.Series.Last().DataRows.Select(r => r["Sales"]));
                    }
                    return null;
                });
                // The .xlsx and .xls files give the same notes as the .csv one, column names and
                // values included.
                Assert.Equal(new[] { "series: Visits:0", "ID,Code_1,Sales", "message: Enter a name for the series.", "message: No column is chosen for the obligatory fields.",
                    "message: The series name is already used.", "message: The data has been imported.", "series: Visits:0,Sales:3 10/20.5/30" }, log);
                // The import only reads the file: a workbook opened for writing is written back on close.
                Assert.Equal(written, File.ReadAllBytes(Path.Combine(Dir, name)));
            }
            finally
            {
                Directory.Delete(Dir, true);
            }
        }

        /// <summary>
        /// Units imports into Sales: two rows; three more with Expand; one with Replace; a Replace
        /// whose table the database refuses keeps the stored series. The series name comes
        /// prefilled with the existing units series.
        /// </summary>
        [Fact]
        public void ASecondImportExpandsOrReplacesTheSeries()
        {
            // Dir starts empty; each import writes its own sales.csv at its load step.
            Directory.CreateDirectory(Dir);
            try
            {
                var log = ProgramRun.WithStartupWizard(form =>
                {
                    if (ProgramRun.NewProject(form, _stage, Later))
                        return null;
                    var main = form as MainApplicationForm;
                    // From stage 3 on every import takes six stages; for example stage 16 gives
                    // import 2, step 1, the wizard's first page of the third import.
                    int import = (_stage - 3) / 6, step = (_stage - 3) % 6;
                    // Step 0 waits for the idle main window; import < 4 keeps stage 27, which also
                    // gives step 0, from starting a fifth import.
                    if (step == 0 && Idle(form) && import < 4)
                    {
                        Later(main, () => new DataActionDataImport().Execute(main));
                        // Each row is noted as Unit_Code=Sales before the import runs; the first
                        // note reads "series:  " as no series exists yet.
                        return "series: " + Series() + " " + string.Join("/", DataManager.Instance.DataSeriesManager.Series.SelectMany(s => s.DataRows).Select(r => r["Unit_Code"] + "=" + r["Sales"]));
                    }
                    // The fourth import can't create its table (the sheet's Id beside the import's ID):
                    // the database's error, then the import's, and the dialog is closed; the stored
                    // series stays.
                    if (form.GetType().Name.Contains("MessageBox") && (_stage == 26 || _stage == 27))
                    {
                        // Stage 26 is the database's error and 27 the import's; only the second is
                        // noted, and closing each through Later raises the stage.
                        string note = _stage == 27 ? Message(form) : null;
                        Later(form, form.Close);
                        return note;
                    }
                    // Stage 28 closes the import dialog left open by the failure, raising the
                    // stage to 29.
                    if (form is DataImportDlg && _stage == 28)
                        Later(form, form.Close);
                    else if (_stage == 29 && Idle(form))
                    {
                        _stage++;
                        main.BeginInvoke(new Action(main.Close));
                        // The series is read back from the project database rather than the loaded
                        // list, so the note shows what the failed Replace left stored: U06=6.
                        return "stored: " + string.Join("/", DataMediator.Instance.GetProjDataSeries("Sales").Rows.Cast<System.Data.DataRow>().Select(r => r["Unit_Code"] + "=" + r["Sales"]));
                    }
                    if (form is ImportWizardDlg && step == 1)
                        Click(form, "btnImportDataToUnits");
                    else if (form is ImportWizardDlg && step == 2)
                    {
                        ((DevExpress.XtraEditors.RadioGroup)ProgramRun.AllControls(form).First(c => c.Name == "gbReplaceOrExpand")).SelectedIndex = import == 1 ? 1 : 0;
                        // Index 1, chosen only for the second import, is the one the expected log
                        // shows growing the series from 2 to 5 rows; index 0, taken by the others,
                        // lets the third shrink it to 1 row.
                        Click(form, "btnNext");
                    }
                    else if (form is DataImportDlg && step == 3)
                    {
                        // Each import writes its own file by index; the fourth has an Id column,
                        // typed as a value at step 4, which brings the failure at stages 26 and
                        // 27.
                        File.WriteAllText(Path.Combine(Dir, "sales.csv"), new[] { "Code,Sales\nU01,1\nU02,2\n", "Code,Sales\nU03,3\nU04,4\nU05,5\n", "Code,Sales\nU06,6\n", "Code,Sales,Id\nU07,7,1\n" }[import]);
                        LoadFile((DataImportDlg)form);
                    }
                    else if (form is DataImportDlg && step == 4)
                    {
                        var columns = Manager(form).ColDataArr[0];
                        columns[1].ComboSel = (int)Midavik.Framework.Common.Enums.DML_DATA_TYPES.UNIT_CODE;
                        columns[2].ComboSel = (int)Midavik.Framework.Common.Enums.DML_DATA_TYPES.VALUE_12;
                        // Only the fourth import's file has a fourth column.
                        if (import == 3)
                            columns[3].ComboSel = (int)Midavik.Framework.Common.Enums.DML_DATA_TYPES.VALUE_12;
                        // Only the first import names the series; the later ones keep the name the
                        // dialog prefills, so they all go into Sales.
                        if (import == 0)
                            ProgramRun.AllControls(form).First(c => c.Name == "edSeriesName").Text = "Sales";
                        Click(form, "btnImport");
                    }
                    else if (form.GetType().Name.Contains("MessageBox") && step == 5 && import < 3)
                    {
                        // The success messages of imports 0 to 2 close at step 5, which raises the
                        // stage to the next import's step 0.
                        Later(form, form.Close);
                        return Message(form);
                    }
                    return null;
                });
                Assert.Equal(new[] { "series:  ", "message: The data has been imported.", "series: Sales:2 U01=1/U02=2", "message: The data has been imported.",
                    "series: Sales:5 U01=1/U02=2/U03=3/U04=4/U05=5", "message: The data has been imported.", "series: Sales:1 U06=6", "message: The data could not be imported.", "stored: U06=6" }, log);
            }
            finally
            {
                Directory.Delete(Dir, true);
            }
        }

        [Fact]
        public void ASavedSeriesComesBackWithItsRowsWhenTheProjectIsOpened()
        {
            // A fixed folder under the temp folder; it is removed at the end if it was made.
            string folder = Path.Combine(Path.GetTempPath(), "tm-series-project");
            string project = Path.Combine(folder, "Shop", "Shop.mprp");
            // The step runs in the program's own domain: the path goes there in the environment.
            Environment.SetEnvironmentVariable("TM_TEST_PROJECT", project);
            try
            {
                var log = WithSales(form =>
                {
                    if (ProgramRun.NewProject(form, _stage, Later))
                        return null;
                    if (Imported(form))
                    {
                        // Saving and closing are queued as one action, so the save finishes before
                        // the main window closes and the run ends.
                        Later(form, () =>
                        {
                            Directory.CreateDirectory(Path.GetDirectoryName(Environment.GetEnvironmentVariable("TM_TEST_PROJECT")));
                            // The path is set on the action before Execute, and the check below
                            // finds the project's database in that folder afterwards.
                            FileActionSaveAction.SelectedFilePath = Environment.GetEnvironmentVariable("TM_TEST_PROJECT");
                            new FileActionSaveAction().Execute(form);
                            form.Close();
                        });
                        // Later raises the stage past 9, so Imported matches once and the save is
                        // queued once.
                        return "saved: " + Series();
                    }
                    // Stages below 9 import the .csv file.
                    return ImportSales(form);
                });
                Assert.Equal("saved: Sales:3", log.Last());
                // The saved project keeps its database beside it as Shop.vdb3.
                Assert.True(File.Exists(Path.Combine(folder, "Shop", "Shop.vdb3")));

                _stage = 0;
                // The second run opens the saved project from the command line, with no startup
                // wizard file, so the step handles only the reminder and the main window.
                log = ProgramRun.Run(form =>
                {
                    if (form.GetType().Name == "LicenceReminderDlg")
                        ((Button)ProgramRun.Find(form, "btnRegisterLater")).PerformClick();
                    else if (form is MainApplicationForm && _stage == 0 && Application.OpenForms.Count == 1 && DataManager.Instance.DataSeriesManager.Series.Any())
                    {
                        // The stage is raised at once so the note is taken and the close queued
                        // once; the check waits until the main window is the only form and the
                        // project's series are loaded.
                        _stage++;
                        form.BeginInvoke(new Action(form.Close));
                        var sales = DataManager.Instance.DataSeriesManager.Series.First();
                        // The rows come in stored order, giving "opened: Sales:3 10,20.5,30".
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
                // The program's folder is shared by every run, so midavik.rpfs is removed from it
                // whether or not the test passed.
                File.Delete(Path.Combine(ProgramRun.Folder, "midavik.rpfs"));
            }
        }

        /// <summary>The OLAP panel's lines, as its pivot grid shows them, cells joined by "|".</summary>
        private static string Pivot(Form main)
        {
            // The first OLAP control in the main window, then the first DataGridView inside it.
            var grid = ProgramRun.AllControls(ProgramRun.AllControls(main).OfType<Midavik.Plugins.OLAP.OLAP>().First()).OfType<DataGridView>().First();
            // Each row's cells are joined by "|", a null cell giving no text, and rows by " / ";
            // for example the Alder row reads "|Alder|10.00".
            return string.Join(" / ", grid.Rows.Cast<DataGridViewRow>().Select(r => string.Join("|", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value))));
        }

        [Fact]
        public void TheOlapPanelPivotsTheImportedUnitSeriesByLevelThenUnit()
        {
            var log = WithSales(form =>
            {
                if (ProgramRun.NewProject(form, _stage, Later))
                    return null;
                // Stage 9 only raises the stage to 10, with nothing queued, leaving the panel time
                // to rebuild before the grid is read.
                if (Imported(form))
                {
                    // The panel rebuilds on its own timer once the series list has changed.
                    _stage++;
                    return null;
                }
                // The grid is read in the same tick the close is queued, so the note is taken
                // before the main window goes.
                if (form is MainApplicationForm && _stage == 10)
                {
                    _stage++;
                    form.BeginInvoke(new Action(form.Close));
                    return Pivot(form);
                }
                // ImportSales's notes are dropped here, so the log holds only the pivot.
                ImportSales(form);
                return null;
            });
            // The level and grand totals are 10 + 20.5 + 30 = 60.50, and the template's units with
            // no row show 0.00.
            Assert.Equal(new[] { "Unassigned||60.50 / |Alder|10.00 / |Birch|20.50 / |Cedar|30.00 / |Dogwood|0.00 / |Elm|0.00 / |Fir|0.00 / |Ginkgo|0.00 / "
                + "|Hazel|0.00 / |Ivy|0.00 / |Juniper|0.00 / |Larch|0.00 / |Maple|0.00 / Grand Total||60.50" }, log);
        }

        [Fact]
        public void TheDatabaseAdministratorListsViewsAndDeletesTheProjectSeriesAndCreatesAnEmptyDatabase()
        {
            // Mono's file dialog stops with a message while the desktop folder does not exist.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
            var log = WithSales(form =>
            {
                if (ProgramRun.NewProject(form, _stage, Later))
                    return null;
                if (Imported(form))
                {
                    // Stage 9 opens the database administrator, raising the stage to 10.
                    Later(form, () => new DataActionDataBaseAdmin().Execute(form));
                    return null;
                }
                if (form is DatabaseAdminDlg && _stage == 10)
                {
                    // The first button inside the project database box opens a file dialog; its
                    // click is queued, so the dialog shows at stage 11.
                    Later(form, ProgramRun.Find(form, "edProjectDatabase").Controls.OfType<Button>().First().PerformClick);
                    return null;
                }
                if (_stage == 11)
                {
                    // The project database is the working copy the program keeps in its working folder.
                    var folder = new DirectoryInfo(ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpFolder);
                    // AnswerFile returns true without acting while the dialog's folder thread or
                    // thumbnails are busy, and raises the stage through Later only when it presses
                    // the button; at stage 11 every form is passed, as only the file dialog
                    // matches.
                    ProgramRun.AnswerFile(form, Later, Path.Combine(folder.FullName, folder.Name + "___tmp.vdb3"));
                    return null;
                }
                // The administrator must be the last open form, so the file dialog has gone before
                // its buttons are used; until then the check waits.
                if (form is DatabaseAdminDlg && _stage == 12 && Application.OpenForms[Application.OpenForms.Count - 1] == form)
                {
                    var names = (ComboBox)ProgramRun.Find(form, "cbDataSeriesName");
                    Click(form, "btnViewDataSeries");
                    // The note is taken before the queued click runs: the series names and the
                    // type, "Sales Units".
                    return string.Join(",", names.Items.Cast<object>()) + " " + ProgramRun.Find(form, "edDataSeriesType").Text;
                }
                if (form is DatabaseAdminDlg && _stage == 13)
                {
                    // The grid's view is taken before the delete click is queued; its columns and
                    // row count make the note, 3 rows.
                    var view = (GridView)ProgramRun.AllControls(form).OfType<GridControl>().First().MainView;
                    Click(form, "btnDelDataSeries");
                    return string.Join(",", view.Columns.Cast<GridColumn>().Select(c => c.Caption)) + " rows:" + view.RowCount;
                }
                if (_stage == 14 && form.GetType().Name.Contains("MessageBox"))
                {
                    // Yes confirms the deletion, raising the stage to 15.
                    Later(form, ProgramRun.AllControls(form).OfType<Button>().First(b => b.Text == "Yes").PerformClick);
                    return null;
                }
                if (form is DatabaseAdminDlg && _stage == 15 && Application.OpenForms[Application.OpenForms.Count - 1] == form)
                {
                    Click(form, "btnCreateProjDB");
                    // The count is read before the queued create runs, so it shows what the
                    // deletion left: no series in the box or in the loaded list.
                    return "left: " + ((ComboBox)ProgramRun.Find(form, "cbDataSeriesName")).Items.Count + " series: " + Series();
                }
                // Stage 16 answers the create's file dialog with new.vdb3 in Dir; other forms get
                // false from AnswerFile and fall through to ImportSales, which does nothing at
                // this stage.
                if (_stage == 16 && ProgramRun.AnswerFile(form, Later, Path.Combine(Dir, "new.vdb3")))
                    return null;
                if (form is DatabaseAdminDlg && _stage == 17 && Application.OpenForms[Application.OpenForms.Count - 1] == form)
                {
                    // A new database holds no series: the dialog stays open on it, with nothing to delete.
                    Later(form, form.Close);
                    // The note holds whether the file exists, the database box's file name, the
                    // series count and whether delete-all is enabled: "created: True new.vdb3 0
                    // False".
                    return "created: " + File.Exists(Path.Combine(Dir, "new.vdb3")) + " " + Path.GetFileName(ProgramRun.Find(form, "edProjectDatabase").Text)
                        + " " + ((ComboBox)ProgramRun.Find(form, "cbDataSeriesName")).Items.Count + " " + ProgramRun.Find(form, "btnDelAllProjSeries").Enabled;
                }
                // Stage 18 waits until the closed dialog has gone before closing the main window.
                if (form is MainApplicationForm && _stage == 18 && !Application.OpenForms.OfType<Form>().Any(f => f.Modal))
                {
                    _stage++;
                    form.BeginInvoke(new Action(form.Close));
                    return null;
                }
                // Stages below 9 import the sales file.
                ImportSales(form);
                return null;
            });
            Assert.Equal(new[] { "Sales Units", "ID,Unit_Code <Unit code>,Sales <Decimal number>,Unit_ID <Whole number> rows:3", "left: 0 series: ", "created: True new.vdb3 0 False" }, log);
        }

        /// <summary>
        /// The map position series: each row's map point and unit (a row not found is put at the
        /// map's top right corner, in no unit).
        /// </summary>
        private static string Located()
        {
            // Each series as its name, then each row as latitude,longitude@unit id, rows joined by
            // "/" and series by spaces; a row not found has an empty unit id, as in "51.5,16@".
            return string.Join(" ", DataManager.Instance.DataSeriesManager.Series.Select(s => s.Name + ":" + string.Join("/", s.DataRows.Select(r =>
                r.Coordinates.MapCoordiantes.Latitude + "," + r.Coordinates.MapCoordiantes.Longitude + "@" + r.Coordinates.GeoUnitId))));
        }

        /// <summary>
        /// Keeps the last geocoding progress dialog that got a message: it closes itself, between
        /// two of the run's ticks.
        /// </summary>
        private class ProgressWatch : IMessageFilter
        {
            /// <summary>
            /// Static in the program's domain, set by the filter and read by Counted after the
            /// dialog has closed.
            /// </summary>
            public static GeocodingProgressDlg Last;

            public bool PreFilterMessage(ref Message m)
            {
                // Every message passing the UI thread's loop is checked; a handle that is no
                // control, or a control on another form, leaves Last as it was.
                Control control = Control.FromHandle(m.HWnd);
                Last = (control == null ? null : control.FindForm() as GeocodingProgressDlg) ?? Last;
                // False lets every message be dispatched as usual.
                return false;
            }
        }

        /// <summary>
        /// What the last geocoding progress dialog counted: successes and failures.
        /// </summary>
        private static string Counted()
        {
            var dlg = ProgressWatch.Last;
            // The labels are read from the closed dialog; before any progress dialog has been seen
            // the note says so.
            return dlg == null ? "no progress dialog" : ProgramRun.Find(dlg, "lblSuccNum").Text + " located, " + ProgramRun.Find(dlg, "lblFailNum").Text + " not";
        }

        /// <summary>
        /// Shops geocoded by post code from the template's table (the first try has a text column
        /// typed as a number, which fails before any row is geocoded), then Stores by address
        /// through the local stand-in of the Google service; one row of each is not found.
        /// </summary>
        [Fact]
        public void GeocodingByPostCodeOrAddressLocatesTheRowsItFinds()
        {
            Directory.CreateDirectory(Dir);
            string addresses = Path.Combine(Dir, "addresses.txt");
            // One address line for the local map service: Karlova 1 in Praha at 50.75,15.25, the
            // point the Stores note expects for D.
            File.WriteAllText(addresses, "Praha,Karlova 1;50.75;15.25;Czechia\n");
            // The service runs under mono from the build's bin folder, on port 8196, with the
            // addresses file, and with its input and output redirected.
            var server = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("mono",
                "\"" + Path.GetFullPath(Path.Combine(ProgramRun.Folder, "..", "..", "bin", "MapServices.exe")) + "\" 8196 \"" + addresses + "\"")
            { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true });
            // Blocks until the service has written its first line of output, before the program is
            // started.
            server.StandardOutput.ReadLine();
            // Set for this process, so the program's domain sees it too; it points HTTP requests
            // at the local service's port.
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:8196");
            try
            {
                var log = ProgramRun.WithStartupWizard(form =>
                {
                    if (ProgramRun.NewProject(form, _stage, Later))
                        return null;
                    var main = form as MainApplicationForm;
                    bool idle = Idle(form);
                    // Stages 3 and 10 start the two imports from the idle main window; the note at
                    // 10 records the first geocoding's results.
                    if (idle && (_stage == 3 || _stage == 10))
                    {
                        // The filter is added once, on the UI thread at stage 3, before any
                        // progress dialog is shown.
                        if (_stage == 3)
                            Application.AddMessageFilter(new ProgressWatch());
                        string note = _stage == 3 ? null : Counted() + "; " + Located();
                        Later(main, () => new DataActionDataImport().Execute(main));
                        return note;
                    }
                    if (form is ImportWizardDlg && (_stage == 4 || _stage == 11))
                        Click(form, "btnGeocodeLocations");
                    else if (form is ImportWizardDlg && (_stage == 5 || _stage == 12))
                    {
                        ((DevExpress.XtraEditors.RadioGroup)ProgramRun.AllControls(form).First(c => c.Name == "gbGeocodeType")).SelectedIndex = _stage == 5 ? 0 : 2;
                        // The radio set above, index 0 for the first import and 2 for the second,
                        // gives the dialog titles "Geocode by post code" and "Geocode by address"
                        // that the log expects.
                        Click(form, "btnNext");
                    }
                    else if (form is DataImportDlg && (_stage == 6 || _stage == 13))
                    {
                        // Shop C's post code 99999 and store E's street are the rows the expected
                        // log shows not found.
                        File.WriteAllText(Path.Combine(Dir, "sales.csv"), _stage == 6 ? "Shop,Zip\nA,10001\nB,10006\nC,99999\n" : "Store,Street,City\nD,Karlova 1,Praha\nE,Nowhere 5,Praha\n");
                        LoadFile((DataImportDlg)form);
                        return form.Text;
                    }
                    else if (form is DataImportDlg && (_stage == 7 || _stage == 9 || _stage == 14))
                    {
                        // Stage 7 is the failing try, with column 1, the shop name, typed as a
                        // number; stage 9 retries on the same dialog with it as text and column 2
                        // as the post code.
                        var columns = Manager(form).ColDataArr[0];
                        columns[1].ComboSel = (int)(_stage == 7 ? Midavik.Framework.Common.Enums.DML_DATA_TYPES.VALUE_12 : Midavik.Framework.Common.Enums.DML_DATA_TYPES.TEXT);
                        columns[2].ComboSel = (int)(_stage == 14 ? Midavik.Framework.Common.Enums.DML_DATA_TYPES.STREET : Midavik.Framework.Common.Enums.DML_DATA_TYPES.POST_CODE);
                        // Only the address file has a third column, City.
                        if (_stage == 14)
                            columns[3].ComboSel = (int)Midavik.Framework.Common.Enums.DML_DATA_TYPES.CITY;
                        // The geocoding import names its series in a combo box, not in the units
                        // import's text box.
                        ProgramRun.AllControls(form).First(c => c.Name == "cbSeriesName").Text = _stage == 14 ? "Stores" : "Shops";
                        Click(form, "btnImport");
                    }
                    else if (form.GetType().Name.Contains("MessageBox") && _stage == 8)
                    {
                        // The failed first try's message; closing it brings the stage to 9 with
                        // the import dialog still open.
                        Later(form, form.Close);
                        return Message(form);
                    }
                    else if (idle && _stage == 15)
                    {
                        // Raised here because the close is queued directly and not through Later.
                        _stage++;
                        main.BeginInvoke(new Action(main.Close));
                        // The counts come from the second progress dialog; Located lists both
                        // series.
                        return Counted() + "; " + Located();
                    }
                    return null;
                });
                // The Shops part is the same in both notes: the second import adds Stores without
                // changing the first series.
                Assert.Equal(new[] { "Geocode by post code", "message: The data could not be imported.",
                    "2 located, 1 not; Shops:50.25,14.25@1/50.75,14.75@6/51.5,16@", "Geocode by address",
                    "1 located, 1 not; Shops:50.25,14.25@1/50.75,14.75@6/51.5,16@ Stores:50.75,15.25@7/51.5,16@" }, log);
            }
            finally
            {
                // Runs even when the test fails: the proxy is cleared, the service killed and Dir
                // removed.
                Environment.SetEnvironmentVariable("http_proxy", null);
                server.Kill();
                Directory.Delete(Dir, true);
            }
        }

        [Fact]
        public void AnEmptySeriesIsAddedByNameAndAnEmptyNameIsRefused()
        {
            var log = ProgramRun.WithStartupWizard(form =>
            {
                if (ProgramRun.NewProject(form, _stage, Later))
                    return null;
                var main = form as MainApplicationForm;
                if (main != null && _stage == 3)
                {
                    // Stage 3 opens the add dialog, raising the stage to 4.
                    Later(main, () => new DataActionAddEmptySeries().Execute(main));
                    return null;
                }
                if (form.Name == "AddSeriesDlg" && (_stage == 4 || _stage == 6))
                {
                    // Stage 4 tries an empty name, stage 6 the name Visits; each click raises the
                    // stage.
                    ProgramRun.Find(form, "txtSeriesName").Text = _stage == 4 ? "" : "Visits";
                    Click(form, "btnAdd");
                    return null;
                }
                if (form.GetType().Name.Contains("MessageBox") && _stage == 5)
                {
                    Later(form, form.Close);
                    // The caption, "Series name", is noted rather than the message text.
                    return "refused: " + form.Text;
                }
                // Stage 7 waits until no modal form is left, so the add dialog has gone before the
                // series is read.
                if (main != null && _stage == 7 && !Application.OpenForms.OfType<Form>().Any(f => f.Modal))
                {
                    _stage++;
                    main.BeginInvoke(new Action(main.Close));
                    return "series: " + Series();
                }
                return null;
            });
            // Only Visits exists afterwards, with no rows: the refused empty name added nothing.
            Assert.Equal(new[] { "refused: Series name", "series: Visits:0" }, log);
        }
    }
}
