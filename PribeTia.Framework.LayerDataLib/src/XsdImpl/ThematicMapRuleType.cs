using System;
using System.Globalization;
using System.Xml.Serialization;

namespace PribeTia.Framework.LayerDataLib.XsdImpl
{
    /// <summary>
    /// One range of a ranges map: RuleValue is "min:max" in the invariant culture.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.layers.example/AnalystProjectInfoV2.xsd")]
    public class ThematicMapRuleType
    {
        public string RuleValue { get; set; }

        public string RuleLabel { get; set; }

        public ColorType RuleColor { get; set; }

        public int RuleBrushStyle { get; set; }

        /// <summary>
        /// True when the value lies in the range, both ends included.
        /// </summary>
        public bool IsPassed(decimal value)
        {
            string[] bounds = RuleValue.Split(':');
            return decimal.Parse(bounds[0], CultureInfo.InvariantCulture) <= value
                && value <= decimal.Parse(bounds[1], CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// One data row of a chart map: a column or an expression, its colour and legend label.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.layers.example/AnalystProjectInfoV2.xsd")]
    public class ThematicMapChartDataDefType
    {
        public string Definition { get; set; }

        [XmlAttribute]
        public bool IsExpression { get; set; }

        public string Label { get; set; }

        public ColorType DataDefColor { get; set; }
    }
}
