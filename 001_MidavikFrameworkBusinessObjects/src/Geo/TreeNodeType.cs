using System.Xml.Serialization;
using Midavik.Framework.Common.Resources;
using Annot = Midavik.Framework.Common.ResourceInfoAttribute;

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
