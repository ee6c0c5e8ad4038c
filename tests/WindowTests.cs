using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using DormeVik.Management;
using PrepareHostedRoster;
using Xunit;

namespace RosterTool.Tests
{
    /// <summary>
    /// The window in this process, made as Program.Main makes it (needs a display: xvfb-run).
    /// Message boxes are closed as soon as they open and their titles kept.
    /// </summary>
    public class WindowTests
    {
        static readonly string Configuration = Standin.NewConfiguration();
        static readonly string Tasks = Path.Combine(Configuration, "Tasks");

        static WindowTests()
        {
            Environment.SetEnvironmentVariable("EVROTRA_CONFIGURATION_DIR", Configuration);
            Environment.SetEnvironmentVariable("EVROTRA_APPLICATION_DIR", Standin.AppDir);
            Environment.SetEnvironmentVariable("TASKSCHEDULER_DIR", Tasks);
        }

        static Form1 NewWindow()
        {
            var form = new Form1();
            form.verifyOrgConfigFile();
            form.backupOrgConfigFile();
            return form;
        }

        static T Control<T>(Form form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        static object Call(object target, string method, params object[] arguments)
        {
            return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, arguments);
        }

        /// <summary>
        /// Clicks a handler and returns the titles of the message boxes it showed.
        /// </summary>
        static string[] Click(object target, string handler)
        {
            return Closing(() => Call(target, handler, null, EventArgs.Empty));
        }

        static string[] Closing(Action action)
        {
            var titles = new System.Collections.Generic.List<string>();
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
                    if (!(open is Form1) && !(open is ProxyForm))
                    {
                        titles.Add(open.Text);
                        open.Close();
                    }
            };
            timer.Start();
            action();
            timer.Stop();
            return titles.ToArray();
        }

        [Fact]
        public void Saving_the_SIS_writes_the_connector_file_and_settings()
        {
            var form = NewWindow();
            Assert.Equal(20, Control<ComboBox>(form, "cbxSIS").Items.Count);
            Control<ComboBox>(form, "cbxSIS").SelectedIndex = 0;

            Assert.Contains("Configuration Incomplete", Click(form, "btnSaveSIS_Click"));

            Control<ComboBox>(form, "cbxSIS").SelectedValue = "DormeVik.Connectors.Chancery";
            Control<TextBox>(form, "txtBrowse").Text = "/data/sis";
            Control<CheckBox>(form, "chkVerbose").Checked = true;
            Click(form, "btnSaveSIS_Click");

            string file = Path.Combine(Configuration, "OrganizationConfiguration", "Roster", "DormeVik.Connectors.Chancery.xml");
            Assert.Contains("Folder=\"/data/sis\"", File.ReadAllText(file));
            Assert.Equal("/data/sis", ConfigurationManager.GetOrganizationVariable("FolderLocation"));
            Assert.Equal("True", ConfigurationManager.GetOrganizationVariable("Verbose"));
            Assert.Equal("1", ConfigurationManager.GetOrganizationVariable("SIS"));
            Assert.Equal("DormeVik.Connectors.Chancery", Control<ComboBox>(NewWindow(), "cbxSIS").SelectedValue);
        }

        [Fact]
        public void Server_settings_are_saved_and_the_connection_tested()
        {
            var form = NewWindow();
            Control<TextBox>(form, "txtUsername").Text = Standin.User;
            Control<TextBox>(form, "txtPassword").Text = "wrong";
            Control<TextBox>(form, "txtServer").Text = Standin.Server;
            Click(form, "btnSaveServer_Click");

            Assert.Equal(Standin.Server, ConfigurationManager.GetOrganizationVariable("ServerName"));
            Assert.Equal("wrong", ConfigurationManager.GetOrganizationVariable("ServerPassword"));
            bool connected = true;
            Assert.Contains("Error occurred.", Closing(() => connected = (bool)Call(form, "TestConnection", Standin.User, "wrong", Standin.Server)));
            Assert.False(connected);
            Assert.True((bool)Call(form, "TestConnection", Standin.User, Standin.Password, Standin.Server));
        }

        [Fact]
        public void Proxy_settings_saved_are_the_ones_the_requests_use()
        {
            var proxyForm = new ProxyForm();
            Control<RadioButton>(proxyForm, "rbUseProxy").Checked = true;
            Control<CheckBox>(proxyForm, "chkUseProxy").Checked = true;
            Control<TextBox>(proxyForm, "txtProxyServer").Text = "proxy.district.example";
            Control<TextBox>(proxyForm, "txtProxyPort").Text = "3128";
            Control<CheckBox>(proxyForm, "chkUseCred").Checked = true;
            Control<TextBox>(proxyForm, "txtProxyUser").Text = "proxyuser";
            Control<TextBox>(proxyForm, "txtProxyPass").Text = "proxypass";
            Control<TextBox>(proxyForm, "txtProxyDomain").Text = "DISTRICT";
            Click(proxyForm, "btnSave_Click");

            var proxy = Assert.IsType<WebProxy>(ConfigurationManager.DefaultProxy());
            Assert.Equal(new Uri("http://proxy.district.example:3128"), proxy.Address);
            var credential = (NetworkCredential)proxy.Credentials;
            Assert.Equal("proxyuser", credential.UserName);
            Assert.Equal("DISTRICT", credential.Domain);

            ConfigurationManager.SetOrganizationVariable("ProxyUseDefault", "True");
            Assert.Same(WebRequest.DefaultWebProxy, ConfigurationManager.DefaultProxy());
        }

        [Fact]
        public void Schedule_registers_the_daily_run_task()
        {
            var form = NewWindow();
            Control<TextBox>(form, "txtUsername").Text = "";
            Assert.Contains("An error occurred scheduling the import.", Click(form, "btnSchedule_Click"));

            Control<TextBox>(form, "txtUsername").Text = Standin.User;
            Control<TextBox>(form, "txtPassword").Text = Standin.Password;
            Control<TextBox>(form, "txtServer").Text = Standin.Server;
            Control<DateTimePicker>(form, "dtpScheduleTime").Value = DateTime.Today.AddHours(3).AddMinutes(15);
            Assert.Contains("Import Successfully Scheduled.", Click(form, "btnSchedule_Click"));

            string task = File.ReadAllText(Path.Combine(Tasks, "Prepare Hosted Roster Files for Evrotra.task"));
            Assert.Contains("DailyTrigger=" + DateTime.Today.AddDays(1).ToString("yyyy-MM-dd") + "T03:15:00 every 1 day(s)", task);
            Assert.Contains("PrepareHostedRoster.exe -run", task);
            Assert.Contains("User=SYSTEM", task);
        }

        [Fact]
        public void Send_files_with_an_empty_csv_sends_the_empty_file_notice_instead()
        {
            string roster = Path.Combine(Configuration, "OrganizationConfiguration", "Roster", "DormeVik.Connectors.Chancery.xml");
            if (!File.Exists(roster))
                File.WriteAllText(roster, "<Configuration Verbose=\"False\" Folder=\"/data/sis\" />");
            string temp = Path.Combine(Configuration, "ImportTemp");
            File.WriteAllText(Path.Combine(temp, "staff.csv"), "");
            foreach (string name in new[] { "students.csv", "courses.csv", "roster.csv" })
                File.WriteAllText(Path.Combine(temp, name), "x\n");
            var form = NewWindow();
            form.silent = true;
            Control<TextBox>(form, "txtUsername").Text = Standin.User;
            Control<TextBox>(form, "txtPassword").Text = Standin.Password;
            Control<TextBox>(form, "txtServer").Text = Standin.Server;
            DateTime start = DateTime.UtcNow;

            Assert.Empty(Click(form, "btnSendFiles_Click"));

            var received = Standin.ReceivedSince(start);
            Assert.Contains(received, f => f.EndsWith("EmptyFile.txt"));
            Assert.DoesNotContain(received, f => f.EndsWith("Roster.zip"));
        }
    }
}
