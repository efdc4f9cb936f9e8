/*
 * Declares how geo series are registered by key with a caption, tied to layer types, replaced as a
 * whole list, and looked up as data series by key.
 */
using System.Collections.Generic;
using PribeTia.Framework.LayerDataLib.XsdImpl;
using PribeTia.Framework.DataManagerLib.DataMediator;

namespace PribeTia.Framework.LayerDataLib
{
    public interface IDataSerieLayerManager
    {
        void RegisterGeoSerie(string geoSerieKey, string caption);

        GeoSerieLayerType GetGeoSerieLayerType(string geoSerieKey);

        void UpdateGeoSerieLayerType(GeoSerieLayerType geoSerieLayerType);

        void UpdateGeoSeriesList(IEnumerable<IDataSerie> newGeoSeries);

        IDataSerie GetDetaSerieForSerieKey(string serieKey);

        bool DataSerieExists(string serieKey);
    }
}
