using System;
using System.Drawing.Printing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Midavik.Framework.BusinessObjects.Access;
using Midavik.Framework.LangTransRes;

namespace Midavik.Plugins.MapAnalystControl.ThematicMapCtrls
{
    public partial class ThematicMapTemplateCtrl : DevExpress.XtraEditors.XtraUserControl
    {
        public ThematicMapTemplateCtrl()
        {
            InitializeComponent();
        }


        /// <summary>
        /// List box item pairing a template value with its localized display text.
        /// </summary>
        class Template2Name
        {
            private BoThematicMapTemplate _template;
            private string _displayText;

            public Template2Name(BoThematicMapTemplate template, string displayText)
            {
                _template = template;
                _displayText = displayText;
            }

            public override string ToString()
            {
                return _displayText;
            }

            public BoThematicMapTemplate ThematicMapTemplate
            {
                get { return _template; }
            }
        }

        /// <summary>
        /// Rebuilds the list for the given type, and a type not handled here leaves it empty.
        /// Setting index 0 can already raise SelectionChanged through the list box. The explicit
        /// raise below makes sure subscribers hear of the change even when the list stays empty.
        /// </summary>
        public void SetTemplateType(BoThematicMapType boThemeaticMapType)
        {
            _lbTemplateList.Items.Clear();

            switch (boThemeaticMapType)
            {
                case BoThematicMapType.RANGES:
                    _lbTemplateList.Items.Add(new Template2Name(BoThematicMapTemplate.RANGES_RED, LangTransManager.GetLangTrans(LangTransIds.TEMPLATE_RANGES_1)));
                    _lbTemplateList.Items.Add(new Template2Name(BoThematicMapTemplate.RANGES_RED_9, LangTransManager.GetLangTrans(LangTransIds.TEMPLATE_RANGES_2)));
                    _lbTemplateList.Items.Add(new Template2Name(BoThematicMapTemplate.RANGES_RED_15, LangTransManager.GetLangTrans(LangTransIds.TEMPLATE_RANGES_3)));
                    _lbTemplateList.Items.Add(new Template2Name(BoThematicMapTemplate.RANGES_BLUE, LangTransManager.GetLangTrans(LangTransIds.TEMPLATE_RANGES_4)));
                    _lbTemplateList.Items.Add(new Template2Name(BoThematicMapTemplate.RANGES_BLUE_9, LangTransManager.GetLangTrans(LangTransIds.TEMPLATE_RANGES_5)));
                    _lbTemplateList.Items.Add(new Template2Name(BoThematicMapTemplate.RANGES_BLUE_15, LangTransManager.GetLangTrans(LangTransIds.TEMPLATE_RANGES_6)));
                    _lbTemplateList.Items.Add(new Template2Name(BoThematicMapTemplate.RANGES_GREEN_9, LangTransManager.GetLangTrans(LangTransIds.TEMPLATE_RANGES_7)));
                    _lbTemplateList.Items.Add(new Template2Name(BoThematicMapTemplate.RANGES_GREEN_15, LangTransManager.GetLangTrans(LangTransIds.TEMPLATE_RANGES_8)));
                    _lbTemplateList.Items.Add(new Template2Name(BoThematicMapTemplate.RANGES_CUSTOMS, LangTransManager.GetLangTrans(LangTransIds.TEMPLATE_RANGES_9)));
                    break;

                case BoThematicMapType.BAR_CHARTS:
                    _lbTemplateList.Items.Add(new Template2Name(BoThematicMapTemplate.BAR_CHART, LangTransManager.GetLangTrans(LangTransIds.TEMPLATE_BAR_CHARTS)));
                    break;

                case BoThematicMapType.PIE_CHARTS:
                    _lbTemplateList.Items.Add(new Template2Name(BoThematicMapTemplate.PIE_CHART, LangTransManager.GetLangTrans(LangTransIds.TEMPLATE_PIE_CHARTS)));
                    break;
            }

            if (_lbTemplateList.Items.Count > 0)
            {
                _lbTemplateList.SelectedIndex = 0;
            }

            if (_selectionChanged != null)
            {
                _selectionChanged(this, new EventArgs());
            }
        }

        private event EventHandler _selectionChanged;


        public event EventHandler SelectionChanged
        {
            add { _selectionChanged += value; }
            remove { _selectionChanged -= value; }
        }

        /// <summary>
        /// Null when nothing is selected or the selected item is not a Template2Name.
        /// </summary>
        public BoThematicMapTemplate? SelectedTemplate
        {
            get
            {
                if (_lbTemplateList.SelectedIndex == -1)
                {
                    return null;
                }

                Template2Name template2Name = _lbTemplateList.SelectedItem as Template2Name;
                if (template2Name == null)
                {
                    return null;
                }

                return template2Name.ThematicMapTemplate;
            }
        }

        private void _lbTemplateList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_selectionChanged != null)
            {
                _selectionChanged(this, new EventArgs());
            }
        }
    }
}
