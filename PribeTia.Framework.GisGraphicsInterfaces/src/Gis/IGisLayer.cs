using System.Collections.Generic;
using System.Drawing;
using PribeTia.Framework.GisGraphicsInterfaces.Base;
using PribeTia.Framework.LayerDataLib.XsdImpl;

namespace PribeTia.Framework.GisGraphicsInterfaces.Gis
{
    public interface IGisLayer
    {
        bool Visible { get; set; }
        string Caption { get; set; }
        string ImagePath { get; set; }

        IGisShape CreateGisPolygon();
        /// <summary>
        /// This overload takes color and font directly; the other takes a LabelDefinitionType.
        /// </summary>
        IGisLabel CreateLabel(PointDouble markerPoint, Color labelColor, Font labelBaseFont);
        IGisLabel CreateLabel(PointDouble markerPoint, LabelDefinitionType labelDefinitionType);
        /// <summary>
        /// minValue and maxValue are passed alongside the point's nullable value.
        /// </summary>
        IGisMarker CreateMarker(GeoPointData geoPointData, GeoSerieLayerType geoSerieLayerType, double minValue, double maxValue);
        void InitializAnalystLayerBase(AnalystLayerBase analystLayerBase);
        void SetZIndex(int zIndex);
        IGisViewer Viewer { get; }
        IEnumerable<IGisShape> GetShapes();
		void Clear(); 
        bool IsCodeFieldDefined { get; }
        bool IsNameFieldDefined { get; }

        /// <summary>
        /// Nullable, so callers must handle a layer with neither label type chosen.
        /// </summary>
        GisShownLabelType? GisShownLabel { get; }

        void ZoomLayerAndFlashUnit(int unitId, bool setZoom);

        /// <summary>
        /// По позиции возвращает идентификатор объекта. 
        /// Поиск выполняется в радиусе указанного пользователем значения. 
        /// </summary>
        /// <param name="searchArea">Пользовательское значение окружности поиска</param>
        /// <param name="mapPosition">Реальная позиция в координатах карты (не экран, не картинка).</param>
        int? GetUnitIdFromPosition(double searchArea, PointDouble mapPosition);
    }
}
