// Stand-in for the GenericTreeView library's TreeViewBase<T> (Hardcodet.Wpf.GenericTreeView), written from how
// the program calls it: a small working tree. It builds one TreeViewItem per item (the item is the Header) from
// Items through GetItemKey, GetChildItems and GetParentItem, keeps SelectedItem in step with the tree both ways,
// and rebuilds itself on the Dispatcher, keeping expanded nodes and selection, when a watched collection changes.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Hardcodet.Wpf.GenericTreeView
{
    public abstract class TreeViewBase<T> : UserControl where T : class
    {
        #region Dependency Properties

        public static readonly DependencyProperty ItemsProperty =
            DependencyProperty.Register("Items", typeof(IEnumerable<T>), typeof(TreeViewBase<T>),
                                        new FrameworkPropertyMetadata(null, OnItemsChanged));

        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(T), typeof(TreeViewBase<T>),
                                        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedItemChanged));

        public static readonly DependencyProperty RootNodeProperty =
            DependencyProperty.Register("RootNode", typeof(TreeViewItem), typeof(TreeViewBase<T>),
                                        new FrameworkPropertyMetadata(null, (d, e) => ((TreeViewBase<T>)d).Refresh(((TreeViewBase<T>)d).GetTreeLayout())));

        public static readonly DependencyProperty TreeNodeStyleProperty =
            DependencyProperty.Register("TreeNodeStyle", typeof(Style), typeof(TreeViewBase<T>),
                                        new FrameworkPropertyMetadata(null, (d, e) => ((TreeViewBase<T>)d).ApplyToNodes(TreeViewItem.StyleProperty, e.NewValue)));

        public static readonly DependencyProperty NodeContextMenuProperty =
            DependencyProperty.Register("NodeContextMenu", typeof(ContextMenu), typeof(TreeViewBase<T>),
                                        new FrameworkPropertyMetadata(null, (d, e) => ((TreeViewBase<T>)d).ApplyToNodes(ContextMenuProperty, e.NewValue)));

        #endregion

        private readonly TreeView _tree = new TreeView();
        private readonly Dictionary<string, TreeViewItem> _nodes = new Dictionary<string, TreeViewItem>();
        private TreeViewItem _shownRoot;
        private bool _updating;
        private int _rebuildPending;

        protected TreeViewBase()
        {
            Content = _tree;
            Monitor = new CollectionMonitor(Dispatcher);
            Monitor.ChangeArrived = ScheduleRebuild;
            _tree.SelectedItemChanged += OnTreeSelectionChanged;
            _tree.AddHandler(TreeViewItem.ExpandedEvent, new RoutedEventHandler((s, e) => OnExpandedChanged(e, true)));
            _tree.AddHandler(TreeViewItem.CollapsedEvent, new RoutedEventHandler((s, e) => OnExpandedChanged(e, false)));
        }

        #region Item handlers

        public abstract string GetItemKey(T item);

        public abstract ICollection<T> GetChildItems(T parent);

        public abstract T GetParentItem(T item);

        #endregion

        #region Accessors

        public IEnumerable<T> Items
        {
            get { return (IEnumerable<T>)GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }
        }

        public T SelectedItem
        {
            get { return (T)GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        /// <summary>
        /// An optional node shown above the items, which then become its children.
        /// </summary>
        public TreeViewItem RootNode
        {
            get { return (TreeViewItem)GetValue(RootNodeProperty); }
            set { SetValue(RootNodeProperty, value); }
        }

        public Style TreeNodeStyle
        {
            get { return (Style)GetValue(TreeNodeStyleProperty); }
            set { SetValue(TreeNodeStyleProperty, value); }
        }

        /// <summary>
        /// Opened on a right-click on any item node, with that node as PlacementTarget.
        /// </summary>
        public ContextMenu NodeContextMenu
        {
            get { return (ContextMenu)GetValue(NodeContextMenuProperty); }
            set { SetValue(NodeContextMenuProperty, value); }
        }

        /// <summary>
        /// Watches the root and child collections shown in the tree.
        /// </summary>
        public CollectionMonitor Monitor { get; private set; }

        /// <summary>
        /// Every node of the tree, parents before their children.
        /// </summary>
        public IEnumerable<TreeViewItem> RecursiveNodeList
        {
            get { return Descendants(_tree.Items); }
        }

        #endregion

        #region Public Methods

        public TreeViewItem TryFindNode(T item)
        {
            TreeViewItem node;
            string key = item == null ? null : GetItemKey(item);
            return key != null && _nodes.TryGetValue(key, out node) ? node : null;
        }

        public TreeLayout GetTreeLayout()
        {
            var layout = new TreeLayout();
            foreach (TreeViewItem node in RecursiveNodeList)
            {
                var item = node.Header as T;
                if (item != null && node.IsExpanded)
                {
                    layout.ExpandedKeys.Add(GetItemKey(item));
                }
            }
            layout.SelectedKey = SelectedItem == null ? null : GetItemKey(SelectedItem);
            return layout;
        }

        /// <summary>
        /// Rebuilds every node from Items and gives them the expanded state and selection of the layout (none if null).
        /// </summary>
        public virtual void Refresh(TreeLayout layout)
        {
            _updating = true;
            try
            {
                _nodes.Clear();
                Monitor.ClearChildCollections();
                if (_shownRoot != null)
                {
                    _shownRoot.Items.Clear();
                }
                _tree.Items.Clear();

                _shownRoot = RootNode;
                ItemCollection target = _tree.Items;
                if (_shownRoot != null)
                {
                    _tree.Items.Add(_shownRoot);
                    target = _shownRoot.Items;
                }
                if (Items != null)
                {
                    foreach (T item in Items)
                    {
                        target.Add(CreateNode(item, layout));
                    }
                }

                TreeViewItem selected = layout == null ? null : TryFindKey(layout.SelectedKey);
                if (selected != null)
                {
                    selected.IsSelected = true;
                }
                SelectedItem = selected == null ? null : (T)selected.Header;
            }
            finally
            {
                _updating = false;
            }
        }

        public void ExpandAll()
        {
            foreach (TreeViewItem node in RecursiveNodeList)
            {
                node.IsExpanded = true;
            }
        }

        public void CollapseAll()
        {
            foreach (TreeViewItem node in RecursiveNodeList)
            {
                node.IsExpanded = false;
            }
        }

        #endregion

        #region Hooks

        protected virtual void OnNodeExpanded(TreeViewItem treeNode)
        {
        }

        protected virtual void OnNodeCollapsed(TreeViewItem treeNode)
        {
        }

        /// <summary>
        /// Called when Items is replaced; the base watches the new collection and rebuilds the tree.
        /// </summary>
        protected virtual void OnItemsPropertyChanged(IEnumerable<T> oldItems, IEnumerable<T> newItems)
        {
            Monitor.SetRoot(newItems);
            Refresh(GetTreeLayout());
        }

        #endregion

        #region Private Methods

        private static void OnItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TreeViewBase<T>)d).OnItemsPropertyChanged((IEnumerable<T>)e.OldValue, (IEnumerable<T>)e.NewValue);
        }

        private static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var tree = (TreeViewBase<T>)d;
            if (tree._updating)
            {
                return;
            }
            tree._updating = true;
            try
            {
                var item = (T)e.NewValue;
                TreeViewItem node = tree.TryFindNode(item);
                if (node != null)
                {
                    // The ancestors are opened so the selected node can be seen.
                    for (T parent = tree.GetParentItem(item); parent != null; parent = tree.GetParentItem(parent))
                    {
                        TreeViewItem parentNode = tree.TryFindNode(parent);
                        if (parentNode != null)
                        {
                            parentNode.IsExpanded = true;
                        }
                    }
                    node.IsSelected = true;
                }
                else if (tree._tree.SelectedItem is TreeViewItem)
                {
                    ((TreeViewItem)tree._tree.SelectedItem).IsSelected = false;
                }
            }
            finally
            {
                tree._updating = false;
            }
        }

        private void OnTreeSelectionChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (_updating)
            {
                return;
            }
            _updating = true;
            try
            {
                var node = e.NewValue as TreeViewItem;
                SelectedItem = node == null ? null : node.Header as T;
            }
            finally
            {
                _updating = false;
            }
        }

        private void OnExpandedChanged(RoutedEventArgs e, bool expanded)
        {
            var node = e.OriginalSource as TreeViewItem;
            if (_updating || node == null)
            {
                return;
            }
            if (expanded)
            {
                OnNodeExpanded(node);
            }
            else
            {
                OnNodeCollapsed(node);
            }
        }

        private TreeViewItem CreateNode(T item, TreeLayout layout)
        {
            var node = new TreeViewItem { Header = item, Style = TreeNodeStyle, ContextMenu = NodeContextMenu };
            string key = GetItemKey(item);
            if (key != null)
            {
                if (!_nodes.ContainsKey(key))
                {
                    _nodes.Add(key, node);
                }
                node.IsExpanded = layout != null && layout.ExpandedKeys.Contains(key);
            }

            ICollection<T> children = GetChildItems(item);
            if (children != null)
            {
                Monitor.AddChildCollection(children);
                foreach (T child in children)
                {
                    node.Items.Add(CreateNode(child, layout));
                }
            }
            return node;
        }

        private TreeViewItem TryFindKey(string key)
        {
            TreeViewItem node;
            return key != null && _nodes.TryGetValue(key, out node) ? node : null;
        }

        private void ApplyToNodes(DependencyProperty property, object value)
        {
            foreach (TreeViewItem node in RecursiveNodeList)
            {
                if (node.Header is T)
                {
                    node.SetValue(property, value);
                }
            }
        }

        /// <summary>
        /// Collection changes may come from any thread; one rebuild is queued on the Dispatcher for each burst of them.
        /// </summary>
        private void ScheduleRebuild()
        {
            if (Interlocked.Exchange(ref _rebuildPending, 1) == 0)
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    Interlocked.Exchange(ref _rebuildPending, 0);
                    Refresh(GetTreeLayout());
                }));
            }
        }

        private static IEnumerable<TreeViewItem> Descendants(ItemCollection items)
        {
            foreach (object child in items)
            {
                var node = child as TreeViewItem;
                if (node != null)
                {
                    yield return node;
                    foreach (TreeViewItem descendant in Descendants(node.Items))
                    {
                        yield return descendant;
                    }
                }
            }
        }

        #endregion
    }
}
