namespace Midavik.Plugins.MapControl
{
    partial class MapCommonControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            TatukGIS.NDK.TGIS_CSUnknownCoordinateSystem tgiS_CSUnknownCoordinateSystem1 = new TatukGIS.NDK.TGIS_CSUnknownCoordinateSystem();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MapCommonControl));
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
            this._tooltipContainer = new DevExpress.Utils.DefaultToolTipController(this.components);
            this._gisWnd = new TatukGIS.NDK.WinForms.TGIS_ViewerWnd();
            this._tooltipTimer = new System.Windows.Forms.Timer(this.components);
            this._rasterLayerRefreshTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // _tooltipContainer
            // 
            this._tooltipContainer.DefaultController.AppearanceTitle.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;
            this._tooltipContainer.DefaultController.AutoPopDelay = 3000;
            this._tooltipContainer.DefaultController.CloseOnClick = DevExpress.Utils.DefaultBoolean.False;
            this._tooltipContainer.DefaultController.InitialDelay = 300;
            this._tooltipContainer.DefaultController.ReshowDelay = 300;
            this._tooltipContainer.DefaultController.Rounded = true;
            // 
            // _gisWnd
            // 
            this._tooltipContainer.SetAllowHtmlText(this._gisWnd, DevExpress.Utils.DefaultBoolean.Default);
            this._gisWnd.AutoScroll = true;
            this._gisWnd.BackColor = System.Drawing.SystemColors.Window;
            this._gisWnd.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._gisWnd.Copyright = "TatukGIS Developer Kernel. 10.29.0.14861  (c)2000-2015 TatukGIS. ALL RIGHTS RESERVED.";
            tgiS_CSUnknownCoordinateSystem1.DescriptionEx = null;
            tgiS_CSUnknownCoordinateSystem1.ReversedCoordinates = false;
            this._gisWnd.CS = tgiS_CSUnknownCoordinateSystem1;
            this._gisWnd.Cursor = System.Windows.Forms.Cursors.Default;
            this._gisWnd.CursorForDrag = System.Windows.Forms.Cursors.Default;
            this._gisWnd.CursorForEdit = System.Windows.Forms.Cursors.Default;
            this._gisWnd.CursorForSelect = System.Windows.Forms.Cursors.Default;
            this._gisWnd.CursorForUserDefined = System.Windows.Forms.Cursors.Default;
            this._gisWnd.CursorForZoom = System.Windows.Forms.Cursors.Default;
            this._gisWnd.CursorForZoomEx = System.Windows.Forms.Cursors.Default;
            this._gisWnd.Device = TatukGIS.NDK.TGIS_Device.Screen;
            this._gisWnd.Dock = System.Windows.Forms.DockStyle.Fill;
            this._gisWnd.FullPaint = true;
            this._gisWnd.Location = new System.Drawing.Point(0, 0);
            this._gisWnd.MultiUserMode = TatukGIS.NDK.TGIS_MultiUser.Default;
            this._gisWnd.Name = "_gisWnd";
            this._gisWnd.PrinterModeForceBitmap = false;
            this._gisWnd.PrinterTileSize = 512;
            this._gisWnd.PrintFooter = null;
            this._gisWnd.PrintFooterFont = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._gisWnd.PrintFooterFontColor = System.Drawing.SystemColors.WindowText;
            this._gisWnd.PrintSubtitle = null;
            this._gisWnd.PrintSubtitleFont = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._gisWnd.PrintSubtitleFontColor = System.Drawing.SystemColors.WindowText;
            this._gisWnd.PrintTitle = null;
            this._gisWnd.PrintTitleFont = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._gisWnd.PrintTitleFontColor = System.Drawing.SystemColors.WindowText;
            this._gisWnd.RotationAngle = 0D;
            this._gisWnd.ScaleAsFloat = 1D;
            this._gisWnd.ScaleAsText = "1:1";
            this._gisWnd.SelectionColor = System.Drawing.Color.White;
            this._gisWnd.SelectionPattern = ((System.Drawing.Bitmap)(resources.GetObject("_gisWnd.SelectionPattern")));
            this._gisWnd.SelectionTransparency = 50;
            this._gisWnd.Size = new System.Drawing.Size(315, 225);
            this._gisWnd.TabIndex = 0;
            this._gisWnd.TemporaryScaleInternal = 0D;
            this._gisWnd.View3D = false;
            this._gisWnd.ViewportOffset = new System.Drawing.Point(0, 0);
            this._gisWnd.ZoomEx = 15.047123889803848D;
            this._gisWnd.AfterPaint += new System.Windows.Forms.PaintEventHandler(this._gisWnd_AfterPaint);
            this._gisWnd.LayerAdd += new TatukGIS.NDK.TGIS_LayerEvent(this._gisWnd_LayerAdd);
            this._gisWnd.LayerDelete += new TatukGIS.NDK.TGIS_LayerEvent(this._gisWnd_LayerDelete);
            this._gisWnd.MouseMove += new System.Windows.Forms.MouseEventHandler(this._gisWnd_MouseMove);
            // 
            // _tooltipTimer
            // 
            this._tooltipTimer.Interval = 500;
            this._tooltipTimer.Tick += new System.EventHandler(this._tooltipTimer_Tick);
            // 
            // _rasterLayerRefreshTimer
            // 
            this._rasterLayerRefreshTimer.Interval = 1000;
            this._rasterLayerRefreshTimer.Tick += new System.EventHandler(this._rasterLayerRefreshTimer_Tick);
            // 
            // MapCommonControl
            // 
            this._tooltipContainer.SetAllowHtmlText(this, DevExpress.Utils.DefaultBoolean.Default);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._gisWnd);
            this.Name = "MapCommonControl";
            this.Size = new System.Drawing.Size(315, 225);
            toolTipTitleItem1.Text = "Unit information";
            superToolTip1.Items.Add(toolTipTitleItem1);
            this._tooltipContainer.SetSuperTip(this, superToolTip1);
            this._tooltipContainer.SetToolTipIconType(this, DevExpress.Utils.ToolTipIconType.Hand);
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.Utils.DefaultToolTipController _tooltipContainer;
        private System.Windows.Forms.Timer _tooltipTimer;
        private TatukGIS.NDK.WinForms.TGIS_ViewerWnd _gisWnd;
        private System.Windows.Forms.Timer _rasterLayerRefreshTimer;
    }
}
