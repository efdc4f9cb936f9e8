/*
 * Holds a column name, set once at construction, and exposes it read-only through Name.
 */
namespace Midavik.Framework.BusinessObjects.Access
{
    public class DataColumnInfo
    {
        private string _name;

        public DataColumnInfo(string name)
        {
            // Stored unchecked, so Name returns null or empty input exactly as given.
            _name = name;
        }

        public string Name
        {
            get
            {
                return _name;
            }
        }
    }
}
