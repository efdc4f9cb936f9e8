/*
 * Tree node for the geo hierarchy. Its constructors create its GeoTreeNodeValue from a type and a
 * name, optionally with a color and an assigned map unit.
 */
using System;
using Midavik.Framework.Common.Templates;
using System.Drawing;

namespace Midavik.Framework.BusinessObjects.Geo
{
    public class GeoTreeNode : TreeNode<GeoTreeNodeValue>
    {
        #region Constructors

        /// <summary>
        /// Leaves Value unassigned, unlike the other constructors.
        /// </summary>
        public GeoTreeNode()
        {
        }

        public GeoTreeNode(TreeNodeType nodeType, string nodeName)
        {
            this.Value = new GeoTreeNodeValue(nodeType, nodeName);
            // Links the value back to its owning node, so code holding only the value can reach
            // the node.
            this.Value.Parent = this;
        }

        public GeoTreeNode(TreeNodeType nodeType, string nodeName, Color nodeColor)
        {
            this.Value = new GeoTreeNodeValue(nodeType, nodeName, nodeColor);
            this.Value.Parent = this;
        }

        public GeoTreeNode(TreeNodeType nodeType, string nodeName, Color nodeColor, Guid? assignedMapUnit)
        {
            this.Value = new GeoTreeNodeValue(nodeType, nodeName, nodeColor, assignedMapUnit);
            this.Value.Parent = this;
        }
        #endregion
    }
}
