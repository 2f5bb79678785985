using FilterPro.Common;

namespace FilterPro.Presenter.Design
{
    /// <summary>
    /// The main window as the presenter sees it.
    /// </summary>
    public interface IMainView
    {
        Filter ActiveFilter { get; set; }

        void ShowMessage(string message, string title, bool isError);

        DesignPresenter Presenter { get; set; }
    }
}
