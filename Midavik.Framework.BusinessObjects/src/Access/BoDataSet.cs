/*
 * Holds one in-memory project: a tree of geo nodes under a root, geo unit groups with lookup
 * indexes by unique id and code, layers, data column descriptions, one search index per search
 * field kind, and post codes. The tree is built either from given top-level nodes or from a list
 * of level captions and node counts, and is queried by level through recursive walks that start at
 * the root's children. Loading geo unit groups rebuilds both indexes and hands the groups to the
 * unassigned node when one exists. Two collections built from this object are created lazily and
 * dropped when a tree is set from given nodes or the column set is replaced. Post codes live in a
 * nested decoder that is registered with PostCodeManager each time post codes are cleared.
 */
using System;
using System.Collections.Generic;
using Midavik.Framework.BusinessObjects.Geo;
using System.Drawing;
using Midavik.Framework.LangTransRes;
using System.Globalization;
using Midavik.Framework.Common.Enums;
using Midavik.Framework.BusinessObjects.Collections;
using Midavik.Framework.BusinessObjects.Interfaces;
using Midavik.Framework.Common.Base;
using Midavik.Framework.Common.Interfaces;

namespace Midavik.Framework.BusinessObjects.Access
{
    public class BoDataSet
    {
        private bool _isModified = false;
        private GeoTreeNodeRoot _geoTreeNodeRoot = new GeoTreeNodeRoot();
        /// <summary>
        /// Points at the top-level node of type UNASSIGNED; it is null until a tree holding one is
        /// created, and ClearAll sets it back to null.
        /// </summary>
        private GeoTreeNode _unassignedTreeNode = null;

        private DataColumnInfoCollection _dataColumnInfoCollection;

        private List<GeoUnitGroup> _allGeoUnitGroups = new List<GeoUnitGroup>();
        /// <summary>
        /// Holds one caption entry per tree level, indexed by level number; CreateNewProjectTree
        /// fills it.
        /// </summary>
        private List<LevelLayerInfo> _namesOfLevels = new List<LevelLayerInfo>();

        /// <summary>
        /// Indexes every GeoUnit of the loaded groups by UniqueId; when two units share an id, the
        /// later one replaces the earlier.
        /// </summary>
        private Dictionary<int, GeoUnit> _int2GeoUnitGroup = new Dictionary<int, GeoUnit>();
        /// <summary>
        /// Same as the id index but keyed by Code, using the default case-sensitive string
        /// comparison.
        /// </summary>
        private Dictionary<string, GeoUnit> _code2GeoUnitGroup = new Dictionary<string, GeoUnit>();

        private GeoTreeNodeColumnsCollection _gouTreeNodeColumns = new GeoTreeNodeColumnsCollection();

        private List<IGeoLayer> _layers = new List<IGeoLayer>();
        /// <summary>
        /// Holds one search collection per field kind, created on the first AddToSearchRepository
        /// call for that kind.
        /// </summary>
        private Dictionary<MidavikSearchFieldKind, MidavikSearchFieldKind2NameCollection> _searchFieldMap = new Dictionary<MidavikSearchFieldKind, MidavikSearchFieldKind2NameCollection>();

        /// <summary>
        /// This instance is never replaced, so every registration with PostCodeManager passes the
        /// same object.
        /// </summary>
        private PostCodeDecoder postCodeDecoder = new PostCodeDecoder();

        public BoDataSet()
            : base()
        {
            this._dataColumnInfoCollection = new DataColumnInfoCollection();
        }

        // - GeoTreeNodes

        public GeoTreeNodeRoot TreeNodeRoot
        {
            get { return _geoTreeNodeRoot; }
        }

        public bool IsModified
        {
            get { return _isModified; }
            set { _isModified = value; }
        }

        public GeoTreeNode GetLevelGeoTreeNode(int level, string levelNodeName)
        {
            return GetLevelGeoTreeNodeInner(TreeNodeRoot, level, levelNodeName);
        }

        /// <summary>
        /// Searches depth-first in child order and returns the first node at the given level whose
        /// name matches ignoring case, or null. A node already at the target level is never
        /// descended into, whether it matches or not, so nodes nested below it are not searched.
        /// </summary>
        private GeoTreeNode GetLevelGeoTreeNodeInner(GeoTreeNode parent, int level, string levelNodeName)
        {
            GeoTreeNode ret = null;
            GeoTreeNode gtn2;

            foreach (GeoTreeNode gtn in parent.ChildNodes)
            {
                if (gtn.Level == level)
                {
                    if (gtn.Value.NodeName.Equals(levelNodeName, StringComparison.OrdinalIgnoreCase) == false) 
                        continue;
                    return gtn;
                }
                if ((gtn2 = GetLevelGeoTreeNodeInner(gtn, level, levelNodeName)) != null)
                    return gtn2;
            }

            return ret;
        }

        public string GenerateUniqueNameForGeoTreeNode(int level)
        {
            // A level with no caption entry, or level -1, falls back to the node count for that
            // level as three digits; for example, 7 becomes "007".
            if (_namesOfLevels.Count < level + 1 || level == -1)
                return NodesCountForLevel(level).ToString("000", CultureInfo.InvariantCulture);

            // Keys are the trimmed, lower-cased names of nodes at the level, including an
            // unassigned node if one sits there.
            Dictionary<string, bool> names = new Dictionary<string, bool>();
            if (_geoTreeNodeRoot != null)
                foreach (GeoTreeNode gtn in _geoTreeNodeRoot.ChildNodes)
                {
                    NodesNamesForLevel(gtn, names, level);
                }

            // With N distinct names, tries "Caption 001" through "Caption N" and returns the first
            // one not in use, comparing trimmed and lower-cased. For example, caption Region with
            // "region 001" and "region 003" taken gives N = 2 and returns "Region 002". With N = 0
            // the loop is skipped.
            for (int i = 1; i <= names.Keys.Count; i++)
            {
                string name = _namesOfLevels[level].LevelCaption + " " + i.ToString("000", CultureInfo.InvariantCulture);
                if (names.ContainsKey(name.Trim().ToLower()) == false) return name;
            }

            // Reached only when the N names are exactly the candidates 1 to N, so N + 1 is free;
            // with no names this yields "Caption 001".
            return _namesOfLevels[level].LevelCaption + " " + (names.Keys.Count + 1).ToString("000", CultureInfo.InvariantCulture);
        }

        public List<GeoTreeNode> NodesForLevel(int level)
        {
            List<GeoTreeNode> ret = new List<GeoTreeNode>();
            foreach (GeoTreeNode gtn in _geoTreeNodeRoot.ChildNodes)
            {
                NodesForLevel(ret, gtn, level);
            }

            return ret;
        }

        /// <summary>
        /// Collects nodes at the level except UNASSIGNED ones, and stops descending once a node is
        /// at or below the level, so deeper nodes are never visited.
        /// </summary>
        private void NodesForLevel(List<GeoTreeNode> dest, GeoTreeNode parentGtn, int level)
        {
            if (parentGtn.Level == level && parentGtn.Value.NodeType != TreeNodeType.UNASSIGNED)
                dest.Add(parentGtn);
            if (parentGtn.Level >= level)
                return;

            foreach (GeoTreeNode gtn in parentGtn.ChildNodes)
            {
                NodesForLevel(dest, gtn, level);
            }
        }

        /// <summary>
        /// Stops at nodes of the given level; a node without a Value adds no name.
        /// </summary>
        private void NodesNamesForLevel(GeoTreeNode parentGtn, Dictionary<string, bool> names, int level)
        {
            if (parentGtn.Level == level)
            {
                if (parentGtn.Value != null)
                    names[parentGtn.Value.NodeName.Trim().ToLower()] = true;
                return;
            }

            foreach (GeoTreeNode gtn in parentGtn.ChildNodes)
            {
                NodesNamesForLevel(gtn, names, level);
            }
        }

        /// <summary>
        /// Counts nodes at the level across the whole tree without descending below a matching
        /// node, then adds one for every level other than 1. For example, three nodes at level 2
        /// give 4, and three at level 1 give 3.
        /// </summary>
        public int NodesCountForLevel(int level)
        {
            int num = 0;
            if (_geoTreeNodeRoot != null)
                foreach (GeoTreeNode gtn in _geoTreeNodeRoot.ChildNodes)
                {
                    num += NodesCountForLevel(gtn, level);
                }

            return level != 1 ? num + 1 : num;
        }

        private int NodesCountForLevel(GeoTreeNode parentGtn, int level)
        {
            if (parentGtn.Level == level) return 1;

            int temp = 0;
            foreach (GeoTreeNode gtn in parentGtn.ChildNodes)
            {
                temp += NodesCountForLevel(gtn, level);
            }

            return temp;
        }

        public GeoTreeNode UnassignedTreeNode
        {
            get { return _unassignedTreeNode; }
        }

        public List<LevelLayerInfo> NamesOfLevels
        {
            get
            {
                return this._namesOfLevels;
            }
        }

        /// <summary>
        /// Replaces all top-level nodes with the given ones, in order. An UNASSIGNED node among
        /// them becomes UnassignedTreeNode, and if there are several, the last one wins. The cached
        /// collections are then dropped so they are rebuilt from this object on the next request.
        /// </summary>
        public void CreateNewTree(List<GeoTreeNode> newNodes)
        {
            _geoTreeNodeRoot.Clear();
            foreach (GeoTreeNode gtn in newNodes)
            {
                _geoTreeNodeRoot.AppendChild(gtn);
                if (gtn.Value.NodeType == TreeNodeType.UNASSIGNED)
                {
                    _unassignedTreeNode = gtn;
                }
            }

            ResetLayersToUnitValuesCollection();
        }

        /// <summary>
        /// Groups nodes by level recursively. Every visited level gets a list, even when none of
        /// its nodes has AssignedMapUnit set, but only nodes that have one are added.
        /// </summary>
        private void FillLevels2Nodes(Dictionary<int, List<GeoTreeNode>> levels2nodes,
            GeoTreeNode gtn)
        {
            if (levels2nodes.ContainsKey(gtn.Level) == false)
                levels2nodes[gtn.Level] = new List<GeoTreeNode>();

            if (gtn.Value.AssignedMapUnit.HasValue)
                levels2nodes[gtn.Level].Add(gtn);

            foreach (GeoTreeNode node in gtn.ChildNodes)
                FillLevels2Nodes(levels2nodes, node);
        }

        /// <summary>
        /// Replacing the column set drops the cached collections, so the next Get call rebuilds
        /// them.
        /// </summary>
        internal void SetDataColumnInfoCollection(DataColumnInfoCollection dataColumnInfoCollection)
        {
            _dataColumnInfoCollection = dataColumnInfoCollection;
            ResetLayersToUnitValuesCollection();
        }

        /// <summary>
        /// Yields the columns one at a time, so callers can enumerate them without receiving the
        /// collection itself.
        /// </summary>
        public IEnumerable<DataColumnInfo> GetDataColumnInfoCollection()
        {
            foreach (DataColumnInfo ci in _dataColumnInfoCollection)
                yield return ci;
        }

        public int DataColumnInfoCollectionCount
        {
            get { return _dataColumnInfoCollection.Count; }
        }

        /// <summary>
        /// Builds a fresh tree: an unassigned node holding every geo unit group, then one level per
        /// entry (caption, node count), with only the last level of LEAF type.
        /// </summary>
        public void CreateNewProjectTree(List<KeyValuePair<string,int>> newLevels)
        {
            // The root and level captions are cleared before building, and the unassigned node is
            // appended first so it precedes every level node under the root.
            _geoTreeNodeRoot.Clear();
            _namesOfLevels.Clear();
            GeoTreeNode gtn = new GeoTreeNode(TreeNodeType.UNASSIGNED,
                LangTransManager.GetLangTrans(LangTransIds.Hierarchy_Unassigned),
                Color.FromArgb(220, 220, 220));
            _geoTreeNodeRoot.AppendChild(gtn);
            _unassignedTreeNode = gtn;
            _unassignedTreeNode.Value.AssignGeoUnitGroups(_allGeoUnitGroups);
            List<GeoTreeNode> parentLayers = new List<GeoTreeNode>();
            List<GeoTreeNode> newParentLayers = null;

            // parentLayers holds the nodes of the previous level; starting with the root alone
            // puts every level-0 node directly under it, beside the unassigned node.
            parentLayers.Add(_geoTreeNodeRoot);
            for (int level = 0; level < newLevels.Count; level++)
            {
                _namesOfLevels.Add(new LevelLayerInfo(level, newLevels[level].Key));
                newParentLayers = new List<GeoTreeNode>();
                // Only the deepest level holds LEAF nodes; all levels above are NOLEAF nodes.
                TreeNodeType tnt = level + 1 == newLevels.Count ? TreeNodeType.LEAF : TreeNodeType.NOLEAF;
                KeyValuePair<string, int> kvp = newLevels[level];
                int j = 0;
                int i = 0;
                // Spreads kvp.Value new nodes over the parents: each parent except the last takes
                // nodes while j * spread < count * (i + 1), and the last parent takes the rest.
                // For example, 2 parents and 5 nodes (spread 2) give parent 0 nodes 001 to 003,
                // because 6 < 5 fails at j = 3, and parent 1 gets 004 and 005. With 3 parents and
                // 2 nodes, the first two parents get one node each and the third gets none.
                int spread = Math.Min(parentLayers.Count, kvp.Value);
                for (; i < parentLayers.Count - 1; i++)
                {
                    for (; ((j < kvp.Value) && (j * spread < kvp.Value * (i + 1))); j++)
                    {
                        // Numbers run across the whole level rather than per parent, so names
                        // within a level never repeat.
                        gtn = new GeoTreeNode(tnt, string.Format(CultureInfo.InvariantCulture, "{0} {1:000}", kvp.Key, j + 1));
                        newParentLayers.Add(gtn);
                        parentLayers[i].AppendChild(gtn);
                    }
                }
                for (; j < kvp.Value; j++)
                {
                    gtn = new GeoTreeNode(tnt, string.Format(CultureInfo.InvariantCulture, "{0} {1:000}", kvp.Key, j + 1));
                    newParentLayers.Add(gtn);
                    parentLayers[i].AppendChild(gtn);
                }
                // Only the new nodes become parents for the next level; with an empty level list
                // the tree holds just the unassigned node.
                parentLayers = newParentLayers;
            }
        }

        // - GeoUnits

        public GeoUnit GeoUnitByUniqueId(int uniqueId)
        {
            // Returns null for an unknown id instead of throwing.
            return _int2GeoUnitGroup.ContainsKey(uniqueId) ? _int2GeoUnitGroup[uniqueId] : null;
        }

        public GeoUnit GeoUnitByCode(string code)
        {
            // Matches the code exactly and case-sensitively, and returns null when it was not
            // loaded.
            return _code2GeoUnitGroup.ContainsKey(code) ? _code2GeoUnitGroup[code] : null;
        }

        /// <summary>
        /// Creates the collection from this object on the first call and returns that same instance
        /// until ResetLayersToUnitValuesCollection or ClearAll discards it.
        /// </summary>
        public LayersToUnitValuesCollection GetLayersToUnitValuesCollection()
        {
            if (_layersToUnitValuesCollection == null)
            {
                _layersToUnitValuesCollection = new LayersToUnitValuesCollection(this);
            }
            return _layersToUnitValuesCollection;
        }

        public LayersToLevelUnitsCollection GetLayersToLevelUnitsCollection()
        {
            if (_layersToLevelUnitsCollection == null)
            {
                _layersToLevelUnitsCollection = new LayersToLevelUnitsCollection(this);
                
            }
            return _layersToLevelUnitsCollection;
        }

        private LayersToUnitValuesCollection _layersToUnitValuesCollection = null;
        private LayersToLevelUnitsCollection _layersToLevelUnitsCollection = null;

        /// <summary>
        /// Drops both cached collections; each Get method rebuilds its collection on its next call.
        /// </summary>
        public void ResetLayersToUnitValuesCollection()
        {
            _layersToUnitValuesCollection = null;
            _layersToLevelUnitsCollection = null;
        }

        /// <summary>
        /// Keeps a reference to the given list, not a copy, so later changes the caller makes to it
        /// show through AllGeoUnitGroups.
        /// </summary>
        internal void InitializeGeoUnitGroup(List<GeoUnitGroup> geoUnitGroups)
        {
            _allGeoUnitGroups = geoUnitGroups;
            // Both indexes are cleared before refilling, so units from an earlier load are not
            // left behind.
            this._int2GeoUnitGroup.Clear();
            this._code2GeoUnitGroup.Clear();
            foreach (GeoUnitGroup gug in geoUnitGroups)
            {
                foreach(GeoUnit gu in gug)
                {
                    this._int2GeoUnitGroup[gu.UniqueId] = gu;
                    this._code2GeoUnitGroup[gu.Code] = gu;
                }
            }
            // Before a project tree exists there is no unassigned node to update;
            // CreateNewProjectTree hands the groups over itself.
            if (_unassignedTreeNode != null)
                _unassignedTreeNode.Value.AssignGeoUnitGroups(geoUnitGroups);            
        }

        public List<GeoUnitGroup> AllGeoUnitGroups
        {
            get { return _allGeoUnitGroups; }
        }

        public List<IGeoLayer> GeoLayers
        {
            get { return this._layers; }
        }

        public void InitializeLayers(List<IGeoLayer> layers)
        {
            // Stores the given list reference as is.
            this._layers = layers;
        }

        public void ClearSearchRepository()
        {
            this._searchFieldMap.Clear();
        }

        /// <summary>
        /// The collection for a kind is created on first use, so adding needs no prior setup.
        /// </summary>
        public void AddToSearchRepository(MidavikSearchFieldKind midavikSearchFieldKind, string layerName, string name, int unitId)
        {
            if (this._searchFieldMap.ContainsKey(midavikSearchFieldKind) == false)
            {
                this._searchFieldMap[midavikSearchFieldKind] = new MidavikSearchFieldKind2NameCollection(midavikSearchFieldKind);
            }

            this._searchFieldMap[midavikSearchFieldKind].AddNewItem(name, layerName, unitId);
        }

        /// <summary>
        /// Yields nothing for a kind that never had an entry added; otherwise the kind's collection
        /// applies filter and filterCriteria.
        /// </summary>
        public IEnumerable<Name2UnitCollection> GetName2UnitCollection(MidavikSearchFieldKind midavikSearchFieldKind, string filter, IComparer<string> filterCriteria)
        {
            if (this._searchFieldMap.ContainsKey(midavikSearchFieldKind))
            {
                foreach (Name2UnitCollection name2UnitCollection in this._searchFieldMap[midavikSearchFieldKind].GetName2UnitCollection(filter, filterCriteria))
                    yield return name2UnitCollection;
            }
            yield break;
        }

        private string _activeLayerName = string.Empty;
        public string ActiveLayerName
        {
            get { return this._activeLayerName; }
            set { this._activeLayerName = value; }
        }

        /// <summary>
        /// Fresh lists are assigned rather than clearing the old ones, so lists handed out earlier
        /// through AllGeoUnitGroups or GeoLayers keep their contents.
        /// </summary>
        internal void ClearAll()
        {
            this._allGeoUnitGroups = new List<GeoUnitGroup>();
            this._activeLayerName = string.Empty;

            this.ClearSearchRepository();
            this._layers = new List<IGeoLayer>();
            this._geoTreeNodeRoot.Clear();
            this._unassignedTreeNode = null;

            this._namesOfLevels.Clear();

            this.ResetLayersToUnitValuesCollection();
        }

        /// <summary>
        /// Registers the decoder with PostCodeManager before emptying it.
        /// </summary>
        public void ClearPostCodes()
        {
            PostCodeManager.Instance.Register(postCodeDecoder);

            postCodeDecoder.ClearPostCodes();
        }

        public void AddPostCode(string code, double longitude, double latitude, string unitCode)
        {
            postCodeDecoder.AddPostCode(code, longitude, latitude, unitCode);
        }

        private class PostCodeDecoder : IPostCodeDecoder
        {
            /// <summary>
            /// Keys ignore case under the invariant culture, so codes that differ only in case
            /// share one entry.
            /// </summary>
            private Dictionary<string, PostCode> postCodes = new Dictionary<string, PostCode>(StringComparer.InvariantCultureIgnoreCase);
            /// <summary>
            /// Becomes true once any added post code has a non-empty unit code, and stays true
            /// until ClearPostCodes.
            /// </summary>
            private bool unitMappingAvailable;

            public void ClearPostCodes()
            {
                postCodes.Clear();

                unitMappingAvailable = false;
            }

            public void AddPostCode(string code, double longitude, double latitude, string unitCode)
            {
                // A repeated code replaces the earlier entry.
                postCodes[code] = new PostCode(code, longitude, latitude, unitCode);

                unitMappingAvailable |= !string.IsNullOrEmpty(unitCode);
            }

            /// <summary>
            /// These explicit interface members can be reached only through an IPostCodeDecoder
            /// reference.
            /// </summary>
            bool IPostCodeDecoder.PostCodesAvailable
            {
                get { return postCodes.Count > 0; }
            }

            bool IPostCodeDecoder.UnitMappingAvailable
            {
                get { return unitMappingAvailable; }
            }

            PostCode IPostCodeDecoder.FindPostCode(string code)
            {
                // An unknown code yields null rather than an exception.
                if (postCodes.ContainsKey(code))
                { 
                    return postCodes[code];
                }

                return null;
            }
        }
    }

    /// <summary>
    /// The class is abstract and its constructor is protected, so only derived types can be
    /// created.
    /// </summary>
    public abstract class BoDataSetEventData
    {
        protected BoDataSetEventData()
        { }
    }
}
