using System;
using System.Drawing;
using System.Xml.Serialization;

namespace PribeTia.Framework.LayerDataLib.XsdImpl
{
    /// <summary>
    /// How the labels of a layer are shown: which label, its font, colour, background, position
    /// (a GisLabelPositions value) and truncation.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.layers.example/AnalystProjectInfoV2.xsd")]
    public class LabelDefinitionType
    {
        private ShownLabelType shownLabelField;

        public LabelDefinitionType()
        {
            AvailableLabelTypes = new ShownLabelType[0];
            FontDefinition = FontSerializer.Font2String(SystemFonts.DefaultFont);
            FontColor = new ColorType(Color.Black);
            Position = 0x10;
            LabelTruncLenght = 10;
        }

        public ShownLabelType[] AvailableLabelTypes { get; set; }

        /// <summary>
        /// Turning the labels off keeps the label shown before in LastShownLabel.
        /// </summary>
        public ShownLabelType ShownLabel
        {
            get { return shownLabelField; }
            set
            {
                if (value == ShownLabelType.None && shownLabelField != ShownLabelType.None)
                    LastShownLabel = shownLabelField;
                shownLabelField = value;
            }
        }

        public ShownLabelType LastShownLabel { get; set; }

        public int Position { get; set; }

        public string FontDefinition { get; set; }

        public ColorType FontColor { get; set; }

        public LabelBackgroundType LabelBackground { get; set; }

        public LabelShowStyleType LabelShowStyle { get; set; }

        public int LabelTruncLenght { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://www.layers.example/AnalystProjectInfoV2.xsd")]
    public class LabelShiftDefType
    {
    }
}
