/*
 * Converts an angle in radians to degrees; π radians gives 180.
 */
using System;

namespace FilterPro.Common.Mathematics
{
    public static class RadiansConverter
    {
        public static double ConvertRadiansToDegrees(double radians)
        {
            return radians * 180 / Math.PI;
        }
    }
}
