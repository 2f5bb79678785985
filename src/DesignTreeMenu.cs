namespace FilterProDT
{
    /// <summary>
    /// The design tree's context menus, in the order of their slots in MainWindow.
    /// </summary>
    public enum DesignTreeMenu
    {
        MyDesignsRootMenu = 0,
        FolderMenu = 1,
        DesignMenu = 2
    }
}
