// Stand-in for the Microsoft.Research.DynamicDataDisplay chart library: CursorCoordinateGraph, cursor lines over
// the plot area with the coordinates under the mouse.
using System.Windows;
using System.Windows.Media;

namespace Microsoft.Research.DynamicDataDisplay.Charts.Navigation
{
    public class CursorCoordinateGraph : PlotterElement, IMouseTracker
    {
        private Point? _position;

        public CursorCoordinateGraph()
        {
            ShowHorizontalLine = true;
            ShowVerticalLine = true;
        }

        public bool ShowHorizontalLine { get; set; }
        public bool ShowVerticalLine { get; set; }

        void IMouseTracker.MouseAt(Point? position)
        {
            _position = position;
            InvalidateVisual();
        }

        /// <summary>
        /// The labels use the formats of the plotter's main axes.
        /// </summary>
        protected override void OnRender(DrawingContext dc)
        {
            if (_position == null || Plotter == null)
            {
                return;
            }
            Point p = _position.Value;
            Pen pen = new Pen(Brushes.DimGray, 1) { DashStyle = DashStyles.Dash };
            Point data = Plotter.Viewport.ScreenToData(p, RenderSize);
            if (ShowVerticalLine)
            {
                dc.DrawLine(pen, new Point(p.X, 0), new Point(p.X, RenderSize.Height));
                dc.DrawText(MakeText(Plotter.MainHorizontalAxis.FormatLabel(data.X), Brushes.DimGray), new Point(p.X + 3, RenderSize.Height - 16));
            }
            if (ShowHorizontalLine)
            {
                dc.DrawLine(pen, new Point(0, p.Y), new Point(RenderSize.Width, p.Y));
                dc.DrawText(MakeText(Plotter.MainVerticalAxis.FormatLabel(data.Y), Brushes.DimGray), new Point(3, p.Y - 16));
            }
        }
    }
}
