/*
 * Base for data access classes. Each instance owns one MySqlConnection, built from the trimmed
 * ConnectionString server variable. It hands out MySQL commands and adapters behind the IDb
 * interfaces and runs statements through ExecuteCommand. Disposing the instance disposes the
 * connection.
 */
using System;
using System.Data;
using DormeVik.Management;
using MySqlConnector;

namespace DormeVik.Data
{
    /// <summary>
    /// Base of the data access classes that work on the MySQL/MariaDB roster database named by
    /// the server setting ConnectionString (ServerConfiguration.xml).
    /// </summary>
    public class DALBase5 : IDisposable
    {
        protected MySqlConnection cn;

        public DALBase5()
        {
            cn = new MySqlConnection(ConfigurationManager.GetServerVariable("ConnectionString").Trim());
        }

        public void Open()
        {
            if (cn.State != ConnectionState.Open)
                cn.Open();
        }

        public void Close()
        {
            cn.Close();
        }

        public IDbCommand CreateCommand(string sql, IDbConnection connection)
        {
            // The connection must be a MySqlConnection, or the cast throws; CreateAdapter needs a
            // MySqlCommand in the same way.
            return new MySqlCommand(sql, (MySqlConnection)connection);
        }

        public IDataAdapter CreateAdapter(IDbCommand command)
        {
            return new MySqlDataAdapter((MySqlCommand)command);
        }

        /// <summary>
        /// Gives the adapter the insert, update and delete commands its select implies.
        /// </summary>
        public void MakeDataAdapterUpdatable(IDataAdapter adapter)
        {
            // Constructing the builder is enough: it attaches itself to the adapter, which uses it
            // to build the commands when updating.
            new MySqlCommandBuilder((MySqlDataAdapter)adapter);
        }

        public int ExecuteCommand(string sql)
        {
            return ExecuteCommand(sql, cn);
        }

        public int ExecuteCommand(string sql, IDbConnection connection)
        {
            // Records whether this call opened the connection, so a caller's open connection stays
            // open and a closed one is closed again, even when the command throws.
            bool opened = connection.State != ConnectionState.Open;
            if (opened)
                connection.Open();
            try
            {
                using (IDbCommand command = CreateCommand(sql, connection))
                    return command.ExecuteNonQuery();
            }
            finally
            {
                if (opened)
                    connection.Close();
            }
        }

        public void Dispose()
        {
            cn.Dispose();
        }
    }
}
