/*
 * Shows a three by three grid of radio buttons, each tagged with one TGIS label position, and
 * exposes the checked one as LabelPosition. Clicking any button raises LabelPositionChanged, while
 * setting the property from code does not.
 */
using System;
using System.Windows.Forms;
using TatukGIS.NDK;

namespace Midavik.Plugins.MapAnalystControl.LabelSelecionControls
{
    public partial class LabelPositionCtrl : DevExpress.XtraEditors.XtraUserControl
    {
		#region Ctor
		public LabelPositionCtrl()
		{
			InitializeComponent();
			_rb1.Tag = TGIS_LabelPositions.gisLabelPos_UpperLeft;
			_rb2.Tag = TGIS_LabelPositions.gisLabelPos_UpperCenter;
			_rb3.Tag = TGIS_LabelPositions.gisLabelPos_UpperRight;
			_rb4.Tag = TGIS_LabelPositions.gisLabelPos_MiddleLeft;
			_rb5.Tag = TGIS_LabelPositions.gisLabelPos_MiddleCenter;
			_rb6.Tag = TGIS_LabelPositions.gisLabelPos_MiddleRight;
			_rb7.Tag = TGIS_LabelPositions.gisLabelPos_LowerLeft;
			_rb8.Tag = TGIS_LabelPositions.gisLabelPos_LowerCenter;
            _rb9.Tag = TGIS_LabelPositions.gisLabelPos_LowerRight;
            // Handlers are attached after InitializeComponent so all nine buttons are already in
            // Controls.
            foreach (Control con in Controls)
            {
                RadioButton rb = con as RadioButton;
                if (rb != null)
                    rb.Click += new EventHandler(rb_Click);
            }
        }

		#region LabelPositionChanged
		private event EventHandler _labelPositionChanged;
        public event EventHandler LabelPositionChanged { add { _labelPositionChanged += value; } remove { _labelPositionChanged -= value; } }

        #endregion

		/// <summary>
		/// Fires on every click, even on a button that was already checked.
		/// </summary>
		private void rb_Click(object sender, EventArgs e)
		{
			if (_labelPositionChanged != null)
				_labelPositionChanged(this, EventArgs.Empty);
		}
		#endregion

		public TGIS_LabelPositions LabelPosition
        {
            get
            {
                RadioButton rb;
                // Returns the tag of the first checked button in Controls order, or 0 when none is
                // checked.
                foreach (Control con in Controls)
                {
                    rb = con as RadioButton;
                    if (rb != null && rb.Checked)
                        return (TGIS_LabelPositions)rb.Tag;
                }
                return 0;
            }
            set
            {
                RadioButton rb;
                foreach (Control con in Controls)
                {
                    rb = con as RadioButton;
                    // A button is checked when its tag shares any bit with value and cleared
                    // otherwise.
                    if (rb != null)
                        rb.Checked = ((TGIS_LabelPositions)rb.Tag & value) != 0;
                }
            }
        }
    }
}
