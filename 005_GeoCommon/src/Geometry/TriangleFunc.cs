/*
 * Each function multiplies its degree argument by π/180 and passes the radian value to
 * System.Math.
 */
using System;

namespace Geo.Common
{
    /// <summary>
    /// Trigonometric functions taking angles in degrees.
    /// </summary>
    public static class TriangleFunc
    {
        private const double DegreeToRadian = Math.PI / 180.0;

        public static double Sin(double _degree)
        {
            // For example, Sin(30) turns 30 into about 0.5236 radians and returns about 0.5, as a
            // double.
            return Math.Sin(_degree * DegreeToRadian);
        }

        public static double Cos(double _degree)
        {
            return Math.Cos(_degree * DegreeToRadian);
        }
    }
}
