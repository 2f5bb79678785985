using System;
using System.IO;

namespace FilterProDT.Utilities
{
    /// <summary>
    /// Application-wide paths.
    /// </summary>
    public static class AppUtil
    {
        #region member vars

        private static string _myAppLogFileFullPath = string.Empty;

        #endregion

        #region Properties

        /// <summary>
        /// The log file from the ApplicationLogFileFullPath setting, resolved like
        /// DesignUtil.MyDesignsRootDirectory (a leading ".\" is relative to the user's documents
        /// folder). Its folder is created. Empty when there is no setting or the folder cannot be
        /// made; callers then log nothing.
        /// </summary>
        public static string MyAppLogFileFullPath
        {
            get
            {
                if (string.IsNullOrEmpty(_myAppLogFileFullPath))
                {
                    try
                    {
                        string path = (Properties.Settings.Default.ApplicationLogFileFullPath ?? string.Empty).Trim();

                        if (path.StartsWith(@".\"))
                        {
                            //path is relative to the "My Documents" folder
                            path = string.Format(@"{0}\{1}",
                                                 Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                                                 path.Substring(2));
                        }

                        if (path.Length > 0)
                        {
                            string folder = Path.GetDirectoryName(Path.GetFullPath(path));

                            if (!string.IsNullOrEmpty(folder) && !Directory.Exists(folder))
                            {
                                Directory.CreateDirectory(folder);
                            }
                        }

                        _myAppLogFileFullPath = path;
                    }
                    catch (Exception)
                    {
                        // The log is called from exception handlers, so a bad path must not throw.
                        _myAppLogFileFullPath = string.Empty;
                    }
                }
                return _myAppLogFileFullPath;
            }
        }

        #endregion
    }
}
