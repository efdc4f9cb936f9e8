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
        NOLEAF
    }
}
