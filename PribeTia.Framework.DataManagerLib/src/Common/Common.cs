namespace PribeTia.Framework.DataManagerLib.Common
{
    public enum DataSerieKind { DataToUnits,Transactions,GeocodeLocation,Statistics}

    /// <summary>
    /// A coordinate pair that records whether a value was ever given, so callers can tell an unset
    /// point from a real one.
    /// </summary>
    public interface ICoordinateInfo {
        double Latitude { get; set; }
        double Longitude { get; set; }
        bool IsSet { get; }

    }

    public interface ICompleteCoordinatesInfo {
        ICoordinateInfo DataCoordinates { get; set; }
        int? GeoUnitId { get; set; }
        ICoordinateInfo MapCoordiantes { get; set; }
    }

    //Contrato a travez del cual la biblioteca de mapas obtendra verdaderas coordenadas
    //de Latitud y Longitud a partir de coordenadas genericas o de un mapa distinto
    //de Google Maps.
    public interface ICompleteCoordinatesInfoProducer {
        /// <summary>
        /// Turns generic or foreign-map coordinates into the full set: data point, map point and
        /// geographic unit.
        /// </summary>
        ICompleteCoordinatesInfo GetCompleteCoordinatesInfo(ICoordinateInfo dataCoordinates);
    }

    public interface ICodeToUnitIdConverter {
        int? GetUnitByCode(string unitCode);
    }
}
