using System;
using System.Collections.Generic;
using FilterPro.Common;
using FilterPro.Common.Enumerations;
using FilterPro.Presenter.Properties;

namespace FilterPro.Presenter.Design
{
    /// <summary>
    /// Builds designs for the wizard and keeps the main window's design up to date.
    /// </summary>
    public partial class DesignPresenter
    {
        private readonly IMainView _mainView;
        private readonly IDesignView _designView;

        public DesignPresenter(IMainView view)
        {
            _mainView = view;
        }

        /// <summary>
        /// The wizard calls this before its Owner is set, so the view is only kept here.
        /// </summary>
        public DesignPresenter(IDesignView view)
        {
            _designView = view;
        }

        public IMainView MainView
        {
            get { return _mainView; }
        }

        /// <summary>
        /// One candidate per response that meets the wizard's specification at an order of 10 or
        /// less (or at the forced order). Never throws: a failure is shown and leaves an empty list.
        /// </summary>
        public void BuildFilterList()
        {
            var candidates = new List<Filter>();
            try
            {
                FilterType type = _designView.filterType;
                FilterSpec spec = _designView.filterSpec;
                foreach (FilterResponse response in Enum.GetValues(typeof(FilterResponse)))
                {
                    Filter candidate = DesignEngine.BuildCandidate(spec, type, response);
                    if (candidate != null)
                    {
                        candidates.Add(candidate);
                    }
                }
            }
            catch (Exception ex)
            {
                candidates.Clear();
                _designView.ShowErrorMessage(ex.Message, Resources.ERROR_OCCURRED);
            }
            _designView.filterList = candidates;
        }

        /// <summary>
        /// Synthesises the chosen response in the chosen topology and hands the design to the wizard.
        /// </summary>
        public void BuildFilterParameters()
        {
            _designView.filter = DesignEngine.Synthesize(_designView.filterSpec, _designView.filterType, _designView.filterResponse, _designView.filterTopology);
        }
    }
}
