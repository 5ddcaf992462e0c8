/*
 * Checks UpdateHelper against a manifest written to the local file that the UpdateManifest setting
 * names, and runs DownLoadForm against file URIs so no server is needed. Every window runs on one
 * background thread fed through a blocking queue. The form tests share one temp path: they expect
 * the setup copied to LARPSetup.exe there, and they take the .log record that the setup writes
 * beside itself as proof that it ran.
 */
using System;
using System.Collections.Concurrent;
using System.Configuration;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using QuariVan.LARP64.Updater.Service;
using Xunit;

namespace QuariVan.LARP64.Updater.Tests
{
    public class UpdaterTests
    {
        private static readonly string SetupFile = Path.Combine(Path.GetTempPath(), "LARPSetup.exe");
        /// <summary>
        /// The setup appends to a .log beside its own executable, so this file appears only once
        /// the copy at SetupFile has run.
        /// </summary>
        private static readonly string SetupRecord = Path.ChangeExtension(SetupFile, ".log");

        // Mono runs the message loops of Windows Forms on one thread only: every window of these tests runs on this one.
        private static readonly BlockingCollection<Action> Windows = new BlockingCollection<Action>();

        static UpdaterTests()
        {
            // Queued windows run one after another, so one test's form starts only after the last
            // one closed; IsBackground lets the test process exit while the thread waits on the
            // empty queue.
            new Thread(() => { foreach (var run in Windows.GetConsumingEnumerable()) run(); }) { IsBackground = true }.Start();
        }

        [Fact]
        public void UpdateCheckTellsWhetherTheManifestIsNewer()
        {
            bool hasUpdates = false;
            var app = CheckManifest("1.0.0.1", ref hasUpdates);
            Assert.True(hasUpdates);
            Assert.Equal(new[] { "LARP64", "1.0.0.1", "http://localhost/setup.exe" }, new[] { app.ID, app.Version, app.DownLoadLocation });

            // hasUpdates is still true from the first call, so the assert below proves that the
            // call overwrites it.
            CheckManifest("1.0.0.0", ref hasUpdates);
            Assert.False(hasUpdates);
        }

        [Fact]
        public void DownLoadFormFetchesAndLaunchesTheSetup()
        {
            var served = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LARPSetup.exe");
            RunForm(new Uri(served).AbsoluteUri);
            // Byte-for-byte comparison with the served file.
            Assert.Equal(File.ReadAllBytes(served), File.ReadAllBytes(SetupFile));
            Assert.True(SetupRan(), "the setup did not run");
        }

        [Fact]
        public void DownLoadFormShowsTheErrorAndLaunchesNothing()
        {
            // The status label should carry the failed location, so the file name appears in it.
            var status = RunForm(new Uri(Path.Combine(Path.GetTempPath(), "missing.exe")).AbsoluteUri);
            Assert.Contains("missing.exe", status);
            Assert.False(SetupRan(), "the setup ran");
        }

        private static ApplicationUpdateInfo CheckManifest(string version, ref bool hasUpdates)
        {
            // LocalPath turns the configured file URI into a disk path, so the manifest written
            // here is the one that GetUpdateInformation downloads.
            File.WriteAllText(new Uri(ConfigurationManager.AppSettings["UpdateManifest"]).LocalPath,
                "<ApplicationUpdateInfo><ID>LARP64</ID><Version>" + version + "</Version>" +
                "<DownLoadLocation>http://localhost/setup.exe</DownLoadLocation></ApplicationUpdateInfo>");
            return UpdateHelper.GetUpdateInformation(ref hasUpdates);
        }

        /// <summary>
        /// Runs the download window as Program does and gives the status text it closed with.
        /// </summary>
        private static string RunForm(string location)
        {
            // Clears the record of an earlier run, so SetupRan sees only this one.
            File.Delete(SetupRecord);
            string status = null;
            var closed = new ManualResetEventSlim();
            Windows.Add(() =>
            {
                var form = new DownLoadForm(new ApplicationUpdateInfo { ID = "LARP64", Version = "1.1.0.0", DownLoadLocation = location });
                // Kept before Run so its text can still be read once the form has closed.
                var label = form.Controls.Find("StatusLabel", true)[0];
                Application.Run(form);
                status = label.Text;
                closed.Set();
            });
            // Application.Run returns only when the form closes; after 30 s the test fails instead
            // of hanging.
            Assert.True(closed.Wait(30000), "the download window did not close");
            return status;
        }

        private static bool SetupRan()
        {
            // Polls up to 30 times at 100 ms, about 3 s, because the setup may write its record
            // after the form has already closed.
            for (var i = 0; i < 30 && !File.Exists(SetupRecord); i++)
                Thread.Sleep(100);
            return File.Exists(SetupRecord);
        }
    }
}
