using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Diagnostics;

namespace PribeTia.Framework.LayerDataLib.XsdImpl
{
    /// <remarks />
    [Serializable]
    [GeneratedCode("xsd", "4.0.30319.33440")]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://schemas.example/AnalystProjectInfoV2.xsd")]
    [DebuggerStepThrough]
    public class AnalystLayerCollectionType:INotifyPropertyChanged
    {
        private AnalystLayerBase[] itemsField;

        /// <remarks />
        [XmlElement("PieChartLayer", typeof(PieChartLayerType))]
        [XmlElement("LabelLayer", typeof(LabelLayerType))]
        [XmlElement("GeoSerieLayer", typeof(GeoSerieLayerType))]
        [XmlElement("RangeLayer", typeof(RangeLayerType))]
        [XmlElement("SelectionLayer", typeof(SelectionLayerType))]
        [XmlElement("BarChartLayer", typeof(BarChartLayerType))]
        [XmlElement("BackgroundLayer", typeof(BackgroundLayerType))]
        [XmlElement("HierarchyLayer", typeof(HierarchyLayerType))]
        [XmlElement("ImageLayer", typeof(ImageLayerType))]
        public AnalystLayerBase[] Items
        {
            get { return itemsField; }
            set { itemsField = value;
                    RaisePropertyChanged("Items");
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
