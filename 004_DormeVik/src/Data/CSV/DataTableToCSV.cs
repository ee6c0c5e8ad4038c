using System;
using System.Data;
using System.IO;
using System.Linq;

namespace DormeVik.Data.CSV
{
    /// <summary>
    /// Writes a table as delimited text.
    /// </summary>
    public class DataTableToCSV
    {
        /// <summary>
        /// One line a row, DBNull written as an empty field; a value holding the delimiter, a
        /// double quote or a line break is put in double quotes. With header set the column names
        /// come first.
        /// </summary>
        public void DataTable2CSV(DataTable table, string path, string delimiter, bool header)
        {
            using (StreamWriter writer = new StreamWriter(path, false))
            {
                if (header)
                    writer.WriteLine(string.Join(delimiter, table.Columns.Cast<DataColumn>().Select(c => Field(c.ColumnName, delimiter))));

                foreach (DataRow row in table.Rows)
                    writer.WriteLine(string.Join(delimiter, row.ItemArray.Select(v => Field(v == DBNull.Value ? string.Empty : Convert.ToString(v), delimiter))));
            }
        }

        static string Field(string value, string delimiter)
        {
            if (value.Contains(delimiter) || value.Contains("\"") || value.Contains("\n") || value.Contains("\r"))
                return "\"" + value.Replace("\"", "\"\"") + "\"";
            return value;
        }
    }
}
