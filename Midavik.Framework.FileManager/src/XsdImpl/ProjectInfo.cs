using System;
using System.Xml.Serialization;

namespace Midavik.Framework.FileManager.XsdImpl
{
    /// <summary>
    /// Project file of the designer: template, level names, data columns and the territory tree.
    /// </summary>
    [Serializable]
    [XmlRoot(IsNullable = false)]
    public class ProjectInfo
    {
        public string TemplateName { get; set; }

        [XmlArrayItem("LevelName")]
        public string[] LevelNames { get; set; }

        [XmlArrayItem("Column", IsNullable = false)]
        public FGColumn[] DataColumns { get; set; }

        public FGNode RootNode { get; set; }
    }

    [Serializable]
    public class FGColumn
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string DisplayText { get; set; }

        [XmlAttribute]
        public string ColumnType { get; set; }
    }

    /// <summary>
    /// A tree node: Values holds its name, colour and node type; AssignedMapUnit a Guid or nothing.
    /// </summary>
    [Serializable]
    public class FGNode
    {
        [XmlArrayItem("Value")]
        public string[] Values { get; set; }

        [XmlAttribute]
        public string AssignedMapUnit { get; set; }

        [XmlArrayItem("Unit", IsNullable = false)]
        public FGUnit[] Units { get; set; }

        [XmlArrayItem("Node", IsNullable = false)]
        public FGNode[] Childs { get; set; }
    }

    [Serializable]
    public class FGUnit
    {
        [XmlAttribute]
        public int UniqueId { get; set; }

        [XmlArrayItem("Value")]
        public decimal[] UnitDataValues { get; set; }
    }
}
