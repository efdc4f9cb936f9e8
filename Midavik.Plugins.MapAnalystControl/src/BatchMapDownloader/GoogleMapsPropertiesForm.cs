/*
 * A dialog for choosing the Google map type, whether map labels show and whether the map refreshes
 * automatically. It starts from the values in AllLayersManager.Instance and never writes them
 * back. The results stay in its three properties for the caller. The radio handler keeps
 * GoogleMapType, the preview image and the labels checkbox in step, and OK copies the two
 * checkboxes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Midavik.Framework.LangTransRes;
using PribeTia.Framework.LayerDataLib;
using DevExpress.XtraEditors;

using PribeTia.Framework.LayerDataLib.XsdImpl;

namespace Midavik.Plugins.MapAnalystControl.BatchMapDownloader
{
    public partial class GoogleMapsPropertiesForm : XtraForm
    {
        public GoogleMapTypeType GoogleMapType { get; set; }
        public bool ShowGoogleMapLabels { get; set; }
        public bool AutorefreshMap { get; set; }
        public GoogleMapsPropertiesForm()
        {
            InitializeComponent();

            Text = LangTransManager.GetLangTrans(LangTransIds.RasterMap_GoogleMapsPropertiesForm);
            gcMapType.Text = LangTransManager.GetLangTrans(LangTransIds.RasterMap_GoogleMapTypes);
            cbShowLabels.Text = LangTransManager.GetLangTrans(LangTransIds.RasterMap_ShowGoogleMapLabels);
            cbAutoRefreshMap.Text = LangTransManager.GetLangTrans(LangTransIds.RasterMap_AutoRefreshMap);
            btnCancel.Text = LangTransManager.GetLangTrans(LangTransIds.ButtonCancel);
            btnOK.Text = LangTransManager.GetLangTrans(LangTransIds.ButtonOK);

            GoogleMapType = AllLayersManager.Instance.GoogleMapType;

            ShowGoogleMapLabels = AllLayersManager.Instance.ShowGoogleMapLabels;
            cbShowLabels.Checked = ShowGoogleMapLabels;

            AutorefreshMap = AllLayersManager.Instance.AutoRefreshRasterMap;
            cbAutoRefreshMap.Checked = AutorefreshMap;

            // Set last so that when the index changes, the handler's Satellite rule overrides the
            // labels flag loaded above. The enum values are used as indexes into the radio items
            // and imageList1, so all three orders must match.
            rgMapTypes.SelectedIndex = (int)AllLayersManager.Instance.GoogleMapType;
        }

        /// <summary>
        /// GoogleMapType is already set by the radio handler, even if the user later cancels, so
        /// callers must check DialogResult.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            ShowGoogleMapLabels = cbShowLabels.Checked;
            AutorefreshMap = cbAutoRefreshMap.Checked;
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        /// <summary>
        /// Satellite forces labels off and disables the checkbox. Any other type re-enables it but
        /// does not restore its previous state.
        /// </summary>
        private void rgMapTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            GoogleMapType = (GoogleMapTypeType)rgMapTypes.SelectedIndex;

            if (GoogleMapType == GoogleMapTypeType.Satellite)
            {
                ShowGoogleMapLabels = false;
                cbShowLabels.Checked = ShowGoogleMapLabels;
                cbShowLabels.Enabled = false;
            }
            else
                cbShowLabels.Enabled = true;
            pictureBox1.Image = imageList1.Images[rgMapTypes.SelectedIndex];
        }
    }
}
