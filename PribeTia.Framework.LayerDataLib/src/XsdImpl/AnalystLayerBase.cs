using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Xml.Serialization;

namespace PribeTia.Framework.LayerDataLib.XsdImpl
{
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://schemas.example/AnalystProjectInfoV2.xsd")]
    [XmlInclude(typeof(ThematicMapChartType))]
    [XmlInclude(typeof(PieChartLayerType))]
    [XmlInclude(typeof(BarChartLayerType))]
    [XmlInclude(typeof(RangeLayerType))]
    [XmlInclude(typeof(GeoSerieLayerType))]
    [XmlInclude(typeof(HierarchyLayerType))]
    [XmlInclude(typeof(SelectionLayerType))]
    [XmlInclude(typeof(LabelLayerType))]
    [XmlInclude(typeof(ImageLayerType))]
    [XmlInclude(typeof(BackgroundLayerType))]
    [GeneratedCode("xsd", "4.0.30319.33440")]
    [XmlInclude(typeof(ThematicMapBaseType))]
    public abstract class AnalystLayerBase : INotifyPropertyChanged
    {
        /// <summary>
        /// Holder object [may be null]
        /// </summary>
        [DoNotClone] private IAnalystLayerBaseHolder analystLayerBaseHolder;

        /// <summary>
        /// Holder for layer cache ids to avoid parsing of captions on every operation
        /// </summary>
        [DoNotClone] private LayerCacheId2Id layerCacheId2Id;

        /// <summary>
        /// designed zindex, used by design controls to re-order a layer
        /// </summary>
        private int designerZIndex;

        private LabelDefinitionType labelDefinitionField;

        private bool visibleField;

        private int zIndexField;

        private string captionField;

        private string layerKeyField;

        /// <summary>
        /// Inits a new instance of this class
        /// with ZIndex -1,Visible = true and LabelDefinition = new LabelDefinitionType.
        /// </summary>
        public AnalystLayerBase()
        {
            labelDefinitionField = new LabelDefinitionType();
            visibleField = true;
            zIndexField = -1;
            captionField = string.Empty;
            layerKeyField = string.Empty;
            analystLayerBaseHolder = null;
            layerCacheId2Id = new LayerCacheId2Id();
            PropertyChanged += NotifyHolderPropertyChanged;
        }

        /// <summary>
        /// Notifies the holder property changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs" /> instance containing the event data.</param>
        private void NotifyHolderPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (analystLayerBaseHolder != null)
                analystLayerBaseHolder.PropertyChanged(this, e);
        }

        /// <summary>
        /// Assigns the holder.
        /// </summary>
        /// <param name="analystLayerBaseHolder">The analyst layer base holder.</param>
        internal void AssignHolder(IAnalystLayerBaseHolder analystLayerBaseHolder)
        {
            this.analystLayerBaseHolder = analystLayerBaseHolder;
        }

        /// <summary>
        /// gets or sets an Z-index value held only for iDesign usage. 
        /// </summary>
        /// <value>The designer z-index.</value>
        [XmlIgnore]
        public int DesignerZIndex
        {
            // does not raise PropertyChange -event!
            get { return designerZIndex; }
            set { designerZIndex = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating 
        /// whether the label shall be rendered
        /// and what type of label shall be rendered.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the label shall be rendered; otherwise, <c>false</c>.
        /// </value>
        [XmlIgnore]
        public bool ShowLabel
        {
            get
            {
                if (!visibleField && !(this is HierarchyLayerType))
                    return false;
                return LabelDefinition.ShownLabel != ShownLabelType.None;
            }
            set
            {
                if (!visibleField && !(this is HierarchyLayerType))
                    return;
                var prevState = LabelDefinition.ShownLabel;
                if (value)
                {
                    // if not shown, show it
                    if (LabelDefinition.ShownLabel == ShownLabelType.None)
                    {
                        if (LabelDefinition.LastShownLabel != ShownLabelType.None)
                        {
                            LabelDefinition.ShownLabel = LabelDefinition.LastShownLabel;
                        }
                        else if (LabelDefinition.AvailableLabelTypes.Length > 0)
                        {
                            if (LabelDefinition.AvailableLabelTypes.Contains(ShownLabelType.Name))
                                LabelDefinition.ShownLabel = ShownLabelType.Name;
                            else
                            {
                                LabelDefinition.ShownLabel = LabelDefinition.AvailableLabelTypes[0];
                            }
                        }
                        else
                        {
                            LabelDefinition.ShownLabel = ShownLabelType.None;
                        }
                    }
                }
                else
                {
                    LabelDefinition.ShownLabel = ShownLabelType.None;
                }
                if (prevState != LabelDefinition.ShownLabel)
                    RaisePropertyChanged("ShowLabel");
            }
        }

        /// <summary>
        /// Gets the cacheIds assigned to this layer.
        /// </summary>
        /// <value>cacheId's.</value>
        public LayerCacheId2Id AssignedCache
        {
            get { return layerCacheId2Id; }
        }

        /// <summary>
        /// Gets or sets the definition of labels shown on the map.
        /// </summary>
        /// <value><see cref="LabelDefinitionType"/>.</value>
        public LabelDefinitionType LabelDefinition
        {
            get { return labelDefinitionField; }
            set
            {
                labelDefinitionField = value;
                RaisePropertyChanged("LabelDefinition");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this layer is currently displayed.
        /// </summary>
        /// <remarks>
        /// Layers are initially visible.
        /// </remarks>
        /// <value>
        ///   <c>true</c> if visible; otherwise, <c>false</c>.
        /// </value>
        [XmlAttribute]
        public bool Visible
        {
            get { return visibleField; }
            set
            {
                visibleField = value;
                RaisePropertyChanged("Visible");
            }
        }

        /// <summary>
        /// Gets or sets the Z position of layer in a stack of layers displayed on the map
        /// </summary>
        /// <value>An integer.</value>
        [XmlAttribute]
        public int ZIndex
        {
            get { return zIndexField; }
            set
            {
                zIndexField = value;
                RaisePropertyChanged("ZIndex");
            }
        }

        /// <summary>
        /// Gets or sets the caption of this layer.
        /// </summary>
        /// <value>A text.</value>
        [XmlAttribute]
        public string Caption
        {
            get { return captionField; }
            set
            {
                captionField = value;
                RaisePropertyChanged("Caption");
            }
        }

        /// <summary>
        ///   Gets or sets the layer key.
        /// </summary>
        [XmlAttribute]
        public string LayerKey
        {
            get {
                return layerKeyField;
            }
            set{ 
                    layerKeyField = value; 
                    RaisePropertyChanged("LayerKey"); 
                }
        }

        #region Implementation of INotifyPropertyChanged

        /// <summary>
        /// Propagates <see cref="PropertyChanged"/>.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void RaisePropertyChanged(string propertyName)
        {
            var ch = PropertyChanged;
            if (ch != null)
            {
                ch(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
