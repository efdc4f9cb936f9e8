/*
 * Lists the thematic map templates for one map type and reports which one the user picks.
 * SetTemplateType fills the list box with Template2Name items, selects the first one and raises
 * SelectionChanged. The list box's own selection handler raises the same event. Subscribers then
 * read SelectedTemplate, which turns the selected item back into its template value.
 */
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
                // Nine range templates are added. The order here is the display order, so
                // RANGES_ORANGE is the one selected by default.
                case BoThematicMapType.RANGES:
                    _lbTemplateList.Items.Add(new Template2Name(BoThematicMapTemplate.RANGES_ORANGE, LangTransManager.GetLangTrans(LangTransIds.ThematicMapTemplate_RANGES_ORANGE)));
                    _lbTemplateList.Items.Add(new Template2Name(BoThematicMapTemplate.RANGES_RED, LangTransManager.GetLangTrans(LangTransIds.ThematicMapTemplate_RANGES_RED)));
                    _lbTemplateList.Items.Add(new Template2Name(BoThematicMapTemplate.RANGES_YELLOW, LangTransManager.GetLangTrans(LangTransIds.ThematicMapTemplate_RANGES_YELLOW)));
                    _lbTemplateList.Items.Add(new Template2Name(BoThematicMapTemplate.RANGES_GREEN, LangTransManager.GetLangTrans(LangTransIds.ThematicMapTemplate_RANGES_GREEN)));
                    _lbTemplateList.Items.Add(new Template2Name(BoThematicMapTemplate.RANGES_BLUE, LangTransManager.GetLangTrans(LangTransIds.ThematicMapTemplate_RANGES_BLUE)));
                    _lbTemplateList.Items.Add(new Template2Name(BoThematicMapTemplate.RANGES_BLUE_RED, LangTransManager.GetLangTrans(LangTransIds.ThematicMapTemplate_RANGES_BLUE_RED)));
                    _lbTemplateList.Items.Add(new Template2Name(BoThematicMapTemplate.RANGES_GRAY_RED, LangTransManager.GetLangTrans(LangTransIds.ThematicMapTemplate_RANGES_GRAY_RED)));
                    _lbTemplateList.Items.Add(new Template2Name(BoThematicMapTemplate.RANGES_BLUE_ORANGE, LangTransManager.GetLangTrans(LangTransIds.ThematicMapTemplate_RANGES_BLUE_ORANGE)));
                    _lbTemplateList.Items.Add(new Template2Name(BoThematicMapTemplate.RANGES_GREEN_ORANGE, LangTransManager.GetLangTrans(LangTransIds.ThematicMapTemplate_RANGES_GREEN_ORANGE)));
                    break;

                // Each chart type offers exactly one default template. That template therefore
                // ends up selected.
                case BoThematicMapType.BAR_CHART:
                    _lbTemplateList.Items.Add(new Template2Name(BoThematicMapTemplate.BAR_CHART_DEFAULT, LangTransManager.GetLangTrans(LangTransIds.ThematicMapTemplate_BAR_CHART_DEFAULT)));
                    break;

                case BoThematicMapType.PIE_CHART:
                    _lbTemplateList.Items.Add(new Template2Name(BoThematicMapTemplate.PIE_CHART_DEFAULT, LangTransManager.GetLangTrans(LangTransIds.ThematicMapTemplate_PIE_CHART_DEFAULT)));
                    break;
            }

            // Index 0 only exists when the switch added at least one item. For a type that is not
            // handled, the list stays empty and nothing is selected.
            if (_lbTemplateList.Items.Count > 0)
            {
                _lbTemplateList.SelectedIndex = 0;
            }

            if (_selectionChanged != null)
            {
                _selectionChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Private backing delegate. Both SetTemplateType and the list box handler invoke it, so
        /// subscribers cannot tell a programmatic refill from a user click.
        /// </summary>
        private event EventHandler _selectionChanged;


        /// <summary>
        /// The explicit add and remove accessors route every subscription to the private delegate
        /// that the methods of this class invoke.
        /// </summary>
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
                // -1 is the list box's no-selection value, as after SetTemplateType has left the
                // list empty.
                if (_lbTemplateList.SelectedIndex == -1)
                {
                    return null;
                }

                Template2Name template2Name = _lbTemplateList.SelectedItem as Template2Name;
                if (template2Name == null)
                {
                    return null;
                }

                // The template value converts implicitly to the nullable return type, so a real
                // selection never yields null.
                return template2Name.ThematicMapTemplate;
            }
        }

        /// <summary>
        /// Passes the list box change on with this control as sender and fresh EventArgs, not the
        /// list box's own arguments.
        /// </summary>
        private void _lbTemplateList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_selectionChanged != null)
            {
                _selectionChanged(this, new EventArgs());
            }
        }
    }
}
