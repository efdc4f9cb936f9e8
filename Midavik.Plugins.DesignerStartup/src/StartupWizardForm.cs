/*
 * Hosts a list of StepControl pages in one panel and moves through them by index, showing only the
 * current page. Every page is given the same WizardData through AssignWizardData, and
 * GetWizardData returns it once the dialog closes. Pages drive the footer through two events, and
 * events from any page but the current one are dropped. Back, Next and Finish call the current
 * page's DeactivateStep before moving on or closing; Cancel closes without calling it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Midavik.Framework.LangTransRes;
using Midavik.Plugins.DesignerStartup.WizardControls;
using Midavik.Plugins.DesignerStartup.WizardSteps;

namespace Midavik.Plugins.DesignerStartup
{
    /// <summary>
    /// The startup wizard: the start choice (left out when newOnly is set), the template, then the
    /// hierarchy levels, all filling one WizardData. Each step sets the shown buttons and whether
    /// it may be left forward. Finish closes the form with DialogResult.OK, Cancel with Cancel.
    /// </summary>
    public class StartupWizardForm : XtraForm
    {
        private readonly WizardData _wizardData = new WizardData();
        private readonly List<StepControl> _steps = new List<StepControl>();
        private readonly LabelControl _lblTitle = new LabelControl();
        private readonly WizardStepDescrption _stepDescription = new WizardStepDescrption();
        private readonly Panel _stepPanel = new Panel();
        private readonly SimpleButton _btnBack = new SimpleButton();
        private readonly SimpleButton _btnNext = new SimpleButton();
        private readonly SimpleButton _btnFinish = new SimpleButton();
        private readonly SimpleButton _btnCancel = new SimpleButton();
        /// <summary>
        /// Stays -1 until the constructor's ShowStep(0), so the event handlers can ignore events
        /// that arrive before any page is shown.
        /// </summary>
        private int _currentStep = -1;
        /// <summary>
        /// ShowStep does not reset this, so a page that raises no WizardShownButtonsChanged while
        /// activating keeps the previous page's buttons.
        /// </summary>
        private WizardShownButtons _shownButtons = WizardShownButtons.Next;
        private bool _isNextStepValid;

        public StartupWizardForm(bool newOnly)
        {
            Text = LangTransManager.GetLangTrans(LangTransIds.WizardTextNewDocumentWizardForm);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;
            // The footer buttons sit at x 70, 156, 242 and 328, each 80 wide with 6 pixels between
            // them, ending at 408, the same right edge as the panel (12 + 396).
            ClientSize = new Size(420, 330);

            _lblTitle.Text = LangTransManager.GetLangTrans(LangTransIds.WizardTextNewDocumentWizard);
            _lblTitle.Font = new Font(Font, FontStyle.Bold);
            _lblTitle.SetBounds(12, 12, 396, 16);
            _stepDescription.SetBounds(12, 32, 396, 64);
            _stepPanel.SetBounds(12, 104, 396, 180);
            _btnBack.Text = LangTransManager.GetLangTrans(LangTransIds.ButtonBack);
            _btnBack.SetBounds(70, 294, 80, 26);
            _btnBack.Click += _btnBack_Click;
            _btnNext.Text = LangTransManager.GetLangTrans(LangTransIds.ButtonNext);
            _btnNext.SetBounds(156, 294, 80, 26);
            _btnNext.Click += _btnNext_Click;
            _btnFinish.Text = LangTransManager.GetLangTrans(LangTransIds.ButtonFinish);
            _btnFinish.SetBounds(242, 294, 80, 26);
            _btnFinish.Click += _btnFinish_Click;
            _btnCancel.Text = LangTransManager.GetLangTrans(LangTransIds.ButtonCancel);
            _btnCancel.SetBounds(328, 294, 80, 26);
            // Cancel needs no click handler: its DialogResult closes a modal form, and
            // CancelButton maps Esc to it.
            _btnCancel.DialogResult = DialogResult.Cancel;
            CancelButton = _btnCancel;
            Controls.AddRange(new Control[] { _lblTitle, _stepDescription, _stepPanel, _btnBack, _btnNext, _btnFinish, _btnCancel });

            // With newOnly the start-choice page is skipped, so the list holds two pages instead
            // of three and index 0 is the template page.
            if (!newOnly) _steps.Add(new WizardStepZero());
            // Without the start choice the template step is the first one, so it hides Back.
            _steps.Add(new WizardStepTerUnits(newOnly));
            _steps.Add(new WizardStepTerHierarchy());
            // Data and handlers are attached before ShowStep(0), so events raised while the first
            // page activates already reach the form.
            foreach (StepControl step in _steps)
            {
                step.AssignWizardData(_wizardData);
                step.WizardShownButtonsChanged += Step_WizardShownButtonsChanged;
                step.NextStepValidChanged += Step_NextStepValidChanged;
                // Pages start hidden; ShowStep later makes exactly the current one visible.
                step.Visible = false;
                _stepPanel.Controls.Add(step);
            }
            ShowStep(0);
        }

        public WizardData GetWizardData()
        {
            return _wizardData;
        }

        private void ShowStep(int index)
        {
            _currentStep = index;
            StepControl step = _steps[index];
            foreach (StepControl s in _steps) s.Visible = s == step;
            _stepDescription.SetStepDescription(step.StepDescription);
            // Validity is read before ActivateStep, so a page that raises no NextStepValidChanged
            // starts from its own IsNextStepValid rather than the previous page's value.
            _isNextStepValid = step.IsNextStepValid;
            // The step reports its buttons and validity while it activates.
            step.ActivateStep();
            UpdateButtons();
        }

        private void UpdateButtons()
        {
            // For example, Next shows only Next, NextBack shows Back and Next, BackFinish shows
            // Back and Finish, and NextInactiveFinish shows Next and Finish.
            _btnBack.Visible = _shownButtons == WizardShownButtons.NextBack || _shownButtons == WizardShownButtons.BackFinish;
            _btnNext.Visible = _shownButtons != WizardShownButtons.BackFinish;
            _btnFinish.Visible = _shownButtons != WizardShownButtons.NextBack && _shownButtons != WizardShownButtons.Next;
            // The valid signal gates whichever of Next and Finish is the active one.
            _btnNext.Enabled = _isNextStepValid && _shownButtons != WizardShownButtons.NextInactiveFinish && _currentStep + 1 < _steps.Count;
            // Finish is not tied to visibility, so under Next or NextBack it can be enabled while
            // hidden.
            _btnFinish.Enabled = _isNextStepValid && _shownButtons != WizardShownButtons.NextFinishInactive;
        }

        private void Step_WizardShownButtonsChanged(object sender, WizardShownButtonsEventArgs e)
        {
            // Without this check, a hidden page's change would overwrite the footer state of the
            // page on screen.
            if (_currentStep < 0 || sender != _steps[_currentStep]) return;
            _shownButtons = e.ShownButtons;
            UpdateButtons();
        }

        private void Step_NextStepValidChanged(object sender, NextStepValidEventArgs e)
        {
            if (_currentStep < 0 || sender != _steps[_currentStep]) return;
            _isNextStepValid = e.IsValid;
            UpdateButtons();
        }

        private void _btnBack_Click(object sender, EventArgs e)
        {
            // Index 0 has no previous page, so the click does nothing and the page is not
            // deactivated.
            if (_currentStep <= 0) return;
            _steps[_currentStep].DeactivateStep();
            ShowStep(_currentStep - 1);
        }

        private void _btnNext_Click(object sender, EventArgs e)
        {
            // This matches the Enabled rule in UpdateButtons: there is no move past the last page.
            if (_currentStep + 1 >= _steps.Count) return;
            _steps[_currentStep].DeactivateStep();
            ShowStep(_currentStep + 1);
        }

        private void _btnFinish_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes the form when it is shown modally; the caller then reads
            // the shared WizardData through GetWizardData.
            _steps[_currentStep].DeactivateStep();
            DialogResult = DialogResult.OK;
        }
    }
}
