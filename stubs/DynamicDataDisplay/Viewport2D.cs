// Stand-in for the Microsoft.Research.DynamicDataDisplay chart library: Viewport2D, the visible data rectangle of
// a plotter, bounded by its constraints and its Domain, and the change event it raises.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using Microsoft.Research.DynamicDataDisplay.ViewportConstraints;

namespace Microsoft.Research.DynamicDataDisplay
{
    public enum Viewport2DPanningState
    {
        NotPanning,
        Panning
    }

    public class ExtendedPropertyChangedEventArgs : EventArgs
    {
        public ExtendedPropertyChangedEventArgs(string propertyName, object oldValue, object newValue)
        {
            PropertyName = propertyName;
            OldValue = oldValue;
            NewValue = newValue;
        }

        public string PropertyName { get; private set; }
        public object OldValue { get; private set; }
        public object NewValue { get; private set; }
    }

    public class Viewport2D
    {
        private readonly ChartPlotter _plotter;
        private DataRect _visible = new DataRect(0, 0, 1, 1);
        private DataRect _domain = DataRect.Empty;

        internal Viewport2D(ChartPlotter plotter)
        {
            _plotter = plotter;
            Constraints = new ObservableCollection<ViewportConstraint>();
            Constraints.CollectionChanged += Constraints_CollectionChanged;
        }

        /// <summary>
        /// Raised with PropertyName "Visible" and the old and new DataRect.
        /// </summary>
        public event EventHandler<ExtendedPropertyChangedEventArgs> PropertyChanged;

        public ObservableCollection<ViewportConstraint> Constraints { get; private set; }

        public Viewport2DPanningState PanningState { get; internal set; }

        /// <summary>
        /// The data rectangle shown. A new value passes through each constraint in turn and is then kept inside
        /// Domain; a value that is not a finite rectangle of positive size is ignored.
        /// </summary>
        public DataRect Visible
        {
            get { return _visible; }
            set
            {
                DataRect proposed = value;
                foreach (ViewportConstraint constraint in Constraints)
                {
                    proposed = constraint.Apply(_visible, proposed, this);
                }
                if (!_domain.IsEmpty)
                {
                    proposed = KeepInside(proposed, _domain);
                }
                if (!IsUsable(proposed) || proposed.SameAs(_visible))
                {
                    return;
                }
                DataRect old = _visible;
                _visible = proposed;
                EventHandler<ExtendedPropertyChangedEventArgs> handler = PropertyChanged;
                if (handler != null)
                {
                    handler(this, new ExtendedPropertyChangedEventArgs("Visible", old, proposed));
                }
                _plotter.Root.InvalidatePlot();
            }
        }

        /// <summary>
        /// The zoom-out limit: Visible is never larger than Domain and never leaves it.
        /// </summary>
        public DataRect Domain
        {
            get { return _domain; }
            set
            {
                _domain = value;
                Visible = _visible;
            }
        }

        internal Point DataToScreen(Point p, Size output)
        {
            return new Point((p.X - _visible.XMin) / _visible.Width * output.Width,
                output.Height - (p.Y - _visible.YMin) / _visible.Height * output.Height);
        }

        internal Point ScreenToData(Point p, Size output)
        {
            return new Point(_visible.XMin + p.X / output.Width * _visible.Width,
                _visible.YMin + (output.Height - p.Y) / output.Height * _visible.Height);
        }

        private static DataRect KeepInside(DataRect r, DataRect domain)
        {
            double w = Math.Min(r.Width, domain.Width), h = Math.Min(r.Height, domain.Height);
            return new DataRect(Math.Max(domain.XMin, Math.Min(r.XMin, domain.XMax - w)),
                Math.Max(domain.YMin, Math.Min(r.YMin, domain.YMax - h)), w, h);
        }

        private static bool IsUsable(DataRect r)
        {
            return r.Width > 0 && r.Height > 0 && !double.IsInfinity(r.Width) && !double.IsInfinity(r.Height)
                && !double.IsNaN(r.XMin) && !double.IsInfinity(r.XMin) && !double.IsNaN(r.YMin) && !double.IsInfinity(r.YMin);
        }

        private void Constraints_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (ViewportConstraint constraint in e.NewItems)
                {
                    constraint.Changed += (s, a) => Visible = _visible;
                }
            }
            Visible = _visible;
        }
    }
}
