/*
 * Classes that XmlSerializer maps to the designer part of the project file. A settings root holds
 * the template name, the level names and a root territory node. Each node is recursive: its
 * children are further nodes, and its units carry shape ids.
 */
using System;
using System.Xml.Serialization;

namespace PribeTia.Framework.LayerDataLib.XsdImpl
{
    /// <summary>
    /// The project's template, level names, territory tree and raster map settings.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.layers.example/AnalystProjectInfoV2.xsd")]
    public class DesignerProjectInfoType
    {
        public string TemplateName { get; set; }

        [XmlArrayItem("LevelName")]
        public string[] LevelNames { get; set; }

        public NodeType RootNode { get; set; }

        public GoogleMapTypeType GoogleMapType { get; set; }

        public bool ShowGoogleMapLabels { get; set; }

        public bool AutoRefreshRasterMap { get; set; }

        /// <summary>
        /// Under the XmlSerializer convention, AutoRefreshRasterMap is written only when this is
        /// true, and reading the element sets it to true. False means the value was absent.
        /// </summary>
        [XmlIgnore]
        public bool AutoRefreshRasterMapSpecified { get; set; }
    }

    /// <summary>
    /// A territory node: AssignedType is a TreeNodeType name, AssignedMapUnit a Guid or "".
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.layers.example/AnalystProjectInfoV2.xsd")]
    public class NodeType
    {
        [XmlAttribute]
        public string Name { get; set; }

        public ColorType NodeColor { get; set; }

        [XmlAttribute]
        public string AssignedType { get; set; }

        [XmlAttribute]
        public string AssignedMapUnit { get; set; }

        /// <summary>
        /// With IsNullable false, XmlSerializer writes no element for a null entry instead of
        /// writing a nil element.
        /// </summary>
        [XmlArrayItem("Unit", IsNullable = false)]
        public UnitType[] Units { get; set; }

        [XmlArrayItem("Node", IsNullable = false)]
        public NodeType[] Children { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://www.layers.example/AnalystProjectInfoV2.xsd")]
    public class UnitType
    {
        [XmlAttribute]
        public int UniqueId { get; set; }
    }
}
