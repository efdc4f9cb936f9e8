/*
 * Maps each unit of one tree level, keyed by Guid, to the ids of the base units beneath it, built
 * once from a BoDataSet in the internal constructor. Level -1 maps every geo unit to itself, while
 * other levels gather ids by walking node subtrees. Lookups of unknown keys return a shared empty
 * array.
 */
using System;
using System.Collections.Generic;
using Midavik.Framework.BusinessObjects.Access;
using Midavik.Framework.BusinessObjects.Geo;
using Midavik.Framework.Common.HelpLib;
using Midavik.Framework.Common;

namespace Midavik.Framework.BusinessObjects.Collections
{
    public class BoLevelUnitsToBaseUnitsCollection
    {
        static readonly int[] empty = new int[0];

        private Dictionary<Guid, List<int>> levelUnitToBaseUnits;

        public IEnumerable<int> GetBaseUnitsForId(Guid levelShapeId)
        {
            // Returns the stored list itself rather than a copy.
            if (levelUnitToBaseUnits.ContainsKey(levelShapeId))
                return levelUnitToBaseUnits[levelShapeId];
            return empty;
        }

        private BoLevelUnitsToBaseUnitsCollection()
        {
            levelUnitToBaseUnits = new Dictionary<Guid, List<int>>();
        }

        internal BoLevelUnitsToBaseUnitsCollection(BoDataSet boDataSet, int level) : this()
        {
            if(level == -1)
            {
                foreach (GeoUnitGroup geoUnitGroup in boDataSet.AllGeoUnitGroups)
                    foreach (GeoUnit geoUnit in geoUnitGroup)
                        levelUnitToBaseUnits[GuidHelper.IntToGuid(geoUnit.UniqueId)] = new List<int>(new int[] { geoUnit.UniqueId });
                return;
            }

            foreach (GeoTreeNode geoTreeNode in boDataSet.NodesForLevel(level))
                if (geoTreeNode.Value.AssignedMapUnit != null)
                    FillChildrenUnits(levelUnitToBaseUnits[geoTreeNode.Value.AssignedMapUnit.Value] = new List<int>(), geoTreeNode.Value);
        }

        /// <summary>
        /// Recurses through the child nodes of tnv.Parent before adding the UniqueId of the first
        /// unit of each assigned group, so descendants' ids come before this node's own.
        /// </summary>
        private void FillChildrenUnits(List<int> res, GeoTreeNodeValue tnv)
        {
            foreach (GeoTreeNode geoTreeNode in tnv.Parent.ChildNodes)
                FillChildrenUnits(res, geoTreeNode.Value);

            foreach (GeoUnitGroup geoUnitGroup in tnv.AssignedGeoUnitGroups())
                res.Add(geoUnitGroup[0].UniqueId);
        }
    }
}
