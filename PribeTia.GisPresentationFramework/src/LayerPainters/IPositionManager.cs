/*
 * Declares two operations on a GIS layer: turning a map point into a nullable unit id for an
 * analyst layer, and flashing a given unit, optionally changing the zoom.
 */
using TatukGIS.NDK;

using PribeTia.Framework.GisGraphicsInterfaces.Base;
using PribeTia.Framework.GisGraphicsInterfaces.Gis;
using PribeTia.Framework.GisGraphicsLib;
using PribeTia.Framework.GisGraphicsLib.Gis;
using PribeTia.Framework.LayerDataLib;
using PribeTia.Framework.LayerDataLib.XsdImpl;

namespace PribeTia.GisPresentationFramework.LayerPainters
{
    internal interface IPositionManager
    {
        int? GetUnitIdByPosition(AnalystLayerBase alb, IGisLayer gisLayer, PointDouble mapPoint);
        void FlashAtPoint(IGisLayer gisLayer, int unitId, bool setZoom);
    }
}
