/*
 * Runs a Windows Forms web installer. The user logs in with a username and password or with four
 * numeric client codes, and the server answers with JSON listing the files, their sizes and the
 * showreel images. The form then downloads the missing files one after another into a local folder
 * and offers to run the downloaded executable. Login runs makeLogin, then checkConnection, then
 * getDownloadData, which fills the shared arrays and counters that button1_Click, DownloadFile2,
 * ProgressChanged2 and Completed2 read later. Downloads run on the UI thread, resume partial files
 * with HTTP range requests and call DoEvents so the Stop button, timers and embedded browser keep
 * working.
 */
using System;
using System.Net;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;
using System.Security.Cryptography;
using System.IO;
using System.Text;
using System.Web.Script.Serialization;

namespace WindowsFormsApplication2
{
    public partial class Form1 : Form
    {

        /// <summary>
        /// Holds 0 for the Italian texts and 1 for English. defineLangText sets it, and it is also
        /// sent to the server as the lang field of both login requests.
        /// </summary>
        public  int                     codLingua               = 0;
        /// <summary>
        /// Holds the URL of the file being downloaded. button1_Click and Completed2 overwrite it
        /// before each file, so it always matches fileDwlList at fileDownloadedIndex while a file
        /// is in progress.
        /// </summary>
        public  String                  myStringWebResource     = null;
        /// <summary>
        /// Holds the deserialized login response. getDownloadData reads element 0 by key through
        /// dynamic, so a missing key or a value of another type throws at run time rather than at
        /// compile time.
        /// </summary>
        public Object                   jsonobj;
        /// <summary>
        /// Stores the layout last applied by changeStatusLayout for states 0, 1 and 2 only. Ctrl+F2
        /// re-applies it to leave the log view, and its fixed window height hides the log again.
        /// </summary>
        public int                      currStatusLayout        = 0;
        /// <summary>
        /// Holds the number of dash-separated parts found by the last verifyClipFullCodes call,
        /// including calls that returned false.
        /// </summary>
        public int                      numCodesPast            = 0;

        /// <summary>
        /// Sent to the server as the rel field and written to the log once at startup.
        /// </summary>
        public String                   app_version             = "3.0";


        /// <summary>
        /// True while the log area is shown. Ctrl+F2 toggles it, and state 9 of changeStatusLayout
        /// also sets it.
        /// </summary>
        public Boolean                  viewLog                 = false;
        /// <summary>
        /// These English defaults are overwritten by setControlText in the constructor, so they
        /// only matter if a text is read before that call.
        /// </summary>
        public String                   etichLingua             = "IT";
        public String                   eticFolder              = "Folder";
        public String                   eticEstimatedTime       = "Estimated Time";
        public String                   eticConnection          = "Connection";
        public String                   eticStopDowload         = "Stop downloading files ?";
        public String                   eticDownloadFinish      = "Downloaded files , proceed with the installation ?";
        public String                   eticDownloadFinishNoexe = "Download finish!";
        public String                   eticAlertProcArr        = "Close ArredoCAD and try again.";
        public String                   eticAlertProcBtr        = "ArredoCAD or one of its components seem still active.\n\nRestart the PC and try again.";
        public String                   eticConnErrPhp          = "ERR Can't connect to host Php";
        public String                   eticConnErrWeb          = "ERR No Internet Connection";
        public String                   eticToolOpenFold        = "Open Folder";
        public String                   eticToolCtrlSlider      = "Play/Pause Image Slider";
        public String                   eticNoDataLogin         = "Invalid Username and Password!";
        public String                   eticNoDataLogin2        = "Invalid Username and Password!";
        public String                   eticErrDataLogin        = "Use only numbers!";
        public String                   eticLabFileExist        = "Your files are allready downloaded.\r\nClick Install to run settup.\r\n";
        public String                   eticAlertWrongDownloadedFiles   = "Attenzione! Impossibile avviare l'installazione.\nNon tutti i files sono stati scaricati in modo completo.\nEffettuare di nuovo la procedura di scaricamento.";
        public String                   eticNoFreeSpace         = "No free space availble on disk! Request ";
        public String                   eticNoFileDownloadable  = "No Files to download!";
        public String                   eticNoEstimableTime     = "..not estimable!";

        public String                   remoteUri               = System.Configuration.ConfigurationManager.AppSettings["remoteUri"];

        /// <summary>
        /// Both login endpoints point to the same page. The first receives hashed credentials and
        /// the second receives the joined client codes.
        /// </summary>
        public String                   remotePhPUserTest       = System.Configuration.ConfigurationManager.AppSettings["remoteUri"] + "login.php";
        public String                   remotePhPUserTest2      = System.Configuration.ConfigurationManager.AppSettings["remoteUri"] + "login.php";
        /// <summary>
        /// setDownloadLog posts here once after each file finishes.
        /// </summary>
        public String                   remotePhPUserLog        = System.Configuration.ConfigurationManager.AppSettings["remoteUri"] + "save_log_dwl.php";
        /// <summary>
        /// Before a file URL is written to LogTxt, both of these prefixes are replaced with
        /// "xxxxxx", so the log shows only the tail of each storage URL.
        /// </summary>
        public string                   offuscatorString        = "https://files-service.example/user_area/reserved_files/";
        public string                   offuscatorString2       = "https://files-storage.example/reserved_files/";

        /// <summary>
        /// weburl1 is the page shown in the embedded browser. weburl2 receives an img query
        /// parameter for each showreel step.
        /// </summary>
        public String                   weburl1                 = System.Configuration.ConfigurationManager.AppSettings["remoteUri"] + "startpage.php";
        public String                   weburl2                 = System.Configuration.ConfigurationManager.AppSettings["remoteUri"] + "download_page.php";
        /// <summary>
        /// Holds the IdCli value returned by a successful login. setDownloadLog sends it as idcli
        /// with every download log.
        /// </summary>
        public String                   currClientID            = "0";

        /// <summary>
        /// FullfileDwlList holds every file URL the server listed, index-aligned with
        /// FullbytesDwlList. fileDwlList holds only the files still to fetch, packed at the front,
        /// and only its first maxfiledwl entries are filled.
        /// </summary>
        public String[]                 FullfileDwlList         = null;
        public String[]                 fileDwlList             = null;

        /// <summary>
        /// Expected sizes in bytes, aligned index for index with the matching URL arrays above.
        /// </summary>
        public long[]                   FullbytesDwlList        = null;
        public long[]                   bytesDwlList            = null;
        public long[]                   bytesDwlListExist       = null;

        /// <summary>
        /// Index into fileDwlList of the file currently downloading. button1_Click resets it to 0
        /// and Completed2 advances it.
        /// </summary>
        public int                      fileDownloadedIndex     = 0;
        /// <summary>
        /// Number of valid entries at the front of fileDwlList. Zero means nothing is left to
        /// download.
        /// </summary>
        public int                      maxfiledwl              = 0;
        /// <summary>
        /// Holds the last speed, in kb/s, used to choose the connection label. The label is
        /// recomputed only when the speed differs, and it is reset to 0 at the end of each run so
        /// the next run relabels.
        /// </summary>
        public double                   maxBandPower            = 0;
        /// <summary>
        /// Full local path of the last server file whose name contains ".exe". While it stays
        /// empty, finishing a download shows a plain message instead of offering to install.
        /// </summary>
        public String                   exePostDowloadFile      = "";

        /// <summary>
        /// Starts as the program folder. checkDocumentsPath replaces it only when the downloads
        /// subfolder under Documents already exists or is created successfully.
        /// </summary>
        public String                   downloadPath            = Application.StartupPath;
        /// <summary>
        /// GlobTotBytesToReceive is the sum of the queued file sizes, set at login. The Received
        /// counters count bytes gained in the current run across all files. The Check copy is the
        /// snapshot the stall watchdog compares against on its next tick.
        /// </summary>
        public long                     GlobTotBytesToReceive   = 0;
        public long                     GlobTotBytesReceived    = 0;
        public long                     GlobTotBytesReceivedCheck = 0;
        /// <summary>
        /// Counts watchdog ticks that saw no new bytes. When it reaches limitCheckNotProgress, the
        /// download is stopped. Only button1_Click clears it, so quiet ticks add up over a whole
        /// run.
        /// </summary>
        public int numerCheckNotProgress                        = 0;
        public int limitCheckNotProgress                        = 2;
        /// <summary>
        /// File length seen at the previous progress update. The difference gives the bytes added
        /// since then, which keeps GlobTotBytesReceived correct when a file is resumed.
        /// </summary>
        public long                     lastByteReceived        = 0;
        /// <summary>
        /// lastSecondReceived is the whole second of the stopwatch at the previous update.
        /// GlobSecondDownload adds up those whole-second gaps over the run.
        /// </summary>
        public long                     GlobSecondDownload      = 0;
        public long                     lastSecondReceived      = 0;
        public decimal                  GlobPercentage          = 0;

        /// <summary>
        /// These are Windows Forms timers, so their ticks run on the UI thread. During a download
        /// they fire only when DownloadFile2 calls DoEvents between chunks.
        /// </summary>
        Timer globDwlTimer                                      = new Timer();
        Timer checkConnTimer                                    = new Timer();

        /// <summary>
        /// Server flag CheckLocalFile. When it is 1, files already present locally with their full
        /// size are left out of the download queue.
        /// </summary>
        public int checkExistFileLocal                          = 0;
        /// <summary>
        /// Set by the Stop confirmation, the stall watchdog or a download error. DownloadFile2
        /// checks it after each chunk, and Completed2 uses it to choose between the stop path and
        /// the continue path.
        /// </summary>
        public Boolean breakDownload                            = false;
        public long                     lastSecondNotReceived   = 0;
        /// <summary>
        /// Assigned only by DownloadFile, so that its completion and progress handlers are attached
        /// to the active client.
        /// </summary>
        private WebClient webClient;

        public int                      timerWebPages           = 0;
        public int                      currNumWebPages         = 0;
        /// <summary>
        /// Holds 1 while the showreel timer runs and 0 when stopped. pictureWebCtrl_Click reads it
        /// to decide whether to play or pause.
        /// </summary>
        public int                      statoTimerWeb           = 0;

        /// <summary>
        /// Image names from the ShowReelImg field of the login response, and the index of the next
        /// one to show. changeImgShowreel wraps the index back to 0.
        /// </summary>
        public String[]                 ShowreelImgList         = null;
        public int                      currImgShowreelNum      = 0;

        /// <summary>
        /// Times the current file for speed and time estimates. DownloadFile2 starts it and
        /// Completed2 resets it, so each file is timed from zero.
        /// </summary>
        Stopwatch                       sw                      = new Stopwatch();
        private Timer t                                         = new Timer();
        private SHA1                    sha                     = new SHA1CryptoServiceProvider();
        /// <summary>
        /// A single tooltip is shared by the folder, slider and password icons. Each MouseEnter
        /// handler sets the text for its own control.
        /// </summary>
        private ToolTip                 tt                      = new ToolTip();

        public Form1()
        {
            // The OR adds TLS 1.1 and 1.2 to whatever protocols are already enabled. It must run
            // before any request, because the connection checks and login happen later on this
            // form.
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            InitializeComponent();
            labelWaitConn.Visible = false;
            // Language texts are set before the first layout. changeStatusLayout(1) then shrinks
            // the window to the 390 by 124 login size.
            defineLangText();
            changeStatusLayout(1);

            // Showreel step: every 20 seconds the browser moves on to the next image page.
            t.Interval = 20000; //in miliseconds
            t.Tick += new EventHandler(this.timer_Tick);

            // Stall watchdog. With limitCheckNotProgress at 2, two ten-minute ticks without new
            // bytes, about 20 minutes in all, stop the download.
            globDwlTimer.Interval = 600000; //ogni 10 minuti
            globDwlTimer.Tick += new EventHandler(this.timer_dwl_Tick);

            // Connection poll. It is started only after an automatic or error stop, and it stops
            // itself once the internet check succeeds.
            checkConnTimer.Interval = 10000; //ogni 10 secondi
            checkConnTimer.Tick += new EventHandler(this.timer_conn_Tick);

            // Moves the Install button onto the spot the Stop button uses. Later paths move it
            // again to 10,125 or back to 288,135.
            buttonInstall.Location = new Point(288, 135);

            LogTxt.Text = LogTxt.Text + "Release: " + app_version + "\r\n";

            // These positions override the ones from InitializeComponent. They put the four code
            // boxes and their labels on the same row as the username and password fields they
            // replace.
            cod1.Location = new Point(10, 26);
            cod2.Location = new Point(75, 26);
            cod3.Location = new Point(140, 26);
            cod4.Location = new Point(205, 26);
            btnLoginCod.Location = new Point(288, 25);
            lblCod1.Location = new Point(17, 10);
            lblCod2.Location = new Point(82, 10);
            lblCod3.Location = new Point(147, 10);
            lblCod4.Location = new Point(212, 10);

            // Client-code login is the starting mode. Ctrl+F3 and Ctrl+F4 switch between the two
            // modes later.
            switchToCodes();
        }


        /// <summary>
        /// Shows the four code boxes and their Login button and hides the username and password
        /// inputs. Only visibility changes, so text already typed in the hidden fields is kept.
        /// </summary>
        public void switchToCodes()
        {
            usrname.Visible = false;
            psw.Visible = false;
            label2.Visible = false;
            label3.Visible = false;
            label3.Visible = false;
            button2.Visible = false;

            cod1.Visible = true;
            cod2.Visible = true;
            cod3.Visible = true;
            cod4.Visible = true;
            btnLoginCod.Visible = true;
            lblCod1.Visible = true;
            lblCod2.Visible = true;
            lblCod3.Visible = true;
            lblCod4.Visible = true;
        }
        /// <summary>
        /// Reverses switchToCodes, showing the username and password inputs with button2 and hiding
        /// the code controls.
        /// </summary>
        public void switchToUsrPsw()
        {
            cod1.Visible = false;
            cod2.Visible = false;
            cod3.Visible = false;
            cod4.Visible = false;
            btnLoginCod.Visible = false;
            lblCod1.Visible = false;
            lblCod2.Visible = false;
            lblCod3.Visible = false;
            lblCod4.Visible = false;

            usrname.Visible = true;
            psw.Visible = true;
            label2.Visible = true;
            label3.Visible = true;
            label3.Visible = true;
            button2.Visible = true;
        }

        /// <summary>
        /// The Italian texts are used only when the current culture's two-letter language is "it".
        /// For example, "it-CH" gives IT and codLingua 0, while "de-DE" gives EN and codLingua 1.
        /// </summary>
        public void defineLangText()
        {
            if (System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName == "it")
            {
                codLingua = 0;
                etichLingua = "IT";
            }
            else
            {
                codLingua = 1;
                etichLingua = "EN";
            }
            setControlText(codLingua);
            labelLingua.Text = etichLingua;
        }
        /// <summary>
        /// Any code other than 0 selects English. This writes control texts, so it must run after
        /// InitializeComponent.
        /// </summary>
        public void setControlText(int langCode)
        {
            if (langCode == 0)
            {
                labelWaitConn.Text = "...connessione al server, attendere";
                nofileLab.Text = "Al momento non sono disponibili file per il download.\r\n";
                nofileLab.Text = nofileLab.Text + "Riprovare in seguito.\r\n";
                label1.Text = "Scaricamento...";
                labelStartDownload.Text = "Clicca per iniziare";
                labelLostConn.Text = "Connessione internet persa!";
                button1.Text = "Download";
                button3.Text = "Stop";
                buttonInstall.Text = "Installa";

                eticFolder = "Cartella";
                eticEstimatedTime = "Tempo stimato";
                eticConnection = "Connessione";
                eticStopDowload = "Fermare il download?";
                eticDownloadFinish = "Scaricamento completato , procedere con l'installazione?";
                eticDownloadFinishNoexe = "Download comnpletato!";
                eticAlertProcArr = "Chiudere ArredoCAD e riprovare.";
                eticAlertProcBtr = "ArredoCAD o uno dei suoi componenti sembra ancora attivo.\n\nRiavviare il PC e riprovare.";
                eticConnErrWeb = "ERR: Nessuna connessione ad internet";
                eticConnErrPhp = "ERR: impossibile contattare il server";
                eticToolOpenFold = "Apri cartella";
                eticToolCtrlSlider = "Play/Pausa Slider Immagini";
                eticNoDataLogin = "Compilare i campi Username e Password!";
                eticNoDataLogin2 = "Compilare i codici cliente!";
                eticErrDataLogin = "Usare solo numeri per i codici cliente!";
                eticLabFileExist = "I file sono già stati scaricati.\r\nClicca su Installa per iniziare.\r\n";
                eticAlertWrongDownloadedFiles = "Attenzione! Impossibile avviare l'installazione.\nNon tutti i files sono stati scaricati in modo completo.\nRipetere la procedura di scaricamento.";
                eticNoFreeSpace = "Spazio su disco insufficiente! Richiesti ";
                eticNoFileDownloadable = "Nessun file scaricabile!";
                eticNoEstimableTime = "..non stimabile!";
            }
            else
            {
                labelWaitConn.Text = "...connection to server, please wait";
                nofileLab.Text = "Sorry, at this moment there are no files available.\r\n";
                nofileLab.Text = nofileLab.Text + "Please try again later.\r\n";
                label1.Text = "Downloading...";
                labelStartDownload.Text = "Click to start download";
                labelLostConn.Text = "Lost Internet Connection";
                button1.Text = "Download";
                button3.Text = "Stop";
                buttonInstall.Text = "Install";

                eticFolder = "Folder";
                eticEstimatedTime = "Estimated Time";
                eticConnection = "Connection";
                eticStopDowload = "Stop downloading files ?";
                eticDownloadFinish = "Downloaded files , proceed with the installation ?";
                eticDownloadFinishNoexe = "Download completed!";
                eticAlertProcArr = "Close ArredoCAD and try again.";
                eticAlertProcBtr = "ArredoCAD or one of its components seems still active.\n\nRestart the PC and try again.";
                eticConnErrWeb = "ERR: No Internet Connection";
                eticConnErrPhp = "ERR: Can't connect to server";
                eticToolOpenFold = "Open Folder";
                eticToolCtrlSlider = "Play/Pause Image Slider";
                eticNoDataLogin = "Fill Username and Password!";
                eticNoDataLogin2 = "Fill Client Codes!";
                eticErrDataLogin = "Use only numbers!";
                eticLabFileExist = "Your files are already downloaded.\r\nClick Install to run settup.\r\n";
                eticAlertWrongDownloadedFiles = "Warning! Unable to start the installation.\nNot all files have been downloaded completely.\nRepeat the download procedure.";
                eticNoFreeSpace = "No free space availble on disk! Request ";
                eticNoFileDownloadable = "No Files to download!";
                eticNoEstimableTime = "..not estimable!";
            }
        }

        /// <summary>
        /// Checks in two steps: first a general reachability test, then the login page itself. It
        /// returns true only when both can be opened, and on success it also resets the layout to
        /// state 1. Log lines are always in English, while errorConnLabel gets the localized text.
        /// </summary>
        public bool checkConnection()
        {
            // Wait cursor for the blocking checks. Every return path below sets it back to
            // Default.
            Cursor.Current = Cursors.WaitCursor;
            if (CheckForInternetConnection())
            {
                LogTxt.Text = LogTxt.Text + "OK Internet Connection" + "\r\n";
                errorConnLabel.Visible = false;

                if (checkPhpHost(remotePhPUserTest))
                {
                    LogTxt.Text = LogTxt.Text + "OK Host Php" + "\r\n";
                    errorConnLabel.Visible = false;
                    changeStatusLayout(1);
                    Cursor.Current = Cursors.Default;
                    return true;
                }
                else
                {
                    LogTxt.Text = LogTxt.Text + "ERR Can't connect to host Php" + "\r\n";
                    errorConnLabel.Text = this.eticConnErrPhp;
                    errorConnLabel.Visible = true;
                    Cursor.Current = Cursors.Default;
                    return false;
                }
            }
            else
            {
                LogTxt.Text = LogTxt.Text + "ERR No Internet Connection" + "\r\n";
                errorConnLabel.Text = this.eticConnErrWeb;
                errorConnLabel.Visible = true;
                Cursor.Current = Cursors.Default;
                return false;
            }
        }

        public void startTimerCheckConn()
        {
            checkConnTimer.Start();
        }
        public void stopTimerCheckConn()
        {
            checkConnTimer.Stop();
        }

        public void startTimerDownload()
        {
            globDwlTimer.Start();
        }
        public void stopTimerDownload()
        {
            globDwlTimer.Stop();
        }
        /// <summary>
        /// Besides starting the timer, this sets statoTimerWeb so that the play/pause icon handler
        /// knows the slider is running.
        /// </summary>
        public void startTimerWebPages()
        {
            t.Start();
            statoTimerWeb = 1;
        }
        public void stopTimerWebPages()
        {
            t.Stop();
            statoTimerWeb = 0;
        }

        /// <summary>
        /// Each 20-second tick moves the embedded browser to the next showreel image.
        /// </summary>
        public void timer_Tick(object sender, EventArgs e)
        {
            changeImgShowreel();
        }

        /// <summary>
        /// Polls until the general internet check succeeds, then restores the browser and slider,
        /// re-enables Download and stops polling. The login host is not tested here, so the next
        /// download attempt is what exercises the file server.
        /// </summary>
        public void timer_conn_Tick(object sender, EventArgs e)
        {
            if (CheckForInternetConnection())
            {
                startTimerWebPages();
                Navigate(weburl1);
                webBrowser1.Visible = true;
                pictureBoxNoInternet.Visible = false;
                labelLostConn.Visible = false;
                button1.Enabled = true;
                stopTimerCheckConn();
            }
        }

        /// <summary>
        /// Watchdog tick. If the received total grew since the last tick, the snapshot moves
        /// forward and the browser view comes back. Otherwise the "no internet" picture is shown
        /// and the quiet count increases.
        /// </summary>
        public void timer_dwl_Tick(object sender, EventArgs e)
        {

            if (GlobTotBytesReceivedCheck < GlobTotBytesReceived)
            {
                GlobTotBytesReceivedCheck = GlobTotBytesReceived;
                webBrowser1.Visible = true;
                pictureBoxNoInternet.Visible = false;
                labelLostConn.Visible = false;
                startTimerWebPages();
            }
            else
            {
                numerCheckNotProgress++;

                webBrowser1.Visible = false;
                pictureBoxNoInternet.Visible = true;
                labelLostConn.Visible = true;
                stopTimerWebPages();
                LogTxt.Text = LogTxt.Text + "No data " + numerCheckNotProgress + "/" + limitCheckNotProgress + ": " + DateTime.Now.ToString("HH:mm:ss") + "\r\n";

                // At the limit this sets the stop flag, which the download loop sees only after
                // its current read returns. Download is disabled and the connection poll is
                // started, and that poll re-enables Download later.
                if (numerCheckNotProgress >= limitCheckNotProgress)
                {
                    this.breakDownload = true;
                    labelDownloaded.Text = "...waiting";
                    labelBandType.Text = "...waiting";
                    LogTxt.Text = LogTxt.Text + "Download stopped automatically NO CONNECTION: " + DateTime.Now.ToString("HH:mm:ss") + "\r\n";
                    button1.Enabled = false;
                    stopTimerDownload();
                    startTimerCheckConn(); //check ogni 10 secondi poi da Timer fa riapparire bottone download
                }
            }
        }

        /// <summary>
        /// Always returns false, so checkDocumentsPath always derives the folder from Documents.
        /// </summary>
        public bool findSetDownloadsFolder()
        {
            return false;
        }

        /// <summary>
        /// Picks the download folder. It uses the user's Documents folder, or the profile's
        /// Downloads folder when Documents lies on the fixed shared home path tested below, and
        /// then the downloads subfolder inside it. If the root is missing or the subfolder cannot
        /// be created, downloadPath keeps its earlier value.
        /// </summary>
        public void checkDocumentsPath()
        {
            bool findSetDownload = findSetDownloadsFolder();
            
            if (!findSetDownload)
            {
                String downloadsRoot = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

                if (downloadsRoot.Contains(@"\\Mac\Home"))
                {
                    downloadsRoot = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + @"\Downloads";
                }
                
                if (Directory.Exists(downloadsRoot))
                {
                    var downloadsRootFull = downloadsRoot + @"\ArredoCAD_Downloads";
                    if (!Directory.Exists(downloadsRootFull))
                    {
                        try
                        {
                            System.IO.Directory.CreateDirectory(downloadsRootFull);
                            // downloadPath is set only after CreateDirectory succeeds. A failure
                            // is only logged, and the files then go to the earlier folder.
                            LogTxt.Text = LogTxt.Text + "The directory (" + downloadsRootFull + ") was created successfully." + System.IO.Directory.GetCreationTime(downloadsRootFull) + "\r\n";
                            downloadPath = downloadsRootFull;
                        }
                        catch (Exception excep)
                        {
                            LogTxt.Text = LogTxt.Text + "The process failed in create: (" + downloadsRootFull + ")" + excep.ToString() + "\r\n";
                        }
                    }
                    else
                    {
                        LogTxt.Text = LogTxt.Text + "Exist: " + downloadsRootFull + "\r\n";
                        downloadPath = downloadsRootFull;
                    }

                }
            }
        }

        /// <summary>
        /// Opening the response stream is treated as proof of connectivity, and nothing is read.
        /// Any exception counts as offline, including a DNS failure, a timeout, an HTTP error
        /// status or a missing internetCheckUri key.
        /// </summary>
        private static bool CheckForInternetConnection()
        {
            try
            {
                using (var client = new WebClient())
                {
                    client.Encoding = Encoding.UTF8; // you can change this to another encoding
                    client.Headers.Add("User-Agent", "Mozilla/4.0 (compatible; MSIE 8.0)");
                    using (client.OpenRead(System.Configuration.ConfigurationManager.AppSettings["internetCheckUri"]) /* just for checking we don't need the stream to download anything, so think of it as light-weight check*/)
                    {
                        return true;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Same test as CheckForInternetConnection, but against the given URL. A GET that opens
        /// without an exception counts as reachable.
        /// </summary>
        private static bool checkPhpHost(String urltest)
        {
            try
            {
                using (var client = new WebClient())
                {
                    client.Encoding = Encoding.UTF8; // you can change this to another encoding
                    client.Headers.Add("User-Agent", "Mozilla/4.0 (compatible; MSIE 8.0)");
                    using (client.OpenRead(urltest) /* just for checking we don't need the stream to download anything, so think of it as light-weight check*/)
                    {
                        return true;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Takes the process name without its extension, as GetProcessesByName expects. It returns
        /// true when at least one instance is running.
        /// </summary>
        public bool checkProcess(String procName)
        {
            if (Process.GetProcessesByName(procName).Length == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        private void Navigate(String address)
        {
            if (String.IsNullOrEmpty(address)) return;
            if (address.Equals("about:blank")) return;
            if (!address.StartsWith("http://") &&!address.StartsWith("https://"))
                address = "https://" + address;
            try
            {
                webBrowser1.Navigate(new Uri(address));
            }
            catch (System.UriFormatException)
            {
                return;
            }
        }

        /// <summary>
        /// Applies a numbered layout: 0 is login disabled, 1 is compact login, 2 is the wide window
        /// with the browser, 3 is files ready to install, and 9 shows the log. States 2, 3 and 9
        /// change only some controls, so they build on the current layout. Other numbers do
        /// nothing.
        /// </summary>
        private void changeStatusLayout(int numStatus)
        {

            if (numStatus==0)
            {
                currStatusLayout = numStatus;
                this.Size = new System.Drawing.Size(390,124);

                usrname.Enabled = false;
                psw.Enabled = false;
                button2.Enabled = false;

                progressBar.Visible = false;
                button1.Visible = false;
                LogTxt.Visible = false;
            }

            if (numStatus == 1)
            {

                currStatusLayout = numStatus;
                this.Size = new System.Drawing.Size(390, 124);

                usrname.Enabled = true;
                psw.Enabled = true;
                button2.Enabled = true;

                progressBar.Visible = false;
                button1.Visible = false;
                LogTxt.Visible = false;
                // In the compact 124-pixel-high window, the bottom band and the wait label are
                // moved up so they sit inside the visible area.
                pictureBoxFascia.Location = new System.Drawing.Point(0, 63);
                pictureBoxFascia.Size = new System.Drawing.Size(390, 22);
                labelWaitConn.Location = new System.Drawing.Point(45, 67);
            }

            if (numStatus == 2)
            {
                // Widens the window to 792 so the browser at x 376 becomes visible, and loads the
                // start page into it.
                pictureBoxFascia.Visible = false;
                currStatusLayout = numStatus;
                Navigate(weburl1);
                webBrowser1.Visible = true;
                this.Size = new System.Drawing.Size(792, 239);
                this.CenterToScreen();
            }

            if(numStatus == 3)
            {
                // State 3 is used when installing was declined because the program was still
                // running. It swaps the progress controls for the Install button, the "already
                // downloaded" text and the folder link.
                progressBar.Visible = false;
                button1.Visible = false;
                button3.Visible = false;
                buttonInstall.Visible = true;
                buttonInstall.Location = new Point(10, 125);
                labelExistFile.Text = this.eticLabFileExist;
                labelExistFile.Visible = true;
                labelStartDownload.Visible = false;

                pictureBoxFolder.Visible = true;
                downpath.Visible = true;
                downpath.Text = this.eticFolder + ": " + downloadPath.Replace("\\", "/");

                fileDwlLab.Visible = false;
                labelStimatempo.Visible = false;
                label1.Visible = false;
                labelPerc.Visible = false;
                labelDownloaded.Visible = false;
                labelBandType.Visible = false;
                dwlPartLab.Visible = false;
                labelSpeed.Visible = false;
            }
            if (numStatus == 9)
            {
                // A height of 391 reveals LogTxt, which sits at y 220. The width is kept, so the
                // log can be shown over either window size.
                this.Size = new System.Drawing.Size(this.Size.Width, 391);
                LogTxt.Visible = true;
                viewLog = true;
            }
        }

        private void button2_Click(object sender, EventArgs e)
        {
            makeLogin();
        }

        /// <summary>
        /// typeCheck 0 uses the username and password and 1 uses the client codes. Refresh paints
        /// the wait label at once, because the checks that follow block the UI thread.
        /// </summary>
        public void makeLogin(int typeCheck = 0 )
        {
            labelWaitConn.Visible = true;
            labelWaitConn.Refresh();
            if (checkConnection())
            {
                labelWaitConn.Visible = false;
                getDownloadData(typeCheck);
            }
            else
            {
                labelWaitConn.Visible = false;
                return;
            }
        }

        /// <summary>
        /// SHA-1 over the UTF-8 bytes of the text. The 20-byte result becomes 40 hex characters in
        /// GetHashString.
        /// </summary>
        public static byte[] GetHash(string inputString)
        {
            using (HashAlgorithm algorithm = SHA1.Create())
                return algorithm.ComputeHash(Encoding.UTF8.GetBytes(inputString));
        }

        /// <summary>
        /// Writes two uppercase hex digits per byte, so 0x0A becomes "0A". getDownloadData
        /// lowercases the result before sending it.
        /// </summary>
        public static string GetHashString(string inputString)
        {
            StringBuilder sb = new StringBuilder();
            foreach (byte b in GetHash(inputString))
                sb.Append(b.ToString("X2"));

            return sb.ToString();
        }

        /// <summary>
        /// A file counts as complete when the local file is at least as long as expected, so a
        /// longer file also passes and the content is never compared. Passing a bare file name is
        /// fine, because getFilenameLocalFromWeb returns a name without slashes unchanged.
        /// </summary>
        public bool checkFileExist(String filename, long filebytes)
        {
            string filenameLocal = getFilenameLocalFromWeb(filename);
            string pathfilenamelocal = downloadPath + "\\" + filenameLocal;
            if (File.Exists(pathfilenamelocal))
            {
                System.IO.FileInfo fileInfo = new System.IO.FileInfo(pathfilenamelocal);
                if (fileInfo.Length >= filebytes)
                {
                    //file completed
                    return true;
                }
                else
                {
                    //file corrupted
                    return false;
                }
            }
            else
            {
                //file not exist
                return false;
            }
        }

        /// <summary>
        /// Checks every file the server listed, not just those queued this run, and returns true
        /// only if all pass. It relies on FullfileDwlList and FullbytesDwlList having been filled
        /// by a successful login.
        /// </summary>
        public bool testFileAfterDownloaded()
        {

            bool allFilesOk = true;
            for (int i = 0; i < FullfileDwlList.Length; i++)
            {
                if (!checkFileExist(getFilenameLocalFromWeb(FullfileDwlList[i]), FullbytesDwlList[i]))
                {
                    allFilesOk = false;
                }
            }
            return allFilesOk;
        }

        /// <summary>
        /// Sends the chosen login request, then parses a JSON array whose first element carries the
        /// status, the file list, the sizes, the version and the showreel images. On "OK" it builds
        /// the queue and switches to the wide layout. Otherwise it shows the server's message.
        /// </summary>
        private void getDownloadData(int typeCheck = 0)
        {
            String respServer = "";
            if (typeCheck == 0)
            {
                //username password
                if (usrname.Text.Length == 0 || psw.Text.Length == 0)
                {
                    MessageBox.Show(eticNoDataLogin);
                    return;
                }

                Cursor.Current = Cursors.WaitCursor;
                //get result
                string usr_code_log = GetHashString(usrname.Text).ToLower();
                string psw_code_log = GetHashString(psw.Text).ToLower();
                respServer = GetPhpPageResult(remotePhPUserTest, usr_code_log, psw_code_log, app_version, codLingua);
            }
            else
            {
                //codes
                string codiciClient = cod1.Text + cod2.Text + cod3.Text + cod4.Text;
                if (codiciClient.Length == 0)
                {
                    MessageBox.Show(eticNoDataLogin2);
                    return;
                }

                double n;
                if (!double.TryParse(codiciClient, out n))
                {
                    MessageBox.Show(eticErrDataLogin);
                    return;
                }
                else
                {
                    Cursor.Current = Cursors.WaitCursor;
                    //get result  
                    respServer = GetPhpPageResult2(remotePhPUserTest2, codiciClient, app_version, codLingua);
                }
            }
            
            
            
            // The response must be a JSON array. Element 0 needs ReqResult, MessageReturn and
            // IpCli as strings and IpLock and NumDayErr as whole numbers, or the casts below
            // throw.
            var js = new JavaScriptSerializer();
            string status_login = "";
            jsonobj = js.DeserializeObject(respServer);
            status_login = (String)(((dynamic)jsonobj)[0]["ReqResult"]);
            String msgReturn = (String)(((dynamic)jsonobj)[0]["MessageReturn"]);
            String ipCliReturn = (String)(((dynamic)jsonobj)[0]["IpCli"]);
            int loclipReturn = (int)(((dynamic)jsonobj)[0]["IpLock"]);
            int numDayErrReturn = (int)(((dynamic)jsonobj)[0]["NumDayErr"]);

            LogTxt.Text = LogTxt.Text + "IP: " + ipCliReturn + "\r\n";
            LogTxt.Text = LogTxt.Text + "Lock IP: " + loclipReturn + "\r\n";
            LogTxt.Text = LogTxt.Text + "Num Day Err: " + numDayErrReturn + "\r\n";
            LogTxt.Text = LogTxt.Text + "Status request: " + status_login + "\r\n";

            // Success needs the exact, case-sensitive status "OK". Any other status goes to the
            // error branch.
            if (String.Compare(status_login, "OK") == 0)
            {
                // Both login modes are locked after success, so the lists built below cannot be
                // replaced by a second login.
                usrname.Enabled = false;
                psw.Enabled = false;
                button2.Enabled = false;
                pictureBoxViewPsw.Visible = false;

                cod1.Enabled = false;
                cod2.Enabled = false;
                cod3.Enabled = false;
                cod4.Enabled = false;
                btnLoginCod.Enabled = false;

                // The folder must be chosen before the loop below, because exePostDowloadFile is
                // built from downloadPath.
                checkDocumentsPath();

                checkExistFileLocal = (int)(((dynamic)jsonobj)[0]["CheckLocalFile"]);
                currClientID = (String)(((dynamic)jsonobj)[0]["IdCli"]);

                // JavaScriptSerializer returns JSON arrays as object arrays, hence Length.
                // Bytefiles must have at least as many entries as Dvdfiles, matched by index.
                int filesnumber = (int)(((dynamic)jsonobj)[0]["Dvdfiles"].Length);
                maxfiledwl = 0;
                if (filesnumber > 0)
                {

                    FullfileDwlList = new String[filesnumber];
                    FullbytesDwlList = new long[filesnumber];

                    for (int i = 0; i < filesnumber; i++)
                    {
                        FullfileDwlList[i] = (String)(((dynamic)jsonobj)[0]["Dvdfiles"][i]);
                        FullbytesDwlList[i] = (long)(((dynamic)jsonobj)[0]["Bytefiles"][i]);

                        //sync autoinstaller
                        String fileinstall = getFilenameLocalFromWeb(FullfileDwlList[i]);
                        // Any name containing ".exe" becomes the installer. If several match, the
                        // last one in server order wins.
                        if (fileinstall.IndexOf(".exe") != -1)
                        {
                            exePostDowloadFile = downloadPath + "\\" + fileinstall;
                        }
                    }

                    fileDwlList = new String[filesnumber];
                    bytesDwlList = new long[filesnumber];


                    // Second pass: builds the queue. With CheckLocalFile at 1, complete local
                    // files are skipped. For example, with three files where the second is
                    // complete, fileDwlList becomes [f0, f2, null] and maxfiledwl ends at 2.
                    for (int i = 0; i < filesnumber; i++)
                    {

                        if (checkExistFileLocal == 1)
                        {
                            String namefileServer = getFilenameLocalFromWeb((String)(((dynamic)jsonobj)[0]["Dvdfiles"][i]));
                            long bytesfileServer = (long)(((dynamic)jsonobj)[0]["Bytefiles"][i]);

                            if (!checkFileExist(namefileServer, bytesfileServer))
                            {
                                fileDwlList[maxfiledwl] = (String)(((dynamic)jsonobj)[0]["Dvdfiles"][i]);
                                String filenameTextFlagged = fileDwlList[maxfiledwl].Replace(offuscatorString, "xxxxxx");//filter folder
                                filenameTextFlagged = filenameTextFlagged.Replace(offuscatorString2, "xxxxxx");//filter folder
                                LogTxt.Text = LogTxt.Text + "File " + maxfiledwl + ": " + filenameTextFlagged + "\r\n";
                                bytesDwlList[maxfiledwl] = (long)(((dynamic)jsonobj)[0]["Bytefiles"][i]);
                                // The total to receive covers only the queued files, so
                                // percentages and time estimates ignore files already on disk.
                                GlobTotBytesToReceive = GlobTotBytesToReceive + bytesDwlList[maxfiledwl];
                                LogTxt.Text = LogTxt.Text + "Byte " + maxfiledwl + ": " + bytesDwlList[maxfiledwl] + "\r\n";
                                maxfiledwl++;
                            }
                        }
                        else
                        {
                            fileDwlList[maxfiledwl] = (String)(((dynamic)jsonobj)[0]["Dvdfiles"][i]);
                            String filenameTextFlagged = fileDwlList[maxfiledwl].Replace(offuscatorString, "xxxxxx");//filter folder
                            filenameTextFlagged = filenameTextFlagged.Replace(offuscatorString2, "xxxxxx");//filter folder
                            LogTxt.Text = LogTxt.Text + "File " + maxfiledwl + ": " + filenameTextFlagged + "\r\n";
                            bytesDwlList[maxfiledwl] = (long)(((dynamic)jsonobj)[0]["Bytefiles"][i]);
                            GlobTotBytesToReceive = GlobTotBytesToReceive + bytesDwlList[maxfiledwl];
                            LogTxt.Text = LogTxt.Text + "Byte " + maxfiledwl + ": " + bytesDwlList[maxfiledwl] + "\r\n";
                            maxfiledwl++;
                        }
                    }
                    String version_to_install = (String)(((dynamic)jsonobj)[0]["DvdVersion"]);
                    arredocadVerLabel.Text = "ArredoCAD " + version_to_install;
                    arredocadVerLabel.Visible = true;

                    // With files queued, Download is offered. With none, everything is already
                    // local and the Install button is shown at once.
                    if (maxfiledwl > 0)
                    {
                        //ci sono file da scaricare
                        progressBar.Visible = true;
                        button1.Visible = true;
                        labelStartDownload.Visible = true;
                        errorConnLabel.Visible = false;
                    }
                    else
                    {
                        progressBar.Visible = false;
                        button1.Visible = false;
                        buttonInstall.Visible = true;
                        buttonInstall.Location = new Point(10, 125);
                        labelExistFile.Text = this.eticLabFileExist;
                        labelExistFile.Visible = true;
                        labelStartDownload.Visible = false;
                        labelStartDownload.Refresh();


                        
                        pictureBoxFolder.Visible = true;
                        downpath.Visible = true;
                        downpath.Text = this.eticFolder + ": " + downloadPath.Replace("\\", "/");
                    }
                }
                else
                {
                    // The server listed no files: the version label is hidden and the "no files"
                    // message is shown.
                    arredocadVerLabel.Text = "ArredoCAD ";
                    arredocadVerLabel.Visible = false;
                    button1.Visible = false;
                    progressBar.Visible = false;
                    nofileLab.Visible = true;

                }


                


                //get images ShowReel
                int numImg = (int)(((dynamic)jsonobj)[0]["ShowReelImg"].Length);

                // The showreel list is replaced only when at least one image is returned. While it
                // stays null, changeImgShowreel does nothing.
                if (numImg >= 1)
                { 
                    ShowreelImgList = new string[numImg];
                    for (int j = 0; j < numImg; j++)
                    {
                        ShowreelImgList[j] = (String)(((dynamic)jsonobj)[0]["ShowReelImg"][j]);
                        LogTxt.Text = LogTxt.Text + "Img ShowReel " + j + ": " + ShowreelImgList[j] + "\r\n";
                    }
                }
                changeStatusLayout(2);
            }
            else
            {
                // Shows the server's own message. An IpLock of 1 disables both login buttons for
                // the rest of the session.
                errorConnLabel.Text = msgReturn;
                errorConnLabel.Visible = true;
                changeStatusLayout(1);
                if (loclipReturn == 1)
                {
                    button2.Enabled = false;
                    btnLoginCod.Enabled = false;
                }
            }
            Cursor.Current = Cursors.Default;
        }

        

        /// <summary>
        /// Posts the given form body with a fixed Referer and reads the whole reply as UTF-8 in
        /// 256-character pieces. The body is sent as given with no URL encoding, and network or
        /// HTTP errors surface as exceptions to the caller.
        /// </summary>
        public static string GetPhpResultGen(string phpurl, string post_arg)
        {
            byte[] authDataSendIpoth = System.Text.Encoding.UTF8.GetBytes(post_arg);

            HttpWebRequest authHttpWebRequestIpoth = (HttpWebRequest)HttpWebRequest.Create(phpurl);
            authHttpWebRequestIpoth.Method = "POST";
            authHttpWebRequestIpoth.Referer = "ArredoCAD - Web Setup";
            authHttpWebRequestIpoth.ContentLength = authDataSendIpoth.Length;
            authHttpWebRequestIpoth.ContentType = "application/x-www-form-urlencoded";
            System.IO.Stream authHttpWebRequestStreamIpoth = authHttpWebRequestIpoth.GetRequestStream();
            authHttpWebRequestStreamIpoth.Write(authDataSendIpoth, 0, authDataSendIpoth.Length);
            HttpWebResponse authHttpWebResponseIpoth = (HttpWebResponse)authHttpWebRequestIpoth.GetResponse();
            System.IO.StreamReader sr = new System.IO.StreamReader(authHttpWebResponseIpoth.GetResponseStream(), Encoding.UTF8);


            Char[] aryTextBuffer = new Char[256];
            int countIpoth;
            var sb = new StringBuilder();
            while ((countIpoth = sr.Read(aryTextBuffer, 0, aryTextBuffer.Length)) > 0)
            {
                sb.Append(aryTextBuffer, 0, countIpoth);
            }
            authHttpWebResponseIpoth.Close();
            authHttpWebRequestStreamIpoth.Close();
            sr.Close();
            return sb.ToString();
        }

        public static string GetPhpPageResult(string phpurl, string log_username, string log_password, string app_release, int langUser)
        {
            // For example, "u=<40 hex>&p=<40 hex>&rel=3.0&lang=1". The hex hashes need no URL
            // encoding.
            String authStrIpoth = "u=" + log_username + "&p=" + log_password + "&rel=" + app_release + "&lang=" + langUser;
            byte[] authDataSendIpoth = System.Text.Encoding.UTF8.GetBytes(authStrIpoth);

            HttpWebRequest authHttpWebRequestIpoth = (HttpWebRequest)HttpWebRequest.Create(phpurl);
            authHttpWebRequestIpoth.Method = "POST";
            authHttpWebRequestIpoth.Referer = "ArredoCAD - Web Setup";
            authHttpWebRequestIpoth.ContentLength = authDataSendIpoth.Length;
            authHttpWebRequestIpoth.ContentType = "application/x-www-form-urlencoded";
            System.IO.Stream authHttpWebRequestStreamIpoth = authHttpWebRequestIpoth.GetRequestStream();
            authHttpWebRequestStreamIpoth.Write(authDataSendIpoth, 0, authDataSendIpoth.Length);
            HttpWebResponse authHttpWebResponseIpoth = (HttpWebResponse)authHttpWebRequestIpoth.GetResponse();
            
            
            System.IO.StreamReader sr = new System.IO.StreamReader(authHttpWebResponseIpoth.GetResponseStream(), Encoding.UTF8);
            

            Char[] aryTextBuffer = new Char[256];
            int countIpoth;
            var sb = new StringBuilder();
            while ((countIpoth = sr.Read(aryTextBuffer, 0, aryTextBuffer.Length)) > 0)
            {
                sb.Append(aryTextBuffer, 0, countIpoth);
            }
            authHttpWebResponseIpoth.Close();
            authHttpWebRequestStreamIpoth.Close();
            sr.Close();
            return sb.ToString();
        }
        
        public static string GetPhpPageResult2(string phpurl, string clientCodes, string app_release, int langUser)
        {
            // The joined client codes go out as act, for example "act=12345678&rel=3.0&lang=0".
            String authStrIpoth = "act=" + clientCodes  + "&rel=" + app_release + "&lang=" + langUser;
            byte[] authDataSendIpoth = System.Text.Encoding.UTF8.GetBytes(authStrIpoth);

            HttpWebRequest authHttpWebRequestIpoth = (HttpWebRequest)HttpWebRequest.Create(phpurl);
            authHttpWebRequestIpoth.Method = "POST";
            authHttpWebRequestIpoth.Referer = "ArredoCAD - Web Setup";
            authHttpWebRequestIpoth.ContentLength = authDataSendIpoth.Length;
            authHttpWebRequestIpoth.ContentType = "application/x-www-form-urlencoded";
            System.IO.Stream authHttpWebRequestStreamIpoth = authHttpWebRequestIpoth.GetRequestStream();
            authHttpWebRequestStreamIpoth.Write(authDataSendIpoth, 0, authDataSendIpoth.Length);
            HttpWebResponse authHttpWebResponseIpoth = (HttpWebResponse)authHttpWebRequestIpoth.GetResponse();
            
            
            System.IO.StreamReader sr = new System.IO.StreamReader(authHttpWebResponseIpoth.GetResponseStream(), Encoding.UTF8);
            

            Char[] aryTextBuffer = new Char[256];
            int countIpoth;
            var sb = new StringBuilder();
            while ((countIpoth = sr.Read(aryTextBuffer, 0, aryTextBuffer.Length)) > 0)
            {
                sb.Append(aryTextBuffer, 0, countIpoth);
            }
            authHttpWebResponseIpoth.Close();
            authHttpWebRequestStreamIpoth.Close();
            sr.Close();
            return sb.ToString();
        }

        private void Form1_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is on, so the form sees these keys before the focused control. The exact
            // comparison means only Ctrl alone matches, and Ctrl+Shift+F2 does nothing.
            if (Control.ModifierKeys == Keys.Control)
            {

                if (e.KeyCode == Keys.F2)
                {
                    // Leaving the log re-applies the stored layout, whose fixed height hides the
                    // log again.
                    if (viewLog)
                    {
                        changeStatusLayout(currStatusLayout);
                        viewLog = false;
                    }
                    else
                    {
                        changeStatusLayout(9);
                        viewLog = true;
                    }
                }

                if (e.KeyCode == Keys.F3)
                {
                    switchToUsrPsw();
                }
                if (e.KeyCode == Keys.F4)
                {
                    switchToCodes();
                }
            }
        }

        public String getFilenameLocalFromWeb(String weburl)
        {
            string filenameLocal = "";
            int n = weburl.LastIndexOf("/");
            filenameLocal = weburl.Substring(n + 1, weburl.Length - (n + 1));
            int m = filenameLocal.IndexOf("?");
            if (m > -1)
            {
                filenameLocal = filenameLocal.Substring(0, m);
            }
            return filenameLocal; 
        }

        /// <summary>
        /// If the first named process is running, the user is asked to close it and false is
        /// returned. If only the second one is running, all its instances are ended. If that fails,
        /// a restart message is shown and false is returned.
        /// </summary>
        public bool checkArredocadProcess()
        {
            if (checkProcess("arredocad") || checkProcess("W32MKDE"))
            {
                if (checkProcess("arredocad"))
                {
                    MessageBox.Show(this.eticAlertProcArr);
                    return false;
                }
                else
                {
                    try
                    {
                        foreach (var process in Process.GetProcessesByName("W32MKDE"))
                        {
                            process.Kill();
                        }
                    }
                    catch (System.Exception)
                    {
                        MessageBox.Show(this.eticAlertProcBtr);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Shows the current image through weburl2 and then moves the index on, wrapping around.
        /// With three images the order is 0, 1, 2, 0.
        /// </summary>
        public void changeImgShowreel()
        {
            if (ShowreelImgList == null || ShowreelImgList.Length == 0)
            {
                return;
            }
            int maxImg = ShowreelImgList.Length;
            string imgvisible = weburl2 + "?img=" + ShowreelImgList[currImgShowreelNum];
            Navigate(imgvisible);
            if (currImgShowreelNum == (maxImg - 1))
            {
                currImgShowreelNum = 0;
            }
            else
            {
                currImgShowreelNum = currImgShowreelNum + 1;
            }
        }

        /// <summary>
        /// Finds the drive of the folder, then compares the requested bytes with its free space,
        /// logged in GB of 1024³ bytes. When the drive cannot be read, for example on a UNC path,
        /// it falls back to the roaming profile's drive. If that also fails, it returns true and
        /// the download is not blocked.
        /// </summary>
        public bool checkDiskSpaceAvailable(string folderpath, long bytesRequest)
        {
            try
            {
                var folderDriveInfo = new DriveInfo(folderpath);
                var driveInfo = new DriveInfo(folderDriveInfo.Name);
                if (bytesRequest > driveInfo.AvailableFreeSpace)
                {
                    LogTxt.Text = LogTxt.Text + "FreeSpaceKO: request " + (bytesRequest / 1024.0 / 1024.0 / 1024.0).ToString("0.00") + " Gb/ free " + (driveInfo.AvailableFreeSpace / 1024.0 / 1024.0 / 1024.0).ToString("0.00") + " Gb" + "\r\n";
                    return false;
                }
                else
                {
                    LogTxt.Text = LogTxt.Text + "FreeSpaceOK: request " + (bytesRequest / 1024.0 / 1024.0 / 1024.0).ToString("0.00") + " Gb/ free " + (driveInfo.AvailableFreeSpace / 1024.0 / 1024.0 / 1024.0).ToString("0.00") + " Gb" + "\r\n";
                    return true;
                }
            }
            catch (Exception)
            {
                if (IsRoamingProfile(Environment.GetEnvironmentVariable("USERPROFILE")))
                {
                    // Define roaming profile root
                    var driveInfo = new DriveInfo(Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)));

                    // Check free space on roaming profile root drive
                    if (driveInfo.IsReady)
                    {
                        long freeSpace = driveInfo.AvailableFreeSpace;
                        if (bytesRequest > freeSpace)
                        {
                            LogTxt.Text = LogTxt.Text + "FreeSpaceKO2: request " + (bytesRequest / 1024.0 / 1024.0 / 1024.0).ToString("0.00") + " Gb/ free " + (freeSpace / 1024.0 / 1024.0 / 1024.0).ToString("0.00") + " Gb" + "\r\n";
                            return false;
                        }
                        else
                        {
                            LogTxt.Text = LogTxt.Text + "FreeSpaceOK2: request " + (bytesRequest / 1024.0 / 1024.0 / 1024.0).ToString("0.00") + " Gb/ free " + (freeSpace / 1024.0 / 1024.0 / 1024.0).ToString("0.00") + " Gb" + "\r\n";
                            return true;
                        }
                    }
                    else
                    {
                        LogTxt.Text = LogTxt.Text + "FreeSpaceSKIP: No user profile info available, cannot check free space of " + folderpath + "." + "\r\n";
                        return true;
                    }
                }
                else
                {
                    LogTxt.Text = LogTxt.Text + "FreeSpaceSKIP: No drive info available, cannot check free space of " + folderpath + "." + "\r\n";
                    return true;
                }
            }
        }
        /// <summary>
        /// A profile path starting with two backslashes is a UNC share path.
        /// </summary>
        private static bool IsRoamingProfile(string userProfile)
        {
            return (userProfile == null ? false : userProfile.StartsWith(@"\\"));
        }
        /// <summary>
        /// Deletes files in the folder whose path contains the fixed marker text, matched without
        /// regard to case, unless the file matches an entry of fileDwlList by full path. Delete
        /// failures are shown one by one and do not stop the loop.
        /// </summary>
        public void clearOldFiles(String folderpath)
        {
            if (Directory.Exists(folderpath))
            {
                string[] Flist = Directory.GetFiles(folderpath);

                foreach (string s in Flist)
                {
                    String mydvd = "DVD_ARREDOCAD";
                    String currFileTodelete = s;
                    int indexof = currFileTodelete.IndexOf(mydvd, StringComparison.OrdinalIgnoreCase);
                    if(indexof > 0)
                    {
                        Boolean allowdelete = false;
                        for (int i = 0; i < fileDwlList.Length; i++)
                        {
                            String currFileFromList = folderpath + "\\" + getFilenameLocalFromWeb(fileDwlList[i]);

                            currFileTodelete = currFileTodelete.ToLower();
                            currFileFromList = currFileFromList.ToLower();

                            if (String.Equals(currFileTodelete, currFileFromList, StringComparison.OrdinalIgnoreCase))
                            {
                                allowdelete = true;
                                break;
                            }
                        }
                        if (!allowdelete)
                        {
                            try
                            {
                                File.Delete(currFileTodelete);
                            }
                            catch (System.Exception m)
                            {
                                MessageBox.Show(m.Message);
                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Starts a download run. It checks free space, shows the progress controls, resets the
        /// per-run counters and fetches the first queued file. DownloadFile2 and Completed2 then
        /// chain through the rest of the queue.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            webBrowser1.Visible = true;
            pictureBoxNoInternet.Visible = false;
            labelLostConn.Visible = false;
            startTimerWebPages();
            fileDownloadedIndex = 0;

            buttonInstall.Visible = false;

            if (maxfiledwl > 0)
            {
                //CHECK space available
                if (checkDiskSpaceAvailable(downloadPath, GlobTotBytesToReceive*2))
                {
                    startTimerDownload();
                    labelStartDownload.Visible = false;
                    label1.Visible = true;
                    labelPerc.Visible = true;
                    labelDownloaded.Visible = true;
                    labelSpeed.Visible = true;
                    labelStimatempo.Visible = true;
                    labelBandType.Visible = true;
                    button1.Enabled = false;
                    button3.Visible = true;
                    fileDwlLab.Visible = true;

                    pictureWebCtrl.Visible = true;
                    pictureWebCtrl.BackgroundImage = ArredoCAD_WebSetup.Properties.Resources.pause;

                    pictureBoxFolder.Visible = true;
                    downpath.Visible = true;
                    downpath.Text = this.eticFolder + ": " + downloadPath.Replace("\\", "/");

                    dwlPartLab.Visible = true;
                    dwlPartLab.Text = "File " + (fileDownloadedIndex + 1) + "/" + maxfiledwl;

                    // Per-run counters are cleared. GlobTotBytesToReceive keeps the total set at
                    // login.
                    GlobTotBytesReceivedCheck = 0;
                    numerCheckNotProgress = 0;
                    GlobTotBytesReceived = 0;
                    GlobSecondDownload = 0;
                    GlobPercentage = 0;
                    breakDownload = false;
                    button3.Enabled = true;

                    myStringWebResource = fileDwlList[fileDownloadedIndex];
                    String filenameLocal = getFilenameLocalFromWeb(myStringWebResource);
                    fileDwlLab.Text = "File: " + filenameLocal;
                    String pathfilenamelocal = downloadPath + "\\" + filenameLocal;

                    LogTxt.Text = LogTxt.Text + "Downloading Start: " + DateTime.Now.ToString("HH:mm:ss") + "\r\n";

                    // Shows the first image at once instead of waiting 20 seconds for the timer.
                    changeImgShowreel();
                    // This call returns only when the whole chain of files has finished or
                    // stopped.
                    DownloadFile2(myStringWebResource, pathfilenamelocal);
                }
                else
                {
                    MessageBox.Show(this.eticNoFreeSpace + (GlobTotBytesToReceive / 1024.0 / 1024.0 / 1024.0 * 2).ToString("0.00") + "Gb");
                }
            }
            else
            {
                MessageBox.Show(this.eticNoFileDownloadable);
            }
        }

        /// <summary>
        /// Downloads one file, resuming from the local length, and then hands over to Completed2.
        /// Completed2 starts the next file, so the queue is fetched by nested calls rather than a
        /// loop.
        /// </summary>
        private void DownloadFile2(string sSourceURL, string sDestinationPath)
        {
            // Each read takes up to 1,024,000 bytes. Progress and the stop flag are handled once
            // per chunk.
            int BUFFER_CHUNK_SIZE = 1024 * 1000;

            long existLen = 0;
            long BytesExist = 0;
            if (System.IO.File.Exists(sDestinationPath))
            {
                System.IO.FileInfo destinationFileInfo = new System.IO.FileInfo(sDestinationPath);
                existLen = destinationFileInfo.Length;
                BytesExist = existLen;
            }
            // Already complete: Completed2 logs the file and moves on without a request.
            if (existLen >= bytesDwlList[fileDownloadedIndex])
            {
                //file already complete: go on with the next one
                Completed2();
                return;
            }
            System.IO.FileStream saveFileStream;
            // A partial file is appended to and anything else is created fresh.
            // FileShare.ReadWrite lets FileInfo read the length while this stream is open.
            if (existLen > 0)
            {
                saveFileStream = new System.IO.FileStream(sDestinationPath, System.IO.FileMode.Append, System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite);
            }
            else
            {
                saveFileStream = new System.IO.FileStream(sDestinationPath, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite);
            }
            System.Net.HttpWebRequest httpReq;
            System.Net.HttpWebResponse httpRes = null;
            httpReq = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(sSourceURL);
            // Requests bytes from the local length to the end. For example, a 40 MB partial file
            // asks from byte 41,943,040 onward.
            httpReq.AddRange(existLen);
            System.IO.Stream resStream;
            try
            {
                httpRes = (System.Net.HttpWebResponse)httpReq.GetResponse();
                resStream = httpRes.GetResponseStream();

                int bytesSize;
                byte[] downBuffer = new byte[BUFFER_CHUNK_SIZE];

                // Starts timing. Completed2 resets the stopwatch after every file, so the elapsed
                // time belongs to this file only.
                sw.Start();
                lastByteReceived = 0;
                lastSecondReceived = 0;
                while ((bytesSize = resStream.Read(downBuffer, 0, downBuffer.Length)) > 0)
                {
                    saveFileStream.Write(downBuffer, 0, bytesSize);
                    // Lets Stop clicks, timer ticks and browser paints run between chunks. Those
                    // handlers run inside this loop.
                    System.Windows.Forms.Application.DoEvents();
                    // The length is taken from disk and includes bytes from an earlier attempt.
                    // existLen is therefore passed along so that speed counts only this session's
                    // bytes.
                    System.IO.FileInfo fileCheck = new System.IO.FileInfo(sDestinationPath);
                    BytesExist = fileCheck.Length;
                    ProgressChanged2(BytesExist, existLen);
                    // Stopping keeps the partial file on disk, so a later run resumes it.
                    // Completed2 then takes its stop branch.
                    if (this.breakDownload == true)
                    {
                        labelSpeed.Text = String.Format("{0} Mb/s", 0f.ToString("0.00"));
                        break;
                    }
                }
                saveFileStream.Close();
                httpRes.Close();

                // Runs after the stream ends. The final size check in testFileAfterDownloaded is
                // what catches a file that ended short.
                Completed2();
            }
            catch (System.Exception m)
            {
                saveFileStream.Close();
                if (httpRes != null)
                {
                    httpRes.Close();
                }
                MessageBox.Show(m.Message);

                //stop the download as the user does, and wait for the connection when it is gone
                this.breakDownload = true;
                Completed2();
                // Completed2 re-enables Download only when the internet check passes. If it is
                // still disabled, the connection poll is started to restore it.
                if (!button1.Enabled)
                {
                    startTimerCheckConn();
                }
            }

        }
        /// <summary>
        /// Updates every progress label for one chunk. For example, 5 MB received in 10 s is 512
        /// kb/s and shows "512.00 kb/s", while 2 MB/s is 2048 kb/s, which is above 999 and shows
        /// "2.00 Mb/s".
        /// </summary>
        private void ProgressChanged2(long BytesReceived, long startingFromByte = 0)
        {
            //Calculate download speed and output it to labelSpeed.
            double kbSpeed = (BytesReceived - startingFromByte) / 1024d / sw.Elapsed.TotalSeconds;
            double byteSpeed = (BytesReceived - startingFromByte) / sw.Elapsed.TotalSeconds;
            if (kbSpeed > 999)
            {
                labelSpeed.Text = String.Format("{0} Mb/s", ((float)(kbSpeed / 1024)).ToString("0.00"));
            }
            else
            {
                labelSpeed.Text = String.Format("{0} kb/s", ((float)kbSpeed).ToString("0.00"));
            }

            String timeStimaText = "";
            // Adds the whole seconds since the previous update to the run total. The estimate
            // below uses the current speed instead.
            long intervalloTime = (int)sw.Elapsed.TotalSeconds - lastSecondReceived;
            lastSecondReceived = (long)sw.Elapsed.TotalSeconds;
            GlobSecondDownload = GlobSecondDownload + intervalloTime;
            // Adds only the growth since the last update. For example, lengths of 10 MB and then
            // 11 MB add 1 MB to the run total.
            long currBytesNow = BytesReceived - lastByteReceived;
            lastByteReceived = BytesReceived;
            GlobTotBytesReceived = GlobTotBytesReceived + currBytesNow;
            if (GlobTotBytesToReceive - GlobTotBytesReceived <= Int64.MaxValue)
            {
                if (GlobTotBytesReceived > 0 && byteSpeed > 0)
                {
                    long totalBytesRemaning = ((GlobTotBytesToReceive - GlobTotBytesReceived));
                    // Remaining bytes divided by the current byte speed. For example, 900 MB left
                    // at 1 MB/s is 900 s, shown as "00 h 15 m". The hours come from TotalHours, so
                    // 26 hours shows as "26".
                    TimeSpan ts = TimeSpan.FromSeconds(totalBytesRemaning / byteSpeed);
                    var shhh = ((int)ts.TotalHours).ToString("00");
                    var smm = ts.ToString(@"mm");
                    timeStimaText = String.Format("{0} h {1} m ", shhh, smm);
                }
                else
                {
                    timeStimaText = this.eticNoEstimableTime;
                }

            }
            else
            {
                timeStimaText = this.eticNoEstimableTime;
            }
            labelStimatempo.Text = this.eticEstimatedTime + ": " + timeStimaText;

            String bandType = "";
            // Speeds in kb/s are grouped: 0 is No Internet, up to 56 is Dial up, up to 128 is
            // ISDN, up to 7000 is ADSL, up to 8000 is ADSL2, up to 24000 is ADSL2+, and anything
            // above is VDSL. For example, 3000 shows ADSL in green.
            if (this.maxBandPower != kbSpeed)
            {
                this.maxBandPower = kbSpeed;
                if (this.maxBandPower == 0)
                {
                    bandType = "No Internet";
                    labelBandType.BackColor = Color.Red;
                }
                else if (this.maxBandPower <= 56)
                {
                    bandType = "Dial up";
                    labelBandType.BackColor = Color.Red;
                }
                else if (this.maxBandPower <= 128)
                {
                    bandType = "ISDN";
                    labelBandType.BackColor = Color.OrangeRed;
                }
                else if (this.maxBandPower <= 7000)
                {
                    bandType = "ADSL";
                    labelBandType.BackColor = Color.ForestGreen;
                }
                else if (this.maxBandPower <= 8000)
                {
                    bandType = "ADSL2";
                    labelBandType.BackColor = Color.ForestGreen;
                }
                else if (this.maxBandPower <= 24000)
                {
                    bandType = "ADSL2+";
                    labelBandType.BackColor = Color.ForestGreen;
                }
                else
                {
                    bandType = "VDSL";
                    labelBandType.BackColor = Color.ForestGreen;
                }
                labelBandType.Text = this.eticConnection + ": " + bandType;
            }

            // For example, 250 MB of 1000 MB gives 25. The value is capped at 100 because the
            // progress bar rejects values above its maximum.
            GlobPercentage = ((decimal)GlobTotBytesReceived / GlobTotBytesToReceive) * 100;
            if (GlobPercentage > 100)
            {
                GlobPercentage = 100;
            }
            progressBar.Value = (int)(GlobPercentage);

            labelPerc.Text = ((int)(GlobPercentage)).ToString() + "%";

            // Totals under 1000 MB are shown in Mb and larger ones in Gb, both using 1024-based
            // units.
            if (GlobTotBytesToReceive / 1024d / 1024d < 1000)
            {
                labelDownloaded.Text = String.Format("{0} Mb / {1} Mb", ((float)(GlobTotBytesReceived / 1024d / 1024d)).ToString("0.00"), ((float)(GlobTotBytesToReceive / 1024d / 1024d)).ToString("0.00"));
            }
            else
            {
                labelDownloaded.Text = String.Format("{0} Gb / {1} Gb", ((float)(GlobTotBytesReceived / 1024d / 1024d / 1024d)).ToString("0.00"), ((float)(GlobTotBytesToReceive / 1024d / 1024d / 1024d)).ToString("0.00"));
            }
        }

        /// <summary>
        /// Asks for confirmation before stopping. The running loop sees the flag after its current
        /// chunk and then leaves through Completed2.
        /// </summary>
        private void stopDownload2()
        {
            if (MessageBox.Show(this.eticStopDowload, "ArredoCAD Setup", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                this.breakDownload = true;
                button3.Enabled = false;
                LogTxt.Text = LogTxt.Text + "Downloading Aborted by user: " + DateTime.Now.ToString("HH:mm:ss") + "\r\n";
            }
        }

        /// <summary>
        /// Runs after each file, whether it finished or was stopped. On a stop it hides the
        /// progress controls and re-enables Download only if the internet check passes. Otherwise
        /// it logs the file, then starts the next one or finishes the run.
        /// </summary>
        private void Completed2()
        {
            sw.Reset();
            if (this.breakDownload)
            {
                //se il download è stato interrotto
                stopTimerDownload();
                label1.Visible = false;
                labelPerc.Visible = false;
                labelDownloaded.Visible = false;
                labelSpeed.Visible = false;
                labelStimatempo.Visible = false;
                labelBandType.Visible = false;
                button3.Visible = false;
                fileDwlLab.Visible = false;
                pictureBoxFolder.Visible = false;
                downpath.Visible = false;
                dwlPartLab.Visible = false;

                //reset form
                progressBar.Value = 0;
                this.maxBandPower = 0;
                stopTimerWebPages();
                if (CheckForInternetConnection())
                {
                    button1.Enabled = true;
                    labelStartDownload.Visible = true;
                }
                return;
            }

            //se NON è stato interrotto vai avanti con i file
            myStringWebResource = fileDwlList[fileDownloadedIndex];
            String filenameLocal = getFilenameLocalFromWeb(myStringWebResource);
            setDownloadLog(filenameLocal);

            // The next file starts from inside this call, so control returns to button1_Click only
            // after the last file.
            if (fileDownloadedIndex < (maxfiledwl - 1))
            {
                fileDownloadedIndex++;
                myStringWebResource = fileDwlList[fileDownloadedIndex];
                filenameLocal = getFilenameLocalFromWeb(myStringWebResource);
                fileDwlLab.Text = "File: " + filenameLocal;
                dwlPartLab.Text = "File " + (fileDownloadedIndex + 1) + "/" + maxfiledwl;
                String pathfilenamelocal = downloadPath + "\\" + filenameLocal;
                if (myStringWebResource.Length > 0)
                {
                    DownloadFile2(myStringWebResource, pathfilenamelocal);
                }
            }
            else
            {
                stopTimerDownload();
                this.maxBandPower = 0;
                LogTxt.Text = LogTxt.Text + "Downloading Finish: " + DateTime.Now.ToString("HH:mm:ss") + "\r\n";
                // A minimized window is restored so that the closing prompt is seen.
                if (WindowState == FormWindowState.Minimized)
                {
                    this.WindowState = FormWindowState.Normal;
                    Activate();
                    Show();
                }

                /////////////////////////////////////////////////////////////////
                //CALL INSTALL 
                if (testFileAfterDownloaded())
                {
                    if (exePostDowloadFile.Length > 0)
                    {
                        if (MessageBox.Show(this.eticDownloadFinish, "ArredoCAD Setup", MessageBoxButtons.YesNo) == DialogResult.Yes)
                        {

                            // If the program is still running, layout 3 shows the Install button
                            // so the user can retry after closing it.
                            if (checkArredocadProcess())
                            {
                                stopTimerWebPages();
                                runMyProcess(exePostDowloadFile);
                            }
                            else
                            {
                                changeStatusLayout(3);
                            }

                        }
                        else
                        {
                            // Installing was declined: the Install button is shown where Stop was,
                            // for a later start.
                            buttonInstall.Location = new Point(288, 135);
                            buttonInstall.Visible = true;
                        }
                    }
                    else
                    {
                        // No executable was listed: only a message is shown, and Download stays
                        // available.
                        MessageBox.Show(this.eticDownloadFinishNoexe);
                        button1.Enabled = true;
                        labelStartDownload.Visible = true;
                        button3.Visible = false;
                    }
                    /////////////////////////////////////////////////////////////////
                }
                else
                {
                    MessageBox.Show(this.eticAlertWrongDownloadedFiles);
                    button1.Enabled = true;
                    labelStartDownload.Visible = true;
                    button3.Visible = false;
                }
            }

        }


        public void DownloadFile(string urlAddress, string location)
        {
            using (WebClient client = webClient = new WebClient())
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(Completed);
                webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(ProgressChanged);

                Uri URL = urlAddress.StartsWith("https://", StringComparison.OrdinalIgnoreCase) ? new Uri(urlAddress) : new Uri("https://" + urlAddress);

                sw.Start();

                try
                {
                    lastByteReceived = 0;
                    lastSecondReceived = 0;
                    webClient.Encoding = Encoding.UTF8; // <-- SET UTF8 
                    webClient.Headers.Add("User-Agent", "Mozilla/4.0 (compatible; MSIE 8.0)");
                    webClient.DownloadFileAsync(URL, location);

                    while (webClient.IsBusy)
                    {
                        System.Windows.Forms.Application.DoEvents();
                    }
                }
                catch (System.Exception m)
                {
                    MessageBox.Show(m.Message);
                }
            }
        }

        /// <summary>
        /// WebClient reports bytes received so far within the file, so the difference from
        /// lastByteReceived is what is added to the run total. The estimate scales elapsed time by
        /// the ratio of remaining to received bytes. For example, 300 MB in 600 s with 600 MB left
        /// gives 1200 s, shown as "00 h 20 m".
        /// </summary>
        private void ProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            //Calculate download speed and output it to labelSpeed.
            double kbSpeed = e.BytesReceived / 1024d / sw.Elapsed.TotalSeconds;
            if (kbSpeed > 999)
            {
                labelSpeed.Text = String.Format("{0} Mb/s", ((float)(kbSpeed / 1024)).ToString("0.00"));
            }
            else
            {
                labelSpeed.Text = String.Format("{0} kb/s", ((float)kbSpeed).ToString("0.00"));
            }

            String timeStimaText = "";
            long intervalloTime = (int)sw.Elapsed.TotalSeconds - lastSecondReceived;
            lastSecondReceived = (long)sw.Elapsed.TotalSeconds;
            GlobSecondDownload = GlobSecondDownload + intervalloTime;
            long currBytesNow = e.BytesReceived - lastByteReceived;
            lastByteReceived = e.BytesReceived;
            GlobTotBytesReceived = GlobTotBytesReceived + currBytesNow;
            if (GlobTotBytesToReceive - GlobTotBytesReceived <= Int64.MaxValue)
            {
                long totalBytesRemaning = ((GlobTotBytesToReceive - GlobTotBytesReceived));
                TimeSpan ts = TimeSpan.FromSeconds((float)((GlobSecondDownload * totalBytesRemaning) / GlobTotBytesReceived));
                var shhh = ((int)ts.TotalHours).ToString("00");
                var smm = ts.ToString(@"mm");
                timeStimaText = String.Format("{0} h {1} m ", shhh, smm);

            }
            else
            {
                timeStimaText = this.eticNoEstimableTime;
            }
            labelStimatempo.Text = this.eticEstimatedTime + ": " + timeStimaText;

            String bandType = "";
            if (this.maxBandPower != kbSpeed)
            {
                this.maxBandPower = kbSpeed;
                if (this.maxBandPower == 0)
                {
                    bandType = "No Internet";
                    labelBandType.BackColor = Color.Red;
                }
                else if (this.maxBandPower <= 56)
                {
                    bandType = "Dial up";
                    labelBandType.BackColor = Color.Red;
                }
                else if (this.maxBandPower <= 128)
                {
                    bandType = "ISDN";
                    labelBandType.BackColor = Color.OrangeRed;
                }
                else if (this.maxBandPower <= 7000)
                {
                    bandType = "ADSL";
                    labelBandType.BackColor = Color.ForestGreen;
                }
                else if (this.maxBandPower <= 8000)
                {
                    bandType = "ADSL2";
                    labelBandType.BackColor = Color.ForestGreen;
                }
                else if (this.maxBandPower <= 24000)
                {
                    bandType = "ADSL2+";
                    labelBandType.BackColor = Color.ForestGreen;
                }
                else
                {
                    bandType = "VDSL";
                    labelBandType.BackColor = Color.ForestGreen;
                }
                labelBandType.Text = this.eticConnection + ": " + bandType;
            }

            GlobPercentage = ((decimal)GlobTotBytesReceived / GlobTotBytesToReceive) * 100;
            progressBar.Value = (int)(GlobPercentage);

            labelPerc.Text = ((int)(GlobPercentage)).ToString() + "%";

            if (GlobTotBytesToReceive / 1024d / 1024d < 1000)
            {
                labelDownloaded.Text = String.Format("{0} Mb / {1} Mb", ((float)(GlobTotBytesReceived / 1024d / 1024d)).ToString("0.00"), ((float)(GlobTotBytesToReceive / 1024d / 1024d)).ToString("0.00"));
            }
            else
            {
                labelDownloaded.Text = String.Format("{0} Gb / {1} Gb", ((float)(GlobTotBytesReceived / 1024d / 1024d / 1024d)).ToString("0.00"), ((float)(GlobTotBytesToReceive / 1024d / 1024d / 1024d)).ToString("0.00"));
            }
        }

        private void button3_Click(object sender, EventArgs e)
        {
            stopDownload2();
        }



        /// <summary>
        /// Starts the file through the shell, shows any start error and then exits the program
        /// either way. Application.Exit is used when a message loop is running, and
        /// Environment.Exit(1) otherwise.
        /// </summary>
        public void runMyProcess(String fileprocess)
        {
            if (System.IO.File.Exists(fileprocess))
            {
                try
                {
                    System.Diagnostics.Process.Start(fileprocess);
                }
                catch (System.Exception m)
                {
                    MessageBox.Show(m.ToString());
                }
                if (Application.MessageLoop)
                {
                    Application.Exit();
                }
                else
                {
                    System.Environment.Exit(1);
                }
            }
            else
            {
                MessageBox.Show(fileprocess + " not exist in download folder!");
            }
        }
        /// <summary>
        /// Completion handler for DownloadFile. A cancelled download takes the reset path, and
        /// otherwise the queue moves on to DownloadFile2 exactly as in Completed2.
        /// </summary>
        private void Completed(object sender, AsyncCompletedEventArgs e)
        {
            sw.Reset();
            if (e.Cancelled == true)
            {
                //se il download è stato interrotto
                stopTimerDownload();
                label1.Visible = false;
                labelPerc.Visible = false;
                labelDownloaded.Visible = false;
                labelSpeed.Visible = false;
                labelStimatempo.Visible = false;
                labelBandType.Visible = false;
                button3.Visible = false;
                fileDwlLab.Visible = false;
                pictureBoxFolder.Visible = false;
                downpath.Visible = false;
                dwlPartLab.Visible = false;

                //reset form
                progressBar.Value = 0;
                this.maxBandPower = 0;
                stopTimerWebPages();
                if (CheckForInternetConnection())
                {
                    button1.Enabled = true;
                    labelStartDownload.Visible = true;
                }
                return;
            }

            //se NON è stato interrotto vai avanti con i file
            myStringWebResource = fileDwlList[fileDownloadedIndex];
            String filenameLocal = getFilenameLocalFromWeb(myStringWebResource);
            setDownloadLog(filenameLocal);

            if (fileDownloadedIndex < (maxfiledwl-1))
            {
                fileDownloadedIndex++;
                myStringWebResource = fileDwlList[fileDownloadedIndex];
                filenameLocal = getFilenameLocalFromWeb(myStringWebResource);
                fileDwlLab.Text = "File: " + filenameLocal;
                dwlPartLab.Text = "File " + (fileDownloadedIndex + 1) + "/" + maxfiledwl;

                String pathfilenamelocal = downloadPath + "\\" + filenameLocal;
                if (myStringWebResource.Length > 0)
                {
                    DownloadFile2(myStringWebResource, pathfilenamelocal);
                }
            }
            else
            {
                stopTimerDownload();
                this.maxBandPower = 0;
                LogTxt.Text = LogTxt.Text + "Downloading Finish: " + DateTime.Now.ToString("HH:mm:ss") + "\r\n";
                if (WindowState == FormWindowState.Minimized)
                {
                    this.WindowState = FormWindowState.Normal;
                    Activate();
                    Show();
                }

                /////////////////////////////////////////////////////////////////
                //CALL INSTALL 
                if(testFileAfterDownloaded())
                {
                    if (exePostDowloadFile.Length > 0)
                    {
                        if (MessageBox.Show(this.eticDownloadFinish, "ArredoCAD Setup", MessageBoxButtons.YesNo) == DialogResult.Yes)
                        {

                            if (checkArredocadProcess())
                            {
                                stopTimerWebPages();
                                runMyProcess(exePostDowloadFile);
                            }
                            else
                            {
                                changeStatusLayout(3);
                            }

                        }
                        else
                        {
                            buttonInstall.Location = new Point(288, 135);
                            buttonInstall.Visible = true;
                        }
                    }
                    else
                    {
                        MessageBox.Show(this.eticDownloadFinishNoexe);
                        button1.Enabled = true;
                        labelStartDownload.Visible = true;
                        button3.Visible = false;
                    }
                    /////////////////////////////////////////////////////////////////
                }
                else
                {
                    MessageBox.Show(this.eticAlertWrongDownloadedFiles);
                    button1.Enabled = true;
                    labelStartDownload.Visible = true;
                    button3.Visible = false;
                }
            }
        }

        private void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {

        }

        /// <summary>
        /// Toggles the showreel timer. The icon shows the action that the next click will perform.
        /// </summary>
        private void pictureWebCtrl_Click(object sender, EventArgs e)
        {
            if (statoTimerWeb == 0)
            {
                startTimerWebPages();
                pictureWebCtrl.BackgroundImage = ArredoCAD_WebSetup.Properties.Resources.pause;
            }
            else
            {
                stopTimerWebPages();
                pictureWebCtrl.BackgroundImage = ArredoCAD_WebSetup.Properties.Resources.play;
            }
        }
        private void pictureBoxFolder_MouseEnter(object sender, EventArgs e)
        {
            this.pictureBoxFolder.Cursor = Cursors.Hand;
            tt.SetToolTip(this.pictureBoxFolder, this.eticToolOpenFold);
        }
        private void pictureWebCtrl_MouseEnter(object sender, EventArgs e)
        {
            this.pictureWebCtrl.Cursor = Cursors.Hand;
            tt.SetToolTip(this.pictureWebCtrl, this.eticToolCtrlSlider);
        }
        /// <summary>
        /// Opens the download folder in the shell.
        /// </summary>
        private void pictureBoxFolder_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start(downloadPath);
        }
        private void pictureBoxFolder_MouseLeave(object sender, EventArgs e)
        {
            this.pictureBoxFolder.Cursor = Cursors.Default;
        }
        /// <summary>
        /// The password is shown only while the mouse button is held on the icon and is masked
        /// again on release.
        /// </summary>
        private void pictureBoxViewPsw_MouseDown(object sender, MouseEventArgs e)
        {
            psw.UseSystemPasswordChar = false;
        }
        private void pictureBoxViewPsw_MouseUp(object sender, MouseEventArgs e)
        {
            psw.UseSystemPasswordChar = true;
        }
        private void pictureBoxViewPsw_MouseEnter(object sender, EventArgs e)
        {
            this.pictureBoxViewPsw.Cursor = Cursors.Hand;
            tt.SetToolTip(this.pictureBoxViewPsw, "Unmask password");
        }

        /// <summary>
        /// Repeats the end-of-download checks. All files must pass the size check and an installer
        /// path must exist. If the process check fails, checkArredocadProcess has already shown its
        /// message.
        /// </summary>
        private void buttonInstall_Click(object sender, EventArgs e)
        {
            if(testFileAfterDownloaded())
            {
                if (exePostDowloadFile.Length > 0)
                {
                    if (checkArredocadProcess())
                    {
                        runMyProcess(exePostDowloadFile);
                    }
                }
                else
                {
                    MessageBox.Show("No executable file to run!");
                }
            }
            else
            {
                MessageBox.Show(this.eticAlertWrongDownloadedFiles);
            }
        }
        private void setDownloadLog(string currDownloadedFile)
        {

            // The file name is put into the form body as is, with tp=2 and orig=1. For example,
            // "idcli=15&f=setup.exe&tp=2&orig=1".
            String authStr = "idcli=" + currClientID + "&f=" + currDownloadedFile + "&tp=2&orig=1";

            string response_log = GetPhpResultGen(this.remotePhPUserLog, authStr);

            // Only an exact "OK" reply counts as logged. Any other reply is written to LogTxt.
            if (String.Compare(response_log, "OK") == 0)
            {
                LogTxt.Text = LogTxt.Text + "OK Log file:" + currDownloadedFile + "\r\n";
            }
            else
            {
                LogTxt.Text = LogTxt.Text + "ERR Log file:" + currDownloadedFile + "\r\n";
                LogTxt.Text = LogTxt.Text + "Response:" + response_log + "\r\n";
            }
        }



        private void psw_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the password field logs in with the username and password.
            if (e.KeyCode == Keys.Return)
            {
                makeLogin();
            }
        }

        private void Form1_Shown(object sender, EventArgs e)
        {

        }

        private void btnLoginCod_Click(object sender, EventArgs e)
        {
            makeLogin(1);
        }

        private void cod4_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the last code box logs in with the client codes.
            if (e.KeyCode == Keys.Return)
            {
                makeLogin(1);
            }
        }

        /// <summary>
        /// Lets a whole code be pasted into the first box, which allows 27 characters. A valid
        /// paste is spread across the four boxes, and any other text over 6 characters is cleared.
        /// The spread sets cod1 to its first part, which runs this handler again on short text and
        /// leaves it alone.
        /// </summary>
        private void cod1_TextChanged(object sender, EventArgs e)
        {
            if (!verifyClipFullCodes(cod1.Text) && cod1.Text.Length > 6)
            {
                cod1.Text = "";
            }
        }

        /// <summary>
        /// Splits on '-' and needs exactly four parts that each parse as Int32. "12-34-56-78" fills
        /// the four boxes and returns true, while "12-34-56" or "12-ab-56-78" return false and
        /// change nothing.
        /// </summary>
        public bool verifyClipFullCodes(String textBoxData)
        {
            String[] subStrings = textBoxData.Split(new char[] {'-'});
            numCodesPast = subStrings.Length;
            if(numCodesPast == 4)
            {
                Int32 n; // declare local variable to pass to Int32.TryParse
                Boolean codesFull = true;
                for (int i = 0; i < subStrings.Length; i++)
                {
                    if(!Int32.TryParse(subStrings[i], out n))
                    {
                        codesFull = false;
                        break;
                    }
                }
                if (codesFull)
                {
                    this.cod1.Text = subStrings[0];
                    this.cod2.Text = subStrings[1];
                    this.cod3.Text = subStrings[2];
                    this.cod4.Text = subStrings[3];
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
    }
}
