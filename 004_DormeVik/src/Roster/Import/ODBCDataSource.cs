/*
 * Reads rows from an ODBC source as an IDataSource, keeping a connection, a command and a
 * forward-only data reader from Connect until Disconnect. Connect opens the connection and runs
 * the query, releasing what it opened if any step fails. Read advances the data reader, and the
 * Get accessors read the current row by position, or by name turned into a position with
 * GetOrdinal. Column names come from the reader's schema table and stay cached until Disconnect,
 * and GetRowHash reads every column of the current row to build one hash.
 */
using System.Data;
using System.Data.Odbc;
using System.Collections.Generic;

namespace DormeVik.Roster.Import
{
    public class ODBCDataSource:IDataSource
    {
        private OdbcConnection cn;
        private OdbcCommand cmd;
        private OdbcDataReader dr;
        
        private string m_constr=string.Empty;
        private string m_qs=string.Empty;
        private System.Exception m_last=null;
        private List<string> m_cols;
        public ODBCDataSource()
        {
        }

        [ConfigurableSetting(DisplayAs="Connection String", Required=true)]
        public string ConnectionString
        {
        	get {return m_constr;}
        	set {m_constr=value;}
        }
        
        [ConfigurableSetting(DisplayAs="Query", Required=true)]
        public string QueryString
        {
        	get {return m_qs;}
        	set {m_qs=value;}
        }
        
        public bool Connect()
        {
        try
        {
        	cn = new OdbcConnection(ConnectionString);
        	cmd = new OdbcCommand(QueryString, cn);
        	cn.Open();
        	// With an empty query no reader is created and Connect still returns true, but Read
        	// then throws NullReferenceException.
        	if (QueryString.Length>0) dr = cmd.ExecuteReader();
        }
        catch (System.Exception ex)
        {
        	// A failure in construction, opening or execution ends here. The error is kept in
        	// LastError, and the objects are closed and disposed in the order reader, connection,
        	// command.
        	m_last=ex;
        	if (dr!=null)
        	{
        		if (!dr.IsClosed) dr.Close();
        		dr.Dispose();
        	}
        	if (cn != null)
        	{
        		if (cn.State == ConnectionState.Open) cn.Close();
        		cn.Dispose();
        	}
        	if (cmd != null) cmd.Dispose();
        	// A later Disconnect after a failed Connect fails on cn.Close and returns false.
        	cn=null;
        	return false;
        }
        	return true;
        }
        
        public bool Disconnect()
        {
        try
        {
        	// Clearing the cache makes Columns rebuild from the schema of the next connection.
        	m_cols=null;
        	if (dr != null) dr.Close();
        	// The reader is closed before its connection. An exception at any step returns false
        	// and leaves the later fields set.
        	cn.Close();
        	cmd.Dispose();
        	cn.Dispose();
        	cn = null;
        	cmd = null;
        	dr = null;
        }
        catch (System.Exception ex)
        {
        	m_last=ex;
        	return false;
        }
        	return true;
        }

        public bool Read()
        {
        	// Forward only: each call moves to the next row and returns false once the rows run
        	// out.
        	return dr.Read();
        }

        public bool SupportsAsync
        {
        	get { return false; }
        }

        public IDataSource ReadForAsync()
        {
        	return null;
        }
        public System.Exception LastError
        {
        	get {return m_last;}
        }
        
        public List<string> Columns
        {
        	get
        	{
        		if (m_cols==null)
        		{
        			m_cols=new List<string>();
        			// Each schema-table row describes one result column, in column order, and its
        			// ColumnName entry is the name.
        			foreach (DataRow row in dr.GetSchemaTable().Rows)
        			{
        				m_cols.Add((string)row["ColumnName"]);
        			}
        		}
        		return m_cols;
        	}
        }
        #region accessors
        public string GetString(int index)
        {
        	// DBNull prints as an empty string, so a null column reads as "". The value is
        	// trimmed.
        	return dr.GetValue(index).ToString().Trim();
        }
        
        public string GetString(string columnName)
        {
			return dr.GetValue(dr.GetOrdinal(columnName)).ToString().Trim();
        }
        
        public int GetInt32(int index)
        {
        	// Convert accepts other numeric types and numeric text, but throws
        	// InvalidCastException on DBNull.
        	return System.Convert.ToInt32(dr.GetValue(index));
        }

        public int GetInt32(string columnName)
        {
			return System.Convert.ToInt32(dr.GetValue(dr.GetOrdinal(columnName)));
        }
        
        public long GetInt64(int index)
        {
        	return System.Convert.ToInt64(dr.GetValue(index));
        }

        public long GetInt64(string columnName)
        {
			return System.Convert.ToInt64(dr.GetValue(dr.GetOrdinal(columnName)));
        }
        
        public short GetInt16(int index)
        {
        	// GetInt16, GetDecimal, GetBoolean and GetDateTime go straight to the reader's typed
        	// getters rather than Convert.
        	return dr.GetInt16(index);
        }

        public short GetInt16(string columnName)
        {
			return dr.GetInt16(dr.GetOrdinal(columnName));
        }
        
        public decimal GetDecimal(int index)
        {
        	return dr.GetDecimal(index);
        }

        public decimal GetDecimal(string columnName)
        {
         	return dr.GetDecimal(dr.GetOrdinal(columnName));
        }
        
        public bool GetBoolean(int index)
        {
        	return dr.GetBoolean(index);
        }

        public bool GetBoolean(string columnName)
        {
			return dr.GetBoolean(dr.GetOrdinal(columnName));
        }

        public byte[] GetBlob(int index)
        {
            // Bytes are copied in 100-byte chunks until a short read. A 250-byte value reads 100,
            // 100, then 50, and a 200-byte value ends with a read of 0. Only the bytes of that
            // last read are taken from the buffer.
            int len = 100; 
            byte[] blob = new byte[len]; 
            long current = 0;
            long read = dr.GetBytes(index, current, blob, 0, len);
            List<byte> bytes = new List<byte>();
            while (read == len)
            {
                bytes.AddRange(blob);
                current += len;
                read = dr.GetBytes(index, current, blob, 0, len);
            }
            for (int i = 0; i < read; i++) bytes.Add(blob[i]);
            return bytes.ToArray();
        }

        public byte[] GetBlob(string columnName)
        {
            // Same chunking as the index overload, with the column position looked up by name on
            // each read.
            int len = 100;
            byte[] blob = new byte[len];
            long current = 0;
            long read = dr.GetBytes(dr.GetOrdinal(columnName), current, blob, 0, len);
            List<byte> bytes = new List<byte>();
            while (read == len)
            {
                bytes.AddRange(blob);
                current += len;
                read = dr.GetBytes(dr.GetOrdinal(columnName), current, blob, 0, len);
            }
            for (int i = 0; i < read; i++) bytes.Add(blob[i]);
            return bytes.ToArray();
        }

        public System.DateTime GetDateTime(int index)
        {           
             return dr.GetDateTime(index);                                      
        }

        public System.DateTime GetDateTime(string columnName)
        {            
             return dr.GetDateTime(dr.GetOrdinal(columnName));
             
        }
        #endregion
        
        public int GetRowHash()
        {
            var sb = new System.Text.StringBuilder();
            for (int i=0;i<dr.FieldCount;i++)
            {
                // Binary columns are detected by field type and added byte by byte as decimal
                // text. Every other column adds its ToString text, and nothing separates the
                // columns.
                var type = dr.GetFieldType(i);
                if (type == typeof(byte[]))
                {
                    var b = GetBlob(i);
                    foreach (var c in b) sb.Append(c);
                }
                else
                {
                    sb.Append(dr.GetValue(i).ToString());
                }
            }
            // Hashing the joined string gives one int per row, so rows whose joined text matches
            // give the same value.
            return (sb.ToString()).GetHashCode();
        }
    }
}
