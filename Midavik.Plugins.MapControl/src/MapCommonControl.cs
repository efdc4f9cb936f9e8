/*
 * Hosts a TatukGIS map window inside a DevExpress user control and registers its viewer with the
 * shared view factory. It adds three behaviours: hover tooltips, licence-module buffer calls on
 * layer reads and writes, and wheel zooming with a delayed raster refresh hook. Each mouse move
 * restarts a one-shot tooltip timer, and when that timer fires with the pointer still in place,
 * the hint is built from the viewer's description or from the active shape layer plus the first
 * unit data series. Wheel zooming re-arms a second one-shot timer whose tick calls the overridable
 * RefreshRasterLayer once per burst. MidavikTemplateInfo must be assigned before hooked layers
 * read or write and before shape tooltips are built.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PribeTia.Framework.DataManagerLib.Common;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Text;
using DevExpress.Utils;
using PribeTia.Framework.DataManagerLib.DataMediator;
using PribeTia.Framework.GisGraphicsLib.Gis;
using PribeTia.Framework.GisGraphicsInterfaces.Gis;
using PribeTia.GisPresentationFramework;
using Midavik.Framework.Common.Interfaces;
using TatukGIS.NDK;

using Midavik.Framework.LicenseLib;
using Midavik.Framework.LangTransRes;


namespace Midavik.Plugins.MapControl
{
    public partial class MapCommonControl : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Supplies the map id for the licence calls and the unit code and name field names; it
        /// stays null until a derived class assigns it.
        /// </summary>
        private IMidavikTemplateInfo           _midavikTemplateInfo;
        private GisViewer                    _gisViewer;
        /// <summary>
        /// Static, so one active layer name is shared by every instance of this control and its
        /// subclasses.
        /// </summary>
        private static String                _activeLayerName;
        /// <summary>
        /// Set by each wheel zoom and cleared after the tick runs RefreshRasterLayer; guarded by
        /// tickLock.
        /// </summary>
        private bool                         refreshRasterLayer = false;

        public MapCommonControl()
        {
            InitializeComponent();
            // The wheel handler is attached here, after InitializeComponent has created _gisWnd.
            _gisWnd.MouseWheel += new MouseEventHandler(_gisWnd_MouseWheel);
            // The viewer wraps this control's window and is registered with the factory singleton,
            // which PrepareSuperToolTip queries through GisViewFactory.Instance.Viewer rather than
            // through _gisViewer.
            _gisViewer = new PribeTia.GisPresentationFramework.GisViewer(_gisWnd);
            GisViewFactory.Instance.RegisterView(_gisViewer);
           
        }


        protected TatukGIS.NDK.WinForms.TGIS_ViewerWnd GisWnd
        {
            get
            {
                return _gisWnd;
            }
        }

        protected PribeTia.GisPresentationFramework.GisViewer AssignedGisViewer
        {
            get
            {
                return _gisViewer;
            }
        }

        protected IMidavikTemplateInfo MidavikTemplateInfo
        {
            get 
            { return _midavikTemplateInfo; }
            set 
            { _midavikTemplateInfo = value; }
        }

        /// <summary>
        /// Public to read but settable only from this class or derived classes; a name that does
        /// not resolve to a TGIS_LayerSHP ends the shape tooltip path without a hint.
        /// </summary>
        public static String ActiveLayerName
        {
            get
            {
                return _activeLayerName ;
            }
            protected set
            {
                _activeLayerName = value;
            } 
        }

        #region Tooltip

        /// <summary>
        /// Parameterless delegate used to re-run the tooltip methods on the UI thread through
        /// Invoke.
        /// </summary>
        private delegate void ToolipDelegate();

        /// <summary>
        /// Marshals to the UI thread, disposes any super tip attached to the map window, detaches
        /// it and hides the current hint; it runs on every real pointer move.
        /// </summary>
        private void HideTooltip()
        {
            if (InvokeRequired) { Invoke(new ToolipDelegate(HideTooltip)); return; }

            var superTip = _tooltipContainer.DefaultController.GetSuperTip(_gisWnd);
            if (superTip != null)
            {
                superTip.Dispose();
            }
            _tooltipContainer.DefaultController.SetSuperTip(_gisWnd, null);
            _tooltipContainer.DefaultController.HideHint();
        }

        /// <summary>
        /// Builds and shows the hover hint for the map point under the pointer; a non-empty
        /// geo-object description from the viewer takes priority over the active-layer shape
        /// lookup.
        /// </summary>
        private void PrepareSuperToolTip()
        {
            if (InvokeRequired)
            {
                Invoke(new ToolipDelegate(PrepareSuperToolTip));
                return;
            }

            SuperToolTip superTip = _tooltipContainer.DefaultController.GetSuperTip(_gisWnd);

            if (superTip != null)
            {
                superTip.Dispose();
            }
            // The old tip is removed before the empty-map check, so an empty map still clears a
            // leftover tip.
            _tooltipContainer.DefaultController.SetSuperTip(_gisWnd, null);

            if (GisWnd.IsEmpty)
            {
                return;
            }
            TGIS_Shape gisShape = null;

            var tgisPoint   = GisWnd.ScreenToMap(GisWnd.PointToClient(Control.MousePosition));
   
            var tooltipText =  ((GisViewer)GisViewFactory.Instance.Viewer).GetGeoObjectDescriptionAtLocation(tgisPoint);

            if (!string.IsNullOrEmpty(tooltipText))
            {
                superTip = new SuperToolTip();
                superTip.Items.AddTitle(LangTransManager.GetLangTrans(LangTransIds.TextUnitInformation) + @":");
                superTip.Items.AddSeparator();
                superTip.Items.Add(tooltipText);
            }
            else
            {
                var layer = GisWnd.Get(_activeLayerName) as TGIS_LayerSHP;
                if (layer == null)
                {
                    return;
                }
                // The search tolerance is 1 / Zoom map units, so at zoom 4 a shape within 0.25
                // units of the point is found; zooming in narrows it.
                gisShape = layer.Locate(tgisPoint, 1 / GisWnd.Zoom);
                if (gisShape == null)
                {
                    return;
                }

                string unitCode = gisShape.GetField(MidavikTemplateInfo.ActivLayerUnitCodeField) as string;
                string unitName = gisShape.GetField(MidavikTemplateInfo.ActivLayerUnitNameField) as string;

                // Both fields must come back as strings; a missing or non-string value means no
                // hint is shown.
                if (unitCode == null || unitName == null)
                {
                    return;
                }

                superTip = new DevExpress.Utils.SuperToolTip();
                superTip.Items.AddTitle(LangTransManager.GetLangTrans(LangTransIds.TextUnitInformation) + @":");
                superTip.Items.AddSeparator();

                // Invariant culture formats the code and name lines, while the series values
                // appended next use the current culture.
                StringBuilder text = new StringBuilder();
                text.AppendFormat(CultureInfo.InvariantCulture, @"{0}: {1}",
                                  LangTransManager.GetLangTrans(LangTransIds.TextCode),
                                  unitCode);
                text.AppendFormat(CultureInfo.InvariantCulture, "\r\n{0}: {1}",
                                  LangTransManager.GetLangTrans(LangTransIds.TextName),
                                  unitName);

                PrepareToltipForUnits(gisShape.Uid, text);

                superTip.Items.Add(text.ToString());
            }

            // set super tooltip style
            superTip.Items[0].Appearance.ForeColor            = Color.Black;
            // Both branches add title, separator and body in that order, so indexes 0 and 2 are
            // the title and the body text.
            superTip.Items[0].Appearance.Options.UseForeColor = true;
            superTip.Items[2].Appearance.ForeColor            = Color.Black;
            superTip.Items[2].Appearance.Options.UseForeColor = true;
            superTip.Padding = new System.Windows.Forms.Padding(2);

            
            // The hint is shown directly through ShowHint and is also registered as the map
            // window's super tip, so HideTooltip can find and dispose it.
            ToolTipControlInfo ControlInfo = new ToolTipControlInfo(superTip, superTip.ToString());
            ControlInfo.SuperTip = superTip;
            _tooltipContainer.DefaultController.HideHint();
            _tooltipContainer.SetSuperTip(_gisWnd, superTip);
            _tooltipContainer.DefaultController.ShowHint(ControlInfo);
            // Raises the controller's AutoPopDelay from the designer's 3000 ms to 100000 ms.
            _tooltipContainer.DefaultController.AutoPopDelay = 100000;
        }

        /// <summary>
        /// Appends one line per column of the first row in the first DataToUnits series whose
        /// GeoUnitId equals the shape's uid. Int32 columns use N0 grouping and Double columns two
        /// decimals, so 12345.678 shows as 12,345.68 under an English culture; other types use
        /// their default text. No such series or no matching row leaves the builder unchanged.
        /// </summary>
        private void PrepareToltipForUnits(int uid, StringBuilder builder)
        {
            IDataSerie dataSerie = null;
            foreach (IDataSerie serie in DataManager.Instance.DataSeriesManager.Series)
            {
                if (serie.SerieKind == DataSerieKind.DataToUnits)
                {
                    // first unit serie is taken
                    dataSerie = serie;
                    break;
                }
            }

            if (dataSerie == null)
            {
                return;
            }

            foreach (IDataRow dataRow in dataSerie.DataRows)
            {
                if ((dataRow.Coordinates != null) && (dataRow.Coordinates.GeoUnitId == uid))
                {
                    foreach (IDataColumn dataColumn in dataSerie.DataColumns)
                    {
                        switch (dataColumn.ColumnType)
                        {
                            case "System.Int32":
                                builder.AppendFormat(CultureInfo.CurrentCulture, "\r\n{0}: {1:N0}", dataColumn.ColumnName, dataRow[dataColumn]);
                                break;
                            case "System.Double":
                                builder.AppendFormat(CultureInfo.CurrentCulture, "\r\n{0}: {1:N2}", dataColumn.ColumnName, dataRow[dataColumn]);
                                break;
                            default:
                                builder.AppendFormat(CultureInfo.CurrentCulture, "\r\n{0}: {1}", dataColumn.ColumnName, dataRow[dataColumn]);
                                break;

                        }
                    }
                    // Only the first matching row is used.
                    break;
                }
            }
        }
        #endregion

        #region Ticks

        /// <summary>
        /// Shows the hint only if the pointer is still where the last MouseMove recorded it.
        /// </summary>
        private void ShowTooltip()
        {
            var actualMousePoint = GisWnd.PointToClient(Control.MousePosition);
            if (lastMousePoint.Equals(actualMousePoint))
            {
                PrepareSuperToolTip();
            }
        }

        private void _tooltipTimer_Tick(object sender, EventArgs e)
        {
            // Disabled first so each pause in pointer movement gives at most one tick.
            _tooltipTimer.Enabled = false;
            ShowTooltip();
        }

        /// <summary>
        /// Each real move hides the hint and restarts the timer, so the hint appears only after the
        /// pointer rests for the timer interval; events at an unchanged point are ignored.
        /// </summary>
        private void _gisWnd_MouseMove(object sender, MouseEventArgs e)
        {
            if (_gisWnd.IsEmpty)
            {
                return;
            }

            var newMousePoint = GisWnd.PointToClient(Control.MousePosition);
            if (!lastMousePoint.Equals(newMousePoint))
            {
                HideTooltip();
                _tooltipTimer.Stop();
                _tooltipTimer.Start();
                lastMousePoint = newMousePoint;
            }

        }
        #endregion

        #region Licensing
        /// <summary>
        /// Starts at (-1, -1), outside the client area, so the first move inside the window counts
        /// as a change.
        /// </summary>
        private Point lastMousePoint = new Point(-1, -1);

        /// <summary>
        /// Guards the refresh flag together with the raster timer's Enabled toggling in
        /// RefreshRasterLayerDelayed and the tick handler.
        /// </summary>
        private object tickLock = new object();

        /// <summary>
        /// Skipped while any mouse button is held. When unregistered, the trial image is drawn over
        /// the whole client rectangle through a temporary Graphics that is bound to the map canvas
        /// only for the draw and unbound before disposal.
        /// </summary>
        private void _gisWnd_AfterPaint(object sender, PaintEventArgs e)
        {
            if (MouseButtons != MouseButtons.None) 
            {
                return;
            }
            
            if (!LicenseMan.Instance.IsRegistered())
            {
                using (Graphics g = GisWnd.CreateGraphics())
                {
                    _gisWnd.Canvas.Canvas = g;
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    g.DrawImage(Properties.Resources.TrialVersion, this.ClientRectangle);
                    _gisWnd.Canvas.Canvas = null;
                }
             }
        }


        private void _gisWnd_LayerDelete(object _sender, TGIS_LayerEventArgs _e)
        {
            _e.Layer.OnRead  -= new TGIS_ReadWriteEvent(Layer_OnRead);
            _e.Layer.OnWrite -= new TGIS_ReadWriteEvent(Layer_OnWrite);
        }

        /// <summary>
        /// Layers whose ToString is exactly the base vector type name are not hooked; every other
        /// layer gets the read and write handlers, and LayerDelete removes them again.
        /// </summary>
        private void _gisWnd_LayerAdd(object _sender, TGIS_LayerEventArgs _e)
        {
            if (_e.Layer.ToString() == "TatukGIS.NDK.TGIS_LayerVector")
            {
                return;
            }
            _e.Layer.OnRead  += new TGIS_ReadWriteEvent(Layer_OnRead);
            _e.Layer.OnWrite += new TGIS_ReadWriteEvent(Layer_OnWrite);
             
        }

        /// <summary>
        /// Buffer bytes from Pos for Count bytes are passed to the licensing module keyed by the
        /// current map id. MidavikTemplateInfo must be set before any hooked layer reads or writes,
        /// or this throws.
        /// </summary>
        protected void Layer_OnWrite(System.Object _sender, TGIS_ReadWriteEventArgs _e)
        {
            Int32  len = _e.Count;
            byte[] buf = _e.Buffer;
            ushort id  = _midavikTemplateInfo.MapId;
            Int32  pos = _e.Pos;
            LicenseMan.Instance.DecodeBuf(buf, pos, len, id);
        }

        /// <summary>
        /// Runs the licence call over the whole buffer, from 0 to its length, with the current map
        /// id.
        /// </summary>
        protected void DecodeBuf(byte[] buf)
        {
            LicenseMan.Instance.DecodeBuf(buf, 0, buf.Length, _midavikTemplateInfo.MapId);
        }

        /// <summary>
        /// Makes the same licence call as Layer_OnWrite, for data that a hooked layer reads.
        /// </summary>
        protected void Layer_OnRead(System.Object _sender, TGIS_ReadWriteEventArgs _e)
        {
            Int32  len = _e.Count;
            byte[] buf = _e.Buffer;
            ushort id  = _midavikTemplateInfo.MapId;
            Int32  pos = _e.Pos;
            LicenseMan.Instance.DecodeBuf(buf, pos, len, id);
        }
        #endregion

        #region Zooming
        void _gisWnd_MouseWheel(object sender, MouseEventArgs e)
        {
            // Each notch (Delta 120) scales by 1.4, so two notches in one event (240) give 1.4²
            // and a part notch a part step. Zooming out divides the zoom by that factor but is
            // clamped at the full-extent zoom, so the map never shrinks below its whole extent.
            if (e.Delta < 0)
            {
                // zoom out
                if ((GisWnd.Zoom)/Math.Pow(1.4, -e.Delta / 120.0) < GisWnd.FullExtentZoom())
                {
                    // With zoom 10 and full-extent zoom 8, one notch out gives 10 / 1.4 ≈ 7.14,
                    // which is below 8, so the zoom is set to exactly 8.
                    GisWnd.Zoom = GisWnd.FullExtentZoom();
                }
                else
                {
                    GisWnd.ZoomBy(1/Math.Pow(1.4, -e.Delta / 120.0), e.X, e.Y, 3);
                }
            }
            else if (e.Delta > 0)
                // zoom in
                GisWnd.ZoomBy(Math.Pow(1.4, e.Delta / 120.0), e.X, e.Y, 3);

            RefreshRasterLayerDelayed(); // delayed raster layer refresh
        }
        #endregion

        /// <summary>
        /// Turning the timer off and on restarts its interval, so a run of wheel events yields one
        /// refresh about a second after the last event.
        /// </summary>
        private void RefreshRasterLayerDelayed()
        {
            lock (tickLock)
            {
                _rasterLayerRefreshTimer.Enabled = false;
                refreshRasterLayer = true;
                _rasterLayerRefreshTimer.Enabled = true;
            }
        }

        /// <summary>
        /// Hook for derived classes; it does nothing here.
        /// </summary>
        protected virtual void RefreshRasterLayer()
        {
            return;
        }

        /// <summary>
        /// Disables the timer so it acts once, then calls RefreshRasterLayer only if a zoom
        /// requested it, clearing the flag after the call.
        /// </summary>
        private void _rasterLayerRefreshTimer_Tick(object sender, EventArgs e)
        {
            lock (tickLock)
            {
                _rasterLayerRefreshTimer.Enabled = false;
                if (refreshRasterLayer)
                {
                    RefreshRasterLayer();
                    refreshRasterLayer = false;
                }
            }
        }

    }
}
