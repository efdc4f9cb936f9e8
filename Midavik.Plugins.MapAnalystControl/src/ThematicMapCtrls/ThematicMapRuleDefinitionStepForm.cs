/*
 * Builds its controls in code. The rule definition control fills the form above a 31 px button
 * panel, whose OK and Cancel buttons close the form with the matching DialogResult. Both internal
 * methods only forward their arguments to that control.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Midavik.Framework.BusinessObjects.Access;
using Midavik.Framework.LangTransRes;
using PribeTia.Framework.LayerDataLib.XsdImpl;

namespace Midavik.Plugins.MapAnalystControl.ThematicMapCtrls
{
    /// <summary>
    /// Second step of the ranges wizard: the rule editor with OK and Cancel.
    /// </summary>
    public class ThematicMapRuleDefinitionStepForm : XtraForm
    {
        private ThematicMapRuleDefMainCtrl _ruleDefMainCtrl;
        private Panel _btnPanel;
        private SimpleButton _btnOK;
        private SimpleButton _btnCancel;

        public ThematicMapRuleDefinitionStepForm()
        {
            InitializeComponent();
            Text = LangTransManager.GetLangTrans(LangTransIds.ThematicMapRuleDefinition_StepForm);
            _btnOK.Text = LangTransManager.GetLangTrans(LangTransIds.ButtonOK);
            _btnCancel.Text = LangTransManager.GetLangTrans(LangTransIds.ButtonCancel);
        }

        internal void InititializeByRangeLayerType(BoDataSetManager boDataSetManager, RangeLayerType rangeLayerType)
        {
            _ruleDefMainCtrl.InititializeByRangeLayerType(boDataSetManager, rangeLayerType);
        }

        internal void UpdateRangeLayerType(RangeLayerType rangeLayerType)
        {
            _ruleDefMainCtrl.UpdateRangeLayerType(rangeLayerType);
        }

        /// <summary>
        /// The editor is added before the bottom-docked panel. WinForms docks controls in reverse
        /// order of their index, so the panel claims its strip first and the editor fills the rest.
        /// </summary>
        private void InitializeComponent()
        {
            _ruleDefMainCtrl = new ThematicMapRuleDefMainCtrl { Dock = DockStyle.Fill };
            _btnPanel = new Panel { Dock = DockStyle.Bottom, Height = 31 };
            _btnOK = new SimpleButton { DialogResult = DialogResult.OK, Location = new System.Drawing.Point(180, 3), Size = new System.Drawing.Size(75, 23) };
            _btnCancel = new SimpleButton { DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(261, 3), Size = new System.Drawing.Size(75, 23) };
            _btnPanel.Controls.Add(_btnOK);
            _btnPanel.Controls.Add(_btnCancel);
            ClientSize = new System.Drawing.Size(526, 530);
            Controls.Add(_ruleDefMainCtrl);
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
