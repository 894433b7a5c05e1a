namespace WindowsFormsApplication2
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.usrname = new System.Windows.Forms.TextBox();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.LogTxt = new System.Windows.Forms.TextBox();
            this.psw = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.errorConnLabel = new System.Windows.Forms.Label();
            this.arredocadVerLabel = new System.Windows.Forms.Label();
            this.downpath = new System.Windows.Forms.Label();
            this.labelSpeed = new System.Windows.Forms.Label();
            this.labelPerc = new System.Windows.Forms.Label();
            this.labelDownloaded = new System.Windows.Forms.Label();
            this.button3 = new System.Windows.Forms.Button();
            this.fileDwlLab = new System.Windows.Forms.Label();
            this.dwlPartLab = new System.Windows.Forms.Label();
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.nofileLab = new System.Windows.Forms.Label();
            this.labelStimatempo = new System.Windows.Forms.Label();
            this.labelBandType = new System.Windows.Forms.Label();
            this.labelWaitConn = new System.Windows.Forms.Label();
            this.labelExistFile = new System.Windows.Forms.Label();
            this.buttonInstall = new System.Windows.Forms.Button();
            this.labelLostConn = new System.Windows.Forms.Label();
            this.labelStartDownload = new System.Windows.Forms.Label();
            this.labelLingua = new System.Windows.Forms.Label();
            this.pictureBoxNoInternet = new System.Windows.Forms.PictureBox();
            this.pictureWebCtrl = new System.Windows.Forms.PictureBox();
            this.pictureBoxViewPsw = new System.Windows.Forms.PictureBox();
            this.pictureBoxFolder = new System.Windows.Forms.PictureBox();
            this.pictureBoxFascia = new System.Windows.Forms.PictureBox();
            this.cod1 = new System.Windows.Forms.TextBox();
            this.cod2 = new System.Windows.Forms.TextBox();
            this.cod3 = new System.Windows.Forms.TextBox();
            this.cod4 = new System.Windows.Forms.TextBox();
            this.btnLoginCod = new System.Windows.Forms.Button();
            this.lblCod1 = new System.Windows.Forms.Label();
            this.lblCod2 = new System.Windows.Forms.Label();
            this.lblCod3 = new System.Windows.Forms.Label();
            this.lblCod4 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxNoInternet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureWebCtrl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxViewPsw)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFolder)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFascia)).BeginInit();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.button1.Location = new System.Drawing.Point(288, 106);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 0;
            this.button1.Text = "Download";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Visible = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.button2.Location = new System.Drawing.Point(288, 25);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 1;
            this.button2.Text = "Login";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 125);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(78, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Downloading...";
            this.label1.Visible = false;
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(9, 86);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(354, 14);
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBar.TabIndex = 3;
            // 
            // usrname
            // 
            this.usrname.Location = new System.Drawing.Point(10, 26);
            this.usrname.Name = "usrname";
            this.usrname.Size = new System.Drawing.Size(133, 20);
            this.usrname.TabIndex = 4;
            // 
            // LogTxt
            // 
            this.LogTxt.Location = new System.Drawing.Point(11, 220);
            this.LogTxt.Multiline = true;
            this.LogTxt.Name = "LogTxt";
            this.LogTxt.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.LogTxt.Size = new System.Drawing.Size(753, 122);
            this.LogTxt.TabIndex = 5;
            // 
            // psw
            // 
            this.psw.Location = new System.Drawing.Point(149, 26);
            this.psw.Name = "psw";
            this.psw.Size = new System.Drawing.Size(133, 20);
            this.psw.TabIndex = 6;
            this.psw.UseSystemPasswordChar = true;
            this.psw.KeyDown += new System.Windows.Forms.KeyEventHandler(this.psw_KeyDown);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ForeColor = System.Drawing.Color.Red;
            this.label2.Location = new System.Drawing.Point(8, 10);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(55, 13);
            this.label2.TabIndex = 7;
            this.label2.Text = "Username";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ForeColor = System.Drawing.Color.Red;
            this.label3.Location = new System.Drawing.Point(146, 10);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 13);
            this.label3.TabIndex = 8;
            this.label3.Text = "Password";
            // 
            // errorConnLabel
            // 
            this.errorConnLabel.AutoSize = true;
            this.errorConnLabel.ForeColor = System.Drawing.Color.Red;
            this.errorConnLabel.Location = new System.Drawing.Point(7, 48);
            this.errorConnLabel.Name = "errorConnLabel";
            this.errorConnLabel.Size = new System.Drawing.Size(79, 13);
            this.errorConnLabel.TabIndex = 9;
            this.errorConnLabel.Text = "errorConnLabel";
            this.errorConnLabel.Visible = false;
            // 
            // arredocadVerLabel
            // 
            this.arredocadVerLabel.AutoSize = true;
            this.arredocadVerLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.arredocadVerLabel.ForeColor = System.Drawing.Color.Red;
            this.arredocadVerLabel.Location = new System.Drawing.Point(7, 62);
            this.arredocadVerLabel.Name = "arredocadVerLabel";
            this.arredocadVerLabel.Size = new System.Drawing.Size(140, 20);
            this.arredocadVerLabel.TabIndex = 10;
            this.arredocadVerLabel.Text = "ArredoCAD 12.5";
            this.arredocadVerLabel.Visible = false;
            // 
            // downpath
            // 
            this.downpath.AutoEllipsis = true;
            this.downpath.Location = new System.Drawing.Point(27, 168);
            this.downpath.Name = "downpath";
            this.downpath.Size = new System.Drawing.Size(333, 21);
            this.downpath.TabIndex = 11;
            this.downpath.Text = "Percorso download";
            this.downpath.Visible = false;
            // 
            // labelSpeed
            // 
            this.labelSpeed.Location = new System.Drawing.Point(266, 67);
            this.labelSpeed.Name = "labelSpeed";
            this.labelSpeed.Size = new System.Drawing.Size(100, 16);
            this.labelSpeed.TabIndex = 12;
            this.labelSpeed.Text = "Kb/s";
            this.labelSpeed.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.labelSpeed.Visible = false;
            // 
            // labelPerc
            // 
            this.labelPerc.AutoSize = true;
            this.labelPerc.Location = new System.Drawing.Point(90, 126);
            this.labelPerc.Name = "labelPerc";
            this.labelPerc.Size = new System.Drawing.Size(21, 13);
            this.labelPerc.TabIndex = 13;
            this.labelPerc.Text = "0%";
            this.labelPerc.Visible = false;
            // 
            // labelDownloaded
            // 
            this.labelDownloaded.Location = new System.Drawing.Point(168, 125);
            this.labelDownloaded.Name = "labelDownloaded";
            this.labelDownloaded.Size = new System.Drawing.Size(104, 14);
            this.labelDownloaded.TabIndex = 14;
            this.labelDownloaded.Text = "...waiting";
            this.labelDownloaded.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.labelDownloaded.Visible = false;
            // 
            // button3
            // 
            this.button3.Cursor = System.Windows.Forms.Cursors.Hand;
            this.button3.Location = new System.Drawing.Point(288, 135);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(75, 23);
            this.button3.TabIndex = 15;
            this.button3.Text = "Stop";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Visible = false;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // fileDwlLab
            // 
            this.fileDwlLab.AutoSize = true;
            this.fileDwlLab.Location = new System.Drawing.Point(6, 106);
            this.fileDwlLab.Name = "fileDwlLab";
            this.fileDwlLab.Size = new System.Drawing.Size(81, 13);
            this.fileDwlLab.TabIndex = 16;
            this.fileDwlLab.Text = "File download...";
            this.fileDwlLab.Visible = false;
            // 
            // dwlPartLab
            // 
            this.dwlPartLab.AutoSize = true;
            this.dwlPartLab.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dwlPartLab.Location = new System.Drawing.Point(149, 62);
            this.dwlPartLab.Name = "dwlPartLab";
            this.dwlPartLab.Size = new System.Drawing.Size(66, 20);
            this.dwlPartLab.TabIndex = 17;
            this.dwlPartLab.Text = "Part 1/X";
            this.dwlPartLab.Visible = false;
            // 
            // webBrowser1
            // 
            this.webBrowser1.IsWebBrowserContextMenuEnabled = false;
            this.webBrowser1.Location = new System.Drawing.Point(376, 0);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.ScriptErrorsSuppressed = true;
            this.webBrowser1.ScrollBarsEnabled = false;
            this.webBrowser1.Size = new System.Drawing.Size(400, 200);
            this.webBrowser1.TabIndex = 19;
            this.webBrowser1.TabStop = false;
            this.webBrowser1.Url = new System.Uri("", System.UriKind.Relative);
            this.webBrowser1.Visible = false;
            this.webBrowser1.WebBrowserShortcutsEnabled = false;
            this.webBrowser1.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.webBrowser1_DocumentCompleted);
            // 
            // nofileLab
            // 
            this.nofileLab.AutoSize = true;
            this.nofileLab.ForeColor = System.Drawing.Color.Red;
            this.nofileLab.Location = new System.Drawing.Point(8, 83);
            this.nofileLab.Name = "nofileLab";
            this.nofileLab.Size = new System.Drawing.Size(59, 13);
            this.nofileLab.TabIndex = 20;
            this.nofileLab.Text = "error no file";
            this.nofileLab.Visible = false;
            // 
            // labelStimatempo
            // 
            this.labelStimatempo.AutoSize = true;
            this.labelStimatempo.Location = new System.Drawing.Point(6, 145);
            this.labelStimatempo.Name = "labelStimatempo";
            this.labelStimatempo.Size = new System.Drawing.Size(82, 13);
            this.labelStimatempo.TabIndex = 21;
            this.labelStimatempo.Text = "Estimated Time:";
            this.labelStimatempo.Visible = false;
            // 
            // labelBandType
            // 
            this.labelBandType.BackColor = System.Drawing.Color.Red;
            this.labelBandType.ForeColor = System.Drawing.Color.White;
            this.labelBandType.Location = new System.Drawing.Point(168, 143);
            this.labelBandType.Name = "labelBandType";
            this.labelBandType.Size = new System.Drawing.Size(104, 17);
            this.labelBandType.TabIndex = 22;
            this.labelBandType.Text = "...waiting";
            this.labelBandType.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelBandType.Visible = false;
            // 
            // labelWaitConn
            // 
            this.labelWaitConn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(160)))), ((int)(((byte)(192)))));
            this.labelWaitConn.ForeColor = System.Drawing.Color.White;
            this.labelWaitConn.Location = new System.Drawing.Point(12, 196);
            this.labelWaitConn.Name = "labelWaitConn";
            this.labelWaitConn.Size = new System.Drawing.Size(187, 18);
            this.labelWaitConn.TabIndex = 29;
            this.labelWaitConn.Text = "...connection to server, please wait";
            // 
            // labelExistFile
            // 
            this.labelExistFile.AutoSize = true;
            this.labelExistFile.Location = new System.Drawing.Point(8, 93);
            this.labelExistFile.Name = "labelExistFile";
            this.labelExistFile.Size = new System.Drawing.Size(67, 13);
            this.labelExistFile.TabIndex = 31;
            this.labelExistFile.Text = "labelExistFile";
            this.labelExistFile.Visible = false;
            // 
            // buttonInstall
            // 
            this.buttonInstall.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonInstall.Location = new System.Drawing.Point(288, 161);
            this.buttonInstall.Name = "buttonInstall";
            this.buttonInstall.Size = new System.Drawing.Size(75, 23);
            this.buttonInstall.TabIndex = 32;
            this.buttonInstall.Text = "Install";
            this.buttonInstall.UseVisualStyleBackColor = true;
            this.buttonInstall.Visible = false;
            this.buttonInstall.Click += new System.EventHandler(this.buttonInstall_Click);
            // 
            // labelLostConn
            // 
            this.labelLostConn.ForeColor = System.Drawing.Color.Red;
            this.labelLostConn.Location = new System.Drawing.Point(511, 151);
            this.labelLostConn.Name = "labelLostConn";
            this.labelLostConn.Size = new System.Drawing.Size(138, 22);
            this.labelLostConn.TabIndex = 34;
            this.labelLostConn.Text = "Lost Internet Connection";
            this.labelLostConn.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.labelLostConn.Visible = false;
            // 
            // labelStartDownload
            // 
            this.labelStartDownload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelStartDownload.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(160)))), ((int)(((byte)(192)))));
            this.labelStartDownload.Location = new System.Drawing.Point(90, 109);
            this.labelStartDownload.Name = "labelStartDownload";
            this.labelStartDownload.Size = new System.Drawing.Size(192, 17);
            this.labelStartDownload.TabIndex = 35;
            this.labelStartDownload.Text = "Click download to start";
            this.labelStartDownload.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.labelStartDownload.Visible = false;
            // 
            // labelLingua
            // 
            this.labelLingua.ForeColor = System.Drawing.Color.Gray;
            this.labelLingua.Location = new System.Drawing.Point(288, -1);
            this.labelLingua.Name = "labelLingua";
            this.labelLingua.Size = new System.Drawing.Size(75, 23);
            this.labelLingua.TabIndex = 36;
            this.labelLingua.Text = "labelLingua";
            this.labelLingua.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pictureBoxNoInternet
            // 
            this.pictureBoxNoInternet.BackgroundImage = global::ArredoCAD_WebSetup.Properties.Resources.no_internet;
            this.pictureBoxNoInternet.Location = new System.Drawing.Point(528, 46);
            this.pictureBoxNoInternet.Name = "pictureBoxNoInternet";
            this.pictureBoxNoInternet.Size = new System.Drawing.Size(100, 102);
            this.pictureBoxNoInternet.TabIndex = 33;
            this.pictureBoxNoInternet.TabStop = false;
            this.pictureBoxNoInternet.Visible = false;
            // 
            // pictureWebCtrl
            // 
            this.pictureWebCtrl.BackgroundImage = global::ArredoCAD_WebSetup.Properties.Resources.pause;
            this.pictureWebCtrl.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pictureWebCtrl.Location = new System.Drawing.Point(354, 182);
            this.pictureWebCtrl.Name = "pictureWebCtrl";
            this.pictureWebCtrl.Size = new System.Drawing.Size(16, 16);
            this.pictureWebCtrl.TabIndex = 27;
            this.pictureWebCtrl.TabStop = false;
            this.pictureWebCtrl.Visible = false;
            this.pictureWebCtrl.Click += new System.EventHandler(this.pictureWebCtrl_Click);
            this.pictureWebCtrl.MouseEnter += new System.EventHandler(this.pictureWebCtrl_MouseEnter);
            // 
            // pictureBoxViewPsw
            // 
            this.pictureBoxViewPsw.BackgroundImage = global::ArredoCAD_WebSetup.Properties.Resources.view_pass;
            this.pictureBoxViewPsw.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pictureBoxViewPsw.Location = new System.Drawing.Point(198, 9);
            this.pictureBoxViewPsw.Name = "pictureBoxViewPsw";
            this.pictureBoxViewPsw.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxViewPsw.TabIndex = 30;
            this.pictureBoxViewPsw.TabStop = false;
            this.pictureBoxViewPsw.Visible = false;
            this.pictureBoxViewPsw.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBoxViewPsw_MouseDown);
            this.pictureBoxViewPsw.MouseEnter += new System.EventHandler(this.pictureBoxViewPsw_MouseEnter);
            this.pictureBoxViewPsw.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBoxViewPsw_MouseUp);
            // 
            // pictureBoxFolder
            // 
            this.pictureBoxFolder.BackgroundImage = global::ArredoCAD_WebSetup.Properties.Resources.folder;
            this.pictureBoxFolder.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pictureBoxFolder.Location = new System.Drawing.Point(6, 164);
            this.pictureBoxFolder.Name = "pictureBoxFolder";
            this.pictureBoxFolder.Size = new System.Drawing.Size(20, 20);
            this.pictureBoxFolder.TabIndex = 28;
            this.pictureBoxFolder.TabStop = false;
            this.pictureBoxFolder.Visible = false;
            this.pictureBoxFolder.Click += new System.EventHandler(this.pictureBoxFolder_Click);
            this.pictureBoxFolder.MouseEnter += new System.EventHandler(this.pictureBoxFolder_MouseEnter);
            this.pictureBoxFolder.MouseLeave += new System.EventHandler(this.pictureBoxFolder_MouseLeave);
            // 
            // pictureBoxFascia
            // 
            this.pictureBoxFascia.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(160)))), ((int)(((byte)(192)))));
            this.pictureBoxFascia.BackgroundImage = global::ArredoCAD_WebSetup.Properties.Resources.banda_inf5;
            this.pictureBoxFascia.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pictureBoxFascia.Location = new System.Drawing.Point(93, 263);
            this.pictureBoxFascia.Name = "pictureBoxFascia";
            this.pictureBoxFascia.Size = new System.Drawing.Size(390, 22);
            this.pictureBoxFascia.TabIndex = 37;
            this.pictureBoxFascia.TabStop = false;
            // 
            // cod1
            // 
            this.cod1.Location = new System.Drawing.Point(198, 46);
            this.cod1.MaxLength = 27;
            this.cod1.Name = "cod1";
            this.cod1.Size = new System.Drawing.Size(55, 20);
            this.cod1.TabIndex = 38;
            this.cod1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.cod1.Visible = false;
            this.cod1.TextChanged += new System.EventHandler(this.cod1_TextChanged);
            // 
            // cod2
            // 
            this.cod2.Location = new System.Drawing.Point(221, 48);
            this.cod2.MaxLength = 6;
            this.cod2.Name = "cod2";
            this.cod2.Size = new System.Drawing.Size(55, 20);
            this.cod2.TabIndex = 39;
            this.cod2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.cod2.Visible = false;
            // 
            // cod3
            // 
            this.cod3.Location = new System.Drawing.Point(254, 52);
            this.cod3.MaxLength = 6;
            this.cod3.Name = "cod3";
            this.cod3.Size = new System.Drawing.Size(55, 20);
            this.cod3.TabIndex = 40;
            this.cod3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.cod3.Visible = false;
            // 
            // cod4
            // 
            this.cod4.Location = new System.Drawing.Point(270, 54);
            this.cod4.MaxLength = 6;
            this.cod4.Name = "cod4";
            this.cod4.Size = new System.Drawing.Size(55, 20);
            this.cod4.TabIndex = 41;
            this.cod4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.cod4.Visible = false;
            this.cod4.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cod4_KeyDown);
            // 
            // btnLoginCod
            // 
            this.btnLoginCod.Location = new System.Drawing.Point(386, 196);
            this.btnLoginCod.Name = "btnLoginCod";
            this.btnLoginCod.Size = new System.Drawing.Size(75, 23);
            this.btnLoginCod.TabIndex = 42;
            this.btnLoginCod.Text = "Login";
            this.btnLoginCod.UseVisualStyleBackColor = true;
            this.btnLoginCod.Visible = false;
            this.btnLoginCod.Click += new System.EventHandler(this.btnLoginCod_Click);
            // 
            // lblCod1
            // 
            this.lblCod1.AutoSize = true;
            this.lblCod1.ForeColor = System.Drawing.Color.Red;
            this.lblCod1.Location = new System.Drawing.Point(205, 204);
            this.lblCod1.Name = "lblCod1";
            this.lblCod1.Size = new System.Drawing.Size(39, 13);
            this.lblCod1.TabIndex = 43;
            this.lblCod1.Text = "COD 1";
            // 
            // lblCod2
            // 
            this.lblCod2.AutoSize = true;
            this.lblCod2.ForeColor = System.Drawing.Color.Red;
            this.lblCod2.Location = new System.Drawing.Point(251, 204);
            this.lblCod2.Name = "lblCod2";
            this.lblCod2.Size = new System.Drawing.Size(39, 13);
            this.lblCod2.TabIndex = 44;
            this.lblCod2.Text = "COD 2";
            // 
            // lblCod3
            // 
            this.lblCod3.AutoSize = true;
            this.lblCod3.ForeColor = System.Drawing.Color.Red;
            this.lblCod3.Location = new System.Drawing.Point(296, 204);
            this.lblCod3.Name = "lblCod3";
            this.lblCod3.Size = new System.Drawing.Size(39, 13);
            this.lblCod3.TabIndex = 45;
            this.lblCod3.Text = "COD 3";
            // 
            // lblCod4
            // 
            this.lblCod4.AutoSize = true;
            this.lblCod4.ForeColor = System.Drawing.Color.Red;
            this.lblCod4.Location = new System.Drawing.Point(341, 204);
            this.lblCod4.Name = "lblCod4";
            this.lblCod4.Size = new System.Drawing.Size(39, 13);
            this.lblCod4.TabIndex = 46;
            this.lblCod4.Text = "COD 4";
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(776, 347);
            this.Controls.Add(this.lblCod4);
            this.Controls.Add(this.lblCod3);
            this.Controls.Add(this.lblCod2);
            this.Controls.Add(this.lblCod1);
            this.Controls.Add(this.btnLoginCod);
            this.Controls.Add(this.cod4);
            this.Controls.Add(this.cod3);
            this.Controls.Add(this.cod2);
            this.Controls.Add(this.cod1);
            this.Controls.Add(this.labelWaitConn);
            this.Controls.Add(this.labelLingua);
            this.Controls.Add(this.labelStartDownload);
            this.Controls.Add(this.labelLostConn);
            this.Controls.Add(this.pictureBoxNoInternet);
            this.Controls.Add(this.buttonInstall);
            this.Controls.Add(this.pictureWebCtrl);
            this.Controls.Add(this.labelExistFile);
            this.Controls.Add(this.pictureBoxViewPsw);
            this.Controls.Add(this.pictureBoxFolder);
            this.Controls.Add(this.labelBandType);
            this.Controls.Add(this.labelStimatempo);
            this.Controls.Add(this.nofileLab);
            this.Controls.Add(this.webBrowser1);
            this.Controls.Add(this.dwlPartLab);
            this.Controls.Add(this.fileDwlLab);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.labelDownloaded);
            this.Controls.Add(this.labelPerc);
            this.Controls.Add(this.labelSpeed);
            this.Controls.Add(this.downpath);
            this.Controls.Add(this.arredocadVerLabel);
            this.Controls.Add(this.errorConnLabel);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.psw);
            this.Controls.Add(this.usrname);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.pictureBoxFascia);
            this.Controls.Add(this.LogTxt);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ArredoCAD - Web Setup V2.1";
            this.Shown += new System.EventHandler(this.Form1_Shown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form1_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxNoInternet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureWebCtrl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxViewPsw)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFolder)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFascia)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.TextBox usrname;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.TextBox LogTxt;
        private System.Windows.Forms.TextBox psw;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label errorConnLabel;
        private System.Windows.Forms.Label arredocadVerLabel;
        private System.Windows.Forms.Label downpath;
        private System.Windows.Forms.Label labelSpeed;
        private System.Windows.Forms.Label labelPerc;
        private System.Windows.Forms.Label labelDownloaded;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Label fileDwlLab;
        private System.Windows.Forms.Label dwlPartLab;
        private System.Windows.Forms.Label nofileLab;
        private System.Windows.Forms.WebBrowser webBrowser1;
        private System.Windows.Forms.Label labelStimatempo;
        private System.Windows.Forms.Label labelBandType;
        private System.Windows.Forms.PictureBox pictureWebCtrl;
        private System.Windows.Forms.PictureBox pictureBoxFolder;
        private System.Windows.Forms.Label labelWaitConn;
        private System.Windows.Forms.PictureBox pictureBoxViewPsw;
        private System.Windows.Forms.Label labelExistFile;
        private System.Windows.Forms.Button buttonInstall;
        private System.Windows.Forms.PictureBox pictureBoxNoInternet;
        private System.Windows.Forms.Label labelLostConn;
        private System.Windows.Forms.Label labelStartDownload;
        private System.Windows.Forms.Label labelLingua;
        private System.Windows.Forms.PictureBox pictureBoxFascia;
        private System.Windows.Forms.TextBox cod1;
        private System.Windows.Forms.TextBox cod2;
        private System.Windows.Forms.TextBox cod3;
        private System.Windows.Forms.TextBox cod4;
        private System.Windows.Forms.Button btnLoginCod;
        private System.Windows.Forms.Label lblCod1;
        private System.Windows.Forms.Label lblCod2;
        private System.Windows.Forms.Label lblCod3;
        private System.Windows.Forms.Label lblCod4;
    }
}
