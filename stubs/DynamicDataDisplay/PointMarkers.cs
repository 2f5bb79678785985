// Stand-in for the Microsoft.Research.DynamicDataDisplay chart library: point markers drawn at a line graph's
// data points.
using System.Windows;
using System.Windows.Media;

namespace Microsoft.Research.DynamicDataDisplay.PointMarkers
{
    public abstract class PointMarker
    {
        /// <summary>
        /// Draws the marker centred on a point in screen coordinates.
        /// </summary>
        public abstract void Render(DrawingContext dc, Point screenPoint);
    }

    public class CirclePointMarker : PointMarker
    {
        public double Size { get; set; } = 5;
        public Brush Fill { get; set; } = Brushes.Black;
        public Pen Pen { get; set; }

        public override void Render(DrawingContext dc, Point screenPoint)
        {
            dc.DrawEllipse(Fill, Pen, screenPoint, Size / 2, Size / 2);
        }
    }
}
