/*
 * Coordinates a single BoDataSet with the views and framework code around it: each public method
 * forwards a change to the data set and then raises a matching event so subscribers can refresh.
 * Events are kept in private delegates behind explicit add/remove accessors and are raised only
 * when a handler is attached. Project creation runs in a fixed order: the template name is stored,
 * LayerCreator handlers run, then the tree is built and GeoTreeInitialized fires. User actions
 * reach the data set through HandleUserAction, and ClearAll restores an empty state with two
 * default data columns.
 */
using System;
using System.Collections.Generic;

using Midavik.Framework.Common;
using Midavik.Framework.Common.Interfaces;
using Midavik.Framework.BusinessObjects.Actions;
using Midavik.Framework.BusinessObjects.Helpers;
using Midavik.Framework.BusinessObjects.Interfaces;
using Midavik.Framework.BusinessObjects.Geo;
using Midavik.Framework.BusinessObjects.Collections;

namespace Midavik.Framework.BusinessObjects.Access
{
    public class BoDataSetManager
    {
        #region Fields

        /// <summary>
        /// Created once with the manager and never reassigned; ClearAll empties it in place, so
        /// references taken from BoData stay valid.
        /// </summary>
        private BoDataSet _boDataSet = new BoDataSet();
        /// <summary>
        /// Null until CreateNewProject runs; ClearAll does not reset it, so the last template name
        /// survives a clear.
        /// </summary>
        private string _tamplateName = null;
        /// <summary>
        /// Changed through the SelectedGeoTreeNode setter, or set to null directly by ClearAll
        /// without raising GeoTreeNodeSelected.
        /// </summary>
        private GeoTreeNode _selectedGeoTreeNode = null;

        #endregion //Fields

        #region Properties

        public BoDataSet BoData
        {
            get { return _boDataSet; }
        }

        public string TemplateName
        {
            get { return _tamplateName; }
        }

        public GeoTreeNode SelectedGeoTreeNode
        {
            get { return _selectedGeoTreeNode; }
            set
            {
                // Assigning the node already selected does nothing; only a change fires
                // GeoTreeNodeSelected, and only after the field is updated, so handlers read the
                // new value.
                if (value != _selectedGeoTreeNode)
                {
                    _selectedGeoTreeNode = value;
                    if (_geoTreeNodeSelected != null)
                        _geoTreeNodeSelected(this, EventArgs.Empty);
                }
            }
        }
        #endregion // Properties

        #region Events

        private event EventHandler _clearAllCalled;
        public event EventHandler ClearAllCalled
        {
            add { _clearAllCalled += value; }
            remove { _clearAllCalled -= value; }
        }

        private event EventHandler _mapInitiated;
        public event EventHandler MapInitiated
        {
            add { _mapInitiated += value; }
            remove { _mapInitiated -= value; }
        }

        private event EventHandler _geoUnitGroupInitialized;
        public event EventHandler GeoUnitGroupInitialized
        {
            add { _geoUnitGroupInitialized += value; }
            remove { _geoUnitGroupInitialized -= value; }
        }

        private event EventHandler _geoTreeInitialized;
        public event EventHandler GeoTreeInitialized
        {
            add { _geoTreeInitialized += value; }
            remove { _geoTreeInitialized -= value; }
        }

        private event EventHandler _geoLayerInitialized;
        public event EventHandler GeoLayerInitialized
        {
            add { _geoLayerInitialized += value; }
            remove { _geoLayerInitialized -= value; }
        }

        private event EventHandler _treeNodeCollectionChanged;
        /// <summary>
        /// Generic event. Used by classes,views etc. to show that something new was added to Geotree
        /// </summary>
        public event EventHandler TreeNodeCollectionChanged
        {
            add { _treeNodeCollectionChanged += value; }
            remove { _treeNodeCollectionChanged -= value; }
        }

        private event EventHandler _treeNodeCollectionChanged2;
        /// <summary>
        /// Generic event. Used by classes,views etc. to show that something new was added to Geotree
        /// </summary>
        public event EventHandler TreeNodeCollectionChanged2
        {
            add { _treeNodeCollectionChanged2 += value; }
            remove { _treeNodeCollectionChanged2 -= value; }
        }

        private event EventHandler _geoTreeNodeSelected;
        public event EventHandler GeoTreeNodeSelected
        {
            add { _geoTreeNodeSelected += value; }
            remove { _geoTreeNodeSelected -= value; }
        }
        #endregion //Events

        #region Public Methods
        /// <summary>
        /// LayerCreator handlers run before the tree is built, so they can read TemplateName but
        /// not the new levels; GeoTreeInitialized fires last.
        /// </summary>
        public void CreateNewProjectTree(List<KeyValuePair<string, int>> newLevels, IMidavikTemplateInfo midavikTemplateInfo, string projFilePath)
        {
            CreateNewProject(midavikTemplateInfo, projFilePath);
            _boDataSet.CreateNewProjectTree(newLevels);

            if (_geoTreeInitialized != null)
                _geoTreeInitialized(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raises GeoTreeInitialized without touching the data, for callers that changed the tree
        /// by other means.
        /// </summary>
        public void NotifyGeoTreeInitialized()
        {
            if (_geoTreeInitialized != null)
                _geoTreeInitialized(this, EventArgs.Empty);
        }
        /// <summary>
        /// Assumes midavikTemplateInfo is not null; the template name is stored before layer creation
        /// so handlers can already read TemplateName.
        /// </summary>
        public void CreateNewProject(IMidavikTemplateInfo midavikTemplateInfo, string projFilePath)
        {
            _tamplateName = midavikTemplateInfo.TemplateName;
            // With no LayerCreator subscriber, only the template name is set.
            if (_layerCreator != null)
                _layerCreator(this, midavikTemplateInfo, projFilePath);
        }

        /// <summary>
        /// Raises TreeNodeCollectionChanged only; the data set is not changed here, so callers
        /// modify the tree first.
        /// </summary>
        public void NotifyAboutChangesInTreeNodeCollection()
        {
            if (_treeNodeCollectionChanged != null)
                _treeNodeCollectionChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Same as above for TreeNodeCollectionChanged2, which keeps its own separate subscriber
        /// list.
        /// </summary>
        public void NotifyAboutChangesInTreeNodeCollection2()
        {
            if (_treeNodeCollectionChanged2 != null)
                _treeNodeCollectionChanged2(this, EventArgs.Empty);
        }

        /// <summary>
        /// Replaces the tree through BoDataSet.CreateNewTree, then raises GeoTreeInitialized so
        /// views rebuild.
        /// </summary>
        public void CreateNewTree(List<GeoTreeNode> newNodes)
        {
            _boDataSet.CreateNewTree(newNodes);
            if (_geoTreeInitialized != null)
                _geoTreeInitialized(this, EventArgs.Empty);
        }

        /// <summary>
        /// Hands the groups to the data set first, so GeoUnitGroupInitialized handlers see them.
        /// </summary>
        public void InitializeGeoUnitGroup(List<GeoUnitGroup> geoUnitGroups)
        {
            _boDataSet.InitializeGeoUnitGroup(geoUnitGroups);
            if (_geoUnitGroupInitialized != null)
                _geoUnitGroupInitialized(this, EventArgs.Empty);
        }

        private class GeoLayerComparer : IComparer<IGeoLayer>
        {
            #region IComparer<IGeoLayer> Members

            int IComparer<IGeoLayer>.Compare(IGeoLayer x, IGeoLayer y)
            {
                // Orders layers by ascending GetIndex: for indices 3 and 1 the result is 2, so the
                // layer with index 1 sorts first.
                return x.GetIndex() - y.GetIndex();
            }

            #endregion 
        }
        /// <summary>
        /// The comparer holds no state, so one static instance serves every manager.
        /// </summary>
        private static GeoLayerComparer _geoLayerComparer = new GeoLayerComparer();

        public void InitializeLayers(List<IGeoLayer> layers)
        {
            // List.Sort reorders the caller's list in place before the data set receives it, so
            // the caller sees the sorted order too.
            layers.Sort(_geoLayerComparer);
            _boDataSet.InitializeLayers(layers);
            if (_geoLayerInitialized != null)
                _geoLayerInitialized(this, EventArgs.Empty);
        }
        /// <summary>
        /// The action changes BoData through its ModifyDataSet override; no event is raised here,
        /// so views learn of the change only if a notify method is called.
        /// </summary>
        public void HandleUserAction(UserAction action)
        {
            action.ModifyData(this);
        }

        /// <summary>
        /// Order matters: the data set is emptied and the selection dropped, then the default
        /// columns Data01 and Data02 are installed, which raises DataColumnsSetChanged;
        /// layer-to-unit values are reset next, then ClearAllCalled and finally GeoTreeInitialized
        /// fire so views rebuild from the empty state.
        /// </summary>
        public void ClearAll()
        {
            _boDataSet.ClearAll();
            _selectedGeoTreeNode = null;
            DataColumnInfoCollection coll = new DataColumnInfoCollection();
            coll.Add(new DataColumnInfo("Data01"));
            coll.Add(new DataColumnInfo("Data02"));
            SetDataColumnInfoCollection(coll);
            _boDataSet.ResetLayersToUnitValuesCollection();
            if (_clearAllCalled != null)
                _clearAllCalled(this, EventArgs.Empty);
            if (_geoTreeInitialized != null)
                _geoTreeInitialized(this, EventArgs.Empty);
        }

        /// <summary>
        /// Only raises MapInitiated; the manager keeps no map state of its own.
        /// </summary>
        public void CallMapInitiated()
        {
            if (_mapInitiated != null)
                _mapInitiated(this, EventArgs.Empty);
        }
        #endregion // Public Methods

        #region Framework Class Implementation
        /// <summary>
        /// Handlers receive the manager, the template info and the project path; CreateNewProject
        /// raises it.
        /// </summary>
        public delegate void LayerCreatorHandler(BoDataSetManager source, IMidavikTemplateInfo midavikTemplateInfo, string projFilePath);
        private event LayerCreatorHandler _layerCreator;
        public event LayerCreatorHandler LayerCreator
        {
            add { _layerCreator += value; }
            remove { _layerCreator -= value; }
        }
        #endregion //Framework Class Implementation
        #region View Class Implementation

        /// <summary>
        /// Unlike the other events, handlers get no sender, only the layer name and unit id to
        /// flash.
        /// </summary>
        public delegate void FlashLayerUnitHandler(string layerName, int unitId);
        private event FlashLayerUnitHandler _flashLayerUnit;
        public event FlashLayerUnitHandler FlashLayerUnit
        {
            add { _flashLayerUnit += value; }
            remove { _flashLayerUnit -= value; }
        }

        public void PerformFlashLayerUnit(string layerName, int unitId)
        {
            if (_flashLayerUnit != null)
                _flashLayerUnit(layerName, unitId);
        }

        public delegate void DataColumnsSetChangedHandler(BoDataSetManager source);
        private event DataColumnsSetChangedHandler _dataColumnsSetChanged;
        public event DataColumnsSetChangedHandler DataColumnsSetChanged
        {
            add { _dataColumnsSetChanged += value; }
            remove { _dataColumnsSetChanged -= value; }
        }

        /// <summary>
        /// The columns are stored in the data set before DataColumnsSetChanged fires, so handlers
        /// read the updated set.
        /// </summary>
        public void SetDataColumnInfoCollection(DataColumnInfoCollection dataColumnInfoCollection)
        {
            _boDataSet.SetDataColumnInfoCollection(dataColumnInfoCollection);
            if (_dataColumnsSetChanged != null)
                _dataColumnsSetChanged(this);
        }
        #endregion //View Class Implementation
    }
}
