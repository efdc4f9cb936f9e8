namespace PribeTia.Framework.LayerDataLib.XsdImpl
{
    using System;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PieChartLayerType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BarChartLayerType))]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.vendor.example/AnalystProjectInfoV2.xsd")]
    public abstract class ThematicMapChartType : ThematicMapBaseType {
        
        private ThematicMapChartDataDefType[] dataDefinitionsField;
        
        private int chartWidthField;
        
        private int chartHeightField;
        
        private bool holdScaleField;
        
        private bool graduatedField;
        
        [System.Xml.Serialization.XmlArrayItemAttribute("ThematicMapChartDataDef", IsNullable=false)]
        public ThematicMapChartDataDefType[] DataDefinitions {
            get {
                return this.dataDefinitionsField;
            }
            set {
                this.dataDefinitionsField = value;
                this.RaisePropertyChanged("DataDefinitions");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int ChartWidth {
            get {
                return this.chartWidthField;
            }
            set {
                this.chartWidthField = value;
                this.RaisePropertyChanged("ChartWidth");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int ChartHeight {
            get {
                return this.chartHeightField;
            }
            set {
                this.chartHeightField = value;
                this.RaisePropertyChanged("ChartHeight");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool HoldScale {
            get {
                return this.holdScaleField;
            }
            set {
                this.holdScaleField = value;
                this.RaisePropertyChanged("HoldScale");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Graduated {
            get {
                return this.graduatedField;
            }
            set {
                this.graduatedField = value;
                this.RaisePropertyChanged("Graduated");
            }
        }
    }
}
