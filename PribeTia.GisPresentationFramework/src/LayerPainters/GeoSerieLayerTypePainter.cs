/*
 * Draws a geo-referenced data series as point markers on a GIS layer, and can merge points that
 * lie close together on screen into one marker. RefreshChild reads the series rows through
 * GetGeoPointData and, if asked, groups them with GruppedObjects using the viewer's current screen
 * mapping. It then finds the value range used for colouring and creates one marker per point.
 * Last, it fills the layer cache with a map from each data row id to the id of the marker that
 * shows it. The IPositionManager members pass flashing and hit-testing to the GIS layer, using the
 * largest marker size as the hit tolerance.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PribeTia.Framework.DataManagerLib.DataMediator;
using PribeTia.Framework.GisGraphicsInterfaces.Base;
using PribeTia.Framework.GisGraphicsInterfaces.Gis;
using PribeTia.Framework.GisGraphicsLib;
using PribeTia.Framework.LayerDataLib;
using PribeTia.Framework.LayerDataLib.XsdImpl;
using TatukGIS.NDK;

namespace PribeTia.GisPresentationFramework.LayerPainters
{
    internal class GeoSerieLayerTypePainter : BaseLayerPainter, IPositionManager
    {
        /// <summary>
        /// Rebuilds the layer from scratch on each call, and does nothing when the layer definition
        /// is not a GeoSerieLayerType. Marker ids are only known after CreateMarker, so the
        /// row-to-marker map is built last.
        /// </summary>
        protected override void RefreshChild(double zoom, AnalystLayerBase alb, IGisLayer gisLayer)
        {
            GeoSerieLayerType gslt = alb as GeoSerieLayerType;
            if (gslt == null) return;

            // pobieranie refencji do seri danych
            IDataSerieLayerManager dslm = AllLayersManager.Instance;
            IDataSerie ds = dslm.GetDetaSerieForSerieKey(gslt.SerieKey);

            // czyszczenie cache layeru
            gisLayer.Clear();

            // grupowanie obiektów do pokazania, jeżeli zaznaczono stosowny cechbox
            List<GeoPointData> gpdList = new List<GeoPointData>(GetGeoPointData(gslt.CalculationColumn, gslt.LabelColumn, ds.DataRows));
            // The extremes start at opposite infinities so that the first value replaces both. If
            // the range is not computed below, or no point has a value, CreateMarker gets
            // PositiveInfinity and NegativeInfinity unchanged.
            double valMin = double.PositiveInfinity;
            double valMax = double.NegativeInfinity;

            // pogrupowane obiekty - i od razu wyliczanie zakresów minimalnych i maksymalnych
            if (gslt.GroupObjects)
            {
                // przygotowanie do grupowania obiektów
                Queue<GeoPointData> gpdPool = new Queue<GeoPointData>(gpdList);
                List<GruppedObjects> grupList = new List<GruppedObjects>();

                // grupowanie kolejnych obiektów
                while (gpdPool.Count > 0)
                {
                    // Points that do not fit the current group go into this queue, which becomes
                    // the pool for the next group. Each outer pass removes at least its master
                    // point, so the loop ends.
                    Queue<GeoPointData> pool = new Queue<GeoPointData>();

                    // grupowanie kolejnych obiektów
                    GeoPointData gpdMaster = gpdPool.Dequeue();
                    // The group needs the viewer to turn map positions into screen pixels, so
                    // which points are merged depends on the current zoom and viewport.
                    GruppedObjects goNeW = new GruppedObjects(((GisViewer)PribeTia.Framework.GisGraphicsLib.Gis.GisViewFactory.Instance.Viewer).GetGISViewerWnd());
                    goNeW.GroupedPoints.Add(gpdMaster);
                    while (gpdPool.Count > 0)
                    {
                        // pobieranie pojedynczego obiektu
                        GeoPointData gpdSlave = gpdPool.Dequeue();
                        // MatchToThisGroup adds a matching point to the group itself, and the
                        // centre is recomputed on every test. The centre therefore drifts as
                        // points join, and the order of the queue affects the result. Example in
                        // screen pixels with distance 10: master at (0,0); a point at (8,0) joins
                        // and moves the centre to (4,0); a point at (13,0) then also joins, since
                        // 9 is less than 10.
                        if (!goNeW.MatchToThisGroup(gslt.MarkerSizeMax, gpdSlave))
                        {
                            pool.Enqueue(gpdSlave);
                        }
                    }
                    grupList.Add(goNeW);
                    // przekazywanie kolejki do kolej
                    gpdPool = pool;
                }
                // po zakończeniu operacji grupowania przygotowanie nowej, zagrupowanej listy, zamiast pojedynczych obiektów
                // dodatkowo od razu wyszukiwanie maksymalnych i minimalnych wartości, które nam potrzebna jest do kolorowania
                gpdList = new List<GeoPointData>();
                foreach (GruppedObjects go in grupList)
                {
                    // With ByValue the group value is the sum of member values, otherwise it is
                    // the member count; the ids of all members are kept so a marker maps back to
                    // every row it covers.
                    gpdList.Add(new GeoPointData(
                        go.CentralPoint,
                        gslt.CalculationMethod == GsCalculationMethodType.ByValue ? go.Sum : Convert.ToDouble(go.Count),
                        go.Label,
                        go.GetAssignedDataIds()
                        ));
                }
            }

            // wyliczanie ekstremum dla wielkości sumy wszystkich obiektów
            if (gslt.GroupObjects || gslt.CalculationMethod == GsCalculationMethodType.ByValue)
            {
                // Reached only when grouping or with ByValue. Points whose value is null, such as
                // a group with no readable values, take no part in the range.
                foreach (GeoPointData gpd in gpdList)
                {
                    if (gpd.PointValue.HasValue)
                    {
                        valMin = Math.Min(valMin, gpd.PointValue.Value);
                        valMax = Math.Max(valMax, gpd.PointValue.Value);
                    }
                }
            }

            // rysowanie kolejnych punktów
            foreach (GeoPointData gpd in gpdList)
            {
                // Each marker is styled from the layer definition and the range found above. Its
                // id is written back onto the point, where GetDataId2PointId reads it.
                IGisMarker gm = gisLayer.CreateMarker(gpd, gslt, valMin, valMax);
                gpd.PointId = gm.Id;
            }


            // GetDataId2PointId is lazy, so it runs inside Initialize, after every PointId has
            // been set. A grouped marker yields one pair per member row, all with the same marker
            // id.
            alb.AssignedCache.Initialize(GetDataId2PointId(gpdList));
        }

        /// <summary>
        /// Flattens each point's data ids into (row id, marker id) pairs.
        /// </summary>
        private IEnumerable<KeyValuePair<Int32, Int32>> GetDataId2PointId(IEnumerable<GeoPointData> gpdList)
        {
            foreach (GeoPointData gpd in gpdList)
            {
                foreach (int dataId in gpd.DataId)
                {
                    yield return new KeyValuePair<int, int>(dataId, gpd.PointId);
                }
            }
        }

        #region GeoPointData list from query
        /// <summary>
        /// Lazily turns each row into a point and skips rows whose map coordinates are not set. X
        /// takes the longitude and Y the latitude. A null column index gives points with no value
        /// or no label.
        /// </summary>
        internal IEnumerable<GeoPointData> GetGeoPointData(Int32? columnValue, Int32? columnLabel, IEnumerable<IDataRow> rows)
        {
            GeoPointData gpd;
            foreach (IDataRow dr in rows)
            {
                if (!dr.Coordinates.MapCoordiantes.IsSet) continue;
                
                gpd = new GeoPointData(
                    new PointDouble(dr.Coordinates.MapCoordiantes.Longitude, dr.Coordinates.MapCoordiantes.Latitude),
                    GetPointValue(dr, columnValue),
                    GetPointLabel(dr, columnLabel),
                    dr.RowId);

                yield return gpd;
            }
        }

        private Double? GetPointValue(IDataRow dr, Int32? columnValue)
        {
            if (columnValue != null)
            {
                try
                {
                    object o = dr[columnValue.Value];
                    if (o == null) return null;                    
                    try
                    {
                        return Convert.ToDouble(o, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    catch
                    {
                        return double.Parse(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}", o), System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                catch
                {
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads a cell as invariant-culture text. A null column index or a failing read gives
        /// null.
        /// </summary>
        private String GetPointLabel(IDataRow dr, Int32? columnLabel)
        {
            if (columnLabel != null)
            {
                try
                {
                    return Convert.ToString(dr[columnLabel.Value], System.Globalization.CultureInfo.InvariantCulture);
                }
                catch
                {
                    return null;
                }
            }
            return null;
        }

        #endregion
        #region IPositionManager Members
        void IPositionManager.FlashAtPoint(IGisLayer gisLayer, Int32 unitId, bool setZoom)
        {
            gisLayer.ZoomLayerAndFlashUnit(unitId, setZoom);
        }

        /// <summary>
        /// Hit-testing uses MarkerSizeMax as the tolerance, the same distance that groups points.
        /// For any other layer type no unit is found.
        /// </summary>
        Int32? IPositionManager.GetUnitIdByPosition(AnalystLayerBase alb, IGisLayer gisLayer, PointDouble mapPoint)
        {
            GeoSerieLayerType gslt = alb as GeoSerieLayerType;
            if (gslt == null) return null;

            return gisLayer.GetUnitIdFromPosition(gslt.MarkerSizeMax, mapPoint);
        }
        #endregion
        
        #region GruppedObjects
        /// <summary>
        /// grupa obiektów, grupowana na podstawie podanej odległości przy organizmie, w jakim obiekty są aktualenie w tym momencie
        /// </summary>
        private class GruppedObjects
        {
            private List<GeoPointData> _groupedPoints = new List<GeoPointData>();
            /// <summary>
            /// Used only to project map points to screen pixels in MatchToThisGroup.
            /// </summary>
            private TGIS_Viewer _tgisViewer;

            /// <summary>
            /// konstruktor - wymagane jest odniesienie do kontrolki, bo mamy tam pliksele i organizm
            /// </summary>
            /// <param name="tgisViewer"></param>
            public GruppedObjects(TGIS_Viewer tgisViewer)
            {
                _tgisViewer = tgisViewer;
            }

            /// <summary>
            /// Punkty w taml ej grupie
            /// </summary>
            public List<GeoPointData> GroupedPoints { get { return _groupedPoints; } }

            /// <summary>
            /// Ile obiektów w tej grupie?
            /// </summary>
            public int Count { get { return _groupedPoints.Count; } }


            /// <summary>
            /// Czy pomiar jest znajdujący się w pobliżu tej grupy?
            /// </summary>
            /// <param name="gpd">pojedynczy punkt z danymi</param>
            public bool MatchToThisGroup(int distance, GeoPointData gpd)
            {
                // pobranie współrzędnych tej grupy
                PointDouble pdCenter = CentralPoint;
                Point ptCenter = _tgisViewer.MapToScreen(new TGIS_Point(pdCenter.X, pdCenter.Y));
                Point ptToTest = _tgisViewer.MapToScreen(new TGIS_Point(gpd.Point.X, gpd.Point.Y));

                // The test is a square window in pixels, with strict bounds on both axes. Example:
                // with distance 20 and a centre at (100,100), a point at (119,85) joins but one at
                // (120,100) does not. A point that passes is added to the group here, as a side
                // effect of the test.
                if (Math.Abs(ptToTest.X - ptCenter.X) < distance 
                    && Math.Abs(ptToTest.Y - ptCenter.Y) < distance)
                {
                    _groupedPoints.Add(gpd);
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Zwraca środek grupy, liczony jako średnia arytmetyczna ze współrzędnych obiektów w środku
            /// </summary>
            public PointDouble CentralPoint
            {
                get
                {
                    // An empty group gives a default point. Example: members at (0,0) and (2,4)
                    // give (1,2).
                    if (_groupedPoints.Count == 0) return new PointDouble();

                    double x = 0;
                    double y = 0;

                    foreach (GeoPointData gpd in _groupedPoints)
                    {
                        x += gpd.Point.X;
                        y += gpd.Point.Y;
                    }
                    x /= _groupedPoints.Count;
                    y /= _groupedPoints.Count;

                    return new PointDouble(x, y);
                }
            }

            public string Label
            {
                get
                {
                    if (_groupedPoints.Count == 0) return "";
                    // The group takes the label of its first member, which is the master point in
                    // RefreshChild.
                    return _groupedPoints[0].PointLabel;
                }
            }

            public Double? Sum
            {
                get
                {
                    Double sum = 0;
                    bool hasValue = false;
                    foreach (GeoPointData gpd in _groupedPoints)
                    {
                        if (gpd.PointValue.HasValue)
                        {
                            sum += gpd.PointValue.Value;
                            hasValue = true;
                        }
                    }
                    // Only non-null values are added, so a group in which every value is null
                    // gives null, not 0. Example: 2, null and 3 give 5.
                    if (hasValue) return sum;
                    return null;
                }
            }

            /// <summary>
            /// Lazily joins the data ids of all members, in member order.
            /// </summary>
            internal IEnumerable<Int32> GetAssignedDataIds()
            {
                foreach (GeoPointData gpd in _groupedPoints)
                {
                    foreach (Int32 dataId in gpd.DataId)
                    {
                        yield return dataId;
                    }
                }
            }
        }
        #endregion
    }
}
