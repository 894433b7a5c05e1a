/*
 * Service starts the Python web service on fixed ports for each test and waits until it answers,
 * and Ui runs Form1 in a real message loop and operates its controls by name. The served files are
 * generated once, and their folder is shared through an environment variable. Child test processes
 * inherit that variable, together with the child flag and the installer log path. SetUp calls
 * Ui.Reset and then creates a Service, so each test starts with an empty download folder and
 * installer log.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using NUnit.Framework;
using WindowsFormsApplication2;

namespace WebSetup.Tests
{
    /// <summary>The stand-in web setup service of stubs/, started fresh for one test.</summary>
    public sealed class Service : IDisposable
    {
        /// <summary>
        /// Answers probes Port, while the download URLs the form receives point at FilesPort.
        /// </summary>
        public const int Port = 8932;
        public const int FilesPort = 8933;
        /// <summary>
        /// Three directories above the test binaries' folder, where the service scripts are found.
        /// </summary>
        public static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../.."));
        /// <summary>
        /// Read from the environment so a child process or a later Service reuses the folder that
        /// the first Service generated.
        /// </summary>
        public static string Files = Environment.GetEnvironmentVariable("WEBSETUP_FILES");

        /// <summary>
        /// GetTempFileName creates the file, and the constructor deletes it, so Logged stays empty
        /// until the service writes.
        /// </summary>
        public readonly string DownloadLog = Path.GetTempFileName();
        Process process;

        public Service()
        {
            if (Files == null)
            {
                Files = Path.Combine(Path.GetTempPath(), "websetup-files-" + Process.GetCurrentProcess().Id);
                // Generated once per test process; WaitForExit makes sure the files exist before
                // the service starts serving them.
                Run("bash", Quote(Path.Combine(Root, "stubs/make-files.sh")) + " " + Quote(Files)).WaitForExit();
                Environment.SetEnvironmentVariable("WEBSETUP_FILES", Files);
            }
            File.Delete(DownloadLog);
            process = Run("python3", Quote(Path.Combine(Root, "stubs/websetup_service.py")) + " --port " + Port + " --files-port " + FilesPort
                + " --files " + Quote(Files) + " --log " + Quote(DownloadLog) + " --rate 4000000");
            // Fails the test if the root page does not answer within ten seconds.
            Assert.IsTrue(Ui.WaitFor(Answers, 10000), "the stand-in service did not start");
        }

        /// <summary>
        /// True only when the root page downloads; any WebException, whether a refused connection
        /// or an error status, counts as not answering.
        /// </summary>
        public static bool Answers()
        {
            try
            {
                using (var client = new WebClient())
                {
                    client.DownloadString("http://127.0.0.1:" + Port + "/");
                    return true;
                }
            }
            catch (WebException)
            {
                return false;
            }
        }

        public string[] Logged()
        {
            // A missing log means nothing was downloaded.
            return File.Exists(DownloadLog) ? File.ReadAllLines(DownloadLog) : new string[0];
        }

        public void Dispose()
        {
            if (!process.HasExited)
            {
                process.Kill();
            }
            process.WaitForExit();
            // Waits until the port stops answering, so a following Service, or a test that expects
            // the service to be down, does not still reach this one.
            Ui.WaitFor(() => !Answers(), 5000);
        }

        public static Process Run(string program, string arguments)
        {
            // With UseShellExecute false the program runs directly and inherits this process's
            // environment, including variables set at run time.
            return Process.Start(new ProcessStartInfo(program, arguments) { UseShellExecute = false });
        }

        public static string Quote(string path)
        {
            // Wraps the path in double quotes so a path containing spaces stays one argument.
            return "\"" + path + "\"";
        }
    }

    /// <summary>Drives Form1 the way a user does: inside the message loop that Program starts.</summary>
    public static class Ui
    {
        /// <summary>The download folder that the program sets, with its backslashes as MONO_IOMAP maps them.</summary>
        public static readonly string Downloads = DownloadFolder();
        /// <summary>
        /// One log per test process; Reset passes the path on through STUB_INSTALLER_LOG, and
        /// Installed reads it back.
        /// </summary>
        public static readonly string InstallerLog = Path.Combine(Path.GetTempPath(), "websetup-installer-" + Process.GetCurrentProcess().Id + ".log");

        /// <summary>True in the child test process that RunInChild starts.</summary>
        public static bool Child
        {
            get { return Environment.GetEnvironmentVariable("WEBSETUP_CHILD") == "1"; }
        }

        /// <summary>
        /// Runs the current test again in a child test process, for steps after which the program ends
        /// the whole process (runMyProcess under Mono, once a message box has closed); returns its exit code.
        /// </summary>
        public static int RunInChild()
        {
            string tests = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WebSetup.Tests.dll");
            // The -run option selects only the current test; the child's SetUp sees WEBSETUP_CHILD
            // and skips the reset.
            var info = new ProcessStartInfo("nunit-console", "-nologo -noresult -run=" + TestContext.CurrentContext.Test.FullName + " " + Service.Quote(tests))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            info.EnvironmentVariables["WEBSETUP_CHILD"] = "1";
            using (var child = Process.Start(info))
            {
                // All output is read before WaitForExit so that a full output pipe cannot block
                // the child.
                string output = child.StandardOutput.ReadToEnd();
                child.WaitForExit();
                // The summary line appears only if NUnit finished normally, which would mean the
                // program never ended the process.
                StringAssert.DoesNotContain("Tests run:", output, "the program did not end the process");
                return child.ExitCode;
            }
        }

        /// <summary>
        /// Runs the form with Application.Run, as Program does, and carries out the steps from within its loop.
        /// The message boxes are answered in the order given, the last answer for all that follow; their texts are returned in order.
        /// </summary>
        public static List<string> Run(Form1 form, Action steps, params DialogResult[] answers)
        {
            // Texts of the boxes seen, in order; handled keeps a box from being counted twice
            // across ticks.
            var texts = new List<string>();
            var handled = new HashSet<Form>();
            Exception failure = null;
            // A Windows Forms timer keeps ticking inside a message box's modal loop, so boxes
            // opened by a click in steps are found and answered while that click is still running.
            var boxes = new Timer { Interval = 50 };
            boxes.Tick += delegate
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (box.GetType().Name == "MessageBoxForm" && handled.Add(box))
                    {
                        texts.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                        // Setting DialogResult closes the box. With answers Yes, Yes, No, the
                        // first box gets answers[0], the second gets answers[1], and the third and
                        // all later ones get answers[2]; with no answers, every box gets OK.
                        box.DialogResult = answers.Length == 0 ? DialogResult.OK : answers[Math.Min(texts.Count, answers.Length) - 1];
                    }
                }
            };
            // Runs the steps once Application.Run is pumping messages, so clicks and boxes behave
            // as they do under Program.
            var start = new Timer { Interval = 10 };
            start.Tick += delegate
            {
                start.Stop();
                try
                {
                    steps();
                }
                catch (Exception e)
                {
                    // Caught so the form can still close and Application.Run can return; the
                    // exception is rethrown below.
                    failure = e;
                }
                if (!form.IsDisposed)
                {
                    // Closing the main form ends Application.Run; a step may already have disposed
                    // it, for example by installing.
                    form.Close();
                }
            };
            boxes.Start();
            start.Start();
            Application.Run(form);
            boxes.Dispose();
            start.Dispose();
            if (failure != null)
            {
                // Rethrows while keeping the original stack trace of the failing assertion.
                ExceptionDispatchInfo.Capture(failure).Throw();
            }
            return texts;
        }

        public static bool WaitFor(Func<bool> condition, int milliseconds = 20000)
        {
            var watch = Stopwatch.StartNew();
            // The condition is checked before the timeout, so one that is already true returns at
            // once; DoEvents keeps the form processing messages while this polls every 10 ms.
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > milliseconds)
                {
                    return false;
                }
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            return true;
        }

        public static T Get<T>(Form form, string name) where T : Control
        {
            // Searches nested containers too; Single throws when the name matches no control or
            // more than one.
            return (T)form.Controls.Find(name, true).Single();
        }

        public static string Text(Form form, string name)
        {
            return Get<Control>(form, name).Text;
        }

        public static bool Visible(Form form, string name)
        {
            return Get<Control>(form, name).Visible;
        }

        public static void Click(Form form, string name)
        {
            Get<Button>(form, name).PerformClick();
        }

        /// <summary>Presses keys on the form's window through the X server, as a keyboard does.</summary>
        public static void Keys(Form form, string keys)
        {
            // Sends real key events to the window by its handle, so the form's own key handling
            // runs; the form handles them later in its loop, which is why callers wait with
            // WaitFor.
            Service.Run("xdotool", "key --window " + form.Handle.ToInt64() + " " + keys).WaitForExit();
        }

        public static void TypeCodes(Form form, string codes)
        {
            // Expects four dash-separated parts; with fewer, parts[i] throws
            // IndexOutOfRangeException.
            string[] parts = codes.Split('-');
            for (int i = 0; i < 4; i++)
            {
                Get<TextBox>(form, "cod" + (i + 1)).Text = parts[i];
            }
        }

        public static void SignIn(Form1 form, string codes)
        {
            TypeCodes(form, codes);
            Click(form, "btnLoginCod");
        }

        public static object Field(object target, string name)
        {
            // Reads a private instance field by name; a wrong name makes GetField return null, and
            // the call then throws NullReferenceException.
            return target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        public static string[] Installed()
        {
            return File.Exists(InstallerLog) ? File.ReadAllLines(InstallerLog) : new string[0];
        }

        static string DownloadFolder()
        {
            // A temporary form fills downloadPath through checkDocumentsPath; this runs once, on
            // the first use of Ui.
            using (var form = new Form1())
            {
                form.checkDocumentsPath();
                return form.downloadPath.Replace('\\', '/');
            }
        }

        public static void Reset()
        {
            // Removing the whole folder gives each test an empty download folder, and CopyServed
            // recreates it when needed.
            if (Directory.Exists(Downloads))
            {
                Directory.Delete(Downloads, true);
            }
            File.Delete(InstallerLog);
            // Set before any process is started, so the installer that the form starts inherits
            // the log path.
            Environment.SetEnvironmentVariable("STUB_INSTALLER_LOG", InstallerLog);
        }
    }
}
