// Stand-in for the CefSharp browser library (not served): the download-handler surface that
// 002 ConsoleStudio's DownloadHandler implements, in the signature without an IWebBrowser argument.
using System;

namespace CefSharp
{
    /// <summary>The browser that asks for a download; the handler only passes it along.</summary>
    public interface IBrowser
    {
    }

    /// <summary>One download as the browser reports it.</summary>
    public class DownloadItem
    {
        public string SuggestedFileName { get; set; }

        public bool IsComplete { get; set; }
    }

    /// <summary>Answer to "where should this download go": a path, and whether to show the save dialog.</summary>
    public interface IBeforeDownloadCallback : IDisposable
    {
        bool IsDisposed { get; }

        void Continue(string downloadPath, bool showDialog);
    }

    /// <summary>Control of a running download (the handler calls none of its members).</summary>
    public interface IDownloadItemCallback : IDisposable
    {
    }

    /// <summary>The browser calls this before a download starts and on each progress update.</summary>
    public interface IDownloadHandler
    {
        void OnBeforeDownload(IBrowser browser, DownloadItem downloadItem, IBeforeDownloadCallback callback);

        void OnDownloadUpdated(IBrowser browser, DownloadItem downloadItem, IDownloadItemCallback callback);
    }
}
