using System.Data.Odbc;
using System.IO;
using System.Linq;
using DormeVik.Connectors.Hosted.Models;
using Xunit;

namespace RosterTool.Tests
{
    /// <summary>
    /// Each file connector on its own SIS export (data/connectors/NAME, laid out as the connector's
    /// schema reads it): three staff, three students (203 at campus 999, which the server does not
    /// know), three courses, and an enrollment of each student in one course's first term.
    /// </summary>
    public class ConnectorTests
    {
        public static TheoryData<string> FileConnectors => new TheoryData<string>
        {
            "Campusware", "Campusware2", "CarterPertain", "Chancery", "ChanceryHDFile", "Discovery", "EDP",
            "EschoolPlusFile", "Florida", "FocusFL", "Garlatro", "ITCCS", "PentamationNETASP", "PowerSchool",
            "PowerSchool8File", "Prologic", "RSCCC", "Region10", "Skyward", "TEMS", "WebSmartJR3"
        };

        static string CopyOfExport(string connector)
        {
            string export = Path.Combine(Path.GetTempPath(), "export-" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(export);
            foreach (string file in Directory.GetFiles(Path.Combine(Standin.Data, "connectors", connector)))
                File.Copy(file, Path.Combine(export, Path.GetFileName(file)));
            return export;
        }

        static void AssertImported(string configurationDir)
        {
            string temp = Path.Combine(configurationDir, "ImportTemp");
            var students = CsvConvert.FromCsvFile<HostedStudent>(Path.Combine(temp, "students.csv"));
            var roster = CsvConvert.FromCsvFile<HostedRoster>(Path.Combine(temp, "roster.csv"));

            Assert.Equal(3, CsvConvert.FromCsvFile<HostedStaff>(Path.Combine(temp, "staff.csv")).Count);
            Assert.Equal(new[] { "201", "202" }, students.Select(s => s.LocalId));
            Assert.Equal("041", students[0].LocalCampusId);
            Assert.Equal(3, CsvConvert.FromCsvFile<HostedCourse>(Path.Combine(temp, "courses.csv")).Count);
            Assert.Equal(2, roster.Count);
            // Campusware's export carries the course codes as 301-1: its repair trims them
            Assert.Contains(roster, r => r.StudentLocalId == "201" && r.LocalCourseCode == "301" && r.TermNumber == 1);
        }

        [Theory]
        [MemberData(nameof(FileConnectors))]
        public void File_connector_imports_its_own_export(string connector)
        {
            string cfg = Standin.NewConfiguration(connector, CopyOfExport(connector));

            Standin.Run(cfg, "rosterImportLite.exe");

            AssertImported(cfg);
        }

        [Fact]
        public void PowerSchool_FixQuarters_rewrites_a_quoted_export_and_imports_it()
        {
            string export = CopyOfExport("PowerSchool");
            foreach (string name in new[] { "EPCRS.csv", "EPSCH.csv" })
            {
                string path = Path.Combine(export, name);
                File.WriteAllLines(path, File.ReadAllLines(path).Select(l => "\"" + l.Replace(",", "\",\"") + "\""));
            }
            string cfg = Standin.NewConfiguration("PowerSchool", export, options: "FixQuarters=\"1\"");

            Standin.Run(cfg, "rosterImportLite.exe");

            Assert.StartsWith("\"", File.ReadAllText(Path.Combine(export, "EPCRS-Old.csv")));
            Assert.False(File.ReadAllText(Path.Combine(export, "EPSCH.csv")).StartsWith("\""));
            AssertImported(cfg);
        }
    
        /// <summary>
        /// Job I4: a schema of the district's own in the Roster folder, run by the generic
        /// importer. It exercises a header row and quotes, a file with fewer fields than the schema
        /// says, IfExists on a missing file, the V conditions of terms and enrollments, and the
        /// commands Replace, SubString, TrimEnd, Translate/Value, Enum, Campus, Lookup, Master and
        /// Default.
        /// </summary>
        [Fact]
        public void Hand_written_schema_is_run_by_the_generic_importer()
        {
            string cfg = Standin.NewConfiguration();
            string data = Path.Combine(Standin.Data, "schema");
            File.WriteAllText(Path.Combine(cfg, "OrganizationConfiguration", "Roster", "district.xml"),
                File.ReadAllText(Path.Combine(data, "schema.xml")).Replace("FOLDER", data));

            Standin.Run(cfg, "rosterImportLite.exe");

            string temp = Path.Combine(cfg, "ImportTemp");
            var staff = CsvConvert.FromCsvFile<HostedStaff>(Path.Combine(temp, "staff.csv"));
            var students = CsvConvert.FromCsvFile<HostedStudent>(Path.Combine(temp, "students.csv"));
            var courses = CsvConvert.FromCsvFile<HostedCourse>(Path.Combine(temp, "courses.csv"));
            var roster = CsvConvert.FromCsvFile<HostedRoster>(Path.Combine(temp, "roster.csv"));
            Assert.Equal(new[] { "T1 Ann Lee", "T2 Bob Ray" }, staff.Select(s => s.LocalId + " " + s.FirstName + " " + s.LastName));
            // S3 is at a campus the server does not know
            Assert.Equal(new[] { "S1 9 041 T-1", "S2 0 041 T-2" },
                students.Select(s => $"{s.LocalId} {(int)s.GradeLevel} {s.LocalCampusId} {s.AdvisorSisId}"));
            Assert.Equal(new[] { "ALG 01 1 T-1", "BIO 02 1 T-2", "BIO 02 2 T-2" },
                courses.Select(c => $"{c.LocalCourseCode} {c.SectionLocalCode} {c.TermNumber} {c.StaffId}"));
            Assert.Equal(new[] { "S1 ALG 1", "S2 BIO 1", "S2 BIO 2" },
                roster.Select(r => $"{r.StudentLocalId} {r.LocalCourseCode} {r.TermNumber}"));
        }
    
        /// <summary>
        /// A hand-written schema whose source is an ODBCDataSource: a SQLite file through
        /// unixODBC and the SQLite3 ODBC driver.
        /// </summary>
        [Fact]
        public void Hand_written_schema_reads_an_odbc_source()
        {
            string cfg = Standin.NewConfiguration();
            string connection = "Driver=SQLite3;Database=" + Path.Combine(cfg, "sis.db");
            using (var db = new OdbcConnection(connection))
            {
                db.Open();
                foreach (string sql in new[] { "CREATE TABLE teachers (id TEXT, first TEXT, last TEXT)",
                    "INSERT INTO teachers VALUES ('T1', 'ann', 'LEE')", "INSERT INTO teachers VALUES ('T2', 'Bob', 'Ray')" })
                    new OdbcCommand(sql, db).ExecuteNonQuery();
            }
            File.WriteAllText(Path.Combine(cfg, "OrganizationConfiguration", "Roster", "district.xml"),
                $@"<SchemaDataImporter ImporterName=""ODBC"" ConfiguredName=""ODBC"" AllowChangeSet=""False"" AllowFullCompare=""True"" ImporterId=""9002"" Verbose=""False"">
  <ODBCDataSource ConnectionString=""{connection}"" QueryString=""SELECT id, first, last FROM teachers ORDER BY id"">
    <StaffMember UniqueCompare=""{{0}}"" UniqueColumns=""0"">
      <Property Name=""LocalStaffId""><Source Column=""0"" Type=""String"" /></Property>
      <Property Name=""FirstName""><FixCase><Source Column=""first"" Type=""String"" /></FixCase></Property>
      <Property Name=""LastName""><FixCase><Source Column=""2"" Type=""String"" /></FixCase></Property>
    </StaffMember>
  </ODBCDataSource>
</SchemaDataImporter>");

            Standin.Run(cfg, "rosterImportLite.exe");

            var staff = CsvConvert.FromCsvFile<HostedStaff>(Path.Combine(cfg, "ImportTemp", "staff.csv"));
            Assert.Equal(new[] { "T1 Ann Lee", "T2 Bob Ray" }, staff.Select(s => s.LocalId + " " + s.FirstName + " " + s.LastName));
        }
    }
}
