/*
 * Edits the label settings of one map layer. Load wraps the layer in a DataLayerInfo and fills
 * every control from it. Each user change is written straight into that DataLayerInfo. Save copies
 * it onto a layer through UpdateLabelDefinitionType, so edits reach a layer only when Save runs.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using PribeTia.Framework.LayerDataLib;
using PribeTia.Framework.LayerDataLib.XsdImpl;
using Midavik.Framework.LangTransRes;

namespace Midavik.Plugins.MapAnalystControl.LabelSelecionControls
{
    public partial class LabelDefinitionMainCtrl : DevExpress.XtraEditors.XtraUserControl, ILayerPropertyEditor
    {
        /// <summary>
        /// Single DataLayerInfo holding the edited state between Load and Save; null until
        /// LoadAnalystLayerBase runs.
        /// </summary>
        private Midavik.Plugins.MapAnalystControl.LabelSelecionControls.DataCollection.DataLayerInfo _dataLayerInfoCollection;

		#region Ctor
		public LabelDefinitionMainCtrl()
		{
			InitializeComponent();
			// Replaces the designer captions with translated text; background items are addressed
			// by index, so their order None, Halo, Box must stay as the designer sets it.
			this._gbBoxSelectLabelFields.Text = LangTransManager.GetLangTrans(LangTransIds.LabelSelection_SelectLabelFields);
			_radioButtonLabelOff.Text = LangTransManager.GetLangTrans(LangTransIds.LabelSelection_LabelsOff);
			_radioButtonLabelCode.Text = LangTransManager.GetLangTrans(LangTransIds.LabelSelection_CodeLabels);
			_radioButtonLabelName.Text = LangTransManager.GetLangTrans(LangTransIds.LabelSelection_NameLabels);
			this._gpBoxBackground.Text = LangTransManager.GetLangTrans(LangTransIds.LabelSelection_Background);
			_radioGroupBackground.Properties.Items[0].Description = LangTransManager.GetLangTrans(LangTransIds.LabelSelection_None);
			_radioGroupBackground.Properties.Items[1].Description = LangTransManager.GetLangTrans(LangTransIds.LabelSelection_Halo);
			_radioGroupBackground.Properties.Items[2].Description = LangTransManager.GetLangTrans(LangTransIds.LabelSelection_Box);
			_btnFont.Text = LangTransManager.GetLangTrans(LangTransIds.ButtonFont);
		}
		#endregion

		#region Overrides
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Skipped in the designer; at run time a layer must already be loaded, since the
			// refresh below reads the DataLayerInfo.
			if (this.DesignMode)
				return;
			LayerSelctedIndexChanged();
		}
		#endregion

		#region public Methods
		public void LoadAnalystLayerBase(AnalystLayerBase analystLayerBase)
		{
			// Each call builds a fresh DataLayerInfo, discarding unsaved edits for the previous
			// layer, then refreshes every control from it.
			_dataLayerInfoCollection = new DataCollection.DataLayerInfo(analystLayerBase);
			LayerSelctedIndexChanged();
		}
		public void UpdateAnalystLayerBase(AnalystLayerBase analystLayerBase)
		{
			// Writes the collected edits onto the given layer, which need not be the one that was
			// loaded.
			_dataLayerInfoCollection.UpdateLabelDefinitionType(analystLayerBase);
		}
		#endregion

		#region Events
		
		private void LayerSelctedIndexChanged()
		{
			// Re-enables all editors first; UpdateLabelOffCodeName may then disable the code and
			// name buttons again.
			_radioGroupBackground.Enabled = _panelCtrlOffCodeName.Enabled = _btnFont.Enabled = true;
			UpdateLabelOffCodeName(_dataLayerInfoCollection);
			// The enum value is used as the radio index, so BackgroundKind values must match item
			// positions 0 None, 1 Halo, 2 Box.
			_radioGroupBackground.SelectedIndex = (int)_dataLayerInfoCollection.BackgroundKind;
			_chooseFontDialog.Font = _dataLayerInfoCollection.LabelFont;
			_chooseFontDialog.Color = _dataLayerInfoCollection.LabelColor;
			// Setting the position from code does not raise LabelPositionChanged, which fires only
			// on a click.
			_labelPositionCtrl.LabelPosition = _dataLayerInfoCollection.LabelPostion;
		}

		private void _radioGroupBackground_SelectedIndexChanged(object sender, EventArgs e)
		{
			_dataLayerInfoCollection.BackgroundKind = (Midavik.Plugins.MapAnalystControl.LabelSelecionControls.DataCollection.DataLayerInfo.BackgroundKindEnum)_radioGroupBackground.SelectedIndex;
		}

		private void _btnFont_Click(object sender, EventArgs e)
		{
			// Font and color are stored only when the dialog returns OK; cancelling leaves the
			// DataLayerInfo unchanged.
			if (_chooseFontDialog.ShowDialog() == DialogResult.OK)
			{
				var selectedDLI = _dataLayerInfoCollection;
				selectedDLI.LabelFont = _chooseFontDialog.Font;
				selectedDLI.LabelColor = _chooseFontDialog.Color;
			}

		}
        #endregion

        private void UpdateLabelOffCodeName(DataCollection.DataLayerInfo dli)
        {
            // A value outside the three cases leaves the check states as they were. The Off button
            // is never disabled here, while Code and Name follow the DataLayerInfo flags.
            switch (dli.LabelOffCodeName)
            {
                case Midavik.Plugins.MapAnalystControl.LabelSelecionControls.DataCollection.DataLayerInfo.LabelOffCodeNameEnum.Label_Off:
                    _radioButtonLabelOff.Checked = true;
                    _radioButtonLabelCode.Checked = false;
                    _radioButtonLabelName.Checked = false;
                    break;
                case Midavik.Plugins.MapAnalystControl.LabelSelecionControls.DataCollection.DataLayerInfo.LabelOffCodeNameEnum.Label_Code:
                    _radioButtonLabelOff.Checked = false;
                    _radioButtonLabelCode.Checked = true;
                    _radioButtonLabelName.Checked = false;
                    break;
                case Midavik.Plugins.MapAnalystControl.LabelSelecionControls.DataCollection.DataLayerInfo.LabelOffCodeNameEnum.Label_Name:
                    _radioButtonLabelOff.Checked = false;
                    _radioButtonLabelCode.Checked = false;
                    _radioButtonLabelName.Checked = true;
                    break;
            }
            _radioButtonLabelCode.Enabled = dli.LabelCodeEnabled;
            _radioButtonLabelName.Enabled = dli.LabelNameEnabled;
        }

        private void _radioButtonLabelOff_Click(object sender, EventArgs e)
        {
            // The model is set first and the buttons then redrawn from it, so they show the stored
            // mode.
            _dataLayerInfoCollection.LabelOffCodeName = Midavik.Plugins.MapAnalystControl.LabelSelecionControls.DataCollection.DataLayerInfo.LabelOffCodeNameEnum.Label_Off;
            UpdateLabelOffCodeName(_dataLayerInfoCollection);
        }

        private void _radioButtonLabelCode_Click(object sender, EventArgs e)
        {
            _dataLayerInfoCollection.LabelOffCodeName = Midavik.Plugins.MapAnalystControl.LabelSelecionControls.DataCollection.DataLayerInfo.LabelOffCodeNameEnum.Label_Code;
            UpdateLabelOffCodeName(_dataLayerInfoCollection);
        }

        private void _radioButtonLabelName_Click(object sender, EventArgs e)
        {
            _dataLayerInfoCollection.LabelOffCodeName = Midavik.Plugins.MapAnalystControl.LabelSelecionControls.DataCollection.DataLayerInfo.LabelOffCodeNameEnum.Label_Name;
            UpdateLabelOffCodeName(_dataLayerInfoCollection);
        }

        private void _labelPositionCtrl_LabelPositionChanged(object sender, EventArgs e)
        {
            // Copies the grid's checked position into the model on each click.
            _dataLayerInfoCollection.LabelPostion = _labelPositionCtrl.LabelPosition;
        }

		#region ILayerPropertyEditor Members

		/// <summary>
		/// The BoDataSetManager is not used; loading depends only on the layer.
		/// </summary>
		void ILayerPropertyEditor.Load(Framework.BusinessObjects.Access.BoDataSetManager boDataSetManager, PribeTia.Framework.LayerDataLib.XsdImpl.AnalystLayerBase analystLayerBase)
		{
			LoadAnalystLayerBase(analystLayerBase);
		}

		/// <summary>
		/// Save must follow Load on this control, since it writes the DataLayerInfo created there.
		/// </summary>
		void ILayerPropertyEditor.Save(Framework.BusinessObjects.Access.BoDataSetManager boDataSetManager, PribeTia.Framework.LayerDataLib.XsdImpl.AnalystLayerBase analystLayerBase)
		{
			UpdateAnalystLayerBase(analystLayerBase);
		}

		#endregion
	}
}
