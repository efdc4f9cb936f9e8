/*
 * Tree node that serves as its own Root, marking the top of the geo tree.
 */
using Midavik.Framework.Common.Templates;

namespace Midavik.Framework.BusinessObjects.Geo
{
    public class GeoTreeNodeRoot : GeoTreeNode
    {
        public GeoTreeNodeRoot()
            : base()
        {
            this.Root = this;
        }
    }
}
