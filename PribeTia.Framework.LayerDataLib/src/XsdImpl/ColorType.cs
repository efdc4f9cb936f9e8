/*
 * A serialisable colour for the project XML that keeps the four ARGB bytes as XML attributes and
 * compares by value. Equality and hashing both use the packed ARGB integer from GetColor, so equal
 * objects always give the same hash.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace PribeTia.Framework.LayerDataLib.XsdImpl
{
    /// <summary>
    /// A colour of the project file, kept as its ARGB components; two ColorTypes of the same
    /// components are equal.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.layers.example/AnalystProjectInfoV2.xsd")]
    public class ColorType
    {
        public ColorType()
        {
            // XmlSerializer uses this parameterless constructor. It starts as opaque black: alpha
            // 255, red, green and blue 0. An A attribute in the XML overwrites the 255.
            A = 255;
        }

        public ColorType(Color color)
        {
            A = color.A;
            R = color.R;
            G = color.G;
            B = color.B;
        }

        [XmlAttribute]
        public byte A { get; set; }

        [XmlAttribute]
        public byte R { get; set; }

        [XmlAttribute]
        public byte G { get; set; }

        [XmlAttribute]
        public byte B { get; set; }

        public Color GetColor()
        {
            return Color.FromArgb(A, R, G, B);
        }

        public override bool Equals(object obj)
        {
            var other = obj as ColorType;
            // Compares the packed ARGB integers, so a ColorType is never equal to a Color or an
            // object of any other type.
            return other != null && GetColor().ToArgb() == other.GetColor().ToArgb();
        }

        public override int GetHashCode()
        {
            return GetColor().ToArgb();
        }

        public static bool operator ==(ColorType left, ColorType right)
        {
            // Two nulls are equal. A null on the left with a non-null right is not, and a null
            // right goes to Equals, which returns false.
            return ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right);
        }

        public static bool operator !=(ColorType left, ColorType right)
        {
            return !(left == right);
        }
    }
}
