/*
 * Runs a SQL Server query through an ISqlConnector and serves the stored result as an IDataSource.
 * Connect resets the row cursor and keeps the connector's result, and Read moves the cursor
 * forward one row. The Get accessors read the current row by index or column name and map database
 * nulls to defaults: empty string, zero, false, an empty array or DateTime.MinValue. Disconnect
 * disposes the stored result, and GetRowHash folds every value of the current row into one string
 * and hashes it.
 */
using System.Data;
using System.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace DormeVik.Roster.Import
{
    /// <summary> Database is Microsoft SQL Server </summary>
    public class MSSQLDataSource : IDataSource
    {
        
        private readonly ISqlConnector _sqlConnector;

        private ISqlConnectionResult _sqlResult;

        /// <summary>
        /// The parameterless constructor chains to the other with null, which falls back to a new
        /// SqlConnector. Passing an ISqlConnector lets another connector be used instead.
        /// </summary>
        public MSSQLDataSource() : this(null) { }
        public MSSQLDataSource(ISqlConnector sqlConnector = null)
        {
            _sqlConnector = sqlConnector ?? new SqlConnector();
        }

        /// <summary> Gets or sets the connection string. </summary>        
        [ConfigurableSetting(DisplayAs="Connection String", Required=true)]
        public string ConnectionString { get; set; } = string.Empty;

        [ConfigurableSetting(DisplayAs="Query", Required=true)]
        public string QueryString { get; set; } = string.Empty;

        /// <summary>
        /// Set on a failed Connect or Disconnect and never cleared, so after a later success it
        /// still holds the older error.
        /// </summary>
        public Exception LastError { get; private set; } = null;

        private int _currentRow = -1;

        public bool Connect()
        {
            // The whole query result is held in a table after this call, and rows are walked in
            // memory from before the first row again.
            _currentRow = -1;
            _sqlResult = _sqlConnector.Connect(ConnectionString, QueryString);
            if (!_sqlResult.Success) LastError = new Exception(_sqlResult.Error);
            return _sqlResult.Success;
        }


        public bool Disconnect()
        {
            try
            {
                _sqlResult.Dispose();
            }
            catch (Exception ex)
            {
                LastError = ex;
                return false;
            }
            return true;
        }

        public bool Read()
        {
            _currentRow++;
            // The cursor starts at -1. With 3 rows, the first three calls return true (rows 0, 1
            // and 2) and the fourth returns false; further calls keep incrementing past the end.
            return _currentRow < _sqlResult.Result.Rows.Count;
        }

        public bool SupportsAsync { get => true; }

        public IDataSource ReadForAsync()
        {
            return null;
        }
        #region IDataSource members
        public List<string> Columns
        {
            // Before any Connect the stored result is null and an empty list comes back. Names are
            // read from the result table, so they are available before the first Read.
            get { return _sqlResult?.Result.Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToList() ?? new List<string>(); }
        }
        private object GetColumnValueByIndex(int index)
        {
            // The column bound is checked before the row. An index at or past the column count
            // returns DBNull, which the getters turn into their default, even before Read.
            if (index >= _sqlResult.Result.Columns.Count) return DBNull.Value;
            if (_currentRow < 0) throw new Exception("Datasource has not been Read() from yet. Current row index is negative.");
            return _sqlResult.Result.Rows[_currentRow][index];
        }

        /// <summary>
        /// Name lookups skip both checks, so before Read the row index is -1 and the row indexer
        /// throws.
        /// </summary>
        private object GetColumnValueByName(string columnName) => _sqlResult.Result.Rows[_currentRow][columnName];

        #region accessors
        public string GetString(int index)
        {
            var value = GetColumnValueByIndex(index);
            // Both string getters trim the value, and DBNull becomes an empty string.
            return value == DBNull.Value ? string.Empty : value.ToString().Trim();
        }


        public string GetString(string columnName)
        {
            var value = GetColumnValueByName(columnName);
            return value == DBNull.Value ? string.Empty : value.ToString().Trim();
        }
        public int GetInt32(int index)
        {
            var value = GetColumnValueByIndex(index);
            // Convert.ToInt32 accepts other numeric widths and numeric strings; an out-of-range
            // value throws OverflowException.
            return value == DBNull.Value ? 0 : Convert.ToInt32(value);
        }


        public int GetInt32(string columnName)
        {
            var value = GetColumnValueByName(columnName);
            return value == DBNull.Value ? 0 : Convert.ToInt32(value);
        }


        public long GetInt64(int index)
        {
            var value = GetColumnValueByIndex(index);
            return value == DBNull.Value ? 0 : Convert.ToInt64(value);
        }


        public long GetInt64(string columnName)
        {
            var value = GetColumnValueByName(columnName);
            return value == DBNull.Value ? 0 : Convert.ToInt64(value);
        }


        public short GetInt16(int index)
        {
            var value = GetColumnValueByIndex(index);
            return value == DBNull.Value ? (short)0 : Convert.ToInt16(value);
        }


        public short GetInt16(string columnName)
        {
            var value = GetColumnValueByName(columnName);
            return value == DBNull.Value ? (short)0 : Convert.ToInt16(value);
        }


        public decimal GetDecimal(int index)
        {
            var value = GetColumnValueByIndex(index);
            return value == DBNull.Value ? 0 : Convert.ToDecimal(value);
        }


        public decimal GetDecimal(string columnName)
        {
            var value = GetColumnValueByName(columnName);
            return value == DBNull.Value ? 0 : Convert.ToDecimal(value);
        }


        public bool GetBoolean(int index)
        {
            var value = GetColumnValueByIndex(index);
            return value == DBNull.Value ? false : Convert.ToBoolean(value);
        }


        public bool GetBoolean(string columnName)
        {
            var value = GetColumnValueByName(columnName);
            return value == DBNull.Value ? false : Convert.ToBoolean(value);
        }

        public byte[] GetBlob(int index)
        {
            // The as cast turns DBNull, or any non-binary value, into null, which then becomes an
            // empty array.
            var value = GetColumnValueByIndex(index) as byte[];
            return value ?? new byte[] { };
        }

        public byte[] GetBlob(string columnName)
        {
            var value = GetColumnValueByName(columnName) as byte[];
            return value ?? new byte[] { };
        }

        public DateTime GetDateTime(int index)
        {
            var value = GetColumnValueByIndex(index);
            // A non-null value must already be a DateTime. The cast throws InvalidCastException
            // for anything else, such as a date stored as text.
            return value == DBNull.Value ? DateTime.MinValue : (DateTime)value;
        }

        public DateTime GetDateTime(string columnName)
        {            
            // Reads the row directly, the same lookup that GetColumnValueByName performs.
            var value = _sqlResult.Result.Rows[_currentRow][columnName];
            return value == DBNull.Value ? DateTime.MinValue : (DateTime)value;
            
        }
        #endregion
        #endregion

        public int GetRowHash()
        {                     
            var sb = new System.Text.StringBuilder();
            var row = _sqlResult.Result.Rows[_currentRow];
            for (int i = 0; i < _sqlResult.Result.Columns.Count; i++)
            {
                // The test asks whether the value's runtime type accepts a byte[]. This holds for
                // binary values and fails for DBNull, so nulls fall through to ToString, which
                // gives an empty string.
                if ((row[i].GetType()).IsAssignableFrom(typeof(byte[])))
                {
                    byte[] bytes = GetBlob(i);
                    // Each byte is appended as decimal text with no separator, so bytes {1, 20}
                    // add "120".
                    foreach (byte b in bytes) sb.Append(b);
                    continue;
                }
                sb.Append(row[i].ToString());
            }
            // Values are concatenated with no separator and the hash of that string is returned,
            // so rows with the same concatenated text give the same value.
            return sb.ToString().GetHashCode();

        }
    }
}
