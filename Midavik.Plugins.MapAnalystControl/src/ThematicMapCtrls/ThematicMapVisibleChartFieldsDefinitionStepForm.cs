/*
 * A fixed-size modal dialog that hosts a ThematicMapChartMainCtrl above a strip with OK and Cancel
 * buttons. Its two methods only pass the chart definition through to the hosted control. The
 * buttons just set DialogResult, so the code that shows the form decides whether to copy the edits
 * back with UpdateThematicMapInfo.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Midavik.Framework.BusinessObjects.Access;
using Midavik.Framework.LangTransRes;
using PribeTia.Framework.LayerDataLib.XsdImpl;

namespace Midavik.Plugins.MapAnalystControl.ThematicMapCtrls
{
    /// <summary>
    /// The bar and pie chart wizards' step: the chart editor (sizes, labels and data rows) with OK
    /// and Cancel.
    /// </summary>
    public class ThematicMapVisibleChartFieldsDefinitionStepForm : XtraForm
    {
        private ThematicMapChartMainCtrl _chartMainCtrl;
        private Panel _btnPanel;
        private SimpleButton _btnOK;
        private SimpleButton _btnCancel;

        public ThematicMapVisibleChartFieldsDefinitionStepForm()
        {
            InitializeComponent();
            Text = LangTransManager.GetLangTrans(LangTransIds.ThematicMapVisibleChartFieldsDefinition_StepForm);
            _btnOK.Text = LangTransManager.GetLangTrans(LangTransIds.ButtonOK);
            _btnCancel.Text = LangTransManager.GetLangTrans(LangTransIds.ButtonCancel);
        }

        internal void InititializeByThematicMapInfo(BoDataSetManager boDataSetManager, ThematicMapChartType thematicMapChartType)
        {
            _chartMainCtrl.InititializeByThematicMapInfo(boDataSetManager, thematicMapChartType);
        }

        internal void UpdateThematicMapInfo(ThematicMapChartType thematicMapChartType)
        {
            _chartMainCtrl.UpdateThematicMapInfo(thematicMapChartType);
        }

        private void InitializeComponent()
        {
            _chartMainCtrl = new ThematicMapChartMainCtrl { Dock = DockStyle.Fill };
            _btnPanel = new Panel { Dock = DockStyle.Bottom, Height = 31 };
            _btnOK = new SimpleButton { DialogResult = DialogResult.OK, Location = new System.Drawing.Point(205, 3), Size = new System.Drawing.Size(75, 23) };
            _btnCancel = new SimpleButton { DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(286, 3), Size = new System.Drawing.Size(75, 23) };
            _btnPanel.Controls.Add(_btnOK);
            _btnPanel.Controls.Add(_btnCancel);
            ClientSize = new System.Drawing.Size(577, 530);
            Controls.Add(_chartMainCtrl);
            Controls.Add(_btnPanel);
            AcceptButton = _btnOK;
            CancelButton = _btnCancel;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
        }
    }
}
