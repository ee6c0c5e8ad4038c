using System.Data;
using System.IO;

namespace DormeVik.Data.CSV
{
    /// <summary>
    /// Reads a comma separated file with double quotes and no header row into a table of strings.
    /// </summary>
    public class CSVToDataTable
    {
        /// <summary>
        /// One row a record and as many columns as the longest record; the fields a shorter record
        /// lacks stay DBNull.
        /// </summary>
        public DataTable ParseCSVFile(string path)
        {
            DataTable table = new DataTable(Path.GetFileNameWithoutExtension(path));
            using (CsvReader reader = new CsvReader(File.OpenText(path), false, 0, ',', '"', '\\', '\0', System.Environment.NewLine, false))
            {
                while (reader.ReadLine())
                {
                    string[] record = reader.CurrentRecord;
                    while (table.Columns.Count < record.Length)
                        table.Columns.Add("Column" + (table.Columns.Count + 1), typeof(string));

                    DataRow row = table.NewRow();
                    for (int i = 0; i < record.Length; i++)
                        row[i] = record[i];
                    table.Rows.Add(row);
                }
            }
            return table;
        }
    }
}
