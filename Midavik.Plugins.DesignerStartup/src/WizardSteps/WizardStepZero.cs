/*
 * First wizard step, where the user chooses to open an existing document, create a new one, or
 * restore a previous session picked from a list of recent projects. Any change of radio button
 * updates which of Next and Finish are active and re-checks validity. DeactivateStep writes the
 * chosen option, the show-at-startup flag and the selected recent file path into the wizard data.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Midavik.Plugins.DesignerStartup.WizardControls;
using Midavik.Framework.LangTransRes;

namespace Midavik.Plugins.DesignerStartup.WizardSteps
{
    public partial class WizardStepZero : StepControl
    {
        public WizardStepZero()
        {
            InitializeComponent();

            _rbCreateNewDocument.Text = LangTransManager.GetLangTrans(LangTransIds.WizardStepZero_RadioCreateNewDocument);
            _rbOpenExistingDocument.Text = LangTransManager.GetLangTrans(LangTransIds.WizardStepZero_RadioOpenExistingDocument);
            _rbRestoreSession.Text = LangTransManager.GetLangTrans(LangTransIds.WizardStepZero_RadioRestoreSession);
            _showDialogAtStartup.Text = LangTransManager.GetLangTrans(LangTransIds.WizardStepZero_CheckboxShowDialogAtStartup);

            // Hooks every radio button inside the panel, so a radio button added to that panel
            // also triggers SetButtons.
            foreach (Control control in _radioButtonsPanel.Controls)
            {
                RadioButton rb = control as RadioButton;
                if (null != rb)
                    rb.CheckedChanged += new EventHandler(RadioButton_CheckedChanged);
            }

            _comboPreviousSessions.Items.Clear();
            foreach (string filePath in WizardData.RecentProjects())
            {
                _comboPreviousSessions.Items.Add(filePath);
            }
            // Preselects the first recent project, so Restore is valid at once whenever any recent
            // project exists.
            if (0 < _comboPreviousSessions.Items.Count) _comboPreviousSessions.SelectedIndex = 0;
        }

        void RadioButton_CheckedChanged(object sender, EventArgs e)
        {
            SetButtons();
        }

        private void SetButtons()
        {
            // Create new gets NextFinishInactive; the other two options get NextInactiveFinish.
            if (_rbCreateNewDocument.Checked) PerformWizardShownButtonsChanged(WizardShownButtons.NextFinishInactive);
            else PerformWizardShownButtonsChanged(WizardShownButtons.NextInactiveFinish);
            PerformIsNextStepValid(IsNextStepValid);
        }

        public override void ActivateStep()
        {
            base.ActivateStep();

            SetButtons();

            // The checkbox is loaded from the wizard data on each activation and written back in
            // DeactivateStep.
            _showDialogAtStartup.Checked = AssignedWizardData.ShowDialogNextStartup;
        }

        public override string StepDescription
        {
            get { return LangTransManager.GetLangTrans(LangTransIds.WizardStepDescription_StepZero); }
        }

        public override void DeactivateStep()
        {
            base.DeactivateStep();

            // Create new is the fallback when neither of the other two buttons is checked.
            if (_rbOpenExistingDocument.Checked)
                AssignedWizardData.StartupOpt = WizardData.StartOption.OpenExistingTerritory;
            else if (_rbRestoreSession.Checked)
                AssignedWizardData.StartupOpt = WizardData.StartOption.RestorePreviousSession;
            else
                AssignedWizardData.StartupOpt = WizardData.StartOption.CreateNewTerritory;

            AssignedWizardData.ShowDialogNextStartup = _showDialogAtStartup.Checked;

            // With no selected recent project, the path is stored as an empty string rather than
            // null.
            if (-1 == _comboPreviousSessions.SelectedIndex)
                AssignedWizardData.RecentFilePath = string.Empty;
            else
                AssignedWizardData.RecentFilePath = _comboPreviousSessions.SelectedItem as string;
        }

        private void _comboPreviousSessions_SelectedIndexChanged(object sender, EventArgs e)
        {
            PerformIsNextStepValid(IsNextStepValid);
        }

        public override bool IsNextStepValid
        {
            get 
            {
                // Invalid only when Restore is chosen with no previous session selected; the other
                // options need no selection.
                return -1 < _comboPreviousSessions.SelectedIndex || !_rbRestoreSession.Checked;
            }
        }
    }
}
