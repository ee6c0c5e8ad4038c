/*
 * Reads and writes lists of records as headerless CSV in the hosted roster layouts, with Version3
 * as the default. The file and string entry points open a reader or writer and hand it to one
 * shared read method or one shared write method. Those shared methods call
 * ConfigureForHostedModels before any record is read or written, so every path uses the same
 * version-specific class map and escape settings.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using CsvHelper;

namespace DormeVik.Connectors.Hosted.Models
{
    public class CsvConvert
    {
        public static List<T> FromCsvTextReader<T>(TextReader reader, HostedRosterCsvVersion version = HostedRosterCsvVersion.Version3)
        {
            using (var csvReader = new CsvReader(reader, CultureInfo.InvariantCulture))
            {
                csvReader.ConfigureForHostedModels(version);
                // GetRecords yields rows lazily, so ToList has to read every row here, while the
                // CsvReader and the caller's TextReader are still open.
                return csvReader.GetRecords<T>().ToList();
            }
        }

        public static List<T> FromCsvFile<T>(string inputFile, HostedRosterCsvVersion version = HostedRosterCsvVersion.Version3)
        {
            using (var reader = new StreamReader(inputFile))
            {
                return FromCsvTextReader<T>(reader, version);
            }
        }

        public static List<T> FromCsvString<T>(string csv, HostedRosterCsvVersion version = HostedRosterCsvVersion.Version3)
        {
            using (var reader = new StringReader(csv))
            {
                return FromCsvTextReader<T>(reader, version);
            }
        }

        public static string ToCsvString<T>(IEnumerable<T> values, HostedRosterCsvVersion version = HostedRosterCsvVersion.Version3)
        {
            using (var writer = new StringWriter())
            using (var csv = new CsvWriter(writer, CultureInfo.InvariantCulture))
            {
                WriteCsvRecords(csv, values, version);
                return writer.ToString();
            }
        }

        public static void ToCsvFile<T>(string outputFile, IEnumerable<T> values, HostedRosterCsvVersion version = HostedRosterCsvVersion.Version3)
        {
            // append: false replaces any existing file at that path instead of adding rows to it.
            using (var writer = new StreamWriter(outputFile, append: false))
            using (var csv = new CsvWriter(writer, CultureInfo.InvariantCulture))
            {
                WriteCsvRecords(csv, values, version);
            }
        }

        public static void WriteCsvRecords<T>(CsvWriter csvWriter, IEnumerable<T> values, HostedRosterCsvVersion version = HostedRosterCsvVersion.Version3)
        {
            // The class map and header setting have to be registered before WriteRecords starts,
            // because that call writes every record using the map that is registered at that
            // moment.
            csvWriter.ConfigureForHostedModels(version);
            csvWriter.WriteRecords(values);
        }
    }
}
