// Stand-in for the GenericTreeView library's collection monitor (Hardcodet.Wpf.GenericTreeView), written from
// how the program calls it: it watches the child collections the tree shows and raises MonitoredCollectionChanged
// on the tree's Dispatcher, whichever thread changed the collection.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Threading;

namespace Hardcodet.Wpf.GenericTreeView
{
    public class CollectionMonitor
    {
        private readonly Dispatcher _dispatcher;
        private readonly HashSet<INotifyCollectionChanged> _childCollections = new HashSet<INotifyCollectionChanged>();
        private INotifyCollectionChanged _root;

        internal CollectionMonitor(Dispatcher dispatcher)
        {
            _dispatcher = dispatcher;
        }

        /// <summary>
        /// Raised on the tree's Dispatcher after the tree has taken in the change.
        /// </summary>
        public event NotifyCollectionChangedEventHandler MonitoredCollectionChanged;

        /// <summary>
        /// Called on the thread that made a change, before MonitoredCollectionChanged is queued.
        /// </summary>
        internal Action ChangeArrived;

        public ICollection<INotifyCollectionChanged> ChildCollections
        {
            get { return _childCollections; }
        }

        internal void SetRoot(object items)
        {
            if (_root != null)
            {
                _root.CollectionChanged -= OnCollectionChanged;
            }
            _root = items as INotifyCollectionChanged;
            if (_root != null)
            {
                _root.CollectionChanged += OnCollectionChanged;
            }
        }

        internal void AddChildCollection(object collection)
        {
            var observable = collection as INotifyCollectionChanged;
            if (observable != null && _childCollections.Add(observable))
            {
                observable.CollectionChanged += OnCollectionChanged;
            }
        }

        internal void ClearChildCollections()
        {
            foreach (INotifyCollectionChanged collection in _childCollections)
            {
                collection.CollectionChanged -= OnCollectionChanged;
            }
            _childCollections.Clear();
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Action changeArrived = ChangeArrived;
            if (changeArrived != null)
            {
                changeArrived();
            }
            _dispatcher.BeginInvoke(new Action(() =>
            {
                NotifyCollectionChangedEventHandler handler = MonitoredCollectionChanged;
                if (handler != null)
                {
                    handler(sender, e);
                }
            }));
        }
    }
}
