/*
 * Mutable value type, so a copy is independent: changing its X or Y leaves the original unchanged.
 */
namespace PribeTia.Framework.GisGraphicsInterfaces.Base
{
    public struct PointDouble
    {
        public double X;
        public double Y;

        public PointDouble(double x, double y)
        {
            X = x;
            Y = y;
        }
    }
}
