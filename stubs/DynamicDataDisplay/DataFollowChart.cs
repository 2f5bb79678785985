// Stand-in for the Microsoft.Research.DynamicDataDisplay chart library: DataFollowChart, a marker that follows
// the mouse along a line graph, snapping to the visible data point nearest in X.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace Microsoft.Research.DynamicDataDisplay.Charts
{
    /// <summary>
    /// Holds the object whose text the marker shows.
    /// </summary>
    public class DataFollowContext
    {
        public object Data { get; set; }
    }

    public class DataFollowChart : PlotterElement, IMouseTracker
    {
        private Point? _marker;

        /// <summary>
        /// The marker works in the viewport of the graph's own plotter, so it may be added to the main plotter
        /// for a graph of an injected plotter.
        /// </summary>
        public DataFollowChart(LineGraph pointSource)
        {
            if (pointSource == null)
            {
                throw new ArgumentNullException("pointSource");
            }
            PointSource = pointSource;
            ClosestPointIndex = -1;
            FollowDataContext = new DataFollowContext();
        }

        public LineGraph PointSource { get; private set; }

        /// <summary>
        /// Index in PointSource.VisiblePoints of the marked point; -1 when there is none.
        /// </summary>
        public int ClosestPointIndex { get; private set; }

        public DataFollowContext FollowDataContext { get; private set; }

        /// <summary>
        /// Raised after each move of the mouse over the plot area, once ClosestPointIndex is updated; the marker
        /// then shows FollowDataContext.Data as text (or the point's Y value while Data is null).
        /// </summary>
        public event EventHandler MarkerPositionChanged;

        void IMouseTracker.MouseAt(Point? position)
        {
            ChartPlotter owner = PointSource.Plotter;
            if (position == null || owner == null || RenderSize.Width <= 0 || RenderSize.Height <= 0)
            {
                return;
            }
            double x = owner.Viewport.ScreenToData(position.Value, RenderSize).X;
            IList<Point> points = PointSource.VisiblePoints;
            int closest = -1;
            for (int i = 0; i < points.Count; i++)
            {
                if (closest < 0 || Math.Abs(points[i].X - x) < Math.Abs(points[closest].X - x))
                {
                    closest = i;
                }
            }
            ClosestPointIndex = closest;
            _marker = closest < 0 ? (Point?)null : points[closest];
            EventHandler handler = MarkerPositionChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
            InvalidateVisual();
        }

        protected override void OnRender(DrawingContext dc)
        {
            ChartPlotter owner = PointSource.Plotter;
            if (_marker == null || owner == null)
            {
                return;
            }
            Point s = owner.Viewport.DataToScreen(_marker.Value, RenderSize);
            dc.DrawEllipse(Brushes.White, new Pen(PointSource.Stroke, 2), s, 4, 4);
            object data = FollowDataContext.Data;
            FormattedText text = MakeText(data != null ? data.ToString() : _marker.Value.Y.ToString("G4", CultureInfo.CurrentCulture), Brushes.Black);
            Rect box = new Rect(s.X + 6, s.Y - text.Height - 6, text.Width + 6, text.Height + 2);
            dc.DrawRectangle(Brushes.White, new Pen(PointSource.Stroke, 1), box);
            dc.DrawText(text, new Point(box.X + 3, box.Y + 1));
        }
    }
}
