using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace RosterTool.Tests
{
    public class RunTests
    {
        [Fact]
        public void Scheduled_run_imports_and_uploads_the_roster_and_users()
        {
            string cfg = Standin.NewConfiguration("Chancery", Path.Combine(Standin.Data, "chancery"));
            string users = Path.Combine(cfg, "my-users.csv");
            File.WriteAllText(users, "LocalId,FirstName,LastName,Email,Username,Role,LocalCampusId\nT1,Ann,Lee,ann@example.org,alee,Teacher,041\n");
            string settings = Path.Combine(cfg, "OrganizationConfiguration", "OrganizationConfiguration.xml");
            File.WriteAllText(settings, File.ReadAllText(settings).Replace("</Config>", $"<UserFileLocation>{users}</UserFileLocation></Config>"));
            DateTime start = DateTime.UtcNow;

            Standin.Run(cfg, "PrepareHostedRoster.exe", "-run");

            var received = Standin.ReceivedSince(start);
            string roster = received.Single(f => f.EndsWith("LoadRoster-Chancery-Roster.zip"));
            using (var zip = new ZipFile(roster))
            {
                Assert.Equal(new[] { "staff.csv", "students.csv", "courses.csv", "roster.csv", "RemoteRoster.log", "manifest.json" },
                    zip.Cast<ZipEntry>().Select(e => e.Name));
                using (var json = JsonDocument.Parse(new StreamReader(zip.GetInputStream(zip.GetEntry("manifest.json"))).ReadToEnd()))
                {
                    Assert.Equal(3, json.RootElement.GetProperty("PayloadVersion").GetInt32());
                    Assert.Equal(Standin.User, json.RootElement.GetProperty("Username").GetString());
                    Assert.Equal(Standin.Server, json.RootElement.GetProperty("ServerEndpoint").GetString());
                    Assert.Equal("Chancery", json.RootElement.GetProperty("ConnectorName").GetString());
                }
            }
            string usersZip = received.Single(f => f.EndsWith("LoadUsers-Users.zip"));
            using (var zip = new ZipFile(usersZip))
                Assert.Equal(new[] { "users.csv" }, zip.Cast<ZipEntry>().Select(e => e.Name));
            Assert.Contains("Finish uploading to hosted server", File.ReadAllText(Path.Combine(cfg, "RemoteRoster.log")));
        }
    }
}
