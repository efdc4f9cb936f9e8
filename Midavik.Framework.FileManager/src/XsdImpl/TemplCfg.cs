using System;
using System.Xml.Serialization;

namespace Midavik.Framework.FileManager.XsdImpl
{
    /// <summary>
    /// Configuration of a map template: the part /templateInfo.xml of the template package.
    /// </summary>
    [Serializable]
    [XmlRoot(IsNullable = false)]
    public class TemplCfg
    {
        public string TemplateName { get; set; }

        /// <summary>
        /// File name of the map project among the files under /MapInfo/.
        /// </summary>
        public string MapProjectName { get; set; }

        public ushort MapId { get; set; }

        /// <summary>
        /// An EPSG code or a WKT text.
        /// </summary>
        public string MapCoordinatesConverionCode { get; set; }

        public string ActiveLayerName { get; set; }

        public string ActivLayerUnitCodeField { get; set; }

        public string ActivLayerUnitNameField { get; set; }

        [XmlArrayItem("LayerInfo", IsNullable = false)]
        public LayerInfoType[] LayersInfo { get; set; }
    }

    [Serializable]
    public class LayerInfoType
    {
        public string LayerName { get; set; }

        [XmlArrayItem("SearchField", IsNullable = false)]
        public SearchFieldType[] SearchFields { get; set; }
    }

    [Serializable]
    public class SearchFieldType
    {
        [XmlAttribute]
        public SearchKindType SearchKind { get; set; }

        [XmlAttribute]
        public string FieldName { get; set; }
    }

    [Serializable]
    public enum SearchKindType
    {
        Code,
        Name
    }
}
