namespace PribeTia.Framework.LayerDataLib.XsdImpl
{
    using System;
    using System.Xml.Serialization;


    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.vendor.example/AnalystProjectInfoV2.xsd")]
    public class PieChartLayerType : ThematicMapChartType {
        public PieChartLayerType() {
            LabelDefinition.AvailableLabelTypes = new ShownLabelType[] {ShownLabelType.Code};
        }
    }
}
