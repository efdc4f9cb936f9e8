/*
 * Lets the user pick a thematic map type and a template for it, with a preview, as the first step
 * of a two-step dialog. The constructor sets up the three child controls from the requested type
 * and then links them in a chain: a type change reloads the template list, and a template change
 * updates the preview. Next closes the dialog with OK, after which callers read the
 * ThematicMapType and ThematicMapTemplate properties.
 */
using System;
using System.Windows.Forms;
using Midavik.Framework.BusinessObjects.Access;
using Midavik.Framework.LangTransRes;
using DevExpress.XtraEditors;

namespace Midavik.Plugins.MapAnalystControl.ThematicMapCtrls
{
    public partial class CreateThematicMapStepOneForm :
      XtraForm
    {
        public CreateThematicMapStepOneForm(BoThematicMapType? mapType)
        {
            InitializeComponent();

            _thematicMapTypeCtrl.SetThematicMapTypeCtrlMode(mapType);

            

           // Stays false unless mapType is a bar or pie chart, so null and every other type fall
           // through to the ranges default below.
           bool isOk = false;

            if (mapType.HasValue)
            {
                // -------------------------------------------------
                // Graphed map preview
                if (mapType.Value == BoThematicMapType.BAR_CHART)
                {
                    _thematicMapTemplateCtrl.SetTemplateType(BoThematicMapType.BAR_CHART);
                    _thematicMapPreviewCtrl.SetTemplate(BoThematicMapTemplate.BAR_CHART_DEFAULT);
                    isOk = true;
                }
                else if (mapType.Value == BoThematicMapType.PIE_CHART)
                {
                    _thematicMapTemplateCtrl.SetTemplateType(BoThematicMapType.PIE_CHART);
                    _thematicMapPreviewCtrl.SetTemplate(BoThematicMapTemplate.PIE_CHART_DEFAULT);
                    isOk = true;
                }
            }

            if (!isOk)
            {
                // Fallback case: for example, mapType null or RANGES gives the RANGES template
                // list with the RANGES_ORANGE preview.
                _thematicMapTemplateCtrl.SetTemplateType(BoThematicMapType.RANGES);
                _thematicMapPreviewCtrl.SetTemplate(BoThematicMapTemplate.RANGES_ORANGE);
            }

            // Subscribed only after the initial setup, so the SetTemplateType and SetTemplate
            // calls above do not run these handlers.
            _thematicMapTypeCtrl.SelectionChanged += new EventHandler(_thematicMapTypeCtrl_SelectionChanged);
            _thematicMapTemplateCtrl.SelectionChanged += new EventHandler(_thematicMapTemplateCtrl_SelectionChanged);

            // Set language text
            Text = LangTransManager.GetLangTrans(LangTransIds.CreateThematicMapStep1_Form);

            // The colon is appended here, not kept in the translated text.
            _lblPriview.Text = LangTransManager.GetLangTrans(LangTransIds.CreateThematicMapStep1_LblPriview) + ":";
            _lblTemplates.Text = LangTransManager.GetLangTrans(LangTransIds.CreateThematicMapStep1_LblTemplates) + ":";
            _lblType.Text = LangTransManager.GetLangTrans(LangTransIds.CreateThematicMapStep1_LblType) + ":";

            _btnNext.Text = LangTransManager.GetLangTrans(LangTransIds.ButtonNext);
            _btnCancel.Text = LangTransManager.GetLangTrans(LangTransIds.ButtonCancel);
        }

        void _thematicMapTemplateCtrl_SelectionChanged(object sender, EventArgs e)
        {
            // Update thematic map preview
            _thematicMapPreviewCtrl.SetTemplate(_thematicMapTemplateCtrl.SelectedTemplate);
        }

        void _thematicMapTypeCtrl_SelectionChanged(object sender, EventArgs e)
        {
            // Change and set proper templates for selected theme
            _thematicMapTemplateCtrl.SetTemplateType(_thematicMapTypeCtrl.ThematicMapType);
        }

        // Properties
        public BoThematicMapType ThematicMapType
        {
            get
            {
                return _thematicMapTypeCtrl.ThematicMapType;
            }
        }

        public BoThematicMapTemplate ThematicMapTemplate
        {
            get
            {
                // Nullable Value throws InvalidOperationException when the template control has no
                // selection.
                return _thematicMapTemplateCtrl.SelectedTemplate.Value;
            }
        }

        private void _btnNext_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a modally shown form closes it, while Cancel works through
            // the designer's DialogResult and CancelButton settings.
            DialogResult = DialogResult.OK;
        }
    }
}
