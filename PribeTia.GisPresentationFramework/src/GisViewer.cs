/*
 * Wraps a TatukGIS viewer window so the rest of the program can use it through IGisViewer. It
 * turns left-button mouse gestures into unit-selected and unit-moved events, creates and looks up
 * GIS layers, and routes refresh requests. On mouse down, each analyst layer is hit-tested through
 * its painter acting as an IPositionManager. The hit is translated through the layer's
 * AssignedCache, and in SELECT_GEOPOINT mode the selection layer is pointed at it. In
 * MOVE_GEOPOINT mode, mouse down keeps the picked unit in unitSelectedEventArgs, mouse move may
 * cancel it, and mouse up consumes it to raise unitMoved with the drop position.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using System.Drawing;
using Midavik.Framework.BusinessObjects.Access;
using PribeTia.GisPresentationFramework.LayerPainters;
using TatukGIS.NDK;
using TatukGIS.NDK.WinForms;
using PribeTia.Framework.GisGraphicsInterfaces.Base;
using Midavik.Framework.LangTransRes;
using PribeTia.Framework.LayerDataLib;
using PribeTia.Framework.LayerDataLib.XsdImpl;
using PribeTia.Framework.GisGraphicsInterfaces.Gis;
using Midavik.Framework.BusinessObjects.Helpers;
using Midavik.Framework.BusinessObjects.Interfaces;
using Midavik.Framework.Common.Base;
using Midavik.Framework.Common.Interfaces;
using Midavik.Framework.BusinessObjects.Collections;
using PribeTia.Framework.GisGraphicsLib.Gis;
using System.Text;
using PribeTia.Framework.DataManagerLib.DataMediator;


namespace PribeTia.GisPresentationFramework
{
    public class GisViewer : IGisViewer
    {
        /// <summary>
        /// Painter per analyst layer type, filled once by the static constructor and shared by
        /// every GisViewer instance. Lookups use the exact runtime type from GetType(), so every
        /// layer held by AllLayersManager must have its own type registered here, or the indexer
        /// throws KeyNotFoundException.
        /// </summary>
        private static Dictionary<Type, BaseLayerPainter> analystLayerBase2Painter;
        private IMapAnalystGuiControl mapAnalystGuiControl = null;
        /// <summary>
        /// Unit picked on mouse down in MOVE_GEOPOINT mode, kept until mouse up raises unitMoved;
        /// null means no move is pending.
        /// </summary>
        private UnitSelectedEventArgs unitSelectedEventArgs = null;

        static GisViewer()
        {
            analystLayerBase2Painter = new Dictionary<Type, BaseLayerPainter>();
            analystLayerBase2Painter[typeof(BackgroundLayerType)] = new BackgroundLayerTypePainter();
            analystLayerBase2Painter[typeof(BarChartLayerType)] = new BarChartLayerTypePainter();
            analystLayerBase2Painter[typeof(GeoSerieLayerType)] = new GeoSerieLayerTypePainter();
            analystLayerBase2Painter[typeof(HierarchyLayerType)] = new HierarchyLayerTypePainter();
            analystLayerBase2Painter[typeof(PieChartLayerType)] = new PieChartLayerTypePainter();
            analystLayerBase2Painter[typeof(RangeLayerType)] = new RangeLayerTypePainter();
            analystLayerBase2Painter[typeof(ImageLayerType)] = new ImageLayerTypePainter();
            analystLayerBase2Painter[typeof(LabelLayerType)] = new LabelLayerTypePainter();
            analystLayerBase2Painter[typeof(SelectionLayerType)] = new SelectionLayerTypePainter();
        }

        private FontConverter _fontConverter = new FontConverter();
        private TGIS_ViewerWnd _viewer;
        private IDrawLayoutHandler drawLayoutHandler;

        /// <summary>
        /// The viewer's parent may implement IDrawLayoutHandler and/or IMapAnalystGuiControl;
        /// either cast can yield null. Without the handler the deferred Refresh methods do nothing,
        /// and without the GUI control every mouse handler returns at once.
        /// </summary>
        public GisViewer(TGIS_ViewerWnd viewer)
        {
            this._viewer = viewer;
            this.drawLayoutHandler = viewer.Parent as IDrawLayoutHandler;
            this.mapAnalystGuiControl = this._viewer.Parent as IMapAnalystGuiControl;
            _viewer.MouseDown += new MouseEventHandler(_viewer_MouseDown);
            _viewer.MouseMove += new MouseEventHandler(_viewer_MouseMove);
            _viewer.MouseUp += new MouseEventHandler(_viewer_MouseUp);
        }


        /// <summary>
        /// Finishes a move only if mouse down stored a unit, the mode is still MOVE_GEOPOINT and
        /// someone listens; in every other case the pending unit is just dropped.
        /// </summary>
        private void _viewer_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != System.Windows.Forms.MouseButtons.Left)
            {
                return;
            }

            if (mapAnalystGuiControl == null)
            {
                //we are probably in ConfigurationMode mode.
                return;
            }

            if (this.mapAnalystGuiControl.ShapeSelectionMode == ShapeSelectionModeEnum.Null)
            {
                //to allow default zoom
                return;
            }


            if (unitSelectedEventArgs == null)
            {
                return;
            }

            try
            {
                if (this.mapAnalystGuiControl.ShapeSelectionMode != ShapeSelectionModeEnum.MOVE_GEOPOINT)
                {
                    unitSelectedEventArgs = null;
                    return;
                }

                // Copying to a local keeps the handler list from changing between the null check
                // and the call.
                var eh = unitMoved;
                if (eh == null)
                {
                    unitSelectedEventArgs = null;
                    return;
                }

                // The drop point is converted from screen to map coordinates, and the unit under
                // it (or null) is also passed so subscribers know what the moved unit landed on.
                var ptg = _viewer.ScreenToMap(e.Location);
                var latlng = new PointDouble(ptg.X, ptg.Y);
                int? dataId = this.mapAnalystGuiControl.GetUnitIdByPosition(ptg.X, ptg.Y);
                eh(this, new UnitMovedEventArgs(unitSelectedEventArgs.LayerKey, unitSelectedEventArgs.DataId, latlng, dataId));
            }
            finally
            {
                // Cleared in finally so each press-release pair raises unitMoved at most once,
                // even if a subscriber throws.
                unitSelectedEventArgs = null;
            }

        }

        private void _viewer_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button != System.Windows.Forms.MouseButtons.Left)
            {
                return;
            }
            if (mapAnalystGuiControl == null)
            {
                //we are probably in ConfigurationMode mode.
                return;
            }
            if (this.mapAnalystGuiControl.ShapeSelectionMode == ShapeSelectionModeEnum.Null)
            {
                //to allow default zoom
                return;
            }
            // A pending move is cancelled when the viewer is not in Select mode, so the following
            // mouse up raises nothing.
            if (e.Button != System.Windows.Forms.MouseButtons.Left || _viewer.Mode != TGIS_ViewerMode.Select)
            {
                unitSelectedEventArgs = null;
            }
        }

        private int _hitCount;


        /// <summary>
        /// Layers are tested in AllLayersManager order and the first layer whose hit unit is
        /// assigned wins; the loop then stops whatever the mode.
        /// </summary>
        private void _viewer_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != System.Windows.Forms.MouseButtons.Left)
            {
                return;
            }
            if (mapAnalystGuiControl == null)
            {
                //we are probably in ConfigurationMode mode.
                return;
            }
            if (this.mapAnalystGuiControl.ShapeSelectionMode == ShapeSelectionModeEnum.Null)
            {
                //to allow default zoom
                return;
            }

            var ptg = _viewer.ScreenToMap(e.Location);
            var latlng = new PointDouble(ptg.X, ptg.Y);

            foreach (AnalystLayerBase albase in AllLayersManager.Instance.Layers)
            {
                // Only painters that implement IPositionManager can hit-test; layers with other
                // painters are skipped.
                IPositionManager posMan = analystLayerBase2Painter[albase.GetType()] as IPositionManager;
                if (posMan == null)
                {
                    continue;
                }

                IGisLayer gislayer = null;
                try
                {
                    // Any exception while getting the GIS layer just skips that layer.
                    gislayer = ((IGisViewer)this).GetLayer(albase.LayerKey);
                }
                catch
                {
                    continue;
                }

                int? dataId = posMan.GetUnitIdByPosition(albase, gislayer, latlng);
                // AssignedCache links element ids (A side) to GIS unit ids (B side). If element 42
                // is assigned to shape 7, a hit on shape 7 passes ContainsB(7) and the event
                // carries element id 42.
                if (dataId != null && albase.AssignedCache.ContainsB((int)dataId))
                {

                    var elementId = albase.AssignedCache.GetAssignedA((int)dataId);


                    var eh = unitSelected;
                    if (eh == null)
                    {
                        // With no subscriber the search ends here: nothing is stored for a move
                        // and the selection layer is left unchanged.
                        break;
                    }

                    var temp = new UnitSelectedEventArgs(albase.LayerKey, elementId);
                    if (mapAnalystGuiControl != null && this.mapAnalystGuiControl.ShapeSelectionMode == ShapeSelectionModeEnum.MOVE_GEOPOINT)
                    {
                        // Kept so the matching mouse up can report where this unit was dropped.
                        unitSelectedEventArgs = temp;
                    }


                    if (mapAnalystGuiControl != null)
                    {
                        if (this.mapAnalystGuiControl.ShapeSelectionMode == ShapeSelectionModeEnum.SELECT_GEOPOINT || this.mapAnalystGuiControl.ShapeSelectionMode == ShapeSelectionModeEnum.MOVE_GEOPOINT)
                        {
                            // The event is raised for both select and move modes, before the
                            // selection layer is updated.
                            eh(this, temp);



                            if (this.mapAnalystGuiControl.ShapeSelectionMode == ShapeSelectionModeEnum.SELECT_GEOPOINT)
                            {
                                if (dataId != null)
                                {
                                    const string key = "__selectionLayer";
                                    IAllLayerManager alm = AllLayersManager.Instance;
                                    var elem = alm.GetLayer(key);
                                    if (elem != null)
                                    {
                                        var selectionlayer = elem as SelectionLayerType;
                                        if (selectionlayer != null)
                                        {

                                            // The four selection properties are set inside the
                                            // auto-lock's scope, and UpdateSelectionLayer runs
                                            // only after the lock is disposed. UnitId receives the
                                            // GIS unit id (dataId), not the element id sent in the
                                            // event.
                                            using (var autoLock = new LayerPropertyChangedAutoLock())
                                            {
                                                selectionlayer.SetZoom = false;
                                                selectionlayer.SourceLayerKey = albase.LayerKey;
                                                selectionlayer.UnitIdSpecified = true;
                                                selectionlayer.UnitId = (int)dataId;
                                            }
                                            AllLayersManager.Instance.UpdateSelectionLayer(selectionlayer);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;
                }

            }
        }

        #region IGisViewer Members

        internal TGIS_ViewerWnd GetGISViewerWnd()
        {
            return _viewer;
        }

        /// <summary>
        /// Builds tooltip text for the first GeoSerieLayerType layer with a unit under ptg. Example
        /// with ids {3,5} whose rows have TOOLTIP_TEXT "A" and "B": the series label and key on one
        /// line, the plural label on the next, then "\t - A" and "\t - B". The search stops at the
        /// first hit layer even when it yields no text. If no tooltip is found, only the series
        /// line remains, and an empty string is returned when nothing is hit.
        /// </summary>
        public string GetGeoObjectDescriptionAtLocation(TGIS_Point ptg)
        {
            var latlng = new PointDouble(ptg.X, ptg.Y);
            var sb = new StringBuilder();
            foreach (AnalystLayerBase albase in AllLayersManager.Instance.Layers)
            {
                var serieLayer = albase as GeoSerieLayerType;
                if (serieLayer == null)
                {
                    continue;
                }

                IPositionManager posMan = analystLayerBase2Painter[albase.GetType()] as IPositionManager;
                if (posMan == null)
                {
                    continue;
                }

                IGisLayer gislayer = null;
                try
                {
                    gislayer = ((IGisViewer)this).GetLayer(albase.LayerKey);
                }
                catch
                {
                    continue;
                }

                int? dataId = posMan.GetUnitIdByPosition(albase, gislayer, latlng);
                if (dataId != null)
                {
                    // Several elements can share one unit; how many there are chooses the singular
                    // or plural label below.
                    var ids = albase.AssignedCache.GetAssignedList((int)dataId);
                    IDataSerieLayerManager dataManager = AllLayersManager.Instance;
                    IDataSerie dataSerie = dataManager.GetDetaSerieForSerieKey(serieLayer.SerieKey);
                    if (dataSerie == null || ids.Count <= 0)
                    {
                        break;
                    }
                    sb.AppendFormat(CultureInfo.InvariantCulture, "{0}{1}\r\n", LangTransManager.GetLangTrans(LangTransIds.Geopoint_SeriesName), serieLayer.SerieKey);

                    var sb2 = new StringBuilder();
                    foreach (IDataRow dataRow in dataSerie.DataRows)
                    {
                        // The column is checked before indexing, and rows with an empty tooltip
                        // add nothing.
                        if (ids.Contains(dataRow.RowId) && dataRow.ContainsColumn("TOOLTIP_TEXT") && !String.IsNullOrEmpty(dataRow["TOOLTIP_TEXT"].ToString()))
                        {
                            sb2.AppendFormat(CultureInfo.InvariantCulture, "\t - {0}\r\n", dataRow["TOOLTIP_TEXT"].ToString());
                        }
                    }


                    if (String.IsNullOrEmpty(sb2.ToString()))
                    {
                        break;
                    }

                    sb.AppendFormat(CultureInfo.InvariantCulture, "{0}\r\n", ids.Count == 1 ? LangTransManager.GetLangTrans(LangTransIds.Geopoint_Point) : LangTransManager.GetLangTrans(LangTransIds.Geopoint_Points));
                    sb.Append(sb2.ToString());

                    break; //a geo object/entities set has been found by the click
                }
            }
            return sb.ToString();
        }



        void IGisViewer.SetFullExtent()
        {
            _viewer.FullExtent();

        }

        void IGisViewer.SetVisibleExtent(TGIS_Extent extent)
        {
            _viewer.VisibleExtent = extent;
            return;
        }


        double IGisViewer.ViewScale { get { return _viewer.ScaleAsFloat; } }

        /// <summary>
        /// An unknown name gets a new empty vector layer, created and added to the viewer, except
        /// "__rasterLayer", which yields null when missing. A layer that is neither vector nor
        /// pixel also yields null. Each call returns a new wrapper object.
        /// </summary>
        IGisLayer IGisViewer.GetLayer(string name)
        {
            var layer = _viewer.Get(name);

            if (layer == null && !name.Equals("__rasterLayer"))
            {
                return ((IGisViewer)this).CreateVectorLayer(name, false);
            }

            var vLayer = layer as TGIS_LayerVector;
            if (vLayer != null)
            {
                return new GisLayer(this, vLayer);
            }
            var pLayer = layer as TGIS_LayerPixel;
            return pLayer != null
                       ? new GisLayerPixel(this, pLayer)
                       : null;
        }

        /// <summary>
        /// The coordinate system comes from the current project's conversion code: EPSG when the
        /// projection has one, otherwise its WKT. CachedPaint is set after the layer is added.
        /// </summary>
        IGisLayer IGisViewer.CreateVectorLayer(string name, bool cachedPaint)
        {
            TGIS_LayerVector layer = new TGIS_LayerVector();
            layer.Name = name;

            var mapProjection = new MapProjection(ApplicationState.Instance.CurrentWorkingProjectInfo.MapCoordinatesConverionCode);
            if (mapProjection.IsEPSG)
            {
                layer.SetCSByEPSG(mapProjection.EPSG);
            }
            else
            {
                layer.SetCSByWKT(mapProjection.WKT);
            }
            _viewer.Add(layer);
            layer.CachedPaint = cachedPaint;
            return new GisLayer(this, layer);
        }






        IGisLayer IGisViewer.CreateTIFFLayer(string name, string caption, string path, int zIndex)
        {
            var layer = new TGIS_LayerTIFF();
            layer.Name = name;
            layer.Caption = caption;
            layer.Path = path;
            layer.ZOrder = zIndex;
            layer.SaveAll();
            _viewer.Add( layer );
            return new GisLayerPixel(this, layer);
        }


        /// <summary>
        /// Deferred refresh through the parent's draw layout handler; RefreshNow instead repaints
        /// the viewer window directly.
        /// </summary>
        void IGisViewer.Refresh()
        {
            if (this.drawLayoutHandler != null)
            {
                this.drawLayoutHandler.UpdateViewer();
            }
        }

        void IGisViewer.RefreshNow()
        {
            _viewer.Update();
        }


        /// <summary>
        /// Repaints one layer right away with its painter at the current scale; names unknown to
        /// the layer manager are ignored.
        /// </summary>
        void IGisViewer.RefreshLayerNow(string name)
        {
            IAllLayerManager alm = AllLayersManager.Instance;
            var albase = alm.GetLayer(name);
            if (albase == null)
            {
                return;
            }

            analystLayerBase2Painter[albase.GetType()].Refresh(_viewer.ScaleAsFloat, albase);
        }

        void IGisViewer.RefreshAllLayersNow()
        {
            foreach (AnalystLayerBase albase in AllLayersManager.Instance.Layers)
            {
                analystLayerBase2Painter[albase.GetType()].Refresh(_viewer.ScaleAsFloat, albase);
            }
        }

        void IGisViewer.RefreshLayer(string name)
        {
            if (this.drawLayoutHandler != null)
            {
                this.drawLayoutHandler.RedrawLayer(name);
            }
        }

        void IGisViewer.RefreshAllLayers()
        {
            if (this.drawLayoutHandler != null)
            {
                this.drawLayoutHandler.RedrawAllLayers();
            }
        }




        void IGisViewer.SynchronizeLayers()
        {
            var missingInClient = new List<string>();
            var missingInAlm = new List<string>();
			IAllLayerManager alm = AllLayersManager.Instance;
            foreach (TGIS_LayerAbstract layer in _viewer.Items )
            {
                if (!alm.ContainsLayer(layer.Name))
                {
                    missingInAlm.Add(layer.Name);
                }
            }
            foreach (AnalystLayerBase albase in AllLayersManager.Instance.Layers)
            {
                if (_viewer.Get(albase.LayerKey) == null)
                {
                    missingInClient.Add(albase.LayerKey);
                }
            }
            // Only viewer layers the layer manager doesn't know are removed, and they are deleted
            // after the loop over _viewer.Items so that collection isn't changed while it is
            // enumerated.
            foreach (string name in missingInAlm)
            {
                _viewer.Delete(name);
            }

            ((IGisViewer)this).Refresh();
        }

        /// <summary>
        /// Null until AssignBoDataSetManager is called; GetUnitToValuesCollection passes on
        /// whatever is set at that moment.
        /// </summary>
        private BoDataSetManager boDataSetManager;


        void IGisViewer.AssignBoDataSetManager(BoDataSetManager boDataSetManager)
        {
            this.boDataSetManager = boDataSetManager;
        }


        public IUnitToValuesCollection GetUnitToValuesCollection(string sourceLayerKey, List<KeyValuePair<string, bool>> definition2expressionCollection)
        {
            IUnitToValuesCollection collection = new PribeTia.GisPresentationFramework.CalculationHelper.UnitToValuesCollection(this.boDataSetManager, sourceLayerKey, definition2expressionCollection);
            return collection;
        }

        IUnitToValuesCollection IGisViewer.GetUnitToValuesCollection(string sourceLayerKey, List<KeyValuePair<string, bool>> definition2expressionCollection)
        {
            return this.GetUnitToValuesCollection(sourceLayerKey, definition2expressionCollection);
        }



        /// <summary>
        /// dataId is an element id (A side); it is translated to the GIS unit id before flashing,
        /// and the layer then gets a deferred redraw. Unknown layers, painters without
        /// IPositionManager and unassigned ids return without doing anything.
        /// </summary>
        void IGisViewer.FlashAtPoint(string name, int dataId, bool setZoom)
        {
            IAllLayerManager alm = AllLayersManager.Instance;
            var albase = alm.GetLayer(name);
            if (albase == null)
            {
                return;
            }

            IPositionManager posMan = analystLayerBase2Painter[albase.GetType()] as IPositionManager;
            if (posMan == null)
            {
                return;
            }

            if (albase.AssignedCache.ContainsA(dataId))
            {
                int childId = albase.AssignedCache.GetAssignedB(dataId);

                IGisLayer gislayer = null;
                try
                {
                    gislayer = ((IGisViewer)this).GetLayer(albase.LayerKey);
                }
                catch
                {
                    return;
                }

                posMan.FlashAtPoint(gislayer, childId, setZoom);
                ((IGisViewer)this).RefreshLayer(albase.LayerKey);
            }
        }


        /// <summary>
        /// Private backing events; the explicit IGisViewer event accessors below add and remove
        /// handlers here.
        /// </summary>
        private event EventHandler unitSelected;
        private event EventHandler unitMoved;

        event EventHandler IGisViewer.UnitSelected
        {
            add
            {
                this.unitSelected += value;
            }
            remove
            {
                this.unitSelected -= value;
            }
        }
        event EventHandler IGisViewer.UnitMoved
        {
            add
            {
                this.unitMoved += value;
            }
            remove
            {
                this.unitMoved -= value;
            }
        }


        #endregion
    }
}
