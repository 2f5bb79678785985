// Stand-in for Microsoft.Samples.AppUpdater's Downloader, written from how the program calls it: it fetches the
// installer the manifest names into an emptied download folder on a worker thread, reporting progress and
// completion through the AppUpdater's events.
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace Microsoft.Samples.AppUpdater
{
    public class Downloader
    {
        private readonly AppUpdater _owner;
        private volatile bool _stopped;

        internal Downloader(AppUpdater owner)
        {
            _owner = owner;
        }

        internal void Start()
        {
            _stopped = false;
            ThreadPool.QueueUserWorkItem(state => Download(_owner.InstallerUrl));
        }

        /// <summary>
        /// Abandons a running download; no completion is reported for it.
        /// </summary>
        public void Stop()
        {
            _stopped = true;
        }

        private void Download(Uri url)
        {
            string folder = _owner.TemporaryDownloadedLocation ?? Path.Combine(Path.GetTempPath(), "AppUpdater");
            string fileName = Path.GetFileName(url.LocalPath);
            string target = Path.Combine(folder, fileName);
            bool succeeded = false;
            try
            {
                // The program takes the first file of the folder as the installer, so the folder holds only this one.
                Directory.CreateDirectory(folder);
                foreach (string file in Directory.GetFiles(folder))
                {
                    File.Delete(file);
                }

                using (WebResponse response = WebRequest.Create(url).GetResponse())
                using (Stream input = response.GetResponseStream())
                using (FileStream output = File.Create(target))
                {
                    long total = response.ContentLength;
                    long done = 0;
                    long lastPercent = -1;
                    var buffer = new byte[81920];
                    int read;
                    while (!_stopped && (read = input.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        output.Write(buffer, 0, read);
                        done += read;
                        // Progress is reported once per whole percent, and only when the size is known.
                        if (total > 0 && done * 100 / total != lastPercent)
                        {
                            lastPercent = done * 100 / total;
                            _owner.RaiseDownloadStatus(new DownloadStatusEventArgs(fileName, done, total));
                        }
                    }
                    succeeded = !_stopped;
                }
            }
            catch (Exception ex)
            {
                if (!(ex is WebException || ex is IOException || ex is UnauthorizedAccessException))
                {
                    throw;
                }
                succeeded = false;
            }
            if (!_stopped)
            {
                _owner.RaiseUpdateComplete(new UpdateCompleteEventArgs(succeeded, folder));
            }
        }
    }
}
