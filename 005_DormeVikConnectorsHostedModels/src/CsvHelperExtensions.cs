/*
 * Configures CsvHelper readers and writers for the hosted roster formats: no header row, and a
 * class map chosen by version. The reader overloads build on each other, so each one applies the
 * simpler overload first and then sets one more handler, and a caller's handler replaces any
 * default that the version set. Version2 uses a backslash escape, and on reading it silences
 * bad-data and exception reports. Any other value gets the Version3 map.
 */
using System;
using CsvHelper;

namespace DormeVik.Connectors.Hosted.Models
{
    public static class CsvHelperExtensions
    {
        public static CsvReader ConfigureForHostedModels(this CsvReader csvReader, HostedRosterCsvVersion version, Action<ReadingContext> badDataFoundAction, Func<Exception, bool> readingExceptionOccurred)
        {
            // The version setup runs first because Version2 sets its own ReadingExceptionOccurred,
            // and the assignment below has to come after it to replace that default.
            csvReader.ConfigureForHostedModels(version, badDataFoundAction);

            csvReader.Configuration.ReadingExceptionOccurred = readingExceptionOccurred;

            return csvReader;
        }

        public static CsvReader ConfigureForHostedModels(this CsvReader csvReader, HostedRosterCsvVersion version, Action<ReadingContext> badDataFoundAction)
        {
            csvReader.ConfigureForHostedModels(version);

            csvReader.Configuration.BadDataFound = badDataFoundAction;

            return csvReader;
        }

        public static CsvReader ConfigureForHostedModels(this CsvReader csvReader, HostedRosterCsvVersion version)
        {
            csvReader.Configuration.HasHeaderRecord = false;

            switch (version)
            {
                case HostedRosterCsvVersion.Version2:
                    csvReader.Configuration.RegisterClassMap<HostedStudentV2Map>();
                    csvReader.Configuration.Escape = '\\';
                    // With no BadDataFound callback, malformed fields are read without any
                    // notification.
                    csvReader.Configuration.BadDataFound = null;
                    // Returning false tells CsvHelper not to rethrow, so a row that fails to read
                    // is skipped instead of stopping the whole read.
                    csvReader.Configuration.ReadingExceptionOccurred = (exception) => { return false; };
                    break;
                case HostedRosterCsvVersion.Version3:
                // Enum values that are undefined also fall through to the Version3 map.
                default:
                    csvReader.Configuration.RegisterClassMap<HostedStudentV3Map>();
                    break;
            }

            return csvReader;
        }

        public static CsvWriter ConfigureForHostedModels(this CsvWriter csvWriter, HostedRosterCsvVersion version)
        {
            csvWriter.Configuration.HasHeaderRecord = false;

            switch (version)
            {
                case HostedRosterCsvVersion.Version2:
                    csvWriter.Configuration.RegisterClassMap<HostedStudentV2Map>();
                    // Only the escape character is set here, because the bad-data and exception
                    // handlers apply to reading only.
                    csvWriter.Configuration.Escape = '\\';
                    break;
                case HostedRosterCsvVersion.Version3:
                default:
                    csvWriter.Configuration.RegisterClassMap<HostedStudentV3Map>();
                    break;
            }

            return csvWriter;
        }
    }
}
