/*
 * Carries the outcome of a SQL query: either the connection, command, adapter and first result
 * table, or an error message. Success is true exactly when Error is empty, so the error
 * constructor needs non-empty text to signal failure. Dispose releases the table, then closes and
 * disposes the connection, command and adapter, nulling each one so a second call does nothing.
 */
using System.Data;

namespace DormeVik.Roster.Import
{
    public class SqlConnectionResult : ISqlConnectionResult, System.IDisposable
    {
        private IDbConnection _connection;
        private IDbCommand _command;
        private IDataAdapter _dataAdapter;

        public bool Success => Error.Length < 1;

        public DataTable Result { get; private set; }
        public string Error { get; } = string.Empty;

        public SqlConnectionResult(IDbConnection connection, IDbCommand command, IDataAdapter dataAdapter, DataTable result)
        {
            _connection = connection;
            _command = command;
            _dataAdapter = dataAdapter;
            Result = result;
        }

        public SqlConnectionResult(string error)
        {
            Error = error;
        }

        public void Dispose()
        {
            Result?.Dispose();
            Result = null;

            if (_connection?.State == ConnectionState.Open)
                _connection.Close();
            _connection?.Dispose();
            _connection = null;

            _command?.Dispose();
            _command = null;

            if (_dataAdapter is System.IDisposable disposable)
                disposable.Dispose();
            _dataAdapter = null;
        }
    }
}
