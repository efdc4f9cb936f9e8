/*
 * The static constructor builds a table of 1000 points evenly spaced on the unit circle, once per
 * process.
 */
using System;
using PribeTia.Framework.GisGraphicsInterfaces.Base;

namespace PribeTia.Framework.GisGraphicsLib.Pie
{
    public class PieChart
    {
        private static readonly int _circleTotalPoint;
        private static PointDouble[] _circlePoints;


        static PieChart()
        {
            _circleTotalPoint = 1000;

            _circlePoints = new PointDouble[_circleTotalPoint];

            for (int i = 0; i < _circleTotalPoint; i++)
            {
                // Sine gives x and cosine gives y, so point 0 is (0, 1) and the points run
                // clockwise; point 250 is (1, 0).
                double x = Math.Sin((2 * i * Math.PI) / _circleTotalPoint);
                double y = Math.Cos((2 * i * Math.PI) / _circleTotalPoint);

                _circlePoints[i] = new PointDouble(x, y);
            }
        }
    }
}
