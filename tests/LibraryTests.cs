using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using DormeVik.Connectors.Hosted.Models;
using DormeVik.Model;
using ICSharpCode.SharpZipLib.Zip;
using RosterArchive;
using Xunit;

namespace RosterTool.Tests
{
    public class LibraryTests
    {
        static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "rostertest-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        static Dictionary<string, string> ReadZip(string path)
        {
            var entries = new Dictionary<string, string>();
            using (var zip = new ZipFile(path))
            {
                foreach (ZipEntry entry in zip)
                    using (var reader = new StreamReader(zip.GetInputStream(entry)))
                        entries[entry.Name] = reader.ReadToEnd();
            }
            return entries;
        }

        [Fact]
        public void CreateArchive_holds_the_files_and_the_manifest()
        {
            string dir = NewFolder();
            File.WriteAllText(Path.Combine(dir, "staff.csv"), "T1,S1,Ann,Lee\n");
            File.WriteAllText(Path.Combine(dir, "RemoteRoster.log"), "log line\n");
            var manifest = new HostedManifest { PayloadVersion = 3, ApplicationVersion = "1.2.3", Username = "district", ServerEndpoint = "localhost:8443", ConnectorName = "Skyward" };
            var logged = new List<string>();

            string zipPath = new ZipTool(logged.Add).CreateArchive(dir, "Roster.zip",
                new[] { new FileInfo(Path.Combine(dir, "staff.csv")), new FileInfo(Path.Combine(dir, "RemoteRoster.log")) }, manifest);

            var entries = ReadZip(zipPath);
            Assert.Equal(new[] { "RemoteRoster.log", "manifest.json", "staff.csv" }, entries.Keys.OrderBy(k => k, StringComparer.Ordinal));
            Assert.Equal("T1,S1,Ann,Lee\n", entries["staff.csv"]);
            using (var json = JsonDocument.Parse(entries["manifest.json"]))
            {
                Assert.Equal(3, json.RootElement.GetProperty("PayloadVersion").GetInt32());
                Assert.Equal("1.2.3", json.RootElement.GetProperty("ApplicationVersion").GetString());
                Assert.Equal("district", json.RootElement.GetProperty("Username").GetString());
                Assert.Equal("localhost:8443", json.RootElement.GetProperty("ServerEndpoint").GetString());
                Assert.Equal("Skyward", json.RootElement.GetProperty("ConnectorName").GetString());
            }
        }

        [Fact]
        public void CreateArchive_without_manifest_replaces_an_old_archive()
        {
            string dir = NewFolder();
            File.WriteAllText(Path.Combine(dir, "users.csv"), "u1\n");
            File.WriteAllText(Path.Combine(dir, "Users.zip"), "not a zip");

            string zipPath = new ZipTool(_ => { }).CreateArchive(dir, "Users.zip", new[] { new FileInfo(Path.Combine(dir, "users.csv")) });

            Assert.Equal(new[] { "users.csv" }, ReadZip(zipPath).Keys);
        }

        [Fact]
        public void CreateArchive_with_a_missing_file_throws_and_leaves_no_archive()
        {
            string dir = NewFolder();

            Assert.Throws<FileNotFoundException>(() => new ZipTool(_ => { }).CreateArchive(dir, "Roster.zip", new[] { new FileInfo(Path.Combine(dir, "staff.csv")) }));

            Assert.False(File.Exists(Path.Combine(dir, "Roster.zip")));
        }

        static HostedStudent Student()
        {
            return new HostedStudent
            {
                LocalId = "1001", StateId = "S1001", FirstName = "Ann", MiddleName = "B", LastName = "O'Neil, Jr", Suffix = "",
                Gender = (Gender)1, Ethnicity = (Ethnicity)8, BirthDate = new DateTime(2010, 3, 7), GradeLevel = (GradeLevel)9,
                LocalCampusId = "041", AdvisorSisId = "T1", SpecialEducation = (SpecialEducationStatus)1, LEP = (LEPStatus)2,
                InstructionalSetting = InstructionalSetting.Unknown, Migrant = (MigrantStatus)1, Homeless = (HomelessStatus)1,
                YearsInUSSchools = 4, EnrollmentDate = new DateTime(2024, 8, 20), SisId = "1001", ID = 7
            };
        }

        [Fact]
        public void RosterWriter_files_read_back_equal_in_version_3()
        {
            string dir = NewFolder();
            var staff = new HostedStaff { LocalId = "T1", StateId = "ST1", FirstName = "Ann", LastName = "Lee", SisId = "T1", ID = 1 };
            var course = new HostedCourse { StaffId = "T1", CourseTitle = "Algebra, I", LocalCourseCode = "ALG1", SectionLocalCode = "01", TermNumber = 2, Period = "3", LocalCampusId = "041", SchoolYear = "2025", CourseType = (CourseType)4, AdvisorStaffId = "T1", CourseId = 2, SectionId = 3, TermId = 4, CourseSisId = "ALG1_041_2025", SectionSisId = "ALG1_01_041_2025", TermSisId = "ALG1_01_041_20252" };
            var roster = new HostedRoster { StudentLocalId = "1001", LocalCourseCode = "ALG1", LocalSectionCode = "01", TermNumber = 2, LocalCampusId = "041", SchoolYear = "2025", StudentId = 7, TermId = 4, SisId = "1001_ALG1_01_2_0412025" };

            using (var writer = new RosterWriter(dir))
            {
                writer.WriteStaff(staff);
                writer.WriteStudent(Student());
                writer.WriteCourse(course);
                writer.WriteRosterEntry(roster);
                writer.WriteStaff(null);
            }

            Assert.Equal(new[] { staff }, CsvConvert.FromCsvFile<HostedStaff>(Path.Combine(dir, "staff.csv")));
            Assert.Equal(new[] { Student() }, CsvConvert.FromCsvFile<HostedStudent>(Path.Combine(dir, "students.csv")));
            Assert.Equal(new[] { course }, CsvConvert.FromCsvFile<HostedCourse>(Path.Combine(dir, "courses.csv")));
            Assert.Equal(new[] { roster }, CsvConvert.FromCsvFile<HostedRoster>(Path.Combine(dir, "roster.csv")));
            string studentLine = File.ReadAllLines(Path.Combine(dir, "students.csv")).Single();
            Assert.StartsWith("1001,S1001,Ann,B,\"O'Neil, Jr\",,1,8,03/07/2010,9,041,T1,1,", studentLine);
        }

        [Fact]
        public void Version_2_students_have_no_migrant_and_homeless_columns()
        {
            string v2 = CsvConvert.ToCsvString(new[] { Student() }, HostedRosterCsvVersion.Version2).TrimEnd();
            string v3 = CsvConvert.ToCsvString(new[] { Student() }).TrimEnd();

            string[] v2Fields = v2.Replace("\"O'Neil, Jr\"", "x").Split(',');
            string[] v3Fields = v3.Replace("\"O'Neil, Jr\"", "x").Split(',');
            Assert.Equal(29, v2Fields.Length);
            Assert.Equal(31, v3Fields.Length);
            // RTI is column 23 in both; version 3 puts Migrant and Homeless at 24 and 25
            Assert.Equal(new[] { "1", "1", "4" }, v3Fields.Skip(24).Take(3));
            Assert.Equal(new[] { "4", "08/20/2024" }, v2Fields.Skip(24).Take(2));

            var back = CsvConvert.FromCsvString<HostedStudent>(v2, HostedRosterCsvVersion.Version2).Single();
            Assert.Equal(4, back.YearsInUSSchools);
            Assert.Equal((MigrantStatus)0, back.Migrant);
            Assert.Equal("O'Neil, Jr", back.LastName);
        }
    }
}
