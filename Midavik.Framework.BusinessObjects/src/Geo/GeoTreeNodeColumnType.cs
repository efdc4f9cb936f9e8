namespace Midavik.Framework.BusinessObjects.Geo
{
    /// <summary>
    /// Describes type of date in GeoTree
    /// </summary>
    public enum GeoTreeNodeColumnType
    {
        /// <summary>
        /// The column holds either text or a colour.
        /// </summary>
        TEXT,
        COLOR
    }
}
