/*
 * Wizard step where the user picks one territory template from a combo box, filled at construction
 * with the template names from MidavikTemplateManager. Next is allowed only while an item is
 * selected. DeactivateStep stores the chosen template info, or null, in the wizard data.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Midavik.Plugins.DesignerStartup.WizardControls;
using Midavik.Framework.LangTransRes;
using Midavik.Framework.FileManager;
using Midavik.Framework.Common.Interfaces;

namespace Midavik.Plugins.DesignerStartup.WizardSteps
{
    public partial class WizardStepTerUnits : StepControl
    {
        /// <summary>
        /// Maps each combo item index to its template info. Items.Add returns the new item's index,
        /// so duplicate template names still get separate keys.
        /// </summary>
        Dictionary<int, IMidavikTemplateInfo> _index2MidavikTemplateInfo;
        /// <summary>
        /// When set, the step offers only Next; otherwise it offers Next and Back.
        /// </summary>
        bool _hideBack;

        public WizardStepTerUnits(bool hideBack)
        {
            _hideBack = hideBack;
            InitializeComponent();

            _index2MidavikTemplateInfo = new Dictionary<int, IMidavikTemplateInfo>();
            _comboTeritoryUnits.Items.Clear();
            foreach (IMidavikTemplateInfo info in MidavikTemplateManager.Singleton().GetMapertTemplates())
            {
                _index2MidavikTemplateInfo.Add(_comboTeritoryUnits.Items.Add(info.TemplateName), info);
            }
        }

        public override void ActivateStep()
        {
            base.ActivateStep();

            if (_hideBack) PerformWizardShownButtonsChanged(WizardShownButtons.Next);
            else PerformWizardShownButtonsChanged(WizardShownButtons.NextBack);

            // Validity is pushed on activation as well as on each selection change, because a
            // selection may already exist when the step is entered again.
            PerformIsNextStepValid(-1 < _comboTeritoryUnits.SelectedIndex);
        }

        public override string StepDescription
        {
            get
            {
                return LangTransManager.GetLangTrans(LangTransIds.WizardStepDescription_StepTerUnits);
            }
        }

        public override bool IsNextStepValid
        {
            get
            {
                return _comboTeritoryUnits.SelectedIndex > -1;
            }
        }

        public override void DeactivateStep()
        {
            base.DeactivateStep();

            if (_comboTeritoryUnits.SelectedIndex > -1)
                AssignedWizardData.MidavikTemplateInfo = _index2MidavikTemplateInfo[_comboTeritoryUnits.SelectedIndex];
            else
                AssignedWizardData.MidavikTemplateInfo = null;
        }

        private void _comboTeritoryUnits_SelectedIndexChanged(object sender, EventArgs e)
        {
            PerformIsNextStepValid(-1 < _comboTeritoryUnits.SelectedIndex);
        }
    }
}
