/*
 * Backs a tabbed Windows Forms window that keeps roster-import settings as organization variables
 * through ConfigurationManager, runs a local import program and sends its CSV output to a remote
 * server. The constructor binds the connector list, loads saved values and drops the user-import
 * tab unless EnableUserImport is set. ProcessData clears the logs, saves the credentials, runs
 * rosterImportLite.exe and waits for it, then UploadToHostedServer zips and posts an optional
 * users file followed by the four roster CSVs. Steps append to RemoteRoster.log through LogData,
 * and message boxes appear only while the public silent flag is false. Schedule Import registers a
 * daily Task Scheduler task that starts this same executable with the argument -run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Windows.Forms;
using System.IO;
using System.Net;
using System.Diagnostics;
using System.Threading;
using System.Reflection;
using DormeVik.Management;
using System.Xml;
using Microsoft.Win32.TaskScheduler;
using System.Security.Cryptography.X509Certificates;
using DormeVik.Exceptions;
using System.Runtime.Remoting.Metadata.W3cXsd2001;
using UACHelper;
using System.Net.Configuration;
using DormeVik.Utility;
using RosterArchive;

namespace PrepareHostedRoster
{
    public partial class Form1 : Form
    {/// <summary>
 /// This is the version of the Payload archive we support.
 /// 
 /// NEVER CHANGE THIS WITHOUT UPDATING THE PROGRAM ON THE BACKEND!
 /// </summary>
        private const int PayloadVersion = 3;
        
        /// <summary>
        /// One entry of the SIS combo box. DLLName is its ValueMember and also the base name of the
        /// saved connector XML file. DisplayName is the text shown. DatabaseConnection decides
        /// whether LoadSisSettings and btnSaveSIS_Click use a connection string or a folder.
        /// </summary>
        public class RosterConnectorInfo
        {
            /// <summary>
            /// The two-argument form sets DatabaseConnection to false, so the connector is
            /// configured with a folder path.
            /// </summary>
            public RosterConnectorInfo(string name, string display)
            {
                Build(name, display, false);
            }

            public RosterConnectorInfo(string name, string display, bool database)
            {
                Build(name, display, database);
            }
            /// <summary>
            /// Both constructors use this. For example, name "Skyward" gives DLLName
            /// "DormeVik.Connectors.Skyward".
            /// </summary>
            private void Build(string name, string display, bool database)
            {
                DLLName = "DormeVik.Connectors." + name;
                DisplayName = display;
                DatabaseConnection = database;
            }
            public string DLLName { get; set; }
            public string DisplayName { get; set; }
            public bool DatabaseConnection { get; set; }
        }

        /// <summary>
        /// Matches the signature of SetControlPropertyValue so that method can hand itself to
        /// Control.Invoke and re-run on the UI thread.
        /// </summary>
        private delegate void SetControlValueCallback(Control oControl, string propName, object propValue);

        /// <summary>
        /// While true, no message boxes are shown. Failures still go to the log and, where the code
        /// reports them, to ExceptionManager. It is public so it can be set before ProcessData
        /// runs.
        /// </summary>
        public bool silent = false;
        /// <summary>
        /// Filled from the EnableUserImport variable inside GetSavedSettings. The constructor reads
        /// it only after that call, so the order of those two steps decides whether the tab stays.
        /// </summary>
        private bool enableUserImport = false;

        public Form1()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // The combo box must be bound before GetSavedSettings, because that method selects an
            // item by SelectedValue and needs the DLLName values already in place.
            LoadConnectorList();
            GetSavedSettings();
            Assembly assembly = Assembly.GetExecutingAssembly();

            string version = VersionUtility.GetInformationalVersion(assembly);
            lblVersionNumber.Text = $"Version {version}";

            // Puts the shield icon on Schedule Import when the process is not elevated, because
            // btnSchedule_Click needs administrator rights to register the task.
            if (!UACHelper.UACHelper.IsElevated)
            {
                UACHelper.WinForm.ShieldifyButton(btnSchedule);
            }

            if (!enableUserImport)
            {
                // Removing the page hides its controls, but txtUserFile was already filled by
                // GetSavedSettings when the variable existed.
                tabControl.TabPages.Remove(tabUserImport);
            }
        }

        /// <summary>
        /// The first entry is blank with an empty display name, and index 0 stands for no SIS
        /// chosen, which btnSaveSIS_Click rejects. Entries built with true take a database
        /// connection string; the others read exported files from a folder.
        /// </summary>
        private void LoadConnectorList()
        {
            List<RosterConnectorInfo> list = new List<RosterConnectorInfo>
            {
                new RosterConnectorInfo("", ""),
                new RosterConnectorInfo("Chancery", "Chancery (Original Format)"),
                new RosterConnectorInfo("ChanceryHD", "Chancery HD", true),
                new RosterConnectorInfo("ChanceryHDFile", "Chancery HD File"),
                new RosterConnectorInfo("Florida", "Crosspointe.net"),
                new RosterConnectorInfo("EDP", "EDP"),
                new RosterConnectorInfo("PentamationNET", "eSchoolPlus - Database", true),
                new RosterConnectorInfo("PentamationNETASP", "eSchoolPlus - File"),
                new RosterConnectorInfo("EschoolPlus", "eSchoolPlus - Multi Term", true),
                new RosterConnectorInfo("EschoolPlusFile", "eSchoolPlus - Multi Term File"),
                new RosterConnectorInfo("FocusFL", "Focus (FL)"),
                new RosterConnectorInfo("Region10", "Infinite Campus"),
                new RosterConnectorInfo("Prologic", "Prologic"),
                new RosterConnectorInfo("PowerSchool", "PowerSchool"),
                new RosterConnectorInfo("PowerSchool8", "PowerSchool 8+", true),
                new RosterConnectorInfo("PowerSchool8File", "PowerSchool 8+ File"),
                new RosterConnectorInfo("RSCCC", "iTCCS/TxEIS"),
                new RosterConnectorInfo("Skyward", "Skyward"),
                new RosterConnectorInfo("TEMS", "TEMS"),
                new RosterConnectorInfo("WebSmartJR3", "WebSmart - JR3")
            };
            // DisplayMember and ValueMember are set before DataSource, so the binding uses them at
            // once and SelectedValue compares against DLLName.
            cbxSIS.DisplayMember = "DisplayName";
            cbxSIS.ValueMember = "DLLName";
            cbxSIS.DataSource = list.ToArray();
        }

        private void GetSavedSettings()
        {
            // ScheduleRosterTime is stored as a full date-time string; only its time of day is
            // kept and added to today. When it is unset, the default parses as 2:00 AM on
            // DateTime.MinValue's date, so the picker shows 2:00 AM today. A stored value that
            // does not parse makes DateTime.Parse throw, and the constructor fails.
            dtpScheduleTime.Value = DateTime.Today.Add(DateTime.Parse(GetOrgVariable("ScheduleRosterTime", DateTime.MinValue.ToShortDateString() + " 2:00 AM")).TimeOfDay);
            txtUsername.Text = GetOrgVariable("ServerUsername");
            txtPassword.Text = GetOrgVariable("ServerPassword");
            txtServer.Text = GetOrgVariable("ServerName");
            txtBrowse.Text = GetOrgVariable("FolderLocation");
            // bool.Parse accepts only True or False in any letter case. The default False covers
            // an empty value; any other text throws.
            chkVerbose.Checked = bool.Parse(GetOrgVariable("Verbose", "False"));
            txtConnectionString.Text = GetOrgVariable("ConnectionString");

            // Each saved connector file is named DLLName + ".xml". Stripping the extension gives
            // back a ValueMember, for example "DormeVik.Connectors.Skyward.xml" selects
            // Skyward. If several files exist, the last one enumerated wins. The folder must
            // exist, otherwise GetFiles throws.
            DirectoryInfo di = new DirectoryInfo(ConfigurationManager.ConfigurationDirectory + "\\OrganizationConfiguration\\Roster");
            FileInfo[] rgFiles = di.GetFiles("*.xml");
            foreach (FileInfo fi in rgFiles)
            {
                string xmlFile = fi.Name;
                xmlFile = xmlFile.Replace(".xml", "");
                cbxSIS.SelectedValue = xmlFile;
            }

            // An empty value leaves enableUserImport false and the user file box blank. A nonempty
            // value must parse as a bool.
            string enableUserImportValue = GetOrgVariable("EnableUserImport");
            if (!string.IsNullOrEmpty(enableUserImportValue))
            {
                enableUserImport = bool.Parse(enableUserImportValue);
                txtUserFile.Text = GetOrgVariable("UserFileLocation");
            }
        }

        /// <summary>
        /// Each credential comes from its text box, falling back to the saved variable when the box
        /// is empty, and the trimmed box values are saved back. The import and upload run only when
        /// the resolved values and the boxes themselves are all nonempty after trimming. Otherwise
        /// a message lists the empty boxes, or, when silent, nothing is done.
        /// </summary>
        public void ProcessData()
        {
            string un = string.Empty;
            string pwd = string.Empty;
            string server = string.Empty;

            try
            {
                // Truncates both log files first, so RemoteRoster.log holds only this run's
                // entries.
                ClearLogFiles();
                LogData("Begin ProcessData().");
                un = (txtUsername.Text.Length > 0 ? txtUsername.Text.Trim() : GetOrgVariable("ServerUsername"));
                pwd = (txtPassword.Text.Length > 0 ? txtPassword.Text.Trim() : GetOrgVariable("ServerPassword"));
                server = (txtServer.Text.Length > 0 ? txtServer.Text.Trim() : GetOrgVariable("ServerName"));
                // Saves whatever the boxes hold, including empty strings, before the check below.
                SetOrgVariable("ServerUsername", txtUsername.Text.Trim());
                SetOrgVariable("ServerPassword", txtPassword.Text.Trim());
                SetOrgVariable("ServerName", txtServer.Text.Trim());
                if (un.Length != 0 && pwd.Length != 0 && server.Length != 0 && txtUsername.Text.Trim().Length != 0 && txtPassword.Text.Trim().Length != 0 && txtServer.Text.Trim().Length != 0)
                {
                    LogData("Begin Roster Import Process...");
                    // ExecuteImport blocks until the import program exits. That program's CSV
                    // output in ImportTemp is what the upload reads next.
                    ExecuteImport();
                    UploadToHostedServer(un, pwd, server);
                }
                else
                {
                    if (!silent)
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.Append("Unable to process your data. See details below:\r\n\r\n");
                        if (txtUsername.Text.Trim().Length == 0) sb.Append("The USERNAME field has no value.\r\n\r\n");
                        if (txtPassword.Text.Trim().Length == 0) sb.Append("The PASSWORD field has no value.\r\n\r\n");
                        if (txtServer.Text.Trim().Length == 0) sb.Append("The SERVER field has no value.\r\n\r\n");
                        sb.AppendLine("Please ensure all credentials have been entered on the Server Settings tab before continuing.");
                        MessageBox.Show(sb.ToString(),"There was an error processing your data.", MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
                        // Returning here skips the completion log line at the end. In silent mode
                        // the method instead falls through and logs it.
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                if (!silent)
                {
                    MessageBox.Show($"We've encountered an unexpected error trying to process your roster data. Please contact support@roster-vendor.example for assistance.\r\n\r\nSupport Notes: error occurred in ProcessData().\r\nMessage: {ex.Message}", "There was an error processing your data.", MessageBoxButtons.OKCancel, MessageBoxIcon.Error);
                }
                ExceptionManager.ReportException(ex);
                Thread.CurrentThread.Abort();
                LogData($"Error in ProcessData().  {ex.Message}");
            }
            LogData("ProcessData() completed.");
        }

        /// <summary>
        /// Sets a property by name on a control from any thread. Off the UI thread it re-enters
        /// itself through Invoke, which blocks until the UI thread has run it. On the UI thread it
        /// scans the public properties and sets each one whose name matches ignoring case, so
        /// "text" sets Text. An unknown name sets nothing and raises no error.
        /// </summary>
        private void SetControlPropertyValue(Control oControl, string propName, object propValue)
        {
            if (oControl.InvokeRequired)
            {
                SetControlValueCallback callback = new SetControlValueCallback(SetControlPropertyValue);
                oControl.Invoke(callback, new object[] { oControl, propName, propValue });
            }
            else
            {
                Type t = oControl.GetType();
                PropertyInfo[] props = t.GetProperties();
                foreach (PropertyInfo p in props)
                {
                    if (p.Name.ToUpper() == propName.ToUpper())
                    {
                        p.SetValue(oControl, propValue, null);
                    }
                }
            }
        }




        /// <summary>
        /// Starts rosterImportLite.exe from the application directory, with that directory as
        /// working directory, and blocks until it exits. The exit code is not read. A failure to
        /// start is logged and reported here, and the caller still goes on to the upload.
        /// </summary>
        public void ExecuteImport()
        {
            try
            {
                ProcessStartInfo startInfo = new ProcessStartInfo(Path.Combine(ConfigurationManager.ApplicationDirectory, "rosterImportLite.exe"))
                {
                    WorkingDirectory = ConfigurationManager.ApplicationDirectory,
                    UseShellExecute = false,
                    WindowStyle = ProcessWindowStyle.Minimized
                };

                Process remoteRoster = new Process
                {
                    StartInfo = startInfo
                };
                remoteRoster.Start();
                // WaitForExit has no timeout, so the calling thread waits as long as the import
                // program runs.
                remoteRoster.WaitForExit();
            }
            catch (Exception ex)
            {
                if (!silent)
                {
                    MessageBox.Show($"We've encountered an unexpected error trying to process your data. Please contact support@roster-vendor.example for assistance.\r\n\r\nSupport Notes: Exception occurred in ExecuteImport() while attempting to start RosterImportLite.exe. Message:\r\n{ex.Message}", "EXCEPTION IN ExecuteImport() ", MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
                }
                ExceptionManager.ReportException(ex);
                LogData("Error occurred in ExecuteImport() " + ex.Message);
            }
        }

        /// <summary>
        /// Builds a Basic header from user:password, encoded with the system default code page and
        /// then Base64. For user a and password b the header is "Basic YTpi". Setting it directly
        /// sends it on the first request without waiting for a challenge.
        /// </summary>
        public void SetBasicAuthHeader(WebRequest req, String userName, String userPassword)
        {
            string authInfo = userName + ":" + userPassword;
            authInfo = Convert.ToBase64String(Encoding.Default.GetBytes(authInfo));
            req.Headers["Authorization"] = "Basic " + authInfo;
        }

        /// <summary>
        /// Same header for a WebClient. Headers set on a WebClient are sent with the requests it
        /// makes.
        /// </summary>
        public void SetBasicAuthHeader(WebClient wc, String userName, String userPassword)
        {
            string authInfo = userName + ":" + userPassword;
            authInfo = Convert.ToBase64String(Encoding.Default.GetBytes(authInfo));
            wc.Headers["Authorization"] = "Basic " + authInfo;
        }

        /// <summary>
        /// Gives one WebClient both Credentials and a Basic header, then uses it for the users
        /// upload followed by the roster upload. serverName is a host name without scheme. Both
        /// uploads go over HTTPS to the same page and differ only by the action query value.
        /// </summary>
        private void UploadToHostedServer(string username, string password, string serverName)
        {
            string authInfo = username + ":" + password;
            authInfo = Convert.ToBase64String(Encoding.Default.GetBytes(authInfo));
            WebClient wc = new WebClient
            {
                Credentials = new NetworkCredential(username, password)
            };
            wc.Headers["Authorization"] = "Basic " + authInfo;
            string baseUri = $"https://{serverName}/webmanager/roster/remoteroster.aspx";

            // A missing users file makes UploadUsersImport return early, and the roster upload
            // still follows.
            UploadUsersImport(wc, baseUri);
            UploadRoster(wc, baseUri, username, serverName);
        }

        void UploadUsersImport(WebClient wc, string baseUri)
        {
            string usersFileLocation = GetOrgVariable("UserFileLocation");
            string config = $"{ConfigurationManager.ConfigurationDirectory}\\ImportTemp\\users.csv";

            bool customLocationProvided = !string.IsNullOrWhiteSpace(usersFileLocation);

            if (customLocationProvided)
            {
                if (!File.Exists(usersFileLocation))
                {
                    LogData("Cannot upload users file - A file location was provided, but no file exists at that location.");
                    return;
                }

                // File.Copy without the overwrite flag throws if the target exists, so the old
                // copy is deleted first.
                if (File.Exists(config)) File.Delete(config);

                File.Copy(usersFileLocation, config);
            }
            else
            {
                if (!File.Exists(config))
                {
                    LogData("Cannot upload users file - no import file location provided and no users.csv exists in ImportTemp.");
                    return;
                }
            }

            LogData("Begin users upload to hosted server.");
            if (File.Exists(ConfigurationManager.ConfigurationDirectory + "\\ImportTemp\\Users.zip"))
            {
                File.Delete(ConfigurationManager.ConfigurationDirectory + "\\ImportTemp\\Users.zip");
                Thread.Sleep(3000);
                LogData("Deleted old users.zip file.");
            }

            var users = new FileInfo(config);
            var files = new List<FileInfo> { users };
        
            // ZipTool is given LogData so archive steps land in the same log. The path
            // CreateArchive returns is the file that gets uploaded.
            var zipTool = new ZipTool(LogData);
            var outputPath = zipTool.CreateArchive(ConfigurationManager.TemporaryPath, "Users.zip", files);

            var userImportPath = new Uri($"{baseUri}?action=LoadUsers");
            try
            {
                LogData("Do Users 'Blocking Upload' now.");
                // The proxy is rebuilt from the saved proxy settings on each upload. UploadFile
                // sends the file as a multipart POST and blocks until the server answers.
                wc.Proxy = ConfigurationManager.DefaultProxy();
                wc.UploadFile(userImportPath, outputPath);
            }
            catch (Exception e)
            {
                // In interactive mode a failed users upload shows its error, but the roster upload
                // still runs afterwards.
                ReportCompletion(false, e);
            }
        }

        /// <summary>
        /// Zips staff, students, courses and roster CSVs from ImportTemp plus the roster log, adds
        /// a manifest with version, user, server and connector, and posts the archive with
        /// action=LoadRoster and the connector name. If any of the four CSVs is empty, nothing is
        /// uploaded and NoChanges runs instead.
        /// </summary>
        void UploadRoster(WebClient wc, string baseUri, string username, string serverName)
        {
            LogData("Begin roster upload to hosted server.");
            if (File.Exists(ConfigurationManager.ConfigurationDirectory + "\\ImportTemp\\Roster.zip"))
            {
                File.Delete(ConfigurationManager.ConfigurationDirectory + "\\ImportTemp\\Roster.zip");
                Thread.Sleep(3000);
                LogData("Deleted old roster.zip file.");
            }

            // Get configured importer name
            var importerFactory = new DormeVik.Roster.Import.DataImporterFactory(
                new DormeVik.Roster.Import.DefaultDataImporterConfiguration(),
                new DormeVik.Roster.Import.ConnectorNameResolver(),
                new DormeVik.Connectors.DataImporterRegistry());

            // Takes the last importer the factory creates for the current configuration.
            // Enumerable.Last throws if none is created.
            var importer = importerFactory.CreateImportersForConfig().Last();

            // UrlEncode makes the name usable as a query value; a space becomes +, for example.
            var url = HttpUtility.UrlEncode(importer.ConfiguredName);

            // Send roster to server
            var rosterImportPath = new Uri($"{baseUri}?action=LoadRoster&importer={url}");

            // FileInfo.Length throws FileNotFoundException for a missing file, so all four CSVs
            // must exist for the check below.
            var staff = new FileInfo(ConfigurationManager.ConfigurationDirectory + "\\ImportTemp\\staff.csv");
            var students = new FileInfo(ConfigurationManager.ConfigurationDirectory + "\\ImportTemp\\students.csv");
            var courses = new FileInfo(ConfigurationManager.ConfigurationDirectory + "\\ImportTemp\\courses.csv");
            var roster = new FileInfo(ConfigurationManager.ConfigurationDirectory + "\\ImportTemp\\roster.csv");

            LogData("Checking file size integrity.");
            // A zero-byte file in any of the four means the import saved nothing for that set.
            if (staff.Length > 0 && students.Length > 0 && courses.Length > 0 && roster.Length > 0)
            {
                var rosterLogFile = new FileInfo(DormeVik.Roster.RosterLog.RosterLogFilePath);
                var rosterFiles = new List<FileInfo>
                {
                    staff,
                    students,
                    courses,
                    roster,
                    rosterLogFile
                };

                // PayloadVersion.Version3 has to stay in step with the PayloadVersion constant at
                // the top of the class.
                var manifest = new DormeVik.Connectors.Hosted.Models.HostedManifest
                {
                    ApplicationVersion = VersionUtility.GetInformationalVersion(Assembly.GetExecutingAssembly()),
                    PayloadVersion = RosterArchive.PayloadVersion.Version3,
                    Username = username,
                    ServerEndpoint = serverName,
                    ConnectorName = importer.ConfiguredName
                };
                var zipTool = new ZipTool(LogData);
                var outputPath = zipTool.CreateArchive(ConfigurationManager.TemporaryPath, "Roster.zip", rosterFiles, manifest);

                try
                {
                    LogData("Do Roster 'Blocking Upload' now.");
                    wc.Proxy = ConfigurationManager.DefaultProxy();
                    wc.UploadFile(rosterImportPath, outputPath);

                    // Success is reported only here, after the roster upload. The users upload has
                    // no success message of its own.
                    ReportCompletion();
                }
                catch (Exception upEx)
                {
                    ReportCompletion(false, upEx);
                }
            }
            else
            {
                NoChanges(staff, students, courses, roster);
            }
        }

        // Report completion status to user
        private void ReportCompletion(bool success = true, Exception exception = null)
        {
            if (success)
            {
                if (!silent)
                {
                    MessageBox.Show("Processing Completed.", "Attention", MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
                }
                LogData("Finish uploading to hosted server");
            }
            else
            {
                if (exception != null)
                    ExceptionManager.ReportException(exception);
                if (!silent)
                {
                    MessageBox.Show($"We've encountered an error while attempting to upload your data to our servers. Please contact support@roster-vendor.example for assistance.\r\n\r\nSupport Notes: Exception occurred in UploadToHostedServer() while attempting to UploadFile. Message:\r\n{exception.Message}", "There was an error sending your data.", MessageBoxButtons.OKCancel, MessageBoxIcon.Error);
                }
                else
                {
                    LogData("Error.  Export has failed attempting to upload to the hosted server ");
                }
            }
        }

        /// <summary>
        /// Builds a message naming each empty CSV and shows it when not silent, then notifies the
        /// server through EmptyFileNotification and logs the message. In silent mode the builder
        /// stays empty, so the log gets only LogData's timestamp and separator lines.
        /// </summary>
        private void NoChanges(FileInfo fiStaff, FileInfo fiStudents, FileInfo fiCourses, FileInfo fiRoster)
        {
            StringBuilder sb = new StringBuilder();
            if (!silent)
            {
                var staffEmpty = fiStaff.Length == 0;
                var studentsEmpty = fiStudents.Length == 0;
                var coursesEmpty = fiCourses.Length == 0;
                var rosterEmpty = fiRoster.Length == 0;

                sb.Append("No data was updated. See details below:\r\n\r\n");
                if (staffEmpty) sb.Append("No STAFF data was saved during processing.\r\n\r\n");
                if (studentsEmpty) sb.Append("No STUDENT data was saved during processing.\r\nThis is typically caused by campus IDs from your SIS not matching the campus IDs that are entered in DormeVik:WebManager under Manage Schools.\r\nPlease check these campus IDs in your SIS student data being processed - if they already match, please contact support@roster-vendor.example for assistance.\r\n\r\n");
                if (coursesEmpty) sb.Append("No COURSE/SECTION/TERM data was saved during processing.\r\nThis is typically caused by campus IDs from your SIS not matching the campus IDs that are entered in DormeVik:WebManager under Manage Schools.\r\nPlease check these campus IDs in your SIS course data being processed - if they already match, please contact support@roster-vendor.example for assistance.\r\n\r\n");
                if (rosterEmpty) sb.Append("No ROSTER data was saved during processing.\r\nThis is typically caused by missing student or course data. If STUDENT or COURSES/SECTION/TERM data was also not saved, see the above error messages for a possible cause.\r\nOtherwise, contact support@roster-vendor.example for assistance.\r\n\r\n");
                MessageBox.Show(sb.ToString(), "An error has occurred.", MessageBoxButtons.OKCancel, MessageBoxIcon.Error);
            }
            EmptyFileNotification();
            LogData(sb.ToString());
        }
        /// <summary>
        /// Checks raw box lengths, not trimmed ones, then saves the schedule time and credentials.
        /// Next it either offers to restart elevated or replaces the scheduled task.
        /// </summary>
        private void btnSchedule_Click(object sender, System.EventArgs e)
        {
            if (txtUsername.Text.Length == 0 || txtPassword.Text.Length == 0 || txtServer.Text.Length == 0)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("We were unable to schedule the import. See details below:\r\n\r\n");
                if (txtUsername.Text.Length == 0) sb.Append("No USERNAME was entered in the Server Settings tab.\r\n");
                if (txtPassword.Text.Length == 0) sb.Append("No PASSWORD was entered in the Server Settings tab.\r\n");
                if (txtServer.Text.Length == 0) sb.Append("No SERVER was entered in the Server Settings tab.\r\n");
                MessageBox.Show(sb.ToString(), "An error occurred scheduling the import.", MessageBoxButtons.OKCancel, MessageBoxIcon.Error);
            }
            else
            {
                // Value.ToString uses the current culture; GetSavedSettings reads it back with
                // DateTime.Parse under that same culture.
                SetOrgVariable("ScheduleRosterTime", dtpScheduleTime.Value.ToString());
                SetOrgVariable("ServerUsername", txtUsername.Text.Trim());
                SetOrgVariable("ServerPassword", txtPassword.Text.Trim());
                SetOrgVariable("ServerName", txtServer.Text.Trim());
                if (!UACHelper.UACHelper.IsElevated)
                {
                    var result = MessageBox.Show("Administrator accesss is required to create the scheduled task.\r\n\r\nDo you want to restart as an administrator?", "Error", MessageBoxButtons.YesNo);
                    if (result == DialogResult.Yes)
                    {
                        // Starts this executable again elevated and exits this instance. The
                        // settings saved just above carry over through the organization variables.
                        UACHelper.UACHelper.StartElevated(new ProcessStartInfo(Assembly.GetExecutingAssembly().Location));
                        Application.Exit();
                    }
                }
                else
                {
                    TaskService ts = TaskService.Instance;
                    // Deletes the task under both names it may have. The false argument means a
                    // missing task raises no error, so a single task remains after registration.
                    ts.RootFolder.DeleteTask("Prepare Hosted Roster Files", false);
                    ts.RootFolder.DeleteTask("Prepare Hosted Roster Files for Evrotra", false);

                    TaskDefinition td = ts.NewTask();
                    td.RegistrationInfo.Description = "Processes roster entries on a scheduled basis.";

                    // The first run is tomorrow at the picked time and then every day. Picking
                    // 2:00 AM starts tomorrow at 2:00 AM, even if 2:00 AM is still ahead today.
                    DailyTrigger dt = new DailyTrigger(1)
                    {
                        StartBoundary = DateTime.Today.AddDays(1).Add(dtpScheduleTime.Value.TimeOfDay),
                        DaysInterval = 1
                    };
                    td.Triggers.Add(dt);

                    // The task starts this same executable with the argument -run.
                    td.Actions.Add(new ExecAction(Assembly.GetExecutingAssembly().Location, "-run", null));

                    try
                    {
                        // Registered for the SYSTEM account with a service-account logon, so no
                        // Windows password is stored and no user needs to be logged on.
                        ts.RootFolder.RegisterTaskDefinition("Prepare Hosted Roster Files for Evrotra", td, TaskCreation.CreateOrUpdate, "SYSTEM", null, TaskLogonType.ServiceAccount, null);
                    }
                    catch (Exception exc)
                    {
                        MessageBox.Show($"There was an error registering the scheduled task in Windows. Please try again - if you continue to have problems, feel free to contact support@roster-vendor.example for assistance.\r\n\r\nSupport Notes: Exception occurred when clicking Schedule Import. Message:\r\n{exc.Message}", "An error occurred scheduling the import.", MessageBoxButtons.OKCancel, MessageBoxIcon.Error);
                        ExceptionManager.ReportException(exc);
                    }
                    td.Dispose();
                    MessageBox.Show("Your import is scheduled to run every day at " + dtpScheduleTime.Value.ToShortTimeString() + ".", "Import Successfully Scheduled.", MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
                    LogData("The import was scheduled to run every day at " + dtpScheduleTime.Value.ToShortTimeString() + ".");
                }
            }
        }

        private void btnStart_Click(object sender, System.EventArgs e)
        {
            // Runs ProcessData on a new thread so the window keeps responding during the import
            // and upload.
            ThreadStart thrs = new ThreadStart(ProcessData);
            Thread thr = new Thread(thrs);
            thr.Start();
        }
        /// <summary>
        /// An empty stored value counts as missing and gives defaultValue. Only an exact empty
        /// string matches, so a null from the store comes back as null.
        /// </summary>
        public static string GetOrgVariable(string varName, string defaultValue)
        {
            string val = GetOrgVariable(varName);
            if (val == string.Empty) return defaultValue;
            else return val;
        }
        public static string GetOrgVariable(string varName)
        {
            return ConfigurationManager.GetOrganizationVariable(varName);
        }
        public static void SetOrgVariable(string varName, string val)
        {
            ConfigurationManager.SetOrganizationVariable(varName, val);
        }

        /// <summary>
        /// For the selected entry, shows either the connection-string box (database connectors) or
        /// the folder picker (file connectors), and hides both when nothing is selected. It also
        /// seeds the ConnectionString variable with a placeholder when that variable is empty. It
        /// runs on Load and on every selection change.
        /// </summary>
        private void LoadSisSettings()
        {
            try
            {
                lblOldPentamationMessage.Visible = cbxSIS.SelectedText == "Pentamation";

                RosterConnectorInfo info = cbxSIS.SelectedItem as RosterConnectorInfo;

                // Seeding the placeholder lets the comparison below tell a real saved string from
                // the untouched template.
                if (GetOrgVariable("ConnectionString").Length == 0) SetOrgVariable("ConnectionString", "Data Source=ENTER SERVER NAME; Initial Catalog=ENTER DATABASE NAME; User ID=ENTER USERNAME; Password=ENTER PASSWORD;");
                // Index 0, the blank entry, has DatabaseConnection false and so also gets the
                // folder picker; only -1 hides everything.
                if (cbxSIS.SelectedIndex >= 0)
                {
                    if (info.DatabaseConnection)
                    {
                        txtConnectionString.Visible = true;
                        if (GetOrgVariable("ConnectionString") != "Data Source=ENTER SERVER NAME; Initial Catalog=ENTER DATABASE NAME; User ID=ENTER USERNAME; Password=ENTER PASSWORD;") txtConnectionString.Text = GetOrgVariable("ConnectionString");
                        else txtConnectionString.Text = "Data Source=ENTER SERVER NAME; Initial Catalog=ENTER DATABASE NAME; User ID=ENTER USERNAME; Password=ENTER PASSWORD;";
                        txtBrowse.Visible = false;
                        btnBrowse.Visible = false;
                        btnSaveSIS.Visible = true;
                        lblConnectionString.Visible = true;
                        // Clearing the folder means a later save stores an empty FolderLocation
                        // for a database connector.
                        txtBrowse.Text = string.Empty;
                    }
                    else
                    {
                        txtConnectionString.Visible = false;
                        txtBrowse.Visible = true;
                        btnBrowse.Visible = true;
                        btnSaveSIS.Visible = true;
                        lblConnectionString.Visible = false;
                        // The placeholder replaces any typed connection string, so saving with a
                        // file connector stores the placeholder as ConnectionString.
                        txtConnectionString.Text = "Data Source=ENTER SERVER NAME; Initial Catalog=ENTER DATABASE NAME; User ID=ENTER USERNAME; Password=ENTER PASSWORD;";
                    }
                }
                else
                {
                    txtConnectionString.Visible = false;
                    txtBrowse.Visible = false;
                    btnBrowse.Visible = false;
                    btnSaveSIS.Visible = false;
                    lblConnectionString.Visible = false;
                    txtConnectionString.Text = "Data Source=ENTER SERVER NAME; Initial Catalog=ENTER DATABASE NAME; User ID=ENTER USERNAME; Password=ENTER PASSWORD;";
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                // Shows the full exception and rethrows it with its stack trace intact.
                throw;
            }
        }

        /// <summary>
        /// Deletes every XML file in the Roster configuration folder, then writes one DLLName.xml
        /// for the chosen connector. That way GetSavedSettings finds a single file to restore the
        /// selection from. Afterwards it saves the SIS settings as organization variables.
        /// </summary>
        private void btnSaveSIS_Click(object sender, EventArgs e)
        {
            // Index 0 is the blank entry and is rejected with the message below.
            if (cbxSIS.SelectedIndex != 0 && (txtBrowse.Text.Length > 0 || txtConnectionString.Text.Length > 0))
            {
                RosterConnectorInfo info = cbxSIS.SelectedItem as RosterConnectorInfo;
                StringBuilder xmlFile = new StringBuilder();
                string configurationFilePath = string.Empty;

                //Delete All configuration files in directory so that only one exists
                DirectoryInfo di = new DirectoryInfo(ConfigurationManager.ConfigurationDirectory + "\\OrganizationConfiguration\\Roster\\");
                FileInfo[] rgFiles = di.GetFiles("*.xml");
                foreach (FileInfo fi in rgFiles)
                {
                    File.Delete(fi.FullName);
                }
                //Build the XML File for the selected connector
                if (info.DatabaseConnection)
                {
                    xmlFile.Append("<Configuration Verbose=\"");
                    xmlFile.Append(chkVerbose.Checked.ToString());
                    xmlFile.Append("\" ConnectionString=\"");
                    xmlFile.Append(txtConnectionString.Text);
                    xmlFile.Append("\" />");
                }
                else
                {
                    xmlFile.Append("<Configuration Verbose=\"");
                    xmlFile.Append(chkVerbose.Checked.ToString());
                    xmlFile.Append("\" Folder=\"");
                    xmlFile.Append(txtBrowse.Text);
                    xmlFile.Append("\" />");
                }

                //Save the config file in Application Data
                configurationFilePath = ConfigurationManager.ConfigurationDirectory + "\\OrganizationConfiguration\\Roster\\" + info.DLLName + ".xml";
                // Append mode starts on an empty file, because any file with this name was deleted
                // just above, so the file holds one line.
                FileStream fs = new FileStream(configurationFilePath, FileMode.Append, FileAccess.Write);
                StreamWriter sw = new StreamWriter(fs);
                sw.WriteLine(xmlFile.ToString());
                sw.Flush();
                fs.Flush();
                sw.Close();
                fs.Close();

                //Save the SIS settings to the configuration file
                SetOrgVariable("ConnectionString", txtConnectionString.Text.Trim());
                SetOrgVariable("FolderLocation", txtBrowse.Text);
                SetOrgVariable("Verbose", chkVerbose.Checked.ToString());
                // SIS stores the combo index; the selection on the next start comes from the XML
                // file name instead.
                SetOrgVariable("SIS", cbxSIS.SelectedIndex.ToString());
            }
            else
            {
                MessageBox.Show("Please select a SIS and configure it properly to continue.", "Configuration Incomplete", MessageBoxButtons.OKCancel, MessageBoxIcon.Error);
            }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            // The dialog result is not checked. Cancelling leaves SelectedPath at its previous
            // value, which is empty until a folder is chosen.
            folderBrowserDialog1.ShowDialog();
            txtBrowse.Text = folderBrowserDialog1.SelectedPath;
        }

        private void cbxSIS_SelectedIndexChanged(object sender, EventArgs e)
        {
            LoadSisSettings();
        }

        private void btnSaveServer_Click(object sender, EventArgs e)
        {
            // Saves the trimmed credentials without testing them.
            SetOrgVariable("ServerUsername", txtUsername.Text.Trim());
            SetOrgVariable("ServerPassword", txtPassword.Text.Trim());
            SetOrgVariable("ServerName", txtServer.Text.Trim());
        }

        private void lnkProxySettings_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The proxy dialog is modal over this window. Uploads pick up its saved settings
            // through ConfigurationManager.DefaultProxy.
            ProxyForm frm = new ProxyForm();
            frm.ShowDialog(this);
        }

        /// <summary>
        /// Uploads whatever is already in ImportTemp without running the import first. It runs on
        /// the UI thread, so the window waits for both uploads to finish.
        /// </summary>
        private void btnSendFiles_Click(object sender, EventArgs e)
        {
            string username = (txtUsername.Text.Length > 0 ? txtUsername.Text.Trim() : GetOrgVariable("ServerUsername"));
            string password = (txtPassword.Text.Length > 0 ? txtPassword.Text.Trim() : GetOrgVariable("ServerPassword"));
            string server = (txtServer.Text.Length > 0 ? txtServer.Text.Trim() : GetOrgVariable("ServerName"));
            LogData("About to send files manually.");
            UploadToHostedServer(username, password, server);
            LogData("Files sent manually with button 'Send Files'.");
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            // Runs once more at load so the SIS controls match the selection made while saved
            // settings were loaded.
            LoadSisSettings();
        }

        /// <summary>
        /// Appends the message, a timestamp line and a separator to RemoteRoster.log. The file is
        /// opened and closed on each call, so no handle stays open between entries, and the using
        /// block disposes the stream even if a write throws.
        /// </summary>
        private void LogData(string message)
        {
            using (FileStream fs = new FileStream(ConfigurationManager.ConfigurationDirectory + "\\RemoteRoster.log", FileMode.Append, FileAccess.Write))
            {
                StreamWriter sw = new StreamWriter(fs, Encoding.UTF8);
                sw.WriteLine(message);
                sw.WriteLine("Event occurred on: " + DateTime.Now.ToString());
                sw.WriteLine("--------------------------------------------");
                sw.Flush();
                fs.Flush();

                sw.Close();
                fs.Close();
                sw.Dispose();
            }
        }
        /// <summary>
        /// FileMode.Create truncates or creates both logs. RemoteRoster.log gets a start line and
        /// RemoteRosterScripts.log a header.
        /// </summary>
        private void ClearLogFiles()
        {
            using (FileStream fs = new FileStream(ConfigurationManager.ConfigurationDirectory + "\\RemoteRoster.log", FileMode.Create, FileAccess.Write))
            {
                StreamWriter sw = new StreamWriter(fs, Encoding.UTF8);
                sw.WriteLine("Initialize RemoteRoster.log on :" + DateTime.Now.ToString());
                sw.WriteLine("--------------------------------------------");
                sw.Flush();
                fs.Flush();

                sw.Close();
                fs.Close();
                sw.Dispose();
            }
            using (FileStream fs = new FileStream(ConfigurationManager.ConfigurationDirectory + "\\RemoteRosterScripts.log", FileMode.Create, FileAccess.Write))
            {
                StreamWriter sw = new StreamWriter(fs, Encoding.UTF8);
                sw.WriteLine("Initialize RemoteRosterScripts.log" + DateTime.Now.ToString());
                sw.WriteLine("------------------coming soon--------------------------");
                sw.Flush();
                fs.Flush();

                sw.Close();
                fs.Close();
                sw.Dispose();
            }
        }

        /// <summary>
        /// Posts action=EmptyFile as a form body with a Basic header built from the saved
        /// credentials, not the text boxes. It then parses the reply as XML, so a reply that is not
        /// well-formed XML throws and goes to the catch.
        /// </summary>
        private void EmptyFileNotification()
        {
            try
            {
                // Get config settings
                string un = ConfigurationManager.GetOrganizationVariable("ServerUsername");
                string pwd = ConfigurationManager.GetOrganizationVariable("ServerPassword");
                string server = ConfigurationManager.GetOrganizationVariable("ServerName");
                ASCIIEncoding encoding = new ASCIIEncoding();
                string postData = "action=EmptyFile";
                byte[] data = encoding.GetBytes(postData);
                HttpWebRequest myRequest = (HttpWebRequest)WebRequest.Create("https://" + server + "/webmanager/roster/remoteroster.aspx");
                myRequest.Proxy = ConfigurationManager.DefaultProxy();
                SetBasicAuthHeader(myRequest, un.Trim(), pwd.Trim());
                myRequest.Method = "POST";
                myRequest.ContentType = "application/x-www-form-urlencoded";
                myRequest.ContentLength = data.Length;
                Stream newStream = myRequest.GetRequestStream();
                newStream.Write(data, 0, data.Length);
                newStream.Flush();
                newStream.Close();
                HttpWebResponse myResponse = (HttpWebResponse)myRequest.GetResponse();
                XmlDocument myDoc = new XmlDocument();
                myDoc.LoadXml("<document />");
                StreamReader sr = new StreamReader(myResponse.GetResponseStream());
                string result = sr.ReadToEnd();
                myDoc.LoadXml(result);
                LogData("Empty file notification sent to customer.");
                myResponse.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
                LogData($"Exception occured sending email. Error: {e.Message}");
                Thread.CurrentThread.Abort();
            }
        }

        /// <summary>
        /// Posts action=GetCampuses with a Basic header. Success needs a reply longer than 10
        /// characters that also parses as XML. No Proxy is assigned here, so the request uses
        /// HttpWebRequest's default proxy instead of the saved proxy settings the uploads use.
        /// </summary>
        private bool TestConnection(string un, string pwd, string server)
        {
            bool isValid = false;
            try
            {
                ASCIIEncoding encoding = new ASCIIEncoding();
                string postData = "action=GetCampuses";
                byte[] data = encoding.GetBytes(postData);
                HttpWebRequest myRequest = (HttpWebRequest)WebRequest.Create("https://" + server + "/webmanager/roster/remoteroster.aspx");
                SetBasicAuthHeader(myRequest, un.Trim(), pwd.Trim());

                myRequest.Method = "POST";
                myRequest.ContentType = "application/x-www-form-urlencoded";
                myRequest.ContentLength = data.Length;
                Stream newStream = myRequest.GetRequestStream();
                newStream.Write(data, 0, data.Length);
                newStream.Flush();
                newStream.Close();
                HttpWebResponse myResponse = (HttpWebResponse)myRequest.GetResponse();
                XmlDocument myDoc = new XmlDocument();
                myDoc.LoadXml("<document />");
                StreamReader sr = new StreamReader(myResponse.GetResponseStream());
                string result = sr.ReadToEnd();
                myDoc.LoadXml(result);
                // A short reply such as <x/> has 4 characters and counts as a failure even though
                // it parses.
                if (result.Length > 10)
                {
                    myResponse.Close();
                    isValid = true;
                }
            }
            catch (Exception e)
            {
                LogData($"Exception occured when testing the connection.  Need to check for content filter possibly blocking access to dormevik site '{server}'.  Error: {e.Message}");
                // The box shows when any of the three values is nonempty. btnTestConnection_Click
                // calls this only with all three set, so the user sees this box before the
                // handler's own failure box.
                if ((un.Length > 0 || pwd.Length > 0) || server.Length > 0) MessageBox.Show("Error in testing the connection!", "Error occurred.", MessageBoxButtons.OKCancel, MessageBoxIcon.Error);
                return false;
            }
            return isValid;
        }

        /// <summary>
        /// Uses the box values, falling back to saved ones, and calls TestConnection only when all
        /// three are nonempty. showMsg false means the credentials message already appeared, so no
        /// second box follows.
        /// </summary>
        private void btnTestConnection_Click(object sender, EventArgs e)
        {
            bool status = false;
            bool showMsg = true;
            string un = (txtUsername.Text.Length > 0 ? txtUsername.Text.Trim() : GetOrgVariable("ServerUsername"));
            string pwd = (txtPassword.Text.Length > 0 ? txtPassword.Text.Trim() : GetOrgVariable("ServerPassword"));
            string server = (txtServer.Text.Length > 0 ? txtServer.Text.Trim() : GetOrgVariable("ServerName"));

            if (un.Length == 0 || pwd.Length == 0 || server.Length == 0)
            {
                MessageBox.Show("You must save your credentials before testing the connection.", "Invalid connection settings.", MessageBoxButtons.OKCancel, MessageBoxIcon.Error);
                showMsg = false;
            }
            else
            {
                status = TestConnection(un, pwd, server);
            }

            // The non-short-circuit & on two bools gives the same result as && here.
            if (status & showMsg)
                MessageBox.Show("Connection was successful.", "Test Connection.", MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
            else if (!status & showMsg)
                MessageBox.Show("Unable to connect.  Please check the Server URL and account settings.\r\n\r\nAlso, check the campus local ID's are entered in for your DormeVik site.", "Invalid connection settings.", MessageBoxButtons.OKCancel, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Writes OrganizationConfiguration.xml with default elements only when the file is
        /// missing. An existing file is left as it is.
        /// </summary>
        public void verifyOrgConfigFile()
        {
            string configFilePath = ConfigurationManager.ConfigurationDirectory + "\\OrganizationConfiguration\\OrganizationConfiguration.xml";
            string configString = "<Config>\r\n  <ServerUsername></ServerUsername>\r\n  <ServerPassword></ServerPassword>\r\n  <ServerName>www.roster-vendor.example</ServerName>\r\n  <ScheduleRosterTime></ScheduleRosterTime>\r\n  <ConnectionString>\r\n  </ConnectionString>\r\n  <FolderLocation></FolderLocation>\r\n  <Verbose>False</Verbose>\r\n  <SIS>0</SIS>\r\n  <ProxyUseDefault></ProxyUseDefault>\r\n  <ProxyUseCred></ProxyUseCred>\r\n  <ProxyServer></ProxyServer>\r\n  <ProxyPort></ProxyPort>\r\n  <ProxyUser></ProxyUser>\r\n  <ProxyPass></ProxyPass>\r\n  <ProxyDomain></ProxyDomain>\r\n  <DeleteLocalDB>False</DeleteLocalDB>\r\n</Config>";
            if (!File.Exists(configFilePath))
            {
                TextWriter tw = File.CreateText(configFilePath);
                //create default file here
                tw.Write(configString);
                tw.Flush();
                tw.Close();

            }
        }
        /// <summary>
        /// Copies the config to a .bak file only when the config exists and no backup exists yet,
        /// so later calls never replace the first backup.
        /// </summary>
        public void backupOrgConfigFile()
        {
            string configFilePath = ConfigurationManager.ConfigurationDirectory + "\\OrganizationConfiguration\\OrganizationConfiguration.xml";
            string configFileBackUp = ConfigurationManager.ConfigurationDirectory + "\\OrganizationConfiguration\\OrganizationConfiguration.xml.bak";
            if (File.Exists(configFilePath))
            {
                if (!File.Exists(configFileBackUp))
                {
                    File.Copy(configFilePath, configFileBackUp, true);
                }
            }
        }

        private void btnOpenConfig_Click(object sender, EventArgs e)
        {
            // Process.Start on a folder path opens it through the shell in the file manager.
            Process.Start(ConfigurationManager.ConfigurationDirectory);
        }

        private void btnBrowseUserFile_Click(object sender, EventArgs e)
        {
            // The dialog's filter offers only .csv files. Whatever FileName holds after the dialog
            // closes goes into the box.
            openFileDialog1.ShowDialog();
            txtUserFile.Text = openFileDialog1.FileName;
        }

        private void btnSaveUserFile_Click(object sender, EventArgs e)
        {
            // Saving an empty box stores an empty UserFileLocation, which UploadUsersImport treats
            // as no custom location.
            SetOrgVariable("UserFileLocation", txtUserFile.Text);
        }

        private void lnkClearUserFile_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Clearing only empties the box. The saved location changes only when Save is clicked.
            txtUserFile.Text = string.Empty;
        }

        /// <summary>
        /// Copies the template from the application's Templates folder to the chosen path,
        /// overwriting any file already there. Nothing happens if the dialog is cancelled.
        /// </summary>
        private void lnkDownloadTemplate_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = "CSV File|*.csv";
                saveFileDialog.Title = "Save User Import Template";
                saveFileDialog.FileName = "user_import_template.csv";

  
            DialogResult saveFileResult = saveFileDialog.ShowDialog();


                if (saveFileResult == DialogResult.OK)
                {
                    File.Copy(ConfigurationManager.ApplicationDirectory + "\\Templates\\user_import_template.csv", saveFileDialog.FileName, true);

                }

        }
    }
}
