/*
 * Lets the user pick a thematic map kind with three radio buttons drawn as buttons (ranges, bar
 * charts, pie charts) and reports the pick through SelectionChanged and ThematicMapType. Each
 * button's Tag holds the name of a BoThematicMapType member, which the shared click handler
 * parses. SetThematicMapTypeCtrlMode can restrict the control to one kind by hiding the other two
 * buttons.
 */
using System;
using System.Drawing.Printing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Midavik.Framework.BusinessObjects.Access;
using Midavik.Framework.LangTransRes;

namespace Midavik.Plugins.MapAnalystControl.ThematicMapCtrls
{
    public partial class ThematicMapTypeCtrl : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Until a click or SetThematicMapTypeCtrlMode sets it, this holds the enum's default
        /// value, whichever button the designer marks as checked.
        /// </summary>
        private BoThematicMapType _thematicMapType;

        public ThematicMapTypeCtrl()
        {
            InitializeComponent();
            _btnRanges.Text = LangTransManager.GetLangTrans(LangTransIds.ThematicMapTypeCtrl_Ranges);
            _btnPieCharts.Text = LangTransManager.GetLangTrans(LangTransIds.ThematicMapTypeCtrl_PieCharts);
            _btnBarCharts.Text = LangTransManager.GetLangTrans(LangTransIds.ThematicMapTypeCtrl_BarCharts);
        }

        /// <summary>
        /// A null argument changes nothing. Buttons are only hidden here, never made visible again,
        /// and the checked state of the buttons is left as it is.
        /// </summary>
        public void SetThematicMapTypeCtrlMode(BoThematicMapType? mapType)
        {
            if (mapType == null)
            {
                return;
            }
            switch (mapType.Value)
            {
                case BoThematicMapType.RANGES:
                    _thematicMapType = BoThematicMapType.RANGES;
                    _btnBarCharts.Visible = false;
                    _btnPieCharts.Visible = false;
                    break;

                case BoThematicMapType.BAR_CHART:
                    _thematicMapType = BoThematicMapType.BAR_CHART;
                    _btnRanges.Visible = false;
                    _btnPieCharts.Visible = false;
                    break;

                case BoThematicMapType.PIE_CHART:
                    _thematicMapType = BoThematicMapType.PIE_CHART;
                    _btnRanges.Visible = false;
                    _btnBarCharts.Visible = false;
                    break;
            }
        }

        private event EventHandler _selectionChanged;


        public event EventHandler SelectionChanged
        {
            add { _selectionChanged += value; }
            remove { _selectionChanged -= value; }
        }

        private void BtnTypeClicked(object sender, EventArgs e)
        {
            RadioButton radioButton = sender as RadioButton;
            if (radioButton == null || radioButton.Tag == null)
            {
                return;
            }

            // The Tag text must match a member name exactly, as Enum.Parse here is case-sensitive:
            // "RANGES", "BAR_CHART" or "PIE_CHART". Clicking the already checked button runs this
            // again and raises the event again.
            _thematicMapType = (BoThematicMapType)Enum.Parse(typeof(BoThematicMapType), radioButton.Tag as string);
            if (_selectionChanged != null)
            {
                _selectionChanged(this, new EventArgs());
            }
        }

        public BoThematicMapType ThematicMapType
        {
            get { return _thematicMapType; }
        }
    }
}
