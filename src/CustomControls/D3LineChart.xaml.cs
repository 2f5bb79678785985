/*
 * Plots one or more Y series against the base-10 logarithm of a shared frequency array using
 * DynamicDataDisplay, with an optional second set of series drawn on an InjectedPlotter that has
 * its own vertical scale. A constructor stores the axis data and flags, then DrawPlots builds the
 * graphs and fits the view. Viewport_PropertyChanged copies changes of the main plotter's visible
 * range onto the inner plotter, and FitToView refits both; each detaches that handler while it
 * writes viewports and attaches it again at the end. The context menu and a double-click both lead
 * to FitToView, and CaptureChartImage saves a PNG with the data-follow markers taken off.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.Charts;
using Microsoft.Research.DynamicDataDisplay.Charts.Axes;
using Microsoft.Research.DynamicDataDisplay.Charts.Navigation;
using Microsoft.Research.DynamicDataDisplay.Common;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using Microsoft.Research.DynamicDataDisplay.ViewportConstraints;
using Microsoft.Win32;
using DynamicDataDisplay = Microsoft.Research.DynamicDataDisplay;

namespace FilterProDT.CustomControls
{
    public partial class D3LineChart : UserControl
    {
        /// <summary>
        /// DrawPlots reads _xAxisInfo and enumerates _yAxisInfoList, and only the parameterized
        /// constructors set them, so one of those constructors must be used before DrawPlots is
        /// called.
        /// </summary>
        AxisInfo _xAxisInfo = null;
        IList<AxisInfo> _yAxisInfoList = null;
        /// <summary>
        /// Secondary series; when null or empty DrawPlots adds no InjectedPlotter, and the viewport
        /// handler and FitToView skip their inner-plotter steps.
        /// </summary>
        IList<AxisInfo> _yAxisInfoSecList = null;

        /// <summary>
        /// Read only by DrawPlots, which sets the frequency axis visibility from it; a change made
        /// after DrawPlots takes effect on the next DrawPlots call.
        /// </summary>
        public bool ShowHorizonTalAxis
        {
            get { return _showHorizonTalAxis; }
            set { _showHorizonTalAxis = value; }
        }

        /// <summary>
        /// Read when AddLineGraphs runs, so it must be set before DrawPlots to add or omit the
        /// data-follow markers.
        /// </summary>
        public bool ShowDataPoints
        {
            get { return _showDataPoints; }
            set { _showDataPoints = value; }
        }

        /// <summary>
        /// Copied into plotter.Title by DrawPlots.
        /// </summary>
        public string ChartTitle
        {
            get { return _chartTitle; }
            set { _chartTitle = value; }
        }

        private string _chartTitle = string.Empty;
        bool _showHorizonTalAxis = false;
        bool _showDataPoints = false;

        /// <summary>
        /// xDataSource is shared by every line graph in both plotters; yDataSource is replaced for
        /// each series, so after DrawPlots it refers only to the last one added.
        /// </summary>
        EnumerableDataSource<double> xDataSource;
        EnumerableDataSource<double> yDataSource;
        private CursorCoordinateGraph cursorCoordinator;
        DynamicDataDisplay.DataRect zoomOutConstraint;

        /// <summary>
        /// The cursor shows only its vertical line here; the parameterized constructors turn the
        /// horizontal one on after this runs.
        /// </summary>
        public D3LineChart()
        {
            InitializeComponent();

            cursorCoordinator = new CursorCoordinateGraph();
            cursorCoordinator.ShowHorizontalLine = false;
            cursorCoordinator.ShowVerticalLine = true;
            plotter.Children.Add(cursorCoordinator);

            plotter.Viewport.PropertyChanged += new EventHandler<DynamicDataDisplay.ExtendedPropertyChangedEventArgs>(Viewport_PropertyChanged);

            // Keeps the visible width and height at least 1 in data units. Because x is log10 of
            // frequency, the narrowest x span is one decade, e.g. 100 Hz to 1 kHz.
            plotter.Viewport.Constraints.Add(SetZoomInConstraint(1, 1));
            imgGraphHelp.ToolTip = global::FilterPro.Presenter.Properties.Resources.GRAPH_HELP;
        }

        /// <summary>
        /// Returns the lowest and highest Y among all LineGraph children of the given plotter,
        /// counting only points whose x lies within [xMin, xMax]. With no LineGraph child the list
        /// stays empty and Max throws InvalidOperationException.
        /// </summary>
        private void GetYRange(ChartPlotter plotter, double xMin, double xMax, out double yMin, out double yMax)
        {
            List<double> ylist_pointSource = new List<double>();
            foreach (IPlotterElement e in plotter.Children)
            {
                if (e is LineGraph)
                {
                    LineGraph lineGraph = (e as LineGraph);
                    // The out parameters serve as temporaries here; each graph's pair is added to
                    // the list and the overall extremes are taken after the loop.
                    GetYRange(lineGraph, xMin, xMax, out yMin, out yMax);
                    ylist_pointSource.Add(yMin);
                    ylist_pointSource.Add(yMax);
                }
            }
            yMax = ylist_pointSource.Max();
            yMin = ylist_pointSource.Min();
        }

        private void GetYRange(LineGraph lineGraph, double xMin, double xMax, out double yMin, out double yMax)
        {
            // Both bounds are inclusive and are compared against the points as the data source
            // yields them, which for DrawPlots graphs means log10 frequency, the same scale as
            // viewport x.
            IEnumerable<Point> pts1 = lineGraph.DataSource.GetPoints().Where(p =>
                {
                    if (p.X >= xMin && p.X <= xMax)
                        return true;
                    else
                        return false;
                } );
            DynamicDataDisplay.DataRect _pointSourceBounds = pts1.GetBounds();

            yMin = _pointSourceBounds.YMin;
            yMax = _pointSourceBounds.YMax;
        }

        /// <summary>
        /// Mirrors a change of the main viewport's Visible rectangle onto the first
        /// InjectedPlotter. Panning shifts the inner y range proportionally, a change with y
        /// unchanged copies x only, and a change of both x and y scales the inner y range; a change
        /// of y alone leaves the inner plotter as it is.
        /// </summary>
        private void Viewport_PropertyChanged(object sender, DynamicDataDisplay.ExtendedPropertyChangedEventArgs e)
        {
            // Detached here and reattached as the last step, so no event from the main viewport
            // reaches this handler while it runs.
            plotter.Viewport.PropertyChanged -= new EventHandler<DynamicDataDisplay.ExtendedPropertyChangedEventArgs>(Viewport_PropertyChanged);

            if (e.PropertyName == "Visible")
            {
                DynamicDataDisplay.DataRect oldRect = (DynamicDataDisplay.DataRect)e.OldValue;
                DynamicDataDisplay.DataRect newRect = (DynamicDataDisplay.DataRect)e.NewValue;

                Viewport2DPanningState state = ((Viewport2D)sender).PanningState;
                Viewport2D viewPort2D = (Viewport2D)sender;
                // Vertical shift of the main view, used only in the panning branch.
                double dy = newRect.YMin - oldRect.YMin;

                InjectedPlotter innerplotter = null;
                foreach (IPlotterElement ipe in plotter.Children)
                {
                    if (ipe is InjectedPlotter)
                    {
                        innerplotter = ipe as InjectedPlotter;
                        break;
                    }
                }

                // A visible height of exactly 1 equals the minimum height set by the zoom-in
                // restriction; changes at that height are not mirrored.
                if (plotter.Viewport.Visible.Height != 1)
                {
                    if (state == Viewport2DPanningState.Panning)
                    {
                        if (innerplotter != null)
                        {
                            // The main shift is scaled by the ratio of inner to main heights.
                            // Example: main height 10, inner height 50 and dy = 2 give innerDy = 2
                            // * 50 / 10 = 10; the inner rectangle keeps its height and takes the
                            // new x origin and width.
                            double innerDy = dy * innerplotter.Viewport.Visible.Height / plotter.Visible.Height;
                            innerplotter.Viewport.Visible = new System.Windows.Rect(newRect.XMin, innerplotter.Viewport.Visible.YMin + innerDy, newRect.Width, innerplotter.Viewport.Visible.Height);
                        }
                    }
                    else
                    {
                        // Y unchanged: only the x range moved or was resized, so the inner plotter
                        // takes the main x range and keeps its own y range.
                        if (newRect.YMin == oldRect.YMin && newRect.YMax == oldRect.YMax)
                        {
                            if (innerplotter != null)
                            {
                                innerplotter.Viewport.Visible = new DynamicDataDisplay.DataRect(plotter.Viewport.Visible.XMin, innerplotter.Viewport.Visible.YMin,
                                plotter.Viewport.Visible.Width, innerplotter.Viewport.Visible.Height);
                            }
                        }
                        else if (newRect.XMin != oldRect.XMin || newRect.XMax != oldRect.XMax)
                        {
                            if (newRect.YMin != oldRect.YMin || newRect.YMax != oldRect.YMax)
                            {
                                double yMin = 0, yMax = 0;
                                GetYRange(plotter, newRect.XMin, newRect.XMax, out yMin, out yMax);
                                // Both the inner YMin and its height are multiplied by the main
                                // height ratio. Example: a main height going from 20 to 10 gives
                                // 0.5, so inner YMin 4 and height 40 become 2 and 20.
                                double rateHeight = newRect.Height / oldRect.Height;
                                double w = yMax - yMin;
                                if (innerplotter != null)
                                {
                                    yMin = innerplotter.Viewport.Visible.YMin * rateHeight;
                                    double h = innerplotter.Viewport.Visible.Height * rateHeight;
                                    innerplotter.Viewport.Visible = new DynamicDataDisplay.DataRect(plotter.Viewport.Visible.XMin, yMin,
                                        plotter.Viewport.Visible.Width, h);
                                }
                            }
                        }
                    }
                }
            }

            plotter.Viewport.PropertyChanged += new EventHandler<DynamicDataDisplay.ExtendedPropertyChangedEventArgs>(Viewport_PropertyChanged);
        }

        /// <summary>
        /// Minimum width and height for the visible rectangle, in data units.
        /// </summary>
        private HWZoomInRestriction SetZoomInConstraint(double minResXAxis, double minResYAxis)
        {
            return new HWZoomInRestriction(minResXAxis, minResYAxis);    
        }

        /// <summary>
        /// The arguments form a DataRect by origin and size, so the two range parameters are width
        /// and height. Example: (0, -100, 5, 200) limits the domain to x 0..5, i.e. 1 Hz to 100 kHz
        /// on the log axis, and y -100..100.
        /// </summary>
        public void SetZoomOutConstraint(double xAxisMinValue, double yAxisMinValue, double xAxisMaxRange, double yAxisMaxRange)
        {
            DynamicDataDisplay.DataRect dataRect = new DynamicDataDisplay.DataRect(xAxisMinValue, yAxisMinValue, xAxisMaxRange, yAxisMaxRange);
            this.zoomOutConstraint = dataRect;
            plotter.Viewport.Domain = dataRect;
        }
       
        /// <summary>
        /// The chained this() runs first, so plotter and cursorCoordinator exist before the
        /// horizontal cursor line is turned on.
        /// </summary>
        public D3LineChart(AxisInfo xAxisInfo, IList<AxisInfo> yAxisInfoList, bool showDataPoints, bool showHorizontalAxis)
            : this()
        {
            _xAxisInfo = xAxisInfo;
            _yAxisInfoList = yAxisInfoList;
            _showDataPoints = showDataPoints;
            _showHorizonTalAxis = showHorizontalAxis;
            cursorCoordinator.ShowHorizontalLine = true;
        }

        /// <summary>
        /// Same as the constructor above, plus the secondary series that DrawPlots draws on an
        /// InjectedPlotter.
        /// </summary>
        public D3LineChart(AxisInfo xAxisInfo, IList<AxisInfo> yAxisInfoList, IList<AxisInfo> yAxisInfoSecList, bool showDataPoints, bool showHorizontalAxis)
            : this()
        {
            _xAxisInfo = xAxisInfo;
            _yAxisInfoList = yAxisInfoList;
            _yAxisInfoSecList = yAxisInfoSecList;
            _showDataPoints = showDataPoints;
            _showHorizonTalAxis = showHorizontalAxis;
            cursorCoordinator.ShowHorizontalLine = true;
        }

        /// <summary>
        /// Plots each AxisInfo of the Y list against log10 of the X data (Hz), and those of the secondary list on an
        /// InjectedPlotter whose axis is drawn on the right. With ShowDataPoints each line gets a data-follow marker;
        /// without ShowHorizonTalAxis the frequency axis is hidden. The view is fitted at the end.
        /// </summary>
        public void DrawPlots()
        {
            plotter.Title = _chartTitle;
            plotter.MainHorizontalAxis.Title = _xAxisInfo.AxisTitle;
            // Axis values are log10 of frequency, so each tick is raised back with 10^v before
            // formatting; a tick at 3 is labelled from 1000.
            plotter.MainHorizontalAxis.LabelProvider = v => global::FilterPro.Common.Mathematics.Formatter.ConvertToUserFriendlyValue(
                Math.Pow(10, v).ToString(System.Globalization.CultureInfo.CurrentCulture), global::FilterPro.Common.Enumerations.ElectricalUnitTypes.Frequency);
            plotter.MainHorizontalAxis.Visibility = _showHorizonTalAxis ? Visibility.Visible : Visibility.Collapsed;

            xDataSource = new EnumerableDataSource<double>(_xAxisInfo.AxisDataPoints);
            // Frequencies must be positive: Math.Log10 returns negative infinity for 0 and NaN for
            // a negative value.
            xDataSource.SetXMapping(f => Math.Log10(f));

            // xDataSource must be set before both AddLineGraphs calls, since each series is paired
            // with it.
            AddLineGraphs(plotter, _yAxisInfoList);

            if (_yAxisInfoSecList != null && _yAxisInfoSecList.Count > 0)
            {
                InjectedPlotter innerPlotter = new InjectedPlotter();
                // The inner plotter joins the main plotter before its graphs are added; the
                // viewport handler and FitToView find it by scanning plotter.Children.
                plotter.Children.Add(innerPlotter);
                AddLineGraphs(innerPlotter, _yAxisInfoSecList);
            }

            FitToView();
        }

        /// <summary>
        /// The axis takes the first title given. Data-follow markers always go to the main plotter, where
        /// CaptureChartImage looks for them.
        /// </summary>
        private void AddLineGraphs(ChartPlotter target, IList<AxisInfo> yAxisInfoList)
        {
            foreach (AxisInfo yAxisInfo in yAxisInfoList)
            {
                if (string.IsNullOrEmpty(target.MainVerticalAxis.Title))
                {
                    target.MainVerticalAxis.Title = yAxisInfo.AxisTitle;
                }

                // Each series gets its own y source, combined with the shared x source so its
                // values pair with the frequencies.
                yDataSource = new EnumerableDataSource<double>(yAxisInfo.AxisDataPoints);
                yDataSource.SetYMapping(y => y);
                LineGraph lineGraph = target.AddLineGraph(new CompositeDataSource(xDataSource, yDataSource),
                    yAxisInfo.PlotColor, yAxisInfo.PlotLineThickness, yAxisInfo.AxisLegend);

                if (_showDataPoints)
                {
                    DataFollowChart dataFollowChart = new DataFollowChart(lineGraph);
                    dataFollowChart.MarkerPositionChanged += dataFollowChart_MarkerPositionChanged;
                    // Kept in a list so CaptureChartImage can remove and restore every marker.
                    listDataFollowCharts.Add(dataFollowChart);
                    plotter.Children.Add(dataFollowChart);
                }
            }
        }

        /// <summary>
        /// Fits the view, removes the data-follow markers, renders the whole control at its current
        /// size and 96 DPI, and writes the result as PNG to fullFilePath, replacing any existing
        /// file. The markers are added back in the finally block even when writing fails.
        /// </summary>
        public void CaptureChartImage(string fullFilePath)
        {
            this.FitToView();

            RenderTargetBitmap renderTargetBitmap = new RenderTargetBitmap(
                (int)this.ActualWidth,
                (int)this.ActualHeight,
                96 * 1, // DpiX,
                96 * 1,  // DpiY
                PixelFormats.Pbgra32);

            foreach (DataFollowChart dfc in listDataFollowCharts)
            {
                this.plotter.Children.Remove(dfc);
            }
           
            // Applies the marker removal to the layout before Render, so the markers are absent
            // from the bitmap.
            plotter.UpdateLayout();

            renderTargetBitmap.Render(this);

            PngBitmapEncoder pngImage = new PngBitmapEncoder();
            pngImage.Frames.Add(BitmapFrame.Create(renderTargetBitmap));

            try
            {
                using (Stream fileStream = File.Create(fullFilePath))
                {
                    pngImage.Save(fileStream);
                }
            }
            finally
            {
                // Add Data Follow
                foreach (DataFollowChart dfc in listDataFollowCharts)
                {
                    this.plotter.Children.Add(dfc);
                }
                plotter.UpdateLayout();
            }
        }

        List<DataFollowChart> listDataFollowCharts = new List<DataFollowChart>();

        /// <summary>
        /// Creates the marker's ValueStore on the first move and reuses it afterwards, then sets
        /// its Value entry to the graph's text without the "LineGraph: " prefix, a colon, and the
        /// nearest visible point's Y rounded to two decimals, e.g. 3.14159 becomes 3.14.
        /// </summary>
        void dataFollowChart_MarkerPositionChanged(object sender, EventArgs e)
        {
            var dfc = (DataFollowChart)sender;
            ValueStore stuff;
            if (dfc.FollowDataContext.Data == null)
            {
                stuff = new ValueStore("Value", "Y", "Y1");

                dfc.FollowDataContext.Data = stuff;
            }
            else
            {
                stuff = (ValueStore)dfc.FollowDataContext.Data;
            }

            // An index of -1 means no nearest point, and the previous caption stays.
            if (dfc.ClosestPointIndex != -1)
            {
                Point pt = dfc.PointSource.VisiblePoints[dfc.ClosestPointIndex];
                double yVal = pt.Y;
                yVal = Math.Round(yVal, 2);
                string ycaption = dfc.PointSource.ToString().Replace("LineGraph: ", "") + ":" + yVal.ToString();

                stuff["Value"] = ycaption;
            }
        }

        /// <summary>
        /// Runs on load and on each right-button press. Each call builds a new menu and binds its
        /// command on the plotter in place of the previous one.
        /// </summary>
        private void AddContextMenu()
        {
             // A new command is created on every call, so the binding is replaced along with the
             // menu for the new menu item to find a handler.
             RoutedUICommand fitToViewCommand = new RoutedUICommand("Fit to View", "Fit to View", typeof(ChartCommands));
            ContextMenu menu = new ContextMenu();
            
            MenuItem fitToViewItem = new MenuItem()
            {
                Header = "Fit To View\t",
                ToolTip = "Fit to View",
                Icon = null,
                Command = fitToViewCommand,
                CommandTarget = plotter
            };
            menu.Items.Add(fitToViewItem);
            plotter.ContextMenu = menu;

            // The binding of the previous menu is replaced, so they do not pile up.
            this.plotter.CommandBindings.Remove(fitToViewBinding);
            // The handler is bound on the plotter, which is the menu item's CommandTarget.
            fitToViewBinding = new CommandBinding(fitToViewCommand, FitToViewExecute, FitToViewCanExecute);
            this.plotter.CommandBindings.Add(fitToViewBinding);
        }

        /// <summary>
        /// Binding added by the latest AddContextMenu call; the next call removes it before adding
        /// its own.
        /// </summary>
        CommandBinding fitToViewBinding;

        private void plotter_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            AddContextMenu();
        }

        void FitToViewExecute(object target, ExecutedRoutedEventArgs e)
        {
            FitToView();
            e.Handled = true;
        }
        /// <summary>
        /// Fit to View is always enabled.
        /// </summary>
        void FitToViewCanExecute(object target, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AddContextMenu();
        }

        /// <summary>
        /// Refits both plotters with Viewport_PropertyChanged detached, so these viewport writes
        /// are not mirrored; the handler is reattached at the end.
        /// </summary>
        public void FitToView()
        {
            plotter.Viewport.PropertyChanged -= new EventHandler<DynamicDataDisplay.ExtendedPropertyChangedEventArgs>(Viewport_PropertyChanged);

            plotter.FitToView();
            InjectedPlotter innerplotter = null;
            foreach (IPlotterElement ipe in plotter.Children)
            {
                if (ipe is InjectedPlotter)
                {
                    innerplotter = ipe as InjectedPlotter;
                    break;
                }
            }

            if (innerplotter != null)
            {
                innerplotter.FitToView();
                // Unless the inner height is exactly 1, the inner plotter keeps its fitted y range
                // and takes the main plotter's x range.
                if (innerplotter.Viewport.Visible.Height != 1)
                {
                    innerplotter.Viewport.Visible = new DynamicDataDisplay.DataRect(plotter.Viewport.Visible.XMin, innerplotter.Viewport.Visible.YMin,
                        plotter.Viewport.Visible.Width, innerplotter.Viewport.Visible.Height);
                }
                else
                {
                    // Manual fit: x over all main graphs, y over main points within that x range,
                    // then both sizes enlarged by 7.5% from the lower-left corner. Example: x 1..5
                    // and y -40..0 give w = 4 and h = 40, and a visible rectangle from (1, -40)
                    // with width 4.3 and height 43.
                    double yMin = 0, yMax = 0, xMin = 0, xMax = 0;
                    double zoom = 1.075;
                    GetXRange(plotter, out xMin, out xMax);
                    double w = xMax - xMin;
                    GetYRange(plotter, xMin, xMax, out yMin, out yMax);
                    double h = yMax - yMin;
                    plotter.Viewport.Visible = new Rect(xMin, yMin, w * zoom, h * zoom);

                    // The inner y range uses all inner points, with the same x origin and width as
                    // the main view.
                    GetYRange(innerplotter, out yMin, out yMax);
                    h = yMax - yMin;
                    innerplotter.Viewport.Visible = new Rect(xMin, yMin, w * zoom, h * zoom);
                }
            }

            Thread.Sleep(50);
           
            plotter.Viewport.PropertyChanged += new EventHandler<DynamicDataDisplay.ExtendedPropertyChangedEventArgs>(Viewport_PropertyChanged);
        }

        /// <summary>
        /// Sorting the endpoints puts the overall minimum first and the maximum last. With no
        /// LineGraph child the list is empty and indexing it throws ArgumentOutOfRangeException.
        /// </summary>
        private void GetXRange(ChartPlotter plotter, out double xMin, out double xMax)
        {
            List<double> xlist_pointSource = new List<double>();
            foreach (IPlotterElement e in plotter.Children)
            {
                if (e is LineGraph)
                {
                    LineGraph _lineChart = (e as LineGraph);
                    DynamicDataDisplay.DataRect _pointSourceBounds = _lineChart.DataSource.GetPoints().GetBounds();
                    xlist_pointSource.Add(_pointSourceBounds.XMin);
                    xlist_pointSource.Add(_pointSourceBounds.XMax);
                }
            }
            xlist_pointSource.Sort();
            xMin = xlist_pointSource[0];
            xMax = xlist_pointSource[xlist_pointSource.Count - 1];
        }

        /// <summary>
        /// Unlike the main-plotter overload, this one takes every point, with no x filter.
        /// </summary>
        private void GetYRange(InjectedPlotter _innerplotter, out double yMin, out double yMax)
        {
            List<double> ylist_pointSource = new List<double>();
            foreach (IPlotterElement e in _innerplotter.Children)
            {
                if (e is LineGraph)
                {
                    LineGraph _lineChart = (e as LineGraph);
                    DynamicDataDisplay.DataRect _pointSourceBounds = _lineChart.DataSource.GetPoints().GetBounds();
                    ylist_pointSource.Add(_pointSourceBounds.YMin);
                    ylist_pointSource.Add(_pointSourceBounds.YMax);
                }
            }
            ylist_pointSource.Sort();
            yMin = ylist_pointSource[0];
            yMax = ylist_pointSource[ylist_pointSource.Count - 1];
        }

        private void plotter_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            this.FitToView();
        }
    }

    /// <summary>
    /// Data for one axis: AxisDataPoints holds the frequencies for the x axis or, for a series, the
    /// Y values plotted against them; PlotColor, PlotLineThickness and AxisLegend style the line.
    /// </summary>
    public class AxisInfo
    {
        public string AxisTitle;
        public string AxisLegend;
        public Color PlotColor = Colors.Black;
        public int PlotLineThickness = 1;
        public double[] AxisDataPoints;
    }


    /// <summary>
    /// A date and value pair.
    /// </summary>
    public class TPoint
    {
        private DateTime _X;

        public DateTime X
        {
            get { return _X; }
            set { _X = value; }
        }
        private double _Y;

        public double Y
        {
            get { return _Y; }
            set { _Y = value; }
        }


        public TPoint()
        {
        }

        public TPoint(DateTime x, double y)
        {
            this._X = x;
            this._Y = y;
        }
    }

    /// <summary>
    /// Viewport constraint that enforces a minimum width and height independently; a null minimum
    /// leaves that axis as proposed.
    /// </summary>
    public class HWZoomInRestriction : DynamicDataDisplay.ViewportConstraints.ViewportConstraint
    {
        private double? _minW = null;
        private double? _minH = null;

        public HWZoomInRestriction(double? width, double? height)
        {
            _minW = width;
            _minH = height;
        }
        /// <summary>
        /// Both setters raise the change notification only when the value actually differs.
        /// </summary>
        public double? MinWidth
        {
            get { return _minW; }
            set
            {
                if (_minW != value)
                {
                    _minW = value;
                    RaiseChanged();
                }
            }
        }
        public double? MinHeight
        {
            get { return _minH; }
            set
            {
                if (_minH != value)
                {
                    _minH = value;
                    RaiseChanged();
                }
            }
        }
        /// <summary>
        /// Per axis: a proposed size below the minimum is replaced by the minimum and the previous
        /// origin is kept; otherwise the proposal passes through. Example: MinWidth 1, previous
        /// XMin 2, proposed XMin 2.3 and width 0.4 give XMin 2 and width 1.
        /// </summary>
        public override DynamicDataDisplay.DataRect Apply(DynamicDataDisplay.DataRect previousDataRect, DynamicDataDisplay.DataRect proposedDataRect, DynamicDataDisplay.Viewport2D viewport)
        {
            DynamicDataDisplay.DataRect resultVisible = new DynamicDataDisplay.DataRect();
            if (MinWidth != null)
            {
                if (proposedDataRect.Width < MinWidth)
                {
                    resultVisible.XMin = previousDataRect.XMin;
                    resultVisible.Width = (double)MinWidth;
                }
                else
                {
                    resultVisible.XMin = proposedDataRect.XMin;
                    resultVisible.Width = proposedDataRect.Width;
                }
            }
            else
            {
                resultVisible.XMin = proposedDataRect.XMin;
                resultVisible.Width = proposedDataRect.Width;
            }

            if (MinHeight != null)
            {
                if (proposedDataRect.Height < MinHeight)
                {
                    resultVisible.YMin = previousDataRect.YMin;
                    resultVisible.Height = (double)MinHeight;
                }
                else
                {
                    resultVisible.YMin = proposedDataRect.YMin;
                    resultVisible.Height = proposedDataRect.Height;
                }
            }
            else
            {
                resultVisible.YMin = proposedDataRect.YMin;
                resultVisible.Height = proposedDataRect.Height;
            }

            return resultVisible;
        }
    }

}
