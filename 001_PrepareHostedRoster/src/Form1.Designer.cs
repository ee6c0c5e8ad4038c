namespace PrepareHostedRoster
{
    partial class Form1
    {
        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.Label lblUsername;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox txtUsername;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.TextBox txtServer;
        private System.Windows.Forms.Label lblServer;
        private System.Windows.Forms.Button btnSchedule;
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.DateTimePicker dtpScheduleTime;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Button btnSaveSIS;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.TextBox txtBrowse;
        private System.Windows.Forms.TextBox txtConnectionString;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.Label lblOldPentamationMessage;
        private System.Windows.Forms.Label lblConnectionString;
        private System.Windows.Forms.CheckBox chkVerbose;
        private System.Windows.Forms.CheckBox chkVerboseOutput;
        private System.Windows.Forms.ComboBox cbxSIS;
        private System.Windows.Forms.Label lblVersionNumber;
        private System.Windows.Forms.Button btnSaveServer;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.LinkLabel lnkProxySettings;
        private System.Windows.Forms.Button btnSendFiles;
        private System.Windows.Forms.Button btnTestConnection;
        private System.Windows.Forms.Button btnOpenConfig;
        private System.Windows.Forms.TabPage tabUserImport;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Button btnBrowseUserFile;
        private System.Windows.Forms.TextBox txtUserFile;
        private System.Windows.Forms.Button btnSaveUserFile;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.LinkLabel lnkClearUserFile;
        private System.Windows.Forms.LinkLabel lnkDownloadTemplate;

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnStart = new System.Windows.Forms.Button();
            this.lblUsername = new System.Windows.Forms.Label();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtUsername = new System.Windows.Forms.TextBox();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.txtServer = new System.Windows.Forms.TextBox();
            this.lblServer = new System.Windows.Forms.Label();
            this.btnSchedule = new System.Windows.Forms.Button();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.label2 = new System.Windows.Forms.Label();
            this.dtpScheduleTime = new System.Windows.Forms.DateTimePicker();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.lnkProxySettings = new System.Windows.Forms.LinkLabel();
            this.chkVerboseOutput = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.chkVerbose = new System.Windows.Forms.CheckBox();
            this.lblConnectionString = new System.Windows.Forms.Label();
            this.lblOldPentamationMessage = new System.Windows.Forms.Label();
            this.cbxSIS = new System.Windows.Forms.ComboBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.txtBrowse = new System.Windows.Forms.TextBox();
            this.txtConnectionString = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnSaveSIS = new System.Windows.Forms.Button();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.btnOpenConfig = new System.Windows.Forms.Button();
            this.btnTestConnection = new System.Windows.Forms.Button();
            this.btnSendFiles = new System.Windows.Forms.Button();
            this.btnSaveServer = new System.Windows.Forms.Button();
            this.lblVersionNumber = new System.Windows.Forms.Label();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabUserImport = new System.Windows.Forms.TabPage();
            this.lnkDownloadTemplate = new System.Windows.Forms.LinkLabel();
            this.btnSaveUserFile = new System.Windows.Forms.Button();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.lnkClearUserFile = new System.Windows.Forms.LinkLabel();
            this.btnBrowseUserFile = new System.Windows.Forms.Button();
            this.txtUserFile = new System.Windows.Forms.TextBox();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabUserImport.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnStart
            // 
            this.btnStart.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnStart.Location = new System.Drawing.Point(364, 258);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(104, 23);
            this.btnStart.TabIndex = 7;
            this.btnStart.Text = "Run Now";
            this.btnStart.UseVisualStyleBackColor = true;
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // lblUsername
            // 
            this.lblUsername.AutoSize = true;
            this.lblUsername.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUsername.Location = new System.Drawing.Point(15, 30);
            this.lblUsername.Name = "lblUsername";
            this.lblUsername.Size = new System.Drawing.Size(68, 13);
            this.lblUsername.TabIndex = 5;
            this.lblUsername.Text = "Username:";
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPassword.Location = new System.Drawing.Point(16, 74);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(64, 13);
            this.lblPassword.TabIndex = 6;
            this.lblPassword.Text = "Password:";
            // 
            // txtUsername
            // 
            this.txtUsername.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtUsername.Location = new System.Drawing.Point(18, 46);
            this.txtUsername.Name = "txtUsername";
            this.txtUsername.Size = new System.Drawing.Size(415, 21);
            this.txtUsername.TabIndex = 0;
            // 
            // txtPassword
            // 
            this.txtPassword.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtPassword.Location = new System.Drawing.Point(18, 90);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(415, 21);
            this.txtPassword.TabIndex = 1;
            // 
            // txtServer
            // 
            this.txtServer.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtServer.Location = new System.Drawing.Point(19, 136);
            this.txtServer.Name = "txtServer";
            this.txtServer.ReadOnly = true;
            this.txtServer.Size = new System.Drawing.Size(415, 21);
            this.txtServer.TabIndex = 2;
            // 
            // lblServer
            // 
            this.lblServer.AutoSize = true;
            this.lblServer.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblServer.Location = new System.Drawing.Point(16, 120);
            this.lblServer.Name = "lblServer";
            this.lblServer.Size = new System.Drawing.Size(48, 13);
            this.lblServer.TabIndex = 9;
            this.lblServer.Text = "Server:";
            // 
            // btnSchedule
            // 
            this.btnSchedule.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSchedule.Location = new System.Drawing.Point(342, 111);
            this.btnSchedule.Name = "btnSchedule";
            this.btnSchedule.Size = new System.Drawing.Size(126, 23);
            this.btnSchedule.TabIndex = 9;
            this.btnSchedule.Text = "Schedule Import";
            this.btnSchedule.UseVisualStyleBackColor = true;
            this.btnSchedule.Click += new System.EventHandler(this.btnSchedule_Click);
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.Text = "notifyIcon1";
            this.notifyIcon1.Visible = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(15, 29);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(54, 13);
            this.label2.TabIndex = 24;
            this.label2.Text = "Daily At:";
            // 
            // dtpScheduleTime
            // 
            this.dtpScheduleTime.CustomFormat = "h:mm tt";
            this.dtpScheduleTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpScheduleTime.Location = new System.Drawing.Point(18, 45);
            this.dtpScheduleTime.Name = "dtpScheduleTime";
            this.dtpScheduleTime.ShowUpDown = true;
            this.dtpScheduleTime.Size = new System.Drawing.Size(212, 21);
            this.dtpScheduleTime.TabIndex = 6;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.lnkProxySettings);
            this.groupBox1.Controls.Add(this.chkVerboseOutput);
            this.groupBox1.Controls.Add(this.lblUsername);
            this.groupBox1.Controls.Add(this.lblPassword);
            this.groupBox1.Controls.Add(this.txtUsername);
            this.groupBox1.Controls.Add(this.txtPassword);
            this.groupBox1.Controls.Add(this.lblServer);
            this.groupBox1.Controls.Add(this.txtServer);
            this.groupBox1.Location = new System.Drawing.Point(18, 18);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(450, 195);
            this.groupBox1.TabIndex = 25;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Enter the username, password, and URL of your evrotra! server:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(252, 167);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(131, 13);
            this.label4.TabIndex = 11;
            this.label4.Text = "To Enable Proxy Settings:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // lnkProxySettings
            // 
            this.lnkProxySettings.AutoSize = true;
            this.lnkProxySettings.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lnkProxySettings.Location = new System.Drawing.Point(381, 167);
            this.lnkProxySettings.Name = "lnkProxySettings";
            this.lnkProxySettings.Size = new System.Drawing.Size(53, 13);
            this.lnkProxySettings.TabIndex = 4;
            this.lnkProxySettings.TabStop = true;
            this.lnkProxySettings.Text = "Click here";
            this.lnkProxySettings.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkProxySettings_LinkClicked);
            // 
            // chkVerboseOutput
            // 
            this.chkVerboseOutput.AutoSize = true;
            this.chkVerboseOutput.Location = new System.Drawing.Point(18, 167);
            this.chkVerboseOutput.Name = "chkVerboseOutput";
            this.chkVerboseOutput.Size = new System.Drawing.Size(115, 17);
            this.chkVerboseOutput.TabIndex = 3;
            this.chkVerboseOutput.Text = "Save output to file";
            this.chkVerboseOutput.UseVisualStyleBackColor = true;
            this.chkVerboseOutput.Visible = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.dtpScheduleTime);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Location = new System.Drawing.Point(18, 18);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(450, 87);
            this.groupBox2.TabIndex = 26;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Configure when this scheduled task should run.";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.chkVerbose);
            this.groupBox3.Controls.Add(this.lblConnectionString);
            this.groupBox3.Controls.Add(this.lblOldPentamationMessage);
            this.groupBox3.Controls.Add(this.cbxSIS);
            this.groupBox3.Controls.Add(this.btnBrowse);
            this.groupBox3.Controls.Add(this.txtBrowse);
            this.groupBox3.Controls.Add(this.txtConnectionString);
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Location = new System.Drawing.Point(18, 18);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(450, 195);
            this.groupBox3.TabIndex = 27;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Configure your SIS connection.";
            // 
            // chkVerbose
            // 
            this.chkVerbose.AutoSize = true;
            this.chkVerbose.Location = new System.Drawing.Point(21, 158);
            this.chkVerbose.Name = "chkVerbose";
            this.chkVerbose.Size = new System.Drawing.Size(102, 17);
            this.chkVerbose.TabIndex = 13;
            this.chkVerbose.Text = "Verbose Output";
            this.chkVerbose.UseVisualStyleBackColor = true;
            // 
            // lblConnectionString
            // 
            this.lblConnectionString.AutoSize = true;
            this.lblConnectionString.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblConnectionString.Location = new System.Drawing.Point(18, 60);
            this.lblConnectionString.Name = "lblConnectionString";
            this.lblConnectionString.Size = new System.Drawing.Size(201, 13);
            this.lblConnectionString.TabIndex = 29;
            this.lblConnectionString.Text = "Enter the Connection String below:";
            // 
            // lblOldPentamationMessage
            // 
            this.lblOldPentamationMessage.AutoSize = true;
            this.lblOldPentamationMessage.Location = new System.Drawing.Point(18, 60);
            this.lblOldPentamationMessage.Name = "lblOldPentamationMessage";
            this.lblOldPentamationMessage.Size = new System.Drawing.Size(321, 39);
            this.lblOldPentamationMessage.TabIndex = 6;
            this.lblOldPentamationMessage.Text = "Configure the XML manually.    \r\n\r\nPlease contact support@roster-vendor.example for additional assistance.";
            this.lblOldPentamationMessage.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // cbxSIS
            // 
            this.cbxSIS.FormattingEnabled = true;
            this.cbxSIS.Location = new System.Drawing.Point(120, 29);
            this.cbxSIS.Name = "cbxSIS";
            this.cbxSIS.Size = new System.Drawing.Size(240, 21);
            this.cbxSIS.TabIndex = 11;
            this.cbxSIS.SelectedIndexChanged += new System.EventHandler(this.cbxSIS_SelectedIndexChanged);
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(369, 60);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(75, 23);
            this.btnBrowse.TabIndex = 12;
            this.btnBrowse.Text = "Browse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // txtBrowse
            // 
            this.txtBrowse.BackColor = System.Drawing.Color.White;
            this.txtBrowse.Location = new System.Drawing.Point(21, 60);
            this.txtBrowse.Name = "txtBrowse";
            this.txtBrowse.ReadOnly = true;
            this.txtBrowse.Size = new System.Drawing.Size(341, 21);
            this.txtBrowse.TabIndex = 100;
            // 
            // txtConnectionString
            // 
            this.txtConnectionString.Location = new System.Drawing.Point(21, 76);
            this.txtConnectionString.Multiline = true;
            this.txtConnectionString.Name = "txtConnectionString";
            this.txtConnectionString.Size = new System.Drawing.Size(404, 68);
            this.txtConnectionString.TabIndex = 12;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(18, 29);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(96, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Select your SIS:";
            // 
            // btnSaveSIS
            // 
            this.btnSaveSIS.Location = new System.Drawing.Point(365, 218);
            this.btnSaveSIS.Name = "btnSaveSIS";
            this.btnSaveSIS.Size = new System.Drawing.Size(104, 23);
            this.btnSaveSIS.TabIndex = 14;
            this.btnSaveSIS.Text = "Save";
            this.btnSaveSIS.UseVisualStyleBackColor = true;
            this.btnSaveSIS.Click += new System.EventHandler(this.btnSaveSIS_Click);
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPage2);
            this.tabControl.Controls.Add(this.tabPage3);
            this.tabControl.Controls.Add(this.tabPage1);
            this.tabControl.Controls.Add(this.tabUserImport);
            this.tabControl.Location = new System.Drawing.Point(12, 12);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(495, 321);
            this.tabControl.TabIndex = 10;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.btnOpenConfig);
            this.tabPage2.Controls.Add(this.btnTestConnection);
            this.tabPage2.Controls.Add(this.btnSendFiles);
            this.tabPage2.Controls.Add(this.btnSaveServer);
            this.tabPage2.Controls.Add(this.lblVersionNumber);
            this.tabPage2.Controls.Add(this.groupBox1);
            this.tabPage2.Controls.Add(this.btnStart);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(487, 295);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Server Settings";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // btnOpenConfig
            // 
            this.btnOpenConfig.Location = new System.Drawing.Point(18, 258);
            this.btnOpenConfig.Name = "btnOpenConfig";
            this.btnOpenConfig.Size = new System.Drawing.Size(120, 23);
            this.btnOpenConfig.TabIndex = 28;
            this.btnOpenConfig.Text = "Open Config Folder";
            this.btnOpenConfig.UseVisualStyleBackColor = true;
            this.btnOpenConfig.Click += new System.EventHandler(this.btnOpenConfig_Click);
            // 
            // btnTestConnection
            // 
            this.btnTestConnection.Location = new System.Drawing.Point(364, 223);
            this.btnTestConnection.Name = "btnTestConnection";
            this.btnTestConnection.Size = new System.Drawing.Size(104, 23);
            this.btnTestConnection.TabIndex = 27;
            this.btnTestConnection.Text = "Test Connection";
            this.btnTestConnection.UseVisualStyleBackColor = true;
            this.btnTestConnection.Click += new System.EventHandler(this.btnTestConnection_Click);
            // 
            // btnSendFiles
            // 
            this.btnSendFiles.Location = new System.Drawing.Point(144, 258);
            this.btnSendFiles.Name = "btnSendFiles";
            this.btnSendFiles.Size = new System.Drawing.Size(104, 23);
            this.btnSendFiles.TabIndex = 5;
            this.btnSendFiles.Text = "Send Files";
            this.btnSendFiles.UseVisualStyleBackColor = true;
            this.btnSendFiles.Click += new System.EventHandler(this.btnSendFiles_Click);
            // 
            // btnSaveServer
            // 
            this.btnSaveServer.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSaveServer.Location = new System.Drawing.Point(254, 258);
            this.btnSaveServer.Name = "btnSaveServer";
            this.btnSaveServer.Size = new System.Drawing.Size(104, 23);
            this.btnSaveServer.TabIndex = 6;
            this.btnSaveServer.Text = "Save";
            this.btnSaveServer.UseVisualStyleBackColor = true;
            this.btnSaveServer.Click += new System.EventHandler(this.btnSaveServer_Click);
            // 
            // lblVersionNumber
            // 
            this.lblVersionNumber.AutoSize = true;
            this.lblVersionNumber.Location = new System.Drawing.Point(17, 243);
            this.lblVersionNumber.Name = "lblVersionNumber";
            this.lblVersionNumber.Size = new System.Drawing.Size(0, 13);
            this.lblVersionNumber.TabIndex = 26;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.groupBox2);
            this.tabPage3.Controls.Add(this.btnSchedule);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(487, 295);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Schedule";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.groupBox3);
            this.tabPage1.Controls.Add(this.btnSaveSIS);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(487, 295);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "SIS Settings";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabUserImport
            // 
            this.tabUserImport.Controls.Add(this.lnkDownloadTemplate);
            this.tabUserImport.Controls.Add(this.btnSaveUserFile);
            this.tabUserImport.Controls.Add(this.groupBox4);
            this.tabUserImport.Location = new System.Drawing.Point(4, 22);
            this.tabUserImport.Name = "tabUserImport";
            this.tabUserImport.Padding = new System.Windows.Forms.Padding(3);
            this.tabUserImport.Size = new System.Drawing.Size(487, 295);
            this.tabUserImport.TabIndex = 3;
            this.tabUserImport.Text = "User Import";
            this.tabUserImport.UseVisualStyleBackColor = true;
            // 
            // lnkDownloadTemplate
            // 
            this.lnkDownloadTemplate.AutoSize = true;
            this.lnkDownloadTemplate.Location = new System.Drawing.Point(365, 250);
            this.lnkDownloadTemplate.Name = "lnkDownloadTemplate";
            this.lnkDownloadTemplate.Size = new System.Drawing.Size(101, 13);
            this.lnkDownloadTemplate.TabIndex = 102;
            this.lnkDownloadTemplate.TabStop = true;
            this.lnkDownloadTemplate.Text = "Download Template";
            this.lnkDownloadTemplate.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkDownloadTemplate_LinkClicked);
            // 
            // btnSaveUserFile
            // 
            this.btnSaveUserFile.Location = new System.Drawing.Point(365, 132);
            this.btnSaveUserFile.Name = "btnSaveUserFile";
            this.btnSaveUserFile.Size = new System.Drawing.Size(104, 23);
            this.btnSaveUserFile.TabIndex = 29;
            this.btnSaveUserFile.Text = "Save";
            this.btnSaveUserFile.UseVisualStyleBackColor = true;
            this.btnSaveUserFile.Click += new System.EventHandler(this.btnSaveUserFile_Click);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.lnkClearUserFile);
            this.groupBox4.Controls.Add(this.btnBrowseUserFile);
            this.groupBox4.Controls.Add(this.txtUserFile);
            this.groupBox4.Location = new System.Drawing.Point(18, 18);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(450, 103);
            this.groupBox4.TabIndex = 28;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Select your User Import file location";
            // 
            // lnkClearUserFile
            // 
            this.lnkClearUserFile.AutoSize = true;
            this.lnkClearUserFile.Location = new System.Drawing.Point(388, 75);
            this.lnkClearUserFile.Name = "lnkClearUserFile";
            this.lnkClearUserFile.Size = new System.Drawing.Size(32, 13);
            this.lnkClearUserFile.TabIndex = 101;
            this.lnkClearUserFile.TabStop = true;
            this.lnkClearUserFile.Text = "Clear";
            this.lnkClearUserFile.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkClearUserFile_LinkClicked);
            // 
            // btnBrowseUserFile
            // 
            this.btnBrowseUserFile.Location = new System.Drawing.Point(369, 38);
            this.btnBrowseUserFile.Name = "btnBrowseUserFile";
            this.btnBrowseUserFile.Size = new System.Drawing.Size(75, 23);
            this.btnBrowseUserFile.TabIndex = 12;
            this.btnBrowseUserFile.Text = "Browse";
            this.btnBrowseUserFile.UseVisualStyleBackColor = true;
            this.btnBrowseUserFile.Click += new System.EventHandler(this.btnBrowseUserFile_Click);
            // 
            // txtUserFile
            // 
            this.txtUserFile.BackColor = System.Drawing.Color.White;
            this.txtUserFile.Location = new System.Drawing.Point(21, 38);
            this.txtUserFile.Name = "txtUserFile";
            this.txtUserFile.ReadOnly = true;
            this.txtUserFile.Size = new System.Drawing.Size(341, 21);
            this.txtUserFile.TabIndex = 100;
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.Filter = "CSV files (*.csv)|*.csv";
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(517, 345);
            this.Controls.Add(this.tabControl);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form1";
            this.Text = "DormeVik: Remote Roster Configuration";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.tabControl.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabUserImport.ResumeLayout(false);
            this.tabUserImport.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
