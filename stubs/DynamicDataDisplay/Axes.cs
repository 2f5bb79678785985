// Stand-in for the Microsoft.Research.DynamicDataDisplay chart library: the numeric axes, with ticks at round
// steps, labels and a title.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace Microsoft.Research.DynamicDataDisplay.Charts.Axes
{
    public abstract class NumericAxis : PlotterElement
    {
        protected const double TickLength = 4;
        private string _title;
        private Func<double, string> _labelProvider;

        /// <summary>
        /// Text along the axis; empty draws none.
        /// </summary>
        public string Title
        {
            get { return _title; }
            set { _title = value; InvalidateMeasure(); InvalidateVisual(); }
        }

        /// <summary>
        /// Turns a tick value into its label; unset, the value in at most four significant digits.
        /// </summary>
        public Func<double, string> LabelProvider
        {
            get { return _labelProvider; }
            set { _labelProvider = value; InvalidateVisual(); }
        }

        public string FormatLabel(double value)
        {
            return _labelProvider != null ? _labelProvider(value) : value.ToString("G4", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// The tick values over the visible range drawn along the given length in pixels, a round step (1, 2 or
        /// 5 times a power of ten) apart.
        /// </summary>
        internal abstract IList<double> GetTicks(double length);

        protected static IList<double> Ticks(double min, double max, double length, double spacing)
        {
            List<double> ticks = new List<double>();
            if (!(max > min) || !(length > 0))
            {
                return ticks;
            }
            double raw = (max - min) / Math.Max(1, Math.Floor(length / spacing));
            double power = Math.Pow(10, Math.Floor(Math.Log10(raw)));
            double step = raw / power <= 1 ? power : raw / power <= 2 ? 2 * power : raw / power <= 5 ? 5 * power : 10 * power;
            if (Math.Abs(min / step) > 1e12 || Math.Abs(max / step) > 1e12)
            {
                return ticks;
            }
            for (long i = (long)Math.Ceiling(min / step - 1e-9); i <= (long)Math.Floor(max / step + 1e-9); i++)
            {
                ticks.Add(i * step);
            }
            return ticks;
        }

        protected bool HasTitle
        {
            get { return !string.IsNullOrEmpty(_title); }
        }
    }

    public class HorizontalAxis : NumericAxis
    {
        internal override IList<double> GetTicks(double length)
        {
            return Plotter == null ? new List<double>() : Ticks(Plotter.Visible.XMin, Plotter.Visible.XMax, length, 80);
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            return new Size(0, HasTitle ? 40 : 22);
        }

        protected override void OnRender(DrawingContext dc)
        {
            Pen pen = new Pen(Brushes.Black, 1);
            DataRect visible = Plotter.Visible;
            foreach (double tick in GetTicks(ActualWidth))
            {
                double x = (tick - visible.XMin) / visible.Width * ActualWidth;
                dc.DrawLine(pen, new Point(x, 0), new Point(x, TickLength));
                FormattedText label = MakeText(FormatLabel(tick), Brushes.Black);
                dc.DrawText(label, new Point(x - label.Width / 2, TickLength + 1));
            }
            if (HasTitle)
            {
                FormattedText title = MakeText(Title, Brushes.Black);
                dc.DrawText(title, new Point((ActualWidth - title.Width) / 2, 22));
            }
        }
    }

    /// <summary>
    /// Drawn left of the plot area, or right of it for an injected plotter.
    /// </summary>
    public class VerticalAxis : NumericAxis
    {
        internal override IList<double> GetTicks(double length)
        {
            return Plotter == null ? new List<double>() : Ticks(Plotter.Visible.YMin, Plotter.Visible.YMax, length, 40);
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            return new Size(HasTitle ? 68 : 50, 0);
        }

        protected override void OnRender(DrawingContext dc)
        {
            bool right = Plotter is InjectedPlotter;
            double edge = right ? 0 : ActualWidth, sign = right ? 1 : -1;
            Pen pen = new Pen(Brushes.Black, 1);
            DataRect visible = Plotter.Visible;
            foreach (double tick in GetTicks(ActualHeight))
            {
                double y = ActualHeight - (tick - visible.YMin) / visible.Height * ActualHeight;
                dc.DrawLine(pen, new Point(edge, y), new Point(edge + sign * TickLength, y));
                FormattedText label = MakeText(FormatLabel(tick), Brushes.Black);
                double x = right ? TickLength + 2 : edge - TickLength - 2 - label.Width;
                dc.DrawText(label, new Point(x, y - label.Height / 2));
            }
            if (HasTitle)
            {
                FormattedText title = MakeText(Title, Brushes.Black);
                Point at = right ? new Point(ActualWidth - 2, (ActualHeight - title.Width) / 2) : new Point(2, (ActualHeight + title.Width) / 2);
                dc.PushTransform(new RotateTransform(right ? 90 : -90, at.X, at.Y));
                dc.DrawText(title, at);
                dc.Pop();
            }
        }
    }
}
