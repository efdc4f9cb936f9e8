namespace Midavik.Plugins.MapAnalystControl.ReportsControls
{
    partial class LegendReport
    {
        /// Required designer variable.
        private System.ComponentModel.IContainer components = null;

        /// Clean up any resources being used.
        /// true if managed resources should be disposed; otherwise, false.
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        private void InitializeComponent()
        {
            this.Detail = new DevExpress.XtraReports.UI.DetailBand();
            this.xrLabelCaption = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelDefinition = new DevExpress.XtraReports.UI.XRLabel();
            this.DetailReportItems = new DevExpress.XtraReports.UI.DetailReportBand();
            this.DetailItems = new DevExpress.XtraReports.UI.DetailBand();
            this.xrLabelItemColor = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelItemText = new DevExpress.XtraReports.UI.XRLabel();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // Detail
            this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabelCaption,
            this.xrLabelDefinition});
            this.Detail.Dpi = 254F;
            this.Detail.HeightF = 100F;
            this.Detail.Name = "Detail";
            // xrLabelCaption
            this.xrLabelCaption.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "LegendLayers.Caption")});
            this.xrLabelCaption.Dpi = 254F;
            this.xrLabelCaption.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Bold);
            this.xrLabelCaption.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.xrLabelCaption.Name = "xrLabelCaption";
            this.xrLabelCaption.SizeF = new System.Drawing.SizeF(600F, 50F);
            // xrLabelDefinition
            this.xrLabelDefinition.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "LegendLayers.Definition")});
            this.xrLabelDefinition.Dpi = 254F;
            this.xrLabelDefinition.LocationFloat = new DevExpress.Utils.PointFloat(0F, 50F);
            this.xrLabelDefinition.Name = "xrLabelDefinition";
            this.xrLabelDefinition.SizeF = new System.Drawing.SizeF(600F, 50F);
            // DetailReportItems
            this.DetailReportItems.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.DetailItems});
            this.DetailReportItems.DataMember = "LegendLayers.LegendItems";
            this.DetailReportItems.Dpi = 254F;
            this.DetailReportItems.Level = 0;
            this.DetailReportItems.Name = "DetailReportItems";
            // DetailItems
            this.DetailItems.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabelItemColor,
            this.xrLabelItemText});
            this.DetailItems.Dpi = 254F;
            this.DetailItems.HeightF = 50F;
            this.DetailItems.Name = "DetailItems";
            // xrLabelItemColor
            this.xrLabelItemColor.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("BackColor", null, "LegendLayers.LegendItems.ItemColor")});
            this.xrLabelItemColor.Dpi = 254F;
            this.xrLabelItemColor.LocationFloat = new DevExpress.Utils.PointFloat(0F, 5F);
            this.xrLabelItemColor.Name = "xrLabelItemColor";
            this.xrLabelItemColor.SizeF = new System.Drawing.SizeF(80F, 40F);
            // xrLabelItemText
            this.xrLabelItemText.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "LegendLayers.LegendItems.ItemText")});
            this.xrLabelItemText.Dpi = 254F;
            this.xrLabelItemText.LocationFloat = new DevExpress.Utils.PointFloat(100F, 0F);
            this.xrLabelItemText.Name = "xrLabelItemText";
            this.xrLabelItemText.SizeF = new System.Drawing.SizeF(500F, 50F);
            this.xrLabelItemText.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // LegendReport
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail,
            this.DetailReportItems});
            this.Dpi = 254F;
            this.Version = "8.2";
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }

        #endregion

        private DevExpress.XtraReports.UI.DetailBand Detail;
        private DevExpress.XtraReports.UI.XRLabel xrLabelCaption;
        private DevExpress.XtraReports.UI.XRLabel xrLabelDefinition;
        private DevExpress.XtraReports.UI.DetailReportBand DetailReportItems;
        private DevExpress.XtraReports.UI.DetailBand DetailItems;
        private DevExpress.XtraReports.UI.XRLabel xrLabelItemColor;
        private DevExpress.XtraReports.UI.XRLabel xrLabelItemText;
    }
}
