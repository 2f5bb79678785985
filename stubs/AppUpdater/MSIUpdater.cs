// Stand-in for the MSIUpdater that drives Microsoft.Samples.AppUpdater for the program, written from how the
// program calls it: it starts polling, downloads an installer whose version is newer than the running one,
// verifies its SHA-256 checksum, asks the user and starts msiexec.
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;
using UpdaterSettings = global::AppUpdater.Properties.Settings;

namespace Microsoft.Samples.AppUpdater
{
    public class MSIUpdater
    {
        public AppUpdater AppUpdater { get; set; }

        /// <summary>
        /// The running version; only a newer installer is downloaded.
        /// </summary>
        public Version CurrentFilterProDTAssemblyVersion { get; set; }

        /// <summary>
        /// Starts polling the manifest at AppUpdater.UpdateUrl; does nothing when that is empty.
        /// </summary>
        public void CheckForNewInstallations()
        {
            if (AppUpdater == null || string.IsNullOrEmpty(AppUpdater.UpdateUrl))
            {
                return;
            }
            AppUpdater.Poller.UpdateDetected -= OnUpdateDetected;
            AppUpdater.Poller.UpdateDetected += OnUpdateDetected;
            AppUpdater.Poller.Start();
        }

        /// <summary>
        /// True when the file is missing, no checksum is expected, or its SHA-256 (hex) differs from the expected one.
        /// </summary>
        public bool IsMsiFileCorrupted(string msiPath, string expectedChecksum)
        {
            if (string.IsNullOrEmpty(expectedChecksum) || !File.Exists(msiPath))
            {
                return true;
            }
            using (SHA256 sha = SHA256.Create())
            using (FileStream stream = File.OpenRead(msiPath))
            {
                string actual = BitConverter.ToString(sha.ComputeHash(stream)).Replace("-", string.Empty);
                return !string.Equals(actual, expectedChecksum.Trim(), StringComparison.OrdinalIgnoreCase);
            }
        }

        public DialogResult GetUserPermissionForInstallation()
        {
            string message = string.Format("A new version ({0}) has been downloaded. Install it now?",
                                           AppUpdater == null ? null : AppUpdater.InstallerServerVersion);
            return MessageBox.Show(message, "Update", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }

        public void LaunchMsiInstaller()
        {
            Process.Start("msiexec.exe", string.Format("/i \"{0}\"", UpdaterSettings.Default.MSI_FILE_FULLPATH));
        }

        private void OnUpdateDetected()
        {
            Version offered = AppUpdater.InstallerServerVersion;
            if (offered == null || CurrentFilterProDTAssemblyVersion == null || offered <= CurrentFilterProDTAssemblyVersion)
            {
                return;
            }
            AppUpdater.Poller.Stop();
            UpdaterSettings.Default.MSI_CHECKSUM = AppUpdater.InstallerCheckSum;
            AppUpdater.Downloader.Start();
        }
    }
}
