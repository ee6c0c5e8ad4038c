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
    }
}
