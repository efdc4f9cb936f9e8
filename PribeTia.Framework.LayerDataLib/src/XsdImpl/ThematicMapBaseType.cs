namespace PribeTia.Framework.LayerDataLib.XsdImpl
{
    using System;
    using System.Xml.Serialization;


    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PieChartLayerType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BarChartLayerType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RangeLayerType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ThematicMapChartType))]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.vendor.example/AnalystProjectInfoV2.xsd")]
    public abstract class ThematicMapBaseType : AnalystLayerBase {
        
        private string sourceLayerKeyField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SourceLayerKey {
            get {
                return this.sourceLayerKeyField;
            }
            set {
                this.sourceLayerKeyField = value;
                this.RaisePropertyChanged("SourceLayerKey");
            }
        }
    }
}
