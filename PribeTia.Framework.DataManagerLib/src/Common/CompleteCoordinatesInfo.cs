/*
 * Plain data holder for ICompleteCoordinatesInfo that pairs the source coordinates with an
 * optional geographic unit id and the map coordinates; every value starts null until a caller such
 * as a coordinates producer sets it.
 */
namespace PribeTia.Framework.DataManagerLib.Common
{
    public class CompleteCoordinatesInfo : ICompleteCoordinatesInfo
    {
        #region --ICompleteCoordinatesInfo Members--

        private int? _geoUnitId = null;
        private ICoordinateInfo _dataCoordinates = null;
        /// <summary>
        /// The misspelled name MapCoordiantes comes from the interface, so it cannot be renamed
        /// here alone.
        /// </summary>
        private ICoordinateInfo _mapCoordiantes = null;

        public int? GeoUnitId
        {
            get { return _geoUnitId; }
            set { _geoUnitId = value; }
        }

        public ICoordinateInfo DataCoordinates
        {
            get { return _dataCoordinates; }
            set { _dataCoordinates = value; }
        }

        public ICoordinateInfo MapCoordiantes
        {
            get { return _mapCoordiantes; }
            set { _mapCoordiantes = value; }
        }

        #endregion
    }
}
