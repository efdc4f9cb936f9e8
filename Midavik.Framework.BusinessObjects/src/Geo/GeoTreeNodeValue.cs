/*
 * Holds the payload of a geo tree node: its name, color, node type, an optional map unit id and
 * the unit groups it owns. Groups enter through AssignGeoUnitGroup(s) or MoveGeoUnitGroups, which
 * take a group out of its previous owner's list and set the group's Parent to this value. That
 * keeps the group lists and each group's Parent in step. SumImportExportValues adds up unit values
 * column by column over the child nodes and this node's own groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Drawing;
using System.Drawing.Design;
using Midavik.Framework.Common.HelpLib;
using Midavik.Framework.Common.Templates;

namespace Midavik.Framework.BusinessObjects.Geo
{
    public class GeoTreeNodeValue
    {
        #region Variablen

        /// <summary>
        /// Shared by all instances and advanced by each call of the two-argument constructor, so
        /// default colors follow construction order: the first such node gets GenColor(0), the next
        /// GenColor(1).
        /// </summary>
        private static int _colorIndex = 0;
        private String _nodeName;
        private Color _nodeColor;
        private GeoTreeNode _parent;
        private TreeNodeType _nodeType;
        /// <summary>
        /// Owned groups, kept in step with each group's Parent by AssignParent.
        /// </summary>
        private List<GeoUnitGroup> _assignedGroups = new List<GeoUnitGroup>();
        private Guid? _assignedMapUnit = null;

        #endregion
        #region Konstruktoren

        public GeoTreeNodeValue(TreeNodeType nodeType, String nodeName)
            : this(nodeType, nodeName, ColorGenHelper.GenColor(GeoTreeNodeValue._colorIndex++))
        {
        }

        /// <summary>
        /// Takes the given color and leaves the shared color counter untouched; AssignedMapUnit
        /// stays null.
        /// </summary>
        public GeoTreeNodeValue(TreeNodeType nodeType, String nodeName, Color nodeColor)
        {
            _nodeName = nodeName;
            _nodeType = nodeType;
            _nodeColor = nodeColor;
        }

        public GeoTreeNodeValue(TreeNodeType nodeType, String nodeName, Color nodeColor, Guid? assignedMapUnit)
        {
            _nodeName = nodeName;
            _nodeType = nodeType;
            _nodeColor = nodeColor;
            _assignedMapUnit = assignedMapUnit;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Weist einer Gemeinde einen Tree Knoten zu
        /// </summary>
        /// <param name="assignedGroups"></param>
        public void AssignGeoUnitGroups(IEnumerable<GeoUnitGroup> assignedGroups)
        {
            foreach (GeoUnitGroup group in assignedGroups)
            {
                AssignGeoUnitGroup(group);
            }
        }

        /// <summary>
        /// Weist einer Gemeinde einen Tree Knoten zu
        /// </summary>
        /// <param name="assignedGroup"></param>
        public void AssignGeoUnitGroup(GeoUnitGroup assignedGroup)
        {
            // A group already owned here is skipped, so repeated assignment adds no duplicates.
            if (assignedGroup.Parent == this)
                return;

            _assignedGroups.Add(assignedGroup);
            // Runs after the add, so the group leaves its old owner's list and points back at this
            // node.
            AssignParent(assignedGroup);
        }

        private void AssignParent(GeoUnitGroup assignedGroup)
        {
            if (assignedGroup.Parent != this)
            {
                if (assignedGroup.Parent != null)
                {
                    // Edits the other node's private list directly; without it the group would sit
                    // in both lists and be counted twice in the sums.
                    assignedGroup.Parent._assignedGroups.Remove(assignedGroup);
                }

                assignedGroup.Parent = this;
            }
        }

        public void MoveGeoUnitGroups(GeoTreeNode src)
        {
            // With no value on src, neither src nor its children are visited.
            if (src.Value == null)
                return;

            // A copy is needed because AssignParent removes each group from src's list, and
            // changing a List while enumerating it throws InvalidOperationException.
            List<GeoUnitGroup> copyList = new List<GeoUnitGroup>(src.Value._assignedGroups);
            AssignGeoUnitGroups(copyList);
            // Drops what is left, such as groups that already belonged to this node and were
            // skipped.
            src.Value._assignedGroups.Clear();

            foreach (GeoTreeNode child in src.ChildNodes)
            {
                // The recursion gathers the groups of the whole subtree below src into this node.
                MoveGeoUnitGroups(child);
            }
        }

        /// <summary>
        /// Yields lazily over the live list, so changing the groups while a caller is still
        /// enumerating makes the enumeration throw.
        /// </summary>
        public IEnumerable<GeoUnitGroup> AssignedGeoUnitGroups()
        {
            foreach(GeoUnitGroup group in _assignedGroups)
            {
                yield return group;
            }
        }

        #endregion

        #region Properties

        public String NodeName
        {
            get { return _nodeName; }
            set { _nodeName = value; }
        }

        public Color NodeColor
        {
            get { return _nodeColor; }
            set { _nodeColor = value; }
        }

        public GeoTreeNode Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        public TreeNodeType NodeType
        {
            get { return _nodeType; }
        }

        public Guid? AssignedMapUnit
        {
            get { return _assignedMapUnit; }
            set { _assignedMapUnit = value; }
        }

        /// <summary>
        /// Adds the totals of the nodes in Parent.ChildNodes to the ImportExportValues of every
        /// unit in this node's groups, column by column. The result grows to the longest list, so a
        /// child total [1, 2] and one unit with [3] give [4, 2]. Parent and each child's Value must
        /// be set.
        /// </summary>
        public List<decimal> SumImportExportValues
        {
            get
            {
                List<decimal> result = new List<decimal>();

                foreach (GeoTreeNode node in Parent.ChildNodes)
                {
                    List<decimal> tmp = node.Value.SumImportExportValues;
                    for (int i = 0; i < tmp.Count; i++)
                    {
                        if (result.Count <= i)
                            result.Add(0);

                        result[i] += tmp[i];
                    }
                }

                foreach (GeoUnitGroup @group in _assignedGroups)
                {
                    foreach (GeoUnit unit in @group)
                    {
                        List<object> unitValues = unit.ImportExportValues;
                        for (int i = 0; i < unitValues.Count; i++)
                        {
                            if (result.Count <= i)
                                result.Add(0);

                            // Invariant culture makes a string value such as "1.5" parse the same
                            // under any current culture.
                            result[i] += Convert.ToDecimal(unitValues[i], System.Globalization.CultureInfo.InvariantCulture);
                        }
                    }
                }

                return result;
            }
        }

        #endregion
    }
}
