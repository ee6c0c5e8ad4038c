/*
 * Writes roster data as four CSV files (courses, staff, students and roster) in one target
 * directory, each through its own CsvWriter over its own StreamWriter. Both layers are created
 * lazily, so a file is opened only when the first record of its kind is written, and a kind that
 * is never written leaves no file. Every CsvWriter uses the invariant culture and is configured
 * through ConfigureForHostedModels with version 3. Dispose closes only the writers that were
 * created, closing the CSV layer before the stream layer.
 */
using System;
using System.Globalization;
using System.IO;
using CsvHelper;

namespace DormeVik.Connectors.Hosted.Models
{
    /// <summary>
    ///     Different versions of the CSV roster files
    /// </summary>
    public enum HostedRosterCsvVersion
    {
        /// <summary>
        /// The numeric values equal the version numbers they name.
        /// </summary>
        Version2 = 2,

        Version3 = 3
    }

    public interface IRosterWriter : IDisposable
    {
        void WriteStaff(HostedStaff hostedStaff);
        void WriteStudent(HostedStudent hostedStudent);
        void WriteCourse(HostedCourse hostedCourse);
        void WriteRosterEntry(HostedRoster hostedRoster);
    }

    /// <summary>
    ///     Writes CSV roster files
    /// </summary>
    public class RosterWriter : IRosterWriter
    {
        /// <summary>
        /// Each CsvWriter wraps the StreamWriter of the same kind, so reading its Value opens that
        /// stream first.
        /// </summary>
        private readonly Lazy<CsvWriter> _coursesCsvWriter;
        private readonly Lazy<StreamWriter> _coursesStreamWriter;
        private readonly Lazy<CsvWriter> _rosterCsvWriter;
        private readonly Lazy<StreamWriter> _rosterStreamWriter;
        private readonly Lazy<CsvWriter> _staffCsvWriter;
        private readonly Lazy<StreamWriter> _staffStreamWriter;
        private readonly Lazy<CsvWriter> _studentsCsvWriter;
        private readonly Lazy<StreamWriter> _studentsStreamWriter;

        public RosterWriter(string targetDirectoryPath)
        {
            // Each file name is the kind plus .csv joined to the target directory; for example,
            // students becomes students.csv inside it.
            string PathForFileName(string name) => Path.Combine(targetDirectoryPath, name + ".csv");

            // With append set to false, any file already at that path is overwritten, not
            // extended. Because creation is lazy, a missing directory only fails on the first
            // write of that kind.
            _coursesStreamWriter = new Lazy<StreamWriter>(() => new StreamWriter(PathForFileName("courses"), false));
            _staffStreamWriter = new Lazy<StreamWriter>(() => new StreamWriter(PathForFileName("staff"), false));
            _studentsStreamWriter = new Lazy<StreamWriter>(() => new StreamWriter(PathForFileName("students"), false));
            _rosterStreamWriter = new Lazy<StreamWriter>(() => new StreamWriter(PathForFileName("roster"), false));

            var culture = CultureInfo.InvariantCulture;
            // The version is fixed here, so every file this class writes uses the version 3
            // configuration.
            var version = HostedRosterCsvVersion.Version3;
            _coursesCsvWriter = new Lazy<CsvWriter>(() =>
                new CsvWriter(_coursesStreamWriter.Value, culture).ConfigureForHostedModels(version));
            _staffCsvWriter = new Lazy<CsvWriter>(() =>
                new CsvWriter(_staffStreamWriter.Value, culture).ConfigureForHostedModels(version));
            _rosterCsvWriter = new Lazy<CsvWriter>(() =>
                new CsvWriter(_rosterStreamWriter.Value, culture).ConfigureForHostedModels(version));
            _studentsCsvWriter = new Lazy<CsvWriter>(() =>
                new CsvWriter(_studentsStreamWriter.Value, culture).ConfigureForHostedModels(version));
        }

        public void WriteStaff(HostedStaff hostedStaff)
        {
            // A null record is skipped without writing anything and does not open the file.
            if (hostedStaff == null)
                return;
            // WriteRecord writes the fields and NextRecord ends the row; without NextRecord, the
            // next record would continue on the same line.
            _staffCsvWriter.Value.WriteRecord(hostedStaff);
            _staffCsvWriter.Value.NextRecord();
        }

        public void WriteStudent(HostedStudent hostedStudent)
        {
            if (hostedStudent == null)
                return;
            _studentsCsvWriter.Value.WriteRecord(hostedStudent);
            _studentsCsvWriter.Value.NextRecord();
        }

        public void WriteCourse(HostedCourse hostedCourse)
        {
            if (hostedCourse == null)
                return;
            _coursesCsvWriter.Value.WriteRecord(hostedCourse);
            _coursesCsvWriter.Value.NextRecord();
        }

        public void WriteRosterEntry(HostedRoster hostedRoster)
        {
            if (hostedRoster == null)
                return;
            _rosterCsvWriter.Value.WriteRecord(hostedRoster);
            _rosterCsvWriter.Value.NextRecord();
        }

        public void Dispose()
        {
            // Checking IsValueCreated first keeps Dispose from creating a writer, and with it an
            // empty file, only to close it.
            if (_coursesCsvWriter.IsValueCreated)
                _coursesCsvWriter?.Value.Dispose();

            if (_staffCsvWriter.IsValueCreated)
                _staffCsvWriter?.Value.Dispose();

            if (_studentsCsvWriter.IsValueCreated)
                _studentsCsvWriter?.Value.Dispose();

            if (_rosterCsvWriter.IsValueCreated)
                _rosterCsvWriter?.Value.Dispose();

            // Stream writers are closed after all CSV writers, so anything the CSV layer still
            // buffers is flushed into a stream that is still open.
            if (_coursesStreamWriter.IsValueCreated)
                _coursesStreamWriter?.Value.Dispose();

            if (_staffStreamWriter.IsValueCreated)
                _staffStreamWriter?.Value.Dispose();

            if (_studentsStreamWriter.IsValueCreated)
                _studentsStreamWriter?.Value.Dispose();

            if (_rosterStreamWriter.IsValueCreated)
                _rosterStreamWriter?.Value.Dispose();
        }
    }
}
