/*
 * Routes CefSharp downloads into a folder set by DownloadPath, which defaults to the user's
 * Downloads folder. Before each download it hands CEF a target path, then raises
 * OnBeforeDownloadFired; later updates raise OnDownloadUpdatedFired only once an item reports
 * completion.
 */
using CefSharp;
using System;
using System.IO;

namespace RENSATO.SSM.ConsoleStudio
{
    public class DownloadHandler : IDownloadHandler
    {
        public event EventHandler<DownloadItem> OnBeforeDownloadFired;

        public event EventHandler<DownloadItem> OnDownloadUpdatedFired;

        public string DownloadPath { get; set; }

        public DownloadHandler()
        {
            var userDirectory = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            // Computed once here; changing DownloadPath afterwards only affects downloads that
            // start later.
            DownloadPath = Path.Combine(userDirectory, "Downloads");
        }

        public void OnBeforeDownload(IBrowser browser, DownloadItem downloadItem, IBeforeDownloadCallback callback)
        {
            // A disposed callback is skipped, but subscribers are still notified below.
            if (!callback.IsDisposed)
            {
                using (callback)
                {
                    // Builds "<DownloadPath>/<SuggestedFileName>" with the platform's separator; e.g.
                    // "C:\Users\x\Downloads" and "a.pdf" give "C:\Users\x\Downloads\a.pdf".
                    var path = Path.Combine(DownloadPath, downloadItem.SuggestedFileName);
                    // The true argument asks CEF to show a save dialog that starts at this path.
                    callback.Continue(path, true);
                }
            }
            // Copying the delegate first keeps a concurrent unsubscribe from nulling it between
            // check and call.
            var handler = OnBeforeDownloadFired;
            if (handler != null)
            {
                handler(this, downloadItem);
            }
        }

        public void OnDownloadUpdated(IBrowser browser, DownloadItem downloadItem, IDownloadItemCallback callback)
        {
            // Progress updates are ignored; subscribers hear only about completed items.
            if (downloadItem.IsComplete)
            {
                var handler = OnDownloadUpdatedFired;
                if (handler != null)
                {
                    handler(this, downloadItem);
                }
            }
        }
    }
}
