/*
 * Sign-in screen tests cover the language chosen from the thread culture, client-code and
 * user-name logins, input checks, refusal and lock-out, a service outage, an empty file list,
 * pasted codes, the hidden log and the showreel. Each test gets an empty download folder and a
 * fresh service from SetUp, runs Form1 through Ui.Run, and checks controls and message-box texts.
 * Keys are sent through the X server with Ui.Keys, so their effects are awaited with Ui.WaitFor.
 * TearDown restores the thread culture because several tests change it before creating a form.
 */
using System;
using System.Globalization;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;
using WindowsFormsApplication2;

namespace WebSetup.Tests
{
    [TestFixture]
    public class LoginTests
    {
        Service service;

        [SetUp]
        public void SetUp()
        {
            Ui.Reset();
            service = new Service();
        }

        [TearDown]
        public void TearDown()
        {
            service.Dispose();
            // Tests set the culture before constructing Form1; without this reset, a later test
            // would inherit the Italian culture.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        }

        [Test]
        public void Start_ShowsClientCodeLoginInTheSystemLanguage()
        {
            // Each form takes its language from the culture that is current when it is
            // constructed; the Italian form is never run, only inspected.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("it-IT");
            var italian = new Form1();
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            var english = new Form1();
            Ui.Run(english, () =>
            {
                Assert.IsTrue(Ui.Visible(english, "cod1") && Ui.Visible(english, "cod4") && Ui.Visible(english, "btnLoginCod"));
                Assert.IsFalse(Ui.Visible(english, "usrname") || Ui.Visible(english, "psw"));
                Assert.AreEqual("EN", Ui.Text(english, "labelLingua"));
                Assert.AreEqual("Install", Ui.Text(english, "buttonInstall"));
                StringAssert.Contains("Release: 3.0", Ui.Text(english, "LogTxt"));
            });
            Assert.AreEqual("IT", Ui.Text(italian, "labelLingua"));
            Assert.AreEqual("Installa", Ui.Text(italian, "buttonInstall"));
            Assert.AreEqual("Compilare i codici cliente!", italian.eticNoDataLogin2);
        }

        [Test]
        public void CtrlF2_ShowsTheLogAndHidesItAgain()
        {
            var form = new Form1();
            Ui.Run(form, () =>
            {
                // Ctrl+F2 toggles the log: the form grows to 391 pixels to show it and shrinks
                // back to 124 to hide it.
                Ui.Keys(form, "ctrl+F2");
                Assert.IsTrue(Ui.WaitFor(() => Ui.Visible(form, "LogTxt")), "log shown");
                Assert.AreEqual(391, form.Height);
                Ui.Keys(form, "ctrl+F2");
                Assert.IsTrue(Ui.WaitFor(() => !Ui.Visible(form, "LogTxt")), "log hidden");
                Assert.AreEqual(124, form.Height);
            });
        }

        [Test]
        public void EnterInCod4_SignsInAndListsTheFilesToDownload()
        {
            var form = new Form1();
            Ui.Run(form, () =>
            {
                Ui.TypeCodes(form, "1111-2222-3333-4444");
                // Return with focus in cod4 signs in, the same as clicking btnLoginCod.
                Ui.Get<TextBox>(form, "cod4").Focus();
                Ui.Keys(form, "Return");
                Assert.IsTrue(Ui.WaitFor(() => Ui.Visible(form, "button1")), "Download button");
                StringAssert.EndsWith(" 12.5", Ui.Text(form, "arredocadVerLabel"));
                Assert.IsTrue(Ui.Visible(form, "arredocadVerLabel"));
                string log = Ui.Text(form, "LogTxt");
                // The sign-in log lists each file with its index and its URL on the files port,
                // followed by its byte size.
                StringAssert.Contains("File 0: http://127.0.0.1:" + Service.FilesPort + "/files/part1.bin\r\nByte 0: 3000000", log);
                StringAssert.Contains("File 2: http://127.0.0.1:" + Service.FilesPort + "/files/setup.exe", log);
                // After a successful sign-in, the form widens to 792 and disables the login
                // button.
                Assert.AreEqual(792, form.Width);
                Assert.IsFalse(Ui.Get<Button>(form, "btnLoginCod").Enabled);
            });
        }

        [Test]
        public void Codes_EmptyOrNotNumbers_AreRejectedBeforeAsking()
        {
            var form = new Form1();
            var messages = Ui.Run(form, () =>
            {
                // Empty boxes are caught first and a non-digit second; neither attempt reaches the
                // service, so its download log stays empty.
                Ui.Click(form, "btnLoginCod");
                Ui.SignIn(form, "1111-22x2-3333-4444");
            });
            CollectionAssert.AreEqual(new[] { "Fill Client Codes!", "Use only numbers!" }, messages);
            Assert.IsEmpty(service.Logged());
        }

        [Test]
        public void Codes_RefusedThreeTimes_ShowTheServerMessageAndLockLogin()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("it-IT");
            var form = new Form1();
            Ui.Run(form, () =>
            {
                // This code set is refused; the first refusal shows the server's text in Italian
                // and leaves login enabled.
                Ui.SignIn(form, "1234-1234-1234-1234");
                Assert.AreEqual("Codici cliente o credenziali non validi.", Ui.Text(form, "errorConnLabel"));
                Assert.IsTrue(Ui.Visible(form, "errorConnLabel"));
                Assert.IsTrue(Ui.Get<Button>(form, "btnLoginCod").Enabled);
                // Two more attempts, three in all, lock the address: login is disabled, and the
                // log records the lock and the daily error count of 3.
                Ui.Click(form, "btnLoginCod");
                Ui.Click(form, "btnLoginCod");
                StringAssert.StartsWith("Indirizzo IP bloccato", Ui.Text(form, "errorConnLabel"));
                StringAssert.Contains("Lock IP: 1\r\nNum Day Err: 3", Ui.Text(form, "LogTxt"));
                Assert.IsFalse(Ui.Get<Button>(form, "btnLoginCod").Enabled);
                Assert.IsFalse(Ui.Visible(form, "button1"));
            });
        }

        [Test]
        public void SignIn_WithTheServiceDown_ShowsTheConnectionError()
        {
            // With the service gone, sign-in reports no connection and stays enabled for a retry.
            service.Dispose();
            var form = new Form1();
            Ui.Run(form, () =>
            {
                Ui.SignIn(form, "1111-2222-3333-4444");
                Assert.AreEqual("ERR: No Internet Connection", Ui.Text(form, "errorConnLabel"));
                Assert.IsTrue(Ui.Visible(form, "errorConnLabel"));
                Assert.IsTrue(Ui.Get<Button>(form, "btnLoginCod").Enabled);
            });
            // A new service gives TearDown a running instance to dispose.
            service = new Service();
        }

        [Test]
        public void SignIn_WithNoFiles_SaysThatNoneAreAvailable()
        {
            var form = new Form1();
            Ui.Run(form, () =>
            {
                // This code set has no files, so neither the Download button nor the version label
                // appears.
                Ui.SignIn(form, "9999-0000-9999-0000");
                Assert.IsTrue(Ui.Visible(form, "nofileLab"));
                StringAssert.StartsWith("Sorry, at this moment there are no files available.", Ui.Text(form, "nofileLab"));
                Assert.IsFalse(Ui.Visible(form, "button1"));
                Assert.IsFalse(Ui.Visible(form, "arredocadVerLabel"));
            });
        }

        [Test]
        public void PastedCodes_AreSplitOverTheFourBoxes_OrCleared()
        {
            var form = new Form1();
            Ui.Run(form, () =>
            {
                var cod1 = Ui.Get<TextBox>(form, "cod1");
                // A four-part code pasted into cod1 is spread over the four boxes; a three-part
                // code clears cod1, and a plain number is left as typed.
                cod1.Text = "1111-2222-3333-4444";
                CollectionAssert.AreEqual(new[] { "1111", "2222", "3333", "4444" },
                    new[] { cod1.Text, Ui.Text(form, "cod2"), Ui.Text(form, "cod3"), Ui.Text(form, "cod4") });
                cod1.Text = "1111-2222-3333";
                Assert.AreEqual("", cod1.Text);
                cod1.Text = "123456";
                Assert.AreEqual("123456", cod1.Text);
            });
        }

        [Test]
        public void CtrlF3_SignsInWithUserNameAndPassword_CtrlF4_GoesBack()
        {
            var form = new Form1();
            var messages = Ui.Run(form, () =>
            {
                // Ctrl+F3 switches to user name and password; clicking button2 with the password
                // empty shows the only message box this test expects.
                Ui.Keys(form, "ctrl+F3");
                Assert.IsTrue(Ui.WaitFor(() => Ui.Visible(form, "usrname")), "user name mode");
                Assert.IsFalse(Ui.Visible(form, "cod1"));
                Ui.Get<TextBox>(form, "usrname").Text = "demo";
                Ui.Click(form, "button2");
                Ui.Get<TextBox>(form, "psw").Text = "demo-pass";
                Ui.Get<TextBox>(form, "psw").Focus();
                // Return in the password box signs in.
                Ui.Keys(form, "Return");
                Assert.IsTrue(Ui.WaitFor(() => Ui.Visible(form, "button1")), "signed in");
                StringAssert.EndsWith(" 12.5", Ui.Text(form, "arredocadVerLabel"));
                Assert.IsFalse(Ui.Get<Button>(form, "button2").Enabled);
                // Ctrl+F4 returns to the client-code boxes.
                Ui.Keys(form, "ctrl+F4");
                Assert.IsTrue(Ui.WaitFor(() => Ui.Visible(form, "cod1")), "client code mode");
                Assert.IsFalse(Ui.Visible(form, "usrname"));
            });
            CollectionAssert.AreEqual(new[] { "Fill Username and Password!" }, messages);
        }

        [Test]
        public void Showreel_CyclesThroughTheImagesAndPausesOnTheIcon()
        {
            var form = new Form1();
            Ui.Run(form, () =>
            {
                Ui.SignIn(form, "1111-2222-3333-4444");
                // The showreel list and the page URLs come from the sign-in answer, and both pages
                // must be served.
                CollectionAssert.AreEqual(new[] { "kitchen.jpg", "living.jpg", "office.jpg" }, form.ShowreelImgList);
                using (var client = new WebClient())
                {
                    StringAssert.Contains("<html>", client.DownloadString(form.weburl1));
                    StringAssert.Contains("office.jpg", client.DownloadString(form.weburl2 + "?img=office.jpg"));
                }
                var seen = new int[4];
                // timer_Tick moves currImgShowreelNum through the three images and wraps around:
                // starting from 0, it gives 1, 2, 0, 1.
                for (int i = 0; i < 4; i++)
                {
                    form.timer_Tick(null, EventArgs.Empty);
                    seen[i] = form.currImgShowreelNum;
                }
                CollectionAssert.AreEqual(new[] { 1, 2, 0, 1 }, seen);

                var icon = Ui.Get<PictureBox>(form, "pictureWebCtrl");
                // PictureBox has no PerformClick, so the protected OnClick is invoked by
                // reflection to raise Click.
                var click = typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                click.Invoke(icon, new object[] { EventArgs.Empty });
                // Each click toggles statoTimerWeb and the timer t together: 1 while t runs, 0
                // once it stops.
                Assert.AreEqual(1, form.statoTimerWeb);
                Assert.IsTrue(((System.Windows.Forms.Timer)Ui.Field(form, "t")).Enabled);
                click.Invoke(icon, new object[] { EventArgs.Empty });
                Assert.AreEqual(0, form.statoTimerWeb);
                Assert.IsFalse(((System.Windows.Forms.Timer)Ui.Field(form, "t")).Enabled);
            });
        }
    }
}
