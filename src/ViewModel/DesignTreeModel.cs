using System.Collections.ObjectModel;

namespace FilterProDT.ViewModel
{
    /// <summary>
    /// The "My Designs" tree shown by the design tree: one root node with the folders and designs
    /// found on disk under DesignUtil.MyDesignsRootDirectory.
    /// </summary>
    public class DesignTreeModel : ObservableCollection<DesignCategory>
    {
        #region Constructor

        /// <summary>
        /// Loads the tree. This also creates the root folder, which the file watchers need.
        /// </summary>
        public DesignTreeModel()
        {
            LoadData();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Re-reads the folders and designs from disk.
        /// </summary>
        public void RefreshData()
        {
            Clear();
            LoadData();
        }

        #endregion

        #region Private Methods

        private void LoadData()
        {
            foreach (DesignCategory category in DesignUtil.CreateDesignStore())
            {
                Add(category);
            }
        }

        #endregion
    }
}
