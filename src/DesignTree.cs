/*
 * Tree view over DesignCategory items that keeps two bindable counts, TreeNodeCount and
 * ObservedCollectionCount, in step with what the tree shows. Keys, children and parents come from
 * NodeDiskPath, SubCategories and ParentCategory. After a refresh, an expand or collapse, a new
 * item set, or any change reported by Monitor, CountNodesAndCollections recounts both values from
 * scratch.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Collections.Specialized;

using Hardcodet.Wpf.GenericTreeView;
using FilterProDT.ViewModel;

namespace FilterProDT
{
    public class DesignTree : TreeViewBase<DesignCategory>
    {
        #region Dependency Properties

        /// <summary>
        /// The value stays -1 until the first recount, because every recount stores 0 or more.
        /// </summary>
        public static readonly DependencyProperty TreeNodeCountProperty =
            DependencyProperty.Register("TreeNodeCount", typeof(int), typeof(DesignTree), new FrameworkPropertyMetadata(-1));

        public static readonly DependencyProperty ObservedCollectionCountProperty =
            DependencyProperty.Register("ObservedCollectionCount", typeof(int), typeof(DesignTree), new FrameworkPropertyMetadata(0));

        #endregion

        #region Accessors

        public int TreeNodeCount
        {
            get { return ((int)GetValue(TreeNodeCountProperty)); }
            set { SetValue(TreeNodeCountProperty, value); }
        }

        public int ObservedCollectionCount
        {
            get { return ((int)GetValue(ObservedCollectionCountProperty)); }
            set { SetValue(ObservedCollectionCountProperty, value); }
        }

        #endregion

        /// <summary>
        /// The key is the disk path, so two categories with the same NodeDiskPath get the same key.
        /// </summary>
        public override string GetItemKey(DesignCategory item)
        {
            return (item.NodeDiskPath);
        }

        public override ICollection<DesignCategory> GetChildItems(DesignCategory parent)
        {
            return parent.SubCategories;
        }

        public override DesignCategory GetParentItem(DesignCategory item)
        {
            return ((item.ParentCategory));
        }

        #region Constructor

        public DesignTree()
        {
            // Each change in any collection that Monitor watches causes a full recount.
            Monitor.MonitoredCollectionChanged += delegate(object sender, NotifyCollectionChangedEventArgs e)
            {
                CountNodesAndCollections();
            };
        }

        #endregion

        public override void Refresh(TreeLayout layout)
        {
        
            // The base refresh runs first so the recount sees the rebuilt nodes.
            base.Refresh(layout);
            CountNodesAndCollections();
  
        }

        protected override void OnNodeCollapsed(TreeViewItem treeNode)
        {
            base.OnNodeCollapsed(treeNode);
            CountNodesAndCollections();
        }

        protected override void OnNodeExpanded(TreeViewItem treeNode)
        {
            base.OnNodeExpanded(treeNode);
            CountNodesAndCollections();
        }

        protected override void OnItemsPropertyChanged(IEnumerable<DesignCategory> oldItems, IEnumerable<DesignCategory> newItems)
        {
            base.OnItemsPropertyChanged(oldItems, newItems);
            CountNodesAndCollections();
        }

        /// <summary>
        /// Nothing is updated incrementally, so every call walks the whole node list once.
        /// </summary>
        internal void CountNodesAndCollections()
        {
            int nodeCount = 0;
            // Each element the list yields adds one: if it yields three nodes, TreeNodeCount
            // becomes 3.
            foreach (var c in RecursiveNodeList)
                nodeCount++;

            TreeNodeCount = nodeCount;
            // This is a snapshot of Monitor.ChildCollections.Count at the time of the recount.
            ObservedCollectionCount = Monitor.ChildCollections.Count;
        }
    }
} 
