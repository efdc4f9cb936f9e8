/*
 * Enumerates the button layouts a wizard page can show.
 */
namespace Midavik.Plugins.DesignerStartup
{
    public enum WizardShownButtons { NextInactiveFinish, NextFinishInactive, NextBack, BackFinish, Next }
}
