// Stand-in for the Microsoft.Research.DynamicDataDisplay chart library: DataRect, a rectangle in data
// coordinates, and GetBounds over a point sequence.
using System;
using System.Collections.Generic;
using System.Windows;

namespace Microsoft.Research.DynamicDataDisplay
{
    /// <summary>
    /// A rectangle in data coordinates whose Empty has all four values NaN, and IsEmpty is true
    /// when any of them is NaN; the library's DataRect.Empty instead follows WPF's Rect.Empty, with
    /// infinite minimums and a negative infinite width and height.
    /// </summary>
    public struct DataRect
    {
        /// <summary>
        /// The bounds of no points: every coordinate is NaN.
        /// </summary>
        public static readonly DataRect Empty = new DataRect(double.NaN, double.NaN, double.NaN, double.NaN);

        public DataRect(double xMin, double yMin, double width, double height)
        {
            XMin = xMin;
            YMin = yMin;
            Width = width;
            Height = height;
        }

        public double XMin { get; set; }
        public double YMin { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public double XMax { get { return XMin + Width; } }
        public double YMax { get { return YMin + Height; } }
        public bool IsEmpty { get { return double.IsNaN(XMin) || double.IsNaN(YMin) || double.IsNaN(Width) || double.IsNaN(Height); } }

        public static implicit operator DataRect(Rect rect)
        {
            return new DataRect(rect.X, rect.Y, rect.Width, rect.Height);
        }

        internal bool SameAs(DataRect other)
        {
            return XMin == other.XMin && YMin == other.YMin && Width == other.Width && Height == other.Height;
        }

        internal DataRect Union(DataRect other)
        {
            if (IsEmpty)
            {
                return other;
            }
            if (other.IsEmpty)
            {
                return this;
            }
            double xMin = Math.Min(XMin, other.XMin), yMin = Math.Min(YMin, other.YMin);
            return new DataRect(xMin, yMin, Math.Max(XMax, other.XMax) - xMin, Math.Max(YMax, other.YMax) - yMin);
        }
    }

    public static class PointsExtensions
    {
        /// <summary>
        /// The smallest rectangle holding every finite point; DataRect.Empty when there is none.
        /// </summary>
        public static DataRect GetBounds(this IEnumerable<Point> points)
        {
            double xMin = double.PositiveInfinity, yMin = double.PositiveInfinity;
            double xMax = double.NegativeInfinity, yMax = double.NegativeInfinity;
            foreach (Point p in points)
            {
                if (IsFinite(p))
                {
                    xMin = Math.Min(xMin, p.X);
                    xMax = Math.Max(xMax, p.X);
                    yMin = Math.Min(yMin, p.Y);
                    yMax = Math.Max(yMax, p.Y);
                }
            }
            return xMin > xMax ? DataRect.Empty : new DataRect(xMin, yMin, xMax - xMin, yMax - yMin);
        }

        internal static bool IsFinite(Point p)
        {
            return !double.IsNaN(p.X) && !double.IsInfinity(p.X) && !double.IsNaN(p.Y) && !double.IsInfinity(p.Y);
        }
    }
}
