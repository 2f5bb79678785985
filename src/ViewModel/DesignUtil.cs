/*
 * Builds a tree of DesignCategory nodes that mirrors the design folder on disk.
 * MyDesignsRootDirectory works out the root path from settings once and caches it.
 * CreateDesignStore makes the root node, creates the folder if it is missing and fills the tree
 * through the recursive LoadNodes, which only adds files matching the configured search patterns.
 * LoadSubCategories separately expands a given folder or root node with every file and subfolder,
 * recursing the same way.
 */
using System;
using System.IO;
using System.Collections.ObjectModel;
using FilterProDT.Utilities;

namespace FilterProDT.ViewModel
{
	public static class DesignUtil
	{
		#region member vars

		private static string _myDesignsRoot = string.Empty;

		#endregion

		#region Properties

		public static string MyDesignsRootDirectory
		{
			get
			{
				// The cached value is reused once it is non-empty, so a change to the setting is
				// not seen until restart.
				if (string.IsNullOrEmpty(_myDesignsRoot))
				{
					_myDesignsRoot = Properties.Settings.Default.MyDesignsRoot;

					// A leading ".\" maps the path under the Personal folder, e.g. ".\Designs"
					// becomes that folder's path followed by "\Designs".
					if (_myDesignsRoot.Trim().StartsWith(@".\"))
					{
						//path is relative to the "My Documents" folder
						_myDesignsRoot = string.Format(@"{0}\{1}",
																			   Environment.GetFolderPath(Environment.SpecialFolder.Personal),
																			   _myDesignsRoot.Substring(2));
					}

					_myDesignsRoot = _myDesignsRoot.Trim();
				}
				return _myDesignsRoot;
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// used to create list of designs to show in Design Manager
		/// </summary>
		public static ObservableCollection<DesignCategory> CreateDesignStore()
		{
			ObservableCollection<DesignCategory> designCategoryList =
				new ObservableCollection<DesignCategory>();

			//add the root node
			DesignCategory category = new DesignCategory(Properties.Settings.Default.MyDesignsTreeDisplayName);

			category.NodeTypeID = DesignCategory.NodeType.MyDesignRoot;
			category.NodeDiskPath = MyDesignsRootDirectory;

			//create the directory if it doesn't exist already
			if (!Directory.Exists(MyDesignsRootDirectory))
			{
				// The folder is created before LoadNodes, whose missing-folder check would
				// otherwise leave the root node empty.
				Directory.CreateDirectory(MyDesignsRootDirectory);
			}

			designCategoryList.Add(category);
			LoadNodes(BaseNodeType.MyDesigns, category, MyDesignsRootDirectory);

			return designCategoryList;
		}

		/// <summary>
		/// used to load subcategories
		/// </summary>
		public static void LoadSubCategories(DesignCategory category)
		{
			// Only folder and root nodes are expanded; Design leaves return with nothing added.
			if (category.NodeTypeID != DesignCategory.NodeType.DesignFolder
				&& category.NodeTypeID != DesignCategory.NodeType.MyDesignRoot)
			{
				return;
			}

			string dir = category.NodeDiskPath;

			string[] files = Directory.GetFiles(dir);

			foreach (string fileName in files)
			{
				// Keeps the text after the last backslash, e.g. "C:\D\x" gives "x".
				string filename = fileName.Substring(fileName.LastIndexOf(@"\") + 1);

				DesignCategory cat = new DesignCategory(filename, category);

				cat.NodeTypeID = DesignCategory.NodeType.Design;
				cat.NodeDiskPath = fileName;
				cat.ParentCategory = category;
				cat.NodeTypeID = DesignCategory.NodeType.Design;

				category.SubCategories.Add(cat);
			}

			string[] directories = Directory.GetDirectories(dir);

			for (int i = 0; i < directories.Length; i++)
			{
				string directory = directories[i];

				string filename = directory.Substring(directory.LastIndexOf(@"\") + 1);

				DesignCategory cat = new DesignCategory(filename, category);

				cat.NodeTypeID = DesignCategory.NodeType.Design;
				cat.NodeDiskPath = dir + @"\" + filename;
				cat.ParentCategory = category;
				// The last assignment wins, so the node ends up as DesignFolder.
				cat.NodeTypeID = DesignCategory.NodeType.DesignFolder;

				category.SubCategories.Add(cat);

				// Depth-first: each folder is filled completely before its next sibling is added.
				LoadSubCategories(cat);
			}
		}

		#endregion

		#region Private Data Load Methods

		private static void LoadNodes(BaseNodeType nodeType, DesignCategory designCategory, string subdirName)
		{
			// Each recursive call has its own try, so a failure inside a subfolder is logged there
			// and the parent keeps loading its remaining folders; nodes added before the failure
			// stay in the tree.
			try
			{
				DirectoryInfo dirInfo = new DirectoryInfo(subdirName);

				if (!dirInfo.Exists)
				{
					//my designs directory doesn't exist--error
					return;
				}

				// The setting is a comma-separated list of file patterns, e.g. "*.a, *.b" gives
				// two trimmed patterns; a file matching both gets a node for each.
				string[] splits = Properties.Settings.Default.DesignSearchFilter.Split(',');

				foreach (string split in splits)
				{
					string fileinfoFilter = split.Trim();

					FileInfo[] fileInfos = dirInfo.GetFiles(fileinfoFilter, SearchOption.TopDirectoryOnly);

					foreach (FileInfo fileInfo in fileInfos)
					{
						DesignCategory category = new DesignCategory(fileInfo.Name);

						switch (nodeType)
						{
							case BaseNodeType.MyDesigns:
								{
									category.NodeTypeID = DesignCategory.NodeType.Design;
								}
								break;
						}

						category.ParentCategory = designCategory;
						category.NodeDiskPath = fileInfo.FullName;

						designCategory.SubCategories.Add(category);
					}
				}

				//create a category for the directory
				DirectoryInfo[] subdirectories = dirInfo.GetDirectories();

				// Subfolders are added after all files, so files come first under every node.
				foreach (DirectoryInfo subdir in subdirectories)
				{
					DesignCategory category = new DesignCategory(subdir.Name);

					switch (nodeType)
					{
						case BaseNodeType.MyDesigns:
							{
								category.NodeTypeID = DesignCategory.NodeType.DesignFolder;
							}
							break;
					}

					category.ParentCategory = designCategory;
					category.NodeDiskPath = subdir.FullName;

					designCategory.SubCategories.Add(category);

					//now recursively load designs within the sub-folder
					LoadNodes(nodeType, category, subdir.FullName);
				}
			}
			catch (Exception exc)
			{
				//log exceptions in application directory
				string logFilename = AppUtil.MyAppLogFileFullPath;

				// With no log path set, the exception is dropped silently.
				if (!string.IsNullOrEmpty(logFilename))
				{
					// The true argument appends to an existing log rather than overwriting it.
					StreamWriter writer = new StreamWriter(logFilename, true);
					writer.WriteLine(DateTime.Now + "\t" + exc.Message + exc.StackTrace);
					writer.WriteLine("");
					writer.Flush();
					writer.Close();
				}
			}
		}

		#endregion

		#region Enumerations

		/// <summary>
		/// The switches only set a node type for MyDesigns, the sole member.
		/// </summary>
		private enum BaseNodeType
		{
			MyDesigns = 0
		}

		#endregion
	}
}
