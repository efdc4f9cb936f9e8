/*
 * Keeps columns in order and maps each column name to its position in that order.
 */
using System.Collections.Generic;

namespace Midavik.Framework.BusinessObjects.Geo
{
    public class GeoTreeNodeColumnsCollection
    {
        #region Constructors

        public GeoTreeNodeColumnsCollection()
        {
            _geoTreeNodeColumns = new List<GeoTreeNodeColumn>();
            _colName2idx = new Dictionary<string, int>();
        }

        #endregion

        #region Fields

        List<GeoTreeNodeColumn> _geoTreeNodeColumns;
        
        Dictionary<string, int> _colName2idx;

        #endregion

        #region Public methods

        public void Add(GeoTreeNodeColumn tnc)
        {
            _geoTreeNodeColumns.Add(tnc);
            // Adding a name again points the name at the newest column, while the older column
            // stays in the list.
            _colName2idx[tnc.Name] = _geoTreeNodeColumns.Count - 1;
        }
 
        public int ColumnIndex(string columnName)
        {
            // An unknown name throws KeyNotFoundException.
            return _colName2idx[columnName];
        }
        #endregion
    }
}
