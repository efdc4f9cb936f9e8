using System;
using Midavik.Framework.LangTransRes;
using PribeTia.Framework.LayerDataLib;
using DevExpress.XtraEditors;

namespace Midavik.Plugins.MapAnalystControl.BatchMapDownloader.OSM
{
    /// <summary>
    /// Properties of the OpenStreetMap background: only whether it is refreshed automatically.
    /// </summary>
    public partial class OSMMapPropertiesForm : XtraForm
    {
        public bool AutorefreshMap { get; private set; }

        public OSMMapPropertiesForm()
        {
            InitializeComponent();

            Text = LangTransManager.GetLangTrans(LangTransIds.RasterMap_OSMMapsPropertiesForm);
            cbAutoRefreshMap.Text = LangTransManager.GetLangTrans(LangTransIds.RasterMap_AutoRefreshMap);
            btnCancel.Text = LangTransManager.GetLangTrans(LangTransIds.ButtonCancel);
            btnOK.Text = LangTransManager.GetLangTrans(LangTransIds.ButtonOK);

            // Starts from the global setting; the caller applies the result after OK.
            AutorefreshMap = AllLayersManager.Instance.AutoRefreshRasterMap;
            cbAutoRefreshMap.Checked = AutorefreshMap;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            AutorefreshMap = cbAutoRefreshMap.Checked;
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }
    }
}
