// Stand-in for the Microsoft.Research.DynamicDataDisplay chart library: ChartPlotter, the chart control, with the
// InjectedPlotter (a second Y axis over the same plot area), the element contract and a plain renderer.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Research.DynamicDataDisplay.Charts.Axes;
using Microsoft.Research.DynamicDataDisplay.DataSources;

namespace Microsoft.Research.DynamicDataDisplay
{
    /// <summary>
    /// Something shown in a plotter's plot area (added through ChartPlotter.Children).
    /// </summary>
    public interface IPlotterElement
    {
        /// <summary>
        /// This stub's contract takes a ChartPlotter and has no Plotter property. The library's
        /// contract takes the base Plotter type and also exposes the attached plotter.
        /// </summary>
        void OnPlotterAttached(ChartPlotter plotter);
        void OnPlotterDetaching(ChartPlotter plotter);
    }

    /// <summary>
    /// Owner type of the chart's routed commands.
    /// </summary>
    public static class ChartCommands
    {
    }

    /// <summary>
    /// An element that draws itself over the whole plot area, in the data coordinates of its plotter's viewport.
    /// </summary>
    public abstract class PlotterElement : FrameworkElement, IPlotterElement
    {
        protected PlotterElement()
        {
            IsHitTestVisible = false;
        }

        public ChartPlotter Plotter { get; private set; }

        public virtual void OnPlotterAttached(ChartPlotter plotter)
        {
            Plotter = plotter;
            InvalidateVisual();
        }

        public virtual void OnPlotterDetaching(ChartPlotter plotter)
        {
            Plotter = null;
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            InvalidateVisual();
        }

        protected FormattedText MakeText(string text, Brush brush)
        {
            return new FormattedText(text ?? string.Empty, CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                new Typeface("Segoe UI"), 11, brush, VisualTreeHelper.GetDpi(this).PixelsPerDip);
        }
    }

    /// <summary>
    /// The chart: a plot area holding the Children, the main axes left and below, the axes of injected plotters
    /// on the right and an optional title above. Dragging with the left button pans, the wheel zooms.
    /// </summary>
    public class ChartPlotter : ContentControl
    {
        internal readonly Grid CentralGrid = new Grid { ClipToBounds = true };
        internal readonly StackPanel RightAxes = new StackPanel { Orientation = Orientation.Horizontal };
        private readonly TextBlock _title = new TextBlock { FontSize = 14, FontWeight = FontWeights.Bold, HorizontalAlignment = HorizontalAlignment.Center, Visibility = Visibility.Collapsed };
        private Point? _panStart;
        private DataRect _panVisible;

        public ChartPlotter()
        {
            HorizontalContentAlignment = HorizontalAlignment.Stretch;
            VerticalContentAlignment = VerticalAlignment.Stretch;
            Viewport = new Viewport2D(this);
            Children = new PlotterChildren(this);
            MainHorizontalAxis = new HorizontalAxis();
            MainVerticalAxis = new VerticalAxis();
            MainHorizontalAxis.OnPlotterAttached(this);
            MainVerticalAxis.OnPlotterAttached(this);
            if (this is InjectedPlotter)
            {
                IsHitTestVisible = false;
                Content = CentralGrid;
                return;
            }

            CentralGrid.Background = Brushes.White;
            AddDecoration(new AxisGrid(), -1);
            AddDecoration(new Legend(), 1000);
            CentralGrid.MouseLeftButtonDown += CentralGrid_MouseLeftButtonDown;
            CentralGrid.MouseMove += CentralGrid_MouseMove;
            CentralGrid.MouseLeftButtonUp += CentralGrid_MouseLeftButtonUp;
            CentralGrid.MouseLeave += (s, e) => NotifyMouse(null);
            CentralGrid.MouseWheel += CentralGrid_MouseWheel;

            Grid layout = new Grid();
            layout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            layout.ColumnDefinitions.Add(new ColumnDefinition());
            layout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            layout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            layout.RowDefinitions.Add(new RowDefinition());
            layout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            Place(layout, _title, 0, 1);
            Place(layout, MainVerticalAxis, 1, 0);
            Place(layout, CentralGrid, 1, 1);
            Place(layout, new Border { BorderBrush = Brushes.Gray, BorderThickness = new Thickness(1), IsHitTestVisible = false }, 1, 1);
            Place(layout, RightAxes, 1, 2);
            Place(layout, MainHorizontalAxis, 2, 1);
            Content = new Border { Background = Brushes.White, Padding = new Thickness(4, 8, 16, 4), Child = layout };
        }

        /// <summary>
        /// The plot elements: LineGraph, DataFollowChart, CursorCoordinateGraph, InjectedPlotter.
        /// </summary>
        public Collection<IPlotterElement> Children { get; private set; }

        public Viewport2D Viewport { get; private set; }

        public DataRect Visible
        {
            get { return Viewport.Visible; }
        }

        public HorizontalAxis MainHorizontalAxis { get; private set; }

        /// <summary>
        /// The Y axis; an injected plotter's is drawn on the right of its parent's plot area.
        /// </summary>
        public VerticalAxis MainVerticalAxis { get; private set; }

        /// <summary>
        /// Text above the plot area; empty hides it.
        /// </summary>
        public string Title
        {
            get { return _title.Text; }
            set
            {
                _title.Text = value;
                _title.Visibility = string.IsNullOrEmpty(value) ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        internal ChartPlotter ParentPlotter { get; set; }

        internal ChartPlotter Root
        {
            get { return ParentPlotter == null ? this : ParentPlotter.Root; }
        }

        /// <summary>
        /// Adds a line graph of the data source drawn with the colour and thickness; the description is its
        /// legend entry.
        /// </summary>
        public LineGraph AddLineGraph(IPointDataSource dataSource, Color color, double thickness, string description)
        {
            LineGraph graph = new LineGraph(dataSource)
            {
                Stroke = new SolidColorBrush(color),
                StrokeThickness = thickness,
                Description = description
            };
            Children.Add(graph);
            return graph;
        }

        /// <summary>
        /// Shows the bounds of this plotter's own line graphs (not those of injected plotters), with 5% room
        /// above and below. A zero width or height becomes 1.
        /// </summary>
        public void FitToView()
        {
            DataRect bounds = DataRect.Empty;
            foreach (LineGraph graph in Children.OfType<LineGraph>())
            {
                if (graph.DataSource != null)
                {
                    bounds = bounds.Union(graph.DataSource.GetPoints().GetBounds());
                }
            }
            if (bounds.IsEmpty)
            {
                return;
            }
            if (bounds.Width <= 0)
            {
                bounds = new DataRect(bounds.XMin - 0.5, bounds.YMin, 1, bounds.Height);
            }
            bounds = bounds.Height <= 0
                ? new DataRect(bounds.XMin, bounds.YMin - 0.5, bounds.Width, 1)
                : new DataRect(bounds.XMin, bounds.YMin - bounds.Height * 0.05, bounds.Width, bounds.Height * 1.1);
            Viewport.Visible = bounds;
        }

        internal void InvalidatePlot()
        {
            foreach (UIElement element in CentralGrid.Children)
            {
                element.InvalidateVisual();
                var plotter = element as ChartPlotter;
                if (plotter != null)
                {
                    plotter.InvalidatePlot();
                }
            }
            MainHorizontalAxis.InvalidateVisual();
            MainVerticalAxis.InvalidateVisual();
        }

        internal IEnumerable<LineGraph> AllLineGraphs()
        {
            foreach (IPlotterElement element in Children)
            {
                if (element is LineGraph)
                {
                    yield return (LineGraph)element;
                }
                else if (element is ChartPlotter)
                {
                    foreach (LineGraph graph in ((ChartPlotter)element).AllLineGraphs())
                    {
                        yield return graph;
                    }
                }
            }
        }

        private void NotifyMouse(Point? position)
        {
            foreach (IPlotterElement element in Children)
            {
                var tracker = element as IMouseTracker;
                if (tracker != null)
                {
                    tracker.MouseAt(position);
                }
                var plotter = element as ChartPlotter;
                if (plotter != null)
                {
                    plotter.NotifyMouse(position);
                }
            }
        }

        private void AddDecoration(PlotterElement element, int zIndex)
        {
            Panel.SetZIndex(element, zIndex);
            CentralGrid.Children.Add(element);
            element.OnPlotterAttached(this);
        }

        private static void Place(Grid grid, UIElement element, int row, int column)
        {
            Grid.SetRow(element, row);
            Grid.SetColumn(element, column);
            grid.Children.Add(element);
        }

        private void CentralGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _panStart = e.GetPosition(CentralGrid);
            _panVisible = Viewport.Visible;
            CentralGrid.CaptureMouse();
        }

        private void CentralGrid_MouseMove(object sender, MouseEventArgs e)
        {
            Point position = e.GetPosition(CentralGrid);
            Size size = CentralGrid.RenderSize;
            if (_panStart != null && size.Width > 0 && size.Height > 0)
            {
                Viewport.PanningState = Viewport2DPanningState.Panning;
                double dx = (position.X - _panStart.Value.X) / size.Width * _panVisible.Width;
                double dy = (position.Y - _panStart.Value.Y) / size.Height * _panVisible.Height;
                Viewport.Visible = new DataRect(_panVisible.XMin - dx, _panVisible.YMin + dy, _panVisible.Width, _panVisible.Height);
            }
            NotifyMouse(position);
        }

        private void CentralGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _panStart = null;
            Viewport.PanningState = Viewport2DPanningState.NotPanning;
            CentralGrid.ReleaseMouseCapture();
        }

        private void CentralGrid_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Size size = CentralGrid.RenderSize;
            if (size.Width <= 0 || size.Height <= 0)
            {
                return;
            }
            double f = e.Delta > 0 ? 1 / 1.2 : 1.2;
            Point at = Viewport.ScreenToData(e.GetPosition(CentralGrid), size);
            DataRect v = Viewport.Visible;
            Viewport.Visible = new DataRect(at.X - (at.X - v.XMin) * f, at.Y - (at.Y - v.YMin) * f, v.Width * f, v.Height * f);
            e.Handled = true;
        }

        private sealed class PlotterChildren : Collection<IPlotterElement>
        {
            private readonly ChartPlotter _owner;

            public PlotterChildren(ChartPlotter owner)
            {
                _owner = owner;
            }

            protected override void InsertItem(int index, IPlotterElement item)
            {
                base.InsertItem(index, item);
                Attach(item);
            }

            protected override void RemoveItem(int index)
            {
                Detach(this[index]);
                base.RemoveItem(index);
            }

            private void Attach(IPlotterElement item)
            {
                if (item is UIElement)
                {
                    _owner.CentralGrid.Children.Add((UIElement)item);
                }
                item.OnPlotterAttached(_owner);
                _owner.Root.InvalidatePlot();
            }

            private void Detach(IPlotterElement item)
            {
                item.OnPlotterDetaching(_owner);
                if (item is UIElement)
                {
                    _owner.CentralGrid.Children.Remove((UIElement)item);
                }
                _owner.Root.InvalidatePlot();
            }
        }
    }

    /// <summary>
    /// A plotter with its own viewport and Y axis laid over its parent's plot area (added to the parent's
    /// Children); its axis is drawn on the parent's right. It takes no mouse input of its own.
    /// </summary>
    public class InjectedPlotter : ChartPlotter, IPlotterElement
    {
        public void OnPlotterAttached(ChartPlotter plotter)
        {
            ParentPlotter = plotter;
            plotter.RightAxes.Children.Add(MainVerticalAxis);
        }

        public void OnPlotterDetaching(ChartPlotter plotter)
        {
            plotter.RightAxes.Children.Remove(MainVerticalAxis);
            ParentPlotter = null;
        }
    }

    /// <summary>
    /// Implemented by elements that follow the mouse over the plot area (null when it leaves).
    /// </summary>
    internal interface IMouseTracker
    {
        void MouseAt(Point? position);
    }

    /// <summary>
    /// Light grid lines at the ticks of the main axes.
    /// </summary>
    internal sealed class AxisGrid : PlotterElement
    {
        protected override void OnRender(DrawingContext dc)
        {
            Pen pen = new Pen(Brushes.Gainsboro, 1);
            Viewport2D viewport = Plotter.Viewport;
            foreach (double x in Plotter.MainHorizontalAxis.GetTicks(RenderSize.Width))
            {
                double sx = viewport.DataToScreen(new Point(x, 0), RenderSize).X;
                dc.DrawLine(pen, new Point(sx, 0), new Point(sx, RenderSize.Height));
            }
            foreach (double y in Plotter.MainVerticalAxis.GetTicks(RenderSize.Height))
            {
                double sy = viewport.DataToScreen(new Point(0, y), RenderSize).Y;
                dc.DrawLine(pen, new Point(0, sy), new Point(RenderSize.Width, sy));
            }
        }
    }

    /// <summary>
    /// The descriptions of all line graphs, injected plotters' included, in the top right corner.
    /// </summary>
    internal sealed class Legend : PlotterElement
    {
        protected override void OnRender(DrawingContext dc)
        {
            List<LineGraph> graphs = Plotter.AllLineGraphs().Where(g => !string.IsNullOrEmpty(g.Description)).ToList();
            if (graphs.Count == 0)
            {
                return;
            }
            List<FormattedText> texts = graphs.Select(g => MakeText(g.Description, Brushes.Black)).ToList();
            double width = texts.Max(t => t.Width) + 36, left = RenderSize.Width - width - 8;
            dc.DrawRectangle(Brushes.White, new Pen(Brushes.Gray, 1), new Rect(left, 8, width, texts.Count * 16 + 6));
            for (int i = 0; i < graphs.Count; i++)
            {
                double y = 14 + i * 16;
                dc.DrawLine(new Pen(graphs[i].Stroke, Math.Min(graphs[i].StrokeThickness, 4)), new Point(left + 5, y + 7), new Point(left + 27, y + 7));
                dc.DrawText(texts[i], new Point(left + 32, y));
            }
        }
    }
}
