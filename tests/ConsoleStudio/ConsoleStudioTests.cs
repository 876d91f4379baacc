/*
 * Tests run the download handler without a browser, using a callback that records what it is
 * given, and drive the external process form through OnEvent, checking what reaches the
 * configuration host. The download tests need no message loop. The form test shows the form and
 * pumps window messages until the panel's loading report enables it, then checks which events
 * change the host.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using CefSharp;
using RENSATO.SSM.ConsoleStudio;
using RENSATO.SSM.ConsoleStudio.Views.ExternalProcessForm;
using RENSATO.SSM.Libraries.DataStructure;
using Xunit;

namespace SSM.Tests.ConsoleStudio
{
    // 002's two pieces: the browser's download handler and the form that embeds the configuration panel.
    public class ConsoleStudioTests
    {
        /// <summary>
        /// Records each Continue call as a (path, showDialog) pair and flags Dispose, so a test can
        /// check both the chosen path and that the handler released the callback. IsDisposed can be
        /// set beforehand to model a callback the browser has already disposed.
        /// </summary>
        class Callback : IBeforeDownloadCallback
        {
            public bool IsDisposed { get; set; }
            public readonly List<Tuple<string, bool>> Continued = new List<Tuple<string, bool>>();
            public void Continue(string downloadPath, bool showDialog) { Continued.Add(Tuple.Create(downloadPath, showDialog)); }
            public void Dispose() { IsDisposed = true; }
        }

        [Fact]
        public void DownloadHandler_PicksPathUnderDownloadPath_AndRaisesItsEvents()
        {
            var handler = new DownloadHandler();
            // Until DownloadPath is set, the handler uses the Downloads folder under the user
            // profile.
            Assert.Equal(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads"), handler.DownloadPath);
            handler.DownloadPath = "/tmp/dl";
            var before = new List<DownloadItem>();
            var done = new List<DownloadItem>();
            handler.OnBeforeDownloadFired += (s, item) => before.Add(item);
            handler.OnDownloadUpdatedFired += (s, item) => done.Add(item);

            var report = new DownloadItem { SuggestedFileName = "report.pdf" };
            var cb = new Callback();
            // The browser argument is null here, so these tests pass only while the handler does
            // not read it.
            handler.OnBeforeDownload(null, report, cb);

            // Exactly one Continue is expected: the suggested file name under DownloadPath, with
            // showDialog true.
            Assert.Equal(new[] { Tuple.Create("/tmp/dl/report.pdf", true) }, cb.Continued);
            Assert.True(cb.IsDisposed);
            Assert.Equal(new[] { report }, before);

            // The updated event fires only once the item reports IsComplete, so the first call,
            // with IsComplete still false, adds nothing.
            handler.OnDownloadUpdated(null, report, null);
            Assert.Empty(done);
            report.IsComplete = true;
            handler.OnDownloadUpdated(null, report, null);
            Assert.Equal(new[] { report }, done);
        }

        [Fact]
        public void DownloadHandler_DisposedCallback_GetsNoPathButListenersHearIt()
        {
            var handler = new DownloadHandler();
            int fired = 0;
            handler.OnBeforeDownloadFired += (s, item) => fired++;
            var cb = new Callback { IsDisposed = true };
            // A callback that is already disposed gets no Continue, yet the before-download event
            // still fires once.
            handler.OnBeforeDownload(null, new DownloadItem { SuggestedFileName = "a.txt" }, cb);
            Assert.Empty(cb.Continued);
            Assert.Equal(1, fired);
        }

        [Fact]
        public void ExternalProcessForm_ForwardsEventsToThePanel_AndReportsClose()
        {
            using (var form = new ExternalProcessForm(MAN_TYPE.NONE_TYPE, 7, "admin", "pw", null, "Storage"))
            {
                // The host is read through the class, not the form, and must be the form's first
                // control. The form starts disabled until the panel reports that loading is done.
                var host = ExternalProcessForm.ConfigurationManagerHost;
                Assert.Same(host, form.Controls[0]);
                Assert.False(form.Enabled);

                // Shown: the panel reports loading done through the delegate, which enables the form.
                form.Show();
                // Pumps messages for at most 50 rounds of 10 ms, about half a second, so the
                // panel's loading report can reach the form.
                for (int i = 0; i < 50 && !form.Enabled; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(10); }
                Assert.True(form.Enabled);

                // Only a BACKUP_SETUP_SYSTEM event with sub type SYSTEM_STORAGE is handed to the
                // host. The next sub type is ignored.
                var other = new EventObj(EVENT_TYPE.BACKUP_SETUP_SYSTEM, SUB_EVENT_TYPE.SYSTEM_STORAGE + 1);
                form.OnEvent(other);
                Assert.NotSame(other, host.SystemInfo);
                var storage = new EventObj(EVENT_TYPE.BACKUP_SETUP_SYSTEM, SUB_EVENT_TYPE.SYSTEM_STORAGE);
                form.OnEvent(storage);
                Assert.Same(storage, host.SystemInfo);

                form.UserID = "operator";
                // A BACKUP_SETUP_INFO event pushes the form's current UserID to the host.
                form.OnEvent(new EventObj(EVENT_TYPE.BACKUP_SETUP_INFO));
                Assert.Equal("operator", host.UserID);

                int closed = 0;
                form.AddCloseEventHandler((s, e) => closed++);
                // The host's close request runs each handler added through AddCloseEventHandler
                // exactly once.
                host.RequestClose();
                Assert.Equal(1, closed);
                form.Hide();
            }
        }
    }
}
