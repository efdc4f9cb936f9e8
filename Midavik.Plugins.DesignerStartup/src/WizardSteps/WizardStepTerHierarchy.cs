/*
 * Wizard step for editing a list of level names and unit counts kept in the wizard data's
 * Name2unitCount list. AssignWizardData rebuilds a two-column table: a header row, then one row of
 * text boxes per entry. DeactivateStep copies the edited names and counts back by position, but
 * only while the table's row count still matches the list. Each edit of a count box runs
 * DisableEnableTextBoxes again, which enables rows from the bottom up to the first count that is
 * not a positive integer and disables every row above it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Midavik.Plugins.DesignerStartup.WizardControls;
using Midavik.Framework.LangTransRes;
using System.Drawing;
using System.Globalization;

namespace Midavik.Plugins.DesignerStartup.WizardSteps
{
    public partial class WizardStepTerHierarchy : StepControl
    {
        public WizardStepTerHierarchy()
        {
            InitializeComponent();
        }

        public override void ActivateStep()
        {
            base.ActivateStep();

            // This step offers Back and Finish but not Next.
            PerformWizardShownButtonsChanged(WizardShownButtons.BackFinish);

            // Refreshes which rows are enabled and whether Next is valid, based on the rows the
            // table holds now.
            DisableEnableTextBoxes();

            _lblName.Text = LangTransManager.GetLangTrans(LangTransIds.WizardStepHierarchy_LabelLevelName);
            _lblCount.Text = LangTransManager.GetLangTrans(LangTransIds.WizardStepHierarchy_LabelLevelCount);
        }

        public override string StepDescription
        {
            get { return LangTransManager.GetLangTrans(LangTransIds.WizardStepDescription_StepTerHierarchy); }
        }

        public override void AssignWizardData(WizardData wizardData)
        {
            base.AssignWizardData(wizardData);

            // Strips every row below the header and resets the row styles to a single 20-pixel
            // header row. After one pass RowCount is 1, so the body runs at most once.
            while (_tablePanel.RowCount > 1)
            {
                // Walks a snapshot of the controls, so removing and disposing rows does not alter
                // the collection being walked.
                foreach (Control c in _tablePanel.Controls.Cast<Control>().ToList())
                {
                    if (_tablePanel.GetRow(c) > 0)
                    {
                        _tablePanel.Controls.Remove(c);
                        c.Dispose();
                    }
                }
                _tablePanel.RowCount = 1;
                _tablePanel.RowStyles.Clear();
                RowStyle rs = new RowStyle(SizeType.Absolute, 20);
                _tablePanel.RowStyles.Add(rs);
            }

            // One header row plus one row per entry, so entry i lives in table row i + 1.
            _tablePanel.RowCount = wizardData.Name2unitCount.Count + 1;

            for (int i = 0; i < wizardData.Name2unitCount.Count; i++)
            {
                TextBox txtName = new TextBox(); txtName.Text = wizardData.Name2unitCount[i].Key;
                // Counts are written with the invariant culture to match the invariant parse used
                // when they are read back.
                TextBox txtCount = new TextBox(); txtCount.Text = wizardData.Name2unitCount[i].Value.ToString(CultureInfo.InvariantCulture);
                _tablePanel.Controls.Add(txtName, 0, i + 1);
                _tablePanel.Controls.Add(txtCount, 1, i + 1);
                txtName.Visible = txtCount.Visible = true;
                txtName.Width = 193; txtCount.Width = 70; txtCount.TextAlign = HorizontalAlignment.Right;
                // Only count boxes are hooked, so editing a name does not re-evaluate which rows
                // are enabled.
                txtCount.TextChanged += new EventHandler(NumberChanged);
                RowStyle rs = new RowStyle(SizeType.Absolute, 24);
                _tablePanel.RowStyles.Add(rs);
            }

            // Height grows 24 pixels per data row from a base of 28; for three entries it is 28 +
            // 72 = 100.
            _tablePanel.Size = new Size(275, 28 + 24 * wizardData.Name2unitCount.Count);
        }

        public override void DeactivateStep()
        {
            base.DeactivateStep();

            // The copy below is positional, so it runs only when the rows still equal the entries
            // plus the header.
            if (_tablePanel.RowCount != AssignedWizardData.Name2unitCount.Count + 1)
                return;

            for (int i = 0; i < AssignedWizardData.Name2unitCount.Count; i++)
            {
                TextBox txtCount = _tablePanel.GetControlFromPosition(1, i + 1) as TextBox;
                TextBox txtName = _tablePanel.GetControlFromPosition(0, i + 1) as TextBox;
                if (null != txtName && null != txtCount)
                {
                    txtCount.Enabled = true;
                    // Text that does not parse as an integer leaves count at 0, and negative
                    // values are clamped to 0, so every stored count is zero or more.
                    int count = 0;
                    try
                    {
                        count = Convert.ToInt32(txtCount.Text, CultureInfo.InvariantCulture);
                    }
                    catch { }
                    // The name is also read from its text box, so edited level names replace the
                    // original keys.
                    AssignedWizardData.Name2unitCount[i] = new KeyValuePair<string, int>(txtName.Text, count <= 0 ? 0 : count);
                }
            }
        }

        private void NumberChanged(object sender, EventArgs e)
        {
            DisableEnableTextBoxes();
        }

        public override bool IsNextStepValid
        {
            get
            {
                // Only the last data row is checked, and Next is refused when its count is not a
                // positive integer. With no data rows, the step counts as valid.
                int row = _tablePanel.RowCount - 1;
                if (1 <= row)
                {
                    TextBox txtCount = _tablePanel.GetControlFromPosition(1, row) as TextBox;
                    if (null != txtCount)
                    {
                        int count = 0;
                        try
                        {
                            count = Convert.ToInt32(txtCount.Text, CultureInfo.InvariantCulture);
                        }
                        catch { }
                        if (0 >= count)
                            return false;
                    }
                }

                return true;
            }
        }

        private void DisableEnableTextBoxes()
        {
            // Enables rows from the last one upward. The loop stops at the first count, seen from
            // the bottom, that is not a positive integer, and row keeps that index. If every count
            // is valid, the loop ends with row at 0.
            int row = _tablePanel.RowCount - 1;
            for (; row >= 1; row--)
            {
                TextBox txtCount = _tablePanel.GetControlFromPosition(1, row) as TextBox;
                TextBox txtName = _tablePanel.GetControlFromPosition(0, row) as TextBox;
                if (null != txtName)
                    txtName.Enabled = true;
                if (null != txtCount)
                {
                    txtCount.Enabled = true;
                    int count = 0;
                    try
                    {
                        count = Convert.ToInt32(txtCount.Text, CultureInfo.InvariantCulture);
                    }
                    catch { }
                    if (0 >= count)
                        break;
                }
            }
            // False is passed only when the stop happened on the last row, or when there are no
            // data rows (row and RowCount - 1 are both 0). Example: with four data rows and row 3
            // holding "abc", row stops at 3, and 3 != 4 passes true.
            PerformIsNextStepValid(row != _tablePanel.RowCount - 1);

            // Starts just above the stopping row: stopping at 3 disables rows 2 and 1. When every
            // count is valid, row becomes -1 and nothing is disabled.
            row--;
            // disable all the rest after the first not valid number
            for (; row >= 1; row--)
            {
                TextBox txtCount = _tablePanel.GetControlFromPosition(1, row) as TextBox;
                TextBox txtName = _tablePanel.GetControlFromPosition(0, row) as TextBox;
                if (null != txtName)
                    txtName.Enabled = false;
                if (null != txtCount)
                    txtCount.Enabled = false;
            }
        }
    }
}
