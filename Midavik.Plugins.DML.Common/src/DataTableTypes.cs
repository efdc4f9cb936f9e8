namespace Midavik.Plugins.DML.Common
{
	#region DataTableTypes
	/// <summary>
	/// Типы таблиц.
	/// </summary>
	public enum DataTableTypes
	{
		/// <summary>
		/// Не указано.
		/// </summary>
		UNKNOWN = 0,
		/// <summary>
		/// Транзакции.
		/// </summary>
		TRANSACTIONS = 1,
		/// <summary>
		/// Юниты.
		/// </summary>
		UNITS = 2,
		/// <summary>
		/// СТатистика.
		/// </summary>
		STATISTICS = 3,
		/// <summary>
		/// Представление поля Address Геокодирования.
		/// </summary>
		GEOCODING = 4,
		/// <summary>
		/// Uids полей
		/// </summary>
		GEOKEYS = 5,
		/// <summary>
		/// Kinds of which a database holds one table (DBManager.ReplaceTable replaces it);
		/// SECURITY is the table of Google map keys.
		/// </summary>
		MAP = 6,
		COMBOMBOBOX = 7,
		REGULAR = 8,
		SECURITY = 9,
	}
	#endregion

    /// <summary>
    /// Order follows the KmlPlacemark properties; the numeric values are positions, so new members
    /// go at the end.
    /// </summary>
    public enum GEOCODE_FIELDS
    {
        Id = 0, 
        Accuracy, 
        Address, 
        CountryNameCode, 
        CountryName, 
        AddressLine, 
        AdministrativeAreaName, 
        SubAdministrativeAreaName, 
        LocalityName, 
        ThoroughfareName, 
        LatLonBoxNorth, 
        LatLonBoxSouth, 
        LatLonBoxEast,
        LatLonBoxWest, 
        CoordinatesW, 
        CoordinatesH 
    }
}
