/*
 * User control that shows one step's description text in a padded label that fills the whole
 * control.
 */
using DevExpress.XtraEditors;

namespace Midavik.Plugins.DesignerStartup.WizardControls
{
    public partial class WizardStepDescrption : XtraUserControl
    {
        public WizardStepDescrption()
        {
            InitializeComponent();
        }

        public void SetStepDescription(string text)
        {
            _lblDescription.Text = text;
        }
    }
}
