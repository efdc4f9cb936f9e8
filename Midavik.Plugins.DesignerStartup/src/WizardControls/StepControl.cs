using System;
using DevExpress.XtraEditors;

namespace Midavik.Plugins.DesignerStartup.WizardControls
{
    /// <summary>
    /// Base of the startup wizard's steps. The form assigns the shared data once, activates a step
    /// when it is shown and deactivates it when it is left; the step reports which buttons it
    /// offers and whether it may be left forward through the two events.
    /// </summary>
    public class StepControl : XtraUserControl
    {
        private WizardData _assignedWizardData;

        public event EventHandler<WizardShownButtonsEventArgs> WizardShownButtonsChanged;
        public event EventHandler<NextStepValidEventArgs> NextStepValidChanged;

        public virtual void ActivateStep()
        {
        }

        public virtual void DeactivateStep()
        {
        }

        public virtual string StepDescription
        {
            get { return string.Empty; }
        }

        public virtual bool IsNextStepValid
        {
            get { return true; }
        }

        public virtual void AssignWizardData(WizardData wizardData)
        {
            _assignedWizardData = wizardData;
        }

        protected WizardData AssignedWizardData
        {
            get { return _assignedWizardData; }
        }

        protected void PerformWizardShownButtonsChanged(WizardShownButtons shownButtons)
        {
            if (WizardShownButtonsChanged != null) WizardShownButtonsChanged(this, new WizardShownButtonsEventArgs(shownButtons));
        }

        protected void PerformIsNextStepValid(bool isValid)
        {
            if (NextStepValidChanged != null) NextStepValidChanged(this, new NextStepValidEventArgs(isValid));
        }
    }

    public class WizardShownButtonsEventArgs : EventArgs
    {
        public WizardShownButtonsEventArgs(WizardShownButtons shownButtons)
        {
            ShownButtons = shownButtons;
        }

        public WizardShownButtons ShownButtons { get; private set; }
    }

    public class NextStepValidEventArgs : EventArgs
    {
        public NextStepValidEventArgs(bool isValid)
        {
            IsValid = isValid;
        }

        public bool IsValid { get; private set; }
    }
}
