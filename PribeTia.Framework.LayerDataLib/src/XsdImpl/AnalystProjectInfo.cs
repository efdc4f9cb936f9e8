using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace PribeTia.Framework.LayerDataLib.XsdImpl
{
    /// <remarks />
    [Serializable]
    [DebuggerStepThrough]
    [XmlRoot(Namespace = "http://schemas.example/AnalystProjectInfoV2.xsd", IsNullable = false)]
    [GeneratedCode("xsd", "4.0.30319.33440")]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://schemas.example/AnalystProjectInfoV2.xsd")]
    public class AnalystProjectInfo:INotifyPropertyChanged
    {
        private AnalystLayerCollectionType designerLayersField;

        private AnalystLayerCollectionType analystLayersField;

        private DesignerProjectInfoType designerProjectInfoField;

        private string versionField;
        /// <remarks />
        public AnalystLayerCollectionType DesignerLayers
        {
            get { return designerLayersField; }
            set {
                    designerLayersField = value;
                    RaisePropertyChanged("DesignerLayers");
                }
        }

        /// <remarks />
        public AnalystLayerCollectionType AnalystLayers
        {
            get { return analystLayersField; }
            set { analystLayersField = value;
                    RaisePropertyChanged("AnalystLayers");
                }
        }

        /// <remarks />
        public DesignerProjectInfoType DesignerProjectInfo
        {
            get { return designerProjectInfoField; }
            set { designerProjectInfoField = value; RaisePropertyChanged("DesignerProjectInfo"); }
        }

        /// <remarks />
        [XmlAttribute]
        public string Version
        {
            get { return versionField; }
            set { versionField = value; RaisePropertyChanged("Version"); }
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
