using System;

namespace FilterPro.Common.Mathematics
{
    public static class RadiansConverter
    {
        public static double ConvertRadiansToDegrees(double radians)
        {
            return radians * 180 / Math.PI;
        }

        public static double ConvertDegreesToRadians(double degrees)
        {
            return degrees * Math.PI / 180;
        }
    }
}
