// Stand-in for Microsoft.Samples.AppUpdater's AppUpdater, written from how the program calls it. The update
// server is not rebuilt: the Poller reads an XML manifest at UpdateUrl (http://, https:// or file://)
//   <update><version>3.1.0.0</version><checksum>SHA-256 of the installer, hex</checksum><installer>setup.msi</installer></update>
// (installer relative to the manifest's URL or absolute), the Downloader fetches the installer with progress
// events, and both events are posted to the synchronization context of the thread that created the updater or
// started the poller (the program's UI thread). An empty UpdateUrl means no check.
using System;
using System.Net;
using System.Threading;
using System.Xml.Linq;

namespace Microsoft.Samples.AppUpdater
{
    /// <summary>
    /// The one change-detection mode the program uses: a manifest counts as new when its checksum differs from
    /// InstallerCheckSum.
    /// </summary>
    public enum ChangeDetectionModes
    {
        ContentChecksum
    }

    public class UpdateCompleteEventArgs : EventArgs
    {
        public UpdateCompleteEventArgs(bool updateSucceeded, string downloadedLocation)
        {
            UpdateSucceeded = updateSucceeded;
            DownloadedLocation = downloadedLocation;
        }

        public bool UpdateSucceeded { get; private set; }

        /// <summary>
        /// The folder holding the downloaded installer, and nothing else.
        /// </summary>
        public string DownloadedLocation { get; private set; }
    }

    public class DownloadStatusEventArgs : EventArgs
    {
        public DownloadStatusEventArgs(string fileName, long partiallyDownloadedSize, long totalDownloadSize)
        {
            FileName = fileName;
            PartiallyDownloadedSize = partiallyDownloadedSize;
            TotalDownloadSize = totalDownloadSize;
        }

        public string FileName { get; private set; }

        public long PartiallyDownloadedSize { get; private set; }

        public long TotalDownloadSize { get; private set; }
    }

    public class AppUpdater
    {
        private SynchronizationContext _context = SynchronizationContext.Current;
        private string _updateUrl;

        public AppUpdater()
        {
            Poller = new Poller(this);
            Downloader = new Downloader(this);
        }

        public Poller Poller { get; private set; }

        public Downloader Downloader { get; private set; }

        /// <summary>
        /// The manifest's URL; null or empty means no check. Setting it starts polling when Poller.AutoStart is set.
        /// </summary>
        public string UpdateUrl
        {
            get { return _updateUrl; }
            set
            {
                _updateUrl = value;
                if (Poller.AutoStart)
                {
                    Poller.Start();
                }
            }
        }

        /// <summary>
        /// The folder the installer is downloaded to; null means "AppUpdater" under the user's temporary folder.
        /// </summary>
        public string TemporaryDownloadedLocation { get; set; }

        public ChangeDetectionModes ChangeDetectionMode { get; set; }

        /// <summary>
        /// The checksum of the last manifest read (null before the first).
        /// </summary>
        public string InstallerCheckSum { get; set; }

        /// <summary>
        /// The version the last manifest read offers (null before the first).
        /// </summary>
        public Version InstallerServerVersion { get; set; }

        /// <summary>
        /// Kept for the caller: the stand-in always loads the installer the manifest names and has no UI of its own.
        /// </summary>
        public bool AutoFileLoad { get; set; }

        public bool ShowDefaultUI { get; set; }

        public event EventHandler<UpdateCompleteEventArgs> OnUpdateComplete;

        public event EventHandler<DownloadStatusEventArgs> OnDownStatusUpdated;

        internal Uri InstallerUrl { get; private set; }

        public void Exit()
        {
            Poller.Stop();
            Downloader.Stop();
        }

        internal void CaptureContext()
        {
            _context = SynchronizationContext.Current ?? _context;
        }

        /// <summary>
        /// Reads the manifest and returns true when it differs from the one read last.
        /// </summary>
        internal bool ReadManifest()
        {
            XElement manifest;
            using (var client = new WebClient())
            {
                manifest = XElement.Parse(client.DownloadString(UpdateUrl));
            }
            string checksum = ((string)manifest.Element("checksum") ?? string.Empty).Trim();
            if (string.Equals(checksum, InstallerCheckSum, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            InstallerServerVersion = new Version(((string)manifest.Element("version")).Trim());
            InstallerUrl = new Uri(new Uri(UpdateUrl), ((string)manifest.Element("installer")).Trim());
            InstallerCheckSum = checksum;
            return true;
        }

        internal void RaiseDownloadStatus(DownloadStatusEventArgs e)
        {
            Post(() =>
            {
                EventHandler<DownloadStatusEventArgs> handler = OnDownStatusUpdated;
                if (handler != null)
                {
                    handler(this, e);
                }
            });
        }

        internal void RaiseUpdateComplete(UpdateCompleteEventArgs e)
        {
            Post(() =>
            {
                EventHandler<UpdateCompleteEventArgs> handler = OnUpdateComplete;
                if (handler != null)
                {
                    handler(this, e);
                }
            });
        }

        private void Post(Action action)
        {
            (_context ?? new SynchronizationContext()).Post(state => action(), null);
        }
    }
}
