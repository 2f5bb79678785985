// Stand-in for Microsoft.Samples.AppUpdater's Poller, written from how the program calls it: it reads the
// update manifest every PollInterval milliseconds on a worker thread until stopped.
using System;
using System.Threading;

namespace Microsoft.Samples.AppUpdater
{
    public class Poller
    {
        private readonly AppUpdater _owner;
        private readonly object _lock = new object();
        private Timer _timer;

        internal Poller(AppUpdater owner)
        {
            _owner = owner;
            PollInterval = 60000;
        }

        /// <summary>
        /// Whether setting AppUpdater.UpdateUrl starts polling; otherwise MSIUpdater.CheckForNewInstallations does.
        /// </summary>
        public bool AutoStart { get; set; }

        /// <summary>
        /// Whether a new manifest starts the download at once; otherwise the handler of UpdateDetected decides.
        /// </summary>
        public bool DownloadOnDetection { get; set; }

        public int PollInterval { get; set; }

        /// <summary>
        /// Raised on the worker thread when a manifest differs from the one read last.
        /// </summary>
        internal event Action UpdateDetected;

        internal void Start()
        {
            lock (_lock)
            {
                if (_timer != null || string.IsNullOrEmpty(_owner.UpdateUrl))
                {
                    return;
                }
                _owner.CaptureContext();
                _timer = new Timer(Poll, null, 0, Timeout.Infinite);
            }
        }

        public void Stop()
        {
            lock (_lock)
            {
                if (_timer != null)
                {
                    _timer.Dispose();
                    _timer = null;
                }
            }
        }

        private void Poll(object state)
        {
            try
            {
                if (_owner.ReadManifest())
                {
                    Action handler = UpdateDetected;
                    if (handler != null)
                    {
                        handler();
                    }
                    if (DownloadOnDetection)
                    {
                        _owner.Downloader.Start();
                    }
                }
            }
            catch (Exception)
            {
                // A server that cannot be reached or a manifest that does not read is tried again at the next poll.
            }
            lock (_lock)
            {
                if (_timer != null)
                {
                    _timer.Change(PollInterval, Timeout.Infinite);
                }
            }
        }
    }
}
