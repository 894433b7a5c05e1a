/*
 * End-to-end tests drive Form1 through sign-in, download, stop, resume and install against the
 * local web service that SetUp starts fresh for each test, after the download folder and installer
 * log are cleared. Each test runs the form inside Ui.Run and acts on it from the UI thread with
 * Windows Forms timers. These timers keep ticking while a click or a message box holds the loop,
 * so a timer can stop a download, truncate a file or end the service mid-transfer. Results are
 * checked afterwards against the served files, the service's download log and the installer log.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NUnit.Framework;
using WindowsFormsApplication2;

namespace WebSetup.Tests
{
    [TestFixture]
    public class DownloadTests
    {
        /// <summary>
        /// The three files served for codes such as 1111-2222-3333-4444, in the order the service
        /// logs them and the form counts them, from File 1/3 to File 3/3.
        /// </summary>
        static readonly string[] AllFiles = { "part1.bin", "part2.bin", "setup.exe" };
        /// <summary>
        /// Created in SetUp and disposed in TearDown; tests that end it mid-run assign a new one,
        /// and it stays null in a child run.
        /// </summary>
        Service service;

        [SetUp]
        public void SetUp()
        {
            // In the child process that RunInChild starts, the parent has already reset the
            // folders and owns the running service, which the child reaches on the same ports.
            if (Ui.Child)
            {
                return;
            }
            Ui.Reset();
            service = new Service();
        }

        [TearDown]
        public void TearDown()
        {
            if (service != null)
            {
                service.Dispose();
            }
        }

        /// <summary>
        /// Compares each named file byte for byte with the copy the service serves; the file name
        /// is the failure message.
        /// </summary>
        static void AssertDownloaded(params string[] names)
        {
            foreach (string name in names)
            {
                CollectionAssert.AreEqual(File.ReadAllBytes(Path.Combine(Service.Files, name)),
                    File.ReadAllBytes(Path.Combine(Ui.Downloads, name)), name);
            }
        }

        /// <summary>
        /// Fills the download folder with exact copies of served files, so a sign-in that checks
        /// local files finds them complete.
        /// </summary>
        static void CopyServed(params string[] names)
        {
            Directory.CreateDirectory(Ui.Downloads);
            foreach (string name in names)
            {
                File.Copy(Path.Combine(Service.Files, name), Path.Combine(Ui.Downloads, name));
            }
        }

        /// <summary>
        /// Polls for up to ten seconds, since the installer log line may appear only after the form
        /// has already returned.
        /// </summary>
        static bool Installed()
        {
            return Ui.WaitFor(() => Ui.Installed().Length > 0, 10000);
        }

        [Test]
        public void Download_BringsEveryFileLogsItAndStartsTheInstaller()
        {
            // The child runs the form; answering Yes to the closing question makes the program end
            // the whole process, so the child never reaches the return or NUnit's summary.
            if (Ui.Child)
            {
                var form = new Form1();
                Ui.Run(form, () =>
                {
                    Ui.SignIn(form, "1111-2222-3333-4444");
                    Ui.Click(form, "button1");
                }, DialogResult.Yes);
                return;
            }
            // RunInChild fails whenever NUnit printed its summary, so the exit code checked here
            // comes from the program ending the process.
            Assert.AreEqual(1, Ui.RunInChild(), "the program ends after starting the installer");
            AssertDownloaded(AllFiles);
            // Each file must be fetched exactly once, in list order, and logged with the 101 and
            // tab prefix.
            CollectionAssert.AreEqual(AllFiles.Select(name => "101\t" + name), service.Logged());
            Assert.IsTrue(Installed(), "installer started");
            // The first installer log line must name setup.exe.
            StringAssert.Contains("setup.exe", Ui.Installed()[0]);
        }

        [Test]
        public void Download_AnsweredNo_OffersTheInstallButton()
        {
            var form = new Form1();
            // Answering No to the closing question keeps the program open and shows the Install
            // button instead of starting setup.
            Ui.Run(form, () =>
            {
                Ui.SignIn(form, "1111-2222-3333-4444");
                Ui.Click(form, "button1");
                Assert.IsTrue(Ui.Visible(form, "buttonInstall"));
                Assert.AreEqual("File 3/3", Ui.Text(form, "dwlPartLab"));
            }, DialogResult.No);
            Assert.IsEmpty(Ui.Installed());
        }

        [Test]
        public void Download_WithoutInstaller_SaysCompleted()
        {
            var form = new Form1();
            // This code set's files include no installer, so no question is asked; the only box is
            // the completion notice, answered OK by default.
            var messages = Ui.Run(form, () =>
            {
                Ui.SignIn(form, "1212-3434-5656-7878");
                Ui.Click(form, "button1");
                Assert.IsTrue(Ui.Get<Button>(form, "button1").Enabled);
                Assert.IsFalse(Ui.Visible(form, "button3"));
            });
            CollectionAssert.AreEqual(new[] { "Download completed!" }, messages);
            AssertDownloaded("part1.bin", "part2.bin");
        }

        [Test]
        public void Download_WithAFileCutShort_WarnsInsteadOfInstalling()
        {
            var form = new Form1();
            // This Timer is the Windows Forms one, so its ticks run on the UI thread while the
            // download keeps the loop busy.
            var cut = new Timer { Interval = 20 };
            cut.Tick += delegate
            {
                // File 2/3 means part1.bin is finished; truncating it to 1000 bytes makes the
                // final completeness check fail.
                if (Ui.Text(form, "dwlPartLab") == "File 2/3")
                {
                    cut.Stop();
                    using (var part1 = new FileStream(Path.Combine(Ui.Downloads, "part1.bin"), FileMode.Open))
                    {
                        part1.SetLength(1000);
                    }
                }
            };
            var messages = Ui.Run(form, () =>
            {
                Ui.SignIn(form, "1111-2222-3333-4444");
                cut.Start();
                Ui.Click(form, "button1");
                Assert.IsTrue(Ui.Get<Button>(form, "button1").Enabled);
            }, DialogResult.Yes);
            cut.Dispose();
            // The warning replaces the proceed question, so the Yes answer is never used.
            CollectionAssert.AreEqual(new[] { "Warning! Unable to start the installation.\nNot all files have been downloaded completely.\nRepeat the download procedure." }, messages);
            Assert.IsEmpty(Ui.Installed());
        }

        [Test]
        public void Stop_TwiceDuringTheSecondFile_ThenDownloadAgain_Resumes()
        {
            var form = new Form1();
            int stops = 0;
            var stop = new Timer { Interval = 20 };
            stop.Tick += delegate
            {
                // Stops fire only during the second file and only once part2.bin passes a rising
                // threshold: more than 500000 bytes for the first stop and more than 1000000 for
                // the second, so each resume must add data before the next stop.
                if (Ui.Text(form, "dwlPartLab") == "File 2/3" && Ui.Get<Button>(form, "button3").Enabled
                    && new FileInfo(Path.Combine(Ui.Downloads, "part2.bin")).Length > 500000 * (stops + 1))
                {
                    stops++;
                    Ui.Click(form, "button3");
                }
            };
            // Ui.Click returns once the stopped download has ended the click, so these checks see
            // the stopped form; the size bound shows part2.bin was left partial.
            Action stopped = () =>
            {
                Assert.IsTrue(Ui.Get<Button>(form, "button1").Enabled, "Download again");
                Assert.IsFalse(Ui.Visible(form, "button3"));
                Assert.Less(new FileInfo(Path.Combine(Ui.Downloads, "part2.bin")).Length, 2000000);
            };
            var messages = Ui.Run(form, () =>
            {
                Ui.SignIn(form, "1111-2222-3333-4444");
                stop.Start();
                Ui.Click(form, "button1");
                stopped();
                // Download again after a stop must resume rather than restart; the final byte
                // comparison catches any duplicated or missing range.
                Ui.Click(form, "button1");
                stopped();
                stop.Stop();
                Ui.Click(form, "button1");
                Assert.IsTrue(Ui.Visible(form, "buttonInstall"));
            }, DialogResult.Yes, DialogResult.Yes, DialogResult.No);
            stop.Dispose();
            Assert.AreEqual(2, stops);
            CollectionAssert.AreEqual(new[] { "Stop downloading files ?", "Stop downloading files ?", "Downloaded files , proceed with the installation ?" }, messages);
            AssertDownloaded(AllFiles);
        }

        [Test]
        public void SignIn_WithLocalCheck_SkipsCompleteFiles()
        {
            // part1.bin and setup.exe are complete and part2.bin has only ten bytes, so the local
            // check must queue part2.bin alone.
            CopyServed("part1.bin", "setup.exe");
            File.WriteAllBytes(Path.Combine(Ui.Downloads, "part2.bin"), new byte[10]);
            var form = new Form1();
            Ui.Run(form, () =>
            {
                Ui.SignIn(form, "5555-6666-7777-8888");
                Assert.IsTrue(Ui.Visible(form, "button1"));
                // maxfiledwl counts the queued files and fileDwlList holds their URLs on the files
                // port.
                Assert.AreEqual(1, form.maxfiledwl);
                Assert.AreEqual("http://127.0.0.1:" + Service.FilesPort + "/files/part2.bin", form.fileDwlList[0]);
            });

            // Second pass: with every file complete there is nothing to download, and the form
            // goes straight to Install.
            File.Delete(Path.Combine(Ui.Downloads, "part2.bin"));
            CopyServed("part2.bin");
            form = new Form1();
            Ui.Run(form, () =>
            {
                Ui.SignIn(form, "5555-6666-7777-8888");
                Assert.IsFalse(Ui.Visible(form, "button1"));
                Assert.IsTrue(Ui.Visible(form, "buttonInstall"));
                Assert.AreEqual("Your files are already downloaded.\r\nClick Install to run settup.\r\n", Ui.Text(form, "labelExistFile"));
                Assert.IsTrue(Ui.Visible(form, "labelExistFile"));
                Assert.AreEqual("Folder: " + Ui.Downloads, Ui.Text(form, "downpath"));
            });
        }

        [Test]
        public void Install_EndsTheDatabaseEngineAndStartsTheInstaller()
        {
            CopyServed(AllFiles);
            // A process under this name must be ended by Install before the installer runs.
            var engine = StartNamed("W32MKDE");
            var form = new Form1();
            Ui.Run(form, () =>
            {
                Ui.SignIn(form, "5555-6666-7777-8888");
                Ui.Click(form, "buttonInstall");
            });
            // Install ends the process itself; WaitForExit confirms it within five seconds.
            Assert.IsTrue(engine.WaitForExit(5000), "W32MKDE ended");
            Assert.IsTrue(Installed(), "installer started");
            Assert.IsTrue(form.IsDisposed, "the program closes");
        }

        [Test]
        public void Install_WhileTheCadProgramRuns_AsksToCloseIt()
        {
            CopyServed(AllFiles);
            // While a process under this name runs, Install must refuse and ask for it to be
            // closed.
            var cad = StartNamed("arredocad");
            var form = new Form1();
            try
            {
                var messages = Ui.Run(form, () =>
                {
                    Ui.SignIn(form, "5555-6666-7777-8888");
                    Ui.Click(form, "buttonInstall");
                    Assert.IsFalse(form.IsDisposed);
                });
                // The only box shown carries the form's own eticAlertProcArr text.
                CollectionAssert.AreEqual(new[] { form.eticAlertProcArr }, messages);
                Assert.IsEmpty(Ui.Installed());
            }
            finally
            {
                // Killed in finally so the sleep copy never outlives a failed assertion.
                cad.Kill();
            }
        }

        [Test]
        public void Watchdog_AfterTwoChecksWithoutData_StopsTheDownloadAndChecksTheConnection()
        {
            var form = new Form1();
            // A private timer read through reflection; its Enabled state shows whether the form is
            // waiting for the connection.
            var connection = (System.Windows.Forms.Timer)Ui.Field(form, "checkConnTimer");
            bool lostShownAfterOne = false, waitingAfterOne = true, downloadEnabled = true;
            var watch = new Timer { Interval = 20 };
            watch.Tick += delegate
            {
                // The test waits for the first received bytes, then drives the watchdog by hand
                // instead of waiting for its interval. The three calls run back to back within one
                // tick, and the assertion messages treat the second call as the first check
                // without new data and the third call as the second.
                if (form.GlobTotBytesReceived > 0)
                {
                    watch.Stop();
                    form.timer_dwl_Tick(null, EventArgs.Empty);
                    form.timer_dwl_Tick(null, EventArgs.Empty);
                    lostShownAfterOne = Ui.Visible(form, "labelLostConn");
                    waitingAfterOne = connection.Enabled;
                    form.timer_dwl_Tick(null, EventArgs.Empty);
                    downloadEnabled = Ui.Get<Button>(form, "button1").Enabled;
                }
            };
            Ui.Run(form, () =>
            {
                Ui.SignIn(form, "1111-2222-3333-4444");
                watch.Start();
                Ui.Click(form, "button1");
                Assert.IsTrue(lostShownAfterOne, "lost connection picture after the first check without data");
                Assert.IsFalse(waitingAfterOne);
                Assert.IsFalse(downloadEnabled, "Download disabled after the second");
                StringAssert.Contains("Download stopped automatically NO CONNECTION", Ui.Text(form, "LogTxt"));
                // The sign-in log reports 3000000 bytes for part1.bin, so a smaller file shows the
                // download was cut off mid-way.
                Assert.Less(new FileInfo(Path.Combine(Ui.Downloads, "part1.bin")).Length, 3000000);
                Assert.IsTrue(connection.Enabled);
                // With the service still up, one connection check re-enables Download and stops
                // the checking timer.
                form.timer_conn_Tick(null, EventArgs.Empty);
                Assert.IsTrue(Ui.Get<Button>(form, "button1").Enabled);
                Assert.IsFalse(connection.Enabled);
                Assert.IsFalse(Ui.Visible(form, "labelLostConn"));
            });
            watch.Dispose();
        }

        [Test]
        public void Download_WhenTheConnectionDrops_StopsWaitsForItAndResumes()
        {
            var form = new Form1();
            var connection = (System.Windows.Forms.Timer)Ui.Field(form, "checkConnTimer");
            // globDwlTimer is the watchdog that the previous test drove by hand; it must be off
            // once the download has stopped.
            var watchdog = (System.Windows.Forms.Timer)Ui.Field(form, "globDwlTimer");
            var drop = new Timer { Interval = 20 };
            drop.Tick += delegate
            {
                // The service is ended once the first bytes arrive, so the second attempt fails
                // mid-transfer rather than at connect.
                if (form.GlobTotBytesReceived > 0)
                {
                    drop.Stop();
                    service.Dispose();
                }
            };
            Action stoppedAndBack = () =>
            {
                Assert.IsFalse(Ui.Visible(form, "button3"), "the form is reset");
                Assert.IsFalse(watchdog.Enabled);
                Assert.IsFalse(Ui.Get<Button>(form, "button1").Enabled);
                Assert.IsTrue(connection.Enabled, "the connection is checked");
                // A new service lets the connection check pass and gives TearDown a live instance
                // to dispose.
                service = new Service();
                form.timer_conn_Tick(null, EventArgs.Empty);
                Assert.IsTrue(Ui.Get<Button>(form, "button1").Enabled);
            };
            var messages = Ui.Run(form, () =>
            {
                Ui.SignIn(form, "1111-2222-3333-4444");
                // The first attempt fails before any byte arrives, because the service is already
                // gone.
                service.Dispose();
                Ui.Click(form, "button1");
                stoppedAndBack();
                drop.Start();
                Ui.Click(form, "button1");
                stoppedAndBack();
                Ui.Click(form, "button1");
                Assert.IsTrue(Ui.Visible(form, "buttonInstall"));
            }, DialogResult.OK, DialogResult.OK, DialogResult.No);
            drop.Dispose();
            Assert.AreEqual(3, messages.Count);
            Assert.AreEqual("Downloaded files , proceed with the installation ?", messages[2]);
            AssertDownloaded(AllFiles);
        }

        [Test]
        public void Download_ResumesAFilePastTwoGigabytes()
        {
            // According to the test name, big.bin is larger than two gigabytes, so the resume
            // offset exceeds what a 32-bit int can hold.
            string served = Path.Combine(Service.Files, "big.bin"), local = Path.Combine(Ui.Downloads, "big.bin");
            long size = new FileInfo(served).Length;
            Func<string, byte[]> lastThousand = path =>
            {
                byte[] bytes = new byte[1000];
                using (var file = File.OpenRead(path))
                {
                    file.Seek(size - bytes.Length, SeekOrigin.Begin);
                    file.Read(bytes, 0, bytes.Length);
                }
                return bytes;
            };
            byte[] end = lastThousand(served);
            Directory.CreateDirectory(Ui.Downloads);
            // The local file gets the served size minus 1000, followed by the first 500 of the
            // true last thousand bytes, giving a length of size − 500. Resume must therefore start
            // past two gigabytes and fetch only the final 500 bytes.
            using (var file = new FileStream(local, FileMode.Create))
            {
                file.SetLength(size - end.Length);
                file.Seek(0, SeekOrigin.End);
                file.Write(end, 0, 500);
            }
            var form = new Form1();
            var guard = new Timer { Interval = 20 };
            // A local file longer than the served one means data was appended beyond the end;
            // clicking Stop ends the download so the test fails on size instead of running on.
            guard.Tick += delegate
            {
                if (new FileInfo(local).Length > size && Ui.Get<Button>(form, "button3").Enabled)
                {
                    Ui.Click(form, "button3");
                }
            };
            var messages = Ui.Run(form, () =>
            {
                Ui.SignIn(form, "2468-1357-2468-1357");
                guard.Start();
                Ui.Click(form, "button1");
            }, DialogResult.Yes);
            guard.Dispose();
            CollectionAssert.AreEqual(new[] { "Download completed!" }, messages);
            Assert.AreEqual(size, new FileInfo(local).Length);
            // The last thousand bytes match only if the 500 pre-written bytes were kept and the
            // remaining 500 were appended at the right offset.
            CollectionAssert.AreEqual(end, lastThousand(local));
        }

        /// <summary>
        /// Copies /bin/sleep under the given name so a process with that name exists; the argument
        /// 60 makes it exit on its own after a minute if nothing ends it.
        /// </summary>
        static Process StartNamed(string name)
        {
            string copy = Path.Combine(Path.GetTempPath(), name);
            File.Copy("/bin/sleep", copy, true);
            return Service.Run(copy, "60");
        }
    }
}
