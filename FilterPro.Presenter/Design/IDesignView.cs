/*
 * The wizard's inputs the presenter reads to build designs, and the outputs it writes back.
 */
using System.Collections.Generic;
using FilterPro.Common;
using FilterPro.Common.Enumerations;

namespace FilterPro.Presenter.Design
{
    /// <summary>
    /// The new-design wizard as the presenter sees it.
    /// </summary>
    public interface IDesignView
    {
        void ShowErrorMessage(string message, string title);

        FilterType filterType { get; }

        FilterSpec filterSpec { get; }

        FilterResponse filterResponse { get; }

        FilterTopology filterTopology { get; }

        Filter filter { get; set; }

        /// <summary>
        /// BuildFilterList replaces this with a new list, empty after an error.
        /// </summary>
        IList<Filter> filterList { get; set; }
    }
}
