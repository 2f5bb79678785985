// Stand-in for the Microsoft.Research.DynamicDataDisplay chart library: LineGraph, a data source drawn as one
// polyline in its plotter's viewport.
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Microsoft.Research.DynamicDataDisplay.DataSources;

namespace Microsoft.Research.DynamicDataDisplay
{
    public class LineGraph : PlotterElement
    {
        private readonly IPointDataSource _dataSource;
        private Brush _stroke = Brushes.Black;
        private double _strokeThickness = 1;

        public LineGraph(IPointDataSource dataSource)
        {
            _dataSource = dataSource;
        }

        public IPointDataSource DataSource
        {
            get { return _dataSource; }
        }

        public Brush Stroke
        {
            get { return _stroke; }
            set { _stroke = value; InvalidateVisual(); }
        }

        public double StrokeThickness
        {
            get { return _strokeThickness; }
            set { _strokeThickness = value; InvalidateVisual(); }
        }

        /// <summary>
        /// The legend text.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// The data points inside the plotter's visible rectangle, in data order.
        /// </summary>
        public IList<Point> VisiblePoints
        {
            get
            {
                if (_dataSource == null)
                {
                    return new List<Point>();
                }
                IEnumerable<Point> points = _dataSource.GetPoints().Where(PointsExtensions.IsFinite);
                if (Plotter != null)
                {
                    DataRect v = Plotter.Viewport.Visible;
                    points = points.Where(p => p.X >= v.XMin && p.X <= v.XMax && p.Y >= v.YMin && p.Y <= v.YMax);
                }
                return points.ToList();
            }
        }

        public override string ToString()
        {
            return "LineGraph: " + Description;
        }

        /// <summary>
        /// A point that is not finite breaks the line.
        /// </summary>
        protected override void OnRender(DrawingContext dc)
        {
            if (Plotter == null || _dataSource == null)
            {
                return;
            }
            StreamGeometry geometry = new StreamGeometry();
            using (StreamGeometryContext context = geometry.Open())
            {
                bool open = false;
                foreach (Point p in _dataSource.GetPoints())
                {
                    if (!PointsExtensions.IsFinite(p))
                    {
                        open = false;
                        continue;
                    }
                    Point s = Plotter.Viewport.DataToScreen(p, RenderSize);
                    if (open)
                    {
                        context.LineTo(s, true, true);
                    }
                    else
                    {
                        context.BeginFigure(s, false, false);
                        open = true;
                    }
                }
            }
            geometry.Freeze();
            dc.DrawGeometry(null, new Pen(_stroke, _strokeThickness) { LineJoin = PenLineJoin.Round }, geometry);
        }
    }
}
