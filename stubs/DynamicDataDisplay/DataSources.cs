// Stand-in for the Microsoft.Research.DynamicDataDisplay chart library: the point data sources (a sequence
// mapped to X and/or Y, and a composite that zips such sources into points).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Microsoft.Research.DynamicDataDisplay.DataSources
{
    public interface IPointDataSource
    {
        IEnumerable<Point> GetPoints();
    }

    internal interface IAxisMapping
    {
        bool MapsX { get; }
        bool MapsY { get; }
    }

    /// <summary>
    /// Points from a sequence: X and Y come from the mappings set (0 where none is set).
    /// </summary>
    public class EnumerableDataSource<T> : IPointDataSource, IAxisMapping
    {
        private readonly IEnumerable<T> _data;
        private Func<T, double> _xMapping;
        private Func<T, double> _yMapping;

        public EnumerableDataSource(IEnumerable<T> data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            _data = data;
        }

        bool IAxisMapping.MapsX
        {
            get { return _xMapping != null; }
        }

        bool IAxisMapping.MapsY
        {
            get { return _yMapping != null; }
        }

        public void SetXMapping(Func<T, double> mapping)
        {
            _xMapping = mapping;
        }

        public void SetYMapping(Func<T, double> mapping)
        {
            _yMapping = mapping;
        }

        public IEnumerable<Point> GetPoints()
        {
            return _data.Select(item => new Point(_xMapping == null ? 0 : _xMapping(item), _yMapping == null ? 0 : _yMapping(item)));
        }
    }

    /// <summary>
    /// Zips its parts item by item, up to the shortest: X from the last part that maps X, Y from the last that
    /// maps Y (a part that is not an EnumerableDataSource gives both).
    /// </summary>
    public class CompositeDataSource : IPointDataSource
    {
        private readonly IPointDataSource[] _parts;

        public CompositeDataSource(params IPointDataSource[] parts)
        {
            _parts = parts;
        }

        public IEnumerable<Point> GetPoints()
        {
            IEnumerator<Point>[] enumerators = _parts.Select(p => p.GetPoints().GetEnumerator()).ToArray();
            try
            {
                while (enumerators.Length > 0 && enumerators.All(e => e.MoveNext()))
                {
                    double x = 0, y = 0;
                    for (int i = 0; i < _parts.Length; i++)
                    {
                        IAxisMapping mapping = _parts[i] as IAxisMapping;
                        if (mapping == null || mapping.MapsX)
                        {
                            x = enumerators[i].Current.X;
                        }
                        if (mapping == null || mapping.MapsY)
                        {
                            y = enumerators[i].Current.Y;
                        }
                    }
                    yield return new Point(x, y);
                }
            }
            finally
            {
                foreach (IEnumerator<Point> e in enumerators)
                {
                    e.Dispose();
                }
            }
        }
    }
}
