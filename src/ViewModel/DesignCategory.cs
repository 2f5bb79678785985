/*
 * A tree node for the design browser. Each node holds a name, a disk path, an error flag, a
 * NodeType, a parent reference and an observable list of child nodes. The parent is set only
 * through the constructor or ParentCategory. Adding a node to SubCategories does not set that
 * node's parent. None of the properties raise change notifications.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace FilterProDT.ViewModel
{
    public class DesignCategory
    {
        /// <summary>
        /// The collection instance is never replaced, so anything bound to SubCategories keeps the
        /// same list while its contents change.
        /// </summary>
        private readonly ObservableCollection<DesignCategory> subCategories =
                   new ObservableCollection<DesignCategory>();
        public ObservableCollection<DesignCategory> SubCategories
        {
            get { return subCategories; }
        }

        /// <summary>
        /// The constructor overwrites this empty default with its argument, which may be null.
        /// </summary>
        private string categoryName = string.Empty;
        public string CategoryName
        {
            get { return categoryName; }
            set { categoryName = value; }
        }

        private string nodeDiskPath = string.Empty;
        public string NodeDiskPath
        {
            get { return nodeDiskPath; }
            set { nodeDiskPath = value; }
        }

        /// <summary>
        /// This flag is independent of NodeTypeID. Setting it does not switch the node to
        /// DesignWithError or ReferenceDesignWithError.
        /// </summary>
        private bool hasErrors = false;
        public bool HasErrors
        {
            get
            {
                return hasErrors;
            }

            set
            {
                hasErrors = value;
            }
        }
        public enum NodeType
        {
            MyDesignRoot,
            ReferenceDesignRoot,
            ReferenceDesignFolder,
            DesignFolder,
            Design,
            DesignWithError,
            ReferenceDesign,
            ReferenceDesignWithError
        };

        /// <summary>
        /// When never set, this holds MyDesignRoot, because that is the enum's first member and has
        /// value 0.
        /// </summary>
        private NodeType nodeTypeID;
        public NodeType NodeTypeID 
        { 
            get 
            {
                return nodeTypeID;
            } 
            set
            {
                nodeTypeID = value;
            }
        }

        /// <summary>
        /// Returns the member name, for example "ReferenceDesignFolder" for that type.
        /// </summary>
        public string NodeTypeName
        {
            get { return this.nodeTypeID.ToString(); }
        }

        private DesignCategory parentCategory;
        public DesignCategory ParentCategory
        {
            get { return parentCategory; }
            set { parentCategory = value; }
        }



        /// <summary>
        /// Creates a node with a null parent, as used for roots.
        /// </summary>
        public DesignCategory(string categoryName)
            : this(categoryName, null)
        {
        }

        public DesignCategory(string categoryName, DesignCategory parentCategory)
        {
            this.categoryName = categoryName;
            this.parentCategory = parentCategory;

            SubCategories.CollectionChanged +=
                new NotifyCollectionChangedEventHandler(SubCategories_CollectionChanged);
        }

        private void SubCategories_CollectionChanged(object sender,
            NotifyCollectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// For example, a node named "Filters" returns "Category: Filters".
        /// </summary>
        public override string ToString()
        {
            return "Category: " + categoryName;
        }
    }
}
