/*
 * Keeps one process-wide store of map layers as two parallel lists, one for design mode and one
 * for analyst mode, plus a lookup from geo serie keys to layer keys and a lookup from serie names
 * to data series. Most public reads and edits go through LayersCollection, which picks the list
 * from ApplicationState's MapEditionMode at the moment of the call. Some operations (adding,
 * registering, removing, restyling) touch both lists, so the two stay aligned by layer key. After
 * each structural change the list index is rewritten into every layer's ZIndex and DesignerZIndex,
 * and layers get this manager as their holder so their property changes come back here as events.
 * Open and Save move both lists and design settings to and from an XML project file.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using PribeTia.Framework.DataManagerLib.Common;
using PribeTia.Framework.DataManagerLib.DataMediator;
using PribeTia.Framework.LayerDataLib.XsdImpl;
using Midavik.Framework.BusinessObjects.Access;
using Midavik.Framework.BusinessObjects.Geo;
using Midavik.Framework.BusinessObjects.Helpers;

namespace PribeTia.Framework.LayerDataLib
{

    /// <summary>
    /// Explicitly implements the three interfaces, so their events and several members are
    /// reachable only through an interface reference, while the backing events stay private.
    /// </summary>
    public class AllLayersManager : IAllLayerManager, IDataSerieLayerManager, IAnalystLayerBaseHolder
    {

        /// <summary>
        /// Created once when the class is first used; the private constructor makes this the only
        /// instance, reached through Instance.
        /// </summary>
        private static readonly AllLayersManager allLayersManager = new AllLayersManager();

        /// <summary>
        /// Maps a geo serie key to the LayerKey of its GeoSerieLayerType. MapLayersToDictionaries
        /// clears and rebuilds it from a single list, so after a rebuild it reflects only the list
        /// passed last.
        /// </summary>
        private Dictionary<string, string> serieKey2layer = new Dictionary<string, string>();

        /// <summary>
        /// Holds only series of kind GeocodeLocation, keyed by their Name, and is refilled by
        /// UpdateGeoSeriesList.
        /// </summary>
        private Dictionary<string, IDataSerie> serieKey2DataSerie = new Dictionary<string, IDataSerie>();

        private IDataSerie unitDataSerie = null;

        /// <summary>
        /// Layers used in design mode; list index equals ZIndex after each reindex, and index 0
        /// holds the selection layer when one exists.
        /// </summary>
        private List<AnalystLayerBase> layers4DesignerCollection = new List<AnalystLayerBase>();

        /// <summary>
        /// Layers used in analyst mode, kept in step with the design list by LayerKey for adds,
        /// removals and marker changes.
        /// </summary>
        private List<AnalystLayerBase> layers4AnalystCollection = new List<AnalystLayerBase>();

        /// <summary>
        /// Replaced on each Open (deserialized) and each Save (built fresh), so it always describes
        /// the last file read or written.
        /// </summary>
        private AnalystProjectInfo analystProjectInfo = new AnalystProjectInfo();

        private XmlSerializer xmlSerializer = null;

        /// <summary>
        /// Integer form of the last MapEditionMode seen by ApplicationStateChanged; the starting -1
        /// lets the first event with any other value run.
        /// </summary>
        private int oldMapEditionMode = -1;

        private AnalystLayerBase activeLayer;

        /// <summary>
        /// Each interface event forwards subscriptions to a private event, which Notify raises only
        /// while notifications are enabled.
        /// </summary>
        event EventHandler IAllLayerManager.LayerAdded
        {
            add
            {
                LayerAdded += value;
            }
            remove
            {
                LayerAdded -= value;
            }
        }
        private event EventHandler LayerAdded;

        event EventHandler IAllLayerManager.LayerUpdated
        {
            add
            {
                LayerUpdated += value;
            }
            remove
            {
                LayerUpdated -= value;
            }
        }

        private event EventHandler LayerUpdated;

        event EventHandler IAllLayerManager.NotificationEnabledStatusChanged
        {
            add
            {
                NotificationEnabledStatusChanged += value;
            }
            remove
            {
                NotificationEnabledStatusChanged -= value;
            }
        }

        private event EventHandler NotificationEnabledStatusChanged;

        event EventHandler IAllLayerManager.LayerRemoved
        {
            add
            {
                LayerRemoved += value;
            }
            remove
            {
                LayerRemoved -= value;
            }
        }

        private event EventHandler LayerRemoved;

        event EventHandler IAllLayerManager.LayersReloaded
        {
            add
            {
                LayersReloaded += value;
            }
            remove
            {
                LayersReloaded -= value;
            }
        }

        private event EventHandler LayersReloaded;

        event EventHandler IAllLayerManager.LayerPropertyChanged
        {
            add
            {
                LayerPropertyChanged += value;
            }
            remove
            {
                LayerPropertyChanged -= value;
            }
        }

        private event EventHandler LayerPropertyChanged;

        event EventHandler IAllLayerManager.LayersZOrderChanged
        {
            add
            {
                LayersZOrderChanged += value;
            }
            remove
            {
                LayersZOrderChanged -= value;
            }
        }

        private event EventHandler LayersZOrderChanged;

        /// <summary>
        /// Checked by Notify for every layer event; toggled through
        /// IAllLayerManager.NotificationEnabled.
        /// </summary>
        private bool notificationEnabled = true;

        /// <summary>
        /// Builds the serializer once for every later Open and Save, and subscribes to
        /// ApplicationState so a mode switch clears the selection layer.
        /// </summary>
        private AllLayersManager()
        {
            this.xmlSerializer = new XmlSerializer(typeof(AnalystProjectInfo));
            // The subscription is never removed, which matches the instance living as long as the
            // process.
            ApplicationState.Instance.ApplicationStateChanged += ApplicationStateChanged;
            LastImportedGeoSerieLayers = new Dictionary<string, GeoSerieLayerType>();
            AutoRefreshRasterMap = false;
            GoogleMapType = GoogleMapTypeType.Roadmap;
            ShowGoogleMapLabels = false;
            ReassignUnits = true;
        }

        /// <summary>
        /// Filters ApplicationState notifications down to real MapEditionMode changes, for example
        /// design to analyst, and then resets the selection layer.
        /// </summary>
        private void ApplicationStateChanged(object sender, EventArgs e)
        {
            // Runs only when MapEditionMode differs from the mode seen at the last change.
            if (this.oldMapEditionMode.Equals((int)ApplicationState.Instance.MapEditionMode))
                return;
            // Recorded before clearing so that repeated notifications with the same mode return
            // early.
            this.oldMapEditionMode = (int)ApplicationState.Instance.MapEditionMode;
            this.ClearSelectionLayer();
        }

        public static AllLayersManager Instance
        {
            get
            {
                return AllLayersManager.allLayersManager;
            }
        }

        /// <summary>
        /// Layers to save.
        /// </summary>
        public AnalystLayerBase[] Layers4Designer
        {
            get
            {
                // Returns a new array, so changes to it do not alter the stored list; assign the
                // property to replace the list.
                return layers4DesignerCollection.ToArray<AnalystLayerBase>();
            }
            // Replaces the design list wholesale without raising any event; with a null value the
            // list is emptied but the serie lookup is not rebuilt.
            set
            {
                layers4DesignerCollection.Clear();
                if (value != null)
                {
                    layers4DesignerCollection.AddRange(value);
                    // Rebuilds the serie lookup from the design list only, dropping entries that
                    // came from the analyst list.
                    MapLayersToDictionaries(layers4DesignerCollection);
                    UpadteZIndexes(layers4DesignerCollection);
                }
            }
        }

        /// <summary>
        /// Layers to save.
        /// </summary>
        public AnalystLayerBase[] Layers4Analyst
        {
            get
            {
                return layers4AnalystCollection.ToArray<AnalystLayerBase>();
            }
            // Same replacement as the design setter but for the analyst list; it raises no event
            // either.
            set
            {
                layers4AnalystCollection.Clear();
                if (value != null)
                {
                    layers4AnalystCollection.AddRange(value);
                    MapLayersToDictionaries(layers4AnalystCollection);
                    UpadteZIndexes(layers4AnalystCollection);
                }
            }
        }

        /// <summary>
        /// Resolved on every access, so the same call can hit a different list after a mode switch;
        /// callers must not cache it across mode changes.
        /// </summary>
        private List<AnalystLayerBase> LayersCollection
        {
            get
            {
                if (ApplicationState.Instance.MapEditionMode == MapEditionMode.DesignMode)
                    return layers4DesignerCollection;
                else
                    return layers4AnalystCollection;
            }
        }

        /// <summary>
        /// Layers to save.
        /// </summary>
        public AnalystLayerBase[] Layers
        {
            get
            {
                return LayersCollection.ToArray<AnalystLayerBase>();
            }
            // Replaces whichever list belongs to the current mode, then raises LayersReloaded even
            // when value is null and the list is left empty.
            set
            {
                LayersCollection.Clear();
                if (value != null)
                {
                    LayersCollection.AddRange(value);
                    MapLayersToDictionaries(LayersCollection);
                    UpadteZIndexes(LayersCollection);
                }
                Notify(LayersReloaded, new LayerEventArgs(string.Empty, string.Empty));
            }
        }


        /// <summary>
        /// Styling to reuse when a geo serie layer is registered or updated again, keyed by serie
        /// key; entries are removed as they are applied.
        /// </summary>
        public Dictionary<string, GeoSerieLayerType> LastImportedGeoSerieLayers { get; set; }

        /// <summary>
        /// Set when the layers are restored from the project file or in order to keep them when reimported
        /// </summary>
        public GoogleMapTypeType GoogleMapType { get; set; }

        /// <summary>
        /// Set when the layers are restored from the project file or in order to keep them when reimported
        /// </summary>
        public bool ShowGoogleMapLabels { get; set; }

        /// <summary>
        /// Set when the project is "saved" from the Map Designer or set to false when project analyst is reloaded
        /// </summary>
        public bool AutoRefreshRasterMap { get; set; }

        /// <summary>
        /// Set to true when the layers list is loaded/reloaded
        /// </summary>
        public bool ReassignUnits { get; set; }

        /// <summary>
        /// Returns the GeoSerieLayerType assosiated with given Layer
        /// </summary>
        /// <param name="layerKey"></param>
        /// <returns></returns>
        public GeoSerieLayerType GetGeoSerieLayer(string layerKey)
        {
            // Case-insensitive match on LayerKey within the current mode's list; returns null when
            // the key is absent or belongs to another layer kind.
            AnalystLayerBase analystLayerBase = (from x in this.Layers where x is GeoSerieLayerType && x.LayerKey.Equals(layerKey, StringComparison.InvariantCultureIgnoreCase) select x).FirstOrDefault<AnalystLayerBase>();
            if (analystLayerBase != null)
                return analystLayerBase as GeoSerieLayerType;
            return null;
        }

        /// <summary>
        /// Makes both z fields equal to list position; for example a list of selection, G1, H1
        /// gives indexes 0, 1 and 2.
        /// </summary>
        private void UpadteZIndexes(List<AnalystLayerBase> layersCollection)
        {
            for (int i = 0; i < layersCollection.Count; i++)
            {
                layersCollection[i].ZIndex = i;
                layersCollection[i].DesignerZIndex = i;
            }
        }

        /// <summary>
        /// Empties both lookups but only the current mode's list, and raises no event; the other
        /// mode's list stays as it was.
        /// </summary>
        public void Clear()
        {
            this.serieKey2layer.Clear();
            this.serieKey2DataSerie.Clear();
            this.LayersCollection.Clear();
        }

        /// <summary>
        /// Loads a project file, hands the whole deserialized object to loadMap before the layer
        /// lists are filled, then restores both lists, map settings and lookups, and raises
        /// LayersReloaded.
        /// </summary>
        public void Open(string fileName, Action<AnalystProjectInfo> loadMap)
        {
            // Temporary stop auto refresh of the map
            AutoRefreshRasterMap = false;
            // Initialize layers list
            using (Stream stream = (Stream)new FileStream(fileName, FileMode.Open))
            {
                this.layers4DesignerCollection.Clear();
                this.layers4AnalystCollection.Clear();
                this.analystProjectInfo = (AnalystProjectInfo)this.xmlSerializer.Deserialize(stream);
                // Runs while both lists are still empty, so the callback sees the file contents
                // but not the restored layers.
                loadMap.Invoke(this.analystProjectInfo);
                this.layers4DesignerCollection.AddRange(this.analystProjectInfo.DesignerLayers.Items);
                this.layers4AnalystCollection.AddRange(this.analystProjectInfo.AnalystLayers.Items);
                this.GoogleMapType = this.analystProjectInfo.DesignerProjectInfo.GoogleMapType;
                this.ShowGoogleMapLabels = this.analystProjectInfo.DesignerProjectInfo.ShowGoogleMapLabels;
                ReassignUnits = true;
                // Mapping the design list and then the analyst list leaves the serie lookup built
                // from the analyst list, since each call clears it first.
                MapLayersToDictionaries(layers4DesignerCollection);
                UpadteZIndexes(layers4DesignerCollection);
                MapLayersToDictionaries(layers4AnalystCollection);
                UpadteZIndexes(layers4AnalystCollection);
                // The saved AutoRefreshRasterMap value is used only when the file marks it as
                // specified; otherwise it stays false from the start of Open.
                if (analystProjectInfo.DesignerProjectInfo.AutoRefreshRasterMapSpecified)
                    AutoRefreshRasterMap = analystProjectInfo.DesignerProjectInfo.AutoRefreshRasterMap;
                this.Notify(this.LayersReloaded, new LayerEventArgs(string.Empty, string.Empty));
            }
        }


        /// <summary>
        /// Writes a new project file from both layer lists, the level names and geo tree of
        /// boDataSet, the template name and the current map settings; FileMode.Create overwrites an
        /// existing file.
        /// </summary>
        public void Save(string fileName, Midavik.Framework.BusinessObjects.Access.BoDataSet boDataSet, string tempateName)
        {
            using (Stream stream = (Stream)new FileStream(fileName, FileMode.Create))
            {
                this.analystProjectInfo = new AnalystProjectInfo();
                this.analystProjectInfo.Version = "5.0.1";
                this.analystProjectInfo.DesignerLayers = new AnalystLayerCollectionType();
                this.analystProjectInfo.DesignerLayers.Items = layers4DesignerCollection.ToArray();
                this.analystProjectInfo.AnalystLayers = new AnalystLayerCollectionType();
                this.analystProjectInfo.AnalystLayers.Items = layers4AnalystCollection.ToArray();
                DesignerProjectInfoType designerProjectInfo = new DesignerProjectInfoType();
                designerProjectInfo.TemplateName = tempateName;
                designerProjectInfo.LevelNames = LevelLayerInfo.GetCaptions(boDataSet.NamesOfLevels).ToArray();
                designerProjectInfo.RootNode = this.GenerateRootNodeType(boDataSet.TreeNodeRoot);
                designerProjectInfo.GoogleMapType = GoogleMapType;
                designerProjectInfo.ShowGoogleMapLabels = ShowGoogleMapLabels;
                designerProjectInfo.AutoRefreshRasterMap = AutoRefreshRasterMap;
                // Marks the flag as specified so that Open reads it back instead of leaving auto
                // refresh off.
                designerProjectInfo.AutoRefreshRasterMapSpecified = true;
                this.analystProjectInfo.DesignerProjectInfo = designerProjectInfo;
                this.xmlSerializer.Serialize(stream, (object)this.analystProjectInfo);
                stream.Close();
            }
        }

        /// <summary>
        /// Converts the geo tree into serializable nodes; the root node itself gets only children,
        /// no name, color or units.
        /// </summary>
        private NodeType GenerateRootNodeType(GeoTreeNodeRoot geoTreeNodeRoot)
        {
            return new NodeType() { Children = GenerateNodeType(geoTreeNodeRoot.ChildNodes) };
        }

        /// <summary>
        /// Keeps child order, recursing through the single-node overload for each child.
        /// </summary>
        private NodeType[] GenerateNodeType(Midavik.Framework.Common.Templates.TreeNodeCollection<GeoTreeNodeValue> geoTreeNodes)
        {
            List<NodeType> list = new List<NodeType>();
            foreach (Midavik.Framework.Common.Templates.TreeNode<GeoTreeNodeValue> geoTreeNode in geoTreeNodes)
                list.Add(this.GenerateNodeType(geoTreeNode));
            return list.ToArray();
        }

        /// <summary>
        /// Copies one tree node and recurses into its children; an unassigned map unit is written
        /// as an empty string instead of being left out.
        /// </summary>
        private NodeType GenerateNodeType(Midavik.Framework.Common.Templates.TreeNode<GeoTreeNodeValue> gtnv)
        {
            return new NodeType()
            {
                Name = gtnv.Value.NodeName,
                NodeColor = new ColorType(gtnv.Value.NodeColor),
                AssignedType = gtnv.Value.NodeType.ToString(),
                AssignedMapUnit = (!gtnv.Value.AssignedMapUnit.HasValue) ? string.Empty : gtnv.Value.AssignedMapUnit.Value.ToString(),
                Units = GenerateUnits(gtnv.Value.AssignedGeoUnitGroups()),
                Children = GenerateNodeType(gtnv.ChildNodes),
            };
        }

        /// <summary>
        /// Writes only groups holding exactly one unit, by that unit's UniqueId; for example groups
        /// of sizes 1, 3 and 1 produce two UnitType entries.
        /// </summary>
        private UnitType[] GenerateUnits(IEnumerable<GeoUnitGroup> geoUnitGroup)
        {
            List<UnitType> list = new List<UnitType>();
            foreach (GeoUnitGroup unitG in geoUnitGroup)
            {
                if (unitG.Count == 1)
                    list.Add(new UnitType() { UniqueId = unitG[0].UniqueId });
            }
            return list.ToArray();
        }

        /// <summary>
        /// Central gate for layer events: returns silently while notifications are disabled or
        /// nobody has subscribed, otherwise raises with this manager as sender.
        /// </summary>
        private void Notify(EventHandler eh, LayerEventArgs lea)
        {
            if (!this.notificationEnabled || eh == null) return;
            eh(this, (EventArgs)lea);
        }

        /// <summary>
        /// Rebuilds the serie-to-layer lookup from the GeoSerieLayerType entries of the given list,
        /// then reassigns the holder for every layer in both lists.
        /// </summary>
        private void MapLayersToDictionaries(List<AnalystLayerBase> layersCollection)
        {
            this.serieKey2layer.Clear();
            foreach (AnalystLayerBase x in layersCollection)
            {
                GeoSerieLayerType geoSerieLayerType = x as GeoSerieLayerType;
                if (geoSerieLayerType != null)
                    this.serieKey2layer[geoSerieLayerType.SerieKey] = x.LayerKey;
            }
            ReasignLayerBaseHolder();
        }

        /// <summary>
        /// Moves a layer to a requested position in the current mode's list, offsetting the
        /// position for the selection layer and for hierarchy layers that sit before it, then
        /// reindexes.
        /// </summary>
        private void UpdateLayerZIndex(AnalystLayerBase analystLayerBase, int layerZIndex)
        {
            //check if selection layer is on top
            //if yes, shift normal layers by 1 always it is not hierarchy
            if (LayersCollection.Any<AnalystLayerBase>(x => x is SelectionLayerType))
                layerZIndex++;

            //add layers shifting to new list
            List<int> shiftFlag = new List<int>();
            foreach (AnalystLayerBase x in LayersCollection)
            {
                //don't shift normal layers (which do not have labels) and images
                HierarchyLayerType hierarchyLayer = x as HierarchyLayerType;
                if (hierarchyLayer != null)
                {
                    if (analystLayerBase is HierarchyLayerType && ((HierarchyLayerType)analystLayerBase).LayerKey.Equals((hierarchyLayer).LayerKey, StringComparison.InvariantCultureIgnoreCase))
                        continue;
                    shiftFlag.Add(1);
                    continue;
                }
                if (x is LabelLayerType) continue;
                shiftFlag.Add(0);
            }

            //get shifting count
            int shiftCount = 0;
            // Adds the flags of the first layerZIndex entries; for flags [0, 1, 0] and an index of
            // 2 the shift is 0 + 1 = 1, giving 3.
            for (int i = 0; i < layerZIndex; i++)
            {
                if (i >= shiftFlag.Count)
                    break;
                shiftCount += shiftFlag[i];
            }

            //perform actual shifting
            if (shiftCount > 0 && layerZIndex + shiftCount < LayersCollection.Count)
                layerZIndex = layerZIndex + shiftCount;

            // A hierarchy layer moves together with the label layer whose SourceLayerKey matches
            // its LayerKey, and only when such a label is found.
            if (analystLayerBase is HierarchyLayerType)
            {
                //find label layer associated with this hierarchy layer and remove it (hierarchy and label layer always goes together in a sequence)
                AnalystLayerBase labelLayerForHierarchyLayer = this.LayersCollection.Where<AnalystLayerBase>(x => x is LabelLayerType && (((LabelLayerType)x).SourceLayerKey.Equals(analystLayerBase.LayerKey, StringComparison.InvariantCultureIgnoreCase))).FirstOrDefault<AnalystLayerBase>();
                if (labelLayerForHierarchyLayer != null)
                {
                    // Both are removed before inserting so their old positions do not displace the
                    // target index; the label lands at layerZIndex and the hierarchy layer right
                    // after it.
                    LayersCollection.Remove(labelLayerForHierarchyLayer);
                    LayersCollection.Remove(analystLayerBase);
                    LayersCollection.Insert(layerZIndex, labelLayerForHierarchyLayer);
                    LayersCollection.Insert(layerZIndex + 1, analystLayerBase);
                }
            }
            else
            {
                LayersCollection.Remove(analystLayerBase);
                LayersCollection.Insert(layerZIndex, analystLayerBase);
            }
            // Rewrites ZIndex and DesignerZIndex for the whole list, since every layer between the
            // old and new positions has moved.
            UpadteZIndexes(LayersCollection);
        }

        /// <summary>
        /// Returns the AnalystLayerBase if the Layer is found, otherwise null
        /// </summary>
        /// <param name="layerKey"></param>
        /// <returns></returns>
        AnalystLayerBase IAllLayerManager.GetLayer(string layerKey)
        {
            // Case-insensitive lookup in the current mode's list only, so a layer present just in
            // the other mode's list gives null.
            AnalystLayerBase analystLayerBase = (from x in this.Layers where x.LayerKey.Equals(layerKey, StringComparison.InvariantCultureIgnoreCase) select x).FirstOrDefault<AnalystLayerBase>();
            return analystLayerBase;
        }


        bool IAllLayerManager.ContainsLayer(string layerKey)
        {
            // Uses the same case-insensitive, current-mode match as GetLayer, and is what
            // GenerateUniqueKey uses to test candidate keys.
            return this.Layers.Any<AnalystLayerBase>(x => x.LayerKey.Equals(layerKey, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Lets layer code outside this class report a label change; the event carries the layer
        /// key and an empty property name.
        /// </summary>
        internal void NotifyLayerLabelsChanged(AnalystLayerBase layerBase)
        {
            Notify(this.LayerLabelsChanged, new LayerEventArgs(layerBase.LayerKey, string.Empty));
        }

        private event EventHandler LayerLabelsChanged;

        event EventHandler IAllLayerManager.LayerLabelsChanged
        {
            add
            {
                LayerLabelsChanged += value;
            }
            remove
            {
                LayerLabelsChanged -= value;
            }
        }

        AnalystLayerBase IAllLayerManager.ActiveLayer
        {
            get
            {
                return activeLayer;
            }
            // Only stores the reference; setting it raises no event.
            set
            {
                if (activeLayer == value)
                    return;
                activeLayer = value;
            }
        }

        bool IAllLayerManager.NotificationEnabled
        {
            get
            {
                return notificationEnabled;
            }
            // Raises NotificationEnabledStatusChanged directly instead of through Notify, so
            // subscribers hear about the change even when notifications are being turned off.
            set
            {
                if (this.notificationEnabled == value)
                    return;
                this.notificationEnabled = value;
                if (this.NotificationEnabledStatusChanged != null)
                    this.NotificationEnabledStatusChanged((object)this, EventArgs.Empty);
            }
        }

        void IAllLayerManager.UpdateLayerZIndex(AnalystLayerBase analystLayerBase, int layerZIndex)
        {
            UpdateLayerZIndex(analystLayerBase, layerZIndex);
        }

        /// <summary>
        /// Counts the current mode's list only.
        /// </summary>
        int IAllLayerManager.LayersCount
        {
            get
            {
                return this.LayersCollection.Count;
            }
        }

        event EventHandler externalEvent;

        event EventHandler IAllLayerManager.ExternalEvent
        {
            add
            {
                externalEvent += value;
            }
            remove
            {
                externalEvent -= value;
            }
        }

        /// <summary>
        /// Relays sender and arguments unchanged to ExternalEvent subscribers, bypassing the
        /// notification switch.
        /// </summary>
        void IAllLayerManager.PushExternalEvent(object sender, EventArgs eventArgs)
        {
            if (externalEvent == null) return;
            externalEvent(sender, eventArgs);
        }
        #region "IDataSerieLayerManter Implementation"

        /// <summary>
        /// Creates a GeoSerieLayerType for a new serie in each list, both keyed by the serie key
        /// and using any saved styling; a serie that is already mapped is ignored.
        /// </summary>
        void IDataSerieLayerManager.RegisterGeoSerie(string geoSerieKey, string caption)
        {
            if (this.serieKey2layer.ContainsKey(geoSerieKey)) return;

            GeoSerieLayerType geoSerieLayerType = new GeoSerieLayerType();
            geoSerieLayerType.SerieKey = geoSerieKey;
            geoSerieLayerType.LayerKey = geoSerieKey;
            geoSerieLayerType.Caption = caption;

            // A saved marker file takes precedence; the marker style is used only when no file
            // name was saved.
            if (this.LastImportedGeoSerieLayers != null && this.LastImportedGeoSerieLayers.ContainsKey(geoSerieKey))
            {
                geoSerieLayerType.MarkerColor = this.LastImportedGeoSerieLayers[geoSerieKey].MarkerColor;
                if (!string.IsNullOrEmpty(this.LastImportedGeoSerieLayers[geoSerieKey].MarkerFileName))
                {
                    geoSerieLayerType.UseMarkerFile = true;
                    geoSerieLayerType.MarkerFileName = this.LastImportedGeoSerieLayers[geoSerieKey].MarkerFileName;
                }
                else
                    geoSerieLayerType.MarkerStyle = this.LastImportedGeoSerieLayers[geoSerieKey].MarkerStyle;
            }


            // New serie layers go to index 0, or index 1 when a selection layer exists, so the
            // selection layer keeps the first slot.
            if (layers4AnalystCollection.Any<AnalystLayerBase>(x => x is SelectionLayerType))
                layers4AnalystCollection.Insert(1, geoSerieLayerType);
            else
                layers4AnalystCollection.Insert(0, geoSerieLayerType);
            MapLayersToDictionaries(layers4AnalystCollection);
            UpadteZIndexes(layers4AnalystCollection);

            // Restores the mapping after the design list is mapped and before the design rebuild
            // below, which clears the lookup again.
            this.serieKey2layer[geoSerieKey] = geoSerieLayerType.LayerKey;

            // A separate instance is built for the design list, so the two lists never share this
            // layer object.
            geoSerieLayerType = new GeoSerieLayerType();
            geoSerieLayerType.SerieKey = geoSerieKey;
            geoSerieLayerType.LayerKey = geoSerieKey;
            geoSerieLayerType.Caption = caption;

            if (this.LastImportedGeoSerieLayers != null && this.LastImportedGeoSerieLayers.ContainsKey(geoSerieKey))
            {
                geoSerieLayerType.MarkerColor = this.LastImportedGeoSerieLayers[geoSerieKey].MarkerColor;
                if (!string.IsNullOrEmpty(this.LastImportedGeoSerieLayers[geoSerieKey].MarkerFileName))
                {
                    geoSerieLayerType.UseMarkerFile = true;
                    geoSerieLayerType.MarkerFileName = this.LastImportedGeoSerieLayers[geoSerieKey].MarkerFileName;
                }
                else
                    geoSerieLayerType.MarkerStyle = this.LastImportedGeoSerieLayers[geoSerieKey].MarkerStyle;
                // The saved styling is consumed only here, after both copies have used it, so a
                // later update does not apply it again.
                LastImportedGeoSerieLayers.Remove(geoSerieKey);
            }

            if (this.layers4DesignerCollection.Any<AnalystLayerBase>(x => x is SelectionLayerType))
                this.layers4DesignerCollection.Insert(1, geoSerieLayerType);
            else
                this.layers4DesignerCollection.Insert(0, geoSerieLayerType);
            // Leaves the serie lookup built from the design list, which includes the new layer; no
            // event is raised for the registration.
            this.MapLayersToDictionaries(this.layers4DesignerCollection);
            this.UpadteZIndexes(this.layers4DesignerCollection);
        }

        /// <summary>
        /// Resolves a serie key to its layer in the current mode's list; an unmapped key throws
        /// IndexOutOfRangeException, while a mapped key without a matching GeoSerieLayerType
        /// returns null.
        /// </summary>
        GeoSerieLayerType IDataSerieLayerManager.GetGeoSerieLayerType(string geoSerieKey)
        {
            if (!this.serieKey2layer.ContainsKey(geoSerieKey)) throw new IndexOutOfRangeException("GetGeoSerieLayerTypeClone: GeoSerieLayerType not found");
            GeoSerieLayerType geoLayer = null;
            var item = ((IAllLayerManager)this).GetLayer(serieKey2layer[geoSerieKey]);
            if (item != null)
            {
                geoLayer = item as GeoSerieLayerType;
            }
            return geoLayer;
        }

        /// <summary>
        /// Applies any saved styling to the given layer, copies its marker color, file and style
        /// onto the matching layer in each list, and raises LayerPropertyChanged.
        /// </summary>
        void IDataSerieLayerManager.UpdateGeoSerieLayerType(GeoSerieLayerType geoSerieLayerType)
        {
            if (!this.serieKey2layer.ContainsKey(geoSerieLayerType.SerieKey)) throw new IndexOutOfRangeException("UpdateGeoSerieLayerType: GeoSerieLayerType not found");
            string serieLayerKey = this.serieKey2layer[geoSerieLayerType.SerieKey];

            // Saved styling is looked up by layer key, which equals the serie key for layers made
            // by RegisterGeoSerie.
            if (this.LastImportedGeoSerieLayers != null && this.LastImportedGeoSerieLayers.ContainsKey(serieLayerKey))
            {
                geoSerieLayerType.MarkerColor = this.LastImportedGeoSerieLayers[serieLayerKey].MarkerColor;
                if (!string.IsNullOrEmpty(this.LastImportedGeoSerieLayers[serieLayerKey].MarkerFileName))
                {
                    geoSerieLayerType.UseMarkerFile = true;
                    geoSerieLayerType.MarkerFileName = this.LastImportedGeoSerieLayers[serieLayerKey].MarkerFileName;
                }
                else
                    geoSerieLayerType.MarkerStyle = this.LastImportedGeoSerieLayers[serieLayerKey].MarkerStyle;
                LastImportedGeoSerieLayers.Remove(serieLayerKey);
            }

            GeoSerieLayerType geoSerieLayerTypeToCopy;
            // Matches LayerKey with ordinal equality, unlike the case-insensitive lookups
            // elsewhere, and stops at the first match.
            for (int i = 0; i < layers4DesignerCollection.Count; i++)
            {
                if (layers4DesignerCollection[i].LayerKey == serieLayerKey)
                {
                    geoSerieLayerTypeToCopy = layers4DesignerCollection[i] as GeoSerieLayerType;
                    geoSerieLayerTypeToCopy.MarkerColor = geoSerieLayerType.MarkerColor;
                    // With a marker file, only the flag and file name are copied and the stored
                    // marker style is left as it was; without one, the flag is cleared and the
                    // style copied.
                    if (geoSerieLayerType.UseMarkerFile)
                    {
                        geoSerieLayerTypeToCopy.UseMarkerFile = true;
                        geoSerieLayerTypeToCopy.MarkerFileName = geoSerieLayerType.MarkerFileName;
                    }
                    else
                    {
                        geoSerieLayerTypeToCopy.UseMarkerFile = false;
                        geoSerieLayerTypeToCopy.MarkerStyle = geoSerieLayerType.MarkerStyle;
                    }
                    break;
                }
            }

            for (int i = 0; i < layers4AnalystCollection.Count; i++)
            {
                if (layers4AnalystCollection[i].LayerKey == serieLayerKey)
                {
                    geoSerieLayerTypeToCopy = layers4AnalystCollection[i] as GeoSerieLayerType;
                    geoSerieLayerTypeToCopy.MarkerColor = geoSerieLayerType.MarkerColor;
                    if (geoSerieLayerType.UseMarkerFile)
                    {
                        geoSerieLayerTypeToCopy.UseMarkerFile = true;
                        geoSerieLayerTypeToCopy.MarkerFileName = geoSerieLayerType.MarkerFileName;
                    }
                    else
                    {
                        geoSerieLayerTypeToCopy.UseMarkerFile = false;
                        geoSerieLayerTypeToCopy.MarkerStyle = geoSerieLayerType.MarkerStyle;
                    }
                    break;
                }
            }
            Notify(this.LayerPropertyChanged, new LayerEventArgs(serieLayerKey, string.Empty));
        }

        /// <summary>
        /// Tries keys ExLay000, ExLay001 and so on against the current mode's list; with three
        /// layers it tries up to ExLay007 (Count + 5 candidates), and the format pads to three
        /// digits.
        /// </summary>
        private string GenerateUniqueKey()
        {
            string key = "";
            for (int i = 0; i < LayersCollection.Count + 5; i++)
            {
                key = string.Format(CultureInfo.InvariantCulture, "ExLay{0:000}", i);
                if (!((IAllLayerManager)this).ContainsLayer(key))
                    return key;
            }
            return key;
        }

        /// <summary>
        /// Adds a new layer to both lists, giving it a generated key when it has none, then
        /// reassigns holders and raises LayerAdded with the key.
        /// </summary>
        public void AddLayer(AnalystLayerBase analystLayerBase)
        {
            if (string.IsNullOrEmpty(analystLayerBase.LayerKey))
                analystLayerBase.LayerKey = GenerateUniqueKey();
            //first add this to Designer collection
            if (analystLayerBase is ImageLayerType)
                layers4DesignerCollection.Add(analystLayerBase);
            else if (layers4DesignerCollection.Any<AnalystLayerBase>(x => x is SelectionLayerType))
                layers4DesignerCollection.Insert(1, analystLayerBase);
            else
                layers4DesignerCollection.Insert(0, analystLayerBase);
            UpadteZIndexes(layers4DesignerCollection);

            //clone it to analyst and add
            AnalystLayerBase analystLayerBaseClone = (AnalystLayerBase)(DynamicTypeCloneMaker.Clone(analystLayerBase));
            if (analystLayerBase is ImageLayerType)
                layers4AnalystCollection.Add(analystLayerBaseClone);
            else if (layers4AnalystCollection.Any<AnalystLayerBase>(x => x is SelectionLayerType))
                layers4AnalystCollection.Insert(1, analystLayerBaseClone);
            else
                layers4AnalystCollection.Insert(0, analystLayerBaseClone);
            UpadteZIndexes(layers4AnalystCollection);

            // The serie lookup is not rebuilt here; geo serie layers are mapped through
            // RegisterGeoSerie or MapLayersToDictionaries instead.
            ReasignLayerBaseHolder();

            Notify(this.LayerAdded, new LayerEventArgs(analystLayerBase.LayerKey, string.Empty));
        }

        /// <summary>
        /// Replaces the first entry with the same exact LayerKey in each list with this same
        /// instance, then raises LayerUpdated; lists without such an entry are left unchanged.
        /// </summary>
        public void UpdateSelectionLayer(SelectionLayerType slt)
        {
            for (int i = 0; i < layers4DesignerCollection.Count; i++)
            {
                if (layers4DesignerCollection[i].LayerKey == slt.LayerKey)
                {
                    layers4DesignerCollection[i] = slt;
                    break;
                }
            }
            for (int i = 0; i < layers4AnalystCollection.Count; i++)
            {
                if (layers4AnalystCollection[i].LayerKey == slt.LayerKey)
                {
                    layers4AnalystCollection[i] = slt;
                    break;
                }
            }
            Notify(this.LayerUpdated, new LayerEventArgs(slt.LayerKey, string.Empty));
        }

        /// <summary>
        /// Drops the serie mapping when the layer is a geo serie layer in the current mode, removes
        /// the first exact-key match from each list, and raises LayerRemoved even if nothing was
        /// found.
        /// </summary>
        public void RemoveLayer(string layerKey)
        {
            // The mapping is removed only when the layer is found in the current mode's list.
            var item = ((IAllLayerManager)this).GetLayer(layerKey);
            if (item != null)
            {
                GeoSerieLayerType geoLayer = item as GeoSerieLayerType;
                if (geoLayer != null)
                {
                    serieKey2layer.Remove(geoLayer.SerieKey);
                }
            }
            for (int i = 0; i < layers4DesignerCollection.Count; i++)
            {
                if (layers4DesignerCollection[i].LayerKey == layerKey)
                {
                    layers4DesignerCollection.RemoveAt(i);
                    break;
                }
            }
            for (int i = 0; i < layers4AnalystCollection.Count; i++)
            {
                if (layers4AnalystCollection[i].LayerKey == layerKey)
                {
                    layers4AnalystCollection.RemoveAt(i);
                    break;
                }
            }
            Notify(this.LayerRemoved, new LayerEventArgs(layerKey, string.Empty));
        }

        //called when updating datavaluess

        void IDataSerieLayerManager.UpdateGeoSeriesList(IEnumerable<IDataSerie> geoSeries)
        {
            // Syncs geo serie layers with the supplied series: layers whose serie vanished are
            // removed, new series are registered, saved styling is reapplied, and LayersReloaded
            // is raised at the end.
            this.serieKey2DataSerie.Clear();
            foreach (IDataSerie a in geoSeries)
            {
                // Dictionary.Add throws ArgumentException when two geocode series share a Name.
                if (a.SerieKind == DataSerieKind.GeocodeLocation)
                    this.serieKey2DataSerie.Add(a.Name, a);
            }
            List<string> stringList1 = new List<string>();
            List<string> stringList2 = new List<string>();
            // Keys are collected into lists first because RemoveLayer and RegisterGeoSerie change
            // serieKey2layer, which cannot be modified while it is being enumerated.
            foreach (string str in this.serieKey2DataSerie.Keys)
            {
                if (!this.serieKey2layer.ContainsKey(str))
                    stringList2.Add(str);
            }
            foreach (string key in this.serieKey2layer.Keys)
            {
                if (!this.serieKey2DataSerie.ContainsKey(key))
                    stringList1.Add(key);
            }
            // For example with mapped series A and B and incoming series B and C, A's layer is
            // removed here and C is registered below with its name as caption.
            foreach (string s in stringList1)
                this.RemoveLayer(this.serieKey2layer[s]);
            foreach (string s in stringList2)
                ((IDataSerieLayerManager)this).RegisterGeoSerie(s, s);
            if (LastImportedGeoSerieLayers != null && LastImportedGeoSerieLayers.Count > 0)
            {
                // Gathers layer keys for saved styling entries that now have a mapped layer;
                // RegisterGeoSerie may already have used and removed some entries.
                List<string> stringList3 = new List<string>();
                foreach (string s in LastImportedGeoSerieLayers.Keys)
                {
                    if (serieKey2layer.ContainsKey(s) && serieKey2layer.ContainsKey(s))
                        stringList3.Add(serieKey2layer[s]);
                }
                foreach (string layerKey in stringList3)
                {
                    var item = ((IAllLayerManager)this).GetLayer(layerKey);
                    if (item != null)
                    {
                        GeoSerieLayerType geoLayer = item as GeoSerieLayerType;
                        if (geoLayer != null)
                        {
                            ((IDataSerieLayerManager)this).UpdateGeoSerieLayerType(geoLayer);
                        }
                    }
                }
            }
            // Only the current mode's list is reindexed, even though registration and removal
            // touch both lists.
            UpadteZIndexes(LayersCollection);
            ReasignLayerBaseHolder();
            Notify(this.LayersReloaded, new LayerEventArgs(string.Empty, string.Empty));
        }

        /// <summary>
        /// The indexer throws KeyNotFoundException for an unknown key; DataSerieExists can be
        /// checked first.
        /// </summary>
        IDataSerie IDataSerieLayerManager.GetDetaSerieForSerieKey(string serieKey)
        {
            return this.serieKey2DataSerie[serieKey];
        }

        bool IDataSerieLayerManager.DataSerieExists(string serieKey)
        {
            return this.serieKey2DataSerie.ContainsKey(serieKey);
        }

        #endregion

        /// <summary>
        /// Gives every layer in both lists this manager as its holder, so its property changes
        /// arrive at IAnalystLayerBaseHolder.PropertyChanged.
        /// </summary>
        private void ReasignLayerBaseHolder()
        {
            foreach (AnalystLayerBase y in this.layers4DesignerCollection)
                y.AssignHolder(this);
            foreach (AnalystLayerBase y in this.layers4AnalystCollection)
                y.AssignHolder((IAnalystLayerBaseHolder)this);
        }

        /// <summary>
        /// Forwards a layer's property change as LayerPropertyChanged with the property name,
        /// unless ApplicationState's LayerPropertyChangedLock is set or the sender is not a layer.
        /// </summary>
        void IAnalystLayerBaseHolder.PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (ApplicationState.Instance.LayerPropertyChangedLock) return;
            AnalystLayerBase layer = sender as AnalystLayerBase;
            if (layer == null) return;
            Notify(this.LayerPropertyChanged, new LayerEventArgs(layer.LayerKey, e.PropertyName));
        }

        /// <summary>
        /// Plain storage for a data serie that the manager itself never reads.
        /// </summary>
        public IDataSerie UnitDataSerie
        {
            get
            {
                return unitDataSerie;
            }
            set
            {
                unitDataSerie = value;
            }
        }

        /// <summary>
        /// Tries the design layer first: when it exists and its caption differs, only that layer is
        /// updated and the analyst layer is left alone.
        /// </summary>
        public void SynchronizeLayerCaption(string layerKey, string caption)
        {
            AnalystLayerBase item = layers4DesignerCollection.Where<AnalystLayerBase>(x => x.LayerKey.Equals(layerKey, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault<AnalystLayerBase>();
            if (item != null && !item.Caption.Equals(caption))
            {
                item.Caption = caption;
                return;
            }
            // Reached when the design layer is missing or already has the caption; for example a
            // design caption equal to the new one leads to an update of the analyst layer only.
            item = layers4AnalystCollection.Where<AnalystLayerBase>(x => x.LayerKey.Equals(layerKey, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault<AnalystLayerBase>();
            if (item != null)
                item.Caption = caption;
        }

        /// <summary>
        /// Copies marker size limits, style, color, file flag and file name from the given layer,
        /// trying the design layer first; a null argument does nothing.
        /// </summary>
        public void SynchronizeGeoLayerMarker(string layerKey, GeoSerieLayerType geoSerieLayerType)
        {
            if (geoSerieLayerType != null)
            {
                AnalystLayerBase item = layers4DesignerCollection.Where<AnalystLayerBase>(delegate(AnalystLayerBase x)
                {
                    return x.LayerKey.Equals(layerKey, StringComparison.InvariantCultureIgnoreCase);
                }).FirstOrDefault<AnalystLayerBase>();
                if (item != null)
                {
                    GeoSerieLayerType geoSerieLayerTypNew = item as GeoSerieLayerType;
                    if (geoSerieLayerTypNew != null)
                    {
                        bool changed = false;
                        if (geoSerieLayerTypNew.MarkerSizeMin != geoSerieLayerType.MarkerSizeMin)
                        {
                            geoSerieLayerTypNew.MarkerSizeMin = geoSerieLayerType.MarkerSizeMin;
                            changed = true;
                        }
                        if (geoSerieLayerTypNew.MarkerSizeMax != geoSerieLayerType.MarkerSizeMax)
                        {
                            geoSerieLayerTypNew.MarkerSizeMax = geoSerieLayerType.MarkerSizeMax;
                            changed = true;
                        }
                        if (geoSerieLayerTypNew.MarkerStyle != geoSerieLayerType.MarkerStyle)
                        {
                            geoSerieLayerTypNew.MarkerStyle = geoSerieLayerType.MarkerStyle;
                            changed = true;
                        }
                        if (geoSerieLayerTypNew.MarkerColor != geoSerieLayerType.MarkerColor)
                        {
                            geoSerieLayerTypNew.MarkerColor = geoSerieLayerType.MarkerColor;
                            changed = true;
                        }
                        if (geoSerieLayerTypNew.UseMarkerFile != geoSerieLayerType.UseMarkerFile)
                        {
                            geoSerieLayerTypNew.UseMarkerFile = geoSerieLayerType.UseMarkerFile;
                            changed = true;
                        }
                        if (geoSerieLayerTypNew.MarkerFileName != geoSerieLayerType.MarkerFileName)
                        {
                            geoSerieLayerTypNew.MarkerFileName = geoSerieLayerType.MarkerFileName;
                            changed = true;
                        }
                        // Any change to the design layer ends the call, so the analyst layer is
                        // updated only when the design layer is missing, not a geo serie layer, or
                        // already matched.
                        if (changed)
                            return;
                    }
                }
                AnalystLayerBase layer = layers4AnalystCollection.Where<AnalystLayerBase>(delegate(AnalystLayerBase x)
                {
                    return x.LayerKey.Equals(layerKey, StringComparison.InvariantCultureIgnoreCase);
                }).FirstOrDefault<AnalystLayerBase>();
                if (layer != null)
                {
                    GeoSerieLayerType geoSerieLayerType1 = layer as GeoSerieLayerType;
                    if (geoSerieLayerType1 != null)
                    {
                        // Each field is written only when it differs, which avoids property
                        // changes for values that are already equal.
                        if (geoSerieLayerType1.MarkerSizeMin != geoSerieLayerType.MarkerSizeMin)
                            geoSerieLayerType1.MarkerSizeMin = geoSerieLayerType.MarkerSizeMin;
                        if (geoSerieLayerType1.MarkerSizeMax != geoSerieLayerType.MarkerSizeMax)
                            geoSerieLayerType1.MarkerSizeMax = geoSerieLayerType.MarkerSizeMax;
                        if (geoSerieLayerType1.MarkerStyle != geoSerieLayerType.MarkerStyle)
                            geoSerieLayerType1.MarkerStyle = geoSerieLayerType.MarkerStyle;
                        if (geoSerieLayerType1.MarkerColor != geoSerieLayerType.MarkerColor)
                            geoSerieLayerType1.MarkerColor = geoSerieLayerType.MarkerColor;
                        if (geoSerieLayerType1.UseMarkerFile != geoSerieLayerType.UseMarkerFile)
                            geoSerieLayerType1.UseMarkerFile = geoSerieLayerType.UseMarkerFile;
                        if (geoSerieLayerType1.MarkerFileName != geoSerieLayerType.MarkerFileName)
                            geoSerieLayerType1.MarkerFileName = geoSerieLayerType.MarkerFileName;
                    }
                }
            }
        }

        /// <summary>
        /// Resets the layer keyed "__selectionLayer" in the current mode when it points at a source
        /// layer, then stores it back in both lists through UpdateSelectionLayer.
        /// </summary>
        public void ClearSelectionLayer()
        {
            IAllLayerManager allLayerManager = AllLayersManager.Instance as IAllLayerManager;
            AnalystLayerBase analystLayerBase = allLayerManager.GetLayer("__selectionLayer");
            if (analystLayerBase != null)
            {
                SelectionLayerType layer = analystLayerBase as SelectionLayerType;
                if (layer != null && !string.IsNullOrEmpty(layer.SourceLayerKey))
                {
                    // The four resets happen inside a LayerPropertyChangedAutoLock scope, and the
                    // single LayerUpdated from UpdateSelectionLayer then reports the whole reset.
                    using (new LayerPropertyChangedAutoLock())
                    {
                        layer.SetZoom = false;
                        layer.SourceLayerKey = string.Empty;
                        layer.UnitIdSpecified = false;
                        layer.UnitId = 0;
                    }
                    AllLayersManager.Instance.UpdateSelectionLayer(layer);
                }
            }
        }


    }
}
