/*
 * Hosts the TatukGIS map viewer for the analysis and design screens and turns mouse gestures on
 * the map into edits of a hierarchy of map units. Clicks, circles, rectangles and freehand paths
 * select base shapes or lower-level hierarchy shapes. MergeShapes unions them into the selected
 * tree node's shape, and MergeShapeAtLevel grows the same area up through every ancestor level
 * while ownership in the BoDataSetManager tree is updated to match. Projects are created from a
 * template, opened from a project folder or saved back to it by copying files between that folder
 * and the template's temporary folder. Redraw requests are collected and flushed by a 200 ms timer
 * that skips its work while the viewer is locked.
 */
using PribeTia.Framework.DataManagerLib.Common;
using PribeTia.Framework.DataManagerLib.DataMediator;
using PribeTia.Framework.DataManagerLib.DataViewer;
using PribeTia.Framework.GisGraphicsInterfaces.Base;
using PribeTia.Framework.GisGraphicsLib.Gis;
using PribeTia.Framework.LayerDataLib;
using PribeTia.Framework.LayerDataLib.XsdImpl;
using PribeTia.Plugins.CordinatesConverters;
using DevExpress.XtraEditors;
using Midavik.Framework.BusinessObjects.Access;
using Midavik.Framework.BusinessObjects.Actions;
using Midavik.Framework.BusinessObjects.Geo;
using Midavik.Framework.BusinessObjects.Helpers;
using Midavik.Framework.BusinessObjects.Interfaces;
using Midavik.Framework.Common.Base;
using Midavik.Framework.Common.Interfaces;
using Midavik.Framework.Common.Templates;
using Midavik.Framework.FileManager;
using Midavik.Framework.Gui.GuiCtrl.Interfaces;
using Midavik.Framework.Gui.GuiHelper;
using Midavik.Framework.LangTransRes;
using Midavik.Plugins.CommonControls;
using Midavik.Plugins.MapAnalystControl.ExpressionHelper;
using Midavik.Plugins.MapAnalystControl.GeoSeriesGui;
using Midavik.Plugins.MapAnalystControl.MapActions;
using Midavik.Plugins.MapAnalystControl.PanelCtrl;
using Midavik.Plugins.MapControl;
using Midavik.Plugins.MapControl.BoHelper;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using TatukGIS.NDK;

namespace Midavik.Plugins.MapAnalystControl {
    /// <summary>
    /// Each hierarchy level i has a polygon layer named __layer{i} and a point label layer named
    /// __labelLayer__layer{i}, and a level number equal to the level count stands for the
    /// template's active base-unit layer. Shapes in these layers carry a NAME and a CUSTOMID field,
    /// and the CUSTOMID text is a braced GUID that matches a tree node's AssignedMapUnit. A
    /// BoDataSetManager must be assigned through IBoDataSetConnector before mouse editing or map
    /// loading, since nearly every path reads it.
    /// </summary>
    public class AnalystControl : MapCommonControl, IGuiControl, IBoDataSetConnector, IMapAnalystGuiControl, IMapGuiControl, IMapGuiLocker, IDrawLayoutHandler {
        /// <summary>
        /// Nesting depth of IMapGuiLocker.Lock calls not yet matched by Unlock. It is guarded by
        /// lockerCounterLock and is also read by redrawTimer_Tick, which postpones redraws while it
        /// is above zero.
        /// </summary>
        private int lockerCounter = 0;
        private object lockerCounterLock = new object();
        /// <summary>
        /// Prefix of hierarchy layer names; LevelToLayerName appends the level number, so level 2
        /// gives __layer2.
        /// </summary>
        private static readonly string treeLayerPrefix = "__layer";
        /// <summary>
        /// Field names shared by hierarchy and label shapes: CUSTOMID holds the braced GUID that
        /// links a shape to a tree node, and NAME holds the node's display name.
        /// </summary>
        private static string customId = "CUSTOMID";
        private static string name = "NAME";
        private ShapeSelectionModeEnum _shapeSelectionMode;
        private BoDataSetManager _boDataSetManager;
        /// <summary>
        /// Circle selection state: the screen radius of the frame last drawn by MouseMove. It stays
        /// 0 until the pointer moves, and MouseUp treats 0 as a plain click.
        /// </summary>
        private int oldRadius;
        /// <summary>
        /// Rectangle selection state: the offset of the dragged corner from oldPos in screen
        /// pixels, as last drawn.
        /// </summary>
        private int dx;
        private int dy;
        /// <summary>
        /// Colour of the last rubber-band frame, used to draw that frame again before the next one
        /// is drawn.
        /// </summary>
        private Color oldColor;
        private int oldZoom;
        /// <summary>
        /// Label shape picked by MouseDown in MOVE_LABEL mode and dragged by MouseMove; it is
        /// cleared on every left-button MouseUp.
        /// </summary>
        private TGIS_Shape currMoveLabelShape;
        /// <summary>
        /// Last draw mode computed by Instance_ApplicationStateChanged. It is kept when the edition
        /// mode becomes None, so a later change is still detected against it.
        /// </summary>
        private MapDrawMode oldMapDrawMode;
        /// <summary>
        /// Folder last passed to IMapAnalystGuiControl.LoadGeocodingLayers.
        /// </summary>
        private string _tmpProjectFolder;
        /// <summary>
        /// Screen point where a circle or rectangle drag began. Point.Empty means no drag is in
        /// progress, and MouseMove and MouseUp then skip the gesture.
        /// </summary>
        private Point oldPos = Point.Empty;
        /// <summary>
        /// Screen point where a left press began in Drag or Zoom mode. MouseUp compares it with the
        /// release point to decide whether the raster layer needs refreshing.
        /// </summary>
        private Point startPosDragging = Point.Empty;
        /// <summary>
        /// Screen points of the freehand path; MouseDown restarts the list and each MouseMove
        /// extends it.
        /// </summary>
        private List<Point> _selectedPath = new List<Point>();
        /// <summary>
        /// Maps a base-unit Uid to its MapGeoUnit. InitializeUnitGroups fills it for Uids 1 through
        /// the active layer's last Uid, and MergeShapes looks up deepest-level shapes here.
        /// </summary>
        private Dictionary<int, MapGeoUnit> shp2unit = new Dictionary<int, MapGeoUnit>();
        /// <summary>
        /// Cache from level to (CUSTOMID GUID to tree node), so a hierarchy shape found on the map
        /// can be traced to the node that owns it. UpdateAllLevel2Shp2GeoTreeNode rebuilds it and
        /// UpdateLevel2Shp2GeoTreeNode patches single entries.
        /// </summary>
        private Dictionary<int, Dictionary<Guid, GeoTreeNode>> level2shp2geoTreeNode = new Dictionary<int, Dictionary<Guid, GeoTreeNode>>();
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Debounce timer for redraw requests; see RedrawLayer and redrawTimer_Tick.
        /// </summary>
        private System.Windows.Forms.Timer redrawTimer;
        private ContextMenuStrip cmMap;

        /// <summary>
        /// Only the outermost Lock locks the viewer, and only the Unlock that brings the count back
        /// to zero releases it. Lock and Unlock must therefore always come in pairs.
        /// </summary>
        void IMapGuiLocker.Lock() {
            // The count changes inside the monitor, but the viewer call runs after the monitor is
            // released, so GisWnd.Lock is never called while lockerCounterLock is held.
            bool lockControl = false;
            lock (lockerCounterLock) {
                lockerCounter++;
                lockControl = (lockerCounter == 1);
            }

            if (lockControl) {
                GisWnd.Lock();
            }
        }

        /// <summary>
        /// Mirror of Lock: only the decrement that reaches zero unlocks the viewer. An Unlock
        /// without a matching Lock drives the counter below zero, and a following Lock then does
        /// not reach 1 and does not lock the viewer.
        /// </summary>
        void IMapGuiLocker.Unlock() {
            bool unlockControl = false;
            lock (lockerCounterLock) {
                lockerCounter--;
                unlockControl = (lockerCounter == 0);
            }

            if (unlockControl) {
                GisWnd.Unlock();
            }
        }

        /// <summary>
        /// Registers this instance as the application's map analyst control and attaches the mouse
        /// handlers. It then subscribes to data series changes and to the layer manager's property,
        /// removal and update events.
        /// </summary>
        public AnalystControl() {
            InitializeComponent();
            ApplicationState.Instance.MapAnalystGuiControl = this;
            InitializeGis();

            DataManager.Instance.DataSeriesManager.DataSeriesCollectionModified += new EventHandler(DataSeriesManager_DataSeriesCollectionModified);

            IAllLayerManager almManager = AllLayersManager.Instance;
            almManager.LayerPropertyChanged += new EventHandler(alm_LayerPropertyChanged);
            almManager.LayerRemoved += new EventHandler(alm_LayerRemoved);
            almManager.LayerUpdated += new EventHandler(alm_LayerUpdated);
        }

        /// <summary>
        /// A removed layer is reflected in the viewer by resynchronising its layers with the layer
        /// manager.
        /// </summary>
        void alm_LayerRemoved(object sender, EventArgs e) {
            GisViewFactory.Instance.Viewer.SynchronizeLayers();
        }

        ShapeSelectionModeEnum IMapAnalystGuiControl.ShapeSelectionMode {
            get {
                return _shapeSelectionMode;
            }
        }

        /// <summary>
        /// Setting the mode also sets the viewer mode. DRAG maps to Drag, ZOOM maps to Zoom, and
        /// every other value, including the drawing and label modes, maps to Select, which the
        /// mouse handlers require for editing. The status text is then recomputed from the rule
        /// tables below.
        /// </summary>
        public ShapeSelectionModeEnum ShapeSelectionMode {
            get {
                return _shapeSelectionMode;
            }
            set {
                _shapeSelectionMode = value;
                this.GisWnd.Mode = _shapeSelectionMode == ShapeSelectionModeEnum.DRAG ? TGIS_ViewerMode.Drag : _shapeSelectionMode == ShapeSelectionModeEnum.ZOOM ? TGIS_ViewerMode.Zoom : TGIS_ViewerMode.Select;
                ApplicationState.Instance.NotifyApplicationModeChanged(RefreshApplicationMode());
            }
        }

        /// <summary>
        /// Edition modes in which RefreshApplicationMode announces each selection mode. The drawing
        /// modes POINT, CIRCLE, PATH and RECT are announced only in design mode; the others are
        /// announced in design and analysis mode.
        /// </summary>
        private Dictionary<ShapeSelectionModeEnum, List<MapEditionMode>> mapEditionModeRules = new Dictionary<ShapeSelectionModeEnum, List<MapEditionMode>>()
        {
            {ShapeSelectionModeEnum.DRAG, new List<MapEditionMode>() {MapEditionMode.DesignMode, MapEditionMode.AnalisisMode}},
            {ShapeSelectionModeEnum.ZOOM, new List<MapEditionMode>() {MapEditionMode.DesignMode, MapEditionMode.AnalisisMode}},
            {ShapeSelectionModeEnum.Value, new List<MapEditionMode>() {MapEditionMode.DesignMode, MapEditionMode.AnalisisMode}},
            {ShapeSelectionModeEnum.ADD_GEOPOINT, new List<MapEditionMode>() {MapEditionMode.DesignMode, MapEditionMode.AnalisisMode}},
            {ShapeSelectionModeEnum.Quantity, new List<MapEditionMode>() {MapEditionMode.DesignMode, MapEditionMode.AnalisisMode}},
            {ShapeSelectionModeEnum.POINT, new List<MapEditionMode>() {MapEditionMode.DesignMode}},
            {ShapeSelectionModeEnum.CIRCLE, new List<MapEditionMode>() {MapEditionMode.DesignMode}},
            {ShapeSelectionModeEnum.PATH, new List<MapEditionMode>() {MapEditionMode.DesignMode}},
            {ShapeSelectionModeEnum.RECT, new List<MapEditionMode>() {MapEditionMode.DesignMode}},
            {ShapeSelectionModeEnum.MOVE_LABEL, new List<MapEditionMode>() {MapEditionMode.DesignMode, MapEditionMode.AnalisisMode}}
        };

        /// <summary>
        /// Left tabs in which each selection mode is announced: the drawing modes only on the
        /// Hierarchy tab, and Value and ADD_GEOPOINT only on the Series tab. A mode missing from
        /// either table gets an empty status text.
        /// </summary>
        private Dictionary<ShapeSelectionModeEnum, List<LeftActiveTabMode>> leftTabModeRules = new Dictionary<ShapeSelectionModeEnum, List<LeftActiveTabMode>>()
        {
            {ShapeSelectionModeEnum.DRAG, new List<LeftActiveTabMode>() {LeftActiveTabMode.Hierarchy, LeftActiveTabMode.Layers, LeftActiveTabMode.Legend, LeftActiveTabMode.Other, LeftActiveTabMode.Series}},
            {ShapeSelectionModeEnum.ZOOM, new List<LeftActiveTabMode>() {LeftActiveTabMode.Hierarchy, LeftActiveTabMode.Layers, LeftActiveTabMode.Legend, LeftActiveTabMode.Other, LeftActiveTabMode.Series}},
            {ShapeSelectionModeEnum.Value, new List<LeftActiveTabMode>() {LeftActiveTabMode.Series}},
            {ShapeSelectionModeEnum.ADD_GEOPOINT, new List<LeftActiveTabMode>() {LeftActiveTabMode.Series}},
            {ShapeSelectionModeEnum.Quantity, new List<LeftActiveTabMode>() {LeftActiveTabMode.Hierarchy, LeftActiveTabMode.Layers, LeftActiveTabMode.Legend, LeftActiveTabMode.Other, LeftActiveTabMode.Series}},
            {ShapeSelectionModeEnum.POINT, new List<LeftActiveTabMode>() {LeftActiveTabMode.Hierarchy}},
            {ShapeSelectionModeEnum.CIRCLE, new List<LeftActiveTabMode>() {LeftActiveTabMode.Hierarchy}},
            {ShapeSelectionModeEnum.PATH, new List<LeftActiveTabMode>() {LeftActiveTabMode.Hierarchy}},
            {ShapeSelectionModeEnum.RECT, new List<LeftActiveTabMode>() {LeftActiveTabMode.Hierarchy}},
            {ShapeSelectionModeEnum.MOVE_LABEL, new List<LeftActiveTabMode>() {LeftActiveTabMode.Hierarchy, LeftActiveTabMode.Layers, LeftActiveTabMode.Legend, LeftActiveTabMode.Other, LeftActiveTabMode.Series}}
        };

        /// <summary>
        /// The mouse handlers drive all map editing; they are attached once, during construction.
        /// </summary>
        private void InitializeGis() {
            this.GisWnd.MouseDown += _gisWnd_MouseDown;
            this.GisWnd.MouseMove += _gisWnd_MouseMove;
            this.GisWnd.MouseUp += _gisWnd_MouseUp;
        }

        /// <summary>
        /// Raster refresh is delegated to a map action run against the parent form.
        /// </summary>
        protected override void RefreshRasterLayer() {
            MapActionAutoRefreshResterLayer mapAction = new MapActionAutoRefreshResterLayer();
            mapAction.Execute(this.ParentForm);
        }

        /// <summary>
        /// Starts a gesture. A right click rebuilds and shows the map context menu and then ends,
        /// because only the left button continues. A left press focuses the viewer, records the
        /// drag start and picks the nearest label in MOVE_LABEL mode. Only in Select mode on the
        /// Hierarchy tab in design mode does it start a circle, rectangle or path, or merge the
        /// clicked shape at once in POINT mode.
        /// </summary>
        private void _gisWnd_MouseDown(object sender, MouseEventArgs e) {
            if (e.Button == System.Windows.Forms.MouseButtons.Right) {

                // The menu is rebuilt on every right click, so its items reflect the current tab,
                // edition mode and raster layer.
                SetPagePopupItemsItems(UserActionPopupGroupEnum.MapPopupGroup, cmMap);
                cmMap.Show(this.GisWnd.PointToScreen(new Point(e.X, e.Y)));

            }

            if (e.Button != System.Windows.Forms.MouseButtons.Left) {
                return;
            }
            else {
                if (!this.GisWnd.Focused) {
                    this.GisWnd.Focus();
                }
            }

            if (this.GisWnd.Mode == TGIS_ViewerMode.Drag || this.GisWnd.Mode == TGIS_ViewerMode.Zoom) {
                // Recorded before the empty-map check, so MouseUp has a start point to compare
                // against even when no layers are loaded.
                startPosDragging = new Point(e.X, e.Y);
            }

            if (GisWnd.IsEmpty) {
                return;
            }

            // Label picking needs a loaded hierarchy. Each level's label layer is found as
            // __labelLayer plus the level key, and missing or inactive label layers are skipped.
            if (_shapeSelectionMode == ShapeSelectionModeEnum.MOVE_LABEL && this.GisWnd.Mode == TGIS_ViewerMode.Select && _boDataSetManager != null && _boDataSetManager.BoData != null && _boDataSetManager.BoData.NamesOfLevels != null) {

                // Keeps the label with the smallest distance to the click over all levels. If no
                // label lies within the tolerance, currMoveLabelShape stays null and MouseMove
                // moves nothing.
                double minDistance = double.MaxValue;
                currMoveLabelShape = null;
                foreach (LevelLayerInfo level in _boDataSetManager.BoData.NamesOfLevels) {
                    var currLabelLayerByLevel = GisWnd.Get(string.Format("{0}{1}", "__labelLayer", level.LevelKey)) as TGIS_LayerVector;
                    if (currLabelLayerByLevel == null || !currLabelLayerByLevel.Active) {
                        continue;
                    }
                    // The search tolerance is 100 divided by the viewer zoom, so it grows in map
                    // units as the map is zoomed out and shrinks as it is zoomed in.
                    var currShape = currLabelLayerByLevel.Locate(GisWnd.ScreenToMap(new Point(e.X, e.Y)), 100 / GisWnd.Zoom);

                    if (currShape == null) {
                        continue;
                    }
                    else {
                        double currDist = currShape.Distance(GisWnd.ScreenToMap(new Point(e.X, e.Y)), 0);
                        if (currDist < minDistance) {
                            minDistance = currDist;
                            currMoveLabelShape = currShape;
                        }
                    }
                }
            }

            // Hierarchy editing below requires Select mode, the Hierarchy tab and design mode; any
            // other combination ends the press here.
            if (this.GisWnd.Mode != TGIS_ViewerMode.Select) {
                return;
            }
            else {
                if (ApplicationState.Instance.LeftActiveTabMode != LeftActiveTabMode.Hierarchy || ApplicationState.Instance.MapEditionMode != MapEditionMode.DesignMode) {
                    return;
                }
                else {
                    switch (_shapeSelectionMode) {
                        case ShapeSelectionModeEnum.CIRCLE:
                            // The start point and radius are reset, so MouseMove draws a fresh
                            // frame and MouseUp can tell a click (radius 0) from a drag.
                            oldPos = Point.Empty;
                            if (e.Button != MouseButtons.Left) {
                                return;
                            }
                            else {
                                oldPos = new Point(e.X, e.Y);
                                oldRadius = 0;
                            }
                            break;
                        case ShapeSelectionModeEnum.RECT:
                            oldPos = Point.Empty;
                            if (e.Button != MouseButtons.Left) {
                                return;
                            }
                            else {
                                oldPos = new Point(e.X, e.Y);
                                // dx and dy of 0 tell MouseMove that no earlier rectangle has to
                                // be drawn over.
                                dx = 0;
                                dy = 0;
                            }
                            break;
                        case ShapeSelectionModeEnum.PATH:
                            if (e.Button != MouseButtons.Left) {
                                return;
                            }
                            else {
                                // A new path starts with the press point, and MouseMove appends
                                // each further point.
                                _selectedPath.Clear();
                                _selectedPath.Add(e.Location);
                            }
                            break;
                        // A POINT click merges at once on press. The level comes from the selected
                        // tree node. An UNASSIGNED node stands for the deepest level and makes
                        // MergeShapes skip growing any hierarchy shape.
                        case ShapeSelectionModeEnum.POINT: {
                                int activaLevel = 0;
                                Color lineColor = Color.Navy;
                                bool unassigned = false;

                                if (_boDataSetManager != null && _boDataSetManager.SelectedGeoTreeNode != null) {
                                    if (this._boDataSetManager.SelectedGeoTreeNode.Value.NodeType == TreeNodeType.UNASSIGNED) {
                                        unassigned = true;
                                        activaLevel = _boDataSetManager.BoData.NamesOfLevels.Count - 1;
                                    }
                                    else {
                                        activaLevel = this._boDataSetManager.SelectedGeoTreeNode.Level;
                                        lineColor = this._boDataSetManager.SelectedGeoTreeNode.Value.NodeColor;
                                    }
                                }

                                var clickPoint = GisWnd.ScreenToMap(new Point(e.X, e.Y));
                                // Shapes are picked from the layer one level below the selected
                                // node. With three levels, a level 0 node picks from __layer1,
                                // while a level 2 node picks from the template's active base-unit
                                // layer, because LevelToLayerName maps level 3 to ActiveLayerName.
                                TGIS_LayerVector layerShp = GetLayerByLevel(activaLevel + 1);
                                // The tolerance is 5 divided by zoom, a much tighter hit area than
                                // the one used for label picking.
                                var shpPt = layerShp.Locate(clickPoint, 5 / GisWnd.Zoom);

                                if (shpPt == null) {
                                    return;
                                }

                                // The data set is marked modified before the merge starts.
                                this._boDataSetManager.BoData.IsModified = true;
                                ArrayList merge = new ArrayList();
                                shpPt.MakeEditable();
                                merge.Add(shpPt);

                                // The merge runs inside a MapGuiAutoLock using block, like every
                                // merge in this control.
                                using (MapGuiAutoLock metaLocker = new MapGuiAutoLock()) {
                                    MergeShapes(merge, activaLevel, unassigned, AllLayersManager.Instance.ReassignUnits);
                                }
                            }
                            break;
                        default:
                            return;
                    }
                }
            }
        }

        /// <summary>
        /// Continues a left-button gesture. It drags the picked label, or draws a rubber-band
        /// circle, rectangle or path straight onto the viewer's canvas through a temporary
        /// Graphics. Drawing happens only under the same Select mode, Hierarchy tab and design mode
        /// conditions as in MouseDown.
        /// </summary>
        private void _gisWnd_MouseMove(object sender, MouseEventArgs e) {
            if (e.Button != MouseButtons.Left) {
                return;
            }

            if (GisWnd.IsEmpty) {
                return;
            }

            if (_shapeSelectionMode == ShapeSelectionModeEnum.MOVE_LABEL && this.GisWnd.Mode == TGIS_ViewerMode.Select) {


                // The label follows the pointer only while the pointer is inside the viewer's
                // extent; outside it, the label stays at its last position.
                if (currMoveLabelShape != null) {
                    TGIS_Point _mousePos = GisWnd.ScreenToMap(new Point(e.X, e.Y));

                    if (TGIS_Utils.GisIsPointInsideExtent(_mousePos, GisWnd.Extent))
                        currMoveLabelShape.SetPosition(_mousePos, (TGIS_LayerVector)null, 0);
                }

                // MOVE_LABEL never falls through to the drawing cases.
                return;
            }

            if (this.GisWnd.Mode != TGIS_ViewerMode.Select) {
                return;
            }
            else {
                if (ApplicationState.Instance.LeftActiveTabMode != LeftActiveTabMode.Hierarchy || ApplicationState.Instance.MapEditionMode != MapEditionMode.DesignMode) {
                    return;
                }
                else {
                    if (e.Button != MouseButtons.Left) {
                        return;
                    }


                    switch (_shapeSelectionMode) {

                        case ShapeSelectionModeEnum.CIRCLE:
                            // No circle drag was started, for example because the press happened
                            // in another mode.
                            if (oldPos == Point.Empty) {
                                return;
                            }
                            // The pen mode is saved here and restored in finally, so other drawing
                            // on the shared canvas keeps its mode.
                            TGIS_PenMode oldPenMode1 = GisWnd.Canvas.Pen.Mode;
                            GisWnd.Canvas.Pen.Width = 1;
                            GisWnd.Canvas.Pen.Color = oldColor;
                            using (var g = this.GisWnd.CreateGraphics()) {
                                // AssignCanvas binds the viewer canvas to this Graphics for the
                                // block; ReleaseCanvas in finally must receive its result.
                                var oldAssignResult1 = GisWnd.Canvas.AssignCanvas(g, GisWnd.ClientRectangle);
                                try {
                                    //here redrawing blocks
                                    if (oldRadius != 0) {
                                        GisWnd.Canvas.DrawEllipseFrame(oldPos.X - oldRadius, oldPos.Y - oldRadius, oldPos.X + oldRadius, oldPos.Y + oldRadius);
                                    }
                                    // The radius is the rounded screen distance from the start
                                    // point. For example, start (100,100) and pointer (103,104)
                                    // give sqrt(9+16) = 5 pixels.
                                    oldRadius = Convert.ToInt32(Math.Round(Math.Sqrt(Math.Pow(oldPos.X - e.X, 2) + Math.Pow(oldPos.Y - e.Y, 2)), 0));
                                    oldZoom = Convert.ToInt32(Math.Round(Math.Sqrt(Math.Pow(GisWnd.ClientRectangle.Width, 2) + Math.Pow(GisWnd.ClientRectangle.Height, 2)), 0));
                                    var rd = new Random();
                                    // Each new frame gets a random colour: Next returns a value
                                    // from 0 up to but not including 0xFFFFFF, which is read as a
                                    // Win32 colour.
                                    oldColor = ColorTranslator.FromWin32(rd.Next(0xFFFFFF));
                                    GisWnd.Canvas.Pen.Color = oldColor;
                                    GisWnd.Canvas.DrawEllipseFrame(oldPos.X - oldRadius, oldPos.Y - oldRadius, oldPos.X + oldRadius, oldPos.Y + oldRadius);
                                }
                                finally {
                                    GisWnd.Canvas.ReleaseCanvas(oldAssignResult1);
                                    g.Dispose();
                                    GisWnd.Canvas.Pen.Mode = oldPenMode1;
                                }
                            }
                            break;
                        case ShapeSelectionModeEnum.RECT:
                            if (oldPos == Point.Empty) {
                                return;
                            }
                            TGIS_PenMode oldPenMode = GisWnd.Canvas.Pen.Mode;
                            GisWnd.Canvas.Pen.Width = 1;
                            GisWnd.Canvas.Pen.Color = oldColor;
                            using (var g = this.GisWnd.CreateGraphics()) {
                                var oldAssignResult = GisWnd.Canvas.AssignCanvas(g, GisWnd.ClientRectangle);
                                try {
                                    //here redrawing blocks
                                    if (dx != 0 || dy != 0) {
                                        GisWnd.Canvas.DrawRectangleFrame(oldPos.X, oldPos.Y, oldPos.X + dx, oldPos.Y + dy);
                                    }
                                    // The offsets are signed, so dragging up or left gives
                                    // negative values. For example, start (50,60) and pointer
                                    // (80,20) give dx 30 and dy -40.
                                    dx = e.X - oldPos.X;
                                    dy = e.Y - oldPos.Y;
                                    var rd = new Random();
                                    oldColor = ColorTranslator.FromWin32(rd.Next(0xFFFFFF));
                                    GisWnd.Canvas.Pen.Color = oldColor;
                                    GisWnd.Canvas.DrawRectangleFrame(oldPos.X, oldPos.Y, oldPos.X + dx, oldPos.Y + dy);
                                }
                                finally {
                                    GisWnd.Canvas.ReleaseCanvas(oldAssignResult);
                                    g.Dispose();
                                    GisWnd.Canvas.Pen.Mode = oldPenMode;
                                }
                            }
                            break;
                        case ShapeSelectionModeEnum.PATH:
                            // Each move appends the pointer to _selectedPath and draws a polygon
                            // through all points so far, which closes back to the start point.
                            TGIS_PenMode oldPenMode2 = GisWnd.Canvas.Pen.Mode;
                            GisWnd.Canvas.Brush.Style = TGIS_BrushStyle.Clear;
                            GisWnd.Canvas.Pen.Width = 2;

                            using (var g = this.GisWnd.CreateGraphics()) {
                                var oldAssignResult = GisWnd.Canvas.AssignCanvas(g, GisWnd.ClientRectangle);
                                try {
                                    var rd = new Random();
                                    // path copies the earlier points. The current pointer is added
                                    // both to _selectedPath and to path, as its last vertex.
                                    List<Point> path = new List<Point>();
                                    foreach (var item in _selectedPath) {

                                        Point inPoint = new Point();
                                        inPoint.X = item.X;
                                        inPoint.Y = item.Y;
                                        path.Add(inPoint);
                                    }

                                    oldColor = ColorTranslator.FromWin32(rd.Next(0xFFFFFF));
                                    GisWnd.Canvas.Pen.Color = oldColor;
                                    _selectedPath.Add(e.Location);
                                    Point restPoint = new Point();
                                    restPoint.X = e.Location.X;
                                    restPoint.Y = e.Location.Y;
                                    path.Add(restPoint);
                                    // Clipping is reset, so the polygon can be drawn across the
                                    // whole client area.
                                    GisWnd.Canvas.ResetClip();
                                    GisWnd.Canvas.Polygon(path.ToArray());
                                }
                                finally {
                                    GisWnd.Canvas.ReleaseCanvas(oldAssignResult);
                                    g.Dispose();
                                    GisWnd.Canvas.Pen.Mode = oldPenMode2;
                                }
                            }
                            break;
                        default:
                            return;
                    }
                }
            }
        }

        /// <summary>
        /// Completes a left-button gesture. A drag or zoom that moved refreshes the raster layer,
        /// and the Series tab handles adding geopoints. On the Hierarchy tab in design mode, a
        /// circle, rectangle or path becomes map geometry that selects shapes one level below the
        /// selected tree node and merges them. Two scratch layers, Points and Buffers, hold the
        /// selection geometry and are disposed in the finally block.
        /// </summary>
        private void _gisWnd_MouseUp(object sender, MouseEventArgs e) {
            if (e.Button != MouseButtons.Left) {
                return;
            }

            if (this.GisWnd.Mode == TGIS_ViewerMode.Drag || this.GisWnd.Mode == TGIS_ViewerMode.Zoom) {
                // The raster is refreshed only if the pointer moved between press and release; a
                // click without movement leaves it alone.
                if (startPosDragging != Point.Empty) {
                    if (startPosDragging.X != e.X || startPosDragging.Y != e.Y) {
                        RefreshRasterLayer();
                    }
                }
            }


            // Ends any label drag, whatever mode follows.
            currMoveLabelShape = null;

            // On the GeoSeries tab an add-geopoint click adds a geocoded point at the clicked map
            // position, with the unit found there. The hierarchy edits below are skipped.
            if (ApplicationState.Instance.LeftActiveTabMode == LeftActiveTabMode.Series) {
                if (this.GisWnd.Mode == TGIS_ViewerMode.Select && ((IMapAnalystGuiControl)this).ShapeSelectionMode == ShapeSelectionModeEnum.ADD_GEOPOINT) {
                    var mousePos = GisWnd.ScreenToMap(e.Location);
                    var pointD = new PointDouble(mousePos.X, mousePos.Y);

                    // The unit id comes from the active base-unit layer and is null when no unit
                    // lies at the click. The point goes to the first GeoSeriesGuiControl found on
                    // the form, and nothing happens if the form has none.
                    var unitId = ((IMapAnalystGuiControl)this).GetUnitIdByPosition(mousePos.X, mousePos.Y);
                    var tabHost = MidavikControlHelper.FindControlOfType(typeof(GeoSeriesGuiControl), this.FindForm()) as GeoSeriesGuiControl;

                    if (tabHost != null) {
                        tabHost.AddNewGeoPoint(unitId, pointD);
                    }
                }

                return;
            }

            if (ApplicationState.Instance.LeftActiveTabMode != LeftActiveTabMode.Hierarchy || ApplicationState.Instance.MapEditionMode != MapEditionMode.DesignMode) {
                return;
            }
            if (this.GisWnd.Mode != TGIS_ViewerMode.Select) {
                return;
            }
            if (GisWnd.IsEmpty) {
                return;
            }
            // POINT selections were already merged on press.
            if (_shapeSelectionMode == ShapeSelectionModeEnum.POINT) {
                return;
            }

            TGIS_LayerVector layerShp, labelLayerShp;
            Color lineColor = Color.Navy;

            try {
                // The scratch layers are created on demand. Points receives the circle centre or
                // the rectangle and path polygons, and Buffers receives the buffered circle.
                if (GisWnd.Get("Points") == null) {
                    layerShp = new TGIS_LayerVector();
                    ((TGIS_ParamsFeature)layerShp.Params.Area).Color = System.Drawing.Color.Blue;
                    ((TGIS_LayerAbstract)layerShp).Transparency = 100;
                    ((TGIS_LayerAbstract)layerShp).Name = "Points";
                    GisWnd.Add(layerShp);
                }

                if (GisWnd.Get("Buffers") == null) {
                    labelLayerShp = new TGIS_LayerVector();
                    ((TGIS_ParamsFeature)labelLayerShp.Params.Area).Color = System.Drawing.Color.Blue;
                    ((TGIS_ParamsFeature)labelLayerShp.Params.Area).OutlineColor = System.Drawing.Color.Blue;
                    ((TGIS_LayerAbstract)labelLayerShp).Transparency = 100;
                    ((TGIS_LayerAbstract)labelLayerShp).Name = "Buffers";
                    GisWnd.Add(labelLayerShp);
                }

                // Same level rules as the POINT case in MouseDown: an UNASSIGNED node means the
                // deepest level; otherwise the node's own level and colour are used.
                int activaLevel = 0;
                bool unassigned = false;
                if (_boDataSetManager != null && _boDataSetManager.SelectedGeoTreeNode != null) {
                    if (this._boDataSetManager.SelectedGeoTreeNode.Value.NodeType == TreeNodeType.UNASSIGNED) {
                        unassigned = true;
                        activaLevel = _boDataSetManager.BoData.NamesOfLevels.Count - 1;
                    }
                    else {
                        activaLevel = this._boDataSetManager.SelectedGeoTreeNode.Level;
                        lineColor = this._boDataSetManager.SelectedGeoTreeNode.Value.NodeColor;
                    }
                }

                switch (_shapeSelectionMode) {
                    //CIRCULAR SELECTION
                    case ShapeSelectionModeEnum.CIRCLE: {
                            if (oldPos == Point.Empty) {
                                return;
                            }
                            try {
                                // A circle click without movement does not merge. It colours and
                                // selects the single shape under the pointer and only notifies the
                                // tree.
                                if (oldRadius == 0) {
                                    var clickPoint = GisWnd.ScreenToMap(new Point(e.X, e.Y));
                                    layerShp = GetLayerByLevel(activaLevel + 1);
                                    var shpPt = layerShp.Locate(clickPoint, 5 / GisWnd.Zoom);
                                    if (shpPt == null) { return; }

                                    shpPt = shpPt.MakeEditable();
                                    ((TGIS_ParamsFeature)shpPt.Params.Area).Color = lineColor;
                                    shpPt.IsSelected = true;
                                    if (_boDataSetManager != null) {
                                        _boDataSetManager.NotifyAboutChangesInTreeNodeCollection();
                                    }
                                    return;
                                }

                                TGIS_Shape bufferedCircle;
                                // The centre is stored as a zero-size point shape, so the topology
                                // buffer can be built around it.
                                var centerBuff = GisWnd.ScreenToMap(oldPos);
                                ((TGIS_LayerAbstract)(TGIS_LayerVector)GisWnd.Get("Points")).Lock();
                                var buffer = ((TGIS_LayerVector)GisWnd.Get("Points")).CreateShape(TGIS_ShapeType.Point);
                                buffer.Params.Marker.Size = 0;
                                buffer.Lock(TGIS_Lock.Extent);
                                buffer.AddPart();
                                buffer.AddPoint(centerBuff);
                                buffer.Unlock();
                                ((TGIS_LayerAbstract)(TGIS_LayerVector)GisWnd.Get("Buffers")).RevertAll();
                                ((TGIS_LayerAbstract)((TGIS_LayerVector)GisWnd.Get("Points"))).Unlock();
                                var t = new TGIS_Topology();
                                // The buffer distance is the map X distance between the centre and
                                // a point oldRadius pixels to its right. Only the X difference is
                                // used, so the pointer's Y has no effect. With 2 map units per
                                // pixel and oldRadius 40, the buffer radius is 80 map units.
                                var othPoint = GisWnd.ScreenToMap(new Point(oldPos.X + oldRadius, e.Y));
                                var meterToCoordinateFactor = othPoint.X - centerBuff.X;
                                try {
                                    var buffShape = t.MakeBuffer(buffer, meterToCoordinateFactor, 36, true);
                                    try {
                                        bufferedCircle = ((TGIS_LayerVector)GisWnd.Get("Buffers")).AddShape(buffShape);
                                    }
                                    finally {
                                        buffShape = null;
                                    }
                                }
                                finally {
                                    t = null;
                                }

                                layerShp = GetLayerByLevel(activaLevel + 1);
                                if (layerShp == null) { return; }
                                ArrayList merge = new ArrayList();
                                // Every shape of the next lower layer that intersects the buffered
                                // circle is collected through CreateCopy().MakeEditable(), and
                                // each hit marks the data set as modified.
                                var shpScPt = layerShp.FindFirst(bufferedCircle.Extent, "", bufferedCircle, TGIS_Utils.GIS_RELATE_INTERSECT(), true);
                                while (shpScPt != null) {
                                    merge.Add(shpScPt.CreateCopy().MakeEditable());
                                    this._boDataSetManager.BoData.IsModified = true;
                                    shpScPt = layerShp.FindNext();
                                }
                                ((TGIS_LayerAbstract)((TGIS_LayerVector)GisWnd.Get("Buffers"))).RevertAll();

                                using (MapGuiAutoLock metaLocker = new MapGuiAutoLock()) {
                                    using (OperationInProgress oip = new OperationInProgress()) {
                                        // The merge runs as the progress dialog's work; an empty
                                        // selection only refreshes the viewer.
                                        oip.WorkToDo = a => {
                                            if (merge.Count > 0) {
                                                MergeShapes(merge, activaLevel, unassigned, AllLayersManager.Instance.ReassignUnits);
                                            }
                                            else {
                                                GisViewFactory.Instance.Viewer.RefreshNow();
                                            }
                                        };

                                        oip.ShowDialog();
                                    }
                                }
                            }
                            finally {
                                // oldPos is cleared in every outcome, including the early returns,
                                // so the next move does not continue this gesture.
                                oldPos = Point.Empty;
                            }
                        }
                        break;
                    //POLYGON SELECTION
                    case ShapeSelectionModeEnum.RECT: {
                            if (oldPos == Point.Empty) {
                                return;
                            }

                            using (MapGuiAutoLock metaLocker = new MapGuiAutoLock()) {
                                try {
                                    var plyLayer = (TGIS_LayerVector)GisWnd.Get("Points");
                                    plyLayer.RevertAll();
                                    StringBuilder tmp = new StringBuilder();
                                    // The rectangle is written as WKT from its four corners in map
                                    // coordinates, in this order: start, start plus dx, start plus
                                    // dx and dy, start plus dy. Invariant culture keeps the
                                    // decimal separator a dot, because WKT would misread a comma.
                                    tmp.Append("POLYGON ( (");
                                    var center = GisWnd.ScreenToMap(oldPos);
                                    tmp.AppendFormat("{0} {1} , ", center.X.ToString(CultureInfo.InvariantCulture), center.Y.ToString(CultureInfo.InvariantCulture));
                                    center = GisWnd.ScreenToMap(new Point(oldPos.X + dx, oldPos.Y));
                                    tmp.AppendFormat("{0} {1} , ", center.X.ToString(CultureInfo.InvariantCulture), center.Y.ToString(CultureInfo.InvariantCulture));
                                    center = GisWnd.ScreenToMap(new Point(oldPos.X + dx, oldPos.Y + dy));
                                    tmp.AppendFormat("{0} {1} , ", center.X.ToString(CultureInfo.InvariantCulture), center.Y.ToString(CultureInfo.InvariantCulture));
                                    center = GisWnd.ScreenToMap(new Point(oldPos.X, oldPos.Y + dy));
                                    tmp.AppendFormat("{0} {1}", center.X.ToString(CultureInfo.InvariantCulture), center.Y.ToString(CultureInfo.InvariantCulture));
                                    tmp.Append(") )");

                                    TGIS_Shape bufferedPolygon = null;
                                    // If the WKT call returns null, no shape is added and
                                    // bufferedPolygon stays null.
                                    var builedLineString = TGIS_Utils.GisCreateShapeFromWKT(tmp.ToString());

                                    ((TGIS_ParamsFeature)plyLayer.Params.Area).Color = Color.Navy;
                                    if (builedLineString != null) {
                                        bufferedPolygon = plyLayer.AddShape(builedLineString);
                                    }

                                    layerShp = GetLayerByLevel(activaLevel + 1);
                                    if (layerShp == null) { return; }
                                    ArrayList merge = new ArrayList();
                                    // The search covers the whole Points layer extent, and the
                                    // intersect relation keeps only the shapes that touch the
                                    // drawn polygon.
                                    var shpScPt = layerShp.FindFirst(plyLayer.Extent, "", bufferedPolygon, TGIS_Utils.GIS_RELATE_INTERSECT(), true);
                                    while (shpScPt != null) {
                                        merge.Add(shpScPt.CreateCopy().MakeEditable());
                                        this._boDataSetManager.BoData.IsModified = true;
                                        shpScPt = layerShp.FindNext();
                                    }
                                    ((TGIS_LayerAbstract)((TGIS_LayerVector)GisWnd.Get("Buffers"))).RevertAll();
                                    ((TGIS_LayerAbstract)((TGIS_LayerVector)GisWnd.Get("Points"))).RevertAll();

                                    using (OperationInProgress oip = new OperationInProgress()) {
                                        oip.WorkToDo = a => {
                                            if (merge.Count > 0) {
                                                MergeShapes(merge, activaLevel, unassigned, AllLayersManager.Instance.ReassignUnits);
                                            }
                                            else {
                                                GisViewFactory.Instance.Viewer.RefreshNow();
                                            }

                                        };

                                        oip.ShowDialog();
                                    }

                                }
                                finally {
                                    // The rectangle state is reset in every outcome.
                                    oldPos = Point.Empty;
                                    dx = 0;
                                    dy = 0;
                                }
                            }

                        }
                        break;
                    //FREE SELECTION
                    case ShapeSelectionModeEnum.PATH: {
                            // Same flow as the rectangle, except that the WKT ring is built from
                            // every recorded path point in order, separated by commas. Two points
                            // give POLYGON ( (x1 y1 , x2 y2) ).
                            using (MapGuiAutoLock metaLocker = new MapGuiAutoLock()) {
                                var plyLayer = (TGIS_LayerVector)GisWnd.Get("Points");
                                plyLayer.RevertAll();
                                StringBuilder tmp = new StringBuilder();
                                bool first = true;
                                tmp.Append("POLYGON ( (");
                                foreach (var pt in _selectedPath) {

                                    if (!first) { tmp.Append(" , "); }
                                    first = false;
                                    TGIS_Point point = GisWnd.ScreenToMap(pt);
                                    Point getPoint = new Point();
                                    getPoint.X = pt.X;
                                    getPoint.Y = pt.Y;

                                    tmp.Append(point.X.ToString(CultureInfo.InvariantCulture));
                                    tmp.Append(" ");
                                    tmp.Append(point.Y.ToString(CultureInfo.InvariantCulture));
                                }
                                tmp.Append(") )");


                                TGIS_Shape bufferedPolygon = null;
                                var builedLineString = TGIS_Utils.GisCreateShapeFromWKT(tmp.ToString());

                                ((TGIS_ParamsFeature)plyLayer.Params.Area).Color = Color.Navy;
                                if (builedLineString != null) {
                                    bufferedPolygon = plyLayer.AddShape(builedLineString);
                                }

                                layerShp = GetLayerByLevel(activaLevel + 1);
                                if (layerShp == null) { return; }
                                ArrayList merge = new ArrayList();
                                var shpScPt = layerShp.FindFirst(plyLayer.Extent, "", bufferedPolygon, TGIS_Utils.GIS_RELATE_INTERSECT(), true);
                                while (shpScPt != null) {
                                    merge.Add(shpScPt.CreateCopy().MakeEditable());
                                    this._boDataSetManager.BoData.IsModified = true;
                                    shpScPt = layerShp.FindNext();
                                }

                                ((TGIS_LayerAbstract)((TGIS_LayerVector)GisWnd.Get("Buffers"))).RevertAll();
                                ((TGIS_LayerAbstract)((TGIS_LayerVector)GisWnd.Get("Points"))).RevertAll();

                                using (OperationInProgress oip = new OperationInProgress()) {
                                    oip.WorkToDo = a => {
                                        if (merge.Count > 0) {
                                            MergeShapes(merge, activaLevel, unassigned, AllLayersManager.Instance.ReassignUnits);
                                        }
                                        else {
                                            GisViewFactory.Instance.Viewer.RefreshNow();
                                        }
                                    };

                                    oip.ShowDialog();
                                }
                            }

                            break;
                        }

                    default:
                        break;
                }
            }
            finally {
                // Both scratch layers are disposed after every hierarchy gesture that enters the
                // try block, including those that return early.
                if (GisWnd.Get("Points") != null) {
                    ((TGIS_BaseObjectDisposable)GisWnd.Get("Points")).Dispose();
                }
                if (GisWnd.Get("Buffers") != null) {
                    ((TGIS_BaseObjectDisposable)GisWnd.Get("Buffers")).Dispose();
                }
            }
        }

        /// <summary>
        /// Core of hierarchy editing. It takes the selected shapes from layer level + 1, decides
        /// which ancestors' shapes must give up area, unions the shapes and moves their ownership
        /// to the selected tree node. unassignUsed, the layer manager's ReassignUnits flag, chooses
        /// between taking shapes that are already owned under another branch and leaving those
        /// shapes out.
        /// </summary>
        private void MergeShapes(ArrayList merge, int level, bool unassigned, bool unassignUsed) {
            if (merge.Count == 0) {
                return;
            }

            List<int> shapesToOmit = new List<int>();


            // MergeComparer sorts by Uid, highest first; the same order is applied again after
            // filtering.
            merge.Sort(new MergeComparer());

            TGIS_Shape mergerdRes;
            TGIS_Topology t;
            t = new TGIS_Topology();
            try {
                GeoTreeNode activeTreeNode = this._boDataSetManager.SelectedGeoTreeNode;
                Color selectionColor = activeTreeNode.Value.NodeColor;

                // One list per level of the CUSTOMID GUIDs whose shapes will have the merged area
                // cut out.
                List<List<Guid>> toRemove = new List<List<Guid>>();
                for (int i = 0; i < _boDataSetManager.BoData.NamesOfLevels.Count; i++) {
                    toRemove.Add(new List<Guid>());
                }

                // Deepest level: the selected shapes are base units, found in shp2unit by Uid.
                // Their current owner is the node two steps above the unit's group, the same node
                // the tree rebuild uses as a key, and the walk starts at that owner.
                if (level == _boDataSetManager.BoData.NamesOfLevels.Count - 1) {
                    foreach (TGIS_Shape shp in merge) {
                        GeoUnitGroup gucc = ((GeoUnit)shp2unit[shp.Uid]).Parent as GeoUnitGroup;

                        // sprawdź dziadków, prapraprapraprapra...dziadków
                        if (gucc.Parent != null && gucc.Parent.Parent != null) {
                            // Walks up until it reaches the selected node, the root (level -1) or
                            // the top. Each node on the way that has a map shape either queues
                            // that shape for area removal (when reassigning) or marks this shape
                            // to be omitted (when not). For example, a unit owned by B under A,
                            // merged into C under another parent: with reassigning, B's and A's
                            // shapes lose the area; without it, the unit is skipped.
                            for (GeoTreeNode gtn = gucc.Parent.Parent; gtn != null && gtn != activeTreeNode; gtn = gtn.Parent as GeoTreeNode) {
                                if (gtn.Level == -1) {
                                    break;
                                }

                                if (gtn.Value.AssignedMapUnit != null) {
                                    if (unassignUsed) {
                                        if (!toRemove[gtn.Level].Contains(gtn.Value.AssignedMapUnit.Value)) {
                                            toRemove[gtn.Level].Add(gtn.Value.AssignedMapUnit.Value);
                                        }
                                    }
                                    else {
                                        if (!shapesToOmit.Contains(shp.Uid)) {
                                            shapesToOmit.Add(shp.Uid);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else {
                    // Higher levels: each selected shape is a lower-level hierarchy shape. Its
                    // CUSTOMID finds its tree node at level + 1 in the cache, and the walk starts
                    // at that node's parent, the current owner. Shapes without a cached node are
                    // not walked.
                    foreach (TGIS_Shape shp in merge) {
                        var currActiveTreeNode = GetGeoTreeNodeByLevel2Shp(level + 1, GetExistingShapeId(shp));
                        if (currActiveTreeNode != null && currActiveTreeNode != activeTreeNode) {
                            currActiveTreeNode = currActiveTreeNode.Parent as GeoTreeNode;
                            for (var gtn = currActiveTreeNode; gtn != null && gtn != activeTreeNode; gtn = gtn.Parent as GeoTreeNode) {
                                if (gtn.Level == -1) {
                                    break;
                                }

                                if (gtn.Value.AssignedMapUnit != null) {
                                    if (unassignUsed) {
                                        if (!toRemove[gtn.Level].Contains(gtn.Value.AssignedMapUnit.Value)) {
                                            toRemove[gtn.Level].Add(gtn.Value.AssignedMapUnit.Value);
                                        }
                                    }
                                    else {
                                        if (!shapesToOmit.Contains(shp.Uid)) {
                                            shapesToOmit.Add(shp.Uid);
                                        }
                                    }
                                }
                            }
                        }
                    }


                }
                // Without reassigning, omitted shapes are dropped; if none remain, the method
                // changes nothing.
                if (!unassignUsed) {
                    merge = new ArrayList(merge.Cast<TGIS_Shape>().Where<TGIS_Shape>(tmpShp => !shapesToOmit.Contains(tmpShp.Uid)).ToArray());

                    merge.Sort(new MergeComparer());

                    if (merge.Count == 0) {
                        return;
                    }
                }

                // The union of all remaining shapes is the area that moves to the selected node.
                mergerdRes = t.UnionOnList(merge, false);

                // Cuts the union out of every queued ancestor shape. That shape's label is deleted
                // and, if any geometry remains, re-created at a point on the reduced shape with
                // the old NAME and CUSTOMID. A shape left empty gets no label.
                for (int l = 0; l < _boDataSetManager.BoData.NamesOfLevels.Count; l++) {
                    var vec = GetLayerByLevel(l);
                    var labelLayer = GetLabelLayerByLevel(l);
                    foreach (System.Guid itemId in toRemove[l]) {
                        var currShp = GetShapeByGuid(vec, itemId);
                        if (currShp != null) {
                            currShp.Difference(mergerdRes, false);
                            var currLabelShape = GetShapeByGuid(labelLayer, itemId);
                            if (currLabelShape != null) {
                                var nameField = currLabelShape.GetField(name);
                                var customIdField = currLabelShape.GetField(customId);
                                currLabelShape.Delete();

                                if (currShp.GeometrySize > 0) {
                                    currLabelShape = labelLayer.CreateShape(TGIS_ShapeType.Point);
                                    currLabelShape.Lock(TGIS_Lock.Extent);
                                    currLabelShape.AddPart();
                                    currLabelShape.AddPoint(currShp.PointOnShape());
                                    currLabelShape.SetField(customId, customIdField);
                                    currLabelShape.SetField(name, nameField);
                                    currLabelShape.Unlock();
                                }
                            }
                        }
                    }
                }

                // Data ownership follows the geometry. At the deepest level, each unit's group is
                // assigned to the selected node. At higher levels, each lower node found through
                // the cache is moved under the selected node.
                if (level == _boDataSetManager.BoData.NamesOfLevels.Count - 1) {
                    foreach (TGIS_Shape item in merge) {
                        if (_boDataSetManager != null && _boDataSetManager.SelectedGeoTreeNode != null) {
                            GeoUnit g = _boDataSetManager.BoData.GeoUnitByUniqueId(item.Uid);
                            if (g != null) {
                                GeoUnitGroup gcc = g.Parent as GeoUnitGroup;
                                if (gcc != null) {
                                    _boDataSetManager.SelectedGeoTreeNode.Value.AssignGeoUnitGroup(gcc);
                                }
                            }
                        }
                    }
                }
                else {
                    foreach (TGIS_Shape item in merge) {
                        var currActiveTreeNode = GetGeoTreeNodeByLevel2Shp(level + 1, GetExistingShapeId(item));
                        if (currActiveTreeNode != null && currActiveTreeNode.Level != -1) {
                            activeTreeNode.AppendChild(currActiveTreeNode);
                        }
                    }
                }

                // Unassigning only takes units away from their owners; no hierarchy shape grows
                // for the UNASSIGNED node.
                if (!unassigned) {
                    MergeShapeAtLevel(level, mergerdRes, activeTreeNode, selectionColor);
                }

                // Listeners are notified only after all geometry and tree changes are done.
                _boDataSetManager.NotifyAboutChangesInTreeNodeCollection2();
            }
            finally {
                if (t != null) {
                    t.Dispose();
                }

            }
        }

        /// <summary>
        /// Looks up a shape on a level's layer by its CUSTOMID, returning null when that layer is
        /// missing.
        /// </summary>
        private TGIS_Shape GetShapeByLevelAndGuid(int level, Guid idToFind) {
            var layerToSearch = GetLayerByLevel(level);
            if (layerToSearch == null) { return null; }
            return layerToSearch.FindFirst(layerToSearch.Extent, customId + "='" + idToFind.ToString("B") + "'");
        }

        /// <summary>
        /// The GUID is formatted with "B", the braced form that GenerateUniqueId writes, so the
        /// text comparison in the filter matches stored CUSTOMID values.
        /// </summary>
        private TGIS_Shape GetShapeByGuid(TGIS_LayerVector vec, Guid idToFind) {
            return vec.FindFirst(vec.Extent, customId + "='" + idToFind.ToString("B") + "'");
        }

        /// <summary>
        /// Assumes the shape carries a CUSTOMID. new Guid throws ArgumentNullException when the
        /// field is missing or not a string, and FormatException when its text is not a GUID.
        /// </summary>
        private Guid GetExistingShapeId(TGIS_Shape shape) {
            string shapeId = shape.GetField(customId) as string;
            return new Guid(shapeId);
        }

        /// <summary>
        /// Lenient variant: it returns null for a null shape, for a missing or non-string field,
        /// and for text whose length is not 38, the length of a braced GUID (32 hex digits, 4
        /// hyphens and 2 braces).
        /// </summary>
        private Guid? GetShapeId(TGIS_Shape shape) {
            if (shape == null) { return null; }
            string shapeId = shape.GetField(customId) as string;
            if (shapeId == null) {
                return null;
            }

            if (shapeId.Length != 38) {
                return null;
            }

            return new Guid(shapeId);
        }

        /// <summary>
        /// Braced GUID text, 38 characters long, as stored in CUSTOMID.
        /// </summary>
        private string GenerateUniqueId() {
            return Guid.NewGuid().ToString("B");
        }

        /// <summary>
        /// Adds the merged area to the selected node's shape on its level, then recursively to each
        /// ancestor's shape one level up, stopping at the root. For example, with the node at level
        /// 2 under parents at levels 1 and 0, the area is added on __layer2, then __layer1, then
        /// __layer0, each time in that node's colour.
        /// </summary>
        private void MergeShapeAtLevel(int level, TGIS_Shape mergerdRes, GeoTreeNode activeTreeNode, Color selectionColor) {
            var layerToSearch = GetLayerByLevel(level);
            var labelLayerToSearch = GetLabelLayerByLevel(level);

            if (layerToSearch != null && labelLayerToSearch != null) {
                TGIS_Shape foundShape = null, foundLabelShape = null;
                // The node's shape and label are found by its AssignedMapUnit; a node without one
                // gets a new shape below.
                if (activeTreeNode.Value.AssignedMapUnit != null) {
                    foundShape = GetShapeByGuid(layerToSearch, activeTreeNode.Value.AssignedMapUnit.Value);
                    foundLabelShape = GetShapeByGuid(labelLayerToSearch, activeTreeNode.Value.AssignedMapUnit.Value);
                }
                if (foundShape != null) {
                    // An empty existing shape is replaced by a copy of the union. The two field
                    // values are read before deletion and written back to the same fields they
                    // came from.
                    if (foundShape.IsEmpty) {
                        var tmpNameField = foundShape.GetField(customId);
                        var tmpCustomIdField = foundShape.GetField(name);
                        foundShape.Delete();
                        foundShape = layerToSearch.AddShape(mergerdRes.CreateCopy());
                        foundShape.SetField(customId, tmpNameField);
                        foundShape.SetField(name, tmpCustomIdField);
                    }
                    else {
                        // Otherwise, the union is added to the existing geometry.
                        foundShape.Union(mergerdRes.CreateCopy(), false);
                    }
                    // A shape that is not yet editable is replaced by its editable copy, and the
                    // node's AssignedMapUnit is read again from that copy's CUSTOMID so the two
                    // stay linked.
                    if (!foundShape.IsEditable) {
                        foundShape = foundShape.MakeEditable();
                        activeTreeNode.Value.AssignedMapUnit = GetShapeId(foundShape);
                        ((TGIS_ParamsFeature)foundShape.Params.Area).Color = selectionColor;
                        foundShape.SetField(name, activeTreeNode.Value.NodeName);
                    }
                }
                else {
                    ((TGIS_LayerAbstract)layerToSearch).Lock();
                    // New shape: local parameters give it its own fill and a black outline of
                    // width 2, independent of the layer style. A fresh braced GUID becomes both
                    // its CUSTOMID and the node's AssignedMapUnit.
                    var tmpMerge = layerToSearch.AddShape(mergerdRes.CreateCopy(), false);

                    tmpMerge.LocalParams = true;
                    tmpMerge.IsSelected = false;
                    ((TGIS_ParamsSection)tmpMerge.Params).Visible = true;
                    ((TGIS_ParamsFeature)tmpMerge.Params.Area).Color = selectionColor;
                    ((TGIS_ParamsFeature)tmpMerge.Params.Line).Color = Color.Black;
                    tmpMerge.Params.Line.Width = 2;
                    tmpMerge.SetField(name, activeTreeNode.Value.NodeName);
                    tmpMerge.SetField(customId, GenerateUniqueId());
                    ((TGIS_ParamsFeature)tmpMerge.Params.Area).Pattern = TGIS_BrushStyle.Solid;

                    activeTreeNode.Value.AssignedMapUnit = GetShapeId(tmpMerge);

                    ((TGIS_ParamsFeature)tmpMerge.Params.Area).Color = activeTreeNode.Value.NodeColor;
                    ((TGIS_LayerAbstract)layerToSearch).Unlock();
                }

                // The label is always re-created at a point on the shape, so it stays inside the
                // grown area. An existing label keeps its field values; a new one takes the node
                // name and AssignedMapUnit, which both branches above have set by this point.
                if (foundLabelShape != null) {
                    var namePrev = foundLabelShape.GetField(customId);
                    var idPrev = foundLabelShape.GetField(name);
                    foundLabelShape.Delete();
                    foundLabelShape = labelLayerToSearch.CreateShape(TGIS_ShapeType.Point);
                    foundLabelShape.Lock(TGIS_Lock.Extent);
                    foundLabelShape.AddPart();
                    if (foundShape != null) {
                        foundLabelShape.AddPoint(foundShape.PointOnShape());
                    }
                    else {
                        foundLabelShape.AddPoint(mergerdRes.PointOnShape());
                    }

                    foundLabelShape.SetField(customId, namePrev);
                    foundLabelShape.SetField(name, idPrev);
                    foundLabelShape.Unlock();
                }
                else {
                    var tmpLabelShape = labelLayerToSearch.CreateShape(TGIS_ShapeType.Point);
                    tmpLabelShape.Lock(TGIS_Lock.Extent);
                    tmpLabelShape.AddPart();
                    if (foundShape != null) {
                        tmpLabelShape.AddPoint(foundShape.PointOnShape());
                    }
                    else {
                        tmpLabelShape.AddPoint(mergerdRes.PointOnShape());
                    }

                    tmpLabelShape.SetField(name, activeTreeNode.Value.NodeName);
                    tmpLabelShape.SetField(customId, activeTreeNode.Value.AssignedMapUnit.Value.ToString("B"));
                    tmpLabelShape.Unlock();
                }

                // The node is recorded in the cache before moving up, so later merges can find it.
                UpdateLevel2Shp2GeoTreeNode(activeTreeNode);
                activeTreeNode = activeTreeNode.Parent as GeoTreeNode;

                if (activeTreeNode != null) {
                    // The recursion stops at the root, whose level is below 0.
                    if (activeTreeNode.Level >= 0) {
                        MergeShapeAtLevel(level - 1, mergerdRes, activeTreeNode, activeTreeNode.Value.NodeColor);
                    }
                }
            }
        }

        /// <summary>
        /// Must run before the map is used. It stores the manager, subscribes to its events and to
        /// application state changes, and builds unit groups from whatever active layer is
        /// currently loaded.
        /// </summary>
        void IBoDataSetConnector.AssignBoDataSetManager(BoDataSetManager boDataSetManager) {
            this._boDataSetManager = boDataSetManager;
            this._boDataSetManager.ClearAllCalled += new EventHandler(_boDataSetManager_ClearAllCalled);
            this._boDataSetManager.LayerCreator += new BoDataSetManager.LayerCreatorHandler(LayerCreator);
            this._boDataSetManager.GeoUnitGroupInitialized += new EventHandler(boDataSetManager_GeoUnitGroupInitialized);
            this._boDataSetManager.GeoTreeNodeSelected += new EventHandler(boDataSetManager_GeoTreeNodeSelected);
            this._boDataSetManager.FlashLayerUnit += new BoDataSetManager.FlashLayerUnitHandler(_boDataSetManager_FlashLayerUnit);
            this._boDataSetManager.TreeNodeCollectionChanged += new System.EventHandler(_boDataSetManager_TreeNodeCollectionChanged);
            ApplicationState.Instance.ApplicationStateChanged += new EventHandler(Instance_ApplicationStateChanged);
            InitializeUnitGroups();
        }

        /// <summary>
        /// Clearing the data set also removes every data series, by name.
        /// </summary>
        private void _boDataSetManager_ClearAllCalled(object sender, EventArgs e) {
            foreach (IDataSerie serie in DataManager.Instance.DataSeriesManager.Series) {
                DataManager.Instance.DataSeriesManager.RemoveSerie(serie.Name, false);
            }
        }

        /// <summary>
        /// Rebuilds all hierarchy geometry from the tree. Each level's polygon and label layer is
        /// emptied, and every base-unit shape is grouped under the tree node that owns its unit,
        /// leaving UNASSIGNED units out. SaveLayer then unions those groups level by level upwards,
        /// recolouring and the node cache follow, and the viewer refreshes. Nothing happens without
        /// an active layer or without levels.
        /// </summary>
        private void _boDataSetManager_TreeNodeCollectionChangedDesigner(object sender, EventArgs e) {
            if (string.IsNullOrEmpty(MapCommonControl.ActiveLayerName)) {
                return;
            }

            if (this._boDataSetManager.BoData.NamesOfLevels.Count == 0) {
                return;
            }

            for (int i = 0; i < this._boDataSetManager.BoData.NamesOfLevels.Count; i++) {
                // GetLayerByLevel creates a missing level layer, so the clearing loop works even
                // on levels whose layer was never built.
                var vec = GetLayerByLevel(i);
                var foundShp = vec.FindFirst(vec.Extent);
                while (foundShp != null) {
                    foundShp.Delete();
                    foundShp = vec.FindNext();
                }

                var labelLayer = GetLabelLayerByLevel(i);
                if (labelLayer != null) {
                    var labelShp = labelLayer.FindFirst(labelLayer.Extent);
                    while (labelShp != null) {
                        labelShp.Delete();
                        labelShp = labelLayer.FindNext();
                    }
                }
            }


            TGIS_LayerSHP shpLayer = GisWnd.Get(MapCommonControl.ActiveLayerName) as TGIS_LayerSHP;
            Dictionary<GeoTreeNode, ArrayList> tree2shapes = new Dictionary<GeoTreeNode, ArrayList>();

            // GisWnd.Extent is the search area, so every unit of the active layer inside the
            // viewer's full extent is visited.
            var tmpShape = shpLayer.FindFirst(GisWnd.Extent);
            while (tmpShape != null) {
                // Each base shape must have a registered unit with a group and an owner. The owner
                // key is the node two steps above the group, the same node MergeShapes walks from.
                var currGeoUnit = _boDataSetManager.BoData.GeoUnitByUniqueId(tmpShape.Uid);

                var currParentGroup = currGeoUnit.Parent as GeoUnitGroup;
                if (currParentGroup.Parent.NodeType != TreeNodeType.UNASSIGNED) {
                    var currParent = currParentGroup.Parent.Parent;
                    if (!tree2shapes.ContainsKey(currParent)) {
                        tree2shapes[currParent] = new ArrayList();
                    }

                    tree2shapes[currParent].Add(tmpShape);
                }

                tmpShape = shpLayer.FindNext();
            }

            // SaveLayer receives only the owners of base units and builds the higher levels
            // itself.
            SaveLayer(tree2shapes);
            RecolorShapes();
            UpdateAllLevel2Shp2GeoTreeNode();
            GisViewFactory.Instance.Viewer.Refresh();
        }

        /// <summary>
        /// Derives the draw mode from the edition mode and the left tab. Analysis mode gives
        /// Analyst; design mode gives DesignHierarchy on the Hierarchy tab and DesignLayers
        /// elsewhere; None keeps the previous mode, so it never counts as a change. The local
        /// variable holds the new mode and the field holds the previous one. Shapes are recoloured
        /// only on a change, and the status text is refreshed on every call.
        /// </summary>
        private void Instance_ApplicationStateChanged(object sender, EventArgs e) {
            MapDrawMode oldMapDrawMode = MapDrawMode.None;
            switch (ApplicationState.Instance.MapEditionMode) {
                case MapEditionMode.None:
                    oldMapDrawMode = this.oldMapDrawMode;
                    break;
                case MapEditionMode.AnalisisMode:
                    oldMapDrawMode = MapDrawMode.Analyst;
                    break;
                case MapEditionMode.DesignMode:
                    oldMapDrawMode = (ApplicationState.Instance.LeftActiveTabMode == LeftActiveTabMode.Hierarchy ? MapDrawMode.DesignHierarchy : MapDrawMode.DesignLayers);
                    break;
            }

            if (this.oldMapDrawMode != oldMapDrawMode) {
                this.oldMapDrawMode = oldMapDrawMode;
                if (oldMapDrawMode != MapDrawMode.None) {
                    this.RecolorShapes2();
                }
            }

            ApplicationState.Instance.NotifyApplicationModeChanged(RefreshApplicationMode());
        }

        /// <summary>
        /// Rebuilds first, then recolours for the current draw mode.
        /// </summary>
        private void _boDataSetManager_TreeNodeCollectionChanged(object sender, EventArgs e) {
            _boDataSetManager_TreeNodeCollectionChangedDesigner(sender, e);
            RecolorShapes2();
        }

        /// <summary>
        /// Design colouring applies on the Hierarchy tab in design mode with a selected node.
        /// Levels at or above the active level show their node colours, and deeper levels are
        /// painted white. With three levels and active level 1, levels 0 and 1 are coloured and
        /// level 2 is white. Any other state falls back to RecolorShapes. Returns true when the
        /// active level changed and a full redraw was scheduled.
        /// </summary>
        private bool RecolorShapes2() {
            bool levelChanged = false;
            GeoTreeNode activeTreeNode = _boDataSetManager.SelectedGeoTreeNode;
            if (ApplicationState.Instance.LeftActiveTabMode == LeftActiveTabMode.Hierarchy && ApplicationState.Instance.MapEditionMode == MapEditionMode.DesignMode && activeTreeNode != null) {
                int activaLevel = activeTreeNode.Level;
                if (activeTreeNode.Value.NodeType == TreeNodeType.UNASSIGNED) {
                    activaLevel = _boDataSetManager.BoData.NamesOfLevels.Count - 1;
                }
                // Storing a new active level schedules a full redraw through the debounce timer.
                if (ApplicationState.Instance.ActiveLevel != activaLevel) {
                    ApplicationState.Instance.ActiveLevel = activaLevel;
                    ((IDrawLayoutHandler)this).RedrawAllLayers();
                    levelChanged = true;
                }

                // Shapes with no matching node on their level keep their current colours.
                for (int level = 0; level < _boDataSetManager.BoData.NamesOfLevels.Count; level++) {
                    Dictionary<Guid, GeoTreeNode> unitId2geoTreeNode = new Dictionary<Guid, GeoTreeNode>();

                    foreach (GeoTreeNode currItem in _boDataSetManager.BoData.NodesForLevel(level)) {
                        if (currItem.Value != null && currItem.Value.AssignedMapUnit != null) {
                            unitId2geoTreeNode[currItem.Value.AssignedMapUnit.Value] = currItem;
                        }
                    }

                    var layerVec = GetLayerByLevel(level);
                    TGIS_Shape shp, tmpEditableShp;
                    Guid tmpShapeId;
                    for (shp = layerVec.FindFirst(layerVec.ProjectedExtent); shp != null; shp = layerVec.FindNext()) {
                        tmpEditableShp = shp.MakeEditable();
                        tmpShapeId = GetExistingShapeId(shp);

                        if (unitId2geoTreeNode.ContainsKey(tmpShapeId)) {
                            if (activaLevel < level) {
                                ((TGIS_ParamsFeature)tmpEditableShp.Params.Area).Color = System.Drawing.Color.White;
                                ((TGIS_ParamsFeature)tmpEditableShp.Params.Area).OutlineWidth = -1;
                                ((TGIS_ParamsFeature)tmpEditableShp.Params.Area).OutlineColor = System.Drawing.Color.Black;
                            }
                            else {
                                ((TGIS_ParamsFeature)tmpEditableShp.Params.Area).Color = unitId2geoTreeNode[tmpShapeId].Value.NodeColor;
                                ((TGIS_ParamsFeature)tmpEditableShp.Params.Area).OutlineWidth = -1;
                                ((TGIS_ParamsFeature)tmpEditableShp.Params.Area).OutlineColor = System.Drawing.Color.Black;
                            }
                        }
                    }
                }
            }
            else {
                this.RecolorShapes();
            }

            return levelChanged;
        }

        /// <summary>
        /// Points the shared selection layer at one unit of a layer, the active layer when no layer
        /// is named, and asks it to zoom there. The property changes are grouped inside
        /// LayerPropertyChangedAutoLock and then applied through UpdateSelectionLayer. Nothing
        /// happens when no selection layer is registered, and any exception is caught and ignored.
        /// </summary>
        void _boDataSetManager_FlashLayerUnit(string layerName, Int32 unitId) {
            try {
                if (String.IsNullOrEmpty(layerName)) {
                    layerName = MapCommonControl.ActiveLayerName;
                }
                IAllLayerManager almManager = AllLayersManager.Instance;

                var slAnalyst = almManager.GetLayer("__selectionLayer") as PribeTia.Framework.LayerDataLib.XsdImpl.SelectionLayerType;
                if (slAnalyst != null) {
                    using (new LayerPropertyChangedAutoLock()) {
                        slAnalyst.SetZoom = true;
                        slAnalyst.SourceLayerKey = layerName;
                        slAnalyst.UnitIdSpecified = true;
                        slAnalyst.UnitId = unitId;
                    }

                    AllLayersManager.Instance.UpdateSelectionLayer(slAnalyst);
                }
            }
            catch {
            }
        }

        /// <summary>
        /// Prepares one level's layer for showing the selection. Every shape becomes editable, and
        /// only the shape on the selected level whose CUSTOMID equals assignedUnit is marked
        /// selected and, when a colour is given, recoloured and renamed. A selected shape outside
        /// the visible area moves the view to it unless ApplicationState.ChangeZoomLock is set. A
        /// null layer is ignored.
        /// </summary>
        private void MakeEditable(TGIS_LayerVector layerShp, bool selectedLevel, Nullable<Guid> assignedUnit, Nullable<Color> nodeColor, string nodeName) {
            if (layerShp != null) {
                var shp = layerShp.FindFirst(layerShp.ProjectedExtent);
                while (shp != null) {
                    if (!shp.IsEditable) {
                        shp = shp.MakeEditable();
                    }

                    // The && chain stops before GetExistingShapeId on levels that are not
                    // selected, so CUSTOMID is read only when a matching level is active and a
                    // unit is given.
                    shp.IsSelected = (selectedLevel && assignedUnit.HasValue && assignedUnit.Value == GetExistingShapeId(shp));
                    if (shp.IsSelected && !TGIS_Utils.GisContainExtent(layerShp.Viewer.VisibleExtent, shp.ProjectedExtent) && !ApplicationState.Instance.ChangeZoomLock) {
                        GisViewFactory.Instance.Viewer.SetVisibleExtent(shp.ProjectedExtent);
                    }

                    if (selectedLevel && assignedUnit.HasValue && assignedUnit.Value == GetExistingShapeId(shp) && nodeColor.HasValue) {
                        ((TGIS_ParamsFeature)shp.Params.Area).Color = nodeColor.Value;
                        shp.SetField(name, nodeName);
                    }

                    shp = layerShp.FindNext();
                }
            }
        }

        /// <summary>
        /// Updates selection and colours when the user picks a tree node. With no node or an
        /// UNASSIGNED node, all values stay null, which clears the selection on every layer.
        /// </summary>
        private void boDataSetManager_GeoTreeNodeSelected(object sender, EventArgs e) {
            Nullable<int> activeLevel = null;
            Nullable<Guid> activeUnit = null;
            Nullable<Color> activeNodeColor = null;
            string activeNodeName = string.Empty;

            GeoTreeNode activeTreeNode = this._boDataSetManager.SelectedGeoTreeNode;
            if (activeTreeNode != null && activeTreeNode.Value != null && activeTreeNode.Value.NodeType != TreeNodeType.UNASSIGNED) {
                activeLevel = activeTreeNode.Level;
                activeUnit = activeTreeNode.Value.AssignedMapUnit;
                activeNodeColor = activeTreeNode.Value.NodeColor;
                activeNodeName = activeTreeNode.Value.NodeName;
            }

            // The loop runs up to and including the level count. That last index maps to the
            // active base-unit layer, which is also made editable and deselected.
            for (int i = 0; i <= this._boDataSetManager.BoData.NamesOfLevels.Count; i++) {
                TGIS_LayerVector layerShp = GetLayerByLevel(i);
                MakeEditable(layerShp, (activeLevel.HasValue && activeLevel.Value == i), activeUnit, activeNodeColor, activeNodeName);
            }

            RecolorShapes2();

            GisViewFactory.Instance.Viewer.Refresh();
        }

        /// <summary>
        /// Creates one MapGeoUnit in its own MapGeoUnitGroup for each Uid from 1 to the active
        /// layer's last Uid, indexes them in shp2unit, and fills names and codes from the
        /// template's name and code fields. A last Uid of 4 gives four groups for Uids 1 to 4. The
        /// list goes to the manager even when it is empty, which happens when no active SHP layer
        /// is open.
        /// </summary>
        private void InitializeUnitGroups() {
            List<GeoUnitGroup> geoUnitGroups = new List<GeoUnitGroup>();
            TGIS_LayerSHP shpLayer = GisWnd.Get(MapCommonControl.ActiveLayerName) as TGIS_LayerSHP;

            if (shpLayer != null) {
                shpLayer.GetLastUid();
                for (int i = 1; i <= shpLayer.GetLastUid(); i++) {
                    MapGeoUnitGroup mgtg = new MapGeoUnitGroup();
                    MapGeoUnit mgt = new MapGeoUnit(i);
                    mgtg.Add(mgt);
                    shp2unit[i] = mgt;
                    geoUnitGroups.Add(mgtg);
                }

                TGIS_Shape tmpShape = shpLayer.FindFirst(shpLayer.ProjectedExtent);
                while (tmpShape != null) {
                    if (MidavikTemplateInfo != null) {
                        // Names and codes are read only when a template is set.
                        shp2unit[tmpShape.Uid].Name = tmpShape.GetField(MidavikTemplateInfo.ActivLayerUnitNameField) as string;
                        shp2unit[tmpShape.Uid].Code = tmpShape.GetField(MidavikTemplateInfo.ActivLayerUnitCodeField) as string;
                    }
                    tmpShape = shpLayer.FindNext();
                }
            }

            this._boDataSetManager.InitializeGeoUnitGroup(geoUnitGroups);
        }

        /// <summary>
        /// Saves in a fixed order. Layers, data series and the project descriptor are written into
        /// the template's temporary folder, the map is reopened from there, and layer, label,
        /// database, raster and symbol files are then copied into the folder of projFilePath. The
        /// whole sequence runs with the viewer locked, and the visible extent from before the save
        /// is restored at the end.
        /// </summary>
        void IMapAnalystGuiControl.SaveProject(string projFilePath) {
            using (new MapGuiAutoLock()) {
                TGIS_Extent orginalExtent = GisWnd.VisibleExtent;
                GisWnd.SaveAll();

                SaveGeocodingLayers(ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpFolder);
                // The descriptor is always written as mprp.mprp in the temporary folder and later
                // copied to projFilePath itself.
                AllLayersManager.Instance.Save(System.IO.Path.Combine(ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpFolder, "mprp.mprp"), this._boDataSetManager.BoData, ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateName);

                // Reopening resets the coordinate system, so it is set again from the project's
                // conversion code, either by EPSG code or by WKT.
                GisWnd.Open(System.IO.Path.Combine(ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpFolder, ApplicationState.Instance.CurrentWorkingProjectInfo.MapProjectFileName));
                MapProjection mapProjection = new MapProjection(ApplicationState.Instance.CurrentWorkingProjectInfo.MapCoordinatesConverionCode);
                if (mapProjection.IsEPSG) {
                    GisWnd.SetCSByEPSG(mapProjection.EPSG);
                }
                else {
                    GisWnd.SetCSByWKT(mapProjection.WKT);
                }
                RefreshCoordinatesConverter();

                RecolorShapes();

                System.IO.FileInfo fi = new System.IO.FileInfo(projFilePath);

                System.IO.DirectoryInfo ediir = fi.Directory;
                System.IO.DirectoryInfo dirTwo = new System.IO.DirectoryInfo(ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpFolder);
                // The pattern __layer* does not match __labelLayer* files, since the fifth
                // character differs, so the label files are copied by their own loops below.
                foreach (System.IO.FileInfo file in dirTwo.GetFiles("__layer*.dbf")) {
                    file.CopyTo(System.IO.Path.Combine(ediir.FullName, file.Name), true);
                }
                foreach (System.IO.FileInfo file in dirTwo.GetFiles("__layer*.shp")) {
                    file.CopyTo(System.IO.Path.Combine(ediir.FullName, file.Name), true);
                }
                foreach (System.IO.FileInfo file in dirTwo.GetFiles("__layer*.shx")) {
                    file.CopyTo(System.IO.Path.Combine(ediir.FullName, file.Name), true);
                }

                foreach (System.IO.FileInfo file in dirTwo.GetFiles(String.Format("{0}*.dbf", "__labelLayer"))) {
                    file.CopyTo(System.IO.Path.Combine(ediir.FullName, file.Name), true);
                }
                foreach (System.IO.FileInfo file in dirTwo.GetFiles(String.Format("{0}*.shp", "__labelLayer"))) {
                    file.CopyTo(System.IO.Path.Combine(ediir.FullName, file.Name), true);
                }
                foreach (System.IO.FileInfo file in dirTwo.GetFiles(String.Format("{0}*.shx", "__labelLayer"))) {
                    file.CopyTo(System.IO.Path.Combine(ediir.FullName, file.Name), true);
                }

                System.IO.FileInfo fiOne = new System.IO.FileInfo(System.IO.Path.Combine(dirTwo.FullName, "mprp.mprp"));
                // Target names follow the project folder: a folder named X receives X.ttkgp and
                // X.vdb3, the names OpenMap later reads.
                fiOne.CopyTo(projFilePath, true);
                System.IO.FileInfo tempWork = new System.IO.FileInfo(System.IO.Path.Combine(dirTwo.FullName, ApplicationState.Instance.CurrentWorkingProjectInfo.MapProjectFileName));
                tempWork.CopyTo(System.IO.Path.Combine(ediir.FullName, ediir.Name + ".ttkgp"), true);
                System.IO.FileInfo tempDbThree = new System.IO.FileInfo(System.IO.Path.Combine(dirTwo.FullName, dirTwo.Name + ".vdb3"));
                tempDbThree.CopyTo(System.IO.Path.Combine(ediir.FullName, ediir.Name + ".vdb3"), true);

                // Raster images and their world and projection files are optional and are copied
                // only when present.
                if (System.IO.File.Exists(System.IO.Path.Combine(dirTwo.FullName, "google.tif"))) {
                    System.IO.FileInfo tempImageGoogleTif = new System.IO.FileInfo(System.IO.Path.Combine(dirTwo.FullName, "google.tif"));
                    tempImageGoogleTif.CopyTo(System.IO.Path.Combine(ediir.FullName, tempImageGoogleTif.Name), true);
                }

                if (System.IO.File.Exists(System.IO.Path.Combine(dirTwo.FullName, "google.tfw"))) {
                    System.IO.FileInfo tempImageGoogleTfw = new System.IO.FileInfo(System.IO.Path.Combine(dirTwo.FullName, "google.tfw"));
                    tempImageGoogleTfw.CopyTo(System.IO.Path.Combine(ediir.FullName, tempImageGoogleTfw.Name), true);
                }

                if (System.IO.File.Exists(System.IO.Path.Combine(dirTwo.FullName, "google.tif.prj"))) {
                    System.IO.FileInfo tempImageGoogleTifPrj = new System.IO.FileInfo(System.IO.Path.Combine(dirTwo.FullName, "google.tif.prj"));
                    tempImageGoogleTifPrj.CopyTo(System.IO.Path.Combine(ediir.FullName, tempImageGoogleTifPrj.Name), true);
                }

                if (System.IO.File.Exists(System.IO.Path.Combine(dirTwo.FullName, "osm.tif"))) {
                    System.IO.FileInfo tempImageOsmTif = new System.IO.FileInfo(System.IO.Path.Combine(dirTwo.FullName, "osm.tif"));
                    tempImageOsmTif.CopyTo(System.IO.Path.Combine(ediir.FullName, tempImageOsmTif.Name), true);
                }

                if (System.IO.File.Exists(System.IO.Path.Combine(dirTwo.FullName, "osm.tfw"))) {
                    System.IO.FileInfo tempImageOsmTfw = new System.IO.FileInfo(System.IO.Path.Combine(dirTwo.FullName, "osm.tfw"));
                    tempImageOsmTfw.CopyTo(System.IO.Path.Combine(ediir.FullName, tempImageOsmTfw.Name), true);
                }

                if (System.IO.File.Exists(System.IO.Path.Combine(dirTwo.FullName, "osm.tif.prj"))) {
                    System.IO.FileInfo tempImageOsmTifPrj = new System.IO.FileInfo(System.IO.Path.Combine(dirTwo.FullName, "osm.tif.prj"));
                    tempImageOsmTifPrj.CopyTo(System.IO.Path.Combine(ediir.FullName, tempImageOsmTifPrj.Name), true);
                }

                System.IO.DirectoryInfo tempSymbols = new System.IO.DirectoryInfo(ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpSymbolsFolder);
                // The Symbols subfolder is created if needed, and existing symbol files there are
                // overwritten.
                System.IO.DirectoryInfo projSymbols = System.IO.Directory.CreateDirectory(System.IO.Path.Combine(ediir.FullName, "Symbols"));
                foreach (var itm in tempSymbols.GetFiles()) {
                    itm.CopyTo(System.IO.Path.Combine(projSymbols.FullName, itm.Name), true);
                }

                GisViewFactory.Instance.Viewer.SynchronizeLayers();
                GisViewFactory.Instance.Viewer.RefreshAllLayers();

                // After reopening, every shape of each level's label layer is made editable again;
                // these layers are found as __labelLayer plus the level key.
                foreach (var itemLayerInfo in this._boDataSetManager.BoData.NamesOfLevels) {
                    var tmpVector = GisWnd.Get(string.Format("{0}{1}", "__labelLayer", itemLayerInfo.LevelKey)) as TGIS_LayerVector;
                    if (tmpVector != null) {
                        var tmpShape = tmpVector.FindFirst(tmpVector.Extent);
                        while (tmpShape != null) {
                            tmpShape.MakeEditable();
                            tmpShape = tmpVector.FindNext();
                        }
                    }
                }

                GisWnd.VisibleExtent = orginalExtent;
            }
        }

        /// <summary>
        /// The layer manager opens the project file and receives a callback that opens the map with
        /// the project information passed to it.
        /// </summary>
        void IMapAnalystGuiControl.LoadMap(string selectedFilePath) {
            AllLayersManager.Instance.Open(selectedFilePath, (analystProjectInfo) => {
                OpenMap(selectedFilePath, analystProjectInfo);
            });
        }

        /// <summary>
        /// Raster auto-refresh is switched off before building, and the build runs as the work of a
        /// modal progress dialog.
        /// </summary>
        void IMapAnalystGuiControl.CreateMap(IMidavikTemplateInfo midavikTemplateInfo, string projFilePath, List<KeyValuePair<string, int>> newLevels) {
            AllLayersManager.Instance.AutoRefreshRasterMap = false;

            using (OperationInProgress oip = new OperationInProgress()) {
                oip.WorkToDo = a => CreateMap(midavikTemplateInfo, projFilePath, newLevels);

                oip.ShowDialog();
            }
        }

        /// <summary>
        /// Builds a new project from a template. The template map is opened from the temporary
        /// folder, every SHP layer and the viewer get the template projection, and new empty
        /// hierarchy and label SHP files are created for each level. Layer descriptors for the
        /// designer and analyst views are registered with the layer manager, the project tree is
        /// created from newLevels, and the data set ends up marked unmodified.
        /// </summary>
        private void CreateMap(IMidavikTemplateInfo midavikTemplateInfo, string projFilePath, List<KeyValuePair<string, int>> newLevels) {
            BeforeMapOpen(midavikTemplateInfo, projFilePath);

            ApplicationState.Instance.CurrentWorkingProjectInfo.MapProjectFileName = midavikTemplateInfo.MapProjectFileName;
            ApplicationState.Instance.CurrentWorkingProjectInfo.HierarchyLayersCount = newLevels.Count;
            ApplicationState.Instance.CurrentWorkingProjectInfo.MapCoordinatesConverionCode = midavikTemplateInfo.MapCoordinatesConverionCode;

            ApplicationState.Instance.CurrentWorkingProjectInfo.ActivLayerUnitCodeField = midavikTemplateInfo.ActivLayerUnitCodeField;
            ApplicationState.Instance.CurrentWorkingProjectInfo.ActivLayerUnitNameField = midavikTemplateInfo.ActivLayerUnitNameField;

            try {
                GisWnd.Open(System.IO.Path.Combine(ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpFolder, midavikTemplateInfo.MapProjectFileName));
            }
            catch {
                throw;
            }
            MapProjection mapProj = midavikTemplateInfo.MapProjection;

            // Each SHP layer gets the projection before the viewer does, so the layers and the
            // viewer share one coordinate system.
            foreach (TGIS_LayerAbstract layer in GisWnd.Items) {
                TGIS_LayerSHP shpLayer = layer as TGIS_LayerSHP;
                if (shpLayer != null) {
                    if (mapProj.IsEPSG) {
                        shpLayer.SetCSByEPSG(mapProj.EPSG);
                    }
                    else {
                        shpLayer.SetCSByWKT(mapProj.WKT);
                    }
                }
            }

            if (mapProj.IsEPSG) {
                GisWnd.SetCSByEPSG(mapProj.EPSG);
            }
            else {
                GisWnd.SetCSByWKT(mapProj.WKT);
            }

            this._boDataSetManager.BoData.ActiveLayerName = midavikTemplateInfo.ActiveLayerName;
            MapCommonControl.ActiveLayerName = midavikTemplateInfo.ActiveLayerName;

            InitializeUnitGroups();

            InitializeSearchRepository(this._boDataSetManager, midavikTemplateInfo);
            GisViewFactory.Instance.Viewer.AssignBoDataSetManager(_boDataSetManager);

            // Layer manager notifications are held back until all layers have been replaced.
            using (AllLayerManagerNotificationLocker b = new AllLayerManagerNotificationLocker(AllLayersManager.Instance)) {
                AllLayersManager.Instance.Clear();

                var tmpLayers = new List<AnalystLayerBase>();
                // Every template layer becomes a background descriptor. Label types are offered
                // only for the code and name fields that the vector layer actually has.
                foreach (TGIS_LayerAbstract item in GisWnd.Items) {
                    BackgroundLayerType blt = new BackgroundLayerType() {
                        LayerKey = item.Name,
                        Caption = item.Caption,
                        ZIndex = item.ZOrder,
                        Visible = item.Active
                    };

                    var tmpVectorLayer = item as TGIS_LayerVector;
                    var tmpAvailableLabelTypes = new List<ShownLabelType>();
                    if (tmpVectorLayer != null) {
                        if (tmpVectorLayer.FindField(MidavikTemplateInfo.ActivLayerUnitCodeField) != -1) {
                            tmpAvailableLabelTypes.Add(ShownLabelType.Code);
                        }
                        if (tmpVectorLayer.FindField(MidavikTemplateInfo.ActivLayerUnitNameField) != -1) {
                            tmpAvailableLabelTypes.Add(ShownLabelType.Name);
                        }

                        if (tmpAvailableLabelTypes.Count > 0) {
                            blt.LabelDefinition.AvailableLabelTypes = tmpAvailableLabelTypes.ToArray();
                        }
                    }


                    tmpLayers.Add(blt);
                }

                // Sorted by ascending ZIndex.
                tmpLayers.Sort((x, y) => x.ZIndex - y.ZIndex);


                // Levels are walked from the deepest up and inserted at the front, so level 0 ends
                // up first; each level adds a hierarchy descriptor and a hidden label descriptor.
                // ZIndex is the list size after insertion plus the level count minus i. With two
                // template layers and two levels, level 1 gets 4 and its labels get 5, while level
                // 0 gets 7 and its labels get 8.
                for (int i = newLevels.Count - 1; i >= 0; i--) {
                    var tmpPair = newLevels[i];
                    int levelKey = i;
                    var treeLayer = new HierarchyLayerType {
                        LayerKey = string.Format(CultureInfo.InvariantCulture, "{0}{1}", treeLayerPrefix, levelKey),
                        Caption = tmpPair.Key,
                        Visible = true
                    };

                    treeLayer.LabelDefinition.AvailableLabelTypes = new ShownLabelType[] { ShownLabelType.Name };

                    tmpLayers.Insert(0, treeLayer);
                    treeLayer.ZIndex = tmpLayers.Count + newLevels.Count - i;

                    // The polygon file is built in the temporary folder with the viewer's extent;
                    // the read and write handlers are attached only around Build and SaveAll.
                    var tmpNewLayer = new TGIS_LayerSHP();
                    tmpNewLayer.OnRead += Layer_OnRead;
                    tmpNewLayer.OnWrite += Layer_OnWrite;
                    tmpNewLayer.Build(System.IO.Path.Combine(ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpFolder, treeLayer.LayerKey + ".shp"), GisWnd.Extent, TGIS_ShapeType.Polygon);
                    ((TGIS_ParamsFeature)tmpNewLayer.Params.Area).Color = System.Drawing.Color.White;
                    ((TGIS_ParamsFeature)tmpNewLayer.Params.Area).OutlineColor = System.Drawing.Color.White;
                    tmpNewLayer.Transparency = 100;

                    tmpNewLayer.Name = treeLayer.LayerKey;
                    tmpNewLayer.Path = System.IO.Path.Combine(ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpFolder, treeLayer.LayerKey + ".shp");
                    tmpNewLayer.Caption = treeLayer.Caption;
                    tmpNewLayer.Active = treeLayer.Visible;
                    tmpNewLayer.UseRTree = false;
                    tmpNewLayer.SaveAll();
                    tmpNewLayer.OnRead -= Layer_OnRead;
                    tmpNewLayer.OnWrite -= Layer_OnWrite;
                    GisWnd.Add(tmpNewLayer);
                    // NAME and CUSTOMID, 50 characters each, are added after the layer has joined
                    // the viewer.
                    tmpNewLayer.AddField(name, TGIS_FieldType.String, 50, 0);
                    tmpNewLayer.AddField(customId, TGIS_FieldType.String, 50, 0);

                    var labelLayer = new LabelLayerType();
                    // The label layer key is __labelLayer followed by the hierarchy layer key, for
                    // example __labelLayer__layer0, the same name LevelToLabelLayerName produces.
                    labelLayer.LayerKey = string.Format("{0}{1}{2}", "__labelLayer", treeLayerPrefix, levelKey);
                    labelLayer.SourceLayerKey = treeLayer.LayerKey;
                    labelLayer.Caption = "Labels " + treeLayer.Caption;
                    labelLayer.Visible = false;
                    labelLayer.LabelDefinition.AvailableLabelTypes = new ShownLabelType[] { ShownLabelType.Name };

                    tmpLayers.Insert(0, labelLayer);
                    labelLayer.ZIndex = tmpLayers.Count + newLevels.Count - i;

                    var tmpNewPointLayer = new TGIS_LayerSHP();
                    tmpNewPointLayer.OnRead += Layer_OnRead;
                    tmpNewPointLayer.OnWrite += Layer_OnWrite;

                    tmpNewPointLayer.Build(System.IO.Path.Combine(ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpFolder, labelLayer.LayerKey + ".shp"), GisWnd.Extent, TGIS_ShapeType.Point);
                    tmpNewPointLayer.Params.Marker.Size = 0;
                    tmpNewPointLayer.Params.Labels.Allocator = false;
                    tmpNewPointLayer.Name = labelLayer.LayerKey;
                    tmpNewPointLayer.Path = System.IO.Path.Combine(ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpFolder, labelLayer.LayerKey + ".shp");
                    tmpNewPointLayer.Caption = labelLayer.Caption;
                    tmpNewPointLayer.Active = labelLayer.Visible;
                    tmpNewPointLayer.UseRTree = false;
                    tmpNewPointLayer.SaveAll();
                    tmpNewPointLayer.OnRead -= Layer_OnRead;
                    tmpNewPointLayer.OnWrite -= Layer_OnWrite;
                    GisWnd.Add(tmpNewPointLayer);
                    tmpNewPointLayer.AddField(name, TGIS_FieldType.String, 50, 0);
                    tmpNewPointLayer.AddField(customId, TGIS_FieldType.String, 50, 0);
                }

                // The selection layer goes first in the list, with a ZIndex equal to the count
                // before insertion.
                var selectionLayer = new SelectionLayerType();
                selectionLayer.LayerKey = "__selectionLayer";
                selectionLayer.Caption = "Selection";
                selectionLayer.ZIndex = tmpLayers.Count;
                tmpLayers.Insert(0, selectionLayer);

                GisWnd.SaveAll();

                AllLayersManager.Instance.Layers4Designer = tmpLayers.ToArray();

                List<AnalystLayerBase> tmpAnalystLayers = new List<AnalystLayerBase>();

                // The analyst view gets its own descriptor array, each entry produced by
                // DynamicTypeCloneMaker.Clone from the designer descriptor.
                foreach (var item in tmpLayers) {
                    tmpAnalystLayers.Add(DynamicTypeCloneMaker.Clone(item) as AnalystLayerBase);
                }

                AllLayersManager.Instance.Layers4Analyst = tmpAnalystLayers.ToArray();

                GisViewFactory.Instance.Viewer.SynchronizeLayers();

                LoadGeocodingLayers(ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpFolder);
                // Assigning the property to itself runs its setter again with the current layers.
                AllLayersManager.Instance.Layers = AllLayersManager.Instance.Layers;
                _boDataSetManager.BoData.CreateNewProjectTree(newLevels);

                _boDataSetManager.NotifyGeoTreeInitialized();
            }

            GisViewFactory.Instance.Viewer.SynchronizeLayers();
            GisViewFactory.Instance.Viewer.RefreshAllLayers();

            _boDataSetManager.CallMapInitiated();
            // A freshly created project starts unmodified.
            _boDataSetManager.BoData.IsModified = false;
        }

        /// <summary>
        /// Replaces the tree and then rebuilds all hierarchy geometry from it. It uses the same
        /// steps as the tree-change handler, but runs the rebuild inside a viewer lock and a
        /// progress dialog.
        /// </summary>
        void IMapAnalystGuiControl.CreateNewNodeTree(List<GeoTreeNode> gtnList) {
            _boDataSetManager.BoData.CreateNewTree(gtnList);
            _boDataSetManager.NotifyGeoTreeInitialized();

            if (string.IsNullOrEmpty(MapCommonControl.ActiveLayerName)) {
                return;
            }

            if (this._boDataSetManager.BoData.NamesOfLevels.Count == 0) {
                return;
            }

            for (int i = 0; i < this._boDataSetManager.BoData.NamesOfLevels.Count; i++) {
                var vec = GetLayerByLevel(i);
                var foundShp = vec.FindFirst(vec.Extent);
                while (foundShp != null) {
                    foundShp.Delete();
                    foundShp = vec.FindNext();
                }

                var labelLayer = GetLabelLayerByLevel(i);
                if (labelLayer != null) {
                    var labelShp = labelLayer.FindFirst(labelLayer.Extent);
                    while (labelShp != null) {
                        labelShp.Delete();
                        labelShp = labelLayer.FindNext();
                    }
                }

            }

            TGIS_LayerSHP shpLayer = GisWnd.Get(MapCommonControl.ActiveLayerName) as TGIS_LayerSHP;
            Dictionary<GeoTreeNode, ArrayList> tree2shapes = new Dictionary<GeoTreeNode, ArrayList>();

            var tmpShape = shpLayer.FindFirst(GisWnd.Extent);
            while (tmpShape != null) {
                var currGeoUnit = _boDataSetManager.BoData.GeoUnitByUniqueId(tmpShape.Uid);

                var currParentGroup = currGeoUnit.Parent as GeoUnitGroup;
                if (currParentGroup.Parent.NodeType != TreeNodeType.UNASSIGNED) {
                    var currParent = currParentGroup.Parent.Parent;
                    if (!tree2shapes.ContainsKey(currParent)) {
                        tree2shapes[currParent] = new ArrayList();
                    }

                    tree2shapes[currParent].Add(tmpShape);
                }

                tmpShape = shpLayer.FindNext();
            }


            using (MapGuiAutoLock metaLocker = new MapGuiAutoLock()) {
                using (OperationInProgress oip = new OperationInProgress()) {
                    oip.WorkToDo = a => {
                        SaveLayer(tree2shapes);
                        RecolorShapes();
                        UpdateAllLevel2Shp2GeoTreeNode();
                    };

                    oip.ShowDialog();
                }
            }

            GisViewFactory.Instance.Viewer.Refresh();
        }

        /// <summary>
        /// Opens a saved project. It prepares the template named in the project, copies layer,
        /// label, database, raster and symbol files from the project folder into the temporary
        /// folder, and rebuilds the level names and the tree from the project information. Colours,
        /// the node cache, data series and label types follow. The project file path is the
        /// folder's own name plus .ttkgp, the name SaveProject writes.
        /// </summary>
        private void OpenMap(string selectedFilePath, PribeTia.Framework.LayerDataLib.XsdImpl.AnalystProjectInfo analystProjectInfo) {
            IMidavikTemplateInfo mti = MidavikTemplateManager.Singleton().GetMidavikTemplateByName(analystProjectInfo.DesignerProjectInfo.TemplateName);
            FileInfo fi = new FileInfo(selectedFilePath);
            string projFilePath = Path.Combine(fi.Directory.FullName, fi.Directory.Name + ".ttkgp");

            BeforeMapOpen(mti, projFilePath);

            ApplicationState.Instance.CurrentWorkingProjectInfo.MapProjectFileName = mti.MapProjectFileName;
            ApplicationState.Instance.CurrentWorkingProjectInfo.MapCoordinatesConverionCode = mti.MapCoordinatesConverionCode;

            ApplicationState.Instance.CurrentWorkingProjectInfo.ActivLayerUnitCodeField = mti.ActivLayerUnitCodeField;
            ApplicationState.Instance.CurrentWorkingProjectInfo.ActivLayerUnitNameField = mti.ActivLayerUnitNameField;

            DirectoryInfo dirTwo = new DirectoryInfo(ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpFolder);
            DirectoryInfo ediir = fi.Directory;
            foreach (FileInfo file in ediir.GetFiles("__layer*.dbf")) {
                file.CopyTo(System.IO.Path.Combine(dirTwo.FullName, file.Name), true);
            }
            foreach (FileInfo file in ediir.GetFiles("__layer*.shp")) {
                file.CopyTo(System.IO.Path.Combine(dirTwo.FullName, file.Name), true);
            }
            foreach (FileInfo file in ediir.GetFiles("__layer*.shx")) {
                file.CopyTo(System.IO.Path.Combine(dirTwo.FullName, file.Name), true);
            }

            foreach (FileInfo file in ediir.GetFiles(String.Format("{0}*.dbf", "__labelLayer"))) {
                file.CopyTo(System.IO.Path.Combine(dirTwo.FullName, file.Name), true);
            }
            foreach (FileInfo file in ediir.GetFiles(String.Format("{0}*.shp", "__labelLayer"))) {
                file.CopyTo(System.IO.Path.Combine(dirTwo.FullName, file.Name), true);
            }
            foreach (FileInfo file in ediir.GetFiles(String.Format("{0}*.shx", "__labelLayer"))) {
                file.CopyTo(System.IO.Path.Combine(dirTwo.FullName, file.Name), true);
            }

            FileInfo tempDbThree = new FileInfo(System.IO.Path.Combine(ediir.FullName, ediir.Name + ".vdb3"));
            tempDbThree.CopyTo(System.IO.Path.Combine(dirTwo.FullName, dirTwo.Name + ".vdb3"), true);

            if (System.IO.File.Exists(System.IO.Path.Combine(ediir.FullName, "google.tif"))) {
                FileInfo googleTifInfo = new FileInfo(System.IO.Path.Combine(ediir.FullName, "google.tif"));
                googleTifInfo.CopyTo(System.IO.Path.Combine(dirTwo.FullName, googleTifInfo.Name), true);
            }
            if (System.IO.File.Exists(System.IO.Path.Combine(ediir.FullName, "google.tfw"))) {
                FileInfo googleTfwInfo = new FileInfo(System.IO.Path.Combine(ediir.FullName, "google.tfw"));
                googleTfwInfo.CopyTo(System.IO.Path.Combine(dirTwo.FullName, googleTfwInfo.Name), true);
            }
            if (System.IO.File.Exists(System.IO.Path.Combine(ediir.FullName, "google.tif.prj"))) {
                FileInfo googleTifPrjInfo = new FileInfo(System.IO.Path.Combine(ediir.FullName, "google.tif.prj"));
                googleTifPrjInfo.CopyTo(System.IO.Path.Combine(dirTwo.FullName, googleTifPrjInfo.Name), true);
            }
            if (System.IO.File.Exists(System.IO.Path.Combine(ediir.FullName, "osm.tif"))) {
                FileInfo osmTifInfo = new FileInfo(System.IO.Path.Combine(ediir.FullName, "osm.tif"));
                osmTifInfo.CopyTo(System.IO.Path.Combine(dirTwo.FullName, osmTifInfo.Name), true);
            }
            if (System.IO.File.Exists(System.IO.Path.Combine(ediir.FullName, "osm.tfw"))) {
                FileInfo osmTfwInfo = new FileInfo(System.IO.Path.Combine(ediir.FullName, "osm.tfw"));
                osmTfwInfo.CopyTo(System.IO.Path.Combine(dirTwo.FullName, osmTfwInfo.Name), true);
            }
            if (System.IO.File.Exists(System.IO.Path.Combine(ediir.FullName, "osm.tif.prj"))) {
                FileInfo osmTifPrjInfo = new FileInfo(System.IO.Path.Combine(ediir.FullName, "osm.tif.prj"));
                osmTifPrjInfo.CopyTo(System.IO.Path.Combine(dirTwo.FullName, osmTifPrjInfo.Name), true);
            }

            DirectoryInfo tempSymbols = new System.IO.DirectoryInfo(System.IO.Path.Combine(ediir.FullName, "Symbols"));
            DirectoryInfo projSymbols = new System.IO.DirectoryInfo(ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpSymbolsFolder);
            if (tempSymbols.Exists && projSymbols.Exists) {
                foreach (var itm in tempSymbols.GetFiles()) {
                    // Symbol files are copied without overwriting, so CopyTo throws IOException
                    // when a file with the same name already exists in the temporary symbols
                    // folder.
                    itm.CopyTo(System.IO.Path.Combine(projSymbols.FullName, itm.Name));
                }
            }


            BoDataSet boDataSet = this._boDataSetManager.BoData;
            boDataSet.NamesOfLevels.Clear();
            // Level keys are the indexes 0, 1, 2 and so on, in the order of the saved level names.
            for (int i = 0; i < analystProjectInfo.DesignerProjectInfo.LevelNames.Length; i++) {
                boDataSet.NamesOfLevels.Add(new LevelLayerInfo(i, analystProjectInfo.DesignerProjectInfo.LevelNames[i]));
            }
            try {
                GisWnd.Open(System.IO.Path.Combine(ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpFolder, mti.MapProjectFileName));
            }
            catch {
                throw;
            }

            MapProjection mapProj = mti.MapProjection;
            if (mapProj.IsEPSG) {
                GisWnd.SetCSByEPSG(mapProj.EPSG);
            }
            else {
                GisWnd.SetCSByWKT(mapProj.WKT);
            }

            this._boDataSetManager.BoData.ActiveLayerName = mti.ActiveLayerName;
            MapCommonControl.ActiveLayerName = mti.ActiveLayerName;

            InitializeUnitGroups();

            InitializeSearchRepository(this._boDataSetManager, mti);

            List<GeoTreeNode> newTree = null;
            // The tree is rebuilt only when the project has a root node; its children become the
            // top-level nodes.
            if (analystProjectInfo.DesignerProjectInfo.RootNode != null) {
                newTree = new List<GeoTreeNode>();
                foreach (var item in analystProjectInfo.DesignerProjectInfo.RootNode.Children) {
                    newTree.Add(CreateGeoTreeNode(item, boDataSet));
                }

                boDataSet.CreateNewTree(newTree);
            }

            RecolorShapes();

            UpdateAllLevel2Shp2GeoTreeNode();

            LoadGeocodingLayers(dirTwo.FullName);

            foreach (var itemLayerInfo in this._boDataSetManager.BoData.NamesOfLevels) {
                var tmpVector = GisWnd.Get(string.Format("{0}{1}", "__labelLayer", itemLayerInfo.LevelKey)) as TGIS_LayerVector;
                if (tmpVector != null) {
                    var tmpShape = tmpVector.FindFirst(tmpVector.Extent);
                    while (tmpShape != null) {
                        tmpShape.MakeEditable();
                        tmpShape = tmpVector.FindNext();
                    }
                }
            }


            // Both the designer and the analyst descriptor sets get their label types from the
            // loaded layers.
            RefreshLayerAvailableLabelTypes(analystProjectInfo.DesignerLayers.Items);
            RefreshLayerAvailableLabelTypes(analystProjectInfo.AnalystLayers.Items);
        }

        /// <summary>
        /// Offers Code and Name label types only for fields the layer really has. A layer with only
        /// the name field gets [Name], and a layer with neither field keeps its current list.
        /// </summary>
        private void RefreshLayerAvailableLabelTypes(AnalystLayerBase[] layers) {
            foreach (var itemLayer in layers) {
                BackgroundLayerType btl = itemLayer as BackgroundLayerType;
                if (btl != null) {
                    var tmpLayer = GisWnd.Get(btl.LayerKey);
                    var tmpVectorLayer = tmpLayer as TGIS_LayerVector;
                    if (tmpVectorLayer != null) {
                        var tmpAvailableLabelTypes = new List<ShownLabelType>();
                        if (tmpVectorLayer.FindField(MidavikTemplateInfo.ActivLayerUnitCodeField) != -1) {
                            tmpAvailableLabelTypes.Add(ShownLabelType.Code);
                        }
                        if (tmpVectorLayer.FindField(MidavikTemplateInfo.ActivLayerUnitNameField) != -1) {
                            tmpAvailableLabelTypes.Add(ShownLabelType.Name);
                        }

                        if (tmpAvailableLabelTypes.Count > 0) {
                            btl.LabelDefinition.AvailableLabelTypes = tmpAvailableLabelTypes.ToArray();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A new dictionary replaces the old one, so nodes no longer in the tree drop out of the
        /// cache.
        /// </summary>
        private void UpdateAllLevel2Shp2GeoTreeNode() {
            level2shp2geoTreeNode = new Dictionary<int, Dictionary<Guid, GeoTreeNode>>();

            for (int level = 0; level < _boDataSetManager.BoData.NamesOfLevels.Count; level++) {
                foreach (GeoTreeNode currItem in _boDataSetManager.BoData.NodesForLevel(level)) {
                    if (currItem.Value != null) {
                        UpdateLevel2Shp2GeoTreeNode(currItem);
                    }
                }
            }
        }

        /// <summary>
        /// Analysis-style colouring: every hierarchy shape gets a black outline of width 1. Shapes
        /// linked to a node take the node's colour and name, and the name is also copied to the
        /// matching label. GetLabelLayerByLevelNotCreate is used, so colouring never adds label
        /// layers.
        /// </summary>
        private void RecolorShapes() {
            for (int level = 0; level < _boDataSetManager.BoData.NamesOfLevels.Count; level++) {
                Dictionary<Guid, GeoTreeNode> unitId2geoTreeNode = new Dictionary<Guid, GeoTreeNode>();

                foreach (GeoTreeNode currItem in _boDataSetManager.BoData.NodesForLevel(level)) {
                    if (currItem.Value != null && currItem.Value.AssignedMapUnit != null) {
                        unitId2geoTreeNode[currItem.Value.AssignedMapUnit.Value] = currItem;
                    }
                }

                var layerVec = GetLayerByLevel(level);
                var layerLabelVec = GetLabelLayerByLevelNotCreate(level);
                TGIS_Shape shp = layerVec.FindFirst(layerVec.Extent);
                while (shp != null) {
                    var tmpEditableShp = shp.MakeEditable();
                    var tmpShapeId = GetExistingShapeId(shp);

                    if (unitId2geoTreeNode.ContainsKey(tmpShapeId)) {
                        ((TGIS_ParamsFeature)tmpEditableShp.Params.Area).Color = unitId2geoTreeNode[tmpShapeId].Value.NodeColor;
                        tmpEditableShp.SetField(name, unitId2geoTreeNode[tmpShapeId].Value.NodeName);

                        if (layerLabelVec != null) {
                            var tmpLabelShape = GetShapeByGuid(layerLabelVec, tmpShapeId);

                            if (tmpLabelShape != null) {
                                var tmpLableShapeEditable = tmpLabelShape.MakeEditable();
                                tmpLableShapeEditable.SetField(name, unitId2geoTreeNode[tmpShapeId].Value.NodeName);

                            }
                        }
                    }

                    ((TGIS_ParamsFeature)tmpEditableShp.Params.Area).OutlineWidth = 1;
                    ((TGIS_ParamsFeature)tmpEditableShp.Params.Area).OutlineColor = System.Drawing.Color.Black;

                    shp = layerVec.FindNext();
                }
            }
        }

        /// <summary>
        /// Rebuilds a tree node from its saved form, recursively. The type is parsed
        /// case-insensitively, an empty AssignedMapUnit becomes null, children are appended in
        /// order, and each saved unit's group is assigned to the node by the unit's UniqueId.
        /// </summary>
        private GeoTreeNode CreateGeoTreeNode(NodeType node, BoDataSet boDataSet) {
            TreeNodeType ntt = (TreeNodeType)Enum.Parse(typeof(TreeNodeType), node.AssignedType, true);
            string nam = node.Name;
            System.Drawing.Color sdc = node.NodeColor.GetColor();

            GeoTreeNode gtn = new GeoTreeNode(ntt, nam, sdc, !String.IsNullOrEmpty(node.AssignedMapUnit) ? (Nullable<Guid>)new Guid(node.AssignedMapUnit) : null);

            if (node.Children != null && node.Children.Length > 0) {
                foreach (var item in node.Children) {
                    gtn.AppendChild(CreateGeoTreeNode(item, boDataSet));
                }
            }

            if (node.Units != null && node.Units.Length > 0) {
                foreach (var unt in node.Units) {
                    GeoUnit gu = boDataSet.GeoUnitByUniqueId(unt.UniqueId);
                    gtn.Value.AssignGeoUnitGroup(gu.Parent as GeoUnitGroup);
                }
            }


            return gtn;
        }

        /// <summary>
        /// Prepares any map opening. It stores the template, closes the viewer, prepares the
        /// template's temporary folder for projFilePath and starts a new WorkingProjectInfo, then
        /// reloads postal codes from the optional wgs.wgs file.
        /// </summary>
        private void BeforeMapOpen(IMidavikTemplateInfo midavikTemplateInfo, string projFilePath) {
            this.MidavikTemplateInfo = midavikTemplateInfo;

            if (!GisWnd.IsEmpty) {
                GisWnd.Close();
            }
            GisWnd.Items.Clear();

            string tempFolderPath = midavikTemplateInfo.PrepareTemplateTmpFolder(projFilePath);
            ApplicationState.Instance.CurrentWorkingProjectInfo = new WorkingProjectInfo() {
                TemplateTmpFolder = tempFolderPath,
                ProjFilePath = projFilePath,
                TemplateName = midavikTemplateInfo.TemplateName
            };

            this._boDataSetManager.BoData.ClearPostCodes();
            string wgsFilePath = System.IO.Path.Combine(tempFolderPath, "wgs.wgs");
            if (System.IO.File.Exists(wgsFilePath)) {
                byte[] wgsFileContent = System.IO.File.ReadAllBytes(wgsFilePath);
                // The bytes are passed to DecodeBuf before the same array is read as text.
                DecodeBuf(wgsFileContent);


                using (var streamWgsFile = new System.IO.MemoryStream(wgsFileContent)) {
                    using (var readerWgsFile = new System.IO.StreamReader(streamWgsFile)) {
                        while (!readerWgsFile.EndOfStream) {
                            string currLine = readerWgsFile.ReadLine();
                            if (!String.IsNullOrEmpty(currLine)) {
                                // Each non-empty line is split at ';'. Field 0 is the code, fields
                                // 1 and 2 are X and Y in invariant culture, and a fourth field is
                                // the name only when exactly four fields exist. The line a;1.5;2.5
                                // adds code a at (1.5, 2.5) with no name; a line with unparsable
                                // numbers is skipped.
                                string[] currLineSplitted = currLine.Split(new char[] { ';' });
                                if (currLineSplitted.Length >= 3) {
                                    try {
                                        string postCode = currLineSplitted[0];
                                        double posX = Double.Parse(currLineSplitted[1], CultureInfo.InvariantCulture);
                                        double posY = Double.Parse(currLineSplitted[2], CultureInfo.InvariantCulture);
                                        string name = null;
                                        if (currLineSplitted.Length == 4) {
                                            name = currLineSplitted[3];
                                        }
                                        this._boDataSetManager.BoData.AddPostCode(postCode, posX, posY, name);
                                    }
                                    catch {
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Layer manager callback with the same preparation as BeforeMapOpen, except that no
        /// WorkingProjectInfo is created. It then opens the template map from the temporary folder,
        /// sets the active layer and rebuilds the unit groups and the search repository.
        /// </summary>
        private void LayerCreator(BoDataSetManager source, IMidavikTemplateInfo midavikTemplateInfo, string projFilePath) {
            this.MidavikTemplateInfo = midavikTemplateInfo;

            if (!GisWnd.IsEmpty) {
                GisWnd.Close();
            }
            GisWnd.Items.Clear();

            string tempFolderPath = midavikTemplateInfo.PrepareTemplateTmpFolder(projFilePath);

            this._boDataSetManager.BoData.ClearPostCodes();
            string wgsFilePath = System.IO.Path.Combine(tempFolderPath, "wgs.wgs");
            if (System.IO.File.Exists(wgsFilePath)) {
                byte[] wgsFileContent = System.IO.File.ReadAllBytes(wgsFilePath);
                DecodeBuf(wgsFileContent);


                using (var streamWgsFile = new System.IO.MemoryStream(wgsFileContent)) {
                    using (var readerWgsFile = new System.IO.StreamReader(streamWgsFile)) {
                        while (!readerWgsFile.EndOfStream) {
                            string currLine = readerWgsFile.ReadLine();
                            if (!String.IsNullOrEmpty(currLine)) {
                                string[] currLineSplitted = currLine.Split(new char[] { ';' });
                                if (currLineSplitted.Length >= 3) {
                                    try {
                                        string postCode = currLineSplitted[0];
                                        double posX = Double.Parse(currLineSplitted[1], CultureInfo.InvariantCulture);
                                        double posY = Double.Parse(currLineSplitted[2], CultureInfo.InvariantCulture);
                                        string name = null;
                                        if (currLineSplitted.Length == 4) {
                                            name = currLineSplitted[3];
                                        }
                                        this._boDataSetManager.BoData.AddPostCode(postCode, posX, posY, name);
                                    }
                                    catch {
                                    }
                                }
                            }
                        }
                    }
                }
            }

            try {
                GisWnd.Open(System.IO.Path.Combine(tempFolderPath, midavikTemplateInfo.MapProjectFileName));
            }
            catch {
                throw;
            }

            this._boDataSetManager.BoData.ActiveLayerName = midavikTemplateInfo.ActiveLayerName;
            MapCommonControl.ActiveLayerName = midavikTemplateInfo.ActiveLayerName;

            InitializeUnitGroups();

            InitializeSearchRepository(source, midavikTemplateInfo);
        }

        /// <summary>
        /// Indexes every search field of every shape in the template's SHP layers, by layer name
        /// and Uid. It reads the template from MidavikTemplateInfo rather than from the parameter,
        /// so that property must already be set, as BeforeMapOpen and LayerCreator do.
        /// </summary>
        private void InitializeSearchRepository(BoDataSetManager source, IMidavikTemplateInfo midavikTemplateInfo) {
            source.BoData.ClearSearchRepository();
            foreach (IMidavikLayerInfo layerInfo in this.MidavikTemplateInfo.LayersInfo) {
                TGIS_LayerSHP shpLayer = GisWnd.Get(layerInfo.LayerName) as TGIS_LayerSHP;
                if (shpLayer != null) {
                    TGIS_Shape tmpShape = shpLayer.FindFirst(shpLayer.ProjectedExtent);
                    while (tmpShape != null) {
                        foreach (IMidavikSearchField searchField in layerInfo.SearchFields) {
                            source.BoData.AddToSearchRepository(searchField.SearchFieldKind, layerInfo.LayerName, tmpShape.GetField(searchField.FieldName) as string, tmpShape.Uid);
                        }
                        tmpShape = shpLayer.FindNext();
                    }
                }
            }
        }

        private void boDataSetManager_GeoUnitGroupInitialized(object sender, EventArgs e) {
        }

        /// <summary>
        /// Activating the control switches the application to analysis mode.
        /// </summary>
        void IGuiControl.Activate() {
            ApplicationState.Instance.MapEditionMode = MapEditionMode.AnalisisMode;
        }

        void IGuiControl.Deactivate() {
        }

        string IGuiControl.Title {
            get {
                return "Analyst";
            }
        }

        /// <summary>
        /// Only a vector layer of that name is deleted, with the viewer locked; the viewer
        /// refreshes in either case.
        /// </summary>
        void IMapAnalystGuiControl.RemoveThematicMapByName(string mapName) {
            using (MapGuiAutoLock metaLocker = new MapGuiAutoLock()) {
                var vectorLayerToDelete = this.GisWnd.Get(mapName) as TGIS_LayerVector;
                if (vectorLayerToDelete != null) {
                    this.GisWnd.Delete(mapName);
                }
            }

            GisViewFactory.Instance.Viewer.Refresh();
        }

        void IMapAnalystGuiControl.LoadGeocodingLayers(string projectFolder) {
            // Remembers the folder, then loads from it.
            LoadGeocodingLayers(_tmpProjectFolder = projectFolder);
        }

        /// <summary>
        /// Changes to the series collection reload the expression series and notify listeners.
        /// </summary>
        private void DataSeriesManager_DataSeriesCollectionModified(object sender, EventArgs e) {
            ExpressionSeriesCollection.ReloadSeries();
            ApplicationState.Instance.NotifySeriesReloaded(this);
        }

        void IMapAnalystGuiControl.SaveGeocodingLayers(string projectFolder) {
            SaveGeocodingLayers(projectFolder);
        }

        /// <summary>
        /// Lazy sequence of map points, with X taken from longitude and Y from latitude.
        /// </summary>
        private IEnumerable<PointDouble> GetPointsFromSerie(IDataSerie serie) {
            foreach (var dataRow in serie.DataRows) {
                yield return new PointDouble(dataRow.Coordinates.MapCoordiantes.Longitude, dataRow.Coordinates.MapCoordiantes.Latitude);
            }
        }

        private void SaveGeocodingLayers(string projectFolder) {
            DataManager.Instance.DataSeriesManager.Save(projectFolder);
        }

        /// <summary>
        /// Registers a coordinate converter built from the template projection (by EPSG code or
        /// WKT) together with the active layer for unit lookups, plus a code-to-unit converter over
        /// the current data set. It then reloads the expression series.
        /// </summary>
        private void RefreshCoordinatesConverter() {
            var serie = GisWnd.Get(MapCommonControl.ActiveLayerName) as TGIS_LayerSHP;
            ICoordinateConverter coordinateConverter;

            MapProjection minMapProjection = this.MidavikTemplateInfo.MapProjection;
            if (minMapProjection.IsEPSG) {
                coordinateConverter = new CoordinateConverter(minMapProjection.EPSG);
            }
            else {
                coordinateConverter = new CoordinateConverter(minMapProjection.WKT);
            }

            DataManager.Instance.RegisterCompleteCoordinatesInfoProducer(new CompleteCoordinatesInfoProducer(coordinateConverter, serie));
            DataManager.Instance.RegisterCodeToUnitIdConverter(new CodeToUnitIdConverter(this._boDataSetManager.BoData));

            ExpressionSeriesCollection.ReloadSeries();
        }

        /// <summary>
        /// Same registrations as RefreshCoordinatesConverter, followed by loading the data series
        /// from projectFolder.
        /// </summary>
        private void LoadGeocodingLayers(string projectFolder) {
            TGIS_LayerSHP serie = GisWnd.Get(MapCommonControl.ActiveLayerName) as TGIS_LayerSHP;
            ICoordinateConverter coordinateConverter;

            MapProjection minMapProjection = this.MidavikTemplateInfo.MapProjection;
            if (minMapProjection.IsEPSG) {
                coordinateConverter = new CoordinateConverter(minMapProjection.EPSG);
            }
            else {
                coordinateConverter = new CoordinateConverter(minMapProjection.WKT);
            }

            DataManager.Instance.RegisterCompleteCoordinatesInfoProducer(new CompleteCoordinatesInfoProducer(coordinateConverter, serie));
            DataManager.Instance.RegisterCodeToUnitIdConverter(new CodeToUnitIdConverter(this._boDataSetManager.BoData));

            DataManager.Instance.DataSeriesManager.Load(projectFolder);
            ExpressionSeriesCollection.ReloadSeries();
        }

        /// <summary>
        /// Only nodes with a map shape are cached; a later node with the same GUID on the same
        /// level replaces the earlier one.
        /// </summary>
        private void UpdateLevel2Shp2GeoTreeNode(GeoTreeNode gtn) {
            if (gtn.Value != null && gtn.Value.AssignedMapUnit != null) {
                if (!level2shp2geoTreeNode.ContainsKey(gtn.Level)) {
                    level2shp2geoTreeNode[gtn.Level] = new Dictionary<Guid, GeoTreeNode>();
                }

                level2shp2geoTreeNode[gtn.Level][gtn.Value.AssignedMapUnit.Value] = gtn;
            }
        }

        /// <summary>
        /// Returns null when the level or the GUID is unknown.
        /// </summary>
        private GeoTreeNode GetGeoTreeNodeByLevel2Shp(int level, Guid unitId) {
            if (!level2shp2geoTreeNode.ContainsKey(level)) {
                return null;
            }

            if (!level2shp2geoTreeNode[level].ContainsKey(unitId)) {
                return null;
            }

            return level2shp2geoTreeNode[level][unitId];
        }

        /// <summary>
        /// Levels below the level count map to __layer{level}, and any level at or above it maps to
        /// the active base-unit layer; with 3 levels, level 3 is the active layer.
        /// </summary>
        private string LevelToLayerName(int level) {
            if (level >= this._boDataSetManager.BoData.NamesOfLevels.Count) {
                return MapCommonControl.ActiveLayerName;
            }

            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}{1}", treeLayerPrefix, level);
        }

        /// <summary>
        /// Always __labelLayer__layer{level}; unlike LevelToLayerName, it has no base-layer case.
        /// </summary>
        private string LevelToLabelLayerName(int level) {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}{1}{2}", "__labelLayer", treeLayerPrefix, level);
        }

        /// <summary>
        /// Returns the layer for a level, first adding an active in-memory vector layer with white
        /// fill, transparency 80 and the level's caption when none exists. A returned layer that
        /// has no fields gets a 50-character NAME field.
        /// </summary>
        private TGIS_LayerVector GetLayerByLevel(int level) {
            var tmpLayerName = LevelToLayerName(level);
            if (GisWnd.Get(tmpLayerName) == null) {
                TGIS_LayerVector vec = new TGIS_LayerVector();
                ((TGIS_ParamsFeature)vec.Params.Area).Color = System.Drawing.Color.White;
                ((TGIS_ParamsFeature)vec.Params.Area).OutlineColor = System.Drawing.Color.White;
                vec.Transparency = 80;
                vec.Name = tmpLayerName;
                vec.Caption = this._boDataSetManager.BoData.NamesOfLevels[level].LevelCaption;
                vec.Active = true;

                GisWnd.Add(vec);
            }

            TGIS_LayerVector res = GisWnd.Get(LevelToLayerName(level)) as TGIS_LayerVector;
            if (res != null) {
                if (res.Fields.Count == 0) {
                    TGIS_FieldInfo fi = new TGIS_FieldInfo() {
                        FieldType = TGIS_FieldType.String,
                        Name = "NAME",
                        NewName = "NAME",
                        Width = 50
                    };

                    res.Fields.Add(fi);
                }


            }
            return res;
        }

        /// <summary>
        /// Lookup only: returns null when the layer is missing or is not a vector layer.
        /// </summary>
        private TGIS_LayerVector GetLabelLayerByLevelNotCreate(int level) {
            var tmpLayerName = LevelToLabelLayerName(level);

            TGIS_LayerVector res = null;

            var tmpLayer = GisWnd.Get(tmpLayerName);
            if (tmpLayer != null) {
                res = tmpLayer as TGIS_LayerVector;
            }

            return res;
        }

        /// <summary>
        /// Like GetLayerByLevel, but for label layers: a missing one is created inactive with a
        /// "Labels" caption, and it gets a NAME field when it has none.
        /// </summary>
        private TGIS_LayerVector GetLabelLayerByLevel(int level) {
            var tmpLayerName = LevelToLabelLayerName(level);
            if (GisWnd.Get(tmpLayerName) == null) {
                TGIS_LayerVector vec = new TGIS_LayerVector();
                vec.Name = tmpLayerName;
                vec.Caption = "Labels " + this._boDataSetManager.BoData.NamesOfLevels[level].LevelCaption;
                vec.Active = false;

                GisWnd.Add(vec);
            }


            TGIS_LayerVector res = GisWnd.Get(LevelToLabelLayerName(level)) as TGIS_LayerVector;
            if (res != null) {
                if (res.Fields.Count == 0) {
                    TGIS_FieldInfo fi = new TGIS_FieldInfo() {
                        FieldType = TGIS_FieldType.String,
                        Name = "NAME",
                        NewName = "NAME",
                        Width = 50
                    };

                    res.Fields.Add(fi);
                }
            }
            return res;
        }

        /// <summary>
        /// Builds hierarchy shapes level by level upwards. Each key node's shapes are unioned into
        /// a new shape on its level's layer, with a new CUSTOMID that becomes the node's
        /// AssignedMapUnit, plus a label point. The new shape is then listed under the node's
        /// parent, and the recursive call repeats this one level up. Level 0 nodes list nothing,
        /// which empties the dictionary and ends the recursion.
        /// </summary>
        private void SaveLayer(Dictionary<GeoTreeNode, ArrayList> tree2shapes) {
            if (tree2shapes.Count == 0) {
                return;
            }

            // All keys are taken to be on one level, and the layer key comes from the first of
            // them. The level key names the layer directly, and the label layer is __labelLayer
            // plus that key.
            string layerKey = string.Empty;
            foreach (GeoTreeNode key in tree2shapes.Keys) {
                layerKey = this._boDataSetManager.BoData.NamesOfLevels[key.Level].LevelKey;
                break;
            }

            TGIS_LayerVector layerVec = GisWnd.Get(layerKey) as TGIS_LayerVector;

            TGIS_LayerVector layerLabelVec =
                (GisWnd.Get(string.Format("{0}{1}", "__labelLayer", layerKey)) as TGIS_LayerVector);

            Dictionary<GeoTreeNode, ArrayList> tree2shapesNew = new Dictionary<GeoTreeNode, ArrayList>();
            foreach (KeyValuePair<GeoTreeNode, ArrayList> item in tree2shapes) {
                TGIS_Topology t;
                t = new TGIS_Topology();
                try {
                    TGIS_Shape mergerdRes = t.UnionOnList(item.Value, false);

                    mergerdRes = layerVec.AddShape(mergerdRes.CreateCopy(), false);

                    mergerdRes.IsSelected = false;
                    mergerdRes.LocalParams = true;
                    ((TGIS_ParamsSection)mergerdRes.Params).Visible = true;
                    ((TGIS_ParamsFeature)mergerdRes.Params.Area).Color = item.Key.Value.NodeColor;

                    var tmpIdUnit = this.GenerateUniqueId();

                    mergerdRes.SetField(name, item.Key.Value.NodeName);
                    mergerdRes.SetField(customId, tmpIdUnit);
                    ((TGIS_ParamsFeature)mergerdRes.Params.Area).Pattern = TGIS_BrushStyle.Solid;

                    if (layerLabelVec != null) {
                        var tmpLabelShape =
                            (TGIS_Shape)(layerLabelVec.CreateShape(TGIS_ShapeType.Point));
                        tmpLabelShape.AddPart();
                        tmpLabelShape.AddPoint(mergerdRes.PointOnShape());
                        tmpLabelShape.SetField(name, item.Key.Value.NodeName);
                        tmpLabelShape.SetField(customId, tmpIdUnit);
                    }

                    item.Key.Value.AssignedMapUnit = new Guid(tmpIdUnit);

                    // Level 0 nodes have no parent shapes to build.
                    if (item.Key.Level > 0) {
                        var gtnParent = item.Key.Parent as GeoTreeNode;
                        if (!tree2shapesNew.ContainsKey(gtnParent)) {
                            tree2shapesNew[gtnParent] = new ArrayList();
                        }

                        tree2shapesNew[gtnParent].Add(mergerdRes);
                    }
                }
                finally {
                    if (t != null) {
                        t.Dispose();
                    }
                }
            }


            SaveLayer(tree2shapesNew);
        }

        /// <summary>
        /// Toggling visibility of __rasterLayer refreshes the raster; every property change
        /// refreshes all layers.
        /// </summary>
        private void alm_LayerPropertyChanged(object sender, EventArgs e) {
            LayerEventArgs lea = e as LayerEventArgs;
            if (lea != null && lea.LayerKey.Equals("__rasterLayer", StringComparison.InvariantCultureIgnoreCase) && lea.PropertyName.Equals("Visible", StringComparison.InvariantCultureIgnoreCase)) {
                RefreshRasterLayer();
            }

            GisViewFactory.Instance.Viewer.RefreshAllLayers();
        }

        /// <summary>
        /// Only an updated selection layer is redrawn here.
        /// </summary>
        private void alm_LayerUpdated(object sender, EventArgs e) {
            LayerEventArgs lea = e as LayerEventArgs;
            if (lea != null) {
                var tmpLayers = AllLayersManager.Instance.Layers;
                var tmpLayerChanged = tmpLayers.Where(x => x.LayerKey.Equals(lea.LayerKey, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
                if (tmpLayerChanged != null) {
                    if (tmpLayerChanged is SelectionLayerType) {
                        GisViewFactory.Instance.Viewer.RefreshLayer(lea.LayerKey);
                    }
                }
            }
        }

        /// <summary>
        /// Draw modes tracked by Instance_ApplicationStateChanged; None means no edition mode has
        /// set one.
        /// </summary>
        private enum MapDrawMode {
            None = 0,
            DesignHierarchy = 1,
            DesignLayers = 2,
            Analyst = 3
        }

        /// <summary>
        /// Redraw requests are debounced. Disabling and re-enabling the timer restarts its 200 ms
        /// interval, so a burst of calls leads to one tick 200 ms after the last call; three calls
        /// 50 ms apart give a single tick about 200 ms after the third. Requests are ignored when
        /// no edition mode is active.
        /// </summary>
        void IDrawLayoutHandler.RedrawLayer(string layerKey) {
            if (ApplicationState.Instance.MapEditionMode == MapEditionMode.None) {
                return;
            }

            lock (insideTick) {
                this.redrawTimer.Enabled = false;
                this.redrawLayer[layerKey] = true;
                this.updateViewer = true;
                this.redrawTimer.Enabled = true;
            }
        }

        /// <summary>
        /// Same debounce. When the tick runs, a full redraw replaces any queued single-layer
        /// redraws.
        /// </summary>
        void IDrawLayoutHandler.RedrawAllLayers() {
            if (ApplicationState.Instance.MapEditionMode == MapEditionMode.None) {
                return;
            }

            lock (insideTick) {
                this.redrawTimer.Enabled = false;
                this.redrawAllLayers = true;
                this.updateViewer = true;
                this.redrawTimer.Enabled = true;
            }
        }

        /// <summary>
        /// Same debounce, requesting only a viewer refresh.
        /// </summary>
        void IDrawLayoutHandler.UpdateViewer() {
            if (ApplicationState.Instance.MapEditionMode == MapEditionMode.None) {
                return;
            }

            lock (insideTick) {
                this.redrawTimer.Enabled = false;
                this.updateViewer = true;
                this.redrawTimer.Enabled = true;
            }
        }

        /// <summary>
        /// Pending redraw work, set by the IDrawLayoutHandler methods and cleared by the tick, all
        /// under insideTick.
        /// </summary>
        private bool redrawAllLayers = false;
        private bool updateViewer = false;
        /// <summary>
        /// Layer keys waiting for a redraw, compared case-insensitively so each layer is refreshed
        /// once.
        /// </summary>
        private Dictionary<String, bool> redrawLayer = new Dictionary<string, bool>(StringComparer.InvariantCultureIgnoreCase);
        private object insideTick = new object();

        /// <summary>
        /// Flushes queued redraws. While the viewer is locked, the timer is left running, so the
        /// tick retries every 200 ms until the last Unlock. Calls from other threads are marshalled
        /// to the UI thread. A full redraw drops the queued single layers, and a viewer refresh
        /// follows when one was requested.
        /// </summary>
        private void redrawTimer_Tick(object sender, EventArgs e) {
            lock (lockerCounterLock) {
                if (lockerCounter > 0) {
                    return;
                }
            }

            if (this.InvokeRequired) {
                this.Invoke(new EventHandler(redrawTimer_Tick), sender, e);
                return;
            }

            lock (insideTick) {
                this.redrawTimer.Enabled = false;
                if (redrawAllLayers) {
                    GisViewFactory.Instance.Viewer.RefreshAllLayersNow();
                    redrawAllLayers = false;
                    redrawLayer.Clear();
                }
                else {
                    foreach (var item in redrawLayer.Keys) {
                        GisViewFactory.Instance.Viewer.RefreshLayerNow(item);
                    }
                    redrawLayer.Clear();
                }

                if (updateViewer) {
                    GisViewFactory.Instance.Viewer.RefreshNow();
                    updateViewer = false;
                }
            }
        }

        /// <summary>
        /// Returns the Uid of the active-layer unit within 5 / zoom of the given map point, or
        /// null.
        /// </summary>
        Nullable<Int32> IMapAnalystGuiControl.GetUnitIdByPosition(double x, double y) {
            var tmpLayer = GisWnd.Get(MapCommonControl.ActiveLayerName) as TGIS_LayerSHP;
            var foundShape = tmpLayer.Locate(new TGIS_Point(x, y), 5 / GisWnd.Zoom);
            if (foundShape == null) {
                return null;
            }
            return foundShape.Uid;
        }

        /// <summary>
        /// Removes a node's geometry. Its shape is first subtracted from each ancestor's shape,
        /// then the shapes and labels of the node and its descendants are deleted.
        /// </summary>
        void IMapAnalystGuiControl.RemoveTreeNode(GeoTreeNode gtn) {
            if (gtn.Value.AssignedMapUnit != null) {
                var tmpLayerShp = GetLayerByLevel(gtn.Level);
                var tmpShp = GetShapeByGuid(tmpLayerShp, gtn.Value.AssignedMapUnit.Value);
                MapRemoveTreeNodeFromParent(tmpShp, gtn.Parent);
            }
            MapRemoveTreeNodeAndChilds(gtn);
        }

        /// <summary>
        /// Walks up until it reaches the root or an ancestor without a map shape; an ancestor whose
        /// shape becomes empty also loses its label.
        /// </summary>
        private void MapRemoveTreeNodeFromParent(TGIS_Shape shp, TreeNode<GeoTreeNodeValue> parent) {
            if (parent == null) {
                return;
            }

            if (parent is GeoTreeNodeRoot) {
                return;
            }

            GeoTreeNode par = parent as GeoTreeNode;

            if (par.Value.AssignedMapUnit != null) {
                var tmpLayerShp = GetLayerByLevel(par.Level);
                var tmpShp = GetShapeByGuid(tmpLayerShp, par.Value.AssignedMapUnit.Value);

                tmpShp.Difference(shp, false);
                if (tmpShp.GeometrySize == 0) {
                    var labelLayerShp = GetLabelLayerByLevel(par.Level);
                    if (labelLayerShp != null) {
                        var labelShape = GetShapeByGuid(labelLayerShp, par.Value.AssignedMapUnit.Value);
                        if (labelShape != null) {
                            labelShape.Delete();
                        }
                    }
                }

                MapRemoveTreeNodeFromParent(shp, par.Parent);
            }
        }

        /// <summary>
        /// Children are visited only when the node itself has a map shape.
        /// </summary>
        private void MapRemoveTreeNodeAndChilds(GeoTreeNode gtn) {
            if (gtn.Value.AssignedMapUnit != null) {
                var tmpLayerShp = GetLayerByLevel(gtn.Level);
                if (tmpLayerShp != null) {
                    var tmpShp = GetShapeByGuid(tmpLayerShp, gtn.Value.AssignedMapUnit.Value);
                    if (tmpShp != null) {
                        tmpShp.Delete();
                    }
                }

                var labelLayerShp = GetLabelLayerByLevel(gtn.Level);
                if (labelLayerShp != null) {
                    var labelShape = GetShapeByGuid(labelLayerShp, gtn.Value.AssignedMapUnit.Value);
                    if (labelShape != null) {
                        labelShape.Delete();
                    }
                }



                foreach (GeoTreeNode child in gtn.ChildNodes) {
                    MapRemoveTreeNodeAndChilds(child);
                }
            }
        }

        /// <summary>
        /// Moves the control into the given host unless it is already there. After an actual move
        /// in analysis mode, the data set's layer-to-unit values are reset.
        /// </summary>
        internal void AssignNewParent(AnalystDesignerCommonCotrolV2 analystDesignerCommonCotrolV2) {
            if (this.Parent != null && !object.ReferenceEquals(this.Parent, analystDesignerCommonCotrolV2)) {
                this.Parent.Controls.Remove(this);
            }

            if (!object.ReferenceEquals(this.Parent, analystDesignerCommonCotrolV2)) {
                analystDesignerCommonCotrolV2.Controls.Add(this);
                if (ApplicationState.Instance.MapEditionMode == MapEditionMode.AnalisisMode) {
                    _boDataSetManager.BoData.ResetLayersToUnitValuesCollection();
                }
            }
        }

        /// <summary>
        /// Rebuilds the context menu. Handlers are detached before clearing, so the old items keep
        /// no reference to this control. An action is shown when it needs the hierarchy and both
        /// the action and the application are in design mode on the Hierarchy tab; when it needs
        /// the raster layer, __rasterLayer exists and its provider tag matches
        /// ApplicationState.UseGoogleMap; or when it needs neither.
        /// </summary>
        private void SetPagePopupItemsItems(UserActionPopupGroupEnum popupGroup, ContextMenuStrip contextMenuStrip) {
            foreach (ToolStripMenuItem tmp in contextMenuStrip.Items) {
                tmp.Click -= tsmi_Click;
            }

            contextMenuStrip.Items.Clear();

            foreach (var itmAction in GuiPluginsMediator.Singleton().GetUserActionInfoForPopupGroup(popupGroup)) {
                IAllLayerManager almManager = AllLayersManager.Instance;

                if ((itmAction.ActionTag.Contains(UserActionTagEnum.RequireHierarchyTag) && ApplicationState.Instance.LeftActiveTabMode == LeftActiveTabMode.Hierarchy && itmAction.MapEditionMode == MapEditionMode.DesignMode && ApplicationState.Instance.MapEditionMode == MapEditionMode.DesignMode)
                    ||
                    (itmAction.ActionTag.Contains(UserActionTagEnum.RequireRasterLayer) && almManager.ContainsLayer("__rasterLayer") && ((itmAction.ActionTag.Contains(UserActionTagEnum.GoogleLayer) && ApplicationState.Instance.UseGoogleMap)
                        ||
                        (itmAction.ActionTag.Contains(UserActionTagEnum.OSMLayer) && !ApplicationState.Instance.UseGoogleMap)))
                    ||
                    (!itmAction.ActionTag.Contains(UserActionTagEnum.RequireHierarchyTag) && !itmAction.ActionTag.Contains(UserActionTagEnum.RequireRasterLayer))) {
                    ToolStripMenuItem mapNavigateSelectionMenuItem = new ToolStripMenuItem();
                    mapNavigateSelectionMenuItem.Text = itmAction.ActonTitle;
                    if (itmAction.ActionToolButtonImage != null) {
                        mapNavigateSelectionMenuItem.Image = itmAction.ActionToolButtonImage;
                    }
                    mapNavigateSelectionMenuItem.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                    mapNavigateSelectionMenuItem.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
                    mapNavigateSelectionMenuItem.Tag = itmAction;
                    mapNavigateSelectionMenuItem.Click += tsmi_Click;
                    contextMenuStrip.Items.Add(mapNavigateSelectionMenuItem);
                }
            }
        }

        /// <summary>
        /// Runs the action stored in the item's Tag against the parent form; an exception is shown
        /// in a message box with its message and source.
        /// </summary>
        private void tsmi_Click(object sender, EventArgs e) {
            ToolStripMenuItem clickedItem = sender as ToolStripMenuItem;
            if (clickedItem != null && clickedItem.Tag != null) {
                UserActionInfo ai = clickedItem.Tag as UserActionInfo;
                if (ai != null) {
                    try {
                        ai.UserAction.Execute(this.ParentForm);
                    }
                    catch (Exception er) {
                        XtraMessageBox.Show(er.Message, er.Source);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the translated mode text only when the mode's rule tables allow both the current
        /// edition mode and the current left tab, and a LangTransIds member named ApplicationMode_
        /// plus the mode name exists. For example, CIRCLE in analysis mode gives an empty string.
        /// </summary>
        private string RefreshApplicationMode() {
            LangTransIds langTransId;
            if (mapEditionModeRules.ContainsKey(ShapeSelectionMode) &&
                mapEditionModeRules[ShapeSelectionMode].Contains(ApplicationState.Instance.MapEditionMode) &&
                leftTabModeRules.ContainsKey(this.ShapeSelectionMode) &&
                leftTabModeRules[this.ShapeSelectionMode].Contains(ApplicationState.Instance.LeftActiveTabMode) &&
                Enum.TryParse(string.Format("ApplicationMode_{0}", this.ShapeSelectionMode.ToString()), out langTransId)) {
                return LangTransManager.GetLangTrans(langTransId);
            }

            return string.Empty;
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The 200 ms timer interval is the debounce delay used by the redraw requests.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.cmMap = new System.Windows.Forms.ContextMenuStrip();
            this.redrawTimer = new System.Windows.Forms.Timer(this.components);
            this.redrawTimer.Interval = 200;
            this.SuspendLayout();
            this.redrawTimer.Tick += new System.EventHandler(this.redrawTimer_Tick);
            this.cmMap.Name = "cmMap";
            this.cmMap.ShowImageMargin = true;
            this.cmMap.Size = new System.Drawing.Size(36, 4);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "MapAnalystControl";
            this.Size = new System.Drawing.Size(171, 170);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Orders shapes by Uid, highest first: Uids 3, 7 and 5 sort as 7, 5, 3.
        /// </summary>
        private class MergeComparer : IComparer {
            int IComparer.Compare(object x, object y) {
                return ((TGIS_Shape)y).Uid - ((TGIS_Shape)x).Uid;
            }
        }

        /// <summary>
        /// Converts data series coordinates to map coordinates and finds the unit under them in the
        /// given layer.
        /// </summary>
        private class CompleteCoordinatesInfoProducer : ICompleteCoordinatesInfoProducer {
            private ICoordinateConverter _coordinateConverter;
            private TGIS_LayerSHP _unitLayer;

            internal CompleteCoordinatesInfoProducer(ICoordinateConverter coordinateConverter, TGIS_LayerSHP unitLayer) {
                _coordinateConverter = coordinateConverter;
                _unitLayer = unitLayer;
            }

            /// <summary>
            /// A set coordinate is converted and then located with a tolerance of 1 map unit, and
            /// lookup errors are ignored. A point outside the layer extent loses its map
            /// coordinates but keeps any unit found. Every unset result, including unset input, is
            /// placed at the layer's top-right corner (XMax, YMax).
            /// </summary>
            ICompleteCoordinatesInfo ICompleteCoordinatesInfoProducer.GetCompleteCoordinatesInfo(ICoordinateInfo dataCoordinates) {
                ICompleteCoordinatesInfo result = new CompleteCoordinatesInfo();
                result.DataCoordinates = dataCoordinates;
                if (dataCoordinates.IsSet) {
                    result.MapCoordiantes = _coordinateConverter.ConvertToMap(dataCoordinates);
                    result.GeoUnitId = null;
                    TGIS_Point mapPoint = new TGIS_Point(result.MapCoordiantes.Longitude, result.MapCoordiantes.Latitude);
                    TGIS_Shape foundShape = null;
                    try {
                        foundShape = _unitLayer.Locate(mapPoint, 1d);
                    }
                    catch {
                    }
                    if (foundShape != null) {
                        result.GeoUnitId = foundShape.Uid;
                    }
                    if (mapPoint.X > _unitLayer.ProjectedExtent.XMax || mapPoint.X < _unitLayer.ProjectedExtent.XMin || mapPoint.Y > _unitLayer.ProjectedExtent.YMax || mapPoint.Y < _unitLayer.ProjectedExtent.YMin) {
                        result.MapCoordiantes = new CoordinateInfo();
                    }
                }
                else {
                    result.MapCoordiantes = new CoordinateInfo();
                }

                if (!result.MapCoordiantes.IsSet) {
                    result.MapCoordiantes.Longitude = _unitLayer.ProjectedExtent.XMax;
                    result.MapCoordiantes.Latitude = _unitLayer.ProjectedExtent.YMax;
                }
                return result;
            }
        }

        /// <summary>
        /// Resolves a unit code through the data set.
        /// </summary>
        private class CodeToUnitIdConverter : ICodeToUnitIdConverter {
            private BoDataSet _boDataSet;

            public CodeToUnitIdConverter(BoDataSet boDataSet) {
                _boDataSet = boDataSet;
            }

            /// <summary>
            /// Returns the UniqueId of the unit with this code, or null when no unit has it.
            /// </summary>
            public Nullable<int> GetUnitByCode(string code) {
                GeoUnit unit = _boDataSet.GeoUnitByCode(code);
                if (unit == null) {
                    return null;
                }
                return unit.UniqueId;
            }
        }
    }
}
