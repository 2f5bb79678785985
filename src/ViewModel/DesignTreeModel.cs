using System;
using System.Collections.ObjectModel;
using System.Windows.Threading;

namespace FilterProDT.ViewModel
{
    /// <summary>
    /// The "My Designs" tree shown by the design tree: one root node with the folders and designs
    /// found on disk under DesignUtil.MyDesignsRootDirectory.
    /// </summary>
    public class DesignTreeModel : ObservableCollection<DesignCategory>
    {
        #region member vars

        /// <summary>
        /// The thread that created the model (the UI thread, as the model is a XAML resource).
        /// </summary>
        private readonly Dispatcher _dispatcher;

        #endregion

        #region Constructor

        /// <summary>
        /// Loads the tree. This also creates the root folder, which the file watchers need.
        /// </summary>
        public DesignTreeModel()
        {
            _dispatcher = Dispatcher.CurrentDispatcher;
            LoadData();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Re-reads the folders and designs from disk. The file watchers call this from worker
        /// threads, so the change is handed to the UI thread.
        /// </summary>
        public void RefreshData()
        {
            if (!_dispatcher.CheckAccess())
            {
                _dispatcher.BeginInvoke(new Action(RefreshData));
                return;
            }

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
