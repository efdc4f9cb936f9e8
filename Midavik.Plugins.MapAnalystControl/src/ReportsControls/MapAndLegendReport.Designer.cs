namespace Midavik.Plugins.MapAnalystControl.ReportsControls
{
    partial class MapAndLegendReport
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
            DevExpress.XtraPrinting.PaddingInfo paddingInfo1 = new DevExpress.XtraPrinting.PaddingInfo();
            DevExpress.XtraPrinting.PaddingInfo paddingInfo2 = new DevExpress.XtraPrinting.PaddingInfo();
            DevExpress.XtraPrinting.PaddingInfo paddingInfo3 = new DevExpress.XtraPrinting.PaddingInfo();
            System.Drawing.Printing.Margins margins1 = new System.Drawing.Printing.Margins(100, 83, 100, 100);
            this.Detail = new DevExpress.XtraReports.UI.DetailBand();
            this.PageHeader = new DevExpress.XtraReports.UI.PageHeaderBand();
            this.xrSubreport2 = new DevExpress.XtraReports.UI.XRSubreport();
            this.mapReport1 = new Midavik.Plugins.MapAnalystControl.ReportsControls.MapReport();
            this.xrSubreport1 = new DevExpress.XtraReports.UI.XRSubreport();
            this.legendReport1 = new Midavik.Plugins.MapAnalystControl.ReportsControls.LegendReport();
            this.PageFooter = new DevExpress.XtraReports.UI.PageFooterBand();
            ((System.ComponentModel.ISupportInitialize)(this.mapReport1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.legendReport1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // Detail
            this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrSubreport2,
            this.xrSubreport1});
            this.Detail.Dpi = 254F;
            this.Detail.HeightF = 990F;
            this.Detail.Name = "Detail";
            paddingInfo1.Bottom = 0;
            paddingInfo1.Dpi = 254F;
            paddingInfo1.Left = 0;
            paddingInfo1.Right = 0;
            paddingInfo1.Top = 0;
            paddingInfo1.UseDpi = false;
            this.Detail.Padding = paddingInfo1;
            this.Detail.PrintOn = DevExpress.XtraReports.UI.PrintOnPages.OnlyLastPage;
            this.Detail.StylePriority.UseTextAlignment = false;
            this.Detail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // PageHeader
            this.PageHeader.Dpi = 254F;
            this.PageHeader.HeightF = 30.83332F;
            this.PageHeader.Name = "PageHeader";
            this.PageHeader.PageRange = "1-1024";
            paddingInfo2.Bottom = 0;
            paddingInfo2.Dpi = 254F;
            paddingInfo2.Left = 0;
            paddingInfo2.Right = 0;
            paddingInfo2.Top = 0;
            paddingInfo2.UseDpi = false;
            this.PageHeader.Padding = paddingInfo2;
            this.PageHeader.StylePriority.UseTextAlignment = false;
            this.PageHeader.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // xrSubreport2
            this.xrSubreport2.Dpi = 254F;
            this.xrSubreport2.LocationFloat = new DevExpress.Utils.PointFloat(264.3359F, 0F);
            this.xrSubreport2.Name = "xrSubreport2";
            this.xrSubreport2.ReportSource = this.mapReport1;
            this.xrSubreport2.SizeF = new System.Drawing.SizeF(1380F, 990F);
            // mapReport1
            this.mapReport1.Version = "8.2";
            // xrSubreport1
            this.xrSubreport1.CanShrink = true;
            this.xrSubreport1.Dpi = 254F;
            this.xrSubreport1.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.xrSubreport1.Name = "xrSubreport1";
            this.xrSubreport1.ReportSource = this.legendReport1;
            this.xrSubreport1.SizeF = new System.Drawing.SizeF(200F, 167F);
            // legendReport1
            this.legendReport1.Version = "8.2";
            // PageFooter
            this.PageFooter.Dpi = 254F;
            this.PageFooter.HeightF = 30F;
            this.PageFooter.Name = "PageFooter";
            paddingInfo3.Bottom = 0;
            paddingInfo3.Dpi = 254F;
            paddingInfo3.Left = 0;
            paddingInfo3.Right = 0;
            paddingInfo3.Top = 0;
            paddingInfo3.UseDpi = false;
            this.PageFooter.Padding = paddingInfo3;
            this.PageFooter.StylePriority.UseTextAlignment = false;
            this.PageFooter.TextAlignment = DevExpress.XtraPrinting.TextAlignment.BottomCenter;
            // MapAndLegendReport
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail,
            this.PageHeader,
            this.PageFooter});
            this.Dpi = 254F;
            this.ExportOptions.Image.Format = System.Drawing.Imaging.ImageFormat.Jpeg;
            this.Margins = margins1;
            this.PageHeight = 3307;
            this.PageWidth = 2336;
            this.Version = "8.2";
            ((System.ComponentModel.ISupportInitialize)(this.mapReport1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.legendReport1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }

        #endregion

        private DevExpress.XtraReports.UI.DetailBand Detail;
        private DevExpress.XtraReports.UI.PageHeaderBand PageHeader;
        private DevExpress.XtraReports.UI.XRSubreport xrSubreport1;
        private DevExpress.XtraReports.UI.XRSubreport xrSubreport2;
        private MapReport mapReport1;
        private LegendReport legendReport1;
        private DevExpress.XtraReports.UI.PageFooterBand PageFooter;
    }
}
