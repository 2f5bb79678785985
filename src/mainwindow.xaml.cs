/*
 * Main window of a desktop application for filter designs. It holds the active Filter, swaps the
 * single child of its content area between a home page and the design viewer, and acts as the
 * IMainView of a DesignPresenter that loads, migrates and saves designs. A design tree of folders
 * and design files under the designs root is driven by context menus, keys, and drag and drop that
 * rename, copy, move, create and delete entries on disk. Two FileSystemWatcher instances reload
 * the shared tree model after file or folder changes. Opening, creating and closing a design, and
 * closing the window, first go through SaveCurrentDesign, whose MessageBoxResult tells the caller
 * whether to continue. After the first render an update engine checks for a newer installer, and
 * the UI language comes from saved settings at construction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using FilterPro.Common;
using FilterPro.DesignReport;
using FilterPro.Presenter.Design;
using FilterProDT.CustomControls;
using FilterProDT.NewDesignWizard;
using FilterProDT.Properties;
using FilterProDT.ViewModel;
using Microsoft.Samples.AppUpdater;
using Microsoft.VisualBasic.FileIO;
using MessageBox = System.Windows.MessageBox;
using MessagesResource = FilterProDT.Resources.MessagesResource;
using Path = System.IO.Path;

namespace FilterProDT
{
    #region

    #endregion

    /// <summary>
    ///     Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window, IMainView
    {
        /// <summary>
        /// Title read from the entry assembly's AssemblyTitleAttribute. Most window titles this
        /// code builds start with it, followed by " - " and the design path.
        /// </summary>
        private readonly string _productTitle;
        /// <summary>
        /// Presenter created in the constructor with this window as its view. Loading, migrating
        /// and saving designs all go through it, and the public Presenter property can replace it.
        /// </summary>
        private DesignPresenter _designPresenter;

        #region Design Variables

        /// <summary>
        /// Context menus for the design tree, indexed by the integer value of each DesignTreeMenu
        /// member. InitializeDesignTreeMenuItems fills them once, and ToggleContextMenu hands them
        /// to tree items.
        /// </summary>
        private ContextMenu[] _designTreeContextMenu;
        /// <summary>
        /// True while Edit Design is in progress. StartNewDesignWizard then reuses the saved
        /// wizard, and the ActiveFilter setter carries the old disk location over to the edited
        /// filter. Reset to false when the wizard closes.
        /// </summary>
        private bool _isInEditDesignMode;
        /// <summary>
        /// Set true just before a design is loaded from disk and false just before the wizard
        /// opens. While it is true, the ActiveFilter setter disables Edit Design, so editing is
        /// offered after the wizard but not after a file load.
        /// </summary>
        private bool _isDesignFileChanged;
        /// <summary>
        /// Wizard dialog shown by StartNewDesignWizard. It holds a value only while that modal
        /// dialog is open.
        /// </summary>
        private NewDesign _designWizard;

        #endregion Design Variables

        #region Software update member variables

        /// <summary>
        /// Update engine. It is configured in InitializeAutoUpdater after the first render, stopped
        /// when the window closes, and told to exit when the application exits.
        /// </summary>
        private readonly Microsoft.Samples.AppUpdater.AppUpdater _appUpdater;
        /// <summary>
        /// Installer helper. It gets the running version in the constructor and the update engine
        /// in StartAutoUpdater, then checks the installer checksum, asks for permission and
        /// launches the installer.
        /// </summary>
        private MSIUpdater _msiUpdater = new MSIUpdater();

        /// <summary>
        /// Backing field of ActiveFilter. Null means no design is open and the home page is shown;
        /// many handlers test it to decide whether to prompt for saving.
        /// </summary>
        private Filter _activeFilter;

        #endregion

        /// <summary>
        /// Order matters here. The UI culture is applied before InitializeComponent so that
        /// resources looked up while the markup loads use the saved language. The menus, watchers
        /// and context menus are set up after it because they use named elements and window
        /// resources.
        /// </summary>
        public MainWindow()
        {
            CurrentCulture = Settings.Default.CurrentCulture;

            //set the culture to the saved value.
            if (!string.IsNullOrEmpty(CurrentCulture))
            {
                // A saved culture name becomes the thread's UI culture. A name that is not a valid
                // culture makes the CultureInfo constructor throw.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(CurrentCulture);
            }
            else
            {
                // With nothing saved, CurrentCulture records the culture the thread already had,
                // so SetLanguageMenuItem and the language handlers have something to compare
                // against.
                CurrentCulture = Thread.CurrentThread.CurrentUICulture.ToString();
            }

            InitializeComponent();

            SetLanguageMenuItem(CurrentCulture);

            #region Initialize design data model

            // The watchers need the designs root directory to exist, because FileSystemWatcher
            // rejects a path to a missing directory.
            InitializeFileWatcher();

            //initialize the design tree context menus.
            InitializeDesignTreeMenuItems();

            #endregion Initialize design data model

            // The updater object exists from the start so that window_Closing and Current_Exit can
            // stop it, but it is configured and started only in window_ContentRendered.
            _appUpdater = new Microsoft.Samples.AppUpdater.AppUpdater();

            _designPresenter = new DesignPresenter(this);

            // Application exit, not window closing, is what shuts the updater down through
            // Current_Exit.
            Application.Current.Exit += Current_Exit;

            #region Load the homepage

            // The content area holds a single child. The ActiveFilter setter and
            // outlookBarButtonDesigns_Click inspect that child to decide whether to swap the home
            // page for the viewer.
            contentSectionDock.Children.Clear();
            contentSectionDock.Children.Add(homepage);

            #endregion Load the homepage

            var me = Assembly.GetEntryAssembly();
            // Takes the first AssemblyTitleAttribute of the entry assembly. An assembly without
            // that attribute makes the [0] index throw.
            _productTitle = ((AssemblyTitleAttribute) me.GetCustomAttributes(typeof (AssemblyTitleAttribute), false)[0]).Title;
            var versionInfo = Assembly.GetEntryAssembly();
            CurrentApplicationVersion = versionInfo.GetName().Version;
            _msiUpdater.CurrentFilterProDTAssemblyVersion = CurrentApplicationVersion;
            applicationVersionTextBlock.Text = "v: " + CurrentApplicationVersion;
            // Download progress stays hidden until AppUpdaterOnDownStatusUpdated reports an
            // executable being downloaded.
            percentageDownLoadTextBlock.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Used when the application is started with a design path. this() runs first, and
        /// window_Loaded later reads the stored path to open an .fpd file or migrate an .fpf file.
        /// </summary>
        public MainWindow(string filePath)
            : this()
        {
            _openApplicationWithDesignFilePath = filePath;
        }

        #region IMainView Members

        /// <summary>
        ///     Gets/Sets current active design.
        /// </summary>
        public Filter ActiveFilter
        {
            get { return _activeFilter; }
            set
            {
                // Assigning a filter shows it in the design viewer and enables the save commands.
                // Assigning null returns to the home page and disables them.
                if (null != value)
                {
                    //Migration scenario.
                    if (_isInEditDesignMode || Settings.Default.ShowReferenceCurves)
                    {
                        // During Edit Design, or while reference curves are shown, the incoming
                        // filter takes the disk location of the one it replaces. Saving then
                        // writes back to the same file instead of asking for a new name.
                        if (null != _activeFilter)
                        {
                            value.DiskLocation = _activeFilter.DiskLocation;
                        }
                    }
                    // The title reads the product title, a dash and the path, or "Untitled" when
                    // the location is empty. An unsaved untitled design therefore ends in "-
                    // Untitled *".
                    Title = _productTitle + " - " + (value.DiskLocation == string.Empty ? "Untitled" : value.DiskLocation);

                    _activeFilter = value;
                    // The " *" marker is what Ctrl+S strips after a save and what
                    // UpdateWindowTitle ignores when it compares titles.
                    if (_activeFilter.IsFilterSaved == false)
                    {
                        Title += " *";
                    }

                    menuItem_Save.IsEnabled = true;
                    toolbarItem_SaveDesign.IsEnabled = true;
                    menuItem_SaveAs.IsEnabled = true;

                    // The viewer replaces the content only when exactly one child that is not the
                    // viewer, such as the home page, is shown. If the viewer is already there it
                    // is left in place.
                    if ((contentSectionDock.Children.Count == 1) && !(contentSectionDock.Children[0] is DesignViewer))
                    {
                        contentSectionDock.Children.Clear();
                        contentSectionDock.Children.Add(designViewer);
                    }

                    designViewer.ActiveFilter = _activeFilter;
                    designViewer.schematicTab.Focus();

                    if (true == _isDesignFileChanged)
                    {
                        MenuEdit_MenuItemEditDesign.IsEnabled = false;
                        toolbarItem_editDesign.IsEnabled = false;
                    }
                    else
                    {
                        MenuEdit_MenuItemEditDesign.IsEnabled = true;
                        toolbarItem_editDesign.IsEnabled = true;
                    }

                    menuItem_CloseFile.IsEnabled = true;
                }
                else
                {
                    contentSectionDock.Children.Clear();
                    contentSectionDock.Children.Add(homepage);
                    menuItem_CloseFile.IsEnabled = false;

                    toolbarItem_editDesign.IsEnabled = false;
                    MenuEdit_MenuItemEditDesign.IsEnabled = false;
                    toolbarItem_SaveDesign.IsEnabled = false;

                    menuItem_SaveDesignReport.IsEnabled = false;

                    menuItem_SaveAs.IsEnabled = false;
                    menuItem_Save.IsEnabled = false;

                    // The field is cleared only after the UI has been reset. Callers such as
                    // DeleteDesign_EventHandler read it afterwards to learn whether closing went
                    // through.
                    Title = _productTitle;
                    _activeFilter = value;
                }

                // Runs for both branches. The schematic's reset button is enabled only while
                // reference curves are on and a session snapshot of the loaded design exists.
                designViewer.SchematicViewer.IsBtnResetEnabled = Settings.Default.ShowReferenceCurves &&
                                                                 (null != Settings.Default.SessionFilter);
            }
        }

        /// <summary>
        ///     Shows the message.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="title">The title.</param>
        /// <param name="isError">if set to <c>true</c> [is error].</param>
        public void ShowMessage(string message, string title, bool isError)
        {
            // Errors get the error icon; every other message is shown with the warning icon, never
            // as plain information.
            if (isError)
            {
                MessageBox.Show(message, title, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else
            {
                MessageBox.Show(message, title, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        #endregion

        #region File Watcher

        /// <summary>
        /// Two watchers on the designs root, one for design files and one for folder names, both
        /// recursive. Their events arrive on worker threads and all end in ReloadData.
        /// </summary>
        private FileSystemWatcher fileWatcher;
        private FileSystemWatcher directoryWatcher;

        /// <summary>
        /// Turned off by the rename handlers so the copy, delete or move they perform does not fire
        /// reloads step by step. Those handlers reload once themselves and re-enable the watchers
        /// in a finally block.
        /// </summary>
        private void DisableFileWatcher()
        {
            fileWatcher.EnableRaisingEvents = false;
            directoryWatcher.EnableRaisingEvents = false;
        }

        private void ReEnableFileWatcher()
        {
            fileWatcher.EnableRaisingEvents = true;
            directoryWatcher.EnableRaisingEvents = true;
        }

        private void InitializeFileWatcher()
        {
            fileWatcher = new FileSystemWatcher();
            directoryWatcher = new FileSystemWatcher();

            directoryWatcher.Path = DesignUtil.MyDesignsRootDirectory;
            fileWatcher.Path = DesignUtil.MyDesignsRootDirectory;
            fileWatcher.IncludeSubdirectories = true;
            directoryWatcher.IncludeSubdirectories = true;
            // Only Created, Deleted and Renamed handlers are attached, so write and access changes
            // raise no reload. The "*.fp?" pattern set below covers both .fpd and .fpf files. The
            // folder watcher reports only folder name changes.
            fileWatcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.LastWrite | NotifyFilters.LastAccess;

            directoryWatcher.NotifyFilter = NotifyFilters.DirectoryName;

            /* Watch for changes in LastAccess and LastWrite times, and 
               the renaming of files or directories. */

            fileWatcher.Filter = "*.fp?";

            // Add application event handlers.
            fileWatcher.Created += OnFile_Created_Deleted;
            fileWatcher.Deleted += OnFile_Created_Deleted;
            fileWatcher.Renamed += OnFileRenamed;

            // Folder creation, deletion and rename reload the tree the same way file events do.
            directoryWatcher.Renamed += DirectoryWatcherRenamed;
            directoryWatcher.Created += OnDirectory_Created_Deleted;
            directoryWatcher.Deleted += OnDirectory_Created_Deleted;
            // Begin watching.
            fileWatcher.EnableRaisingEvents = true;
            directoryWatcher.EnableRaisingEvents = true;

            //Handle all the key board inputs.
            EventManager.RegisterClassHandler(typeof(Window), Keyboard.KeyUpEvent, new KeyEventHandler(HandleAllKeyBoardInputs), true);
        }

        /// <summary>
        /// Registered in InitializeFileWatcher as a class handler on Window with handledEventsToo
        /// set to true. It therefore runs on key-up in every window of the application, even after
        /// a control has handled the key. Only Ctrl+S, Ctrl+O, Ctrl+N and F1 are acted on.
        /// </summary>
        private void HandleAllKeyBoardInputs(object sender, KeyEventArgs e)
        {
            // Traces the key followed by the modifiers; Ctrl+S, for example, prints "SControl".
            Console.WriteLine(e.Key + Keyboard.Modifiers.ToString());
            // Modifiers must equal Control exactly, so Ctrl+Shift+S is not treated as save.
            if ((e.Key == Key.S) && (Keyboard.Modifiers == ModifierKeys.Control))
            {
                //Handle save
                if (null != _activeFilter)
                {
                    // Ctrl+S forces a save without prompting when the design already has a path.
                    // An untitled design still goes through the Save As prompt.
                    //Remove * after saving
                    if (SaveCurrentDesign(true, false) == MessageBoxResult.Yes)
                        Title = Title.Replace("*", "").Trim();
                }
            }
            else if ((e.Key == Key.O) && (Keyboard.Modifiers == ModifierKeys.Control))
            {
                //Handle Open
                if ((null != _activeFilter) && (false == _activeFilter.IsFilterSaved))
                {
                    // A pending design is offered for saving before the open dialog, and Cancel
                    // marks the key handled and stops. If the user answers No, the design stays
                    // unsaved and MenuItem_Open_Click asks again once a file has been chosen.
                    MessageBoxResult userAction = SaveCurrentDesign(true, true);
                    if (userAction == MessageBoxResult.Cancel)
                    {
                        //Exit current open event.
                        e.Handled = true;
                        return;
                    }
                }
                MenuItem_Open_Click(sender, e);
            }
            else if ((e.Key == Key.N) && (Keyboard.Modifiers == ModifierKeys.Control))
            {
                //Handle new 
                if ((null != _activeFilter) && (false == _activeFilter.IsFilterSaved))
                {
                    // Same guard for Ctrl+N. MenuItem_Click_New_Design repeats the save check
                    // itself, which passes without a prompt when the design was just saved.
                    MessageBoxResult userAction = SaveCurrentDesign(true, true);
                    if (userAction == MessageBoxResult.Cancel)
                    {
                        //Exit current event.
                        e.Handled = true;
                        return;
                    }
                }
                MenuItem_Click_New_Design(sender, e);
            }
            else if (Key.F1 == e.Key)
            {
                //Handle F1 open help.
                OnContentsAndIndexClicked(sender, e);
            }
        }

        /// <summary>
        /// Any rename below the root, of a file or of a folder, reloads the whole tree model rather
        /// than patching a single node.
        /// </summary>
        private void OnFileRenamed(object sender, RenamedEventArgs e)
        {
            //Refresh views.
            ReloadData(this, new RoutedEventArgs());
        }

        // Define the event handlers.

        private void DirectoryWatcherRenamed(object sender, RenamedEventArgs e)
        {
            //Refresh views.
            ReloadData(this, new RoutedEventArgs());
        }

        private void OnFile_Created_Deleted(object source, FileSystemEventArgs e)
        {
            //Refresh views.
            ReloadData(this, new RoutedEventArgs());
        }

        private void OnDirectory_Created_Deleted(object source, FileSystemEventArgs e)
        {
            //Refresh views.
            ReloadData(this, new RoutedEventArgs());

            Console.WriteLine(@"Directory: " + e.FullPath + @" " + e.ChangeType);
        }

        #endregion File Watcher

        #region FilterPro Desktop UI Controls

        /// <summary>
        ///     onSelectedSectionChanged, Updates Sub Title on TitleBar of Outlook Bar
        /// </summary>
        /// <param name="sender">Notifier</param>
        /// <param name="e">e contains old and new value of the selected section</param>
        private void bar_SelectedSectionChanged(object sender, RoutedPropertyChangedEventArgs<Odyssey.Controls.OutlookSection> e)
        {
            // The cast requires the newly selected section to be a HeaderedContentControl; its
            // Header becomes the pane caption.
            outlookBar.NavigationPaneText = ((System.Windows.Controls.HeaderedContentControl) e.NewValue).Header;
        }

        /// <summary>
        ///     outlookBarButtonDesigns_Click, ContentArea will display the homepage or the design viewer
        /// </summary>
        /// <param name="sender">Notifier</param>
        /// <param name="e"></param>
        private void outlookBarButtonDesigns_Click(object sender, RoutedEventArgs e)
        {
            // With no design open, this button always returns to the home page.
            if (_activeFilter == null)
            {
                contentSectionDock.Children.Clear();
                contentSectionDock.Children.Add(homepage);
                return;
            }

            // The viewer is already showing, so there is nothing to change.
            if ((contentSectionDock.Children.Count == 1) && (contentSectionDock.Children[0] is DesignViewer))
            {
                return;
            }

            // Leaving the report view drops the report content and disables Save Design Report,
            // which applies only to the report tab.
            designReportViewer.DesignReport = null;
            contentSectionDock.Children.Clear();
            contentSectionDock.Children.Add(designViewer);

            //set menu items
            menuItem_SaveDesignReport.IsEnabled = false;
        }

        #region Tree ContextMenu Header Click EventHandlers

        /// <summary>
        ///     Refreshes the design tree.
        /// </summary>
        /// <param name="sender">Notifier</param>
        /// <param name="e">e</param>
        private void RefreshDesignFolder_EventHandler(object sender, RoutedEventArgs e)
        {
            ReloadData(this, e);
        }

        /// <summary>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RenameDesignFile_EventHandler(object sender, RoutedEventArgs e)
        {
            // Renames the selected design within its folder. The name is checked for characters
            // Path forbids in file names and for a lone ".". It then gets the .fpd extension
            // unless ".fpd" already appears in it: "lowpass" becomes "lowpass.fpd", while
            // "lowpass.fpd" is kept as is.
            var selectedFile = DesignTree.SelectedItem;
            bool mustFileBeRenamed;
            string newFileName = ShowInputDialog(null, out mustFileBeRenamed);
            if (mustFileBeRenamed)
            {
                if (Path.GetInvalidFileNameChars().Any(_char => newFileName.Contains(_char)))
                {
                    MessageBox.Show(MessagesResource.InvalidFileNameErrorMessage, MessagesResource.FileRenameErrorCaption, MessageBoxButton.OK,
                                    MessageBoxImage.Error);
                    return;
                }
                if (1 == newFileName.Length && newFileName.Contains("."))
                {
                    MessageBox.Show(MessagesResource.InvalidFileNameErrorMessage, MessagesResource.FileRenameErrorCaption, MessageBoxButton.OK,
                                    MessageBoxImage.Error);
                    return;
                }

                if (0 > newFileName.IndexOf(".fpd"))
                {
                    newFileName += ".fpd";
                }

                // The new file sits in the same folder as the old one. An existing file of that
                // name stops the rename before anything on disk is touched.
                string sourceFilePath = selectedFile.NodeDiskPath;
                string destinationFilePath = selectedFile.ParentCategory.NodeDiskPath + "\\" + newFileName;


                if (File.Exists(destinationFilePath))
                {
                    MessageBox.Show(MessagesResource.FileExistsErrorMessage, MessagesResource.FileRenameErrorCaption, MessageBoxButton.OK,
                                    MessageBoxImage.Asterisk);
                    return;
                }

                // The rename is a copy followed by a delete, done with the watchers off. If the
                // copy throws, the source is untouched. UpdateWindowTitle keeps the title and
                // active path in step when the renamed file is the open design.
                try
                {
                    DisableFileWatcher();
                    File.Copy(sourceFilePath, destinationFilePath);
                    File.Delete(sourceFilePath);
                    UpdateWindowTitle(sourceFilePath, destinationFilePath);
                }
                catch (Exception)
                {
                    MessageBox.Show(MessagesResource.FileRenameErrorMessage, MessagesResource.FileRenameErrorCaption, MessageBoxButton.OK,
                                    MessageBoxImage.Error);
                }
                finally
                {
                    ReEnableFileWatcher();
                }
                // Reloads once after the watchers are back on, whether or not the rename
                // succeeded.
                ReloadData(this, e);
            }
        }

        /// <summary>
        /// HeaderClick of "Make a copy"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MakeACopyOfDesignFile_EventHandler(object sender, RoutedEventArgs e)
        {
            // Copies the selected design next to itself as "Copy of " plus its name, with .fpd
            // appended when ".fpd" is not already in that name.
            var selectedFile = DesignTree.SelectedItem;
            string fileName = "Copy of " + selectedFile.CategoryName;
            if (0 > fileName.IndexOf(".fpd"))
            {
                fileName += ".fpd";
            }
            string sourceFilePath = selectedFile.NodeDiskPath;
            string destinationFilePath = selectedFile.ParentCategory.NodeDiskPath + "\\" + fileName;

            // While the target path exists, the counter grows and the name becomes "Copy (1) of ",
            // then "Copy (2) of " and so on, followed by the category name, until a free path is
            // found.
            int counter = 0;
            while (File.Exists(destinationFilePath))
            {
                counter++;
                fileName = "Copy (" + counter + ") of " + selectedFile.CategoryName;
                destinationFilePath = selectedFile.ParentCategory.NodeDiskPath + "\\" + fileName;
            }
            // The watchers stay on here, so the new file can also trigger their reload in addition
            // to the explicit one below.
            File.Copy(sourceFilePath, destinationFilePath);
            ReloadData(this, e);
        }

        /// <summary>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RenameDesignFolder_EventHandler(object sender, RoutedEventArgs e)
        {
            // Renames the selected folder in place, with the same name checks as for files. The
            // new path is the old one up to its last backslash plus the new name, so "Root\Old"
            // renamed to "New" becomes "Root\New".
            DesignCategory selectedItem = DesignTree.SelectedItem;
            bool mustFolderBeRenamed;

            string destDirName = ShowInputDialog(null, out mustFolderBeRenamed);

            if (mustFolderBeRenamed)
            {
                if (Path.GetInvalidFileNameChars().Any(_char => destDirName.Contains(_char)))
                {
                    MessageBox.Show(MessagesResource.InvalidFolderNameErrorMessage, MessagesResource.FolderRenameErrorCaption, MessageBoxButton.OK,
                                    MessageBoxImage.Error);
                    return;
                }

                if (1 == destDirName.Length && destDirName.Contains("."))
                {
                    MessageBox.Show(MessagesResource.InvalidFolderNameErrorMessage, MessagesResource.FolderRenameErrorCaption, MessageBoxButton.OK,
                                    MessageBoxImage.Error);
                    return;
                }

                string destinationDirPath;
                string sourceDirPath;
                sourceDirPath = selectedItem.NodeDiskPath;
                int lastSlash = sourceDirPath.LastIndexOf("\\");
                destinationDirPath = sourceDirPath.Substring(0, lastSlash);

                destinationDirPath = string.Format("{0}\\{1}", destinationDirPath, destDirName);

                // An existing folder of that name is reported, and nothing is moved.
                if (Directory.Exists(destinationDirPath))
                {
                    MessageBox.Show(MessagesResource.FolderExistsErrorMessage, MessagesResource.FolderRenameErrorCaption, MessageBoxButton.OK,
                                    MessageBoxImage.Asterisk);
                    return;
                }
                try
                {
                    // Directory.Move carries the folder's contents along. The open design's path
                    // and title are not updated by this handler.
                    DisableFileWatcher();
                    Directory.Move(sourceDirPath, destinationDirPath);
                }
                catch (Exception)
                {
                    MessageBox.Show(MessagesResource.FolderRenameErrorMessage, MessagesResource.FolderRenameErrorCaption, MessageBoxButton.OK,
                                    MessageBoxImage.Error);
                }
                finally
                {
                    // The tree is reloaded even when the move failed, and before the watchers come
                    // back on.
                    ReloadData(this, e);
                    ReEnableFileWatcher();
                }
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddDesignFolder_EventHandler(object sender, RoutedEventArgs e)
        {

            // The target comes from GetCommandItem, so a right-clicked node counts even if it is
            // not selected. With no item, the folder goes directly under the designs root.
            DesignCategory selectedItem = GetCommandItem();
            bool mustFolderBeCreated;

            string name = ShowInputDialog(null, out mustFolderBeCreated);

            if (mustFolderBeCreated)
            {
                // An empty name, or a null one if the dialog returned none, is rejected before the
                // character checks.
                if (string.IsNullOrEmpty(name))
                {
                    MessageBox.Show(MessagesResource.InvalidFolderNameErrorMessage, MessagesResource.FolderCreationErrorCaption, MessageBoxButton.OK,
                                    MessageBoxImage.Error);
                    return;
                    
                }
                if (Path.GetInvalidFileNameChars().Any(_char => name.Contains(_char)))
                {
                    MessageBox.Show(MessagesResource.InvalidFolderNameErrorMessage, MessagesResource.FolderCreationErrorMessage, MessageBoxButton.OK,
                                    MessageBoxImage.Error);
                    return;
                }
                if (1 == name.Length && name.Contains("."))
                {
                    MessageBox.Show(MessagesResource.InvalidFolderNameErrorMessage, MessagesResource.FolderCreationErrorMessage, MessageBoxButton.OK,
                                    MessageBoxImage.Error);
                    return;
                }

                //Step 1: trim, remove initial '\\' & then trim the final equation.

                name = name.Trim().TrimStart('\\', '/', '.');

                //Step2: Create the subnode and set the structure.

                DesignCategory newNode = new DesignCategory(name, selectedItem) {NodeTypeID = DesignCategory.NodeType.DesignFolder};

                // The name arrives trimmed of spaces and of leading separators and dots, so "
                // \.Filters " becomes "Filters". At the root no existence check is made, and
                // CreateDirectory leaves an existing folder as it is.
                if (selectedItem == null)
                {
                    Directory.CreateDirectory(string.Format("{0}\\{1}", DesignUtil.MyDesignsRootDirectory, name.Trim()));
                }
                else
                {
                    // Inside a folder, an existing subfolder of that name is reported instead of
                    // being reused.
                    if (Directory.Exists(string.Format("{0}\\{1}", selectedItem.NodeDiskPath, name)))
                    {
                        MessageBox.Show(MessagesResource.FolderExistsErrorMessage, MessagesResource.FolderCreationErrorCaption, MessageBoxButton.OK,
                                        MessageBoxImage.Asterisk);
                        return;
                    }

                    // The node is added and its tree item expanded before the folder exists on
                    // disk; the reload below then rebuilds the model from disk.
                    selectedItem.SubCategories.Add(newNode);

                    DesignTree.TryFindNode(selectedItem).IsExpanded = true;

                    Directory.CreateDirectory(string.Format("{0}\\{1}", selectedItem.NodeDiskPath, name));
                }

                ReloadData(this, e);
            }
        }

        /// <summary>
        ///     Determines if delete can be enabled.
        /// </summary>
        /// <param name="sender">Notifier</param>
        /// <param name="e">e</param>
        private void CanDeleteDesign(object sender, CanExecuteRoutedEventArgs e)
        {
            DesignCategory selectedItem = GetCommandItem();

            // Only folders and designs, including those with errors, can be deleted. The root, any
            // other node type and no selection cannot.
            if ((selectedItem != null) && ((selectedItem.NodeTypeID == DesignCategory.NodeType.DesignFolder) ||
                (selectedItem.NodeTypeID == DesignCategory.NodeType.Design) ||
                (selectedItem.NodeTypeID == DesignCategory.NodeType.DesignWithError)))
            {
                e.CanExecute = true;
            }
            else
            {
                e.CanExecute = false;
            }
            // Marking the query handled stops it from routing on to other command bindings.
            e.Handled = true;
        }

        /// <summary>
        ///     Performs actual delete operation of a design file or design folder.
        /// </summary>
        /// <param name="sender">Notifier</param>
        /// <param name="e">e</param>
        private void DeleteDesign_EventHandler(object sender, RoutedEventArgs e)
        {
            // Deletes the folder or design chosen by GetCommandItem, sending it to the Recycle Bin
            // after confirmation. If the open design is inside a folder being deleted, or is the
            // design being deleted, it is closed first. The delete stops if closing was cancelled.
            DesignCategory selectedItem = GetCommandItem();

            // Nothing happens without a target item. Otherwise the tree is reloaded at the end,
            // whatever the user chose.
            if (selectedItem != null)
            {
                if (selectedItem.NodeTypeID == DesignCategory.NodeType.DesignFolder)
                {
                    if (selectedItem.SubCategories.Count > 0)
                    {
                        // The shared flag must be reset before the recursive search, which only
                        // ever sets it to true.
                        FolderContainsOpenItems = false;
                        if (MessageBoxResult.Yes ==
                            MessageBox.Show(MessagesResource.FolderDeleteConfirmationMessage, MessagesResource.FolderDeleteCaption,
                                            MessageBoxButton.YesNo, MessageBoxImage.Question))
                        {
                            DoesFolderContainOpenDesign(selectedItem);
                            if (FolderContainsOpenItems)
                            {
                                MessageBoxResult confirmationResult =
                                    MessageBox.Show(MessagesResource.FolderDesignFileDeleteConfirmationMessage, MessagesResource.FolderDeleteCaption,
                                                    MessageBoxButton.OKCancel, MessageBoxImage.Asterisk);

                                if (Equals(confirmationResult, MessageBoxResult.Cancel))
                                {
                                    return;
                                }

                                // Closing goes through the save prompt before the folder holding
                                // the open design is removed. Cancel there keeps both.
                                menuItem_CloseFile_Click(sender, e);
                                if (null != _activeFilter)
                                {
                                    return;
                                }
                            }

                            // The node leaves its parent's collection before the disk delete. A
                            // node without a parent keeps its place in the model.
                            if (null != selectedItem.ParentCategory)
                            {
                                selectedItem.ParentCategory.SubCategories.Remove(selectedItem);
                                // Moves the process's working directory to the parent so that it
                                // does not point inside the folder about to be removed.
                                Directory.SetCurrentDirectory(selectedItem.ParentCategory.NodeDiskPath);
                            }

                            // The delete itself shows only error dialogs, because the confirmation
                            // was already asked above.
                            Microsoft.VisualBasic.FileIO.FileSystem.DeleteDirectory(selectedItem.NodeDiskPath, UIOption.OnlyErrorDialogs,
                                                                                    RecycleOption.SendToRecycleBin);
                        }
                    }
                    else
                    {
                        // A folder with no child nodes is not searched for the open design and
                        // gets only the confirmation.
                        if (MessageBoxResult.Yes ==
                            MessageBox.Show(MessagesResource.FolderDeleteConfirmationMessage, MessagesResource.FolderDeleteCaption, MessageBoxButton.YesNo,
                                            MessageBoxImage.Question))
                        {
                            if (null != selectedItem.ParentCategory)
                            {
                                selectedItem.ParentCategory.SubCategories.Remove(selectedItem);
                                Directory.SetCurrentDirectory(selectedItem.ParentCategory.NodeDiskPath);
                            }

                            Microsoft.VisualBasic.FileIO.FileSystem.DeleteDirectory(selectedItem.NodeDiskPath, UIOption.OnlyErrorDialogs,
                                                                                    RecycleOption.SendToRecycleBin);
                        }
                    }
                }
                else
                {
                    // Every node that is not a folder takes this branch, including designs with
                    // errors.
                    if (MessageBoxResult.OK ==
                        MessageBox.Show(MessagesResource.FileDeleteConfirmationMessage, MessagesResource.FileDeleteCaption, MessageBoxButton.OKCancel,
                                        MessageBoxImage.Asterisk))
                    {
                        // The path comparison ignores case, matching how Windows treats file
                        // names.
                        if ((null != _activeFilter) && (0 == string.Compare(_activeFilter.DiskLocation, selectedItem.NodeDiskPath, true)))
                        {
                            MessageBoxResult confirmationResult = MessageBox.Show(MessagesResource.OpenDesignFileDeleteMessageConfirmation,
                                                                                  MessagesResource.FileDeleteCaption, MessageBoxButton.OKCancel,
                                                                                  MessageBoxImage.Asterisk);
                            if (confirmationResult == MessageBoxResult.Cancel)
                            {
                                return;
                            }
                            menuItem_CloseFile_Click(sender, e);
                            if (null != _activeFilter)
                            {
                                return;
                            }
                        }

                        if (null != selectedItem.ParentCategory)
                        {
                            selectedItem.ParentCategory.SubCategories.Remove(selectedItem);
                        }

                        Microsoft.VisualBasic.FileIO.FileSystem.DeleteFile(selectedItem.NodeDiskPath, UIOption.OnlyErrorDialogs,
                                                                           RecycleOption.SendToRecycleBin);
                    }
                }

                //Refresh views.
                ReloadData(this, e);
            }
        }

        #endregion ContextMenu Actions

        /// <summary>
        /// Iterate through each item and add event handlers
        /// </summary>
        private void InitializeDesignTreeMenuItems()
        {
            // The array is sized by the number of DesignTreeMenu values, and each slot is indexed
            // by casting the enum to int. This requires the values to run 0, 1, 2 without gaps.
            var designTreeContextMenuCount = Enum.GetValues(typeof (DesignTreeMenu)).Length;
            _designTreeContextMenu = new ContextMenu[designTreeContextMenuCount];

            ContextMenu menu = null;

            #region MyDesignRootMenu

            // FindResource throws if a key is missing, so all three menu resources must exist in
            // the window's resources.
            _designTreeContextMenu[(int) DesignTreeMenu.MyDesignsRootMenu] = (ContextMenu) FindResource("MyDesignsRootMenu");
            menu = _designTreeContextMenu[(int) DesignTreeMenu.MyDesignsRootMenu];

            for (int i = 0; i < menu.Items.Count; i++)
            {
                // Items are wired by matching their Header text, so renaming or translating a
                // header in the markup leaves that item without a handler. Headers not listed fall
                // through unwired. Every item must be a MenuItem, because the cast fails on
                // anything else, such as a separator.
                switch (((MenuItem) menu.Items[i]).Header.ToString())
                {
                    case "New Folder":
                        ((MenuItem) menu.Items[i]).Click += AddDesignFolder_EventHandler;
                        break;

                    case "Refresh":
                        ((MenuItem) menu.Items[i]).Click += RefreshDesignFolder_EventHandler;
                        break;

                    default:
                        break;
                }
            }

            #endregion

            #region FolderMenu

            // Folders share the add-folder, delete and refresh handlers with the other menus;
            // their Rename uses the folder version.
            _designTreeContextMenu[(int) DesignTreeMenu.FolderMenu] = (ContextMenu) FindResource("FolderMenu");
            menu = _designTreeContextMenu[(int) DesignTreeMenu.FolderMenu];
            for (int i = 0; i < menu.Items.Count; i++)
            {
                switch (((MenuItem) menu.Items[i]).Header.ToString())
                {
                    case "Rename":
                        ((MenuItem) menu.Items[i]).Click += RenameDesignFolder_EventHandler;
                        break;

                    case "New Subfolder":
                        ((MenuItem) menu.Items[i]).Click += AddDesignFolder_EventHandler;
                        break;

                    case "Delete":
                        ((MenuItem) menu.Items[i]).Click += DeleteDesign_EventHandler;
                        break;

                    case "Refresh":
                        ((MenuItem) menu.Items[i]).Click += RefreshDesignFolder_EventHandler;
                        break;

                    default:
                        break;
                }
            }

            #endregion

            #region DesignMenu

            // Design files get rename, copy and delete; no refresh entry is wired for them.
            _designTreeContextMenu[(int) DesignTreeMenu.DesignMenu] = (ContextMenu) FindResource("DesignMenu");
            menu = _designTreeContextMenu[(int) DesignTreeMenu.DesignMenu];
            for (int i = 0; i < menu.Items.Count; i++)
            {
                switch (((MenuItem) menu.Items[i]).Header.ToString())
                {
                    case "Rename":
                        ((MenuItem) menu.Items[i]).Click += RenameDesignFile_EventHandler;
                        break;

                    case "Make A Copy":
                        ((MenuItem) menu.Items[i]).Click += MakeACopyOfDesignFile_EventHandler;
                        break;

                    case "Delete":
                        ((MenuItem) menu.Items[i]).Click += DeleteDesign_EventHandler;
                        break;

                    default:
                        break;
                }
            }

            #endregion
        }

        /// <summary>
        /// Depth-first search of a folder's subtree. It sets FolderContainsOpenItems when a Design
        /// node's path matches the open design, and once the flag is true the remaining nodes are
        /// skipped. Only folders are descended into and only Design nodes are tested.
        /// </summary>
        private void DoesFolderContainOpenDesign(DesignCategory designCategory)
        {
            if (FolderContainsOpenItems == false)
            {
                if (designCategory.NodeTypeID.Equals(DesignCategory.NodeType.DesignFolder))
                {
                    var subNodesOfCurrentNode = designCategory.SubCategories;
                    foreach (var cat in subNodesOfCurrentNode)
                    {
                        DoesFolderContainOpenDesign(cat);
                    }
                }

                if (designCategory.NodeTypeID.Equals(DesignCategory.NodeType.Design))
                {
                    IsDesignFileOpen(designCategory);
                }
            }
        }

        /// <summary>
        /// Sets the flag on a case-insensitive path match. With no open design, or an untitled one,
        /// the path is empty and nothing matches.
        /// </summary>
        private void IsDesignFileOpen(DesignCategory designCategory)
        {
            string theCurrentOpenDesignFilePath = _activeFilter == null ? string.Empty : _activeFilter.DiskLocation;
            if (!(string.IsNullOrEmpty(theCurrentOpenDesignFilePath)) &&
                (0 == string.Compare(designCategory.NodeDiskPath, theCurrentOpenDesignFilePath, true)))
            {
                FolderContainsOpenItems = true;
            }
        }

        #region Design Tree

        /// <summary>
        ///     Gets the command item.
        ///     In case we have a context menu which is shown, we need to use that as source as focus is removed
        /// </summary>
        /// <returns>If there is an active context menu, get that. O/w, return DesignTree event SelectedItem</returns>
        private DesignCategory GetCommandItem()
        {
            // While the tree's context menu is visible, its PlacementTarget is the right-clicked
            // item, whose Header holds the DesignCategory. The cast requires that target to be a
            // TreeViewItem.
            ContextMenu cm = DesignTree.NodeContextMenu;
            if (cm == null)
            {
                return DesignTree.SelectedItem;
            }
            if (cm.IsVisible)
            {
                var treeViewItem = (TreeViewItem) cm.PlacementTarget;
                return (DesignCategory) treeViewItem.Header;
            }
            return DesignTree.SelectedItem;
        }

        /// <summary>
        ///     UpdateWindowTitle
        /// </summary>
        /// <param name="currentFilePath">Path of that file before rename operation</param>
        /// <param name="newFilePath">New File path that will be updated to Window Title</param>
        private void UpdateWindowTitle(string currentFilePath, string newFilePath)
        {
            // The title and the open design's path are rewritten only when the title, without its
            // unsaved marker " *", equals the literal prefix plus the old path. Any other title is left unchanged.
            if (Title.TrimEnd(' ', '*').Equals("FilterPro Desktop - " + currentFilePath))
            {
                // Replace swaps every occurrence of the old path in the title. The active filter
                // then takes the new location, so later saves go to the moved or renamed file.
                Title = Title.Replace(currentFilePath, newFilePath);
                _activeFilter.DiskLocation = newFilePath;
            }
        }

        /// <summary>
        ///     Open functionality for a design.
        /// </summary>
        /// <param name="sender">Notifier</param>
        /// <param name="e">e</param>
        private void DesignTree_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Starts at the element under the pointer and walks up logical parents, or the
            // templated parent when there is none. It stops at a TreeViewItem, at the TreeView
            // itself, at a non-FrameworkElement, or at null. Only a TreeViewItem found this way
            // has its design opened.
            IInputElement element = DesignTree.InputHitTest(e.GetPosition(DesignTree));

            // Walk up the visual tree until you find the tree-view item, or null
            while (!(element is TreeView) && (element != null))
            {
                //if we find the tree-view item return that
                if (element is TreeViewItem)
                {
                    break;
                }

                //Not a treeviewitem and a framework element, best keep going
                if (!(element is FrameworkElement))
                {
                    break;
                }

                FrameworkElement fe = (FrameworkElement)element;
                element = (IInputElement)(fe.Parent ?? fe.TemplatedParent);
            }


      
            if (element is TreeViewItem)
            {
                TreeViewItem tvItem = ((element as TreeViewItem));
                DesignCategory designCategory = tvItem.Header as DesignCategory;
                // OpenSelectedDesignFile ignores null and non-design nodes, so double-clicking a
                // folder opens nothing.
                OpenSelectedDesignFile(designCategory);
            }
            
        }

        /// <summary>
        ///     ToggleRootNode, Will add or remove Custom Root node to existing Tree structure.
        /// </summary>
        /// <param name="sender">Notifier</param>
        /// <param name="e">e</param>
        private void ToggleRootNode(object sender, RoutedEventArgs e)
        {
            // Each call flips between no custom root and the "CustomRootNode" resource item.
            if (DesignTree.RootNode == null)
            {
                //Create Node, and set meta data.
                TreeViewItem root = (TreeViewItem) FindResource("CustomRootNode");
                DesignTree.RootNode = root;
            }
            else
            {
                DesignTree.RootNode = null;
            }
        }

        /// <summary>
        ///     ToggleContextMenu
        /// </summary>
        /// <param name="sender">Notifier</param>
        /// <param name="e">e</param>
        private void ToggleContextMenu(object sender, MouseButtonEventArgs e)
        {
            // Uses the same upward walk as the double-click handler, then selects the found item
            // and gives it the menu for its node type.
            IInputElement element = DesignTree.InputHitTest(e.GetPosition(DesignTree));

            // Walk up the visual tree until you find the tree-view item, or null
            while (!(element is TreeView) && (element != null))
            {
                //if we find the tree-view item return that
                if (element is TreeViewItem)
                {
                    break;
                }

                //Not a treeviewitem and a framework element, best keep going
                if (!(element is FrameworkElement))
                {
                    break;
                }

                FrameworkElement fe = (FrameworkElement) element;
                element = (IInputElement) (fe.Parent ?? fe.TemplatedParent);
            }

            if (element is TreeViewItem)
            {
                TreeViewItem tvItem = (element as TreeViewItem);

                // Select
                tvItem.IsSelected = true;

                DesignCategory designCategory = tvItem.Header as DesignCategory;

                // Only the root, Design and DesignFolder types get a menu here. Other types, such
                // as DesignWithError, keep whatever ContextMenu the item already had.
                switch (designCategory.NodeTypeID)
                {
                    case DesignCategory.NodeType.MyDesignRoot:
                        tvItem.ContextMenu = _designTreeContextMenu[(int) DesignTreeMenu.MyDesignsRootMenu];
                        break;
                    case DesignCategory.NodeType.Design:
                        tvItem.ContextMenu = _designTreeContextMenu[(int) DesignTreeMenu.DesignMenu];
                        break;
                    case DesignCategory.NodeType.DesignFolder:
                        tvItem.ContextMenu = _designTreeContextMenu[(int) DesignTreeMenu.FolderMenu];
                        break;
                }
            }
        }

        /// <summary>
        /// Finds the tree item under a context menu. The menu's top-left corner is translated into
        /// tree coordinates and hit-tested, then visual parents are walked up to the nearest
        /// TreeViewItem, or null. The sender's Parent must be a ContextMenu.
        /// </summary>
        private TreeViewItem GetTreeViewItemFromContextMenu(FrameworkElement sender, DesignTree treeView)
        {
            Point p = (sender.Parent as ContextMenu).TranslatePoint(new Point(0, 0), treeView);
                // get the point where it was opened in the coordinates relative to the treeView

            // using the mouse point, lets see what TreeViewItem was right clicked
            DependencyObject dp = treeView.InputHitTest(p) as DependencyObject;


            // since the context menu could have been opened on another visual component in the DataTemplate hierarchy,
            // go up the hierarchy until you find TreeViewItem, or null.
            while (dp != null)
            {
                if (dp is TreeViewItem)
                {
                    break;
                }
                dp = VisualTreeHelper.GetParent(dp);
            }
            return dp as TreeViewItem;
        }

        /// <summary>
        ///     ToggleNodeStyle
        /// </summary>
        /// <param name="sender">Notifier</param>
        /// <param name="e">e</param>
        private void ToggleNodeStyle(object sender, RoutedEventArgs e)
        {
            // Alternates between the "SimpleFolders" style and no style. Removing the style also
            // refreshes the tree with its current layout so items redraw without it.
            if (DesignTree.TreeNodeStyle == null)
            {
                Style newStyle = (Style) FindResource("SimpleFolders");
                DesignTree.TreeNodeStyle = newStyle;
            }
            else
            {
                DesignTree.TreeNodeStyle = null;
                DesignTree.Refresh(DesignTree.GetTreeLayout());
            }
        }

        /// <summary>
        ///     ReloadData, after reload call RefreshData()
        /// </summary>
        /// <param name="sender">notifier</param>
        /// <param name="e">e</param>
        private void ReloadData(object sender, RoutedEventArgs e)
        {
            // sender and e are unused. The signature only lets this method be wired directly as a
            // routed event handler. The file watchers call it from worker threads, where
            // FindResource throws, so their reloads are handed to the window's thread.
            if (!CheckAccess())
            {
                Dispatcher.BeginInvoke(new Action(() => ReloadData(sender, e)));
                return;
            }
            // RefreshData on the shared "Designs" model is what every reload in this window comes
            // down to.
            DesignTreeModel model = GetDesignTreeModel();
            model.RefreshData();
        }

        /// <summary>
        ///     Key down on the design tree: Enter opens the selected design, Delete deletes it.
        /// </summary>
        /// <param name="sender">Notifier</param>
        /// <param name="e">e</param>
        private void OnDesignTreeKeyDownEvent(object sender, KeyEventArgs e)
        {
            // Enter opens the selected node through the same checks as a double-click. Delete runs
            // the delete handler, which picks its item through GetCommandItem.
            if (Equals(e.Key, Key.Return))
            {
                DesignCategory selectedItem = DesignTree.SelectedItem;
                OpenSelectedDesignFile(selectedItem);
            }
            else if (Equals(e.Key, Key.Delete))
            {
                DeleteDesign_EventHandler(sender, e);
            }
            // Every key is marked handled, including the ones not acted on.
            e.Handled = true;
        }

        /// <summary>
        ///     Opens and deserializes an existing design file to continue working
        /// </summary>
        /// <param name="designCategory">DesignCategory containing information needed to open file like file path</param>
        private void OpenSelectedDesignFile(DesignCategory designCategory)
        {
            if (null != designCategory)
            {
                // Design and ReferenceDesign nodes open. Folders, the root and designs with errors
                // are ignored.
                if ((designCategory.NodeTypeID == DesignCategory.NodeType.Design) ||
                    (designCategory.NodeTypeID == DesignCategory.NodeType.ReferenceDesign))
                {
                    // Passing saveEvenIfSaved as false lets an already saved design be replaced
                    // without a prompt; Cancel keeps the current design.
                    MessageBoxResult userResponse = SaveCurrentDesign(false, true);
                    if (MessageBoxResult.Cancel == userResponse)
                    {
                        return;
                    }
                    // The previous design's snapshot and reference curves are cleared before
                    // loading. With ShowReferenceCurves off, the ActiveFilter setter does not copy
                    // the old disk location onto the loaded design.
                    Settings.Default.SessionFilter = null;
                    Settings.Default.ShowReferenceCurves = false;
                    // Set before loading, so a filter assigned to ActiveFilter during loading has
                    // Edit Design disabled.
                    _isDesignFileChanged = true;
                    _designPresenter.DeserializeDesignFromDisk(designCategory.NodeDiskPath);
                    // A clone of the loaded design becomes the session snapshot used for reference
                    // curves and the reset button. This line requires loading to have left a
                    // filter active.
                    Settings.Default.SessionFilter = _activeFilter.Clone() as Filter;
                    // Clearing the saved wizard means a later Edit Design starts a fresh wizard
                    // instead of reusing the previous one.
                    Settings.Default.SavedWizard = null;
                }
            }
        }

        // expand all
        private void ExpandAll(object sender, RoutedEventArgs e)
        {
            DesignTree.ExpandAll();
        }

        // collapse all
        private void CollapseAll(object sender, RoutedEventArgs e)
        {
            DesignTree.CollapseAll();
        }

        private DesignTreeModel GetDesignTreeModel()
        {
            return (DesignTreeModel) FindResource("Designs");
        }

        #endregion Design Tree

        #endregion FilterPro Desktop UI Controls

        #region MainWindow UI Controls

        /// <summary>
        /// Shows the modal name dialog owned by this window and returns its DirectoryName. The out
        /// flag carries the dialog's MustBeRenamed, which callers treat as confirmation. Every
        /// caller passes null as the default value.
        /// </summary>
        private string ShowInputDialog(string defaultValue, out bool mustFileBeRenamed)
        {
            var dic = new DirectoryNameInput {DirectoryName = defaultValue, Owner = this};

            dic.ShowDialog();
            mustFileBeRenamed = dic.MustBeRenamed;
            return dic.DirectoryName;
        }

        #region MainWindow Event Handlers

        //UI related code.
        private void window_Loaded(object sender, RoutedEventArgs e)
        {
            #region Subscribe Design designViewer discrete events

            // The tab-change handler keeps Save Design Report enabled only while the report tab is
            // selected.
            designViewer.DesignViewerTabChanged += DesignViewerDesignViewerTabChanged;

            #endregion Subscribe Design designViewer discrete events

            SplashScreen.SplashScreenInstance.Close();

            // Without a start-up path, the wizard opens if the setting asks for it. A path ending
            // in .fpf is migrated and one ending in .fpd is loaded; any other ending opens
            // nothing. The extension check is case-sensitive.
            if (string.IsNullOrEmpty(_openApplicationWithDesignFilePath))
            {
                if (Settings.Default.ShowWizardOnStartup)
                {
                    StartNewDesignWizard();
                }
            }
            else
            {
                if (_openApplicationWithDesignFilePath.EndsWith(".fpf"))
                {
                    Settings.Default.ShowReferenceCurves = false;
                    _isDesignFileChanged = true;
                    // Both branches turn reference curves off and mark the design as loaded from
                    // disk before the presenter acts. They then take a session snapshot and put
                    // the start-up path in the title.
                    _designPresenter.Migrate20DesignFile(_openApplicationWithDesignFilePath);
                    Settings.Default.SessionFilter = _activeFilter.Clone() as Filter;
                    Title = string.Format("{0} - {1}", _productTitle, _openApplicationWithDesignFilePath);
                }
                else if (_openApplicationWithDesignFilePath.EndsWith(".fpd"))
                {
                    Settings.Default.ShowReferenceCurves = false;
                    _isDesignFileChanged = true;
                    _designPresenter.DeserializeDesignFromDisk(_openApplicationWithDesignFilePath);
                    Settings.Default.SessionFilter = _activeFilter.Clone() as Filter;
                    Title = string.Format("{0} - {1}", _productTitle, _openApplicationWithDesignFilePath);
                }
            }
        }

        /// <summary>
        /// Starts the update engine only once the window's content has first been rendered.
        /// </summary>
        private void window_ContentRendered(object sender, EventArgs e)
        {
            StartAutoUpdater();
        }

        /// <summary>
        ///     window_Closing stops the auto updater and prompts the user to save the current design.
        /// </summary>
        /// <param name="sender">Notifier</param>
        /// <param name="e">e</param>
        private void window_Closing(object sender, CancelEventArgs e)
        {
            // Polling and downloading stop first. A cancelled save prompt below then sets
            // e.Cancel, which keeps the window open.
            if (null != _appUpdater)
            {
                _appUpdater.Poller.Stop();
                _appUpdater.Downloader.Stop();
            }

            // prompt user if they want to save the file before closing.
            if ((null != _activeFilter) && (SaveCurrentDesign(false, true) == MessageBoxResult.Cancel))
            {
                e.Cancel = true;
                return;
            }
            // The report viewer is disposed only when the close goes ahead.
            designReportViewer.Dispose();
        }

        private void DesignViewerDesignViewerTabChanged(object sender, EventArgs e)
        {
            menuItem_SaveDesignReport.IsEnabled = false;
            // Only a TabItem whose Uid is "DesignReport" enables saving the report; any other
            // sender leaves it disabled.
            if (sender is TabItem && "DesignReport" == ((TabItem) sender).Uid)
            {
                menuItem_SaveDesignReport.IsEnabled = true;
            }
        }

        #endregion MainWindow Event Handlers

        #region Save prompt helper methods

        /// <summary>
        /// </summary>
        /// <param name="saveEvenIfSaved">
        ///     True => Doesnt consider flag when saving.
        ///     False => Considers flag when saving.
        ///     Note: Before creating a new design or opening an existing design, false is passed as a parameter
        /// </param>
        /// <param name="askBeforeSaving">
        ///     True => Prompts the user when the file is not already saved previously.
        ///     False => Doesnt ask the user when the file is not already saved and saves it directly.
        /// </param>
        /// <returns></returns>
        private MessageBoxResult SaveCurrentDesign(bool saveEvenIfSaved, bool askBeforeSaving)
        {
            // Callers compare the result against Cancel, except Ctrl+S, which checks for Yes.
            if (null == _activeFilter)
            {
                return MessageBoxResult.None;
            }

            //If the user has saved the file and saveEvenIfSaved flag is set to false prom
            //This will happen when a file is saved and then new/open operation is performed.
            if ((_activeFilter.IsFilterSaved) && (false == saveEvenIfSaved))
            {
                //No action to be performed since the file is already saved.
                return MessageBoxResult.Yes;
            }
            MessageBoxResult response;
            // An untitled design always gets the Yes/No/Cancel prompt, even when askBeforeSaving
            // is false. A titled design skips it in that case, and Yes is assumed.
            if (_activeFilter.DiskLocation == string.Empty || askBeforeSaving)
            {
                response = MessageBox.Show(MessagesResource.SaveDesignFileConfirmationMessage, MessagesResource.SaveFileCaption,
                                           MessageBoxButton.YesNoCancel, MessageBoxImage.Exclamation, MessageBoxResult.Yes);
            }
            else
            {
                response = MessageBoxResult.Yes;
            }

            if (response == MessageBoxResult.Cancel)
            {
                return response;
            }
            // Worked cases: with (false, true) on an unsaved titled design, Yes saves to its path
            // and returns Yes, while No returns No without saving. With (true, false) on a titled
            // design, the save happens silently and Yes is returned. On an untitled design, Yes
            // opens Save As.
            if (response == MessageBoxResult.Yes)
            {
                //Migration Fix
                if (null != _activeFilter)
                {
                    if (_activeFilter.IsFilterSaved == false || saveEvenIfSaved)
                    {
                        if (_activeFilter.DiskLocation == string.Empty)
                        {
                            //It is of the design file type.
                            //Display SaveFileDialog with Multi options as to in which format the file is tobe saved 
                            string newSavedFile = PerformSaveAs();
                            // An empty result from PerformSaveAs means its dialog was cancelled.
                            // It is reported as Cancel, so the caller's open, new or close is
                            // abandoned.
                            if (string.Empty == newSavedFile)
                            {
                                return MessageBoxResult.Cancel;
                            }
                        }
                        else
                        {
                            PerformSave(_activeFilter.DiskLocation);
                            _activeFilter.IsFilterSaved = true;
                            return MessageBoxResult.Yes;
                        }
                    }
                }
            }
            // Reached after No, which saves nothing, and after a completed Save As, where response
            // is Yes.
            return response;
        }

        #endregion Save prompt helper methods

        /// <summary>
        /// Shows the design wizard modally. In edit mode with a saved wizard, that same window
        /// object is reused and its title changes "New Design" to "Edit Design". Otherwise a new
        /// wizard owned by this window is created and the selected response setting is cleared.
        /// Edit mode without a saved wizard also gets a new one.
        /// </summary>
        private void StartNewDesignWizard()
        {
            _designWizard = null;

            if (_isInEditDesignMode && Settings.Default.SavedWizard != null)
            {
                string wizardTitle = Settings.Default.SavedWizard.Title.Replace("New Design", "Edit Design");
                Settings.Default.SavedWizard.Title = wizardTitle;
                _designWizard = Settings.Default.SavedWizard;
            }
            else
            {
                _designWizard = new NewDesign
                                    {
                                        Owner = this
                                    };
                Settings.Default.SelectedFilterResponse = string.Empty;
            }

            // Cleared before the wizard opens, so a design it produces keeps Edit Design enabled.
            _isDesignFileChanged = false;
            _designWizard.ShowDialog();
            _designWizard = null;

            // Edit mode lasts for this one wizard session only; the next wizard starts as a new
            // design unless Edit Design sets the flag again.
            _isInEditDesignMode = false;
        }

        /// <summary>
        ///     Performs Save As operation on the current filter
        /// </summary>
        /// <returns>
        ///     Returns the the full path of the newly saved file.
        /// </returns>
        private string PerformSaveAs()
        {
            var saveFileDialog = new Microsoft.Win32.SaveFileDialog {RestoreDirectory = true};

            // The dialog starts in the designs root when the design is untitled or its folder no
            // longer exists. Otherwise it starts in the folder of the current path: "X\Y\lp.fpd"
            // starts in "X\Y".
            if (string.IsNullOrEmpty(_activeFilter.DiskLocation) ||
                !Directory.Exists(Directory.GetParent(_activeFilter.DiskLocation).ToString()))
            {
                saveFileDialog.InitialDirectory = DesignUtil.MyDesignsRootDirectory;
            }
            else
            {
                saveFileDialog.InitialDirectory = _activeFilter.DiskLocation.Substring(0, _activeFilter.DiskLocation.LastIndexOf("\\"));
            }

            saveFileDialog.Filter = "FilterPro Design File (*.fpd)|*.fpd|All Files|*.*";

            // The dialog's return value is not read; an empty FileName is what signals a cancel.
            saveFileDialog.ShowDialog();

            //User canceled.
            if (string.IsNullOrEmpty(saveFileDialog.FileName))
            {
                return string.Empty;
            }

            string fileName = saveFileDialog.FileName;

            // ".fpd" is appended unless it already occurs anywhere in the name, even when All
            // Files was chosen: "band.txt" becomes "band.txt.fpd".
            if (fileName.LastIndexOf(".fpd") < 0)
            {
                fileName += ".fpd";
            }
            // Saving records the new path, so the active design now points at the chosen file.
            PerformSave(fileName);
            return fileName;
        }

        /// <summary>
        ///     Performs Save operation on the current filter.
        /// </summary>
        /// <param name="fileName">
        ///     File path to save the file to.
        /// </param>
        private void PerformSave(string fileName)
        {
            // The filter takes the path and the saved flag before the presenter serializes it. The
            // title is then rebuilt without the " *" marker.
            _activeFilter.DiskLocation = fileName;
            _activeFilter.IsFilterSaved = true;
            _designPresenter.SerializeDesignToDisk(fileName);
            Title = _productTitle + " - " + fileName;
        }

        #region Auto updater code

        private void StartAutoUpdater()
        {
            // Configures the engine, hands it to the installer helper and asks that helper to look
            // for a newer installation.
            InitializeAutoUpdater();
            _msiUpdater.AppUpdater = _appUpdater;
            _msiUpdater.CheckForNewInstallations();
        }

        private void InitializeAutoUpdater()
        {
            // Changes are detected by content checksum. The poller neither starts nor downloads on
            // its own, and the engine's built-in UI is off; this window shows progress itself.
            _appUpdater.AutoFileLoad = true;
            _appUpdater.ChangeDetectionMode = ChangeDetectionModes.ContentChecksum;
            _appUpdater.InstallerCheckSum = null;
            _appUpdater.InstallerServerVersion = null;
            _appUpdater.Poller.AutoStart = false;
            _appUpdater.Poller.DownloadOnDetection = false;
            _appUpdater.Poller.PollInterval = 12000; //Every 12 Seconds, it checks if a newer version is available or not.
            _appUpdater.ShowDefaultUI = false;
            _appUpdater.TemporaryDownloadedLocation = null;
            _appUpdater.OnUpdateComplete += AppUpdaterOnUpdateComplete;
            _appUpdater.OnDownStatusUpdated += AppUpdaterOnDownStatusUpdated;
            // The update location comes from the "UpdateURL" application setting; a missing key
            // gives null.
            _appUpdater.UpdateUrl = System.Configuration.ConfigurationManager.AppSettings["UpdateURL"];
        }

        /// <summary>
        /// On success, the first file listed in the download folder is copied over the configured
        /// installer path, replacing any earlier copy. The installer is launched only if the helper
        /// does not report it as corrupted against the configured checksum and the user answers
        /// Yes.
        /// </summary>
        private void AppUpdaterOnUpdateComplete(object sender, UpdateCompleteEventArgs e)
        {
            percentageDownLoadTextBlock.Visibility = Visibility.Hidden;
            if (e.UpdateSucceeded)
            {
                if (Directory.GetFiles(e.DownloadedLocation).Length > 0)
                {
                    string fileDownloadedToLocalPath = Directory.GetFiles(e.DownloadedLocation)[0];
                    File.Copy(fileDownloadedToLocalPath, global::AppUpdater.Properties.Settings.Default.MSI_FILE_FULLPATH, true);
                }

                if ((!_msiUpdater.IsMsiFileCorrupted(global::AppUpdater.Properties.Settings.Default.MSI_FILE_FULLPATH,
                                                     global::AppUpdater.Properties.Settings.Default.MSI_CHECKSUM)) &&
                    Equals(_msiUpdater.GetUserPermissionForInstallation(), System.Windows.Forms.DialogResult.Yes))
                {
                    _msiUpdater.LaunchMsiInstaller();
                }
            }
        }

        /// <summary>
        /// Only progress for file names containing "exe" is shown. The percentage is computed in
        /// decimal, avoiding integer division, and rounded to a whole number: 512 of 2048 bytes
        /// shows "Downloaded 25%". A total size of zero makes the decimal division throw.
        /// </summary>
        private void AppUpdaterOnDownStatusUpdated(object sender, DownloadStatusEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.FileName) && e.FileName.Contains("exe"))
            {
                percentageDownLoadTextBlock.Visibility = Visibility.Visible;
                percentageDownLoadTextBlock.Text = "Downloaded " + Math.Round(Convert.ToDecimal(e.PartiallyDownloadedSize)/Convert.ToDecimal(e.TotalDownloadSize)*100, 0) + "%";
            }
        }

        /// <summary>
        /// The engine is told to exit whether or not it was ever started.
        /// </summary>
        private void Current_Exit(object sender, ExitEventArgs e)
        {
            if (null != _appUpdater)
            {
                _appUpdater.Exit();
            }
        }

        #endregion

        #region Main Menu EventHandlers

        /// <summary>
        ///     Saves the Design Report in PDF/XPS format.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_SaveDesignReport_Click(object sender, RoutedEventArgs e)
        {
            // The filter index picks the format, 1 for PDF and 2 for XPS. The report saved is the
            // one held by the viewer's report viewer, and the saved path is shown in a
            // confirmation afterwards.
            var saveFileDialog = new Microsoft.Win32.SaveFileDialog
                                     {
                                         InitialDirectory = DesignUtil.MyDesignsRootDirectory,
                                         Filter = "FilterPro Design Report (PDF Format-*.pdf)|*.pdf|FilterPro Design Report (XPS Format-*.xps)|*.xps"
                                     };
            saveFileDialog.ShowDialog();

            string fileName = saveFileDialog.FileName;

            // An empty name means the dialog was cancelled.
            if (string.IsNullOrEmpty(fileName))
            {
                return;
            }

            if (saveFileDialog.FilterIndex == 1) //PDF Format.
            {
                // The extension is appended when the text from the last dot on does not contain
                // it, so "report.txt" saved as PDF becomes "report.txt.pdf".
                if (!fileName.Substring(fileName.LastIndexOf(".")).Contains(".pdf"))
                {
                    fileName += ".pdf";
                }
                designViewer.designReportViewer.DesignReport.SaveDesignReportAsPDF(fileName);
            }
            else if (saveFileDialog.FilterIndex == 2) //XPS Format.
            {
                if (!fileName.Substring(fileName.LastIndexOf(".")).Contains(".xps"))
                {
                    fileName += ".xps";
                }
                designViewer.designReportViewer.DesignReport.SaveDesignReportAsXPS(fileName);
            }

            MessageBox.Show(MessagesResource.FIlterDesignSavedToMessage + fileName,
                            MessagesResource.FilterDesignSavedCaption, MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }

        /// <summary>
        ///     Create New Design...
        /// </summary>
        /// <param name="sender">i.e., NewDesign MenuItem.</param>
        /// <param name="e"></param>
        private void MenuItem_Click_New_Design(object sender, RoutedEventArgs e)
        {
            // An already saved design passes without a prompt; Cancel leaves the current design
            // open and no wizard appears.
            if (SaveCurrentDesign(false, true) == MessageBoxResult.Cancel)
            {
                return;
            }
            _isInEditDesignMode = false;
            StartNewDesignWizard();
        }

        /// <summary>
        ///     Edit Design...
        /// </summary>
        /// <param name="sender">i.e., NewDesign MenuItem.</param>
        /// <param name="e"></param>
        private void MenuItem_Click_Edit_Design(object sender, RoutedEventArgs e)
        {
            // Edit Design skips the save prompt, and the wizard reuses the saved wizard state when
            // one exists.
            _isInEditDesignMode = true;
            StartNewDesignWizard();
        }

        /// <summary>
        ///     Help About
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_Click_Help_About_FilterPro(object sender, RoutedEventArgs e)
        {
            // setup window
            var ab = new AboutBox {Owner = this};

            // present window
            ab.ShowDialog();
        }

        /// <summary>
        ///     Exit
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_Click_Exit(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        ///     MenuItem Save Click, Saves the design on the folder specified by user.
        /// </summary>
        /// <param name="sender">Notifier</param>
        /// <param name="e">e</param>
        private void MenuItem_Save_Click(object sender, RoutedEventArgs e)
        {
            //User saves the file for the first time, so the file name and its location will be as given by the user.
            if (string.IsNullOrEmpty(_activeFilter.DiskLocation) || !Directory.Exists(Directory.GetParent(_activeFilter.DiskLocation).ToString()))
            {
                // The ActiveFilter setter disables this command when no design is open, and the
                // handler relies on that. An untitled design, or one whose folder has gone, goes
                // to Save As; otherwise the design is written back to its path without a prompt.
                PerformSaveAs();
                return;
            }

            string currentDesignDiskLocation = _activeFilter.DiskLocation;
            PerformSave(currentDesignDiskLocation);
        }

        /// <summary>
        ///     MenuItem SaveAs Click. Saves the current design as something else.
        /// </summary>
        /// <param name="sender">Notifier</param>
        /// <param name="e">e</param>
        private void MenuItem_SaveAs_Click(object sender, RoutedEventArgs e)
        {
            PerformSaveAs();
        }

        /// <summary>
        ///     MenuItem Open, Opens the Desings.
        /// </summary>
        /// <param name="sender">Notifier</param>
        /// <param name="e">e</param>
        private void MenuItem_Open_Click(object sender, RoutedEventArgs e)
        {
            //Set the view model of the folder view to My Designs Directory.
            //Set the search filter to *.fpf or *.fpd
            var openFileDialog = new Microsoft.Win32.OpenFileDialog
                                     {
                                         InitialDirectory = DesignUtil.MyDesignsRootDirectory,
                                         Multiselect = false,
                                         Filter = "FilterPro Design File (*.fpd)|*.fpd|FilterPro 2.0 Design File (*.fpf)|*.fpf"
                                     };
            // The save prompt for the current design comes only after a file is chosen, so a
            // cancelled dialog leaves everything unchanged.
            openFileDialog.ShowDialog();
            if (!string.IsNullOrEmpty(openFileDialog.FileName))
            {
                // check file format and take appropriate action.
                string fileName = openFileDialog.FileName;
                // An ends-with test for ".fpf": the match must begin four characters before the
                // end, as in "a.fpf", whose length is 5 and whose match index is 1. Every other
                // file takes the load path below.
                if (fileName.LastIndexOf(".fpf") == fileName.Length - 1 - 3)
                {
                    if (SaveCurrentDesign(false, true) == MessageBoxResult.Cancel) return;
                    _isDesignFileChanged = true;
                    Settings.Default.ShowReferenceCurves = false;
                    _designPresenter.Migrate20DesignFile(fileName);

                    Settings.Default.SessionFilter = _activeFilter.Clone() as Filter;
                    Title = string.Format("{0} - {1}", _productTitle, fileName);
                }
                else
                {
                    try
                    {
                        if (SaveCurrentDesign(false, true) == MessageBoxResult.Cancel) return;

                        // As when opening from the tree, the session snapshot and reference curves
                        // are cleared before loading.
                        Settings.Default.SessionFilter = null;
                        Settings.Default.ShowReferenceCurves = false;
                        _isDesignFileChanged = true;
                        _designPresenter.DeserializeDesignFromDisk(fileName);
                        Title = _productTitle + " - " + fileName;
                        // After loading, the snapshot is a clone of the new active design, or null
                        // if none is active.
                        if (null != ActiveFilter)
                        {
                            Settings.Default.SessionFilter = ActiveFilter.Clone() as Filter;
                        }
                        else
                            Settings.Default.SessionFilter = null;
                    }
                    catch (Exception)
                    {
                        // A file that fails to load is reported as an invalid design, and the
                        // title keeps naming the design still open.
                        ShowMessage(FilterPro.Presenter.Properties.Resources.INVALID_DESIGN_FILE, FilterPro.Presenter.Properties.Resources.CANNOT_OPEN_DESIGN, true);
                    }
                }

                // The saved wizard is cleared after either branch, including after a failed load,
                // so a later Edit Design starts fresh.
                Settings.Default.SavedWizard = null;
            }
        }

        /// <summary>
        ///     MenuItem TestLoadControls Click. Opens the AdjustFilter Controls Window
        /// </summary>
        /// <param name="sender">Notifier</param>
        /// <param name="e">e</param>
        private void MenuItem_TestLoadControls_Click(object sender, RoutedEventArgs e)
        {
            // Opens the filter adjustment window modally; nothing from it flows back to the active
            // design here.
            Window window = new CustomControls.FilterControls.AdjustFilterControls();
            window.ShowDialog();
        }

        /// <summary>
        /// Closing passes through the save prompt. Only when that prompt is not cancelled does
        /// ActiveFilter become null, which returns to the home page and disables the design
        /// commands. The delete handlers check _activeFilter afterwards to see which happened.
        /// </summary>
        private void menuItem_CloseFile_Click(object sender, RoutedEventArgs e)
        {
            if (SaveCurrentDesign(false, true) == MessageBoxResult.Cancel)
            {
                return;
            }
            ActiveFilter = null;
        }

        #endregion Main Menu EventHandlers

        #region Help menu items / others

        private void OnContentsAndIndexClicked(object sender, RoutedEventArgs e)
        {
            if (Process.GetCurrentProcess().MainModule != null)
            {
                // The help file is expected in a HelpFiles folder beside the running executable,
                // and Process.Start opens it with the program associated with its type.
                string helpFilePath = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName) + "\\HelpFiles\\FilterProDT.chm";
                Process.Start(helpFilePath);
            }
        }

        /// <summary>
        /// These link handlers open an address taken from the message resources through the shell
        /// and mark the click handled.
        /// </summary>
        private void OnTIHomePageClicked(object sender, RoutedEventArgs e)
        {
            Process.Start(MessagesResource.HomePageLink);
            e.Handled = true;
        }

        private void OneLabCommunityClicked(object sender, RoutedEventArgs e)
        {
            Process.Start(MessagesResource.ELabCommunityLink);
            e.Handled = true;
        }

        private void OnAnalogeLabDesignCenterClicked(object sender, RoutedEventArgs e)
        {
            Process.Start(MessagesResource.AnalogeLabDesignCenterLink);
            e.Handled = true;
        }

        #endregion Help menu items

        #region Language Management

        /// <summary>
        /// The clicked item's Name chooses the culture. Choosing the current culture does nothing,
        /// and other menu items are ignored. This comparison is case-sensitive, unlike the one in
        /// SetLanguageMenuItem.
        /// </summary>
        private void OnLanguageMenuItemClicked(object sender, RoutedEventArgs e)
        {
            var clickedMenuItem = sender as MenuItem;
            if (null != clickedMenuItem)
            {
                if (Equals(clickedMenuItem.Name, "englishLanguageMenuItem"))
                {
                    if (!Equals(CurrentCulture, MessagesResource.MAINWINDOW_US_CULTURE))
                    {
                        UpdateCurrentCulture(MessagesResource.MAINWINDOW_US_CULTURE);
                    }
                }
                else if (Equals(clickedMenuItem.Name, "japaneseLanguageMenuItem"))
                {
                    if (!Equals(CurrentCulture, MessagesResource.MAINWINDOW_JAPANESE_CULTURE))
                    {
                        UpdateCurrentCulture(MessagesResource.MAINWINDOW_JAPANESE_CULTURE);
                    }
                }
            }
        }

        #endregion Language Management

        #region Drag and drop of design files between folders

        /// <summary>
        /// Pointer position of the last left press, in tree coordinates, used as the starting point
        /// of a drag.
        /// </summary>
        public Point LastMousePosition { get; set; }

        /// <summary>
        /// Folder chosen by the last accepted drop. StartDrag reads it after DoDragDrop returns to
        /// know where to move the file.
        /// </summary>
        public DesignCategory DestinationParentNode { get; set; }

        /// <summary>
        /// Also selects the node under the pointer when nothing is selected, so a drag can start
        /// from a node that was not clicked first.
        /// </summary>
        private void OnDesignTreePreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // save the LastMousePosition
            if (Equals(e.ChangedButton, MouseButton.Left))
            {
                LastMousePosition = e.GetPosition(DesignTree);
            }

            if (Equals(DesignTree.SelectedItem, null))
            {
                IInputElement element = DesignTree.InputHitTest(e.GetPosition(DesignTree));
                TreeViewItem tvItem = GetTreeElementFromMousePosition(element);
                if (null != tvItem)
                {
                    DesignTree.SelectedItem = tvItem.Header as DesignCategory;
                }
            }
        }

        /// <summary>
        /// Scrolling clears the selection, which also keeps OnDesignTreeMouseMove from starting a
        /// drag.
        /// </summary>
        private void OnDesignTreeScroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            DesignTree.SelectedItem = null;
        }

        private void OnDesignTreeMouseMove(object sender, MouseEventArgs e)
        {
            if (Equals(e.LeftButton, MouseButtonState.Pressed) && (null != DesignTree.SelectedItem))
            {
                Point currentMousePosition = e.GetPosition(DesignTree);
                // A drag starts only when the pointer has moved further than the system's minimum
                // drag distance, on either axis, since the press.
                if (Math.Abs(currentMousePosition.X - LastMousePosition.X) > SystemParameters.MinimumHorizontalDragDistance ||
                    Math.Abs(currentMousePosition.Y - LastMousePosition.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    // get the dragged ListViewItem
                    StartDrag(e);
                }
            }
        }
        
        /// <summary>
        /// The drop is refused unless the target resolves to a tree item holding a DesignCategory
        /// and the data carries one. A drop on a design file is redirected to that file's parent
        /// folder.
        /// </summary>
        private void OnDesignTreeDrop(object sender, DragEventArgs e)
        {
            // only folders & subfolders must be allowed to drop the item
            e.Effects = DragDropEffects.None;

            // to mark the event as handled
            e.Handled = true;

            TreeViewItem parentNode = GetNearestNode(e.OriginalSource as UIElement);

            if (null != parentNode)
            {
                DesignCategory designCategory = e.Data.GetData(typeof (DesignCategory)) as DesignCategory;
                DestinationParentNode = parentNode.Header as DesignCategory;

                if ((null != designCategory) && (null != DestinationParentNode))
                {
                    if (Equals(DestinationParentNode.NodeTypeID, DesignCategory.NodeType.Design))
                    {
                        DestinationParentNode = DestinationParentNode.ParentCategory;
                    }
                    e.Effects = DragDropEffects.Move;
                }
            }
        }

        /// <summary>
        /// Only Design nodes that have a parent can be dragged. DoDragDrop blocks until the drop
        /// finishes, and only a Move result leads to the disk move and a model refresh. A move that
        /// throws is reported, and the tree is then not refreshed.
        /// </summary>
        private void StartDrag(MouseEventArgs e)
        {
            DesignCategory currentSelectedItem = DesignTree.SelectedItem;

            if (null != currentSelectedItem)
            {
                if ((currentSelectedItem.NodeTypeID == DesignCategory.NodeType.Design) && (null != currentSelectedItem.ParentCategory))
                {
                    DragDropEffects finalDropEffect = DragDrop.DoDragDrop(DesignTree, currentSelectedItem, DragDropEffects.Move);

                    //Checking condition for Move, or we can for copy or for None

                    if (Equals(finalDropEffect, DragDropEffects.Move))
                    {
                        try
                        {
                            MoveDesignFile(currentSelectedItem.CategoryName, currentSelectedItem.NodeDiskPath, DestinationParentNode.NodeDiskPath);
                            DesignTreeModel model = GetDesignTreeModel();

                            //Refresh only re-creactes the list. RefreshData makes the changes and also takes into account the newly created folders as well.
                            model.RefreshData();
                        }
                        catch(Exception )
                        {
                            MessageBox.Show(MessagesResource.DragDropErrorMessage, MessagesResource.DragDropErrorCaption, MessageBoxButton.OK,
                                            MessageBoxImage.Error);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks visual parents from the drop target up to the first TreeViewItem, or returns null
        /// when the walk leaves the visual tree.
        /// </summary>
        private TreeViewItem GetNearestNode(UIElement uiElement)
        {
            TreeViewItem parentNode = uiElement as TreeViewItem;

            while ((null == parentNode) && (null != uiElement))
            {
                //Keepign track of visual tree to check if the current parent is a Folder or Design file.

                uiElement = VisualTreeHelper.GetParent(uiElement) as UIElement;
                parentNode = uiElement as TreeViewItem;
            }
            return parentNode;
        }

        /// <summary>
        /// Moves the file into destinationFolder under sourceFileName; an empty name or folder does
        /// nothing. File.Move throws when the target already exists, and StartDrag reports that.
        /// The title follows when the moved file is the open design.
        /// </summary>
        private void MoveDesignFile(string sourceFileName, string sourceFilePath, string destinationFolder)
        {
            if (!string.IsNullOrEmpty(sourceFileName) && (!string.IsNullOrEmpty(destinationFolder)))
            {
                string destinationFilePath = destinationFolder + @"\" + sourceFileName;

                File.Move(sourceFilePath, destinationFilePath);

                UpdateWindowTitle(sourceFilePath, destinationFilePath);
            }
        }

        #endregion

        /// <summary>
        /// Same upward walk as the double-click and context-menu handlers. It returns the
        /// TreeViewItem found, or null when the walk ends at the TreeView, a non-FrameworkElement
        /// or a missing parent.
        /// </summary>
        private TreeViewItem GetTreeElementFromMousePosition(IInputElement element)
        {
            TreeViewItem tvItem = null;
            // Walk up the visual tree until you find the tree-view item, or null
            while (!(element is TreeView) && (element != null))
            {
                //if we find the tree-view item return that
                if (element is TreeViewItem)
                {
                    tvItem = element as TreeViewItem;
                    break;
                }

                //Not a treeviewitem and a framework element, best keep going
                if (!(element is FrameworkElement))
                {
                    break;
                }

                FrameworkElement fe = (FrameworkElement) element;
                element = (IInputElement) (fe.Parent ?? fe.TemplatedParent);
            }
            return tvItem;
        }

        /// <summary>
        /// Checks the menu item of the matching culture, ignoring case. Any other culture leaves
        /// both items as the markup set them.
        /// </summary>
        private void SetLanguageMenuItem(string currentCulture)
        {
            if (0 == string.Compare(currentCulture, MessagesResource.MAINWINDOW_US_CULTURE, true))
            {
                if (null != englishLanguageMenuItem)
                {
                    englishLanguageMenuItem.IsChecked = true;
                }
            }
            else if (0 == string.Compare(currentCulture, MessagesResource.MAINWINDOW_JAPANESE_CULTURE, true))
            {
                if (null != japaneseLanguageMenuItem)
                {
                    japaneseLanguageMenuItem.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// After confirmation, the new culture is saved to settings; the constructor applies it at
        /// the next start. CurrentCulture itself is not changed in this session. An exception while
        /// saving shows the failure message instead.
        /// </summary>
        private void UpdateCurrentCulture(string newCulture)
        {
            if (!string.IsNullOrEmpty(newCulture))
            {
                if (Equals(MessageBoxResult.OK,
                           MessageBox.Show(MessagesResource.MAINWINDOW_LANGUAGE_CHANGE_CONFIRMATION_MSG,
                                           MessagesResource.MAINWINDOW_LANGUAGE_CHANGE_CAPTION, MessageBoxButton.OKCancel,
                                           MessageBoxImage.Asterisk)))
                {
                    try
                    {
                        Settings.Default.CurrentCulture = newCulture;
                        Settings.Default.Save();
                        MessageBox.Show(MessagesResource.MAINWINDOW_LANGUAGE_CHANGE_DONE_MSG, MessagesResource.MAINWINDOW_LANGUAGE_CHANGE_CAPTION,
                                        MessageBoxButton.OKCancel, MessageBoxImage.Asterisk);
                    }
                    catch (Exception)
                    {
                        MessageBox.Show(MessagesResource.MAINWINDOW_LANGUAGE_CHANGE_FAIL_MSG, MessagesResource.MAINWINDOW_LANGUAGE_CHANGE_CAPTION,
                                        MessageBoxButton.OKCancel, MessageBoxImage.Asterisk);
                    }
                }
            }
        }

        #endregion MainWindow UI Controls

        #region IMainView Members

        /// <summary>
        /// Exposes the presenter through IMainView; setting it replaces the presenter that every
        /// load and save call uses.
        /// </summary>
        public DesignPresenter Presenter
        {
            get { return _designPresenter; }
            set { _designPresenter = value; }
        }

        #endregion

        /// <summary>
        /// Start-up design path. It is empty unless the path constructor ran, and window_Loaded
        /// reads it once.
        /// </summary>
        private readonly string _openApplicationWithDesignFilePath = string.Empty;

        /// <summary>
        /// Result flag of DoesFolderContainOpenDesign, reset by the caller before each search.
        /// </summary>
        public bool FolderContainsOpenItems { get; set; }

        /// <summary>
        /// Culture name taken from settings or from the thread at start-up; the language menu
        /// handlers compare against it.
        /// </summary>
        public string CurrentCulture { get; set; }

        /// <summary>
        /// Running version from the entry assembly, shown in the status text and given to the
        /// installer helper.
        /// </summary>
        public Version CurrentApplicationVersion { get; set; }
    }
}
