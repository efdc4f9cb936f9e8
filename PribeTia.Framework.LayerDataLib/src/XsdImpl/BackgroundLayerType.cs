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
    [GeneratedCode("xsd", "4.0.30319.33440")]
    [XmlType(Namespace = "http://schemas.example/AnalystProjectInfoV2.xsd")]
    [DesignerCategory("code")]
    public class BackgroundLayerType : AnalystLayerBase
    {
    }
}
