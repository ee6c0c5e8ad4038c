/*
 * Runs rosterImportLite.exe through Standin on a configuration made for the Chancery export, then
 * checks the staff, student, course and roster CSVs it leaves in ImportTemp. Other tests run it
 * for an organization, whose output goes to a subfolder, or with a missing export folder or an
 * unreachable database. In those failing runs the error must be published to the Exceptions folder
 * and sent to the server as a LocalError notice.
 */
using System;
using System.IO;
using System.Linq;
using DormeVik.Connectors.Hosted.Models;
using Xunit;

namespace RosterTool.Tests
{
    public class ImporterTests
    {
        static readonly string Export = Path.Combine(Standin.Data, "chancery");

        /// <summary>
        /// Takes the folder rather than the configuration, because a run for an organization writes
        /// to a subfolder of ImportTemp named after it.
        /// </summary>
        static void AssertChanceryImport(string importTemp)
        {
            var staff = CsvConvert.FromCsvFile<HostedStaff>(Path.Combine(importTemp, "staff.csv"));
            var students = CsvConvert.FromCsvFile<HostedStudent>(Path.Combine(importTemp, "students.csv"));
            var courses = CsvConvert.FromCsvFile<HostedCourse>(Path.Combine(importTemp, "courses.csv"));
            var roster = CsvConvert.FromCsvFile<HostedRoster>(Path.Combine(importTemp, "roster.csv"));

            Assert.Equal(new[] { "Ann Lee", "Bob Ray" }, staff.Select(s => s.FirstName + " " + s.LastName));
            // student 1003 is at a campus the server does not know
            Assert.Equal(new[] { "1001", "1002" }, students.Select(s => s.LocalId));
            Assert.Equal("041", students[0].LocalCampusId);
            Assert.Equal("Smith", students[0].LastName);
            Assert.Equal("ST1", students[0].AdvisorSisId);
            Assert.Equal(3, courses.Count);
            Assert.Contains(roster, r => r.StudentLocalId == "1001" && r.LocalCourseCode == "ALG1" && r.TermNumber == 1);
            Assert.Equal(2, roster.Count(r => r.StudentLocalId == "1002"));
        }

        [Fact]
        public void Importer_writes_the_four_csvs_from_a_file_export()
        {
            string cfg = Standin.NewConfiguration("Chancery", Export);

            Standin.Run(cfg, "rosterImportLite.exe");

            AssertChanceryImport(Path.Combine(cfg, "ImportTemp"));
        }

        [Fact]
        public void Importer_with_an_organization_uses_its_own_folders()
        {
            string cfg = Standin.NewConfiguration("Chancery", Export, "district7");

            string output = Standin.Run(cfg, "rosterImportLite.exe", "district7");

            Assert.Contains("Running RosterImportLite for district7", output);
            AssertChanceryImport(Path.Combine(cfg, "ImportTemp", "district7"));
            // No staff.csv in the shared ImportTemp shows the organization run wrote only to its
            // own folder.
            Assert.False(File.Exists(Path.Combine(cfg, "ImportTemp", "staff.csv")));
        }

        [Fact]
        public void Importer_failure_is_published_and_reported_to_the_server()
        {
            string cfg = Standin.NewConfiguration("Chancery", Path.Combine(Standin.Data, "no-such-folder"));
            // Taken before the run so ReceivedSince leaves out notices from earlier runs.
            DateTime start = DateTime.UtcNow;

            Standin.Run(cfg, "rosterImportLite.exe");

            Assert.NotEmpty(Directory.GetFiles(Path.Combine(cfg, "Exceptions"), "*.xml"));
            // The server keeps each LocalError notice in a file named after the action, which this
            // suffix picks out.
            var notices = Standin.ReceivedSince(start).Where(f => f.EndsWith("LocalError.txt")).ToArray();
            Assert.Contains(notices, f => File.ReadAllText(f).Contains("no-such-folder"));
            // A failed run must not leave a staff.csv behind.
            Assert.False(File.Exists(Path.Combine(cfg, "ImportTemp", "staff.csv")));
        }

        [Fact]
        public void Database_connector_that_cannot_connect_publishes_and_reports_the_connection_error()
        {
            // nothing listens on port 1499
            string cfg = Standin.NewConfiguration("PowerSchool8", "", null,
                "ConnectionString=\"Data Source=localhost,1499;Initial Catalog=ps;User ID=u;Password=p;Connect Timeout=3\"");
            DateTime start = DateTime.UtcNow;

            Standin.Run(cfg, "rosterImportLite.exe");

            // Must appear both in a published exception file and in a LocalError notice, so both
            // paths carry the same text.
            const string error = "Sql Connect for query SELECT * FROM EVROTRA_TEACHERS; failed.";
            Assert.Contains(Directory.GetFiles(Path.Combine(cfg, "Exceptions"), "*.xml"), f => File.ReadAllText(f).Contains(error));
            var notices = Standin.ReceivedSince(start).Where(f => f.EndsWith("LocalError.txt")).ToArray();
            Assert.Contains(notices, f => File.ReadAllText(f).Contains(error));
        }
    }
}
