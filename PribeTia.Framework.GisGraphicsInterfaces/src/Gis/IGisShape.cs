/*
 * Shape built up through calls that add parts and points, with a color, a centroid point and a
 * Guid id.
 */
using System;
using System.Drawing;
using PribeTia.Framework.GisGraphicsInterfaces.Base;

namespace PribeTia.Framework.GisGraphicsInterfaces.Gis
{
    public interface IGisShape
    {
        void AddPart();
        void AddPoint(double x, double y);
        void SetColor(Color color);
        PointDouble Centroid();
        Guid ShapeId { get; }
    }
}
