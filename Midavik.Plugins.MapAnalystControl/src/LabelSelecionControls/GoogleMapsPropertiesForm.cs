/*
 * Edits label settings for each map layer in a caller-supplied collection. The caller first calls
 * AssignDataLayerInfoCollection, which fills the layer list; OnLoad then selects the entry for the
 * active layer, or the first entry. LayerSelctedIndexChanged copies the selected layer's settings
 * into the controls. Each control handler writes its new value straight back into the selected
 * DataLayerInfo object, so edits reach the shared objects as they are made. OK only sets
 * DialogResult; no copy is kept, so closing with Cancel leaves edits in place.
 */
using System;
using System.Windows.Forms;
using TatukGIS.NDK;

namespace Midavik.Plugins.MapAnalystControl.LabelSelecionControls
{
    public partial class GoogleMapsPropertiesForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Runs InitializeComponent first because the translated texts overwrite properties on
        /// controls that it creates. Items[0] to Items[2] rely on the designer adding exactly three
        /// background items, in the order None, Halo, Box.
        /// </summary>
        public GoogleMapsPropertiesForm()
        {
            InitializeComponent();
            Text = Framework.LangTransRes.LangTransManager.GetLangTrans(
                Framework.LangTransRes.LangTransIds.LabelSelection_LabelSelectionForm);
            _btnCancel.Text = Framework.LangTransRes.LangTransManager.GetLangTrans(
                Framework.LangTransRes.LangTransIds.ButtonCancel);
            _btnOK.Text = Framework.LangTransRes.LangTransManager.GetLangTrans(
                Framework.LangTransRes.LangTransIds.ButtonOK);
            _btnFont.Text = Framework.LangTransRes.LangTransManager.GetLangTrans(
                Framework.LangTransRes.LangTransIds.ButtonFont);
            _grBoxSelectMapLayerToLabel.Text = Framework.LangTransRes.LangTransManager.GetLangTrans(
                Framework.LangTransRes.LangTransIds.LabelSelection_SelectedMapLayerToLabel);
            _gbBoxSelectLabelFields.Text = Framework.LangTransRes.LangTransManager.GetLangTrans(
                Framework.LangTransRes.LangTransIds.LabelSelection_SelectLabelFields);
            _radioButtonLabelOff.Text = Framework.LangTransRes.LangTransManager.GetLangTrans(
                Framework.LangTransRes.LangTransIds.LabelSelection_LabelsOff);
            _radioButtonLabelCode.Text = Framework.LangTransRes.LangTransManager.GetLangTrans(
                Framework.LangTransRes.LangTransIds.LabelSelection_CodeLabels);
            _radioButtonLabelName.Text = Framework.LangTransRes.LangTransManager.GetLangTrans(
                Framework.LangTransRes.LangTransIds.LabelSelection_NameLabels);
            _gpBoxBackground.Text = Framework.LangTransRes.LangTransManager.GetLangTrans(
                Framework.LangTransRes.LangTransIds.LabelSelection_Background);
            _radioGroupBackground.Properties.Items[0].Description = Framework.LangTransRes.LangTransManager.GetLangTrans(
                Framework.LangTransRes.LangTransIds.LabelSelection_None);
            _radioGroupBackground.Properties.Items[1].Description = Framework.LangTransRes.LangTransManager.GetLangTrans(
                Framework.LangTransRes.LangTransIds.LabelSelection_Halo);
            _radioGroupBackground.Properties.Items[2].Description = Framework.LangTransRes.LangTransManager.GetLangTrans(
                Framework.LangTransRes.LangTransIds.LabelSelection_Box);
            _gbLabelPosition.Text = Framework.LangTransRes.LangTransManager.GetLangTrans(
                Framework.LangTransRes.LangTransIds.LabelSelection_Position);
        }

        #region "DataLayerInfoCollection"

        DataCollection.DataLayerInfoCollection _dataLayerInfoCollection; // Managed by Client
        Framework.BusinessObjects.Access.BoDataSetManager _boDataSetManager; // Managed by Client

        #endregion // #DataLayerInfoCollection

        /// <summary>
        /// Call this before the form loads, so OnLoad has items to select from. AddRange appends,
        /// so a second call adds every layer again. The list holds the same DataLayerInfo
        /// references as the collection, and the handlers change those objects.
        /// </summary>
        public void AssignDataLayerInfoCollection(
            DataCollection.DataLayerInfoCollection dataLayerInfoCollection,
            Framework.BusinessObjects.Access.BoDataSetManager boDataSetManager)
        {
            _dataLayerInfoCollection = dataLayerInfoCollection;
            _boDataSetManager = boDataSetManager;
            _listLayers.Items.AddRange(_dataLayerInfoCollection.ToArray());
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (DesignMode)
            {
                return;
            }
            // Looks for the list entry whose LayerKey equals the active layer's key. Entries that
            // are not DataLayerInfo are skipped. The loop stops at the first match.
            PribeTia.Framework.LayerDataLib.IAllLayerManager layerMan =
                PribeTia.Framework.LayerDataLib.AllLayersManager.Instance;
            if (layerMan != null && layerMan.ActiveLayer != null)
            {
                for (int i = 0; i < _listLayers.Items.Count; ++i)
                {
                    DataCollection.DataLayerInfo dli = _listLayers.Items[i] as DataCollection.DataLayerInfo;
                    if (dli == null)
                    {
                        continue;
                    }
                    if (layerMan.ActiveLayer.LayerKey == dli.LayerKey)
                    {
                        _listLayers.SelectedIndex = i;
                        break;
                    }
                }
            }
            // Falls back to the first entry when no layer is active or no entry matches. An empty
            // list keeps index -1.
            if (_listLayers.SelectedIndex == -1 && _listLayers.Items.Count > 0)
            {
                _listLayers.SelectedIndex = 0;
            }
            // Called directly rather than left to the selection event. This syncs the controls and
            // their enabled state even when the selection did not change; for example, an empty
            // list leaves the editors disabled.
            LayerSelctedIndexChanged();
        }

        private void _listLayers_SelectedIndexChanged(object sender, EventArgs e)
        {
            LayerSelctedIndexChanged();
        }

        /// <summary>
        /// Turns the editors on only when a layer is selected, then loads that layer's settings
        /// into the controls. Setting the radio group and the position control can raise their
        /// change events, and those handlers write the same values back to the layer.
        /// </summary>
        void LayerSelctedIndexChanged()
        {
            _radioGroupBackground.Enabled = _panelCtrlOffCodeName.Enabled = _btnFont.Enabled =
                (_listLayers.SelectedIndex == -1) ? false : true;
            DataCollection.DataLayerInfo dli = _listLayers.SelectedValue as DataCollection.DataLayerInfo;
            if (dli == null)
            {
                return;
            }
            UpdateLabelOffCodeName(dli);
            // The enum value is used directly as the item index. This needs BackgroundKindEnum
            // values 0, 1 and 2 to match the None, Halo, Box item order.
            _radioGroupBackground.SelectedIndex = (int)dli.BackgroundKind;
            // Preloads the font dialog, so opening it shows the layer's current font and colour.
            _chooseFontDialog.Font = dli.LabelFont;
            _chooseFontDialog.Color = dli.LabelColor;

            _labelPositionCtrl.LabelPosition = dli.LabelPostion;
        }

        /// <summary>
        /// Ignored while nothing is selected. Otherwise the item index is cast back to
        /// BackgroundKindEnum; for example, index 1 (Halo) is stored as enum value 1.
        /// </summary>
        private void _radioGroupBackground_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_listLayers.SelectedIndex == -1)
            {
                return;
            }
            DataCollection.DataLayerInfo dli = _listLayers.SelectedValue as DataCollection.DataLayerInfo;
            dli.BackgroundKind = (DataCollection.DataLayerInfo.BackgroundKindEnum)_radioGroupBackground.SelectedIndex;
        }

        private void _btnFont_Click(object sender, EventArgs e)
        {
            if (_listLayers.SelectedIndex == -1)
            {
                return;
            }
            // Only a dialog closed with OK changes the layer. The designer sets ShowColor, so the
            // colour chosen with the font is stored too.
            if (_chooseFontDialog.ShowDialog() == DialogResult.OK)
            {
                DataCollection.DataLayerInfo dli = _listLayers.SelectedValue as DataCollection.DataLayerInfo;
                dli.LabelFont = _chooseFontDialog.Font;
                dli.LabelColor = _chooseFontDialog.Color;
            }
        }

        /// <summary>
        /// Checks exactly one of the three label radio buttons to match the layer's setting. A
        /// value outside the three cases leaves the check states unchanged. The Code and Name
        /// buttons are then enabled or disabled from the layer's flags.
        /// </summary>
        private void UpdateLabelOffCodeName(DataCollection.DataLayerInfo dli)
        {
            switch (dli.LabelOffCodeName)
            {
                case DataCollection.DataLayerInfo.LabelOffCodeNameEnum.Label_Off:
                    _radioButtonLabelOff.Checked = true;
                    _radioButtonLabelCode.Checked = false;
                    _radioButtonLabelName.Checked = false;
                    break;
                case DataCollection.DataLayerInfo.LabelOffCodeNameEnum.Label_Code:
                    _radioButtonLabelOff.Checked = false;
                    _radioButtonLabelCode.Checked = true;
                    _radioButtonLabelName.Checked = false;
                    break;
                case DataCollection.DataLayerInfo.LabelOffCodeNameEnum.Label_Name:
                    _radioButtonLabelOff.Checked = false;
                    _radioButtonLabelCode.Checked = false;
                    _radioButtonLabelName.Checked = true;
                    break;
            }
            _radioButtonLabelCode.Enabled = dli.LabelCodeEnabled;
            _radioButtonLabelName.Enabled = dli.LabelNameEnabled;
        }

        /// <summary>
        /// Stores the choice on the layer, then re-runs UpdateLabelOffCodeName so the three buttons
        /// and their enabled state match the stored value. The Code and Name handlers below follow
        /// the same pattern.
        /// </summary>
        private void _radioButtonLabelOff_Click(object sender, EventArgs e)
        {
            if (_listLayers.SelectedIndex == -1)
            {
                return;
            }
            DataCollection.DataLayerInfo dli = _listLayers.SelectedValue as DataCollection.DataLayerInfo;
            dli.LabelOffCodeName = DataCollection.DataLayerInfo.LabelOffCodeNameEnum.Label_Off;
            UpdateLabelOffCodeName(dli);
        }

        private void _radioButtonLabelCode_Click(object sender, EventArgs e)
        {
            if (_listLayers.SelectedIndex == -1)
            {
                return;
            }
            DataCollection.DataLayerInfo dli = _listLayers.SelectedValue as DataCollection.DataLayerInfo;
            dli.LabelOffCodeName = DataCollection.DataLayerInfo.LabelOffCodeNameEnum.Label_Code;
            UpdateLabelOffCodeName(dli);
        }

        private void _radioButtonLabelName_Click(object sender, EventArgs e)
        {
            if (_listLayers.SelectedIndex == -1)
            {
                return;
            }
            DataCollection.DataLayerInfo dli = _listLayers.SelectedValue as DataCollection.DataLayerInfo;
            dli.LabelOffCodeName = DataCollection.DataLayerInfo.LabelOffCodeNameEnum.Label_Name;
            UpdateLabelOffCodeName(dli);
        }

        /// <summary>
        /// Setting DialogResult closes a modally shown form. Cancel closes through the DialogResult
        /// and CancelButton settings in the designer. Layer settings were already written by the
        /// handlers, so nothing is applied here.
        /// </summary>
        private void _btnOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Copies the position chosen in LabelPositionCtrl to the selected layer. It is ignored
        /// when no layer is selected.
        /// </summary>
        private void _labelPositionCtrl_LabelPositionChanged(object sender, EventArgs e)
        {
            if (_listLayers.SelectedIndex == -1)
            {
                return;
            }
            DataCollection.DataLayerInfo dli = _listLayers.SelectedValue as DataCollection.DataLayerInfo;
            dli.LabelPostion = _labelPositionCtrl.LabelPosition;
        }
    }
}
