/*
 * Runs one SQL query and wraps the outcome in a SqlConnectionResult instead of throwing.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace DormeVik.Roster.Import
{
    public class SqlConnector : ISqlConnector
    {
        public ISqlConnectionResult Connect(string connectionString, string query)
        {
            // An empty query is rejected before any connection is made.
            if (query.Length == 0)
                return new SqlConnectionResult("Sql query is empty.");

            try
            {
                var connection = new SqlConnection(connectionString);
                // A timeout of int.MaxValue seconds means the command practically never times out.
                var command = new SqlCommand(query, connection) {CommandTimeout = int.MaxValue};
                var dataAdapter = new SqlDataAdapter(command);
                var dataSet = new DataSet();
                // Fill opens the closed connection itself and closes it when done, so the result
                // holds a closed connection.
                dataAdapter.Fill(dataSet);
                if (dataSet.Tables.Count < 1)
                    return new SqlConnectionResult("Sql query did not populate a data table. Query: " + query);
                // Only the first table is returned; any later result sets are not passed on.
                var dataTable = dataSet.Tables[0];

                return new SqlConnectionResult(connection, command, dataAdapter, dataTable);
            }
            catch (Exception exp)
            {
                // Any failure, including connection and SQL errors, becomes an error result
                // carrying the exception message.
                return new SqlConnectionResult("Sql Connect for query " + query + " failed. Exception: " + exp.Message);
            }
        }

        public SqlConnector()
        {
        }
    }
}
