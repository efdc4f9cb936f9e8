using System.Xml.Serialization;

namespace Midavik.Framework.BusinessObjects.Geo
{
    /// <summary>
    /// Kind of territory tree node: unassigned, leaf, or inner node.
    /// </summary>
    public enum TreeNodeType
    {
        UNASSIGNED,
        LEAF,
        NOLEAF,
        /// <summary>
        /// A legend category, which takes no units; no tree of this program holds one
        /// </summary>
        LEGEND_CATEGORY
    }
}
