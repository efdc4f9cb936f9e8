/*
 * Describes one column of the geo tree by a fixed name, a column type and an editable display
 * text.
 */
namespace Midavik.Framework.BusinessObjects.Geo
{
    public class GeoTreeNodeColumn
    {
        #region Fields

        string _name;
        GeoTreeNodeColumnType _colType;
        string _displayText;

        #endregion

        #region Constructors
        /// <summary>
        /// A column built from a name alone shows that name as its display text and is typed TEXT.
        /// </summary>
        public GeoTreeNodeColumn(string name)
            : this(name, name, GeoTreeNodeColumnType.TEXT)
        {
        }

        public GeoTreeNodeColumn(string name, string displayText, GeoTreeNodeColumnType colType)
        {
            _name = name;
            _displayText = displayText;
            _colType = colType;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// The name is the key GeoTreeNodeColumnsCollection uses to look up the column's position.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
        }
        /// <summary>
        /// The only settable member; the name and type stay as given to the constructor.
        /// </summary>
        public string DisplayText
        {
            get
            {
                return _displayText;
            }
            set
            {
                _displayText = value;
            }
        }
        public GeoTreeNodeColumnType ColumnType
        {
            get
            {
                return _colType;
            }
        }
        #endregion
    }

}
